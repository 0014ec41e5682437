/*
 * Represents one competitor on one competition day, combining the PERSON columns (name, club,
 * license, birth year, surname) with the PERSON_DAY columns (card, start time, course, category,
 * checking status, result and so on). CreatePerson builds an instance from a reader row produced
 * with one of the SELECT clauses, and the pair of row versions tracks changes to the two tables
 * separately. For views that cover several days, the Add and Set methods fill per-day dictionaries
 * keyed by competition id. These dictionaries are created on first use, so they stay null until
 * then. Equals and the == and != operators use the person id alone.
 */
using System;
using System.Collections.Generic;
using FirebirdSql.Data.FirebirdClient;

using ObriRio.UtilityClasses;
using System.Data.Common;
using System.Linq;

namespace ObriRio.DataAccessLayer
{
    /// <summary>
    /// Description of person.
    /// </summary>
    [System.Serializable]
    public class Person 
    {

        /// <summary>
        /// Values held by CheckingStatus and by the per-day status dictionary. The CHECKINGSTATUS
        /// column is read as a plain int, so changing a number changes how stored rows are read.
        /// </summary>
        public const int CHECKING_STATUS_NOT_SET = 0,
            CHECKING_STATUS_OK = 1,
            CHECKING_STATUS_DISQ = 2,
            CHECKING_STATUS_DNF = 3,
            CHECKING_STATUS_DISQ_PROPOSAL = 4,
            CHECKING_STATUS_NOT_STARTED = 5;

        /// <summary>
        /// Lists PERSON and PERSON_DAY with no join condition, so the caller appends the WHERE
        /// clause that links them. p.ROWVERSION is renamed PERSONROWVERSION so it does not clash
        /// with pd.ROWVERSION. CreatePerson reads PERSONROWVERSION into RowVersion and ROWVERSION
        /// into DayRowVersion.
        /// </summary>
        public const string SQL_PERSON_SELECT_CLAUSE = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd ";
        /// <summary>
        /// Same column list as the clause above with DISTINCT, which drops result rows that repeat
        /// exactly.
        /// </summary>
        public const string SQL_DISTINCT_PERSON_SELECT_CLAUSE = "SELECT DISTINCT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd ";

        private int id;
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

        private int categoryId;
        public int CategoryId
        {
            get
            {
                return categoryId;
            }
            set
            {
                categoryId = value;
            }
        }

        private int competitionId;
        public int CompetitionId
        {
            get
            {
                return competitionId;
            }
            set
            {
                competitionId = value;
            }
        }

        private string name = "";
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        private string club = "";
        public string Club
        {
            get
            {
                return club;
            }
            set
            {
                club = value;
            }
        }

        private int license;
        public int License
        {
            get
            {
                return license;
            }
            set
            {
                license = value;
            }
        }

        private int cardNo;
        public int CardNo
        {
            get
            {
                return cardNo;
            }
            set
            {
                cardNo = value;
            }
        }

        private bool loanCard;
        public bool LoanCard
        {
            get
            {
                return loanCard;
            }
            set
            {
                loanCard = value;
            }
        }

        private int birthYear;
        public int BirthYear
        {
            get
            {
                return birthYear;
            }
            set
            {
                birthYear = value;
            }
        }

        private int compNo;
        public int CompNo
        {
            get
            {
                return compNo;
            }
            set
            {
                compNo = value;
            }
        }

        private TimeSpan? startTime;
        public TimeSpan? StartTime
        {
            get
            {
                return startTime;
            }
            set
            {
                // Keeps only hours, minutes and seconds, so days and milliseconds are dropped:
                // 1.02:03:04.500 is stored as 02:03:04, and comparisons between start times ignore
                // the dropped parts. A null value stays null.
                if (!value.HasValue)
                {
                    startTime = null;
                }
                else
                {
                    TimeSpan ts = value.Value;
                    startTime = new TimeSpan(ts.Hours, ts.Minutes, ts.Seconds);
                }
            }
        }

        private int subCategoryId;
        public int SubCategoryId
        {
            get
            {
                return subCategoryId;
            }
            set
            {
                subCategoryId = value;
            }
        }

        private int courseId;
        public int CourseId
        {
            get
            {
                return courseId;
            }
            set
            {
                courseId = value;
            }
        }

        private bool lateRegistered;
        public bool LateRegistered
        {
            get
            {
                return lateRegistered;
            }
            set
            {
                lateRegistered = value;
            }
        }

