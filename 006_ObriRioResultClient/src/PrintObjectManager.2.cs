/*
 * Builds the print settings for one chosen print: it decides the output type, gathers the
 * categories, applies shared final-result options from the client XML settings file, and then runs
 * the extra dialogs that the selected print needs. ShowAndGetPrintSettings drives this in a fixed
 * order. It calls GetPrintType for the output kind and GetCategoriesToPrint, with
 * GetCategoryPrint, for the checked categories, and it ends with print-specific steps such as
 * ShowPrintSettingsDialog or a combiner call. Any cancelled dialog or empty required input ends
 * the flow with null. All members are static and keep no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ObriRio.UtilityClasses;
using ObriRio.PrintingEngine;
using ObriRio.SettingsHandler;
using ObriRio.ResultClient.Relay;
using ObriRio.ResultClient.Forms;
using ObriRio.AreaMatch;

using System.Windows.Forms;

namespace ObriRio.ResultClient
{
    internal class PrintObjectManager
    {
        /// <summary>
        /// The private constructor means the class is only used through its static methods.
        /// </summary>
        private PrintObjectManager()
        {
        }

        /// <summary>
        /// Returns a new list each call, holding the final results, press and multi-day results
        /// prints in that order, all built with the same language and layout arguments.
        /// </summary>
        public static List<PrintObject> GetOtherDaySupportedPrintObjects(ILanguageProvider langProvider, 
            string languageCode, 
            Dictionary<string, Dictionary<int, int[]>> printLayouts)
        {
            return new List<PrintObject>
                {
                    new PrintObject(PrintObject.Prints.EFinalResults, langProvider, languageCode, printLayouts),
                    new PrintObject(PrintObject.Prints.EPress, langProvider, languageCode, printLayouts),
                    new PrintObject(PrintObject.Prints.EMultiDayResults, langProvider, languageCode, printLayouts)
                };
        }
        
        /// <summary>
        /// Returns null if printing is cancelled
        /// </summary>
        public static PrintSettings ShowAndGetPrintSettings(PrintObject po,
            bool autoPrint,
            DataAccessLayer.LocalCompetitionData localDb, 
            DataAccessLayer.CompetitionDatabase db,
            bool onlineStart,
            bool bigSize,
            bool autoPrintRunning,
            DataAccessLayer.Competition competition,
            string applicationStartupPath,
            PrintEngine printEngine,
            ILanguageProvider language,
            ResultsControl UI,
            int dayCount,
            bool relay,
            List<DataAccessLayer.Category> otherDayCategories,
            DataAccessLayer.Day otherDay,
            int printType,
            Dictionary<string, Dictionary<int, int[]>> printLayouts,
            UtilityClasses.ILogProvider log)
        {
            // Written by ShowPrintSettingsDialog as an out value; this method does not read it
            // afterwards.
            bool activePrintsChanged = false;
            bool otherDayMode = false;
            // Other-day mode is on only when at least one category is given; a null or empty list
            // keeps the normal current-day flow.
            if (otherDayCategories != null && otherDayCategories.Count > 0)
            {
                otherDayMode = true;
            }
            
            string filePath = "";
            // A printType of 0 means "ask the UI". GetPrintType asks for a file path only when not
            // auto printing, so an auto print never opens a save dialog here.
            if (printType == 0)
            {
                printType = PrintObjectManager.GetPrintType(out filePath, !autoPrint, language, UI);
            }

            // Auto printing always goes to the printer (type 1), overriding whatever GetPrintType
            // returned or the caller passed.
            if (autoPrint)
            {
                printType = 1;
            }

            // Negative values come from GetPrintType when no output radio button is checked or the
            // save dialog was cancelled; both cancel the whole print.
            if (printType < 0)
            {
                return null;
            }

            Dictionary<string, string> clubs = null;
            if (localDb != null)
            {
                clubs = localDb.runnerRegisterClubs;
            }
            
            ObriRio.CommunicationClasses.CategoryPrints[] catsToPrint = null;
            // Categories come from the UI list only for manual, current-day prints. An auto print
            // outside other-day mode leaves catsToPrint null.
            if (!autoPrint && !otherDayMode)
            {
                catsToPrint = PrintObjectManager.GetCategoriesToPrint(UI, db, po);
            }
            else if (otherDayMode)
            {
                List<ObriRio.CommunicationClasses.CategoryPrints> cats = new List<ObriRio.CommunicationClasses.CategoryPrints>();
                // In other-day mode the competition argument is replaced with the one loaded for
                // otherDay, and that replacement is also passed on to PrintSettings below.
                competition = db.GetCompetition(otherDay);
                foreach (DataAccessLayer.Category otherDayCat in otherDayCategories)
                {
                    // Each other-day category is built with sub-category 0 and read for that day's
                    // competition, so sub-categories are not separated here.
                    ObriRio.CommunicationClasses.CategoryPrints cp = new ObriRio.CommunicationClasses.CategoryPrints(otherDayCat.Id, 0);
                    cp.Read(db, competition, otherDay);
                    cats.Add(cp);
                }
                // Leaves catsToPrint null rather than an empty array when nothing was collected.
                if (cats.Count > 0)
                {
                    catsToPrint = cats.ToArray();
                }
            }
            
            PrintSettings ps = new PrintSettings(
                printEngine, 
                catsToPrint, 
                printType, 
                onlineStart, 
                filePath, 
                competition, 
                applicationStartupPath, 
                clubs);
            ps.LogProvider = log;
            if (autoPrint)
            {
                ps.OnlinePrint = true;
            }
            // Shared options come from RaceClient.exe.xml in the application startup folder, using
            // the "final_results" section for every print type.
            Settings settings = new Settings(false, Application.StartupPath + "\\RaceClient.exe.xml");

            // Common settings start
            Section section = settings.GetSection("final_results");
            // Only the exact value "0" turns DNS entries off; the default is "0", so they are
            // excluded unless the file sets another value.
            string includeDns = section.GetEntryValue("include_dns", "0");
            if (includeDns == "0")
            {
                ps.includeDns = false;
            }
            else
            {
                ps.includeDns = true;
            }

            // Defaults to "1", so the ready-for-awards marking stays on unless the value is
            // exactly "0".
            string showRAA = section.GetEntryValue("print_ready_for_awards", "1");
            if (showRAA == "0")
            {
                ps.showReadyForAwards = false;
            }
            else
            {
                ps.showReadyForAwards = true;
            }

            // Here the test is reversed: outsiders are included only when the value is exactly
            // "1", and any other value, including a missing entry, excludes them.
            string includeOutsiders = section.GetEntryValue("includeOutsiders", "0");
            if (includeOutsiders == "1")
            {
                ps.includeOutsiderInResults = true;
            }
            else
            {
                ps.includeOutsiderInResults = false;
            }
            ps.outsidersText = section.GetEntryValue("outsidersText", "");

            // Common settings end

            if (po.Print == PrintObject.Prints.ESplit)
            {
                // Tab 4 of the settings form is opened for this print. Cancelling the form cancels
                // the print.
                if (!ShowPrintSettingsDialog(4, ref ps, printEngine, language, bigSize, !autoPrintRunning, dayCount, relay, false, printLayouts, out activePrintsChanged))
                {
                    return null;
                }
            }
            if (po.Print == PrintObject.Prints.ECourseIofXml)
            {
                // Without a competition database the connection is built from the local data's
                // server address. This and the same pattern below assume localDb is not null
                // whenever db is null.
                if (db == null)
                {
                    ps.DB = new ObriRio.DataAccessLayer.CompetitionDatabase(localDb.serverIpAddress);
                }
                else
                {
                    ps.DB = db;
                }
            }
            if (po.Print == PrintObject.Prints.ESplitTimes ||
                        po.Print == PrintObject.Prints.ESplitTimesByCourses ||
                        po.Print == PrintObject.Prints.EMTBEnduroSplitTimes)
            {
                // The split-time prints share tab 2 of the settings form. The database is attached
                // afterwards only for the by-courses variant.
                if (!ShowPrintSettingsDialog(2, ref ps, printEngine, language, bigSize, !autoPrintRunning, dayCount, relay, false, printLayouts, out activePrintsChanged))
                {
                    return null;
                }
                if (po.Print == PrintObject.Prints.ESplitTimesByCourses)
                {
                    if (db == null)
                    {
                        ps.DB = new ObriRio.DataAccessLayer.CompetitionDatabase(localDb.serverIpAddress);
                    }
                    else
                    {
                        ps.DB = db;
                    }
                }

            }
            // Press
            if (po.Print ==  PrintObject.Prints.EPress ||
                po.Print == PrintObject.Prints.EOutsidersPress)
            {
                // Press prints use tab 3. When the form leaves totalResults set, the printed
                // categories are replaced by a combination across days for otherDay.
                if (!ShowPrintSettingsDialog(3, ref ps, printEngine, language, bigSize, !autoPrintRunning, dayCount, relay, false, printLayouts, out activePrintsChanged))
                {
                    return null;
                }
                // Combines with the third argument true, unlike the multi-day prints below, which
                // pass false.
                if (ps.totalResults)
                {
                    ObriRio.CommunicationClasses.CategoryPrints[] cats = ObriRio.CommunicationClasses.ResultsCombiner.CombineCategories(catsToPrint, otherDay, true, false);
                    if (catsToPrint == null)
                    {
                        return null;
                    }
                    ps.CatsToPrint = cats;
                }
            }
            if (po.Print == PrintObject.Prints.EBest)
            {
                // The best-N count is read from its own "print_settings_best" section, defaulting
                // to 10, and is offered in a numeric input dialog.
                section = settings.GetSection("print_settings_best");
                string amount = section.GetEntryValue("amount", "10");
                InputDialog inp = new InputDialog(language.GetString("AMOUNT.Text"));
                inp.InputValue = amount;
                inp.Numeric = true;
                if (inp.ShowDialog() == DialogResult.Cancel)
                {
                    return null;
                }
                string amountStr = inp.InputValue;
                // An empty entry is treated like a cancel, so bestCount is never set from an empty
                // string.
                if (amountStr == null || amountStr == "")
                {
                    return null;
                }
                // The entered value is written back to the section before it is converted. For
                // example, typing 5 stores "5" and sets bestCount to 5.
                section.SetEntryValue("amount", amountStr);
                ps.bestCount = Convert.ToInt32(amountStr);
            }

            // EMultiDayResults appears here and also in the multi-day block below, so that print
            // gets both the name and club options and the cross-day combining.
            if (po.Print == PrintObject.Prints.EFinalResults ||
                po.Print == PrintObject.Prints.ETwoDaysFinalResults ||
                po.Print == PrintObject.Prints.EOutsiderResults ||
                po.Print == PrintObject.Prints.ECoursobriRio ||
                po.Print == PrintObject.Prints.EDanishClubMatchCoursobriRio ||
                po.Print == PrintObject.Prints.EMultiDayResults)
            {
                section = settings.GetSection("final_results");
                string swapFirstAndFamily = section.GetEntryValue("first_name_first", "0");
                // Both flags are reset to false first, so only the exact value "1" turns them on,
                // whatever the object held before.
                ps.firstNameFirst = false;
                if (swapFirstAndFamily == "1")
                {
                    ps.firstNameFirst = true;
                }

                string longClubNames = section.GetEntryValue("long_club_names", "0");
                ps.longClubNames = false;
                if (longClubNames == "1")
                {
                    ps.longClubNames = true;
                }

                if (db == null)
                {
                    ps.DB = new ObriRio.DataAccessLayer.CompetitionDatabase(localDb.serverIpAddress);
                }
                else
                {
                    ps.DB = db;
                }
            }


            if (po.Print == PrintObject.Prints.ETwoDaysFinalResults)
            {
                // The two-day print asks for a second competition file, and the user must pick an
                // existing one. Its results are combined with the current categories, and a cancel
                // ends the print.
                OpenFileDialog op = new OpenFileDialog();
                op.CheckFileExists = true;
                op.Filter = language.GetString("EDB_FILTER.Text");
                if (op.ShowDialog() == DialogResult.Cancel)
                {
                    return null;
                }
                ObriRio.CommunicationClasses.CategoryPrints[] cats = ObriRio.CommunicationClasses.ResultsCombiner.CombineCategories(catsToPrint, op.FileName, language);
                if (catsToPrint == null)
                {
                    return null;
                }
                ps.CatsToPrint = cats;
            }
            if (po.Print == PrintObject.Prints.EMultiDayResults ||
                po.Print == PrintObject.Prints.EMultiDayAndFinalResults ||
                po.Print == PrintObject.Prints.EMultiDayAndFinalResultsSimple ||
                po.Print == PrintObject.Prints.EMTBEnduroTotalResults)
            {
                // These multi-day and total prints replace the category list with one combined
                // across days using otherDay, with both flags false.
                ObriRio.CommunicationClasses.CategoryPrints[] cats = ObriRio.CommunicationClasses.ResultsCombiner.CombineCategories(catsToPrint, otherDay, false, false);
                if (catsToPrint == null)
                {
                    return null;
                }
                ps.CatsToPrint = cats;
            }
            if (po.Print == PrintObject.Prints.EEmitSpikes)
            {
                // Emit spike prints take categories and a new connection from the local data only
                // when there is no database and local data exists; otherwise only the database is
                // set.
                if (db == null)
                {
                    if (localDb != null)
                    {
                        ps.Categories = localDb.categories;
                        ps.DB = new ObriRio.DataAccessLayer.CompetitionDatabase(localDb.serverIpAddress);
                    }
                }
                else
                {
                    ps.DB = db;
                }
            }
            if (po.Print == PrintObject.Prints.ERelayLegResults ||
                po.Print == PrintObject.Prints.ERelayLegTimes)
            {
                // Relay leg prints ask which legs to print. The leg dialog's long-club-name and
                // first-name choices then override any values set earlier.
                LegQueryForm legs = new LegQueryForm(language);
                language.ChangeLanguage(legs);
                if (legs.ShowDialog() == DialogResult.OK)
                {
                    // An empty leg selection returns null even though the dialog was confirmed.
                    if (legs.Legs == "")
                    {
                        return null;
                    }
                    ps.legsToPrint = legs.Legs;
                    ps.longClubNames = legs.LongClubNames;
                    ps.firstNameFirst = legs.FirstNameFirst;
                }
                else
                {
                    return null;
                }
            }
            if (po.Print == PrintObject.Prints.EGoldenCompassTeamResults)
            {
                GoldenCompassForm gc = new GoldenCompassForm(log);
                if (gc.ShowDialog() == DialogResult.OK)
                {
                    // The second file path is set only when the form reports that data comes from
                    // a file; otherwise FilePath2 is left unchanged.
                    if (gc.FromFile)
                    {
                        ps.FilePath2 = gc.FilePath;
                    }
                }
                else
                {
                    return null;
                }
            }

            if (po.Print == PrintObject.Prints.EAreaMatchResults)
            {
                AreaMatchForm f = new AreaMatchForm(log);
                if (f.ShowDialog() == DialogResult.OK)
                {
                    // The area match manager is built from the form's competitors, points and
                    // results values, then reads the form's file using the existing database or a
                    // new one at the local server address.
                    ps.areaMatchManager = AreaMatchManager.Create(f.Competitors, f.Points, f.Results);
                    ObriRio.DataAccessLayer.CompetitionDatabase xdb = db;
                    if (db == null)
                    {
                        xdb = new ObriRio.DataAccessLayer.CompetitionDatabase(localDb.serverIpAddress);
                    }
                    ps.areaMatchManager.Read(f.FilePath, xdb);
                    if (ps.areaMatchManager.Errors.Count > 0)
                    {
                        StringBuilder errorsForMessageBox = new StringBuilder("Tulosteen muodostuksessa tapahtui virheitä!");
                        errorsForMessageBox.AppendLine();
                        // Lists at most ten errors. Count starts at 1 and reaches 11 after the
                        // tenth error is added, so with twelve errors the eleventh pass adds "..."
                        // and stops.
                        int count = 1;
                        foreach (string err in ps.areaMatchManager.Errors)
                        {
                            if (count > 10)
                            {
                                errorsForMessageBox.AppendLine("...");
                                break;
                            }
                            count++;
                            errorsForMessageBox.AppendLine(err);
                        }
                        errorsForMessageBox.AppendLine();
                        errorsForMessageBox.Append("Haluatko jatkaa tulostusta?");
                        // The message has a fixed header line, the listed errors and a yes/no
                        // question. Answering No cancels; Yes keeps the manager and its errors and
                        // continues.
                        if (Utilities.MessageBox(errorsForMessageBox.ToString(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            return null;
                        }
                    }
                }
                else
                {
                    return null;
                }
            }

            return ps;
        }

        /// <summary>
        /// Maps the checked output radio button to 1 printer, 2 preview, 4 HTML file or 8 file. It
        /// returns -1 when none is checked, or when a path was requested and the save dialog gave
        /// none.
        /// </summary>
        public static int GetPrintType(out string filePath, bool askFilePath, ILanguageProvider language, ResultsControl UI)
        {
            int values = -1;
            filePath = "";
            if (UI.RadioButtonManualPrintPrinter.Checked)
            {
                values = 1;
            }
            else if (UI.RadioButtonManualPrintPreview.Checked)
            {
                values = 2;
            }
            else if (UI.RadioButtonManualPrintHtml.Checked)
            {
                values = 4;
                if (askFilePath)
                {
                    filePath = GetFilePath(language.GetString("HTML_FILE.Text"));
                    if (filePath == "")
                    {
                        return -1;
                    }
                }
            }
            else if (UI.RadioButtonManualPrintFile.Checked)
            {
                values = 8;
                if (askFilePath)
                {
                    // The file type filter follows the print selected in the combo box: the two
                    // IOF XML prints get the XML filter and every other print gets the text
                    // filter. This assumes an item is selected.
                    if (((PrintObject)UI.ComboBoxManualPrints.SelectedItem).Print == PrintObject.Prints.EIOF ||
                        ((PrintObject)UI.ComboBoxManualPrints.SelectedItem).Print == PrintObject.Prints.ECourseIofXml)
                    {
                        filePath = GetFilePath(language.GetString("XML_FILE.Text"));
                    }
                    else
                    {
                        filePath = GetFilePath(language.GetString("TEXT_FILE.Text"));
                    }
                    if (filePath == "")
                    {
                        return -1;
                    }
                }
            }
            // When askFilePath is false the HTML and file types return their code with filePath
            // left as "".
            return values;
        }
        /// <summary>
        /// Opens a save dialog that checks the folder and asks before overwriting. A cancel returns
        /// "", which callers take as cancellation.
        /// </summary>
        private static string GetFilePath(string filter)
        {
            SaveFileDialog fd = new SaveFileDialog();
            fd.CheckPathExists = true;
            fd.Filter = filter;
            fd.OverwritePrompt = true;
            fd.ValidateNames = true;
            if (fd.ShowDialog() == DialogResult.OK)
            {
                return fd.FileName;
            }
            return "";
        }

        /// <summary>
        /// Returns one entry per checked item in list order, or an empty array when nothing is
        /// checked.
        /// </summary>
        private static ObriRio.CommunicationClasses.CategoryPrints[] GetCategoriesToPrint(ResultsControl UI, DataAccessLayer.CompetitionDatabase db, PrintObject po)
        {
            ObriRio.CommunicationClasses.CategoryPrints[] catsToPrint = null;

            if (po.Print == PrintObject.Prints.EGoldenCompassTeamResults)
            {
                // The Golden Compass special case applies only with more than two checked
                // categories. It then scans all list items, checked or not, putting H14 at index 0
                // and D14 at index 1. If both are found only that pair is returned; otherwise it
                // falls through to the normal checked list.
                if (UI.ListViewManualCategories.CheckedItems.Count > 2)
                {
                    catsToPrint = new ObriRio.CommunicationClasses.CategoryPrints[2];
                    foreach (CategoryWrapper cw in UI.ListViewManualCategories.Items)
                    {
                        if (cw.CatName == "H14")
                        {
                            catsToPrint[0] = GetCategoryPrint(cw, db);
                        }
                        if (cw.CatName == "D14")
                        {
                            catsToPrint[1] = GetCategoryPrint(cw, db);
                        }
                    }

                    if (catsToPrint[0] != null && catsToPrint[1] != null)
                    {
                        return catsToPrint;
                    }
                }
            }

            catsToPrint = new ObriRio.CommunicationClasses.CategoryPrints[
                UI.ListViewManualCategories.CheckedItems.Count];

            int count = 0;
            foreach (CategoryWrapper scw in UI.ListViewManualCategories.CheckedItems)
            {
                catsToPrint[count] = GetCategoryPrint(scw, db);
                count++;
            }
            return catsToPrint;
        }

        /// <summary>
        /// Uses the wrapper's existing CP object when it has one. Otherwise it builds a new one
        /// from the category and sub-category ids and reads it from db, without storing it back on
        /// the wrapper.
        /// </summary>
        private static ObriRio.CommunicationClasses.CategoryPrints GetCategoryPrint(CategoryWrapper scw, DataAccessLayer.CompetitionDatabase db)
        {
            if (scw.CP == null)
            {
                ObriRio.CommunicationClasses.CategoryPrints prs = 
                    new ObriRio.CommunicationClasses.CategoryPrints(scw.CategoryId, scw.SubCategoryId);
                prs.Read(db);
                return prs;
            }
            else
            {
                return scw.CP;
            }
        }

        /// <summary>
        /// Opens the settings form on the given tab with the current settings object, after
        /// translating the form. It returns false on Cancel. Any other result returns true and
        /// reports whether the form changed the active prints.
        /// </summary>
        public static bool ShowPrintSettingsDialog(int tab,
            ref PrintSettings ps, PrintEngine printEngine, ILanguageProvider language, bool bigSize, bool showAutoTab,
            int dayCount, bool relay, bool allowActivePrintsChange, Dictionary<string, Dictionary<int, int[]>> printLayouts,
            out bool activePrintsChanged)
        {
            activePrintsChanged = false;
            PrintSettingsForm psf = new PrintSettingsForm(printEngine, tab, ps, bigSize, showAutoTab, dayCount, 
                relay, language, allowActivePrintsChange, printLayouts);
            language.ChangeLanguage(psf);

            // Only DialogResult.Cancel counts as a cancel. Closing with any other result is
            // treated as acceptance.
            if (psf.ShowDialog() == DialogResult.Cancel)
            {
                return false;
            }
            activePrintsChanged = psf.ActivePrintsChanged;
            return true;
        }
    }
}
