using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObriRio.UtilityClasses;
using ObriRio.LanguageHandling;
using ObriRio.DataAccessLayer;

namespace ObriRio.DrameTra {
    /// <summary>
    /// Read-only grid of found persons with one row per person; the Person object is kept in the
    /// Tag of column 0 so a row can be redrawn after the database changes.
    /// </summary>
    class FoundPersonsGrid : ObriRioGrid {
        /// <summary>
        /// Keyed by competition id; built in PrepareLists and handed to the add-to-days callback
        /// along with catsCourses.
        /// </summary>
        private Dictionary<int, List<Category>> categoriesList;
        /// <summary>
        /// Keyed by category id; holds only the courses of the category's first subcategory that
        /// exist in the course list.
        /// </summary>
        private Dictionary<int, List<Course>> catsCourses;
        private Dictionary<int, Category> categories;
        private Dictionary<int, string> categoryNames;
        private Dictionary<int, Course> courses;
        private UtilityClasses.ILogProvider log; //log error messages
        private const String DELIMITER = ";"; 
        /// <summary>
        /// Fixed row height applied after every auto-size, so row heights do not follow content.
        /// </summary>
        private int rowHeight = 25;
        private int dayCount = 1;
        /// <summary>
        /// Shares column 0 with COLUMN_NAME: the name cell also carries the Person in its Tag.
        /// </summary>
        private const int DATA_COLUMN_PERSON = 0;

        /// <summary>
        /// columns in grid
        /// </summary>
        private const int COLUMN_NAME = 0;
        private const int COLUMN_CLUB = 1;
        private const int COLUMN_LICENSE = 2;
        private const int COLUMN_DAYS = 3;
        private const int COLUMN_CARD = 4;
        private const int COLUMN_CATEGORY = 5;
        private const int COLUMN_COURSE = 6;

        /// <summary>
        /// Constructor for class FoundPersonsGrid
        /// </summary>
        public FoundPersonsGrid(Panel locationPanel, Control parentControl, LanguageHandler langHandler
                                , string langHandlerGroupName, string langHandlerLanguage, UtilityClasses.ILogProvider log)
            : base(locationPanel, parentControl, (CompetitionDatabase)null, langHandler, langHandlerGroupName, langHandlerLanguage, log) {
            this.Anchor = locationPanel.Anchor;
            this.log = log;
        } 

        /// <summary>
        /// Initializes the columns of the grid
        /// </summary>
        protected override void InitializeColumns() {
            AddColumn(GetString("COLUMN_NAME.Text"), typeof(string));
            AddColumn(GetString("COLUMN_CLUB.Text"), typeof(string));
            AddColumn(GetString("COLUMN_LICENSE.Text"), typeof(int));
            AddColumn(GetString("COLUMN_DAYS.Text"), typeof(int));
            AddColumn(GetString("COLUMN_CARD.Text"), typeof(string));
            AddColumn(GetString("COLUMN_CATEGORY.Text"), typeof(string));
            AddColumn(GetString("COLUMN_COURSE.Text"), typeof(string));

            AllowSort = true;
            this.ReadOnly = true;
        }

        /// <summary>
        /// Sets the boundaries for the value of the edited cell
        /// </summary>
        /// <param name="row">the row of the currently edited cell</param>
        /// <param name="col">the column of the currently edited cell</param>
        protected override void SetCellValueBoundaries(int row, int col) {
        }

        /// <summary>
        /// Updates all text information in the current language
        /// </summary>
        protected override void UpdateLanguage() {
            AutoSizeCells();
        }

        /// <summary>
        /// needed to set the height of the columns too
        /// </summary>
        public override void AutoSizeCells() {
            base.AutoSizeCells();
            for (int i = 0; i < this.Rows.Count; i++) {
                Rows[i].Height = rowHeight;
            }
            this.Refresh();
        }

