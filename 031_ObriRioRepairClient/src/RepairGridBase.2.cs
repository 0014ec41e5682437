/*
 * Static helpers behind the repair client's grid actions: showing and printing a selected
 * competitor's punches and split times, reading results from a log file, printing check cards, and
 * moving start times. The result and print helpers first ask the grid for the selected person's
 * results, controlpoints, category, print marks and relay data, then hand them to a split form or
 * a print handler. Every print goes through PreparePrinting, which builds an A4 engine and
 * handler, after which the caller fills the handler and calls DoPrint. Start-time changes read an
 * offset from a dialog, wrap each time within one day, write the changes through one database call
 * and clear the grid when that call succeeds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.CommunicationClasses;

namespace ObriRio.RepairClient
{
    #region Internal Classes

    /// <summary>
    /// Stateless; every member is static and gets the grid, language provider, local data and
    /// database address from its caller, so nothing is kept between calls.
    /// </summary>
    internal class RepairControlCommon
    {
        /// <summary>
        /// Show results for currently selected person
        /// </summary>
        /// <param name="grid">Grid to examine</param>
        /// <param name="langProvider">Language provider</param>
        /// <param name="localDb">Local database</param>
        /// <param name="databaseAddress">Database address</param>
        /// <param name="includeOutsidersInResults">Include 'outsiders' in results</param>
        public static void ShowResults(RepairGridBase grid, ILanguageProvider langProvider, LocalCompetitionData localDb, string databaseAddress, bool includeOutsidersInResults)
        {
            Results[] results;
            SortedList<int, Controlpoint> controlpoints;
            Person competitor;
            Category category;
            Dictionary<Controlpoint, bool> printMarks;
            RelayPerson relayPerson;

            // A false return or an empty result array both mean the grid has nothing usable for
            // the selected row.
            bool okName = grid.GetSelectedPersonsResultsAndControlpoints(out results, out controlpoints, out competitor, out category, out printMarks, out relayPerson);

            if (!okName || results == null || results.Length < 1)
            {
                Utilities.OkMessageBox(langProvider.GetString("PUNCHES_NOT_FOUND2.Text"), MessageBoxIcon.Information);
                return;
            }

            // Without a category the form gets timing mode 1 and an empty course name; otherwise
            // both come from the category.
            int catMode = 1;
            string courseName = "";
            if (category != null)
            {
                catMode = category.TimingMode;
                courseName = category.Name;
            }

            SplitForm sf = new SplitForm(results, controlpoints, competitor, catMode, langProvider, courseName, Competition.GetCompetition(localDb), databaseAddress, includeOutsidersInResults, localDb.timingAccuracy, printMarks, relayPerson);

            // Translation is applied to the form before it is shown modally, so the dialog opens
            // in the current language.
            langProvider.ChangeLanguage(sf);
            sf.ShowDialog();
        }

        /// <summary>
        /// Reads results from log file
        /// </summary>
        /// <param name="grid">Grid to examine</param>
        /// <param name="langProvider">Language provider</param>
        /// <param name="localDb">Local database</param>
        /// <param name="badgeIsEmiTag">Source device is Sport ident or Emit</param>
        public static void ReadResultsFromLog(RepairGridBase grid, ILanguageProvider langProvider, LocalCompetitionData localDb, bool badgeIsEmiTag)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = langProvider.GetString("LOG_FILES_FILTER.Text");
            ofd.CheckFileExists = true;
            ofd.Multiselect = false;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                bool hasError;

                // Hundredths is used unless the badge is an Emit tag, in which case the local
                // data's timing accuracy is used instead.
                Competition.TimingAccuracy accuracy = Competition.TimingAccuracy.Hundredths;
                if (badgeIsEmiTag)   // Don't care about device timing as no timing outside DB is to be done!
                    accuracy = localDb.timingAccuracy;

                // ReadLog returns a status text and reports failure through hasError; on error
                // that text is shown as the error message.
                string readStatus = grid.ReadLog(ofd.FileName, localDb, accuracy, out hasError);
                if (hasError)
                {
                    Utilities.OkMessageBox("Error: " + readStatus, MessageBoxIcon.Error);
                    return;
                }

                // An empty status text after a successful read means no message is shown.
                if (readStatus != "")
                {
                    Utilities.OkMessageBox(langProvider.GetString("LOG_READ_DONE.Text") + readStatus, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Prints controlpoint data
        /// </summary>
        /// <param name="grid">Grid to examine</param>
        /// <param name="localDb">Local database</param>
        /// <param name="langProvider">Language provider</param>
        /// <param name="includeOutsidersInResults">Include 'outsiders' in results</param>
        public static void PrintPunches(RepairGridBase grid, LocalCompetitionData localDb, ILanguageProvider langProvider, bool includeOutsidersInResults)
		{
            Results[] results;
            SortedList<int, Controlpoint> controlpoints;
            Person competitor;
            Category category;
            Dictionary<Controlpoint, bool> printMarks;
            RelayPerson relayPerson;
			
			bool okName = grid.GetSelectedPersonsResultsAndControlpoints(out results, out controlpoints, out competitor, out category, out printMarks, out relayPerson);

            // Unlike ShowResults, missing results do not always stop here: answering Yes continues
            // to printing with whatever the grid returned.
            if (!okName || results == null || results.Length < 1)
            {
                if (Utilities.MessageBox(langProvider.GetString("PUNCHES_NOT_FOUND.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
                {
                    return;
                }
            }

            // Same fallback as ShowResults: timing mode 1 and an empty lap string when there is no
            // category.
            int catMode = 1;
            string lapString = "";
            if (category != null)
            {
                catMode = category.TimingMode;
                lapString = category.Name;
            }

            ObriRio.PrintingEngine.PrintEngine engine;
            ObriRio.PrintingEngine.PrintHandler handler;
            // Font size 10, no database for the handler and no relay layouts are used for a punch
            // printout.
            PreparePrinting(out engine, out handler, 10, null, langProvider, localDb, false);

            handler.PrintPunchData(competitor, results, catMode, lapString, "",/*guest string*/
                controlpoints, Competition.GetCompetition(localDb), includeOutsidersInResults, printMarks, relayPerson);
            // Printing is started and the calling thread is then blocked for two seconds before
            // returning.
            engine.DoPrint(false);
            System.Threading.Thread.Sleep(2000);
		}

        /// <summary>
        /// Prints split times
        /// </summary>
        /// <param name="grid">Grid to examine</param>
        /// <param name="localDb">Local database</param>
        /// <param name="databaseAddress">Database address</param>
        /// <param name="langProvider">Language provider</param>
        /// <param name="includeOutsidersInResults">Include 'outsiders' in results</param>
        /// <param name="relay">Is relay ?</param>
        public static void PrintSplitTimes(RepairGridBase grid, LocalCompetitionData localDb, string databaseAddress, ILanguageProvider langProvider, bool includeOutsidersInResults, bool relay)
        {
            Results[] results;
            SortedList<int, Controlpoint> controlpoints;
            Person competitor;
            Category category;
            Dictionary<Controlpoint, bool> printMarks;
            RelayPerson relayPerson;

            bool okName = grid.GetSelectedPersonsResultsAndControlpoints(out results,  out controlpoints, out competitor, out category, out printMarks, out relayPerson);

            // Answering Yes continues to printing even when no results were found.
            if (!okName || results == null || results.Length < 1)
            {
                if (Utilities.MessageBox(langProvider.GetString("PUNCHES_NOT_FOUND.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
                {
                    return;
                }
            }

            int catMode = 1;
            string lapString = "";
            if (category != null)
            {
                catMode = category.TimingMode;
                lapString = category.Name;
            }

            // The category's print settings and all controlpoints of the current day are read from
            // the shared database, in addition to the controlpoints the grid supplied.
            CompetitionDatabase db = new CompetitionDatabase(databaseAddress);
            // The print settings are chosen by the competitor's category and subcategory IDs.
            CategoryPrints categoryPrints = new CategoryPrints(competitor.CategoryId, competitor.SubCategoryId);
            Competition competition = Competition.GetCompetition(localDb);
            categoryPrints.Read(db, competition);
            Controlpoint[] cps = db.GetAllControlpointsOfCurrentDay();

            ObriRio.PrintingEngine.PrintEngine engine;
            ObriRio.PrintingEngine.PrintHandler handler;
            // Split times use font size 8, and relay print layouts are loaded only when the relay
            // flag is set.
            PreparePrinting(out engine, out handler, 8, null, langProvider, localDb, relay);

            handler.PrintPunchData(competitor, results, catMode, lapString, "",/*guest string*/
                controlpoints, competition, categoryPrints, cps ,includeOutsidersInResults, false, printMarks, relayPerson);
            engine.DoPrint(false);
            System.Threading.Thread.Sleep(2000);
        }

        /// <summary>
        /// Print competitor's details
        /// </summary>
        /// <param name="competitor">Competitor</param>
        /// <param name="category">Category</param>
        /// <param name="course">Course</param>
        /// <param name="langProvider">Language provider</param>
        /// <param name="localDb">Local database</param>
        /// <param name="relayPerson">Relay data of the competitor</param>
        public static void PrintCompetitorDetails(Person competitor, string category, string course, ILanguageProvider langProvider, LocalCompetitionData localDb, RelayPerson relayPerson)
        {
            ObriRio.PrintingEngine.PrintEngine engine;
            ObriRio.PrintingEngine.PrintHandler handler;
            // Competitor details need no database, so the handler gets null for it.
            PreparePrinting(out engine, out handler, 12, null, langProvider, localDb, false);
            handler.PrintCompetitorData(competitor, category, course, Competition.GetCompetition(localDb), relayPerson);
            engine.DoPrint(false);
            System.Threading.Thread.Sleep(2000);
        }

        /// <summary>
        /// Print category's spikes
        /// </summary>
        /// <param name="cat">Category</param>
        /// <param name="databaseAddress">Database address</param>
        /// <param name="langProvider">Language provider</param>
        /// <param name="localDb">Local database</param>
        public static void PrintEmitSpikes(Category cat, string databaseAddress, ILanguageProvider langProvider, LocalCompetitionData localDb)
        {
            // Unlike the punch prints, the check card handler is given a database connection.
            CompetitionDatabase db = new CompetitionDatabase(databaseAddress);

            ObriRio.PrintingEngine.PrintEngine engine;
            ObriRio.PrintingEngine.PrintHandler handler;
            PreparePrinting(out engine, out handler, 12, db, langProvider, localDb, false);
            handler.PrintCheckCard(cat);
            engine.DoPrint(false);
            System.Threading.Thread.Sleep(2000);
        }

        /// <summary>
        /// Print course's spikes
        /// </summary>
        /// <param name="courseId">Course ID</param>
        /// <param name="databaseAddress">Database address</param>
        /// <param name="langProvider">Language provider</param>
        /// <param name="localDb">Local database</param>
        public static void PrintEmitSpikes(int courseId, string databaseAddress, ILanguageProvider langProvider, LocalCompetitionData localDb)
        {
            CompetitionDatabase db = new CompetitionDatabase(databaseAddress);
            // An unknown course ID ends the call without printing anything or showing a message.
            Course c = db.GetCourseByPrimaryKey(courseId);
            if (c == null)
                return;

            ObriRio.PrintingEngine.PrintEngine engine;
            ObriRio.PrintingEngine.PrintHandler handler;
            PreparePrinting(out engine, out handler, 12, db, langProvider, localDb, false);
            handler.PrintCheckCard(c);
            engine.DoPrint(false);
            System.Threading.Thread.Sleep(2000);
        }

        /// <summary>
        /// Change start time of all competitors having the same start time as currently selected person
        /// </summary>
        /// <param name="grid">Grid to examine</param>
        /// <param name="localDb">Local database</param>
        /// <param name="langProvider">Language provider</param>
        /// <param name="databaseAddress">Database address</param>
        /// <param name="cursor">Mouse cursor</param>
        public static void ChangeStartTimeForAll(RepairGridBase grid, LocalCompetitionData localDb, ILanguageProvider langProvider,
            string databaseAddress, Cursor cursor)
        {
            // All changes go through one database object made from the given address.
            CompetitionDatabase db = new CompetitionDatabase(databaseAddress);

            // When the current day already has results, the user must confirm before continuing;
            // answering No ends the call.
            if (db.CurrentDayHasResults())
            {
                if (Utilities.MessageBox(langProvider.GetString("COMPETITORS_HAVE_RESULTS.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;
            }

            StarttimeChangeForm staform = new StarttimeChangeForm();
            langProvider.ChangeLanguage(staform);
            if (staform.ShowDialog() == DialogResult.OK)
            {
                TimeSpan amount = staform.ChangeTime;
                bool earlier = staform.Earlier;
                // Only the hours, minutes and seconds parts are checked; when all three are zero
                // nothing is changed.
                if (amount.Seconds == 0 && amount.Minutes == 0 && amount.Hours == 0)
                    return;

                // For competition type 3 every category of the current day is shifted through its
                // first start time, with no extra confirmation, instead of shifting each person's
                // start time.
                if (localDb.competitionType == 3)
                {
                    ChangeCategoryStartTimes(cursor, db, earlier, amount, langProvider, grid, null);
                    return;
                }

                // For other competition types a second confirmation is required before each
                // person's start time is moved.
                if (Utilities.MessageBox(langProvider.GetString("MOVE_STARTTIMES_CONFIRM.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
                    return;

                ChangeStartTimesForAllPersons(cursor, db, earlier, amount, langProvider, grid);
            }
        }

        /// <summary>
        /// Change start time of category
        /// </summary>
        /// <param name="category">Category</param>
        /// <param name="grid">Grid to examine</param>
        /// <param name="langProvider">Language provider</param>
        /// <param name="databaseAddress">Database address</param>
        /// <param name="cursor">Mouse cursor</param>
        public static void ChangeCategoryStartTime(
            Category category,
            RepairGridBase grid,
            ILanguageProvider langProvider,
            string databaseAddress,
            Cursor cursor
            )
        {
            CompetitionDatabase db = new CompetitionDatabase(databaseAddress);

            // The results check is limited to this category's ID, not the whole day.
            if (db.CategoryHasResults(category.Id))
            {
                if (Utilities.MessageBox(langProvider.GetString("COMPETITORS_HAVE_RESULTS.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;
            }

            StarttimeChangeForm staform = new StarttimeChangeForm();
            langProvider.ChangeLanguage(staform);
            if (staform.ShowDialog() == DialogResult.OK)
            {
                TimeSpan amount = staform.ChangeTime;
                bool earlier = staform.Earlier;
                if (amount.Seconds == 0 && amount.Minutes == 0 && amount.Hours == 0)
                    return;
                // Passing the category restricts the shift to this single category.
                ChangeCategoryStartTimes(cursor, db, earlier, amount, langProvider, grid, category);
            }
        }

        /// <summary>
        /// A null category means all categories of the current day; otherwise only the given one is
        /// shifted.
        /// </summary>
        private static void ChangeCategoryStartTimes(Cursor cursor, CompetitionDatabase db, bool earlier,
            TimeSpan amount, ILanguageProvider langProvider, RepairGridBase grid, Category category)
        {
            cursor = Cursors.WaitCursor;
            List<Category> cats = new List<Category>();
            if (category == null)
            {
                Category[] catTemp = db.GetCategoriesOfCurrentDay();
                // A null or empty category array leaves the list empty, and the method then
                // returns without touching the database.
                if (catTemp != null && catTemp.Length > 0)
                    cats.AddRange(catTemp);
            }
            else
                cats.Add(category);

            if (cats.Count > 0)
            {
                List<WakeupMessage> messages = new List<WakeupMessage>();
                List<Category> changedCategories = new List<Category>();
                foreach (Category cat in cats)
                {
                    // Only the first subcategory's first start time is read and rewritten; other
                    // subcategories are not changed here.
                    TimeSpan t = cat.SubCategories.Values[0].FirstStartTime;
                    if (earlier)
                    {
                        // Moving earlier past midnight wraps to the previous day: 00:30 moved 1:00
                        // earlier gives ticks below zero, so one day is added (24:30) and then
                        // 1:00 removed, giving 23:30.
                        if (t.Ticks - amount.Ticks < 0)
                            t += TimeSpan.FromDays(1);
                        t -= amount;
                    }
                    else
                    {
                        // Moving later past midnight wraps forward: 23:30 plus 1:00 is 24:30,
                        // which exceeds one day, so one day is removed, giving 00:30. A sum of
                        // exactly one day is kept as is.
                        if (t.Ticks + amount.Ticks > TimeSpan.FromDays(1).Ticks)
                        {
                            t += amount;
                            t -= TimeSpan.FromDays(1);
                        }
                        else
                            t += amount;
                    }

                    cat.SubCategories.Values[0].FirstStartTime = t;
                    changedCategories.Add(cat);
                    // Each changed category produces a relay-category-modify wake-up message
                    // carrying its ID, leg finish end time, relay mass start time and the new
                    // start time as text.
                    string parameters = WakeUpMessagesHelper.FormatRelayCategoryModified(cat.Id, cat.s_LegFinishEndTime, cat.s_RelayMassStartTime, t.ToString());
                    WakeupMessage msg = WakeupMessage.CreateMessage(WakeUpMessagesHelper.WAKEUP_MESSAGE_RELAY_CATEGORY_MODIFY, parameters);
                    messages.Add(msg);
                }

                bool mustClose;

                // One call writes all changed categories and messages, with an empty person map
                // and no day; a false return is treated as the data having been changed by another
                // client.
                if (db.DoRepairClientModify(new Dictionary<int, PersonWrapper>(),
                    messages,
                    out mustClose,
                    true,
                    changedCategories,
                    (Day)null))
                {
                    // On success, a false mustClose still shows the no-connection message before
                    // the grid is cleared.
                    if (!mustClose)
                    {
                        cursor = Cursors.Default;
                        Utilities.OkMessageBox(langProvider.GetString("NO_CONNECTION_TO_DATABASE.Text"), MessageBoxIcon.Information);
                    }

                    // The grid is cleared after a successful write, so it no longer holds rows
                    // from before the change.
                    grid.ClearGrid();
                }
                else
                {
                    cursor = Cursors.Default;
                    Utilities.OkMessageBox(langProvider.GetString("DATA_ALREADY_MODIFIED_WITH_ANOTHER_CLIENT.Text"), MessageBoxIcon.Information);
                }
            }
        }

        private static void ChangeStartTimesForAllPersons(Cursor cursor, CompetitionDatabase db, bool earlier,
            TimeSpan amount, ILanguageProvider langProvider, RepairGridBase grid)
        {
            cursor = Cursors.WaitCursor;
            // Every person of the current day is loaded, shifted in memory and then written back
            // together.
            Person[] persons = db.GetAllPersonsOfCurrentDay();
            if (persons != null && persons.Length > 0)
            {
                foreach (Person p in persons)
                {
                    // Persons without a start time are left unchanged but are still passed in the
                    // array to the database call.
                    TimeSpan? t = p.StartTime;
                    if (t != null)
                    {
                        if (earlier)
                        {
                            // Same wrap rule as for categories: 00:30 moved 1:00 earlier becomes
                            // 23:30.
                            if (t.Value.Ticks - amount.Ticks < 0)
                                t += TimeSpan.FromDays(1);
                            t -= amount;
                        }
                        else
                        {
                            // Same forward wrap as for categories: 23:30 moved 1:00 later becomes
                            // 00:30.
                            if (t.Value.Ticks + amount.Ticks > TimeSpan.FromDays(1).Ticks)
                            {
                                t += amount;
                                t -= TimeSpan.FromDays(1);
                            }
                            else
                                t += amount;
                        }

                        p.StartTime = t;
                    }
                }

                bool mustClose;

                // Besides the shifted persons, the call gets the offset as whole seconds
                // (TotalSeconds rounded by Convert.ToInt32) and a flag that is true when times
                // moved later.
                if (db.DoRepairClientChangeStartTimeOfAllPersons(persons, out mustClose, Convert.ToInt32(amount.TotalSeconds), !earlier))
                {
                    // As with categories, success with mustClose false still shows the
                    // no-connection message before clearing.
                    if (!mustClose)
                    {
                        cursor = Cursors.Default;
                        Utilities.OkMessageBox(langProvider.GetString("NO_CONNECTION_TO_DATABASE.Text"), MessageBoxIcon.Information);
                    }

                    grid.ClearGrid();
                }
                else
                {
                    cursor = Cursors.Default;
                    Utilities.OkMessageBox(langProvider.GetString("DATA_ALREADY_MODIFIED_WITH_ANOTHER_CLIENT.Text"), MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Shared setup for all prints: the engine and handler both come back through out
        /// parameters, and the caller must fill the handler and call DoPrint on the engine.
        /// </summary>
        private static void PreparePrinting(out ObriRio.PrintingEngine.PrintEngine engine, out ObriRio.PrintingEngine.PrintHandler handler,
            int fontSize, CompetitionDatabase db, ILanguageProvider langProvider, LocalCompetitionData localDb, bool readLayouts)
        {
            // The engine prints to A4 with fixed margins, using the font size given by the caller
            // and resources under the application's startup folder.
            engine = ObriRio.PrintingEngine.PrintEngine.CreateDirectFixedMarginsA4Engine(Application.StartupPath, fontSize);
            // The layout map stays empty unless relay layouts are requested, so the handler always
            // gets a map and never null.
            Dictionary<string, Dictionary<int, int[]>> layouts = new Dictionary<string, Dictionary<int, int[]>>();
            if(readLayouts)
                Utilities.ReadPrintLayouts(Application.StartupPath + "\\print_layouts_relay.xml", layouts);
            // The handler uses the caller's database (which may be null), the current language
            // code, the local data's runner register clubs and its timing accuracy.
            handler = new ObriRio.PrintingEngine.PrintHandler(engine, db,
                ObriRio.PrintingEngine.PrintMedias.A4, langProvider.GetLanguageCode(),
                Application.StartupPath, localDb.runnerRegisterClubs, layouts, localDb.timingAccuracy);
        }
    }
    #endregion

    /// <summary>
    /// Handler for repair events
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Event arguments</param>
    public delegate void RepairEventHandler(object sender, RepairEventArgs e);
}
