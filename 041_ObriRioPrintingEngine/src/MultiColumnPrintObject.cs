/*
 * A table row of ColumnPrinter cells, and its variant with fixed bold/highlight flags. Taken over
 * from the other version of PersonPrinter (PersonPrinter.2.cs, not compiled), which held these
 * classes; the printers call them.
 */
namespace ObriRio.PrintingEngine
{
    /// <summary>
    /// Prints one table row of ColumnPrinter cells into a PrintElement, or as plain text. Before
    /// each cell prints, the row copies its bold, highlight and pre flags onto it, overriding the
    /// cell's own flags. When the first cell's PrintMedia is HTML and pre is false, the cells are
    /// wrapped in one &lt;tr&gt; element.
    /// </summary>
    public class MultiColumnPrintObject : IPrintable
    {
        protected bool hightlight;
        protected bool bold;
        protected bool pre;

        private ColumnPrinter[] columns;

        public MultiColumnPrintObject(ColumnPrinter[] columns)
        {
            this.columns = columns;
        }

        public MultiColumnPrintObject(ColumnPrinter[] columns, bool pre)
        {
            this.columns = columns;
            this.pre = pre;
        }

        /// <summary>
        /// Leaves column null when there are no columns or index is outside the array.
        /// </summary>
        public void GetColumn(ref ColumnPrinter column, int index)
        {
            column = null;

            if (columns != null && index >= 0 && index < columns.Length)
            {
                column = columns[index];
            }
        }

        /// <summary>
        /// Counts this row itself, so two IncreaseSamePageCount() calls raise it from 1 to 3; Print
        /// passes it to SetRows.
        /// </summary>
        private int samePageRows = 1;

        public void IncreaseSamePageCount()
        {
            samePageRows++;
        }

        public void IncreaseSamePageCount(int count)
        {
            samePageRows += count;
        }

        public string PrintText()
        {
            return "";
        }

        public string Print(PrintElement element)
        {
            element.SetRows(samePageRows);

            for (int i = 0; i < columns.Length; ++i)
            {
                // The <tr> opens before the first cell and closes after the last; an empty array
                // writes no tags.
                if (i == 0)
                {
                    if (columns[0].PrintMedia == PrintMedias.EHtml && pre == false)
                    {
                        element.AddText("<tr>\r\n",0,100);
                    }
                }

                columns[i].bold = bold;
                columns[i].highlight = hightlight;
                columns[i].pre = pre;

                columns[i].Print(element);

                if (i == columns.Length - 1)
                {
                    if (columns[0].PrintMedia == PrintMedias.EHtml && pre == false)
                    {
                        element.AddText("\r\n</tr>", 0, 100);
                    }
                }
            }

            return "";
        }

        public string Print()
        {
            string str = "";
            // Cells "A" and "B" give "A B "; bold wraps the whole line in <b> tags whatever the
            // media.
            foreach (var item in columns)
            {
                str += item.Print() + " ";
            }

            if (bold)
            {
                return "<b>" + str + "</b>";
            }
            return str;
        }
    }

    /// <summary>
    /// Fixes bold and highlight at construction; pre stays false, so HTML rows keep their
    /// &lt;tr&gt; tags.
    /// </summary>
    public class StyleMultiColumnPrintObject : MultiColumnPrintObject
    {
        public StyleMultiColumnPrintObject(ColumnPrinter[] columns, bool boldLine, bool highlightLine)
            : base(columns)
        {
            this.bold = boldLine;
            this.hightlight = highlightLine;
        }
    }
}