        /// <summary>
        /// Executes the adding of a person into certain days
        /// </summary>
        /// <param name="callback">callback method from the main form to handle further steps</param>
        /// <param name="db">the database to query for far people</param>
        public void ExecuteAddPersonIntoDay(FoundPersonsForm.AddPersonToDays callback, CompetitionDatabase db) {

            // Row 0 is the header, so only data rows from 1 up are acted on.
            if (this.Selection.ActivePosition != SourceGrid.Position.Empty
                && this.Selection.ActivePosition.Row >= 1) {

                int row = this.Selection.ActivePosition.Row;
                // This relies on ShowPerson having stored the Person in the Tag of this row.
                Person p = (Person)this[row, DATA_COLUMN_PERSON].Tag;

                if (CanAddToDays(p)) {
                    // The cell lists one category per day, such as "A ; B", and only the first one
                    // is handed to the callback.
                    string categoryName = this[row, COLUMN_CATEGORY].Value.ToString();
                    if (categoryName.Contains(DELIMITER)) {
                        categoryName = categoryName.Substring(0, categoryName.IndexOf(DELIMITER)).Trim();
                    }
                    //if select success, because of course selection, can return false
                    if ((bool)this.Invoke(callback, p, categoryName, categoriesList, catsCourses, dayCount)) {
                        //get person
                        p = db.GetPersonByPrimaryKey(p.Id, true);
                        // The person is read again from the database so the row shows the days
                        // just added; a null result leaves the old row unchanged.
                        if (p != null) {
                            ShowPerson(p, row);
                            AutoSizeCells();
                        }
                    }
                }
            }
        } 

        /// <summary>
        /// Checks wether a person can be added to a day
        /// </summary>
        /// <param name="p">the person which will be checked</param>
        /// <returns>true if the person can be added, false if not</returns>
        private bool CanAddToDays(Person p) {
            //can be added, if a certain person is not alreay in all remaining days
            for (int i = Database.CurrentCompetitionDay.CompetitionDay; i <= dayCount; i++) {
                // Days is searched as a string for the day number, so a multi-digit day can match
                // part of another number, for example day 1 inside "12".
                if (!p.Days.Contains(i.ToString())) {
                    return true;
                }
            }
            // The person is already in every day from the current one through dayCount.
            return false;
        }

