/*
 * Prints a competitor's split-time receipt on a direct receipt printer and can send a wake-up
 * first when the printer has been idle. The constructor stores the settings and starts an idle
 * timer. The timer's Elapsed handler raises a flag under a lock, and each receipt print reads and
 * clears that flag and restarts the countdown. Each print builds a fresh engine and handler, and
 * every exception inside Print is logged and swallowed, so a failed print never reaches the
 * caller.
 */
using static ObriRio.DataAccessLayer.Competition;
using ObriRio.PrintingEngine;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Timers;

namespace ObriRio.FinishClient
{
    class PunchesPrinter : IDisposable
    {
        /// <summary>
        /// Created only when SendWakeUp is true and WakeUpTime is positive; otherwise it stays
        /// null, and ResetTimer and Dispose check for that.
        /// </summary>
        private System.Timers.Timer timer;

        /// <summary>
        /// Guards wakeUpNeeded, which the timer writes on a thread-pool thread while Print reads it
        /// on the caller's thread.
        /// </summary>
        private object lockObject = new object();

        private ObriRio.UtilityClasses.ILogProvider log;

        public string LanguageCode { get; set; }
        public string ApplicationStartupPath { get; set; }
        public int ReceiptRowHeight { get; set; }
        public System.Drawing.Font ReceiptFont { get; set; }
        /// <summary>
        /// SendWakeUp and WakeUpTime are read only once, by StartTimer in the constructor, so
        /// changing them later does not change the timer.
        /// </summary>
        public bool SendWakeUp { get; set; }
        public int WakeUpTime { get; set; }
        public TimingAccuracy TimingAccuracyToBeUsed { get; set; }

        private bool wakeUpNeeded;

        public PunchesPrinter(string languageCode, string applicationStartupPath, int receiptRowHeight, System.Drawing.Font receiptFont,
            bool sendWakeUp, int wakeUpTime, TimingAccuracy timingAccuracyToBeUsed, ObriRio.UtilityClasses.ILogProvider log)
        {
            this.LanguageCode = languageCode;
            this.ApplicationStartupPath = applicationStartupPath;
            this.ReceiptRowHeight = receiptRowHeight;
            this.ReceiptFont = receiptFont;
            this.SendWakeUp = sendWakeUp;
            this.WakeUpTime = wakeUpTime;
            this.TimingAccuracyToBeUsed = timingAccuracyToBeUsed;
            this.log = log;

            // Must run after the properties are assigned, because StartTimer reads SendWakeUp and
            // WakeUpTime.
            StartTimer();
        }

