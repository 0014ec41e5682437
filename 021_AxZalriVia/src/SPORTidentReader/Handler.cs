/*
 * Drives a hidden ZalriVia ActiveX control. Start creates and opens the control. Each
 * ReceiveComplete event passes the command string to onHandleSportIdentCommand on a thread-pool
 * thread through BeginInvoke. That method answers station and detection commands directly. For
 * data commands it builds a SPORTidentData from the control's card properties.
 * AfterCommandHandling then collects the result, appends it to the log file if one is set and
 * raises the new-data callback. The readyToReadSportidentCard flag carries state from a detection
 * command to the next data command, so a data command with no detection before it produces
 * nothing. Call SetComport before Start, because the port stays -1 until then.
 */
using AxZalriVia;
using System;
using System.Reflection;
using ObriRio.UtilityClasses;
using System.IO;
using System.Globalization;
using System.Windows.Forms;


namespace SPORTidentReader
{
	public class Handler
	{
		/// <summary>
		/// Signature of onHandleSportIdentCommand, so that it can be started with BeginInvoke and
		/// finished with EndInvoke in AfterCommandHandling.
		/// </summary>
		private delegate SPORTidentData HandleSportIdentCommand(String cmd);
		/// <summary>
		/// Becomes the Parent of the hidden ZalriVia control in Start.
		/// </summary>
		private Control parentForm;
		private AxZalriVia.AxZalriVia siReader = null;

		/// <summary>
		/// Becomes true only after every step inside Start's try block has succeeded, and it is the
		/// value Start returns.
		/// </summary>
		private bool readingActive = false;
		/// <summary>
		/// A detection command (E5, E6, E8) sets this flag, and the next data command (B1, E1, EF)
		/// clears it. A data command is turned into a record only while the flag is set.
		/// </summary>
		private bool readyToReadSportidentCard = false;

		/// <summary>
		/// These are kept as object because Initialize takes the port and the baud rate by ref. The
		/// port stays -1 until SetComport is called.
		/// </summary>
		private object comPort = -1;
		private object baudrate = 38400;
		/// <summary>
		/// An empty path turns off appending records to a file.
		/// </summary>
		private String logFilePath = "";
		private int _timingAccuracy = 0;

		public delegate void SIErrorEvent(String no, String desc);
		private SIErrorEvent siErrorEvent = null;

		public delegate void SINewDataEvent(SPORTidentData data);
		private SINewDataEvent siNewDataEvent = null;

		private readonly ILogProvider _log;


		/// <summary>
		/// Both callbacks must be non-null because they are called directly. The default of 38400
		/// is kept unless baudRate parses to exactly 4800 or 38400, so "9600" and "abc" both leave
		/// 38400.
		/// </summary>
		public Handler(Control parentForm, SIErrorEvent siErrorEventHandler, SINewDataEvent siNewDataEventHandler, 
           String logFilePath, String baudRate, int timingAccuracy, ILogProvider log)
		{
		  this.parentForm = parentForm;

		  this.siErrorEvent = siErrorEventHandler;
		  this.siNewDataEvent = siNewDataEventHandler;
		  this.logFilePath = logFilePath;
		  this._timingAccuracy = timingAccuracy;
		  int t;
		  if (int.TryParse(baudRate, out t))
		  {
		    if (t == 4800 || t == 38400)
		    {
		      this.baudrate = t;
		    }
		  }
		  this._log = log;
		}

		public void SetComport(int comPort)
		{
			this.comPort = comPort;
		}

