/*
 * Assigns bib numbers category by category on a background task and hands the outcome to a content
 * provider. StartAsync loads the data and calls the outer SetNumbers, which splits categories with
 * more than one subcategory into groups. The inner SetNumbers numbers each block and moves one
 * running start number past it, plus a fixed gap. Problems gather into one text, and the provider
 * decides whether to save.
 */
using ObriRio.DataAccessLayer;
using ObriRio.RaffleManager.CompNumberEngines;
using static ObriRio.WpfControls.ViewModels.RaffleViewModel;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ObriRio.UtilityClasses;

namespace ObriRio.RaffleManager.CompNumberEngines {
    public class RunningOrderEngine : CompNoBase, ICompNoEngine {
        private ILanguageProvider _language;
        private int _startNumber;
        private int _emptyNumbersInBetween;

        public RunningOrderEngine(CompetitionNumberOrders compNoOrder, int startNumber, int emptyNumbersInBetween, IEnumerable<int> compNumbersNotInUse, bool setToAllDays, int dayCount, ILanguageProvider language, TimeSpan competitionZeroTime) : base(compNoOrder, compNumbersNotInUse, dayCount, setToAllDays, competitionZeroTime) {
            this._startNumber = startNumber;
            this._emptyNumbersInBetween = emptyNumbersInBetween;
            this._language = language;
        }

        public RunningOrderEngine(CompetitionNumberOrders compNoOrder, int startNumber, int emptyNumbersInBetween, IEnumerable<int> compNumbersNotInUse, bool setToAllDays, int dayCount, ILanguageProvider language) : base(compNoOrder, compNumbersNotInUse, dayCount, setToAllDays) {
            this._startNumber = startNumber;
            this._emptyNumbersInBetween = emptyNumbersInBetween;
            this._language = language;
        }

        /// <summary>
        /// Exceptions go to contentProvider.Error instead of faulting the returned task, and
        /// Complete is not called on that path.
        /// </summary>
        public Task StartAsync(ICompNoContentProvider contentProvider) {
            return Task.Factory.StartNew(() => {
                try {
                    IEnumerable<Person> allPersons = contentProvider.GetAllPersons();
                    IEnumerable<Category> categories = contentProvider.GetSelectedCategories();
                    string foundErrors = this.SetNumbers(categories, allPersons, contentProvider);
                    // Whitespace-only error text counts as no errors, so saving goes ahead without
                    // asking.
                    if (!string.IsNullOrWhiteSpace(foundErrors)) {
                        if (!contentProvider.ContinueEvenWithErrors(foundErrors)) {
                            contentProvider.Complete();
                            return;
                        }
                    }
                    // The same allPersons sequence passed to numbering is saved, so whatever
                    // numbering changed on those objects is what gets stored.
                    contentProvider.Save(allPersons, this._setToAllDays);
                    contentProvider.Complete();
                } catch (Exception ex) {
                    contentProvider.Error(ex);
                }
            });
        }

        private string SetNumbers(IEnumerable<Category> selectedCategories, IEnumerable<Person> allPersons, ICompNoContentProvider contentProvider) {
            // A local copy is passed by ref through every category, so numbering continues from
            // one category to the next instead of restarting at _startNumber.
            var startNumber = this._startNumber;
            StringBuilder foundErrors = new StringBuilder();
            foreach (Category cat in selectedCategories) {
                var foundErrorsFromCategory = false;
                var personsInCategory = contentProvider.GetPersonsForCategory(cat, this._setToAllDays).ToList();
                // Empty categories are skipped entirely, so they consume neither numbers nor the
                // gap.
                if (!personsInCategory.Any()) {
                    continue;
                }
                Sort(personsInCategory);
                // Categories with one subcategory are numbered as a single block under the
                // category name.
                if (cat.SubCategories.Count() > 1) {
                    if (personsInCategory.Any(p => p.SubCategoryId < 1)) {
                        var errorPersonsWithoutSubCategory = _language.GetString("FOUND_PERSONS_WITHOUT_SUBCATEGORY.Text");
                        this.AppendError(cat.Name, errorPersonsWithoutSubCategory, foundErrors, ref foundErrorsFromCategory);
                    }

                    // GroupBy keeps the sorted order inside each group and orders groups by first
                    // appearance. Persons with SubCategoryId below 1 form their own group.
                    foreach (IGrouping<int, Person> sortedPersonsInSubcategory in personsInCategory.GroupBy(person => person.SubCategoryId)) {
                        // The flag is reset per group, so each subcategory's error reporting
                        // starts clear.
                        foundErrorsFromCategory = false;

                        var subCats = cat.SubCategories.Where(subCat => subCat.Value.Id == sortedPersonsInSubcategory.Key);
                        // Groups whose key matches no subcategory, or more than one, are skipped
                        // and their persons get no number here.
                        if (subCats.Count() == 1) {
                            SubCategory subCategory = subCats.First().Value;

                            SetNumbers(Utilities.GetCategoryName(cat.Name, subCategory.Name), sortedPersonsInSubcategory, allPersons, foundErrors, ref foundErrorsFromCategory, ref startNumber);
                        }
                    }
                } else {
                    var subCategory = cat.SubCategories.First().Value;
                    SetNumbers(cat.Name, personsInCategory, allPersons, foundErrors, ref foundErrorsFromCategory, ref startNumber);
                }
            }

            return foundErrors.ToString();
        }

        private void SetNumbers(string categoryName, IEnumerable<Person> sortedPersonsInSubcategory, IEnumerable<Person> allPersons, StringBuilder foundErrors, ref bool foundErrorsFromCategory, ref int startNumber) {
            Tuple<int, int> fromTo;
            bool newNumberFromCompListUsed;
            // fromTo is read as the range just used: Item1 decides whether the start-time error is
            // reported, and Item2 is the last number.
            this.SetCompetitionNumbers(startNumber, sortedPersonsInSubcategory, allPersons, out fromTo, out newNumberFromCompListUsed);
            if (_compNoOrder == CompetitionNumberOrders.EStartTime) {
                if (sortedPersonsInSubcategory.Any(p => p.StartTime.HasValue == false)) {
                    if (fromTo.Item1 > 0) {
                        var errorPersonsWithoutStarttime = _language.GetString("FOUND_COMPETITORS_WITHOUT_STARTTIME.Text");
                        this.AppendError(categoryName, errorPersonsWithoutStarttime, foundErrors, ref foundErrorsFromCategory);
                    }
                }
            }

            // Example: startNumber 1, gap 5, block ending at 12 gives 13 + 5 = 18 for the next
            // block. If Item2 is 0, only the gap is added to the old start.
            if (fromTo.Item2 > 0) {
                startNumber = fromTo.Item2 + 1;
            }

            startNumber += _emptyNumbersInBetween;
        }
    }
}