        /// <summary>
        /// Prepares additional lists for m
        /// </summary>
        /// <param name="allCategories">list of all categories</param>
        /// <param name="allCourses">list of all courses</param>
        private void PrepareLists(Category[] allCategories, Course[] allCourses) {
            //add all courses         
            courses = new Dictionary<int, Course>();
            // Every collection is recreated on each call, so an earlier search leaves nothing
            // behind; null input gives empty maps.
            if (allCourses != null) {
                foreach (Course c in allCourses) {
                    // Dictionary.Add throws on a duplicate id, so ids are expected to be unique
                    // here and in the category maps below.
                    courses.Add(c.Id, c);
                }
            }

            //add all categories and id-name map
            categoryNames = new Dictionary<int, string>();
            categories = new Dictionary<int, Category>();
            categoriesList = new Dictionary<int, List<Category>>();
            catsCourses = new Dictionary<int, List<Course>>();
            if (allCategories != null) {
                foreach (Category c in allCategories) {
                    categoryNames.Add(c.Id, c.Name);
                    categories.Add(c.Id, c);

                    // Categories are grouped by competition, which gives one list per competition
                    // day.
                    if (categoriesList.ContainsKey(c.CompetitionId)) {
                        categoriesList[c.CompetitionId].Add(c);
                    } else {
                        List<Category> l = new List<Category>();
                        l.Add(c);
                        categoriesList.Add(c.CompetitionId, l);
                    }


                    //add for each category its valid courses
                    try {
                        // Only the first subcategory is read; a category without subcategories
                        // throws, and that exception is caught and logged so the loop moves on to
                        // the next category.
                        foreach (int courseId in c.SubCategories.Values[0].CourseIdList) {
                            // Course ids with no matching course are skipped, so a category can
                            // end up with no entry in catsCourses.
                            if (courses.ContainsKey(courseId)) {
                                if (catsCourses.ContainsKey(c.Id)) {
                                    catsCourses[c.Id].Add(courses[courseId]);
                                } else {
                                    List<Course> l = new List<Course>();
                                    l.Add(courses[courseId]);
                                    catsCourses.Add(c.Id, l);
                                }
                            }
                        }
                    } catch (Exception e) {
                        if(log != null) {
                            log.FireLog("FoundPersonsGrid::PrepareLists() " + e.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Display found persons
        /// </summary>
        /// <param name="persons">persons to display</param>
        /// <param name="allCategories">list of all categories</param>
        /// <param name="allCourses">list of all courses</param>
        /// <param name="dayCount">the number of days of the competition</param>
        public void ShowPersons(Person[] persons, Category[] allCategories, Course[] allCourses, int dayCount) {
            // dayCount is stored before the null check, so CanAddToDays uses the new count even
            // when no persons are passed.
            this.dayCount = dayCount;

            if (persons == null) {
                return;
            }

            //prepare lists and categories map
            PrepareLists(allCategories, allCourses); 

            //show person in new row
            foreach (Person p in persons) {
                int newRow = AddRow();
                ShowPerson(p, newRow);
            }
            AutoSizeCells();
        }

        /// <summary>
        /// Show Person in Grid
        /// </summary>
        /// <param name="p">The person</param>
        /// <param name="row">The row of this person</param>
        private void ShowPerson(Person p, int row) {
            this[row, DATA_COLUMN_PERSON].Tag = p;
            //show in row
            this[row, COLUMN_NAME].Value = p.Name;
            this[row, COLUMN_CLUB].Value = p.Club;
            this[row, COLUMN_LICENSE].Value = p.License;
            this[row, COLUMN_DAYS].Value = p.Days;

            //prepare string for card Numbers
            if (p.HasLoancardInAnyDay()) {
                // For each day, "LOAN_LETTER" is appended to the card number when that day's card
                // is a loan card; for example card 1234 could show as 1234 followed by that
                // letter.
                Dictionary<int, string> tmpCards = new Dictionary<int, string>();
                string tmpCardNumber;
                foreach (int day in p.CardsOfDays.Keys) {
                    tmpCardNumber = p.CardsOfDays[day].ToString();
                    if (p.LoanCardsOfDays.ContainsKey(day) && p.LoanCardsOfDays[day]) {
                        tmpCardNumber += GetString("LOAN_LETTER.Text");
                    }
                    tmpCards.Add(day, tmpCardNumber);
                }
                // True means lookup by day key, so each day shows its decorated card text.
                this[row, COLUMN_CARD].Value = GetValues(p.CardsOfDays, tmpCards, true);
            } else {
                this[row, COLUMN_CARD].Value = GetValues(p.CardsOfDays, null, false);
            }

            // False means lookup by value, so each category id is turned into its name.
            this[row, COLUMN_CATEGORY].Value = GetValues(p.CategoriesOfDays, categoryNames, false);
            this[row, COLUMN_COURSE].Value = GetCourseValues(p.CoursesOfDays, p.CategoriesOfDays, courses, categories);
        }

        /// <summary>
        /// Retrieves the values-string of a dictionary
        /// </summary>
        /// <param name="data">data to display, this one will be used as data source, and for prefix extraction</param>
        /// <param name="content">content as dictionary to display for each key, prefix won't be used if is null (optional)</param>
        /// <param name="useDataKeyForContent">use property key of data parameter to extract content value (otherwise use the value for it) (optional)</param>
        /// <returns>list of value as a string, if string is empty, string.Empty is returned</returns>
        private string GetValues(Dictionary<int, int> data, Dictionary<int, string> content, bool useDataKeyForContent) {
            // Null or empty data gives an empty string, not null.
            if ((data == null) || data.Count < 1) {
                return ""; //string.Empty
            }

            string ret = "";            
            string toAdd;
            foreach (int d in data.Keys) {
                toAdd = data[d].ToString();
                //apply prefix
                if ((content != null) && useDataKeyForContent) {
                    // TryGetValue sets toAdd to null when the key is missing, so that entry adds
                    // nothing to the text and, at the start, leaves ret null.
                    content.TryGetValue(d, out toAdd);
                } else if ((content != null) && !useDataKeyForContent) {
                    content.TryGetValue(data[d], out toAdd);
                }
                //build values string
                if (ret == "") {
                    ret = toAdd;
                } else {
                    // Entries are joined with " ; ", which DELIMITER in ExecuteAddPersonIntoDay
                    // splits on.
                    ret = ret + " ; " + toAdd;
                }
            }

            return ret;
        }

        /// <summary>
        /// Retrieves the values-string of course dictionary, consider category course
        /// </summary>
        /// <param name="coursesOfDays">courses of person by day</param>
        /// <param name="categoriesOfDays">categories of person by day</param>
        /// <param name="courses">all competition courses</param>
        /// <param name="categories">all competition categories</param>
        /// <returns>list of value as a string, if string is empty, string.Empty is returned</returns>
        private string GetCourseValues(Dictionary<int, int> coursesOfDays, Dictionary<int, int> categoriesOfDays, Dictionary<int, Course> courses, Dictionary<int, Category> categories) {
            try {
                // An empty string is returned if any input is missing or empty, so one missing
                // lookup map blanks the whole course cell.
                if ((coursesOfDays == null) || (coursesOfDays.Count < 1) || (categoriesOfDays == null) || (categoriesOfDays.Count < 1) || (courses == null) || (categories == null)) {
                    return ""; //string.Empty
                }

                //build usefull array for conversion of cat to course
                Dictionary<int, Category> catCourses = new Dictionary<int, Category>();
                // Maps each day to the person's category for that day, skipping category ids that
                // are not known.
                foreach (int d in categoriesOfDays.Keys) {
                    if (categories.ContainsKey(categoriesOfDays[d])) {
                        catCourses.Add(d, categories[categoriesOfDays[d]]);
                    }
                }

                string ret = "";
                string toAdd = "";
                int cId;
                //for every day of person
                foreach (int d in coursesOfDays.Keys) {
                    toAdd = "";
                    try {

                        cId = coursesOfDays[d];
                        //if, for that day, person has not choose a course
                        if (cId < 1) {
                            //test for category course
                            if (catCourses.ContainsKey(d)) {
                                Category toCheck = catCourses[d];
                                //display "-!-" if category has more than one course
                                if (toCheck.SubCategories.Values[0].CourseIdList.Count > 1) {
                                    // With more than one possible course the course cannot be
                                    // derived, and "-!-" marks that case.
                                    toAdd = "-!-";
                                } else if(courses.ContainsKey((int)toCheck.SubCategories.Values[0].CourseIdList[0])) {
                                    toAdd = courses[(int)toCheck.SubCategories.Values[0].CourseIdList[0]].Name;
                                } else {
                                    toAdd = "?";    
                                }
                            } else {
                                toAdd = "?";
                            }

                        //if person has selected course, find its name
                        } else if (courses.ContainsKey(cId)) {
                            toAdd = courses[cId].Name;
                        //there is an error, retrieving course name for this id
                        } else {
                            toAdd = "?";
                        }
                    }catch{
                        // A failure on one day, such as a category with no subcategory or course,
                        // marks only that day with "-!-".
                        toAdd = "-!-";                    
                    }
                    //add result
                    if (ret == "") {
                        ret = toAdd;
                    } else {
                        ret = ret + " ; " + toAdd;
                    }
                }

                return ret;
            } catch {
                // This is reached only by an exception outside the per-day loop.
                return "error";
            }
        }
    }
}
