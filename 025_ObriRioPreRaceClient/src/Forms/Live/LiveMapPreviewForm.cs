/*
 * Shows the chosen live map image in a scrollable window, titled with the image and course file
 * names and the DPI. The courses of the course file are not drawn over the map here.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Forms.Live
{
    public class LiveMapPreviewForm : Form
    {
        private readonly string _courseFile;
        private readonly int _imageDpi;
        private PictureBox pictureBoxMap;

        public LiveMapPreviewForm(string imageFile, string courseFile, int imageDpi, ILanguageProvider language)
        {
            _courseFile = courseFile;
            _imageDpi = imageDpi;
            pictureBoxMap = new PictureBox { Name = "pictureBoxMap", SizeMode = PictureBoxSizeMode.AutoSize, Location = new Point(0, 0) };
            // The image is copied so that the file is not kept locked while the window is open.
            using (Image image = Image.FromFile(imageFile))
                pictureBoxMap.Image = new Bitmap(image);
            AutoScroll = true;
            Controls.Add(pictureBoxMap);
            ClientSize = new Size(800, 600);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "LiveMapPreviewForm";
            Text = Path.GetFileName(imageFile) + " / " + Path.GetFileName(courseFile) + " (" + imageDpi + " dpi)";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && pictureBoxMap.Image != null)
                pictureBoxMap.Image.Dispose();
            base.Dispose(disposing);
        }
    }
}
