/*
 * Writes one row of a control code table in the right half of the page: the order number at 50–56
 * percent, the control code at 56–76 and the punch codes at 76–100. The constructor that takes two
 * column titles makes a header row instead, leaving the order cell blank.
 */
namespace ObriRio.PrintingEngine
{
    using ObriRio.DataAccessLayer;

    public class CodesPrinter : IPrintable
    {
        Controlpoint cp;
        int order;
        bool header;
        string header1;
        string header2;

        public CodesPrinter(Controlpoint cp, int order)
        {
            this.cp = cp;
            this.order = order;
            this.header = false;
        }

        public CodesPrinter(Controlpoint cp, int order, string col1, string col2)
        {
            this.cp = cp;
            this.order = order;
            this.header = true;
            this.header1 = col1;
            this.header2 = col2;
        }

        public string PrintText()
        {
            return "";
        }

        public string Print(PrintElement element)
        {
            if (this.header)
            {
                element.AddText("", 50, 56);
                element.AddText(this.header1, 56, 76);
                element.AddText(this.header2, 76, 100);
            }
            else
            {
                element.AddText(this.order.ToString(), 50, 56);
                element.AddText(this.cp.Controlcode.ToString(), 56, 76);
                // Punch codes are joined with a space after each one, so the text ends in a space,
                // and an empty list prints an empty cell.
                string codes = "";
                for (int i = 0; i < this.cp.Punchcodes.Count; i++)
                {
                    codes += this.cp.Punchcodes[i].ToString() + " ";
                }
                element.AddText(codes, 76, 100);
            }

            return "";
        }

    }
}
