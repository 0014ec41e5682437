/*
 * Always-on-top progress dialog that worker threads can drive. Each setter except
 * setCancelEventhandler and setCancelButtonText checks InvokeRequired and re-invokes itself on the
 * UI thread through a matching private delegate. Create builds the form centred on a parent in
 * marquee style. setRange switches it to block style with bounds, after which setStep and
 * stepProgress advance it. The Cancel button stays disabled until a callback is registered, and
 * clicking it only invokes that callback.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObriRio.UtilityClasses
{
    public partial class LoadingForm : Form
    {
        private CancelEvent cancelEvent = null;
        private bool marquee = false;

        /// <summary>
        /// Centres on the parent by midpoints: a parent at (100, 50) sized 800x600 has its centre
        /// at (500, 350), so a 420x150 form is placed at (290, 275). The form always starts in
        /// marquee style at value 0.
        /// </summary>
        public static LoadingForm Create(string caption, Point parentLocation, Size parentSize, bool marquee = false)
        {
            LoadingForm lf = new LoadingForm();
            lf.setCaption(caption);
            lf.setMarquee();
            lf.setProgressBarValue(0);
            int parentCenterX = parentLocation.X + Convert.ToInt32(parentSize.Width / 2.0);
            int parentCenterY = parentLocation.Y + Convert.ToInt32(parentSize.Height / 2.0);
            int x = parentCenterX - Convert.ToInt32(lf.Size.Width / 2.0);
            int y = parentCenterY - Convert.ToInt32(lf.Size.Height / 2.0);
            lf.Location = new Point(x, y);

            return lf;
        }

        public bool Marquee
        {
            get
            {
                return marquee;
            }
        }

        public LoadingForm()
        {
            InitializeComponent();

            cancelButton.Enabled = false;
        }

        ~LoadingForm()
        {
            Dispose();
        }

        public void setMarquee()
        {
            if (InvokeRequired)
            {
                // Invoke blocks the calling thread until the UI thread has run the call, so the
                // change is applied by the time this returns.
                Invoke(new doSetMarquee(setMarquee));
                return;
            }

            this.progressBar.Style = ProgressBarStyle.Marquee;
            
            marquee = true;
        }

        public void setCancelEventhandler(CancelEvent eventHandler)
        {
            // Wraps the given delegate in a new CancelEvent and enables the button; a later call
            // replaces the earlier callback.
            this.cancelEvent = new CancelEvent(eventHandler);
            this.cancelButton.Enabled = true;
        }

        public void setCaption(string caption)
        {
            if (InvokeRequired)
            {
                Invoke(new doSetCaption(setCaption),caption);
                return;
            }

            this.Text = caption;
        }

        public void setRange(int min, int max)
        {
            if (InvokeRequired)
            {
                Invoke(new doSetRange(setRange), min, max);
                return;
            }

            this.progressBar.Minimum = min;
            this.progressBar.Maximum = max;
            // Setting a range also leaves marquee mode, so Marquee reports false afterwards.
            this.progressBar.Style = ProgressBarStyle.Blocks;
            marquee = false;
        }

        public void setProgressBarValue(int value)
        {
            if (InvokeRequired)
            {
                Invoke(new doSetProgressBarValue(setProgressBarValue), value);
                return;
            }

            this.progressBar.Value = value;

            this.Invalidate();
        }

        public void setStep(int value)
        {
            if (InvokeRequired)
            {
                Invoke(new doSetStep(setStep), value);
                return;
            }

            this.progressBar.Step = value;
        }

        public void setCancelButtonText(string value)
        {
            this.cancelButton.Text = value;
        }

        public void CloseDialog()
        {
            if (InvokeRequired)
            {
                Invoke(new doCloseDialog(CloseDialog));
                return;
            }

            this.Close();
        }

        public void stepProgress()
        {
            if (InvokeRequired)
            {
                Invoke(new doStepProgress(stepProgress));
                return;
            }

            // Wraps around instead of overflowing: with Value 95, Step 10 and Maximum 100, the sum
            // 105 exceeds the maximum, so Value resets to Minimum 0 and then becomes 10.
            if ((this.progressBar.Value + this.progressBar.Step) > this.progressBar.Maximum)
            {
                this.progressBar.Value = this.progressBar.Minimum;
            }

            this.progressBar.Value += this.progressBar.Step;

            this.Invalidate();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Does nothing if no callback is set; the form is not closed here.
            if (this.cancelEvent != null)
            {
                this.cancelEvent();
            }
        }

        // delegates to support multithreading
        private delegate void doSetMarquee();
        private delegate void doSetCaption(string caption);
        private delegate void doSetRange(int min, int max);
        private delegate void doSetProgressBarValue(int value);
        private delegate void doSetStep(int value);
        private delegate void doCloseDialog();
        private delegate void doStepProgress();
    }
}