		/// <summary>
		/// Builds the control and wires its events, then initializes it, waits 500 ms, opens the
		/// port, sets direct mode and requests the time. If any of these steps throws, the
		/// exception is logged and reported through the error callback with an empty number, and
		/// false is returned.
		/// </summary>
		public bool Start()
		{
			readingActive = false;
			siReader = new AxZalriVia.AxZalriVia();
			if (siReader != null)
			{
				// The control is created and parented but stays hidden; it is used only for its
				// methods and events.
				siReader.CreateControl();

				siReader.Parent = parentForm;

				siReader.Name = "siReader";
				siReader.Visible = false;
				siReader.Error += new __ZalriVia_ErrorEventHandler(zalriVia_Error);
				siReader.ReceiveComplete += new __ZalriVia_ReceiveCompleteEventHandler(zalriVia_ReceiveComplete);
				
				try
				{
					siReader.Initialize(ref comPort, ref baudrate, ZalriVia.ms_Type.ms_no, "", ZalriVia.Set_Type.set_no);
					System.Threading.Thread.Sleep(500);
					siReader.PortOpen = true;
					siReader.SetModeDirect();
					siReader.GetTime();
					readingActive = true;
				}
				catch (Exception ex)
				{
                    if (_log != null)
                    {
                        _log.Log(MethodBase.GetCurrentMethod(), ex);
                    }

					siErrorEvent("", ex.Message);
				}
			}

			return readingActive;
		}

		/// <summary>
		/// Disposes the control and leaves readingActive unchanged. Start builds a fresh control on
		/// every call.
		/// </summary>
		public void Stop()
		{
			if (siReader != null)
			{
				siReader.Dispose();
			}
		}

		private void zalriVia_ReceiveComplete(object sender, __ZalriVia_ReceiveCompleteEvent e)
		{
			String cmd = e.command;

      // Runs the handler on a thread-pool thread so the event returns at once. As a result,
      // AfterCommandHandling, and with it both callbacks, also runs off the UI thread.
      new HandleSportIdentCommand(onHandleSportIdentCommand).BeginInvoke(cmd, new AsyncCallback(AfterCommandHandling), cmd);
		}

		/// <summary>
		/// Passes the control's error number and description to the error callback unchanged.
		/// </summary>
		private void zalriVia_Error(object sender, __ZalriVia_ErrorEvent e)
		{
			String no = e.no;
			String desc = e.description;

			siErrorEvent(no, desc);
		}

