/*
 * Looks up a control by its code in a private copy of the competition's control points and edits
 * its punch codes in eight numeric boxes. Search and save each match the typed code
 * case-insensitively after trimming, so a save always works on the control named in the code box
 * at that moment. A save parses the boxes into positive integers and sends them in one database
 * call together with a wake-up message for other clients. Only on success does it write them back
 * into the copy and clear the form. Typing any key other than Enter in the code box empties the
 * punch boxes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.RepairClient
{
	/// <summary>
	/// Summary description for ControlpointsForm.
	/// </summary>
	public class ControlpointsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox textBoxControlCode;
		private System.Windows.Forms.Label labelControlCode;
		private System.Windows.Forms.Button buttonSearch;
		private System.Windows.Forms.Label labelPunchcodes;
		private System.Windows.Forms.TextBox textBoxPunch1;
		private System.Windows.Forms.TextBox textBoxPunch2;
		private System.Windows.Forms.TextBox textBoxPunch3;
		private System.Windows.Forms.TextBox textBoxPunch4;
		private System.Windows.Forms.TextBox textBoxPunch5;
		private System.Windows.Forms.TextBox textBoxPunch6;
		private System.Windows.Forms.TextBox textBoxPunch7;
		private System.Windows.Forms.TextBox textBoxPunch8;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Button buttonClose;

		/// <summary>
		/// Copies taken at construction, so edits change these and not the objects held by localDb;
		/// successful saves update them so later searches show the saved codes.
		/// </summary>
		private readonly List<Controlpoint> _controlpoints;
		private readonly string _databaseAddress;
		private readonly ILanguageProvider _langProvider;
		private System.ComponentModel.IContainer components;

		public ControlpointsForm( LocalCompetitionData localDb, string databaseAddress, ILanguageProvider langProvider)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			_controlpoints = CloneControlpoints(localDb);
			_databaseAddress = databaseAddress;
			_langProvider = langProvider;
		}

		private List<Controlpoint> CloneControlpoints( LocalCompetitionData localDb )
		{
			// Each copy gets its own ArrayList, so adding to or clearing a copy's list leaves the
			// source list untouched.
			var controlpoints = localDb.controlpoints
										.Select(cp =>
													{
														var controlpoint = new Controlpoint(cp.Controlcode, cp.CompetitionId)
														{
															Id = cp.Id,
															Punchcodes = new System.Collections.ArrayList()
														};
														foreach (var punchcode in cp.Punchcodes)
															controlpoint.Punchcodes.Add(punchcode);
														return controlpoint;
													})
										.ToList();

			return controlpoints;
		}

		private void buttonSearch_Click(object sender, System.EventArgs e)
		{
			DoSearch();
		}

		private void DoSearch()
		{
			var searchControl = textBoxControlCode.Text;

			if (string.IsNullOrWhiteSpace(searchControl))
				return;

			// Compares trimmed, lower-cased codes, so " 31 " matches "31"; the first match wins,
			// and a miss leaves the boxes as they are.
			var control = _controlpoints.FirstOrDefault(cp => cp.Controlcode.Trim().ToLower() == searchControl.Trim().ToLower());

			if (control == null)
				return;

			LoadPunches(control);
		}

		private void LoadPunches( Controlpoint control)
		{
			// Codes fill the boxes in list order; a list shorter than eight leaves the remaining
			// boxes empty, and codes after the eighth are not shown.
			textBoxPunch1.Text = GetPunchCode(control, 1);
			textBoxPunch2.Text = GetPunchCode(control, 2);
			textBoxPunch3.Text = GetPunchCode(control, 3);
			textBoxPunch4.Text = GetPunchCode(control, 4);
			textBoxPunch5.Text = GetPunchCode(control, 5);
			textBoxPunch6.Text = GetPunchCode(control, 6);
			textBoxPunch7.Text = GetPunchCode(control, 7);
			textBoxPunch8.Text = GetPunchCode(control, 8);
		}

		private string GetPunchCode(Controlpoint control, int position)
		{
			// Position is 1-based: with Punchcodes [31, 131], position 2 returns "131" and
			// position 3 returns an empty string.
			if (control.Punchcodes.Count >= position)
				return control.Punchcodes[position - 1].ToString();

			return string.Empty;
		}

		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			DoSave();
		}

		private void DoSave()
		{
			// The control is looked up again from the code box rather than taken from the last
			// search.
			var searchControl = textBoxControlCode.Text;

			if (string.IsNullOrWhiteSpace(searchControl))
				return;

			var control = _controlpoints.FirstOrDefault(cp => cp.Controlcode.Trim().ToLower() == searchControl.Trim().ToLower());

			if (control == null)
				return;

			// Only checks for non-blank text; a box holding "0" passes here but is dropped by
			// AddPunch, which is why the count is checked again below.
			if (!AnyPunchesEntered())
				return;

			// Boxes are read in order, and blank or rejected entries are skipped, so boxes "31",
			// "", "0", "45" give [31, 45]; duplicates are kept.
			var punches = new List<int>();
			AddPunch(punches, textBoxPunch1.Text);
			AddPunch(punches, textBoxPunch2.Text);
			AddPunch(punches, textBoxPunch3.Text);
			AddPunch(punches, textBoxPunch4.Text);
			AddPunch(punches, textBoxPunch5.Text);
			AddPunch(punches, textBoxPunch6.Text);
			AddPunch(punches, textBoxPunch7.Text);
			AddPunch(punches, textBoxPunch8.Text);

			if (punches.Count < 1)
			{
				return;
			}

			var saved = SavePunchesToDabase(punches, control.Id, control.Controlcode);

			if (saved)
			{
				// The copy changes only after the database accepted the change, so a failed save
				// leaves the previous codes for the next search.
				control.Punchcodes = new System.Collections.ArrayList(punches);
				ClearPunches();
				textBoxControlCode.Text = string.Empty;
			}
		}

		/// <summary>
		/// Opens a new CompetitionDatabase for each save and sends the punches with one
		/// controlpoint-modify wake-up message in the same call. A false result is reported as a
		/// change by another client before connectivity is checked. The no-connection message
		/// appears only when the call returned true with connected false. Both failures reset the
		/// cursor, show a localized message and return false.
		/// </summary>
		private bool SavePunchesToDabase(List<int> punches, int controlpointId, string controlCode)
		{
			var competitionDB = new CompetitionDatabase(_databaseAddress);

			List<WakeupMessage> wakeupMessages = new List<WakeupMessage> { WakeupMessage.CreateMessage( WakeUpMessagesHelper.WAKEUP_MESSAGE_CONTROLPOINT_MODIFY, WakeUpMessagesHelper.FormatControlpointModified(controlpointId, controlCode, punches))};

			bool connected;
			var punchesModified = competitionDB.DoRepairClientControlpointModify(controlpointId, punches, wakeupMessages, out connected);
			if (punchesModified == false)
			{
				this.Cursor = System.Windows.Forms.Cursors.Default;
				Utilities.OkMessageBox(_langProvider.GetString("DATA_ALREADY_MODIFIED_WITH_ANOTHER_CLIENT.Text"), System.Windows.Forms.MessageBoxIcon.Asterisk);
				return false;
			}

			if (!connected)
			{
				this.Cursor = System.Windows.Forms.Cursors.Default;
				Utilities.OkMessageBox(_langProvider.GetString("NO_CONNECTION_TO_DATABASE.Text"), System.Windows.Forms.MessageBoxIcon.Asterisk);
				return false;
			}

			return true;
		}

		private void AddPunch(List<int> punches, string text)
		{
			// Blank, non-numeric, zero and negative entries are dropped without any message to the
			// operator.
			if (string.IsNullOrWhiteSpace(text))
				return;

			int punch;
			var parsed = int.TryParse(text, out punch);

			if (parsed && punch > 0)
				punches.Add(punch);
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void textBoxPunch1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			Utilities.AllowOnlyNumbersInTextBox(e);
		}

		private void textBoxPunch2_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			Utilities.AllowOnlyNumbersInTextBox(e);
		}

		private void textBoxPunch3_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			Utilities.AllowOnlyNumbersInTextBox(e);
		}

		private void textBoxPunch4_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			Utilities.AllowOnlyNumbersInTextBox(e);
		}

		private void textBoxPunch5_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			Utilities.AllowOnlyNumbersInTextBox(e);
		}

		private void textBoxPunch6_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			Utilities.AllowOnlyNumbersInTextBox(e);
		}

		private void textBoxPunch7_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			Utilities.AllowOnlyNumbersInTextBox(e);
		}

		private void textBoxPunch8_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			Utilities.AllowOnlyNumbersInTextBox(e);
		}

		private void textBoxControlCode_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			
		}
		/// <summary>
		/// Runs after a successful save and on every non-Enter key in the code box.
		/// </summary>
		private void ClearPunches()
		{
			textBoxPunch1.Text = string.Empty;
			textBoxPunch2.Text = string.Empty;
			textBoxPunch3.Text = string.Empty;
			textBoxPunch4.Text = string.Empty;
			textBoxPunch5.Text = string.Empty;
			textBoxPunch6.Text = string.Empty;
			textBoxPunch7.Text = string.Empty;
			textBoxPunch8.Text = string.Empty;
		}
		private bool AnyPunchesEntered()
		{
			if (!string.IsNullOrWhiteSpace(textBoxPunch1.Text))
				return true;
			if (!string.IsNullOrWhiteSpace(textBoxPunch2.Text))
				return true;
			if (!string.IsNullOrWhiteSpace(textBoxPunch3.Text))
				return true;
			if (!string.IsNullOrWhiteSpace(textBoxPunch4.Text))
				return true;
			if (!string.IsNullOrWhiteSpace(textBoxPunch5.Text))
				return true;
			if (!string.IsNullOrWhiteSpace(textBoxPunch6.Text))
				return true;
			if (!string.IsNullOrWhiteSpace(textBoxPunch7.Text))
				return true;
			if (!string.IsNullOrWhiteSpace(textBoxPunch8.Text))
				return true;

			return false;
		}


		private void textBoxControlCode_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Enter runs the search and is marked handled; any other key, including arrows and
			// modifiers, empties the punch boxes so that codes from an earlier search do not stay
			// next to an edited code.
			if(e.KeyCode == System.Windows.Forms.Keys.Enter)
			{
				DoSearch();
				e.Handled = true;
			}
			else
			{
				ClearPunches();
			};
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlpointsForm));
            this.textBoxControlCode = new System.Windows.Forms.TextBox();
            this.labelControlCode = new System.Windows.Forms.Label();
            this.buttonSearch = new System.Windows.Forms.Button();
            this.labelPunchcodes = new System.Windows.Forms.Label();
            this.textBoxPunch1 = new System.Windows.Forms.TextBox();
            this.textBoxPunch2 = new System.Windows.Forms.TextBox();
            this.textBoxPunch3 = new System.Windows.Forms.TextBox();
            this.textBoxPunch4 = new System.Windows.Forms.TextBox();
            this.textBoxPunch5 = new System.Windows.Forms.TextBox();
            this.textBoxPunch6 = new System.Windows.Forms.TextBox();
            this.textBoxPunch7 = new System.Windows.Forms.TextBox();
            this.textBoxPunch8 = new System.Windows.Forms.TextBox();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBoxControlCode
            // 
            resources.ApplyResources(this.textBoxControlCode, "textBoxControlCode");
            this.textBoxControlCode.Name = "textBoxControlCode";
            this.textBoxControlCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxControlCode_KeyDown);
            this.textBoxControlCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxControlCode_KeyPress);
            // 
            // labelControlCode
            // 
            resources.ApplyResources(this.labelControlCode, "labelControlCode");
            this.labelControlCode.Name = "labelControlCode";
            // 
            // buttonSearch
            // 
            resources.ApplyResources(this.buttonSearch, "buttonSearch");
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.UseVisualStyleBackColor = true;
            this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
            // 
            // labelPunchcodes
            // 
            resources.ApplyResources(this.labelPunchcodes, "labelPunchcodes");
            this.labelPunchcodes.Name = "labelPunchcodes";
            // 
            // textBoxPunch1
            // 
            resources.ApplyResources(this.textBoxPunch1, "textBoxPunch1");
            this.textBoxPunch1.Name = "textBoxPunch1";
            this.textBoxPunch1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxPunch1_KeyPress);
            // 
            // textBoxPunch2
            // 
            resources.ApplyResources(this.textBoxPunch2, "textBoxPunch2");
            this.textBoxPunch2.Name = "textBoxPunch2";
            this.textBoxPunch2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxPunch2_KeyPress);
            // 
            // textBoxPunch3
            // 
            resources.ApplyResources(this.textBoxPunch3, "textBoxPunch3");
            this.textBoxPunch3.Name = "textBoxPunch3";
            this.textBoxPunch3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxPunch3_KeyPress);
            // 
            // textBoxPunch4
            // 
            resources.ApplyResources(this.textBoxPunch4, "textBoxPunch4");
            this.textBoxPunch4.Name = "textBoxPunch4";
            this.textBoxPunch4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxPunch4_KeyPress);
            // 
            // textBoxPunch5
            // 
            resources.ApplyResources(this.textBoxPunch5, "textBoxPunch5");
            this.textBoxPunch5.Name = "textBoxPunch5";
            this.textBoxPunch5.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxPunch5_KeyPress);
            // 
            // textBoxPunch6
            // 
            resources.ApplyResources(this.textBoxPunch6, "textBoxPunch6");
            this.textBoxPunch6.Name = "textBoxPunch6";
            this.textBoxPunch6.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxPunch6_KeyPress);
            // 
            // textBoxPunch7
            // 
            resources.ApplyResources(this.textBoxPunch7, "textBoxPunch7");
            this.textBoxPunch7.Name = "textBoxPunch7";
            this.textBoxPunch7.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxPunch7_KeyPress);
            // 
            // textBoxPunch8
            // 
            resources.ApplyResources(this.textBoxPunch8, "textBoxPunch8");
            this.textBoxPunch8.Name = "textBoxPunch8";
            this.textBoxPunch8.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxPunch8_KeyPress);
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // ControlpointsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.textBoxPunch8);
            this.Controls.Add(this.textBoxPunch7);
            this.Controls.Add(this.textBoxPunch6);
            this.Controls.Add(this.textBoxPunch5);
            this.Controls.Add(this.textBoxPunch4);
            this.Controls.Add(this.textBoxPunch3);
            this.Controls.Add(this.textBoxPunch2);
            this.Controls.Add(this.textBoxPunch1);
            this.Controls.Add(this.labelPunchcodes);
            this.Controls.Add(this.buttonSearch);
            this.Controls.Add(this.labelControlCode);
            this.Controls.Add(this.textBoxControlCode);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ControlpointsForm";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }


		#endregion
	}
}
