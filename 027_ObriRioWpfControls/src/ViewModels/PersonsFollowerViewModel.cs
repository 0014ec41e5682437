/*
 * Keeps a list of followed competitors' results, capped at ten rows, and lets the user add
 * competitors by competition number, by name or by category. Commands and the public *Entered
 * methods pass the entered value to IFollowUpResultsService. The service reports back through
 * NewResult and RemoveAllResults, which hand their changes to Results through SmartDispatcher. A
 * name search with several matches fills FoundPersons and opens a pop-up, and
 * FollowUpPersonSelected completes the choice. Results is shared under one lock, and each row's
 * Index is kept equal to its position.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using SimpleMvvmToolkit;
using ObriRio.WpfControls.Services;
using ObriRio.WpfControls.Commands;
using System.Windows.Input;
using System.Collections.Generic;
using ObriRio.WpfControls.Models;
using ObriRio.WpfControls.Services.Mocks;
using ObriRio.WpfControls.Helpers;

using ObriRio.DataAccessLayer;

namespace ObriRio.WpfControls.ViewModels
{
    /// <summary>
    /// View Model class for person following
    /// </summary>
    public class PersonsFollowerViewModel : ViewModelBase<PersonsFollowerViewModel>, IResultObserver
    {
        /// <summary>
        /// Row limit checked in NewResult: once Results holds this many rows, further results are
        /// ignored.
        /// </summary>
        private const int MaxNumberOfPersons = 10;

        /// <summary>
        /// Guards Results in NewResult, RemoveAllResults and RemovePerson.
        /// </summary>
        private readonly object _lockObject = new object();
        private IFollowUpResultsService _service;

        public ObservableCollection<FollowUpResult> Results { get; private set; }
        public ObservableCollection<Person> FoundPersons { get; private set; }

        /// <summary>
        /// Design-time constructor: fills Results from the mock service instead of a real one.
        /// </summary>
        public PersonsFollowerViewModel()
        {
            LoadDesignTimeData();            
        }

        /// <summary>
        /// Runtime constructor: wires every command to its private handler and starts the
        /// competition number field at 1.
        /// </summary>
        public PersonsFollowerViewModel(IFollowUpResultsService service)
        {
            _service = service;
            Results = new ObservableCollection<FollowUpResult>();
            FoundPersons = new ObservableCollection<Person>();
            RemovePersonCommand = new RelayCommand<FollowUpResult>(RemovePerson);
            AddPersonWithCompNo = new RelayCommand(AddPersonWithCompetitionNumber);
            AddPersonWithName = new RelayCommand(AddPersonWithCompetitorName);
            AddPersonsWithCategoryCommand = new RelayCommand(AddPersonsWithCategory);
            RemoveAllCommand = new RelayCommand(RemoveAll);
            CompNo = 1;        
        }

        /// <summary>
        /// The mock service gets this instance as its observer, and FollowPersonWithCompNo blocks
        /// until its three sample results have been handed to NewResult.
        /// </summary>
        private void LoadDesignTimeData()
        {
            Results = new ObservableCollection<FollowUpResult>();
            _service = new MockFollowUpResultService(this);
            _service.FollowPersonWithCompNo(1);
        }

        private int _compNo;
        public int CompNo
        {
            get { return _compNo; }
            set
            {
                if (_compNo == value) return;
                _compNo = value;
                NotifyPropertyChanged(mv => mv.CompNo);
            }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value) return;
                _name = value;
                NotifyPropertyChanged(mv => mv.Name);
            }
        }

        private bool _showPopUp;
        public bool ShowPopUp
        {
            get { return _showPopUp; }
            set
            {
                if (_showPopUp == value) return;
                _showPopUp = value;
                NotifyPropertyChanged(mv => mv.ShowPopUp);
            }
        }

        private int _selectedPersonIndex;
        public int SelectedPersonIndex
        {
            get { return _selectedPersonIndex; }
            set
            {
                _selectedPersonIndex = value;
                NotifyPropertyChanged(mv => mv.SelectedPersonIndex);
            }
        }

        private Person _selectedPerson;
        public Person SelectedPerson
        {
            get { return _selectedPerson; }
            set
            {
                _selectedPerson = value;
                NotifyPropertyChanged(mv => mv.SelectedPerson);
            }
        }

        private string _category;
        public string Category
        {
            get { return _category; }
            set
            {
                _category = value;
                NotifyPropertyChanged(mv => mv.Category);
            }
        }

        /// <summary>
        /// The three *Entered methods run the same handlers as the matching commands, so either
        /// route gives the same result.
        /// </summary>
        public void CompNoEntered()
        {
            AddPersonWithCompetitionNumber();
        }

        public void CompetitorNameEntered()
        {
            AddPersonWithCompetitorName();
        }

        public void CategoryNameEntered()
        {
            AddPersonsWithCategory();
        }

        /// <summary>
        /// The pop-up is closed before the null check, so it also closes when nothing is selected;
        /// Name is cleared only after a person is followed.
        /// </summary>
        public void FollowUpPersonSelected()
        {
            ShowPopUp = false;

            if (SelectedPerson == null) return;

            _service.FollowPerson(SelectedPerson);
            Name = "";
            
        }


        public ICommand RemovePersonCommand { get; set; }
        public ICommand AddPersonWithCompNo { get; set; }
        public ICommand AddPersonWithName { get; set; }
        public ICommand AddPersonsWithCategoryCommand { get; set; }
        public ICommand RemoveAllCommand { get; set; }

        /// <summary>
        /// Observer callback from the service; the clear is handed to SmartDispatcher and done
        /// under the lock.
        /// </summary>
        public void RemoveAllResults()
        {
            SmartDispatcher.BeginInvoke(() =>
            {
                lock (_lockObject)
                {
                    Results.Clear();
                }
            });
        }

        /// <summary>
        /// Observer callback that inserts or updates a row keyed by PersonId. A new person is
        /// appended with Index set to the current row count, e.g. with two rows the new row gets
        /// Index 2. For a known person, Position, ResultTime, Difference and Now are copied onto
        /// the existing row and the incoming object is dropped, so bindings to that row see the
        /// change in place.
        /// </summary>
        public void NewResult(FollowUpResult result)
        {
            SmartDispatcher.BeginInvoke(() =>
            {
                lock (_lockObject)
                {
                    // Always max 10 rows
                    if (Results.Count >= MaxNumberOfPersons) return;

                    // Reached only below the row limit, so with ten rows even updates for people
                    // already shown are ignored.
                    var resultRow = Results.FirstOrDefault(r => r.PersonId == result.PersonId);
                    if (resultRow == null)
                    {
                        result.Index = Results.Count;
                        Results.Add(result);
                    }
                    else
                    {
                        resultRow.Position = result.Position;
                        resultRow.ResultTime = result.ResultTime;
                        resultRow.Difference = result.Difference;
                        resultRow.Now = result.Now;
                    }
                }
            });
        }

        /// <summary>
        /// Only asks the service; Results is not changed here.
        /// </summary>
        private void RemoveAll()
        {
            _service.RemoveAll();
        }

        private void AddPersonsWithCategory()
        {
            _service.FollowPersonsOfCategory(Category);
        }

        private void AddPersonWithCompetitionNumber()
        {
            _service.FollowPersonWithCompNo(CompNo);
        }

        /// <summary>
        /// Starts each search with an empty FoundPersons and no selection. One match is followed at
        /// once; several fill FoundPersons, preselect the first at index 0 and open the pop-up,
        /// where FollowUpPersonSelected finishes; no match changes nothing further.
        /// </summary>
        private void AddPersonWithCompetitorName()
        {
            FoundPersons.Clear();
            SelectedPerson = null;
            var persons =_service.GetPersonsWithName(Name).ToList();
            if (persons.Count() == 1)
            {
                _service.FollowPerson(persons.First());
            }
            else if (persons.Count() > 1)
            {
                persons.ForEach(p => FoundPersons.Add(p));
                SelectedPerson = FoundPersons.First();
                SelectedPersonIndex = 0;
                ShowPopUp = true;
            }
        }

        /// <summary>
        /// Removes the row from the list and the person from the service under the lock, then
        /// renumbers, e.g. removing Index 1 from rows 0, 1, 2 leaves rows with Index 0 and 1. A
        /// null row does nothing.
        /// </summary>
        private void RemovePerson(FollowUpResult result)
        {
            lock (_lockObject)
            {
                if (result != null)
                {
                    Results.Remove(result);
                    _service.RemoveFollowUpPerson(result.PersonId);
                    ResetRowIndexes();
                }
            }
        }

        /// <summary>
        /// Rewrites Index as each row's position, so rows added later by NewResult continue the
        /// sequence without gaps.
        /// </summary>
        private void ResetRowIndexes()
        {
            var i = 0;
            foreach (var result in Results)
            {
                result.Index = i;
                i++;
            }
        }
    }
}
