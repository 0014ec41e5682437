/*
 * Lets the user pick categories of the current day and add them as final categories to a grid,
 * which then checks and creates the finals from the chosen qualification file. The form only
 * gathers input and shows results: FinalCategoryCreationGrid does the checking and the creation.
 * On Execute, the check runs first and creation runs only if it returns no errors.
 */
using System;
using System.Windows.Forms;

using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandling;
using ObriRio.PreRaceClient.Grids;

namespace ObriRio.PreRaceClient
{
	public partial class FinalCategoryCreationForm : Form
	{
		CompetitionDatabase				db;
		LanguageHandler					langHandler;
		string							languageCode;
		FinalCategoryCreationGrid   	grid;
		
		public FinalCategoryCreationForm( CompetitionDatabase db, LanguageHandler langHandler, string languageCode, bool demoVersion )
		{

			this.db = db;
			this.langHandler = langHandler;
			this.languageCode = languageCode;
			
			InitializeComponent();	
			
			// The grid is built after InitializeComponent because it draws into panelGrid, which
			// only exists after that call.
			grid = new FinalCategoryCreationGrid( panelGrid, this, this.db, this.langHandler, "Stringtable", this.languageCode, demoVersion );
			
			// Cancel stays the result unless something else sets it, so closing the form in any
			// way reports Cancel.
			DialogResult = DialogResult.Cancel;
		}

		private void buttonBrowse_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog fileDialog = new OpenFileDialog();
			// The filter string comes from the string table, so file types follow the chosen
			// language.
			fileDialog.Filter = GetString( "EDB_FILTER.Text" );
			fileDialog.CheckFileExists = true;
			if ( fileDialog.ShowDialog( ) == DialogResult.OK )
				textBoxFinalFile.Text = fileDialog.FileName;
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void buttonExecute_Click(object sender, System.EventArgs e)
		{		
			this.Cursor = Cursors.WaitCursor;
			
			string errors = grid.doCheck( textBoxFinalFile.Text );
			// Any non-empty text from doCheck stops here, with the normal cursor restored, so
			// Execute never runs on input that failed the check.
			if ( errors != "" )
			{
				this.Cursor = Cursors.Default;
				Utilities.OkMessageBox( errors, MessageBoxIcon.Information );
				return;
			}
			
			// MainForm.random is passed by ref, so any draw inside Execute uses and advances the
			// shared generator.
			string message = grid.Execute( checkBoxBFinals.Checked, checkBoxRaffleSameClub.Checked, textBoxFinalFile.Text, ref MainForm.random );
	
			this.Cursor = Cursors.Default;
			// An empty message means the creation succeeded; any other text is put into the
			// localized error template.
			if ( message == "" )
			{
				Utilities.OkMessageBox( GetString( "READY.Text" ), MessageBoxIcon.Information );
				return;
			}
			Utilities.OkMessageBox( String.Format(  GetString( "ERROR_IN_FINALS_CREATION.Text" ), message ), MessageBoxIcon.Warning );
		}

		private void buttonRemove_Click( object sender, EventArgs e )
		{
			grid.DeleteRow();
		}

		private void buttonAddFinalCategory_Click( object sender, EventArgs e )
		{
			AddFinalCategory();
		}

		private void pictureBoxHelp_Click( object sender, EventArgs e )
		{
			try
			{
				Help.ShowHelp( this, Utilities.HelpPath( languageCode ), "source/prerace_client/tools/managing_finalcategories.htm" );
			}
			catch ( Exception ex )
			{
				// Help failures are only traced, so a missing help file never reaches the user as
				// an exception.
				ErrorHandler.Trace( ex );
			}
		}

		private void FinalCategoryCreationForm_Shown( object sender, EventArgs e )
		{
			Category[] cats = db.GetCategoriesOfCurrentDay();
			// With no categories for the current day there is nothing to pick from, so the form
			// closes as soon as it is shown.
			if ( cats == null || cats.Length < 1 ) 
			{
				Close( );
				return;
			}
			
			foreach ( Category c in cats )
				listBoxCategories.Items.Add( c );
			
			if ( listBoxCategories.Items.Count > 0 )
				listBoxCategories.SelectedIndex = 0;
		}

		private string GetString( string name )
		{
			return langHandler.GetLanguageString( "Stringtable", name, languageCode );
		}

		private void listBoxCategories_DoubleClick( object sender, EventArgs e )
		{
			AddFinalCategory();
		}

		private void AddFinalCategory()
		{
			// Without a selection nothing is added, so a double click on empty space is harmless.
			if ( listBoxCategories.SelectedIndex < 0 ) return;
			
			grid.AddFinalCategory( (Category) listBoxCategories.SelectedItem );
		}
	}
}
