/*
 * Shows clubs from a runner register database in an editable grid and writes each edit straight
 * back to that database. ShowClubs adds one row per club and stores the club object in the tag of
 * column 0. A row without that tag is new, so the first edit on it creates the club through
 * AddNew, which then calls CalculateClubs on the parent RunnerRegisterForm. Later edits copy the
 * changed cell into the tagged club and save it with ModifyClub. RemoveSelectedClubs deletes
 * selected clubs from the database and the grid, while AddNewClub and RemoveEmptyRows manage
 * untagged rows.
 */
using System;
using System.Collections;
using SourceGrid;
using SourceGrid.Cells.Editors;
using System.Windows.Forms;
using System.ComponentModel;
using ObriRio.DrameTra;
using ObriRio.LanguageHandling;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Grids
{
	/// <summary>
	/// Grid for clubs.
	/// </summary>
	internal class RunnerRegisterClubsGrid : ObriRioGrid
	{
		#region Private constants and variables

		// Data columns.
		private const int DATA_CLUB = 0;

		// Columns.
		private const int COLUMN_ACRONYM = 0;
		private const int COLUMN_NAME = 1;
		private const int COLUMN_AREA = 2;
		private const int COLUMN_COUNTRY = 3;
		private const int COLUMN_ID = 4;

		/// <summary>
		/// Each add, modify and remove opens a new RunnerRegisterDatabase on this path; the base
		/// grid is given no CompetitionDatabase.
		/// </summary>
		private string databasePath;

		#endregion Private constants and variables

		public RunnerRegisterClubsGrid( Panel locationPanel, Control parentControl, string databasePath, LanguageHandler langHandler, string langHandlerGroupName, string langHandlerLanguage )
			: base( locationPanel, parentControl, (CompetitionDatabase)null, langHandler, langHandlerGroupName, langHandlerLanguage, (ILogProvider)null )
		{
			AllowSort = false;
			this.databasePath = databasePath;
		}

		#region Public methods

		/// <summary>
		/// Columns must be added in the order of the COLUMN_ constants, because cells are indexed
		/// by position. The ID header is a literal and is not translated.
		/// </summary>
		protected override void InitializeColumns()
		{
			AddColumn( GetString( "COLUMN_ACRONYM.Text" ), typeof( string ) );
			AddColumn( GetString( "COLUMN_COURSE_NAME.Text" ), typeof( string ) );
			AddColumn( GetString( "COLUMN_AREA.Text" ), typeof( string ) );
			AddColumn( GetString( "COLUMN_COUNTRY.Text" ), typeof( string ) );
			AddColumn( "ID", typeof( int ) );

			SetTooltipTexts();
		}

		/// <summary>
		/// Autosizes first, then raises the acronym column to at least 100 and the name column to
		/// at least 150; columns already wider keep their autosized width.
		/// </summary>
		public override void AutoSizeCells( Range p_RangeToAutoSize )
		{
			base.AutoSizeCells( p_RangeToAutoSize );

			// Make acronym and name columns a bit wider than autosize.
			if ( Columns[ 0 ].Width < 100 ) Columns[ 0 ].Width = 100;
			if ( Columns[ 1 ].Width < 150 ) Columns[ 1 ].Width = 150;
		}

		private void SetTooltipTexts()
		{
		}

		/// <summary>
		/// Row 0 is the header row, so its cells are relabelled in the current language.
		/// </summary>
		private void UpdateColumns()
		{
			this[ 0, COLUMN_ACRONYM ].Value = GetString( "COLUMN_ACRONYM.Text" );
			this[ 0, COLUMN_NAME ].Value = GetString( "COLUMN_COURSE_NAME.Text" );
			this[ 0, COLUMN_AREA ].Value = GetString( "COLUMN_AREA.Text" );
			this[ 0, COLUMN_COUNTRY ].Value = GetString( "COLUMN_COUNTRY.Text" );
			this[ 0, COLUMN_ID ].Value = "ID";
		}

		/// <summary>
		/// Caps the characters each cell editor accepts, by column: 15, 30, 20, 3 and 9. Every
		/// editor, including the one for the int ID column, is cast to a SourceGrid TextBox editor.
		/// </summary>
		protected override void SetCellValueBoundaries( int row, int col )
		{
			switch ( col )
			{
				case COLUMN_ACRONYM:
					( (SourceGrid.Cells.Editors.TextBox)this[ row, col ].Editor ).Control.MaxLength = 15;
					break;

				case COLUMN_NAME:
					( (SourceGrid.Cells.Editors.TextBox)this[ row, col ].Editor ).Control.MaxLength = 30;
					break;

				case COLUMN_AREA:
					( (SourceGrid.Cells.Editors.TextBox)this[ row, col ].Editor ).Control.MaxLength = 20;
					break;

				case COLUMN_COUNTRY:
					( (SourceGrid.Cells.Editors.TextBox)this[ row, col ].Editor ).Control.MaxLength = 3;
					break;

				case COLUMN_ID:
					( (SourceGrid.Cells.Editors.TextBox)this[ row, col ].Editor ).Control.MaxLength = 9;
					break;
			}
		}

		protected override void UpdateLanguage()
		{
			// Headers are relabelled before autosizing, because the new text changes the column
			// widths.
			UpdateColumns();
			SetTooltipTexts();
			AutoSizeCells();
		}

		protected override void ConstructionFinished()
		{
			// Multi-row selection lets RemoveSelectedClubs delete several clubs at once.
			Selection.EnableMultiSelection = true;
			base.ConstructionFinished();
		}

		public void ShowClubs( RunnerRegisterClub[] clubs )
		{
			ClearGrid();

			// A null array leaves the grid cleared and skips autosizing.
			if ( clubs != null )
			{
				int currRow;
				foreach ( RunnerRegisterClub club in clubs )
				{
					currRow = AddRow();
					// The tag marks the row as backed by a stored club; OnCellValueChanged and
					// IsEmptyRow test for it.
					this[ currRow, DATA_CLUB ].Tag = club;
					this[ currRow, COLUMN_ACRONYM ].Value = club.Acronym;
					this[ currRow, COLUMN_NAME ].Value = club.FullName;
					this[ currRow, COLUMN_AREA ].Value = club.Area;
					this[ currRow, COLUMN_COUNTRY ].Value = club.Country;

					// An id of 0 or below is shown as 0; for example, -1 displays as 0.
					if ( club.ClubId > 0 )
					{
						this[ currRow, COLUMN_ID ].Value = club.ClubId;
					}
					else
					{
						this[ currRow, COLUMN_ID ].Value = 0;
					}

				}
				AutoSizeCells();
			}
		}

		#endregion Public methods

		#region Private methods

		/// <summary>
		/// True only when every cell in the row is null or has empty text.
		/// </summary>
		private bool IsClearRow( int row )
		{
			for ( int col = 0; col < Columns.Count; col++ )
			{
				if ( this[ row, col ].Value != null && this[ row, col ].Value.ToString() != "" )
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns false without touching the database when both acronym and name are blank, which
		/// leaves the tag null. Otherwise it fills a club from the row and passes it by ref to
		/// AddNewClub, so the tag gets whatever object the variable holds afterwards.
		/// </summary>
		private bool AddNew( int row )
		{
			if ( ( this[ row, COLUMN_ACRONYM ].Value == null || this[ row, COLUMN_ACRONYM ].Value.ToString() == "" )
				&& ( this[ row, COLUMN_NAME ].Value == null || this[ row, COLUMN_NAME ].Value.ToString() == "" ) )
			{
				return false;
			}
			else
			{
				RunnerRegisterClub club = new RunnerRegisterClub();
				RunnerRegisterDatabase db = new RunnerRegisterDatabase( databasePath );
				AddValuesToClub( ref club, row );
				db.AddNewClub( ref club );

				this[ row, DATA_CLUB ].Tag = club;
				// The cast throws InvalidCastException if the grid sits on any other form type.
				RunnerRegisterForm regForm = (RunnerRegisterForm)parentControl.FindForm();
				regForm.CalculateClubs();
				return true;
			}
		}

		/// <summary>
		/// Null text cells become empty strings and a null ID becomes -1. The ID cast assumes the
		/// cell holds a boxed int, as ShowClubs writes.
		/// </summary>
		private void AddValuesToClub( ref RunnerRegisterClub club, int row )
		{
			if ( this[ row, COLUMN_ACRONYM ].Value == null )
			{
				club.Acronym = "";
			}
			else
			{
				club.Acronym = this[ row, COLUMN_ACRONYM ].Value.ToString();
			}
			if ( this[ row, COLUMN_NAME ].Value == null )
			{
				club.FullName = "";
			}
			else
			{
				club.FullName = this[ row, COLUMN_NAME ].Value.ToString();
			}
			if ( this[ row, COLUMN_AREA ].Value == null )
			{
				club.Area = "";
			}
			else
			{
				club.Area = this[ row, COLUMN_AREA ].Value.ToString();
			}
			if ( this[ row, COLUMN_COUNTRY ].Value == null )
			{
				club.Country = "";
			}
			else
			{
				club.Country = this[ row, COLUMN_COUNTRY ].Value.ToString();
			}
			if ( this[ row, COLUMN_ID ].Value == null )
			{
				club.ClubId = -1;
			}
			else
			{
				club.ClubId = (int)this[ row, COLUMN_ID ].Value;
			}
		}

		/// <summary>
		/// Returns true when the row is saved, or is left unsaved because acronym and name are
		/// blank. Returns false for an all-blank row or after reporting an error.
		/// </summary>
		protected override bool OnCellValueChanged( int row, int col )
		{
			parentControl.Cursor = Cursors.WaitCursor;
			try
			{
				if ( this[ row, DATA_CLUB ].Tag == null )
				{
					// On the first edit of an untagged row, it tries to create the club; if the
					// row still has no tag, the next check returns before any save.
					AddNew( row );
				}
				if ( this[ row, DATA_CLUB ].Tag == null ) return true;
				if ( IsClearRow( row ) )
				{
					return false;
				}

				// A club just created by AddNew still goes through the switch and ModifyClub, so a
				// new row costs one add and one modify.
				RunnerRegisterClub club = (RunnerRegisterClub)this[ row, DATA_CLUB ].Tag;
				switch ( col )
				{
					case COLUMN_ACRONYM:

						if ( this[ row, col ].Value == null )
						{
							club.Acronym = "";
						}
						else
						{
							club.Acronym = this[ row, col ].Value.ToString();
						}
						break;

					case COLUMN_NAME:

						if ( this[ row, col ].Value == null )
						{
							club.FullName = "";
						}
						else
						{
							club.FullName = this[ row, col ].Value.ToString();
						}
						break;

					case COLUMN_AREA:
						if ( this[ row, col ].Value == null )
						{
							club.Area = "";
						}
						else
						{
							club.Area = this[ row, col ].Value.ToString();
						}
						break;

					case COLUMN_COUNTRY:
						if ( this[ row, col ].Value == null )
						{
							club.Country = "";
						}
						else
						{
							club.Country = this[ row, col ].Value.ToString();
						}
						break;

					case COLUMN_ID:
						// Any negative id is stored as -1; for example, -5 becomes -1, which
						// ShowClubs would display as 0.
						if ( this[ row, col ].Value == null || (int)this[ row, col ].Value < 0 )
						{
							club.ClubId = -1;
						}
						else
						{
							club.ClubId = (int)this[ row, col ].Value;
						}
						break;

					default:
						// The exception is caught below and reported like a database error.
						throw new Exception( "Undefined column." );
				}
				RunnerRegisterDatabase db = new RunnerRegisterDatabase( databasePath );
				db.ModifyClub( club );

				return true;
			}
			catch ( Exception exc )
			{
				// The cursor is restored before the error dialog opens, so the wait cursor is not
				// shown during it; finally restores it again.
				parentControl.Cursor = Cursors.Default;
				ErrorHandler.ReportError( MessageBoxButtons.OKCancel, exc );
				return false;
			}
			finally
			{
				parentControl.Cursor = Cursors.Default;
			}
		}


		public void RemoveSelectedClubs()
		{
			// set blur to active cell that user simply doesn't need to press enter.
			try
			{
				// Committing the edit runs OnCellValueChanged, so a pending value is saved before
				// its row can be deleted.
				this[ this.Selection.ActivePosition.Row, this.Selection.ActivePosition.Column ].Editor.EditCellContext.EndEdit( true );
			}
			catch ( Exception ex )
			{
				ErrorHandler.Trace( ex );
			}

			RunnerRegisterDatabase db = new RunnerRegisterDatabase( databasePath );
			ArrayList removeables = new ArrayList();
			bool removedAny = false;
			// Starts at 1 to skip the header row. Selected rows without a tag are removed from the
			// grid only.
			for ( int i = 1; i < RowsCount; i++ )
			{
				if ( Selection.IsSelectedRow( i ) )
				{
					try
					{
						if ( this[ i, DATA_CLUB ].Tag != null )
						{
							RunnerRegisterClub club = (RunnerRegisterClub)this[ i, DATA_CLUB ].Tag;
							db.RemoveClub( club.Id );
						}
						removeables.Add( i );
						removedAny = true;
					}
					catch ( Exception ex )
					{

						ErrorHandler.Trace( ex );
						// When a database delete throws, the rows collected so far are removed
						// from the grid at once, and the failing row stays.
						RemoveRows( removeables, 0 );
					}
				}
			}
			if ( removedAny )
			{
				RemoveRows( removeables, 0 );
			}

		}

		/// <summary>
		/// Adds a row unless the last one is already untagged, which keeps at most one pending
		/// blank row at the end. With only the header (lastRow 0), a row is always added.
		/// </summary>
		public void AddNewClub()
		{
			int lastRow = Rows.Count - 1;
			if ( lastRow == 0 || !IsEmptyRow( lastRow ) )
			{
				AddRow();
			}
		}

		/// <summary>
		/// Removes every untagged row, including rows with typed text that was never saved because
		/// acronym and name stayed blank.
		/// </summary>
		public void RemoveEmptyRows()
		{
			ArrayList removeables = new ArrayList();
			for ( int i = 1; i < Rows.Count; i++ )
			{
				if ( IsEmptyRow( i ) )
				{
					removeables.Add( i );
				}
			}
			if ( removeables.Count > 0 )
			{
				RemoveRows( removeables, 0 );
			}
		}


		/// <summary>
		/// Emptiness is judged by the tag alone, so an untagged row holding text still counts as
		/// empty.
		/// </summary>
		private bool IsEmptyRow( int row )
		{
			if ( this[ row, DATA_CLUB ].Tag == null ) { return true; }
			return false;
		}



		#endregion Private methods
	}
}
