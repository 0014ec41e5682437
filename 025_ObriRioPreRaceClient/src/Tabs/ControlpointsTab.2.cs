/*
 * Runs the control-point tab of the pre-race form: it shows or hides the multiday copy button and
 * loads, removes, imports and copies control codes. Grid work goes to the form's
 * ControlAndPunchcodesGrid and database work to its Db. Slow steps run under a wait cursor, and
 * the default cursor is put back before messages and on failure. Errors are reported through
 * ErrorHandler with a numeric code. Import checks the chosen file and may clear the current codes,
 * then ImportCodes adds only codes that are not already present. Removal first makes sure that no
 * course uses the selected codes, and only then asks for confirmation.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Tabs
{
    class ControlpointsTab
    {
        private MainForm parent;

        public ControlpointsTab(MainForm parent)
        {
            this.parent = parent;
        }


        private MainForm UI
        {
            get
            {
                return parent;
            }
        }

        public void SetMultiday(bool multiday)
        {
            UI.ButtonCopyControlpointsToDays.Visible = multiday;
        }


        public void CopyControlpointsToDays()
        {
            try
            {
                int[] dayIds = null;

                int dayCount = UI.Db.GetDayCount();
                // With fewer than two days there is no other day to copy to, so the method does
                // nothing.
                if (dayCount < 2)
                {
                    return;
                }

                // With exactly two days the target is simply the other day: if the current day is
                // 2, dayIds becomes {1}, otherwise {2}.
                if (dayCount == 2)
                {
                    dayIds = new int[] { 2 };

                    if (Database.CurrentCompetitionDay.CompetitionDay == 2)
                    {
                        dayIds[0] = 1;
                    }
                }
                else
                {
                    // With three or more days the user picks the target days, and Cancel leaves
                    // everything unchanged.
                    DaySelectionForm form = new DaySelectionForm(dayCount, UI);
                    UI.ChangeLanguage(form);
                    if (form.ShowDialog() == DialogResult.Cancel)
                    {
                        return;
                    }

                    dayIds = form.CompetitionIds;
                }

                UI.Cursor = Cursors.WaitCursor;

                UI.ControlAndPunchcodesGrid.CopySelectedToOtherDays(dayIds);

                UI.Cursor = Cursors.Default;

            }
            catch (Exception ex)
            {
                // The cursor is reset here because the success message and the focus change after
                // the try block run only when no exception occurred.
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(166, ex);
                return;
            }

            Utilities.OkMessageBox(UI.GetString("READY.Text"), MessageBoxIcon.Information);
            UI.ControlAndPunchcodesGrid.Focus();
        }
        
        /// <summary>
        /// Returns false after the error has been reported, so the caller can react to a failed
        /// load.
        /// </summary>
        public bool LoadControlPoints()
        {
            try
            {                
                UI.ControlAndPunchcodesGrid.LoadGrid();
            }
            catch (Exception ex)
            {
                ErrorHandler.ReportError(10, ex);
                return false;
            }
            return true;
        }

        public void RemoveControlcode()
        {
            // A null result from the grid ends the method before the cursor or any dialog is
            // touched.
            string[] selectedCodes = UI.ControlAndPunchcodesGrid.GetSelectedControlCodes();
            if (selectedCodes == null)
            {
                return;
            }

            UI.Cursor = Cursors.WaitCursor;

            // The link check runs before the confirmation prompt, so the user is never asked to
            // confirm a removal that would be refused.
            if (IsControlpointLinked(selectedCodes))
            {
                UI.Cursor = Cursors.Default;
                Utilities.OkMessageBox(UI.GetString("CANNOT_REMOVE_CONTROLCODE.Text"), MessageBoxIcon.Information);
                return;
            }

            UI.Cursor = Cursors.Default;

            if (Utilities.MessageBox(UI.GetString("CONFIRMATION_REMOVE_CONTROLCODE.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            UI.Cursor = Cursors.WaitCursor;

            try
            {
                UI.ControlAndPunchcodesGrid.RemoveSelectedControlpoints();
            }
            catch (Exception ex)
            {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(17, ex);
                return;
            }

            UI.Cursor = Cursors.Default;
        }

        public void Import()
        {                        
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = UI.GetString("EDB_FILTER.Text");
            fileDialog.CheckFileExists = true;
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                // The comparison ignores case, so the competition file that is open now cannot be
                // chosen as the import source.
                if (fileDialog.FileName.ToLower() == UI.CurrentDatabasePath.ToLower())
                {
                    Utilities.OkMessageBox(UI.GetString("CURRENT_COMPETITION.Text"), MessageBoxIcon.Error);
                    return;
                }

                bool removeCurrent = false;
                // The user is asked only when the grid has more than two rows. Yes clears the
                // existing codes before the import, No merges the new codes with them, and Cancel
                // stops the import.
                if (UI.ControlAndPunchcodesGrid.Rows.Count > 2)
                {
                    DialogResult result = Utilities.MessageBox(UI.GetString("CONFIRMATION_REMOVE_CODES.Text"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (result == DialogResult.Cancel)
                    {
                        return;
                    }
                    else if (result == DialogResult.Yes)
                    {
                        removeCurrent = true;
                    }
                }

                CompetitionDatabase db = new CompetitionDatabase(fileDialog.FileName);
                // Source databases with a revision below 14 are rejected before anything is read
                // from them.
                if (db.getDatabaseRevision() < 14)
                {
                    Utilities.OkMessageBox(UI.GetString("TOO_OLD_VERSION.Text"), MessageBoxIcon.Information);
                    return;
                }

                // Only single-day source competitions are accepted, because codes are read from
                // the source's current day alone.
                if (db.GetDayCount() > 1)
                {
                    Utilities.OkMessageBox(UI.GetString("CANNOT_IMPORT_CODES_FROM_MULTIDAY_COMPETITION.Text"), MessageBoxIcon.Information);
                    return;
                }

                if (!ImportCodes(fileDialog.FileName, removeCurrent))
                {
                    Utilities.OkMessageBox(UI.GetString("CODE_IMPORT_FAILED.Text"), MessageBoxIcon.Information);
                }

                // The reload runs even when ImportCodes returned false, so the grid shows any
                // removal that ImportCodes had already done.
                UI.ControlAndPunchcodesGrid.LoadGrid();
                UI.ControlAndPunchcodesGrid.ControlcodesModified = true;
            }
        }

        /// <summary>
        /// If removal was requested and fails, false is returned before anything is added.
        /// Otherwise the source's current-day control points are filtered against the open database
        /// and added in one call. Example: the source has 31, 32 and 33, and 32 already exists;
        /// then 31 and 33 are added, a notice is shown and true is returned.
        /// </summary>
        private bool ImportCodes(string databasePath, bool removeCurrent)
        {
            UI.Cursor = Cursors.WaitCursor;

            if (removeCurrent)
            {
                try
                {
                    UI.Db.RemoveControlPoints();
                }
                catch (Exception ex)
                {
                    ErrorHandler.Trace(ex);
                    UI.Cursor = Cursors.Default;
                    return false;
                }
            }

            try
            {
                bool didNotImportAll = false;

                CompetitionDatabase db = new CompetitionDatabase(databasePath);
                Controlpoint[] controlpoints = db.GetAllControlpointsOfCurrentDay();

                ArrayList list = new ArrayList();
                foreach (Controlpoint controlpoint in controlpoints)
                {
                    if (UI.Db.GetControlpoint(controlpoint.Controlcode) == null)
                    {
                        list.Add(controlpoint);
                    }
                    else
                    {
                        didNotImportAll = true;
                    }
                }
                
                // A false result from AddControlpoints counts as a failed import even when all of
                // the codes were duplicates.
                if (!UI.Db.AddControlpoints(list))
                {
                    UI.Cursor = Cursors.Default;
                    return false;
                }

                if (didNotImportAll)
                {
                    UI.Cursor = Cursors.Default;
                    Utilities.OkMessageBox(UI.GetString("COULD_NOT_IMPORT_ALL_CODES.Text"), MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
                UI.Cursor = Cursors.Default;
                return false;
            }

            UI.Cursor = Cursors.Default;
            return true;
        }

        /// <summary>
        /// Returns true as soon as any code has a non-null course array, and false for an empty
        /// array. A code that is not found is looked up with id -1.
        /// </summary>
        private bool IsControlpointLinked(string[] controlCodes)
        {
            foreach (string code in controlCodes)
            {
                try
                {
                    Controlpoint controlpoint = UI.Db.GetControlpoint(code);
                    int controlId = -1;
                    if (controlpoint != null)
                    {
                        controlId = controlpoint.Id;
                    }

                    Course[] courses = UI.Db.GetCourses(controlId);
                    if (courses != null)
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    UI.Cursor = Cursors.Default;
                    ErrorHandler.ReportError(20, ex);
                    return true;
                }
            }

            return false;
        }
    }
}