    /// <summary>
    /// Returns a record only for D3, or for a B1, E1 or EF that follows a detection command. Every
    /// other command, an empty command and any exception give null, and AfterCommandHandling
    /// ignores null.
    /// </summary>
    private SPORTidentData onHandleSportIdentCommand(String cmd)
    {
      SPORTidentData sData;
      try
      {
        sData = null;
        if (!cmd.Equals(""))
    		{
    			DebugLog("--START--");
    
    			// A change in detection
    			if (cmd.Equals("F7"))
    			{
    				DebugLog("--F7 START--");
    				// Both clocks are reduced to milliseconds since midnight. If the dates differ
    				// or the clocks are more than 500 ms apart, SetTime is called; otherwise the
    				// station beeps.
    				int siTime = ConvertFullTimeToMs(siReader.SiS_Time);
    				int pcTime = ConvertFullTimeToMs(siReader.PC_Time);
    				
    				String siDate = siReader.SiS_Date;
    				String pcDate = siReader.PC_Date;
    
    				if (!siDate.Equals(pcDate) || Math.Abs(siTime - pcTime) > 500)
    				{
    					siReader.SetTime();
    				}
    				else
    				{
    					object beep = 1;
    					siReader.BeepIfStationReady(ref beep);
    				}
    
    				DebugLog("--F7 END--");
    			}
    
    			// Beep, SPORTident-Unit switched on
    			else if (cmd.Equals("F6"))
    			{
    				DebugLog("--F6 START--");
    				object beep = 1;
    				siReader.BeepIfStationReady(ref beep);
    				DebugLog("--F6 END--");
    			}
    
    			// Only attendance of the card, it can be read
    			else if (cmd.Equals("E5"))
    			{
    				DebugLog("--E5 START--");
    				readyToReadSportidentCard = true;
    				siReader.Read_SiC_5();
    				DebugLog("--E5 END--");
    			}
    
    			// Only attendance of the card, it can be read
    			else if (cmd.Equals("E6"))
    			{
    				DebugLog("--E6 START--");
    				readyToReadSportidentCard = true;
    				siReader.Read_SiC_6(ZalriVia.Card6Read_Type.AutoSend_Blocks);
    				DebugLog("--E6 END--");
    			}
    
    			// Only attendance of the card, it can be read
    			else if (cmd.Equals("E8"))
    			{
    				DebugLog("--E8 START--");
    				readyToReadSportidentCard = true;
    				siReader.Read_SiC_CardX(ZalriVia.CardXCardRead_Type.CardX_AutoSend_Blocks);
    				DebugLog("--E8 END--");
    			}
    
    			// Punch only
    			else if (cmd.Equals("D3"))
    			{
    				DebugLog("--D3 START--");
    				// The two-argument constructor marks the record as online, so
    				// getDataAsEmitBlock writes the S prefix and only the trigger punch code. The
    				// trigger punch time becomes the reading time.
    				sData = new SPORTidentData(_timingAccuracy, true);
    				sData.cardNumber = siReader.SiC_No;
    				sData.finishCodeNumber = siReader.SiC_TriggerPunchCodeNumber;
    				sData.cardReadingTime24h = siReader.SiC_TriggerPunchTime + ".000";
    				
    				siReader.BeepIfCardReady();
    
    				DebugLog("--D3 END--");
    			}
    
    			else if (cmd.Equals("B1") || cmd.Equals("E1") || cmd.Equals("EF"))
    			{
    				DebugLog("--" + cmd + " START--");
    
    				if (readyToReadSportidentCard)
    				{
    					// The flag is cleared first, so a repeated data command for the same
    					// detection is ignored.
    					readyToReadSportidentCard = false;
    
    					sData = new SPORTidentData(_timingAccuracy);
    
    					sData.noOfPunches = siReader.SiC_PunchingCounter;
    					sData.country = siReader.SiC_Country;
    					sData.category = siReader.SiC_Class;
    					sData.SetCL_CN(siReader.SiC_ClearCodeNumber, siReader.SiC_ClearDayOfWeek, siReader.SiC_ClearTime);
    					sData.SetCH_CN(siReader.SiC_CheckCodeNumber, siReader.SiC_CheckDayOfWeek, siReader.SiC_CheckTime);
    					sData.SetST_CN(siReader.SiC_StartCodeNumber, siReader.SiC_StartDayOfWeek, siReader.SiC_StartTime);
    					sData.SetFI_CN(siReader.SiC_FinishCodeNumber, siReader.SiC_FinishDayOfWeek, siReader.SiC_FinishTime);
    					DebugLog("--TIMES SET--");
    
    					sData.surName = siReader.SiC_SurName;
    					sData.surName = sData.surName.Trim();
    					sData.firstName = siReader.SiC_FirstName;
    					sData.firstName = sData.firstName.Trim();
    					sData.cardNumber = siReader.SiC_No;
    					sData.clubName = siReader.SiC_Club;
    					sData.clubName = sData.clubName.Trim();
    
    					// Clear and check times get the .000 suffix only when they are present, so
    					// an absent one stays empty instead of becoming ".000".
    					String clearTime = string.IsNullOrWhiteSpace(siReader.SiC_ClearTime) ? string.Empty : siReader.SiC_ClearTime + ".000";
    					DebugLog("CLEAR TIME: " + clearTime);
    					String checkTime = string.IsNullOrWhiteSpace(siReader.SiC_CheckTime) ? string.Empty : siReader.SiC_CheckTime + ".000";
    					DebugLog("CHECK TIME: " + checkTime);
    					String startTime = siReader.SiC_StartTime;
    					DebugLog("START TIME: " + startTime);
    					// The start time falls back to the clear time and then to the check time.
    					// Neither of those is ever null, so startTime is at least an empty string
    					// when Replace runs.
    					if (startTime == null || (startTime != null && startTime.Equals("")))
    					{
    						startTime = clearTime;
    
    						if (startTime == null || (startTime != null && startTime.Equals("")))
    						{
    							startTime = checkTime;
    						}
    						DebugLog("START TIME2: " + startTime);
    					}
    
  						// Commas become dots so that StrTimeToSeconds reads the decimal part as
  						// milliseconds.
  						startTime = startTime.Replace(',', '.');
    					sData.startTime = startTime;
    					sData.finishCodeNumber = siReader.SiC_FinishCodeNumber;
    					DebugLog("FINISH CODE NUMBER: " + sData.finishCodeNumber);
    
    					sData.punchAmount = Convert.ToInt32(siReader.SiC_PunchingCounter);
    					DebugLog("PUNCH AMOUNT: " + sData.punchAmount.ToString());
    
    					// Transform to 24h format time
    					string origCardReadingTime = "";
    					DateTime now = DateTime.Now;
    					// For B1 the PC time is taken in 12-hour form ("hh"), and a time parsed as
    					// hour 12 is rewritten with hour 00, so 12:34:56.789 becomes 00:34:56.789.
    					// Other commands use Utilities.FormatEmitTime.
    					if (cmd.Equals("B1"))
    					{
    						DebugLog("--IS B1--");
    						sData.si5Card = true;
    
    						String timeStr = now.ToString("hh:mm:ss.fff", CultureInfo.InvariantCulture);
    						DateTime origTime = new DateTime();
    						Utilities.parseTimeFromString(timeStr, out origTime);
    						if (origTime.Hour == 12)
    						{
    							origCardReadingTime = String.Format("{0:d2}:{1:d2}:{2:d2}.{3:d3}", origTime.Hour - 12, origTime.Minute, origTime.Second, origTime.Millisecond);
    							DebugLog("origCardReadingTime: " + origCardReadingTime);
    						}
    						else
    						{
    							origCardReadingTime = timeStr;
    							DebugLog("origCardReadingTime2: " + origCardReadingTime);
    						}
    					}
    					else
    					{
    						origCardReadingTime = Utilities.FormatEmitTime(now);
    						DebugLog("origCardReadingTime3: " + origCardReadingTime);
    					}
    					sData.readTime = Utilities.FormatEmitDateTime(now);
    					DebugLog("READ TIME: " + sData.readTime);
    					sData.cardReadingTime24h = Utilities.FormatEmitTime(now);
    					DebugLog("CARD READING TIME 24H: " + sData.cardReadingTime24h);
    
    					// The reading time is checked against itself, so it is shifted by 12 hours
    					// (B1) or 24 hours whenever the start hour is later than the reading hour.
    					sData.cardReadingTime = FixHoursIfNeeded(cmd, startTime, origCardReadingTime, origCardReadingTime);
    					DebugLog("CARD READING TIME: " + sData.cardReadingTime);
    
    					// A null finish time stays null through the Replace and through
    					// FixHoursIfNeeded.
    					string origFinishTime = (siReader.SiC_FinishTime == null) ? null : siReader.SiC_FinishTime.Replace(',', '.');
    					DebugLog("origFinishTime: " + origFinishTime);
    					sData.finishTime = FixHoursIfNeeded(cmd, startTime, origCardReadingTime, origFinishTime);
    					DebugLog("FINISH TIME: " + sData.finishTime);
    
    					DebugLog("SiC_PunchingCounter: " + siReader.SiC_PunchingCounter);
    
    					// The control's punch indices are 1-based, running from 1 to the punch
    					// counter inclusive. Each pass appends one entry to each of the four
    					// parallel lists. The hour-corrected time goes to punchingTime, while
    					// AddPunch keeps the raw card time.
    					for (short i = 1; i < Convert.ToInt32(siReader.SiC_PunchingCounter) + 1; i++)
    					{
    						string punchingTimes = siReader.get_SiC_PunchingTimes(i) + ".000";
    						DebugLog("punchingTimes: " + punchingTimes);
    
    						sData.punchingTime.Add(FixHoursIfNeeded(cmd, startTime, origCardReadingTime, punchingTimes));
    						DebugLog("punchingTime.Add: " + FixHoursIfNeeded(cmd, startTime, origCardReadingTime, punchingTimes));
    						sData.punchingDates.Add(siReader.get_SiC_PunchingDates(i));
    						DebugLog("punchingDates.Add: " + siReader.get_SiC_PunchingDates(i));
    						sData.codeNumbers.Add(siReader.get_SiC_PunchingCodeNumbers(i));
    						DebugLog("codeNumbers.Add: " + siReader.get_SiC_PunchingCodeNumbers(i));
    						sData.AddPunch(siReader.get_SiC_PunchingCodeNumbers(i), siReader.get_SiC_PunchingDaysOfWeek(i), punchingTimes);
    						DebugLog("sportIdentData.AddPunch: " + siReader.get_SiC_PunchingCodeNumbers(i) + " | " + siReader.get_SiC_PunchingDaysOfWeek(i) + " | " + punchingTimes);
    					}
    
    					siReader.BeepIfCardReady();
    				}
    			}
    		}
    
    		return sData;
      }
      catch (Exception ex)
      {
                if (_log != null)
                {
                    _log.Log(MethodBase.GetCurrentMethod(), ex);
                    _log.FireLog(cmd);
                }
                return null;
      }
    }

