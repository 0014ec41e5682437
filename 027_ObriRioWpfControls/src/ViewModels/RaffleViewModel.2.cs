/*
 * View model for a WPF raffle screen that draws start times and competition numbers and clears
 * competition data. Its properties hold the user's settings and raise change notifications for
 * binding. It gets categories, competitors, ranking info and saved unused competition numbers from
 * an IRaffleService. Button handlers move persons between Competitors and the ordered
 * SelectedHotGroup. ExecuteButtonClick passes the whole view model back to the service, which can
 * then read the settings and call GetSelectedCategories and GetSelectedPersons. The constructor
 * must assign the service and collections before SelectedCategory is set, because that setter
 * reloads competitors through the service.
 */
using ObriRio.DataAccessLayer;
using ObriRio.WpfControls.ModelWrappers;
using ObriRio.WpfControls.Services;
using SimpleMvvmToolkit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections;
using ObriRio.WpfControls.Extensions;

namespace ObriRio.WpfControls.ViewModels
{
    public class RaffleViewModel : ViewModelBase<RaffleViewModel>
    {
        /// <summary>
        /// Tab indexes matched against SelectedTabIndex; of the three, only TAB_PAGE_START_TIMES is
        /// compared in this class, in GetSelectedCategories.
        /// </summary>
        public const int TAB_PAGE_START_TIMES = 0;
        public const int TAB_PAGE_COMPETITION_NUMBERS = 1;
        public const int TAB_PAGE_CLEAR_DATA = 2;

        private CompetitionNumberOrders _competitionNumberOrder;
        public CompetitionNumberOrders CompetitionNumberOrder
        {
            get { return _competitionNumberOrder; }
            set
            {
                _competitionNumberOrder = value;
                NotifyPropertyChanged(mv => mv.CompetitionNumberOrder);
            }
        }
        private CompetitionNumberSettings _competitionNumberSetting;
        public CompetitionNumberSettings CompetitionNumberSetting
        {
            get { return _competitionNumberSetting; }
            set
            {
                _competitionNumberSetting = value;
                NotifyPropertyChanged(mv => mv.CompetitionNumberSetting);
            }
        }
        private int _startCompetitionNumber;
        public int StartCompetitionNumber
        {
            get { return _startCompetitionNumber; }
            set
            {
                _startCompetitionNumber = value;
                NotifyPropertyChanged(mv => mv.StartCompetitionNumber);
            }
        }
        private int _numbersInBetween;
        public int NumbersInBetween
        {
            get { return _numbersInBetween; }
            set
            {
                _numbersInBetween = value;
                NotifyPropertyChanged(mv => mv.NumbersInBetween);
            }
        }
        private bool _setNumbersToNextDays;
        public bool SetNumbersToNextDays
        {
            get { return _setNumbersToNextDays; }
            set
            {
                _setNumbersToNextDays = value;
                NotifyPropertyChanged(mv => mv.SetNumbersToNextDays);
            }
        }
        private bool _keepExistingNumbers;
        public bool KeepExistingNumbers
        {
            get { return _keepExistingNumbers; }
            set
            {
                _keepExistingNumbers = value;
                NotifyPropertyChanged(mv => mv.KeepExistingNumbers);
            }
        }
        private string _compNosNotInUse;
        public string CompNosNotInUse
        {
            get { return _compNosNotInUse; }
            set
            {
                // Every assignment normalizes the text and also saves the parsed numbers through
                // the service, so typing in a bound box persists on each update.
                _compNosNotInUse = ParseAndSaveCompNos(value);
                NotifyPropertyChanged(mv => mv.CompNosNotInUse);
            }
        }

