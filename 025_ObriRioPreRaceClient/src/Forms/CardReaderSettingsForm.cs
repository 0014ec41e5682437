/*
 * Dialog for the card reader used by CardContentReader: SPORTident (with baud rate) or Emit
 * (with badge type), and the serial port from ComPortHandler.LoadComPorts. OK needs a port.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObriRio.EmitReader;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Forms
{
    public class CardReaderSettingsForm : Form
    {
        private RadioButton radioButtonSportIdent;
        private RadioButton radioButtonEmit;
        private Label labelComPort;
        private ComboBox comboBoxComPort;
        private Label labelBaudRate;
        private ComboBox comboBoxBaudRate;
        private Label labelBadgeType;
        private ComboBox comboBoxBadgeType;
        private Button buttonOK;
        private Button buttonCancel;

        public CardReaderSettingsForm()
        {
            InitializeComponent();
            // Ports are added as ComPort objects, so the ComPort property returns the object
            // itself; with no ports the list stays empty and nothing is selected.
            foreach (ComPort port in ComPortHandler.LoadComPorts())
                comboBoxComPort.Items.Add(port);
            if (comboBoxComPort.Items.Count > 0)
                comboBoxComPort.SelectedIndex = 0;
            // Baud rates go in as boxed ints, which SportIdentBaudRate unboxes with a cast; 38400
            // is the default.
            comboBoxBaudRate.Items.AddRange(new object[] { 38400, 4800 });
            comboBoxBaudRate.SelectedIndex = 0;
            // Badge types are stored as enum values, which EmitBadgeType casts back.
            comboBoxBadgeType.Items.AddRange(new object[] { EmitControl.BadgeTypes.Emit, EmitControl.BadgeTypes.Emitag });
            comboBoxBadgeType.SelectedIndex = 0;
            // Applies the starting state, with SPORTident checked, so only the baud rate combo is
            // enabled at first.
            UpdateEnabled();
        }

        public bool SportIdent { get { return radioButtonSportIdent.Checked; } }
        /// <summary>
        /// The baud rate and badge type give a value whichever reader is chosen, since each combo
        /// always has a selection; SportIdent says which one applies.
        /// </summary>
        public int SportIdentBaudRate { get { return (int)comboBoxBaudRate.SelectedItem; } }
        public ComPort ComPort { get { return comboBoxComPort.SelectedItem as ComPort; } }
        public EmitControl.BadgeTypes EmitBadgeType { get { return (EmitControl.BadgeTypes)comboBoxBadgeType.SelectedItem; } }

        /// <summary>
        /// Hooked only to the SPORTident button's CheckedChanged, which also fires when choosing
        /// Emit unchecks it.
        /// </summary>
        private void UpdateEnabled()
        {
            comboBoxBaudRate.Enabled = radioButtonSportIdent.Checked;
            comboBoxBadgeType.Enabled = radioButtonEmit.Checked;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // With no port selected, for example when none was found, OK does nothing and the
            // dialog stays open; Cancel still closes it.
            if (ComPort == null)
                return;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            radioButtonSportIdent = new RadioButton { Name = "radioButtonSportIdent", Text = "SPORTident", Location = new Point(12, 12), AutoSize = true, Checked = true };
            radioButtonEmit = new RadioButton { Name = "radioButtonEmit", Text = "Emit", Location = new Point(150, 12), AutoSize = true };
            labelComPort = new Label { Name = "labelComPort", Text = "Port", Location = new Point(12, 46), AutoSize = true };
            comboBoxComPort = new ComboBox { Name = "comboBoxComPort", Location = new Point(110, 43), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            labelBaudRate = new Label { Name = "labelBaudRate", Text = "Baud rate", Location = new Point(12, 76), AutoSize = true };
            comboBoxBaudRate = new ComboBox { Name = "comboBoxBaudRate", Location = new Point(110, 73), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            labelBadgeType = new Label { Name = "labelBadgeType", Text = "Badge type", Location = new Point(12, 106), AutoSize = true };
            comboBoxBadgeType = new ComboBox { Name = "comboBoxBadgeType", Location = new Point(110, 103), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            buttonOK = new Button { Name = "buttonOK", Text = "OK", Location = new Point(154, 140) };
            buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", Location = new Point(235, 140), DialogResult = DialogResult.Cancel };
            radioButtonSportIdent.CheckedChanged += (s, e) => UpdateEnabled();
            buttonOK.Click += buttonOK_Click;
            Controls.AddRange(new Control[] { radioButtonSportIdent, radioButtonEmit, labelComPort, comboBoxComPort, labelBaudRate, comboBoxBaudRate, labelBadgeType, comboBoxBadgeType, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(322, 175);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "CardReaderSettingsForm";
            Text = "Card reader";
        }
    }
}
