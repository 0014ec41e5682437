/*
 * Routes the control point tab's actions to the main form's grid and database. Copying to days
 * works out the target day numbers, directly when there are two days or from a selection dialog
 * otherwise, and passes them to the grid. Removal checks each selected code against the courses
 * and asks for confirmation before the grid deletes the rows. Import checks the chosen file
 * against the current database path, its revision and its day count, can clear the current codes,
 * adds only codes not yet present and then reloads the grid.
 */
namespace ObriRio.PreRaceClient.Tabs {
    using System;
    using System.Collections;
    using System.Windows.Forms;
    using ObriRio.DataAccessLayer;
    using ObriRio.LanguageHandling;
    using ObriRio.UtilityClasses;

    /// <summary>
    /// Keeps nothing but the main form reference; the grid and the database reached through the
    /// form hold the data.
    /// </summary>
    internal class ControlpointsTab {
        private MainForm parent;


        public ControlpointsTab(MainForm parent) {
            this.parent = parent;
        }


        private MainForm UI {
            get {
                return parent;
            }
        }


        /// <summary>
        /// The copy-to-days button is shown only when the competition has several days.
        /// </summary>
        public void SetMultiday(bool multiday) {
            this.UI.ButtonCopyControlpointsToDays.Visible = multiday;
        }


        public void CopyControlpointsToClipboard() {
            UI.ControlAndPunchcodesGrid.CopyGridToClipboard();
        }

        public void CopyControlpointsToDays() {
            try {
                int[] list = null;
                int dayCount;
                dayCount = UI.Db.GetDayCount();
                // With fewer than two days there is no other day to copy to, so the method returns
                // without any message.
                if (dayCount < 2) {
                    return;
                }
                // With exactly two days the target is the other day: current day 2 gives {1}, and
                // any other current day gives {2}.
                if (dayCount == 2) {
                    list = new int[] {2};
                    if (Database.CurrentCompetitionDay.CompetitionDay == 2) {
                        list[0] = 1;
                    }
                } else {
                    DaySelectionForm dsf = new DaySelectionForm(dayCount, UI);
                    UI.ChangeLanguage(dsf);
                    // Cancelling the dialog returns before anything is copied and before the ready
                    // message.
                    if(dsf.ShowDialog() == DialogResult.Cancel) {
                        return;
                    }
                    list = dsf.CompetitionIds;
                }
                UI.Cursor = Cursors.WaitCursor;
                UI.ControlAndPunchcodesGrid.CopySelectedToOtherDays(list);
                UI.Cursor = Cursors.Default;
            } catch (Exception exp) {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(166, exp);
                return;
            }
            Utilities.OkMessageBox(UI.GetString("READY.Text"), MessageBoxIcon.Asterisk);
            UI.ControlAndPunchcodesGrid.Focus();
        }

