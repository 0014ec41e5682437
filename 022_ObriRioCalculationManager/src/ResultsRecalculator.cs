/*
 * Recomputes one runner's result time, penalty units and checking status from the punches read
 * from their card, keeping the recalculated and original values side by side. A Create overload
 * fixes the inputs. Calculate then derives a clock offset from the status punch (code 250), walks
 * the course's control points in order over the punch list to fill each punch's FixedTime, removes
 * time spent on legs to controls flagged inactive, and adds penalty time for missing controls when
 * the category sets a penalty. The New* properties keep their zero values until Calculate
 * succeeds, and Message explains why it returned false.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using static ObriRio.DataAccessLayer.Competition;

namespace ObriRio.CalculationManager
{
    public class ResultsRecalculator
    {
        /// <summary>
        /// The runner whose Original* values and CheckingDescription are read; the first Create
        /// overload stores new Person(p), the second stores the caller's own instance.
        /// </summary>
        private Person p = null;

        /// <summary>
        /// Calculate writes each FixedTime into results. originalResults is a second, separate set
        /// of Results objects built from the same input, and Calculate never touches it.
        /// </summary>
        private Results[] results = null;
        private Results[] originalResults = null;
        /// <summary>
        /// Either category and controlpoints are set (second overload) or categoryId, courseId and
        /// dataProvider are set (first overload). Calculate and ToString tell the two apart by
        /// whether category is null.
        /// </summary>
        private Category category = null;
        private SortedList<int, Controlpoint> controlpoints = null;

        private int categoryId = 0;
        private int courseId = 0;

        private string message = "";

        private ICalculationDataProvider dataProvider = null;

        private TimingAccuracy timingAccuracyUsed;

        /// <summary>
        /// Maps a control point to whether it counts; a control point missing from the map counts
        /// as active. Time spent reaching an inactive control is subtracted from the result.
        /// </summary>
        private Dictionary<Controlpoint, bool> controlpointInfos = null;

        /// <summary>
        /// Becomes Message when the punch list has no status punch with a nonzero time.
        /// </summary>
        private string readerNotFoundText = "";

        /// <summary>
        /// Outputs of Calculate. They stay 0 until a call returns true, and a later failing call
        /// leaves the last successful values in place.
        /// </summary>
        private int newCheckingStatus = 0;
        private int newResultTime = 0;
        private int newPenalty = 0;

        /// <summary>
        /// Private, so instances come only from the Create overloads.
        /// </summary>
        private ResultsRecalculator()
        {
        }

        public string CheckingDescription
        {
            get { return p.CheckingDescription; }
        }

        public DateTime CardReadingTime
        {
            get { return p.CardReadingTime; }
        }

        public int NewCheckingStatus
        {
            get { return newCheckingStatus; }
        }

        public int OriginalCheckingStatus
        {
            get { return p.CheckingStatus; }
        }

        public int NewResultTime
        {
            get { return newResultTime; }
        }

        public int OriginalResultTime
        {
            get { return p.ResultTime; }
        }

        public int NewPenalty
        {
            get { return newPenalty; }
        }

        public int OriginalPenalty
        {
            get { return p.PenaltyCount; }
        }

        public Results[] NewResults
        {
            get { return results; }
        }

        public Results[] OriginalResults
        {
            get { return originalResults; }
        }

        public string Message
        {
            get { return message; }
        }

        public static ResultsRecalculator Create(
            Person p,
            Results[] results,
            int categoryId,
            int courseId,
            ICalculationDataProvider dataProvider,
            string readerNotFoundText,
            TimingAccuracy accuracy, 
            Dictionary<Controlpoint, bool> controlpointInfos)
        {
            return new ResultsRecalculator()
            {
                p = new Person(p),
                results = CopyResults(results),
                originalResults = CopyResults(results),
                categoryId = categoryId,
                courseId = courseId,
                dataProvider = dataProvider,
                readerNotFoundText = readerNotFoundText,
                timingAccuracyUsed = accuracy,
                controlpointInfos = controlpointInfos
            };
        }

        public static ResultsRecalculator Create(
            Person p,
            Results[] results,
            Category category,
            SortedList<int, Controlpoint> controlpoints,
            string readerNotFoundText,
			TimingAccuracy accuracy,
            Dictionary<Controlpoint, bool> controlpointInfos)
        {
            return new ResultsRecalculator()
            {
                p = p,
                results = CopyResults(results),
                originalResults = CopyResults(results),
                category = category,
                controlpoints = controlpoints,
                readerNotFoundText = readerNotFoundText,
                timingAccuracyUsed = accuracy,
                controlpointInfos = controlpointInfos
            };
        }

        /// <summary>
        /// Prefixes the runner with the category when one can be found, either from the field or
        /// through dataProvider, and otherwise shows the runner alone.
        /// </summary>
        public override string ToString()
        {
            if (p == null)
            {
                return "ERROR";
            }

            if (category == null)
            {
                if (dataProvider == null)
                {
                    return p.ToString();
                }

                Category cat = dataProvider.GetCategory(this.categoryId);

                if (cat == null)
                {
                    return p.ToString();
                }

                return cat.ToString() + "  " + p.ToString();
            }

            return category.ToString() + "  " + p.ToString();
        }

        /// <summary>
        /// Returns null for a null or empty array, which DataOK then rejects; otherwise each entry
        /// becomes a new Results built from it.
        /// </summary>
        private static Results[] CopyResults(Results[] results)
        {
            if (results == null || results.Length < 1)
            {
                return null;
            }

            Results[] res = new Results[results.Length];

            for (int i = 0; i < results.Length; i++)
            {
                res[i] = new Results(results[i]);
            }

            return res;
        }

        /// <summary>
        /// Runs every check, and each failure overwrites message, so only the last failing check's
        /// text is kept. The data is accepted only when no check failed. Checking statuses 5 and 0
        /// are rejected.
        /// </summary>
        private bool DataOK(Category cat, 
            SortedList<int, Controlpoint> controlpoints)
        {
            message = "";

            if (p == null)
            {
                message = "NULL PERSON";
            }

            if (results == null || results.Length < 1)
            {
                message = string.Format("NULL RESULTS FOR {0}", p.Name);
            }

            if (p.CheckingStatus == 5 ||
                p.CheckingStatus == 0)
            {
                message = string.Format("INVALID CHECKING STATUS FOR {0}", p.Name);
            }

            if (cat == null)
            {
                message = string.Format("NULL CATEGORY FOR {0}", p.Name);
            }

            if (controlpoints == null)
            {
                message = string.Format("NULL COURSE FOR {0}", p.Name);
            }

            if (message == "")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false and leaves the New* values unchanged when the start time is missing, the
        /// data checks fail, the status punch is the first record, or no status punch with a
        /// nonzero time exists. Record 0 is never matched against controls; it only receives the
        /// clock offset in its FixedTime.
        /// </summary>
        public bool Calculate()
        {
            if (!p.StartTime.HasValue)
            {
                return false;
            }

            Category cat = null;
            SortedList<int, Controlpoint> controlpoints = null;

            if (category == null)
            {
                cat = dataProvider.GetCategory(categoryId);
                controlpoints = dataProvider.GetControlpoints(courseId);
            }
            else
            {
                cat = category;
                controlpoints = this.controlpoints;
            }

            if (!DataOK(cat, controlpoints))
            {
                return false;
            }

            bool splitMode = false;

            // TimingMode 2 selects split mode, where the result comes from the card's own punch
            // times instead of the registered start and card reading times.
            if (cat.TimingMode == 2)
            {
                splitMode = true;
            }

            // The start time and the time of day the card was read are both turned into integers
            // by CalculationsHandler.GetTime with the same accuracy, because they are combined
            // with punch times below.
            TimeSpan cardTime = p.CardReadingTime.TimeOfDay;

            int regTime = CalculationsHandler.GetTime(p.StartTime.Value, timingAccuracyUsed);
            int chipTime = CalculationsHandler.GetTime(cardTime, timingAccuracyUsed);

            int stattimepunch = 0;
            int stattime = 0;

            // The last control point in key order is the finish, and any of its punch codes marks
            // a finish punch.
            Controlpoint finishPunchCode = controlpoints.Values[controlpoints.Count - 1];

            int finishtime = 0;
            bool err = false;

            // Scans punches up to the first status punch and remembers the last finish punch seen
            // before it.
            for (int i = 0; i < results.Length; i++)
            {
                int code = results[i].PunchCode;

                if (finishPunchCode.Punchcodes.Contains(code))
                {
                    finishtime = results[i].PunchTime;
                }

                #region CheckStatTimePunch

                if (code == 250) // STATUS PUNCH CODE
                {
                    stattime = results[i].PunchTime;

                    if (i == 0)
                    {
                        err = true;
                        message = string.Format("\n{0} : Undefined error", p.Name);

                        break;
                    }

                    // stattimepunch is the gap between the status punch and the finish punch, or
                    // the punch just before the status punch when no finish was seen. A preceding
                    // record with code 0 leaves the gap at 0. E.g. a finish at 4900 and a status
                    // punch at 5000 give 100.
                    if (finishtime == 0)
                    {
                        if (results[i - 1].PunchCode == 0)
                        {
                            stattimepunch = 0;
                            break;
                        }

                        stattimepunch = stattime - results[i - 1].PunchTime;
                    }
                    else
                    {
                        stattimepunch = stattime - finishtime;
                    }

                    break; // just one 250punch is expected
                }
                #endregion
            }

            if (err)
            {
                return false;
            }

            // A status punch that is missing or has time 0 makes the reader-not-found text the
            // Message, and nothing is computed.
            if (stattime == 0)
            {
                message = this.readerNotFoundText;
                return false;
            }

            int psAndFinTime = 0;
            int fixedTime = 0;

            // In split mode the base time is the finish punch time itself (stattime minus the
            // gap). Otherwise it is the card reading time minus the start time minus the gap, and
            // fixedTime maps the punch clock to race time. E.g. regTime 36000, chipTime 38700,
            // stattime 5000 and gap 100 give psAndFinTime 2600 and fixedTime 5000 - 100 - 2600 =
            // 2300, so a punch at 3300 is 1000 after the start.
            if (stattimepunch != 0)
            {
                if (splitMode)
                {
                    psAndFinTime = (stattime - stattimepunch);
                }
                else
                {
                    psAndFinTime = (chipTime - regTime - stattimepunch);

                    // A card reading time earlier in the day than the start is taken as the next
                    // day: one day from CalculationsHandler.GetDay is added.
                    if (chipTime < regTime)
                    {
                        int day = CalculationsHandler.GetDay(timingAccuracyUsed);
                        psAndFinTime = chipTime + day - regTime - stattimepunch;
                    }

                    fixedTime = stattime - stattimepunch - psAndFinTime;
                }
            }
            else
            {
                // Without a gap the base time starts at 0 and no clock offset is applied.
                psAndFinTime = 0;
                fixedTime = 0;
            }

            //first one is fixed time
            results[0].FixedTime = fixedTime;

            // A negative base is raised to 0 before inactive legs and penalties adjust it.
            if (psAndFinTime < 0)
            {
                psAndFinTime = 0;
            }

            // lastPrintAllRead turns false when a control point's search reaches the status punch
            // without a match. lastPrintResutNum is the next punch index to search, so controls
            // are matched in course order and each punch is used at most once. time holds the last
            // matched punch time.
            bool lastPrintAllRead = true;
            int lastPrintResutNum = 1;
            int noPrintTime = 0;

            int time = 0;

            // Each control point searches forward from the last match; an unmatched control
            // consumes no punches, leaving later punches for the following controls.
            for (int i = 0; i < controlpoints.Count; i++)
            {
                Controlpoint controlpoint1 = controlpoints.Values[i];
                for (int j = lastPrintResutNum; j < results.Length; j++)
                {
                    int code = results[j].PunchCode;

                    if (code == 250)
                    {
                        lastPrintAllRead = false;
                        break;
                    }

                    if (controlpoint1.Punchcodes.Contains(code))
                    {
                        bool active = true;

                        if (controlpointInfos.ContainsKey(controlpoint1))
                        {
                            active = controlpointInfos[controlpoint1];
                        }

                        // For an inactive control the leg leading to it is added to noPrintTime.
                        // Outside split mode, the first control's leg is measured from the start
                        // (punch time minus fixedTime); every other leg is measured from the
                        // previous matched punch. E.g. a previous match at 3300 and an inactive
                        // control punched at 3500 add 200.
                        if (active == false)
                        {
                            if (i == 0 && !splitMode)
                            {
                                noPrintTime += results[j].PunchTime - fixedTime;
                            }
                            else if (time > 0 || i == 0)
                            {
                                noPrintTime += results[j].PunchTime - time;
                            }
                        }

                        // Punches skipped between the previous match and this one get FixedTime 0;
                        // the matched punch gets its race time, the punch time minus fixedTime.
                        for (int k = lastPrintResutNum; k <= j; k++)
                        {
                            int t = results[k].PunchTime;

                            time = t;
                            int fixt = 0;
                            if (k == j)
                            {
                                fixt = t - fixedTime;
                            }

                            results[k].FixedTime = fixt;
                        }
                        lastPrintResutNum = j + 1;

                        break;
                    }
                }
            }

            // Legs to inactive controls are removed from the result time.
            psAndFinTime -= noPrintTime;

            //set results, that come after the last found controlpoint
            for (int j = lastPrintResutNum; j < results.Length; j++)
            {
                int code = results[j].PunchCode;
                int t = results[j].PunchTime;
                // Unmatched punches after the last matched control get FixedTime 0 up to the
                // status punch, which gets its race time; records after the status punch are left
                // untouched.
                if (code == 250)
                {
                    int fixt = t - fixedTime;
                    results[j].FixedTime = fixt;
                    break;
                }

                results[j].FixedTime = 0;
            }

            int numberOfPenalties = 0;
            // Penalties are counted only when the category sets a per-control penalty.
            // lastPrintAllRead is then forced back to true, so missing controls are penalised
            // instead of changing the status.
            if (cat.Penalty > 0)
            {
                lastPrintAllRead = true;
                // Each penalty unit later adds 1000 divided by the integer value of
                // timingAccuracyUsed, e.g. 2 units with an accuracy value of 10 add 200.
                // NewPenalty reports units, not the number of missing controls.
                int penalty = cat.Penalty;

                if (stattimepunch != 0)
                {
                    // Repeats the in-order matching to count missing controls and adds cat.Penalty
                    // for each, e.g. penalty 2 with one missing control out of five gives 2.
                    int lastPrintResultNum = 1;
                    for (int i = 0; i < controlpoints.Count; i++)
                    {
                        bool found = false;
                        Controlpoint controlpoint = controlpoints.Values[i];
                        for (int j = lastPrintResultNum; j < results.Length; j++)
                        {
                            int code = results[j].PunchCode;
                            if (controlpoint.Punchcodes.Contains(code))
                            {
                                found = true;
                                lastPrintResultNum = j + 1;

                                break;
                            }
                        }
                        if (!found)
                        {
                            numberOfPenalties += penalty;
                        }
                    }
                }

                else // no punch -> all punches are missing penalty*numberOFControls
                {
                    numberOfPenalties = penalty * controlpoints.Count;
                }

                // caclculate penalty time
                psAndFinTime += numberOfPenalties * (1000 / (int)timingAccuracyUsed);
            }

            // Status 1 when every control was found before the status punch or the penalty branch
            // reset the flag; status 4 when a control was missing and no penalty applies.
            if (lastPrintAllRead)
            {
                newCheckingStatus = 1;
            }
            else
            {
                newCheckingStatus = 4;
            }

            newResultTime = psAndFinTime;
            newPenalty = numberOfPenalties;

            return true;
        }
    } //end class
} // end namespace
