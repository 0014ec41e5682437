/*
 * Holds a leg row (leg number and team id) with its row version, built empty, as a copy, or from a
 * DbLeg row, and treats two legs as equal when their Id values match.
 */
using System;

namespace ObriRio.DataAccessLayer
{
    [Serializable]
    public class Leg
    {
        #region Properties

        public int Id { get; set; }

        public int LegNo { get; set; }

        public int TeamId { get; set; }

        public DateTime RowVersion { get; set; }

        #endregion
        #region Constructors

        /// <summary>
        /// Copies all four properties from leg through CopyLeg; a null leg throws.
        /// </summary>
        public Leg(Leg leg)
        {
            CopyLeg(leg);
        }

        public Leg()
        {
        }

        public Leg(DbLeg dbLeg)
        {
            Id = dbLeg.ID;
            LegNo = dbLeg.LEGNO;
            TeamId = dbLeg.TEAM_ID;
            RowVersion = dbLeg.ROWVERSION;
        }

        #endregion

        #region Copy

        /// <summary>
        /// Protected so derived types can reuse it; it sets every property, including RowVersion.
        /// </summary>
        protected void CopyLeg(Leg leg)
        {
            Id = leg.Id;
            LegNo = leg.LegNo;
            TeamId = leg.TeamId;
            RowVersion = leg.RowVersion;
        }
        #endregion

        #region Equals

        public override bool Equals(object o)
        {
            // When reading from LocalDB, Columns with DBNull would be set as 'null' so we get an Exception when comparing
            if (o == null || System.DBNull.Value.Equals(o)) { return false; }

            // Only Id is compared, and o must be a Leg, since any other non-null type makes the
            // cast throw.
            if (this.Id == ((Leg)o).Id)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Leg does not override ToString, so this hash does not depend on Id; legs that are
            // equal by Id still get the same hash.
            return ToString().GetHashCode();
        }

        public static bool operator ==(Leg leg1, Leg leg2)
        {
            // the following "checking" prevents endless loop since === uses ==
            if ((object)leg1 == null && (object)leg2 != null) { return false; }
            if ((object)leg1 != null && (object)leg2 == null) { return false; }
            if ((object)leg1 == null && (object)leg2 == null) { return true; }

            // With both non-null, the Ids decide: two legs with Id 4 are equal even when LegNo or
            // TeamId differ.
            if (Object.Equals(leg1.Id, leg2.Id))
            {
                return true;
            }
            return false;
        }

        public static bool operator !=(Leg leg1, Leg leg2)
        {
            // the following "checking" prevents endless loop since == === uses
            if ((object)leg1 == null && (object)leg2 != null) { return true; }
            if ((object)leg1 != null && (object)leg2 == null) { return true; }
            if ((object)leg1 == null && (object)leg2 == null) { return false; }

            // Leg is different, if pri ids are different
            if (leg1.Id != leg2.Id)
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
