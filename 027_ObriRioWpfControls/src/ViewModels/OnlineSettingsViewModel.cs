/*
 * Lets the user build the list of online timing points. A type is picked from OnlinePointTypes,
 * and the add command appends a copy of it to OnlinePoints when the service allows it. The view
 * model registers itself with the service as the IOnlineSettingsProvider, so the service reads the
 * current points back through GetOnlinePoints. Both constructors end in Init; the designer one
 * first puts a mock service in place.
 */
namespace ObriRio.WpfControls.ViewModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using ObriRio.WpfControls.Commands;
    using ObriRio.WpfControls.Localization;
    using ObriRio.WpfControls.Models;
    using ObriRio.WpfControls.Services;
    using ObriRio.WpfControls.Services.Mocks;
    using SimpleMvvmToolkit;

    /// <summary>
    /// Handles selecting the online settings for the online point types.
    /// </summary>
    public class OnlineSettingsViewModel : ViewModelBase<OnlineSettingsViewModel>, IOnlineSettingsProvider
    {
        /// <summary>
        /// Service to guide the behavior of this view model.
        /// </summary>
        private IOnlineSettingsService _service;

        /// <summary>
        /// Gets the selection to be offered to the user to select.
        /// </summary>
        public List<OnlineSettings> OnlinePointTypes { get; private set; }

        /// <summary>
        /// Gets the available comports.
        /// </summary>
        public IEnumerable<UtilityClasses.ComPort> ComPorts { get; private set; }

        /// <summary>
        /// Gets the online settings of the current point types.
        /// </summary>
        public ObservableCollection<OnlineSettings> OnlinePoints { get; private set; }

        /// <summary>
        /// The online point that is currently selected from the list of the online points.
        /// </summary>
        private OnlineSettings _selectedOnlineSetting;

        /// <summary>
        /// Gets or sets the online point that is currently selected from the list of the online points.
        /// The values from this instance will be copied to the new instance of online settings when
        /// a new setting is added. Because of properties of the WPF combobox, this has to be a separate
        /// property from the list itself.
        /// </summary>
        public OnlineSettings SelectedOnlineSetting 
        { 
            get
            {
                return this._selectedOnlineSetting;
            }

            set
            {
                this._selectedOnlineSetting = value;
                this.NotifyPropertyChanged(mv => mv.SelectedOnlineSetting);
            }
        }

        public ICommand AddOnlineSettingCommand { get; private set; }

        public ICommand RemoveOnlineSettingCommand { get; private set; }

        public OnlineSettingsViewModel()
        {
            this.PrepareDesignTimeData();
        }

        public OnlineSettingsViewModel(IOnlineSettingsService service, ILocalizationProvider language)
        {
            this._service = service;
            this._language = language;
            this.Init();
        }

        /// <summary>
        /// Gets access to application setting message provider to handle
        /// localization in the executing assebly.
        /// </summary>
        private ILocalizationProvider _language;

        private void Init()
        {
            // Registration happens first, so the provider reference is set before the lists are
            // filled.
            this._service.SetProvider(this);
            this.AddOnlineSettingCommand = new RelayCommand(this.AddOnlineSetting);
            // The remove command gets the row to remove as its command parameter.
            this.RemoveOnlineSettingCommand = new RelayCommand<OnlineSettings>(this.RemoveOnlineSetting);
            // The service's enumerable is kept as it is, without being copied.
            this.ComPorts = this._service.GetComPorts();
            this.OnlinePointTypes = new List<OnlineSettings>();
            foreach (var setting in this._service.GetSettingTypes())
            {
                this.OnlinePointTypes.Add(setting);
            }

            // When there are no types, SelectedOnlineSetting stays null.
            if (this.OnlinePointTypes.Any())
            {
                this.SelectedOnlineSetting = this.OnlinePointTypes.First();
            }

            this.OnlinePoints = new ObservableCollection<OnlineSettings>();
            foreach (OnlineSettings setting in this._service.GetOnlinePoints())
            {
                this.OnlinePoints.Add(setting);
            }
        }

        private void AddOnlineSetting()
        {
            // The service sees both the chosen template and the current points; when it refuses,
            // nothing changes.
            if (this._service.CanSettingPointBeAdded(this.SelectedOnlineSetting, this.OnlinePoints))
            {
                // The list gets the object returned by ShallowCopy, not SelectedOnlineSetting
                // itself.
                this.OnlinePoints.Add(this.SelectedOnlineSetting.ShallowCopy());
            }
        }

        private void RemoveOnlineSetting(OnlineSettings setting)
        {
            // An item that is not in the list is ignored.
            this.OnlinePoints.Remove(setting);
        }

        public IEnumerable<OnlineSettings> GetOnlinePoints()
        {
            // Returns the bound collection itself, not a copy, so the caller sees later adds and
            // removes.
            return this.OnlinePoints;
        }

        private void PrepareDesignTimeData()
        {
            // The designer path sets no localizer; only the mock service is supplied before Init.
            this._service = new MockOnlineSettingsService();
            this.Init();
        }
    }
}
