using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;

namespace ObriRio.RepairClient
{
    public class NotStartedWizard : Form
    {
        private CompetitionDatabase db = null;
        private LanguageHandler langHandler = null;
        private string languageCode;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Button buttonSaveAndClose;
        private GroupBox groupBoxNotStartedList;
        private ListBox listBoxNotStarted;
        private Label labelCard;
        private TextBox textBoxCard;
        private Label labelCompNo;
        private TextBox textBoxCompNo;
        private Button buttonSearchAndAdd;
        private Button buttonRemove;
        private Button buttonCancel;

        public NotStartedWizard(CompetitionDatabase db, LanguageHandler langHandler, string languageCode)
        {
            InitializeComponent();

            this.db = db;
            this.langHandler = langHandler;
            this.languageCode = languageCode;
        }

        private void textBoxCard_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        private void textBoxCompNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            Utilities.AllowOnlyNumbersInTextBox(e);
        }

        private void buttonSearchAndAdd_Click(object sender, EventArgs e)
        {
            DoSearchAndAdd();
        }

        private void buttonSaveAndClose_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.listBoxNotStarted.Items.Count > 0)
                {
                    bool doRemovobriRio = false;

                    this.Cursor = Cursors.WaitCursor;

                    List<WakeupMessage> wakeUpMessages = new List<WakeupMessage>();
                    Dictionary<int, PersonWrapper> persons = new Dictionary<int, PersonWrapper>();

                    foreach (NotStartedPerson nsPerson in this.listBoxNotStarted.Items)
                    {
                        string wakeUpContent = WakeUpMessagesHelper.FormatNewResultMessage(
                                        nsPerson.CategoryId,
                                        nsPerson.SubCategoryId,
                                        nsPerson.Id,
                                        -1,
                                        -1,
                                        -1);
                        WakeupMessage wakeupMessage = WakeupMessage.CreateMessage(
                            WakeUpMessagesHelper.WAKEUP_MESSAGE_NEW_RESULT,
                            wakeUpContent);
                        wakeUpMessages.Add(wakeupMessage);

                        nsPerson.CheckingStatus = 5;
                        PersonWrapper pw = new PersonWrapper(nsPerson.Person, (Results[])null);
                        persons.Add(nsPerson.Id, pw);

                        if (nsPerson.Person.ResultTime > 0)
                        {
                            doRemovobriRio = true;
                        }
                    }

                    if (doRemovobriRio && Utilities.MessageBox(GetString("CONFIRM_NOT_STARTED_SET.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        this.Cursor = Cursors.Default;
                        return;
                    }

                    bool dataIsModified;

                    bool saved = db.DoRepairClientModify(
                                        persons,
                                        wakeUpMessages,
                                        out dataIsModified);

                    if (saved)
                    {
                        if (!dataIsModified)
                        {
                            this.Cursor = Cursors.Default;
                            Utilities.OkMessageBox(GetString("NO_CONNECTION_TO_DATABASE.Text"), MessageBoxIcon.Information);
                            return;
                        }
                        else
                        {
                            this.Cursor = Cursors.Default;
                        }
                    }
                    else
                    {
                        this.Cursor = Cursors.Default;
                        Utilities.OkMessageBox(GetString("DATA_ALREADY_MODIFIED_WITH_ANOTHER_CLIENT.Text"), MessageBoxIcon.Information);
                        return;
                    }
                }

                this.Cursor = Cursors.Default;
                this.Close();
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                ErrorHandler.ReportError(128, ex);
            }
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            DoRemove();
        }

        private void DoRemove()
        {
            if (this.listBoxNotStarted.SelectedIndex < 0)
            {
                return;
            }

            int ind = this.listBoxNotStarted.SelectedIndex;
            this.listBoxNotStarted.Items.RemoveAt(ind);
        }

        private void textBoxCard_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                DoSearchAndAdd();
                e.Handled = true;
                return;
            }

            this.textBoxCompNo.Text = "";
        }

        private void textBoxCompNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                DoSearchAndAdd();
                e.Handled = true;
                return;
            }

            this.textBoxCard.Text = "";
        }

        private void listBoxNotStarted_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void DoSearchAndAdd()
        {
            string sql = "";

            if (this.textBoxCard.Text.Length > 0)
            {
                sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE pd.CARDNO = {0} AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID",
                                        ToSqlNumber(this.textBoxCard.Text),
                                        Database.CurrentCompetitionDay.CompetitionDay);
            }
            else if (this.textBoxCompNo.Text.Length > 0)
            {
                sql = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE pd.COMPNO = {0} AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID",
                                        ToSqlNumber(this.textBoxCompNo.Text),
                                        Database.CurrentCompetitionDay.CompetitionDay);
            }

            this.textBoxCard.Text = "";
            this.textBoxCompNo.Text = "";
            
            if (sql != "")
            {
                try
                {
                    this.Cursor = Cursors.WaitCursor;

                    Person[] persons = this.db.GetPersonsBySql(sql);

                    if (persons != null && persons.Length > 0)
                    {
                        foreach (Person p in persons)
                        {
                            Category cat = this.db.GetCategoryByPrimayKey(p.CategoryId);

                            int ind = this.listBoxNotStarted.Items.Add(new NotStartedPerson(p, cat, GetString("PERSON_HAS_RESULTS.Text")));
                            this.listBoxNotStarted.SelectedIndex = ind;
                        }
                    }
                    else
                    {
                        this.Cursor = Cursors.Default;
                        Utilities.OkMessageBox(GetString("NOT_FOUND.Text"), MessageBoxIcon.Information);
                    }

                    this.Cursor = Cursors.Default;
                }
                catch
                {
                    this.Cursor = Cursors.Default;
                    Utilities.OkMessageBox(GetString("ERROR_IN_SEARCH.Text"), MessageBoxIcon.Information);
                }
            }
        }

        private static string ToSqlNumber(string text)
        {
            long number;

            if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                return number.ToString(CultureInfo.InvariantCulture);
            }

            return "-1";
        }

        private string GetString(string name)
        {
            if (this.langHandler == null)
            {
                return "";
            }

            return this.langHandler.GetLanguageString("Stringtable", name, this.languageCode);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {            
            this.Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NotStartedWizard));
            this.buttonSaveAndClose = new System.Windows.Forms.Button();
            this.groupBoxNotStartedList = new System.Windows.Forms.GroupBox();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.listBoxNotStarted = new System.Windows.Forms.ListBox();
            this.labelCard = new System.Windows.Forms.Label();
            this.textBoxCard = new System.Windows.Forms.TextBox();
            this.labelCompNo = new System.Windows.Forms.Label();
            this.textBoxCompNo = new System.Windows.Forms.TextBox();
            this.buttonSearchAndAdd = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxNotStartedList.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonSaveAndClose
            // 
            resources.ApplyResources(this.buttonSaveAndClose, "buttonSaveAndClose");
            this.buttonSaveAndClose.Name = "buttonSaveAndClose";
            this.buttonSaveAndClose.UseVisualStyleBackColor = true;
            this.buttonSaveAndClose.Click += new System.EventHandler(this.buttonSaveAndClose_Click);
            // 
            // groupBoxNotStartedList
            // 
            this.groupBoxNotStartedList.Controls.Add(this.buttonRemove);
            this.groupBoxNotStartedList.Controls.Add(this.listBoxNotStarted);
            resources.ApplyResources(this.groupBoxNotStartedList, "groupBoxNotStartedList");
            this.groupBoxNotStartedList.Name = "groupBoxNotStartedList";
            this.groupBoxNotStartedList.TabStop = false;
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // listBoxNotStarted
            // 
            this.listBoxNotStarted.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxNotStarted, "listBoxNotStarted");
            this.listBoxNotStarted.Name = "listBoxNotStarted";
            this.listBoxNotStarted.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxNotStarted_KeyDown);
            // 
            // labelCard
            // 
            resources.ApplyResources(this.labelCard, "labelCard");
            this.labelCard.MinimumSize = new System.Drawing.Size(100, 0);
            this.labelCard.Name = "labelCard";
            // 
            // textBoxCard
            // 
            resources.ApplyResources(this.textBoxCard, "textBoxCard");
            this.textBoxCard.Name = "textBoxCard";
            this.textBoxCard.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxCard_KeyDown);
            this.textBoxCard.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxCard_KeyPress);
            // 
            // labelCompNo
            // 
            resources.ApplyResources(this.labelCompNo, "labelCompNo");
            this.labelCompNo.Name = "labelCompNo";
            // 
            // textBoxCompNo
            // 
            resources.ApplyResources(this.textBoxCompNo, "textBoxCompNo");
            this.textBoxCompNo.Name = "textBoxCompNo";
            this.textBoxCompNo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxCompNo_KeyDown);
            this.textBoxCompNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxCompNo_KeyPress);
            // 
            // buttonSearchAndAdd
            // 
            resources.ApplyResources(this.buttonSearchAndAdd, "buttonSearchAndAdd");
            this.buttonSearchAndAdd.Name = "buttonSearchAndAdd";
            this.buttonSearchAndAdd.UseVisualStyleBackColor = true;
            this.buttonSearchAndAdd.Click += new System.EventHandler(this.buttonSearchAndAdd_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // NotStartedWizard
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSearchAndAdd);
            this.Controls.Add(this.textBoxCompNo);
            this.Controls.Add(this.labelCompNo);
            this.Controls.Add(this.textBoxCard);
            this.Controls.Add(this.labelCard);
            this.Controls.Add(this.groupBoxNotStartedList);
            this.Controls.Add(this.buttonSaveAndClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NotStartedWizard";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBoxNotStartedList.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