        /// <summary>
        /// Splits on commas and keeps each entry that parses as an int and has not been seen yet,
        /// in input order. For "5, 7,x,5,,9" the empty entry is removed by the split, "x" fails to
        /// parse and the second 5 is a duplicate. int.TryParse accepts the surrounding spaces of "
        /// 7", so the method returns "5, 7,9" and saves [5,7,9]. The original spelling is appended,
        /// not the parsed value.
        /// </summary>
        private string ParseAndSaveCompNos(string val)
        {
            string convertedString = "";
            List<int> compNos = new List<int>();
            string[] compNosToCheck;

            try
            {
                // A null val makes Split throw; the catch below then returns an empty string.
                compNosToCheck = val.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                if (compNosToCheck != null)
                {
                    foreach (string comp in compNosToCheck)
                    {
                        int value;
                        // Duplicates are compared by numeric value, so "05" after "5" is dropped
                        // and the first spelling wins.
                        if (int.TryParse(comp, out value) && !compNos.Contains(value))
                        {
                            if (convertedString != "")
                                convertedString += ",";
                            convertedString += comp;
                            compNos.Add(value);
                        }
                    }
                }
            }
            catch
            {
                // On any exception nothing is passed to the service and the property becomes
                // empty.
                return "";
            }

            // Runs even when no entry parsed, in which case the service receives an empty list.
            _service.SaveCompetitionNumbersNotInUse(compNos);

            return convertedString;
        }

        private bool _clearCompNos;
        public bool ClearCompNos
        {
            get { return _clearCompNos; }
            set
            {
                _clearCompNos = value;
                NotifyPropertyChanged(mv => mv.ClearCompNos);
            }
        }
        private bool _clearStartTimes;
        public bool ClearStartTimes
        {
            get { return _clearStartTimes; }
            set
            {
                _clearStartTimes = value;
                NotifyPropertyChanged(mv => mv.ClearStartTimes);
            }
        }
        private bool _clearSubCategories;
        public bool ClearSubCategories
        {
            get { return _clearSubCategories; }
            set
            {
                _clearSubCategories = value;
                NotifyPropertyChanged(mv => mv.ClearSubCategories);
            }
        }
        private bool _clearCourses;
        public bool ClearCourses
        {
            get { return _clearCourses; }
            set
            {
                _clearCourses = value;
                NotifyPropertyChanged(mv => mv.ClearCourses);
            }
        }
        private bool _clearResults;
        public bool ClearResults
        {
            get { return _clearResults; }
            set
            {
                _clearResults = value;
                NotifyPropertyChanged(mv => mv.ClearResults);
            }
        }
        private bool _clearRaffleDataFromAllDays;
        public bool ClearRaffleDataFromAllDays
        {
            get { return _clearRaffleDataFromAllDays; }
            set
            {
                _clearRaffleDataFromAllDays = value;
                NotifyPropertyChanged(mv => mv.ClearRaffleDataFromAllDays);
            }
        }

        /// <summary>
        /// Order matters: service, then collections, then categories, then SelectedCategory (which
        /// loads competitors), and finally the defaults.
        /// </summary>
        public RaffleViewModel(IRaffleService service)
        {
            // With a null service the constructor stops here, so the service field and all three
            // collections stay null.
            if (service == null) return;

            _service = service;

            Categories = new ObservableCollection<SelectableCategory>();
            Competitors = new ObservableCollection<Person>();
            SelectedHotGroup = new ObservableCollection<Person>();

            // Categories must be filled before indexing below; an empty result from the service
            // makes Categories[0] throw ArgumentOutOfRangeException.
            Categories.AddRange(service.GetCategories());

            CompetitionType = service.GetCompetitionType();
            // The out arguments write straight into the backing fields, so no change notification
            // is raised for these two values.
            service.GetRanking(out _isRankingPointsAvailable, out _rankingPointsDate);

            // Triggers LoadCompetitors and the sub-category check through the setter.
            SelectedCategory = Categories[0];

            SetInitialValues();
        }

        private IRaffleService _service;

        private RaffleTypes _raffleType;
        public RaffleTypes RaffleType
        {
            get { return _raffleType; }
            set
            {
                _raffleType = value;
                NotifyPropertyChanged(mv => mv.RaffleType);
            }
        }
        private ObservableCollection<SelectableCategory> _categories;
        public ObservableCollection<SelectableCategory> Categories
        {
            get { return _categories; }
            set
            {
                _categories = value;
                NotifyPropertyChanged(mv => mv.Categories);
            }
        }
        private SelectableCategory _selectedCategory;
        public SelectableCategory SelectedCategory
        {
            get { return _selectedCategory; }
            set
            {
                _selectedCategory = value;
                NotifyPropertyChanged(mv => mv.SelectedCategory);
                // Reloading also empties SelectedHotGroup, so a hot group built for one category
                // is lost when the category changes.
                LoadCompetitors();
                // Throws if the chosen category has no sub-category collection.
                SelectedCategoryHasOnlyOneSubCategory = _selectedCategory.Category.SubCategories.Count == 1;
            }
        }

