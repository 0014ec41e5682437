/*
 * Turns one raw card read into a saved, printed result. BadgeData, and optionally UpdateTime, must
 * be set before HandleEmitData. The handler finds the competitor through the local database
 * provider, or through dialogs on the card reader observer when a card is unknown or a relay leg
 * must be chosen. It pairs the card's code/time fields with the course controls, works out time,
 * penalties and next-leg start, saves the CompetitorInfo under xmlPath and prints a receipt. Every
 * outcome, errors and cancels included, goes back to the observer as a ThreadEvent. The re-read
 * marker and the start time override carry state from one card to the next.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using ObriRio.CalculationManager;
using ObriRio.DataAccessLayer;
using ObriRio.EmitReader;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;
using TimingAccuracy = ObriRio.DataAccessLayer.Competition.TimingAccuracy;

namespace ObriRio.FinishClient
{
	/// <summary>
	/// Owns the PunchesPrinter it creates, so it is disposable.
	/// </summary>
	public class DataHandler : IDisposable
	{
		private ILocalDatabaseProvider  personDataProvider = null;
		private CompetitorInfo competitorInfo = null;
		
		private ICardReadObserver cardReader = null;
		
		/// <summary>
		/// Raw comma separated card line. DoHandleEmitData clears it before parsing, so each value
		/// set here is handled once; an empty value is reported as "Card data not set".
		/// </summary>
		private String badgeData = "";
		public String BadgeData {
			get { return badgeData; }
			set { badgeData = value; }
		}
		
		public String CardOriginalContent {
			get; set;
		}
		
		private String xmlPath = "";
		
		private String applicationStartupPath = "";
		
		private ObriRio.LanguageHandling.LanguageHandler langHandler;
		private String languageCode;
		
		private bool updateTime = false;
		private int newStartTime=0;
		/// <summary>
		/// One-shot start time override for the next card that reaches the time step, stored as
		/// whole seconds (90.6 s becomes 91). It only takes effect when the category reads time
		/// from the card, and the flag is cleared when it is consumed.
		/// </summary>
		public void UpdateTime(TimeSpan time) {
			updateTime = true;
			newStartTime = Convert.ToInt32(time.TotalSeconds);
		}
		
		private int receiptRowHeight = 0;
		/// <summary>
		/// Zero, or the number of a card whose transmission lacked the reader record and is waiting
		/// to be read again. A second incomplete read of the same card becomes an error instead of
		/// another re-read request.
		/// </summary>
		private int automaticCardReReading = 0;
		
		private bool sendReceiptWakeup = false;	// Optionally can include wakeup before real punches on receipt
		private bool usingEmit = true;
		private TimingAccuracy timingAccuracyToBeUsed;
		
		/// <summary>
		/// Accuracy of the raw punch times on the card; ConvertPunchTime turns them into
		/// timingAccuracyToBeUsed units.
		/// </summary>
		private TimingAccuracy punchTimesAreInAccuracy;
		
		private ILogProvider log = null;
		
        public DataHandler(ILocalDatabaseProvider personDataProvider, String databaseConnection, String xmlPath,
                           ICardReadObserver cardReadObserver, ObriRio.LanguageHandling.LanguageHandler langHandler,
                           String languageCode, String applicationStartupPath, int receiptRowHeight, Font receiptFont,
                           bool usingEmit, bool sendReceiptWakeup, int sendReceiptWakeupTime, TimingAccuracy timingAccuracyToBeUsed,
                           TimingAccuracy punchTimesAreInAccuracy, ILogProvider log)
		{
			this.receiptRowHeight = receiptRowHeight;
			this.sendReceiptWakeup = sendReceiptWakeup;
			this.applicationStartupPath = applicationStartupPath;
			
			this.personDataProvider = personDataProvider;
			this.xmlPath = xmlPath;
			// Later file paths are built by appending names to xmlPath, so it must end with a
			// backslash.
			if (!xmlPath.EndsWith("\\")) {
				this.xmlPath += "\\";
			}
			this.cardReader = cardReadObserver;
			this.langHandler = langHandler;
			this.languageCode = languageCode;
			
			this.usingEmit = usingEmit;
			this.timingAccuracyToBeUsed = timingAccuracyToBeUsed;
			
			this.punchTimesAreInAccuracy = punchTimesAreInAccuracy;
			this.log = log;
			
			punchesPrinter = new PunchesPrinter(languageCode, applicationStartupPath, receiptRowHeight, receiptFont, sendReceiptWakeup, sendReceiptWakeupTime, timingAccuracyToBeUsed, log);
		}
		
		/// <summary>
		/// Returns an empty string when the lookup throws, so a missing text never stops card
		/// handling.
		/// </summary>
		string GetString(String name)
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
		
        private void Log(String message)
        {
            if (log != null)
            {
                log.FireLog("FinishClient::DataHandler() " + message);
            }
        }
        
        /// <summary>
        /// Handle Emit reader result data
        /// </summary>
		public void HandleEmitData()
		{
            // Taking and at once releasing the shared lock makes this call wait for the current
            // holder to finish; the handling itself runs outside the lock.
            lock (CardReaderControl.commonLockObject)
            {
            }
            DoHandleEmitData();
		}
			
		/// <summary>
		/// Handle Emit reader data
		/// </summary>
		public void DoHandleEmitData()
		{
			PersonContent personContent = null;
			// Becomes 2 once ReadTimeFromCard finds a category that reads time from the card.
			int timingtype = 1;                     // 1=Manual, 2=Time read from card
			SortedList<int, Controlpoint> cntrls = null;
			Course course = null;
		
			if (badgeData == "")
			{
				InvokeError("Card data not set");
				return;
			}
		
			String[] readPersonFields = null;
			String[] emitFields = null;
			
			int cardNo = 0;
			
			Person competitor = null;
			bool rentCard = false;
			int orgCardPersonId = -1;
			int newRentalCard = -1;
			try
			{
				String cardData = badgeData;
	            // Cleared before any parsing, so a line that fails to parse is not handled again.
	            badgeData = "";
				
				// The person fields keep their quotes, because they go to the person dialog as
				// read; the emit fields have the quotes stripped for numeric parsing.
				readPersonFields = cardData.Split(',');
				cardData = cardData.Replace("\"", "");
				emitFields = cardData.Split(',');
				
				// A non-numeric card number throws here and is reported by the catch below as a
				// card reading error.
				cardNo = Convert.ToInt32(emitFields[CardLogReader.FIELD_CARD_NO]);
				
				// Get data for the competitor
				
				if (cardNo >= 0)
				{
					personContent = personDataProvider.GetPersonContentByCard(cardNo);
					competitor = personContent.Person;
					if (competitor == null)
					{
						String msg = String.Format(GetString("CARD_NOT_FOUND_IN_COMPETITION.Text"), cardNo);
						InvokeInformation(msg);

						personContent = cardReader.GetRightPerson(false, emitFields);

						competitor = personContent.Person;
						if (competitor == null)
						{
							InvokeCancel();
							return;
						}
						if (personContent.RealLegPerson == null)
						{
							// Its a rent card
							rentCard = true;
						}
					}
					
					// A different card arrived, so a pending re-read request no longer applies.
					if (automaticCardReReading > 0 && automaticCardReReading != cardNo)
					{
						automaticCardReReading = 0;
					}
					
					// When the card belongs to another leg's runner, the result is recorded for
					// the runner of the leg actually being run.
					if (personContent.RealLegPerson != null) {
						competitor = personContent.RealLegPerson;
					}
					
					CompetitorInfo info = new CompetitorInfo(competitor);
					// A competitor already listed is not read twice.
					if (cardReader.ListboxContains(info, true)) {
						String msg = String.Format(GetString("CARD_ALREADY_IN_LIST.Text"), cardNo, competitor.Name);
						InvokeError(msg);
						return;
					}
					
					// For Emit readers without a leg substitute, punches come from the card log
					// file when an entry exists, unless the operator chooses the newly read
					// content. The pending re-read card number is passed so the log lookup can
					// take it into account.
					if (usingEmit && timingtype == 1 && personContent.RealLegPerson == null) {
					    // Use the card log file to resolve the times
					    String[] logFields = CardLogReader.GetEmitFieldsFromLog(xmlPath, cardNo, automaticCardReReading);
					    if (logFields != null && ! cardReader.UseNewContent()) {
					        emitFields = logFields;
					    }
					}
				}
				else
				{
					// A negative card number means the line has no usable card, so the operator
					// picks the runner from the unstripped fields.
					personContent = cardReader.GetRightPerson(true, readPersonFields);
					competitor = personContent.Person;
					if (competitor == null)
					{
						InvokeCancel();
						return;
					}
					if (personContent.RealLegPerson != null) {
						competitor = personContent.RealLegPerson;
					}
				}
				
				if (! String.IsNullOrWhiteSpace(personContent.Error)) {
					InvokeError(personContent.Error);
					return;
				}
				
				// Keeps the Id of the person first matched to the card. If a runner of another leg
				// replaces them, the card is treated as rented: the result carries the read card
				// number, this Id as the person to update and 0 as the new card value for that
				// person.
				int orgPersonCardNo = personContent.Person.Id;
				if (ResolvePersonOfLeg(ref personContent, competitor, emitFields))
				{
					if (personContent == null || personContent.Person == null) {
						InvokeCancel();
						return;
					}
					competitor = personContent.Person;
					rentCard = true;
					orgCardPersonId = orgPersonCardNo;
					newRentalCard = 0;
				}
			}
			catch (Exception ex)
			{
				InvokeError(GetString("ERROR_IN_READING_CARD.Text") + ex.Message);
				return;
			}
			
			int time = 0;
			try
			{
				// Only lines of message type "X" carry punch data.
				if ( emitFields[CardLogReader.FIELD_MESSAGE_TYPE] != "X" )
				{
					InvokeError(GetString("WRONG_MESSAGE_TYPE.Text"));
					return;
				}
				
				Category category = personContent.Category;
				String categoryName = personContent.CategoryName;
				course = personContent.Course;
				
				bool readTimeFromCard;
				ReadTimeFromCard(personContent.Category, out readTimeFromCard, out timingtype);
				
				cntrls = course.ControlPoints;
				// Without Emit, the first field equal to "999" is replaced by the first punch code
				// of the course's last control point, with at least two digits (code 5 gives "05",
				// 100 gives "100").
				if (!usingEmit) {
					for (int i = 0; i < emitFields.Length; i++) {
						if (emitFields[i] == "999") {
							emitFields[i] = String.Format("{0:00}", course.ControlPoints.Values[course.ControlPoints.Count-1].Punchcodes[0]);
							break;
						}
					}
				}
				
				competitorInfo = new CompetitorInfo((int) competitor.Id, categoryName,
				                                    competitor.Name, competitor.Club, course.Name, competitor.CompNo,
				                                    competitor.CardNo, competitor.CategoryId, competitor.SubCategoryId, competitor.LoanCard);
                
                competitorInfo.cardOriginalContent = CardOriginalContent;
                
				// Rental card details travel with the result so the card assignment can be updated
				// when it is stored.
				if (rentCard) {
					competitorInfo.newCard = cardNo;
					competitorInfo.updateCardPersonId = orgCardPersonId;
					competitorInfo.updateCard = newRentalCard;
				}
				
                string cardReadTime = emitFields[CardLogReader.FIELD_CARD_READ_TIME];
                DateTime readCardTime = new DateTime();
                
                if ( ! Utilities.TryParseCardReadTime(cardReadTime, out readCardTime))
                {
                    Log("Date Parsing Failed : (" + cardReadTime + ")" );
                    InvokeError("Date Parsing Failed : (" + cardReadTime + ")" );
                    return;
                }
				// The read time is rounded to the card's accuracy before it is formatted into the
				// result.
				readCardTime = CalculationsHandler.Round(readCardTime, punchTimesAreInAccuracy);
				competitorInfo.cardReadTime = Utilities.FormatEmitDateTime(readCardTime);

				// Relay: the team label is "CompNo ClubName" with TeamNo appended, so CompNo 12,
				// club "OK" and team 2 give "12 OK2". Subtype 1 and the first leg start at the
				// first start time of the category's first subcategory. Later legs must already
				// have a start time unless time is read from the card.
				if (personContent.CompetitionType == 3) {	// Team relay
				    PersonTeamData ptd = personContent.PersonTeamData;
					competitorInfo.leg = ptd.LegNo;
					Team team = personContent.PersonsTeam;
					if (team.CompNo > 0) {
						competitorInfo.team = team.CompNo + " ";
					}
					competitorInfo.team += team.ClubName;
					if (team.TeamNo > 0) {
						competitorInfo.team += team.TeamNo.ToString();
					}
					
					if ( personContent.CompetitionSubType == 1 ) {
						competitor.StartTime = category.SubCategories.Values[0].FirstStartTime;
						competitorInfo.startTime = Convert.ToInt32(competitor.StartTime.Value.TotalSeconds);
					}
					else if ( ptd.LegPersonIds[0] == competitor.Id ) {
						// First leg, get starttime from first starttime
						competitor.StartTime = category.SubCategories.Values[0].FirstStartTime;
						competitorInfo.startTime = Convert.ToInt32(competitor.StartTime.Value.TotalSeconds);
					} else {
						if ( ! timingtype.Equals(2)) {
							if (! competitor.StartTime.HasValue) {
								InvokeError(GetString("NO_STARTTIME.Text"));
								return;
							}
						}
					}
				}
				
				
				// When time is read from the card, a missing start time becomes midnight; with
				// manual timing it is an error.
				if (!competitor.StartTime.HasValue) {
					if (timingtype == 2) {
						competitor.StartTime = new TimeSpan(0,0,0);
					} else {
						InvokeError(GetString("NO_STARTTIME.Text"));
						return;
					}
				}
				
				TimeSpan receivedTime = readCardTime.TimeOfDay;

				// Start and finish are both converted to timingAccuracyToBeUsed units, so they can
				// be subtracted directly.
				int startTime = CalculationsHandler.GetTime(competitor.StartTime.Value, timingAccuracyToBeUsed);
				int finishTime = CalculationsHandler.GetTime(receivedTime, timingAccuracyToBeUsed);
				
				int totalTime = 0;
				
				int lastCntrlTime = 0;
				int controlTime = 0;
				Controlpoint finishCtrl = cntrls.Values[cntrls.Count-1];

				// Card clock time of the course's last control when the card punches the controls
				// in course order, otherwise 0.
				int reference = ResolveLastPunchTime(course, emitFields);
				
				// Finds the reader record (code 250). totalTime is the card clock time from the
				// last course control to that record. Without a reference, it is measured from the
				// punch just before the record, or is 0 when that punch has code "0".
				for (int i=CardLogReader.FIELD_FIRST_RESULT; i<emitFields.Length; i+=2)
				{
					if (emitFields[i] == "250") {

                        controlTime = CalculationsHandler.ConvertPunchTime(emitFields[i+1], punchTimesAreInAccuracy, timingAccuracyToBeUsed);
						if (reference == 0) {
							if (emitFields[i-2] == "0") {
								totalTime = 0;
								break;
							}
							
							totalTime = controlTime - CalculationsHandler.ConvertPunchTime(emitFields[i-1], punchTimesAreInAccuracy, timingAccuracyToBeUsed);
							break;
						}
						
						totalTime = controlTime - reference;
						break;
					}
				}
				
				// No reader record was found. With Emit, the first time the card is remembered and
				// a re-read is requested; a second attempt, or a non-Emit reader, gets an error.
				// Both cases stop here.
				if (controlTime == 0)		// Datatransmission was not complete
				{
					if (automaticCardReReading > 0 || ! usingEmit) {
						InvokeError(GetString("READER_NOT_FOUND_FROM_CARD.Text"));
						automaticCardReReading = 0;
					} else {
						automaticCardReReading = cardNo;
						InvokeRearderNotFound();
					}
					return;
				}
				
				automaticCardReReading = 0;

				int firstLegStartTime = 0;
				
				// Example in seconds: start 36000, finish read 39600, reader record 4000, last
				// control 3500. Then totalTime = 500 and time = 3600 - 500 = 3100, and
				// firstLegStartTime = 4000 - 500 - 3100 = 400 is the card clock value at the
				// start. When time is read from the card, time is the last control's card time and
				// firstLegStartTime stays 0.
				if (totalTime != 0)
				{
					if (readTimeFromCard) {
						// Use the read time instead (from the emit card)
						time = controlTime - totalTime;
					} else {
						time = finishTime - startTime - totalTime;
						// A finish earlier than the start crossed midnight, so one day is added.
						// In seconds, start 85800 and finish 1200 give 1200 + 86400 - 85800 = 1800
						// before totalTime is taken off.
						if (finishTime < startTime) {
							int day = CalculationsHandler.GetDay(timingAccuracyToBeUsed);
							time = finishTime + day - startTime - totalTime;
						}
						
						firstLegStartTime = controlTime - totalTime - time;	// Starttime at first leg
					}
					
				}
				else
				{
					time = 0;
					firstLegStartTime = 0;
				}
				competitorInfo.time = time;
				// Only the stored time is clamped at 0; the local time keeps its sign for the
				// next-leg calculation.
				if (time < 0) {
					competitorInfo.time = 0;
				}
				
				
				// Code "0" stands for the start, with the card clock start value in its split
				// field. The penalty check below skips this entry by starting at index 1.
				Control startControl = new Control("0", 0, firstLegStartTime);

				competitorInfo.AddControl(startControl);

				// Walks the course in order. For each control it searches the card from loopStart
				// for a punch whose code the control accepts. Every punch up to the match is
				// recorded, and only the match gets a split from the start. Code 99 records the
				// code two fields before it as an error code. Reaching the reader record first
				// marks the result for disqualification.
				int loopStart = CardLogReader.FIELD_FIRST_RESULT;
				int previousControlTime = 0;
				int unMeaningfulControlsTime = 0;
				for (int c = 0; c < course.ControlPoints.Count; c++)
				{
					Controlpoint cntrl = course.ControlPoints.Values[c];
					for (int i = loopStart; i < emitFields.Length; i+=2)
					{
						int controlCode = Convert.ToInt32(emitFields[i]);
						if (controlCode == 250) {
							competitorInfo.status = CompetitorInfo.Status.EDisqProposal;
							previousControlTime = 0;
							break;
						}
						if (controlCode == 99) {
							competitorInfo.AddErrorCode(emitFields[i-2]);
						} else if (controlCode != 0 && cntrl.Punchcodes.Contains(controlCode)) {
							// Time spent reaching controls that are not meaningful is collected
							// and later subtracted from the running time. For the first control
							// without card timing it is measured from the card start; otherwise it
							// is measured from the previous punch, when one exists.
							if (course.ControlpointInfos.Values[c].IsMeaningful < 1 && personContent.CompetitionSubType != 1) {
								if (c == 0 && ! readTimeFromCard)
								{
									// 1 in 3, starttime was recorded from the first leg or nexlegpunch, calculate the delay
									unMeaningfulControlsTime = unMeaningfulControlsTime + (CalculationsHandler.ConvertPunchTime(emitFields[i+1], punchTimesAreInAccuracy, timingAccuracyToBeUsed) - firstLegStartTime);
								} else if (previousControlTime > 0 || c == 0) {
									// 2 in 2 or 1 in 3
									unMeaningfulControlsTime = unMeaningfulControlsTime + (CalculationsHandler.ConvertPunchTime(emitFields[i+1], punchTimesAreInAccuracy, timingAccuracyToBeUsed) - previousControlTime);
								}
							}
							for (int j = loopStart; j <= i; j+=2)
							{
								int ctrl = Convert.ToInt32(emitFields[j]);
								if (ctrl != 99 && ctrl != 0)
								{
									int ptimeseconds = CalculationsHandler.ConvertPunchTime(emitFields[j+1], punchTimesAreInAccuracy, timingAccuracyToBeUsed);
									previousControlTime = ptimeseconds;
									int ctime01 = 0;
									if (j == i)
									{
										ctime01 = ptimeseconds - firstLegStartTime;
										// Set only while still zero, so it keeps the punch time of
										// the first matched course control; the early start check
										// compares it with the card start.
										if (lastCntrlTime == 0) {
											lastCntrlTime = ptimeseconds;
										}
									}
									Control controlTmp = new Control(ctrl.ToString(), ptimeseconds, ctime01);

									competitorInfo.AddControl(controlTmp);
								
								}
							}
							// The next control is searched after this punch, so one punch never
							// serves two controls and course order is enforced.
							loopStart = i + 2; // This controlcode is already used
							break;
						}
					}
				}

				// Punches after the last matched control are kept: the reader record gets its
				// split from the start and ends the scan, other codes get a zero split.
				for (int i = loopStart; i < emitFields.Length; i+=2)
				{
					int controlCode = Convert.ToInt32(emitFields[i]);
					int ptimeseconds = CalculationsHandler.ConvertPunchTime(emitFields[i+1], punchTimesAreInAccuracy, timingAccuracyToBeUsed);
					
					if (controlCode == 250) {
						int ctime01 = ptimeseconds - firstLegStartTime;
						
						Control controlTmp = new Control(controlCode.ToString(), ptimeseconds, ctime01);
						competitorInfo.AddControl(controlTmp);
						
						break;
					}
					if (controlCode == 99) {
						competitorInfo.AddErrorCode(emitFields[i-2]);
					} else if (controlCode != 0) {
						Control controlTmp = new Control(controlCode.ToString(), ptimeseconds, 0);	// Incorrect messages
						competitorInfo.AddControl(controlTmp);
					}
				}
				
				competitorInfo.time = competitorInfo.time - unMeaningfulControlsTime;
					
				// A pending override wins and is used up here. Otherwise, with card timing, the
				// start time is derived from the read time, totalTime and time, and is written
				// back to the competitor for printing and the next-leg step.
				if (updateTime) {
					updateTime = false;
					if (readTimeFromCard) {
				    	// Change the starttime if the starttime is read from card
				    	competitorInfo.startTime = newStartTime;
				    }
				} else {
					if (readTimeFromCard && totalTime != 0)
					{
						// Change the starttime if the starttime is read from card
				    	competitorInfo.startTime = CalculationsHandler.GetStartTime(readCardTime, totalTime, time, timingAccuracyToBeUsed);
						TimeSpan newStart = CalculationsHandler.GetTime(competitorInfo.startTime, timingAccuracyToBeUsed);
						competitor.StartTime = newStart;
					}
				}
				
				// Each course control with no punch adds category.Penalty. Punches are searched in
				// order from index 1, and a found punch moves the search past itself. Without
				// totalTime every control counts as missing. The status is reset to OK here,
				// overriding the disqualification proposal from the matching loop.
				if (category.Penalty > 0
				    && personContent.CompetitionSubType != 1)
				{
					int penalty = 0;
					int pntimes = category.Penalty;
					if (totalTime != 0)
					{	// Calculate according to missing controls
						// Calculation starting on first received controlcode
						competitorInfo.status = CompetitorInfo.Status.EOk;
						int cntrlIndex = 1;
						for (int i = 0; i < course.ControlPoints.Count; i++) {
							bool found = false;
							Controlpoint cntrl = course.ControlPoints.Values[i];
							for (int j = cntrlIndex; j < competitorInfo.controls.Count; j++) {
								int punchCode = Convert.ToInt32(((Control) competitorInfo.controls[j]).punchCode);
								if(cntrl.Punchcodes.Contains(punchCode)) {
									found = true;
									cntrlIndex = j + 1;
									break;
								}
							}
							
							if (!found) {
								penalty = penalty + pntimes;
							}
						}
					}
					else
					{
						penalty = pntimes*course.ControlPoints.Count;
					}
						
					// Time is raised by penalty * (1000 / accuracy value); for example a penalty
					// of 2 with an accuracy value of 10 adds 2 * 100 = 200 units.
					competitorInfo.time = competitorInfo.time + penalty * (1000 / (int) timingAccuracyToBeUsed); //( 1000 (ms), 100, 10 or...)
					competitorInfo.penalty = penalty;
				}
				
				// A first matched punch earlier than the card start means the runner started
				// early; the note is appended to any existing explanation, separated by a space.
				if (competitorInfo.status == CompetitorInfo.Status.EOk) {
					if (lastCntrlTime < firstLegStartTime && lastCntrlTime > 0) {
						competitorInfo.startedEarly = true;
						if (competitorInfo.explanation.Length > 0) {
							competitorInfo.explanation = competitorInfo.explanation + " ";
						}
						competitorInfo.explanation = competitorInfo.explanation + GetString("COMPETITOR_STARTED_EARLY.Text");
					}
				}

				
				if (personContent.CompetitionSubType == 1)
				{
					ResolveCompetitorPartioStatus(course, competitorInfo);
				}
				else if (personContent.NextLegPerson != null)
				{
					Person nextLegPerson = personContent.NextLegPerson;
					if (nextLegPerson != null)
					{
						// Next leg start is the finish time of day from start plus time, or the
						// read time when that calculation fails. It is only recorded on the result
						// for later update. It is set when the next runner has no start yet, or
						// when the category's leg finish end time is later than this finish. It is
						// also set when the end time is earlier than the competition start, which
						// places it on the following day, while the finish is after the start.
						TimeSpan finishTimeWithIN = new TimeSpan();
						if (!CalculationsHandler.CalculateFinishTime(time, competitor.StartTime, out finishTimeWithIN, timingAccuracyToBeUsed)) {
							finishTimeWithIN = receivedTime;	// Use the received time
						}
						
						if (!nextLegPerson.StartTime.HasValue) {
							competitorInfo.updateStartTimePersonId = (int) nextLegPerson.Id;
							competitorInfo.updateStartTime = Convert.ToInt32(finishTimeWithIN.TotalSeconds);
						} else if (category.s_LegFinishEndTime != "") {
							if (category.LegFinishEndTime > finishTimeWithIN) {
								competitorInfo.updateStartTimePersonId = (int) nextLegPerson.Id;
								competitorInfo.updateStartTime = Convert.ToInt32(finishTimeWithIN.TotalSeconds);
							} else if ( category.LegFinishEndTime < finishTimeWithIN
							           && category.LegFinishEndTime < personContent.CompetitionStarttime
							           && finishTimeWithIN > personContent.CompetitionStarttime ) {
								// Roll back time :(
								competitorInfo.updateStartTimePersonId = (int) nextLegPerson.Id;
								competitorInfo.updateStartTime = Convert.ToInt32(finishTimeWithIN.TotalSeconds);
							}
						}
					} else {
						Log("Could not find next leg person");
					}
				}
			}
			catch(Exception ex)
			{
				InvokeError(GetString("ERROR_IN_TIME_CALCULATION") + ex.Message);
				return;
			}

			try
			{
				// A failed save is only logged; the receipt and the status event still follow.
				competitorInfo.Rank = "-";
				competitorInfo.Save(xmlPath);
			}
			catch (Exception ex) {
				Log(ex.Message);
			}
			
			CardReaderControl.EPrintingPreferences receiptDestination;
			bool printDuplicate = false;
			cardReader.PrintSplitTimes(out receiptDestination, out printDuplicate);
			punchesPrinter.Print(receiptDestination, personContent, competitorInfo, course, cardNo, timingtype, competitor.StartTime, cntrls);

			cardReader.ThreadEvent(new ReadingEventArgs(competitorInfo, ReadingEventArgs.EventType.EStatusProposal), true);
		}
		
		/// <summary>
		/// Disqualifies when any meaningful control point has none of its codes among the recorded
		/// punches, in any order; otherwise the status is OK.
		/// </summary>
		private void ResolveCompetitorPartioStatus(Course course, CompetitorInfo competitorInfo)
		{
			// Disqualify if a meaningful control is missing
			for (int c = 0; c < course.ControlpointInfos.Count; c++)
			{
				var cpInfo = course.ControlpointInfos.Values[c];
				if (cpInfo.IsMeaningful > 0)
				{
					bool punchFound = false;
					foreach (Control ctr in competitorInfo.controls) {
						if (cpInfo.Controlpoint.Punchcodes.Contains(int.Parse(ctr.punchCode)))
						{
							punchFound = true;
							break;
						}
					}
					if (!punchFound) {
						competitorInfo.status = CompetitorInfo.Status.EDisqProposal;
						return;
					}
				}
			}
			competitorInfo.status = CompetitorInfo.Status.EOk;
		}
		
		/// <summary>
		/// Resolves whether the time is read from the card
		/// </summary>
		private void ReadTimeFromCard(Category category, out bool readTimeFromCard, out int timingType) {
			// Without a category, or for any timing mode other than 2, time is taken manually:
			// finish read time minus start time.
			readTimeFromCard = false;
			timingType = 1;
			if (category != null) {
				if (category.TimingMode == 2) {
					readTimeFromCard = true;
					timingType = 2;
				}
			}
		}
		
       /// <summary>
       /// Returns true only for a relay runner who is not on the first leg, has manual timing and
       /// has no start time. The operator then picks the runner of another leg, and that choice,
       /// possibly null, replaces personContent. Errors are logged and give false.
       /// </summary>
       private bool ResolvePersonOfLeg(ref PersonContent personContent, Person competitor, String[] emitFields)
        {
           if (personContent.RealLegPerson != null || personContent.CompetitionSubType == 1)
           {
               return false;
           }

           try
            {

                // Try to find the right person on a relay
                if (personContent != null && competitor != null)
                {
					bool readTimeFromCard;
					int timingType;
					ReadTimeFromCard(personContent.Category, out readTimeFromCard, out timingType);

                    if ( personContent.CompetitionType == 3 && ! personContent.PersonTeamData.LegPersonIds[0].Equals(competitor.Id)) {
						if ( ! readTimeFromCard) {
							if ( ! competitor.StartTime.HasValue) {
								// No starttime in database
								personContent = cardReader.GetPersonOfAnotherLeg(competitor, emitFields);
								return true;
							}
	                    }
                    }
                }
            }
            catch (Exception e)
            {
                Log("ResolvePersonOfLeg::" + e.Message);
            }
           return false;
        }

		/// <summary>
		/// Every error is logged as well as shown.
		/// </summary>
		private void InvokeError(String error)
		{
			Log(error);
			cardReader.ThreadEvent(new ObriRio.FinishClient.ReadingEventArgs(error), true);
		}
		
		private void InvokeInformation(String msg)
		{
			cardReader.ThreadEvent(new ReadingEventArgs(null, ReadingEventArgs.EventType.EInformation, msg), false);
		}
		
		private void InvokeCancel() {
			cardReader.ThreadEvent(new ReadingEventArgs(null, ReadingEventArgs.EventType.ECancel, ""), true);
		}
		
		private void InvokeRearderNotFound()
		{
			cardReader.ThreadEvent(new ReadingEventArgs(null, ReadingEventArgs.EventType.ECardReaderNotFound, ""), true);
		}
		
		private PunchesPrinter punchesPrinter = null;
		
		#region IDisposable implementation

		/// <summary>
		/// Releases the printer; a second call does nothing.
		/// </summary>
		public void Dispose() {
			if (punchesPrinter != null) {
				punchesPrinter.Dispose();
				punchesPrinter = null;
			}
		}
		#endregion

        /// <summary>
        /// Repeats the in-order matching of the main loop without recording anything. It returns
        /// the card time of the punch that matches the last course control, or 0 when the reader
        /// record or the end of the card comes first.
        /// </summary>
        private int ResolveLastPunchTime(Course c, String[] emitFields)
        {
            int loopStart = CardLogReader.FIELD_FIRST_RESULT;
            for (int cx = 0; cx < c.ControlPoints.Count; cx++)
            {
                Controlpoint cntrl = c.ControlPoints.Values[cx];
                bool isLastControlpoint = cx == c.ControlPoints.Count - 1;
                for (int i = loopStart; i < emitFields.Length; i += 2)
                {
                    int controlCode = Convert.ToInt32(emitFields[i]);
                    if (controlCode == 250)
                    {
                        break;
                    }
                    if (controlCode != 99 && controlCode != 0 && cntrl.Punchcodes.Contains(controlCode))
                    {
                        for (int j = loopStart; j <= i; j += 2)
                        {
                            int ctrl = Convert.ToInt32(emitFields[j]);
                            if (ctrl != 99 && ctrl != 0)
                            {
                                int ptimeseconds = CalculationsHandler.ConvertPunchTime(emitFields[j + 1], punchTimesAreInAccuracy, timingAccuracyToBeUsed);
                                
                                if (isLastControlpoint && cntrl.Punchcodes.Contains(ctrl))
                                {
                                    return ptimeseconds;
                                }
                            }
                        }
                        loopStart = i + 2; // This controlcode is already used
                        break;
                    }
                }
            }
            return 0;
        }
    }
}
