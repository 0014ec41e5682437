/*
 * Lets the user reorder a list of persons, with a block of fixed persons that stay where they are,
 * before accepting the order. The main constructor builds a header and may cut a run of fixed
 * persons out of the caller's list. InitializeDialog then fills the list box and puts that run
 * back at its original indices. MoveUp and MoveDown keep _competitors, which lacks the fixed run,
 * in step with the list box, which shows it, and jump items over the run. ButtonOkClick puts the
 * run back into _competitors, so the caller's own list object carries the result. The owner-drawn
 * list marks same-club neighbours in red and orange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.LanguageHandling;

namespace ObriRio.PreRaceClient
{
	public class RaffleOrderChangeForm : Form
	{
		#region Fields
		/// <summary>
		/// The same List instance the constructor received, holding only the movable persons while
		/// the dialog is open. Its index equals the list box index above the fixed run and is
		/// fixedItemsCount lower below it.
		/// </summary>
		List<Person> _competitors;
		/// <summary>
		/// The run cut from the input list. It is displayed but never moved, and it is null when no
		/// range was given.
		/// </summary>
		List<Person> _fixedCompetitors;
		bool _fixedCompetitorsOrderIsAsc;
		string _header;
		bool _showHeaderInOkButton;
		int _hotGroupPosition;
		/// <summary>
		/// Inclusive list box indices of the first and last fixed item, both -1 without a fixed
		/// run. A SelectedIndex of -1 then also matches the range checks, so Move does nothing.
		/// </summary>
		int _fixedIndexStart = -1;
		int _fixedIndexStop = -1;
		ILanguageProvider _langProvider;
		/// <summary>
		/// True makes Cancel offer OK/Cancel and return No. False offers Yes/No/Cancel and returns
		/// the user's choice.
		/// </summary>
		bool _lastCategory = true;
		/// <summary>
		/// Set by GetHeader when a course is passed. It selects the course text instead of the
		/// category text in the Activated handler.
		/// </summary>
		bool _courseModify = false;
		
		#endregion Fields
		
		#region Constructors
		
		public RaffleOrderChangeForm(System.Collections.ArrayList competitors,string category,bool showInOkButton,LanguageHandler langHandler,string languageCode, ArrayList fixedCompetitors, int fixedPosition, bool fixedCompetitorsOrderIsAsc)
		{			
			InitializeComponent();
		}

		public RaffleOrderChangeForm(System.Collections.ArrayList competitors, string category, bool showInOkButton, LanguageHandler langHandler, string languageCode, ArrayList fixedCompetitors)
		{
			InitializeComponent();
		}
		
		public RaffleOrderChangeForm(System.Collections.ArrayList competitors,string category,bool showInOkButton,LanguageHandler langHandler,string languageCode)
		{
			InitializeComponent();
		}

		public RaffleOrderChangeForm(List<Person> persons, Category cat, SubCategory subCat, ILanguageProvider langProvider, bool lastCategory, bool hotGroup = false, Course course = null, int fixedStart = -1, int fixedEnd = -1)
		{
			InitializeComponent();

			_langProvider = langProvider;
			_lastCategory = lastCategory;

			var header = GetHeader(cat, subCat, course, hotGroup);

			// Both bounds are inclusive. With fixedStart 2 and fixedEnd 4, count is 3, persons 2
			// to 4 leave the caller's list, and they reappear at list box indices 2 to 4.
			if (fixedStart >= 0 || fixedEnd >= 0)
			{
				var count = fixedEnd - fixedStart + 1;
				var fixedPersons = persons.GetRange(fixedStart, count);
				persons.RemoveRange(fixedStart, count);
				InitializeDialog(persons, header, false, fixedPersons, fixedStart, false);
			}
			else
				InitializeDialog(persons, header, false, null, 0, false);
		}

		/// <summary>
		/// A course takes precedence and switches the dialog to course mode. Otherwise the category
		/// name gets "-subcategory" only when the category has more than one subcategory, plus the
		/// translated hot-group text when requested.
		/// </summary>
		private string GetHeader(Category cat, SubCategory subCat, Course course, bool hotGroup)
		{
			if (course != null)
			{
				_courseModify = true;
				return course.Name;
			}
			else
			{
				string s = "";
				if (cat.SubCategories.Count > 1)
					s = cat.Name + "-" + subCat.Name;
				else
					s = cat.Name;
				if (hotGroup)
					s += " " + GetString("HOTGROUP.Text");
				return s;
			}
		}

		private void InitializeDialog(List<Person> competitors, string category, bool showHeaderInOkButton, List<Person> fixedCompetitors, int fixedPosition, bool fixedCompetitorsOrderIsAsc)
		{
			_competitors = competitors;
			_header = category;
			_showHeaderInOkButton = showHeaderInOkButton;
			_fixedCompetitors = fixedCompetitors;
			_fixedCompetitorsOrderIsAsc = fixedCompetitorsOrderIsAsc;
			_hotGroupPosition = fixedPosition;

			// The names checkbox stays hidden unless the trimmed, lower-cased language code is
			// "en" or "da".
			if (_langProvider.GetLanguageCode().Trim().ToLower() == "en" || _langProvider.GetLanguageCode().Trim().ToLower() == "da")
				checkBoxShowNames.Visible = true;

			// Blank clubs get the translated placeholder, and persons with Outsider above zero get
			// a suffix. The colouring below compares these displayed club strings, not the raw
			// ones.
			foreach (Person comp in _competitors)
			{
				ClubWrapper cw = new ClubWrapper(comp.Club, comp.Name);
				if (comp.Club == "")
					cw.Club = GetString("EMPTY_CLUB.Text");
				
				if (comp.Outsider > 0)
				{
					cw.Club += string.Format("  ({0})", GetString("OUTSIDE_COMPETITION_LETTER.Text"));
				}

				listBoxClubs.Items.Add(cw);
			}

			if (_fixedCompetitors != null && _fixedCompetitors.Any())
			{
				_fixedIndexStart = fixedPosition;
				// _fixedIndexStop starts one before the run and is incremented before each insert.
				// Starting at 2 with three persons, the inserts go to 2, 3 and 4 and the stop ends
				// at 4.
				_fixedIndexStop = _fixedIndexStart - 1;

				foreach (Person comp in _fixedCompetitors)
				{
					_fixedIndexStop++;

					ClubWrapper cw = new ClubWrapper(comp.Club, comp.Name);
					if (comp.Club == "")
						cw.Club = GetString("EMPTY_CLUB.Text");

					if (comp.Outsider > 0)
					{
						cw.Club += string.Format("  ({0})", GetString("OUTSIDE_COMPETITION_LETTER.Text"));
					}

					listBoxClubs.Items.Insert(_fixedIndexStop, cw);
				}
			}

			if (listBoxClubs.Items.Count > 0)
				listBoxClubs.SelectedIndex = 0;

			// Hooked only after the items exist. The designer sets DrawMode to OwnerDrawFixed, so
			// this handler does all the painting.
			listBoxClubs.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lstBox_DrawItem);
		}

		private string GetString(string name)
		{
			return _langProvider.GetString(name);
		}

		#endregion Constructors
		
		private void ButtonUpClick(object sender, EventArgs e)
		{
			MoveUp();
		}
		
		private void MoveUp()
		{
			int index = listBoxClubs.SelectedIndex;

			//The first item is already at the top
			if (index == 0)
			{
				listBoxClubs.Focus();
				return;
			}

			//A fixed item can't be changed
			if ((index >= _fixedIndexStart) && (index <= _fixedIndexStop))
			{
				listBoxClubs.Focus();
				return;
			}

			//The first item below the fixed items is excluded
			if (_fixedIndexStart == 0 && (index == _fixedIndexStop + 1))
			{
				listBoxClubs.Focus();
				return;
			}

			int fixedItemsCount = 0;
			if (_fixedCompetitors != null && _fixedCompetitors.Count > 0)
				fixedItemsCount = _fixedCompetitors.Count;

			try
			{
				//Reverse the current persons in the array, handling fixed items 
				if (index < _fixedIndexStart || _fixedIndexStart == -1)
				{
					_competitors.Reverse(index - 1, 2);
				}
				else
				{
					_competitors.Reverse(index - (fixedItemsCount + 1), 2);
				}
			}
			catch (Exception ex)
			{
				ErrorHandler.ReportError((int)ErrorHandler.ErrorCode.RaffleError, ex);
				return;
			}

			//Move the clubs in the listbox
			ClubWrapper currentItem = null;
			try
			{
				currentItem = (ClubWrapper)listBoxClubs.Items[index];

				//If the item is just below the fixed items
				if (index == (_fixedIndexStop + 1))
				{
					listBoxClubs.Items.RemoveAt(index);
					listBoxClubs.Items.Insert(index - (fixedItemsCount + 1), currentItem);

					currentItem = (ClubWrapper)listBoxClubs.Items[(index - fixedItemsCount)];

					listBoxClubs.Items.RemoveAt(index - fixedItemsCount);
					listBoxClubs.Items.Insert(index, currentItem);
					listBoxClubs.SelectedIndex = index - (fixedItemsCount + 1);
				}
				else
				{
					listBoxClubs.Items.RemoveAt(index);
					listBoxClubs.Items.Insert(index - 1, currentItem);
					listBoxClubs.SelectedIndex = index - 1;
				}
			}
			catch (Exception ex)
			{
				ErrorHandler.ReportError((int)ErrorHandler.ErrorCode.RaffleError, ex);
				return;
			}		

			listBoxClubs.Focus();
		}
		
		void ButtonDownClick(object sender, EventArgs e)
		{
			MoveDown();
		}

		private void MoveDown()
		{
			int index = listBoxClubs.SelectedIndex;

			//The last element can't be moved down
			if (index == listBoxClubs.Items.Count - 1)
			{
				listBoxClubs.Focus();
				return;
			}

			//A fixed element can't be moved down
			if (index >= _fixedIndexStart && index <= _fixedIndexStop)
			{
				listBoxClubs.Focus();
				return;
			}

			//The last element of the fixed elements can't be moved down
			if (_fixedIndexStop == listBoxClubs.Items.Count - 1 && index == (_fixedIndexStart - 1))
			{
				listBoxClubs.Focus();
				return;
			}

			int fixedItemsCount = 0;
			if (_fixedCompetitors != null && _fixedCompetitors.Count > 0)
				fixedItemsCount = _fixedCompetitors.Count;

			try
			{
				// Mirrors MoveUp. Below the run, list index 5 with three fixed items is person 2,
				// so Reverse(2, 2) swaps persons 2 and 3.
				if (index < _fixedIndexStart || _fixedIndexStart == -1)
				{
					//Reverse the current persons in the array, handling fixed items 
					_competitors.Reverse(index, 2);
				}
				else
				{
					_competitors.Reverse(index - fixedItemsCount, 2);
				}
			}
			catch (Exception ex)
			{
				ErrorHandler.ReportError((int)ErrorHandler.ErrorCode.RaffleError, ex);
				return;
			}

			ClubWrapper currentItem = null;
			try
			{
				currentItem = (ClubWrapper)listBoxClubs.Items[index];

				//If the item is just above the fixed items
				if (index == (_fixedIndexStart - 1))
				{
					listBoxClubs.Items.RemoveAt(index);
					listBoxClubs.Items.Insert(index + fixedItemsCount, currentItem);

					currentItem = (ClubWrapper)listBoxClubs.Items[(index + fixedItemsCount + 1)];

					listBoxClubs.Items.RemoveAt(index + fixedItemsCount + 1);
					listBoxClubs.Items.Insert(index, currentItem);
					listBoxClubs.SelectedIndex = index + fixedItemsCount + 1;
				}
				else
				{
					listBoxClubs.Items.RemoveAt(index);
					listBoxClubs.Items.Insert(index + 1, currentItem);
					listBoxClubs.SelectedIndex = index + 1;
				}
			}
			catch (Exception ex)
			{
				ErrorHandler.ReportError((int)ErrorHandler.ErrorCode.RaffleError, ex);
				_competitors.Reverse(index, 2);
				return;
			}
		
			listBoxClubs.Focus();
		}
		
		void ButtonOkClick(object sender, EventArgs e)
		{
			// No movable item ever crosses the run, so inserting the run at _fixedIndexStart makes
			// _competitors match the list box order exactly.
			if (_fixedCompetitors != null && _fixedCompetitors.Any())
			{
				this._competitors.InsertRange(this._fixedIndexStart, this._fixedCompetitors);
			}

			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		
		void ButtonCancelClick(object sender, EventArgs e)
		{
			// In both branches, Cancel in the confirmation box keeps this dialog open.
			if (_lastCategory)
			{
				if (Utilities.MessageBox(GetString("INTERRUPT_RAFFLE.Text"), MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question) == DialogResult.Cancel)
					return;
				else
					this.DialogResult = DialogResult.No;
			}
			else
			{
				DialogResult res = Utilities.MessageBox(GetString("INTERRUPT_RAFFLE2.Text"), MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);
				if (res == DialogResult.Cancel)
					return;
				else
					this.DialogResult = res;
			}

			this.Close();
		}

		void lstBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			Brush myBrush = System.Drawing.SystemBrushes.ControlText;

			ClubWrapper myItem = null;

			myItem = (ClubWrapper)listBoxClubs.Items[e.Index];

			// Checks run in order: fixed items are gray, then placeholder clubs are lime green.
			// Otherwise the club is compared case-insensitively with its neighbours: red when an
			// adjacent item has the same club, dark orange when only an item two places away does.
			if (e.Index <= _fixedIndexStop && e.Index >= _fixedIndexStart)
			{
				myBrush = Brushes.Gray;
			}
			else if (myItem.Club == GetString("EMPTY_CLUB.Text"))
			{
				myBrush = Brushes.LimeGreen;
			}
			else if (e.Index == 0)
			{
				if (listBoxClubs.Items.Count > 1)
				{
					ClubWrapper next = (ClubWrapper)listBoxClubs.Items[1];
					if (next.Club.ToLower() == myItem.Club.ToLower())
					{
						myBrush = Brushes.Red;
					}
					else
					{
						if (listBoxClubs.Items.Count > 2)
						{
							next = (ClubWrapper)listBoxClubs.Items[2];
							if (next.Club.ToLower() == myItem.Club.ToLower())
								myBrush = Brushes.DarkOrange;
						}
					}
				}
			}
			else if (e.Index == 1)
			{
				if (listBoxClubs.Items.Count > 2)
				{
					ClubWrapper next = (ClubWrapper)listBoxClubs.Items[2];
					ClubWrapper before = (ClubWrapper)listBoxClubs.Items[0];
					if (next.Club.ToLower() == myItem.Club.ToLower() || before.Club.ToLower() == myItem.Club.ToLower())
					{
						myBrush = Brushes.Red;
					}
					else
					{
						if (listBoxClubs.Items.Count > 3)
						{
							next = (ClubWrapper)listBoxClubs.Items[3];
							if (next.Club.ToLower() == myItem.Club.ToLower())
								myBrush = Brushes.DarkOrange;
						}
					}
				}
			}
			else if (e.Index == (listBoxClubs.Items.Count - 2))
			{
				ClubWrapper last = (ClubWrapper)listBoxClubs.Items[(e.Index - 1)];
				ClubWrapper next = (ClubWrapper)listBoxClubs.Items[(e.Index + 1)];
				if (last.Club.ToLower() == myItem.Club.ToLower() || next.Club.ToLower() == myItem.Club.ToLower())
				{
					myBrush = Brushes.Red;
				}
				else
				{
					last = (ClubWrapper)listBoxClubs.Items[(e.Index - 2)];
					if (last.Club.ToLower() == myItem.Club.ToLower())
						myBrush = Brushes.DarkOrange;
				}
			}
			else if (e.Index == (listBoxClubs.Items.Count - 1))
			{
				ClubWrapper last = (ClubWrapper)listBoxClubs.Items[(e.Index - 1)];
				if (last.Club.ToLower() == myItem.Club.ToLower())
				{
					myBrush = Brushes.Red;
				}
				else
				{
					last = (ClubWrapper)listBoxClubs.Items[(e.Index - 2)];
					if (last.Club.ToLower() == myItem.Club.ToLower())
						myBrush = Brushes.DarkOrange;
				}
			}
			else
			{
				ClubWrapper last = (ClubWrapper)listBoxClubs.Items[(e.Index - 1)];
				ClubWrapper next = (ClubWrapper)listBoxClubs.Items[(e.Index + 1)];
				if (last.Club.ToLower() == myItem.Club.ToLower() || next.Club.ToLower() == myItem.Club.ToLower())
				{
					myBrush = Brushes.Red;
				}
				else
				{
					last = (ClubWrapper)listBoxClubs.Items[(e.Index - 2)];
					next = (ClubWrapper)listBoxClubs.Items[(e.Index + 2)];
					if (last.Club.ToLower() == myItem.Club.ToLower() || next.Club.ToLower() == myItem.Club.ToLower())
						myBrush = Brushes.DarkOrange;
				}
			}

			// On a selected row, the default text brush becomes HighlightText so it stays readable
			// on the highlight background. Warning colours are kept so the warning remains
			// visible.
			if ((e.State & DrawItemState.Selected) > 0)
			{
				if (myBrush == System.Drawing.SystemBrushes.ControlText)
					e.Graphics.DrawString(((ListBox)sender).Items[e.Index].ToString(), e.Font, System.Drawing.SystemBrushes.HighlightText, e.Bounds, System.Drawing.StringFormat.GenericDefault);
				else
					e.Graphics.DrawString(((ListBox)sender).Items[e.Index].ToString(), e.Font, myBrush, e.Bounds, System.Drawing.StringFormat.GenericDefault);
			}
			else
			{
				e.Graphics.DrawString(((ListBox)sender).Items[e.Index].ToString(), e.Font, myBrush, e.Bounds, System.Drawing.StringFormat.GenericDefault);	
			}
		}

		private void ListBoxClubsKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Up)
			{
				// Only Ctrl alone counts, because ModifierKeys must equal Control exactly. Setting
				// Handled keeps the list box from also moving the selection with the arrow key.
				if (Control.ModifierKeys == Keys.Control)
				{
					e.Handled = true;
					MoveUp();
				}
			}

			if (e.KeyCode == Keys.Down)
			{
				if (Control.ModifierKeys == Keys.Control)
				{
					e.Handled = true;
					MoveDown();
				}
			}
		}

		private void RaffleOrderChangeFormActivated(object sender, EventArgs e)
		{
			// Runs on every activation and rebuilds the texts from format strings with _header as
			// the first argument.
			if (_showHeaderInOkButton)
			{
				string title = string.Format(GetString("ACCEPT.Text"), _header);
				buttonOk.Text = title;
			}

			if (_courseModify)
			{
				string coursetitle = string.Format(GetString("COURSE_ORDER_CHANGE.Text"), _header);
				labelInformation.Text = coursetitle;
			}
			else
			{
				string categorytitle = string.Format(GetString("RAFFLE_MODIFY.Text"), _header);
				labelInformation.Text = categorytitle;
			}				
		}

		private void checkBoxShowNames_CheckedChanged(object sender, EventArgs e)
		{
			if (listBoxClubs.Items.Count > 0)
			{
				// Refresh is needed because each item's drawn text comes from its ToString, which
				// the ShowName flag is expected to change.
				foreach (ClubWrapper item in listBoxClubs.Items)
				{
					item.ShowName = checkBoxShowNames.Checked;
				}
				listBoxClubs.Refresh();
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RaffleOrderChangeForm));
			this.listBoxClubs = new System.Windows.Forms.ListBox();
			this.buttonUp = new System.Windows.Forms.Button();
			this.buttonDown = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.labelOrder = new System.Windows.Forms.Label();
			this.groupBoxColorDefinitions = new System.Windows.Forms.GroupBox();
			this.labelGray = new System.Windows.Forms.Label();
			this.labelGreen = new System.Windows.Forms.Label();
			this.labelOrange = new System.Windows.Forms.Label();
			this.labelRed = new System.Windows.Forms.Label();
			this.labelUp = new System.Windows.Forms.Label();
			this.labelDown = new System.Windows.Forms.Label();
			this.labelInformation = new System.Windows.Forms.Label();
			this.checkBoxShowNames = new System.Windows.Forms.CheckBox();
			this.groupBoxColorDefinitions.SuspendLayout();
			this.SuspendLayout();
			// 
			// listBoxClubs
			// 
			this.listBoxClubs.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			resources.ApplyResources(this.listBoxClubs, "listBoxClubs");
			this.listBoxClubs.FormattingEnabled = true;
			this.listBoxClubs.Name = "listBoxClubs";
			this.listBoxClubs.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ListBoxClubsKeyDown);
			// 
			// buttonUp
			// 
			resources.ApplyResources(this.buttonUp, "buttonUp");
			this.buttonUp.Name = "buttonUp";
			this.buttonUp.UseVisualStyleBackColor = true;
			this.buttonUp.Click += new System.EventHandler(this.ButtonUpClick);
			// 
			// buttonDown
			// 
			resources.ApplyResources(this.buttonDown, "buttonDown");
			this.buttonDown.Name = "buttonDown";
			this.buttonDown.UseVisualStyleBackColor = true;
			this.buttonDown.Click += new System.EventHandler(this.ButtonDownClick);
			// 
			// buttonOk
			// 
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.ButtonOkClick);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.ButtonCancelClick);
			// 
			// labelOrder
			// 
			resources.ApplyResources(this.labelOrder, "labelOrder");
			this.labelOrder.Name = "labelOrder";
			// 
			// groupBoxColorDefinitions
			// 
			this.groupBoxColorDefinitions.BackColor = System.Drawing.SystemColors.Control;
			this.groupBoxColorDefinitions.Controls.Add(this.labelGray);
			this.groupBoxColorDefinitions.Controls.Add(this.labelGreen);
			this.groupBoxColorDefinitions.Controls.Add(this.labelOrange);
			this.groupBoxColorDefinitions.Controls.Add(this.labelRed);
			resources.ApplyResources(this.groupBoxColorDefinitions, "groupBoxColorDefinitions");
			this.groupBoxColorDefinitions.Name = "groupBoxColorDefinitions";
			this.groupBoxColorDefinitions.TabStop = false;
			// 
			// labelGray
			// 
			resources.ApplyResources(this.labelGray, "labelGray");
			this.labelGray.ForeColor = System.Drawing.Color.Gray;
			this.labelGray.Name = "labelGray";
			// 
			// labelGreen
			// 
			resources.ApplyResources(this.labelGreen, "labelGreen");
			this.labelGreen.ForeColor = System.Drawing.Color.LimeGreen;
			this.labelGreen.Name = "labelGreen";
			// 
			// labelOrange
			// 
			resources.ApplyResources(this.labelOrange, "labelOrange");
			this.labelOrange.ForeColor = System.Drawing.Color.DarkOrange;
			this.labelOrange.Name = "labelOrange";
			// 
			// labelRed
			// 
			resources.ApplyResources(this.labelRed, "labelRed");
			this.labelRed.ForeColor = System.Drawing.Color.Red;
			this.labelRed.Name = "labelRed";
			// 
			// labelUp
			// 
			resources.ApplyResources(this.labelUp, "labelUp");
			this.labelUp.Name = "labelUp";
			// 
			// labelDown
			// 
			resources.ApplyResources(this.labelDown, "labelDown");
			this.labelDown.Name = "labelDown";
			// 
			// labelInformation
			// 
			resources.ApplyResources(this.labelInformation, "labelInformation");
			this.labelInformation.Name = "labelInformation";
			// 
			// checkBoxShowNames
			// 
			resources.ApplyResources(this.checkBoxShowNames, "checkBoxShowNames");
			this.checkBoxShowNames.Name = "checkBoxShowNames";
			this.checkBoxShowNames.UseVisualStyleBackColor = true;
			this.checkBoxShowNames.CheckedChanged += new System.EventHandler(this.checkBoxShowNames_CheckedChanged);
			// 
			// RaffleOrderChangeForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.checkBoxShowNames);
			this.Controls.Add(this.labelInformation);
			this.Controls.Add(this.labelDown);
			this.Controls.Add(this.labelUp);
			this.Controls.Add(this.groupBoxColorDefinitions);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonDown);
			this.Controls.Add(this.buttonUp);
			this.Controls.Add(this.listBoxClubs);
			this.Controls.Add(this.labelOrder);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RaffleOrderChangeForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Activated += new System.EventHandler(this.RaffleOrderChangeFormActivated);
			this.groupBoxColorDefinitions.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
	}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelInformation;
		private System.Windows.Forms.Label labelGray;
		private System.Windows.Forms.Label labelDown;
		private System.Windows.Forms.Label labelUp;
		private System.Windows.Forms.Label labelRed;
		private System.Windows.Forms.Label labelOrange;
		private System.Windows.Forms.Label labelGreen;
		private System.Windows.Forms.GroupBox groupBoxColorDefinitions;
		private System.Windows.Forms.Label labelOrder;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonDown;
		private System.Windows.Forms.Button buttonUp;
		/// <summary>
		/// The owner-drawn list. All index arithmetic in MoveUp, MoveDown and the draw handler
		/// refers to its positions, with the fixed run included.
		/// </summary>
		private System.Windows.Forms.ListBox listBoxClubs;
		/// <summary>
		/// Made visible only for English or Danish, and it toggles ShowName on every item.
		/// </summary>
		private System.Windows.Forms.CheckBox checkBoxShowNames;
		#endregion
	}
}
