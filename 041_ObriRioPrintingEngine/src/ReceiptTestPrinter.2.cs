/*
 * Sends fixed sample receipts for one invented runner to a directly attached receipt printer, to
 * check receipt output at a chosen font size and height. Each public Print method builds a punch
 * list that matches, skips or adds to a test course, then calls DoPrint with a checking status.
 * DoPrint builds a print engine and a handler and can wake the printer first. The handler then
 * composes the receipt from the course, the competition's control set and the punches, and the
 * engine prints that receipt by the id the handler returns.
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
        /// Every Controlpoint and Results uses this one competition id, so the sample data fits
        /// together.
        /// </summary>
        private const int COMPETITION_ID = 1;
        /// <summary>
        /// height and size are read only in DoPrint: height goes to the receipt engine, and size
        /// becomes the Courier New font size.
        /// </summary>
        private float height;
        private int size;
        private bool sendWakeup;
        /// <summary>
        /// The constructor always replaces this initializer with its own argument.
        /// </summary>
        private string languageCode = "fi";

        public ReceiptTestPrinter(float height, int size, bool sendWakeup, string languageCode)
        {
            this.height = height;
            this.size = size;
            this.sendWakeup = sendWakeup;
            this.languageCode = languageCode;
        }

        public void PrintOK(string applicationStartupPath)
        {
            // The third Results argument follows the short course: 30, 31, 32, 33, then 100, which
            // matches control M. In each row the fifth value is the fourth minus 10.
            Results[] results = new Results[7];
            results[0] = new Results(COMPETITION_ID, 0, 0, 0, 10, 1);
            results[1] = new Results(COMPETITION_ID, 1, 30, 200, 190, 1);
            results[2] = new Results(COMPETITION_ID, 2, 31, 400, 390, 1);
            results[3] = new Results(COMPETITION_ID, 3, 32, 600, 590, 1);
            results[4] = new Results(COMPETITION_ID, 4, 33, 1200, 1190, 1);
            results[5] = new Results(COMPETITION_ID, 5, 100, 1810, 1800, 1);
            results[6] = new Results(COMPETITION_ID, 6, 250, 1870, 1860, 1);
            DoPrint(1, results, applicationStartupPath);
        }

        public void PrintMissing(string applicationStartupPath)
        {
            // This is PrintOK without code 31, so one course control has no punch, and status 4 is
            // passed instead of 1.
            Results[] results = new Results[6];
            results[0] = new Results(COMPETITION_ID, 0, 0, 0, 10, 1);
            results[1] = new Results(COMPETITION_ID, 1, 30, 200, 190, 1);
            results[2] = new Results(COMPETITION_ID, 2, 32, 600, 590, 1);
            results[3] = new Results(COMPETITION_ID, 3, 33, 1200, 1190, 1);
            results[4] = new Results(COMPETITION_ID, 4, 100, 1810, 1800, 1);
            results[5] = new Results(COMPETITION_ID, 5, 250, 1870, 1860, 1);
            DoPrint(4, results, applicationStartupPath);
        }

        public void PrintExtra(string applicationStartupPath)
        {
            // Adds a punch for 36 between 32 and 33; 36 is in the competition's control set but
            // not on the short course.
            Results[] results = new Results[8];
            results[0] = new Results(COMPETITION_ID, 0, 0, 0, 10, 1);
            results[1] = new Results(COMPETITION_ID, 1, 30, 200, 190, 1);
            results[2] = new Results(COMPETITION_ID, 2, 31, 400, 390, 1);
            results[3] = new Results(COMPETITION_ID, 3, 32, 600, 590, 1);
            results[4] = new Results(COMPETITION_ID, 4, 36, 600, 590, 1);
            results[5] = new Results(COMPETITION_ID, 5, 33, 1200, 1190, 1);
            results[6] = new Results(COMPETITION_ID, 6, 100, 1810, 1800, 1);
            results[7] = new Results(COMPETITION_ID, 7, 250, 1870, 1860, 1);
            DoPrint(1, results, applicationStartupPath);
        }

        public void PrintMissingAndExtra(string applicationStartupPath)
        {
            // Drops 31 and adds 36 before 33, combining both cases while keeping status 1.
            Results[] results = new Results[7];
            results[0] = new Results(COMPETITION_ID, 0, 0, 0, 10, 1);
            results[1] = new Results(COMPETITION_ID, 1, 30, 200, 190, 1);
            results[2] = new Results(COMPETITION_ID, 2, 32, 600, 590, 1);
            results[3] = new Results(COMPETITION_ID, 3, 36, 1200, 1190, 1);
            results[4] = new Results(COMPETITION_ID, 4, 33, 1200, 1190, 1);
            results[5] = new Results(COMPETITION_ID, 5, 100, 1810, 1800, 1);
            results[6] = new Results(COMPETITION_ID, 6, 250, 1870, 1860, 1);
            DoPrint(1, results, applicationStartupPath);
        }

        public void PrintLongMissingAndExtra(string applicationStartupPath)
        {
            // Against the long course (30 31 32 33 34 35 34 33 32 36 37 38 39 38 37 36 M), these
            // punches put 32 where the second 34 belongs and add an extra 35 between the second 37
            // and the final 36.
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

            // Passing true selects the 17-leg course in GetCoursesControlpoints and
            // GetControlpointInfo.
            DoPrint(4, results, applicationStartupPath, true);
        }

        /// <summary>
        /// Short-course overload.
        /// </summary>
        private void DoPrint(int checkingStatus, Results[] results, string applicationStartupPath)
        {
            DoPrint(checkingStatus, results, applicationStartupPath, false);
        }

        private void DoPrint(int checkingStatus, Results[] results, string applicationStartupPath, bool longCourse)
        {
            // Font size and height come from the constructor; the handler gets null for several
            // arguments and whole-second timing accuracy.
            PrintEngine pe = PrintEngine.CreateDirectReceiptPrinterEngine(new Font("Courier New", size), height);
            PrintHandler ph = new PrintHandler(pe, null, PrintMedias.EPrinter, languageCode, applicationStartupPath, null, null, Competition.TimingAccuracy.Second);

            // The wakeup is sent before the receipt, so it reaches the printer first.
            if (sendWakeup)
            {
                pe.PrintReceiptWakeUp();
            }

            // The handler composes the receipt from fixed sample runner data, and the id it
            // returns is what the engine prints next. The course list and the required-control map
            // are each built by their own call.
            int id = ph.PrintReceipt(12345, "Presley Elvis", 1800, 0, checkingStatus, 1, 13, "H35", TimeSpan.FromHours(10), 
                new DateTime(2011, 1, 1, 10, 31, 0), GetCoursesControlpoints(longCourse), GetAllControlpoints(), results, 
                GetControlpointInfo(longCourse));
            pe.PrintReceipt(id);
        }

        private Dictionary<Controlpoint, bool> GetControlpointInfo(bool longCourse)
        {
            Dictionary<Controlpoint, bool> controlPointRequired = new Dictionary<Controlpoint,bool>();
            SortedList<int, Controlpoint> course = GetCoursesControlpoints(longCourse);
            foreach (Controlpoint cp in course.Values)
            {
                // The guard matters on the long course, which repeats codes 32 to 38 as separate
                // instances; if Controlpoint equality matches them, Add would otherwise throw on a
                // duplicate key.
                if (!controlPointRequired.ContainsKey(cp))
                {
                    controlPointRequired.Add(cp, true);
                }
            }

            return controlPointRequired;
        }

        private SortedList<int, Controlpoint> GetCoursesControlpoints(bool longCourse)
        {
            // Keys 1 to n give the leg order, and codes may repeat because only the keys must be
            // unique.
            SortedList<int, Controlpoint> res = new SortedList<int,Controlpoint>();

            res.Add(1, new Controlpoint("30", 30, COMPETITION_ID));
            res.Add(2, new Controlpoint("31", 31, COMPETITION_ID));
            res.Add(3, new Controlpoint("32", 32, COMPETITION_ID));
            res.Add(4, new Controlpoint("33", 33, COMPETITION_ID));
            // The long course runs 30 to 35, back through 34, 33 and 32, then out 36 to 39 and
            // back to 36 before M (code 100).
            if (longCourse)
            {
                res.Add(5, new Controlpoint("34", 34, COMPETITION_ID));
                res.Add(6, new Controlpoint("35", 35, COMPETITION_ID));
                res.Add(7, new Controlpoint("34", 34, COMPETITION_ID));
                res.Add(8, new Controlpoint("33", 33, COMPETITION_ID));
                res.Add(9, new Controlpoint("32", 32, COMPETITION_ID));
                res.Add(10, new Controlpoint("36", 36, COMPETITION_ID));
                res.Add(11, new Controlpoint("37", 37, COMPETITION_ID));
                res.Add(12, new Controlpoint("38", 38, COMPETITION_ID));
                res.Add(13, new Controlpoint("39", 39, COMPETITION_ID));
                res.Add(14, new Controlpoint("38", 38, COMPETITION_ID));
                res.Add(15, new Controlpoint("37", 37, COMPETITION_ID));
                res.Add(16, new Controlpoint("36", 36, COMPETITION_ID));
                res.Add(17, new Controlpoint("M", 100, COMPETITION_ID));
            }
            else
            {
                res.Add(5, new Controlpoint("M", 100, COMPETITION_ID));
            }

            return res;
        }

        private Controlpoint[] GetAllControlpoints()
        {
            // Lists each distinct control once, ten in all, so 36 to 39 are in the competition's
            // set even when the short course leaves them out.
            return new Controlpoint[10]
            {
                new Controlpoint("30", 30, COMPETITION_ID),
                new Controlpoint("31", 31, COMPETITION_ID),
                new Controlpoint("32", 32, COMPETITION_ID),
                new Controlpoint("33", 33, COMPETITION_ID),
                new Controlpoint("34", 34, COMPETITION_ID),
                new Controlpoint("35", 35, COMPETITION_ID),
                new Controlpoint("36", 36, COMPETITION_ID),
                new Controlpoint("37", 37, COMPETITION_ID),
                new Controlpoint("38", 38, COMPETITION_ID),
                new Controlpoint("M", 100, COMPETITION_ID)
            };
        }
    }
}
