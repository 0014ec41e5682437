/*
 * Runs as the body of the print thread: it loads each chosen category's last print state, then
 * loops forever over the categories in turn, asking the data provider for counts and triggering
 * prints. An HTML export is requested at most once a minute. A category prints when enough new
 * finishers have arrived or when its interval has passed since its last print. The state for each
 * category lives in its AutoPrintCategory object, which this loop updates.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using ObriRio.UtilityClasses;

namespace ObriRio.ResultClient
{
    class AutoPrintThread
    {
        private List<AutoPrintCategory> _catsToPrint;
        private IAutoDataProvider _dataProvider;
        private ILogProvider _log;

        public AutoPrintThread(List<AutoPrintCategory> catsToPrint, IAutoDataProvider provider, ILogProvider log)
        {
            _catsToPrint = catsToPrint;
            _dataProvider = provider;
            _log = log;
        }
        public void Start()
        {
            try
            {
                if (_catsToPrint == null || _catsToPrint.Count < 1)
                    return;

                int currentFinishedCount;
                TimeSpan now = DateTime.Now.TimeOfDay;

                List<AutoPrintCategory> catsToPrint = _catsToPrint;

                for (int i = 0; i < catsToPrint.Count; i++)
                {
                    // Startup load: a stored print time is replaced by now, so the interval counts
                    // from thread start, while a zero time stays zero.
                    _dataProvider.GetLastFinishedPrintCountAndTime(catsToPrint[i].Index, out catsToPrint[i]._lastPrintedCount, out catsToPrint[i]._lastPrintedTime, out currentFinishedCount);

                    if (catsToPrint[i]._lastPrintedTime != TimeSpan.FromTicks(0))
                        catsToPrint[i]._lastPrintedTime = now;
                }

                int nextCatIndex = 0;
                long htmlInterval = TimeSpan.FromMinutes(1).Ticks;
                // Starts at zero, so the first pass exports HTML at once.
                long lastHtmlPrinted = 0;
                while (true)
                {
                    now = DateTime.Now.TimeOfDay;
                    if(now.Ticks > lastHtmlPrinted + htmlInterval)
                    {
                        _dataProvider.AutoPrintHtml(now);
                        lastHtmlPrinted = now.Ticks;
                    }

                    int newLastPrintedCount;
                    TimeSpan newLastPrintedTime;
                    // On failure the same category is retried after 100 ms, because the index does
                    // not advance.
                    if (!_dataProvider.GetLastFinishedPrintCountAndTime(catsToPrint[nextCatIndex].Index, out newLastPrintedCount, out newLastPrintedTime, out currentFinishedCount))
                    {
                        Thread.Sleep(100);
                        continue;
                    }
                    AutoPrintCategory catToPrint = catsToPrint[nextCatIndex];
                    catToPrint._lastPrintedCount = newLastPrintedCount;
                    if (newLastPrintedTime != TimeSpan.FromTicks(0))
                        catToPrint._lastPrintedTime = newLastPrintedTime;

                    // Nothing happens unless there are finishers not yet printed. Example with
                    // AutoAmount 10 and 20 already printed: 31 finishers print at once, while 25
                    // wait for the time check.
                    if (currentFinishedCount > catToPrint._lastPrintedCount)
                    {
                        // When there are fewer first finishers than the amount and no print time
                        // yet, the clock starts without printing.
                        if (currentFinishedCount < catToPrint.AutoAmount && catToPrint._lastPrintedTime.Ticks == 0)
                            catToPrint._lastPrintedTime = now;
                        else if (currentFinishedCount >= (catToPrint._lastPrintedCount + catToPrint.AutoAmount))
                        {
                            _dataProvider.AutoPrint(catsToPrint[nextCatIndex].Index, now);
                            catToPrint._lastPrintedTime = now;
                            catToPrint._lastPrintedCount = currentFinishedCount;
                        }
                        else
                        {
                            // Handles midnight: with the last print at 23:58 and now at 00:03, now
                            // becomes 1.00:03, which reaches 23:58 plus 5 minutes, so a 5-minute
                            // category prints.
                            if (now < catToPrint._lastPrintedTime)
                                now = now.Add(TimeSpan.FromDays(1));

                            if (now >= (catToPrint._lastPrintedTime + TimeSpan.FromMinutes(catToPrint.AutoTime)))
                            {
                                _dataProvider.AutoPrint(catsToPrint[nextCatIndex].Index, now);
                                // The day is stripped again, so stored times stay within one day.
                                if (now.Days > 0)
                                    now = now.Subtract(TimeSpan.FromDays(now.Days));
                                catsToPrint[nextCatIndex]._lastPrintedTime = now;
                                catsToPrint[nextCatIndex]._lastPrintedCount = currentFinishedCount;
                            }
                        }
                    }
                    nextCatIndex++;
                    if (nextCatIndex >= catsToPrint.Count)
                        nextCatIndex = 0;

                    // Half a second per category, so with n categories each one is checked about
                    // every n/2 seconds plus print time.
                    Thread.Sleep(500);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including the abort from AutoPrintManager.Stop, is logged and
                // ends the loop.
                if (_log != null)
                    _log.FireLog("AutoPrintThread::Start() " + ex.Message);
            }
        }
    }
}
