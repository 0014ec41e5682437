/*
 * Holds the details of one competition, built from constructor arguments, a DbCompetition row or a
 * LocalCompetitionData record. The timing accuracy is kept as text in the Settings string.
 * SetTimingAccuracy writes that string and GetTimingAccuracy parses it back, so the two must stay
 * paired; otherwise Settings can only be set through a constructor.
 */
using System;
using System.Xml.Serialization;
using FirebirdSql.Data.FirebirdClient;

namespace ObriRio.DataAccessLayer
{
    [Serializable]
    public class Competition
    {
        private int id;
        private String name = "";
        private String place = "";
        private String organizer = "";
        private DateTime date;
        private int databaseRevision;
        private TimeSpan startTime;
        private String settings = "";
        private int liveId;
        private int dayNumber;
        private int competitionType;
        /// <summary>
        /// Values meant for CompetitionType; nothing in this class checks that CompetitionType
        /// holds one of them.
        /// </summary>
        public const int COMPETITION_TYPE_SINGLE = 1;
        public const int COMPETITION_TYPE_MULTI = 2;
        public const int COMPETITION_TYPE_RELAY = 3;

        /// <summary>
        /// Stored in Settings by name. The values fall tenfold with each finer step, from Second at
        /// 1000 to HundredOfASecond at 10.
        /// </summary>
        public enum TimingAccuracy
        {
            Second = 1000,
            TenthOfASecond = 100,
            HundredOfASecond = 10
        };

        #region Properties

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        public String Place
        {
            get { return place; }
            set { place = value; }
        }

        public String Organizer
        {
            get { return organizer; }
            set { organizer = value; }
        }

        public DateTime CompetitionDate
        {
            get { return date; }
            set { date = value; }
        }

        public int Revision
        {
            get { return databaseRevision; }
            set { databaseRevision = value; }
        }

        public TimeSpan StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }

        public String Settings
        {
            get { return settings; }
            // Private setter: outside code changes Settings only through SetTimingAccuracy or a
            // constructor.
            private set { settings = value; }
        }

        public int LiveId
        {
            get { return liveId; }
            set { liveId = value; }
        }

        public int DayNumber
        {
            get { return dayNumber; }
            set { dayNumber = value; }
        }

        public int CompetitionType
        {
            get { return competitionType; }
            set { competitionType = value; }
        }

        public int CompetitionSubType { get; set; }

        #endregion Properties

        #region Constructors
        public Competition(int id, String name, String place, String organizer, DateTime date, int competitionRevision, TimeSpan startTime, String settings, int liveId, int daynumber, int competitionType)
        {
            this.Id = id;
            this.Name = name;
            this.Place = place;
            this.Organizer = organizer;
            this.CompetitionDate = date;
            this.databaseRevision = competitionRevision;
            this.StartTime = startTime;
            this.Settings = settings;
            this.LiveId = liveId;
            this.DayNumber = daynumber;
            this.CompetitionType = competitionType;
        }

        public Competition(DbCompetition dbCompetition)
        {
            this.Id = dbCompetition.ID;
            this.Name = dbCompetition.NAME;
            this.Place = dbCompetition.PLACE;
            this.Organizer = dbCompetition.ORGANIZER;
            this.CompetitionDate = dbCompetition.COMPETITION_DATE;
            this.databaseRevision = dbCompetition.REVISION;
            // TimeSpan.Parse throws if STARTTIME does not hold valid time span text.
            this.StartTime = TimeSpan.Parse(dbCompetition.STARTTIME);
            this.Settings = dbCompetition.SETTINGS;
            this.LiveId = dbCompetition.LIVE_ID;
            this.DayNumber = dbCompetition.DAYNUMBER;
            this.CompetitionType = dbCompetition.COMPETITION_TYPE;
        }

        public static Competition GetCompetition(LocalCompetitionData localDb)
        {
            // Passes 14 as the revision, an empty settings string, liveId 0, and the competition
            // id again as the day number. The empty settings string is replaced straight after by
            // SetTimingAccuracy.
            Competition competition = new Competition(localDb.competitionId, localDb.competitionName, localDb.location, localDb.organizer, localDb.competitionDate, 14, localDb.competitionStarttime, "", 0, localDb.competitionId, localDb.competitionType);
            competition.SetTimingAccuracy(localDb.timingAccuracy);
            return competition;
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Return timing accuracy
        /// </summary>
        public TimingAccuracy GetTimingAccuracy()
        {
            Competition.TimingAccuracy accuracy = Competition.TimingAccuracy.Second;
            // Empty settings fall back to Second. Enum.Parse accepts the stored name, such as
            // "TenthOfASecond", and also a numeric string such as "100"; any other text throws
            // ArgumentException.
            if (this.settings != "")
                accuracy = (Competition.TimingAccuracy)Enum.Parse(typeof(Competition.TimingAccuracy), this.settings);
            return accuracy;
        }

        /// <summary>
        /// Set timing accuracy
        /// </summary>
        public void SetTimingAccuracy(Competition.TimingAccuracy accuracy)
        {
            // Concatenating with "" calls the enum's ToString, so HundredOfASecond is stored as
            // "HundredOfASecond", which GetTimingAccuracy parses back.
            this.settings = accuracy + "";
        }

        #endregion
    }
}
