/*
 * Drives the print tab of the pre-race main form: it turns the form's option-button selection into
 * one PrintHandler call, then shows the shared PrintEngine's content as a preview or a print
 * dialog, or writes it to an HTML file. DoPrint is the central dispatcher used by every output
 * path. It resets the engine, builds a PrintHandler over the database and the loaded layouts,
 * fills the engine, and returns a string. The callers read that string either as a sentinel
 * (cancel, or no header and footer) or, for HTML, as the title passed to PrintToHtml.
 * SetCompetitionType stores the competition type, which later decides whether relay questions are
 * asked and which options are visible. The checkbox handlers store the new-page flag and the
 * user's own header text in the PRINT_SETTINGS section.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ObriRio.PrintingEngine;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using ObriRio.UtilityClasses;
using ObriRio.SettingsHandler;
using Microsoft.VisualBasic.FileIO;
using ObriRio.DataAccessLayer;
using ObriRio.CommunicationClasses;
using ObriRio.PreRaceClient.Engines;

namespace ObriRio.PreRaceClient.Tabs
{
    /// <summary>
    /// One PrintEngine instance lives as long as the tab, and every preview, print or HTML run
    /// refills that same instance through DoPrint.
    /// </summary>
    public class PrintsTab : PreRaceClientTabBase
    {
        /// <summary>
        /// Returned by DoPrint when the user closes a category picker or the backup label dialog.
        /// It is also returned after the printer check list has already shown its own output. Every
        /// caller returns at once on it, without touching printEngine again.
        /// </summary>
        private const string CANCEL_PRINT_RETVAL = "CANCEL_PRINT";
        /// <summary>
        /// Returned only by the backup label branch of DoPrint; the preview and print paths then
        /// switch off the engine's header and footer for that run.
        /// </summary>
        private const string NO_HEADER_AND_FOOTER_RETVAL = "NO_HEADER_AND_FOOTER";

        /// <summary>
        /// Filled in the constructor so that SetPrints can move these three buttons back after the
        /// relay layout has shifted them.
        /// </summary>
        private Point originalRadioButtonByCategoriesAlphabeticalLocation;
        private Point originalRadioButtonByCategoryNumberLocation;
        private Point originalRadioButtonPrintStartListByCoursesLocation;

        private MainForm parent;
        private Font currentFont;
        private PrintEngine printEngine;
        /// <summary>
        /// Stays 1 until SetCompetitionType is called. The value 3 makes IsRelay prompt and return
        /// true, and it is passed as the relay flag to several PrintHandler calls in DoPrint.
        /// </summary>
        private int competitionType = 1;

        /// <summary>
        /// Key = Competition type.
        /// Value = Dictionary, of which
        ///     Key = number of competitors per page (map)
        ///     Value = 1D array containing lengths of each part in page, in points.
        /// </summary>
        private Dictionary<string, Dictionary<int, int[]>> printLayouts;

        public PrintsTab(MainForm parent)
            : base(parent)
        {
            this.parent = parent;
            // Pushed into the engine before each preview and printer run, and replaced when the
            // user picks a font in ButtonFontClick.
            currentFont = new Font("Arial", 12);
            // The preview, page settings, printer and user-rights methods check printEngine for
            // null before using it.
            printEngine = PrintEngine.CreateManualPrinterEngine(Application.StartupPath, UI.UserRightsOwner, parent);

            // The three layout files are read one after another into the same dictionary. That
            // dictionary is passed to each PrintHandler that DoPrint creates.
            printLayouts = new Dictionary<string, Dictionary<int, int[]>>();
            Utilities.ReadPrintLayouts(Application.StartupPath + @"\print_layouts.xml", printLayouts);
            Utilities.ReadPrintLayouts(Application.StartupPath + @"\print_layouts_relay.xml", printLayouts);
            Utilities.ReadPrintLayouts(Application.StartupPath + @"\backupcard_layout.xml", printLayouts);

            // These must be read before SetPrints(true) ever runs; otherwise the non-relay branch
            // would put the buttons back at their relay positions.
            originalRadioButtonByCategoriesAlphabeticalLocation = UI.RadioButtonByCategoriesAlphabetical.Location;
            originalRadioButtonByCategoryNumberLocation = UI.RadioButtonByCategoryNumber.Location;
            originalRadioButtonPrintStartListByCoursesLocation = UI.RadioButtonPrintStartListByCourses.Location;
        }

        /// <summary>
        /// Returns the field itself, so a caller that changes the dictionary changes the layouts
        /// used by later prints.
        /// </summary>
        public Dictionary<string, Dictionary<int, int[]>> PrintLayouts
        {
            get { return printLayouts; }
        }

        private MainForm UI
        {
            get { return parent; }
        }

        #region Public Methods

        /// <summary>
        /// Unticking the own-title checkbox here leaves the next competition without the custom
        /// header selected.
        /// </summary>
        public void CloseCompetition()
        {
            UI.CheckBoxOwnPrintTitle.Checked = false;
        }

        /// <summary>
        /// Type 2 shows the day choice and type 3 switches to the relay option set; any other value
        /// hides the day choice and restores the individual layout. Example: type 3 gives multiday
        /// false and relay true, so the all-days option is hidden and the individual-only start
        /// lists disappear.
        /// </summary>
        public void SetCompetitionType(int competitionType)
        {
            this.competitionType = competitionType;
            bool multiday = false;
            bool relay = false;

            switch (competitionType)
            {
                case 2:
                    multiday = true;
                    break;
                case 3:
                    relay = true;
                    break;
            }

            SetMultiday(multiday);
            SetPrints(relay);
        }

        #endregion Public Methods


        private void SetMultiday(bool multiday)
        {
            // Current day is checked before the pair can be hidden, so the selection is never left
            // on a hidden all-days option; DoPrint also requires RadioButtonAllDays to be visible
            // before treating it as checked.
            UI.RadioButtonCurrentDay.Checked = true;
            UI.RadioButtonCurrentDay.Visible = multiday;
            UI.RadioButtonAllDays.Visible = multiday;
        }

        /// <summary>
        /// Hides the six start-list options that have no relay branch in DoPrint, and moves the
        /// three start lists that do have one.
        /// </summary>
        private void SetPrints(bool relay)
        {
            UI.RadioButtonByStarttimes.Visible = !relay;
            UI.RadioButtonByStartNumber.Visible = !relay;
            UI.RadioButtonByCategoryStart.Visible = !relay;
            UI.RadioButtonByClubs.Visible = !relay;
            UI.RadioButtonByClubsByCategory.Visible = !relay;
            UI.RadioButtonByClubsByTimes.Visible = !relay;

            // In relay mode the three buttons are stacked one button-height apart under the clubs
            // count button. Example: with that button at (10, 100) and a height of 24, they land
            // at y 124, 148 and 172 with x 10.
            if (relay)
            {
                int Y   = UI.RadioButtonCompetitorsCountByClubs.Location.Y;
                int X   = UI.RadioButtonCompetitorsCountByClubs.Location.X;
                int dY  = UI.RadioButtonByCategoriesAlphabetical.Height;
                UI.RadioButtonByCategoriesAlphabetical.Location = new Point(X, Y + dY);
                UI.RadioButtonByCategoryNumber.Location = new Point(X, Y + 2 * dY);
                UI.RadioButtonPrintStartListByCourses.Location = new Point(X, Y + 3 * dY);
            }
            else 
            {
                // The non-relay case restores the positions captured in the constructor, so
                // switching back from a relay competition undoes the shift.
                UI.RadioButtonByCategoriesAlphabetical.Location = originalRadioButtonByCategoriesAlphabeticalLocation;
                UI.RadioButtonByCategoryNumber.Location = originalRadioButtonByCategoryNumberLocation;
                UI.RadioButtonPrintStartListByCourses.Location = originalRadioButtonPrintStartListByCoursesLocation;
            }

	    }


        //PRINT PREVIEW
        public void ButtonFontClick()
        {
            try
            {
                // The dialog starts from the engine's current font. On OK the choice is kept in
                // currentFont as well, because preview and print reapply currentFont to the engine
                // before every run.
                FontDialog fd = new FontDialog();
                fd.Font = printEngine.PrintFont;

                if (fd.ShowDialog() == DialogResult.OK)
                {
                    currentFont = fd.Font;
                    printEngine.SetFont(currentFont);
                }
            }
            catch (Exception ex)
            {
                // Failures are reported with code 53 and logged; the current font is left
                // unchanged.
                ErrorHandler.ReportError(53, ex);
                Log("ButtonFontClick", ex);
            }
        }

        /// <summary>
        /// Builds the selected print through DoPrint in preview mode and shows the engine's
        /// preview, unless DoPrint returned the cancel sentinel.
        /// </summary>
        public void ButtonPrintPreviewClick()
        {
            if (printEngine == null)
            {
                return;
            }

            printEngine.SetFont(currentFont);

            try
            {
                // The cursor is set back to Default on every exit: after DoPrint returns and in
                // both catch blocks.
                UI.Cursor = Cursors.WaitCursor;
                string retVal = DoPrint(printEngine, PrintMedias.LOCAL_PRINTER, true, UI.Db.GetCompetition().GetTimingAccuracy());
                UI.Cursor = Cursors.Default;

                // Cancel covers a closed picker dialog and the printer check list, which DoPrint
                // has already previewed on its own engine.
                if (retVal == CANCEL_PRINT_RETVAL)
                    return;

                // The flag is set on every run because the engine is reused. Backup labels switch
                // the header and footer off, and the next ordinary print switches them back on.
                if (retVal == NO_HEADER_AND_FOOTER_RETVAL)
                    printEngine.PrintHeaderAndFooter = false;
                else
                    printEngine.PrintHeaderAndFooter = true;

                // Passes the inverse of the new-page checkbox, which DoPrint also hands to the
                // print handler as its open flag.
                printEngine.ShowPreview(!UI.CheckBoxNewPage.Checked);
            }
            catch (InvalidPrinterException)
            {
                UI.Cursor = Cursors.Default;
                Utilities.OkMessageBox(GetString("PRINTER_NOT_INSTALLED.Text"), MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(54, ex);
                Log("ButtonPrintPreviewClick", ex);
            }
        }

        public void ButtonPageSettingsClick()
        {
            if (printEngine == null)
            {
                return;
            }

            try
            {
                // Errors from the engine's page setup dialog are reported with code 55 and logged,
                // and nothing else changes.
                printEngine.ShowPageSettings();
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(55, ex);
                Log("ButtonPageSettingsClick", ex);
            }
        }

        //PRINT
        public void ButtonPrintCompetitorsClick()
        {
            //HTML
            if (UI.RadioButtonHtml.Checked)
            {
                // With HTML output, the emit checkmark option silently does nothing;
                // RadioButtonHtmlCheckedChanged also disables that option while HTML is selected.
                if (UI.RadioButtonEmitCheckmarks.Checked) 
                {
                    return;
                }

                // The target file is chosen before any data is gathered, so cancelling the save
                // dialog costs no database work.
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = GetString("HTML_FILTER.Text");

                if (dlg.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }

                string retVal = "";

                try
                {
                    UI.Cursor = Cursors.WaitCursor;
                    // Runs with preview false. Apart from the cancel sentinel, the returned string
                    // becomes the title argument of PrintToHtml below.
                    retVal = DoPrint(printEngine, PrintMedias.HTML, false, UI.Db.GetCompetition().GetTimingAccuracy());
                    UI.Cursor = Cursors.Default;

                    if (retVal == CANCEL_PRINT_RETVAL)
                        return;
                }
                catch (Exception ex)
                {
                    UI.Cursor = Cursors.Default;
                    ErrorHandler.ReportError(56, ex);
                    Log("ButtonPrintCompetitorsClick", ex);
                    // After a failure while building content, the method returns without writing
                    // any file.
                    return;
                }

                try
                {
                    // The HTML header holds the competition name, short date, place and organizer,
                    // each added with the same 0 and 100 arguments. A failure here is only traced
                    // and logged, and the file is still written without it.
                    PrintElement header = new PrintElement(null);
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
                    fileName = dlg.FileName;
                    // The stylesheet path is built from the application startup folder, next to
                    // the layout files.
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
                        // fileName is set before PrintToHtml is called, so a partly written file
                        // is deleted after a failure; a failure of the delete itself is only
                        // logged.
                        if (fileName != "")
                            FileSystem.DeleteFile(fileName);
                    }
                    catch (Exception ex2)
                    {
                        Log("ButtonPrintCompetitorsClick", ex2);
                    }
                }

                return;
            }

            //PRINTER
            if (printEngine == null)
            {
                return;
            }

            printEngine.SetFont(currentFont);

            try
            {
                UI.Cursor = Cursors.WaitCursor;
                string retVal = DoPrint(printEngine, PrintMedias.LOCAL_PRINTER, false, UI.Db.GetCompetition().GetTimingAccuracy());
                UI.Cursor = Cursors.Default;

                if (retVal == CANCEL_PRINT_RETVAL)
                    return;

                if (retVal == NO_HEADER_AND_FOOTER_RETVAL)
                    printEngine.PrintHeaderAndFooter = false;
                else
                    printEngine.PrintHeaderAndFooter = true;

                printEngine.ShowPrintDialog(!UI.CheckBoxNewPage.Checked);
            }
            catch (InvalidPrinterException)
            {
                UI.Cursor = Cursors.Default;
                Utilities.OkMessageBox(GetString("PRINTER_NOT_INSTALLED.Text"), MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(58, ex);
                Log("ButtonPrintCompetitorsClick", ex);
            }

            return;
        }

        /// <summary>
        /// Asks whether to print by courses, if there are multi-course categories today,
        /// but asks only once.
        /// </summary>
        /// <param name="allDays"></param>
        /// <returns></returns>
        private bool GetPrintMultiCourses(bool allDays)
        {
            // For all days the question is never asked and multi-course printing is off.
            if (allDays)
                return false;

            // Walks the current day's categories and stops at the first subcategory with more than
            // one course. There it asks a single Yes/No question and returns the answer directly,
            // so one call asks at most once. Example: if category A has one course and the second
            // subcategory of B has two courses, the question is asked there and Yes returns true.
            Category[] cats = UI.Db.GetCategoriesOfCurrentDay();
            if (cats != null)
            {
                foreach (Category cat in cats)
                {
                    if (cat.SubCategories.Count > 1)
                    {
                        foreach (SubCategory subCat in cat.SubCategories.Values)
                        {
                            Course[] courses = UI.Db.GetCoursesOfSubcategory(subCat.Id);
                            if (courses != null && courses.Length > 1)
                            {
                                if (Utilities.MessageBox(GetString("PRINT_COURSES.Text"),
                                     MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                    return false;
                                else
                                    return true;
                            }
                        }
                    }
                    else
                    {
                        // With a single subcategory, only that subcategory's courses are looked
                        // up.
                        Course[] courses = UI.Db.GetCoursesOfSubcategory(cat.SubCategories.Values[0].Id);
                        if (courses != null && courses.Length > 1)
                        {
                            if (Utilities.MessageBox(GetString("PRINT_COURSES.Text"),
                                 MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                return false;
                            else
                                return true;
                        }
                    }
                }
            }

            // False when no category was found or no subcategory has more than one course.
            return false;
        }

        private bool IsRelay(out bool printLegs)
        {
            // printLegs is false for every non-relay type.
            printLegs = false;

            // Only type 3 counts as relay. The running-order question is asked on each call, and
            // the answer only sets printLegs; the method returns true whether the user says Yes or
            // No.
            if (competitionType == 3)
            {
                if (Utilities.MessageBox(
                    GetString("CONFIRM_RUNNING_ORDER_PRINT.Text"),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question)
                == DialogResult.Yes)
                {
                    printLegs = true;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the option buttons in a fixed order, and the first checked one decides the print.
        /// It returns a title for the HTML path, an empty string for prints without a title, or one
        /// of the two sentinels. If no known option is checked, it throws.
        /// </summary>
        private string DoPrint(PrintEngine engine, PrintMedias media, bool preview, Competition.TimingAccuracy timingAccuracy)
        {
            // allDays also requires the all-days option to be visible. A Checked state left over
            // from an earlier multiday competition is therefore ignored after SetCompetitionType
            // hides the option.
            bool open = UI.CheckBoxNewPage.Checked;
            bool allDays = UI.RadioButtonAllDays.Visible && UI.RadioButtonAllDays.Checked;

            // The shared engine is reset at the start of each run before the handler fills it.
            engine.Reset();
            PrintParameters parameters;
            // This handler gets the tab's engine, database, chosen medium, language, startup path,
            // layouts and timing accuracy; the check list branch builds its own handler instead.
            PrintHandler printHandler = new PrintHandler(engine, UI.Db, media, UI.LanguageCode, Application.StartupPath, null, printLayouts, timingAccuracy);

            //Competitors by categories
            if (UI.RadioButtonCompetitorsByCategories.Checked)
            {
                // A null result from the category picker means the user cancelled, and it becomes
                // the cancel sentinel.
                Category[] categories = UI.GetCategoriesFromUser(UI.RadioButtonAllDays.Visible && UI.RadioButtonAllDays.Checked);
                if (categories == null)
                    return CANCEL_PRINT_RETVAL;

                bool printLegs;
                // The relay parameters take the running-order choice instead of the all-days flag.
                if (IsRelay(out printLegs))
                {
                    parameters = PrintParameters.CreateForPrintTeamsByCategories(
                        open,
                        printLegs,
                        categories
                        );
                }
                else
                {
                    parameters = PrintParameters.CreateForPrintCompetitorsByCategories(
                            open,
                            UI.RadioButtonAllDays.Visible && UI.RadioButtonAllDays.Checked,
                            categories
                            );
                }

                printHandler.PrintCompetitorsByCategories(
                        parameters
                        );

                // Both the categories and the clubs count prints return the competitor count
                // title.
                return GetString("PRINT_TITLE_COMPETITOR_COUNT.Text");
            }

            //Competitors count by clubs
            if (UI.RadioButtonCompetitorsCountByClubs.Checked)
            {
                bool printLegs;
                if (IsRelay(out printLegs))
                {
                    parameters = PrintParameters.CreateForPrintTeamsByClubs(
                        open,
                        printLegs);
                 }
                 else
                 {
                     parameters = PrintParameters.CreateForPrintCompetitorsByClubs(
                        open,
                        UI.RadioButtonAllDays.Visible && UI.RadioButtonAllDays.Checked);
                 }

                printHandler.PrintCompetitorsByClubs(
                    parameters);

                return GetString("PRINT_TITLE_COMPETITOR_COUNT.Text");
            }

            //Start list by categories, alphabetical order
            if (UI.RadioButtonByCategoriesAlphabetical.Checked)
            {
                Category[] categories = UI.GetCategoriesFromUser(UI.RadioButtonAllDays.Visible && UI.RadioButtonAllDays.Checked);
                if (categories == null)
                    return CANCEL_PRINT_RETVAL;

                bool printLegs;
                // Relay case
                if (IsRelay(out printLegs))
                {
                    bool printMultiCourses = false;

                    // The relay branch passes false, so for relays the multi-course question is
                    // based on the current day's categories.
                    printMultiCourses = GetPrintMultiCourses(false);

                    parameters = PrintParameters.CreateForPrintTeamStartListByCategoryAlphabetical(
                        open,
                        printMultiCourses,
                        categories,
                        printLegs,
                        UI.Db.GetCompetition().StartTime
                    );
                }
                // Individual competition
                else
                {
                    // For an individual competition, GetPrintMultiCourses gets allDays, so the
                    // question is skipped when all days are selected.
                    parameters = PrintParameters.CreateForPrintStartListByCategoryAlphabetical(
                            open,
                            GetPrintMultiCourses(allDays),
                            categories,
                            allDays,
                            UI.Db.GetCompetition().StartTime
                            );
                }

                printHandler.PrintStartListByCategory(
                    parameters    
                    );
                return GetString("PRINT_TITLE_STARTLIST.Text");
            }

            //Start list by categories, competition number order
            if (UI.RadioButtonByCategoryNumber.Checked)
            {
                Category[] categories = UI.GetCategoriesFromUser(UI.RadioButtonAllDays.Visible && UI.RadioButtonAllDays.Checked);
                if (categories == null)
                    return CANCEL_PRINT_RETVAL;

                bool printLegs;
                // Relay case
                if (IsRelay(out printLegs))
                {
                    bool printMultiCourses = false;

                    printMultiCourses = GetPrintMultiCourses(false);

                    parameters = PrintParameters.CreateForPrintTeamStartListByCategoryCompetitionNumberOrder(
                        open,
                        printMultiCourses,
                        categories,
                        printLegs,
                        UI.Db.GetCompetition().StartTime);
                }
                // Individual competition
                else
                {
                    parameters = PrintParameters.CreateForPrintStartListByCategoryCompetitionNumberOrder(
                        open,
                        GetPrintMultiCourses(allDays),
                        categories,
                        allDays,
                        UI.Db.GetCompetition().StartTime
                        );
                }
                printHandler.PrintStartListByCategory(
                    parameters
                    );

                return GetString("PRINT_TITLE_STARTLIST.Text");
            }

            //Start list by category's starttimes
            if (UI.RadioButtonByCategoryStart.Checked)
            {
                Category[] categories = UI.GetCategoriesFromUser(UI.RadioButtonAllDays.Visible && UI.RadioButtonAllDays.Checked);
                if (categories == null)
                    return CANCEL_PRINT_RETVAL;

                // Start times by category have no relay branch; SetPrints hides this option for
                // relays.
                printHandler.PrintByCategoryStart(open, GetPrintMultiCourses(allDays), categories, allDays);
                return GetString("PRINT_TITLE_STARTLIST.Text");
            }

            //Start list by clubs
            if (UI.RadioButtonByClubs.Checked)
            {
                // The second argument picks the club grouping: 0 here, 1 for by category and 2 for
                // by start times, matching the three club options.
                printHandler.PrintByClubs(open, 0, UI.RadioButtonAllDays.Visible && UI.RadioButtonAllDays.Checked);
                return GetString("PRINT_TITLE_STARTLIST.Text");
            }

            //Start list by clubs by category
            if (UI.RadioButtonByClubsByCategory.Checked)
            {
                printHandler.PrintByClubs(open, 1, UI.RadioButtonAllDays.Visible && UI.RadioButtonAllDays.Checked);
                return GetString("PRINT_TITLE_STARTLIST.Text");
            }

            //Start list by clubs by starttimes
            if (UI.RadioButtonByClubsByTimes.Checked)
            {
                printHandler.PrintByClubs(open, 2, UI.RadioButtonAllDays.Visible && UI.RadioButtonAllDays.Checked);
                return GetString("PRINT_TITLE_STARTLIST.Text");
            }
            
            //Start list by common start times
            if (UI.RadioButtonByStarttimes.Checked)
            {
                // The picker is called with false, so the common start time list always uses the
                // current day's categories; DaysCheckedChanged disables this option for all days.
                Category[] categories = UI.GetCategoriesFromUser(false);
                if (categories == null)
                    return CANCEL_PRINT_RETVAL;

                printHandler.PrintStartlistByStartimes(open, categories, null,UI.Db.GetCompetition().StartTime);
                return GetString("PRINT_TITLE_STARTLIST.Text");
            }

            //Start list by Order of Arrival (competition number order)
            if (UI.RadioButtonByStartNumber.Checked)
            {
                printHandler.PrintAllCompetitors();
                return GetString("PRINT_TITLE_STARTLIST.Text");
            }
            
            //Start list by courses
            if (UI.RadioButtonPrintStartListByCourses.Checked)
            {
                printHandler.PrintStartListByCourses(open);
                return GetString("PRINT_TITLE_STARTLIST.Text");
            }

            //Category info
            if (UI.RadioButtonCategoryInfo.Checked)
            {
                // Category info returns an empty title; the relay flag is derived from
                // competitionType.
                printHandler.PrintCategoryInfo(UI.RadioButtonAllDays.Visible && UI.RadioButtonAllDays.Checked, competitionType == 3);
                return "";
            }

            //Card list
            if (UI.RadioButtonCardCount.Checked)
            {
                printHandler.PrintCardCount(UI.RadioButtonAllDays.Visible && UI.RadioButtonAllDays.Checked);
                return GetString("PRINT_TITLE_CARDCOUNT.Text");
            }

            //Summary
            if (UI.RadioButtonSummary.Checked)
            {
                printHandler.PrintSummaryByClubs(UI.RadioButtonAllDays.Visible && UI.RadioButtonAllDays.Checked, competitionType == 3);
                return GetString("PRINT_TITLE_SUMMARY.Text");
            }

            //Loan card holders
            if (UI.RadioButtonPrintLoanCardHolders.Checked)
            {
                printHandler.PrintLoanCardHolders(open, competitionType == 3);
                return GetString("PRINT_TITLE_LOANED_CARDS.Text");
            }

            //Check list
            if (UI.RadioButtonPrintCompetitionCheckList.Checked)
            {
                // On the local printer, the check list uses its own A4 engine (created with the
                // argument 10) and a handler with no database and no layouts. Its output is shown
                // here, and the cancel sentinel keeps the caller from showing the shared engine
                // too. For HTML it goes through the normal handler.
                if (media == PrintMedias.LOCAL_PRINTER)
                {
                    PrintEngine checklistEngine = PrintEngine.CreateManualFixedMarginsA4Engine(
                        Application.StartupPath, 10);

                    PrintHandler checklistEnginePrintHandler = new PrintHandler(checklistEngine, null, PrintMedias.LOCAL_PRINTER, UI.LanguageCode, Application.StartupPath, null, null, timingAccuracy);
        
                    checklistEnginePrintHandler.PrintCheckList();

                    // The preview argument of DoPrint is used only in this branch.
                    if (preview)
                    {
                        checklistEngine.ShowPreview(false);
                    }
                    else
                    {
                        checklistEngine.ShowPrintDialog(false);
                    }

                    //Return CANCEL_PRINT to cancel doPrint after the call to engine methods in the end of doPrint!
                    return CANCEL_PRINT_RETVAL; 
                }

                printHandler.PrintCheckList();
                return GetString("PRINT_TITLE_CHECKLIST.Text");

            }

            //Emit & checkmarks
            if (UI.RadioButtonEmitCheckmarks.Checked)
            {
                // A selected index below 1, meaning the first entry or no selection, prints cards
                // for all categories; otherwise the selected item is cast to Category and printed
                // alone.
                if (UI.ComboBoxEmitCourses.SelectedIndex < 1)
                    printHandler.PrintCheckCardsOfCategories(null);
                else
                {
                    Category category = (Category)UI.ComboBoxEmitCourses.SelectedItem;
                    printHandler.PrintCheckCard(category);
                }
                return "";
            }

            //Emit card by course
            if (UI.RadioButtonEmitByCourse.Checked)
            {
                // Same rule for courses: index 0 or no selection prints cards for every course,
                // and any other entry is cast to Course.
                if (UI.ComboBoxEmitSpikes.SelectedIndex < 1)
                    printHandler.PrintCheckCardsOfCourses();
                else
                {
                    Course course = (Course)UI.ComboBoxEmitSpikes.SelectedItem;
                    printHandler.PrintCheckCard(course);
                }
                return "";
            }

            //Backup labels
            if (UI.RadioButtonEmitBackupCards.Checked)
            {
                // The backup label form gets the relay flag and the main form, and is translated
                // through ChangeLanguage before it is shown; cancelling it returns the cancel
                // sentinel.
                var dlg = new Forms.BackupLabelSettingsForm(competitionType == 3, UI);

                UI.ChangeLanguage(dlg);

                if (dlg.ShowDialog() == DialogResult.Cancel)
                    return CANCEL_PRINT_RETVAL;

                // The label content is resolved from the database in the sort order chosen in the
                // form, with the main form passed in twice.
                var content = BackupLabelPrinterContentProvider.ResolveContent(
                    UI.Db,
                    dlg.SortType,
                    UI,
                    UI);

                printHandler.PrintBackupLabels(
                    content,
                    dlg.Settings,
                    UI);

                // Backup labels are the only print that asks the caller to turn off the header and
                // footer.
                return NO_HEADER_AND_FOOTER_RETVAL;
            }
            
            // Reached only when none of the known options is checked.
            throw new Exception("Unknown print type");
        }

        public void RadioButtonHtmlCheckedChanged()
        {
            // Choosing HTML disables page settings, font and preview, since the HTML path uses
            // none of them.
            if (UI.RadioButtonHtml.Checked)
            {
                UI.ButtonPageSettings.Enabled = false;
                UI.ButtonFont.Enabled = false;
                UI.ButtonPrintPreview.Enabled = false;				
                
                //s.e. can't print to html (a *weird* thing with PrintHandlerIndividual.CallPrintToNewColumn)
                //or emit and backup cards
                if (UI.RadioButtonEmitByCourse.Checked || UI.RadioButtonEmitCheckmarks.Checked)
                    UI.RadioButtonByStarttimes.Checked = true;

                UI.RadioButtonEmitCheckmarks.Enabled = false;
                UI.RadioButtonEmitByCourse.Enabled = false;
           }
        }

        public void RadioButtonPrinterCheckedChanged()
        {
            // Choosing the printer re-enables the three buttons, but enables the emit options only
            // for the current day; this matches the rule in DaysCheckedChanged.
            if (UI.RadioButtonPrinter.Checked)
            {
                UI.ButtonPageSettings.Enabled = true;
                UI.ButtonFont.Enabled = true;
                UI.ButtonPrintPreview.Enabled = true;

                if (UI.RadioButtonCurrentDay.Checked)
                {
                    UI.RadioButtonEmitCheckmarks.Enabled  = true;
                    UI.RadioButtonEmitByCourse.Enabled = true;
                }
            }
        }

        public void DaysCheckedChanged()
        {
            // The by-courses, start number, start times and loan card options are enabled only for
            // the current day.
            bool currentDay = UI.RadioButtonCurrentDay.Checked;

            UI.RadioButtonPrintStartListByCourses.Enabled = currentDay;
            UI.RadioButtonByStartNumber.Enabled = currentDay;
            UI.RadioButtonByStarttimes.Enabled = currentDay;
            UI.RadioButtonPrintLoanCardHolders.Enabled = currentDay;
            
            // Emit card preparation cannot be printed for all days'
            // Is disabled from code when "Print to Html" is selected, since it's impossible with current print engine
            if (currentDay && !UI.RadioButtonHtml.Checked)
            {
                UI.RadioButtonEmitByCourse.Enabled = true;
                UI.RadioButtonEmitCheckmarks.Enabled = true;
            }
            else
            {
                UI.RadioButtonEmitByCourse.Enabled = false;
                UI.RadioButtonEmitCheckmarks.Enabled = false;
            }
            
            //s.e. emit cards and startlist by courses can only be printed for current day
            if (!currentDay)
            {
                // If an option that works only for the current day is selected when all days are
                // chosen, the selection falls back to competitors by categories.
                if (UI.RadioButtonEmitByCourse.Checked ||
                    UI.RadioButtonEmitCheckmarks.Checked ||
                    UI.RadioButtonPrintStartListByCourses.Checked ||
                    UI.RadioButtonByStartNumber.Checked ||
                    UI.RadioButtonByStarttimes.Checked ||
                    UI.RadioButtonPrintLoanCardHolders.Checked)
                {
                    UI.RadioButtonCompetitorsByCategories.Checked = true;
                }
            }
        }      
        #region SETTINGS

        public void CheckBoxNewPageCheckedChanged()
        {
            try
            {
                // The flag is written as "1" or "0" under NEW_PAGE in PRINT_SETTINGS;
                // LoadNewPageCheckbox reads it back.
                Settings settings = new Settings();
                Section section = settings.GetSection("PRINT_SETTINGS");
                string val = "0";
                if (UI.CheckBoxNewPage.Checked)
                    val = "1";

                section.SetEntryValue("NEW_PAGE", val);
            }
            catch (Exception ex)
            {
                Log("CheckBoxNewPageCheckedChanged",ex);
            }
        }

        public void CheckBoxOwnPrintTitleCheckedChanged()
        {
            try
            {
                // Ticking opens an editor seeded with the saved header, or, when none is saved,
                // with the header PrintHandler formats from the competition. Cancelling unticks
                // the box and saves nothing.
                if (UI.CheckBoxOwnPrintTitle.Checked)
                {
                    Settings settings = new Settings();
                    Section section = settings.GetSection("PRINT_SETTINGS");
                    string sectionText = section.GetEntryValue("PRINT_SETTINGS_OWN_HEADER", "");
                    if (sectionText == "")
                    {
                        Competition competition = UI.Db.GetCompetition();
                        sectionText = PrintHandler.FormatPrintHeader(competition);
                    }

                    InputDialog dlg = new InputDialog("");
                    dlg.InputValue = sectionText;
                    if (dlg.ShowDialog() == DialogResult.Cancel)
                    {
                        UI.CheckBoxOwnPrintTitle.Checked = false;
                        return;
                    }

                    sectionText = dlg.InputValue;
                    section.SetEntryValue("PRINT_SETTINGS_OWN_HEADER", sectionText);
                    // The static GLOBAL_PRINT_HEADER_TEXT is set on PrintHandler itself, not on
                    // one handler instance; unticking the box resets it to an empty string.
                    PrintHandler.GLOBAL_PRINT_HEADER_TEXT = sectionText;
                }
                else
                {
                    PrintHandler.GLOBAL_PRINT_HEADER_TEXT = "";
                }
            }
            catch (Exception ex)
            {
                Log("CheckBoxOwnPrintTitleCheckedChanged",ex);
            }

        }


        #endregion

        public void LoadNewPageCheckbox()
        {
            try
            {
                Settings settings = new Settings();
                Section section = settings.GetSection("PRINT_SETTINGS");
                // A missing entry defaults to "0". Any stored value other than "0" ticks the
                // checkbox.
                string val = section.GetEntryValue("NEW_PAGE", "0");
                if (val == "0")
                    UI.CheckBoxNewPage.Checked = false;
                else
                    UI.CheckBoxNewPage.Checked = true;
            }
            catch (Exception ex)
            {
                Log("LoadNewPageCheckbox",ex);
            }
        }

        public void UpdateUserRightsOwner(string userRightsOwner)
        {
            // When the engine was not created, the new rights owner is not forwarded anywhere.
            if (printEngine != null)
            {
                printEngine.UpdateUserRightsOwner(userRightsOwner);    
            }
        }

        private string GetString(string name)
        {
            // Text lookups go through the main form, so the tab shows the form's current language.
            return UI.GetString(name);
        }
    }
}
