/*
 * Turns the user's choice of report and output medium into a print preview, a printer job or an
 * HTML file. The constructor creates one shared print engine and merges the layouts from several
 * XML files into one dictionary. The button handlers call DoPrint, which resets that engine,
 * builds a PrintHandler, fills it according to the first checked report option and returns a page
 * title or a marker string. The caller then sets the header and footer flag and shows the preview
 * or print dialog, or writes the HTML file. SetCompetitionType and the checked-changed handlers
 * keep the visible and enabled options consistent with the event type, output medium and day mode,
 * while the new-page choice and a custom print title are stored in the PRINT_SETTINGS section of
 * the settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.DrameTra;
using ObriRio.SettingsHandler;
using ObriRio.UtilityClasses;
using Microsoft.VisualBasic.FileIO;

namespace ObriRio.PreRaceClient.Tabs
{
    /// <summary>
    /// Keeps its own font, layouts and event type across print jobs, and reads and changes the main
    /// form's controls through the UI property.
    /// </summary>
    public class PrintsTab : PreRaceClientTabBase
    {
        private MainForm parent;
        /// <summary>
        /// DoPrint returns this instead of a title when the user cancels a dialog, or when the job
        /// has already been shown on its own engine, so the caller stops without showing the shared
        /// engine.
        /// </summary>
        private const string CANCEL_PRINT_RETVAL = "CANCEL_PRINT";
        /// <summary>
        /// DoPrint returns this for backup labels, and the caller then turns off header and footer
        /// printing for that job.
        /// </summary>
        private const string NO_HEADER_AND_FOOTER_RETVAL = "NO_HEADER_AND_FOOTER";
        /// <summary>
        /// Values given to SetCompetitionType; any other value is handled like an individual event,
        /// because the switch there sets neither flag and every relay test compares with the relay
        /// value.
        /// </summary>
        private const int COMPETITION_TYPE_INDIVIDUAL = 1;
        private const int COMPETITION_TYPE_MULTIDAY = 2;
        private const int COMPETITION_TYPE_RELAY = 3;
        /// <summary>
        /// Starts as Arial 12, changes only when the font dialog is accepted, and is set on the
        /// shared engine before each printer preview or print.
        /// </summary>
        private Font currentFont;
        private PrintingEngine.PrintEngine printEngine;
        /// <summary>
        /// Keyed first by name and then by number, filled from four XML files in the constructor,
        /// and handed to every PrintHandler built by DoPrint as well as exposed through
        /// PrintLayouts.
        /// </summary>
        private Dictionary<string, Dictionary<int, int[]>> printLayouts;
        private int competitionType = COMPETITION_TYPE_INDIVIDUAL;

        /// <summary>
        /// Positions from the designer layout, used by SetPrints to put the three buttons back
        /// after a relay layout has moved them up.
        /// </summary>
        private Point originalRadioButtonByCategoriesAlphabeticalLocation;
        private Point originalRadioButtonByCategoryNumberLocation;
        private Point originalRadioButtonPrintStartListByCoursesLocation;

        public PrintsTab(MainForm parent) : base(parent)
        {
            this.parent = parent;
            currentFont = new Font("Arial", 12);
            // The single engine used for all jobs except the printer check list, which gets a
            // fixed-margin engine of its own in DoPrint.
            printEngine = PrintingEngine.PrintEngine.CreateManualPrinterEngine(Application.StartupPath, UI.UserRightsOwner, parent);
            printLayouts = new Dictionary<string, Dictionary<int, int[]>>();
            Utilities.ReadPrintLayouts(Application.StartupPath + @"\print_layouts.xml", printLayouts);
            Utilities.ReadPrintLayouts(Application.StartupPath + @"\print_layouts_relay.xml", printLayouts);
            Utilities.ReadPrintLayouts(Application.StartupPath + @"\backupcard_layout.xml", printLayouts);
            Utilities.ReadPrintLayouts(Application.StartupPath + @"\mtbenduro_layouts.xml", printLayouts);

            // Captured before any SetPrints call can move the buttons; capturing them later could
            // record the relay positions as the originals.
            originalRadioButtonByCategoriesAlphabeticalLocation = UI.RadioButtonByCategoriesAlphabetical.Location;
            originalRadioButtonByCategoryNumberLocation = UI.RadioButtonByCategoryNumber.Location;
            originalRadioButtonPrintStartListByCoursesLocation = UI.RadioButtonPrintStartListByCourses.Location;
        }

        public Dictionary<string, Dictionary<int, int[]>> PrintLayouts => printLayouts;

        private MainForm UI => parent;

        /// <summary>
        /// Unchecks the custom title option so the next competition starts without it.
        /// </summary>
        public void CloseCompetition()
        {
            UI.CheckBoxOwnPrintTitle.Checked = false;
        }

        /// <summary>
        /// Stores the event type for DoPrint, then shows the day choice only for multi-day events
        /// and switches the report options to the relay arrangement only for relay events; every
        /// other type gets the default arrangement.
        /// </summary>
        public void SetCompetitionType(int competitionType)
        {
            this.competitionType = competitionType;
            bool isMultiday = false;
            bool isPrints = false;
            switch (competitionType)
            {
                case COMPETITION_TYPE_MULTIDAY:
                    isMultiday = true;
                    break;
                case COMPETITION_TYPE_RELAY:
                    isPrints = true;
                    break;
            }
            SetMultiday(isMultiday);
            SetPrints(isPrints);
        }

        private void SetMultiday(bool multiday)
        {
            // Current day is checked before the day buttons may be hidden, so a hidden All days
            // button is never the selected one.
            UI.RadioButtonCurrentDay.Checked = true;
            UI.RadioButtonCurrentDay.Visible = multiday;
            UI.RadioButtonAllDays.Visible = multiday;
        }

        private void SetPrints(bool relay)
        {
            UI.RadioButtonByStartNumber.Visible = !relay;
            UI.RadioButtonByCategoryStart.Visible = !relay;
            UI.RadioButtonByClubs.Visible = !relay;
            UI.RadioButtonByClubsByCategory.Visible = !relay;
            UI.RadioButtonByClubsByTimes.Visible = !relay;

            // Relay hides five buttons and stacks the remaining three directly below the
            // start-times button, one button height apart; for example, with start times at y =
            // 100 and a height of 20 they land at y = 120, 140 and 160.
            if (relay)
            {
                var y = UI.RadioButtonByStarttimes.Location.Y;
                var x = UI.RadioButtonByStarttimes.Location.X;
                var h = UI.RadioButtonByCategoriesAlphabetical.Height;
                UI.RadioButtonByCategoriesAlphabetical.Location = new Point(x, y + h);
                UI.RadioButtonByCategoryNumber.Location = new Point(x, y + h*2);
                UI.RadioButtonPrintStartListByCourses.Location = new Point(x, y + h * 3);
            }
            else
            {
                UI.RadioButtonByCategoriesAlphabetical.Location = originalRadioButtonByCategoriesAlphabeticalLocation;
                UI.RadioButtonByCategoryNumber.Location = originalRadioButtonByCategoryNumberLocation;
                UI.RadioButtonPrintStartListByCourses.Location = originalRadioButtonPrintStartListByCoursesLocation;
            }
        }

        /// <summary>
        /// The dialog opens with the engine's current font; on OK both the stored font and the
        /// engine font change, on cancel neither does, and an error is reported with code 53 and
        /// logged.
        /// </summary>
        public void ButtonFontClick()
        {
            try
            {
                FontDialog fontDialog = new FontDialog();
                fontDialog.Font = printEngine.PrintFont;
                if (fontDialog.ShowDialog() == DialogResult.OK)
                {
                    currentFont = fontDialog.Font;
                    printEngine.SetFont(currentFont);
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(53, ex);
                Log("ButtonFontClick", ex);
            }
        }
        /// <summary>
        /// Builds the job with preview set to true and shows it in the engine's preview; nothing is
        /// shown when DoPrint returns the cancel marker.
        /// </summary>
        public void ButtonPrintPreviewClick()
        {
            if (printEngine == null)
                return;
            printEngine.SetFont(currentFont);
            try
            {
                UI.Cursor = Cursors.WaitCursor;
                // DoPrint may open category choice, yes/no questions or a settings form while the
                // wait cursor is on, and for a printer check list it shows its own preview and
                // returns the cancel marker.
                string retVal = DoPrint(printEngine, PrintingEngine.PrintMedias.EPrinter, true,
                    UI.Db.GetCompetition().GetTimingAccuracy());
                UI.Cursor = Cursors.Default;
                if (retVal == CANCEL_PRINT_RETVAL)
                    return;
                // Header and footer are set again on every run, so turning them off for backup
                // labels does not carry over to the next job.
                if (retVal == NO_HEADER_AND_FOOTER_RETVAL)
                {
                    printEngine.PrintHeaderAndFooter = false;
                }
                else
                {
                    printEngine.PrintHeaderAndFooter = true;
                }
                printEngine.ShowPreview(!UI.CheckBoxNewPage.Checked);
            }
            catch (InvalidPrinterException)
            {
                Utilities.OkMessageBox(GetString("PRINTER_NOT_INSTALLED.Text"), MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(54, ex);
                Log("ButtonPrintPreviewClick", ex);
            }
        }
        /// <summary>
        /// Opens the engine's page setup; errors are reported with code 55 and logged.
        /// </summary>
        public void ButtonPageSettingsClick()
        {
            if (printEngine == null)
                return;
            try
            {
                printEngine.ShowPageSettings();
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(55, ex);
                Log("ButtonPageSettingsClick", ex);
            }
        }
        /// <summary>
        /// The HTML branch asks for the file name first, so a cancel there costs no report work; it
        /// then fills the engine, sets a header from the competition data and writes the file,
        /// using the returned title and the stylesheet in the start-up folder. The printer branch
        /// works like the preview, but ends in the print dialog.
        /// </summary>
        public void ButtonPrintCompetitorsClick()
        {
            if (UI.RadioButtonHtml.Checked)
            {
                // Check marks cannot be exported to HTML, so this returns without any message.
                if (UI.RadioButtonEmitCheckmarks.Checked)
                    return;
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = GetString("HTML_FILTER.Text");
                if (saveFileDialog.ShowDialog() == DialogResult.Cancel)
                    return;
                string retVal = "";
                try
                {
                    UI.Cursor = Cursors.WaitCursor;
                    retVal = DoPrint(printEngine, PrintingEngine.PrintMedias.EHtml, false,
                            UI.Db.GetCompetition().GetTimingAccuracy());
                    UI.Cursor = Cursors.Default;
                    if (retVal == CANCEL_PRINT_RETVAL)
                        return;
                }
                catch (Exception ex)
                {
                    UI.Cursor = Cursors.Default;
                    ErrorHandler.ReportError(56, ex);
                    Log("ButtonPrintCompetitorsClick", ex);
                    return;
                }
                // A failure while building the header is only traced and logged, and the export
                // goes on without it.
                try
                {
                    PrintingEngine.PrintElement header = new PrintingEngine.PrintElement(null);
                    Competition competition = UI.Db.GetCompetition();
                    header.AddText(competition.Name, 0, 100);
                    header.AddText(competition.CompetitionDate.ToShortDateString(), 0, 100);
                    header.AddText(competition.Place, 0, 100);
                    header.AddText(competition.Organizer, 0, 100);
                    printEngine.SetHeader(header);
                }
                catch (Exception ex)
                {
                    ErrorHandler.Trace(ex);
                    Log("ButtonPrintCompetitorsClick", ex);
                }
                string fileName = "";
                try
                {
                    UI.Cursor = Cursors.WaitCursor;
                    fileName = saveFileDialog.FileName;
                    // The returned title is passed as the page title, which is an empty string for
                    // category info and check cards.
                    printEngine.PrintToHtml(fileName, retVal, Application.StartupPath + @"\eresultspro.css");
                    UI.Cursor = Cursors.Default;
                    Utilities.OkMessageBox(GetString("HTML_PAGE_READY.Text"), MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    UI.Cursor = Cursors.Default;
                    ErrorHandler.ReportError(57, ex);
                    try
                    {
                        // Removes any file the failed export may have left at the chosen path; a
                        // failure to delete is only logged.
                        if (fileName != "")
                            FileSystem.DeleteFile(fileName);
                    }
                    catch (Exception ex2)
                    {
                        Log("ButtonPrintCompetitorsClick", ex2);
                    }
                }
            }
            else
            {
                if (printEngine == null)
                {
                    return;
                }
                printEngine.SetFont(currentFont);
                try
                {
                    UI.Cursor = Cursors.WaitCursor;
                    string retVal = DoPrint(printEngine, PrintingEngine.PrintMedias.EPrinter, false,
                        UI.Db.GetCompetition().GetTimingAccuracy());
                    UI.Cursor = Cursors.Default;
                    if (retVal == CANCEL_PRINT_RETVAL)
                        return;
                    if (retVal == NO_HEADER_AND_FOOTER_RETVAL)
                    {
                        printEngine.PrintHeaderAndFooter = false;
                    }
                    else
                    {
                        printEngine.PrintHeaderAndFooter = true;
                    }
                    printEngine.ShowPrintDialog(!UI.CheckBoxNewPage.Checked);
                }
                catch (InvalidPrinterException)
                {
                    Utilities.OkMessageBox(GetString("PRINTER_NOT_INSTALLED.Text"), MessageBoxIcon.Warning);
                }
                catch (Exception ex)
                {
                    UI.Cursor = Cursors.Default;
                    ErrorHandler.ReportError(58, ex);
                    Log("ButtonPrintCompetitorsClick", ex);
                }
            }
        }

        /// <summary>
        /// Asks whether to print courses as soon as the first subcategory of the current day with
        /// more than one course is found, and returns that answer. All-days jobs and a null
        /// category list return false without asking. Example: if a category's only subcategory has
        /// two courses, the question is asked once and No gives false.
        /// </summary>
        private bool GetPrintMultiCourses(bool allDays)
        {
            if (allDays)
                return false;
            Category[] currentDayCategories = UI.Db.GetCategoriesOfCurrentDay();
            if (currentDayCategories != null)
            {
                foreach (Category currentDayCategory in currentDayCategories)
                {
                    if (currentDayCategory.SubCategories.Count > 1)
                    {
                        // With several subcategories each one is checked in turn; with one, only
                        // the first entry of Values is looked at.
                        foreach (SubCategory currentDaySubCategory in currentDayCategory.SubCategories.Values)
                        {
                            Course[] coursesOfCurrentDaySubcategory = UI.Db.GetCoursesOfSubcategory(currentDaySubCategory.Id);
                            if (coursesOfCurrentDaySubcategory != null && coursesOfCurrentDaySubcategory.Length > 1)
                            {
                                if (Utilities.MessageBox(GetString("PRINT_COURSES.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                {
                                    return false;
                                }
                                else
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    else
                    {
                        Course[] coursesOfCurrentDaySubcategory = UI.Db.GetCoursesOfSubcategory(currentDayCategory.SubCategories.Values[0].Id);
                        if (coursesOfCurrentDaySubcategory != null && coursesOfCurrentDaySubcategory.Length > 1)
                        {
                            if (Utilities.MessageBox(GetString("PRINT_COURSES.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                            {
                                return false;
                            }
                            else
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true for any relay event whatever the answer; the answer only sets printLegs, to
        /// true on Yes. Non-relay events get false without a question.
        /// </summary>
        private bool IsRelay(out bool printLegs)
        {
            printLegs = false;
            if (competitionType == COMPETITION_TYPE_RELAY)
            {
                if (Utilities.MessageBox(GetString("CONFIRM_RUNNING_ORDER_PRINT.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    printLegs = true;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the report options in a fixed order and runs the first one found checked,
        /// throwing if none is. Every call resets the engine first, even calls that end with the
        /// cancel marker. The returned string is a localized title, an empty string, or one of the
        /// two markers.
        /// </summary>
        private string DoPrint(PrintingEngine.PrintEngine engine, PrintingEngine.PrintMedias media, bool preview,
            Competition.TimingAccuracy timingAccuracy)
        {
            bool newPage = UI.CheckBoxNewPage.Checked;
            // All days counts only while its button is visible, so in a single-day event a stale
            // Checked state on the hidden button still gives current-day output.
            bool allDays = (UI.RadioButtonAllDays.Visible && UI.RadioButtonAllDays.Checked);
            engine.Reset();
            PrintingEngine.PrintParameters prp;

            // Built with the mirror flag false; the check-card options replace it with a mirrored
            // handler when the user asks for mirror images.
            PrintingEngine.PrintHandler printHandler = new PrintingEngine.PrintHandler(engine, UI.Db,
                media, UI.LanguageCode, Application.StartupPath, null, printLayouts, timingAccuracy, false);

            if (UI.RadioButtonCompetitorsByCategories.Checked)
            {
                // A null category list means the user cancelled, so nothing is printed.
                Category[] selectedCategories = UI.GetCategoriesFromUser(UI.RadioButtonAllDays.Visible && UI.RadioButtonAllDays.Checked);
                if (selectedCategories == null)
                    return CANCEL_PRINT_RETVAL;
                bool printLegs;
                if (IsRelay(out printLegs))
                {
                    prp = PrintingEngine.PrintParameters.CreateForPrintTeamsByCategories(newPage, printLegs, selectedCategories);
                }
                else
                {
                    prp = PrintingEngine.PrintParameters.CreateForPrintCompetitorsByCategories(newPage, UI.RadioButtonAllDays.Visible && UI.RadioButtonAllDays.Checked, selectedCategories);
                }
                printHandler.PrintCompetitorsByCategories(prp);
                return GetString("PRINT_TITLE_COMPETITOR_COUNT.Text");
            }
            if (UI.RadioButtonCompetitorsCountByClubs.Checked)
            {
                bool printLegs;
                if (IsRelay(out printLegs))
                {
                    prp = PrintingEngine.PrintParameters.CreateForPrintTeamsByClubs(newPage, printLegs);
                }
                else
                {
                    prp = PrintingEngine.PrintParameters.CreateForPrintCompetitorsByClubs(newPage, UI.RadioButtonAllDays.Visible && UI.RadioButtonAllDays.Checked);
                }
                printHandler.PrintCompetitorsByClubs(prp);
                return GetString("PRINT_TITLE_COMPETITOR_COUNT.Text");
            }
            if (UI.RadioButtonByCategoriesAlphabetical.Checked)
            {
                Category[] selectedCategories = UI.GetCategoriesFromUser(UI.RadioButtonAllDays.Visible && UI.RadioButtonAllDays.Checked);
                if (selectedCategories == null)
                    return CANCEL_PRINT_RETVAL;
                bool printLegs;
                if (IsRelay(out printLegs))
                {
                    bool multiCourses = false;
                    // Relay start lists pass false, so the course question depends only on the
                    // current day's categories.
                    multiCourses = GetPrintMultiCourses(false);
                    prp = PrintingEngine.PrintParameters.CreateForPrintTeamStartListByCategoryAlphabetical(newPage, multiCourses, selectedCategories, printLegs, UI.Db.GetCompetition().StartTime);
                }
                else
                {
                    prp = PrintingEngine.PrintParameters.CreateForPrintStartListByCategoryAlphabetical(newPage, GetPrintMultiCourses(allDays),
                        selectedCategories, allDays, UI.Db.GetCompetition().StartTime);
                }
                printHandler.PrintStartListByCategory(prp);
                return GetString("PRINT_TITLE_STARTLIST.Text");
            }
            if (UI.RadioButtonByCategoryNumber.Checked)
            {
                Category[] selectedCategories = UI.GetCategoriesFromUser(UI.RadioButtonAllDays.Visible && UI.RadioButtonAllDays.Checked);
                if (selectedCategories == null)
                    return CANCEL_PRINT_RETVAL;
                bool printLegs;
                if (IsRelay(out printLegs))
                {
                    bool multiCourses = false;
                    multiCourses = GetPrintMultiCourses(false);
                    prp = PrintingEngine.PrintParameters.CreateForPrintTeamStartListByCategoryCompetitionNumberOrder(newPage, multiCourses, selectedCategories, printLegs, UI.Db.GetCompetition().StartTime);
                }
                else
                {
                    prp = PrintingEngine.PrintParameters.CreateForPrintStartListByCategoryCompetitionNumberOrder(newPage, GetPrintMultiCourses(allDays),
                        selectedCategories, allDays, UI.Db.GetCompetition().StartTime);
                }
                printHandler.PrintStartListByCategory(prp);
                return GetString("PRINT_TITLE_STARTLIST.Text");
            }
            if (UI.RadioButtonByCategoryStart.Checked)
            {
                Category[] selectedCategories = UI.GetCategoriesFromUser(UI.RadioButtonAllDays.Visible && UI.RadioButtonAllDays.Checked);
                if (selectedCategories == null)
                    return CANCEL_PRINT_RETVAL;
                printHandler.PrintByCategoryStart(newPage, GetPrintMultiCourses(allDays), selectedCategories, allDays);
                return GetString("PRINT_TITLE_STARTLIST.Text");
            }
            if (UI.RadioButtonByClubs.Checked)
            {
                // The number chooses the club grouping: 0 for by clubs, 1 for by clubs by
                // category, 2 for by clubs by times, matching the three buttons.
                printHandler.PrintByClubs(newPage, 0, allDays);
                return GetString("PRINT_TITLE_STARTLIST.Text");
            }
            if (UI.RadioButtonByClubsByCategory.Checked)
            {
                printHandler.PrintByClubs(newPage, 1, allDays);
                return GetString("PRINT_TITLE_STARTLIST.Text");
            }
            if (UI.RadioButtonByClubsByTimes.Checked)
            {
                printHandler.PrintByClubs(newPage, 2, allDays);
                return GetString("PRINT_TITLE_STARTLIST.Text");
            }
            if (UI.RadioButtonByStarttimes.Checked)
            {
                // Start times always ask for current-day categories, since this option is disabled
                // in all-days mode by DaysCheckedChanged.
                Category[] selectedCategories = UI.GetCategoriesFromUser(false);
                if (selectedCategories == null)
                    return CANCEL_PRINT_RETVAL;
                bool isRelay = (competitionType == COMPETITION_TYPE_RELAY);
                prp = PrintingEngine.PrintParameters.CreateForPrintStartlistByStartimes(newPage,
                    selectedCategories, UI.Db.GetCompetition().StartTime, isRelay);
                printHandler.PrintStartlistByStartimes(prp, null, null);
                return GetString("PRINT_TITLE_STARTLIST.Text");
            }
            if (UI.RadioButtonByStartNumber.Checked)
            {
                printHandler.PrintAllCompetitors();
                return GetString("PRINT_TITLE_STARTLIST.Text");
            }
            if (UI.RadioButtonPrintStartListByCourses.Checked)
            {
                printHandler.PrintStartListByCourses(newPage);
                return GetString("PRINT_TITLE_STARTLIST.Text");
            }
            // Returns an empty title; on the printer path this still leaves header and footer on.
            if (UI.RadioButtonCategoryInfo.Checked)
            {
                printHandler.PrintCategoryInfo(UI.RadioButtonAllDays.Visible && UI.RadioButtonAllDays.Checked,
                    competitionType == COMPETITION_TYPE_RELAY);
                return "";
            }
            if (UI.RadioButtonCardCount.Checked)
            {
                printHandler.PrintCardCount(UI.RadioButtonAllDays.Visible && UI.RadioButtonAllDays.Checked);
                return GetString("PRINT_TITLE_CARDCOUNT.Text");
            }
            if (UI.RadioButtonSummary.Checked)
            {
                printHandler.PrintSummaryByClubs(UI.RadioButtonAllDays.Visible && UI.RadioButtonAllDays.Checked,
                    competitionType == COMPETITION_TYPE_RELAY);
                return GetString("PRINT_TITLE_SUMMARY.Text");
            }
            if (UI.RadioButtonPrintLoanCardHolders.Checked)
            {
                printHandler.PrintLoanCardHolders(newPage, competitionType == COMPETITION_TYPE_RELAY);
                return GetString("PRINT_TITLE_LOANED_CARDS.Text");
            }
            if (UI.RadioButtonPrintCompetitionCheckList.Checked)
            {
                // On the printer the check list is built on a separate fixed-margin A4 engine with
                // no database or layouts, which is shown here directly. The cancel marker then
                // keeps the caller from showing the shared engine, which holds nothing for this
                // job. HTML output uses the shared handler below.
                if (media == PrintingEngine.PrintMedias.EPrinter)
                {
                    // race check list merely use print preview -> fixed page settings
                    var pe1 = PrintingEngine.PrintEngine.CreateManualFixedMarginsA4Engine(Application.StartupPath, 10);
                    PrintingEngine.PrintHandler ph = new PrintingEngine.PrintHandler(pe1, null, PrintingEngine.PrintMedias.EPrinter,
                        UI.LanguageCode, Application.StartupPath, null, null, timingAccuracy, false);
                    ph.PrintCheckList();
                    if (preview)
                        pe1.ShowPreview(false);
                    else
                        pe1.ShowPrintDialog(false);
                    return CANCEL_PRINT_RETVAL;
                }
                printHandler.PrintCheckList();
                return GetString("PRINT_TITLE_CHECKLIST.Text");
            }
            if (UI.RadioButtonEmitCheckmarks.Checked)
            {
                // Cancel aborts, Yes swaps in a handler built with the mirror flag true, and No
                // keeps the default one.
                DialogResult mirror = UI.QueryForMirrorImageCheckCardsPrint();
                if (mirror == DialogResult.Cancel)
                    return CANCEL_PRINT_RETVAL;
                else if (mirror == DialogResult.Yes)
                    printHandler = new PrintingEngine.PrintHandler(engine, UI.Db, media, UI.LanguageCode,
                        Application.StartupPath, null, printLayouts, timingAccuracy, true);

                // Index 0 or no selection prints cards for all categories through a null argument;
                // a higher index prints one card for the selected category with an empty results
                // array.
                if (UI.ComboBoxEmitCourses.SelectedIndex < 1)
                {
                    printHandler.PrintCheckCardsOfCategories(null);
                    return "";
                }
                else
                {
                    Category category = (Category)UI.ComboBoxEmitCourses.SelectedItem;
                    printHandler.PrintCheckCard(category, new Results[] { });
                    return "";
                }
            }
            if (UI.RadioButtonEmitByCourse.Checked)
            {
                DialogResult mirror = UI.QueryForMirrorImageCheckCardsPrint();
                if (mirror == DialogResult.Cancel)
                    return CANCEL_PRINT_RETVAL;
                else if (mirror == DialogResult.Yes)
                    printHandler = new PrintingEngine.PrintHandler(engine, UI.Db, media, UI.LanguageCode,
                        Application.StartupPath, null, printLayouts, timingAccuracy, true);

                // Same index rule as the category cards, but for courses.
                if (UI.ComboBoxEmitSpikes.SelectedIndex < 1)  // spikes print
                {
                    printHandler.PrintCheckCardsOfCourses();
                    return "";
                }
                else // single spikes print
                {
                    Course course = (Course)UI.ComboBoxEmitSpikes.SelectedItem;
                    printHandler.PrintCheckCard(course, new Results[] { });
                    return "";
                }
            }
            if (UI.RadioButtonEmitBackupCards.Checked)
            {
                // The settings form is localized before it is shown; cancel aborts, otherwise the
                // label content is resolved in the chosen sort order and printed with the chosen
                // settings.
                Forms.BackupLabelSettingsForm settings = new Forms.BackupLabelSettingsForm(competitionType == COMPETITION_TYPE_RELAY, UI);
                UI.ChangeLanguage(settings);
                if (settings.ShowDialog() == DialogResult.Cancel)
                    return CANCEL_PRINT_RETVAL;
                List<PrintingEngine.BackupLabelContent> labelContents = Engines.BackupLabelPrinterContentProvider.ResolveContent(UI.Db, settings.SortType, UI, UI);
                printHandler.PrintBackupLabels(labelContents, settings.Settings, UI);
                return NO_HEADER_AND_FOOTER_RETVAL;
            }
            // Reached only when none of the report options is checked.
            throw new Exception("Unknown print type");
        }

        /// <summary>
        /// HTML output does not use page settings, font or preview, so these buttons are disabled.
        /// A checked check-card option is replaced by the start-times option before both check-card
        /// options are disabled.
        /// </summary>
        public void RadioButtonHtmlCheckedChanged()
        {
            if (UI.RadioButtonHtml.Checked)
            {
                UI.ButtonPageSettings.Enabled = false;
                UI.ButtonFont.Enabled = false;
                UI.ButtonPrintPreview.Enabled = false;
                if (UI.RadioButtonEmitByCourse.Checked || UI.RadioButtonEmitCheckmarks.Checked)
                {
                    UI.RadioButtonByStarttimes.Checked = true;
                }
                UI.RadioButtonEmitCheckmarks.Enabled = false;
                UI.RadioButtonEmitByCourse.Enabled = false;
            }
        }
        /// <summary>
        /// Re-enables the printer buttons, but enables the check-card options again only in
        /// current-day mode, the same rule that DaysCheckedChanged applies.
        /// </summary>
        public void RadioButtonPrinterCheckedChanged()
        {
            if (UI.RadioButtonPrinter.Checked)
            {
                UI.ButtonPageSettings.Enabled = true;
                UI.ButtonFont.Enabled = true;
                UI.ButtonPrintPreview.Enabled = true;
                if (UI.RadioButtonCurrentDay.Checked)
                {
                    UI.RadioButtonEmitCheckmarks.Enabled = true;
                    UI.RadioButtonEmitByCourse.Enabled = true;
                }
            }
        }
        /// <summary>
        /// Current-day-only options are enabled exactly when Current day is checked, and the
        /// check-card options need both current day and printer output.
        /// </summary>
        public void DaysCheckedChanged()
        {
            bool cd = UI.RadioButtonCurrentDay.Checked;
            UI.RadioButtonPrintStartListByCourses.Enabled = cd;
            UI.RadioButtonByStartNumber.Enabled = cd;
            UI.RadioButtonByStarttimes.Enabled = cd;
            UI.RadioButtonPrintLoanCardHolders.Enabled = cd;

            if (cd && !UI.RadioButtonHtml.Checked)
            {
                UI.RadioButtonEmitByCourse.Enabled = true;
                UI.RadioButtonEmitCheckmarks.Enabled = true;
            }
            else
            {
                UI.RadioButtonEmitByCourse.Enabled = false;
                UI.RadioButtonEmitCheckmarks.Enabled = false;
            }

            if (!cd)
            {
                // emit and current-day-only prints cannot be selected in all days mode
                if (UI.RadioButtonEmitByCourse.Checked || UI.RadioButtonEmitCheckmarks.Checked || 
                    UI.RadioButtonPrintStartListByCourses.Checked || UI.RadioButtonByStartNumber.Checked ||
                    UI.RadioButtonByStarttimes.Checked || UI.RadioButtonPrintLoanCardHolders.Checked)
                {
                    // Moves the selection to competitors by categories, which is available in both
                    // day modes.
                    UI.RadioButtonCompetitorsByCategories.Checked = true;
                }
            }
        }
        /// <summary>
        /// Saves "1" or "0" under NEW_PAGE; failures are only logged, so the box can change without
        /// the setting being saved.
        /// </summary>
        public void CheckBoxNewPageCheckedChanged()
        {
            try
            {
                Settings settings = new Settings();
                Section section = settings.GetSection("PRINT_SETTINGS");
                string val = "0";
                if (UI.CheckBoxNewPage.Checked)
                    val = "1";
                section.SetEntryValue("NEW_PAGE", val);
            }
            catch (Exception ex)
            {
                Log("CheckBoxNewPageCheckedChanged", ex);
            }
        }
        /// <summary>
        /// On check, offers the stored custom title for editing, or the formatted competition
        /// header if none is stored. Accepted text is saved and put into the static
        /// GLOBAL_PRINT_HEADER_TEXT read by PrintHandler; cancel unchecks the box without setting
        /// it. On uncheck the global text is cleared, but the stored text is kept for next time.
        /// </summary>
        public void CheckBoxOwnPrintTitleCheckedChanged()
        {
            try
            {
                if (UI.CheckBoxOwnPrintTitle.Checked)
                {
                    Settings settings = new Settings();
                    Section section = settings.GetSection("PRINT_SETTINGS");
                    string text = section.GetEntryValue("PRINT_SETTINGS_OWN_HEADER", "");
                    if (text == "")
                    {
                        text = PrintingEngine.PrintHandler.FormatPrintHeader(UI.Db.GetCompetition());
                    }
                    var ipdlg = new UtilityClasses.InputDialog("");
                    ipdlg.InputValue = text;
                    if (ipdlg.ShowDialog() == DialogResult.Cancel)
                    {
                        UI.CheckBoxOwnPrintTitle.Checked = false;
                        return;
                    }
                    text = ipdlg.InputValue;
                    section.SetEntryValue("PRINT_SETTINGS_OWN_HEADER", text);
                    PrintingEngine.PrintHandler.GLOBAL_PRINT_HEADER_TEXT = text;
                }
                else
                {
                    PrintingEngine.PrintHandler.GLOBAL_PRINT_HEADER_TEXT = "";
                }
            }
            catch (Exception ex)
            {
                Log("CheckBoxOwnPrintTitleCheckedChanged", ex);
            }

        }
        /// <summary>
        /// Any stored value other than "0" checks the box, and a missing entry defaults to "0", so
        /// unchecked.
        /// </summary>
        public void LoadNewPageCheckbox()
        {
            try
            {
                Settings settings = new Settings();
                Section section = settings.GetSection("PRINT_SETTINGS");
                string val = section.GetEntryValue("NEW_PAGE", "0");
                if (val == "0")
                    UI.CheckBoxNewPage.Checked = false;
                else
                    UI.CheckBoxNewPage.Checked = true;
            }
            catch (Exception ex)
            {
                Log("LoadNewPageCheckbox", ex);
            }
        }

        /// <summary>
        /// Only the shared engine is updated; the check-list engine is created fresh for each job
        /// in DoPrint.
        /// </summary>
        public void UpdateUserRightsOwner(string userRightsOwner)
        {
            if (printEngine != null)
            {
                printEngine.UpdateUserRightsOwner(userRightsOwner);
            }
        }
        /// <summary>
        /// Looks up a localized text by resource name through the main form.
        /// </summary>
        private string GetString(string name)
        {
            return UI.GetString(name);
        }
    }
}
