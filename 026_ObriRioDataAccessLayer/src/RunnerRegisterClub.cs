/*
 * Holds a club read from the runner register: id, acronym, full name, area, country and club id,
 * with ids of -1 and empty strings until set. Its display text is the acronym, or the full name
 * when the acronym is empty, and that text also feeds the hash code. Equality uses the ids when
 * they are valid, and falls back to a case-insensitive acronym match when either id is negative.
 */
using System;

namespace ObriRio.DataAccessLayer
{
    /*
	 * This is a help class for format2 runner register
	 * */
    [System.Serializable]
    public class RunnerRegisterClub
    {
        #region Constants / Enum

        public const string NATIONALITY_FRANCE = "Fra";
        public const string NATIONALITY_FINLAND = "Fin";
        public const string NATIONALITY_BELGIUM = "Bel";

        #endregion

        #region Private Fields

        private int id = -1;
        private string acronym = "";
        private string fullName = "";
        private string area = "";
        private string country = "";
        private int clubId = -1;

        #endregion

        #region Properties

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Acronym
        {
            get { return acronym; }
            set { acronym = value; }
        }

        public string FullName
        {
            get { return fullName; }
            set { fullName = value; }
        }

        public string Area
        {
            get { return area; }
            set { area = value; }
        }

        public string Country
        {
            get { return country; }
            set { country = value; }
        }

        public int ClubId
        {
            get { return clubId; }
            set { clubId = value; }
        }

        #endregion

        #region Constructors

        public RunnerRegisterClub()
        {

        }

        public RunnerRegisterClub(DbClubRReg dbClubLDB)
        {
            // Copies the row's fields. ClubId keeps -1 unless the string form s_CLUBID is
            // non-empty, so a blank club id column is not read as a number.
            id = dbClubLDB.ID;
            acronym = dbClubLDB.ACRONYM;
            fullName = dbClubLDB.FULLNAME;
            area = dbClubLDB.AREA;
            country = dbClubLDB.COUNTRY;
            if (dbClubLDB.s_CLUBID != "")
            {
                clubId = dbClubLDB.CLUBID;
            }
        }

        /// <summary>
        /// This overload leaves country as "".
        /// </summary>
        public RunnerRegisterClub(int id, string acronym, string fullname, string area)
        {
            this.id = id;
            this.acronym = acronym;
            this.fullName = fullname;
            this.area = area;
        }

        public RunnerRegisterClub(int id, string acronym, string fullname, string area, string country)
        {
            this.id = id;
            this.acronym = acronym;
            this.fullName = fullname;
            this.area = area;
            this.country = country;
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            // Example: acronym "ABC" gives "ABC", and an empty acronym gives the full name.
            if (acronym != "")
            {
                return Acronym;
            }
            return fullName;
        }

        #endregion

        #region Equals

        public override bool Equals(object o)
        {
            // When reading from LocalDB, Columns with DBNull would be set as 'null' so we get an Exception when comparing
            // When reading Clubs from Runner Register, it is posible that by a person there is no Club at all so also DBNull
            if (o == null || System.DBNull.Value.Equals(o)) { return false; }

            // Equal by id only when both ids are above 0 and match; ids of 0 on both sides fall
            // through every branch and give false.
            if (id == ((RunnerRegisterClub)o).id && id > 0 && ((RunnerRegisterClub)o).id > 0)
            {
                return true;
            }
            else if (id < 0 || ((RunnerRegisterClub)o).id < 0)
            {
                // With either id negative the acronyms decide, ignoring case, so "abc" and "ABC"
                // match.
                if (Acronym.ToLower() == ((RunnerRegisterClub)o).Acronym.ToLower())
                {
                    return true;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Built from the acronym or the full name, not from id.
            return ToString().GetHashCode();
        }

        public static bool operator ==(RunnerRegisterClub club1, RunnerRegisterClub club2)
        {
            // the following "checking" prevents endless loop since === uses ==
            if ((object)club1 == null && (object)club2 != null) { return false; }
            if ((object)club1 != null && (object)club2 == null) { return false; }
            if ((object)club1 == null && (object)club2 == null) { return true; }

            // Here matching ids of 0 or more count as equal, so two clubs with id 0 are equal; a
            // negative id on either side sends the check to the acronyms.
            if (club1.id == club2.id && club1.id >= 0 && club2.id >= 0)
            {
                return true;
            }
            else if (club1.id < 0 || club2.id < 0)
            {
                if (club1.Acronym.ToLower() == club2.Acronym.ToLower())
                {
                    return true;
                }
            }
            return false;
        }

        public static bool operator !=(RunnerRegisterClub club1, RunnerRegisterClub club2)
        {
            // the following "checking" prevents endless loop since === uses ==
            if ((object)club1 == null && (object)club2 != null) { return true; }
            if ((object)club1 != null && (object)club2 == null) { return true; }
            if ((object)club1 == null && (object)club2 == null) { return false; }

            // Different only when both ids are above 0 and differ, or when an id is negative and
            // the acronyms differ ignoring case; every other case gives false.
            if (club1.id != club2.id && club1.id > 0 && club2.id > 0)
            {
                return true;
            }
            else if (club1.id < 0 || club2.id < 0)
            {
                if (club1.Acronym.ToLower() != club2.Acronym.ToLower())
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
