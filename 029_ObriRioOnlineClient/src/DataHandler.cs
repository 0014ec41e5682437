/*
 * Polls a folder for timing-card read files, turns each into a result with competitor, course,
 * time, penalty, split and relay data, then writes it back to the same folder and passes it to an
 * observer. Begin is the only entry point: it loops forever, and for each read it either sends a
 * test read to the observer, drops a read whose card was already handled, or runs CalculateResult
 * and then saves. A relay result that fails to calculate can still give the next leg runner a
 * start time through TrySetStartTimeToNextCompetitorIfRelay. Card data is a comma-separated string
 * with fixed header fields followed by pairs of punch code and punch time. Times are turned into
 * the competition's timing accuracy through the CalculationsHandler helpers, and the log output is
 * capped by a shared counter.
 */
using System;
using System.Linq;
using System.Threading;
using System.Collections;
using System.IO;

namespace ObriRio.OnlineClient
{
    /// <summary>
    /// Carries an error text or exception for online processing events; both default to empty or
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
        /// Folder that is both scanned for incoming *.uml reads and checked for *.wml and *.xml
        /// files when finding duplicates; saved results are written under this path too.
        /// </summary>
        private string _pollPath = "";
        /// <summary>
        /// Supplies the test-read switch and the person lookup by card, and receives every result.
        /// Begin reads it for each file, so it must be set before Begin runs.
        /// </summary>
        private INewOnlineResultObserver _observer;
        /// <summary>
        /// Unit in which start, reading, result and split times are expressed; it is passed to
        /// every GetTime, GetDay, Round and ConvertPunchTime call.
        /// </summary>
        private DataAccessLayer.Competition.TimingAccuracy
            _timingAccuracy;
        /// <summary>
        /// Unit of the raw punch times stored in the card; ConvertPunchTime converts from it into
        /// _timingAccuracy.
        /// </summary>
        private DataAccessLayer.Competition.TimingAccuracy
            _punchTimesAreInAccuracy;

        private UtilityClasses.ILogProvider _log;
        /// <summary>
        /// Counts calls to Log so that output stops after about ten thousand messages; it is never
        /// reset.
        /// </summary>
        private int _logCounter;

        public DataHandler(string pollPath, 
            DataAccessLayer.Competition.TimingAccuracy timingAccuracy,
            DataAccessLayer.Competition.TimingAccuracy punchTimesAreInAccuracy,
            INewOnlineResultObserver observer, 
            UtilityClasses.ILogProvider log)
        {
            _pollPath = pollPath;
            _timingAccuracy = timingAccuracy;
            _punchTimesAreInAccuracy = punchTimesAreInAccuracy;
            _observer = observer;
            _log = log;
        }

        /// <summary>
        /// Each call adds one to the counter until it passes 10000, after which calls return at
        /// once. The call that brings the counter to exactly 10000 writes a stop notice in place of
        /// its own message. With no log provider nothing is written, but the counter still grows.
        /// </summary>
        private void Log(string method, string message)
        {
            if (_logCounter > 10000)
            {
                return;
            }
            _logCounter++;
            if (_logCounter == 10000)
            {
                if (_log != null)
                {
                    _log.FireLog("DataHandler stopping logging");
                }
                return;
            }
            if (_log != null)
            {
                _log.FireLog("DataHandler::" + method + "(): " + message);
            }
        }

