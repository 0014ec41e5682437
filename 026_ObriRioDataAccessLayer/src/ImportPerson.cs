/*
 * Gathers one competitor's imported fields as id/text pairs and turns them into Person properties
 * while keeping per-day data apart. AddData is called once per field: it parses numbers and times
 * and truncates long text. When parsing fails it raises DataFailure or CardFailure instead of
 * throwing. Category and course text stay raw strings. Per-day dictionaries keyed by competition
 * id hold each day's category, course id, card number and result, filled through CreatePerson and
 * AddDay. CreateName belongs after all fields are in, since it builds Name from the separately
 * collected first and last names.
 */
using System;
using System.Collections.Generic;
using ObriRio.UtilityClasses;

namespace ObriRio.DataAccessLayer {
    public class ImportPerson : Person {
        public const string ID_CATEGORY = "category";
        public const string ID_LICENSE = "license";
        public const string ID_NAME = "name";
        public const string ID_CLUB = "club";
        public const string ID_CARD = "card";
        public const string ID_BIRTHYEAR = "byear";
        public const string ID_LOANCARD = "loancard";
        public const string ID_LATE = "late";
        public const string ID_OUTSIDER = "outsider";
        public const string ID_COMP_NO = "compno";
        public const string ID_STARTTIME = "starttime";
        public const string ID_RESULT = "resulttime";
        public const string ID_COURSE = "course";
        public const string ID_FIRST_NAME = "first_name";
        public const string ID_LAST_NAME = "last_name";
        public const string ID_DAYS = "days";
        /// <summary>
        /// Equals the count of the sixteen field id constants above, not counting ID_DELIMITER.
        /// </summary>
        public const int TOTAL_IDS = 16;
        public const string ID_DELIMITER = "delimiter";

        /// <summary>
        /// Keyed by competition id: categories holds the Category object, courses holds the course
        /// Id, and cards holds the card number.
        /// </summary>
        private Dictionary<int, Category> categories;
        private Dictionary<int, int> courses;
        private Dictionary<int, int> cards;




        private string firstName = "";
        private string lastName = "";
        private string category = "";
        private string course = "";

        public Dictionary<int, Category> Categories {
            get { return categories; }
        }

        public Dictionary<int, int> Courses {
            get { return courses; }
        }

        public Dictionary<int, int> Cards {
            get { return cards; }
        }

        /// <summary>
        /// Result time per competition id, filled alongside cards.
        /// </summary>
        public Dictionary<int, int> Results {
            get;
            private set;
        }
        /// <summary>
        /// List of IDs for which the PersonBase is set with data.
        /// </summary>
        private List<string> idList;
        /// <summary>
        /// Both flags are only ever set to true in this class, so once a field fails to parse, the
        /// object stays marked.
        /// </summary>
        private bool failure;
        private bool cardFailure;

        public bool CardFailure {
            get { return cardFailure; }
        }

        public bool DataFailure {
            get { return failure; }
        }

        public string Category {
            get {
                return category;
            }
        }

        public string Course {
            get {
                return course;
            }
        }



        /// <summary>
        /// Starts on Database's current competition day, with that day as the only entry in Days.
        /// The per-day dictionaries start empty.
        /// </summary>
        public ImportPerson() {
            this.CompetitionId = Database.CurrentCompetitionDay.CompetitionDay;
            this.Days = Database.CurrentCompetitionDay.CompetitionDay.ToString();
            idList = new List<string>();
            categories = new Dictionary<int, Category>();
            courses = new Dictionary<int, int>();
            cards = new Dictionary<int, int>();
            this.Results = new Dictionary<int,int>();
        }

        /// <summary>
        /// Copies p and replaces Days with competitionId alone. Category and course are recorded
        /// only when found in the lookups, while card number and result time are always recorded.
        /// courses stores the Course Id, not the Course object.
        /// </summary>
        public static ImportPerson CreatePerson(Person p, int competitionId, Dictionary<int, Category> cats, Dictionary<int, Course> courses) {
            ImportPerson ip = new ImportPerson();
            ip.CopyPerson(p);
            ip.Days = competitionId.ToString();
            if (cats != null && cats.ContainsKey(ip.CategoryId)) {
                ip.categories.Add(competitionId, cats[ip.CategoryId]);
            }
            if (courses != null && courses.ContainsKey(ip.CourseId)) {
                ip.courses.Add(competitionId, courses[ip.CourseId].Id);
            }

            // competitionId becomes a key of cards and Results here, so a later AddDay with the
            // same id makes Dictionary.Add throw ArgumentException.
            ip.cards.Add(competitionId, p.CardNo);
            ip.Results.Add(competitionId, p.ResultTime);

            return ip;
        }

        /// <summary>
        /// Calls the one-argument AddDay first, then records this day's category, course id, result
        /// and card under competitionId. Each competitionId can be added once, because
        /// Dictionary.Add throws ArgumentException on a repeated key.
        /// </summary>
        public void AddDay(int competitionId, Person p, Dictionary<int, Category> cats, Dictionary<int, Course> crs) {
            AddDay(competitionId);

            if (cats != null && cats.ContainsKey(p.CategoryId)) {
                categories.Add(competitionId, cats[p.CategoryId]);
            }
            if (crs != null && crs.ContainsKey(p.CourseId)) {
                courses.Add(competitionId, crs[p.CourseId].Id);
            }
            this.Results.Add(competitionId, p.ResultTime);
            cards.Add(competitionId, p.CardNo);
        }
        

