/*
 * Turns one comma-separated card reading into a competitor result. DoHandleEmitData parses
 * badgeData and finds the person through the local database or the card read observer. It then
 * matches punches to the course and computes running time, splits, lost time, penalties and the
 * next leg's start. It saves the result under xmlPath, prints a receipt and reports a status
 * proposal. Every outcome, including errors, cancels and a missing reader punch, goes back to the
 * observer as a ReadingEventArgs through ThreadEvent. Callers set BadgeData, and optionally
 * CardOriginalContent or UpdateTime, before HandleEmitData; automaticCardReReading carries state
 * between two reads of the same card.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Threading;

using ObriRio.CalculationManager;
using ObriRio.DataAccessLayer;
using static ObriRio.DataAccessLayer.Competition;
using ObriRio.DataAccessLayer.Assignment;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;

namespace ObriRio.FinishClient
{
	public class DataHandler : IDisposable
	{
        /// <summary>
        /// Raw reading consumed by DoHandleEmitData, which resets the field to "" as soon as it
        /// copies it, so each value is processed once.
        /// </summary>
        public string BadgeData
        {
            get { return badgeData; }
            set { badgeData = value; }
        }

	    private ILocalDatabaseProvider personDataProvider;
		
        private string badgeData = "";
	    private string xmlPath = "";
	    private CompetitorInfo competitorInfo;
		private ICardReadObserver cardReader;
		private LanguageHandler langHandler;
		private string languageCode;
	    private string applicationStartupPath = "";
	    private bool updateTime = false;
	    private int newStartTime;
		private int receiptRowHeight;
        private bool usingEmit = true;
        /// <summary>
        /// Card number whose reader punch was missing on the previous read, or 0; it lets the next
        /// read of that same card fall back to the card log.
        /// </summary>
        private int automaticCardReReading = 0;
        private bool sendReceiptWakeup;
        private TimingAccuracy timingAccuracyToBeUsed;
        private TimingAccuracy punchTimesAreInAccuracy;
        /// <summary>
        /// Copied onto the CompetitorInfo of each processed reading without being parsed here.
        /// </summary>
        public string CardOriginalContent { get; set; }
        /// <summary>
        /// Arms a one-shot start time override: the next DoHandleEmitData clears the flag and
        /// applies newStartTime only for simple-measurement categories. The value is whole seconds,
        /// so 1:02:03 becomes 3723.
        /// </summary>
        public void UpdateTime(TimeSpan time)
		{
			updateTime = true;
			newStartTime = Convert.ToInt32(time.TotalSeconds);
		}

        private ILogProvider log = null;
        /// <summary>
        /// Indexes into the split reading: message type, card number and read time, then from index
        /// 9 alternating punch code and punch time pairs.
        /// </summary>
        public static readonly int FIELD_MESSAGE_TYPE = 0;
        public static readonly int FIELD_CARD_NO = 3;
        public static readonly int FIELD_CARD_READ_TIME = 5;
        public static readonly int FIELD_FIRST_RESULT = 9;

        private PunchesPrinter punchesPrinter = null;

        /// <summary>
        /// Besides storing settings, this normalizes xmlPath so that a path without a trailing
        /// backslash gets one, which lets later code append file names directly. It also creates
        /// the receipt printer from the same settings.
        /// </summary>
        public DataHandler(ILocalDatabaseProvider personDataProvider, string databaseConnection, string xmlPath, ICardReadObserver cardReadObserver, LanguageHandler langHandler, string languageCode, 
            string applicationStartupPath, int receiptRowHeight, bool usingEmit, bool sendReceiptWakeup, 
            int sendReceiptWakeupTime, TimingAccuracy timingAccuracyToBeUsed, TimingAccuracy punchTimesAreInAccuracy, ILogProvider log)
		{
		    this.receiptRowHeight = receiptRowHeight;
            this.sendReceiptWakeup = sendReceiptWakeup;
            this.applicationStartupPath = applicationStartupPath;
			this.personDataProvider = personDataProvider;
			this.xmlPath = xmlPath;
			if (!xmlPath.EndsWith("\\")) 
			{
				this.xmlPath += "\\";
			}
			cardReader = cardReadObserver;
			this.langHandler = langHandler;
			this.languageCode = languageCode;
		    this.usingEmit = usingEmit;
            this.timingAccuracyToBeUsed = timingAccuracyToBeUsed;
            this.punchTimesAreInAccuracy = punchTimesAreInAccuracy;
            this.log = log;
		    punchesPrinter = new PunchesPrinter(languageCode, applicationStartupPath,  receiptRowHeight,  
                                                sendReceiptWakeup,  sendReceiptWakeupTime,  
                                                timingAccuracyToBeUsed, log);
        }


		/// <summary>
		/// Looks up a localized text from the "Stringtable" section; any exception from the
		/// language handler yields "", so messages degrade to empty text instead of failing.
		/// </summary>
		private string GetString(string name)
		{
			try
			{
				return langHandler.GetLanguageString("Stringtable", name, languageCode);
			}
			catch
			{
				return "";
			}
		}


        private void Log(string message)
        {
            if (log != null)
            {
                log.FireLog("FinishClient::DataHandler() " + message);
            }
        }


        /// <summary>
        /// Blocks until the shared card reader lock is free, releases it at once, then processes
        /// the reading outside the lock.
        /// </summary>
        public void HandleEmitData()
        {
            Monitor.Enter(CardReaderControl.commonLockObject);
            Monitor.Exit(CardReaderControl.commonLockObject);
            DoHandleEmitData();
        }
		
		/// <summary>
		/// Runs the whole pipeline for the current badgeData in three guarded stages: identifying
		/// the person, calculating the result, and saving. A failure in the first two reports an
		/// error and stops; a failed save is only logged and printing still follows.
		/// </summary>
		public void DoHandleEmitData()
		{
		  PersonContent personContent = null;
          int timingMode = 1;
	      SortedList<int, Controlpoint> categoryControls = null;
          Course course = null;
          // Without a reading there is nothing to identify, so an error is reported before any
          // parsing.
          if (badgeData == "")
          {
              InvokeError("Card data not set");
              return;
          }
		  string [] cardDataTable = null;
		  string [] values = null;
		  int cardNo = 0;
		  Person person = null;
		  bool newCard = false;
          try
          {
              string serCardData = badgeData;
              badgeData = "";
              // cardDataTable keeps the raw fields with quotes for the observer's manual lookup,
              // while values has quotes removed for numeric parsing.
              cardDataTable = serCardData.Split(',');
              //ccId,punchCode, punchTime (,punchCode, punchTime), cardId
              serCardData = serCardData.Replace("\"", "");
              values = (serCardData).Split(',');
              cardNo = System.Convert.ToInt32(values[FIELD_CARD_NO]);
              // A non-negative card number is looked up in the database; a negative one sends the
              // raw fields to the observer so the person can be chosen there.
              if (cardNo >= 0)
              {
                  personContent = personDataProvider.GetPersonContentByCard(cardNo);
                  person = personContent.Person;
                  // If the card is unknown, the user is informed and the observer may pick a
                  // person; a pick marks the card as new so its number is stored on the result.
                  if (person == null)
                  {
                      string msg = string.Format(GetString("CARD_NOT_FOUND_IN_COMPETITION.Text"), cardNo);
                      InvokeInformation(msg);
                      personContent = cardReader.GetRightPerson(false, values);
                      person = personContent.Person;
                      if (person == null)
                      {
                          InvokeCancel();
                          return;
                      }
                      newCard = true;
                  }
                  // A pending re-read only applies to the same card; any other card clears it, so
                  // the log lookup below is made without it.
                  if (automaticCardReReading > 0)
                  {
                      if (automaticCardReReading != cardNo)
                      {
                          automaticCardReReading = 0;
                      }
                  }
                  CompetitorInfo info = new CompetitorInfo(person); 
                  // A competitor already shown in the list is rejected, so one card is not
                  // processed twice.
                  if (cardReader.ListboxContains(info, true))
                  {
                      string name = string.Format(GetString("CARD_ALREADY_IN_LIST.Text"), cardNo, person.Name);
                      InvokeError(name);
                      return;
                  }
                  if (usingEmit)
                  {
                      if (timingMode == 1)
                      {
                          // With Emit cards the punches may be replaced by fields from the card
                          // log, passing the pending re-read card number, unless the observer says
                          // to keep the new content.
                          string[] cpts = CardLogReader.GetEmitFieldsFromLog(xmlPath, cardNo, automaticCardReReading);
                          if (cpts != null)
                          {
                              if (!cardReader.UseNewContent())
                              {
                                  values = cpts;
                              }
                          }
                      }
                  }

              }
              else
              {
                  personContent = cardReader.GetRightPerson(true, cardDataTable);
                  person = personContent.Person;
                  if (person == null)
                  {
                      InvokeCancel();
                      return;
                  }
              }
          }
          catch (Exception err)
          {
              InvokeError(GetString("ERROR_IN_READING_CARD.Text") + err.Message);
              return;
          }
          int calculatedTime = 0;
          try
          {
              // Only readings whose first field is "X" are accepted.
              if (values[FIELD_MESSAGE_TYPE] != "X")
              {
                  InvokeError(GetString("WRONG_MESSAGE_TYPE.Text"));
                  return;
              }
              if (personContent.Error != "")
              {
                  InvokeError(personContent.Error);
                  return;
              }
              Category category = personContent.Category;
              string categoryName = personContent.CategoryName;
              course = personContent.Course;
              bool usingSimpleMeasurement = false;
              // Timing mode 2 selects simple measurement: no start time is required and the
              // running time comes from the card's own clock.
              if (category.TimingMode == 2)
              {
                  usingSimpleMeasurement = true;
                  timingMode = 2;
              }
              categoryControls = course.ControlPoints;
              // For non-Emit readings, the first 999 code is replaced by the last course control's
              // first punch code, two-digit formatted, so 7 becomes "07", and it then counts as
              // the finish.
              if (!usingEmit)
              {
                  for (int h = 0; h < values.Length; h++)
                  {
                      if (values[h] == "999")
                      {
                          values[h] = string.Format("{0:00}", course.ControlPoints.Values[course.ControlPoints.Count - 1].Punchcodes[0]);
                          break;
                      }
                  }
              }

              competitorInfo = new CompetitorInfo(person.Id, categoryName, person.Name,
                  person.Club, course.Name, person.CompNo, person.CardNo, person.CategoryId, person.SubCategoryId, person.LoanCard);
              competitorInfo.cardOriginalContent = CardOriginalContent;
              if (newCard)
              {
                  competitorInfo.newCard = cardNo;
              }

              string valueString = values[FIELD_CARD_READ_TIME];
              DateTime cardReadTime = DateTime.Now;
              // The read time is parsed with Finnish culture formatting; a failure stops
              // processing before any time is computed.
              if (!DateTime.TryParse(valueString, new System.Globalization.CultureInfo("fi-FI"), System.Globalization.DateTimeStyles.None, out cardReadTime))
              {
                  InvokeError("Date Parsing Failed");
                  return;
              }
              cardReadTime = CalculationsHandler.Round(cardReadTime, punchTimesAreInAccuracy);
              competitorInfo.cardReadTime = Utilities.FormatEmitDateTime(cardReadTime);

              // Team results get a label of competition number, club name and team number. The
              // first leg runner takes the first subcategory's first start time; later legs need
              // their own start unless simple measurement is used.
              if (personContent.CompetitionType == CompetitionType.Team)
              {
                  PersonTeamData teamdata = personContent.PersonTeamData;
                  competitorInfo.leg = teamdata.LegNo;
                  Team persTeam = personContent.PersonsTeam;
                  if (persTeam.CompNo > 0)
                  {
                      competitorInfo.team = persTeam.CompNo.ToString() + " ";
                  }
                  competitorInfo.team += persTeam.ClubName;
                  if (persTeam.TeamNo > 0)
                  {
                      competitorInfo.team += persTeam.TeamNo.ToString();
                  }
                  if (teamdata.LegPersonIds[0] == person.Id)
                  {
                      person.StartTime = category.SubCategories.Values[0].FirstStartTime;
                      competitorInfo.startTime = System.Convert.ToInt32(person.StartTime.Value.TotalSeconds);
                  }
                  else
                  {
                      if (!usingSimpleMeasurement)
                      {
                          if (!person.StartTime.HasValue)
                          {
                              InvokeError(GetString("NO_STARTTIME.Text"));
                              return;
                          }
                      }
                  }
              }

              // A missing start time becomes zero for simple measurement and is an error
              // otherwise.
              if (!(person.StartTime.HasValue))
              {
                  if (usingSimpleMeasurement)
                  {
                      person.StartTime = new TimeSpan(0, 0, 0);
                  }
                  else
                  {
                      InvokeError(GetString("NO_STARTTIME.Text"));
                      return;
                  }
              }
              TimeSpan finishTime = cardReadTime.TimeOfDay;
              int startTime = CalculationsHandler.GetTime(person.StartTime.Value, timingAccuracyToBeUsed);

              int finishTime2 = CalculationsHandler.GetTime(finishTime, timingAccuracyToBeUsed);

              int personFinishTime = 0;
              int readTime = 0;
              Controlpoint finishControlPoint = course.ControlPoints.Values[course.ControlPoints.Count - 1];
              int _finishTime = 0;
              // Finds readTime, the card clock at the reader punch (code 250), and
              // personFinishTime, the gap from the finish punch to that reading. If no finish
              // punch came earlier, the punch just before 250 is used, or 0 if its code is "0".
              // Example: reader at 3600 and finish at 3540 gives 60.
              for (int i = FIELD_FIRST_RESULT; i < values.Length; i += 2)
              {
                  string controlCode = values[i];
                  if (finishControlPoint.Punchcodes.Contains(System.Convert.ToInt32(controlCode)))
                  {
                      _finishTime = CalculationsHandler.ConvertPunchTime(values[i + 1], punchTimesAreInAccuracy, timingAccuracyToBeUsed);
                  }
                  if (controlCode == "250")
                  {
                      readTime = CalculationsHandler.ConvertPunchTime(values[i + 1], punchTimesAreInAccuracy, timingAccuracyToBeUsed);
                      if (_finishTime == 0)
                      {
                          if (values[i - 2] == "0")
                          {
                              personFinishTime = 0;
                              break;
                          }
                          personFinishTime = readTime - CalculationsHandler.ConvertPunchTime(values[i - 1], punchTimesAreInAccuracy, timingAccuracyToBeUsed);
                          break;
                      }
                      personFinishTime = readTime - _finishTime;
                      break;
                  }
              }
              // Without a reader punch, an Emit card is flagged for one automatic re-read; a
              // second miss, or a non-Emit reading, is an error and clears the flag.
              if (readTime == 0)
              {
                  if (automaticCardReReading > 0 || !usingEmit)
                  {
                      InvokeError(GetString("READER_NOT_FOUND_FROM_CARD.Text"));
                      automaticCardReReading = 0;
                  }
                  else
                  {
                      automaticCardReReading = cardNo;
                      InvokeRearderNotFound();
                  }
                  return;
              }
              automaticCardReReading = 0;
              int diff = 0;
              // Normal timing: read clock time minus start minus the finish-to-read gap. For
              // example, a start at 36000, a read at 38700 and a gap of 60 give 2640. A read
              // before the start adds one day. diff is then the card clock at the start: 3600 - 60
              // - 2640 = 900. Simple measurement keeps diff 0 and uses the card clock at finish.
              if (personFinishTime != 0)
              {
                  if (usingSimpleMeasurement)
                  {
                      calculatedTime = readTime - personFinishTime;
                  }
                  else
                  {
                      calculatedTime = finishTime2 - startTime - personFinishTime;
                      if (finishTime2 < startTime)
                      {
                          int day = CalculationsHandler.GetDay(timingAccuracyToBeUsed);
                          calculatedTime = (finishTime2 + day) - startTime - personFinishTime;
                      }
                      diff = readTime - personFinishTime - calculatedTime;
                  }
              }
              else
              {
                  calculatedTime = 0;
                  diff = 0;
              }
              competitorInfo.time = calculatedTime;
              // The stored time is clamped at zero, while calculatedTime keeps its raw value for
              // the later start and end time calculations.
              if (calculatedTime < 0)
                  competitorInfo.time = 0;

              // A leading pseudo-control with code "0" carries diff; the penalty check skips it by
              // starting at index 1.
              Control control = new Control("0", 0, diff);
              competitorInfo.AddControl(control);

              int nextCpt = FIELD_FIRST_RESULT;
              int firstTime = 0;
              int lastTime = 0;
              int timeLost = 0;

              // Walks the course controls in order, scanning forward from nextCpt for a matching
              // punch. Every other punch passed on the way is added too, but only the match gets a
              // time relative to the start (punch time minus diff). Reaching 250 first proposes
              // disqualification, and a 99 records the code two fields earlier as an error code.
              for (int i = 0; i < categoryControls.Count; i++)
              {
                  Controlpoint cp = categoryControls.Values[i];
                  for (int j = nextCpt; j < values.Length; j += 2)
                  {
                      int val = System.Convert.ToInt32(values[j]);
                      if (val == 250)
                      {
                          competitorInfo.status = CompetitorInfo.Status.EDisqProposal;
                          lastTime = 0;
                          break;
                      }
                      if (val == 99)
                      {
                          competitorInfo.AddErrorCode(values[j - 2]); // punches stored 'back to front'
                      }
                      else if (val != 0)
                      {
                          if (cp.Punchcodes.Contains(val))
                          {
                              Course.ControlpointInfo cpInfo = course.ControlpointInfos.Values[i];
                              // For controls whose IsMeaningful is below 1, the time from the
                              // previous punch, or from the start for the first control, is
                              // collected as time lost and later subtracted from the result.
                              if (cpInfo.IsMeaningful < 1)
                              {
                                  if (i == 0 && !usingSimpleMeasurement)
                                  {
                                      timeLost += CalculationsHandler.ConvertPunchTime(values[j + 1], punchTimesAreInAccuracy, timingAccuracyToBeUsed) - diff;
                                  }
                                  else
                                      if (lastTime > 0 || i == 0)
                                      {
                                          timeLost += CalculationsHandler.ConvertPunchTime(values[j + 1], punchTimesAreInAccuracy, timingAccuracyToBeUsed) - lastTime;
                                      }
                              }
                              for (int k = nextCpt; k <= j; k += 2)
                              {
                                  int val2 = System.Convert.ToInt32(values[k]);
                                  if (val2 != 99 && val2 != 0)
                                  {
                                      int val3 = CalculationsHandler.ConvertPunchTime(values[k + 1], punchTimesAreInAccuracy, timingAccuracyToBeUsed);
                                      lastTime = val3;
                                      int ltimec = 0;

                                      if (k == j)
                                      {
                                          ltimec = val3 - diff;
                                          if (firstTime == 0)
                                          {
                                              firstTime = val3;
                                          }
                                      }
                                      Control c = new Control(val2.ToString(), val3, ltimec);
                                      competitorInfo.AddControl(c);
                                  }
                              }
                              nextCpt = j + 2;
                              break;
                          }
                      }
                  }
              }
              // Punches after the last matched control are appended without split times, except
              // the reader punch, which gets a time relative to the start and ends the list.
              for (int i = nextCpt; i < values.Length; i += 2)
              {
                  int val = System.Convert.ToInt32(values[i]);
                  int val2 = CalculationsHandler.ConvertPunchTime(values[i + 1], punchTimesAreInAccuracy, timingAccuracyToBeUsed);
                  if (val == 250)
                  {

                      int ltimec = val2 - diff;
                      Control c = new Control(val.ToString(), val2, ltimec);
                      competitorInfo.AddControl(c);
                      break;
                  }
                  if (val == 99)
                  {
                      competitorInfo.AddErrorCode(values[i - 2]); // punches stored 'back to front'
                  }
                  else if (val != 0)
                  {
                      Control c = new Control(val.ToString(), val2, 0);
                      competitorInfo.AddControl(c);
                  }
              }

              competitorInfo.time -= timeLost;

			  // A pending UpdateTime override wins over the start time derived for simple
			  // measurement, which needs a finish punch and updates the person's start too.
			  if (this.updateTime)
			  {
				  updateTime = false;
				  if (usingSimpleMeasurement)
				  {
					  competitorInfo.startTime = newStartTime;
				  } 
			  }
			    else if (usingSimpleMeasurement && personFinishTime != 0)
			    {
				    competitorInfo.startTime = CalculationsHandler.GetStartTime(cardReadTime, personFinishTime, calculatedTime, timingAccuracyToBeUsed);
				    person.StartTime = CalculationsHandler.GetTime(competitorInfo.startTime, timingAccuracyToBeUsed);
			    }

              // Each course control not found in order among the recorded controls adds one
              // penalty; without a finish gap every control is penalized. Penalties force status
              // EOk, and the time is scaled by 1000 integer-divided by the accuracy value.
              if (category.Penalty > 0)
              {
                  int penaltyTime = 0;
                  int penalty = category.Penalty;
                  if (personFinishTime != 0)
                  {
                      competitorInfo.status = CompetitorInfo.Status.EOk;

                      int l = 1;

                      for (int j = 0; j < course.ControlPoints.Count; j++)
                      {
                          bool codeFound = false;
                          Controlpoint c = course.ControlPoints.Values[j];

                          for (int k = l; k < competitorInfo.controls.Count; k++)
                          {
                              Control cnt = (Control)competitorInfo.controls[k];
                              int cp = System.Convert.ToInt32(cnt.punchCode);
                              if (c.Punchcodes.Contains(cp))
                              {
                                  codeFound = true;
                                  l = k + 1;
                                  break;
                              }
                          }
                          if (!codeFound)
                          {
                              penaltyTime += penalty;
                          }
                      }
                  }
                  else
                  {
                      penaltyTime = penalty * course.ControlPoints.Count;
                  }
                  competitorInfo.time += (penaltyTime * (1000 / (int)timingAccuracyToBeUsed));
                  competitorInfo.penalty = penaltyTime;
              }
              // A matched first control whose card time is earlier than the card time at start
              // means the competitor started early; the text is appended to any existing
              // explanation.
              if (competitorInfo.status == CompetitorInfo.Status.EOk && firstTime < diff && firstTime > 0)
              {
                  competitorInfo.startedEarly = true;
                  if (competitorInfo.explanation.Length > 0)
                  {
                      competitorInfo.explanation += " ";
                  }
                  competitorInfo.explanation += GetString("COMPETITOR_STARTED_EARLY.Text");
              }
              // For relays, this run's end time becomes the next leg's start. It is used when that
              // runner has no start yet, when it is earlier than the category's leg finish end
              // time, or when that end time lies before the competition start and the run ends
              // after it.
              if (personContent.NextLegPerson != (ObriRio.DataAccessLayer.Person)null)
              {
                  Person personTemp = personContent.NextLegPerson;
                  if (personTemp != (ObriRio.DataAccessLayer.Person)null)
                  {
                      TimeSpan endTime;
                      if (!CalculationsHandler.CalculateFinishTime(calculatedTime, person.StartTime,  out endTime, timingAccuracyToBeUsed))
                      {
                          endTime = finishTime;
                      }
                      if (!personTemp.StartTime.HasValue)
                      {
                          competitorInfo.updatePersonId = personTemp.Id;
                          competitorInfo.updateStartTime = Convert.ToInt32(endTime.TotalSeconds);
                      }
                      else
                          if (category.s_LegFinishEndTime != "")
                          {
                              if (category.LegFinishEndTime > endTime)
                              {
                                  competitorInfo.updatePersonId = personTemp.Id;
                                  competitorInfo.updateStartTime = Convert.ToInt32(endTime.TotalSeconds);
                              }
                              else
                                  if (category.LegFinishEndTime < endTime
                                      && category.LegFinishEndTime < personContent.CompetitionStarttime
                                      && endTime > personContent.CompetitionStarttime)
                                  {
                                      competitorInfo.updatePersonId = personTemp.Id;
                                      competitorInfo.updateStartTime = Convert.ToInt32(endTime.TotalSeconds);
                                  }
                          }
                  }
                  else
                  {
                      Log("Could not find next leg person");
                  }
              }
          }
          catch (Exception err)
          {
              InvokeError(GetString("ERROR_IN_TIME_CALCULATION") + err.Message);
              return;
          }
          try
          {
              // The result is saved unranked; a save failure is only logged, so the receipt and
              // status proposal still follow.
              competitorInfo.Rank = "-";
              competitorInfo.Save(xmlPath);
          }
          catch (Exception err)
          {
              Log(err.Message);
          }

          CardReaderControl.EPrintingPreferences receiptPrintingPreferences;
          bool reprintWakeupReceipts;
          // The observer supplies the receipt printing preferences before printing, and the result
          // is then offered as a status proposal.
          cardReader.PrintSplitTimes(out receiptPrintingPreferences, out reprintWakeupReceipts);
          punchesPrinter.Print(receiptPrintingPreferences, personContent, competitorInfo, course, cardNo, 
                         timingMode,  person.StartTime, categoryControls);          

          cardReader.ThreadEvent(new ReadingEventArgs(competitorInfo,
              ReadingEventArgs.EventType.EStatusProposal), true);
		}


		/// <summary>
		/// Errors are logged as well as sent; information events are the only ones passed to
		/// ThreadEvent with false.
		/// </summary>
		private void InvokeError(string error)
		{
            Log(error);
            cardReader.ThreadEvent(new ReadingEventArgs(error), true);
		}

		private void InvokeInformation(string msg)
		{
			cardReader.ThreadEvent(new ReadingEventArgs(null, ReadingEventArgs.EventType.EInformation, msg), false);
		}

		private void InvokeCancel()
		{
			cardReader.ThreadEvent(new ReadingEventArgs(null, ReadingEventArgs.EventType.ECancel, ""), true);			
		}

        private void InvokeRearderNotFound()
        {
            cardReader.ThreadEvent(new ReadingEventArgs(null, ReadingEventArgs.EventType.ECardReaderNotFound, ""), true);			
        }


        /// <summary>
        /// Releases the receipt printer once; later calls find it null and do nothing.
        /// </summary>
        public void Dispose()
        {
            if (punchesPrinter != null)
            {
                punchesPrinter.Dispose();
                punchesPrinter = null;
            }
        }
	}
}
