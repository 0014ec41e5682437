/*
 * Dialog that lists competition days 1 to dayCount, leaving out the current day, with every entry
 * pre-checked. On OK it gathers the CompetitionDay numbers of the checked entries into
 * CompetitionIds.
 */
using System;
using System.Windows.Forms;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using Day = ObriRio.DataAccessLayer.Day;
using System.Collections.Generic;

namespace ObriRio.PreRaceClient
{
	public partial class DaySelectionForm : Form
	{
		ILanguageProvider language;
		
		public int[] CompetitionIds {
			get;
			set;
		}
		
		public DaySelectionForm(int dayCount, ILanguageProvider language)
		{
			InitializeComponent();
			this.language = language;
			LoadListbox(dayCount);
			// Closing the form any way other than OK leaves the result as Cancel.
			DialogResult = DialogResult.Cancel;
		}
		
		void LoadListbox(int dayCount)
		{
			checkedListBoxDays.Items.Clear();
			for (int i = 1; i <= dayCount; i++) {
				Day day = Day.CreateDay(i, i, language);
				if (day.CompetitionDay != Database.CurrentCompetitionDay.CompetitionDay) {
					int index = checkedListBoxDays.Items.Add(day);
					checkedListBoxDays.SetItemChecked(index, true);
				}
			}
		}
		
		void buttonOK_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			List<int> compIds = new List<int>();
			for (int i = 0; i < checkedListBoxDays.Items.Count; i++) {
				if (checkedListBoxDays.GetItemChecked(i)) {
					compIds.Add(((Day)(checkedListBoxDays.Items[i])).CompetitionDay);
				}
			}
			// With nothing checked, CompetitionIds keeps its earlier value, which is null unless a
			// caller set it.
			if (compIds.Count < 1) {
				return;
			}
			CompetitionIds = compIds.ToArray();
			Close();
		}
		
		void buttonCancel_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
