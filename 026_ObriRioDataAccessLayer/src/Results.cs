/*
 * Holds one punch read from a person's card: its order number, punch code, punch time and fixed
 * time, plus the person and competition ids. An instance comes from a DbResults row, from raw
 * values, or from copying another Results. Equals and the == and != operators treat two Results as
 * equal when their fixed times match, whatever their person, code or order.
 */
using System;

namespace ObriRio.DataAccessLayer
{
    /// <summary>
    /// Description of Results.
    /// </summary>
    /// 
    [System.Serializable]
    public class Results
    {
        private int id;
        private int personId;
        private int ordernumber;
        private int punchCode;
        private int punchTime;
        private int fixedTime;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public int PersonId
        {
            get { return personId; }
            set { personId = value; }
        }
        public int Ordernumber
        {
            get { return ordernumber; }
            set { ordernumber = value; }
        }
        public int PunchCode
        {
            get { return punchCode; }
            set { punchCode = value; }
        }
        public int PunchTime
        {
            get { return punchTime; }
            set { punchTime = value; }
        }

        public int FixedTime
        {
            get { return fixedTime; }
            set { fixedTime = value; }
        }

        public int CompetitionId { get; set; }

        public Results(DbResults dbResults)
        {
            Id = dbResults.ID;
            PersonId = dbResults.PERSONID;
            Ordernumber = dbResults.ORDERNUMBER;
            PunchCode = dbResults.PUNCHCODE;
            PunchTime = dbResults.PUNCHTIME;
            FixedTime = dbResults.FIXEDTIME;
            CompetitionId = dbResults.COMPETITION_ID;
            
        }

        /// <summary>
        /// Leaves Id at 0, so an instance built from values has no row id until one is assigned.
        /// </summary>
        public Results(int personId, int ordernumber, int punchCode, int punchTime, int fixedTime, int competitionId)
        {
            this.personId = personId;
            this.ordernumber = ordernumber;
            this.punchCode = punchCode;
            this.punchTime = punchTime;
            this.fixedTime = fixedTime;
            CompetitionId = competitionId;
        }

        /// <summary>
        /// Copies every value except Id, so the copy keeps 0 for Id rather than the source id.
        /// </summary>
        public Results(Results results)
        {
            this.personId = results.personId;
            this.ordernumber = results.ordernumber;
            this.punchCode = results.punchCode;
            this.punchTime = results.punchTime;
            this.fixedTime = results.fixedTime;
            CompetitionId = results.CompetitionId;
        }

        public override bool Equals(object o)
        {
            if (DBNull.Value.Equals(o)) return false;
            Results r = (Results)o;
            // Only fixedTime is compared, so two punches with different codes and order numbers
            // but the same fixed time, say 125, are equal.
            if (fixedTime == r.fixedTime)
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Results does not override ToString, so this hashes the type name returned by
            // Object.ToString, and every instance gets the same hash.
            return ToString().GetHashCode();
        }

        /// <summary>
        /// Casting to object keeps the null checks as reference comparisons, and two nulls are
        /// equal. When both are set, only fixedTime decides.
        /// </summary>
        public static bool operator ==(Results res1, Results res2)
        {
            if (((object)res1 == null) && ((object)res2 != null))
            {
                return false;
            }
            if (((object)res1 != null) && ((object)res2 == null))
            {
                return false;
            }
            if (((object)res1 == null) && ((object)res2 == null))
            {
                return true;
            }
            if (Object.Equals(res1.fixedTime, res2.fixedTime))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the opposite of == in every case.
        /// </summary>
        public static bool operator !=(Results res1, Results res2)
        {
            if (((object)res1 == null) && ((object)res2 != null))
            {
                return true;
            }
            if (((object)res1 != null) && ((object)res2 == null))
            {
                return true;
            }
            if (((object)res1 == null) && ((object)res2 == null))
            {
                return false;
            }
            if (res1.fixedTime != res2.fixedTime)
            {
                return true;
            }
            return false;
        }
    }
}
