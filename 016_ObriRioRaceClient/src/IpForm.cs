/*
 * Connect dialog of the race client: asks for the server's IP address, its port and the name this
 * client shows to the server. The fields start from the "general" section of RaceClient.exe.xml
 * (ip_address, port, appName) and OK writes the entered values back there.
 */
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using ObriRio.LanguageHandling;
using ObriRio.SettingsHandler;
using ObriRio.UtilityClasses;

namespace ObriRio.RaceClient
{
	/// <summary>
	/// IpAddress, Port and AppName hold the entered values once the dialog closes with OK.
	/// </summary>
	public class IpForm : Form
	{
		/// <summary>
		/// Fills the three fields from the race client settings when the dialog is built. On OK it
		/// stores them back, but only once the address parses. Cancel closes through the button's
		/// DialogResult and stores nothing. Callers read IpAddress, Port and AppName after
		/// ShowDialog, and each getter reads the live control, so the trimming happens at that
		/// moment rather than being kept in fields.
		/// </summary>
		private LanguageHandler langHandler;
		private string languageCode;

		private Label labelIpAddress;
		private TextBox textBoxIpAddress;
		private Label labelPort;
		private NumericUpDown numericUpDownPort;
		private Label labelAppName;
		private TextBox textBoxAppName;
		private Button buttonOk;
		private Button buttonCancel;

		public IpForm(LanguageHandler langHandler, string languageCode)
		{
			this.langHandler = langHandler;
			this.languageCode = languageCode;
			// LoadValues writes into the controls, so it has to run after InitializeComponent has
			// created them.
			InitializeComponent();
			LoadValues();
		}

		/// <summary>
		/// Server address as entered, trimmed.
		/// </summary>
		public string IpAddress
		{
			get { return textBoxIpAddress.Text.Trim(); }
		}

		public int Port
		{
			get { return (int)numericUpDownPort.Value; }
		}

		/// <summary>
		/// Name of this client towards the server.
		/// </summary>
		public string AppName
		{
			get { return textBoxAppName.Text.Trim(); }
		}

		/// <summary>
		/// Missing entries give 127.0.0.1, MainForm.defaultPort and the machine name, the same
		/// defaults the rest of the program uses.
		/// </summary>
		private void LoadValues()
		{
			try
			{
				ObriRio.SettingsHandler.Settings settings = ObriRio.SettingsHandler.Settings.CreateRaceClientSettings();
				Section generalSection = settings.GetSection(MainForm.SETTINGS_GENERAL_SECTION);
				textBoxIpAddress.Text = generalSection.GetEntryValue(MainForm.SETTINGS_GENERAL_SECTION_IP, "127.0.0.1");
				// A stored port that is not a number throws here, and the catch below then skips
				// the client name line, so that box stays empty.
				int port = Convert.ToInt32(generalSection.GetEntryValue(MainForm.SETTINGS_GENERAL_SECTION_PORT, MainForm.defaultPort.ToString()));
				// Assigning a Value outside 1 to 65535 would throw, so a stored 70000 or 0 leaves
				// the designer's MainForm.defaultPort in place.
				if (port >= numericUpDownPort.Minimum && port <= numericUpDownPort.Maximum)
				{
					numericUpDownPort.Value = port;
				}
				textBoxAppName.Text = generalSection.GetEntryValue(MainForm.SETTINGS_GENERAL_SECTION_APP_NAME, Environment.MachineName);
			}
			catch (Exception e)
			{
				ErrorHandler.Trace(e);
			}
		}

		private void SaveValues()
		{
			try
			{
				// Each SetEntryValue below rewrites the whole settings file, so OK writes it three
				// times.
				ObriRio.SettingsHandler.Settings settings = ObriRio.SettingsHandler.Settings.CreateRaceClientSettings();
				Section generalSection = settings.GetSection(MainForm.SETTINGS_GENERAL_SECTION);
				generalSection.SetEntryValue(MainForm.SETTINGS_GENERAL_SECTION_IP, IpAddress);
				generalSection.SetEntryValue(MainForm.SETTINGS_GENERAL_SECTION_PORT, Port.ToString());
				generalSection.SetEntryValue(MainForm.SETTINGS_GENERAL_SECTION_APP_NAME, AppName);
			}
			catch (Exception e)
			{
				ErrorHandler.Trace(e);
			}
		}

