/*
 * Polls a directory for .uml files and turns each one into a finished or flagged result. Each pass
 * deserializes one file into an OnlineResult and splits its comma-separated badge data into
 * fields. It asks the observer for the competitor that owns the card, then computes the time,
 * status, splits, penalty and relay handover. The file is deleted, the result is saved as xml and
 * handed to the observer's NewResult. In test-read mode only the card number is parsed and passed
 * to TestCard. OnlineEventArgs carries an exception or error text for OnlineEventHandler.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using static ObriRio.DataAccessLayer.Competition;
using ObriRio.CalculationManager;
using InterfaceClasses;

namespace ObriRio.OnlineClient
{

    /// <summary>
    /// Event data holding an exception and an error text; errorText starts as an empty string, not
    /// null.
    /// </summary>
    public class OnlineEventArgs : EventArgs
    {
        public Exception ex = null;
        public string errorText = "";

        public OnlineEventArgs()
        {
        }

        public OnlineEventArgs(string errorText)
        {
            this.errorText = errorText;
        }

    }

    public class DataHandler
    {
        /// <summary>
        /// Indexes into the array made by removing quotes from badgeData and splitting it at
        /// commas. From FIELD_FIRST_RESULT on, the fields come in pairs of punch code then punch
        /// time, which is why the punch loops step by two.
        /// </summary>
        public static readonly int FIELD_MESSAGE_TYPE = 0;   // #F#,#M#,#Chanel#,#CardNo#,#Station#,#Time#,
        public static readonly int FIELD_CARD_NO = 3;
        public static readonly int FIELD_CARD_READ_TIME = 5;
        public static readonly int FIELD_FIRST_RESULT = 9;
        
        private INewOnlineResultObserver _observer;
        /// <summary>
        /// Results are computed in _timingAccuracy units; punch times in the badge data arrive in
        /// _punchTimesAreInAccuracy units, and ConvertPunchTime is given both to convert one to the
        /// other.
        /// </summary>
        private TimingAccuracy _timingAccuracy;
        private TimingAccuracy _punchTimesAreInAccuracy;
        private ILogProvider _log;
        /// <summary>
        /// Directory scanned for *.uml input files, and the directory passed to Save for the xml
        /// output.
        /// </summary>
        private string _pollPath = "";		// polldata directoryt e_resultissa

        public DataHandler(string pollPath, TimingAccuracy timingAccuracy, TimingAccuracy punchTimesAreInAccuracy, INewOnlineResultObserver observer, ILogProvider log)
        {
            _pollPath = pollPath;
            _timingAccuracy = timingAccuracy;
            _punchTimesAreInAccuracy = punchTimesAreInAccuracy;
            _observer = observer;
            _log = log;
        }


        #region private methods

        /// <summary>
        /// Adds a "DataHandler::method(): " prefix; does nothing when no log provider was given.
        /// </summary>
        void Log(string method, string message)
        {
            if (_log != null)
            {
                _log.FireLog("DataHandler::" + method + "(): " + message);
            }
        }

        /// <summary>
        /// Aloittaa datan käsittelyn
        /// </summary>
        public void Begin()
        {
            // Loops forever on the calling thread, so Begin never returns. Each pass sleeps 100 ms
            // and handles at most one file, the first that GetFiles returns. Any exception in a
            // pass is swallowed and the loop goes on, so a file that fails before being deleted is
            // tried again on a later pass.
            while(true)
            {
                System.Threading.Thread.Sleep(100);
                try {
					string[] files = System.IO.Directory.GetFiles(_pollPath, "*.uml") ;

					if (files != null && files.Length > 0) {
						string fileToRead = files[0];

						System.Xml.Serialization.XmlSerializer serializer = new XmlSerializer(typeof(OnlineResult)) ;
						// The file is read with the system default encoding and closed before the
						// deletes below, so the open handle does not block File.Delete.
						TextReader reader = new StreamReader(fileToRead, System.Text.Encoding.Default) ;
						OnlineResult result = (OnlineResult)serializer.Deserialize(reader) ;
						reader.Close() ;

						// In test-read mode nothing is calculated or saved: the file is removed,
						// the card number is parsed and the result goes to TestCard instead of
						// NewResult.
						if (_observer.TestRead)
						{
                            try
                            {
                                // Delete failures are ignored, and processing goes on; a file that
                                // could not be deleted would be listed again on the next pass.
                                File.Delete(fileToRead);
                            }
                            catch
                            {
                                // Ignore
                            }
                            ParseCardNo(ref result);
                            _observer.TestCard(result);
							continue ;
						}

						bool cardNotFound = false;
                        PersonContent personData;
                        // Every branch deletes the input, saves the result and calls NewResult;
                        // only the unknownCard flag and the relay handover differ.
                        if (CalculateResult(ref result, out cardNotFound, out personData) == true)
						{
                            try
                            {
                                File.Delete(fileToRead);
                            }
                            catch
                            {
                                // Ignore
                            }

                            // A calculation that succeeds with a time of zero or less is still
                            // saved and reported, flagged with unknownCard 3.
                            if (result.time <= 0)
                            {
                                result.unknownCard = 3;
                            }

							result.Save(_pollPath, "xml") ;
                            _observer.NewResult(result);
						}
						else
						{
                            try
                            {
                                File.Delete(fileToRead);
                            }
                            catch
                            {
                                // Ignore
                            }
                            // unknownCard 1 means no competitor owns the card; 2 covers every
                            // other failure, such as a bad message type, a missing start time, an
                            // unparsable reading time or an exception caught in CalculateResult.
                            if (cardNotFound)
                            {
                                result.unknownCard = 1;
                            }
                            else
                            {
                                result.unknownCard = 2;
                            }
                            // A failed result can still set the next relay leg's start time, as
                            // long as person data was found. personData stays null when the
                            // failure came before the card lookup.
                            TrySetStartTimeToNextCompetitorIfRelay(result, personData);
                            result.Save(_pollPath, "xml");
                            _observer.NewResult(result);
						}
					}
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Acts only for relay competitors who have a next-leg person. It uses the card reading
        /// time from the badge data as the handover time and does nothing when that time cannot be
        /// parsed.
        /// </summary>
        private void TrySetStartTimeToNextCompetitorIfRelay(OnlineResult result, PersonContent personContent)
        {
            if (personContent != null && personContent.CompetitionType == (int)RaceTypeEnum.Relay)
            {
                Person nextPerson = personContent.NextLegPerson;
                if (nextPerson != null)
                {
                    string[] emitFields = GetEmitFields(result);
                    TimeSpan cardReadingTime;
                    if (GetCardReadingTime(out cardReadingTime, emitFields))
                    {
                        SetStartTimeToNextLeg(result, personContent, cardReadingTime, nextPerson);
                    }
                }
            }
        }

        /// <summary>
        /// Extracts only the card number, for test reads, after the same message-type check that
        /// CalculateResult makes. Any error, such as too few fields or a non-numeric card number,
        /// is swallowed and leaves cardNo as it was.
        /// </summary>
        private void ParseCardNo(ref OnlineResult result)
        {
            try
            {
                string [] tableOriginal = null;
                // Quotes are stripped first, so quoted fields still convert as numbers.
                string messageBody = result.badgeData.Replace("\"", "");
                tableOriginal = messageBody.Split(',');
                // analyze message header and get message type =X (Emit station ready, accept card) or =C (Emit finish) from the string.
                string messageType = tableOriginal[FIELD_MESSAGE_TYPE];
                if (messageType != "X" && messageType != "C" && messageType != "O")
                {
                    Log("ParseCardNo", "Incorrect message type");
                    return;
                }

                result.cardNo = Convert.ToInt32(tableOriginal[FIELD_CARD_NO]);

            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills result from the badge data and the competitor found by card number, returning true
        /// when the result is usable. cardNotFound is set only when the lookup yields no person.
        /// personContent returns whatever the observer gave, so the caller can attempt a relay
        /// handover even after a failure. Exceptions are logged and become false.
        /// </summary>
        private bool CalculateResult(ref OnlineResult result, out bool cardNotFound, out PersonContent personContent)
        {
            cardNotFound = false;
            personContent = null;
            
            try
            {
                string[] tableOriginal = GetEmitFields(result);
                /****** COMMON PART 1 (before class separation) ******/
                // analyze message header and get message type =X (Emit station ready, accept card) or =C (Emit finish) from the string.
                string messageType = tableOriginal[FIELD_MESSAGE_TYPE];
                if (messageType != "X" && messageType != "C" && messageType != "O")
                {
                    Log("CalculateResult", "Incorrect message type");
                    return false;
                }
                // C and O messages carry no start time. With resultType 0 the method returns right
                // after the time is set, without checking controls; in split mode such messages
                // are rejected.
                bool startTimeAvailable = true;
                if (messageType == "C" || messageType == "O")
                {
                    startTimeAvailable = false;
                }

                result.cardNo = Convert.ToInt32(tableOriginal[FIELD_CARD_NO]);

                // If the observer returns null, the next line throws, and the catch returns false
                // with cardNotFound still false.
                personContent = _observer.GetPersonContentByCard(result.cardNo);
                Person competitor = personContent.Person;

                if (competitor == null)
                {
                    Log("CalculateResult", "competitor is null. card " + result.cardNo);
                    cardNotFound = true;
                    return false;
                }
                // A non-empty Error from the lookup is logged and ends the calculation.
                if (personContent.Error != "")
                {
                    Log("CalculateResult", personContent.Error);
                    return false;
                }

                Category category = personContent.Category;
                string categoryname = personContent.CategoryName;
                Course course = personContent.Course;

                bool isPoolCompetition = false;
                // TimingMode 2 is treated as pool mode. A missing start time becomes zero, and
                // with resultType 0 the result is the card's last time rather than finish minus
                // start.
                if (category.TimingMode == 2)
                {
                    isPoolCompetition = true;
                }

                // initialize results
                result.personId = competitor.Id;
                result.categoryId = category.Id;
                result.subcategoryId = competitor.SubCategoryId;
                result.name = competitor.Name;
                result.objectStatus = 1; // uusi maalirekisteröinti

                Controlpoint finalControlpoint = course.ControlPoints.Values[course.ControlPoints.Count - 1];

                /**** COMMON PART 2 (before class separation) ****/

                if (result.badgeData == "")
                    return false;

                int resultTime = 0;
                int lastTimeInCard = 0;

                {	// find last punch and check validity of punch codes
                    // Scans every code/time pair. lastTimeInCard ends as the converted time of the
                    // last pair whose code belongs to any control on the course. Codes of 0 or
                    // below, and codes on no control, are ignored. For example, with pairs
                    // (31,t1),(45,t2),(77,t3) where only 31 and 45 are on the course, the result
                    // is t2.
                    for (int i = FIELD_FIRST_RESULT; i < tableOriginal.Length; i += 2)
                    {
                        // Convert.ToInt32 throws on a non-numeric field, and the catch below turns
                        // that into false.
                        int punchCode = Convert.ToInt32(tableOriginal[i]);

                        if (punchCode > 0)
                        {
                            foreach (Controlpoint cp in course.ControlPoints.Values)
                            {
                                if (cp.Punchcodes.Contains(punchCode))
                                {
                                    lastTimeInCard = CalculationsHandler.ConvertPunchTime(tableOriginal[i + 1], _punchTimesAreInAccuracy, _timingAccuracy);
                                    break;
                                }
                            }
                        }
                    }
                }

                TimeSpan finishLineTime;
                // Field 5, the card reading time, is used as the finish-line time; if it cannot be
                // parsed, the calculation fails.
                if (!GetCardReadingTime(out finishLineTime, tableOriginal))
                {
                    Log("CalculateResult", "Can't parse card reading time");
                    return false;
                }

                {	// start process the results
                    PersonTeamData personTeamData = null;
                    Team competitorsTeam;

                    // For relays this fills the leg, the relay-change number and the team label,
                    // and decides the start time for the leg.
                    if (personContent.CompetitionType == (int)RaceTypeEnum.Relay)
                    {
                        personTeamData = personContent.PersonTeamData;
                        result.leg = personTeamData.LegNo;

                        // relayChange equals the leg number except on the last leg: leg 3 of 3
                        // gives 0, and leg 1 of 3 gives 1.
                        result.relayChange = result.leg;
                        if (result.leg == personTeamData.LegPersonIds.Count)
                        {
                            // this is the last leg
                            result.relayChange = 0;
                        }
                        competitorsTeam = personContent.PersonsTeam;

                        // Zero numbers are left out of the label: CompNo 12, ClubName "Club" and
                        // TeamNo 2 give "12 Club2", while CompNo 0 gives "Club2".
                        if (competitorsTeam.CompNo > 0)
                        {
                            result.team = competitorsTeam.CompNo.ToString() + " ";
                        }
                        result.team += competitorsTeam.ClubName;
                        if (competitorsTeam.TeamNo > 0)
                        {
                            result.team += competitorsTeam.TeamNo.ToString();
                        }

                        // The first-leg runner's in-memory start time is overwritten with the
                        // first start time of the category's first subcategory, and
                        // result.startTime gets it in whole seconds.
                        if (personTeamData.LegPersonIds[0] == competitor.Id)
                        {
                            competitor.StartTime = category.SubCategories.Values[0].FirstStartTime;
                            result.startTime = Convert.ToInt32(competitor.StartTime.Value.TotalSeconds);
                        }
                        else
                        {
                            // A later leg needs a start time already set through an earlier
                            // handover, except in pool mode.
                            if (!isPoolCompetition && !competitor.StartTime.HasValue)
                            {
                                // edellinen joukkueenjäsen ei ole leimannut korttiaan. Lopputulosta ei voida laskea.
                                Log("CalculateResult", string.Format("Lopputulosta ei voida laskea. Henkilölle {0} ei ole saatu asetettua lähtöaikaa", competitor.ToString()));
                                return false;
                            }
                        }
                    }

                    if (!competitor.StartTime.HasValue)
                    {
                        if (isPoolCompetition)
                        {
                            // When using pool competition mode, the start time can have an empty value
                            competitor.StartTime = new TimeSpan(0, 0, 0);
                        }
                        else
                        {
                            Log("CalculateResult", string.Format("henkilöllä {0} ei ole lähtöaikaa", competitor.ToString()));
                            return false;
                        }
                    }

                    // Both times are converted to timing-accuracy units, so the differences below
                    // are in those units.
                    int startTime = CalculationsHandler.GetTime(competitor.StartTime.Value, _timingAccuracy);
                    int finishTime = CalculationsHandler.GetTime(finishLineTime, _timingAccuracy);

                    // When no punch matched, a C message outside pool mode is still accepted, with
                    // lastTimeInCard forced to 1; anything else is rejected.
                    if (lastTimeInCard < 1)
                    {
                        if (messageType == "C" && !isPoolCompetition)
                        {	// Radio unit has accepted card without scanning, card must be scanned manually
                            lastTimeInCard = 1;
                        }
                        else
                        {
                            Log("CalculateResult", string.Format("lastTimeInCard = {0}", lastTimeInCard));
                            return false;
                        }
                    }

                    // resultType 0 takes the result from the real clock as finish minus start.
                    // lastReadTime is the card's last time minus that result, which is the offset
                    // of the card clock.
                    if (result.resultType == 0)
                    {	// In this mode the radio unit reads finishing time, its time is free. There is no start time or punches. The unit works as in timing relay baton.
                        // Radio unit keeps its time, calculate the difference in punch times. No pos_start:ing time needed.
                        int totalTime = lastTimeInCard;

                        if (totalTime == 0)
                        {	// Tulkittava vääriksi
                            Log("CalculateResult", "totalTime zero");
                            return false;
                        }

                        int lastReadTime = 0;
                        if (isPoolCompetition)
                        {
                            resultTime = totalTime;
                        }
                        else
                        {
                            resultTime = (finishTime - startTime);
                            // Handles a finish after midnight: with start 85800 and finish 600,
                            // the result is 600 + D − 85800, where D is what GetDay returns; if D
                            // were 86400, that gives 1200.
                            if (finishTime < startTime)
                            {   // Rover day is from zero hour to new day zero hour, convert to time from zero
                                int day = CalculationsHandler.GetDay(_timingAccuracy);
                                resultTime = finishTime + day - startTime;
                            }
                            // Timing is started from start time
                            lastReadTime = totalTime - resultTime;
                        }


                        if (resultTime < 0)
                        {
                            Log("CalculateResult", string.Format("resultTime = {0}", resultTime));
                            return false;
                        }

                        result.time = resultTime;
                        result.status = 1;	// OK

                        // Without a start time (C or O), the result stands once its time is known,
                        // with no check of controls.
                        if (!startTimeAvailable)
                        {
                            return true;
                        }

                        int missedControls = 0;

                        int previousTime = 0;
                        int differences = 0;
                        int correctionTime = 0;

                        int currentBeginIx = FIELD_FIRST_RESULT;
                        // Controls are matched in course order, and the search for each one
                        // resumes after the punch matched for the previous one. So with course A,B
                        // and punches B,A, A matches the second pair, B is then not found, and one
                        // missed control sets status 4.
                        for (int cpIx = 0; cpIx < course.ControlPoints.Count; cpIx++)
                        {
                            Controlpoint controlpoint = course.ControlPoints.Values[cpIx];

                            bool controlOk = false;

                            for (int punchIx = currentBeginIx; punchIx < tableOriginal.Length; punchIx += 2)
                            {
                                int punchCode = Convert.ToInt32(tableOriginal[punchIx]);

                                // Codes 99 and 0 never match a control.
                                if (punchCode != 99 && punchCode != 0 && controlpoint.Punchcodes.Contains(punchCode))
                                {
                                    Course.ControlpointInfo controlpointInfo = course.ControlpointInfos.Values[cpIx];

                                    // For controls with IsMeaningful below 1, the time taken to
                                    // reach them is added to differences. Outside pool mode the
                                    // first control is measured against lastReadTime, the
                                    // card-clock offset. Other controls are measured against
                                    // previousTime, but only once a previous time is known or at
                                    // index 0 in pool mode.
                                    if (controlpointInfo.IsMeaningful < 1)
                                    {
                                        // Leimaaminen ei ole merkityksellinen
                                        // Erotusajat lasketaan erilleen, joitta niitä voidaan korjata, jos rastilla ei ole estetty korjaamaan erotusaikoja.
                                        if (cpIx == 0 && !isPoolCompetition)
                                        {
                                            // Aikaeromenetelmää käytettäessä ensimmäinen ei-merkityksellinen rasti ylikirjoitetaan
                                            // kortinlukuajalla, muuten se sotkee erotusaikalaskentaa. (2007-10-04)
                                            differences += CalculationsHandler.ConvertPunchTime(tableOriginal[punchIx + 1], this._punchTimesAreInAccuracy, _timingAccuracy) - lastReadTime;
                                        }
                                        else if (previousTime > 0 || cpIx == 0)
                                        {
                                            differences += CalculationsHandler.ConvertPunchTime(tableOriginal[punchIx + 1], this._punchTimesAreInAccuracy, _timingAccuracy) - previousTime;
                                        }
                                    }
                                    // rastien lippuluvut:
                                    //these codes read all punches / previous
                                    int currentFlag;
                                    int previousFlag;
                                    // Walks every pair from the search start up to the matched
                                    // punch. previousTime ends as the time of the last pair whose
                                    // code is not 99 or 0, which is the matched punch's own time.
                                    for (currentFlag = currentBeginIx; currentFlag <= punchIx; currentFlag += 2)
                                    {
                                        previousFlag = Convert.ToInt32(tableOriginal[currentFlag]);
                                        if (previousFlag != 99 && previousFlag != 0)
                                        {
                                            correctionTime = CalculationsHandler.ConvertPunchTime(tableOriginal[currentFlag + 1], this._punchTimesAreInAccuracy, _timingAccuracy);
                                            previousTime = correctionTime;
                                        }

                                    }
                                    controlOk = true;

                                    // The next control's search starts at the pair after this
                                    // match, which enforces course order.
                                    currentBeginIx = punchIx + 2;
                                    break;
                                }
                            }

                            if (!controlOk)
                            {
                                missedControls++;
                                result.status = 4;	// Virheellinen
                            }
                        }

                        resultTime -= differences;
                        // if competitor punches control punches in missed order. calculate penalty
                        if (category.Penalty > 0)
                        {
                            result.penalty = missedControls * category.Penalty;
                            result.time += result.penalty * (1000 / (int)_timingAccuracy);	// Penalty is added to result time here, penalty is saved separately
                            result.status = 1;

                        }

                        // Is next leg person available
                        if (personContent.NextLegPerson != null)
                        {
                            Person nextPerson = personContent.NextLegPerson;
                            if (nextPerson != null)
                            {
                                SetStartTimeToNextLeg(result, personContent, finishLineTime, nextPerson);
                            }
                            else
                            {
                                Log("CalculateResult", "Could not find next leg person");
                            }
                        }
                    }
                    else
                    {	// In split mode the total time is the punch time of the last punch
                        // Radio unit has time differenec from the actual time, calculate the total time
                        if (!startTimeAvailable)
                        {
                            Log("CalculateResult", "No punches available");
                            return false;
                        }

                        // In split mode the card clock may differ from real time. differences is
                        // lastTimeInCard minus the real elapsed time, and every online-point punch
                        // time is shifted by it. For example, a real time of 4800 and a last card
                        // time of 5000 give 200, so a card punch at 3000 becomes a split of 2800.
                        resultTime = finishTime - startTime;
                        if (finishTime < startTime)
                        {   // Rover day is from zero hour to new day zero hour, convert to time from zero
                            int day = CalculationsHandler.GetDay(_timingAccuracy);
                            resultTime = finishTime + day - startTime;
                        }
                        int differences = lastTimeInCard - resultTime;

                        // Splits are numbered from 1 in course order, and only controls with
                        // IsOnlinepoint above 0 produce one. result.time and resultName end up
                        // taken from the last such control that matched.
                        result.splitTimes = new ArrayList();
                        int splitTimeSeq = 1;

                        int thisBeginIx = FIELD_FIRST_RESULT;

                        for (int cpIx = 0; cpIx < course.ControlPoints.Count; cpIx++)
                        {
                            Controlpoint controlpoint = course.ControlPoints.Values[cpIx];

                            bool controlOk = false;

                            for (int punchIx = thisBeginIx; punchIx < tableOriginal.Length; punchIx += 2)
                            {
                                int punchCode = Convert.ToInt32(tableOriginal[punchIx]);

                                if (punchCode != 99 && punchCode != 0 && controlpoint.Punchcodes.Contains(punchCode))
                                {
                                    // Only interested in control-point differences
                                    if (course.ControlpointInfos.Values[cpIx].IsOnlinepoint > 0)
                                    {
                                        int correctionTime = CalculationsHandler.ConvertPunchTime(tableOriginal[punchIx + 1], _punchTimesAreInAccuracy, _timingAccuracy) - differences;
                                        result.time = correctionTime;		// The last punch is the total time

                                        SplitTime splitTime = new SplitTime(splitTimeSeq, controlpoint.Id, correctionTime);
                                        result.splitTimes.Add(splitTime);
                                        splitTimeSeq++;
                                        result.resultName = course.ControlpointInfos.Values[cpIx].OnlinepointName;
                                    }

                                    thisBeginIx = punchIx + 2;
                                    controlOk = true;
                                    break;
                                }
                            }

                            // Checking stops at the first control not found, so splits and time
                            // cover only the controls reached before it; status is not changed
                            // here.
                            if (!controlOk)
                            {
                                break;      // Stop check if competitor is not OK or if this is scanning station
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Log("CalculateResult", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Uses the same splitting as ParseCardNo but does no header check.
        /// </summary>
        private string[] GetEmitFields(OnlineResult result)
        {
            string messageBody = result.badgeData.Replace("\"", "");
            return messageBody.Split(',');
        }

        /// <summary>
        /// Parses field 5 with the fi-FI culture, rounds it to the timing accuracy and keeps only
        /// the time of day. On failure it returns false and TimeSpan.MinValue; a badge with fewer
        /// than six fields throws instead.
        /// </summary>
        private bool GetCardReadingTime(out TimeSpan readingTime, string[] emitFields) 
        {
            string finishLineTimeString = emitFields[FIELD_CARD_READ_TIME];
            DateTime readingDateTime;
            if (!DateTime.TryParse(finishLineTimeString, new System.Globalization.CultureInfo("fi-FI"), System.Globalization.DateTimeStyles.None, out readingDateTime))
            {
                readingTime = TimeSpan.MinValue;
                return false;
            }

            // Lähtöaika tulee radiolta sekunnin tarkkuudella, eikä ole ilmoitettu esim. puoli yhdeltätoista
            readingDateTime = CalculationsHandler.Round(readingDateTime, _timingAccuracy);
            readingTime = readingDateTime.TimeOfDay;
            return true;
        }

        /// <summary>
        /// Records the handover only in result.updatePersonId and result.updateStartTime, in whole
        /// seconds; the Person itself is not changed. A null argument makes it return without doing
        /// anything.
        /// </summary>
        private static void SetStartTimeToNextLeg(OnlineResult result, PersonContent personContent, TimeSpan finishLineTime, Person nextLegPerson)
        {
            if (nextLegPerson == null || personContent == null || result == null)
            {
                return;
            }

            Category category = personContent.Category;

            // Writes the handover when the next leg has no start time yet, or when the category
            // has a leg finish end time later than this finish.
            if (!nextLegPerson.StartTime.HasValue 
                || (category.s_LegFinishEndTime != "" 
                && category.LegFinishEndTime > finishLineTime))
            {   // Edellinen kilpailija ei ole vielä antanut kuittausta.
                result.updatePersonId = nextLegPerson.Id;
                result.updateStartTime = Convert.ToInt32(finishLineTime.TotalSeconds);

                return;
            }
            
            // Otherwise it writes only when that end time is set, earlier than both this finish
            // and the competition start, and the finish is after the competition start; in every
            // other case the next leg keeps its existing start time.
            if(category.s_LegFinishEndTime != "" 
                && category.LegFinishEndTime < finishLineTime
                && category.LegFinishEndTime < personContent.CompetitionStarttime
                && finishLineTime > personContent.CompetitionStarttime
                )
            {
                    result.updatePersonId = nextLegPerson.Id;
                    result.updateStartTime = Convert.ToInt32(finishLineTime.TotalSeconds);
            }
                
        }

        #endregion


    }
}
