/*
 * Holds one link row between a leg and a person (LegId and PersonId) with its row version. It can
 * be made empty, copied, or read from a DbLegPerson, and two instances count as equal when their
 * Id values match.
 */
using System;

namespace ObriRio.DataAccessLayer
{
    [Serializable]
    public class LegPerson
    {
        #region Properties

        public int Id { get; set; }

        public int LegId { get; set; }

        public int PersonId { get; set; }

        public DateTime RowVersion { get; set; }

        #endregion
        #region Constructors

        /// <summary>
        /// Copies every property through CopyLegPerson; a null argument throws.
        /// </summary>
        public LegPerson(LegPerson legPerson)
        {
            CopyLegPerson(legPerson);
        }

        public LegPerson()
        {
        }

        /// <summary>
        /// Maps the row's ID, LEG_ID, PERSON_ID and ROWVERSION columns one to one.
        /// </summary>
        public LegPerson(DbLegPerson dbLegPerson)
        {
            Id = dbLegPerson.ID;
            LegId = dbLegPerson.LEG_ID;
            PersonId = dbLegPerson.PERSON_ID;
            RowVersion = dbLegPerson.ROWVERSION;
        }

        #endregion

        #region Copy

        /// <summary>
        /// Protected so derived types can copy the same four properties.
        /// </summary>
        protected void CopyLegPerson(LegPerson legPerson)
        {
            Id = legPerson.Id;
            LegId = legPerson.LegId;
            PersonId = legPerson.PersonId;
            RowVersion = legPerson.RowVersion;
        }
        #endregion

        #region Equals

        public override bool Equals(object o)
        {
            // When reading from LocalDB, Columns with DBNull would be set as 'null' so we get an Exception when comparing
            if (o == null || System.DBNull.Value.Equals(o)) { return false; }

            // Only Id counts, so two links with the same Id but different LegId or PersonId are
            // equal; o must be a LegPerson or the cast throws.
            if (this.Id == ((LegPerson)o).Id)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // There is no ToString override here, so the hash does not use Id, and equal instances
            // still hash alike.
            return ToString().GetHashCode();
        }

        public static bool operator ==(LegPerson legPerson1, LegPerson legPerson2)
        {
            // the following "checking" prevents endless loop since === uses ==
            if ((object)legPerson1 == null && (object)legPerson2 != null) { return false; }
            if ((object)legPerson1 != null && (object)legPerson2 == null) { return false; }
            if ((object)legPerson1 == null && (object)legPerson2 == null) { return true; }

            // Once both are non-null, equality comes down to the two Id values.
            if (Object.Equals(legPerson1.Id, legPerson2.Id))
            {
                return true;
            }
            return false;
        }

        public static bool operator !=(LegPerson legPerson1, LegPerson legPerson2)
        {
            // the following "checking" prevents endless loop since == === uses
            if ((object)legPerson1 == null && (object)legPerson2 != null) { return true; }
            if ((object)legPerson1 != null && (object)legPerson2 == null) { return true; }
            if ((object)legPerson1 == null && (object)legPerson2 == null) { return false; }

            // LegPerosn is different, if pri ids are different
            if (legPerson1.Id != legPerson2.Id)
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
