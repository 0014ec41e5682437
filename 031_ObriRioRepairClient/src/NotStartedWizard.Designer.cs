namespace ObriRio.RepairClient {
	partial class NotStartedWizard {
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components;
		
		private System.Windows.Forms.Button buttonSaveAndClose;
		private System.Windows.Forms.GroupBox groupBoxNotStartedList;
		private System.Windows.Forms.ListBox listBoxNotStarted;
		private System.Windows.Forms.Label labelCard;
		private System.Windows.Forms.TextBox textBoxCard;
		private System.Windows.Forms.Label labelCompNo;
		private System.Windows.Forms.TextBox textBoxCompNo;
		private System.Windows.Forms.Button buttonSearchAndAdd;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.Button buttonCancel;
		
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NotStartedWizard));
			this.buttonSaveAndClose = new System.Windows.Forms.Button();
			this.groupBoxNotStartedList = new System.Windows.Forms.GroupBox();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.listBoxNotStarted = new System.Windows.Forms.ListBox();
			this.labelCard = new System.Windows.Forms.Label();
			this.textBoxCard = new System.Windows.Forms.TextBox();
			this.labelCompNo = new System.Windows.Forms.Label();
			this.textBoxCompNo = new System.Windows.Forms.TextBox();
			this.buttonSearchAndAdd = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBoxNotStartedList.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonSaveAndClose
			// 
			resources.ApplyResources(this.buttonSaveAndClose, "buttonSaveAndClose");
			this.buttonSaveAndClose.Name = "buttonSaveAndClose";
			this.buttonSaveAndClose.UseVisualStyleBackColor = true;
			this.buttonSaveAndClose.Click += new System.EventHandler(this.buttonSaveAndClose_Click);
			// 
			// groupBoxNotStartedList
			// 
			this.groupBoxNotStartedList.Controls.Add(this.buttonRemove);
			this.groupBoxNotStartedList.Controls.Add(this.listBoxNotStarted);
			resources.ApplyResources(this.groupBoxNotStartedList, "groupBoxNotStartedList");
			this.groupBoxNotStartedList.Name = "groupBoxNotStartedList";
			this.groupBoxNotStartedList.TabStop = false;
			// 
			// buttonRemove
			// 
			resources.ApplyResources(this.buttonRemove, "buttonRemove");
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.UseVisualStyleBackColor = true;
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// listBoxNotStarted
			// 
			this.listBoxNotStarted.FormattingEnabled = true;
			resources.ApplyResources(this.listBoxNotStarted, "listBoxNotStarted");
			this.listBoxNotStarted.Name = "listBoxNotStarted";
			this.listBoxNotStarted.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxNotStarted_KeyDown);
			// 
			// labelCard
			// 
			resources.ApplyResources(this.labelCard, "labelCard");
			this.labelCard.MinimumSize = new System.Drawing.Size(100, 0);
			this.labelCard.Name = "labelCard";
			// 
			// textBoxCard
			// 
			resources.ApplyResources(this.textBoxCard, "textBoxCard");
			this.textBoxCard.Name = "textBoxCard";
			this.textBoxCard.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxCard_KeyDown);
			this.textBoxCard.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxCard_KeyPress);
			// 
			// labelCompNo
			// 
			resources.ApplyResources(this.labelCompNo, "labelCompNo");
			this.labelCompNo.Name = "labelCompNo";
			// 
			// textBoxCompNo
			// 
			resources.ApplyResources(this.textBoxCompNo, "textBoxCompNo");
			this.textBoxCompNo.Name = "textBoxCompNo";
			this.textBoxCompNo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxCompNo_KeyDown);
			this.textBoxCompNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxCompNo_KeyPress);
			// 
			// buttonSearchAndAdd
			// 
			resources.ApplyResources(this.buttonSearchAndAdd, "buttonSearchAndAdd");
			this.buttonSearchAndAdd.Name = "buttonSearchAndAdd";
			this.buttonSearchAndAdd.UseVisualStyleBackColor = true;
			this.buttonSearchAndAdd.Click += new System.EventHandler(this.ButtonSearchAndAddClick);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// NotStartedWizard
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonSearchAndAdd);
			this.Controls.Add(this.textBoxCompNo);
			this.Controls.Add(this.labelCompNo);
			this.Controls.Add(this.textBoxCard);
			this.Controls.Add(this.labelCard);
			this.Controls.Add(this.groupBoxNotStartedList);
			this.Controls.Add(this.buttonSaveAndClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NotStartedWizard";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.groupBoxNotStartedList.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
