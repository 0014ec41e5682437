/*
 * Keeps a whole competition's data in memory as one serializable object: settings, categories,
 * courses, clubs, control points, teams and persons. It is saved to and loaded from a file with
 * BinaryFormatter. Persons are reached through two dictionaries, card number to person id and
 * person id to Person, which AddPerson, RemovePerson and ClearPersons change together. Two numeric
 * stamps built from date and time digits record creation and last update. IsOlder compares a time
 * against the update stamp, and IsDifferentCompetition decides from key settings whether another
 * snapshot is a different competition.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;


namespace ObriRio.DataAccessLayer
{
	[Serializable]
	public class LocalCompetitionData
	{
        /// <summary>
        /// Card number to person id; several cards may point to the same person.
        /// </summary>
        private Dictionary<int, int> persons;       
        public Dictionary<int, Person> PersonsById { get; private set; }
        public Dictionary<int, Category> categories;
		public Dictionary<int, Course> courses;
        public Dictionary<string, string> runnerRegisterClubs; // {clubname, country}
        public List<string> competitionClubs;
		public string serverIpAddress = "";
        public string userRightsOwner = "";
		public int competitionId;
        public int dayCount;
		public int competitionType;
		public bool demo = true;
        public string competitionName;
        public DateTime competitionDate;
        public string organizer;
        public string location;
		public int competitorCount;
        public TimeSpan competitionStarttime;
		public List<Controlpoint> controlpoints;
        public Dictionary<int, List<int>> competitionNumbersPerCategory; // [catId] - List of Competition Numbers
        public List<int> allCompetitionNumbersOfAllDays;
        public List<int> unusableCompetitorNumbers; // Numbers that are used for categories on all combined days
        public Competition.TimingAccuracy timingAccuracy;
        public Dictionary<int, Team> teams;
        public Dictionary<int, PersonTeamData> personTeamData; // [personId]

		/// <summary>
		/// The update stamp, a number made of date and time digits, so a later second gives a
		/// larger number.
		/// </summary>
		private long timeStamp;
        private long createdTimeStamp;

        #region Getter

        public long Updated
        {
            get { return timeStamp; }
        }

        public long Created
        {
            get { return createdTimeStamp; }
        }

        /// <summary>
        /// Returns True if there is a person with this cardNo.
        /// </summary>
        /// <param name="cardNo"></param>
        /// <returns></returns>
        public bool ContainsCard(int cardNo)
        {
            return persons.ContainsKey(cardNo);
        }

        public bool ContainsPerson(int personId)
        {
            return PersonsById.ContainsKey(personId);
        }

        /// <summary>
        /// Returns null, if there is no person with the given cardNo.
        /// </summary>
        /// <param name="cardNo"></param>
        /// <returns></returns>
        public Person GetPersonByCard(int cardNo)
        {
            Person p = null;
            if (persons.ContainsKey(cardNo))
            {
                // A card whose person id is no longer in PersonsById also yields null.
                p = GetPersonById(persons[cardNo]);
            }
            return p;
        }

        public Person GetPersonById(int id)
        {
            Person p = null;
            if (PersonsById.ContainsKey(id))
            {
                p = PersonsById[id];
            }
            return p;
        }

        #endregion

        #region Setter

        public void AddPerson(int cardNo, Person p)
        {
            // Existing entries win: a second person with the same Id, or a card already mapped, is
            // ignored, so AddPerson does not replace anything.
            if (!PersonsById.ContainsKey(p.Id))
            {
                PersonsById.Add(p.Id, p);
            }
            if (!persons.ContainsKey(cardNo))
            {
                persons.Add(cardNo, p.Id);
            }
        }

        public void RemovePerson(int cardNo)
        {
            // Removes the card and its person; other cards mapped to the same person id stay, and
            // GetPersonByCard then returns null for them.
            if (persons.ContainsKey(cardNo))
            {
                int personId = persons[cardNo];
                persons.Remove(cardNo);
                if (PersonsById.ContainsKey(personId))
                {
                    PersonsById.Remove(personId);
                }
            }
        }

        public void ClearPersons()
        {
            // Fresh dictionaries replace the old ones rather than clearing them.
            persons = new Dictionary<int, int>();
            PersonsById = new Dictionary<int, Person>();
        }

        public List<int> GetAllCards()
        {
            // Returns a new list, so changing it leaves the stored cards unchanged; GetAllPersons
            // works the same way, though the Person objects themselves are shared.
            List<int> result = new List<int>();
            result.AddRange(persons.Keys);
            return result;
        }

        public List<Person> GetAllPersons()
        {
            List<Person> result = new List<Person>();
            result.AddRange(PersonsById.Values);
            return result;
        }

        #endregion

		public LocalCompetitionData()
		{
            competitionDate = DateTime.Now;
            // The creation and update stamps come from two separate reads of the clock and can
            // differ by a second.
            createdTimeStamp = GetNowForTimeStamp();
            UpdateTimeStamp();
            persons = new Dictionary<int, int>();
            PersonsById = new Dictionary<int, Person>();
			categories = new Dictionary<int, Category>();
			courses = new Dictionary<int, Course>();
            runnerRegisterClubs = new Dictionary<string, string>();
            competitionClubs = new List<string>();
            competitionNumbersPerCategory = new Dictionary<int, List<int>>();
            allCompetitionNumbersOfAllDays = new List<int>();
            unusableCompetitorNumbers = new List<int>();
            teams = new Dictionary<int, Team>();
            personTeamData = new Dictionary<int, PersonTeamData>();
            // New data defaults to competition type 1 and, through the field initializer, to demo
            // mode.
            competitionType = 1;
		}
        public void UpdateTimeStamp()
        {
            timeStamp = GetNowForTimeStamp();
        }
        private long GetNowForTimeStamp()
        {
            DateTime now = DateTime.Now;
            // Joins the year with the two-digit month, day, hour, minute and second, giving 14
            // digits for a four-digit year, so numeric order follows time order.
            string nowStr = string.Format("{0}{1:00}{2:00}{3:00}{4:00}{5:00}", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
            return Convert.ToInt64(nowStr);
        }
		public void Save(string path) 
		{
			// FileMode.Create replaces any existing file at path.
			Stream s = File.Open(path, FileMode.Create);
			BinaryFormatter bf = new BinaryFormatter();
			bf.Serialize(s, this);
			s.Close();
		}

		public static LocalCompetitionData Load(string path) 
		{
			Stream s = File.Open(path, FileMode.Open);
			BinaryFormatter bf = new BinaryFormatter();
			// The cast throws if the file holds some other serialized type.
			LocalCompetitionData lc = (LocalCompetitionData)bf.Deserialize(s);
			s.Close();
			return lc;
		}

        public bool IsOlder(long time)
        {
            // True when time is earlier than the update stamp, meaning this data was updated after
            // time; an equal value gives false.
            if (time < timeStamp)
            {
                return true;
            }
            return false;
        }

        public bool IsDifferentCompetition(LocalCompetitionData localDb)
        {
            // Null counts as different. Only the fields below are compared, so persons,
            // categories, courses and teams do not affect the result.
            if (localDb == null) { return true; }
            if (competitionName != localDb.competitionName) { return true; }
            if (competitionStarttime != localDb.competitionStarttime) { return true; }
            if (competitionDate != localDb.competitionDate) { return true; }
            if (competitionType != localDb.competitionType) { return true; }
            if (competitionId != localDb.competitionId) { return true; }
            if (dayCount != localDb.dayCount) { return true; }
            return false;
        }
	}
}
