/*
 * Shows a course's controls in a checked list and saves which ones are marked, either as
 * meaningful splits or, for competition subtype 1, as Parti-O group controls. The constructor
 * picks the mode, fills the list from each control's IsMeaningful flag and remembers the mode in
 * _isPartio. On OK the checks are written back as 1 or 0 to the course's controls and the course
 * is saved through ModifyCourse. Each mode has its own rules, and a broken rule stops the save
 * while the form stays open.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;

using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient
{
	public partial class MeaninfulSplitsSelectionForm : Form
	{
		private Course _course;
		private CompetitionDatabase _db;
		private ILogProvider _log;
		private ILanguageProvider _lang;
        /// <summary>
        /// Set once in the constructor; buttonOK_Click and UpdateHeader branch on it.
        /// </summary>
        bool _isPartio = false; // Partio mode

		public MeaninfulSplitsSelectionForm( Course course, CompetitionDatabase db, ILogProvider log, ILanguageProvider lang )
		{
			InitializeComponent();

			_course = course;
			_db = db;
			_log = log;
			_lang = lang;

			// Cancel stays the result unless OK sets OK after saving or Abort after an exception.
			DialogResult = DialogResult.Cancel;

			if ( db.GetCompetition( ).CompetitionSubType == 1 )
			{
				// Parti-O
				LoadControlsAsPartioType( );
				_isPartio = true;
			}
			else
			{
				LoadControlsAsMeaningful( );
			}
		}
		#region Controlpointloading

		private void LoadControlsAsMeaningful( )
		{
			checkedListBoxSplits.Items.Clear( );
			try
			{
				// Each row names the leg that ends at its control, so the first row starts from
				// the localized start label, for example "Start - 31", then "31 - 45".
				string previousControlpoint = _lang.GetString( "START2.Text" );
				// The loop reads ControlpointInfos from index 1 through Count.
				for ( int i = 1; i <= _course.ControlpointInfos.Count; i++ )
				{
					Course.ControlpointInfo cpInfo = _course.ControlpointInfos[i];
					var item = ControlpointWrapper.Create( cpInfo, previousControlpoint );
					int index = checkedListBoxSplits.Items.Add( item );

					checkedListBoxSplits.SetItemChecked( index, cpInfo.IsMeaningful > 0 );


					previousControlpoint = cpInfo.Controlpoint.Controlcode;
				}
			}
			catch ( Exception err )
			{
				// If loading fails the list is emptied, so no list with only some rows is ever
				// shown.
				checkedListBoxSplits.Items.Clear( );
				_log.FireLog( "MeaninfulSplitsSelectionForm::LoadControlsAsMeaningful() : " + err.Message );
			}
		}

		private void LoadControlsAsPartioType( )
		{
			checkedListBoxSplits.Items.Clear( );
			try
			{
				
				for ( int i = 1; i <= _course.ControlpointInfos.Count; i++ )
				{
					Course.ControlpointInfo cpInfo = _course.ControlpointInfos[i];
					// Parti-O rows show only the control code, because group controls are chosen
					// one by one and not as legs.
					var item = ControlpointWrapper.Create( cpInfo );
					int index = checkedListBoxSplits.Items.Add( item );

					checkedListBoxSplits.SetItemChecked( index, cpInfo.IsMeaningful > 0 );
				}
			}
			catch ( Exception err )
			{
				checkedListBoxSplits.Items.Clear( );
				_log.FireLog( "MeaninfulSplitsSelectionForm::LoadControlsAsPartioType() : " + err.Message );
			}
		}

		#endregion

		private void buttonCancel_Click( object sender, EventArgs e )
		{
			Close( );
		}

		private void buttonOK_Click( object sender, EventArgs e )
		{
			if ( _isPartio )
			{
				try
				{
					// Parti-O
					for ( int i = 0; i < checkedListBoxSplits.Items.Count; i++ )
					{
						var contrpolpoint = checkedListBoxSplits.Items[i] as ControlpointWrapper;

						if ( checkedListBoxSplits.GetItemChecked( i ) )
						{
							contrpolpoint.CPInfo.IsMeaningful = 1;
						}
						else
						{	// Parti-O: no groups, last row of this course needs to be a meaningful.
							// Only the last row must be checked here; unchecked rows elsewhere are
							// allowed.
							if ( i == checkedListBoxSplits.Items.Count - 1 )
							{
								Utilities.OkMessageBox( _lang.GetString( "LAST_CONTROL_MUST_BE_MANDATORY.Text" ), MessageBoxIcon.Information );
								// Rows before this one have already been given their flag in
								// memory, but the course is not saved and Close is skipped, so the
								// user can correct the list.
								return; // Stop here
							}
							
							contrpolpoint.CPInfo.IsMeaningful = 0;
						}

					}

					// Runs only after every row is set, so the saved course always passes the
					// check above.
					_db.ModifyCourse( _course );

					DialogResult = DialogResult.OK;
					
				}
				catch ( Exception err )
				{
					_log.FireLog( "MeaninfulSplitsSelectionForm::buttonOK_Click() : " + err.Message );
					DialogResult = DialogResult.Abort;
				}
			}
			else
			{
				try
				{
					// Starts as true so the first control may be unchecked; with checks [yes, no,
					// no, yes] the third row fails because the second was already unchecked.
					bool lastWasMeaningful = true;
					for ( int i = 0; i < checkedListBoxSplits.Items.Count; i++ )
					{
						var contrpolpoint = checkedListBoxSplits.Items[i] as ControlpointWrapper;

						if ( checkedListBoxSplits.GetItemChecked( i ) )
						{
							lastWasMeaningful = true;
							contrpolpoint.CPInfo.IsMeaningful = 1;
						}
						else
						{
							if ( !lastWasMeaningful )
							{
								Utilities.OkMessageBox( _lang.GetString( "CONSECUTIVE_NOT_MEANINGFUL_CONTROLS.Text" ), MessageBoxIcon.Information );
								return; // Stop here
							}

							// Reached only when the row before was checked, so the last row is
							// rejected even when it is the only unchecked one.
							if ( i == checkedListBoxSplits.Items.Count - 1 )
							{
								Utilities.OkMessageBox( _lang.GetString( "LAST_CONTROL_MUST_BE_MEANINGFUL.Text" ), MessageBoxIcon.Information );
								return; // Stop here
							}

							contrpolpoint.CPInfo.IsMeaningful = 0;
							lastWasMeaningful = false;
						}

					}

					_db.ModifyCourse( _course );

					DialogResult = DialogResult.OK;
				}
				catch ( Exception err )
				{
					_log.FireLog( "MeaninfulSplitsSelectionForm::buttonOK_Click() : " + err.Message );
					DialogResult = DialogResult.Abort;
				}
			}
			
			// Reached after a save or an exception; a rule failure returns earlier and leaves the
			// form open.
			Close();
		}

		/// <summary>
		/// Changes the title only in Parti-O mode. The caller has to call it after construction,
		/// since the constructor does not.
		/// </summary>
		public void UpdateHeader()
		{
			if ( _isPartio )
			{
				Text = _lang.GetString("DEFINE_GROUP_CONTROLPOINTS.Text");
			}
		}

        /// <summary>
        /// Only unchecks rows and saves nothing; pressing OK right after this is rejected, because
        /// the last row is then unchecked.
        /// </summary>
        private void buttonClear_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < checkedListBoxSplits.Items.Count; i++)
            {
                checkedListBoxSplits.SetItemChecked(i, false);
			}
        }
    }
}
