/*
 * Shows the objects from a list-selection service as checkable rows that all start checked, and
 * hands the checked originals back to the service on OK. A single toggle command unchecks every
 * row if any row is checked and checks every row otherwise. The parameterless constructor uses a
 * mock service for the designer.
 */
namespace ObriRio.WpfControls.ViewModels
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using ObriRio.WpfControls.Commands;
    using ObriRio.WpfControls.Models;
    using ObriRio.WpfControls.Services;
    using ObriRio.WpfControls.Services.Mocks;
    using SimpleMvvmToolkit;

    public class ListSelectionViewModel : ViewModelBase<PersonsFollowerViewModel>
    {
        private IListSelectionService _service;

        public ObservableCollection<SelectableObject> Objects { get; private set; }

        public ICommand SelectUnselectCommand { get; private set; }

        public ICommand OkCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public ListSelectionViewModel(IListSelectionService service)
        {
            this._service = service;
            this.Objects = new ObservableCollection<SelectableObject>();
            this.SelectUnselectCommand = new RelayCommand(this.OnSelectUnselectCommand);
            this.OkCommand = new RelayCommand(this.OnOkCommand);
            this.CancelCommand = new RelayCommand(this.OnCancelCommand);
            this.LoadView();
        }

        public ListSelectionViewModel()
            : this(new MockListSelectionService())
        {
        }

        private void LoadView()
        {
            // The rows are rebuilt from scratch, each wrapping the original object and showing its
            // ToString text.
            this.Objects.Clear();
            foreach (var o in this._service.GetObjectsForSelection())
            {
                this.Objects.Add(new SelectableObject()
                {
                    Object = o,
                    IsSelected = true,
                    Name = o.ToString()
                });
            }
        }

        private void OnSelectUnselectCommand()
        {
            bool selectAll = true;
            // For example, with three rows and one checked, the toggle unchecks all three; the
            // next toggle checks all three.
            if (this.Objects.Any(o => o.IsSelected == true))
            {
                selectAll = false;
            }

            foreach (var o in this.Objects)
            {
                o.IsSelected = selectAll;
            }
        }

        private void OnOkCommand()
        {
            // The wrapped originals are passed in row order as a new list; with nothing checked,
            // an empty list is passed.
            this._service.OkClicked(this.Objects.Where(o => o.IsSelected == true).Select(o => o.Object).ToList());
        }

        private void OnCancelCommand()
        {
            this._service.CancelClicked();
        }
    }
}
