/*
 * Rebuilds competitors' punch results for the rows exposed by an IContentProvider, either from an
 * external log file or by rerunning ResultsRecalculator. New results, status, penalty, result time
 * and card reading time are written back through that provider. ReadLog finds each row's card in a
 * comma-separated .txt log or an XML .bcp file and flattens the record into a string array, which
 * HandleEmitFields turns into a Results list with splits and penalties. ReadLog sets localDb and
 * timingAccuracy, which HandleEmitFields and RecalculatobriRioForRow then use; until then
 * timingAccuracy defaults to Seconds. Both entry points start at row 1, concatenate per-row
 * messages, and on an escaping exception call ClearNewResults and return its message with
 * exception set true.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;
using ObriRio.DataAccessLayer;
using ObriRio.CalculationManager;
using ObriRio.UtilityClasses;
using CommonTypes = ObriRio.DataAccessLayer.Competition;

namespace ObriRio.RepairClient
{
    public class ResultsManager
    {
        /// <summary>
        /// Access to the grid of rows being repaired. The bool argument of GetPerson and GetResults
        /// selects between two copies of a row's data, used as the methods below show.
        /// </summary>
        public interface IContentProvider
        {
            int GetRowsCount();
            Person GetPerson(int row, bool original);
            SortedList<int, Controlpoint> GetControlpoints(int row);
            int GetCurrentPenalty(int row);
            Results[] GetResults(int row, bool newResults);
            Dictionary<Controlpoint, bool> GetControlpointInfos(int row);
            Category GetCategory(int row);
            void SetNewResults(int row, List<Results> results);
            void SetNewStatus(int row, bool statusOk);
            void SetNewPenalty(int row, int penalty);
            void SetNewResultTime(int row, int time);
            void SetCardReadingTime(int row, DateTime time);
            void ShowNewResults();
            void ClearNewResults();
        }

        /// <summary>
        /// Column indices into a split card record: the card number, the card reading time, and the
        /// first punch code, after which codes and times alternate in pairs.
        /// </summary>
        private static readonly int FIELD_CARD_NO = 3;
        private static readonly int FIELD_CARD_READ_TIME = 5;
        private static readonly int FIELD_FIRST_RESULT = 9;
        private LocalCompetitionData localDb;
        private IContentProvider contentProvider;
        protected CommonTypes.TimingAccuracy timingAccuracy = CommonTypes.TimingAccuracy.Seconds;
        private ILanguageProvider langProvider;
        private ILogProvider log;

        public ResultsManager(IContentProvider contentProvider, ILanguageProvider langProvider, ILogProvider log)
        {
            this.contentProvider = contentProvider;
            this.langProvider = langProvider;
            this.log = log;
        }

        /// <summary>
        /// For every row from 1 the whole log file is reopened and scanned again. A .txt log is
        /// read line by line; a .bcp file holds one card, whose number is the file name.
        /// punchTimesAreInAccuracy gives the units of punch times in the log, while timingAccuracy
        /// taken from localDb is the unit used for results.
        /// </summary>
        public string ReadLog(String logFile, LocalCompetitionData localDb, CommonTypes.TimingAccuracy punchTimesAreInAccuracy, out bool exception)
        {
            this.localDb = localDb;
            this.timingAccuracy = localDb.timingAccuracy;
            exception = false;
            string retval = "";
            try
            {
                int rows = contentProvider.GetRowsCount();
                for (int row = 1; row < rows; row++)
                {
                    Person newPerson = contentProvider.GetPerson(row, true);
                    Person person = contentProvider.GetPerson(row, false);
                    
                    // The card number comes from the person returned with false, while messages
                    // use the name of the one returned with true.
                    int cardNo = person.CardNo;

                    if (logFile.EndsWith("txt"))
                    {
                        bool cardFoundButNoReader = false;
                        StreamReader reader = null;
                        string[] logLines = null;
                        try
                        {
                            // FileShare.ReadWrite lets the log be opened while another process
                            // still has it open for writing.
                            FileStream logFileStream = new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                            reader = new StreamReader(logFileStream, Encoding.Default);
                            
                            String line = null;
                            while ((line = reader.ReadLine()) != null)
                            {
                                // Only lines starting with a quoted X are records. Quotes are
                                // stripped before the split on commas.
                                if (line.StartsWith("\"X\""))
                                {
                                    try
                                    {
                                        line = line.Replace("\"", "");
                                        logLines = line.Split(',');
                                        int cardInLog = Convert.ToInt32(logLines[FIELD_CARD_NO]);
                                        if (cardInLog == cardNo)
                                        {
                                            // Scanning stops at the first record for this card
                                            // whose line contains ,250, anywhere, leaving logLines
                                            // set. A record for the card without it only sets the
                                            // flag, and scanning goes on.
                                            if (line.Contains(",250,"))
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                cardFoundButNoReader = true;
                                            }
                                        }
                                        // Clearing logLines after every non-stopping record, and
                                        // in the catch, means it is non-null after the loop only
                                        // when the break above was taken.
                                        logLines = null;
                                    }
                                    catch { logLines = null; };
                                }
                            }
                        }
                        catch { }
                        finally
                        {
                            if (reader != null) reader.Close();
                        }

                        if (logLines != null)
                        {
                            try
                            {
                                // Any exception inside HandleEmitFields becomes a message for this
                                // row, and the loop continues with the next row.
                                retval += HandleEmitFields(logLines, row, localDb, punchTimesAreInAccuracy, contentProvider.GetControlpointInfos(row));
                            }
                            catch (Exception ex)
                            {
                                retval += String.Format("\n{0} : Undefined error: {1}", newPerson.Name, ex.Message);
                            }
                        }
                        else
                        {
                            // A card that appeared only in records without ,250, gets a different
                            // message from a card that never appeared.
                            if(cardFoundButNoReader)
                                retval += String.Format(GetString("READER_NOT_FOUND2.Text"), newPerson.Name);
                            else
                                retval += String.Format(GetString("CARD_NOT_FOUND.Text"), newPerson.Name);
                        }
                    }
                    else if (logFile.EndsWith("bcp"))
                    {
                        try
                        {
                            // The .bcp file name must be the card number, as in 123456.bcp. Any
                            // other name throws in the conversion and is reported as card not
                            // found.
                            int cardInLog = Convert.ToInt32(Path.GetFileNameWithoutExtension(logFile));
                            if (cardInLog == cardNo)
                            {
                                string[] emitFields = GetEmitFieldsFromBcpFile(logFile, cardNo);
                                if (emitFields == null)
                                    retval += String.Format(GetString("CARD_NOT_FOUND.Text"), newPerson.Name);
                                else
                                {
                                    try
                                    {
                                        retval += HandleEmitFields(emitFields, row, localDb, punchTimesAreInAccuracy, contentProvider.GetControlpointInfos(row));
                                    }
                                    catch (Exception ex)
                                    {
                                        retval += String.Format("\n{0} : Undefined error: {1}", newPerson.Name, ex.Message);
                                    }
                                }
                            }
                            else
                            {
                                retval += String.Format(GetString("CARD_NOT_FOUND.Text"), newPerson.Name);
                            }
                        }
                        catch 
                        {
                            retval += String.Format(GetString("CARD_NOT_FOUND.Text"), newPerson.Name);
                        }
                    }

                    // Called once per row, including rows whose card was not found or failed.
                    contentProvider.ShowNewResults();
                }
                return retval;
            }
            catch (Exception ex)
            {
                exception = true;
                contentProvider.ClearNewResults();
                return ex.Message;
            }
        }

        /// <summary>
        /// Reruns the calculation for every row from 1 and concatenates the finish messages. With
        /// fewer than two rows nothing is processed and an empty string is returned without
        /// touching the provider.
        /// </summary>
        public string RecalculatobriRio(out bool exception)
        {
            exception = false;
            int rows = contentProvider.GetRowsCount();
            if (rows < 2) return "";

            string message = "";
            try{
            
                for (int i = 1; i < rows; i++)
                {
                    message += RecalculatobriRioForRow(i, true);
                }
                contentProvider.ShowNewResults();
                return message;
            }
            catch (Exception ex)
            {
                Log("RecalculatobriRio", ex);
                exception = true;
                contentProvider.ClearNewResults();
                return ex.Message;
            }
        }

        /// <summary>
        /// Checks in turn the category, the existing results, the course and the finished status,
        /// and returns the first failing message before any setter is called. Otherwise
        /// ResultsRecalculator computes the new data, which is written back. When
        /// returnFinishMessage is false the return value is empty on success.
        /// </summary>
        public string RecalculatobriRioForRow(int row, bool returnFinishMessage)
        {
            string retval = "";
            Person person = contentProvider.GetPerson(row, true);

            Category category = contentProvider.GetCategory(row);
            if (category == null)
                return String.Format(GetString("CATEGORY_UNCLEAR.Text"), person.Name);

            Results[] results = contentProvider.GetResults(row, false);
            if (results == null)
                return String.Format(GetString("NO_PUNCHES.Text"), person.Name);

            SortedList<int, Controlpoint> controlpoints = contentProvider.GetControlpoints(row);
            if (controlpoints == null)
                return String.Format(GetString("NO_COURSE.Text"), person.Name);

            // Rows marked NotFinished or NotStarted are left untouched.
            if (person.CheckingStatus == (int)Person.CheckingStatuses.NotFinished 
                || person.CheckingStatus == (int)Person.CheckingStatuses.NotStarted)
            {
                return String.Format(GetString("HAS_NOT_FINISHED.Text"), person.Name);
            }

            // The READER_NOT_FOUND text is formatted in advance and passed to the recalculator,
            // whose Message is returned if Calculate fails.
            ResultsRecalculator rr = ResultsRecalculator.Create(
                person,
                results,
                category,
                controlpoints,
                String.Format(GetString("READER_NOT_FOUND.Text"), person.Name),
                timingAccuracy,
                contentProvider.GetControlpointInfos(row));

            bool calculateOK = rr.Calculate();
            // A failed calculation writes nothing back.
            if (!calculateOK)
            {
                return rr.Message;
            }

            List<Results> resultsList = new List<Results>();
            resultsList.AddRange(rr.NewResults);

            contentProvider.SetNewResults(row, resultsList);
            bool wasDisqualified = false;
            // The status passed to SetNewStatus follows whether NewCheckingStatus is Ok; a
            // category with a positive penalty sets it to true below in either case.
            if (rr.NewCheckingStatus == (int)Person.CheckingStatuses.Ok)
            {
                contentProvider.SetNewStatus(row, true);
                wasDisqualified = true;
            }
            else contentProvider.SetNewStatus(row, false);
            
            if (category.Penalty > 0)
            {
                contentProvider.SetNewStatus(row, true);
                wasDisqualified = true;
            } 
            
            bool changesInResults = false;

            // changesInResults collects every difference between stored and recomputed data:
            // result time, status, penalty, and the result count or any element.
            if (person.ResultTime != rr.NewResultTime)
                changesInResults = true;
            if (wasDisqualified && person.CheckingStatus != (int)Person.CheckingStatuses.Ok)
                changesInResults = true;

             /*Update penalty to interface*/
            contentProvider.SetNewPenalty(row, rr.NewPenalty);
            // The penalty is compared after SetNewPenalty. On a difference, the person from
            // GetPerson(row, false) gets the new PenaltyCount directly.
            if (contentProvider.GetCurrentPenalty(row) != rr.NewPenalty)
            {
                contentProvider.GetPerson(row, false).PenaltyCount = rr.NewPenalty;
                changesInResults = true;
            }

            if (rr.OriginalResults == null || rr.NewResults.Length != rr.OriginalResults.Length)
                changesInResults = true;
            else
            {
                for (int i = 0; i < rr.NewResults.Length; i++)
                {
                    // The != operator on Results compares references unless Results overloads it.
                    if (rr.NewResults[i] != rr.OriginalResults[i])
                    {
                        changesInResults = true;
                        break;
                    }
                }
            }

            // Written after every successful calculation, even when no change was detected.
            contentProvider.SetNewResultTime(row, rr.NewResultTime);

            if (returnFinishMessage)
            {
                if (!changesInResults)
                {
                    retval += String.Format(GetString("CALCULATE_DONE_NO_CHANGES.Text"), person.Name);
                }
                else
                {
                    retval += String.Format(GetString("CALCULATE_DONE.Text"), person.Name.ToUpper());
                }
            }

            return retval;
        }

        /// <summary>
        /// Builds from a .bcp XML file the same comma-separated layout as a .txt record, so
        /// HandleEmitFields reads both alike. The prefix fills columns 0 to 3, with card 1234
        /// written as 001234. card_read_time fills columns 4 and 5, and controls adds the card
        /// number and two zero fields, so punches start at column 9. A control with code 31 and
        /// time 456 adds "031,00456,". Any failure returns null.
        /// </summary>
        private string[] GetEmitFieldsFromBcpFile(string filePath, int cardNo)
        {
            try
            {
                string emitData = String.Format("X,0,0,{0:000000},", cardNo);

                XmlTextReader reader = new XmlTextReader(filePath);
                // A null XmlResolver keeps the reader from resolving external resources such as
                // DTDs.
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    XmlNodeType nType = reader.NodeType;
                    if (nType == XmlNodeType.Element)
                    {
                        string name = reader.Name;
                        if (name == "card_read_time")
                        {
                            string cardTime = reader.ReadElementContentAsString();
                            emitData += String.Format("{0},{0},", cardTime);
                        }
                        else if (name == "controls")
                        {
                            emitData += String.Format("{0},0000,0000,", cardNo);
                        }
                        else if (name == "control")
                        {
                            // Both attributes must parse as integers; a missing or non-numeric
                            // value throws, and the method returns null.
                            reader.MoveToAttribute("code");
                            int code = Convert.ToInt32(reader.Value);
                            reader.MoveToAttribute("punchtime");
                            int punchTime = Convert.ToInt32(reader.Value);
                             emitData += String.Format("{0:000},{1:00000},", code, punchTime);
                        }
                    }
                }

                string[] emitFields = emitData.Split(',');
                return emitFields;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Turns one card record into a Results list for the row. It finds the finish and code-250
        /// times, derives the offset between card clock and start, walks the course in order
        /// matching punches, appends the remaining punches, applies category penalties, and writes
        /// everything through the provider. It returns the message for the first missing
        /// prerequisite, or a finished message saying whether anything changed.
        /// </summary>
        private string HandleEmitFields(string[] emitFields, int row, LocalCompetitionData localDb, CommonTypes.TimingAccuracy punchTimesAreInAccuracy, Dictionary<Controlpoint, bool> controlpointInfos)
        {
            Person person = contentProvider.GetPerson(row, true);
            // HAE SARJA
            Category category = localDb.categories[person.CategoryId];
            if (category == null) return String.Format(GetString("CATEGORY_NOT_FOUND.Text"), person.Name);
            // maastoviesti is true for categories in external timing mode. It lets a missing start
            // time count as zero and changes how the time offset is derived.
            bool maastoviesti = false;

            if (category.TimingMode == (int)Category.TimingModes.TIMING_MODE_EXTERNAL) 
                maastoviesti = true;

            if (person.SubCategoryId > 0)
            {
                SubCategory subCategory = category.SubCategories[person.SubCategoryId];
            }
            else
            {
                // A person without a subcategory is rejected when the category has more than one.
                if (category.SubCategories.Count > 1) return String.Format(GetString("SUBCATEGORY_NOT_SET.Text"), person.Name);
                SubCategory subCategory = category.SubCategories.Values[0];
            }

            // HAE RATAMERKIT
            SortedList<int, Controlpoint> controlpoints = contentProvider.GetControlpoints(row);
            // A missing or empty course list stops the row before anything is written.
            if (controlpoints == null || controlpoints.Count < 1) return String.Format(GetString("COURSE_DATA_NOT_FOUND.Text"), person.Name);

            int i = 0;
            for (i = 0; i < emitFields.Length; i++)
            {
                // The first field equal to 999 is replaced with the first punch code of the last
                // controlpoint, padded to two digits, so it is matched as that control below.
                if (emitFields[i] == "999")
                {
                    emitFields[i] = String.Format("{0:00}", controlpoints.Values[controlpoints.Count - 1].Punchcodes[0]);
                    break;
                }
            }

            // HAE RASTIN LUKUAIKA
            string cardReadTime = emitFields[FIELD_CARD_READ_TIME];
            DateTime cardReadingTime;
            // The card reading time is parsed with Finnish culture formats. On failure a fixed,
            // untranslated message is returned before anything is written.
            if (!DateTime.TryParse(cardReadTime, new CultureInfo("fi-FI"), DateTimeStyles.None,
                       out cardReadingTime))
            {
                return "Date Parsing Failed";
            }
            // The provider gets the unrounded time; only the local copy is then rounded to
            // punchTimesAreInAccuracy.
            contentProvider.SetCardReadingTime(row, cardReadingTime);

            //LEIKKAUS
            cardReadingTime = CalculationsHandler.Round(cardReadingTime, punchTimesAreInAccuracy);
            TimeSpan startTime;
            if (person.StartTime == null)
            {
                if(maastoviesti)
                    startTime = TimeSpan.FromSeconds(0);
                else
                    return GetString("NO_STARTTIME.Text");
            }
            else startTime = (TimeSpan)person.StartTime;
            TimeSpan cardReadTimeTimeSpan = cardReadingTime.TimeOfDay;

            // Start and card reading times are converted into timingAccuracy units, the same units
            // that ConvertPunchTime returns for punch times.
            int startInUnits = CalculationsHandler.GetTime(startTime, timingAccuracy);
            int cardReadInUnits = CalculationsHandler.GetTime(cardReadTimeTimeSpan, timingAccuracy);
            int rastiAikaInUnits = 0;
            int totalTime = 0;
            int punch250Time = 0;

            // HAE TULOSAIKA
            Controlpoint maal = controlpoints.Values[controlpoints.Count - 1];
            int punch250TimeInUnits = 0;
            // Scans code/time pairs from column 9. The latest punch on a code of the last
            // controlpoint is remembered. At the first code 250, totalTime becomes the 250 time
            // minus that finish punch time; with no finish punch seen, it uses the previous pair's
            // time instead, or 0 if that pair's code is 0. Example: finish at 3600 and 250 at 3610
            // give totalTime 10.
            for (int j=FIELD_FIRST_RESULT; j < emitFields.Length; j += 2)
            {
                string koodi = emitFields[j];
                if (maal.Punchcodes.Contains(Convert.ToInt32(koodi)))
                    punch250TimeInUnits = CalculationsHandler.ConvertPunchTime(emitFields[j + 1], punchTimesAreInAccuracy, timingAccuracy);
                if (koodi == "250")
                {
                    punch250Time = CalculationsHandler.ConvertPunchTime(emitFields[j + 1], punchTimesAreInAccuracy, timingAccuracy);
                    if (punch250TimeInUnits == 0)
                    {
                        if (emitFields[j - 2] == "0")
                        {
                            totalTime = 0;
                            break;
                        }
                        totalTime = punch250Time - CalculationsHandler.ConvertPunchTime(emitFields[j - 1], punchTimesAreInAccuracy, timingAccuracy);
                    }
                    else
                        totalTime = punch250Time - punch250TimeInUnits;
                    
                    break;
                }
            }

            // Without a code 250 pair the row gets READER_NOT_FOUND2, and only the card reading
            // time has been written.
            if (punch250Time == 0)
                return String.Format(GetString("READER_NOT_FOUND2.Text"), person.Name);

            int timeAdd = 0;
            // Example in seconds, not maastoviesti: start 10:00:00 (36000), card read at 11:00:10
            // (39610), totalTime 10. Then rastiAikaInUnits = 39610 − 36000 − 10 = 3600, and with a
            // 250 time of 5000, timeAdd = 5000 − 10 − 3600 = 1390, the card time matching the
            // start. For maastoviesti the result is the finish punch time itself, and timeAdd
            // stays 0.
            if (totalTime != 0)
            {
                if (maastoviesti)
                    rastiAikaInUnits = punch250Time-totalTime;
                else
                {
                    rastiAikaInUnits = cardReadInUnits - startInUnits - totalTime;
                    // A card read earlier in the day than the start is taken to fall on the next
                    // day, so one day in units is added.
                    if (cardReadInUnits < startInUnits)
                    {
                        int day = CalculationsHandler.GetDay(timingAccuracy);
                        rastiAikaInUnits = cardReadInUnits + day - startInUnits - totalTime;
                    }
                    timeAdd = punch250Time - totalTime - rastiAikaInUnits;
                }
            }
            else
            {
                rastiAikaInUnits = 0;
                timeAdd = 0;
            }
            // A negative result time is clamped to zero.
            if (rastiAikaInUnits < 0) rastiAikaInUnits = 0;

            List<Results> resultsList = new List<Results>();
            // The first entry has number 0 and code 0, and carries timeAdd as its split.
            resultsList.Add(new Results(person.Id, 0, 0, 0, timeAdd, Database.CurrentCompetitionDay.CompetitionDay));
            int number = 1;
            bool statusOK = true;

            int START = FIELD_FIRST_RESULT;
            int detectedControlTime = 0;
            int previousSplit = 0;
            int controlTimeSplitAddedTemp = 0;

            // Matches controlpoints in course order against the pairs from START on. The first
            // pair whose code belongs to the control ends the search, and every pair passed on the
            // way whose code is neither 0 nor 99 is recorded too, so extra punches keep their
            // place. Reaching code 250 first sets statusOK false and leaves the control unmatched.
            for (int n = 0; n < controlpoints.Values.Count; n++)
            {
                Controlpoint controlpoint = controlpoints.Values[n];
                for (int j = START; j < emitFields.Length; j += 2)
                {
                    int readCode = Convert.ToInt32(emitFields[j]);
                    if (readCode == 250)
                    {
                        statusOK = false;
                        break;
                    }
                    else if (readCode != 99 && readCode != 0 && controlpoint.Punchcodes.Contains(readCode))
                    {
                        // Controls missing from controlpointInfos count as skippable. A
                        // non-skippable one adds its leg time to controlTimeSplitAddedTemp.
                        bool skippable = true;
                        if (controlpointInfos.ContainsKey(controlpoint))
                        {
                            skippable = controlpointInfos[controlpoint];
                        }
                        
                        if (!skippable)
                        {
                            if (n == 0 && !maastoviesti)
                            {
                                controlTimeSplitAddedTemp += CalculationsHandler.ConvertPunchTime(emitFields[j + 1], punchTimesAreInAccuracy, timingAccuracy) - timeAdd;
                            }
                            else if (previousSplit > 0 || n == 0)
                            {
                                // previousSplit is the card time of the last recorded punch. While
                                // none has been recorded the leg is skipped, except on the first
                                // control.
                                controlTimeSplitAddedTemp += CalculationsHandler.ConvertPunchTime(emitFields[j + 1], punchTimesAreInAccuracy, timingAccuracy) - previousSplit;
                            }
                        }
                        

                        // Only the matched pair gets a split, its card time minus timeAdd; the
                        // extra punches before it get 0.
                        for (int k = START; k <= j; k+=2)
                        {
                            int codeDetected = Convert.ToInt32(emitFields[k]);
                            if (codeDetected != 99 && codeDetected != 0)
                            {
                                int controlTimeReadInUnits = CalculationsHandler.ConvertPunchTime(emitFields[k + 1], punchTimesAreInAccuracy, timingAccuracy);
                                previousSplit = controlTimeReadInUnits;
                                int controlTimeSplit = 0;
                                if (k == j)
                                {
                                    controlTimeSplit = controlTimeReadInUnits - timeAdd;
                                    if (detectedControlTime == 0) detectedControlTime = controlTimeReadInUnits;
                                }
                                resultsList.Add(new Results(person.Id, number, codeDetected, controlTimeReadInUnits, controlTimeSplit, Database.CurrentCompetitionDay.CompetitionDay));
                                number++;
                            }
                        }
                        // START moves past the match, so each card pair is matched to at most one
                        // controlpoint.
                        START = j + 2;
                        break;
                    }
                }

                
            }
            // The summed legs of non-skippable controls are taken off the result time.
            rastiAikaInUnits -= controlTimeSplitAddedTemp;

            // Pairs after the last matched control are appended without a split until code 250,
            // which gets its card time minus timeAdd and ends the list.
            for (int n = START; n < emitFields.Length; n += 2)
            {
                int readCode = Convert.ToInt32(emitFields[n]);
                int controlTimeReadInUnits = CalculationsHandler.ConvertPunchTime(emitFields[n + 1], punchTimesAreInAccuracy, timingAccuracy);
                if (readCode == 250)
                {
                    int timeSplit = controlTimeReadInUnits - timeAdd;
                    resultsList.Add(new Results(person.Id, number, readCode, controlTimeReadInUnits, timeSplit, Database.CurrentCompetitionDay.CompetitionDay));
                    number++;
                    break;
                }
                else if (readCode != 99 && readCode != 0)
                {
                    resultsList.Add(new Results(person.Id, number, readCode, controlTimeReadInUnits, 0, Database.CurrentCompetitionDay.CompetitionDay));
                    number++;
                }
            }

            bool status = statusOK;
            // The status is first written from statusOK; a category penalty writes true over it
            // below.
            contentProvider.SetNewResults(row, resultsList);
            contentProvider.SetNewStatus(row, statusOK);

            // PENALTY
            int penalty = 0;
            // Each course controlpoint not found in order among the recorded results adds the
            // category penalty. The search starts after the number-0 entry and each one continues
            // after the previous hit. When totalTime is 0, every controlpoint is penalised.
            // Example: penalty 2, four controls, one unmatched gives penalty 2.
            if (category.Penalty > 0)
            {
                int penal = category.Penalty;
                if (totalTime != 0)
                {
                    contentProvider.SetNewStatus(row, true);
                    status = false;
                    int buffer = 1;
                    for (int n = 0; n < controlpoints.Values.Count; n++)
                    {
                        bool punched = false;
                        Controlpoint controlpoint = controlpoints.Values[n];
		                for (int j=buffer; j < resultsList.Count; j++)
			            {
                            Results result = resultsList[j];
				            int readCode = Convert.ToInt32(result.PunchCode);
				            if (controlpoint.Punchcodes.Contains(readCode))
                            {
						        punched = true;
						        buffer = j + 1;
			        	        break;
				            }
			            }
			            if(!punched)
			            {
				            penalty += penal;
			            }
		            }
                }
                else
                {
                    penalty = penal * controlpoints.Count;
	            }

                // The penalty is scaled by 1000 divided by the integer value of timingAccuracy; if
                // that value were 100, a penalty of 2 would add 20 units.
                rastiAikaInUnits += penalty * (1000 / (int)timingAccuracy);
            }

            bool changesInResults = false;

            // The change check compares result time, status, penalty, then the result count and
            // each element against the stored data.
            if (person.ResultTime != rastiAikaInUnits)
                changesInResults = true;

            if (status == true && person.CheckingStatus != (int)Person.CheckingStatuses.Ok)
                changesInResults = true;

            /*Update penalty to interface*/
            contentProvider.SetNewPenalty(row, penalty);
            // On a penalty change, the person from GetPerson(row, false) is updated directly.
            if (contentProvider.GetCurrentPenalty(row) != penalty)
            {
                contentProvider.GetPerson(row, false).PenaltyCount = penalty;
                changesInResults = true;
            }

            Results[] results = contentProvider.GetResults(row, false);
            if ((results == null && resultsList.Count > 0) || resultsList.Count != results.Length)
                changesInResults = true;
            else
            {
                for (int i2 = 0; i2 < resultsList.Count; i2++)
                {
                    if (resultsList[i2] != results[i2])
                    {
                        changesInResults = true;
                        break;
                    }
                }
            }

            // The result time is written whether or not anything changed; the name is upper-cased
            // in the message only when something changed.
            contentProvider.SetNewResultTime(row, rastiAikaInUnits);
            if (!changesInResults)
            {
                return String.Format(GetString("READ_FINISHED_WITHOUT_CHANGES.Text"), person.Name);
            }
            else
            {
                return String.Format(GetString("READ_FINISHED.Text"), person.Name.ToUpper());
            }
        }

        /// <summary>
        /// Looks the text up through the language provider; the undefined-error and date-parsing
        /// texts bypass it.
        /// </summary>
        private string GetString(string name)
        {
            return langProvider.GetString(name);
        }

        /// <summary>
        /// Prefixes the class and method names to the exception message for the log provider; only
        /// RecalculatobriRio calls it.
        /// </summary>
        private void Log(string method, Exception ex)
        {
            log.FireLog("ResultsManager::" + method + "() : " + ex.Message);
        }
    }
}
