/*
 * Hosts a WPF raffle control inside a Windows Forms dialog and serves it both as a data source and
 * as the handler for its actions. It lists the current day's categories, flagging each one that
 * already has a start time, and sends the Execute button to one of three actions by the selected
 * tab: drawing start times, assigning competition numbers or clearing drawn data. The two engine
 * actions get an engine from RaffleEngineProvider, prepare the matching content provider built in
 * the constructor, start it with StartAsync and show a loading form. The content providers are
 * constructed with this form, whose UI-provider methods show review, error and report dialogs,
 * closing the loading form around each prompt and re-invoking themselves on the UI thread when
 * called from another thread.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.IO;
using System.Drawing;
using ObriRio.DataAccessLayer;
using ObriRio.RaffleManager;
using ObriRio.RaffleManager.CompNumberEngines;
using ObriRio.RaffleManager.StartTimeEngines;
using ObriRio.SettingsHandler;
using ObriRio.UtilityClasses;
using ObriRio.WpfControls.ModelWrappers;
using ObriRio.WpfControls.Services;
using ObriRio.WpfControls.ViewModels;
using Competition = ObriRio.DataAccessLayer.Competition;
using WpfMessageBoxResult = ObriRio.WpfControls.ViewModels.MessageBoxViewModel.DialogResults;

namespace ObriRio.PreRaceClient.Forms
{
    // ObriRio.PreRaceClient has a RaffleBase of its own, which would be found first here.
    using RaffleBase = ObriRio.RaffleManager.StartTimeEngines.RaffleBase;

    public class RaffleForm : Form, IRaffleService, WpfControls.Localization.ILocalizationProvider, IRaffleUiProvider, ICompNoUiProvider
    {
        private CompetitionDatabase _db;
        private RunnerRegisterDatabase _rdb;
        private ILanguageProvider _language;
        private ILogProvider _log;
        private RaffleContentProvider _raffleContentProvider;
        private CompNoContentProvider _compNoContentProvider;
        /// <summary>
        /// Read once in the constructor and handed to every start-time engine.
        /// </summary>
        private Competition.TimingAccuracy _timingAccuracy;
        /// <summary>
        /// Holds only the most recently created loading form; ShowLoadingForm replaces it and
        /// CloseLoadingForm closes it.
        /// </summary>
        private LoadingForm _loadingForm;
        /// <summary>
        /// Read once in the constructor; passed to both the numbering content provider and the
        /// numbering engine.
        /// </summary>
        private int _dayCount;
        /// <summary>
        /// Set by each ExecuteButtonClicked and run by Complete after an engine run finishes; the
        /// clear path never runs it.
        /// </summary>
        private Action _raffleExecutedCallback;

        public RaffleForm(CompetitionDatabase db, RunnerRegisterDatabase rdb, ILanguageProvider language, ILogProvider log)
        {
            // Must come first because it creates raffleControl1, which the next calls configure.
            InitializeComponent();
            _db = db;
            _rdb = rdb;
            _language = language;
            _log = log;

            _timingAccuracy = db.GetCompetition().GetTimingAccuracy();

            raffleControl1.SetServiceProvider(this);
            raffleControl1.ApplyLanguage(this);

            _dayCount = _db.GetDayCount();
            _raffleContentProvider = new RaffleContentProvider(db, rdb, this);
            _compNoContentProvider = new CompNoContentProvider(db, this, _dayCount);
        }

        #region IRaffleService

        /// <summary>
        /// Lazily yields each current-day category, flagged true when at least one PERSON_DAY row
        /// for that category and day has a non-null STARTTIME. One count query runs per element as
        /// enumeration reaches it. A null category list yields an empty sequence. CheckCategories
        /// and UpdateCategories use the same query, so a change to the test must be made in all
        /// three places.
        /// </summary>
        public IEnumerable<SelectableCategory> GetCategories()
        {
            var cats = _db.GetCategoriesOfCurrentDay();
            if (cats != null)
            {
                foreach (var cat in cats)
                {
                    string sql = "SELECT COUNT(*) FROM PERSON_DAY WHERE CATEGORYID = " + cat.Id + " AND COMPETITION_ID = " + Database.CurrentCompetitionDay.CompetitionDay + " AND STARTTIME is not null";
                    var count = _db.GetCountBySql(sql);
                    yield return new SelectableCategory(cat, count > 0);
                }
            }
        }

        /// <summary>
        /// Maps the stored numeric competition type. A value of 2 splits on the current day number:
        /// day 1 gives QUALLIFICATIONSERIES_FIRST_DAY and day 2 or later gives
        /// QUALLIFICATIONSERIES. A value of 3 gives OTHER, and every other value gives NORMAL.
        /// </summary>
        public RaffleViewModel.CompetitionTypes GetCompetitionType()
        {
            switch (_db.GetCompetition().CompetitionType)
            {
                case 2:
                    return (Database.CurrentCompetitionDay.CompetitionDay > 1) ? RaffleViewModel.CompetitionTypes.EMultiDaySecondOrLaterDay : RaffleViewModel.CompetitionTypes.EMultiDayFirstDay;
                case 3:
                    return RaffleViewModel.CompetitionTypes.ERelay;
                default:
                    return RaffleViewModel.CompetitionTypes.EOneDay;
            }
        }

        /// <summary>
        /// Starts as unavailable with the not-loaded text, so a null register database and a blank
        /// timestamp both report unavailable. Only a non-blank timestamp sets available, and it is
        /// appended to the loaded text inside parentheses.
        /// </summary>
        public void GetRanking(out bool available, out string date)
        {
            available = false;
            date = "(" + _language.GetString("RANKINGPOINTS_NOT_LOADED.Text") + ")";

            if (_rdb != null)
            {
                string ts = _rdb.GetRankingpointsUpdateTimestamp();
                if (!String.IsNullOrWhiteSpace(ts))
                {
                    available = true;
                    date = "(" + _language.GetString("RANKINGPOINTS_LOADED.Text") + " " + ts + ")";
                }
            }
        }

        /// <summary>
        /// Passes an empty string and two false flags to GetPersonsOfDay as given, for the current
        /// day. A null result yields nothing.
        /// </summary>
        public IEnumerable<Person> GetPersonsOfCategory(Category cat)
        {
            var persons = _db.GetPersonsOfDay(cat.Id, "", false, false, Database.CurrentCompetitionDay);
            if (persons != null)
            {
                foreach (var person in persons)
                {
                    yield return person;
                }
            }
        }

        public void ExitButtonClicked()
        {
            this.Close();
        }

        /// <summary>
        /// Stores the callback before dispatching so that Complete can run it when an asynchronous
        /// run ends. Tab 0 draws start times, 1 assigns numbers and 2 clears; any other index does
        /// nothing. Exceptions are only logged, with no message to the user.
        /// </summary>
        public void ExecuteButtonClicked(RaffleViewModel settings, Action raffleExecutedCallback)
        {
            _raffleExecutedCallback = raffleExecutedCallback;
            try
            {
                if (settings.SelectedTabIndex == 0)
                {
                    RaffleStartTimes(settings);
                }
                else if (settings.SelectedTabIndex == 1)
                {
                    SetCompetitionNumbers(settings);
                }
                else if (settings.SelectedTabIndex == 2)
                {
                    ClearCategories(settings);
                }
            }
            catch (Exception ex)
            {
                Log("ExecuteButtonClicked", ex);
            }
        }

        /// <summary>
        /// Reads the stored unused numbers from the application startup folder. A null result or
        /// any load failure becomes an empty sequence, so this method never returns null.
        /// </summary>
        public IEnumerable<int> GetCompetitionNumbersNotInUse()
        {
            IEnumerable<int> result;
            try
            {
                result = UnusedCompetitionNumbers.LoadNumbers(Application.StartupPath);
                result = result ?? Enumerable.Empty<int>();
            }
            catch (Exception ex)
            {
                Log("GetCompetitionNumbersNotInUse", ex);
                result = Enumerable.Empty<int>();
            }

            return result;
        }

        /// <summary>
        /// Writes the numbers to the application startup folder. Failures are logged and not
        /// rethrown, so the caller gets no return value or exception to act on.
        /// </summary>
        public void SaveCompetitionNumbersNotInUse(IEnumerable<int> numbers)
        {
            try
            {
                UnusedCompetitionNumbers obj = new UnusedCompetitionNumbers();
                obj.SetNumbers(numbers);
                obj.Save(Application.StartupPath);
            }
            catch (Exception ex)
            {
                Log("SaveCompetitionNumbersNotInUse", ex);
            }
        }

        /// <summary>
        /// Looks the text up in the RaffleForm section under controlName plus ".Text"; for example,
        /// "Execute" is looked up as "Execute.Text".
        /// </summary>
        public string GetLocalizedControlString(string controlName)
        {
            return _language.GetFormString("RaffleForm", controlName + ".Text");
        }

        public string GetLocalizedString(string stringIdentifier)
        {
            return _language.GetString(stringIdentifier);
        }

        #endregion

        #region IRaffleUiProvider

        /// <summary>
        /// With fewer than two persons there is no order to change, so the draw continues without a
        /// dialog. The loading form is closed around the modal dialog and reopened afterwards
        /// whatever the answer. OK gives YES, No gives YES_FOR_EVERYTHING, and anything else gives
        /// STOP, including the Cancel that ShowRaffleOrderChangeDialog returns when the dialog
        /// fails.
        /// </summary>
        public RaffleBase.ContinueRaffle ShowRaffleOrderChangeForm(List<Person> raffledOrder, Category category, SubCategory subCat, bool lastCategory, bool hotGroup, Course course, int fixedStartIndex, int fixedEndIndex)
        {
            if (raffledOrder.Count < 2)
            {
                return RaffleBase.ContinueRaffle.EContinue;
            }

            this.CloseLoadingForm();

            DialogResult res = this.ShowRaffleOrderChangeDialog(raffledOrder, category, subCat, lastCategory, hotGroup, course, fixedStartIndex, fixedEndIndex);

            RaffleBase.ContinueRaffle c = RaffleBase.ContinueRaffle.EStop;
            if (res == DialogResult.OK)
            {
                c = RaffleBase.ContinueRaffle.EContinue;
            }
            else if (res == DialogResult.No)
            {
                c = RaffleBase.ContinueRaffle.ENextCategory;
            }
            else
            {
                c = RaffleBase.ContinueRaffle.EStop;
            }

            this.ShowLoadingForm();

            return c;
        }

        public RaffleBase.ContinueRaffle ShowError(RaffleBase.RaffleErrors error, Category category, bool lastCategory, Exception ex)
        {
            // Every message starts with the category name and a colon. An error kind not listed
            // below leaves only that prefix.
            string errorText = category.Name + ": ";
            
            switch (error)
            {
                case RaffleBase.RaffleErrors.EException:
                    // Only the UNKNOWN case reads ex; its message is cut to the first 100
                    // characters.
                    errorText += _language.GetString("UNKNOWN_ERROR2.Text") + " : " + new string(ex.Message.Take(100).ToArray());
                    break;

                case RaffleBase.RaffleErrors.ECategoryHasNoCompetitors:
                    errorText += string.Format(_language.GetString("CATEGORY_HAS_NO_COMPETITORS.Text"), category.Name);
                    break;

                case RaffleBase.RaffleErrors.EHotGroupSizeIsNotGiven:
                    errorText += _language.GetString("SET_HOTGROUP_SIZE.Text");
                    break;

                case RaffleBase.RaffleErrors.ENoRankingPointsFoundForCategory:
                    errorText += _language.GetString("COULD_NOT_FIND_RANKING_POINT_FOR_CATEGORY.Text");
                    break;

                case RaffleBase.RaffleErrors.EHandPickedHotGroupIsEmpty:
                    errorText += _language.GetString("FILL_HOTGROUP.Text");
                    break;

                case RaffleBase.RaffleErrors.EMoreSubCategoriesThanCompetitors:
                    errorText += _language.GetString("MORE_SUBCATEGORIES_THAN_COMPETITORS.Text");
                    break;

                case RaffleBase.RaffleErrors.EByCoursesRaffleNotSupportedWithSubCategories:
                    errorText += _language.GetString("SUBCATEGORIES_NOT_SUPPORTED.Text");
                    break;
            }

            // The last category gets no continue question, and ShowErrorDialog shows it with an OK
            // button only.
            if (!lastCategory)
            {
                errorText += "\n\n" + _language.GetString("CONTINUE_EXECUTION.Text");
            }
            
            // This default remains when the answer is neither OK nor Yes, which means No in the
            // Yes/No box. OK, from the single-button box for the last category, gives YES, and Yes
            // gives STOP.
            RaffleBase.ContinueRaffle c = RaffleBase.ContinueRaffle.ENextCategory;
            
            this.CloseLoadingForm();

            DialogResult res = this.ShowErrorDialog(errorText, lastCategory);

            if (res == System.Windows.Forms.DialogResult.OK)
            {
                c = RaffleBase.ContinueRaffle.EContinue;
            }
            else if (res == System.Windows.Forms.DialogResult.Yes)
            {
                c = RaffleBase.ContinueRaffle.EStop;
            }
            
            this.ShowLoadingForm();

            return c;
        }

        /// <summary>
        /// May be called from another thread. Invoke runs this method again on the UI thread and
        /// waits for it to finish. There it closes the loading form, shows the ready message,
        /// refreshes each category's drawn flag and then runs the callback stored by
        /// ExecuteButtonClicked.
        /// </summary>
        public void Complete()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => (this as IRaffleUiProvider).Complete()));
            }
            else
            {
                this.CloseLoadingForm();
                Utilities.OkMessageBox(_language.GetString("READY.Text"), MessageBoxIcon.Information);
                this.UpdateCategories();
                if (_raffleExecutedCallback != null)
                {
                    _raffleExecutedCallback();
                }
            }
        }

        /// <summary>
        /// Uses the same marshalling as Complete. Shows the generic error text followed by the
        /// exception message, but neither refreshes categories nor runs the stored callback.
        /// </summary>
        public void Error(Exception ex)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<Exception>(e => (this as ICompNoUiProvider).Error(e)), ex);
            }
            else
            {
                this.CloseLoadingForm();
                StringBuilder strBld = new StringBuilder();
                strBld.AppendLine(_language.GetString("UNKNOWN_ERROR2.Text"));
                strBld.AppendLine(ex.Message);
                Utilities.OkMessageBox(strBld.ToString(), MessageBoxIcon.Error);
            }
        }

        #endregion

        #region ICompNoUiProvider

        /// <summary>
        /// Shows the found errors in a ReportForm that asks whether to continue. Only an explicit
        /// No returns false; Yes or closing the window any other way returns true. The loading form
        /// is closed here and is not reopened afterwards.
        /// </summary>
        public bool ContinueEvenWithErrors(string foundErrors)
        {
            if (this.InvokeRequired)
            {
                return (bool)this.Invoke(new Func<string, bool>(e => (this as ICompNoUiProvider).ContinueEvenWithErrors(e)), foundErrors);
            }
            else
            {
                this.CloseLoadingForm();
                ReportForm reportForm = new ReportForm(_language.GetString("ADD_COMPETITION_NUMBERS2.Text"), foundErrors, _language.GetString("CONTINUE_EXECUTION.Text"));
                if (reportForm.ShowDialog() == System.Windows.Forms.DialogResult.No)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        #endregion

        /// <summary>
        /// Unlike GetCompetitionNumbersNotInUse, a failure while loading the unused numbers here
        /// reaches the catch and stops the action. A null or empty list both reach the engine as an
        /// empty sequence.
        /// </summary>
        private void SetCompetitionNumbers(RaffleViewModel settings)
        {
            try
            {
                int[] unused = UnusedCompetitionNumbers.LoadNumbers(Application.StartupPath);

                IEnumerable<int> numbersNotInUse = Enumerable.Empty<int>();
                if (unused != null && unused.Any())
                {
                    numbersNotInUse = unused;
                }
                
                var engine = RaffleEngineProvider.GetCompNoEngine(settings, numbersNotInUse, _dayCount, _language, _db.GetCompetition().StartTime); 
                
                // A null engine from RaffleEngineProvider ends the action with no message.
                if (engine == null)
                {
                    return;
                }

                var categories = raffleControl1.GetSelectedCategories();
                // The content provider is given the selected categories before the engine starts.
                // Raffled is set as soon as StartAsync returns, not when the run succeeds.
                _compNoContentProvider.Begin(categories);
                engine.StartAsync(_compNoContentProvider);
                this.ShowLoadingForm();

                this.Raffled = true;
            }
            catch (Exception ex)
            {
                Log("SetCompetitionNumbers", ex);
                this.CloseLoadingForm();
            }
        }

        /// <summary>
        /// Unlike numbering, the draw first asks for confirmation through CheckCategories and
        /// passes the selected persons as well as the categories. The static MainForm.random is
        /// handed to the engine.
        /// </summary>
        private void RaffleStartTimes(RaffleViewModel settings)
        {
            try
            {
                var engine = RaffleEngineProvider.GetRaffleEngine(settings, _timingAccuracy, MainForm.random);
                
                if (engine == null)
                {
                    return;
                }

                var selectedCategories = raffleControl1.GetSelectedCategories();

                if (!this.CheckCategories(selectedCategories))
                {
                    return;
                }

                _raffleContentProvider.Begin(selectedCategories, raffleControl1.GetSelectedPersons());
                engine.StartAsync(_raffleContentProvider);
                this.ShowLoadingForm();

                Raffled = true;
            }
            catch (Exception ex)
            {
                Log("RaffleStartTimes", ex);
                this.CloseLoadingForm();
            }
        }

        /// <summary>
        /// Runs synchronously on the UI thread under a wait cursor, with no loading form or engine.
        /// An empty selection returns before any prompt.
        /// </summary>
        private void ClearCategories(RaffleViewModel settings)
        {
            try
            {
                var selectedCategories = raffleControl1.GetSelectedCategories();
                
                if (!selectedCategories.Any())
                {
                    return;
                }


                if (Utilities.MessageBox(string.Format(_language.GetString("CONFIRM_RAFFLE_CLEAR2.Text")), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    return;
                }
                
                // The results prompt appears at most once: hasResults becomes true at the first
                // category with results, so later ones skip it. Answering No returns before
                // anything is cleared.
                bool hasResults = false;
                Cursor = Cursors.WaitCursor;
                foreach (var category in selectedCategories)
                {
                    if (_db.CategoryHasResults(category.Id))
                    {
                        if (!hasResults)
                        {
                            // The cursor is reset before each message box so that the prompt is
                            // not shown with a busy pointer.
                            Cursor = Cursors.Default;
                            if (Utilities.MessageBox(_language.GetString("CATEGORY_HAS_RESULTS_CONFIRM_CLEAR2.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                            {
                                return;
                            }
                            Cursor = Cursors.WaitCursor;
                        }

                        hasResults = true;
                    }
                }

                // All selected categories are cleared in one call, whether or not they had
                // results.
                bool result = _raffleContentProvider.ClearRaffleDataFromCategories(selectedCategories, settings);

                Cursor = Cursors.Default;
                if (result)
                {
                    Utilities.OkMessageBox(_language.GetString("READY.Text"), MessageBoxIcon.Information);
                }
                else
                {
                    Utilities.OkMessageBox(_language.GetString("RAFFLE_CLEAR_FAILED.Text"), MessageBoxIcon.Error);
                }
                
                // Flags are refreshed and Raffled is set even when clearing failed, so the list
                // shows whatever state the database is now in.
                Cursor = Cursors.WaitCursor;
                UpdateCategories();
                Raffled = true;

                Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                // The cursor is restored before the error box is shown.
                Cursor = Cursors.Default;
                Log("ClearCategories", ex);
                Utilities.OkMessageBox(_language.GetString("ERROR.Text"), MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Joins the names of selected categories that already have start times with commas; for
        /// example, A and C give "A,C". It then asks a single question. With exactly one category
        /// selected, the generic message without names is used instead. Returns false only on No.
        /// When no category has start times, it returns true without a prompt.
        /// </summary>
        private bool CheckCategories(IEnumerable<Category> selectedCategories)
        {
            string totalMsg = "";

            foreach (var cat in selectedCategories)
            {
                string sql = "SELECT COUNT(*) FROM PERSON_DAY WHERE CATEGORYID = " + cat.Id + " AND COMPETITION_ID = " + Database.CurrentCompetitionDay.CompetitionDay + " AND STARTTIME is not null";
                var count = _db.GetCountBySql(sql);

                if (count > 0)
                {
                    if (totalMsg != "")
                    {
                        totalMsg += ",";
                    }

                    totalMsg += cat.Name;

                }
            }

            if (totalMsg != "")
            {
                string msg = string.Format(_language.GetString("CATEGORY_HAS_COMPETITION_DATA2.Text"), totalMsg);

                if (selectedCategories.Count() == 1)
                {
                    msg = _language.GetString("CATEGORY_HAS_COMPETITION_DATA.Text");
                }

                if (Utilities.MessageBox(msg, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Recomputes each current-day category's drawn flag with the same count query and passes
        /// id and flag pairs to the control. A null category list leaves the control unchanged.
        /// </summary>
        private void UpdateCategories()
        {
            var cats = _db.GetCategoriesOfCurrentDay();
            if (cats != null)
            {
                List<KeyValuePair<int, bool>> catStatus = new List<KeyValuePair<int, bool>>();
                foreach (var cat in cats)
                {
                    string sql = "SELECT COUNT(*) FROM PERSON_DAY WHERE CATEGORYID = " + cat.Id + " AND COMPETITION_ID = " + Database.CurrentCompetitionDay.CompetitionDay + " AND STARTTIME is not null";
                    var count = _db.GetCountBySql(sql);

                    catStatus.Add(new KeyValuePair<int, bool>(cat.Id, count > 0));
                }

                raffleControl1.UpdateCategories(catStatus);
            }
        }

        /// <summary>
        /// Only ever set to true in this form; nothing here resets it.
        /// </summary>
        public bool Raffled { get; private set; }

        /// <summary>
        /// Creates a new loading form on every call, placed using this form's location and size.
        /// Failures are logged and do not stop the calling action.
        /// </summary>
        private void ShowLoadingForm()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(this.ShowLoadingForm));
            }
            else
            {
                try
                {
                    _loadingForm = LoadingForm.Create(_language.GetString("EXECUTING.Text"), Location, Size, true);
                    _loadingForm.Show();
                }
                catch (Exception ex)
                {
                    Log("ShowLoadingForm", ex);
                }
            }
        }

        /// <summary>
        /// Does nothing when no loading form has been created. _loadingForm is not cleared after
        /// closing, so later calls act on the same instance again.
        /// </summary>
        private void CloseLoadingForm()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(this.CloseLoadingForm));
            }
            else
            {
                try
                {
                    if (_loadingForm != null)
                    {
                        _loadingForm.CloseDialog();
                    }
                }
                catch (Exception ex)
                {
                    Log("CloseLoadingForm", ex);
                }
            }
        }

        #region Forms

        /// <summary>
        /// Gives Invoke a delegate type that matches the eight parameters of
        /// ShowRaffleOrderChangeDialog.
        /// </summary>
        private delegate DialogResult DoShowRaffleOrderChangeDialog(List<Person> p, Category c, SubCategory sb, bool lc, bool hg, Course co, int fs, int fe);

        /// <summary>
        /// Any exception, including one raised while marshalling, is logged and returned as Cancel,
        /// which ShowRaffleOrderChangeForm turns into STOP.
        /// </summary>
        private DialogResult ShowRaffleOrderChangeDialog(List<Person> persons, Category cat, SubCategory subCat, bool lastCategory, bool hotGroup, Course course, int fixedStart, int fixedEnd)
        {
            DialogResult d;

            try
            {
                if (this.InvokeRequired)
                {
                    d = (DialogResult)this.Invoke(new DoShowRaffleOrderChangeDialog(this.ShowRaffleOrderChangeDialog), persons, cat, subCat, lastCategory, hotGroup, course, fixedStart, fixedEnd);
                }
                else
                {
                    RaffleOrderChangeForm form = new RaffleOrderChangeForm(persons, cat, subCat, _language, lastCategory, hotGroup, course, fixedStart, fixedEnd);
                    // Applies the current language to the new form before it is shown.
                    _language.ChangeLanguage(form);
                    d = form.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Log("ShowRaffleOrderChangeDialog", ex);
                d = System.Windows.Forms.DialogResult.Cancel;
            }

            return d;
        }

        /// <summary>
        /// okButtonOnly is true for the last category: the box then shows only OK and always
        /// returns OK. Otherwise the Yes/No answer is returned as given.
        /// </summary>
        private DialogResult ShowErrorDialog(string errorText, bool okButtonOnly)
        {
            if (this.InvokeRequired)
            {
                return (DialogResult)this.Invoke(new Func<string, bool, DialogResult>(this.ShowErrorDialog), errorText, okButtonOnly);
            }
            else
            {
                if (okButtonOnly)
                {
                    Utilities.OkMessageBox(errorText, MessageBoxIcon.Information);
                    return DialogResult.OK;
                }
                else
                {
                    return Utilities.MessageBox(errorText, MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                }
            }
        }

        #endregion

        /// <summary>
        /// Writes "RaffleForm::", the method name, "() : " and the exception message. Without a log
        /// provider the error is dropped.
        /// </summary>
        private void Log(string method, Exception ex)
        {
            if (_log != null)
            {
                _log.FireLog("RaffleForm::" + method + "() : " + ex.Message);
            }
        }

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The WPF RaffleControl sits inside an ElementHost, the only control added to the form.
        /// Size, layout and texts are loaded from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RaffleForm));
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.raffleControl1 = new ObriRio.WpfControls.Views.RaffleControl();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            resources.ApplyResources(this.elementHost1, "elementHost1");
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Child = this.raffleControl1;
            // 
            // RaffleForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost1);
            this.MinimizeBox = false;
            this.Name = "RaffleForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private ObriRio.WpfControls.Views.RaffleControl raffleControl1;
        #endregion
    }
}
