using ObriRio.DataAccessLayer;
using System;
using System.Drawing;

namespace ObriRio.DrameTra
{
    partial class PersonSearchForm
    {
        private System.Drawing.Color backColor = System.Drawing.SystemColors.Control;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox listBoxPersons;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonChoose;
        private System.Windows.Forms.Button buttonSearch;
        private System.Windows.Forms.TextBox textBoxCompNo;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label labelCompNo;
        private System.Drawing.Color textColor = System.Drawing.Color.Black;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PersonSearchForm));
            this.textBoxCompNo = new System.Windows.Forms.TextBox();
            this.labelCompNo = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.buttonSearch = new System.Windows.Forms.Button();
            this.listBoxPersons = new System.Windows.Forms.ListBox();
            this.buttonChoose = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBoxCompNo
            // 
            resources.ApplyResources(this.textBoxCompNo, "textBoxCompNo");
            this.textBoxCompNo.Name = "textBoxCompNo";
            this.textBoxCompNo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxCompNo_KeyDown);
            this.textBoxCompNo.Leave += new System.EventHandler(this.TextBoxCompNoLeave);
            this.textBoxCompNo.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TextBoxCompNoKeyUp);
            this.textBoxCompNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxCompNoKeyPress);
            this.textBoxCompNo.Enter += new System.EventHandler(this.TextBoxCompNoEnter);
            // 
            // labelCompNo
            // 
            resources.ApplyResources(this.labelCompNo, "labelCompNo");
            this.labelCompNo.Name = "labelCompNo";
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxName_KeyDown);
            this.textBoxName.Leave += new System.EventHandler(this.TextBoxNameLeave);
            this.textBoxName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TextBoxNameKeyUp);
            this.textBoxName.Enter += new System.EventHandler(this.TextBoxNameEnter);
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // buttonSearch
            // 
            resources.ApplyResources(this.buttonSearch, "buttonSearch");
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.UseVisualStyleBackColor = true;
            this.buttonSearch.Click += new System.EventHandler(this.ButtonSearchClick);
            // 
            // listBoxPersons
            // 
            this.listBoxPersons.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxPersons, "listBoxPersons");
            this.listBoxPersons.Name = "listBoxPersons";
            this.listBoxPersons.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ListBoxPersonsKeyUp);
            this.listBoxPersons.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxPersons_KeyDown);
            // 
            // buttonChoose
            // 
            resources.ApplyResources(this.buttonChoose, "buttonChoose");
            this.buttonChoose.Name = "buttonChoose";
            this.buttonChoose.UseVisualStyleBackColor = true;
            this.buttonChoose.Click += new System.EventHandler(this.ButtonChooseClick);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancelClick);
            // 
            // PersonSearchForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonChoose);
            this.Controls.Add(this.listBoxPersons);
            this.Controls.Add(this.buttonSearch);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelCompNo);
            this.Controls.Add(this.textBoxCompNo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.Name = "PersonSearchForm";
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.PersonSearchFormShown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.PersonSearchFormKeyUp);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private class RelayPersonWrapper
        {
            public Person Person { get; private set; }
            private int teamCompNo;
            private int legNo;

            public RelayPersonWrapper(Person p, int teamCompNo, int legNo)
            {
                Person = p;
                this.teamCompNo = teamCompNo;
                this.legNo = legNo;
            }

            public override string ToString()
            {
                string str = "";
                // Only write team competition number if it is not zero
                if (teamCompNo > 0)
                {
                    str += teamCompNo.ToString() + "-";
                }
                str += string.Format("{0} {1} ({2})", legNo, Person.Name, Person.Club);
                return str;
            }            
        }

        public Person SelectedPerson
        {
            get { return this.selectedPerson; }
        }
        
        public Color BaseColor
        {
            get
            {
                return this.backColor;
            }
            set
            {
                backColor = value;
            }
        }

        public Color TextColor
        {
            get
            {
                return this.textColor;
            }
            set
            {
                this.textColor = value;
            }
        }
    }
}
