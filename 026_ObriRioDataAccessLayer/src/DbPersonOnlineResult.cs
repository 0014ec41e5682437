/*
 * Copies an in-memory online result onto the fields of a _PERSON_ONLINE_RESULT row, on an entity
 * bound to the database named at construction.
 */
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.DataAccessLayer
{
    public class DbPersonOnlineResult : _PERSON_ONLINE_RESULT
    {
        #region Constructors

        public DbPersonOnlineResult(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies order number, person, control point, result and competition id. It only assigns
        /// fields and runs no database call itself.
        /// </summary>
        public void SetDataFrom(PersonOnlineResult onlineResult)
        {
            this.ORDERNUMBER     = onlineResult.OrderNumber;
            this.PERSONID        = onlineResult.PersonId;
            this.CONTROLPOINTID  = onlineResult.ControlpointId;
            this.RESULT          = onlineResult.Result;
            this.COMPETITION_ID  = onlineResult.CompetitionId; 
        }

        #endregion
    }
}