        /// <summary>
        /// Stays DateTime.MinValue until a value is assigned, for example by CreatePerson.
        /// </summary>
        private DateTime cardReadingTime = DateTime.MinValue;
        public DateTime CardReadingTime
        {
            get
            {
                return cardReadingTime;
            }
            set
            {
                cardReadingTime = value;
            }
        }
        /// <summary>
        /// Holds one of the CHECKING_STATUS constants; the default 0 equals
        /// CHECKING_STATUS_NOT_SET.
        /// </summary>
        private int checkingStatus;
        public int CheckingStatus
        {
            get
            {
                return checkingStatus;
            }
            set
            {
                checkingStatus = value;
            }
        }

        private string checkingDescription = "";
        public string CheckingDescription
        {
            get
            {
                return checkingDescription;
            }
            set
            {
                checkingDescription = value;
            }
        }

        private int resultTime;
        public int ResultTime
        {
            get
            {
                return resultTime;
            }
            set
            {
                resultTime = value;
            }
        }

        private string surname = "";
        public string Surname
        {
            get
            {
                return surname;
            }
            set
            {
                surname = value;
            }
        }

        private int penaltyCount;
        public int PenaltyCount
        {
            get
            {
                return penaltyCount;
            }
            set
            {
                penaltyCount = value;
            }
        }

        private DateTime rowVersion;
        private DateTime dayRowVersion;

        /// <summary>
        /// Lastly updated time, used for reading the changes between clients.
        /// Returns competitor's row version.
        /// </summary>
        public DateTime RowVersion
        {
            get
            {
                return rowVersion;
            }
            set
            {
                rowVersion = value;
            }
        }

        /// <summary>
        /// Lastly updated time, used for reading the changes between clients.
        /// Returns row version of day object.
        /// </summary>
        public DateTime DayRowVersion
        {
            get
            {
                return dayRowVersion;
            }
            set
            {
                dayRowVersion = value;
            }
        }

        private int outsider;
        public int Outsider
        {
            get
            {
                return outsider;
            }
            set
            {
                outsider = value;
            }
        }

        // Holds competitors categories during different competitions(days)
        private Dictionary<int, int> categoriesOfDays;
        // Holds competitors courses during different competitions(days)
        private Dictionary<int, int> coursesOfDays;
        // Holds competitors cards during different competitions(days)
        private Dictionary<int, int> cardsOfDays;
        // Holds competitors compNos during different competitions(days)
        private Dictionary<int, int> compNosOfDays;
        // Holds competitors status during different competitions(days)
        private Dictionary<int, int> checkingStatusOfDays;
        // Holds competitors results during different competitions(days)
        private Dictionary<int, int> resultsOfDays;
        // Holds competitors starttimes during different competitions(days)
        private Dictionary<int, TimeSpan?> startTimesOfDays;
        // Holds the info if competitor was late in day. Could have loancard but didn't pay for it
        private Dictionary<int, bool> lateForDays;
        /// <summary>
        /// Per-day loan-card flags written by SetLoancard. Once the dictionary exists,
        /// HasLoancardInAnyDay uses it instead of LoanCard.
        /// </summary>
        private Dictionary<int, bool> loanCardForDays;
        // Holds competitors original card content read the first time he appeares in database. Not necessarily the same as card number in the system
        private Dictionary<int, string> originalCardContentForDays;

        /// <summary>
        /// Original card content of the competitor read the first time he appeares in database.
        /// </summary>
        public string OriginalCardContent { get; set; }

        /// <summary>
        /// This getter and those below return the dictionary itself, not a copy. Each returns null
        /// until its Add or Set method has run at least once, so callers must check for null before
        /// reading.
        /// </summary>
        public Dictionary<int, int> CategoriesOfDays
        {
            get
            {
                return categoriesOfDays;
            }
        }

        public Dictionary<int, int> CoursesOfDays
        {
            get
            {
                return coursesOfDays;
            }
        }

        public Dictionary<int, int> CardsOfDays
        {
            get
            {
                return cardsOfDays;
            }
        }

        public Dictionary<int, bool> LoanCardsOfDays
        {
            get
            {
                return loanCardForDays;
            }
        }

        public Dictionary<int, TimeSpan?> StartTimesOfDays
        {
            get
            {
                return startTimesOfDays;
            }
        }

        public Dictionary<int, int> CompNosOfDays
        {
            get
            {
                return compNosOfDays;
            }
        }

