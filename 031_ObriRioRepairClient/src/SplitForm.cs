// Modal window that shows one competitor's punches and split times in a SplitGrid (opened by RepairControlCommon.ShowResults).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.RepairClient
{
	internal class SplitForm : Form
	{
		private Label labelCompetitor;
		private Panel panelGrid;
		private Button buttonClose;
		private SplitGrid grid;


		public SplitForm(Results[] results, SortedList<int, Controlpoint> controlpoints, Person person, int timingMode,
			ILanguageProvider langProvider, string categoryName, Competition competition, string databaseAddress,
			bool includeOutsidersInResults, Competition.TimingAccuracy timingAccuracy,
			Dictionary<Controlpoint, bool> noFinishPunchCategoryControlpoints, RelayPerson relayPerson, int competitionSubType)
		{
			// Only the results, control points, timing accuracy and the header data are shown here;
			// the other arguments are taken for the caller's call form.
			InitializeComponent();

			// Header: "name, category" of the competitor whose punches are shown.
			string text = person != null ? person.Name : "";
			if (!string.IsNullOrEmpty(categoryName))
				text += (text.Length > 0 ? ", " : "") + categoryName;
			labelCompetitor.Text = text;

			grid = new SplitGrid(panelGrid, this, langProvider, results, controlpoints, timingAccuracy, noFinishPunchCategoryControlpoints);
		}

		private void InitializeComponent()
		{
			this.labelCompetitor = new Label();
			this.panelGrid = new Panel();
			this.buttonClose = new Button();
			this.SuspendLayout();
			//
			// labelCompetitor
			//
			this.labelCompetitor.AutoSize = true;
			this.labelCompetitor.Font = new Font(this.Font, FontStyle.Bold);
			this.labelCompetitor.Location = new Point(12, 9);
			this.labelCompetitor.Name = "labelCompetitor";
			//
			// panelGrid
			//
			this.panelGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.panelGrid.Location = new Point(12, 32);
			this.panelGrid.Name = "panelGrid";
			this.panelGrid.Size = new Size(560, 380);
			//
			// buttonClose
			//
			this.buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonClose.DialogResult = DialogResult.OK;
			this.buttonClose.Location = new Point(497, 420);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new Size(75, 23);
			this.buttonClose.Text = "OK";
			//
			// SplitForm
			//
			this.AcceptButton = this.buttonClose;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new Size(584, 455);
			this.Controls.Add(this.labelCompetitor);
			this.Controls.Add(this.panelGrid);
			this.Controls.Add(this.buttonClose);
			this.MinimizeBox = false;
			this.Name = "SplitForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Splits";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
