/*
 * Lets the operator pick relay categories, enter a changeover closing time and a mass-start time,
 * and save both to the database in one call. Each category is wrapped so the list box shows its
 * current times and can build its own change message. Pressing Set parses and checks the two
 * times. For every checked category it then finds the runners with checking status 0 and no start
 * time and gives them the mass-start time. Categories, runners and messages all go to
 * DoRepairClientModify together, and ModifiedContent tells the caller whether that save succeeded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.CalculationManager;

namespace ObriRio.RepairClient.Relay
{
    public partial class CloseChangeForm : Form
    {
        /// <summary>
        /// Adapts a Category for the checked list box, which shows items through ToString, and
        /// caches both times as short strings; an empty string means the time is not set.
        /// </summary>
        private class CategoryWrapper
        {
            private string _closeTime = "";
            private string _massStart = "";
            private string _name;
            
            public Category Category { get; private set; }
            public int CategoryId { get; private set; }
            /// <summary>
            /// True once either cached time holds text, whether it was loaded from the category or
            /// written by Update; Set refuses any checked category for which this is true.
            /// </summary>
            public bool TimeAlreadySet { get { return !String.IsNullOrWhiteSpace(_closeTime) || !String.IsNullOrWhiteSpace(_massStart); } }

            public CategoryWrapper(Category cat)
            {
                Category = cat;
                CategoryId = cat.Id;
                _name = cat.Name;

                // Each time is formatted only when the category's string form is non-empty, so
                // unset times stay as empty strings.
                if (cat.s_LegFinishEndTime != "")
                    _closeTime = Utilities.GetShortTimeFromTimeSpan(cat.LegFinishEndTime);

                if (cat.s_RelayMassStartTime != "")
                    _massStart = Utilities.GetShortTimeFromTimeSpan(cat.RelayMassStartTime);
            }

            /// <summary>
            /// Writes both times to the wrapped Category and refreshes the cached strings, so
            /// ToString and TimeAlreadySet reflect the change at once; nothing is saved here.
            /// </summary>
            public void Update(TimeSpan closeTime, TimeSpan massStart)
            {
                Category.LegFinishEndTime = closeTime;
                Category.RelayMassStartTime = massStart;

                _closeTime = Utilities.GetShortTimeFromTimeSpan(closeTime);
                _massStart = Utilities.GetShortTimeFromTimeSpan(massStart);
            }

            /// <summary>
            /// Builds the category-modify message from the cached strings, so call it after Update;
            /// the start time it sends is the first start time of the first subcategory.
            /// </summary>
            public WakeupMessage GetMessage()
            {
                string msg = WakeUpMessagesHelper.FormatRelayCategoryModified(CategoryId, _closeTime, _massStart, Category.SubCategories.Values[0].FirstStartTime.ToString());
                return WakeupMessage.CreateMessage(WakeUpMessagesHelper.WAKEUP_MESSAGE_RELAY_CATEGORY_MODIFY, msg);
            }

            public override string ToString()
            {
                string str = _name;

                // Only the closing time is tested, so a category with a mass start but no closing
                // time shows just its name.
                if (_closeTime != "")
                    str += "  (" + _closeTime + ") (" + _massStart + ")";

                return str;
            }
        }



        /// <summary>
        /// Set to true only after the database call succeeds, so the caller can tell after the
        /// dialog closes whether to reload data.
        /// </summary>
        public bool ModifiedContent { get; private set; }
        
        private CompetitionDatabase _db;
        private LocalCompetitionData _localDb;
        private ILanguageProvider _langProvider;
        private ILogProvider _log;

        public CloseChangeForm(string databaseAddress, LocalCompetitionData localDb, ILanguageProvider langProvider, ILogProvider log)
        {
            // InitializeComponent must run first because LoadForm fills the list box it creates;
            // the size set afterwards overrides the one applied from resources.
            InitializeComponent();

            _localDb = localDb;
            _db = new CompetitionDatabase(databaseAddress, false);
            _langProvider = langProvider;
            _log = log;

            LoadForm();
            checkedListBoxCategories.Size = new System.Drawing.Size(246, 361);
        }

        private void LoadForm()
        {
            // Adds one wrapper per category in the local data, in the dictionary's enumeration
            // order.
            foreach (Category cat in _localDb.categories.Values)
                checkedListBoxCategories.Items.Add(new CategoryWrapper(cat));
        }

        private void buttonCheckUncheck_Click(object sender, EventArgs e)
        {
            bool check = true;

            // Works as a toggle: if any item is checked, all are unchecked and the selection is
            // cleared; if none is, all are checked.
            if (checkedListBoxCategories.CheckedItems != null && checkedListBoxCategories.CheckedItems.Count > 0)
            {
                check = false;
                checkedListBoxCategories.ClearSelected();
            }


            for (int i = 0; i < checkedListBoxCategories.Items.Count; i++)
                checkedListBoxCategories.SetItemChecked(i, check);
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void buttonSet_Click(object sender, EventArgs e)
        {
            // With nothing checked the click does nothing and shows no message.
            if (checkedListBoxCategories.CheckedItems == null || checkedListBoxCategories.CheckedItems.Count < 1)
                return;

            TimeSpan closeTime, massStart;
            if (CheckTimes(out closeTime, out massStart))
            {
                // massStart is passed first and closeTime second, together with the competition
                // start time; when this check fails the user is told and nothing is changed.
                if (!CalculationsHandler.IsTimeLater(massStart, closeTime, _localDb.competitionStarttime))
                {
                    Utilities.OkMessageBox(GetString("MASS_START_AFTER_CHANGE_OVER_CLOSE.Text"), MessageBoxIcon.Information);
                    return;
                }

                if (Utilities.MessageBox(GetString("CLOSE_CHANGE_CONFIRMATION.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    List<Category> categories = new List<Category>();
                    // The dictionary and message list are shared across all checked categories, so
                    // one database call saves every runner; the list holds each category's message
                    // followed by its runners' messages.
                    Dictionary<int, PersonWrapper> persons = new Dictionary<int, PersonWrapper>();
                    List<WakeupMessage> personMessages = new List<WakeupMessage>();

                    foreach (CategoryWrapper wrap in checkedListBoxCategories.CheckedItems)
                    {
                        if (wrap.TimeAlreadySet)
                        {
                            Utilities.OkMessageBox(GetString("CLOSING_TIME_ALREADY_FOUND.Text"), MessageBoxIcon.Error);
                            return;
                        }

                        wrap.Update(closeTime, massStart);
                        categories.Add(wrap.Category);
                        personMessages.Add(wrap.GetMessage());

                        // A false return covers any exception while reading or collecting runners,
                        // including a runner id already in the dictionary, since Dictionary.Add
                        // throws on a repeated key.
                        if (!GetModifiedPersons(wrap.CategoryId, closeTime, massStart, persons, personMessages))
                        {
                            Utilities.OkMessageBox(GetString("NO_CONNECTION_TO_DATABASE.Text"), MessageBoxIcon.Information);
                            return;
                        }
                    }

                    bool dbOK;
                    // There are three outcomes: true with dbOK false shows the connection message
                    // and keeps the dialog open; true with dbOK true sets ModifiedContent and
                    // closes; false shows the data-modified message.
                    if (_db.DoRepairClientModify(persons, personMessages, out dbOK, false, categories))
                    {
                        if (!dbOK)                            
                        {
                            Utilities.OkMessageBox(GetString("NO_CONNECTION_TO_DATABASE.Text"), MessageBoxIcon.Information);
                            return;
                        }

                        ModifiedContent = true;
                        Utilities.OkMessageBox(GetString("READY.Text"), MessageBoxIcon.Information);
                        this.Close();
                        return;
                    }

                    Utilities.OkMessageBox(GetString("DATA_HAS_BEEN_MODIFIED.Text"), MessageBoxIcon.Information);
                }
            }
            else
                Utilities.OkMessageBox(GetString("INCORRECT_DATA.Text"), MessageBoxIcon.Information);
        }

        /// <summary>
        /// Both outputs start at TimeSpan.MinValue, and the &amp;&amp; skips the mass-start box
        /// when the closing time fails to parse; true means both parsed.
        /// </summary>
        private bool CheckTimes(out TimeSpan closingTime, out TimeSpan massStart)
        {
            closingTime = TimeSpan.MinValue;
            massStart = TimeSpan.MinValue;

            if (Utilities.GetTimeFromShortString(maskedTextBoxClosingTime.Text, out closingTime) &&
                Utilities.GetTimeFromShortString(maskedTextBoxMassStart.Text, out massStart))
                    return true;

            return false;
        }

        /// <summary>
        /// Reads the category's runners for the current competition day. Each runner with
        /// CheckingStatus 0 and no start time gets massStart as its start time, goes into persons
        /// by id, and adds a person-modify message. Returns false if anything throws, after logging
        /// when a log is present; a null result returns true with nothing added.
        /// </summary>
        private bool GetModifiedPersons(int categoryId, TimeSpan closingTime, TimeSpan massStart, Dictionary<int, PersonWrapper> persons, List<WakeupMessage> personMessages)
        {
            try
            {
                Person[] pers = _db.GetPersonsOfDay(categoryId, "", false, false, Database.CurrentCompetitionDay);

                if (pers != null)
                    foreach (Person person in pers)
                    {
                        if (person.CheckingStatus == 0)
                        {
                            if (!person.StartTime.HasValue)
                            {
                                person.StartTime = massStart;
                                PersonWrapper wrap = new PersonWrapper(person, null);
                                persons.Add(person.Id, wrap);

                                int loanCardInt = 0;
                                if (person.LoanCard) loanCardInt = 1;

                                // The start time goes into the message as whole seconds, so a mass
                                // start of 10:30:00 gives 37800.
                                int sysStartTime = Convert.ToInt32(person.StartTime.Value.TotalSeconds);
                                // The card number is passed twice, and the loan card flag is sent
                                // as 1 or 0.
                                string msg = WakeUpMessagesHelper.FormatPersonModifyMessage(person.Id, person.CardNo, person.CardNo, loanCardInt, person.Outsider, person.CompNo, person.License, person.Name, person.Club, sysStartTime);
                                WakeupMessage wMsg = WakeupMessage.CreateMessage(WakeUpMessagesHelper.WAKEUP_MESSAGE_PERSON_MODIFY, msg);
                                personMessages.Add(wMsg);
                            }
                        }
                    }
            }
            catch (Exception ex)
            {
                if (_log != null)
                    _log.FireLog("CloseChangeForm::GetModifiedPersons() " + ex.Message);

                return false;
            }

            return true;
        }

        #region Additional functions

        /// <summary>
        /// Looks up the display text for a resource key through the language provider.
        /// </summary>
        private string GetString(string name)
        {
            return _langProvider.GetString(name);
        }

        #endregion
    }
}
