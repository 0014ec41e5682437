/*
 * Fills a read-only, sortable grid of seven columns with one row per person, each cell holding
 * per-day values joined by " ; ". ShowPersons stores the day count, rebuilds lookup tables of
 * categories and courses by id, adds a row per person and resizes the rows. The first cell of each
 * row carries the Person in its Tag. ExecuteAddPersonIntoDay reads that Person from the selected
 * row and passes it with the lookup tables to the form's callback. It then reloads the person
 * after a successful add. The tables are only built by ShowPersons, so it must have run before an
 * add.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.DrameTra {
    class FoundPersonsGrid : ObriRio.DrameTra.ObriRioGrid {

        /// <summary>
        /// Separates per-day values inside a cell, and marks where the first category name ends in
        /// ExecuteAddPersonIntoDay.
        /// </summary>
        private const string DELIMITER = ";";
        private const int DATA_COLUMN_PERSON = 0;

        private const int COLUMN_NAME = 0;
        private const int COLUMN_CLUB = 1;
        private const int COLUMN_LICENSE = 2;
        private const int COLUMN_DAYS = 3;
        private const int COLUMN_CARD = 4;
        private const int COLUMN_CATEGORY = 5;
        private const int COLUMN_COURSE = 6;

        /// <summary>
        /// Applied to every row after the base sizing so all rows share one height.
        /// </summary>
        private int rowHeight = 25;

        /// <summary>
        /// Categories grouped by their competition id, passed on to the add-to-days callback.
        /// </summary>
        private Dictionary<int, List<Category>> categoriesList;
        /// <summary>
        /// Courses per category id, taken from each category's first subcategory; categories with
        /// no known course get no entry.
        /// </summary>
        private Dictionary<int, List<Course>> catsCourses;
        /// <summary>
        /// Id lookups built in PrepareLists: category names feed column 5, while categories and
        /// courses feed the course column.
        /// </summary>
        private Dictionary<int, Category> categories;
        private Dictionary<int, String> categoryNames;
        private Dictionary<int, Course> courses;

        private ILogProvider log;

        public FoundPersonsGrid(Panel locationPanel, Control parentControl, LanguageHandling.LanguageHandler langHandler, String langHandlerGroupName, String langHandlerLanguage, ILogProvider log)
            : base(locationPanel, parentControl, null, langHandler, langHandlerGroupName, langHandlerLanguage, log) {
            this.Anchor = locationPanel.Anchor;
            this.log = log;
        }


        /// <summary>
        /// Last competition day, replaced each time ShowPersons runs.
        /// </summary>
        private int dayCount = 1;

        protected override void InitializeColumns() {            
            AddColumn(GetString("COLUMN_NAME.Text"), typeof(string));
            AddColumn(GetString("COLUMN_CLUB.Text"), typeof(string));
            AddColumn(GetString("COLUMN_LICENSE.Text"), typeof(int));
            AddColumn(GetString("COLUMN_DAYS.Text"), typeof(int));
            AddColumn(GetString("COLUMN_CARD.Text"), typeof(string));
            AddColumn(GetString("COLUMN_CATEGORY.Text"), typeof(string));
            AddColumn(GetString("COLUMN_COURSE.Text"), typeof(string));

            this.AllowSort = true;
            this.ReadOnly = true;
        }

        protected override void SetCellValueBoundaries(int row, int col) {
        }

        protected override void UpdateLanguage() {
            this.AutoSizeCells();
        }       

        /// <summary>
        /// Every row, whatever its content, gets rowHeight after the base sizing.
        /// </summary>
        public override void AutoSizeCells() {
            base.AutoSizeCells();
            for (int row = 0; row < this.Rows.Count; row++) {
                this.Rows[row].Height = this.rowHeight;
            }
            this.Refresh();
        }

        public void ExecuteAddPersonIntoDay(FoundPersonsForm.AddPersonToDays callback, CompetitionDatabase db) {
            // Nothing happens when no cell is active or the active cell is in row 0, which this
            // check never treats as a person row.
            if (this.Selection.ActivePosition == SourceGrid.Position.Empty || this.Selection.ActivePosition.Row < 1) return;
            int row = this.Selection.ActivePosition.Row;
            Person p = (Person)this[row, 0].Tag;
            if (this.CanAddToDays(p)) {
                // The category cell may hold several names, e.g. "H21 ; H21K"; only the trimmed
                // text before the first delimiter, "H21", is passed on.
                string pCategoryName = this[row, 5].Value.ToString();
                if (pCategoryName.Contains(DELIMITER)) pCategoryName = pCategoryName.Substring(0, pCategoryName.IndexOf(DELIMITER)).Trim();
                // The callback runs through Invoke on the grid's UI thread. Only a true result
                // reloads the person, and a null result from the database leaves the old row text
                // in place.
                if ((bool)this.Invoke(callback, new object[] { p, pCategoryName, this.categoriesList, this.catsCourses, this.dayCount })) {
                    p = db.GetPersonByPrimaryKey(p.Id, true);
                    if (p != null) {
                        this.ShowPerson(p, row);
                        this.AutoSizeCells();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true at the first day from the current competition day up to dayCount whose
        /// number is not found in p.Days. For example, with current day 2, dayCount 3 and Days
        /// containing "2" but not "3", the result is true. If the current day is past dayCount, the
        /// loop does not run and the result is false.
        /// </summary>
        private bool CanAddToDays(Person p) {
            for (int i = Database.CurrentCompetitionDay.CompetitionDay; i <= this.dayCount; i++) {
                if (!p.Days.Contains(i.ToString())) return true;
            }
            return false;
        }

        /// <summary>
        /// All five tables are recreated on each call. A duplicate course or category id makes
        /// Dictionary.Add throw out of this method.
        /// </summary>
        private void PrepareLists(Category[] allCategories, Course[] allCourses) {
            this.courses = new Dictionary<int, Course>();
            if (allCourses != null) {
                foreach (Course c in allCourses) {
                    this.courses.Add(c.Id, c);
                }
            }
            this.categoryNames = new Dictionary<int, string>();
            this.categories = new Dictionary<int, Category>();
            this.categoriesList = new Dictionary<int, List<Category>>();
            this.catsCourses = new Dictionary<int, List<Course>>();
            if (allCategories != null) {
                foreach (Category c in allCategories) {
                    this.categoryNames.Add(c.Id, c.Name);
                    this.categories.Add(c.Id, c);
                    if (this.categoriesList.ContainsKey(c.CompetitionId)) {
                        this.categoriesList[c.CompetitionId].Add(c);
                    } else {
                        List<Category> l = new List<Category>();
                        l.Add(c);
                        this.categoriesList.Add(c.CompetitionId, l);
                    }       
                    // A category whose first subcategory cannot be read is logged and gets no
                    // courses, but stays in the other tables. Course ids missing from the course
                    // table are skipped.
                    try {
                        foreach (int courseId in c.SubCategories.Values[0].CourseIdList) {
                            if (this.courses.ContainsKey(courseId)) {
                                if (this.catsCourses.ContainsKey(c.Id)) {
                                    this.catsCourses[c.Id].Add(this.courses[courseId]);
                                } else {
                                    List<Course> l = new List<Course>();
                                    l.Add(this.courses[courseId]);
                                    this.catsCourses.Add(c.Id, l);
                                }
                            }
                        }
                    } catch(Exception e) {
                        if (this.log != null) {
                            this.log.FireLog("FoundPersonsGrid::PrepareLists() " + e.Message);
                        }
                    }
                }
            }
        }

        public void ShowPersons(Person[] persons, Category[] allCategories, Course[] allCourses, int dayCount) {
            this.dayCount = dayCount;
            // With no persons, only the day count changes; the tables and existing rows stay as
            // they were.
            if (persons == null) return;
            this.PrepareLists(allCategories, allCourses);
            foreach (Person p in persons) {
                int row = this.AddRow();
                this.ShowPerson(p, row);
            }
            AutoSizeCells();
        }

        private void ShowPerson(Person p, int row) {
            // The Tag keeps the Person so ExecuteAddPersonIntoDay can recover it from the selected
            // row.
            this[row, 0].Tag = p;
            this[row, 0].Value = p.Name;
            this[row, 1].Value = p.Club;
            this[row, 2].Value = p.License;
            this[row, 3].Value = p.Days;
            // For days flagged true in LoanCardsOfDays, the card number gets LOAN_LETTER appended.
            // These strings then replace the plain numbers through a lookup by day key.
            if (p.HasLoancardInAnyDay()) {
                Dictionary<int, String> loanCards = new Dictionary<int, String>();
                foreach(int day in p.CardsOfDays.Keys){
                    String card = p.CardsOfDays[day].ToString();
                    if (p.LoanCardsOfDays.ContainsKey(day) && p.LoanCardsOfDays[day])
                        card += GetString("LOAN_LETTER.Text");
                    loanCards.Add(day, card);
                }
                this[row, 4].Value = GetValues(p.CardsOfDays, loanCards, true);
            } else {
                this[row, 4].Value = GetValues(p.CardsOfDays, null, false);
            }
            this[row, 5].Value = GetValues(p.CategoriesOfDays, this.categoryNames, false);
            this[row, 6].Value = GetCourseValues(p.CoursesOfDays, p.CategoriesOfDays, this.courses, this.categories);
        }

        /// <summary>
        /// Adds one entry for each key of data, in the dictionary's order. With no content, the
        /// value's text is used; with useDataKeyForContent, content is looked up by the day key,
        /// otherwise by the value. For example, {1:5, 2:7} with names {5:"H21", 7:"D21"} gives "H21
        /// ; D21". A missing id makes TryGetValue yield null, which joins as empty text, so {1:5,
        /// 2:9} gives "H21 ; ". Null or empty data gives "".
        /// </summary>
        private String GetValues(Dictionary<int, int> data, Dictionary<int, String> content, bool useDataKeyForContent) {
            if (data == null || data.Count < 1) return "";
            String result = "";
            foreach (int i in data.Keys) {
                String s = data[i].ToString();
                if (content != null & useDataKeyForContent) {
                    content.TryGetValue(i, out s);
                } else if (content != null && !useDataKeyForContent) {
                    content.TryGetValue(data[i], out s);
                }
                if (result == "") {
                    result = s;
                } else {
                    result += " " + DELIMITER + " " + s;
                }
            }
            return result;
        }

        /// <summary>
        /// Gives one entry per day in coursesOfDays. A course id of at least 1 shows that course's
        /// name, or "?" if it is unknown. A lower id takes the course from the day's category:
        /// "-!-" when its first subcategory lists several courses, the single course's name when
        /// known, otherwise "?". A failure within one day gives "-!-", and any other failure gives
        /// "error". For example, day 1 with course 0, a category listing only course 4, and course
        /// 4 named "Blue" gives "Blue".
        /// </summary>
        private String GetCourseValues(Dictionary<int, int> coursesOfDays, Dictionary<int, int> categoriesOfDays, Dictionary<int, Course> courses, Dictionary<int, Category> categories) {
            try {
                if (coursesOfDays == null || coursesOfDays.Count < 1 || categoriesOfDays == null || categoriesOfDays.Count < 1 || courses == null || categories == null) return "";
                // Maps each day to its Category object, skipping days whose category id is not in
                // the table.
                Dictionary<int, Category> coursesCategoriesOfDays = new Dictionary<int, Category>();
                foreach (int d in categoriesOfDays.Keys) {
                    if (categories.ContainsKey(categoriesOfDays[d])) {
                        coursesCategoriesOfDays.Add(d, categories[categoriesOfDays[d]]);
                    }
                }
                String result = "";
                foreach (int d in coursesOfDays.Keys) {
                    String s = "";
                    try {
                        int course = coursesOfDays[d];
                        if (course < 1) {
                            if (coursesCategoriesOfDays.ContainsKey(d)) {
                                Category cat = coursesCategoriesOfDays[d];
                                if (cat.SubCategories.Values[0].CourseIdList.Count > 1) {
                                    s = "-!-";
                                } else if (courses.ContainsKey((int)cat.SubCategories.Values[0].CourseIdList[0])) {
                                    s = courses[(int)cat.SubCategories.Values[0].CourseIdList[0]].Name;
                                } else {
                                    s = "?";
                                }
                            } else {
                                s = "?";
                            }
                        } else if (courses.ContainsKey(course)) {
                            s = courses[course].Name;
                        } else {
                            s = "?";
                        }
                    } catch {
                        s = "-!-";
                    }
                    if (result == "") {
                        result = s;
                    } else {
                        result += " " + DELIMITER + " " + s;
                    }
                }
                return result;
            } catch {
                return "error";
            }
        }
    }
}
