using System;
using System.Collections.Generic;
using System.Threading;

namespace ObriRio.ResultClient

{
    /// <summary>
    /// This object represents one category that is auto printed.
    /// It stores binding information about the category, time and amount for prints
    /// as well as last result count and time when last printed.
    /// </summary>
    public class AutoPrintCategory
    {
        public int Index { get; private set; }
        public int AutoTime  { get; private set; }
        public int AutoAmount { get; private set; }
        public int _lastPrintedCount;
        public TimeSpan _lastPrintedTime;

        public AutoPrintCategory(int index, int autoTime, int autoAmount)
        {
            Index = index;
            AutoTime = autoTime;
            AutoAmount = autoAmount;
            _lastPrintedCount = 0;
            _lastPrintedTime = TimeSpan.FromTicks(0);
        }
    }

    /// <summary>
    /// This is the thread that handles auto printing of results in the E-results client.
    /// 
    /// The thread reads current results to check if there is a need to print an auto list.
    /// Source of the results are DataProviders that also provide printing services.
    /// Data providers provide current finished count and also provide the printing service To just the current results.
    /// </summary>
    class AutoPrintThread
    {
        List<AutoPrintCategory> _catsToPrint;
        IAutoDataProvider _dataProvider;
        UtilityClasses.ILogProvider _log;


        public AutoPrintThread(List<AutoPrintCategory> catsToPrint, IAutoDataProvider provider, UtilityClasses.ILogProvider log)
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
                    return; // no autoprint needed

                TimeSpan now = System.DateTime.Now.TimeOfDay;
                int currentFinishedCount;

                //get last printed count and time for the categories
                for (int i = 0; i < _catsToPrint.Count; i++)
                {
                    _dataProvider.GetLastFinishedPrintCountAndTime(_catsToPrint[i].Index, out _catsToPrint[i]._lastPrintedCount, out _catsToPrint[i]._lastPrintedTime, out currentFinishedCount);
                    if (_catsToPrint[i]._lastPrintedTime != TimeSpan.FromTicks(0))
                        _catsToPrint[i]._lastPrintedTime = now;
                }

                //Main loop
                int index = 0;
                long autoPrintHtmlInterval = TimeSpan.FromMinutes(1).Ticks;
                long prevAutoHtmlPrint = 0;

                while (true)
                {
                    now = System.DateTime.Now.TimeOfDay;
                    if (now.Ticks > prevAutoHtmlPrint + autoPrintHtmlInterval)
                    {
                        _dataProvider.AutoPrintHtml(now);
                        prevAutoHtmlPrint = now.Ticks;
                    }

                    int lastPrintedCount;
                    System.TimeSpan lastPrintedTime;


                    if (!_dataProvider.GetLastFinishedPrintCountAndTime(_catsToPrint[index].Index, out lastPrintedCount, out lastPrintedTime, out currentFinishedCount))
                    {
                        Thread.Sleep(100);
                        continue;
                    }

                    AutoPrintCategory ac = _catsToPrint[index];
                    ac._lastPrintedCount = lastPrintedCount;
                    if (lastPrintedTime != TimeSpan.FromTicks(0))   // Not in DNS-file or GetLastFinishePrintCountAndTime failed 
                        ac._lastPrintedTime = lastPrintedTime;      // or categorylist was printed last

                    if (currentFinishedCount > ac._lastPrintedCount)
                    {
                        // first print
                        if (currentFinishedCount < ac.AutoAmount && ac._lastPrintedTime.Ticks == 0)
                        {
                            ac._lastPrintedTime = now;
                        }
                        //the amount is ready
                        else if (currentFinishedCount >= ac._lastPrintedCount + ac.AutoAmount)
                        {
                            _dataProvider.AutoPrint(_catsToPrint[index].Index, now);
                            ac._lastPrintedTime = now;
                            ac._lastPrintedCount = currentFinishedCount;
                        }
                        else // check the last printed time
                        {
                            if (now < ac._lastPrintedTime)
                                now = now.Add(TimeSpan.FromDays(1));

                            if (now >= ac._lastPrintedTime + TimeSpan.FromMinutes((double)ac.AutoTime))
                            {
                                _dataProvider.AutoPrint(_catsToPrint[index].Index, now);

                                if (now.Days > 0)
                                    now = now.Subtract(TimeSpan.FromDays((double)now.Days));

                                _catsToPrint[index]._lastPrintedTime = now;
                                _catsToPrint[index]._lastPrintedCount = currentFinishedCount;
                            }
                        }
                    }

                    index++;
                    if (index >= _catsToPrint.Count)
                        index = 0;

                    Thread.Sleep(500);
                }
            }
            catch (Exception ex)
            {
                if (_log != null)
                    _log.FireLog("AutoPrintThread::Start() " + ex.Message);
            }
        }

    }
}