        public void Print(CardReaderControl.EPrintingPreferences preferences, ObriRio.CalculationManager.PersonContent personContent, CompetitorInfo competitorInfo,
            DataAccessLayer.Course c, int cardNo, int timingType, TimeSpan? personStartTime, SortedList<int, DataAccessLayer.Controlpoint> coursesControlpoints)
        {
            bool punchReceipt = false;

            try
            {
                // Other preferences print nothing and leave the idle countdown running.
                if (preferences == CardReaderControl.EPrintingPreferences.PRINT_RECEIPT_PRINT)
                {
                    ObriRio.PrintingEngine.PrintEngine engine;
                    PrintHandler handler;

                    PreparePrinting(out engine, out handler, personContent);

                    // Reading the flag also restarts the idle countdown, so the wake-up is sent on
                    // this engine before the receipt.
                    if (WakeUpNeeded())
                    {
                        engine.PrintReceiptWakeUp();
                    }

                    // Status code 1 is passed when competitorInfo.status is EOk, and 4 for any
                    // other status.
                    int competitorStatus = 1;
                    if (competitorInfo.status != CompetitorInfo.Status.EOk)
                    {
                        competitorStatus = 4;
                    }

                    // Without a course nothing is printed, although a wake-up may already have
                    // been sent.
                    if (c != null)
                    {
                        // Maps each distinct control point to its IsMeaningful flag. If a course
                        // lists control point 31 twice, only the flag of the first occurrence met
                        // in ControlpointInfos.Values is kept.
                        Dictionary<DataAccessLayer.Controlpoint, bool> dict = new Dictionary<DataAccessLayer.Controlpoint, bool>();
                        foreach (DataAccessLayer.Course.ControlpointInfo controlpointInfo in c.ControlpointInfos.Values)
                        {
                            if (!dict.ContainsKey(controlpointInfo.Controlpoint))
                            {
                                dict.Add(controlpointInfo.Controlpoint, Convert.ToBoolean(controlpointInfo.IsMeaningful));
                            }
                        }

                        int receipt = handler.PrintReceipt(cardNo, competitorInfo.name, competitorInfo.time, competitorInfo.penalty, competitorStatus, timingType,
                            competitorInfo.compNo, competitorInfo.categoryName, personStartTime,
                            ObriRio.UtilityClasses.Utilities.ParseCardReadTime(competitorInfo.cardReadTime),
                            coursesControlpoints, personContent.Controlpoints, competitorInfo.GetResults(), dict);

                        // The value returned by PrintReceipt is handed unchanged to the engine.
                        engine.PrintReceipt(receipt);
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    // Logging and any fallback printing sit inside their own catch-all, so nothing
                    // thrown here escapes Print.
                    this.Log("Print", ex);

                    if (punchReceipt)
                    {
                        ObriRio.PrintingEngine.PrintEngine engine;
                        PrintHandler handler;

                        this.PreparePrinting(out engine, out handler, personContent);

                        if (WakeUpNeeded())
                        {
                            engine.PrintReceiptWakeUp();
                        }

                        handler.PrintErrorMessage("", ex, true);
                        engine.PrintReceipt(20);
                    }
                }
                catch { };
            }
        }

        /// <summary>
        /// Restarts the countdown and then atomically reads and clears the flag. With WakeUpTime 5,
        /// prints at minute 0 and minute 3 send no wake-up. The timer then fires at minute 8, so a
        /// print at minute 10 sends one.
        /// </summary>
        private bool WakeUpNeeded()
        {
            bool wakeUpNeeded = false;

            ResetTimer();

            lock (lockObject)
            {
                wakeUpNeeded = this.wakeUpNeeded;
                this.wakeUpNeeded = false;
            }

            return wakeUpNeeded;
        }

        private void StartTimer()
        {
            if (this.SendWakeUp && this.WakeUpTime > 0)
            {
                // Converts minutes to milliseconds, so a WakeUpTime of 5 gives 300000 ms.
                timer = new System.Timers.Timer(this.WakeUpTime * 60000);
                timer.Elapsed += timer_Elapsed;
                timer.Start();
            }
        }

        /// <summary>
        /// The timer keeps firing each interval, and setting the flag again while it is already
        /// true changes nothing.
        /// </summary>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (lockObject)
            {
                wakeUpNeeded = true;
            }
        }

        /// <summary>
        /// Stop followed by Start makes the next Elapsed come one full interval from now.
        /// </summary>
        private void ResetTimer()
        {
            try
            {
                if (timer != null)
                {
                    timer.Stop();
                    timer.Start();
                }
            }
            catch (Exception ex)
            {
                this.Log("ResetTimer", ex);
            }
        }

        /// <summary>
        /// Builds a new engine and handler on every call and takes the club data from content, so a
        /// null content throws and ends in Print's catch block.
        /// </summary>
        private void PreparePrinting(out ObriRio.PrintingEngine.PrintEngine engine, out PrintHandler handler, 
            ObriRio.CalculationManager.PersonContent content)
        {
            engine = ObriRio.PrintingEngine.PrintEngine.CreateDirectReceiptPrinterEngine(this.ReceiptFont, this.ReceiptRowHeight);

            handler = new PrintHandler(engine, null, PrintMedias.EPrinter, 
                this.LanguageCode, this.ApplicationStartupPath, content.Clubs, null, this.TimingAccuracyToBeUsed, false);
        }

        /// <summary>
        /// Writes lines such as "PunchesPrinter::Print(): message" and does nothing when no log
        /// provider was given.
        /// </summary>
        private void Log(string method, Exception ex)
        {
            if (this.log != null)
            {
                this.log.FireLog("PunchesPrinter::" + method + "(): " + ex.Message);
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Closes the timer and nulls it, so a second call does nothing and ResetTimer becomes a
        /// no-op. A flag already set can still be read once.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (timer != null)
                {
                    timer.Close();
                    timer = null;
                }
            }
            catch
            { }
        }

        #endregion
    }
}