		/// <summary>
		/// The address must be a plain IP address, because the connection is started with
		/// IPAddress.Parse.
		/// </summary>
		private void ButtonOkClick(object sender, EventArgs e)
		{
			IPAddress address;
			// A host name rather than a numeric address fails this check and keeps the dialog
			// open.
			if (!IPAddress.TryParse(IpAddress, out address))
			{
				string text = langHandler.GetLanguageString("Stringtable", "INVALID_IP_ADDRESS.Text", languageCode);
				// An empty lookup result falls back to the English text.
				if (text == "")
				{
					text = "Invalid IP address";
				}
				MessageBox.Show(this, text, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				textBoxIpAddress.Focus();
				// Returning here skips SaveValues, so a rejected address never reaches the
				// settings file.
				return;
			}
			SaveValues();
			DialogResult = DialogResult.OK;
			Close();
		}

		private void InitializeComponent()
		{
			this.labelIpAddress = new System.Windows.Forms.Label();
			this.textBoxIpAddress = new System.Windows.Forms.TextBox();
			this.labelPort = new System.Windows.Forms.Label();
			this.numericUpDownPort = new System.Windows.Forms.NumericUpDown();
			this.labelAppName = new System.Windows.Forms.Label();
			this.textBoxAppName = new System.Windows.Forms.TextBox();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).BeginInit();
			this.SuspendLayout();
			//
			// labelIpAddress
			//
			this.labelIpAddress.AutoSize = true;
			this.labelIpAddress.Location = new System.Drawing.Point(12, 15);
			this.labelIpAddress.Name = "labelIpAddress";
			this.labelIpAddress.Text = "Server IP address";
			//
			// textBoxIpAddress
			//
			this.textBoxIpAddress.Location = new System.Drawing.Point(130, 12);
			this.textBoxIpAddress.Name = "textBoxIpAddress";
			this.textBoxIpAddress.Size = new System.Drawing.Size(160, 20);
			this.textBoxIpAddress.TabIndex = 0;
			//
			// labelPort
			//
			this.labelPort.AutoSize = true;
			this.labelPort.Location = new System.Drawing.Point(12, 41);
			this.labelPort.Name = "labelPort";
			this.labelPort.Text = "Port";
			//
			// numericUpDownPort
			//
			this.numericUpDownPort.Location = new System.Drawing.Point(130, 38);
			this.numericUpDownPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
			this.numericUpDownPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDownPort.Name = "numericUpDownPort";
			this.numericUpDownPort.Size = new System.Drawing.Size(80, 20);
			this.numericUpDownPort.TabIndex = 1;
			this.numericUpDownPort.Value = new decimal(new int[] { MainForm.defaultPort, 0, 0, 0 });
			//
			// labelAppName
			//
			this.labelAppName.AutoSize = true;
			this.labelAppName.Location = new System.Drawing.Point(12, 67);
			this.labelAppName.Name = "labelAppName";
			this.labelAppName.Text = "Client name";
			//
			// textBoxAppName
			//
			this.textBoxAppName.Location = new System.Drawing.Point(130, 64);
			this.textBoxAppName.Name = "textBoxAppName";
			this.textBoxAppName.Size = new System.Drawing.Size(160, 20);
			this.textBoxAppName.TabIndex = 2;
			//
			// buttonOk
			//
			this.buttonOk.Location = new System.Drawing.Point(134, 100);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.TabIndex = 3;
			this.buttonOk.Text = "OK";
			this.buttonOk.Click += new System.EventHandler(this.ButtonOkClick);
			//
			// buttonCancel
			//
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(215, 100);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Cancel";
			//
			// IpForm
			//
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(304, 135);
			this.Controls.Add(this.labelIpAddress);
			this.Controls.Add(this.textBoxIpAddress);
			this.Controls.Add(this.labelPort);
			this.Controls.Add(this.numericUpDownPort);
			this.Controls.Add(this.labelAppName);
			this.Controls.Add(this.textBoxAppName);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "IpForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Connect to competition";
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
