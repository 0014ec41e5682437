/*
 * Holds a person from the runner register, filled either through setters or from a DbPersonRReg
 * row. The row constructor reads each numeric or date column separately, and loads the person's
 * club with its own query when a club id is present.
 */
namespace ObriRio.DataAccessLayer
{
	/*
	 * This is a help class for format2 runner register
	 * */
	[System.Serializable]
	public class RunnerRegisterPerson
	{
        #region Private Fields

        /// <summary>
        /// -1 until a row or a caller sets it.
        /// </summary>
        private int id = -1;
        private int licenseNo;
        private int cardNo;
        private int birthYear;
        private int gender;
        private System.DateTime licenseFeeDate;
        private RunnerRegisterClub club;
        private string firstname = "";
        private string surname = "";
        private string fullname = "";
        private double rankingPoints;

        #endregion

        #region Properties

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Firstname
        {
            get { return firstname; }
            set { firstname = value; }
        }

        public string Surname
        {
            get { return surname; }
            set { surname = value; }
        }

        public string Fullname
        {
            get { return fullname; }
            set { fullname = value; }
        }

        public int LicenseNo
        {
            get { return licenseNo; }
            set { licenseNo = value; }
        }

        public int CardNo
        {
            get { return cardNo; }
            set { cardNo = value; }
        }

        public int BirthYear
        {
            get { return birthYear; }
            set { birthYear = value; }
        }

        public int Gender
        {
            get { return gender; }
            set { gender = value; }
        }

        public System.DateTime LicenseFeeDate
        {
            get { return licenseFeeDate; }
            set { licenseFeeDate = value; }
        }

        public RunnerRegisterClub Club
        {
            get { return club; }
            set { club = value; }
        }

        public double RankingPoints
        {
            get { return rankingPoints; }
            private set { rankingPoints = value; }
        }

        #endregion

        #region Constructors

        public RunnerRegisterPerson()
        {

        }

        public RunnerRegisterPerson(DbPersonRReg dbPersonLDB)
        {
            Id = dbPersonLDB.ID;
            Firstname = dbPersonLDB.FIRSTNAME;
            Surname = dbPersonLDB.SURNAME;
            Fullname = dbPersonLDB.FULLNAME;

            // Each read sits in its own empty catch, so a failing column keeps that field at its
            // default (0, or DateTime's default) and the other fields are still read.
            try {
                LicenseNo = dbPersonLDB.LICENSENO; }
            catch {
            }
            try { 
                CardNo = dbPersonLDB.CARDNO; } 
            catch {
            }
            try {
                BirthYear = dbPersonLDB.BIRTHYEAR; }
            catch {
            }
            try {
                Gender = dbPersonLDB.GENDER; } 
            catch {
            }
            try {
                LicenseFeeDate = dbPersonLDB.LICENSE_FEEDATE; } 
            catch {
            }
            // The club query uses the same connection string as the person row.
            DbClubRReg dbClub = new DbClubRReg(dbPersonLDB.ConnectionString);
            // A null CLUBID leaves Club null, and CLUBID is only read after this check.
            if (!dbPersonLDB.IsColumnNull("CLUBID"))
            {
                dbClub.Where.ID.Value = dbPersonLDB.CLUBID;
                // If no club row has that ID, Club stays null as well.
                if (dbClub.Query.Load())
                {

                    Club = new RunnerRegisterClub(dbClub);
                }
            }
            try {
                // RankingPoints has a private setter, so this read is the only place in the class
                // that gives it a value.
                RankingPoints = dbPersonLDB.POINTS; }
            catch {
            }
        }

        #endregion
    }
}