        public Dictionary<int, int> CheckingStatusOfDays
        {
            get
            {
                return checkingStatusOfDays;
            }
        }

        public Dictionary<int, int> ResultsOfDays
        {
            get
            {
                return resultsOfDays;
            }
        }

        public Dictionary<int, string> OriginalCardContentForDays
        {
            get
            {
                return originalCardContentForDays;
            }
        }

        /// <summary>
        /// Sums the results of the days before the current competition day
        /// </summary>
        public int SumPreviousDaysResults()
        {
            // Example: on day 3, previousDay is 2, so results {1: 3600, 2: 4000, 3: 3900} sum to
            // 7600, and keys above previousDay add 0. ResultsOfDays must not be null, because
            // Enumerable.Sum throws ArgumentNullException on a null source.
            int previousDay = Database.CurrentCompetitionDay.CompetitionDay - 1;
            return ResultsOfDays.Sum(values => values.Key <= previousDay ? values.Value : 0);
        }

        /// <summary>
        /// Copy constructor; CopyPerson decides which members are duplicated and which are shared.
        /// </summary>
        public Person(Person person)
        {
            CopyPerson(person);
        }

        /// <summary>
        /// Sets only the competition id from the day. Every other member keeps its default, and the
        /// per-day dictionaries stay null.
        /// </summary>
        public Person(Day day)
        {
            this.competitionId = day.CompetitionDay;
        }


        /// <summary>
        /// Lets derived types create an empty instance and then fill it, for example through
        /// CopyPerson.
        /// </summary>
        protected Person()
        {

        }

        /// <summary>
        /// Copy all fields from a given person without statistical members (used in grouping and split times calculation methods)
        /// </summary>
        /// <param name="person">Person object to copy from</param>
        protected void CopyPerson(Person person)
        {
            // Scalar members are copied by value. The per-day dictionaries are assigned by
            // reference, so the copy and the source share them, and an Add on either one shows in
            // both. ModifiedDays, HasDifferentCategories, toStringForCardReader and the late,
            // loan-card and category-name dictionaries are not copied and keep their defaults.
            Id = person.Id;
            CategoryId = person.CategoryId;
            CompetitionId = person.CompetitionId;
            Name = person.Name;
            Club = person.Club;
            License = person.License;
            CardNo = person.CardNo;
            BirthYear = person.BirthYear;
            this.compNo = person.CompNo;
            // Assigns the field directly, so the value skips the truncation in the StartTime
            // setter.
            this.startTime = person.StartTime;
            this.subCategoryId = person.SubCategoryId;
            this.courseId = person.CourseId;
            this.loanCard = person.LoanCard;
            LateRegistered = person.LateRegistered;
            this.cardReadingTime = person.CardReadingTime;
            this.checkingStatus = person.CheckingStatus;
            this.checkingDescription = person.CheckingDescription;
            ResultTime = person.ResultTime;
            Surname = person.Surname;
            PenaltyCount = person.PenaltyCount;
            RowVersion = person.RowVersion;
            DayRowVersion = person.DayRowVersion;
            Outsider = person.Outsider;
            this.cardsOfDays = person.CardsOfDays;
            this.categoriesOfDays = person.CategoriesOfDays;
            this.checkingStatusOfDays = person.CheckingStatusOfDays;
            this.compNosOfDays = person.CompNosOfDays;
            this.coursesOfDays = person.CoursesOfDays;
            this.Days = person.Days;
            this.resultsOfDays = person.ResultsOfDays;
            this.startTimesOfDays = person.StartTimesOfDays;
            this.OriginalCardContent = person.OriginalCardContent;
            this.originalCardContentForDays = person.OriginalCardContentForDays;
        }

