/*
 * Shows a WPF message box view inside a WinForms dialog through an ElementHost and turns the
 * button result into the form's DialogResult. The constructor stores a header, report and query
 * that callers read back unchanged with GetContent. The form also passes itself to the hosted view
 * as its IMessageBoxService.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ObriRio.WpfControls.Services;
using ObriRio.WpfControls.ViewModels;
using ObriRio.WpfControls.Views;

namespace ObriRio.PreRaceClient.Forms {
	public class ReportForm : Form, IMessageBoxService {
		#region constructors

		public ReportForm(string header, string report, string query) {
			InitializeComponent();
			_header = header;
			_report = report;
			_query = query;
			messageBox1.SetServiceProvider(this);
		}

		#endregion constructors

		/// <summary>
		/// Returns exactly the three strings given to the constructor.
		/// </summary>
		public void GetContent(out string header, out string report, out string query) {
			header = _header;
			report = _report;
			query = _query;
		}

		#region IMessageBoxService Members

		public void DialogButtonPressed(MessageBoxViewModel.DialogResults result) {
			// Every result other than Yes, including any unlisted value, leaves the form at No
			// before it closes.
			DialogResult = DialogResult.No;
			switch(result) {
				case MessageBoxViewModel.DialogResults.Yes:
					DialogResult = DialogResult.Yes;
					break;
				case MessageBoxViewModel.DialogResults.No:
					DialogResult = DialogResult.No;
					break;
				default:
					break;
			}
			Close();
		}

		#endregion IMessageBoxService Members

		#region fields, properties and delegates

		#region fields

		string _header;
		string _report;
		string _query;

		#endregion fields

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Integration.ElementHost elementHost1;
		private ObriRio.WpfControls.Views.MessageBox messageBox1;

		#endregion fields, properties and delegates

		#region framework

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose(); 
			}
			base.Dispose(disposing); 
		} 

		private void InitializeComponent() {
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

		#endregion framework
	}
}
