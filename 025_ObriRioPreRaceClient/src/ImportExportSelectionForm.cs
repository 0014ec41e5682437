/*
 * Lets the user pick one import or export mode and reports it as an ImportExportTypes value.
 * Pressing OK turns the radio buttons and the update check box into the int field importExportType
 * and closes the dialog with OK. The ImportExportType getter then applies the All days check box
 * on top, so the caller reads it after the dialog closes. Only the int constructor puts the All
 * days box on the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObriRio.PreRaceClient
{
    public class ImportExportSelectionForm : Form
    {
        /// <summary>
        /// These are the values buttonOk_Click stores in importExportType. The enum below reuses
        /// them, so casting the field keeps 0 to 3 unchanged.
        /// </summary>
        public const int IMPORT_FROM_EDB = 0;
        public const int IMPORT_FROM_CSV = 1;
        public const int IMPORT_FROM_CSV_AND_UPDATE = 2;
        public const int EXPORT_TO_CSV = 3;

        /// <summary>
        /// The choices as CategoryTab reads them; the first four keep the values of the constants
        /// above, the AllDays ones are offered for multi-day competitions (type 2) only.
        /// </summary>
        public enum ImportExportTypes { ImportFromEdb = IMPORT_FROM_EDB, ImportFromCsv = IMPORT_FROM_CSV,
            ImportFromCsvAndUpdate = IMPORT_FROM_CSV_AND_UPDATE, ExportToCsv = EXPORT_TO_CSV,
            /// <summary>
            /// The three AllDays members have no explicit value, so C# numbers them 4, 5 and 6,
            /// following ExportToCsv.
            /// </summary>
            ImportFromCsvAllDays, ImportFromCsvAllDaysAndUpdate, ExportToCsvAllDays }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RadioButton radioButtonImportFromObriRioFile;
        private System.Windows.Forms.RadioButton radioButtonImportFromCSV;
        private System.Windows.Forms.RadioButton radioButtonExportToCSV;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.CheckBox checkBoxUpdateCategoriesInImport;

        /// <summary>
        /// Stays -1 until OK is pressed. After Cancel the getter casts -1, which matches no named
        /// member.
        /// </summary>
        int importExportType = -1;
        public ImportExportTypes ImportExportType
        {
            // Example: with the CSV radio button and the update box checked, OK stores 2. With All
            // days also checked this returns ImportFromCsvAllDaysAndUpdate (5), and without it
            // ImportFromCsvAndUpdate (2). ImportFromEdb is never remapped.
            get
            {
                // "All days" turns a CSV choice into its all-days variant.
                if (checkBoxAllDays.Checked && importExportType == IMPORT_FROM_CSV)
                    return ImportExportTypes.ImportFromCsvAllDays;
                if (checkBoxAllDays.Checked && importExportType == IMPORT_FROM_CSV_AND_UPDATE)
                    return ImportExportTypes.ImportFromCsvAllDaysAndUpdate;
                if (checkBoxAllDays.Checked && importExportType == EXPORT_TO_CSV)
                    return ImportExportTypes.ExportToCsvAllDays;
                return (ImportExportTypes)this.importExportType;
            }
        }

        /// <summary>
        /// Created in the field initializer, so it exists for both constructors. Only the int
        /// constructor adds it to Controls. With the parameterless one it stays unchecked and the
        /// getter returns the plain values.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxAllDays = new System.Windows.Forms.CheckBox();

        /// <summary>
        /// The "all days" choice is shown below the update check box for multi-day competitions
        /// (type 2) only.
        /// </summary>
        public ImportExportSelectionForm(int competitionType) : this()
        {
            checkBoxAllDays.Name = "checkBoxAllDays";
            checkBoxAllDays.Text = "All days";
            checkBoxAllDays.AutoSize = true;
            // Takes its position from the update check box, which exists only because the this()
            // chain has already run InitializeComponent.
            checkBoxAllDays.Location = new Point(checkBoxUpdateCategoriesInImport.Left,
                checkBoxUpdateCategoriesInImport.Bottom + 6);
            checkBoxAllDays.Visible = (competitionType == 2);
            Controls.Add(checkBoxAllDays);
        }

        /// <summary>
        /// Kost.
        /// </summary>
        public ImportExportSelectionForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Nappia painettu
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Nappia painettu
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (radioButtonImportFromObriRioFile.Checked)
            {
                this.importExportType = IMPORT_FROM_EDB;
            }
            else if (radioButtonImportFromCSV.Checked)
            {
                this.importExportType = IMPORT_FROM_CSV;
                // The update box is consulted only under the CSV import choice. For export it is
                // ignored even if checked.
                if (this.checkBoxUpdateCategoriesInImport.Checked)
                {
                    this.importExportType = IMPORT_FROM_CSV_AND_UPDATE;
                }
            }
            else if (radioButtonExportToCSV.Checked)
            {
                this.importExportType = EXPORT_TO_CSV;
            }
            
            // Set before Close so the caller's ShowDialog returns OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Nappia painettu
        /// </summary>
        private void radioButtonImportFromCSV_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on both check and uncheck, so the update box is usable only while CSV import is
            // selected.
            this.checkBoxUpdateCategoriesInImport.Enabled = (this.radioButtonImportFromCSV.Checked);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportExportSelectionForm));
            this.radioButtonImportFromObriRioFile = new System.Windows.Forms.RadioButton();
            this.radioButtonImportFromCSV = new System.Windows.Forms.RadioButton();
            this.radioButtonExportToCSV = new System.Windows.Forms.RadioButton();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.checkBoxUpdateCategoriesInImport = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // radioButtonImportFromObriRioFile
            // 
            resources.ApplyResources(this.radioButtonImportFromObriRioFile, "radioButtonImportFromObriRioFile");
            this.radioButtonImportFromObriRioFile.Checked = true;
            this.radioButtonImportFromObriRioFile.MinimumSize = new System.Drawing.Size(350, 0);
            this.radioButtonImportFromObriRioFile.Name = "radioButtonImportFromObriRioFile";
            this.radioButtonImportFromObriRioFile.TabStop = true;
            this.radioButtonImportFromObriRioFile.UseVisualStyleBackColor = true;
            // 
            // radioButtonImportFromCSV
            // 
            resources.ApplyResources(this.radioButtonImportFromCSV, "radioButtonImportFromCSV");
            this.radioButtonImportFromCSV.MinimumSize = new System.Drawing.Size(350, 0);
            this.radioButtonImportFromCSV.Name = "radioButtonImportFromCSV";
            this.radioButtonImportFromCSV.UseVisualStyleBackColor = true;
            this.radioButtonImportFromCSV.CheckedChanged += new System.EventHandler(this.radioButtonImportFromCSV_CheckedChanged);
            // 
            // radioButtonExportToCSV
            // 
            resources.ApplyResources(this.radioButtonExportToCSV, "radioButtonExportToCSV");
            this.radioButtonExportToCSV.MinimumSize = new System.Drawing.Size(350, 0);
            this.radioButtonExportToCSV.Name = "radioButtonExportToCSV";
            this.radioButtonExportToCSV.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // checkBoxUpdateCategoriesInImport
            // 
            resources.ApplyResources(this.checkBoxUpdateCategoriesInImport, "checkBoxUpdateCategoriesInImport");
            this.checkBoxUpdateCategoriesInImport.MinimumSize = new System.Drawing.Size(300, 0);
            this.checkBoxUpdateCategoriesInImport.Name = "checkBoxUpdateCategoriesInImport";
            this.checkBoxUpdateCategoriesInImport.UseVisualStyleBackColor = true;
            // 
            // ImportExportSelectionForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxUpdateCategoriesInImport);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.radioButtonExportToCSV);
            this.Controls.Add(this.radioButtonImportFromCSV);
            this.Controls.Add(this.radioButtonImportFromObriRioFile);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportExportSelectionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
