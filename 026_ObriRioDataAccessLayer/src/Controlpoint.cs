/*
 * Holds one control point of a competition day: its control code, its database id and a list of
 * the integer punch codes that count as that control. An instance is built from raw values or from
 * a DbControlpoint row, and in the second case the matching punch code rows are loaded through the
 * same connection. Equals and the == and != operators compare only the id, while the hash comes
 * from the control code through ToString.
 */
using System;
using System.Collections;

namespace ObriRio.DataAccessLayer
{
    /// <summary>
    /// Description of Controlpoint.
    /// </summary>
    /// 
    [System.Serializable]
    public class Controlpoint
    {
        private int id;
        private string controlcode = "";

        //Punchcodes of this controlpoint
        private ArrayList punchcodes;
        /// <summary>
        /// Sets only the competition id from the day and creates an empty punch list; Controlcode
        /// stays the empty string and Id stays 0.
        /// </summary>
        public Controlpoint(Day day)
        {
            punchcodes = new ArrayList();
            CompetitionId = day.CompetitionDay;
        }

        public Controlpoint(string controlcode, int competitionId)
        {
            Controlcode = controlcode;
            CompetitionId = competitionId;
            punchcodes = new ArrayList();
        }

        /// <summary>
        /// Starts the punch list with this one code, so a control and its first punch code can be
        /// built in one call.
        /// </summary>
        public Controlpoint(string controlcode, int punchcode, int competitionId)
        {
            Controlcode = controlcode;
            CompetitionId = competitionId;
            punchcodes = new ArrayList();
            punchcodes.Add(punchcode);
        }

        public Controlpoint(DbControlpoint dbControlpoint)
        {
            Id = dbControlpoint.ID;
            Controlcode = dbControlpoint.CONTROLCODE;
            CompetitionId = dbControlpoint.COMPETITION_ID;
            punchcodes = new ArrayList();

            // Queries the punch code rows whose CONTROLPOINTID matches this control. Load returns
            // true only when at least one row was found. The do-while reads the current row before
            // MoveNext advances, so the first row is kept and the loop ends after the last row.
            DbPunchcode punchcode = new DbPunchcode(dbControlpoint.ConnectionString);
            punchcode.Where.CONTROLPOINTID.Value = dbControlpoint.ID;
            if (punchcode.Query.Load())
            {
                do
                {
                    punchcodes.Add(punchcode.PUNCHCODE);
                } while (punchcode.MoveNext());
            }
        }

        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public string Controlcode
        {
            get
            {
                return controlcode;
            }
            set
            {
                controlcode = value;
            }
        }

        public ArrayList Punchcodes
        {
            get
            {
                return punchcodes;
            }
            set
            {
                punchcodes = value;
            }
        }



        public int CompetitionId { get; set; }

        /// <summary>
        /// Parses the code with Convert.ToInt32, so a non-numeric string throws FormatException.
        /// The list holds boxed ints and IndexOf compares them by value, so adding "31" twice
        /// leaves a single 31.
        /// </summary>
        public void AddPunchCode(String code)
        {
            int codeNumber = Convert.ToInt32(code);
            if (punchcodes.IndexOf(codeNumber) == -1)
                punchcodes.Add(codeNumber);
        }

        public override bool Equals(object o)
        {
            if (DBNull.Value.Equals(o)) return false;
            Controlpoint c = (Controlpoint)o;
            if (id == c.id)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The hash comes from the control code returned by ToString, so it changes whenever
        /// Controlcode is set.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        /// <summary>
        /// Casting to object makes the null checks reference comparisons, so this operator is not
        /// called again recursively. Two nulls are equal and one null is unequal; otherwise the ids
        /// decide.
        /// </summary>
        public static bool operator ==(Controlpoint controlpoint1, Controlpoint controlpoint2)
        {
            if (((object)controlpoint1 == null) && ((object)controlpoint2 != null))
            {
                return false;
            }
            if (((object)controlpoint1 != null) && ((object)controlpoint2 == null))
            {
                return false;
            }
            if (((object)controlpoint1 == null) && ((object)controlpoint2 == null))
            {
                return true;
            }
            if (Object.Equals(controlpoint1.id, controlpoint2.id))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the opposite of == in every case, comparing the ids directly.
        /// </summary>
        public static bool operator !=(Controlpoint controlpoint1, Controlpoint controlpoint2)
        {
            if (((object)controlpoint1 == null) && ((object)controlpoint2 != null))
            {
                return true;
            }
            if (((object)controlpoint1 != null) && ((object)controlpoint2 == null))
            {
                return true;
            }
            if (((object)controlpoint1 == null) && ((object)controlpoint2 == null))
            {
                return false;
            }
            if (controlpoint1.id != controlpoint2.id)
            {
                return true;
            }
            return false;
        }

        public override string ToString()
        {
            return this.Controlcode;
        }
    }
}
