/*
 * Exposes control punches from a card reader service, plus two header texts for binding. The
 * design constructor fills the punches and fixed texts from a mock. The main constructor looks the
 * texts up by localization key and registers a receiver that replaces the whole Punches contents
 * with each batch it is given.
 */
using ObriRio.UtilityClasses;
using ObriRio.WpfControls.Models;
using ObriRio.WpfControls.Services;
using ObriRio.WpfControls.Services.Mocks;
using SimpleMvvmToolkit;
using System.Collections.ObjectModel;

namespace ObriRio.WpfControls.ViewModels
{
  public class CardReaderPunchesViewModel : ViewModelBase<CardReaderPunchesViewModel>
	{
		private readonly ICardReaderPunchesService _punchesService = null;
		private readonly ILogProvider _logger = null;
		private readonly Localization.ILocalizationProvider _localization = null;

		public CardReaderPunchesViewModel()
	  {
			_punchesService = new MockCardReaderPunchesService();

			this.Punches = new ObservableCollection<PunchInfo>(_punchesService.GetPunchData());
			this.ControlText = "Rasti";
			this.PunchText = "Leimaus";
		}

		public CardReaderPunchesViewModel(ICardReaderPunchesService service, ILogProvider logger, Localization.ILocalizationProvider localization)
		{
			_punchesService = service;
			_logger = logger;
			_localization = localization;

			this.ControlText = _localization.GetLocalizedString("CONTROL.Text");
			this.PunchText = _localization.GetLocalizedString("PUNCH.Text");

			this.Punches = new ObservableCollection<PunchInfo>();
      _punchesService.RegisterDataReceiver((punches) => 
			{
				// Clearing before adding means each batch replaces the list rather than appending
				// to it; an empty batch leaves the list empty.
				Punches.Clear();
				foreach (var punch in punches)
				{
					Punches.Add(punch);
				}
			});
		}

		public ObservableCollection<PunchInfo> Punches { get; set; }
		public string ControlText { get; set; }
		public string PunchText { get; set; }
	}
}
