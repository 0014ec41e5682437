/*
 * Shows one category's progress as a four-column list row: its name, the number of competitors,
 * the number finished and the awards-ready text. UpdateColor works out the colors from those
 * values, both when the row is built and each time Update changes them.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ObriRio.AnnouncerClient
{
    class SummaryWrapper : ListViewItem
    {        
        /// <summary>
        /// Column 0 is the item Text, which holds the category name.
        /// </summary>
        private const int COLUMN_TOTAL = 1;
        private const int COLUMN_FINISHED = 2;
        private const int COLUMN_AWARDS = 3;
              
        private Color defaultBackColor;
        private Color defaultTextColor;
        
        private string categoryName;

        public string CategoryName
        {
            get { return this.categoryName; }
        }

        private int total;
        private int finished;

        /// <summary>
        /// readyForAwards is shown as given; only an empty string leaves the awards column in the
        /// default colors.
        /// </summary>
        public SummaryWrapper(string categoryName, int total, int finished, string readyForAwards, Color defaultBackColor, Color defaultTextColor)
            : base(new[] { "", "", "", "" })
        {
            this.categoryName = categoryName;
            this.total = total;
            this.finished = finished;
            this.defaultBackColor = defaultBackColor;

            // SystemColors.Control is replaced by White, as in the split rows.
            if (defaultBackColor == SystemColors.Control)
                this.defaultBackColor = Color.White;
            
            this.defaultTextColor = defaultTextColor;

            this.Text = this.categoryName;
            this.SubItems[COLUMN_TOTAL].Text = this.total.ToString();
            this.SubItems[COLUMN_FINISHED].Text = this.finished.ToString();
            this.SubItems[COLUMN_AWARDS].Text = readyForAwards;

            this.UpdateColor();
        }

        private void UpdateColor()
        {
            // For example, total 12 and finished 12 turns the first three columns green, while 12
            // and 11 restores the defaults. Zero of zero also counts as complete.
            if (this.total == this.finished)
            {
                BackColor = Color.LimeGreen;
                ForeColor = Color.Black;

                this.SubItems[COLUMN_TOTAL].BackColor = Color.LimeGreen;
                this.SubItems[COLUMN_TOTAL].ForeColor = Color.Black;

                this.SubItems[COLUMN_FINISHED].BackColor = Color.LimeGreen;
                this.SubItems[COLUMN_FINISHED].ForeColor = Color.Black;
            }
            else
            {
                BackColor = this.defaultBackColor;
                ForeColor = this.defaultTextColor;

                this.SubItems[COLUMN_TOTAL].BackColor = this.defaultBackColor;
                this.SubItems[COLUMN_TOTAL].ForeColor = this.defaultTextColor;

                this.SubItems[COLUMN_FINISHED].BackColor = this.defaultBackColor;
                this.SubItems[COLUMN_FINISHED].ForeColor = this.defaultTextColor;
            }
            // Any non-empty text, whatever it says, marks the awards column green.
            if (this.SubItems[COLUMN_AWARDS].Text == "")
            {
                this.SubItems[COLUMN_AWARDS].BackColor = this.defaultBackColor;
                this.SubItems[COLUMN_AWARDS].ForeColor = this.defaultTextColor;
            }
            else
            {
                this.SubItems[COLUMN_AWARDS].BackColor = Color.LimeGreen;
                this.SubItems[COLUMN_AWARDS].ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// The category name is fixed at construction; only the counts and the awards text change
        /// here.
        /// </summary>
        public void Update(int total, int finished, string readyForAwards)
        {
            this.total = total;
            this.finished = finished;
            this.SubItems[COLUMN_TOTAL].Text = this.total.ToString();
            this.SubItems[COLUMN_FINISHED].Text = this.finished.ToString();
            this.SubItems[COLUMN_AWARDS].Text = readyForAwards;
            this.UpdateColor();
        }
    }
}
