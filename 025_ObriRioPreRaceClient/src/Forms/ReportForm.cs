/*
 * Shows a header, a report and a question through a hosted WPF message box and turns the pressed
 * button into this form's DialogResult. RaffleForm.ContinueEvenWithErrors uses it to ask whether
 * numbering should continue despite the errors found.
 */
using System.Windows.Forms;
using ObriRio.WpfControls.ViewModels;
using ObriRio.WpfControls.Services;

namespace ObriRio.PreRaceClient.Forms
{
	public class ReportForm : Form, IMessageBoxService
	{
		private string _header;
		private string _report;
		private string _query;

		public ReportForm(string header, string report, string query)
		{
			InitializeComponent();
			
			_header = header;
			_report = report;
			_query = query;
            
            messageBox1.SetServiceProvider(this);
		}

		#region IMessageBoxService

		/// <summary>
		/// Hands back the three strings exactly as they were given to the constructor.
		/// </summary>
		public void GetContent(out string header, out string report, out string query)
		{
			header = _header;
			report = _report;
			query = _query;
		}

        public void DialogButtonPressed(MessageBoxViewModel.DialogResults result)
        {
            // No is set first, so any result other than YES closes the form with No.
            this.DialogResult = DialogResult.No;

			switch (result)
			{
				case MessageBoxViewModel.DialogResults.EYes:
                    this.DialogResult = DialogResult.Yes;
					break;

                case MessageBoxViewModel.DialogResults.ENo:
                    this.DialogResult = DialogResult.No;
                    break;
			}

			this.Close();
        }

		#endregion

		#region Designer

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportForm));
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.messageBox1 = new ObriRio.WpfControls.Views.MessageBox();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            resources.ApplyResources(this.elementHost1, "elementHost1");
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Child = this.messageBox1;
            // 
            // ReportForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost1);
            this.MinimizeBox = false;
            this.Name = "ReportForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
		}

        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private ObriRio.WpfControls.Views.MessageBox messageBox1;

		#endregion
	}
}