		private void DebugLog(String msg)
		{
		}

    /// <summary>
    /// Gets the record by calling EndInvoke on the delegate held by the AsyncResult. The record is
    /// appended to the file in the default ANSI encoding before the callback is raised. If the
    /// write fails, an error is reported and the new-data callback is skipped for that record.
    /// </summary>
    private void AfterCommandHandling(IAsyncResult result)
    {
      try
      {
        SPORTidentData sData = ((HandleSportIdentCommand)((System.Runtime.Remoting.Messaging.AsyncResult)result).AsyncDelegate).EndInvoke(result);
        
        if (sData != null)
        {
          if (logFilePath != "")
          {
            using (FileStream fs = new FileStream(logFilePath, FileMode.Append, FileAccess.Write))
            {
              using (StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default))
              {
                sw.AutoFlush = true;
                sw.WriteLine(sData.getDataAsEmitBlock());
              }
            }
          }

          siNewDataEvent(sData);
        }
      }
      catch (Exception ex)
      {
        siErrorEvent("", ex.Message);

        if (_log != null)
        {
          _log.Log(MethodBase.GetCurrentMethod(), ex);
        }
      }
    }

		/// <summary>
		/// When the start hour is later than the reading hour and the checked hour is earlier than
		/// the start hour, 12 hours are added for B1 and 24 hours otherwise. For example, if the
		/// strings parse to start 23:50, reading 00:20 and punch 00:05:10, the result is
		/// 24:05:10.000. For B1 with start 11:50, the same punch gives 12:05:10.000. Any non-null
		/// result without a dot gets .000 appended.
		/// </summary>
		public static String FixHoursIfNeeded (String cmd, String startTime, String readingTime, String timeForChecking)
		{
			String result = timeForChecking;
			
			DateTime start = new DateTime();
			Utilities.parseTimeFromString(startTime, out start);
			
			DateTime read = new DateTime();
			Utilities.parseTimeFromString(readingTime, out read);
			
			DateTime check = new DateTime();
			Utilities.parseTimeFromString(timeForChecking, out check);

			if (start.Hour > read.Hour && check.Hour < start.Hour)
			{
				if (cmd.Equals("B1"))
				{
					result = String.Format("{0:d2}:{1:d2}:{2:d2}.{3:d3}", check.Hour + 12, check.Minute, check.Second, check.Millisecond);
				}
				else
				{
					result = String.Format("{0:d2}:{1:d2}:{2:d2}.{3:d3}", check.Hour + 24, check.Minute, check.Second, check.Millisecond);
				}
			}

			if (result != null && !result.Contains("."))
			{
				result += ".000";
			}

			return result; 
		}

		/// <summary>
		/// Expects HH:MM:SS at fixed positions, with the last three characters as milliseconds. For
		/// example, 13:05:07.250 gives (13·3600 + 5·60 + 7)·1000 + 250 = 47107250.
		/// </summary>
		private int ConvertFullTimeToMs(string time)
		{
			int result = 3600 * Convert.ToInt32(time.Substring(0, 2));
			result += 60 * Convert.ToInt32(time.Substring(3, 2));
			result += Convert.ToInt32(time.Substring(6, 2));

			result = 1000 * result + Convert.ToInt32(time.Substring(time.Length - 3, 3));
			return result;
		}
	}
}
