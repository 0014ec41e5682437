/*
 * Lets the user look up a competitor in the local competition data and hands the pick back through
 * SelectedPerson. The Search button or Enter in either text box goes to DoSearch. DoSearch takes
 * the relay path only when the data is present and marked Relay. Both paths clear the list, try
 * the start number first, fall back to a name-prefix match, and fill the list with Person objects
 * or relay wrappers. Choosing stores the selected person and closes with OK, while Cancel or
 * Escape closes with Cancel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.DrameTra
{
	/// <summary>
	/// Person search dialog.
	/// </summary>
	public class PersonSearchForm : Form
	{
		/// <summary>
		/// May be null; every search method then returns null, so a search whose number parses ends
		/// with only the not-found text in the list.
		/// </summary>
		private LocalCompetitionData localDb;
		/// <summary>
		/// Stays null unless DoChoose accepts a list item.
		/// </summary>
		private Person selectedPerson = null;
		/// <summary>
		/// These two colours are applied only in the Shown handler, so BaseColor and TextColor must
		/// be set before the dialog is shown to have any effect.
		/// </summary>
		private Color backColor = SystemColors.Control;
		private Color textColor = Color.Black;
		/// <summary>
		/// Added to the list as a plain string when a search finds nothing; DoChoose ignores it
		/// because it is neither a Person nor a relay wrapper.
		/// </summary>
		private string notFoundText = "";
		private System.ComponentModel.IContainer components;
	    private ListBox listBoxPersons;
	    private Button buttonCancel;
	    private Button buttonChoose;
	    private Button buttonSearch;
	    private TextBox textBoxCompNo;
	    private Label labelName;
	    private TextBox textBoxName;
	    private Label labelCompNo;

	    /// <summary>
		/// Selected person.
		/// </summary>
		/// <returns>Person</returns>
		public Person SelectedPerson
		{
			get
			{
				return selectedPerson;
			}
		}
		
		/// <summary>
		/// Set form base color.
		/// </summary>
		/// <value>Color</value>
		public System.Drawing.Color BaseColor
		{
			get
			{
				return backColor;
			}
			set
			{
				backColor = value;
			}
		}

		/// <summary>
		/// Set form text color.
		/// </summary>
		/// <value>Color</value>
		public System.Drawing.Color TextColor
		{
			get
			{
				return textColor;
			}
			set
			{
				textColor = value;
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="localDb">Local competition database (can be null)</param>
		/// <param name="notFoundText">Notification, if neither found</param>
		public PersonSearchForm(LocalCompetitionData localDb, String notFoundText)
		{
			//
			// Required for Windows Forms Designer support
			//
			InitializeComponent();

			//
			this.localDb = localDb;
			this.notFoundText = notFoundText;

			//
			this.DialogResult = DialogResult.Cancel;
			
			// Runs after InitializeComponent, so this size replaces whatever size the resources
			// applied to the list.
			this.listBoxPersons.Size = new Size(266, 84);
		}

		/// <summary>
		/// Search persons...
		/// </summary>
		void ButtonSearchClick(object sender, EventArgs e)
		{
			DoSearch();
		}

		/// <summary>
		/// Do search depending on competition type.
		/// </summary>
		private void DoSearch()
		{
			// The relay lookup needs the team tables of the data, so without data the individual
			// path runs and finds nothing.
			if(localDb != null  &&  localDb.competitionType == Competition.COMPETITION_TYPE_RELAY)
			{
				DoRelaySearch();
				return;
			}
			
			DoPersonSearch();
		}
		
		/// <summary>
		/// Do individual search
		/// </summary>
		private void DoPersonSearch()
		{
			try
			{
				// Clearing comes first, so a start number that Convert.ToInt32 rejects, such as
				// one beyond Int32 range, throws into the catch below and leaves the list empty,
				// without even the not-found text.
				this.listBoxPersons.Items.Clear();

				// Search competition number first...
				if(this.textBoxCompNo.Text.Length > 0)
				{
					// The number takes priority: the name box is read only when no person has that
					// number, so typing a matching number ignores any name typed as well.
					Person person = this.DoCompNoSearch(Convert.ToInt32(this.textBoxCompNo.Text));
					if(person == null)
					{
						Person[] persons = this.DoNameSearch(this.textBoxName.Text);
						if(persons != null)
						{
							this.listBoxPersons.Items.AddRange(persons);
						}
					}
					else
					{
						this.listBoxPersons.Items.Add(person);
					}
				}
				else if(this.textBoxName.Text.Length > 0)
				{
					Person[] persons = this.DoNameSearch(this.textBoxName.Text);
					if(persons != null)
					{
						this.listBoxPersons.Items.AddRange(persons);
					}
				}

				// Nothing found...?
				if(this.listBoxPersons.Items.Count > 0)
				{
					// Selecting the first hit and focusing the list lets Enter choose it at once
					// through listBoxPersons_KeyDown.
					this.listBoxPersons.SelectedIndex = 0;
					this.listBoxPersons.Focus();
				}
				else
				{
					this.listBoxPersons.Items.Add(this.notFoundText);
				}
			} 
			catch(Exception ex)
			{
				// Failures are reported here instead of propagating, and the dialog stays open.
				ErrorHandler.ReportError(135, ex);
			}
		}
		
		/// <summary>
		/// Do relay search
		/// </summary>
		private void DoRelaySearch()
		{
			try
			{
				this.listBoxPersons.Items.Clear();

				// Search competition number first...
				if(this.textBoxCompNo.Text.Length > 0)
				{
					// Yields every found member of the team with that number; a null result falls
					// back to matching member names.
					RelayPersonWrapper[] relayPersonWrappers = this.DoRelayCompNoSearch(Convert.ToInt32(this.textBoxCompNo.Text));
					if(relayPersonWrappers == null)
					{
						RelayPersonWrapper[] persons = this.DoRelayNameSearch(this.textBoxName.Text);
						if(persons != null)
						{
							this.listBoxPersons.Items.AddRange(persons);
						}
					}
					else
					{
						this.listBoxPersons.Items.AddRange(relayPersonWrappers);
					}
				}
				else if(this.textBoxName.Text.Length > 0)
				{
					RelayPersonWrapper[] persons = this.DoRelayNameSearch(this.textBoxName.Text);
					if(persons != null)
					{
						this.listBoxPersons.Items.AddRange(persons);
					}
				}

				// Nothing found...?
				if(this.listBoxPersons.Items.Count > 0)
				{
					this.listBoxPersons.SelectedIndex = 0;
					this.listBoxPersons.Focus();
				}
				else
				{
					this.listBoxPersons.Items.Add(this.notFoundText);
				}
			} 
			catch(Exception ex)
			{
				ErrorHandler.ReportError(135, ex);
			}
		}

		/// <summary>
		/// Choose current entry.
		/// </summary>
		void ButtonChooseClick(object sender, EventArgs e)
		{
			DoChoose();
		}

		/// <summary>
		/// Do choose
		/// </summary>
		private void DoChoose()
	    {
			// With nothing selected the call does nothing and the dialog stays open.
			if(this.listBoxPersons.SelectedIndex < 0)
			    return;

			// These are exact runtime type checks; the not-found string matches neither branch, so
			// choosing it does nothing.
			if(this.listBoxPersons.SelectedItem.GetType() == typeof(Person))
			{
				this.selectedPerson = (Person)this.listBoxPersons.SelectedItem;
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			else if(this.listBoxPersons.SelectedItem.GetType() == typeof(RelayPersonWrapper))
			{
				// A relay row returns the wrapped person, not the team.
				this.selectedPerson = ((RelayPersonWrapper)this.listBoxPersons.SelectedItem).Person;
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}
		
		/// <summary>
		/// Cancel dialog.
		/// </summary>
		void ButtonCancelClick(object sender, EventArgs e)
		{
			DoCancel();
		}

		/// <summary>
		/// Cancel dialog.
		/// </summary>
		private void DoCancel()
		{
			// Also reached by Escape through the form-level KeyUp handler.
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Search for a person by compNo.
		/// </summary>
		/// <param name="compNo">competitor number</param>
		/// <returns>Person or null</returns>
		private Person DoCompNoSearch(int compNo)
		{
		    try
		    {
				if (this.localDb == null)
				{
				    return null;
				}

				// Linear scan where the first person with the number wins, so duplicate numbers
				// show only one person.
				foreach (Person person in this.localDb.GetAllPersons())
			    {
					if (person.CompNo == compNo)
					{
						// The flag is set on each matched person before it is listed and is not
						// reset anywhere in this form.
						person.toStringForCardReader = true;
						return person;
					}
				}
			} 
			catch(Exception ex)
			{
				ErrorHandler.ReportError(135, ex);
			}

			return null;
	    }
	    
		/// <summary>
		/// Search for relay members by compNo.
		/// </summary>
		/// <param name="compNo">competitor number</param>
		/// <returns>RelayPersonWrapper[] or null</returns>
		private RelayPersonWrapper[] DoRelayCompNoSearch(int compNo)
		{
		    try
		    {
				if (this.localDb == null)
				{
				    return null;
				}

				List<RelayPersonWrapper> relayPersons = new List<RelayPersonWrapper>();

				// Find team
				Team foundTeam = null;
				// Only the first team with the number is used.
				foreach (Team team in localDb.teams.Values)
			    {
					if (team.CompNo == compNo)
					{
						foundTeam = team;
						break;
					}
				}
				
				if(foundTeam != null)
				{
					// Get Team2Person relations
					foreach(PersonTeamData personTeamData in localDb.personTeamData.Values)
					{
						// Only the first relation record for this team is read, because of the
						// break after its legs are collected.
						if(personTeamData.TeamId == foundTeam.Id)
						{
							// The leg is the 1-based position in LegPersonIds and advances even
							// when an id is not found, so ids [5, 9, 12] with 9 unknown give rows
							// for legs 1 and 3.
							int legNo = 1;
							foreach(int personId in personTeamData.LegPersonIds)
							{
								Person person = localDb.GetPersonById(personId);
								if(person != null)
								{
									relayPersons.Add(new RelayPersonWrapper(person, foundTeam.ToString(), foundTeam.CompNo, legNo));
								}
								legNo++;
							}
							break;
						}
					}
				}
				
				// An empty result becomes null, which sends DoRelaySearch to the name fallback.
				if(relayPersons.Count > 0)
					return relayPersons.ToArray();
			} 
			catch(Exception ex)
			{
				ErrorHandler.ReportError(135, ex);
			}

			return null;
	    }

		/// <summary>
		/// Search for persons by parital name.
		/// </summary>
		/// <param name="name">personal name or partial name</param>
		/// <returns>Person[] or null</returns>
		private Person[] DoNameSearch(String name)
		{
		    try
		    {
				// A blank or whitespace-only name returns nothing instead of matching everyone,
				// since every name starts with the empty string.
				if (this.localDb == null  ||  name.Trim().Length < 1)
				{
				    return null;
				}
				
				IReadOnlyCollection<Person> persons = localDb.GetAllPersons();
				List<Person> foundPersons = new List<Person>();
				
				foreach(Person person in persons)
				{
					// Case-insensitive prefix match: "ber" matches "Berg" but not "Alberg", and
					// persons without a name are skipped.
					if(person.Name != null  &&  person.Name.ToLower().StartsWith(name.ToLower()))
					{
						person.toStringForCardReader = true;
						foundPersons.Add(person);
					}
				}
				
				// No match gives null rather than an empty array, so callers test a single case.
				if(foundPersons.Count < 1)
					return null;
				
				return foundPersons.ToArray();
			} 
			catch(Exception ex)
			{
				ErrorHandler.ReportError(135, ex);
				return null;
			}
	    }
	    
		/// <summary>
		/// Search for relay team persons by partial name.
		/// </summary>
		/// <param name="name">personal name or partial name</param>
		/// <returns>RelayPersonWrapper[] or null</returns>
	    private RelayPersonWrapper[] DoRelayNameSearch(String name)
	    {
		    try
		    {
				if (this.localDb == null  ||  name.Trim().Length < 1)
				{
				    return null;
				}
				
				IReadOnlyCollection<Person> persons = localDb.GetAllPersons();
				List<Person> foundPersons = new List<Person>();
				List<RelayPersonWrapper> relayPersons = new List<RelayPersonWrapper>();
				
				foreach(Person person in persons)
				{
					if(person.Name != null  &&  person.Name.ToLower().StartsWith(name.ToLower()))
					{
						person.toStringForCardReader = true;
						foundPersons.Add(person);
					}
				}
				
				if(foundPersons.Count > 0)
				{
					foreach(Person person in foundPersons)
					{
						// Get Team2Person relation
						if(localDb.personTeamData.ContainsKey(person.Id))
						{
							PersonTeamData personTeamData = localDb.personTeamData[person.Id];
							if(localDb.teams.ContainsKey(personTeamData.TeamId))
							{
								Team team = localDb.teams[personTeamData.TeamId];
								// Here the leg comes from the relation record itself, whereas the
								// number search counts positions in the leg list.
								relayPersons.Add(new RelayPersonWrapper(person, team.ToString(), team.CompNo, personTeamData.LegNo));
							}
						}
					}
				}
				
				if(relayPersons.Count > 0)
					return relayPersons.ToArray();
				
				return null;
			} 
			catch(Exception ex)
			{
				ErrorHandler.ReportError(135, ex);
				return null;
			}
	    }
	    
		/// <summary>
		/// Only numbers in text field
		/// </summary>
		void TextBoxCompNoKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			Utilities.AllowOnlyNumbersInTextBox(e);
		}

		void TextBoxCompNoKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		private void textBoxCompNo_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter in either text box searches with both boxes' current text, so a filled number
			// box still takes priority over the name.
			if(e.KeyCode == Keys.Return)
			{
				e.Handled = true;
				this.DoSearch();
			}
		}

		void TextBoxNameKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		private void textBoxName_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return)
			{
				e.Handled = true;
				this.DoSearch();
			}
		}

		void ListBoxPersonsKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		void PersonSearchFormKeyUp(object sender, KeyEventArgs e)
		{
			// KeyPreview is on, so Escape released in any control reaches this handler.
			if(e.KeyCode == Keys.Escape)
			{
				e.Handled = true;
				this.DoCancel();
			}
		}
		
		void PersonSearchFormShown(object sender, EventArgs e)
		{
			//Colors
			this.BackColor = backColor;
			this.ForeColor = textColor;
			this.listBoxPersons.BackColor = backColor;
			this.listBoxPersons.ForeColor = textColor;
			this.textBoxName.BackColor = backColor;
			this.textBoxName.ForeColor = textColor;
			this.textBoxCompNo.BackColor = backColor;
			this.textBoxCompNo.ForeColor = textColor;
			// The buttons are reset to system colours, so only the form, the list and the text
			// boxes take the custom colours.
			this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
			this.buttonCancel.ForeColor = Color.Black;
			this.buttonChoose.BackColor = SystemColors.Control;
			this.buttonChoose.ForeColor = Color.Black;
			this.buttonSearch.BackColor = SystemColors.Control;
			this.buttonSearch.ForeColor = Color.Black;		}
		
		void TextBoxCompNoEnter(object sender, EventArgs e)
		{
		}
		
		void TextBoxCompNoLeave(object sender, EventArgs e)
		{
		}
		
		void TextBoxNameEnter(object sender, EventArgs e)
		{
		}
		
		void TextBoxNameLeave(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Choose via enter in ListBox
		/// </summary>
		private void listBoxPersons_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return)
			{
				// Enter in the list picks the highlighted row, the same as the Choose button.
				e.Handled = true;
				this.DoChoose();
			}
		}

		/// <summary>
		/// Relay wrapper class
		/// </summary>
		private class RelayPersonWrapper
		{
		    /// <summary>
		    /// Pairs a person with the team name, team start number and leg that make up one
		    /// displayed relay row.
		    /// </summary>
		    private string _teamName;
		    private int _teamCompNo;
		    private int _legNo;

			/// <returns>Person</returns>
			public Person Person
			{
				get; private set;
			}
			
			public RelayPersonWrapper(Person p, string teamName, int teamCompNo, int legNo)
			{
				this.Person = p;
				this._teamName = teamName;
				this._teamCompNo = teamCompNo;
				this._legNo = legNo;
			}

			public override string ToString()
			{
				string result = "";
				// A team number of 0 or less omits the prefix: team 12, leg 2 gives "12-2 Name
				// (Team)", while team 0 gives "2 Name (Team)".
				if (this._teamCompNo > 0)
				{
					result += this._teamCompNo + "-";
			    }
				result += String.Format("{0} {1} ({2})", _legNo, Person.Name, _teamName);
				return result;
			}
		}
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Builds the controls, applies texts and layout from the form's resources, and wires the
		/// handlers above; KeyPreview lets the form see keys before the focused control.
		/// </summary>
		private void InitializeComponent() {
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
						this.textBoxCompNo.Enter += new System.EventHandler(this.TextBoxCompNoEnter);
						this.textBoxCompNo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxCompNo_KeyDown);
						this.textBoxCompNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxCompNoKeyPress);
						this.textBoxCompNo.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TextBoxCompNoKeyUp);
						this.textBoxCompNo.Leave += new System.EventHandler(this.TextBoxCompNoLeave);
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
						this.textBoxName.Enter += new System.EventHandler(this.TextBoxNameEnter);
						this.textBoxName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxName_KeyDown);
						this.textBoxName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TextBoxNameKeyUp);
						this.textBoxName.Leave += new System.EventHandler(this.TextBoxNameLeave);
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
						this.listBoxPersons.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxPersons_KeyDown);
						this.listBoxPersons.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ListBoxPersonsKeyUp);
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
	}
}
