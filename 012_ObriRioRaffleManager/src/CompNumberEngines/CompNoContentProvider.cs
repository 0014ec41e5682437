/*
 * Supplies the competition-number engines with data and stores their results through the
 * competition database. Questions, errors and completion are passed on to the UI provider given at
 * construction. Begin records the selected categories, which GetSelectedCategories returns later.
 * The engine reads persons, assigns numbers in memory and hands them back to Save, which writes
 * either per-day number maps or plain person records.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using ObriRio.DataAccessLayer;
using ObriRio.RaffleManager;
using ObriRio.UtilityClasses;
using ObriRio.WpfControls;
using ObriRio.WpfControls.ViewModels;

#endregion Using Directives

namespace ObriRio.RaffleManager.CompNumberEngines {
    public class CompNoContentProvider : ICompNoContentProvider {
        CompetitionDatabase _db;
        ICompNoUiProvider _uiProvider;

        int _dayCount;

        IEnumerable<Category> _selectedCategories;
        IEnumerable<Person> _selectedPersons;

        public CompNoContentProvider(CompetitionDatabase db, ICompNoUiProvider uiProvider, int dayCount) {
            _db = db;
            _uiProvider = uiProvider;
            _dayCount = dayCount;
        }

        public void Begin(IEnumerable<Category> categories) {
            _selectedCategories = categories;
        }

        public IEnumerable<Category> GetSelectedCategories() {
            // Before Begin, or after Begin was given null, an empty sequence is returned rather
            // than null, so callers can enumerate without checks.
            if (_selectedCategories == null) return Enumerable.Empty<Category>();

            return _selectedCategories;
        }

        public IEnumerable<Person> GetAllPersons() {
            var persons = _db.GetAllPersons(true);
            if (persons == null) return Enumerable.Empty<Person>();

            return persons;
        }

        public IEnumerable<Person> GetPersonsForCategory(Category cat, bool getPersonsFromAllDays) {
            //get persons of all days
            if (getPersonsFromAllDays) {
                var persons = new List<Person>();

                // Days are numbered 1 to _dayCount, and a count of zero returns an empty list. The
                // category is looked up on each day by its name, not by cat.Id, so a category that
                // exists on only some days contributes persons only from those days.
                for (var i = 1; i <= _dayCount; i++) {
                    var day = new Day(i, i);

                    var dayCat = _db.GetCategoryByNameOfDay(cat.Name, day);
                    if (dayCat != null) {
                        var tmpPersons = _db.GetPersonsOfDay(dayCat.Id, "", false, true, day);
                        // Persons already collected from an earlier day are skipped through
                        // List.Contains, so someone entered on days 1 and 2 appears once.
                        if (tmpPersons != null)
                            persons.AddRange(tmpPersons.Where(p => !persons.Contains(p)));
                        // add persons to list where they are not in the list
                    }
                }

                return persons;
            }
            //get persons of the current day
            else {
                var personsInCategory = _db.GetPersonsOfCurrentDay(cat.Id, "", false, true);
                if (personsInCategory == null) return Enumerable.Empty<Person>();

                return personsInCategory;
            }
        }

        public bool ContinueEvenWithErrors(string foundErrors) {
            return _uiProvider.ContinueEvenWithErrors(foundErrors);
        }

        public void Error(Exception ex) {
            _uiProvider.Error(ex);
        }

        public void Save(IEnumerable<Person> persons, bool saveToAllDays) {
            // An empty sequence writes nothing.
            if (!persons.Any()) return;

            if (saveToAllDays) //save to all days
            {
                //set the competition numbers of all persons to all days
                foreach (var person in persons) {
                    // Persons whose day map is null or empty are skipped. For the rest, the single
                    // CompNo value is written to every day id that is a key of CompNosOfDays.
                    if (person.CompNosOfDays != null && person.CompNosOfDays.Keys.Any()) {
                        var dayIds = person.CompNosOfDays.Keys.ToList();
                        _db.SetCompetitionNumberToDays(dayIds, person.Id, person.CompNo);
                    }
                }
            }
            else //save changes of only the current day
            {
                _db.ModifyPersons(persons.ToArray());
            }
        }

        public void Complete() {
            _uiProvider.Complete();
        }
    }
}
