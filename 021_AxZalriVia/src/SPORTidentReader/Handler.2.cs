/*
 * Drives a hidden card-reader control hosted on a Windows form and turns its events into
 * SPORTidentData records for the caller. Start creates the control, subscribes to its Error and
 * ReceiveComplete events and opens the port. Each ReceiveComplete command id is handled
 * asynchronously by onHandleSportIdentCommand, which either syncs the clock, requests a card read
 * or, once a read was requested, builds a data record. AfterCommandHandling then appends that
 * record to the optional log file and passes it to the caller. The readyToReadSportidentCard flag
 * carries state from the read-request command to the card-data command that follows it.
 */
using System;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AxZalriVia;
using ObriRio.UtilityClasses;
using ZalriVia;

namespace SPORTidentReader
{
    public class Handler
    {
        private Form parentForm;

        private AxZalriVia siReader = null;
        private bool readingActive = false;
        private bool readyToReadSportidentCard = false;

        /// <summary>
        /// Stored as a boxed object because Initialize takes the port and rate by ref object; -1
        /// stays in place until SetComport is called.
        /// </summary>
        private object comPort = -1;
        /// <summary>
        /// Default rate, kept unless the constructor receives a supported value.
        /// </summary>
        private object baudrate = 38400;

        private string logFilePath = "";

        private SIErrorEvent siErrorEvent;
        private SINewDataEvent siNewDataEvent;

        public Handler(Form parentForm, SIErrorEvent siErrorEventHandler, SINewDataEvent siNewDataEventHandler, string logFilePath, string baudRate)
        {
            this.parentForm = parentForm;

            this.siErrorEvent = siErrorEventHandler;
            this.siNewDataEvent = siNewDataEventHandler;

            this.logFilePath = logFilePath;

            int _baudRate;

            // Only 4800 and 38400 are accepted; for example "9600" parses but is ignored, and
            // "abc" fails to parse, so both leave 38400.
            if (int.TryParse(baudRate, out _baudRate))
            {
                if (_baudRate == 4800 || _baudRate == 38400)
                {
                    this.baudrate = _baudRate;
                }
            }
        }

        public void SetComport(int comPort)
        {
            this.comPort = comPort;
        }

        public bool Start()
        {
            // Reset first so any failure below makes Start return false.
            this.readingActive = false;

            siReader = new AxZalriVia();

            if (siReader != null)
            {
                siReader.CreateControl();

                siReader.Parent = this.parentForm;
                siReader.Name = "siReader";
                siReader.Visible = false;

                // Both handlers must be attached before the port opens so that the first replies
                // are not missed.
                siReader.Error += new __ZalriVia_ErrorEventHandler(zalriVia_Error);
                siReader.ReceiveComplete += new __ZalriVia_ReceiveCompleteEventHandler(zalriVia_ReceiveComplete);

                try
                {
                    siReader.Initialize(ref comPort, ref baudrate, ms_Type.ms_no, "", Set_Type.set_no);

                    Thread.Sleep(500);

                    siReader.PortOpen = true;
                    // GetTime triggers the clock-comparison path in onHandleSportIdentCommand once
                    // its reply arrives.
                    siReader.SetModeDirect();
                    siReader.GetTime();

                    this.readingActive = true;

                }
                catch (Exception e)
                {
                    // Exceptions from the control have no error number, so an empty one is passed
                    // with the message.
                    siErrorEvent("", e.Message);
                }

            }

            return this.readingActive;
        }

        public void Stop()
        {
            if (siReader != null)
            {
                // Only disposes the control; calling Start again creates a new one.
                siReader.Dispose();
            }
        }

        private void zalriVia_ReceiveComplete(object sender, __ZalriVia_ReceiveCompleteEvent e)
        {
            string cmdId = e.command;
            // The handler runs through delegate BeginInvoke, so it runs on a thread-pool thread
            // rather than the form's thread, and so do the callback and the events raised from it.
            HandleSportIdentCommand MethodInst = new HandleSportIdentCommand(onHandleSportIdentCommand);

            AsyncCallback RemoteCallback = new AsyncCallback(AfterCommandHandling);

            MethodInst.BeginInvoke(cmdId, RemoteCallback, cmdId);
        }

        private delegate SPORTidentData HandleSportIdentCommand(string cmd);

        private void zalriVia_Error(object sender, __ZalriVia_ErrorEvent e)
        {
            string errNo = e.no;
            string errString = e.description;

            this.siErrorEvent(errNo, errString);
        }