        /// <summary>
        /// Loads Controlpoints.
        /// </summary>
        /// <returns>True if succeeded. False when failing.</returns>
        public bool LoadControlPoints() {
            try {
                UI.ControlAndPunchcodesGrid.LoadGrid();
            } catch (Exception ex) {
                ErrorHandler.ReportError(10, ex);
                return false;
            }
            return true;
        }
        /// <summary>
        /// A null array from the grid ends the method with no message.
        /// </summary>
        public void RemoveControlcode() {
            string[] codes = UI.ControlAndPunchcodesGrid.GetSelectedControlCodes();
            if(codes == null) {
                return;
            }

            UI.Cursor = Cursors.WaitCursor;
            //Check if controlcode is linked to any courses.
            if (IsControlpointLinked(codes)) {
                UI.Cursor = Cursors.Default;
                Utilities.OkMessageBox(UI.GetString("CANNOT_REMOVE_CONTROLCODE.Text"), MessageBoxIcon.Asterisk);
                return;
            }
            UI.Cursor = Cursors.Default;
            if (Utilities.MessageBox(UI.GetString("CONFIRMATION_REMOVE_CONTROLCODE.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                return;
            }
            UI.Cursor = Cursors.WaitCursor;
            try {
                UI.ControlAndPunchcodesGrid.RemoveSelectedControlpoints();
            } catch (Exception ex) {
                UI.Cursor = Cursors.Default;
                ErrorHandler.ReportError(17, ex);
                return;
            }
            UI.Cursor = Cursors.Default;
        }


        public void Import() {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = UI.GetString("EDB_FILTER.Text");
            ofd.CheckFileExists = true;
            if (ofd.ShowDialog() == DialogResult.OK) {
                // Paths are compared without regard to case, so choosing the open competition's
                // own file is refused.
                if (ofd.FileName.ToLower() == this.UI.CurrentDatabasePath.ToLower()) {
                    Utilities.OkMessageBox(UI.GetString("CURRENT_COMPETITION.Text"), MessageBoxIcon.Hand);
                    return;
                }
                bool removeCurrent = false;
                // The prompt appears only when the grid has three or more rows. With 2 rows, 2 - 1
                // > 1 is false, so no prompt appears and the current codes are kept. Yes clears
                // them before import and No merges.
                if (UI.ControlAndPunchcodesGrid.Rows.Count - 1 > 1) {
                    DialogResult res = Utilities.MessageBox(UI.GetString("CONFIRMATION_REMOVE_CODES.Text"),
                        MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Question);
                    if (res == DialogResult.Cancel) {
                        return;
                    } else if (res == DialogResult.Yes) {
                        removeCurrent = true;
                    }
                }

                // The revision check (below 14 is refused) and the day check run after the prompt
                // but before any data is changed.
                CompetitionDatabase db = new CompetitionDatabase(ofd.FileName);
                if(db.getDatabaseRevision()< 14) {
                    Utilities.OkMessageBox(UI.GetString("TOO_OLD_VERSION.Text"), MessageBoxIcon.Asterisk);
                    return;
                }
                if (db.GetDayCount() > 1) {
                    Utilities.OkMessageBox(UI.GetString("CANNOT_IMPORT_CODES_FROM_MULTIDAY_COMPETITION.Text"), MessageBoxIcon.Asterisk);
                    return;
                }

                // The grid is reloaded and marked modified whether or not the import succeeded.
                if (!ImportCodes(ofd.FileName, removeCurrent)) {
                    Utilities.OkMessageBox(UI.GetString("CODE_IMPORT_FAILED.Text"), MessageBoxIcon.Asterisk);
                }
                UI.ControlAndPunchcodesGrid.LoadGrid();
                UI.ControlAndPunchcodesGrid.ControlcodesModified = true;
            }
        }

        /// <summary>
        /// Imports one or more controlcodes from one eDB to the current competition.
        /// </summary>
        /// <param name="databasePath">The path to the database to import from.</param>
        /// <param name="removeCurrent">If true, all current controlcodes are removed. If false, the code is only added to the current competition if it is not there already.</param>
        private bool ImportCodes(string databasePath, bool removeCurrent) {
            // Returns false on any failure, which the caller reports with a generic message.
            UI.Cursor = Cursors.WaitCursor;
            // Removal runs first, so with removeCurrent the duplicate check below finds none of
            // the old codes.
            if (removeCurrent) {
                try {
                    UI.Db.RemoveControlPoints();
                } catch (Exception ex) {
                    ErrorHandler.Trace(ex);
                    UI.Cursor = Cursors.Default;
                    return false;
                }
            }
            try {
                //Import.
                bool impo = false;

                CompetitionDatabase cdb = new CompetitionDatabase(databasePath);
                Controlpoint[] codes = cdb.GetAllControlpointsOfCurrentDay();
                ArrayList codesToAdd = new ArrayList();
                foreach (Controlpoint code in codes) {
                    // Codes are matched by Controlcode. For example, with source codes A and B and
                    // B already present, only A is added and the warning about codes not imported
                    // is shown.
                    if (UI.Db.GetControlpoint(code.Controlcode) == null) {
                        codesToAdd.Add(code);
                    } else {
                        impo = true;
                    }
                }
                // All new codes are added in one call, and a false result is reported as failure.
                if (!UI.Db.AddControlpoints(codesToAdd)) {
                    return false;
                }
                if (impo) {
                    UI.Cursor = Cursors.Default;
                    Utilities.OkMessageBox(UI.GetString("COULD_NOT_IMPORT_ALL_CODES.Text"), MessageBoxIcon.Asterisk);
                }
            } catch (Exception ex) {
                ErrorHandler.Trace(ex);
                UI.Cursor = Cursors.Default;
                return false;
            }
            UI.Cursor = Cursors.Default;
            return true;
        }

        /// <summary>
        /// Returns true at the first selected code that has courses, otherwise false after checking
        /// them all.
        /// </summary>
        private bool IsControlpointLinked(string[] controlCodes) {
            foreach (string code in controlCodes) {
                try {
                    Controlpoint cp = UI.Db.GetControlpoint(code);
                    // A code not found in the database is looked up with id -1.
                    int id = -1;
                    if (cp != null) {
                        id = cp.Id;
                    }
                    // Any non-null result from GetCourses counts as linked, even an empty one.
                    if (UI.Db.GetCourses(id) != null) {
                        return true;
                    }
                } catch (Exception ex) {
                    UI.Cursor = Cursors.Default;
                    ErrorHandler.ReportError(20, ex);
                    return true; //When somethings goes wrong, we prevent deletion.
                }
            }
            return false;
        }
    }
}