        /// <summary>
        /// Reads the current row of a reader built with one of the SELECT clauses. Any exception
        /// while reading, such as a missing column or a failed cast, makes it return null, so
        /// callers must check the result.
        /// </summary>
        public static Person CreatePerson(FbDataReader reader)
        {
            try
            {
                int competitionId = Utilities.GetDbInt(reader, "COMPETITION_ID");
                // The new Day is built from the COMPETITION_ID value, and the Person(Day)
                // constructor copies its CompetitionDay into competitionId. The initializer then
                // fills the other members, writing compNo, cardReadingTime, checkingStatus and
                // checkingDescription straight to their fields.
                Person person = new Person(new Day(competitionId, competitionId))
                {
                    Id = Utilities.GetDbInt(reader, "PERSON_ID"),
                    CategoryId = Utilities.GetDbInt(reader, "CATEGORYID"),

                    Name = Utilities.GetDbString(reader, "NAME"),
                    Club = Utilities.GetDbString(reader, "CLUB"),
                    License = Utilities.GetDbInt(reader, "LICENSE"),
                    CardNo = Utilities.GetDbInt(reader, "CARDNO"),
                    BirthYear = Utilities.GetDbInt(reader, "BIRTHYEAR"),
                    compNo = Utilities.GetDbInt(reader, "COMPNO"),

                    // Don't try to use 'Utilities.GetDbDateTime' here since it returns year 9999 date when field value is null.
                    // We can't detect it since we are using TimeSpan(can't be null), and when compared to another TimeSpan it gives wrong results
                    StartTime = Utilities.GetTimeSpan(reader, "STARTTIME"),

                    SubCategoryId = Utilities.GetDbInt(reader, "SUBCATEGORYID"),
                    CourseId = Utilities.GetDbInt(reader, "COURSEID"),
                    LoanCard = Convert.ToBoolean(Utilities.GetDbInt(reader, "LOANCARD")),
                    LateRegistered = Convert.ToBoolean(Utilities.GetDbInt(reader, "LATEREGISTERED")),

                    cardReadingTime = (DateTime)reader["CARDREADINGTIME"],
                    checkingStatus = Utilities.GetDbInt(reader, "CHECKINGSTATUS"),
                    checkingDescription = Utilities.GetDbString(reader, "CHECKINGDESCRIPTION"),
                    ResultTime = Utilities.GetDbInt(reader, "RESULTTIME"),

                    Surname = Utilities.GetDbString(reader, "SURNAME"),

                    PenaltyCount = Utilities.GetDbInt(reader, "PENALTY_COUNT"),
                    RowVersion = (DateTime)reader["PERSONROWVERSION"],
                    DayRowVersion = (DateTime)reader["ROWVERSION"],
                    Outsider = Utilities.GetDbInt(reader, "OUTSIDER"),
                    OriginalCardContent = Utilities.GetDbString(reader, "ORIGINAL_CARDCONTENT")
                };

                return person;
            }
            catch
            {
                // The exception is swallowed, and a null return is the only sign that the row
                // could not be read. This happens, for example, when CARDREADINGTIME or either row
                // version is DBNull, because those three columns are cast directly to DateTime.
                return null;
            }
        }

        /// <summary>
        /// Built by AddDay as a plain concatenation of competition ids.
        /// </summary>
        private string days = "";
        public string Days
        {
            get
            {
                return days;
            }
            set
            {
                days = value;
            }
        }		

        private string modifiedDays = "";
        public string ModifiedDays
        {
            get
            {
                return modifiedDays;
            }
            set
            {
                modifiedDays = value;
            }
        }

        /// <summary>
        /// If person has different categories during days
        /// </summary>
        public bool HasDifferentCategories { get; set; }
		
        /// <summary>
        /// Appends the id's digits to the string with no separator: adding 1, 2 and 3 to an empty
        /// Days gives "123".
        /// </summary>
        public void AddDay(int competitionId)
        {
            Days += competitionId;
        }
		
		/// <summary>
		/// Creates the dictionary on first use, then inserts or overwrites the entry for the
		/// competition id, so a second call for the same day keeps only the last category.
		/// AddCourse, AddCard, AddCompNo, AddStartTime, AddCheckingStatus, AddResult, SetLate,
		/// SetLoancard and SetOriginalCardContent follow the same pattern for their own
		/// dictionaries.
		/// </summary>
		public void AddCategory(int competitionId, int categoryId)
        {
            if(categoriesOfDays == null)
                categoriesOfDays = new Dictionary<int, int>();
            
            if (categoriesOfDays.ContainsKey(competitionId))
            {
                categoriesOfDays[competitionId] = categoryId;
            }
            else
            {
                categoriesOfDays.Add(competitionId, categoryId);
            }
        }

        public void AddCourse(int competitionId, int courseId)
        {
            if (coursesOfDays == null)
                coursesOfDays = new Dictionary<int, int>();

            if (coursesOfDays.ContainsKey(competitionId))
            {
                coursesOfDays[competitionId] = courseId;
            }
            else
            {
                coursesOfDays.Add(competitionId, courseId);
            }
        }

