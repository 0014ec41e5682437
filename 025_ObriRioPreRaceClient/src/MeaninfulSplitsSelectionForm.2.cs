/*
 * Lets the user mark which controls of one course count as meaningful splits, and saves that
 * choice to the database. Each control of the course is listed under a leg name built from the
 * previous control's code, with the first leg starting from the localized start text. An entry is
 * checked when its IsMeaningful value is above zero. On OK the checks are written back into the
 * course's control infos and validated in order, and then the whole course is saved with
 * ModifyCourse. Failures are logged through the log provider.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.PreRaceClient.Grids;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;
using ObriRio.SettingsHandler;

namespace ObriRio.PreRaceClient
{
    public class MeaninfulSplitsSelectionForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Pairs a control info with its leg label; with previous control 31 and control code 32
        /// the label is "31 - 32".
        /// </summary>
        private class ControlpointWrapper
        {
            /// <summary>
            /// The private constructor forces creation through Create, which always sets both
            /// properties.
            /// </summary>
            private ControlpointWrapper() { }
            public Course.ControlpointInfo CPInfo { get; private set; }
            public string Name { get; private set; }
            public static ControlpointWrapper Create(Course.ControlpointInfo cpInfo, string previousControlpoint)
            {
                return new ControlpointWrapper() { CPInfo = cpInfo, Name = previousControlpoint + " - " + cpInfo.Controlpoint.Controlcode };
            }
            /// <summary>
            /// The checked list box shows each item's ToString, so this is the visible label.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }
        }

        //data
        Course course;
        CompetitionDatabase db;
        ILogProvider log;
        ILanguageProvider lang;
        #region WindowsGenerated
        private System.Windows.Forms.CheckedListBox checkedListBoxSplits;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        #endregion

        public MeaninfulSplitsSelectionForm(Course course, CompetitionDatabase db, ILogProvider log, ILanguageProvider lang)
        {
            InitializeComponent();
            this.course = course;
            this.db = db;
            this.log = log;
            this.lang = lang;
            // Cancel stays the result unless the save succeeds, so the Cancel button or closing
            // the window reports Cancel.
            this.DialogResult = DialogResult.Cancel;
            // Called after InitializeComponent because it fills checkedListBoxSplits, which is
            // created there.
            LoadControls();
        }

        private void LoadControls()
        {
            checkedListBoxSplits.Items.Clear();
            try
            {
                string previousControlpointname = lang.GetString("START2.Text");
                // Reads the course's control infos at keys 1 through Count, in that order. For
                // controls 31 then 32 the labels are the start text plus " - 31", then "31 - 32".
                for (int i = 1; i <= course.ControlpointInfos.Count; ++i)
                {
                    Course.ControlpointInfo cpInfo = course.ControlpointInfos[i];
                    int index = checkedListBoxSplits.Items.Add(ControlpointWrapper.Create(cpInfo, previousControlpointname));
                    // Any positive IsMeaningful counts as meaningful, not only 1.
                    checkedListBoxSplits.SetItemChecked(index, cpInfo.IsMeaningful > 0);
                    previousControlpointname = cpInfo.Controlpoint.Controlcode;
                }
            }
            catch (Exception ex)
            {
                // On any failure the partly filled list is emptied, so the user sees no entries
                // rather than part of the course.
                checkedListBoxSplits.Items.Clear();
                log.FireLog("MeaninfulSplitsSelectionForm::LoadControls() : " + ex.Message);
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // True means the previous entry was meaningful; it starts true so that the first
                // control may be unchecked.
                bool stillMeaninfulSplits = true;
                for (int i = 0; i < checkedListBoxSplits.Items.Count; i++)
                {
                    ControlpointWrapper cpw = checkedListBoxSplits.Items[i] as ControlpointWrapper;
                    if (checkedListBoxSplits.GetItemChecked(i))
                    {
                        stillMeaninfulSplits = true;
                        cpw.CPInfo.IsMeaningful = 1;
                    }
                    else
                    {
                        // Two unchecked entries in a row are rejected: checks no, no, yes stop at
                        // the second entry, while no, yes, no, yes passes. On rejection, earlier
                        // entries have already been changed in memory, but the course is not
                        // saved.
                        if (!stillMeaninfulSplits)
                        {
                            Utilities.OkMessageBox(lang.GetString("CONSECUTIVE_NOT_MEANINGFUL_CONTROLS.Text"), MessageBoxIcon.Asterisk);
                            return;
                        }
                        // The last control must be checked, so yes, no, yes, no is rejected at the
                        // fourth entry.
                        if(i == checkedListBoxSplits.Items.Count - 1)
                        {
                            Utilities.OkMessageBox(lang.GetString("LAST_CONTROL_MUST_BE_MEANINGFUL.Text"), MessageBoxIcon.Asterisk);
                            return;
                        }
                        cpw.CPInfo.IsMeaningful = 0;
                        stillMeaninfulSplits = false;
                    }
                }
                // Reached only when every entry passed; the changed control infos are saved as
                // part of the course object.
                db.ModifyCourse(course);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                log.FireLog("MeaninfulSplitsSelectionForm::buttonOK_Click() : " + ex.Message);
                // Abort lets the caller tell a failed save apart from Cancel.
                DialogResult = DialogResult.Abort;
            }
            // Reached after a save or an exception, but not after a validation message, which
            // returns and leaves the dialog open for correction.
            Close();
        }
        #region WindowsGenerated
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed; the course, database, log and language
            // objects passed in are left alone.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeaninfulSplitsSelectionForm));
            this.checkedListBoxSplits = new System.Windows.Forms.CheckedListBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // checkedListBoxSplits
            // 
            this.checkedListBoxSplits.CheckOnClick = true;
            this.checkedListBoxSplits.FormattingEnabled = true;
            resources.ApplyResources(this.checkedListBoxSplits, "checkedListBoxSplits");
            this.checkedListBoxSplits.Name = "checkedListBoxSplits";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // MeaninfulSplitsSelectionForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.checkedListBoxSplits);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MeaninfulSplitsSelectionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }

        #endregion
        #endregion
    }
}
