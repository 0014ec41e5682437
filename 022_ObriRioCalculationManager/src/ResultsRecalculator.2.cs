/*
 * Recomputes one competitor's result from the punches read off their card, checked against a
 * course's controlpoints. An instance is built by one of two Create factories: one stores category
 * and course ids and resolves them through an ICalculationDataProvider when Calculate runs, and
 * the other is given the Category and controlpoint list directly. Both keep two separate copies of
 * the punch array, so Calculate can write FixedTime split values into one while the other keeps
 * the values as read. Calculate derives the new result time, penalty and checking status, which
 * the New* properties expose next to the Original* values read from the Person, and Message
 * carries the reason when it returns false.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.CalculationManager
{
    /// <summary>
    /// Gives the id-based factory a way to fetch the category and the course's controlpoints, keyed
    /// by course id.
    /// </summary>
    public interface ICalculationDataProvider
    {
        SortedList<int, Controlpoint> GetControlpoints(int courseId);
        Category GetCategory(int categoryId);
    }

    public class ResultsRecalculator
    {
        /// <summary>
        /// The Original* and CheckingDescription properties read from this Person, so they reflect
        /// its state at creation.
        /// </summary>
        private Person p = null;
        /// <summary>
        /// Working copy of the punches that Calculate updates with FixedTime values;
        /// originalResults is copied separately from the same input and is not written here.
        /// </summary>
        private Results[] results = null;
        private Results[] originalResults = null;
        private Category category = null;
        private SortedList<int, Controlpoint> controlpoints = null;
        private int categoryId;
        private int courseId;
        private ICalculationDataProvider dataProvider;
        private string readerNotFoundText = "";
        private Competition.TimingAccuracy timingAccuracyUsed;
        /// <summary>
        /// Maps a controlpoint to whether its leg counts toward the result; controlpoints missing
        /// from the map are counted.
        /// </summary>
        private Dictionary<Controlpoint, bool> controlpointInfos;
        string message = "";

        /// <summary>
        /// The three New* values are set only by a Calculate call that returns true; before that
        /// they keep their default of zero.
        /// </summary>
        int newCheckingStatus;
        int newResultTime;
        int newPenalty;

        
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
            get { return this.newCheckingStatus; }
        }

        public int OriginalCheckingStatus
        {
            get { return p.CheckingStatus; }
        }

        public int NewResultTime
        {
            get { return this.newResultTime; }
        }

        public int OriginalResultTime
        {
            get { return p.ResultTime; }
        }

        public int NewPenalty
        {
            get { return this.newPenalty; }
        }

        public int OriginalPenalty
        {
            get { return p.PenaltyCount; }
        }

        public Results[] NewResults
        {
            get { return this.results; }
        }

        public Results[] OriginalResults
        {
            get { return this.originalResults; }
        }

        public string Message
        {
            get { return this.message; }
        }

        public static ResultsRecalculator Create(Person p, Results[] results, int categoryId, int courseId, ICalculationDataProvider dataProvider, string readerNotFoundText, Competition.TimingAccuracy accuracy, Dictionary<Controlpoint, bool> controlpointInfos)
        { 
            ResultsRecalculator result = new ResultsRecalculator();
            // The id-based factory passes p to new Person(p) and stores that new instance, while
            // the other factory keeps the caller's instance.
            result.p = new Person(p);
            result.results = CopyResults(results);
            result.originalResults = CopyResults(results);
            result.categoryId = categoryId;
            result.courseId = courseId;
            result.dataProvider = dataProvider;
            result.readerNotFoundText = readerNotFoundText;
            result.timingAccuracyUsed = accuracy;
            result.controlpointInfos = controlpointInfos;
            return result;
        }

        public static ResultsRecalculator Create(Person p, Results[] results, Category category, SortedList<int, Controlpoint> controlpoints, string readerNotFoundText, Competition.TimingAccuracy accuracy, Dictionary<Controlpoint, bool> controlpointInfos)
        {
            ResultsRecalculator result = new ResultsRecalculator();
            result.p = p;
            result.results = CopyResults(results);
            result.originalResults = CopyResults(results);
            result.category = category;
            result.controlpoints = controlpoints;
            result.readerNotFoundText = readerNotFoundText;
            result.timingAccuracyUsed = accuracy;
            result.controlpointInfos = controlpointInfos;
            return result;
        }

        public override string ToString()
        {
            // Prefixes the category's text when one is given or can be fetched by id, and
            // otherwise shows the person alone.
            if (this.p == null) return "ERROR";

            if (category == null)
            {
                if (this.dataProvider != null)
                {
                    Category cat = dataProvider.GetCategory(categoryId);
                    if (cat == null)
                    {
                        return p.ToString();
                    }
                    else
                    {
                        return cat.ToString() + "  " + p.ToString();
                    }
                }
                else
                {
                    return p.ToString();
                }
            }
            else
            {
                return category.ToString() + "  " + p.ToString();
            }
        }

        private static Results[] CopyResults(Results[] results)
        {
            // Null and empty input both give null, which DataOK later reports as missing results.
            if (results == null || results.Length < 1) return null;

            Results[] res = new Results[results.Length];
            for (int i = 0; i < results.Length; i++)
            {
                res[i] = new Results(results[i]);
            }
            return res;
        }
        
        /// <summary>
        /// Returns false if any of the provided data is null
        /// </summary>
        /// <param name="cat"></param>
        /// <param name="controlpoints"></param>
        /// <returns></returns>
        private bool DataOK(Category cat, SortedList<int,Controlpoint> controlpoints)
        {
            // Each failing check overwrites message, so only the last failing check's text is
            // reported; checking status 0 or 5 is rejected as invalid.
            message = "";
            if (p == null) message = "NULL PERSON";

            if (results == null || results.Length < 1) message = string.Format("NULL RESULTS FOR {0}", p.Name);

            if (p.CheckingStatus == 5 || p.CheckingStatus == 0)
            {
                message = string.Format("INVALID CHECKING STATUS FOR {0}", p.Name);
            }

            if (cat == null) message = string.Format("NULL CATEGORY FOR {0}", p.Name);

            if (controlpoints == null) message = string.Format("NULL COURSE FOR {0}", p.Name);

            if (message == "")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool Calculate()
        {
            // Returns false with Message left unchanged when the competitor has no start time.
            if (p.StartTime == null) return false;

            // find Category and controlpoints
            Category cat;
            SortedList<int, Controlpoint> cps;

            // A null category means the id-based factory was used, so category and controlpoints
            // are fetched now on every call.
            if (category == null)
            {
                cat = dataProvider.GetCategory(categoryId);
                cps = dataProvider.GetControlpoints(courseId);
            }
            else
            {
                cat = category;
                cps = controlpoints;
            }

            if (!DataOK(cat, cps))
            {
                return false;
            }


            bool checkOnlyFirst = false;
            
            // if CheckOnlyFirst is ON, then don't calculate passings
            if (cat.TimingMode == 2)
            {
                checkOnlyFirst = true;
            }

            // calculate starttime for this person
            TimeSpan rT = p.CardReadingTime.TimeOfDay;
            int sT = CalculationsHandler.GetTime(p.StartTime.Value, timingAccuracyUsed);
            int fT = CalculationsHandler.GetTime(rT, timingAccuracyUsed);

            // finishtime && readerPunchCodetime && readerPunchtime                        
            int timeTaken = 0;
            int finishT = 0;

            // The last entry in key order is taken as the finish controlpoint.
            Controlpoint finishCp = cps.Values[cps.Count-1];
            
            // Duration where first non-zero controlpoint is taken
            int firstMarkedCpTime = 0;
            bool error = false;

            // Scans up to the first punch with code 250, remembering the time of the latest
            // finish-controlpoint punch seen before it; timeTaken is the gap between that punch
            // and the 250 punch, or between the punch just before 250 and the 250 punch when the
            // finish controlpoint was never punched, and 0 when that preceding punch has code 0.
            for (int i = 0; i < results.Length; i++)
            {
                int resultControlpointCode = results[i].PunchCode;

                // take the punch time of the last controlpoint of the course
                if (finishCp.Punchcodes.Contains(resultControlpointCode))
                {
                    firstMarkedCpTime = results[i].PunchTime;
                }

                // if result controlpoint code is readerPunchCode -> break because we have found the 'finishtime'
                if (resultControlpointCode == 250)
                {
                    finishT = results[i].PunchTime;

                    // catch errors here -- this should never happen
                    if (i == 0)
                    {
                        error = true;
                        message = string.Format("\n{0} : Undefined error", p.Name);
                        break;
                    }
                    else
                    {
                        // if finishcode time is zero, then duration is from previous punching
                        if (firstMarkedCpTime == 0)
                        {
                            // if person has no punches, don't calculate
                            if (results[i - 1].PunchCode == 0)
                            {
                                timeTaken = 0;
                                break;
                            }

                            timeTaken = finishT - results[i - 1].PunchTime;
                            break;
                        }
                        else
                        {
                            timeTaken = finishT - firstMarkedCpTime;
                            break;
                        }
                    }
                }
            }

            if (error)
            {
                return false;
            }

            // if no result was found, then return from calculation with status 'not finished'
            if (finishT == 0)
            {
                message = readerNotFoundText;
                return false;
            }

            int resultTime;
            int firstPunchTime = 0;

            // timetaken can be 0 at first. Then it should be calculated from starttime
            if (timeTaken != 0)
            {
                if (checkOnlyFirst == true)
                {
                    // Calculate resulttime
                    resultTime = finishT - timeTaken;
                }
                else
                {
                    // Calculate resulttime
                    resultTime = fT - sT - timeTaken;

                    if (fT < sT)
                    {
                        int timeInDay = CalculationsHandler.GetDay(timingAccuracyUsed);
                        resultTime = fT + timeInDay - sT - timeTaken;
                    }

                    // since there is no time given on the starting point of the race, prolog time must be set...
                    firstPunchTime = finishT - timeTaken - resultTime;
                }

            }
            else
            {
                resultTime = 0;
                firstPunchTime = 0;
            }

            // Set the startTime of the race
            results[0].FixedTime = firstPunchTime;

            if (resultTime < 0)
            {
                resultTime = 0;
            }


            // Stays true only if each controlpoint, in course order, is matched by a punch after
            // the previous match and before the 250 punch; any miss sets it to false, which gives
            // checking status 4.
            bool allMPs = true;



            int prevPunchTime = 0;
            int run_over_by_this_count = 0;

            int i2 = 1;

            // Each controlpoint is searched for from just after the last matched punch, so punches
            // must appear in course order, and punches skipped over in between are never matched
            // later.
            for (int i1 = 0; i1 < cps.Count; i1++)
            {
                Controlpoint c1 = cps.Values[i1];

                for (int i = i2; i < results.Length; i++)
                {
                    int resultControlpointCode = results[i].PunchCode;


                    // Mark
                    if (resultControlpointCode == 250)
                    {
                        allMPs = false;
                        break;
                    }

                    if (c1.Punchcodes.Contains(resultControlpointCode))
                    {
                        bool countControlpoint = true;
                        if (controlpointInfos.ContainsKey(c1)) countControlpoint = controlpointInfos[c1];

                        // For a leg marked as not counted, the time since the previous matched
                        // punch, or since the start reference for the first controlpoint when not
                        // in check-only-first mode, is collected and later taken off the result
                        // time.
                        if (countControlpoint == false)
                        {
                            if (i1 == 0 && checkOnlyFirst == false)
                            {
                                run_over_by_this_count = run_over_by_this_count + results[i].PunchTime - firstPunchTime;
                            }
                            else if (prevPunchTime > 0 || i1 == 0)
                            {
                                run_over_by_this_count = run_over_by_this_count + results[i].PunchTime - prevPunchTime;
                            }
                        }

                        // Skipped punches before the match get FixedTime 0, and the matched punch
                        // gets its split from the start reference, e.g. punch time 1900 with
                        // reference 1300 gives 600.
                        for (int j = i2; j <= i; j++)
                        {
                            int pTime = results[j].PunchTime;

                            prevPunchTime = pTime;

                            int shouldBeFixedTimeZero = 0;
                            if (j == i)
                            {
                                shouldBeFixedTimeZero = pTime - firstPunchTime;
                            }

                            // Set fixed time for the result controlpoint
                            results[j].FixedTime = shouldBeFixedTimeZero;

                        }
                        i2 = i + 1;
                        break;
                    }
                }


            }

            resultTime = resultTime - (run_over_by_this_count);

            // All or some punches were not marked. Set their fixed time to zero
            for (int i = i2; i < results.Length; i++)
            {
                int pcode = results[i].PunchCode;
                int pTime = results[i].PunchTime;

                if (pcode == 250)
                {
                    int finalSplit = pTime - firstPunchTime;
                    results[i].FixedTime = finalSplit;
                    break;
                }

                results[i].FixedTime = 0;
            }

            int missingPunchCount = 0;
            // With a category penalty set, the status is forced to 1 and each controlpoint with no
            // matching punch adds one penalty, matched in course order across the whole punch
            // array; e.g. penalty 2 with three missing controlpoints gives 6.
            if (cat.Penalty > 0)
            {
                allMPs = true;
                int penalty = cat.Penalty;

                if (timeTaken != 0)
                {
                    int i1 = 1;

                    // count actual punchcodes between the 'exit' value and the 'finish' code
                    for (int i = 0; i < cps.Count; i++)
                    {
                        bool controlFound = false;
                        Controlpoint c1 = cps.Values[i];
                        for (int j = i1; j < results.Length; j++)
                        {
                            int resultControlpointCode = results[j].PunchCode;
                            if (c1.Punchcodes.Contains(resultControlpointCode))
                            {
                                controlFound = true;

                                i1 = j + 1;

                                break;
                            }
                        }
                        if (!controlFound)
                        {
                            missingPunchCount = missingPunchCount + penalty;
                        }
                    }
                }
                else
                {
                    // When timeTaken is 0 no punches are matched, so every controlpoint counts as
                    // missing.
                    missingPunchCount = penalty * cps.Count;
                }
                // The penalty count is scaled into time by 1000 divided by the accuracy's integer
                // value, with integer division, while NewPenalty keeps the unscaled count.
                resultTime = resultTime + (missingPunchCount * (1000 / ((int)timingAccuracyUsed)));
            }

            if (allMPs)
            {
                newCheckingStatus = 1;
            }
            else
            {
                newCheckingStatus = 4;
            }

            newResultTime = resultTime;
            newPenalty = missingPunchCount;

            return true;
        }

    }
}
