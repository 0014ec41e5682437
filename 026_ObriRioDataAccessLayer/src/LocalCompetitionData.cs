using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
/*
 Holds a copy of the complete competition data needed.
*/
namespace ObriRio.DataAccessLayer
{
    [Serializable]
    public class LocalCompetitionData
    {
        private System.Collections.Generic.Dictionary<Int32, Int32> persons;
        public System.Collections.Generic.Dictionary<Int32, Category> categories;
        public System.Collections.Generic.Dictionary<Int32, Person> PersonsById { get; private set; }
        public System.Collections.Generic.Dictionary<Int32, Course> courses;
        public System.Collections.Generic.Dictionary<String, String> runnerRegisterClubs;
        public System.Collections.Generic.List<String> competitionClubs;
        public Int32 competitionId;
        public Int32 dayCount;
        public Int32 competitionType;
        public Int32 competitionSubType;
        public String competitionName;
        public System.DateTime competitionDate;
        public String organizer;
        public String location;
        public Int32 competitorCount;
        public System.TimeSpan competitionStarttime;
	public String serverIpAddress = "";
	public String userRightsOwner = "";
        public System.Collections.Generic.List<Controlpoint> controlpoints;
        public System.Collections.Generic.Dictionary<Int32, System.Collections.Generic.List<Int32>> competitionNumbersPerCategory; // Category ID, Needed Competition Numbers for the category
        public System.Collections.Generic.List<Int32> allCompetitionNumbersOfAllDays;
        public System.Collections.Generic.List<Int32> unusableCompetitorNumbers;
        public Competition.TimingAccuracy timingAccuracy;
	public bool demo = true;
        public System.Collections.Generic.Dictionary<int, Team> teams;
        public System.Collections.Generic.Dictionary<int, PersonTeamData> personTeamData;
        private long timeStamp; // For checking if this current version is newer than the current. Saved as yyyymmddhhmmss.
        private long createdTimeStamp;

        public long Updated { get { return timeStamp; } }
        public long Created { get { return createdTimeStamp; } }

        /// <summary>
        /// Creates a new LocalCompetitionData. Creates all needed objects.
        /// </summary>
        public LocalCompetitionData()
        {
            this.competitionDate = DateTime.Now;
            this.createdTimeStamp = this.GetNowForTimeStamp(); // set a timestamp of the creation time
            this.UpdateTimeStamp(); // Create a new one
            this.persons = new Dictionary<Int32, Int32>();
            this.PersonsById = new Dictionary<Int32, Person>();
            this.categories = new Dictionary<Int32, Category>();
            this.courses = new Dictionary<Int32, Course>();
            this.runnerRegisterClubs = new Dictionary<String, String>();
            this.competitionClubs = new List<String>();
            this.competitionNumbersPerCategory = new Dictionary<Int32, List<Int32>>();
            this.allCompetitionNumbersOfAllDays = new List<Int32>();
            this.unusableCompetitorNumbers = new List<Int32>();
            this.teams = new Dictionary<int, Team>();
            this.personTeamData = new Dictionary<int, PersonTeamData>();
            this.competitionType = 1;
        }

        /// <summary>
        /// Are any people with this cardnumber in the Database
        /// </summary>
        /// <param name="cardNo">Card number</param>
        /// <returns>True if someone has this card</returns>
        public Boolean ContainsCard(Int32 cardNo)
        {
            return persons.ContainsKey(cardNo);
        }

        public Boolean ContainsPerson(Int32 personId)
        {
            return PersonsById.ContainsKey(personId);
        }

        /// <summary>
        /// Gets the person from the database that answers to this card number
        /// </summary>
        /// <param name="cardNo">Card number</param>
        /// <returns>The person or null if not found</returns>
        public Person GetPersonByCard(Int32 cardNo)
        {
            Person p = null;
            if (persons.ContainsKey(cardNo))
            {
                p = GetPersonById(persons[cardNo]);
            }
            return p;
        }

        public Person GetPersonById(Int32 id)
        {
            Person p = null;
            if (this.PersonsById.ContainsKey(id))
            {
                p = PersonsById[id];
            }
            return p;
        }

        /// <summary>
        /// Switch people's card numbers with eachother
        /// </summary>
        /// <param name="cardNo1">Card1</param>
        /// <param name="cardNo2">Card2</param>
        public void SwapCards(Int32 cardNo1, Int32 cardNo2)
        {
            Person p1 = PersonsById[persons[cardNo1]];
            Person p2 = PersonsById[persons[cardNo2]];
            p1.CardNo = cardNo2;
            p2.CardNo = cardNo1;
            persons[cardNo1] = p2.Id;
            persons[cardNo2] = p1.Id;
        }

        /// <summary>
        /// Adds a person to the persondatabase
        /// </summary>
        /// <param name="cardNo">Cardnumber</param>
        /// <param name="p">The person</param>
        public void AddPerson(Int32 cardNo, Person p)
        {
            if (!PersonsById.ContainsKey(p.Id))
            {
                PersonsById.Add(p.Id, p);
            }
            if (cardNo == 0)
            {
                Int32 tmpCardId = -1;
                for (; tmpCardId > -100000; tmpCardId--)
                {
                    if (!ContainsCard(tmpCardId))
                    {
                        break;
                    }
                }
                persons.Add(tmpCardId, p.Id);
            }
            else
            {
                if (!persons.ContainsKey(cardNo))
                {
                    persons.Add(cardNo, p.Id);
                }
            }
        }

