/*
 * Prints three lists of control codes on the printer: checked, not checked and problem codes. Each
 * list has its own caption and follows a header with the competition name and short date.
 * PrintCheckedPunches copies each list before passing it to PrintPunches, because PrintPunches
 * removes codes from the list it receives; the caller's lists stay unchanged. PrintPunches places
 * the codes twenty per row in five-unit columns and prints a dash line for an empty list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using ObriRio.DataAccessLayer;

namespace ObriRio.PrintingEngine
{
    /// <summary>
    /// Print backuprent result.
    /// </summary>
    class CheckedPunchesPrinter
    {
        /// <summary>
        /// Print backupcheck result.
        /// </summary>
        /// <param name="checkedCodes"></param>
        /// <param name="notCheckedCodes"></param>
        /// <param name="problemCodes"></param>
        /// <param name="checkedText"></param>
        /// <param name="notCheckedText"></param>
        /// <param name="problemText"></param>
        /// <param name="comp"></param>
        /// <param name="handler"></param>
        public static void PrintCheckedPunches(List<string> checkedCodes, List<string> notCheckedCodes, List<string> problemCodes,
            String checkedText, String notCheckedText, String problemText, Competition comp, IPrintHandler handler)
        {
            // header section before results
            handler.AddPrintObject(new HeaderPrintObject(comp.Name + " " + comp.CompetitionDate.ToShortDateString(), false,
                0, 100, PrintMedias.EPrinter));
            handler.AddPrintObject(new EmptyPrintObject());
            handler.AddPrintObject(new HeaderPrintObject(checkedText, false, 0, 100, PrintMedias.EPrinter));
            handler.AddPrintObject(new EmptyPrintObject());
            // A null list makes AddRange throw ArgumentNullException, and nothing here catches it.
            List<string> cChecked = new List<string>();
            cChecked.AddRange(checkedCodes);
            PrintPunches(cChecked, handler);
            handler.AddPrintObject(new EmptyPrintObject());

            // Not checked punches
            handler.AddPrintObject(new HeaderPrintObject(notCheckedText, false, 0, 100, PrintMedias.EPrinter));
            handler.AddPrintObject(new EmptyPrintObject());
            List<string> cNotChecked = new List<string>();
            cNotChecked.AddRange(notCheckedCodes);
            PrintPunches(cNotChecked, handler);
            handler.AddPrintObject(new EmptyPrintObject());

            // Problem punches
            handler.AddPrintObject(new HeaderPrintObject(problemText, false, 0, 100, PrintMedias.EPrinter));
            handler.AddPrintObject(new EmptyPrintObject());
            List<string> cProblem = new List<string>();
            cProblem.AddRange(problemCodes);
            PrintPunches(cProblem, handler);
        }

        /// <summary>
        /// Print list of punches in multicolumn format.
        /// </summary>
        /// <param name="codes"></param>
        /// <param name="handler"></param>
        private static void PrintPunches(List<string> codes, IPrintHandler handler)
        {
            // Twenty columns of 5 units fill the 0–100 span. For example, 45 codes give two full
            // rows of 20 and then a row of 5 spanning 0–25.
            int punchesPerRow = 20;
            bool hasContent = false;
            // Codes are taken from the front of the list, so the printed order matches the input
            // order.
            while (codes.Count >= punchesPerRow)
            {
                List<string> cChecked = new List<string>();
                cChecked.AddRange(codes.GetRange(0, punchesPerRow));
                codes.RemoveRange(0, punchesPerRow);
                ColumnPrinter[] cols = new ColumnPrinter[punchesPerRow];
                int start = 0;
                for (int i = 0; i < punchesPerRow; i++)
                {
                    cols[i] = new ColumnPrinter(cChecked[i], start, start + 5, 1, StringAlignment.Near, PrintMedias.EPrinter);
                    start += 5;
                }
                handler.AddPrintObject(new MultiColumnPrintObject(cols));
                hasContent = true;
            }
            if (codes.Count > 0)
            {
                List<string> cChecked = new List<string>();
                cChecked.AddRange(codes);
                ColumnPrinter[] cols = new ColumnPrinter[codes.Count];
                int start = 0;
                for (int i = 0; i < codes.Count; i++)
                {
                    cols[i] = new ColumnPrinter(cChecked[i], start, start + 5, 1, StringAlignment.Near, PrintMedias.EPrinter);
                    start += 5;
                }
                handler.AddPrintObject(new MultiColumnPrintObject(cols));
                hasContent  =true;
            }
            // An empty list prints a single dash line so its section does not appear blank.
            if (!hasContent)
            {
                handler.AddPrintObject(new HeaderPrintObject("-", false, 0, 100, PrintMedias.EPrinter));
            }
        }
    }
}
