namespace ObriRio.PreRaceClient {
    partial class CompetitorExportForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompetitorExportForm));
            buttonOk = new System.Windows.Forms.Button();
            buttonCancel = new System.Windows.Forms.Button();
            checkedListBoxExportItems = new System.Windows.Forms.CheckedListBox();
            buttonUp = new System.Windows.Forms.Button();
            buttonDown = new System.Windows.Forms.Button();
            labelDelimiter = new System.Windows.Forms.Label();
            textBoxDelimiter = new System.Windows.Forms.TextBox();
            comboBoxSet = new System.Windows.Forms.ComboBox();
            labelPredefinedFormat = new System.Windows.Forms.Label();
            groupBoxImportType = new System.Windows.Forms.GroupBox();
            radioButtonUpdateOnly = new System.Windows.Forms.RadioButton();
            radioButtonImportAndUpdate = new System.Windows.Forms.RadioButton();
            radioButtonImportOnly = new System.Windows.Forms.RadioButton();
            checkBoxExportOnlyCurrentDay = new System.Windows.Forms.CheckBox();
            groupBoxEncoding = new System.Windows.Forms.GroupBox();
            comboBoxEncoding = new System.Windows.Forms.ComboBox();
            groupBoxOtherSettings = new System.Windows.Forms.GroupBox();
            checkBoxSetAsLateEntrant = new System.Windows.Forms.CheckBox();
            groupBoxImportType.SuspendLayout();
            groupBoxEncoding.SuspendLayout();
            groupBoxOtherSettings.SuspendLayout();
            SuspendLayout();
            //
            // buttonOk
            //
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.Name = "buttonOk";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += this.buttonOk_Click;
            //
            // buttonCancel
            //
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.Name = "buttonCancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += this.buttonCancel_Click;
            //
            // checkedListBoxExportItems
            //
            checkedListBoxExportItems.CheckOnClick = true;
            checkedListBoxExportItems.FormattingEnabled = true;
            resources.ApplyResources(checkedListBoxExportItems, "checkedListBoxExportItems");
            checkedListBoxExportItems.Name = "checkedListBoxExportItems";
            checkedListBoxExportItems.ItemCheck += this.checkedListBoxExportItems_ItemCheck;
            //
            // buttonUp
            //
            resources.ApplyResources(buttonUp, "buttonUp");
            buttonUp.Name = "buttonUp";
            buttonUp.UseVisualStyleBackColor = true;
            buttonUp.Click += this.buttonUp_Click;
            //
            // buttonDown
            //
            resources.ApplyResources(buttonDown, "buttonDown");
            buttonDown.Name = "buttonDown";
            buttonDown.UseVisualStyleBackColor = true;
            buttonDown.Click += this.buttonDown_Click;
            //
            // labelDelimiter
            //
            resources.ApplyResources(labelDelimiter, "labelDelimiter");
            labelDelimiter.Name = "labelDelimiter";
            //
            // textBoxDelimiter
            //
            resources.ApplyResources(textBoxDelimiter, "textBoxDelimiter");
            textBoxDelimiter.Name = "textBoxDelimiter";
            //
            // comboBoxSet
            //
            comboBoxSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxSet.FormattingEnabled = true;
            resources.ApplyResources(comboBoxSet, "comboBoxSet");
            comboBoxSet.Name = "comboBoxSet";
            comboBoxSet.SelectedIndexChanged += this.comboBoxSet_SelectedIndexChanged;
            //
            // labelPredefinedFormat
            //
            resources.ApplyResources(labelPredefinedFormat, "labelPredefinedFormat");
            labelPredefinedFormat.Name = "labelPredefinedFormat";
            //
            // groupBoxImportType
            //
            groupBoxImportType.Controls.Add(radioButtonUpdateOnly);
            groupBoxImportType.Controls.Add(radioButtonImportAndUpdate);
            groupBoxImportType.Controls.Add(radioButtonImportOnly);
            resources.ApplyResources(groupBoxImportType, "groupBoxImportType");
            groupBoxImportType.Name = "groupBoxImportType";
            groupBoxImportType.TabStop = false;
            //
            // radioButtonUpdateOnly
            //
            resources.ApplyResources(radioButtonUpdateOnly, "radioButtonUpdateOnly");
            radioButtonUpdateOnly.Name = "radioButtonUpdateOnly";
            radioButtonUpdateOnly.UseVisualStyleBackColor = true;
            //
            // radioButtonImportAndUpdate
            //
            resources.ApplyResources(radioButtonImportAndUpdate, "radioButtonImportAndUpdate");
            radioButtonImportAndUpdate.Name = "radioButtonImportAndUpdate";
            radioButtonImportAndUpdate.UseVisualStyleBackColor = true;
            //
            // radioButtonImportOnly
            //
            resources.ApplyResources(radioButtonImportOnly, "radioButtonImportOnly");
            radioButtonImportOnly.Checked = true;
            radioButtonImportOnly.Name = "radioButtonImportOnly";
            radioButtonImportOnly.TabStop = true;
            radioButtonImportOnly.UseVisualStyleBackColor = true;
            //
            // checkBoxExportOnlyCurrentDay
            //
            resources.ApplyResources(checkBoxExportOnlyCurrentDay, "checkBoxExportOnlyCurrentDay");
            checkBoxExportOnlyCurrentDay.Name = "checkBoxExportOnlyCurrentDay";
            checkBoxExportOnlyCurrentDay.UseVisualStyleBackColor = true;
            //
            // groupBoxEncoding
            //
            groupBoxEncoding.Controls.Add(comboBoxEncoding);
            resources.ApplyResources(groupBoxEncoding, "groupBoxEncoding");
            groupBoxEncoding.Name = "groupBoxEncoding";
            groupBoxEncoding.TabStop = false;
            //
            // comboBoxEncoding
            //
            comboBoxEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxEncoding.FormattingEnabled = true;
            resources.ApplyResources(comboBoxEncoding, "comboBoxEncoding");
            comboBoxEncoding.Name = "comboBoxEncoding";
            //
            // groupBoxOtherSettings
            //
            groupBoxOtherSettings.Controls.Add(checkBoxSetAsLateEntrant);
            resources.ApplyResources(groupBoxOtherSettings, "groupBoxOtherSettings");
            groupBoxOtherSettings.Name = "groupBoxOtherSettings";
            groupBoxOtherSettings.TabStop = false;
            //
            // checkBoxSetAsLateEntrant
            //
            resources.ApplyResources(checkBoxSetAsLateEntrant, "checkBoxSetAsLateEntrant");
            checkBoxSetAsLateEntrant.Name = "checkBoxSetAsLateEntrant";
            checkBoxSetAsLateEntrant.UseVisualStyleBackColor = true;
            //
            // $this
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(groupBoxOtherSettings);
            Controls.Add(groupBoxEncoding);
            Controls.Add(checkBoxExportOnlyCurrentDay);
            Controls.Add(groupBoxImportType);
            Controls.Add(labelPredefinedFormat);
            Controls.Add(comboBoxSet);
            Controls.Add(textBoxDelimiter);
            Controls.Add(labelDelimiter);
            Controls.Add(buttonDown);
            Controls.Add(buttonUp);
            Controls.Add(checkedListBoxExportItems);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOk);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CompetitorExportForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            Shown += this.CompetitorExportForm_Shown;
            groupBoxImportType.ResumeLayout(false);
            groupBoxImportType.PerformLayout();
            groupBoxEncoding.ResumeLayout(false);
            groupBoxOtherSettings.ResumeLayout(false);
            groupBoxOtherSettings.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.CheckedListBox checkedListBoxExportItems;
        private System.Windows.Forms.Button buttonUp;
        private System.Windows.Forms.Button buttonDown;
        private System.Windows.Forms.Label labelDelimiter;
        private System.Windows.Forms.TextBox textBoxDelimiter;
        private System.Windows.Forms.ComboBox comboBoxSet;
        private System.Windows.Forms.Label labelPredefinedFormat;
        private System.Windows.Forms.GroupBox groupBoxImportType;
        private System.Windows.Forms.RadioButton radioButtonImportOnly;
        private System.Windows.Forms.RadioButton radioButtonUpdateOnly;
        private System.Windows.Forms.RadioButton radioButtonImportAndUpdate;
        private System.Windows.Forms.CheckBox checkBoxExportOnlyCurrentDay;
        private System.Windows.Forms.GroupBox groupBoxEncoding;
        private System.Windows.Forms.ComboBox comboBoxEncoding;
        private System.Windows.Forms.GroupBox groupBoxOtherSettings;
        private System.Windows.Forms.CheckBox checkBoxSetAsLateEntrant;
    }
}