        /// <summary>
        /// Removes the person with that cardnumber
        /// </summary>
        /// <param name="cardNo">Cardnumber of the person to remove</param>
        public void RemovePerson(Int32 cardNo)
        {
            if (persons.ContainsKey(cardNo))
            {
                var person = persons[cardNo];
                persons.Remove(cardNo);
                if (this.PersonsById.ContainsKey(person))
                {
                    this.PersonsById.Remove(person);
                }
            }
        }

        public void ClearPersons()
        {
            this.persons = new Dictionary<int, int>();
            this.PersonsById = new Dictionary<int, Person>();
        }

        /// <summary>
        /// Gets all cardnumbers in the database
        /// </summary>
        /// <returns>List of all cardnumbers</returns>
        public IReadOnlyCollection<Int32> GetAllCards()
        {
            return persons.Keys.ToList();
        }

        public IReadOnlyCollection<Person> GetAllPersons()
        {
            return PersonsById.Values.ToList();
        }

        /// <summary>
        /// Updates the timestamp used to determine if this object is newer or older than another LocalCompetitionData
        /// </summary>
        public void UpdateTimeStamp()
        {
            this.timeStamp = GetNowForTimeStamp();
        }

        private Int64 GetNowForTimeStamp()
        {
            DateTime time = DateTime.Now;
            return Convert.ToInt64(String.Format("{0}{1:00}{2:00}{3:00}{4:00}{5:00}",time.Year,time.Month,time.Day,
                time.Hour,time.Minute,time.Second));
        }

        /// <summary>
        /// Saves this Local database to a file
        /// </summary>
        /// <param name="path">Path to save to</param>
        public void Save(String path)
        {

            try
            {
                FileStream fileToSave = File.Open(path, FileMode.Create);
                BinaryFormatter b = new BinaryFormatter();
                b.Serialize(fileToSave, this);
                fileToSave.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads a Local database from a file
        /// </summary>
        /// <param name="path">Where to load from</param>
        /// <returns>Local database</returns>
        public static LocalCompetitionData Load(String path)
        {
            Stream fileToLoad = File.Open(path, FileMode.Open);
            BinaryFormatter b = new BinaryFormatter();
            LocalCompetitionData result = (LocalCompetitionData)b.Deserialize(fileToLoad);
            fileToLoad.Close();

            return result;
        }

        /// <summary>
        /// Determines of another data is older than this.
        /// </summary>
        /// <param name="time">Timestamp of another dataset</param>
        /// <returns>True if input is older than this</returns>
        public Boolean IsOlder(Int64 time)
        {
            if (time < this.timeStamp)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines if two local copies of competition is on the same competition (true) or not (false).
        /// </summary>
        /// <param name="localDb">The local competition copy to compare</param>
        public Boolean IsDifferentCompetition(LocalCompetitionData localDb)
        {
            if (localDb == null)
                return true;

            if (this.competitionName != localDb.competitionName)
                return true;

            if (this.competitionStarttime != localDb.competitionStarttime)
                return true;

            if (this.competitionDate != localDb.competitionDate)
                return true;

            if (this.competitionType != localDb.competitionType)
                return true;

            if (this.competitionSubType != localDb.competitionSubType)
                return true;

            if (this.competitionId != localDb.competitionId)
                return true;

            if (this.dayCount != localDb.dayCount)
                return true;

            return false;
        }


	    /// <summary>
	    /// check if a card is available to set for a category
	    /// </summary>
	    /// <param name="personId">the person to whom it would be set</param>
	    /// <param name="newCard">new card number to set</param>
	    /// <returns>true: card could be set. false: card number already in use</returns>
        public Boolean CanUpdateCard( Int32 personId, Int32 newCard)
        {
		if (newCard <= 0)
				return true;

		if (this.PersonsById.Any(p => p.Value.CardNo == newCard && p.Key != personId))
				return false;

        return this.PersonsById.ContainsKey(personId);
	}


	    /// <summary>
	    /// update the card on a timing person
	    /// </summary>
	    /// <param name="personId">the person</param>
	    /// <param name="newCard">new card number</param>
	    /// <returns>true: Timingperson has new CardNumber. false: wish card number already in use</returns>
        public Boolean UpdateCard(Int32 personId, Int32 newCard)
        {
		// person has no cardnumber
		if (newCard <= 0) {
            if (this.PersonsById.ContainsKey(personId))
            {

                if (this.persons.ContainsKey(this.PersonsById[personId].CardNo))
                {
				    this.persons.Remove(this.PersonsById[personId].CardNo);
			    }
                this.PersonsById[personId].CardNo = 0;
				return true;
			}

			return false;
		}

		/**
		  * check if the card number would be free for this person
		  **/
            if (this.PersonsById.Any(p => p.Value.CardNo == newCard && p.Key != personId))
                return false;

            if (this.PersonsById.ContainsKey(personId))
            {
                if (persons.ContainsKey(this.PersonsById[personId].CardNo)) 
                {
                    persons.Remove(this.PersonsById[personId].CardNo);
                }
			    persons.Add(newCard, personId);
                this.PersonsById[personId].CardNo = newCard;

			return true;
		}

			return false;
	}


        public void UpdatePersonResult(Person person)
        {
            if (this.PersonsById.ContainsKey(person.Id))
            {
                this.PersonsById[person.Id] = person;
            }
        }
    }
}
