/*
 * Shows runner register persons in an editable grid, one person per row, and writes each edit back
 * to the database at databasePath. Clubs are loaded once into lookup tables: one feeds the club
 * combo column, the other maps the shown club text back to a club object. ShowPersons stores each
 * person object in the Tag of column 0, and a row without a Tag is treated as not yet stored.
 * OnCellValueChanged first tries to insert such a row through AddNew, which needs both names, and
 * then copies the changed cell into the stored person and saves it with ModifyPerson. Gender is
 * shown as localized text and stored as 0, 1 or 2.
 */
namespace ObriRio.PreRaceClient.Grids
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using System.Windows.Forms;
	using ObriRio.DrameTra;
	using ObriRio.DataAccessLayer;
	using ObriRio.LanguageHandling;
	using ObriRio.UtilityClasses;
	using SourceGrid;
	using SourceGrid.Cells;
	using SourceGrid.Cells.Views;
	using SourceGrid.Cells.Editors;
	using SourceGrid.Cells.Controllers;

	internal class RunnerRegisterPersonsGrid : ObriRioGrid
	{
		#region Const

		private const int DATA_PERSON	= 0;	

		/// <summary>
		/// These indexes must match the order of the AddColumn calls in InitializeColumns.
		/// GetComboValues, ShowPersons, AddNew and AddValuesToPerson use the literal numbers, so
		/// reordering columns means changing those too.
		/// </summary>
		private const int COLUMN_LICENSE	= 0;	
		private const int COLUMN_LAST_NAME	= 1;
		private const int COLUMN_FIRST_NAME = 2;	
		private const int COLUMN_CLUB		= 3;	
		private const int COLUMN_CARD		= 4;
		private const int COLUMN_BIRTHYEAR  = 5;	
		private const int COLUMN_GENDER		= 6;	
		private const int COLUMN_LICENCE_DATE	= 7;	
		private const int COLUMN_RANKINGPOINTS		= 8;

		#endregion
		
		#region Fields

		/// <summary>
		/// Each database operation opens a new RunnerRegisterDatabase on this path.
		/// </summary>
		private string databasePath;
		/// <summary>
		/// Keyed by club Id, with the club's ToString text as value; only the first club seen for
		/// an Id is kept.
		/// </summary>
		private Dictionary<int, string> clubs;
		/// <summary>
		/// Maps the displayed club text back to its club object. When two clubs have the same text,
		/// only the first is kept, so choosing that text always picks the first club.
		/// </summary>
		private Dictionary<string, RunnerRegisterClub> clubsObjects;
		/// <summary>
		/// Club texts in the order the database returned them, duplicates included; null when there
		/// are no clubs, and returned as the club combo values.
		/// </summary>
		private string[] allClubs;

		#endregion
		
		#region Constructor

		public RunnerRegisterPersonsGrid( Panel locationPanel,
									Control parentControl,
                                    string databasePath,
                                    LanguageHandler langHandler,
                                    string langHandlerGroupName, 
                                    string langHandlerLanguage ) 
			:base( locationPanel, 
				   parentControl, 
				   null,
				   langHandler,
				   langHandlerGroupName,
				   langHandlerLanguage, null)
		{
            AllowSort = false;

            // Must be set before LoadClubs, which opens the database with this path.
            this.databasePath = databasePath;
            LoadClubs();
		}

		#endregion Constructor

		#region Grid

		protected override void InitializeColumns()
		{
            AddColumn( GetString( "COLUMN_LICENSE.Text" ), typeof( int ) );
            AddColumn( GetString( "COLUMN_LASTNAME.Text" ), typeof( string ) );
            AddColumn( GetString( "COLUMN_FIRSTNAME.Text" ), typeof( string ) );
            // Club and gender are combo columns. License date and ranking points are strings
            // because ShowPersons fills them with formatted text.
            AddColumn( GetString("COLUMN_CLUB.Text"), typeof(ComboStandard) );
            AddColumn(GetString("COLUMN_CARD_NO.Text"), typeof(int));
            AddColumn(GetString("COLUMN_BYEAR.Text"), typeof(int));
			AddColumn( GetString("COLUMN_GENDER.Text"), typeof(ComboExclusive));
			AddColumn( GetString("COLUMN_LICENSE_DATE.Text"), typeof(string));
            AddColumn(GetString("RANKINGPOINTS.Text"), typeof(string));
           
            SetTooltipTexts();
		}

		/// <summary>
		/// After the base sizing, the club and both name columns are widened to at least 100 so
		/// short or empty content does not make them too narrow to edit.
		/// </summary>
		public override void AutoSizeCells( Range p_RangeToAutoSize )
		{
			base.AutoSizeCells( p_RangeToAutoSize );
			if( this.Columns[ COLUMN_CLUB].Width < 100 )
				this.Columns[COLUMN_CLUB].Width = 100;

			if( this.Columns[ COLUMN_LAST_NAME].Width < 100 )
				this.Columns[COLUMN_LAST_NAME].Width = 100;

			if( this.Columns[ COLUMN_FIRST_NAME].Width < 100 )
				this.Columns[COLUMN_FIRST_NAME].Width = 100;
		}

		private void SetTooltipTexts()
		{
		}

		/// <summary>
		/// Rewrites the header texts in row 0 in the current language, using the same resource keys
		/// as InitializeColumns.
		/// </summary>
		private void UpdateColumns()
		{
			
            this[ 0,COLUMN_LICENSE ].Value = GetString( "COLUMN_LICENSE.Text" );

			this[ 0,COLUMN_LAST_NAME ].Value = GetString( "COLUMN_LASTNAME.Text" );

			this[ 0,COLUMN_FIRST_NAME ].Value = GetString( "COLUMN_FIRSTNAME.Text" );

			this[ 0,COLUMN_CLUB ].Value = GetString("COLUMN_CLUB.Text");

			this[ 0,COLUMN_CARD ].Value = GetString("COLUMN_CARD_NO.Text");

			this[ 0,COLUMN_BIRTHYEAR ].Value = GetString("COLUMN_BYEAR.Text");
			this[ 0,COLUMN_GENDER ].Value = GetString("COLUMN_GENDER.Text");
			this[ 0,COLUMN_LICENCE_DATE ].Value = GetString("COLUMN_LICENSE_DATE.Text");
			this[ 0, COLUMN_RANKINGPOINTS ].Value=GetString("RANKINGPOINTS.Text");
		}
		
		/// <summary>
		/// Limits the typed length per column; for example, a birth year accepts at most 4
		/// characters and a license or card number at most 9. Columns without a case keep their
		/// editor unchanged.
		/// </summary>
		protected override void SetCellValueBoundaries( int row, int col )
		{
			switch( col )
			{
				case COLUMN_LICENSE:

					((SourceGrid.Cells.Editors.TextBox)this[row, col].Editor).Control.MaxLength = 9;

					break;

				case COLUMN_LAST_NAME:

					((SourceGrid.Cells.Editors.TextBox)this[row, col].Editor).Control.MaxLength = 50;

					break;

				case COLUMN_FIRST_NAME:

					((SourceGrid.Cells.Editors.TextBox)this[row, col].Editor).Control.MaxLength = 50;

					break;

				case COLUMN_CARD:
					((SourceGrid.Cells.Editors.TextBox)this[row, col].Editor).Control.MaxLength = 9;
					break;

                case COLUMN_BIRTHYEAR:
                    ((SourceGrid.Cells.Editors.TextBox)this[row, col].Editor).Control.MaxLength = 4;
                    break;

				case COLUMN_CLUB:

					break;


			}
		}
	
		/// <summary>
		/// Column 3 gets the club texts, which are null when no clubs exist. Column 6 gets an empty
		/// entry followed by the localized male and female texts; the empty entry maps to gender 0
		/// when saved.
		/// </summary>
		protected override object[] GetComboValues( int row, int col )
		{
			switch( col )
			{
				case 3:
					return GetClubs();
				case 6:
					string[] values = {"", GetString( "COLUMN_MALE.Text" ), GetString( "COLUMN_FEMALE.Text" ) };
					return values;
			}

			return null;
		}

		/// <summary>
		/// Headers are renamed before resizing, because new texts can change the widths needed.
		/// </summary>
		protected override void UpdateLanguage()
		{
			UpdateColumns();
			
			SetTooltipTexts();

			this.AutoSizeCells();

		}

		#endregion Grid

		#region Functions

		/// <summary>
		/// Rebuilds both dictionaries from scratch on every call, then refreshes the combo cells of
		/// column 3 so existing rows offer the new club list.
		/// </summary>
		public void LoadClubs()
		{
			clubs = new Dictionary<int, string>();
			clubsObjects = new Dictionary<string, RunnerRegisterClub>();

			RunnerRegisterDatabase database = new RunnerRegisterDatabase( databasePath );
			RunnerRegisterClub[] allClubs = database.GetAllClubsFromLDB();

			if (allClubs != null && allClubs.Length>0)
			{
				this.allClubs = new string[allClubs.Length];

				for (int i = 0; i < allClubs.Length; i++)
				{

					RunnerRegisterClub runnerRegisterClub = allClubs[i];

					this.allClubs[i] = runnerRegisterClub.ToString();

					// The ContainsKey checks skip duplicates, because Dictionary.Add throws on an
					// existing key.
					if (!clubs.ContainsKey(runnerRegisterClub.Id))
						clubs.Add(runnerRegisterClub.Id, runnerRegisterClub.ToString());

					if (!clubsObjects.ContainsKey(runnerRegisterClub.ToString()))
						clubsObjects.Add(runnerRegisterClub.ToString(), runnerRegisterClub);
				}

			}
			else
			{
				// With no clubs, the combo list becomes null rather than an empty array.
				this.allClubs = null;
			}
			
			UpdateComboCells(3);
		}

		string[] GetClubs()
		{
			return allClubs;
		}
		
		/// <summary>
		/// Clears the grid and adds one row per person; a null array leaves the grid empty and
		/// unresized. Gender 1 and 2 become localized text, and any other value leaves the cell
		/// empty.
		/// </summary>
		public void ShowPersons(RunnerRegisterPerson[] persons)
		{
            ClearGrid();

			if (persons != null)
			{
				int row;

				foreach (RunnerRegisterPerson p in persons)
				{
					row = AddRow();

					// The Tag marks the row as stored; IsEmptyRow, RemoveSelectedPersons and
					// OnCellValueChanged rely on it.
					this[row, 0].Tag = p;

                    this[row, 0].Value = p.LicenseNo;
                    this[row, 1].Value = p.Surname;
					this[row, 2].Value = p.Firstname;

					if (p.Club != null)
						this[row, 3].Value = p.Club.ToString();

                    this[row, 4].Value = p.CardNo;
                    this[row, 5].Value = p.BirthYear;

                    if (p.Gender == 1)
                        this[row, 6].Value = GetString( "COLUMN_MALE.Text" );
					else if (p.Gender == 2)
						this[row, 6].Value = GetString( "COLUMN_FEMALE.Text" );

					// A default DateTime has year 1, so such a date is shown as blank.
					if (p.LicenseFeeDate.Year>1)
						this[row, 7].Value = p.LicenseFeeDate.ToShortDateString();
					else
						this[row, 7].Value = "";

					this[row, 7].Editor.EnableEdit = false; 
					// Format ".00" always gives two decimals but no leading zero: 12.5 becomes
					// "12.50" and 0.75 becomes ".75". Zero or negative points are shown blank.
					if (p.RankingPoints>0)
						this[row, 8].Value = p.RankingPoints.ToString(".00");
					else
						this[row, 8].Value="";
					this[row, 8].Editor.EnableEdit = false; 
				}

				AutoSizeCells();
			}
		}
		
		/// <summary>
		/// A row counts as empty when no person is stored in its Tag, even if some cells hold text.
		/// </summary>
		private bool IsEmptyRow(int row)
		{
			if (this[row,0].Tag == null)
				return true;
			else
				return false;
		}
		
		/// <summary>
		/// The active cell's pending edit is committed first, so its value change is handled before
		/// rows are removed. Failures there are only traced.
		/// </summary>
		public void RemoveSelectedPersons()
		{
			try
			{
				this[ Selection.ActivePosition.Row, Selection.ActivePosition.Column ].Editor.EditCellContext.EndEdit( true );
			}
			catch( Exception exc )
			{
				ErrorHandler.Trace( exc );
			}

			RunnerRegisterDatabase database = new RunnerRegisterDatabase( databasePath );
			ArrayList removedRows = new ArrayList();
			bool hasRemoved = false;

			// Row 0 is the header, so scanning starts at 1. Stored persons are deleted from the
			// database, and their row indexes are collected so the rows can be removed in a single
			// RemoveRows call afterwards.
			for ( int row = 1; row < RowsCount; row++)
			{
				if ( Selection.IsSelectedRow( row ) )
				{
					try
					{
						if( this[ row, 0].Tag != null )
						{
							RunnerRegisterPerson person = (RunnerRegisterPerson)this[ row, 0].Tag;
							database.RemovePerson( person.Id );
						}

						removedRows.Add( row );
						hasRemoved = true;
					}
					catch(Exception exc)
					{
						ErrorHandler.Trace( exc );

						RemoveRows( removedRows, 0 );
					}
				}
			}

			if( hasRemoved )
			{
				RemoveRows( removedRows, 0 );
			}
		}
		
		/// <summary>
		/// Adds a blank row only when the grid holds just the header or the last row is already
		/// stored, so at most one unsaved row trails. Example: with a header and two rows where row
		/// 2 has no Tag, Rows.Count - 1 is 2, IsEmptyRow(2) is true, and no row is added.
		/// </summary>
		public void AddNewPerson()
		{
			int noOfRows = this.Rows.Count - 1;

			if (noOfRows==0 || !IsEmptyRow(noOfRows))
				AddRow();
		}

		/// <summary>
		/// Removes every row from 1 onward that has no stored person.
		/// </summary>
		public void RemoveEmptyRows()
		{
            ArrayList removeRows = new ArrayList();

			for (int i=1;i<this.Rows.Count;i++)
			{
				if (IsEmptyRow(i)) 
					removeRows.Add(i);
			}

			if (removeRows.Count>0) RemoveRows(removeRows, 0);
		}
		
		/// <summary>
		/// Inserts a person for an unstored row once both surname and first name are non-empty, and
		/// returns false otherwise. Fullname is built as surname, space, first name; for example
		/// "Smith Anna".
		/// </summary>
		private bool AddNew(int row)
		{
			// no surname or first name, no person can be added
            if (this[row, 1].Value == null || this[row, 1].Value.ToString() == "" ||
                this[row, 2].Value == null || this[row, 2].Value.ToString() == "")
                return false;

            RunnerRegisterPerson person = new RunnerRegisterPerson();
            RunnerRegisterDatabase database = new RunnerRegisterDatabase(databasePath);
 
            person.Surname = this[row, 1].Value.ToString();
            person.Firstname = this[row, 2].Value.ToString();
            person.Fullname = person.Surname + " " + person.Firstname;

			// The other columns are copied before AddNewPerson so the first insert already carries
			// them.
			AddValuesToPerson(ref person, row);

			database.AddNewPerson( ref person );
			// Storing the person in the Tag makes later edits of this row go through ModifyPerson
			// instead of another insert.
			this[ row, 0 ].Tag = person;

			// The cast requires the grid to be hosted on a RunnerRegisterForm, which then recounts
			// its persons.
			RunnerRegisterForm form = (RunnerRegisterForm)parentControl.FindForm();
			
			form.CalculatePersons();

			this[row, 7].Editor.EnableEdit = false;
			this[row, 8].Editor.EnableEdit = false;
		
			return true;
		}

		/// <summary>
		/// Copies the remaining cells into the person. Empty number cells become 0, and the casts
		/// expect int values, as the column types declare. Club text not found in clubsObjects
		/// leaves Club null. Gender text is compared with the current localized strings.
		/// </summary>
		private void AddValuesToPerson(ref RunnerRegisterPerson person, int row)
		{
            if (this[row, 0].Value == null)
                person.LicenseNo = 0;
            else
                person.LicenseNo = (int)this[row, 0].Value;
			
            if (this[row, 3].Value == null || this[row, 3].Value.ToString() == "")
                person.Club = null;
			else
			{
                person.Club = null;

				if (clubsObjects.ContainsKey(this[row, 3].Value.ToString()))
					person.Club = clubsObjects[this[row, 3].Value.ToString()];
			}

            if (this[row, 4].Value == null)
                person.CardNo = 0;
            else
                person.CardNo = (int)this[row, 4].Value;


            if (this[row, 5].Value == null)
                person.BirthYear = 0;
            else
                person.BirthYear = (int)this[row, 5].Value;
			
            if (this[row, 6].Value == null)
				person.Gender = 0;
			else
			{
				string gender = (string)this[row, 6].Value.ToString();

				if (gender == GetString( "COLUMN_MALE.Text" ))
					person.Gender = 1;
				else if (gender==GetString( "COLUMN_FEMALE.Text" ))
					person.Gender = 2;
				else
					person.Gender = 0;
			}
		}

        /// <summary>
        /// A row is clear when both name cells are empty; the other cells are not checked.
        /// </summary>
        private bool IsClearRow(int row)
        {
            if ((this[row, 1].Value == null || this[row, 1].Value.ToString() == "") &&
                (this[row, 2].Value == null || this[row, 2].Value.ToString() == ""))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true when the license cell is empty or 0, or when no stored person has that
        /// number. Otherwise it restores the default cursor so the message box is not shown under a
        /// wait cursor, shows the number with the first match's full name, and returns false.
        /// </summary>
        private bool CheckLisNo(int row, RunnerRegisterDatabase db)
        {
            if (this[row, 0].Value == null)
                return true;

            int licenseNo = (int)this[row, 0].Value;

            if (licenseNo != 0)
            {
                RunnerRegisterPerson[] persons = db.GetPersonsBySql("SELECT * FROM PERSON WHERE LICENSENO = " + licenseNo.ToString() );
                if (persons != null && persons.Length > 0)
                {
                    parentControl.Cursor = Cursors.Default;

                    string resourceString = GetString("LICENSE_NUMBER_EXISTS.Text");
                    string message = string.Format(resourceString, licenseNo.ToString(), persons[0].Fullname);

                    Utilities.OkMessageBox(message, MessageBoxIcon.Asterisk);
                    return false;
                }
            }

            return true;
        }

		/// <summary>
		/// Returning false skips ModifyPerson. Any exception, including the one for an unknown
		/// column, is reported and returns false, and the finally block always restores the default
		/// cursor.
		/// </summary>
		protected override bool OnCellValueChanged(int row, int col)
		{
			parentControl.Cursor = Cursors.WaitCursor;

			try
			{
                if (this[row, 0].Tag == null)
                {
                    AddNew(row);
                }

                RunnerRegisterDatabase database = new RunnerRegisterDatabase(databasePath);

                // Still unstored means a name is missing, so only the license number is validated
                // and nothing is saved.
                if (this[row, 0].Tag == null)
                {
                    if (CheckLisNo(row, database))
                        return true;
                    else
                        return false;
                }

                // Clearing both names of a stored person is not saved.
                if (IsClearRow(row))
                    return false;

                RunnerRegisterPerson person = (RunnerRegisterPerson)this[row, 0].Tag;

                switch (col)
                {
                    case COLUMN_LICENSE:
                        if (this[row, col].Value == null)
                            person.LicenseNo = 0;
                        else
                        {
                            person.LicenseNo = (int)this[row, col].Value;
                            // A license number already used by a person in the database returns
                            // false, so ModifyPerson is not called.
                            if (!CheckLisNo(row, database))
                                return false;
                        }
                        break;

                    case COLUMN_LAST_NAME:
                        if (this[row, col].Value == null || this[row, col].Value.ToString() == "")
                            return false;

                        person.Surname = this[row, col].Value.ToString();
                        person.Fullname = person.Surname + " " + person.Firstname;
                        break;

                    case COLUMN_FIRST_NAME:
                        if (this[row, col].Value == null || this[row, col].Value.ToString() == "")
                            return false;

                        person.Firstname = this[row, col].Value.ToString();
                        person.Fullname = person.Surname + " " + person.Firstname;
                        break;

                    case COLUMN_CLUB:
                        if (this[row, col].Value == null || this[row, col].Value.ToString() == "")
                            person.Club = null;
                        else
                        {
                            person.Club = null;

                            // Club text with no matching club rejects the edit.
                            if (clubsObjects.ContainsKey(this[row, col].Value.ToString()))
                                person.Club = clubsObjects[this[row, col].Value.ToString()];
                            else
                                return false;
                        }
                        break;

                    case COLUMN_CARD:
                        if (this[row, col].Value == null)
                            person.CardNo = 0;
                        else
                            person.CardNo = (int)this[row, col].Value;
                        break;

                    case COLUMN_BIRTHYEAR:
                        if (this[row, col].Value == null)
                            person.BirthYear = 0;
                        else
                            person.BirthYear = (int)this[row, col].Value;
                        break;
					
                    case COLUMN_GENDER:
                        if (this[row, col].Value == null)
                            person.Gender = 0;
                        else
                        {
                            string gender = (string)this[row, col].Value.ToString();

                            if (gender == GetString("COLUMN_MALE.Text"))
                                person.Gender = 1;
                            else if (gender == GetString("COLUMN_FEMALE.Text"))
                                person.Gender = 2;
                            else
                                person.Gender = 0;
                        }
                        break;

                      // License date and ranking points are read-only and never written back.
                      case COLUMN_LICENCE_DATE:                    
                            return false;   

					case COLUMN_RANKINGPOINTS:
						return false;

                    default:
                        throw new Exception("Undefined column.");
                }

                // Reached only after one field has been updated, and saves the whole person
                // object.
                database.ModifyPerson(person);

                return true;
			}
			catch( Exception e)
			{
				parentControl.Cursor = Cursors.Default;
				ErrorHandler.ReportError( 1, e );
				return false;
			}
			finally
			{
				parentControl.Cursor = Cursors.Default;
			}
		}

		#endregion Functions
	}
}
