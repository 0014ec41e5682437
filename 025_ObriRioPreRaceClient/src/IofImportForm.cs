/*
 * Windows Forms dialog that builds a list of file paths chosen through a multi-select open dialog,
 * while holding the competition database, runner register database and language settings passed in
 * by the caller. Add appends each chosen path not already listed, Remove drops the selected entry,
 * and Exit closes the form. The help icon opens a language-specific help page and traces any
 * failure instead of letting it escape. Callers read DataRead after the dialog closes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient
{
    public partial class IofImportForm : Form
    {
        private LanguageHandler langHandler;
        private string languageCode;
        private CompetitionDatabase db;
        private RunnerRegisterDatabase licenseDb;
        private bool dataRead = false;

        public bool DataRead
        {
            get { return dataRead; }
        }

        public IofImportForm(CompetitionDatabase database, RunnerRegisterDatabase ldb, LanguageHandler langHandler, string languageCode)
        {
            InitializeComponent();
            this.langHandler = langHandler;
            this.languageCode = languageCode;
            this.db = database;
            this.licenseDb = ldb;
        }

        private void buttonAddIof_Click(object sender, EventArgs e)
        {
            if (openFileDialogIof.ShowDialog() == DialogResult.OK)
            {
                string[] fileNames = openFileDialogIof.FileNames;
                if (fileNames != null && fileNames.Length > 0)
                {
                    foreach(string file in fileNames)
                    {
                        // Contains compares exact strings, so a path picked twice is listed once;
                        // because the list box is sorted, entries appear alphabetically rather
                        // than in pick order.
                        if (!listBoxIofFiles.Items.Contains(file))
                        {
                            listBoxIofFiles.Items.Add(file);
                        }
                    }
                }
            }
        }

        private void buttonRemoveIof_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so Remove then does nothing.
            if (listBoxIofFiles.SelectedIndex >= 0)
            {
                listBoxIofFiles.Items.RemoveAt(listBoxIofFiles.SelectedIndex); 
            } 
        }

        private void buttonExecute_Click(object sender, EventArgs e)
        {
        }

        private void buttonExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private string GetString(string name)
        {
            // Looks the name up in the "Stringtable" section for the stored language code.
            return langHandler.GetLanguageString("Stringtable", name, languageCode);
        }

        private void pictureBoxHelp_Click(object sender, EventArgs e)
        {
            try
            {
                Help.ShowHelp(this, Utilities.HelpPath(languageCode), "source/prerace_client/competition/modify_competition.htm");
            }
            catch (Exception exc)
            {
                // A failure to open help is only traced, so the dialog stays open and usable.
                ErrorHandler.Trace(exc);
            }
        }  
    }
}
