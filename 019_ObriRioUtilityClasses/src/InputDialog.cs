/*
 * Modal prompt that collects either free text or a time of day. Callers set Time, Numeric,
 * AllowEmpty, MaxLength or a preset InputValue before showing it, and the Shown handler copies the
 * caption and the preset into the controls. The OK button, or Enter in the text box, runs DoOk,
 * which validates the input, closes the dialog with OK and leaves the result in InputValue or
 * EnteredTime. Every other way of closing keeps the Cancel result set in the constructor.
 */
using System;
using System.Windows.Forms;

namespace ObriRio.UtilityClasses
{
    public partial class InputDialog : Form
    {
        string inputText = "";
        string val = "";
        bool allowEmpty = true;
        bool numeric = false;
        int maxLength = -1;
        bool time = false;
        TimeSpan enteredTime = new TimeSpan(0);

        public InputDialog(string inputText)
        {
            InitializeComponent();
            this.inputText = inputText;
            // Only DoOk changes this to OK, so Escape, the Cancel button and the close box all
            // report Cancel to the caller.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
 
        }

        public bool AllowEmpty
        {
            get
            {
                return allowEmpty;
            }
            set
            {
                allowEmpty = value;
            }
        }

        public bool Time
        {
            get
            {
                return time;
            }
            set
            {
                time = value;
                // Time mode swaps which input is visible; InitializeComponent hides the masked
                // box, so the dialog shows the text box unless Time is set.
                maskedTextBoxTime.Visible = value;
                textBoxInput.Visible = !value;
            }
        }

        public TimeSpan EnteredTime
        {
            get
            {
                return enteredTime;
            }

            set
            {
                enteredTime = value;
                // Writes only the hours, minutes and seconds components into the HH:MM:SS mask,
                // e.g. 1 h 5 min 9 s becomes 01:05:09.
                maskedTextBoxTime.Text =  string.Format("{0:00}:{1:00}:{2:00}", value.Hours, value.Minutes, value.Seconds);
            }
        }

        public bool Numeric
        {
            get
            {
                return numeric;
            }
            set
            {
                numeric = value;
                if (value)
                {
                    textBoxInput.TextAlign = HorizontalAlignment.Right;
                }
                else
                {
                    textBoxInput.TextAlign = HorizontalAlignment.Left;
                }
            }
        }
        
        public int MaxLength
        {
            get
            {
                return maxLength;
            }
            set
            {
                // Zero or negative lengths are ignored, so the field keeps -1 and the text box
                // keeps whatever limit it already had.
                if (value > 0)
                {
                    maxLength = value;
                    textBoxInput.MaxLength = value;
                }
            }
        }
        
        public string InputValue
        {
            get
            {
                return val;
            }
            set
            {
                val = value;
            }
        }


        private void buttonOk_Click(object sender, EventArgs e)
        {
            DoOk();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void textBoxInput_KeyDown(object sender, KeyEventArgs e)
        {            
            // Only the text box reacts to Enter; the masked time box has no such handler, so in
            // time mode the OK button must be clicked.
            if (e.KeyCode == Keys.Return)
            {
                DoOk();
            }
        }

        void DoOk()
        {
            if (time)
            {
                // If parsing throws, the empty catch below swallows the exception and the dialog
                // simply stays open with no result set.
                try
                {
                    // Reads fixed positions of the 00:00:00 mask: "15:00:00" gives hours from
                    // index 0, minutes from 3 and seconds from 6, yielding 15, 0 and 0.
                    string t = maskedTextBoxTime.Text;

                    int hours = Convert.ToInt32(t.Substring(0,2));
                    int minutes = Convert.ToInt32(t.Substring(3,2));
                    int seconds = Convert.ToInt32(t.Substring(6,2));

                    // An out-of-range part such as 25 hours or 61 minutes returns without closing,
                    // leaving the dialog open for correction.
                    if (hours < 0 || hours > 23)
                    {
                        return;
                    }

                    if (minutes < 0 || minutes > 59)
                    {
                        return;
                    }

                    if (seconds < 0 || seconds > 59)
                    {
                        return;
                    }

                    enteredTime = new TimeSpan(hours, minutes, seconds);

                    DialogResult = System.Windows.Forms.DialogResult.OK;

                    this.Close();
                }
                catch
                {
                }
            }
            else
            {
                // With AllowEmpty false, text that is empty or only whitespace is rejected
                // silently; otherwise the untrimmed text is stored.
                if (!allowEmpty && textBoxInput.Text.Trim() == "")
                {
                    return;
                }

                val = textBoxInput.Text;

                DialogResult = System.Windows.Forms.DialogResult.OK;

                this.Close();
            }
        }

        private void InputDialog_Shown(object sender, EventArgs e)
        {
            this.Text = inputText;
             
            textBoxInput.Text = val;

            textBoxInput.SelectAll();
        }

        private void textBoxInput_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (numeric)
            {
                Utilities.AllowOnlyNumbersInTextBox(e);
            }
        }

        private void InputDialog_KeyUp(object sender, KeyEventArgs e)
        {

        }

        private void InputDialog_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so the form sees Escape even when a child control has focus.
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
        }
    }
}
