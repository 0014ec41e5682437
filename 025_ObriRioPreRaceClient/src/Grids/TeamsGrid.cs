/*
 * Shows one row per relay team and keeps each edited cell in step with the database. The Team
 * object and its category id are kept in the Tag of visible cells, not in separate columns.
 * LoadGrid fills the rows from the database, and OnCellValueChanged checks each edit, updates the
 * Team and saves it with db.ModifyTeam. Category changes go through CanCategoryBeChanged, which
 * moves members, legs and courses before the team is saved. Team numbers come from
 * GetNextTeamNumber, and every change of selected or edited team is reported through teamChanged.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells;
using SourceGrid.Cells.Editors;
using ObriRio.DataAccessLayer;
using ObriRio.DrameTra;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;
using ComboBox = System.Windows.Forms.ComboBox;

namespace ObriRio.PreRaceClient.Grids
{
	public class TeamsGrid : CompetitorsGrid
	{
		/// <summary>
		/// Data indices share the visible ones: the Team lives in the Tag of the category cell (0)
		/// and the category id in the Tag of the team name cell (1), so COLUMN_TEAM_NAME and
		/// DATA_COLUMN_CATEGORY_ID reach the same tag.
		/// </summary>
		private const int DATA_COLUMN_TEAM = 0;
		private const int DATA_COLUMN_CATEGORY_ID = 1;

		private const int COLUMN_CATEGORY = 0;
		private const int COLUMN_TEAM_NAME = 1;
		private const int COLUMN_TEAM_NUMBER = 2;
		private const int COLUMN_COUNTRY = 3;
		private const int COLUMN_COMPNO = 4;
		private const int COLUMN_LATE_ENTRANT = 5;

		/// <summary>
		/// NotifySelectedTeamChanged invokes this directly, so a handler has to be attached before
		/// rows are loaded, sorted, selected or edited.
		/// </summary>
		public event TeamChangedEventHandler teamChanged;

		public TeamsGrid(Panel locationPanel, Control parentControl, CompetitionDatabase database, LanguageHandler langHandler, string langHandlerGroupName, string langHandlerLanguage, ILogProvider log)
			: base(locationPanel, parentControl, database, langHandler, langHandlerGroupName, langHandlerLanguage, log)
		{
			this.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		}

		/// <summary>
		/// Sorting can leave a different team under the selection, so listeners are told about the
		/// team now selected.
		/// </summary>
		protected override void OnSortedRangeRows(SourceGrid.SortRangeRowsEventArgs e)
		{
			base.OnSortedRangeRows (e);

			NotifySelectedTeamChanged(this.GetCurrentTeam());
		}

		/// <summary>
		/// Columns are added in the order of the COLUMN_* constants; the team number defaults to 1
		/// and the competitor number to 0.
		/// </summary>
		protected override void InitializeColumns()
		{
			AddColumn(GetString("COLUMN_CATEGORY.Text"), typeof(DrameTra.ObriRioGrid.ComboExclusive));
			AddColumn(GetString("COLUMN_NAME.Text"), typeof(DrameTra.ObriRioGrid.ComboStandard));
			AddColumn("#", typeof(int), "1");
			AddColumn(GetString("COLUMN_COUNTRY.Text"), typeof(string));
			AddColumn(GetString("COLUMN_COMPNO.Text"), typeof(int), "0");
			AddColumn(GetString("LATE_FEE_LETTER.Text"), typeof(bool));

			SetTooltipTexts();
		}

		/// <summary>
		/// Rewrites the header texts in row 0 after a language change, keeping the order used by
		/// InitializeColumns.
		/// </summary>
		private void UpdateColumns()
		{
			this[0, COLUMN_CATEGORY].Value = GetString("COLUMN_CATEGORY.Text");
			this[0, COLUMN_TEAM_NAME].Value = GetString("COLUMN_NAME.Text");
			this[0, COLUMN_TEAM_NUMBER].Value = "#";
			this[0, COLUMN_COUNTRY].Value = GetString("COLUMN_COUNTRY.Text");
			this[0, COLUMN_COMPNO].Value = GetString("COLUMN_COMPNO.Text");
			this[0, COLUMN_LATE_ENTRANT].Value = GetString("LATE_FEE_LETTER.Text");
		}

		protected override void SetCellValueBoundaries(int row, int col)
		{
			switch (col)
			{
				case COLUMN_CATEGORY:
					(((SourceGrid.Cells.Editors.ComboBox)(((ICellVirtual)(this[row, col])).Editor)).Control as ComboBox).MaxLength = 20;
					return;
				case COLUMN_TEAM_NAME:
					(((SourceGrid.Cells.Editors.ComboBox)(((ICellVirtual)(this[row, col])).Editor)).Control as ComboBox).MaxLength = 50;
					return;
				case COLUMN_TEAM_NUMBER:
					return;
				case COLUMN_COUNTRY:
					(((SourceGrid.Cells.Editors.TextBox)(((ICellVirtual)(this[row, col])).Editor)).Control as TextBoxBase).MaxLength = 30;
					return;
				// The competitor number breaks out of the switch to get the shared 8-character
				// limit below; every other case returns, and the team number gets no limit.
				case COLUMN_COMPNO:
					break;
				default:
					return;
			}
			(((SourceGrid.Cells.Editors.TextBox)(((ICellVirtual)(this[row, col])).Editor)).Control as TextBoxBase).MaxLength = 8;
		}
			
		protected override void UpdateLanguage()
		{
			UpdateColumns();
			SetTooltipTexts();
		}

		/// <summary>
		/// Tooltip indices 0 to 5 follow the COLUMN_* constants.
		/// </summary>
		private void SetTooltipTexts()
		{
			SetColumnToolTip(0, GetString("TEAM_CATEGORY.Text"));
			SetColumnToolTip(1, GetString("TEAM_NAME.Text"));
			SetColumnToolTip(2, GetString("TEAM_NUMBER.Text"));
			SetColumnToolTip(3, GetString("TEAM_COUNTRY.Text"));
			SetColumnToolTip(4, GetString("TEAM_COMPNO.Text"));
			SetColumnToolTip(5, GetString("TOOLTIP_LATE_FEE.Text"));
		}

		/// <summary>
		/// After automatic sizing, the category, name and country columns are widened to at least
		/// 70, 150 and 20 pixels.
		/// </summary>
		public override void AutoSizeCells()
		{
			base.AutoSizeCells();
			if (Columns[COLUMN_CATEGORY].Width < 70)
				Columns[COLUMN_CATEGORY].Width = 70;
			if (Columns[COLUMN_TEAM_NAME].Width < 150)
				Columns[COLUMN_TEAM_NAME].Width = 150;
			if (Columns[COLUMN_COUNTRY].Width < 20)
				Columns[COLUMN_COUNTRY].Width = 20;
		}

		/// <summary>
		/// LoadGrid, DoAddTeam and AddNewTeam each set this tag, with 0 meaning that the row has no
		/// category yet.
		/// </summary>
		protected override int GetCategoryId(int row)
		{
			return (int) this[row, DATA_COLUMN_CATEGORY_ID].Tag;
		}

		public override void UpdateCategories()
		{
			DoUpdateCategories(COLUMN_CATEGORY, DATA_COLUMN_TEAM);
		}

		public override void UpdateClubs()
		{
			DoUpdateClubs(COLUMN_TEAM_NAME);
		}

		/// <summary>
		/// Rebuilds all rows for a category and club, passing the localized all-clubs label on as
		/// an empty club; database failures clear the grid and are rethrown.
		/// </summary>
		public void LoadGrid(int categoryId, string club)
		{
			ClearMembers();
			ClearGrid();

			String ALL_CLUBS = GetString("ALL_CLUBS.Text");
			if (club == ALL_CLUBS)
				club = "";

			try
			{
				List<Team> teams = db.GetTeams(categoryId, club);

				// With no teams, the name column still gets a usable width, and listeners get null
				// so they clear what they show.
				if (teams.Count < 1)
				{
					if (Columns[COLUMN_TEAM_NAME].Width < 100)
						Columns[COLUMN_TEAM_NAME].Width = 100;
					NotifySelectedTeamChanged(null);
					return;
				}

				bool removeInvalid = false;
				foreach (Team team in teams)
				{
					string categoryName = GetCategoryNameFromId(team.CategoryId);
					// An empty name means the category id no longer resolves; such a team is
					// deleted instead of shown, and a failed delete is only logged, so either way
					// no row is added.
					if (categoryName == "")
					{
						//Invalid category, delete
						removeInvalid = true;
						try
						{
							db.DeleteTeam(team.Id);
							continue;
						}
						catch (Exception ex)
						{
							Log("LoadGrid", ex);
							continue;
						}
					}

					int newRow = AddRow();

					this[newRow, DATA_COLUMN_TEAM].Tag = team;

					this[newRow, COLUMN_CATEGORY].Value = categoryName;

					this[newRow, COLUMN_TEAM_NAME].Tag = team.CategoryId;
					this[newRow, COLUMN_TEAM_NAME].Value = team.ClubName;

					this[newRow, COLUMN_TEAM_NUMBER].Value = team.TeamNo;
					this[newRow, COLUMN_COUNTRY].Value = team.Country;
					this[newRow, COLUMN_COMPNO].Value = team.CompNo;

					// Listeners are notified once per row, so after loading they hold the last
					// loaded team until the selection moves.
					NotifySelectedTeamChanged(team);

					((ICellVirtual) this[newRow, COLUMN_TEAM_NAME]).AddController(this.menuController);

					// The late flag is read from the first member only; SetLateEntrant writes the
					// same value to every member.
					List<Person> persons = db.GetPersonsOfTeam(team.Id);
					if (persons.Count > 0)
						this[newRow, COLUMN_LATE_ENTRANT].Value = persons[0].LateRegistered;
				}

				if (removeInvalid)
				{
					// The cursor is reset so the information box is not shown under a wait cursor.
					parentControl.Cursor = Cursors.Default;
					Utilities.OkMessageBox(GetString("ERROR_IN_LOADING_GRID.Text"), MessageBoxIcon.Information);
				}

				UpdateComboCells();
			}
			catch (Exception ex)
			{
				Log("LoadGrid", ex);
				ErrorHandler.Trace(ex);
				ClearGrid();
				throw;
			}

			// Row 0 is the header, so focus goes to the first team row.
			if (RowCount() > 0)
			{
				Focus(1, 0);
				AutoSizeCells();
			}
		}

		/// <summary>
		/// Category and club combos get their lists from GetCategories and GetClubsFromLDB; a null
		/// list or any other column falls back to the base lists.
		/// </summary>
		protected override object[] GetComboValues(int row, int col)
		{
			switch (col)
			{
				case COLUMN_CATEGORY:
					if (db != null)
					{
						string[] categories = GetCategories();
						if (categories != null)
							return categories;
					}
					break;
				case COLUMN_TEAM_NAME:
					string[] clubs = GetClubsFromLDB();
					if (clubs != null)
						return clubs;
					break;
			}

			return base.GetComboValues(row, col);
		}

		private Team GetCurrentTeam()
		{
			int row = GetSelectedRow();
			return GetCurrentTeam(row);
		}

		/// <summary>
		/// Rows added without a category hold no Team, so this returns null for them.
		/// </summary>
		private Team GetCurrentTeam(int row)
		{
			if (this[row, DATA_COLUMN_TEAM].Tag != null)
				return (Team)this[row, DATA_COLUMN_TEAM].Tag;
			else
				return null;
		}

		/// <summary>
		/// A category counts as filled only when the row's tag is above 0; otherwise the user is
		/// told to enter one first.
		/// </summary>
		private bool CheckCategoryFilled(int row, out int categoryId)
		{
			categoryId = 0;
			if (this[row, COLUMN_TEAM_NAME].Tag != null &&
				(int)this[row, COLUMN_TEAM_NAME].Tag > 0)
			{
				categoryId = (int)this[row, COLUMN_TEAM_NAME].Tag;
				return true;
			}
			else
				Utilities.OkMessageBox(GetString("ENTER_CATEGORY_FIRST.Text"), MessageBoxIcon.Information);

			return false;
		}

		/// <summary>
		/// current is taken from the grid and so follows its filter, while all comes from the whole
		/// database.
		/// </summary>
		public void GetTeamCount(ref int current, ref int all)
		{
			current = RowCount();
			all = db.GetTeamCount();
		}

		private bool CheckTeamNameFilled(int row, out string teamName)
		{
			teamName = "";
			if (this[row, COLUMN_TEAM_NAME].Value != null &&
				this[row, COLUMN_TEAM_NAME].Value.ToString() != "")
			{
				teamName = this[row, COLUMN_TEAM_NAME].Value.ToString();
				return true;
			}
			else
				Utilities.OkMessageBox(GetString("ENTER_TEAM_NAME_FIRST.Text"), MessageBoxIcon.Information);

			return false;
		}

		protected override void OnRowChanged(int row)
		{
			NotifySelectedTeamChanged(GetCurrentTeam(row));
		}

		/// <summary>
		/// The overload below also carries updateCourses, which is set when legs or courses of the
		/// team changed.
		/// </summary>
		private void NotifySelectedTeamChanged(Team team)
		{	
            teamChanged(this, TeamEventArgs.CreateTeamChangeEvent(team));
		}

		private void NotifySelectedTeamChanged(Team team, bool updateCourses)
		{
			teamChanged(this, TeamEventArgs.CreateEvent(team, updateCourses));
		}

		/// <summary>
		/// Turns one cell edit into a database change: each case checks the value and updates the
		/// Team, then falls through to db.ModifyTeam; any return false leaves the team unsaved. The
		/// finally block always restores the cursor and focus.
		/// </summary>
		protected override bool OnCellValueChanged(int row, int col)
		{
			parentControl.Cursor = Cursors.WaitCursor;
			try
			{
				Team team = GetCurrentTeam(row);
				// Only the category cell may be edited on a row without a Team, because setting it
				// creates the team.
				if (team == null && col != COLUMN_CATEGORY)
				{
					Utilities.OkMessageBox(GetString("ENTER_CATEGORY_FIRST.Text"), MessageBoxIcon.Information);
					return false;
				}

				switch (col)
				{
					// An unknown name shows an error. On a row with no team DoAddTeam creates and
					// saves one, so the case returns before ModifyTeam. An existing team goes
					// through CanCategoryBeChanged, which also supplies its new number.
					case COLUMN_CATEGORY: //Category
						string categoryName = "";
						int categoryId = -1;

						if (this[row, col].Value != null)
						{
							categoryName = this[row, col].Value.ToString();
							categoryId = GetCategoryIdFromName(categoryName);
							if (categoryId == -1)
							{
								ShowUndefinedError();
								return false;
							}

							if (team == null)
							{
								DoAddTeam(categoryId, "", row, false);
								return true;
							}

							int newTeamNo = 0;
							if (!CanCategoryBeChanged(row, categoryId, out newTeamNo))
								return false;

							team.TeamNo = newTeamNo;
							this[row, COLUMN_TEAM_NUMBER].Value = newTeamNo;
						}
						else
							return false;

						// The row tag is updated together with the team so that
						// CheckCategoryFilled and GetCategoryId see the new category.
						team.CategoryId = categoryId;
						this[row, COLUMN_TEAM_NAME].Tag = categoryId;

						break;

					// A new club gets the smallest free number for that club in this category; for
					// example, with numbers 1 and 3 taken the team becomes 2.
					case COLUMN_TEAM_NAME: //Club Name
						int rowCategoryId;
						if (!CheckCategoryFilled(row, out rowCategoryId))
							return false;

						if (this[row, col].Value == null ||
							this[row, col].Value.ToString() == "")
							return false;

						string clubName = this[row, col].Value.ToString();
						int nextTeamNo = GetNextTeamNumber(clubName, rowCategoryId, 0);
						team.TeamNo = nextTeamNo;
						this[row, COLUMN_TEAM_NUMBER].Value = nextTeamNo;

						team.ClubName = clubName;

						// Team members carry the club and number as text, so they are rewritten
						// too.
						UpdateTeamNameToLegs(team);

						(parentControl.FindForm() as MainForm).AddClub(clubName);

						// The cached club list gains the new name, kept sorted and without
						// duplicates, so the club combo offers it at once.
						if (ldbClubs == null)
						{
							ldbClubs = new string[] { clubName };
						}
						else
						{
							List<string> clubs = new List<string>(ldbClubs);
							if (!clubs.Contains(clubName))
							{
								clubs.Add(clubName);
								clubs.Sort();
								ldbClubs = clubs.ToArray();
							}
						}

						NotifySelectedTeamChanged(team);

						break;

					case COLUMN_TEAM_NUMBER: //Team Number
						int categoryIdNumberCheck;
						if (!CheckCategoryFilled(row, out categoryIdNumberCheck))
							return false;

						string teamName;
						if (!CheckTeamNameFilled(row, out teamName))
							return false;

						// An empty cell is treated as number 1.
						int teamNumber = 1;
						if (this[row, col].Value != null)
							teamNumber = (int)this[row, col].Value;

						int newTeamNumber;
						// A zero or taken number gets a proposal: Yes takes the proposed free
						// number, No cancels the edit.
						if (!CanTeamNumberBeAdded(categoryIdNumberCheck, teamName, teamNumber, out newTeamNumber))
						{
							parentControl.Cursor = Cursors.Default;
							string message = String.Format(GetString("TEAM_NUMBER_IN_USE.Text"), newTeamNumber);
							if (teamNumber == 0)
								message = String.Format(GetString("TEAM_NUMBER_MUST_BE_LARGER_THAN_ZERO.Text"), newTeamNumber);
							
							DialogResult dr = Utilities.MessageBox(message, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
							if (dr == DialogResult.No)
								return false;

							teamNumber = newTeamNumber;
							this[row, col].Value = newTeamNumber;
						}

						team.TeamNo = teamNumber;
						UpdateTeamNameToLegs(team);

						NotifySelectedTeamChanged(team);

						break;
					case COLUMN_COMPNO:
						int compno = (int)this[row, COLUMN_COMPNO].Value;
						// A competitor number of 0 means none and is always accepted.
						if (!CanTeamCompNumberBeAdded(compno, team.Id))
							return false;

						team.CompNo = compno;
						break;
					case COLUMN_COUNTRY:
						if (this[row, col].Value != null)
							team.Country = this[row, col].Value.ToString();
						break;
					// The late flag is stored on every member, not on the team; the team is still
					// saved below.
					case COLUMN_LATE_ENTRANT:
						if (this[row, col].Value != null)
							SetLateEntrant(team.Id, ((bool)this[row, col].Value));
						break;
					default:
						// Thrown into the catch below, so an unknown column is reported and the
						// edit returns false.
						throw new Exception("Undefined column");
				}

				db.ModifyTeam(team);
				// Only a category change alters the per-category team counts on the main form.
				if (col == COLUMN_CATEGORY)
				{
					SetTeamsUpdated();
				}
				return true;
			}
			catch (Exception ex)
			{
				parentControl.Cursor = Cursors.Default;
				ErrorHandler.ReportError(1, ex);
				Log("OnCellValueChanged", ex);
				return false;
			}
			finally
			{
				parentControl.Cursor = Cursors.Default;
				SetFocus();
			}
		}

		/// <summary>
		/// Sets every member's Club to the formatted club name and team number. A null team or one
		/// with Id 0 or less is skipped.
		/// </summary>
		private void UpdateTeamNameToLegs(Team team)
		{
			if (team != null &&
				team.Id > 0)
			{
				List<Person> persons = db.GetPersonsOfTeam(team.Id);
				foreach (Person person in persons)
				{
					person.Club = TextFormatters.FormatTeamName(team.ClubName, team.TeamNo);
				}
				db.ModifyPersons(persons.ToArray());
			}
		}

		private void SetLateEntrant(int teamId, bool late)
		{
			List<Person> persons = db.GetPersonsOfTeam(teamId);
			foreach (Person person in persons)
			{
				person.LateRegistered = late;				
			}
			db.ModifyPersons(persons.ToArray());
		}

		/// <summary>
		/// Returns false for 0 or a number already used by this club in the category, proposing the
		/// next free one; with 1 and 2 used, entering 2 gives false and 3.
		/// </summary>
		protected bool CanTeamNumberBeAdded(int categoryId, string teamName, int teamNumber, out int newTeamNumber)
		{
			newTeamNumber = 1;
			if (teamNumber == 0 ||
				db.FindTeam(categoryId, teamName, teamNumber) != null)
			{
				newTeamNumber = GetNextTeamNumber(teamName, categoryId, 0);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Rejects a non-zero number that db.FindTeam already finds, telling the user.
		/// </summary>
		protected bool CanTeamCompNumberBeAdded(int compNo, int excludeTeamId)
		{
			if (compNo == 0)
				return true;

			if (db.FindTeam(compNo))
			{
				parentControl.Cursor = Cursors.Default;
				Utilities.OkMessageBox(GetString("NUMBER_ALREADY_IN_USE.Text"), MessageBoxIcon.Information);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Refuses if any member's CheckingStatus is no longer Unknown. Asks before changing the
		/// leg count or clearing courses; on Yes it moves every member to the new category with no
		/// course and adds or removes legs. It returns the team's number in the new category; the
		/// caller saves the team.
		/// </summary>
		protected bool CanCategoryBeChanged(int row, int newCatId, out int newTeamNo)
		{
			Team team = this.GetCurrentTeam(row);
			newTeamNo = team.TeamNo;
			bool courseFound = false;
			List<Person> persons = new List<Person>();

			if (team != null)
			{
				persons = db.GetPersonsOfTeam(team.Id);
				foreach (Person person in persons)
				{
					if (person.CheckingStatus != CheckingStatus.Open)
					{
						Utilities.OkMessageBox(GetString("CANNOT_CHANGE_CATEGORY.Text"), MessageBoxIcon.Information);
						return false;
					}
						
					if (person.CourseId > 0)
						courseFound = true;
				}
			}

			// The old category comes from the row tag, which still holds it at this point.
			int oldCatId = (int)this[row, COLUMN_TEAM_NAME].Tag;
			Category oldCat = db.GetCategoryByPrimayKey(oldCatId);
			Category newCat = db.GetCategoryByPrimayKey(newCatId);
			int legChange = 0;
			if (newCat.RelayLegAmount != oldCat.RelayLegAmount)
		    {
				DialogResult dr = Utilities.MessageBox(GetString("NEW_CATEGORY_HAS_DIFFERENT_AMOUNT_OF_LEGS.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (dr == DialogResult.No)
				    return false;

				List<Leg> legs = db.GetLegsOfTeam(team.Id);
				// The change is measured against the legs the team has now: 3 legs moved to a
				// 5-leg category gives 2, and 4 legs moved to a 2-leg category gives -2.
				legChange = newCat.RelayLegAmount - legs.Count;
			}

			if (courseFound)
			{
				DialogResult dr = Utilities.MessageBox(GetString("LEG_COURSES_WILL_BE_CLEARED.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (dr == DialogResult.No)
					return false;
			}
			
			//Must set new team no before changing category id.
			newTeamNo = GetNextTeamNumber(team.ClubName, newCatId, 0);

			foreach (Person person in persons)
			{
				person.CourseId = 0;
				person.CategoryId = newCatId;
				db.ModifyPerson(person, false);					
			}

			team.CategoryId = newCatId;
			bool updateAll = false;
			// Legs are added for a positive change and removed for a negative one. A leg change
			// also refreshes the competitor list on the main form, while a change with only
			// cleared courses just tells listeners.
			if (legChange > 0)
			{
				db.AddLegsToTeam(legChange, team.Id, newCatId);
				NotifySelectedTeamChanged(team, true);
				updateAll = true;
			}
	    	else if (legChange < 0)
		    {
				db.RemoveLegsFromTeam(-legChange, team.Id);
				NotifySelectedTeamChanged(team, true);
				updateAll = true;
			}
		    else if (courseFound)
			{
				NotifySelectedTeamChanged(team, true);
            }


			if (updateAll)
                (parentControl.FindForm() as MainForm).UpdateCompetitors();

            return true;
		}

		public bool HasUnNamedTeams()
		{
			return HasUnNamedItems(COLUMN_TEAM_NAME, COLUMN_CATEGORY);
		}

		/// <summary>
		/// Adds a team for the chosen category and club, doing nothing while categories are missing
		/// or an unnamed row exists.
		/// </summary>
		public void AddNewTeam(int categoryId, string club)
		{
			//First check that the database has categories
			if (db.GetCategoriesOfCurrentDay() == null)
			{
				Utilities.OkMessageBox(GetString("ADD_CATEGORIES_FIRST.Text"), MessageBoxIcon.Information);
				return;
			}

			if (HasUnNamedTeams())
				return;

			//Team can be added directly only if the category is selected
			if (categoryId > 0)
			{
				DoAddTeam(categoryId, club, 0, true);
			}
			else
			{
				// Without a category only a blank row with category tag 0 and no Team is added;
				// the team is created once its category cell is edited.
				int newRow = AddRow();
				this[newRow, COLUMN_TEAM_NAME].Tag = 0;
				this[newRow, DATA_COLUMN_TEAM].Tag = null;
				Focus(newRow, 0);
			}
		}

		/// <summary>
		/// row below 1 means append a new row. The team starts as number 1 under the given club, or
		/// none for the all-clubs label, and gets the next free number only if that is above 1.
		/// Exceptions remove the row and are rethrown. A failed insert on an existing row returns
		/// false and keeps the row.
		/// </summary>
		bool DoAddTeam(int categoryId, string club, int row, bool changeFocusCell)
		{
			Team newTeam = Team.CreateEmptyTeam();
			newTeam.TeamNo = 1;
			newTeam.CategoryId = categoryId;
			string ALL_CLUBS = GetString("ALL_CLUBS.Text");
			if (club != ALL_CLUBS)
				newTeam.ClubName = club;

			int newRow = row;
			if (row < 1)
			{
			    newRow = AddRow();
			}
					
			Category category = db.GetCategoryByPrimayKey(categoryId);
			try
			{
				// A category without a leg count cannot hold relay legs, so the new row is removed
				// again.
				if (category.RelayLegAmount < 1)
				{
					Utilities.OkMessageBox(GetString("LEG_AMOUNT_NOT_ENTERED.Text"), MessageBoxIcon.Information);
					RemoveRow(newRow);
					return false;
				}
								
				if (!db.AddNewTeam(newTeam, category.RelayLegAmount))
				{
					if (row == 0)
						throw new Exception("Team Add Failed");
					else
						return false;
				}
			}
			catch (Exception ex)
			{
				Log("DoAddTeam", ex);
				RemoveRow(newRow);
				throw;
			}

			this[newRow, COLUMN_TEAM_NAME].Tag = categoryId;
			this[newRow, DATA_COLUMN_TEAM].Tag = newTeam;

			this[newRow, COLUMN_CATEGORY].Value = GetCategoryNameFromId(categoryId);
			this[newRow, COLUMN_TEAM_NUMBER].Value = newTeam.TeamNo;

			if (club != ALL_CLUBS && club != "")
			{
				this[newRow, COLUMN_TEAM_NAME].Value = club;
				int teamNumber = GetNextTeamNumber(club, categoryId, newTeam.Id);
				if (teamNumber > 1)
				{
					newTeam.TeamNo = teamNumber;
					db.ModifyTeam(newTeam);
					this[newRow, COLUMN_TEAM_NUMBER].Value = newTeam.TeamNo;
				}

				NotifySelectedTeamChanged(newTeam);

				// With a club already set, focus skips to the country cell; otherwise it goes to
				// the name cell.
				if (changeFocusCell)
					Focus(newRow, COLUMN_COUNTRY);
			}
			else
			{
				NotifySelectedTeamChanged(newTeam);

				if (changeFocusCell)
					Focus(newRow, COLUMN_TEAM_NAME);
			}

			SetTeamsUpdated();
			return true;
		}

		public int GetTeamCount(int categoryId, string club)
		{
			String ALL_CLUBS = GetString("ALL_CLUBS.Text");
			if (club == ALL_CLUBS)
				club = "";

			List<Team> teams = db.GetTeams(categoryId, club);
			return teams.Count;
		}

		/// <summary>
		/// Returns the smallest number from 1 to 99 that no team of this name and category found by
		/// the query uses. With 1, 2 and 4 used it returns 3. It returns 1 when no team matches or
		/// when 1 to 99 are all taken.
		/// </summary>
		private int GetNextTeamNumber(string teamName, int categoryId, int excludeTeamId)
		{
			List<Team> teams = db.GetTeams(teamName, categoryId, excludeTeamId);
			if (teams.Count > 0)
			{
				for (int i = 1; i < 100; i++)
				{
					bool found = false;
					foreach (Team team in teams)
					{
						if (team.TeamNo == i)
						{
							found = true;
							break;
						}
					}
					if (!found)
						return i;
				}
			}

			return 1;
		}

		/// <summary>
		/// Deletes every selected row's team in one database call and then removes the rows; rows
		/// without a Team are only removed from the grid. Open edits are ended first, and failures
		/// there are only traced.
		/// </summary>
		public void RemoveTeam()
		{
			try
			{
				this[Selection.ActivePosition.Row, Selection.ActivePosition.Column].Editor.EditCellContext.EndEdit(true);
			}
			catch (Exception ex)
			{
				ErrorHandler.Trace(ex);
			}

			ArrayList rowsToRemove = new ArrayList();
			List<int> teamIdsToDelete = new List<int>();

			// Row 0 is the header, so scanning starts at 1.
			for (int i = 1; i < RowsCount; i++)
			{
				if (this.Selection.IsSelectedRow(i))
				{
					try
					{
						Team team = GetCurrentTeam(i);
						if (team != null)
						{
							teamIdsToDelete.Add(team.Id);
						}
						rowsToRemove.Add(i);
					}
					catch (Exception ex)
					{
						ErrorHandler.Trace(ex);
                        // Rows gathered so far leave the grid before the rethrow, but their teams
                        // are not deleted from the database.
                        this.RemoveRows(rowsToRemove, 0);
						throw;
					}
				}
			}

			if (teamIdsToDelete.Count > 0)
				db.DeleteTeams(teamIdsToDelete);

			if (rowsToRemove.Count > 0)
				RemoveRows(rowsToRemove, 0);

		    // Listeners get the team now under the selection, or null when no team row is
		    // selected.
		    int row = GetSelectedRow();
		    if (row > 0)
		    {
		        NotifySelectedTeamChanged(GetCurrentTeam(row));
		    }
		    else
		    {
                NotifySelectedTeamChanged(null);
            }
            
            SetTeamsUpdated();
		}

		/// <summary>
		/// Deletes teams whose row lacks a name or a category and removes those rows. Stepping i
		/// back keeps the row that moves up from being skipped. Returns false at the first failure.
		/// </summary>
		public bool RemoveUnnamedTeams()
		{
			for (int i = 1; i < RowsCount; i++)
			{
				if (this[i, COLUMN_TEAM_NAME].Value != null &&
					this[i, COLUMN_CATEGORY].Value != null &&
					((string) this[i, COLUMN_TEAM_NAME].Value).CompareTo("") != 0 &&
					((string) this[i, COLUMN_CATEGORY].Value).CompareTo("") != 0 )
				{
					continue;
				}

				try
				{
					Team team = GetCurrentTeam(i);
					if (team != null)
					{
						db.DeleteTeam(team.Id);
					}
					RemoveRow(i);
					--i;
				}
				catch (Exception ex)
				{
					ErrorHandler.Trace(ex);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Flags the main form so it recounts teams.
		/// </summary>
		private void SetTeamsUpdated()
		{
			(parentControl.FindForm() as MainForm).UpdateTeamsCount = true;
		}
		#region Club name fix

		/// <summary>
		/// Renames a club for every team whose trimmed club name matches the selected one, ignoring
		/// case. Matching rows in the grid are renamed the same way, and the club lists are
		/// reloaded. Any exception shows only a general error.
		/// </summary>
		private void MenuItemClubNameFixClick(object sender, EventArgs e)
		{
			try
			{
				if (Selection.ActivePosition.Row < 1)
					return;

				String oldName = "";
				if (this[Selection.ActivePosition.Row, COLUMN_TEAM_NAME].Value != null)
					oldName = (this[Selection.ActivePosition.Row, COLUMN_TEAM_NAME].Value).ToString();

				if ( oldName.Trim().Length < 1 )
					return;

				InputDialog dialog = new InputDialog(GetString("NEW_NAME.Text"));
				if ( dialog.ShowDialog() == DialogResult.OK )
				{
					string newName = dialog.InputValue;


					if (newName.Trim().Length > 0)
					{
						// Single quotes are doubled so a name such as Club's keeps its quote
						// inside the SQL literal.
						string sql = string.Format("SELECT * FROM TEAM WHERE LOWER(CLUBNAME) = '{0}'", oldName.Trim().ToLower().Replace("'", "''"));
						List<Team> teams = db.GetTeamsBySql(sql);

						if (teams.Count > 0)
						{

							foreach (Team team in teams)
							{
								team.ClubName = newName;
								db.ModifyTeam(team);

							}

							for (int i = 1; i < RowsCount; i++)
							{
								if (((string)this[i, COLUMN_TEAM_NAME].Value).Trim().ToLower() == oldName.Trim().ToLower())
								{
									this[i, COLUMN_TEAM_NAME].Value = newName;
								}
							}

							UpdateClubs();
							(parentControl.FindForm() as MainForm).LoadClubsToFilter();
						}
					}
				}
			}
			catch
			{
				ShowUndefinedError();
			}
		}
		#endregion
	}
}
