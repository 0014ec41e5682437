/*
 * Modal dialog that asks for a time offset in hours, minutes and seconds and whether it moves a
 * start time earlier or later; the caller reads ChangeTime and Earlier after an OK result.
 */
using System;
using System.Windows.Forms;

namespace ObriRio.RepairClient
{
	public class StarttimeChangeForm : System.Windows.Forms.Form
	{
		#region access methods

		public TimeSpan ChangeTime
		{
			get
			{
				return changeTime;
			}
		}

		public bool Earlier
		{
			get
			{
				return earlier;
			}
		}
		#endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.MaskedTextBox maskedTextBoxTime;
		private System.Windows.Forms.Label labelChange;

		/// <summary>
		/// Stays zero until a valid OK; because Later is checked by default, Earlier reads false
		/// unless the user switches it.
		/// </summary>
		TimeSpan changeTime = new TimeSpan(0);
		private System.Windows.Forms.RadioButton radioButtonEarlier;
		private System.Windows.Forms.RadioButton radioButtonLater;
		
		bool earlier;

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

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StarttimeChangeForm));
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.maskedTextBoxTime = new System.Windows.Forms.MaskedTextBox();
			this.labelChange = new System.Windows.Forms.Label();
			this.radioButtonEarlier = new System.Windows.Forms.RadioButton();
			this.radioButtonLater = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// maskedTextBoxTime
			// 
			resources.ApplyResources(this.maskedTextBoxTime, "maskedTextBoxTime");
			this.maskedTextBoxTime.Name = "maskedTextBoxTime";
			// 
			// labelChange
			// 
			resources.ApplyResources(this.labelChange, "labelChange");
			this.labelChange.MinimumSize = new System.Drawing.Size(100, 0);
			this.labelChange.Name = "labelChange";
			// 
			// radioButtonEarlier
			// 
			resources.ApplyResources(this.radioButtonEarlier, "radioButtonEarlier");
			this.radioButtonEarlier.MinimumSize = new System.Drawing.Size(200, 0);
			this.radioButtonEarlier.Name = "radioButtonEarlier";
			this.radioButtonEarlier.UseVisualStyleBackColor = true;
			// 
			// radioButtonLater
			// 
			resources.ApplyResources(this.radioButtonLater, "radioButtonLater");
			this.radioButtonLater.Checked = true;
			this.radioButtonLater.MinimumSize = new System.Drawing.Size(200, 0);
			this.radioButtonLater.Name = "radioButtonLater";
			this.radioButtonLater.TabStop = true;
			this.radioButtonLater.UseVisualStyleBackColor = true;
			// 
			// StarttimeChangeForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.radioButtonLater);
			this.Controls.Add(this.radioButtonEarlier);
			this.Controls.Add(this.labelChange);
			this.Controls.Add(this.maskedTextBoxTime);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "StarttimeChangeForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#region constructor
		public StarttimeChangeForm()
		{
			InitializeComponent();
			DialogResult = DialogResult.Cancel;
		}
		#endregion

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Reads fixed positions of the masked text, so "01:30:15" gives 1 h 30 min 15 s; a
				// part out of range returns with the dialog still open, and short or non-numeric
				// text throws into the empty catch, which also keeps it open.
				int hours = Convert.ToInt32(maskedTextBoxTime.Text.Substring(0,2));
				if(hours < 0 || hours > 23) return;
				int minutes = Convert.ToInt32(maskedTextBoxTime.Text.Substring(3,2));
				if(minutes < 0 || minutes > 59) return;
				int seconds = Convert.ToInt32(maskedTextBoxTime.Text.Substring(6,2));
				if(seconds < 0 || seconds > 59) return;
				changeTime = new TimeSpan(hours, minutes, seconds);
				earlier = radioButtonEarlier.Checked;

				DialogResult = DialogResult.OK;
				Close();
			}
			catch{}
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

	}
}
