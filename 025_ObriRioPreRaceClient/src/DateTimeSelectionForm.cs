/*
 * Dialog for choosing a start date and time. The caller sets SelectedDate, and the Shown handler
 * copies it into the calendar and the time picker. OK rebuilds SelectedDate from the calendar's
 * date and the picker's hours, minutes and seconds. The calculate button fills both controls with
 * a last start estimated from the current day's persons.
 */
using System;
using System.Windows.Forms;
using ObriRio.CalculationManager;
using ObriRio.DataAccessLayer;

namespace ObriRio.PreRaceClient
{
	public partial class DateTimeSelectionForm : Form
	{
		CompetitionDatabase db;
		
		public DateTime SelectedDate {
			get;
			set;
		}
		
		public DateTimeSelectionForm(string title, CompetitionDatabase db)
		{
			InitializeComponent();
			this.db = db;
			Text = title;
			DialogResult = DialogResult.Cancel;
		}
		
		void buttonOk_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			SelectedDate = new DateTime(monthCalendar.SelectionStart.Year, monthCalendar.SelectionStart.Month, monthCalendar.SelectionStart.Day,
			                            dateTimePicker.Value.Hour, dateTimePicker.Value.Minute, dateTimePicker.Value.Second);
			Close();
		}
		
		void buttonCancel_Click(object sender, EventArgs e)
		{
			Close();
		}
		
		void DateTimeSelectionForm_Shown(object sender, EventArgs e)
		{
			// An unset SelectedDate (DateTime.MinValue) lies before the earliest date these
			// controls accept and throws, so both controls fall back to the current time.
			try {
				monthCalendar.SelectionStart = SelectedDate;
				monthCalendar.SelectionEnd = SelectedDate;
				dateTimePicker.Value = SelectedDate;
			} catch {
				monthCalendar.SelectionStart = DateTime.Now;
				monthCalendar.SelectionEnd = DateTime.Now;
				dateTimePicker.Value = DateTime.Now;
			}
		}
		
		void buttonCalculateLastStartTime_Click(object sender, EventArgs e)
		{
			// Errors are ignored without a message, and the finally block always restores the
			// cursor.
			try {
				Cursor = Cursors.WaitCursor;
				Competition competition = db.GetCompetition();
				// The first start is the competition date plus StartTime's hours, minutes and
				// seconds; any whole days in StartTime are ignored.
				DateTime firstStart = new DateTime(competition.CompetitionDate.Year, competition.CompetitionDate.Month, competition.CompetitionDate.Day,
				                                   competition.StartTime.Hours, competition.StartTime.Minutes, competition.StartTime.Seconds);
				Person[] persons = db.GetAllPersonsOfCurrentDay();
				if (persons != null) {
					DateTime lastStart = CalculationsHandler.CalculateLastStartTime(persons, firstStart);
					dateTimePicker.Value = lastStart;
					monthCalendar.SelectionStart = lastStart;
					monthCalendar.SelectionEnd = lastStart;
				}
			} catch {
			} finally {
				Cursor = Cursors.Default;
			}
		}
	}
}