        /// <summary>
        /// Returns null for empty, unrecognised or command-only replies; returns a record only for
        /// a card-data reply that follows a read request.
        /// </summary>
        private SPORTidentData onHandleSportIdentCommand(string cmd)
        {
            SPORTidentData SIData = null;

            if (!cmd.Equals(""))
            {
                if (cmd.Equals("F7"))
                {
                    // For example a station time of "10:00:00,200" and a PC time of "10:00:00,600"
                    // differ by 400 ms, so the station beeps instead of being reset.
                    int SiSTimeInMs = convertFullTimeToMs(siReader.SiS_Time);
                    int PCTimeInMs = convertFullTimeToMs(siReader.PC_Time);

                    string SiSDate = siReader.SiS_Date;
                    string PCDate = siReader.PC_Date;

                    if (SiSDate.Equals(PCDate) && Math.Abs(SiSTimeInMs - PCTimeInMs) <= 500)
                    {
                        object mode = 1;
                        siReader.BeepIfStationReady(ref mode);
                    }
                    else
                    {
                        siReader.SetTime();
                    }

                }
                else if (cmd.Equals("F6"))
                {
                    object mode = 1;

                    siReader.BeepIfStationReady(ref mode);
                }
                else if (cmd.Equals("E5"))
                {
                    // Arms the flag so the next card-data reply is accepted.
                    readyToReadSportidentCard = true;
                    siReader.Read_SiC_5();
                }
                else if (cmd.Equals("E6"))
                {
                    readyToReadSportidentCard = true;
                    siReader.Read_SiC_6(Card6Read_Type.AutoSend_Blocks);
                }
                else if (cmd.Equals("E8"))
                {
                    readyToReadSportidentCard = true;
                    siReader.Read_SiC_CardX(CardXCardRead_Type.CardX_AutoSend_Blocks);
                }
                else if (cmd.Equals("B1") || cmd.Equals("E1") || cmd.Equals("EF"))
                {
                    // The flag is cleared on first use, so a repeated data reply without a new
                    // read request yields null and raises nothing.
                    if (readyToReadSportidentCard)
                    {
                        readyToReadSportidentCard = false;

                        SIData = new SPORTidentData();
                        SIData.noOfPunches = siReader.SiC_PunchingCounter;
                        SIData.country = siReader.SiC_Country;
                        SIData.category = siReader.SiC_Class;

                        SIData.SetCL_CN(siReader.SiC_ClearCodeNumber, siReader.SiC_ClearDayOfWeek, siReader.SiC_ClearTime);
                        SIData.SetCH_CN(siReader.SiC_CheckCodeNumber, siReader.SiC_CheckDayOfWeek, siReader.SiC_CheckTime);
                        SIData.SetST_CN(siReader.SiC_StartCodeNumber, siReader.SiC_StartDayOfWeek, siReader.SiC_StartTime);
                        SIData.SetFI_CN(siReader.SiC_FinishCodeNumber, siReader.SiC_FinishDayOfWeek, siReader.SiC_FinishTime);

                        SIData.surName = siReader.SiC_SurName;
                        SIData.surName = SIData.surName.Trim();

                        SIData.firstName = siReader.SiC_FirstName;
                        SIData.firstName = SIData.firstName.Trim();

                        SIData.cardNumber = siReader.SiC_No;

                        SIData.clubName = siReader.SiC_Club;
                        SIData.clubName = SIData.clubName.Trim();

                        string ClearTime = siReader.SiC_ClearTime;
                        string CheckTime = siReader.SiC_CheckTime;
                        string StartTime = siReader.SiC_StartTime;

                        // Falls back from start time to clear time to check time; for example an
                        // empty start time and an empty clear time take the check time.
                        if (StartTime == null || (StartTime != null && StartTime.Equals("")))
                        {
                            StartTime = ClearTime;
                            if (StartTime == null || (StartTime != null && StartTime.Equals("")))
                            {
                                StartTime = CheckTime;
                            }
                        }

                        SIData.startTime = StartTime;
                        SIData.finishCodeNumber = siReader.SiC_FinishCodeNumber;

                        SIData.punchAmount = Convert.ToInt32(siReader.SiC_PunchingCounter);

                        string cardReadingTime24At12hr = "";

                        DateTime now = DateTime.Now;

                        if (cmd.Equals("B1")) // card5
                        {
                            SIData.si5Card = true;

                            // This branch uses a 12-hour clock; "hh" gives "12" for both 00:xx and
                            // 12:xx, and the branch below rewrites that to "00", so 12:30:15,100
                            // becomes "00:30:15,100".
                            string cardReadingTimeString = now.ToString("hh:mm:ss,fff");
                            DateTime cardReadingTime;

                            Utilities.parseTimeFromString(cardReadingTimeString, out cardReadingTime);

                            if (cardReadingTime.Hour == 12)
                            {
                                cardReadingTime24At12hr = String.Format("{0:d2}:{1:d2}:{2:d2},{3:d3}", cardReadingTime.Hour - 12, cardReadingTime.Minute, cardReadingTime.Second, cardReadingTime.Millisecond);
                            }
                            else
                            {
                                cardReadingTime24At12hr = cardReadingTimeString;
                            }
                        }
                        else
                        {
                            cardReadingTime24At12hr = now.ToString("H:mm:ss,fff");
                        }

                        // Unlike cardReadingTime, readTime and cardReadingTime24h keep the plain
                        // 24-hour clock.
                        SIData.readTime = now.ToShortDateString() + " " + now.ToString("H:mm:ss,fff");

                        SIData.cardReadingTime24h = now.ToString("H:mm:ss,fff");
                        // The reading time is passed both as the reference and as the value to
                        // check.
                        SIData.cardReadingTime = fixHoursIfNeeded(cmd, StartTime, cardReadingTime24At12hr, cardReadingTime24At12hr);

                        string finishTime = siReader.SiC_FinishTime;
                        SIData.finishTime = fixHoursIfNeeded(cmd, StartTime, cardReadingTime24At12hr, finishTime);

                        // Punch indexes run from 1 to the counter inclusive; a counter of 0 skips
                        // the loop.
                        for (short i = 1; i < Convert.ToInt32(siReader.SiC_PunchingCounter) + 1; i++)
                        {
                            SIData.punchingTime.Add(fixHoursIfNeeded(cmd, StartTime, cardReadingTime24At12hr, siReader.get_SiC_PunchingTimes(i)));
                            SIData.punchingDates.Add(siReader.get_SiC_PunchingDates(i));
                            SIData.codeNumbers.Add(siReader.get_SiC_PunchingCodeNumbers(i));

                            // AddPunch receives the raw punch time, while punchingTime holds the
                            // hour-corrected value.
                            SIData.AddPunch(siReader.get_SiC_PunchingCodeNumbers(i), siReader.get_SiC_PunchingDaysOfWeek(i), siReader.get_SiC_PunchingTimes(i));
                        }

                        siReader.BeepIfCardReady();


                    }
                }
            }

            return SIData;
        }

