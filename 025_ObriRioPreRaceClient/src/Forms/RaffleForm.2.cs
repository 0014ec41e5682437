/*
 * Runs a Windows Forms dialog that hosts a WPF raffle control and acts as that control's data,
 * localization and dialog provider. The Execute button picks an action by tab: raffle start times,
 * assign competition numbers, or clear raffle data from the selected categories. For the first
 * two, the form builds an engine from the view-model settings, primes a content provider with the
 * selected categories, calls StartAsync and shows a loading form. The engine calls back through
 * IRaffleUiProvider and ICompNoUiProvider, and those callbacks check InvokeRequired before
 * touching the UI. Each dialog closes the loading form while it is open and, in the raffle
 * callbacks, shows a fresh one afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ObriRio.RaffleManager;
using ObriRio.RaffleManager.CompNumberEngines;
using ObriRio.RaffleManager.StartTimeEngines;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.WpfControls.Localization;
using ObriRio.WpfControls.ModelWrappers;
using ObriRio.WpfControls.Services;
using ObriRio.WpfControls.ViewModels;

namespace ObriRio.PreRaceClient.Forms
{
	/// <summary>
	/// One instance serves four roles, so the WPF control, the localization step and both engines
	/// all call back into this same form and share its database, language and loading-form state.
	/// </summary>
	public class RaffleForm : Form,
	                          IRaffleService,
	                          ILocalizationProvider,
	                          IRaffleUiProvider,
	                          ICompNoUiProvider
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// WPF control placed inside elementHost1 by InitializeComponent; the selected categories
		/// and persons are read back from it, and it is refreshed through UpdateCategories.
		/// </summary>
		private ObriRio.WpfControls.Views.RaffleControl raffleControl1;
		private System.Windows.Forms.Integration.ElementHost elementHost1;

		private CompetitionDatabase                        _db;
		/// <summary>
		/// May be null; GetRanking checks for that before reading the ranking-points timestamp.
		/// </summary>
		private RunnerRegisterDatabase                     _rdb;
		private ILanguageProvider                          _language;
		private ILogProvider                               _log;
		private RaffleContentProvider                      _raffleContentProvider;
		private CompNoContentProvider                      _compNoContentProvider;
		/// <summary>
		/// Read once in the constructor and handed to every start-time engine that RaffleStartTimes
		/// builds.
		/// </summary>
		private DataAccessLayer.Competition.TimingAccuracy _timingAccuracy;
		/// <summary>
		/// Replaced on every ShowLoadingForm call; CloseLoadingForm closes only the most recent
		/// one.
		/// </summary>
		private LoadingForm                                _loadingForm;
		/// <summary>
		/// Read once in the constructor and passed to both the competition-number content provider
		/// and each competition-number engine.
		/// </summary>
		private int                                        _dayCount;

		/// <summary>
		/// Set to true once a raffle or numbering run has started, or once a clear has finished,
		/// even if that clear reported failure; it is never set back to false.
		/// </summary>
		public bool Raffled { get; private set; }

		public RaffleForm(CompetitionDatabase db,
		                  RunnerRegisterDatabase rdb,
		                  ILanguageProvider language,
		                  ILogProvider log)
		{
			// Must come first so that raffleControl1 exists before SetServiceProvider and
			// ApplyLanguage are called on it.
			InitializeComponent();

			_db       = db;
			_rdb      = rdb;
			_language = language;
			_log      = log;

			_timingAccuracy = db.GetCompetition()
			                    .GetTimingAccuracy();

			// From here on, the control's data requests (categories, persons, ranking, unused
			// numbers) and button clicks are handled by this form's IRaffleService methods.
			this.raffleControl1.SetServiceProvider(this);

			// The control gets its texts through GetLocalizedText below.
			this.raffleControl1.ApplyLanguage(this);

			_dayCount = this._db.GetDayCount();

			this._raffleContentProvider = new RaffleContentProvider(db, _rdb, this);
			// Created after _dayCount is read because the count is passed into the provider.
			this._compNoContentProvider = new CompNoContentProvider(db, this, _dayCount);
		}

		#region IRaffleService

		/// <summary>
		/// Get all categories
		/// </summary>
		public IEnumerable<SelectableCategory> GetCategories()
		{
			// Because of yield return, the database is read only when the caller enumerates the
			// result, and again on each new enumeration.
			Category[] cats = _db.GetCategoriesOfCurrentDay();
			if( cats != null )
			{
				foreach( Category cat in cats )
				{
					// A category counts as started when any PERSON_DAY row for it on the current
					// day has a start time; for example, 3 such rows give nrStarted = 3 and the
					// flag true. CheckCategories and UpdateCategories build the same query, so the
					// three must change together.
					string qry = string.Format("SELECT COUNT(*) FROM PERSON_DAY WHERE CATEGORYID = {0} "
					                           + "AND COMPETITION_ID = {1} "
					                           + "AND STARTTIME is not null",
					                           cat.Id,
					                           Database.CurrentCompetitionDay.CompetitionDay);
					int    nrStarted = _db.GetCountBySql(qry);

					yield return new SelectableCategory(cat, nrStarted > 0);
				}
			}
		}

		/// <summary>
		/// Get the competition type (Raffle types options)
		/// </summary>
		public RaffleViewModel.CompetitionTypes GetCompetitionType()
		{
			int competitionType = _db.GetCompetition()
			                         .CompetitionType;

			// Type 2 is a relay, split by day: on day 1 it gives RelaySDay1 and on day 3 it gives
			// Relay. Type 3 gives MultiComp, and any other value gives Standard.
			switch( competitionType )
			{
				case 2:
					if( Database.CurrentCompetitionDay.CompetitionDay > 1 )
						return RaffleViewModel.CompetitionTypes.Relay;

					return RaffleViewModel.CompetitionTypes.RelaySDay1;

				case 3:
					return RaffleViewModel.CompetitionTypes.MultiComp;

				default:
					return RaffleViewModel.CompetitionTypes.Standard;
			}
		}

		/// <summary>
		/// Are ranking points loaded?
		/// </summary>
		public void GetRanking(out bool available,
		                       out string date)
		{
			// Both out values get defaults first, so the caller always receives the "not loaded"
			// text unless a non-blank timestamp is found.
			available = false;
			date = "("
			       + _language.GetString("RANKINGPOINTS_NOT_LOADED.Text")
			       + ")";

			if( _rdb != null )
			{
				string timestamp = _rdb.GetRankingpointsUpdateTimestamp();
				if( !string.IsNullOrWhiteSpace(timestamp) )
				{
					available = true;
					// Gives the loaded text and the timestamp in parentheses, joined by a single
					// space.
					date = "("
					       + _language.GetString("RANKINGPOINTS_LOADED.Text")
					       + " "
					       + timestamp
					       + ")";
				}
			}
		}

		/// <summary>
		/// Get all persons in a category
		/// </summary>
		public IEnumerable<Person> GetPersonsOfCategory(Category cat)
		{
			// Reads only the current competition day; a null result becomes an empty sequence
			// rather than an error.
			Person[] persons = _db.GetPersonsOfDay(cat.Id,
			                                       "",
			                                       false,
			                                       false,
			                                       Database.CurrentCompetitionDay);

			if( persons != null )
			{
				foreach( Person person in persons )
				{
					yield return person;
				}
			}
		}

		/// <summary>
		/// Exit raffle form, because user clicked on an "Exit button"
		/// </summary>
		public void ExitButtonClicked()
		{
			Close();
		}

		public void ExecuteButtonClicked(RaffleViewModel settings)
		{
			try
			{
				// Index 0 means start times, 1 means competition numbers and 2 means clearing; any
				// other index does nothing. Exceptions are logged only, with no message shown to
				// the user.
				if( settings.SelectedTabIndex == 0 )
					RaffleStartTimes(settings);
				else if( settings.SelectedTabIndex == 1 )
					SetCompetitionNumbers(settings);
				else if( settings.SelectedTabIndex == 2 )
					ClearCategories(settings);
			}
			catch( Exception ex )
			{
				Log("ExecuteButtonClicked", ex);
			}
		}

		public IEnumerable<int> GetCompetitionNumbersNotInUse()
		{
			try
			{
				// The list lives in a file under the application startup folder; a null result or
				// an exception both give an empty sequence.
				int[] numbers = UnusedCompetitionNumbers.LoadNumbers(Application.StartupPath);

				// The cast gives both operands of ?? the same type.
				return ( IEnumerable<int> )numbers ?? Enumerable.Empty<int>();
			}
			catch( Exception ex )
			{
				Log("GetCompetitionNumbersNotInUse", ex);

				return Enumerable.Empty<int>();
			}
		}

		public void SaveCompetitionNumbersNotInUse(IEnumerable<int> numbers)
		{
			try
			{
				// Writes the given numbers to the same startup-folder location that
				// GetCompetitionNumbersNotInUse reads; failures are logged and otherwise ignored.
				var numbersNotInUse = new UnusedCompetitionNumbers();
				numbersNotInUse.SetNumbers(numbers);
				numbersNotInUse.Save(Application.StartupPath);
			}
			catch( Exception ex )
			{
				Log("SaveCompetitionNumbersNotInUse", ex);
			}
		}

		#endregion // IRaffleService

		#region ILocalizationProvider

		public string GetLocalizedText(string controlName)
		{
			// Looks up the key controlName + ".Text" in the "RaffleForm" section, for example
			// "ExecuteButton" becomes "ExecuteButton.Text".
			return _language.GetFormString("RaffleForm", controlName + ".Text");
		}

		#endregion // ILocalizationProvider

		#region IRaffleUiProvider

		public RaffleBase.ContinueRaffle ShowRaffleOrderChangeForm(List<Person> raffledOrder,
		                                                           Category category,
		                                                           SubCategory subCat,
		                                                           bool lastCategory,
		                                                           bool hotGroup,
		                                                           Course course,
		                                                           int fixedStartIndex,
		                                                           int fixedEndIndex)
		{
			// With zero or one person there is no order to change, so the raffle continues without
			// a dialog.
			if( raffledOrder.Count < 2 )
				return RaffleBase.ContinueRaffle.Ok;

			// The loading form is closed so that it does not cover the modal dialog, and it is
			// shown again after the dialog closes.
			CloseLoadingForm();

			DialogResult result = ShowRaffleOrderChangeDialog(raffledOrder,
			                                                  category,
			                                                  subCat,
			                                                  lastCategory,
			                                                  hotGroup,
			                                                  course,
			                                                  fixedStartIndex,
			                                                  fixedEndIndex);

			// OK continues and No skips this category. Any other result, including the Cancel
			// returned when the dialog throws, cancels the raffle.
			RaffleBase.ContinueRaffle continueRaffle = RaffleBase.ContinueRaffle.Cancel;
			if( result == DialogResult.OK )
				continueRaffle = RaffleBase.ContinueRaffle.Ok;
			else if( result == DialogResult.No )
				continueRaffle = RaffleBase.ContinueRaffle.Skip;

			ShowLoadingForm();
			return continueRaffle;
		}

		public RaffleBase.ContinueRaffle ShowError(RaffleBase.RaffleErrors error,
		                                           Category category,
		                                           bool lastCategory,
		                                           Exception ex)
		{
			// Every message starts with the category name, e.g. "H21: ", followed by the text for
			// the error kind; an error kind not listed adds nothing after the prefix.
			string errorText = category.Name
			                   + ": ";

			switch( error )
			{
				case RaffleBase.RaffleErrors.UnknownError:
					errorText += _language.GetString("UNKNOWN_ERROR2.Text")
					             + " : "
					             + new string(ex.Message.Take(100).ToArray());
					break;

				case RaffleBase.RaffleErrors.NoCompetitors:
					errorText += string.Format(_language.GetString("CATEGORY_HAS_NO_COMPETITORS.Text"),
					                           category.Name);
					break;

				case RaffleBase.RaffleErrors.HotGroupSet:
					errorText += _language.GetString("SET_HOTGROUP_SIZE.Text");
					break;

				case RaffleBase.RaffleErrors.NoRankingPoint:
					errorText += _language.GetString("COULD_NOT_FIND_RANKING_POINT_FOR_CATEGORY.Text");
					break;

				case RaffleBase.RaffleErrors.HotGroupEmpty:
					errorText += _language.GetString("FILL_HOTGROUP.Text");
					break;

				case RaffleBase.RaffleErrors.MoreSubcatsThanCompetitors:
					errorText += _language.GetString("MORE_SUBCATEGORIES_THAN_COMPETITORS.Text");
					break;

				case RaffleBase.RaffleErrors.SubcatsAndRankingPoints:
					errorText += _language.GetString("SUBCATEGORIES_NOT_SUPPORTED.Text");
					break;
			}

			// The continue question is added only when more categories follow, matching the Yes/No
			// buttons used in that case.
			if( !lastCategory )
			{
				errorText += "\n\n"
				             + _language.GetString("CONTINUE_EXECUTION.Text");
			}

			// For the last category only an OK box is shown, so the result is Ok. Otherwise Yes
			// maps to Cancel and No stays Skip.
			RaffleBase.ContinueRaffle continueRaffle = RaffleBase.ContinueRaffle.Skip;

			CloseLoadingForm();

			DialogResult result = ShowErrorDialog(errorText,
			                                      lastCategory);
			if( result == DialogResult.OK )
				continueRaffle = RaffleBase.ContinueRaffle.Ok;
			else if( result == DialogResult.Yes )
				continueRaffle = RaffleBase.ContinueRaffle.Cancel;

			ShowLoadingForm();
			return continueRaffle;
		}

		public void Complete()
		{
			// Engine callbacks may arrive on a worker thread, so the call is re-run on the UI
			// thread before any form is touched.
			if( InvokeRequired )
			{
				Invoke(new Action(Complete));
				return;
			}

			CloseLoadingForm();
			Utilities.OkMessageBox(_language.GetString("READY.Text"),
			                       MessageBoxIcon.Information);

			// Refreshes the started flags in the control so newly raffled categories show as
			// started.
			UpdateCategories();
		}

		public void Error(Exception ex)
		{
			if( InvokeRequired )
			{
				// The exception is passed through Invoke's argument array so the UI-thread call
				// gets the same object.
				Invoke(new Action<Exception>(Error),
				       new object[] {ex});
				return;
			}

			CloseLoadingForm();

			var msg = new StringBuilder();
			msg.AppendLine(_language.GetString("UNKNOWN_ERROR2.Text"));
			msg.AppendLine(ex.Message);

			Utilities.OkMessageBox(msg.ToString(),
			                       MessageBoxIcon.Error);
		}

		#endregion // IRaffleUiProvider

		#region ICompNoUiProvider

		public bool ContinueEvenWithErrors(string foundErrors)
		{
			if( InvokeRequired )
			{
				// Invoke blocks the engine's thread until the user answers and returns the answer
				// boxed, hence the cast.
				return ( bool )Invoke(new Func<string, bool>(ContinueEvenWithErrors),
				                      new object[] {foundErrors});
			}

			CloseLoadingForm();

			var continueForm = new ReportForm(_language.GetString("ADD_COMPETITION_NUMBERS2.Text"),
			                                  foundErrors,
			                                  _language.GetString("CONTINUE_EXECUTION.Text"));

			// Only an explicit No stops the run; closing the report form any other way continues.
			if( continueForm.ShowDialog() == DialogResult.No )
				return false;

			return true;
		}

		#endregion // ICompNoUiProvider

		private void SetCompetitionNumbers(RaffleViewModel settings)
		{
			try
			{
				// A null or empty stored list is passed to the engine as an empty sequence.
				int[] numsNotInUse = UnusedCompetitionNumbers.LoadNumbers(Application.StartupPath);
				IEnumerable<int> numsNotInUse2 = Enumerable.Empty<int>();
				if( numsNotInUse != null
				    && numsNotInUse.Any() )
				{
					numsNotInUse2 = numsNotInUse;
				}

				ICompNoEngine engine = RaffleEngineProvider.GetCompNoEngine(settings,
				                                                            numsNotInUse2,
				                                                            _dayCount,
				                                                            _language);
				// When the provider returns no engine for these settings, nothing starts and
				// Raffled stays unchanged.
				if( engine == null )
					return;

				IEnumerable<Category> cats = this.raffleControl1.GetSelectedCategories();

				// Begin must run before StartAsync so that the provider already holds the selected
				// categories when the engine starts reading.
				_compNoContentProvider.Begin(cats);

				engine.StartAsync(_compNoContentProvider);

				ShowLoadingForm();

				Raffled = true;
			}
			catch( Exception ex )
			{
				// On failure the loading form is closed so the user is not left behind a busy
				// screen.
				Log("SetCompetitionNumbers",
				    ex);
				CloseLoadingForm();
			}
		}

		/// <summary>
		/// Run raffle
		/// </summary>
		private void RaffleStartTimes(RaffleViewModel setting)
		{
			try
			{
				// MainForm.random is passed in, so every raffle draws from that one random source.
				IRaffleEngine engine = RaffleEngineProvider.GetRaffleEngine(setting,
				                                                            _timingAccuracy,
				                                                            MainForm.random);

				if( engine == null )
					return;

				IEnumerable<Category> cats = this.raffleControl1.GetSelectedCategories();

				// Stops before anything starts if the user declines to raffle categories that
				// already have start times.
				if( !CheckCategories(cats) )
					return;

				// Besides the categories, the provider also gets the individually selected persons
				// from the control.
				_raffleContentProvider.Begin(cats,
				                             this.raffleControl1.GetSelectedPersons());

				engine.StartAsync(_raffleContentProvider);

				ShowLoadingForm();

				Raffled = true;
			}
			catch( Exception ex )
			{
				Log("RaffleStartTimes",
				    ex);
				CloseLoadingForm();
			}
		}

		private void ClearCategories(RaffleViewModel setting)
		{
			try
			{
				// Confirm clear raffle data
				IEnumerable<Category> cats = this.raffleControl1.GetSelectedCategories();

				// An empty selection does nothing and shows no confirmation.
				if( !cats.Any() )
					return;

				string message = string.Format(_language.GetString("CONFIRM_RAFFLE_CLEAR2.Text"));
				if( Utilities.MessageBox(message,
				                         MessageBoxButtons.YesNo,
				                         MessageBoxIcon.Exclamation) == DialogResult.No )
				{
					return;
				}

				// Despite its name, the flag records that the user has already confirmed. It makes
				// the results warning appear at most once, however many selected categories have
				// results.
				bool isFirstErrPrompt = false;

				// For each selected category...
				this.Cursor = Cursors.WaitCursor;

				// This loop only checks; nothing is cleared until every category has been checked,
				// and a No here aborts the whole clear.
				foreach( Category cat in cats )
				{
					// Check whether category has results
					if( _db.CategoryHasResults(cat.Id) )
					{
						if( !isFirstErrPrompt )
						{
							this.Cursor = Cursors.Default;

							// Category has results, confirm clearing anyway
							if( Utilities.MessageBox(_language.GetString("CATEGORY_HAS_RESULTS_CONFIRM_CLEAR2.Text"),
							                         MessageBoxButtons.YesNo,
							                         MessageBoxIcon.Exclamation) == DialogResult.No )
							{
								return;
							}
							this.Cursor = Cursors.WaitCursor;
						}

						isFirstErrPrompt = true;
					}
				}

				// All selected categories are cleared in one call, and the result decides which
				// message is shown.
				bool success = _raffleContentProvider.ClearRaffleDataFromCategories(cats,
				                                                                    setting);

				// The cursor goes back to normal while the message box waits for the user, then
				// returns to wait during the list refresh.
				this.Cursor = Cursors.Default;
				if( success )
				{
					Utilities.OkMessageBox(_language.GetString("READY.Text"),
					                       MessageBoxIcon.Information);
				}
				else
				{
					Utilities.OkMessageBox(_language.GetString("RAFFLE_CLEAR_FAILED.Text"),
					                       MessageBoxIcon.Error);
				}
				this.Cursor = Cursors.WaitCursor;

				// Redraw cat-list
				UpdateCategories();

				Raffled = true;
				this.Cursor = Cursors.Default;
			}
			catch( Exception ex )
			{
				// The cursor is reset first so the error box is not shown with a wait cursor.
				this.Cursor = Cursors.Default;

				Log("ClearCategories",
				    ex);
				Utilities.OkMessageBox(_language.GetString("ERROR.Text"),
				                       MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Check that categories haven't started
		/// </summary>
		private bool CheckCategories(IEnumerable<Category> selectedCategories)
		{
			// Collects the names of already started categories as a comma-separated list, e.g.
			// "H21,D21".
			string cats = "";
			foreach( Category cat in selectedCategories )
			{
				// Check that category hasn't started
				string qry = string.Format("SELECT COUNT(*) FROM PERSON_DAY WHERE CATEGORYID = {0} "
				                           + "AND COMPETITION_ID = {1} "
				                           + "AND STARTTIME is not null",
				                           cat.Id,
				                           Database.CurrentCompetitionDay.CompetitionDay);
				int    count = _db.GetCountBySql(qry);
				if( count > 0 )
				{
					if( cats != "" )
						cats += ",";
					cats += cat.Name;
				}
			}

			if( cats != "" )
			{
				string message = string.Format(_language.GetString("CATEGORY_HAS_COMPETITION_DATA2.Text"),
				                               cats);

				// With exactly one selected category, the message without the name list is used
				// instead.
				if( selectedCategories.Count() == 1 )
					message = _language.GetString("CATEGORY_HAS_COMPETITION_DATA.Text");

				if( Utilities.MessageBox(message,
				                         MessageBoxButtons.YesNo,
				                         MessageBoxIcon.Question) == DialogResult.No )
				{
					return false;
				}
			}

			// True when no selected category has started, or when the user answered Yes.
			return true;
		}

		private void UpdateCategories()
		{
			// Builds (category id, started) pairs using the same query as GetCategories and passes
			// them to the control in one update.
			Category[] cats = _db.GetCategoriesOfCurrentDay();
			if( cats != null )
			{
				var updatedCats = new List<KeyValuePair<int, bool>>();

				foreach( Category cat in cats )
				{
					string qry = string.Format(
					                           "SELECT COUNT(*) FROM PERSON_DAY WHERE CATEGORYID = {0} " 
					                           + "AND COMPETITION_ID = {1} " 
					                           + "AND STARTTIME is not null",
					                           cat.Id, 
					                           Database.CurrentCompetitionDay.CompetitionDay);
					int    nrStarted = _db.GetCountBySql(qry);

					updatedCats.Add(new KeyValuePair<int, bool>(cat.Id,
					                                            nrStarted > 0));
				}

				this.raffleControl1.UpdateCategories(updatedCats);
			}
		}

		#region UserInterface methods

		private void ShowLoadingForm()
		{
			// Engine callbacks call this from other threads, so the call is re-run on the UI
			// thread.
			if( InvokeRequired )
			{
				Invoke(new Action(ShowLoadingForm));
				return;
			}

			try
			{
				// The loading form is created from this form's current Location and Size.
				_loadingForm = LoadingForm.Create(_language.GetString("EXECUTING.Text"),
				                                  Location,
				                                  Size,
				                                  true);

				_loadingForm.Show();
			}
			catch( Exception ex )
			{
				Log("ShowLoadingForm",
				    ex);
			}
		}

		private void CloseLoadingForm()
		{
			if( InvokeRequired )
			{
				Invoke(new Action(CloseLoadingForm));
				return;
			}

			try
			{
				// _loadingForm is still null if no loading form has been shown yet.
				if( _loadingForm != null )
					_loadingForm.CloseDialog();
			}
			catch( Exception ex )
			{
				Log("CloseLoadingForm",
				    ex);
			}
		}

		/// <summary>
		/// Delegate whose signature matches ShowRaffleOrderChangeDialog, so that method can be
		/// passed to Invoke with its eight arguments in an object array.
		/// </summary>
		private delegate DialogResult DoShowRaffleOrderChangeDialog(List<Person> p,
		                                                            Category c,
		                                                            SubCategory sb,
		                                                            bool lc,
		                                                            bool hg,
		                                                            Course co,
		                                                            int fs,
		                                                            int fe);

		/// <summary>
		/// Show a dialog to change raffle order
		/// </summary>
		private DialogResult ShowRaffleOrderChangeDialog(List<Person> persons,
		                                                 Category cat,
		                                                 SubCategory subCat,
		                                                 bool lastCategory,
		                                                 bool hotGroup,
		                                                 Course course,
		                                                 int fixedStart,
		                                                 int fixedEnd)
		{
			try
			{
				// Re-runs on the UI thread and returns its boxed DialogResult.
				if( this.InvokeRequired )
				{
					return ( DialogResult )this.Invoke(new DoShowRaffleOrderChangeDialog(ShowRaffleOrderChangeDialog),
					                                   new object[]
					                                   {
					                                   persons, 
					                                   cat, 
					                                   subCat, 
					                                   lastCategory, 
					                                   hotGroup, 
					                                   course, 
					                                   fixedStart, 
					                                   fixedEnd
					                                   });
				}

				var orderForm = new RaffleOrderChangeForm(persons,
				                                          cat,
				                                          subCat,
				                                          this._language,
				                                          lastCategory,
				                                          hotGroup,
				                                          course,
				                                          fixedStart,
				                                          fixedEnd);

				// The language is applied to the order form before ShowDialog.
				this._language.ChangeLanguage(orderForm);

				DialogResult ok = orderForm.ShowDialog();

				return ok;
			}
			catch( Exception ex )
			{
				Log("ShowRaffleOrderChangeDialog",
				    ex);
				// An exception becomes Cancel, which ShowRaffleOrderChangeForm turns into
				// ContinueRaffle.Cancel.
				return DialogResult.Cancel;
			}
		}

		/// <summary>
		/// Show error dialog
		/// </summary>
		private DialogResult ShowErrorDialog(string errorText,
		                                     bool okButtonOnly)
		{
			if( this.InvokeRequired )
			{
				return ( DialogResult )Invoke(new Func<string, bool, DialogResult>(ShowErrorDialog),
				                              new object[] {errorText, okButtonOnly});
			}

			// With only an OK button the result is always OK, whatever the user does.
			if( okButtonOnly )
			{
				Utilities.OkMessageBox(errorText,
				                       MessageBoxIcon.Information);
				return DialogResult.OK;
			}

			return Utilities.MessageBox(errorText,
			                            MessageBoxButtons.YesNo,
			                            MessageBoxIcon.Information);
		}

		#endregion // UserInterface methods

		/// <summary>
		/// Write to log file
		/// </summary>
		private void Log(string method,
		                 Exception ex)
		{
			// Writes only the exception message, prefixed as "RaffleForm::Method() : "; nothing is
			// logged when no log provider was given.
			if( _log != null )
				_log.FireLog("RaffleForm::"
				             + method
				             + "() : "
				             + ex.Message);
		}

		#region Windows Forms Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The standard Dispose pattern: designer components are disposed only on an explicit
			// Dispose, not during finalization.
			if( disposing
			    && ( components != null ) )
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(RaffleForm));
			this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
			this.raffleControl1 = new ObriRio.WpfControls.Views.RaffleControl();
			this.SuspendLayout();
			// 
			// elementHost1
			// 
			resources.ApplyResources(this.elementHost1,
			                         "elementHost1");
			this.elementHost1.Name = "elementHost1";
			this.elementHost1.Child = this.raffleControl1;
			// 
			// RaffleForm
			// 
			resources.ApplyResources(this,
			                         "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.elementHost1);
			this.MinimizeBox = false;
			this.Name = "RaffleForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
		}

		#endregion
	}
}
