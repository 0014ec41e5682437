/*
 * Prints fixed sample finish receipts on the direct receipt printer. Each public method builds its
 * own array of Results entries and passes it, with a check status, to DoPrint. DoPrint creates a
 * PrintEngine and a PrintHandler in printer mode, optionally sends a wake-up first, composes the
 * receipt through PrintHandler.PrintReceipt and then prints the returned receipt number. The
 * course is either a short one with four controls and M, or a long one with repeated codes, built
 * fresh on each call by GetCoursesControlpoints.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ObriRio.DataAccessLayer;

namespace ObriRio.PrintingEngine
{
    public class ReceiptTestPrinter
    {
        /// <summary>
        /// Row height and font are passed unchanged to each engine that DoPrint creates.
        /// </summary>
        private float _receiptRowHeight;
        private Font _font;
        private bool _sendWakeup;
        /// <summary>
        /// Every sample Results and Controlpoint uses this same competition id.
        /// </summary>
        private const int COMPETITION_ID = 1;
        /// <summary>
        /// The only constructor always overwrites this initial value.
        /// </summary>
        private string _languageCode = "fi";

        public ReceiptTestPrinter(float receiptRowHeight, Font font, bool sendWakeup, string languageCode)
        {
            _receiptRowHeight = receiptRowHeight;
            _font = font;
            _sendWakeup = sendWakeup;
            _languageCode = languageCode;
        }

        public void PrintOK(string applicationStartupPath)
        {
            // Entries 1 to 4 carry 30, 31, 32 and 33 as their third value, the same codes in the
            // same order as the short course. They are followed by 100, the code of the M control,
            // and by 250. The status passed is OK.
            Results[] results = new Results[7];
            results[0] = new Results(COMPETITION_ID, 0, 0, 0, 10, 1);
            results[1] = new Results(COMPETITION_ID, 1, 30, 200, 190, 1);
            results[2] = new Results(COMPETITION_ID, 2, 31, 400, 390, 1);
            results[3] = new Results(COMPETITION_ID, 3, 32, 600, 590, 1);
            results[4] = new Results(COMPETITION_ID, 4, 33, 1200, 1190, 1);
            results[5] = new Results(COMPETITION_ID, 5, 100, 1810, 1800, 1);
            results[6] = new Results(COMPETITION_ID, 6, 250, 1870, 1860, 1);
            DoPrint(CheckingStatus.OK, results, applicationStartupPath);
        }

        public void PrintMissing(string applicationStartupPath)
        {
            // Same as PrintOK without the entry carrying 31, so the sequence lacks one code of the
            // short course. The second values are renumbered 0 to 5, and the status passed is MP.
            Results[] results = new Results[6];
            results[0] = new Results(COMPETITION_ID, 0, 0, 0, 10, 1);
            results[1] = new Results(COMPETITION_ID, 1, 30, 200, 190, 1);
            results[2] = new Results(COMPETITION_ID, 2, 32, 600, 590, 1);
            results[3] = new Results(COMPETITION_ID, 3, 33, 1200, 1190, 1);
            results[4] = new Results(COMPETITION_ID, 4, 100, 1810, 1800, 1);
            results[5] = new Results(COMPETITION_ID, 5, 250, 1870, 1860, 1);
            DoPrint(CheckingStatus.MP, results, applicationStartupPath);
        }

        public void PrintExtra(string applicationStartupPath)
        {
            // Adds an entry with 36, a code not on the short course, between 32 and 33. It has the
            // same fourth and fifth values as the 32 entry, and the status is OK.
            Results[] results = new Results[8];
            results[0] = new Results(COMPETITION_ID, 0, 0, 0, 10, 1);
            results[1] = new Results(COMPETITION_ID, 1, 30, 200, 190, 1);
            results[2] = new Results(COMPETITION_ID, 2, 31, 400, 390, 1);
            results[3] = new Results(COMPETITION_ID, 3, 32, 600, 590, 1);
            results[4] = new Results(COMPETITION_ID, 4, 36, 600, 590, 1);
            results[5] = new Results(COMPETITION_ID, 5, 33, 1200, 1190, 1);
            results[6] = new Results(COMPETITION_ID, 6, 100, 1810, 1800, 1);
            results[7] = new Results(COMPETITION_ID, 7, 250, 1870, 1860, 1);
            DoPrint(CheckingStatus.OK, results, applicationStartupPath);
        }

        public void PrintMissingAndExtra(string applicationStartupPath)
        {
            // Leaves out 31 and puts 36 after 32, so the sequence runs 30, 32, 36, 33 against the
            // short course order 30, 31, 32, 33.
            Results[] results = new Results[7];
            results[0] = new Results(COMPETITION_ID, 0, 0, 0, 10, 1);
            results[1] = new Results(COMPETITION_ID, 1, 30, 200, 190, 1);
            results[2] = new Results(COMPETITION_ID, 2, 32, 600, 590, 1);
            results[3] = new Results(COMPETITION_ID, 3, 36, 1200, 1190, 1);
            results[4] = new Results(COMPETITION_ID, 4, 33, 1200, 1190, 1);
            results[5] = new Results(COMPETITION_ID, 5, 100, 1810, 1800, 1);
            results[6] = new Results(COMPETITION_ID, 6, 250, 1870, 1860, 1);
            DoPrint(CheckingStatus.OK, results, applicationStartupPath);
        }

        public void PrintLongMissingAndExtra(string applicationStartupPath)
        {
            // Uses the long course with status MP. The course runs 30, 31, 32, 33, 34, 35, 34, 33,
            // 32, 36, 37, 38, 39, 38, 37, 36, M. The entries run 30, 31, 32, 33, 34, 35, 32, 33,
            // 32, 36, 37, 38, 39, 38, 37, 35, 36, 100, 250, so a 32 stands where the course
            // repeats 34, and a 35 comes before the last 36.
            Results[] results = new Results[20];
            results[0] = new Results(COMPETITION_ID, 0, 0, 0, 10, 1);
            results[1] = new Results(COMPETITION_ID, 1, 30, 200, 190, 1);
            results[2] = new Results(COMPETITION_ID, 2, 31, 300, 290, 1);
            results[3] = new Results(COMPETITION_ID, 3, 32, 400, 390, 1);
            results[4] = new Results(COMPETITION_ID, 4, 33, 500, 490, 1);
            results[5] = new Results(COMPETITION_ID, 5, 34, 600, 590, 1);
            results[6] = new Results(COMPETITION_ID, 6, 35, 700, 690, 1);
            results[7] = new Results(COMPETITION_ID, 7, 32, 800, 790, 1);
            results[8] = new Results(COMPETITION_ID, 8, 33, 900, 890, 1);
            results[9] = new Results(COMPETITION_ID, 9, 32, 1000, 990, 1);
            results[10] = new Results(COMPETITION_ID, 10, 36, 1100, 1090, 1);
            results[11] = new Results(COMPETITION_ID, 11, 37, 1200, 1190, 1);
            results[12] = new Results(COMPETITION_ID, 12, 38, 1300, 1290, 1);
            results[13] = new Results(COMPETITION_ID, 13, 39, 1400, 1390, 1);
            results[14] = new Results(COMPETITION_ID, 14, 38, 1500, 1490, 1);
            results[15] = new Results(COMPETITION_ID, 15, 37, 1600, 1590, 1);
            results[16] = new Results(COMPETITION_ID, 16, 35, 1650, 1640, 1);
            results[17] = new Results(COMPETITION_ID, 17, 36, 1700, 1690, 1);
            results[18] = new Results(COMPETITION_ID, 18, 100, 1810, 1800, 1);
            results[19] = new Results(COMPETITION_ID, 19, 250, 1870, 1860, 1);
            DoPrint(CheckingStatus.MP, results, applicationStartupPath, true);
        }

        private void DoPrint(CheckingStatus checkingStatus, Results[] results, string applicationStartupPath)
        {
            DoPrint(checkingStatus, results, applicationStartupPath, false);
        }
        
        private void DoPrint(CheckingStatus checkingStatus, Results[] results, string applicationStartupPath, bool longCourse)
        {
            // A new engine and handler are created for each receipt; the handler gets printer
            // media, the language code and hundredths timing accuracy.
            PrintEngine printEngine = PrintEngine.CreateDirectReceiptPrinterEngine(_font, _receiptRowHeight);
            PrintHandler printHandler = new PrintHandler(printEngine, null, PrintMedias.EPrinter, _languageCode, applicationStartupPath, null, null, Competition.TimingAccuracy.Hundreds, false);
            // The wake-up goes to the engine before PrintReceipt hands it any receipt content.
            if (_sendWakeup)
            {
                printEngine.PrintReceiptWakeUp();
            }
            // PrintReceipt composes the receipt from a fixed competitor, the course, all controls,
            // the sample entries and the control info. It returns a number that is then passed to
            // the engine's PrintReceipt to print. GetCoursesControlpoints runs twice here,
            // directly and inside GetControlpointInfo, so the two collections hold separate
            // Controlpoint objects.
            int receiptNumber = printHandler.PrintReceipt(12345, "Presley Elvis", 1800, 0, checkingStatus, 1, (short)13, "H35", TimeSpan.FromHours(10), new DateTime(2011, 1, 1, 10, 31, 0), GetCoursesControlpoints(longCourse), GetAllControlpoints(), results, GetControlpointInfo(longCourse));
            printEngine.PrintReceipt(receiptNumber);
        }

        private Dictionary<Controlpoint, bool> GetControlpointInfo(bool longCourse)
        {
            // Maps each course control to true.
            Dictionary<Controlpoint, bool> controlpointInfo = new Dictionary<Controlpoint, bool>();
            foreach (Controlpoint controlpoint in GetCoursesControlpoints(longCourse).Values)
            {
                // Guards Add, which throws ArgumentException on a duplicate key, in case
                // Controlpoint equality treats two course entries as the same key, such as the
                // repeated 34 on the long course.
                if (!controlpointInfo.ContainsKey(controlpoint))
                {
                    controlpointInfo.Add(controlpoint, true);
                }
            }

            return controlpointInfo;
        }

        private SortedList<int, Controlpoint> GetCoursesControlpoints(bool longCourse)
        {
            // Keys are course positions from 1, so the SortedList keeps controls in running order.
            // The last position holds M with code 100: position 5 on the short course and 17 on
            // the long one. Repeated codes, such as 34 at positions 5 and 7, are separate objects.
            SortedList<int, Controlpoint> controlpoints = new SortedList<int, Controlpoint>();
            controlpoints.Add(1, new Controlpoint("30", 30, COMPETITION_ID));
            controlpoints.Add(2, new Controlpoint("31", 31, COMPETITION_ID));
            controlpoints.Add(3, new Controlpoint("32", 32, COMPETITION_ID));
            controlpoints.Add(4, new Controlpoint("33", 33, COMPETITION_ID));
            if (longCourse)
            {
                controlpoints.Add(5, new Controlpoint("34", 34, COMPETITION_ID));
                controlpoints.Add(6, new Controlpoint("35", 35, COMPETITION_ID));
                controlpoints.Add(7, new Controlpoint("34", 34, COMPETITION_ID));
                controlpoints.Add(8, new Controlpoint("33", 33, COMPETITION_ID));
                controlpoints.Add(9, new Controlpoint("32", 32, COMPETITION_ID));
                controlpoints.Add(10, new Controlpoint("36", 36, COMPETITION_ID));
                controlpoints.Add(11, new Controlpoint("37", 37, COMPETITION_ID));
                controlpoints.Add(12, new Controlpoint("38", 38, COMPETITION_ID));
                controlpoints.Add(13, new Controlpoint("39", 39, COMPETITION_ID));
                controlpoints.Add(14, new Controlpoint("38", 38, COMPETITION_ID));
                controlpoints.Add(15, new Controlpoint("37", 37, COMPETITION_ID));
                controlpoints.Add(16, new Controlpoint("36", 36, COMPETITION_ID));
                controlpoints.Add(17, new Controlpoint("M", 100, COMPETITION_ID));
            }
            else
            {
                controlpoints.Add(5, new Controlpoint("M", 100, COMPETITION_ID));
            }

            return controlpoints;
        }

        private Controlpoint[] GetAllControlpoints()
        {
            // A fresh array of ten controls, 30 to 38 plus M, built on each call.
            return new Controlpoint[]{new Controlpoint("30", 30, COMPETITION_ID),
                                                new Controlpoint("31", 31, COMPETITION_ID),
                                                new Controlpoint("32", 32, COMPETITION_ID),
                                                new Controlpoint("33", 33, COMPETITION_ID),
                                                new Controlpoint("34", 34, COMPETITION_ID),
                                                new Controlpoint("35", 35, COMPETITION_ID),
                                                new Controlpoint("36", 36, COMPETITION_ID),
                                                new Controlpoint("37", 37, COMPETITION_ID),
                                                new Controlpoint("38", 38, COMPETITION_ID),
                                                new Controlpoint("M", 100, COMPETITION_ID)};
        }
    }
}