        /// <summary>
        /// Blocks the calling thread for good, so it has to run on its own thread. The order inside
        /// the loop matters: a file is deleted before its result is saved and passed on. If an
        /// exception is thrown while a listing is being handled, the rest of that listing is
        /// skipped. Any file that was not yet deleted shows up again on the next poll.
        /// </summary>
        public void Begin()
        {
            while (true)
            {
                // Waits 100 ms between scans so the loop does not spin while the folder is empty.
                Thread.Sleep(100);
                try
                {
                    string[] files = Directory.GetFiles(
                            _pollPath, "*.uml");
                    if (files != null && files.Length != 0)
                    {
                        foreach (string filepath in files)
                        {
                            UtilityClasses.OnlineResult result 
                                = UtilityClasses.OnlineResult.
                                Deserialize(filepath);
                            // In test-read mode only the card number is parsed and reported; no
                            // result is calculated or saved.
                            if (_observer.TestRead)
                            {
                                try
                                {
                                    File.Delete(filepath);
                                }
                                catch
                                {
                                }
                                ParseCardNo(ref result);
                                _observer.TestCard(result);
                                continue;
                            }
                            // Reads of a card already seen at this control point are deleted
                            // without producing a new result.
                            if (HasCardAlreadyBeenHandled(result))
                            {
                                try
                                {
                                    File.Delete(filepath);
                                }
                                catch
                                {
                                }
                                continue;
                            }
                            CalculationManager.PersonContent personContent;
                            // Found competitor & course info, tries to
                            // calculate result
                            if (!CalculateResult(result, out personContent))
                            {
                                // CalculateResult returns false on any error. A relay runner whose
                                // result cannot be calculated can still set the next leg's start
                                // time from the card reading time, as long as the person lookup
                                // was reached.
                                TrySetStartTimeToNextCompetitorIfRelay(result, personContent);
                            }
                            try
                            {
                                File.Delete(filepath);
                            }
                            catch
                            {
                            }
                            // Saved even when the calculation failed, so the error code set by
                            // CalculateResult travels with the result.
                            result.SaveAsReadyForDatabase(_pollPath, result.cardNo, result.controlpoint);
                            _observer.NewResult(result);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log("Begin", ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns false without touching the disk for cards flagged as readable multiple times, or
        /// when the card number is below zero after parsing. Otherwise it reports a duplicate if a
        /// .wml or .xml file for the same card and control point already exists in the poll folder.
        /// </summary>
        private bool HasCardAlreadyBeenHandled(UtilityClasses.OnlineResult result)
        {
            if (result.cardCanBeReadMultipleTimes)
            {
                return false;
            }
            ParseCardNo(ref result);
            if (result.cardNo < 0)
            {
                return false;
            }
            if (FilesExist(result.cardNo, result.controlpoint, "wml"))
            {
                return true;
            }
            if (FilesExist(result.cardNo, result.controlpoint, "xml"))
            {
                return true;
            }
            return false;
        }

        private bool FilesExist(int cardNo, string controlpoint, string extension)
        {
            // For example, card 12345 at control point "F" gives the pattern "12345_F_*.wml".
            string searchPattern = cardNo + "_" + controlpoint + "_*." +
                extension;
            string[] filesArray = Directory.GetFiles(_pollPath, searchPattern);
            if (filesArray != null && filesArray.Any())
            {
                return true;
            }
            return false;
        }

        private void TrySetStartTimeToNextCompetitorIfRelay(
            UtilityClasses.OnlineResult result, 
            CalculationManager.PersonContent personContent)
        {
            // Competition type 3 is handled as a relay elsewhere in this class as well, since it
            // is the case that fills leg and team fields.
            if (personContent != null &&
                personContent.CompetitionType == 3)
            {
                DataAccessLayer.Person nextLegPerson = personContent.NextLegPerson;
                if (nextLegPerson != null)
                {
                    // The reading time is parsed again here because the failed calculation may
                    // have stopped before reaching it.
                    string[] emitFields = GetEmitFields(result);
                    TimeSpan readingTime;
                    if (GetCardReadingTime(out readingTime, emitFields))
                    {
                        SetStartTimeToNextLeg(result, personContent, readingTime, nextLegPerson);
                    }
                }
            }
        }

        /// <summary>
        /// Badge data fields after quotes are removed and the string is split on commas: index 0 is
        /// the message type, 3 is the card number and 5 is the card reading time. Punches start at
        /// index 9 as pairs of code and time, so codes sit at 9, 11, 13 and so on, with each time
        /// in the next field.
        /// </summary>
        public static readonly int FIELD_MESSAGE_TYPE = 0;
        // INCLUDING MESSAGE_TYPE
        public static readonly int FIELD_CARD_NO = 3;
        // INCLUDING MESSAGE_TYPE
        public static readonly int FIELD_CARD_READ_TIME = 5;

        // 0-based index of the first emit field in badge data
        public static readonly int FIELD_FIRST_RESULT = 9; 

        /// <summary>
        /// Sets result.cardNo only for message types X, C, O or S with a numeric card field. On any
        /// other type, a short record or a non-numeric number, cardNo keeps the value it already
        /// had, and exceptions are swallowed.
        /// </summary>
        private void ParseCardNo(ref UtilityClasses.OnlineResult result)
        {
            try
            {
                string[] emitFields = null;
                emitFields = result.badgeData.Replace("\"", "").Split(',');
                string messageType = emitFields[FIELD_MESSAGE_TYPE];
                if (messageType != "X"
                    && messageType != "C"
                    && messageType != "O"
                    && messageType != "S")
                {
                    Log("ParseCardNo", "Incorrect message type");
                    return;
                }
                result.cardNo = Convert.ToInt32(emitFields[FIELD_CARD_NO]);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true when the result is filled in and false after setting an error code.
        /// personContent is assigned as soon as the lookup succeeds, so the caller can use it even
        /// after a later failure. Finish results (resultType 0) give the total time, missing
        /// controls and penalties. Other result types give a single online split time.
        /// </summary>
        private bool CalculateResult(UtilityClasses.OnlineResult result, out CalculationManager.PersonContent personContent)
        {
            personContent = null;
            try
            {
                string[] emitFields = GetEmitFields(result);
                string messageType = emitFields[FIELD_MESSAGE_TYPE];
                if (messageType != "X"
                    && messageType != "C"
                    && messageType != "O"
                    && messageType != "S")
                {
                    Log("CalculateResult", "Incorrect message type");
                    result.SetErrorCode(UtilityClasses.OnlineResult.
                                OnlineResultError.UnknownError);
                    return false;
                }
                // Only X messages carry punches to walk through; C, O and S finish early once
                // their times are known.
                bool isCardCalc = true;
                if (messageType == "C"
                    || messageType == "O"
                    || messageType == "S")
                {
                    isCardCalc = false;
                }

                result.cardNo = Convert.ToInt32(emitFields[FIELD_CARD_NO]);
                // A null lookup result makes the next line throw, and that ends in the catch below
                // with INCORRECT_MESSAGE.
                personContent = _observer.GetPersonContentByCard(
                    result.cardNo);
                DataAccessLayer.Person competitor = personContent.Person;

                if(competitor == null)
                {
                    Log("CalculateResult", "competitor is null. card " + 
                        result.cardNo.ToString());
                    result.SetErrorCode(UtilityClasses.OnlineResult.
                        OnlineResultError.NoCompetitiorFoundWithCardNumber);
                    return false;
                }

                if (personContent.Error != "")
                {
                    Log("CalculateResult", personContent.Error);
                    result.SetErrorCode(UtilityClasses.OnlineResult.
                                OnlineResultError.UnknownError);
                    return false;
                }

                DataAccessLayer.Category category = personContent.Category;
                DataAccessLayer.Course course = personContent.Course;
                // Timing mode 2 takes the time stored in the card as the result, in place of
                // reading time minus start time.
                bool resultIsTotalTime = category.TimingMode == 2;

                result.personId = competitor.Id;
                result.categoryId = category.Id;
                result.subcategoryId = competitor.SubCategoryId;
                result.name = competitor.Name;
                result.objectStatus = 1;

                DataAccessLayer.Controlpoint lastControlpoint =
                    course.ControlPoints.Values[
                        course.ControlPoints.Count - 1];

                if (result.badgeData == "")
                {
                    Log("CalculateResult", "No badge data");
                    result.SetErrorCode(UtilityClasses.OnlineResult.
                        OnlineResultError.UnknownError);
                    return false;
                }

                int resultTime = 0;

                int lastTimeInCard = GetLastTimeInCard(emitFields, course);

                TimeSpan readingTime;
                if (!GetCardReadingTime(out readingTime, emitFields))
                {
                    Log("CalculateResult", "Can't parse card reading time");
                    result.SetErrorCode(UtilityClasses.OnlineResult.
                        OnlineResultError.UnknownError);
                    return false;
                }
                if (personContent.CompetitionType == 3)
                {
                    DataAccessLayer.PersonTeamData personsTeamData =
                        personContent.PersonTeamData;
                    result.leg = personsTeamData.LegNo;
                    // relayChange holds the leg number, except on the last leg, where it is 0. For
                    // example, with three leg persons, leg 2 gives relayChange 2 and leg 3 gives
                    // 0.
                    result.relayChange = result.leg;
                    if (result.leg == personsTeamData.LegPersonIds.Count)
                    {
                        result.relayChange = 0;
                    }

                    DataAccessLayer.Team team = personContent.PersonsTeam;
                    // Builds the team label from its parts. CompNo 12, club "Club" and TeamNo 2
                    // give "12 Club2", and the numbers are left out when they are zero or below.
                    if (team.CompNo > 0)
                    {
                        result.team = team.CompNo.ToString() + " ";
                    }
                    result.team += team.ClubName;
                    if (team.TeamNo > 0)
                    {
                        result.team = result.team + team.TeamNo.ToString();
                    }

                    // The first leg runner always starts at the first subcategory's first start
                    // time, and this overwrites any start time the person already had. Later legs
                    // must already have a start time, set by an earlier leg's finish, unless the
                    // category uses total time.
                    if (personsTeamData.LegPersonIds[0] == competitor.Id)
                    {
                        competitor.StartTime =
                            category.SubCategories.Values[0].FirstStartTime;
                        result.startTime = Convert.ToInt32(
                            competitor.StartTime.Value.TotalSeconds);
                    }
                    else if (!resultIsTotalTime && competitor.StartTime == null)
                    {
                        Log("CalculateResult", string.Format("Lopputulosta ei voida laskea. Henkilölle {0} ei ole saatu asetettua lähtöaikaa", competitor));
                        result.SetErrorCode(UtilityClasses.OnlineResult.
                            OnlineResultError.NoStartTime);
                        return false;
                    }
                }

                // In total-time mode a missing start time is taken as midnight, so the start-time
                // arithmetic below can still run.
                if (competitor.StartTime == null)
                {
                    if (resultIsTotalTime)
                    {
                        competitor.StartTime = new TimeSpan(0, 0, 0);
                    }
                    else
                    {
                        Log("CalculateResult", string.Format("henkilöllä {0} ei ole lähtöaikaa", competitor));
                        result.SetErrorCode(UtilityClasses.OnlineResult.
                            OnlineResultError.NoStartTime);
                        return false;
                    }
                }

                int startTimeInSeconds =
                    CalculationManager.CalculationsHandler.
                    GetTime(competitor.StartTime.Value, _timingAccuracy);
                int clockTimeInSeconds =
                    CalculationManager.CalculationsHandler.
                    GetTime(readingTime, _timingAccuracy);

                if (messageType == "S")
                {
                    lastTimeInCard = 1; // the result model uses lastTimeInCard to calc result time. As the lib already calculates it, using value of 1.
                }

                // A C message without card time is accepted with a placeholder of 1 when the
                // result comes from the clock. Every other case without a usable card time is
                // rejected.
                if (lastTimeInCard < 1)
                {
                    if (messageType == "C" && !resultIsTotalTime)
                    {
                        lastTimeInCard = 1;
                    }
                    else
                    {
                        Log("CalculateResult", String.Format("aika kortilta? ei tuettu vielä. card = {0}, lastTimeInCard = {1}", result.cardNo, lastTimeInCard));
                        result.SetErrorCode(UtilityClasses.OnlineResult.
                            OnlineResultError.NotSupported);
                        return false;
                    }
                }

                if (result.resultType == 0)
                {
                    // The result time starts as the last punch time found in the card that belongs
                    // to the course, already converted to timing accuracy.
                    int totalTime = lastTimeInCard;
                    if (totalTime == 0)
                    {
                        Log("CalculateResult", "totalTime zero");
                        result.SetErrorCode(UtilityClasses.OnlineResult.
                            OnlineResultError.UnknownError);
                        return false;
                    }
                    int startDelay = 0;
                    if (resultIsTotalTime)
                    {
                        resultTime = totalTime;
                    }
                    else
                    {
                        // The result is the reading time minus the start time, both in timing
                        // accuracy units.
                        resultTime = clockTimeInSeconds - startTimeInSeconds;
                        if (clockTimeInSeconds < startTimeInSeconds)
                        {
                            // A reading earlier than the start is taken as passing midnight, and
                            // one day from GetDay is added. If GetDay returns 86400, a start of
                            // 85800 and a reading of 600 give 600 + 86400 - 85800 = 1200.
                            int day =
                                CalculationManager.
                                CalculationsHandler.
                                GetDay(_timingAccuracy);
                            resultTime = clockTimeInSeconds + day - 
                                startTimeInSeconds;
                        }
                        // Offset between the card's own time and the clock-based time. It is used
                        // below to move the first non-meaningful control's punch onto the clock
                        // scale.
                        startDelay = totalTime - resultTime;
                    }
                    if (resultTime < 0)
                    {
                        Log("CalculateResult", String.Format(
                            "resultTime = {0}", resultTime));
                        result.SetErrorCode(UtilityClasses.OnlineResult.
                                OnlineResultError.UnknownError);
                        return false;
                    }
                    result.time = resultTime;
                    result.status = 1;
                    // The next leg's start time is set here on success, and by the caller after a
                    // failure.
                    if (personContent.NextLegPerson != null)
                    {
                        DataAccessLayer.Person nextLegPerson = 
                            personContent.NextLegPerson;
                        if (nextLegPerson != null)
                        {
                            SetStartTimeToNextLeg(result, personContent, 
                                readingTime, nextLegPerson);
                        }
                        else
                        {
                            Log("CalculateResult", 
                                "Could not find next leg person");
                        }
                    }

                    if (!isCardCalc)
                    {
                        // Relay legs and overall times, no card read
                        return true;
                    }
                    // Counts course controls that had no matching punch. Each one sets status 4
                    // and feeds the penalty.
                    int punchedControlpoints = 0;
                    
                    // Sum of time spent on legs ending at non-meaningful controls. It is taken off
                    // the result time below.
                    int mistakento1msISOMTA = 0;
                    int prevPunchTime = 0;
                    int fieldIndex = FIELD_FIRST_RESULT;
                    // Course controls are matched in course order, and each search starts after
                    // the last matched punch, so punches must follow the course order. Codes 0 and
                    // 99 are never matched.
                    for (int i = 0; i < course.ControlPoints.Count; i++)
                    {
                        DataAccessLayer.Controlpoint cp =
                                course.ControlPoints.Values[i];
                        bool punchedControl = false;
                        for(int j = fieldIndex; j < emitFields.Length; j+=2)
                        {
                            int punchCode = Convert.ToInt32(
                                        emitFields[j]);
                            if (punchCode != 99
                            && punchCode != 0
                            && cp.Punchcodes.Contains(punchCode))
                            {
                                if (course.ControlpointInfos.Values[i].
                                    IsMeaningful < 1)
                                {
                                    //This controlpoint is not meaningful
                                    if (i == 0 && !resultIsTotalTime)
                                    {
                                        // A non-meaningful first control, outside total-time mode,
                                        // takes off its punch time minus startDelay. This is the
                                        // time from the start to that control on the clock scale.
                                        mistakento1msISOMTA += 
                                            CalculationManager.
                                            CalculationsHandler.
                                            ConvertPunchTime(
                                                emitFields[j + 1],
                                                _punchTimesAreInAccuracy,
                                                _timingAccuracy) - startDelay;
                                    }
                                    else if (prevPunchTime > 0 || i == 0)
                                    {
                                        // A later non-meaningful control takes off the time since
                                        // the previous valid punch. This is only done once a
                                        // previous punch time is known, or at the first control in
                                        // total-time mode.
                                        mistakento1msISOMTA +=
                                            CalculationManager.CalculationsHandler.
                                            ConvertPunchTime(emitFields[j+1],
                                            _punchTimesAreInAccuracy,
                                            _timingAccuracy)- prevPunchTime;
                                    }
                                }
                                //Checking also controlpoints we have skipped
                                //We need to fill their punchcodes
                                for (int l = fieldIndex; l <= j; l+=2)
                                {
                                    // prevPunchTime ends up as the time of the last punch with a
                                    // code other than 0 or 99, up to and including the matched
                                    // one. Punches skipped over for unmatched controls are counted
                                    // too.
                                    int fillPunchCode = Convert.ToInt32(emitFields[l]);
                                    if (fillPunchCode != 99
                                        && fillPunchCode != 0)
                                    {
                                        prevPunchTime =
                                        CalculationManager.CalculationsHandler.
                                            ConvertPunchTime(
                                                emitFields[l + 1],
                                                _punchTimesAreInAccuracy,
                                                _timingAccuracy);
                                    }
                                }
                                punchedControl = true;
                                // The next control's search resumes after this code and time pair,
                                // so a punch cannot be used for two controls.
                                fieldIndex = j + 2;
                                break;
                            }
                        }
                        if (!punchedControl)
                        {
                            punchedControlpoints++;
                            result.status = 4;
                        }
                    }

                    // With no missed controls and no non-meaningful controls, the result time is
                    // unchanged.
                    result.time = resultTime - mistakento1msISOMTA;
                    
                    if (category.Penalty > 0)
                    {
                        // Course has penalty
                        result.penalty = punchedControlpoints * category.Penalty;
                        // The penalty is scaled by 1000 divided by the accuracy enum's integer
                        // value. If that value were 100, then 2 missed controls with a category
                        // penalty of 30 would give a penalty of 60 and add 600 to the time.
                        result.time += result.penalty * (1000 / (int)_timingAccuracy);
                        // Status 1 replaces the status 4 set for missed controls, so penalised
                        // runners count as accepted.
                        result.status = 1; // Penalty unsupported in result status
                    }
                    if (result.time <= 0)
                    {
                        Log("CalculateResult", string.Format("result.time <= 0", result.time));
                        result.SetErrorCode(UtilityClasses.OnlineResult.OnlineResultError.UnknownError);
                        return false;
                    }
                }
                else
                {
                    // Same clock-minus-start calculation as above, with the same wrap past
                    // midnight. It is used for both online splits and card splits.
                    resultTime = clockTimeInSeconds - startTimeInSeconds;
                    if (clockTimeInSeconds < startTimeInSeconds)
                    {
                        int day =
                            CalculationManager.
                            CalculationsHandler.
                            GetDay(_timingAccuracy);
                        resultTime = clockTimeInSeconds + day -
                            startTimeInSeconds;
                    }

                    if (!isCardCalc)
                    {
                        // For C, O and S messages the split belongs to the control point named in
                        // the result, matched on control code.
                        string controlCode = result.controlpoint;
                        DataAccessLayer.Controlpoint 
                            onlineControlpoint =
                            course.ControlPoints.Values.FirstOrDefault(cp => 
                            {
                                return cp.Controlcode == controlCode;
                            });
                        if (onlineControlpoint == null)
                        {
                                Log("CalculateResult", "onlineControlpoint is null");
                                result.SetErrorCode(UtilityClasses.OnlineResult.OnlineResultError.OnlinepointNotFound);
                                return false;
                        }

                        // splitIndex is the 1-based position of this control among the course's
                        // online points. If the control is not an online point, the loop ends with
                        // the count of all online points. The value stays 0 only when the course
                        // has no online points.
                        int splitIndex = 0;
                        foreach (DataAccessLayer.Course.ControlpointInfo cp in
                            course.ControlpointInfos.Values.Where(cp =>
                                cp.IsOnlinepoint > 0))
                        {
                            splitIndex++;
                            if (cp.Controlpoint.Id == onlineControlpoint.Id)
                            {
                                break;
                            }
                        }
                        if (splitIndex == 0)
                        {
                            Log("CalculateResult", "splitIndex is zero");
                            result.SetErrorCode(UtilityClasses.OnlineResult.OnlineResultError.ControlpointNotFound);
                            return false;
                        }

                        result.time = resultTime;
                        UtilityClasses.SplitTime st =
                            new UtilityClasses.SplitTime(splitIndex,
                                onlineControlpoint.Id, resultTime);
                        result.splitTimes.Add(st);
                        DataAccessLayer.Course.ControlpointInfo cpInfo = 
                            course.ControlpointInfos.Values.FirstOrDefault(i => 
                            {
                                return i.Controlpoint.Id == onlineControlpoint.Id;
                            });
                        if (cpInfo != null)
                        {
                            result.resultName = cpInfo.OnlinepointName;
                        }
                        return true;
                    }
                    
                    // Difference between the card's last punch time and the clock-based result
                    // time. Subtracting it puts each punch on the clock scale. For example, a last
                    // card time of 3600 and a result time of 3500 give 100, so a punch at 1800
                    // becomes a split of 1700.
                    int timeFromStartToFinish = lastTimeInCard - resultTime;
                    result.splitTimes = new ArrayList();
                    // Split indexes count only punched online points, starting at 1, in course
                    // order.
                    int prevSplitIndex = 1;
                    bool punched = false;

                    int fieldId = FIELD_FIRST_RESULT;
                    for (int i = 0; i < course.ControlPoints.Count; i++)
                    {
                        DataAccessLayer.Controlpoint cp =
                                course.ControlPoints.Values[i];
                        bool punchedControl = false;

                        for (int j = fieldId; j < emitFields.Length; j += 2)
                        {
                            int punchCode = Convert.ToInt32(
                                emitFields[j]);
                            if (punchCode != 99
                            && punchCode != 0
                            && cp.Punchcodes.Contains(punchCode))
                            {
                                punched = true;
                                // Only online points produce split times; other matched controls
                                // just move the search position forward.
                                if (course.ControlpointInfos.Values[i].
                                    IsOnlinepoint > 0)
                                {
                                    int punchTimeRemovedIfSuccessiveClock =
                                        CalculationManager.CalculationsHandler.
                                            ConvertPunchTime(
                                            emitFields[j + 1],
                                            _punchTimesAreInAccuracy,
                                            _timingAccuracy) - timeFromStartToFinish;
                                   

                                    UtilityClasses.SplitTime st =
                                        new UtilityClasses.SplitTime(prevSplitIndex,
                                            cp.Id, punchTimeRemovedIfSuccessiveClock);
                                    result.splitTimes.Add(st);

                                    // Each online split overwrites result.time and resultName, so
                                    // the last punched online point before a gap decides the
                                    // reported time.
                                    result.time =
                                        punchTimeRemovedIfSuccessiveClock;

                                    result.resultName =
                                        course.ControlpointInfos.Values[i].OnlinepointName;
                                    prevSplitIndex++;
                                }
                                fieldId = j + 2;
                                punchedControl = true;
                                break;
                            }
                        }
                        // Splits stop at the first control without a matching punch, so later
                        // punches produce no splits.
                        if (!punchedControl)
                        {
                            //Did not punch this control so breaking
                            break;
                        }
                    }

                    // A non-positive time means that no online split was produced, or that the
                    // last one came out at zero or below. Whether any control matched at all picks
                    // the error code.
                    if (result.time <= 0)
                    {
                        if (punched)
                        {
                            result.SetErrorCode(UtilityClasses.OnlineResult.OnlineResultError.ControlpointNotFound);
                        }
                        else
                        {
                            result.SetErrorCode(UtilityClasses.OnlineResult.OnlineResultError.SplitPointPunchesAreNotCorrect);
                        }
                        return false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log("CalculateResult", ex.Message);
                result.SetErrorCode(UtilityClasses.OnlineResult.OnlineResultError.UnknownError);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Scans every code and time pair in card order and keeps the time of the last one whose
        /// code belongs to any course control. It returns 0 when nothing matches, and the caller
        /// treats a value below 1 as having no card time.
        /// </summary>
        private int GetLastTimeInCard(string[] emitFields, DataAccessLayer.Course c)
        {
            int lastTimeInCard = 0;
            for (int i = FIELD_FIRST_RESULT; i < emitFields.Length; i += 2)
            {
                int punchCode = Convert.ToInt32(
                    emitFields[i]);
                if (punchCode > 0)
                {
                    //The finish controlpoint time is in here
                    foreach (DataAccessLayer.Controlpoint cp in
                         c.ControlPoints.Values)
                    {
                        if (cp.Punchcodes.Contains(punchCode))
                        {
                            lastTimeInCard =
                            CalculationManager.
                            CalculationsHandler.
                            ConvertPunchTime(emitFields[i + 1],
                            _punchTimesAreInAccuracy,
                            _timingAccuracy);
                            break;
                        }
                    }
                }
            }
            return lastTimeInCard;
        }

        private string[] GetEmitFields(UtilityClasses.OnlineResult result)
        {
            return result.badgeData.Replace("\"", "").Split(',');
        }

        private bool GetCardReadingTime(out TimeSpan readingTime, string[] emitFields)
        {
            // The reading time field is parsed into a date and time, rounded to the timing
            // accuracy, and reduced to its time of day. Times after midnight are therefore small
            // and are handled by the day wrap in CalculateResult.
            string readTimeString =
                emitFields[FIELD_CARD_READ_TIME];
            DateTime readTime;
            if (!UtilityClasses.Utilities.TryParseCardReadTime(readTimeString, out readTime))
            {
                Log("GetCardReadingTime", "Date Parsing Failed : (" + readTimeString + ")");
                // MinValue is returned only as a failure marker; callers check the return value
                // before using it.
                readingTime = TimeSpan.MinValue;
                return false;
            }

            readTime = CalculationManager.CalculationsHandler.Round(readTime, _timingAccuracy);
            readingTime = readTime.TimeOfDay;
            return true;
        }

        private static void SetStartTimeToNextLeg(UtilityClasses.OnlineResult result, CalculationManager.PersonContent personContent, TimeSpan finishLineTime, DataAccessLayer.Person nextLegPerson)
        {
            // Nothing happens unless all three objects are present. The start time is written only
            // into updatePersonId and updateStartTime on the result, in whole seconds of the
            // finish line time.
            if (nextLegPerson == null || personContent == null || result == null)
            {
                return;
            }

            DataAccessLayer.Category category =
                    personContent.Category;
            // A next leg runner without a start time always gets this finish time.
            if (nextLegPerson.StartTime == null)
            {
                result.updatePersonId = nextLegPerson.Id;
                result.updateStartTime =
                    Convert.ToInt32(finishLineTime.TotalSeconds);
            }
            else
            {
                //Check if we are earlier than previously set
                //startTime...
                if (category.s_LegFinishEndTime != "")
                {
                    // An existing start time is replaced only when the category has a leg finish
                    // end time set and this finish is before it.
                    if (category.LegFinishEndTime > finishLineTime)
                    {
                        //Finished before endtime, using that as
                        //a starttime for the next leg
                        result.updatePersonId = nextLegPerson.Id;
                        result.updateStartTime =
                            Convert.ToInt32(finishLineTime.TotalSeconds);
                    }
                    else if (category.LegFinishEndTime < finishLineTime
                        && category.LegFinishEndTime <
                        personContent.CompetitionStarttime
                        && finishLineTime >
                        personContent.CompetitionStarttime)
                    {
                        // Leg finish end time is before the competition startime, finish time is after competition start time.
                        // so the actual starttime is the competition start time which is preferrable as starttime to the end leg time
                        result.updatePersonId = nextLegPerson.Id;
                        // Also replaced when the finish comes after both the leg finish end time
                        // and the competition start time, while the end time itself is before the
                        // competition start. In every other case an existing start time is kept.
                        result.updateStartTime =
                            Convert.ToInt32(finishLineTime.TotalSeconds);
                    }
                }
            }
        }
    }
}
