/*
 * Feeds the start-time raffle engines with categories, persons, courses and ranking points from
 * the competition database and an optional runner register. Order confirmation, errors and
 * completion are routed to the UI provider. Begin stores the selected categories and persons that
 * the getters return later. The class also clears raffle data such as numbers, start times,
 * subcategories, courses and results for chosen categories, either on the current day or on every
 * day.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using ObriRio.DataAccessLayer;
using ObriRio.RaffleManager;
using ObriRio.UtilityClasses;
using ObriRio.WpfControls.ViewModels;

#endregion Using Directives

namespace ObriRio.RaffleManager.StartTimeEngines {
    public class RaffleContentProvider : IRaffleContentProvider {
        CompetitionDatabase _db;
        RunnerRegisterDatabase _rdb;
        IRaffleUiProvider _uiProvider;

        IEnumerable<Category> _selectedCategories;
        IEnumerable<Person> _selectedPersons;

        public RaffleContentProvider(CompetitionDatabase db, RunnerRegisterDatabase rdb, IRaffleUiProvider uiProvider) {
            _db = db;
            _rdb = rdb;
            _uiProvider = uiProvider;
        }

        public void Begin(IEnumerable<Category> categories, IEnumerable<Person> selectedPersons) {
            _selectedCategories = categories;
            _selectedPersons = selectedPersons;
        }

        IEnumerable<Category> IRaffleContentProvider.GetCategories() {
            if (_selectedCategories == null) return Enumerable.Empty<Category>();

            return _selectedCategories;
        }

        public IEnumerable<Person> GetPersonsForCategory(Category cat, bool readTimesForAllDays) {
            // readTimesForAllDays is only passed through to the query; persons are still taken
            // from the current day.
            var personsInCategory = _db.GetPersonsOfCurrentDay(cat.Id, "", false, readTimesForAllDays);
            if (personsInCategory == null) return Enumerable.Empty<Person>();

            return personsInCategory;
        }

        public IEnumerable<Person> GetSelectedPersons() {
            if (_selectedPersons == null) return Enumerable.Empty<Person>();

            return _selectedPersons;
        }

        public IEnumerable<int> GetCourseIdsOfSubCategory(SubCategory subCat) {
            var courses = _db.GetCoursesOfSubcategory(subCat.Id);
            if (courses == null) return Enumerable.Empty<int>();

            return courses.Select(course => course.Id);
        }

        public Tuple<Course, IEnumerable<Person>> GetPersonsByCourse(SubCategory subCat, IEnumerable<Course> alreadyRaffledCourses) {
            Tuple<Course, IEnumerable<Person>> tuple = null;
            var courses = _db.GetCoursesOfSubcategory(subCat.Id);

            // A result is produced only when the subcategory has exactly one course, that course
            // is not in alreadyRaffledCourses, and at least one person is found; otherwise null is
            // returned. Current-day persons from every category using the course are pooled, so
            // categories that share a course are raffled together.
            if (courses != null && courses.Length == 1 && !alreadyRaffledCourses.Contains(courses[0])) {
                var categories = _db.GetCategoriesOfCourse(courses[0].Id);

                if (categories != null) {
                    var personsOfMultipleCategories = new List<Person>();
                    foreach (var category in categories) {
                        var persons = _db.GetPersonsOfCurrentDay(category.Id, "");
                        if (persons != null) {
                            personsOfMultipleCategories.AddRange(persons);
                        }
                    }

                    if (personsOfMultipleCategories.Any()) {
                        tuple = new Tuple<Course, IEnumerable<Person>>(courses[0], personsOfMultipleCategories);
                    }
                }
            }

            return tuple;
        }


        public IDictionary<int, double> GetRankingPointsForPersons(IEnumerable<Person> persons) {
            var dict = new Dictionary<int, double>();

            var rankingPointsFromRunnerDb = new Dictionary<int, double>();
            if (_rdb != null)
                rankingPointsFromRunnerDb = _rdb.GetRankingPointsForPersons(persons);

            // Runner register points are keyed by license and re-keyed here by person Id. Persons
            // without an entry get 0, and so do all persons when no register is set.
            // Dictionary.Add throws if two persons share an Id.
            foreach (var person in persons) {

                if (rankingPointsFromRunnerDb.ContainsKey(person.License))
                    dict.Add(person.Id, rankingPointsFromRunnerDb[person.License]);
                else dict.Add(person.Id, 0);
            }

            return dict;
        }

        public int GetCurrentDay() {
            // Reads a static current day rather than anything held by this provider.
            return Database.CurrentCompetitionDay.CompetitionDay;
        }

        public RaffleBase.ContinueRaffle RafflobriRio(List<Person> persons, Category cat, SubCategory subCat, bool lastCategory, bool hotGroup,
                                                       Course course = null, int fixedStart = 0, int fixedEnd = 0) {
            // The UI form's answer decides how the raffle continues.
            return _uiProvider.ShowRaffleOrderChangeForm(persons, cat, subCat, lastCategory, hotGroup, course, fixedStart, fixedEnd);
        }

        public void Save(IEnumerable<Person> results) {
            if (results.Any())
                _db.ModifyPersons(results.ToArray());
        }

        public void Complete() {
            _uiProvider.Complete();
        }

        public RaffleBase.ContinueRaffle Error(RaffleBase.RaffleErrors error, Category category, bool lastCategory, Exception ex = null) {
            return _uiProvider.ShowError(error, category, lastCategory, ex);
        }

        private bool ClearPersons(IEnumerable<Person> persons, RaffleViewModel settings, Day day) {
            if (persons != null) {
                foreach (var p in persons) {
                    if (settings.ClearCompNos) p.CompNo = 0;

                    if (settings.ClearStartTimes) p.StartTime = null;

                    if (settings.ClearSubCategories) p.SubCategoryId = 0;

                    if (settings.ClearCourses) p.CourseId = 0;

                    // Clearing results also deletes stored result and split-time records. Failures
                    // of those two deletions are ignored, so the rest of the clearing goes on.
                    if (settings.ClearResults) {
                        p.CheckingDescription = "";
                        p.CheckingStatus = 0;
                        p.ResultTime = 0;
                        p.PenaltyCount = 0;
                        p.CardReadingTime = DateTime.MinValue;

                        try {
                            _db.RemovePersonResults(p.Id);
                        }
                        catch {
                        }

                        try {
                            _db.RemovePersonSplitTimes(p.Id);
                        }
                        catch {
                        }
                    }
                }

                // All changes for the batch are written in one call for the given day, and a
                // failed write returns false. A null persons sequence counts as success.
                if (!_db.ModifyPersonsForDay(persons, day)) {
                    return false;
                }
            }

            return true;
        }

        public bool ClearRaffleDataFromCategories(IEnumerable<Category> categories, RaffleViewModel settings) {
            // One pass is made by default. With ClearRaffleDataFromAllDays the day count comes
            // from the database and each day is handled separately.
            var allDayCount = 1;

            if (settings.ClearRaffleDataFromAllDays) allDayCount = _db.GetDayCount();

            foreach (var category in categories) {
                if (settings.ClearRaffleDataFromAllDays) {
                    for (var i = 1; i <= allDayCount; i++) {
                        var day = new Day(i, i);
                        // Categories are matched by name on each day, and a day without that
                        // category is skipped.
                        var dayCat = _db.GetCategoryByNameOfDay(category.Name, day);

                        if (dayCat != null) {
                            var persons = _db.GetPersonsOfDay(dayCat.Id, "", false, false, day);
                            var succes = ClearPersons(persons, settings, day);

                            // The first failed write stops processing and returns false. Days and
                            // categories already written keep their cleared values.
                            if (!succes) {
                                return false;
                            }
                        }
                    }
                }
                else {
                    var personsOfCat = _db.GetPersonsOfCurrentDay(category.Id, "");
                    // The current-day path passes no day to ClearPersons.
                    var succes = ClearPersons(personsOfCat, settings, null);

                    if (!succes) {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
