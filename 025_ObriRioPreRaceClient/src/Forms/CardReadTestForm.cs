/*
 * Card reader test window: "Read" starts a CardContentReader (which asks for the reader settings)
 * and every card read is listed with its number and punches. The reader stops when the window
 * closes. Opened from MainForm's card reader test menu item.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ObriRio.EmitReader;
using ObriRio.PreRaceClient.Engines;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Forms
{
    public class CardReadTestForm : Form, ICardContentReaderObserver
    {
        private readonly CardContentReader _cardReader;
        private Button buttonRead;
        private TextBox textBoxContent;
        private Button buttonClose;

        public CardReadTestForm(ILanguageProvider language, ILogProvider log)
        {
            InitializeComponent();
            // The form itself is the observer, so each card read comes back through
            // NewBadgeContentReceived.
            _cardReader = new CardContentReader(this, language, log);
        }

        Form ICardContentReaderObserver.ParentForm
        {
            get { return this; }
        }

        public void NewBadgeContentReceived(BadgeContent content)
        {
            // Content may arrive on a thread other than the UI thread; BeginInvoke re-posts the
            // same call there without waiting, and the return skips the rest on the calling
            // thread.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<BadgeContent>(NewBadgeContentReceived), content);
                return;
            }
            // Each card becomes one block: its number, then one indented line per punch with both
            // tuple strings, then a blank line; a null PunchTimes gives just the number.
            StringBuilder sb = new StringBuilder();
            sb.Append(content.CardNumber).Append(Environment.NewLine);
            if (content.PunchTimes != null)
                foreach (Tuple<string, string> punch in content.PunchTimes)
                    sb.Append("  ").Append(punch.Item1).Append("  ").Append(punch.Item2).Append(Environment.NewLine);
            textBoxContent.AppendText(sb.ToString() + Environment.NewLine);
        }

        private void buttonRead_Click(object sender, EventArgs e)
        {
            // Whether the read was cancelled or succeeded is not used here.
            bool cancelled, success;
            // Stopping first keeps a second press of Read from leaving an earlier reading running
            // next to the new one.
            _cardReader.Stop();
            _cardReader.Read(out cancelled, out success);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Stopped before the base handling so the reader no longer reports to a closed window.
            _cardReader.Stop();
            base.OnFormClosed(e);
        }

        private void InitializeComponent()
        {
            buttonRead = new Button { Name = "buttonRead", Text = "Read", Location = new Point(12, 12) };
            textBoxContent = new TextBox { Name = "textBoxContent", Location = new Point(12, 44), Size = new Size(360, 300), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
            buttonClose = new Button { Name = "buttonClose", Text = "Close", Location = new Point(297, 352), DialogResult = DialogResult.Cancel };
            buttonRead.Click += buttonRead_Click;
            Controls.AddRange(new Control[] { buttonRead, textBoxContent, buttonClose });
            CancelButton = buttonClose;
            ClientSize = new Size(384, 387);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "CardReadTestForm";
            Text = "Card reader test";
        }
    }
}
