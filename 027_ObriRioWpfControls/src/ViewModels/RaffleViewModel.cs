/*
 * Holds the settings of a start-time draw dialog and passes the work to an IRaffleService. The
 * constructor loads the categories, the competition type, ranking details and the reserved bib
 * numbers from the service, and choosing a category reloads its competitors. The user moves
 * competitors between Competitors and the ordered SelectedHotGroup, can reorder the group, and
 * edits a comma-separated list of reserved numbers, which is cleaned and saved through the service
 * as soon as it is set. ExecuteButtonClick checks CanExecute, then gives the service this view
 * model and LoadCompetitors as a callback, and the service can read the choices through
 * GetSelectedCategories and GetSelectedPersons.
 */
using ObriRio.WpfControls.Extensions;
using ObriRio.WpfControls.ModelWrappers;
using ObriRio.WpfControls.Services;
using SimpleMvvmToolkit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ObriRio.WpfControls.ViewModels
{
    public class RaffleViewModel : ViewModelBase<RaffleViewModel>
    {
        #region Enums

        public enum RaffleTypes { EBasic, EHotGroups, EPursuit };
        public enum CompetitionTypes { EOneDay, EMultiDayFirstDay, EMultiDaySecondOrLaterDay, ERelay };
        public enum AdditionalSettings { ERandom, EMassStart, EReverse, ERandomByCourses, ERanking };
        public enum HotGroupsRaffleTypes { ESelectedPersons, ERanking };
        public enum CompetitionNumberSettings { EUseMinCompNoValues, ERunningOrder };
        public enum CompetitionNumberOrders { EStartTime, EAlphabetical, EClubs };

        #endregion

        #region Fields

        private bool _clearCompNos;
        private bool _clearStartTimes;
        private bool _clearSubCategories;
        private bool _clearCourses;
        private bool _clearResults;
        private bool _clearRaffleDataFromAllDays;
        private CompetitionNumberOrders _competitionNumberOrder;
        private CompetitionNumberSettings _competitionNumberSetting;
        private int _startCompetitionNumber;
        private int _numbersInBetween;
        private bool _setNumbersToNextDays;
        private bool _keepExistingNumbers;
        private string _compNosNotInUse;

        /// <summary>
        /// Tab indices that GetSelectedCategories compares with SelectedTabIndex; only the
        /// start-times tab changes which categories count as selected.
        /// </summary>
        public const int TAB_PAGE_START_TIMES = 0;
        public const int TAB_PAGE_COMPETITION_NUMBERS = 1;
        public const int TAB_PAGE_CLEAR_DATA = 2;

        private IRaffleService _service;
        private RaffleTypes _raffleType;
        private ObservableCollection<SelectableCategory> _categories;
        private SelectableCategory _selectedCategory;
        private bool _selectedCategoryHasOnlyOneSubCategory;
        private CompetitionTypes _competitionType;
        private bool _isRankingPointsAvailable;
        private string _rankingPointsDate;
        private AdditionalSettings _additionalSettingsType;
        private HotGroupsRaffleTypes _hotGroupsRaffleType;
        private int _maxPursuitTime;
        private int _startingAtSameTime;
        private int _hotGroupPosition;
        private int _hotGroupSize;
        private bool _hotGroupIsRaffled;
        private ObservableCollection<DataAccessLayer.Person> _competitors;
        private ObservableCollection<DataAccessLayer.Person> _selectedHotGroup;
        private DataAccessLayer.Person _selectedHotGroupPerson;
        private int _selectedTabIndex;

        #endregion

        #region Properties

        public bool ClearCompNos
        {
            get { return _clearCompNos; }
            set
            {
                _clearCompNos = value;
                NotifyPropertyChanged(mv => mv.ClearCompNos);
            }
        }

        public bool ClearStartTimes
        {
            get { return _clearStartTimes; }
            set
            {
                _clearStartTimes = value;
                NotifyPropertyChanged(mv => mv.ClearStartTimes);
            }
        }

        public bool ClearSubCategories
        {
            get { return _clearSubCategories; }
            set
            {
                _clearSubCategories = value;
                NotifyPropertyChanged(mv => mv.ClearSubCategories);
            }
        }

        public bool ClearCourses
        {
            get { return _clearCourses; }
            set
            {
                _clearCourses = value;
                NotifyPropertyChanged(mv => mv.ClearCourses);
            }
        }

        public bool ClearResults
        {
            get { return _clearResults; }
            set
            {
                _clearResults = value;
                NotifyPropertyChanged(mv => mv.ClearResults);
            }
        }

        public bool ClearRaffleDataFromAllDays
        {
            get { return _clearRaffleDataFromAllDays; }
            set
            {
                _clearRaffleDataFromAllDays = value;
                NotifyPropertyChanged(mv => mv.ClearRaffleDataFromAllDays);
            }
        }

        public CompetitionNumberOrders CompetitionNumberOrder
        {
            get { return _competitionNumberOrder; }
            set
            {
                _competitionNumberOrder = value;
                NotifyPropertyChanged(mv => mv.CompetitionNumberOrder);
            }
        }

        public CompetitionNumberSettings CompetitionNumberSetting
        {
            get { return _competitionNumberSetting; }
            set
            {
                _competitionNumberSetting = value;
                NotifyPropertyChanged(mv => mv.CompetitionNumberSetting);
            }
        }

        public int StartCompetitionNumber
        {
            get { return _startCompetitionNumber; }
            set
            {
                _startCompetitionNumber = value;
                NotifyPropertyChanged(mv => mv.StartCompetitionNumber);
            }
        }

        public int NumbersInBetween
        {
            get { return _numbersInBetween; }
            set
            {
                _numbersInBetween = value;
                NotifyPropertyChanged(mv => mv.NumbersInBetween);
            }
        }

        public bool SetNumbersToNextDays
        {
            get { return _setNumbersToNextDays; }
            set
            {
                _setNumbersToNextDays = value;
                NotifyPropertyChanged(mv => mv.SetNumbersToNextDays);
            }
        }

        public bool KeepExistingNumbers
        {
            get { return _keepExistingNumbers; }
            set
            {
                _keepExistingNumbers = value;
                NotifyPropertyChanged(mv => mv.KeepExistingNumbers);
            }
        }

        /// <summary>
        /// The getter returns the cleaned text from ParseAndSaveCompNos, not the raw input, so
        /// "5,x,5,7" reads back as "5,7". Each assignment also saves the number list through the
        /// service.
        /// </summary>
        public string CompNosNotInUse
        {
            get { return _compNosNotInUse; }
            set
            {
                _compNosNotInUse = ParseAndSaveCompNos(value);
                NotifyPropertyChanged(mv => mv.CompNosNotInUse);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The collections are created before SelectedCategory is set, because its setter calls
        /// LoadCompetitors, which clears and fills Competitors and SelectedHotGroup. Categories
        /// needs at least one item for Categories[0]. A null service makes the constructor return
        /// at once and leaves every field at its default.
        /// </summary>
        public RaffleViewModel(IRaffleService service)
        {
            if (service == null) { return; }
            _service = service;
            Categories = new ObservableCollection<SelectableCategory>();
            Competitors = new ObservableCollection<DataAccessLayer.Person>();
            SelectedHotGroup = new ObservableCollection<DataAccessLayer.Person>();
            Categories.AddRange(service.GetCategories());

            CompetitionType = service.GetCompetitionType();
            // The out arguments write straight into the backing fields, so no change notification
            // is raised for the ranking values here.
            service.GetRanking(out _isRankingPointsAvailable, out _rankingPointsDate);
            SelectedCategory = Categories[0];

            SetInitialValues();
        }

        #endregion

        #region Other Properties

        public RaffleTypes RaffleType
        {
            get { return _raffleType; }
            set
            {
                _raffleType = value;
                NotifyPropertyChanged(mv => mv.RaffleType);
            }
        }

        public ObservableCollection<SelectableCategory> Categories
        {
            get { return _categories; }
            set
            {
                _categories = value;
                NotifyPropertyChanged(mv => mv.Categories);
            }
        }

        /// <summary>
        /// Changing the category reloads Competitors and empties SelectedHotGroup, so a hot group
        /// built for the previous category is lost.
        /// </summary>
        public SelectableCategory SelectedCategory
        {
            get { return _selectedCategory; }
            set
            {
                _selectedCategory = value;
                NotifyPropertyChanged(mv => mv.SelectedCategory);
                LoadCompetitors();
                // A category with two or more subcategories sets the flag to false, and that
                // setter then resets HotGroupPosition to 0.
                SelectedCategoryHasOnlyOneSubCategory = _selectedCategory.Category.SubCategories.Count == 1;
            }
        }

        /// <summary>
        /// Setting false always resets HotGroupPosition to 0, even when the flag was already false.
        /// </summary>
        public bool SelectedCategoryHasOnlyOneSubCategory
        {
            get { return _selectedCategoryHasOnlyOneSubCategory; }
            set
            {
                _selectedCategoryHasOnlyOneSubCategory = value;
                NotifyPropertyChanged(mv => mv.SelectedCategoryHasOnlyOneSubCategory);
                if (!_selectedCategoryHasOnlyOneSubCategory)
                {
                    HotGroupPosition = 0;
                }
            }
        }

        public CompetitionTypes CompetitionType
        {
            get { return _competitionType; }
            set
            {
                _competitionType = value;
                NotifyPropertyChanged(mv => mv.CompetitionType);
            }
        }

        public bool IsRankingPointsAvailable
        {
            get { return _isRankingPointsAvailable; }
            set
            {
                _isRankingPointsAvailable = value;
                NotifyPropertyChanged(mv => mv.IsRankingPointsAvailable);
            }
        }

        public string RankingPointsDate
        {
            get { return _rankingPointsDate; }
            set
            {
                _rankingPointsDate = value;
                NotifyPropertyChanged(mv => mv.RankingPointsDate);
            }
        }

        public AdditionalSettings AdditionalSettingsType
        {
            get { return _additionalSettingsType; }
            set
            {
                _additionalSettingsType = value;
                NotifyPropertyChanged(mv => mv.AdditionalSettingsType);
            }
        }

        public HotGroupsRaffleTypes HotGroupsRaffleType
        {
            get { return _hotGroupsRaffleType; }
            set
            {
                _hotGroupsRaffleType = value;
                NotifyPropertyChanged(mv => mv.HotGroupsRaffleType);
            }
        }

        public int MaxPursuitTime
        {
            get { return _maxPursuitTime; }
            set
            {
                _maxPursuitTime = value;
                NotifyPropertyChanged(mv => mv.MaxPursuitTime);
            }
        }

        public int StartingAtSameTime
        {
            get { return _startingAtSameTime; }
            set
            {
                _startingAtSameTime = value;
                NotifyPropertyChanged(mv => mv.StartingAtSameTime);
            }
        }

        public int HotGroupPosition
        {
            get { return _hotGroupPosition; }
            set
            {
                _hotGroupPosition = value;
                NotifyPropertyChanged(mv => mv.HotGroupPosition);
            }
        }

        public int HotGroupSize
        {
            get { return _hotGroupSize; }
            set
            {
                _hotGroupSize = value;
                NotifyPropertyChanged(mv => mv.HotGroupSize);
            }
        }

        public bool HotGroupIsRaffled
        {
            get { return _hotGroupIsRaffled; }
            set
            {
                _hotGroupIsRaffled = value;
                NotifyPropertyChanged(mv => mv.HotGroupIsRaffled);
            }
        }

        public ObservableCollection<DataAccessLayer.Person> Competitors
        {
            get { return _competitors; }
            set
            {
                _competitors = value;
                NotifyPropertyChanged(mv => mv.Competitors);
            }
        }

        public ObservableCollection<DataAccessLayer.Person> SelectedHotGroup
        {
            get { return _selectedHotGroup; }
            set
            {
                _selectedHotGroup = value;
                NotifyPropertyChanged(mv => mv.SelectedHotGroup);
            }
        }

        public DataAccessLayer.Person SelectedHotGroupPerson
        {
            get { return _selectedHotGroupPerson; }
            set
            {
                _selectedHotGroupPerson = value;
                NotifyPropertyChanged(mv => mv.SelectedHotGroupPerson);
            }
        }

        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                _selectedTabIndex = value;
                NotifyPropertyChanged(mv => mv.SelectedTabIndex);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Splits on commas and drops empty pieces. It keeps the first piece that parses to each
        /// integer, in input order, with its original text. Example: "3,,7,3,a,07" gives the pieces
        /// 3, 7, 3, a and 07; the second 3 is a duplicate, a does not parse, and 07 parses to 7,
        /// already seen. The output is "3,7" and [3,7] is saved. int.TryParse accepts surrounding
        /// spaces, so " 8" is kept with its space.
        /// </summary>
        private string ParseAndSaveCompNos(string val)
        {
            string output = "";
            List<int> vals = new List<int>();
            try
            {
                string[] strVals = val.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                if (strVals != null)
                {
                    foreach (string strVal in strVals)
                    {
                        if (int.TryParse(strVal, out var v))
                        {
                            if (!vals.Contains(v))
                            {
                                if (output != "")
                                {
                                    output += ",";
                                }
                                output += strVal;
                                vals.Add(v);
                            }
                        }
                    }
                }

            }
            catch
            {
                // A null value makes Split throw. The method then returns an empty string and
                // skips the save, so the stored list is not changed.
                return "";
            }
            _service.SaveCompetitionNumbersNotInUse(vals);
            return output;
        }

        /// <summary>
        /// Works as a toggle: if any category is ticked, all are unticked; if none is ticked, all
        /// are ticked. With 2 of 5 ticked, all 5 end up unticked.
        /// </summary>
        public void SelectClearButtonClick()
        {
            bool chk = Categories.Count(cat => cat.IsSelected) > 0 ? false : true;

            foreach (SelectableCategory cat in Categories)
            {
                cat.IsSelected = chk;
            }
        }

        /// <summary>
        /// Appends the chosen people to the end of the hot group in the order of selectedItems.
        /// They are removed from Competitors only after the loop ends. The foreach casts each item
        /// to Person, so an item of another type throws InvalidCastException.
        /// </summary>
        public void AddToHotGroupButtonClick(IList selectedItems)
        {
            if (selectedItems != null)
            {
                List<DataAccessLayer.Person> persons = new List<DataAccessLayer.Person>();
                foreach (DataAccessLayer.Person person in selectedItems)
                {
                    SelectedHotGroup.Add(person);
                    persons.Add(person);
                }
                Competitors.RemoveRange(persons);
            }
        }

        /// <summary>
        /// Returns people to Competitors and sorts that list by name again. The hot group keeps the
        /// order of the people who remain.
        /// </summary>
        public void RemoveFromHotGroupButtonClick(IList selectedItems)
        {
            if (selectedItems != null)
            {
                List<DataAccessLayer.Person> persons = new List<DataAccessLayer.Person>();
                foreach (DataAccessLayer.Person person in selectedItems)
                {
                    Competitors.Add(person);
                    persons.Add(person);
                }
                SelectedHotGroup.RemoveRange(persons);

                Competitors.Sort(person => person.Name);
            }
        }

        /// <summary>
        /// Works as a toggle on people with Outsider &gt; 0. If the hot group has any, all of them
        /// go back to Competitors, which is sorted again. If it has none, every such person in
        /// Competitors is appended to the group. The queries are deferred, so each call that uses
        /// them reads its source collection again.
        /// </summary>
        public void AddRemoveOutsidersButtonClick()
        {
            var outsiders = from person in SelectedHotGroup
                            where person.Outsider > 0
                            select person;
            if (outsiders.Count() > 0)
            {
                Competitors.AddRange(outsiders);
                SelectedHotGroup.RemoveRange(outsiders);
                Competitors.Sort(person => person.Name);
            }
            else
            {
                var notoutsiders = from person in Competitors
                                   where person.Outsider > 0
                                   select person;
                if (notoutsiders.Count() > 0)
                {
                    SelectedHotGroup.AddRange(notoutsiders);
                    Competitors.RemoveRange(notoutsiders);
                }
            }
        }

        /// <summary>
        /// Index 0 cannot move up; otherwise the person moves one place toward the front.
        /// </summary>
        public void UpButtonClick()
        {
            MovePerson(index => index >= 1, index => index - 1);
        }

        /// <summary>
        /// The last index cannot move down; otherwise the person moves one place toward the end.
        /// </summary>
        public void DownButtonClick()
        {
            MovePerson(index => index < SelectedHotGroup.Count - 1, index => index + 1);
        }

        /// <summary>
        /// Passes LoadCompetitors as a callback so the service can have the competitor lists
        /// reloaded.
        /// </summary>
        public void ExecuteButtonClick()
        {
            if (!CanExecute()) { return; }
            _service.ExecuteButtonClicked(this, LoadCompetitors);
        }

        public void ExitButtonClick()
        {
            _service.ExitButtonClicked();
        }

        /// <summary>
        /// On the start-times tab with a hot-groups draw, only SelectedCategory is returned,
        /// whatever is ticked. Every other tab and draw type returns the ticked categories. The
        /// queries are lazy, so they show IsSelected at the moment they are enumerated.
        /// </summary>
        public IEnumerable<DataAccessLayer.Category> GetSelectedCategories()
        {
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
            return from cat in Categories
                   where cat.IsSelected
                   select cat.Category;
        }

        /// <summary>
        /// Returns the live collection, not a copy, in the order set with the up and down buttons.
        /// </summary>
        public IEnumerable<DataAccessLayer.Person> GetSelectedPersons()
        {
            return SelectedHotGroup;
        }

        /// <summary>
        /// Each key is matched against Category.Id and its bool is passed to UpdateName. Keys with
        /// no matching category are skipped.
        /// </summary>
        public void UpdateCategories(IEnumerable<KeyValuePair<int, bool>> categoriesWithStartTimes)
        {
            foreach (var category in categoriesWithStartTimes)
            {
                var selectableCategory = Categories.FirstOrDefault(cat => cat.Category.Id == category.Key);
                selectableCategory?.UpdateName(category.Value);
            }
        }

        /// <summary>
        /// The reserved numbers are written to the backing field and not through the property, so
        /// ParseAndSaveCompNos does not run and nothing is saved back. Example: [4, 9] becomes
        /// "4,9"; the whitespace check puts a comma only between numbers.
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
            var nos = _service.GetCompetitionNumbersNotInUse();
            _compNosNotInUse = "";
            foreach (int n in nos)
            {
                if (!string.IsNullOrWhiteSpace(_compNosNotInUse))
                {
                    _compNosNotInUse += ",";
                }
                _compNosNotInUse += n.ToString();
            }
        }

        /// <summary>
        /// Both lists are emptied before the reload, so the hot group always starts empty for the
        /// current category.
        /// </summary>
        private void LoadCompetitors()
        {
            Competitors.Clear();
            SelectedHotGroup.Clear();
            Competitors.AddRange(_service.GetPersonsOfCategory(SelectedCategory.Category));
            Competitors.Sort(person => person.Name);
        }

        /// <summary>
        /// canMove checks the person's current index, and position gives the new index. The person
        /// is removed and inserted again, then selected once more so that repeated clicks keep
        /// moving the same person. Example: [A,B,C] with B selected and Up: RemoveAt(1) gives
        /// [A,C], and Insert(0, B) gives [B,A,C].
        /// </summary>
        private void MovePerson(Func<int, bool> canMove, Func<int, int> position)
        {
            if (SelectedHotGroupPerson != null)
            {
                int index = SelectedHotGroup.IndexOf(SelectedHotGroupPerson);
                if (canMove(index))
                {
                    var p = SelectedHotGroup[index];
                    SelectedHotGroup.RemoveAt(index);
                    SelectedHotGroup.Insert(position(index), p);
                    SelectedHotGroupPerson = p;
                }
            }
        }

        /// <summary>
        /// At least one category must be selected. A hot-groups draw of selected persons also needs
        /// a non-empty SelectedHotGroup; the ranking variant has no such check.
        /// </summary>
        private bool CanExecute()
        {
            if (GetSelectedCategories().Count() < 1)
            {
                return false;
            }
            if (RaffleType == RaffleTypes.EHotGroups)
            {
                if (HotGroupsRaffleType == HotGroupsRaffleTypes.ESelectedPersons)
                {
                    if (SelectedHotGroup.Count < 1)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        #endregion
    }
}