        public void AddCard(int competitionId, int card)
        {
            if (cardsOfDays == null)
                cardsOfDays = new Dictionary<int, int>();

            if (cardsOfDays.ContainsKey(competitionId))
            {
                cardsOfDays[competitionId] = card;
            }
            else
            {
                cardsOfDays.Add(competitionId, card);
            }
        }

        public void AddCompNo(int competitionId, int compNo)
        {
            if (compNosOfDays == null)
                compNosOfDays = new Dictionary<int, int>();

            if (compNosOfDays.ContainsKey(competitionId))
            {
                compNosOfDays[competitionId] = compNo;
            }
            else
            {
                compNosOfDays.Add(competitionId, compNo);
            }
        }

        /// <summary>
        /// A null start time is still stored as an entry, so ContainsKey is true for that day even
        /// though it has no time. Unlike the StartTime property, this value is not truncated.
        /// </summary>
        public void AddStartTime(int competitionId, TimeSpan? startTime)
        {
            if (startTimesOfDays == null)
                startTimesOfDays = new Dictionary<int, TimeSpan?>();

            if (startTimesOfDays.ContainsKey(competitionId))
            {
                startTimesOfDays[competitionId] = startTime;
            }
            else
            {
                startTimesOfDays.Add(competitionId, startTime);
            }
        }

        public void AddCheckingStatus(int competitionId, int status)
        {
            if (checkingStatusOfDays == null)
                checkingStatusOfDays = new Dictionary<int, int>();

            if (checkingStatusOfDays.ContainsKey(competitionId))
            {
                checkingStatusOfDays[competitionId] = status;
            }
            else
            {
                checkingStatusOfDays.Add(competitionId, status);
            }
        }

        public void AddResult(int competitionId, int result)
        {
            if (resultsOfDays == null)
                resultsOfDays = new Dictionary<int, int>();

            if (resultsOfDays.ContainsKey(competitionId))
            {
                resultsOfDays[competitionId] = result;
            }
            else
            {
                resultsOfDays.Add(competitionId, result);
            }
        }

        /// <summary>
        /// Writes the result and the checking status for the day in one call, so the two
        /// dictionaries stay in step.
        /// </summary>
        public void AddResult(int competitionId, int result, int checkingStatus)
        {
            AddResult(competitionId, result);
            AddCheckingStatus(competitionId, checkingStatus);
        }

        /// <summary>
        /// Records the result together with the name of the category the person ran in that day.
        /// </summary>
        public void AddResult(int competitionId, string categoryName, int result)
        {
            // The indexer inserts or overwrites in one step, so no ContainsKey check is needed.
            // The category name is stored before the result.
            if (categoryNamesOfDays == null)
                categoryNamesOfDays = new Dictionary<int, string>();
            categoryNamesOfDays[competitionId] = categoryName;
            AddResult(competitionId, result);
        }

        /// <summary>
        /// Null until the AddResult overload that takes a category name runs; no other method
        /// writes it.
        /// </summary>
        private Dictionary<int, string> categoryNamesOfDays;

        public Dictionary<int, string> CategoryNamesOfDays { get { return categoryNamesOfDays; } }

        /// <summary>
        /// Only IsLateForDay reads these flags.
        /// </summary>
        public void SetLate(int competitionId, bool late)
        {
            if (lateForDays == null)
                lateForDays = new Dictionary<int, bool>();

            if (lateForDays.ContainsKey(competitionId))
            {
                lateForDays[competitionId] = late;
            }
            else
            {
                lateForDays.Add(competitionId, late);
            }
        }

        public void SetLoancard(int competitionId, bool loan)
        {
            if (loanCardForDays == null)
                loanCardForDays = new Dictionary<int, bool>();

            if (loanCardForDays.ContainsKey(competitionId))
            {
                loanCardForDays[competitionId] = loan;
            }
            else
            {
                loanCardForDays.Add(competitionId, loan);
            }
        }

        /// <summary>
        /// Internal, so only this assembly can record per-day card content. OriginalCardContent
        /// keeps the single value read from the row.
        /// </summary>
        internal void SetOriginalCardContent(int competitionId, string originalCardContent)
        {
            if (originalCardContentForDays == null)
                originalCardContentForDays = new Dictionary<int, string>();

            if (originalCardContentForDays.ContainsKey(competitionId))
            {
                originalCardContentForDays[competitionId] = originalCardContent;
            }
            else
            {
                originalCardContentForDays.Add(competitionId, originalCardContent);
            }
        }

