/*
 * Builds a PrintSettings object for one print request by walking the user through the choices that
 * request needs. ShowAndGetPrintSettings first fixes the output type through GetPrintType, which
 * may use GetFilePath's save dialog. It then collects categories from the UI list or from another
 * day and reads stored options from the final_results settings section. A chain of print-kind
 * checks may then open the settings form, an amount prompt, a file picker, a leg query, or team
 * and area-match forms. A cancelled dialog along the way makes it return null, which tells callers
 * the print was abandoned.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using ObriRio.PrintingEngine;
using ObriRio.UtilityClasses;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using System.Windows.Forms;
using ObriRio.SettingsHandler;
using ObriRio.ResultClient.Relay;
using ObriRio.DanishClubMatch;
using ObriRio.ResultClient.Forms;
using ObriRio.AreaMatch;
using Day = ObriRio.DataAccessLayer.Day;

namespace ObriRio.ResultClient
{
    internal class PrintObjectManager
    {
        /// <summary>
        /// Private constructor: every member is static.
        /// </summary>
        private PrintObjectManager()
        {
        }

        /// <summary>
        /// Returns a new list on each call holding final results, press and multi-day results print
        /// objects, in that order, all built with the same language and layouts.
        /// </summary>
        public static List<PrintObject> GetOtherDaySupportedPrintObjects(ILanguageProvider langProvider, string languageCode,
            Dictionary<string, Dictionary<int, int[]>> printLayouts)
        {
            var printObjects = new List<PrintObject>()
            {
                new PrintObject(PrintObject.Prints.EFinalResults, langProvider, languageCode, printLayouts),
                new PrintObject(PrintObject.Prints.EPress, langProvider, languageCode, printLayouts),
                new PrintObject(PrintObject.Prints.EMultiDayResults, langProvider, languageCode, printLayouts)
            };
            return printObjects;
        }

        /// <summary>
        /// Returns null on a cancel or empty answer, otherwise a filled PrintSettings. A non-empty
        /// otherDayCategories switches to printing another day, which replaces both the competition
        /// and the category source.
        /// </summary>
        public static PrintSettings ShowAndGetPrintSettings(PrintObject po, bool autoPrint, LocalCompetitionData localDb, CompetitionDatabase db,
            bool onlineStart, bool bigSize, bool autoPrintRunning, Competition competition, string applicationStartupPath,
            PrintEngine printEngine, ILanguageProvider language, ResultsControl UI, int dayCount, bool relay,
            List<Category> otherDayCategories, Day otherDay, int printType, Dictionary<string, Dictionary<int, int[]>> printLayouts,
            ILogProvider log)
        {
            var otherDayPrint = false;
            if (otherDayCategories != null && otherDayCategories.Count > 0)
                otherDayPrint = true;

            string filePath = "";
            // A printType of 0 means read it from the UI. askFilePath is off for auto prints, so
            // no save dialog appears then. Example: autoPrint true with the HTML radio button
            // checked gives 4 without a dialog, and the next step turns it into 1.
            if (printType == 0)
                printType = GetPrintType(out filePath, !autoPrint, language, UI);

            if (autoPrint)
                printType = 1;

            // Negative means nothing was chosen or the save dialog was cancelled in GetPrintType.
            if (printType < 0)
                return null;

            Dictionary<string, string> clubs = null;
            if (localDb != null)
                clubs = localDb.runnerRegisterClubs;

            CategoryPrints[] cats = null;
            // Manual same-day prints take the checked categories from the list; auto prints that
            // are not other-day prints leave cats null.
            if (!autoPrint && !otherDayPrint)
            {
                cats = GetCategoriesToPrint(UI, db, po);
            }
            else if (otherDayPrint)
            {
                var ctp = new List<CategoryPrints>();
                // The competition is swapped for the other day's, so the PrintSettings built below
                // refers to that day; each category is read for that day with sub-category 0.
                competition = db.GetCompetition(otherDay);
                foreach (var cat in otherDayCategories)
                {
                    var scp = new CategoryPrints(cat.Id, 0);
                    scp.Read(db, competition, otherDay);
                    ctp.Add(scp);
                }

                if (ctp.Count > 0)
                    cats = ctp.ToArray();
            }

            var ps = new PrintSettings(printEngine, cats, printType, onlineStart, filePath, competition, applicationStartupPath, clubs);
            ps.LogProvider = log;

            if (autoPrint)
                ps.OnlinePrint = true;

            // The three stored flags parse differently: include_dns is true for any value but 0,
            // print_ready_for_awards is false only for 0 (default 1), and includeOutsiders is true
            // only for 1.
            var settings = Settings.CreateRaceClientSettings();
            var section = settings.GetSection("final_results");
            var p = section.GetEntryValue("include_dns", "0");
            if (p == "0")
                ps.includeDns = false;
            else
                ps.includeDns = true;

            var printReadyForAwards = section.GetEntryValue("print_ready_for_awards", "1");
            if (printReadyForAwards == "0")
                ps.showReadyForAwards = false;
            else
                ps.showReadyForAwards = true;

            var includeOutsiders = section.GetEntryValue("includeOutsiders", "0");
            if (includeOutsiders == "1")
                ps.includeOutsiderInResults = true;
            else
                ps.includeOutsiderInResults = false;
            ps.outsidersText = section.GetEntryValue("outsidersText", "");

            bool activePrintsChanged;

            // The checks below are not exclusive, so one print kind can pass several;
            // EMultiDayResults, for example, gets the name options and DB further down and also
            // the combined categories. The settings form opens on a tab index that depends on the
            // print kind, and Cancel there aborts the whole print.
            if (po.Print == PrintObject.Prints.ESplit)
            {
                if (!ShowPrintSettingsDialog(4, ref ps, printEngine,
                    language, bigSize, !autoPrintRunning, dayCount, relay, false, printLayouts, out activePrintsChanged))
                    return null;
            }
            if (po.Print == PrintObject.Prints.ECourseIofXml ||
                po.Print == PrintObject.Prints.ECourseIofXml3 ||
                po.Print == PrintObject.Prints.EStartListByStarts)
            {
                // Without a database object, a new connection is made to the local data's server
                // address, so this path relies on localDb being set.
                if (db == null)
                    ps.DB = new CompetitionDatabase(localDb.serverIpAddress);
                else
                    ps.DB = db;
            }
            if (po.Print == PrintObject.Prints.ESplitTimes ||
                po.Print == PrintObject.Prints.ESplitTimesByCourses ||
                po.Print == PrintObject.Prints.EMTBEnduroSplitTimes)
            {
                if (!ShowPrintSettingsDialog(2, ref ps, printEngine,
                    language, bigSize, !autoPrintRunning, dayCount, relay, false, printLayouts, out activePrintsChanged))
                    return null;
                if (po.Print == PrintObject.Prints.ESplitTimesByCourses)
                {
                    if (db == null)
                        ps.DB = new CompetitionDatabase(localDb.serverIpAddress);
                    else
                        ps.DB = db;
                }
            }
            if (po.Print == PrintObject.Prints.EPress ||
                po.Print == PrintObject.Prints.EOutsidersPress)
            {
                if (!ShowPrintSettingsDialog(3, ref ps, printEngine,
                    language, bigSize, !autoPrintRunning, dayCount, relay, false, printLayouts, out activePrintsChanged))
                    return null;

                // With total results chosen in the form, the categories are replaced by the result
                // of combining them with otherDay.
                if (ps.totalResults)
                {
                    var combinedCats = ResultsCombiner.CombineCategories(cats, otherDay, true, false);
                    if (cats == null)
                        return null;

                    ps.CatsToPrint = combinedCats;
                }
            }
            if (po.Print == PrintObject.Prints.EBest)
            {
                // Prompts for how many to print, pre-filled with the last stored amount (default
                // 10). The answer is stored back before conversion, so the next prompt shows it.
                section = settings.GetSection("print_settings_best");
                var sprice = section.GetEntryValue("amount", "10");
                var dlg = new InputDialog(language.GetString("AMOUNT.Text"));
                dlg.InputValue = sprice;
                dlg.Numeric = true;
                if (dlg.ShowDialog() == DialogResult.Cancel)
                    return null;
                var price = dlg.InputValue;
                if (price == null || price == "")
                    return null;

                section.SetEntryValue("amount", price);
                ps.bestCount = Convert.ToInt32(price);
            }

            if (po.Print == PrintObject.Prints.EFinalResults ||
                po.Print == PrintObject.Prints.ETwoDaysFinalResults ||
                po.Print == PrintObject.Prints.EOutsiderResults ||
                po.Print == PrintObject.Prints.ECoursobriRio ||
                po.Print == PrintObject.Prints.EDanishClubMatchCoursobriRio ||
                po.Print == PrintObject.Prints.EMultiDayResults)
            {
                // Fetched again because the best-count branch may have pointed section at another
                // settings section. Both name options stay false unless stored as 1.
                section = settings.GetSection("final_results");
                var p2 = section.GetEntryValue("first_name_first", "0");
                ps.firstNameFirst = false;
                if (p2 == "1")
                    ps.firstNameFirst = true;
                var p3 = section.GetEntryValue("long_club_names", "0");
                ps.longClubNames = false;
                if (p3 == "1")
                    ps.longClubNames = true;

                if (db == null)
                    ps.DB = new CompetitionDatabase(localDb.serverIpAddress);
                else
                    ps.DB = db;

            }

            if (po.Print == PrintObject.Prints.ETwoDaysFinalResults)
            {
                // Asks for the database file holding the other day; ResultsCombiner merges its
                // categories with the selected ones.
                var odlg = new OpenFileDialog();
                odlg.CheckFileExists = true;
                odlg.Filter = language.GetString("EDB_FILTER.Text");
                if (odlg.ShowDialog() == DialogResult.Cancel)
                    return null;

                var combinedCats2 = ResultsCombiner.CombineCategories(cats, odlg.FileName, language);
                if (cats == null)
                    return null;

                ps.CatsToPrint = combinedCats2;
            }

            if (po.Print == PrintObject.Prints.EMultiDayResults ||
                po.Print == PrintObject.Prints.EMultiDayAndFinalResults ||
                po.Print == PrintObject.Prints.EMultiDayAndFinalResultsSimple ||
                po.Print == PrintObject.Prints.EMTBEnduroTotalResults)
            {
                // Auto prints skip the merge and keep CatsToPrint as it is.
                if (!autoPrint)
                {
                    var combinedCats2 = ResultsCombiner.CombineCategories(cats, otherDay, false, false);
                    if (cats == null)
                        return null;

                    ps.CatsToPrint = combinedCats2;
                }
            }
            if (po.Print == PrintObject.Prints.EEmitSpikes)
            {
                // Categories come from the local data only when no database object is passed; when
                // neither is available, DB and Categories stay unset.
                if (db == null)
                {
                    if (localDb != null)
                    {
                        ps.Categories = localDb.categories;
                        ps.DB = new CompetitionDatabase(localDb.serverIpAddress);
                    }
                }
                else
                    ps.DB = db;
            }
            if (po.Print == PrintObject.Prints.ERelayTimeInChange || po.Print == PrintObject.Prints.ERelayLegTimes)
            {
                // The leg form's choices override the name options; an empty leg list or any
                // result other than OK cancels.
                var lsfrm = new LegQueryForm(language);
                language.ChangeLanguage(lsfrm);
                if (lsfrm.ShowDialog() == DialogResult.OK)
                {
                    if (lsfrm.Legs == "")
                        return null;
                    ps.legsToPrint = lsfrm.Legs;
                    ps.longClubNames = lsfrm.LongClubNames;
                    ps.firstNameFirst = lsfrm.FirstNameFirst;
                }
                else
                    return null;
            }

            if (po.Print == PrintObject.Prints.EGoldenCompassTeamResults)
            {
                // A second file path is kept only when the form reports that the data comes from a
                // file.
                var gcfrm = new GoldenCompassForm(log);
                if (gcfrm.ShowDialog() == DialogResult.OK)
                {
                    if (gcfrm.FromFile)
                        ps.FilePath2 = gcfrm.FilePath;
                }
                else
                    return null;
            }

            if (po.Print == PrintObject.Prints.EAreaMatchResults)
            {
                var amfrm = new AreaMatchForm(log);
                if (amfrm.ShowDialog() == DialogResult.OK)
                {
                    // The manager is built from the form's three inputs and then reads the chosen
                    // file against the database. Read errors alone do not stop the print: the user
                    // sees up to ten of them and chooses whether to go on. Example: with 12
                    // errors, counter1 reaches 11 after the tenth line, so the eleventh pass
                    // writes ... and stops; with exactly 10 errors no ... appears.
                    ps.areaMatchManager = AreaMatchManager.Create(amfrm.Competitors, amfrm.Points, amfrm.Results);
                    var tmpDb = db;
                    if (db == null)
                        tmpDb = new CompetitionDatabase(localDb.serverIpAddress);
                    ps.areaMatchManager.Read(amfrm.FilePath, tmpDb);
                    if (ps.areaMatchManager.Errors.Count > 0)
                    {
                        var messageSb1 = new StringBuilder("Tulosteen muodostuksessa tapahtui virheitä!");
                        messageSb1.AppendLine();
                        var counter1 = 1;
                        foreach (var error in ps.areaMatchManager.Errors)
                        {
                            if (counter1 > 10)
                            {
                                messageSb1.AppendLine("...");
                                break;
                            }
                            counter1++;
                            messageSb1.AppendLine(error);
                        }
                        messageSb1.AppendLine();
                        messageSb1.Append("Haluatko jatkaa tulostusta?");
                        if (Utilities.MessageBox(messageSb1.ToString(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                            return null;
                    }
                }
                else
                    return null;
            }

            return ps;
        }

        /// <summary>
        /// Maps the checked radio button to a print type: printer 1, preview 2, HTML 4, file 8, and
        /// -1 when none is checked or the save dialog is cancelled. HTML and file outputs ask for a
        /// path only when askFilePath is true; otherwise filePath stays empty.
        /// </summary>
        public static int GetPrintType(out string filePath, bool askFilePath,
            ILanguageProvider language, ResultsControl UI)
        {
            int printType = -1;
            filePath = "";
            if (UI.RadioButtonManualPrintPrinter.Checked)
                printType = 1;
            else if (UI.RadioButtonManualPrintPreview.Checked)
                printType = 2;
            else if (UI.RadioButtonManualPrintHtml.Checked)
            {
                printType = 4;
                if (askFilePath)
                {

                    filePath = GetFilePath(language.GetString("HTML_FILE.Text"));
                    if (filePath == "")
                        return -1;
                }
            }
            else if (UI.RadioButtonManualPrintFile.Checked)
            {
                printType = 8;
                if (askFilePath)
                {
                    // The IOF and course IOF variants get the XML filter, and every other print
                    // kind saved to file gets the text filter. The selected combo item must be a
                    // PrintObject.
                    if (((PrintObject)UI.ComboBoxManualPrints.SelectedItem).Print == PrintObject.Prints.EIOF ||
                        ((PrintObject)UI.ComboBoxManualPrints.SelectedItem).Print == PrintObject.Prints.EIOF3 ||
                        ((PrintObject)UI.ComboBoxManualPrints.SelectedItem).Print == PrintObject.Prints.ECourseIofXml ||
                        ((PrintObject)UI.ComboBoxManualPrints.SelectedItem).Print == PrintObject.Prints.ECourseIofXml3)
                    {
                        filePath = GetFilePath(language.GetString("XML_FILE.Text"));
                    }
                    else
                    {
                        filePath = GetFilePath(language.GetString("TEXT_FILE.Text"));
                    }
                    if (filePath == "")
                        return -1;
                }
            }
            return printType;
        }

        /// <summary>
        /// Shows a save dialog with the given filter and an overwrite prompt. An empty string
        /// stands for cancel, which GetPrintType turns into -1.
        /// </summary>
        private static string GetFilePath(string filter)
        {
            var dlg = new SaveFileDialog();
            dlg.CheckPathExists = true;
            dlg.Filter = filter;
            dlg.OverwritePrompt = true;
            dlg.ValidateNames = true;
            if (dlg.ShowDialog() == DialogResult.OK)
                return dlg.FileName;

            return "";
        }

        /// <summary>
        /// For the Golden Compass team print with more than two categories checked, all list items,
        /// checked or not, are searched for H14 and D14; if both exist, just those two are returned
        /// in that order. Otherwise the checked items are returned in list order.
        /// </summary>
        private static CategoryPrints[] GetCategoriesToPrint(ResultsControl UI, CompetitionDatabase db, PrintObject po)
        {
            CategoryPrints[] cats = null;

            if (po.Print == PrintObject.Prints.EGoldenCompassTeamResults)
            {
                if (UI.ListViewManualCategories.CheckedItems.Count > 2)
                {
                    cats = new CategoryPrints[2];
                    foreach (CategoryWrapper catw in UI.ListViewManualCategories.Items)
                    {
                        if (catw.CatName == "H14")
                        {
                            cats[0] = GetCategoryPrint(catw, db);
                        }
                        if (catw.CatName == "D14")
                        {
                            cats[1] = GetCategoryPrint(catw, db);
                        }
                    }
                    if (cats[0] != null && cats[1] != null)
                        return cats;
                }
            }
            cats = new CategoryPrints[UI.ListViewManualCategories.CheckedItems.Count];
            var i = 0;
            foreach (CategoryWrapper scw in UI.ListViewManualCategories.CheckedItems)
            {
                cats[i] = GetCategoryPrint(scw, db);
                i++;
            }

            return cats;
        }

        /// <summary>
        /// Reuses the CategoryPrints already held by the list item; only when it has none is a new
        /// one built and read from the database.
        /// </summary>
        private static CategoryPrints GetCategoryPrint(CategoryWrapper scw, CompetitionDatabase db)
        {
            CategoryPrints cp;
            if (scw.CP == null)
            {
                cp = new CategoryPrints(scw.CategoryId, scw.SubCategoryId);
                cp.Read(db);
            }
            else
                cp = scw.CP;

            return cp;
        }

        /// <summary>
        /// Opens the settings form on the given tab with ps and returns false on Cancel.
        /// activePrintsChanged stays false unless the form is accepted, and then takes the form's
        /// value.
        /// </summary>
        public static bool ShowPrintSettingsDialog(int tab, ref PrintSettings ps, PrintEngine printEngine,
            ILanguageProvider language, bool bigSize, bool showAutoTab, int dayCount, bool relay,
            bool allowActivePrintsChange, Dictionary<string, Dictionary<int, int[]>> printLayouts,
            out bool activePrintsChanged)
        {
            activePrintsChanged = false;
            var psForm = new PrintSettingsForm(printEngine, tab, ps, bigSize, showAutoTab, dayCount, relay, language, allowActivePrintsChange, printLayouts);
            language.ChangeLanguage(psForm);
            if (psForm.ShowDialog() == DialogResult.Cancel)
                return false;

            activePrintsChanged = psForm.ActivePrintsChanged;
            return true;
        }
    }
}