        #region check_functions
        public bool ContainsId(string id) {
            return idList.Contains(id);
        }

        /// <summary>
        /// Builds Name only while it is still empty. The last name comes first, then a space and
        /// the first name, so "Last" and "First" give "Last First"; a first name alone gives just
        /// that name. Returns false when Name is still empty afterwards.
        /// </summary>
        public bool CreateName() {
            if (this.Name == "") {
                if (lastName == "") {
                    if (firstName != "") {
                        this.Name = firstName;
                    }
                }
                else {
                    Name = lastName;
                    if (firstName != "") {
                        Name = Name + " " + firstName;
                    }
                }
            }
            if (Name == "")
                return false;
            return true;
        }
        #endregion

        /// <summary>
        /// Keeps the caller's dictionary reference itself, so later changes made by the caller show
        /// through, and the dictionary created in the constructor is dropped.
        /// </summary>
        public void SetCategories(Dictionary<int, Category> categories) {
            this.categories = categories;
        }

        public void SetCourses(Dictionary<int, int> courses) {
            this.courses = courses;
        }

        /// <summary>
        /// Called for each data input
        /// </summary>
        /// <param name="id"></param>
        /// <param name="data"></param>
        public void AddData(string id, string data) {

            // Only here once each ID
            if (!idList.Contains(id)) {
                // ContainsId checks this list, so it records every id passed in, including ids
                // that no branch below handles.
                idList.Add(id);
            }

            // Category and courses are saved separately and not in the person
            // this is because we want to store several days in the file
            // and these days get different CourseID, CategoryID for the
            // same competitor.
            if (id == ID_CATEGORY) {
                // Returns before any parsing, so category data is only ever kept as text.
                category = data;
                return;
            }

            if (id == ID_LICENSE) {
                try {
                    // Convert.ToInt32 throws on text that is not a whole number or is out of
                    // range. The catch turns that into DataFailure and leaves License unchanged.
                    this.License = Convert.ToInt32(data);
                }
                catch {
                    failure = true;
                }

            }
            else if (id == ID_NAME) {
                // Names longer than 50 characters are cut to their first 50.
                if (data.Length > 50) {
                    this.Name = data.Substring(0, 50);
                }
                else {
                    this.Name = data;
                }
            }
            else if (id == ID_DAYS) {
                this.Days = data;
            }
            else if (id == ID_BIRTHYEAR) {

                try {
                    this.BirthYear = Convert.ToInt32(data);
                    // Years outside 1900 to 2100 inclusive are rejected: "1850" stores 0 and sets
                    // DataFailure.
                    if ((this.BirthYear < 1900) || (this.BirthYear > 2100)) {
                        this.BirthYear = 0;
                        failure = true;
                    }
                }
                catch {
                    failure = true;
                }
            }
            else if (id == ID_CARD) {
                int n;
                // A bad card number sets CardFailure rather than DataFailure and leaves CardNo as
                // it was.
                if (int.TryParse(data, out n)) {
                    this.CardNo = n;
                }
                else {
                    cardFailure = true;
                }
            }
            else if (id == ID_CLUB) {
                // Club text is cut to 30 characters.
                if (data.Length > 30) {
                    this.Club = data.Substring(0, 30);
                }
                else {
                    this.Club = data;
                }
            }
            else if (id == ID_COMP_NO) {
                try {
                    this.CompNo = Convert.ToInt32(data);
                }
                catch {
                    failure = true;
                }
            }
            else if (id == ID_COURSE) {
                course = data;
            }
            else if (id == ID_FIRST_NAME) {
                // First and last names are kept only while Name is empty, so a name field read
                // earlier causes them to be ignored. A name field read later overwrites Name, and
                // CreateName then leaves it alone.
                if (Name == "")
                    firstName = data;
            }
            else if (id == ID_LAST_NAME) {
                if (Name == "")
                    lastName = data;
            }
            else if (id == ID_LATE) {
                // Any non-empty text sets the flag; empty text leaves it unchanged. These flags
                // are never cleared here.
                if (data.Length > 0) {
                    this.LateRegistered = true;
                }
            }
            else if (id == ID_LOANCARD) {
                if (data.Length > 0) {
                    this.LoanCard = true;
                }
            }
            else if (id == ID_OUTSIDER) {
                if (data.Length > 0) {
                    this.Outsider = 1;
                }
            }
            else if (id == ID_RESULT) {

                int n;
                // A plain integer is stored as given. Other text is parsed as a time, and its time
                // of day is converted to whole seconds, so 1:02:03 gives 3723.
                if (int.TryParse(data, out n)) {
                    this.ResultTime = n;
                }
                else {
                    // Try to parse the time
                    DateTime dt;
                    if (Utilities.parseTimeFromString(data, out dt)) {
                        try {
                            this.ResultTime = Convert.ToInt32(dt.TimeOfDay.TotalSeconds);
                        }
                        catch {
                            failure = true;
                        }
                    }
                    else {
                        // Text that is neither an integer nor a time sets DataFailure and leaves
                        // ResultTime unchanged.
                        failure = true;
                        return;
                    }
                }
            }
            else if (id == ID_STARTTIME) {

                DateTime dt;
                if (Utilities.parseTimeFromString(data, out dt)) {
                    // Only the time of day is stored; the date part of the parsed value is
                    // dropped.
                    this.StartTime = dt.TimeOfDay;
                }
                else {
                    failure = true;
                }
            }
        }
    }
}