        /// <summary>
        /// Returns true if person has used loancard in any competition day, otherwise false
        /// </summary>
        /// <returns></returns>
        public bool HasLoancardInAnyDay()
        {
            // With no per-day flags, the single LoanCard value decides. Once SetLoancard has run,
            // LoanCard is ignored and only the dictionary counts: {1: false, 2: true} gives true,
            // and an empty dictionary gives false.
            if(loanCardForDays == null)
                return LoanCard;
            else
            {
                foreach (bool isLoancard in loanCardForDays.Values)
                {
                    if (isLoancard)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Checks if person has been late for a given competition day
        /// </summary>
        /// <param name="competitionId"></param>
        /// <returns></returns>
        public bool IsLateForDay(int competitionId)
        {
            // Returns false when no flags exist, when the day has no entry, or when its flag is
            // false. The short-circuit order keeps the indexer from throwing KeyNotFoundException.
            return lateForDays != null && lateForDays.ContainsKey(competitionId) && lateForDays[competitionId];
        }

        /// <summary>
        /// Checks if person has multiple cards.
        /// </summary>
        /// <returns>True if person has multiple cards, false otherwise</returns>
        public bool HasMultipleCards()
        {
            bool hasMultipleCards = false;
            if (cardsOfDays != null)
            {
                // -1 means no reference card is set yet. While the reference is below zero, the
                // next card becomes the reference; after that, any different card returns true.
                // Example: {1: 5001, 2: 5001} gives false and {1: 5001, 2: 5002} gives true. A
                // null or single-entry dictionary gives false.
                int actualCard = -1;
                foreach (int card in cardsOfDays.Values)
                {
                    if (actualCard < 0)
                    {
                        actualCard = card;
                    }
                    else if (actualCard != card)
                    {
                        hasMultipleCards = true;
                        break;
                    }
                }
            }

            return hasMultipleCards;
        }

        /// <summary>
        /// Picks one of four formats from whether club is empty and whether toStringForCardReader
        /// is set. With license 123, compNo 12, name "N", club "C" and birth year 1980, the results
        /// are "123-N (C)" or "12 N (C)", and without a club "123-N" or "12 N (1980)".
        /// </summary>
        public override string ToString()
        {
            string conc = "";
            if (!"".Equals(club))
            {
                if (toStringForCardReader)
                {
                    conc = String.Format("{0} {1} ({2})", compNo, name, club);

                }
                else
                {
                    conc = String.Format("{0}-{1} ({2})", license, name, club);
                } 
            }
            else if (toStringForCardReader)
            {
                conc = String.Format("{0} {1} ({2})", compNo, name, birthYear);
            }
            else
            {
                conc = String.Format("{0}-{1}", license, name);
            }
            return conc;
        }

        /// <summary>
        /// Used to get string representation of Person object in Card Reader (for displaying started competitors etc.)
        /// </summary>
        public bool toStringForCardReader = false;

        public override bool Equals(object o)
        {
            // The type test makes null and non-Person arguments return false before the cast;
            // after that, only the ids are compared.
            if (DBNull.Value.Equals(o) || !(o is Person)) return false;
            Person p = (Person)o;
            if (id == p.id)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The hash comes from ToString, so it changes whenever name, club, license, compNo, birth
        /// year or toStringForCardReader change.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        /// <summary>
        /// Casting to object makes the null checks reference comparisons, so this operator is not
        /// called recursively. Two nulls are equal; otherwise the ids decide.
        /// </summary>
        public static bool operator ==(Person person1, Person person2)
        {
            if (((object)person1 == null) && ((object)person2 != null))
            {
                return false;
            }
            if (((object)person1 != null) && ((object)person2 == null))
            {
                return false;
            }
            if (((object)person1 == null) && ((object)person2 == null))
            {
                return true;
            }
            if (Object.Equals(person1.id, person2.id))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the opposite of == in every case.
        /// </summary>
        public static bool operator !=(Person person1, Person person2)
        {
            if (((object)person1 == null) && ((object)person2 != null))
            {
                return true;
            }
            if (((object)person1 != null) && ((object)person2 == null))
            {
                return true;
            }
            if (((object)person1 == null) && ((object)person2 == null))
            {
                return false;
            }
            if (person1.id != person2.id)
            {
                return true;
            }
            return false;
        }
    }
}
