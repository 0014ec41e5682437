/*
 * Assigns running competition numbers on a background task, category by category in selection
 * order, with one counter carried across all categories and subcategories. StartAsync reads all
 * persons and the selected categories from the content provider and numbers them through the base
 * class. It then lets the user decide whether the collected error text should stop the run, and
 * finally saves and completes. Error text is gathered in one StringBuilder shared by both
 * SetNumbers overloads.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using ObriRio.DataAccessLayer;
using ObriRio.RaffleManager.Resources.Localization;
using ObriRio.UtilityClasses;

#endregion Using Directives

namespace ObriRio.RaffleManager.CompNumberEngines {

    public class RunningOrderEngine : CompNoBase, ICompNoEngine {
        ILanguageProvider _language;
        int _startNumber;
        int _emptyNumbersInBetween;

        public RunningOrderEngine(WpfControls.ViewModels.RaffleViewModel.CompetitionNumberOrders compNoOrder,
                                  int startNumber, int emptyNumbersInBetween, IEnumerable<int> compNumbersNotInUse,
                                  bool setToAllDays, int dayCount, ILanguageProvider language)
            : base(compNoOrder, compNumbersNotInUse, dayCount, setToAllDays) {
            _startNumber = startNumber;
            _emptyNumbersInBetween = emptyNumbersInBetween;
            _language = language;
        }


        public Task StartAsync(ICompNoContentProvider contentProvider) {
            return Task.Factory.StartNew(() => {
                try {
                    var allPersons = contentProvider.GetAllPersons();
                    var categories = contentProvider.GetSelectedCategories();

                    var errors = SetNumbers(categories, allPersons, contentProvider);
                    // If the user declines to continue despite errors, Complete is called without
                    // Save, so the numbers set in memory are not stored. Any exception goes to
                    // Error, and Complete is then not called.
                    if (!String.IsNullOrWhiteSpace(errors) && !contentProvider.ContinueEvenWithErrors(errors)) {
                        contentProvider.Complete();
                    }
                    else {
                        // All persons are saved, not only those of the selected categories, using
                        // the same all-days flag that chose where category persons were read from.
                        contentProvider.Save(allPersons, _setToAllDays);
                        contentProvider.Complete();
                    }
                }
                catch (Exception ex) {
                    contentProvider.Error(ex);
                }
            });
        }

        private string SetNumbers(IEnumerable<Category> selectedCategories, IEnumerable<Person> allPersons, ICompNoContentProvider contentProvider) {
            // nextNumber is passed by ref into each group, so numbering continues from where the
            // previous subcategory or category stopped.
            var nextNumber = _startNumber;

            var foundErrors = new StringBuilder();
            foreach (var category in selectedCategories) {
                var foundErrorsFromCategory = false;

                var persons = contentProvider.GetPersonsForCategory(category, _setToAllDays).ToList();

                if (persons.Any()) {
                    Sort(persons);

                    // With more than one subcategory, persons are numbered in groups by
                    // SubCategoryId. Otherwise all persons of the category are numbered as one
                    // block under the plain category name.
                    if (category.SubCategories.Count() > 1) //subcategory
                    {
                        if (persons.Any(p => p.SubCategoryId < 1)) {
                            var text = _language.GetString("FOUND_PERSONS_WITHOUT_SUBCATEGORY.Text");
                            AppendError(category.Name, text, foundErrors, ref foundErrorsFromCategory);
                        }

                        var sortedPersonsOfCategory = persons.GroupBy(person => person.SubCategoryId);

                        foreach (var sortedPersonsInSubcategory in sortedPersonsOfCategory) {
                            foundErrorsFromCategory = false;

                            //get subcategory
                            var subCategory = from subCat in category.SubCategories
                                              where subCat.Value.Id == sortedPersonsInSubcategory.Key
                                              select subCat;

                            // A group whose SubCategoryId matches no subcategory, or more than
                            // one, gets no numbers and does not advance nextNumber.
                            if (subCategory.Count() == 1) {
                                var sc = subCategory.First().Value;

                                var categoryName = Utilities.GetCategoryName(category.Name, sc.Name);

                                SetNumbers(categoryName, sortedPersonsInSubcategory, allPersons, foundErrors, ref foundErrorsFromCategory, ref nextNumber);
                            }
                        }
                    }
                    else //single category
                    {
                        var singleSubCat = category.SubCategories.First().Value;
                        var singleCategoryName = category.Name;
                        SetNumbers(singleCategoryName, persons, allPersons, foundErrors, ref foundErrorsFromCategory, ref nextNumber);
                    }
                }
            }

            return foundErrors.ToString();
        }

        private void SetNumbers(string categoryName, IEnumerable<Person> sortedPersonsInSubcategory, IEnumerable<Person> allPersons,
                                StringBuilder foundErrors, ref bool foundErrorsFromCategory, ref int startNumber) {
            Tuple<int, int> minMax;
            bool allGotNumbers;
            SetCompetitionNumbers(startNumber, sortedPersonsInSubcategory, allPersons, out minMax, out allGotNumbers);

            if (_compNoOrder == WpfControls.ViewModels.RaffleViewModel.CompetitionNumberOrders.ETimeOrder) {
                // For time order only, a missing start time is reported when the group received
                // numbers, that is, when its lowest assigned number is above zero.
                if (sortedPersonsInSubcategory.Any(p => p.StartTime == null) && minMax.Item1 > 0) //only for time order
                {
                    var text = _language.GetString("FOUND_COMPETITORS_WITHOUT_STARTTIME.Text");
                    AppendError(categoryName, text, foundErrors, ref foundErrorsFromCategory);
                }
            }

            // The next block starts after the highest assigned number plus the configured gap. For
            // example, start 1, numbers 1 to 5 assigned and a gap of 3 give 5 + 1 + 3 = 9. If
            // nothing was assigned (maximum 0), only the gap is added: 1 + 3 = 4.
            if (minMax.Item2 > 0) {
                startNumber = minMax.Item2 + 1;
            }

            startNumber = startNumber + _emptyNumbersInBetween;
        }
    }
}