        private bool _selectedCategoryHasOnlyOneSubCategory;
        public bool SelectedCategoryHasOnlyOneSubCategory
        {
            get { return _selectedCategoryHasOnlyOneSubCategory; }
            set
            {
                _selectedCategoryHasOnlyOneSubCategory = value;
                NotifyPropertyChanged(mv => mv.SelectedCategoryHasOnlyOneSubCategory);

                // HotGroupPosition is kept only when the category has exactly one sub-category;
                // otherwise it is forced back to 0.
                if (!_selectedCategoryHasOnlyOneSubCategory)
                    HotGroupPosition = 0;
            }
        }

        private CompetitionTypes _competitionType;
        public CompetitionTypes CompetitionType
        {
            get { return _competitionType; }
            set
            {
                _competitionType = value;
                NotifyPropertyChanged(mv => mv.CompetitionType);
            }
        }

        private bool _isRankingPointsAvailable;
        public bool IsRankingPointsAvailable
        {
            get { return _isRankingPointsAvailable; }
            set
            {
                _isRankingPointsAvailable = value;
                NotifyPropertyChanged(mv => mv.IsRankingPointsAvailable);
            }
        }

        private string _rankingPointsDate;
        public string RankingPointsDate
        {
            get { return _rankingPointsDate; }
            set
            {
                _rankingPointsDate = value;
                NotifyPropertyChanged(mv => mv.RankingPointsDate);
            }
        }

        public enum AdditionalSettings
        {
            ERandom,
            EMassStart,
            EReverse,
            ERandomByCourses,
            ERanking,
        }

        private AdditionalSettings _additionalSettingsType;
        public AdditionalSettings AdditionalSettingsType
        {
            get { return _additionalSettingsType; }
            set
            {
                _additionalSettingsType = value;
                NotifyPropertyChanged(mv => mv.AdditionalSettingsType);
            }
        }

        public enum HotGroupsRaffleTypes
        {
            ESelectedPersons,
            ERanking
        }

        private HotGroupsRaffleTypes _hotGroupsRaffleType;
        public HotGroupsRaffleTypes HotGroupsRaffleType
        {
            get { return _hotGroupsRaffleType; }
            set
            {
                _hotGroupsRaffleType = value;
                NotifyPropertyChanged(mv => mv.HotGroupsRaffleType);
            }
        }

        private int _maxPursuitTime;
        public int MaxPursuitTime
        {
            get { return _maxPursuitTime; }
            set
            {
                _maxPursuitTime = value;
                NotifyPropertyChanged(mv => mv.MaxPursuitTime);
            }
        }

        private int _startingAtSameTime;
        public int StartingAtSameTime
        {
            get { return _startingAtSameTime; }
            set 
            {
                _startingAtSameTime = value;
                NotifyPropertyChanged(mv => mv.StartingAtSameTime);
            }
        }

        private int _hotGroupPosition;
        public int HotGroupPosition
        {
            get { return _hotGroupPosition; }
            set
            {
                _hotGroupPosition = value;
                NotifyPropertyChanged(mv => mv.HotGroupPosition);
            }
        }

        private int _hotGroupSize;
        public int HotGroupSize
        {
            get { return _hotGroupSize; }
            set
            {
                _hotGroupSize = value;
                NotifyPropertyChanged(mv => mv.HotGroupSize);
            }
        }
        private bool _hotGroupIsRaffled;
        public bool HotGroupIsRaffled
        {
            get { return _hotGroupIsRaffled; }
            set
            {
                _hotGroupIsRaffled = value;
                NotifyPropertyChanged(mv => mv.HotGroupIsRaffled);
            }
        }

        private ObservableCollection<Person> _competitors;
        public ObservableCollection<Person> Competitors
        {
            get { return _competitors; }
            set
            {
                _competitors = value;
                NotifyPropertyChanged(mv => mv.Competitors);
            }
        }
        private ObservableCollection<Person> _selectedHotGroup;
        public ObservableCollection<Person> SelectedHotGroup
        {
            get { return _selectedHotGroup; }
            set
            {
                _selectedHotGroup = value;
                NotifyPropertyChanged(mv => mv.SelectedHotGroup);
            }
        }