        public delegate void SIErrorEvent(string no, string desc);

        public delegate void SINewDataEvent(SPORTidentData data);

        private void AfterCommandHandling(IAsyncResult result)
        {
            HandleSportIdentCommand MethodInst = (HandleSportIdentCommand)((AsyncResult)result).AsyncDelegate;

            SPORTidentData SIData;

            // EndInvoke returns the record built on the worker thread and rethrows any exception
            // it raised there.
            SIData = MethodInst.EndInvoke(result);

            if (SIData != null)
            {
                // An empty path disables logging; otherwise each card appends one emit block line
                // in the system default encoding.
                if (logFilePath != "")
                {
                    using (FileStream fStream = new FileStream(logFilePath, FileMode.Append, FileAccess.Write))
                    {
                        using (StreamWriter writer = new StreamWriter(fStream, Encoding.Default))
                        {
                            writer.AutoFlush = true;
                            writer.WriteLine(SIData.getDataAsEmitBlock());
                        }
                    }
                }

                siNewDataEvent(SIData);
            }
        }

        /// <summary>
        /// Moves a time past a clock wrap so it sorts after the start time. A wrap is assumed when
        /// the start hour is later than the reading hour and the checked hour is earlier than the
        /// start hour. Card5 times get +12 hours, others +24, and the result drops any fraction.
        /// Example: start "23:00:00", reading "00:30:00,000", punch "00:10:00" on a non-B1 card
        /// gives "24:10:00".
        /// </summary>
        private string fixHoursIfNeeded(string cmd, string startTime, string readingTime, string timeForChecking)
        {
            string hoursFixedTime = timeForChecking;
            DateTime startTime_DT, readingTime_DT, timeForChecking_DT;

            Utilities.parseTimeFromString(startTime, out startTime_DT);
            Utilities.parseTimeFromString(readingTime, out readingTime_DT);
            Utilities.parseTimeFromString(timeForChecking, out timeForChecking_DT);

            if (startTime_DT.Hour > readingTime_DT.Hour && timeForChecking_DT.Hour < startTime_DT.Hour)
            {
                // change time
                if (cmd.Equals("B1"))
                {
                    hoursFixedTime = String.Format("{0:d2}:{1:d2}:{2:d2}", timeForChecking_DT.Hour + 12, timeForChecking_DT.Minute, timeForChecking_DT.Second);
                }
                else
                {
                    hoursFixedTime = String.Format("{0:d2}:{1:d2}:{2:d2}", timeForChecking_DT.Hour + 24, timeForChecking_DT.Minute, timeForChecking_DT.Second);
                }

            }

            return hoursFixedTime;
        }

        /// <summary>
        /// Reads fixed positions: hours at 0-1, minutes at 3-4, seconds at 6-7 and the last three
        /// characters as milliseconds. For example "13:05:07,250" gives (13*3600 + 5*60 + 7) * 1000
        /// + 250 = 47107250.
        /// </summary>
        private int convertFullTimeToMs(string time)
        {
            int timeInMs = 0;

            timeInMs = 3600 * Convert.ToInt32(time.Substring(0, 2));
            timeInMs = timeInMs + 60 * Convert.ToInt32(time.Substring(3, 2));
            timeInMs = timeInMs + Convert.ToInt32(time.Substring(6, 2));

            timeInMs = 1000 * timeInMs + Convert.ToInt32(time.Substring(time.Length - 3, 3));

            return timeInMs;
        }
    }
}
