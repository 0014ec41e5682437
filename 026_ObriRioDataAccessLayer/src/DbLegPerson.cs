/*
 * Links a person to a leg by copying the leg id and person id onto a _LEG_PERSON row. It also
 * loads such links from SQL passed in by the caller.
 */
using ObriRio.DataAccessLayer;

namespace ObriRio.DataAccessLayer
{
    public class DbLegPerson : _LEG_PERSON
    {
        #region Constructors

        public DbLegPerson(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        #endregion

        #region Methods

        public void SetDataFrom(LegPerson legPerson)
        {
            this.LEG_ID          = legPerson.LegId;
            this.PERSON_ID       = legPerson.PersonId;
        }

        /// <summary>
        /// Runs the SQL text unchanged, without parameters.
        /// </summary>
        public bool CustomLoad(string sql)
        {
            return LoadFromRawSql(sql);
        }

        #endregion
    }
}