        private Person _selectedHotGroupPerson;
        public Person SelectedHotGroupPerson
        {
            get { return _selectedHotGroupPerson; }
            set
            {
                _selectedHotGroupPerson = value;
                NotifyPropertyChanged(mv => mv.SelectedHotGroupPerson);
            }
        }
        private int _selectedTabIndex;
        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                _selectedTabIndex = value;
                NotifyPropertyChanged(mv => mv.SelectedTabIndex);
            }
        }

        public void SelectClearButtonClick()
        {
            // Toggle: if no category is checked, all are checked; if at least one is checked, all
            // are unchecked. With 3 categories and 1 checked, all 3 end up unchecked.
            bool toBeSelected = Categories.Count(cat => cat.IsSelected) <= 0;
            foreach (SelectableCategory selectableCategory in Categories)
            {
                selectableCategory.IsSelected = toBeSelected;
            }
        }

        /// <summary>
        /// Each selected item is cast to Person, so the list must hold only Person objects. Removal
        /// from Competitors happens once after the loop, using a separate list, so Competitors is
        /// not changed while selectedItems is being enumerated.
        /// </summary>
        public void AddToHotGroupButtonClick(IList selectedItems)
        {
            if (selectedItems != null)
            {
                var added = new List<Person>();
                foreach (Person person in selectedItems)
                {
                    SelectedHotGroup.Add(person);
                    added.Add(person);
                }
                Competitors.RemoveRange(added);
            }
        }

        public void RemoveFromHotGroupButtonClick(IList selectedItems)
        {
            if (selectedItems != null)
            {
                var removed = new List<Person>();
                foreach (Person person in selectedItems)
                {
                    Competitors.Add(person);
                    removed.Add(person);
                }
                SelectedHotGroup.RemoveRange(removed);
                // Returned persons are re-sorted by name. The hot group is not sorted, because its
                // order is set by the user with Up and Down.
                Competitors.Sort(person => person.Name);
            }
        }

        /// <summary>
        /// Toggle on the Outsider value: if the hot group holds any person with Outsider &gt; 0,
        /// all of them go back to Competitors. Otherwise every such person in Competitors is moved
        /// into the hot group.
        /// </summary>
        public void AddRemoveOutsidersButtonClick()
        {
            var selected = from person in SelectedHotGroup
                           where person.Outsider > 0
                           select person;

            if (selected.Count() > 0)
            {
                Competitors.AddRange(selected);
                SelectedHotGroup.RemoveRange(selected);
                Competitors.Sort(person => person.Name);
            }
            else
            {
                selected = from person in Competitors
                           where person.Outsider > 0
                           select person;
                if (selected.Count() > 0)
                {
                    SelectedHotGroup.AddRange(selected);
                    Competitors.RemoveRange(selected);
                }
            }
        }

        public void UpButtonClick()
        {
            // Index 0 cannot move up; from index 2 the person moves to index 1.
            MovePerson(index => index >= 1, index => index - 1);
        }

        public void DownButtonClick()
        {
            // The last entry cannot move down; with 3 persons, index 2 is blocked and index 1
            // moves to 2.
            MovePerson(index => index < SelectedHotGroup.Count - 1, index => index + 1);
        }

        public void ExecuteButtonClick()
        {
            // When the selection is not complete the click does nothing, and no message is raised
            // here.
            if (!CanExecute())
                return;

            // The service receives this instance and reads its settings and selections itself.
            _service.ExecuteButtonClicked(this);
        }

        public void ExitButtonClick()
        {
            _service.ExitButtonClicked();
        }

        public IEnumerable<Category> GetSelectedCategories()
        {
            // On the start-times tab with a hot-group raffle, only the single SelectedCategory
            // counts and the check boxes are ignored. In every other case the checked categories
            // are used. The LINQ results are lazy, so they reflect the check boxes at the time
            // they are enumerated.
            if (SelectedTabIndex == TAB_PAGE_START_TIMES)
            {
                if (RaffleType == RaffleTypes.EHotGroups)
                {
                    return Enumerable.Repeat(SelectedCategory.Category, 1);
                }
                else
                {
                    return from cat in Categories
                           where cat.IsSelected
                           select cat.Category;
                }
            }
            else
            {
                return from cat in Categories
                       where cat.IsSelected
                       select cat.Category;
            }
        }

        public IEnumerable<Person> GetSelectedPersons()
        {
            // Returns the live collection, in the order set by the user through the Up and Down
            // buttons.
            return SelectedHotGroup;
        }

        /// <summary>
        /// Keys are category Ids. Each matching entry gets the bool passed to UpdateName, and Ids
        /// not found in Categories are skipped.
        /// </summary>
        public void UpdateCategories(IEnumerable<KeyValuePair<int, bool>> categoriesWithStartTimes)
        {
            foreach (var category in categoriesWithStartTimes)
            {
                var item = Categories.FirstOrDefault(cat => cat.Category.Id == category.Key);
                if (item != null)
                {
                    item.UpdateName(category.Value);
                }
            }
        }

        /// <summary>
        /// Defaults: one start slot and a hot group of one, numbering from 1, and every clear
        /// option checked.
        /// </summary>
        private void SetInitialValues()
        {
            StartingAtSameTime = 1;
            HotGroupSize = 1;

            StartCompetitionNumber = 1;
            ClearCompNos = true;
            ClearStartTimes = true;
            ClearSubCategories = true;
            ClearCourses = true;
            ClearResults = true;

            var compNos = _service.GetCompetitionNumbersNotInUse();
            // Writes the backing field directly, not the setter, so the loaded numbers are not
            // parsed and saved back to the service. Numbers [3,8] become "3,8"; an empty list
            // gives "".
            _compNosNotInUse = "";
            foreach (var compno in compNos)
            {
                if (!string.IsNullOrWhiteSpace(_compNosNotInUse))
                    _compNosNotInUse += ",";
                _compNosNotInUse += compno.ToString();
            }
        }

        /// <summary>
        /// Both lists are emptied first, so each category change starts with every person of the
        /// new category in Competitors, sorted by name.
        /// </summary>
        private void LoadCompetitors()
        {
            Competitors.Clear();
            SelectedHotGroup.Clear();
            Competitors.AddRange(_service.GetPersonsOfCategory(SelectedCategory.Category));
            Competitors.Sort(person => person.Name);
        }

        /// <summary>
        /// canMove checks the current index and position gives the target index. Moving up from
        /// index 2 removes the person there and inserts them at index 1. The person is assigned
        /// back to SelectedHotGroupPerson so bound views are notified of the selection again after
        /// the remove and insert.
        /// </summary>
        private void MovePerson(Func<int, bool> canMove, Func<int, int> position)
        {
            if (SelectedHotGroupPerson != null)
            {
                int index = SelectedHotGroup.IndexOf(SelectedHotGroupPerson);
                if (canMove(index))
                {
                    var movedItem = SelectedHotGroup[index];
                    SelectedHotGroup.RemoveAt(index);
                    SelectedHotGroup.Insert(position(index), movedItem);
                    SelectedHotGroupPerson = movedItem;
                }
            }
        }

        /// <summary>
        /// Execution needs at least one selected category. A hot-group raffle in selected-persons
        /// mode also needs at least one person in the hot group, while ranking mode accepts an
        /// empty hot group.
        /// </summary>
        private bool CanExecute()
        {
            if (GetSelectedCategories().Count() < 1)
                return false;
            if ((RaffleType == RaffleTypes.EHotGroups) && (HotGroupsRaffleType == HotGroupsRaffleTypes.ESelectedPersons) && (SelectedHotGroup.Count < 1))
                return false;
            return true;
        }

        public enum CompetitionNumberOrders
        {
            EStartTime,
            EAlphabetical,
            EClubs
        }

        public enum CompetitionNumberSettings
        {
            EUseMinCompNoValues,
            ERunningOrder
        }

        /// <summary>
        /// Read from the service in the constructor.
        /// </summary>
        public enum CompetitionTypes
        {
            EOneDay,
            EMultiDayFirstDay,
            EMultiDaySecondOrLaterDay,
            ERelay
        }

        /// <summary>
        /// EHotGroups changes which categories GetSelectedCategories returns and adds the hot-group
        /// check in CanExecute.
        /// </summary>
        public enum RaffleTypes
        {
            EBasic,
            EHotGroups,
            EPursuit
        }
    }
}
