using System.Windows.Forms;

namespace ObriRio.RaceClient {
	public partial class UpdateForm2 : Form
	{
		public UpdateForm2()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Matches CloseYourself so it can be passed to Invoke.
		/// </summary>
		public delegate void DoCloseYourself();
		
		public void CloseYourself() {
			if (this.InvokeRequired) {
				// Re-enters this method on the form's own thread and blocks until it has run,
				// since a worker thread must not close the form directly.
				this.Invoke(new DoCloseYourself(this.CloseYourself));
			}
			else
				Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Forms Designer generated code
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::ObriRio.RaceClient.UpdateForm2));
			this.labelText = new global::System.Windows.Forms.Label();
			this.labelWait = new global::System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelText
			// 
			resources.ApplyResources(this.labelText, "labelText");
			this.labelText.MinimumSize = new global::System.Drawing.Size(330, 0);
			this.labelText.Name = "labelText";
			// 
			// labelWait
			// 
			resources.ApplyResources(this.labelWait, "labelWait");
			this.labelWait.MinimumSize = new global::System.Drawing.Size(300, 0);
			this.labelWait.Name = "labelWait";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.labelWait);
			this.Controls.Add(this.labelText);
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UpdateForm2";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		#endregion
	}
}
