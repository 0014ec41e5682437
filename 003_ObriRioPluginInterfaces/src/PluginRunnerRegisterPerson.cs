/*
 * Describes one runner sent in the persons list of the save-runners callback. The constructor cuts
 * surname, first name and club full name to 50 characters, and the club acronym to 15, the same
 * acronym limit as the club type. The numbers, gender and licence fee date are stored unchecked.
 */
namespace ObriRio.PluginInterfaces
{
    public sealed class PluginRunnerRegisterPerson
    {
        public int licenseNumber = 0;
        public string surname = "";
        public string firstname = "";
        public string clubAcronym = "";
        public int birthyear = 0;
        public int gender = 0;
        public string licenseFeeDate = "";
        public int cardNumber = 0;
        public string clubFullname = "";
        public double rankingPoints = 0;

        /// <summary>
        /// Surname, firstname, clubAcronym and clubFullname must be non-null, because each one's
        /// Length is read. A 60-character surname keeps only its first 50 characters.
        /// </summary>
        public PluginRunnerRegisterPerson(int licenseNumber, string surname, string firstname, string clubAcronym, int birthyear, int gender, string licenseFeeDate, int cardNumber, string clubFullname, double rankingPoints)
        {
            this.licenseNumber = licenseNumber;
            this.surname = surname;
            if (surname.Length > 50)
            {
                this.surname = surname.Substring(0, 50);
            }
            this.firstname = firstname;
            if (firstname.Length > 50)
            {
                this.firstname = firstname.Substring(0, 50);
            }
            this.clubAcronym = clubAcronym;
            if (clubAcronym.Length > 15)
            {
                this.clubAcronym = clubAcronym.Substring(0, 15);
            }
            this.birthyear = birthyear;
            this.gender = gender;
            this.licenseFeeDate = licenseFeeDate;
            this.cardNumber = cardNumber;
            this.clubFullname = clubFullname;
            if (clubFullname.Length > 50)
            {
                this.clubFullname = clubFullname.Substring(0, 50);
            }
            this.rankingPoints = rankingPoints;
        }
    }
}
