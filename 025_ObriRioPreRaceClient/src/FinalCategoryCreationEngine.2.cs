/*
 * Builds the start list for a final category from a ranked list of competitors. Pursuit, Random,
 * Reverse and Wave each rebuild the ref list in a new order. As they go they set start times,
 * optional running competitor numbers and course ids taken in turn from a course list, and they
 * clear earlier result fields through EmptyPerson. The grouping helpers split a list that is
 * already in result order into rows or slices, or interleave per-subcategory lists by place. Most
 * public methods catch exceptions, log them through MainForm.Log and return false or null instead
 * of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using ObriRio.DataAccessLayer;
using ObriRio.CalculationManager.Individual;

namespace ObriRio.PreRaceClient
{
    /// <summary>
    /// Holds no state of its own, so callers can reuse one instance for any number of categories
    /// and calls.
    /// </summary>
    public class FinalCategoryCreationEngine
    {
        #region Constructor

        public FinalCategoryCreationEngine()
        {
        }
        #endregion Constructor

        #region Make Final List Order Methods

        /// <summary>
        /// Gives a pursuit start: competitors must arrive sorted by result, and each starts behind
        /// the leader by their time gap until the gap reaches the cutoff in minutes. Competitors
        /// past the cutoff, or with a bad checking status in single-day mode, join a later group
        /// that starts at fixed intervals. Returns the final start assigned through lastStartTime.
        /// </summary>
        public bool Pursuit(ref List<Person> persons, TimeSpan firstStartTime, TimeSpan startInterval, int firstStartNumber, int minutes, int newCategoryId, ArrayList courseIdList, bool multiDay, out TimeSpan lastStartTime)
        {
            // Stays zero when the list is empty or an exception is caught before any start is set.
            lastStartTime = TimeSpan.FromTicks(0);

            try
            {
                int newCourseId = 0;
                int courseCount = 0;
                // Courses are handed out in turn only when more than one id is given; with none or
                // one, every competitor gets CourseId 0.
                if (courseIdList != null && courseIdList.Count > 1) newCourseId = (int)courseIdList[0];

                List<Person> races = new List<Person>();
                TimeSpan newStart = firstStartTime;
                // Holds the previous competitor's time in seconds, so each step measures only the
                // gap to the one ahead.
                int currentTime = 0;
                TimeSpan nextStartTime = TimeSpan.FromMinutes(minutes);
                // Adds up the step gaps, so it always equals the current competitor's total gap to
                // the leader.
                TimeSpan intervalStarter = TimeSpan.FromSeconds(0);
                // Set once the first competitor of the later group has been placed; after that,
                // that group advances only by startInterval.
                bool newStarterFirstStep = false;

                // In multiday events the startorder is based on total results.
                int currDay = Database.CurrentCompetitionDay.CompetitionDay - 1;

                for (int x = 0; x < persons.Count; x++)
                {
                    Person entry = persons[x];
                    int newTime = entry.ResultTime;
                    int checkingStatus = entry.CheckingStatus;
                    if (multiDay)
                    {
                        // Adds the totals of earlier days, from currDay down to index 1; index 0
                        // is never added.
                        for (int day = currDay; day > 0; day--)
                        {
                            newTime += entry.ResultsOfDays[day];
                        }
                        // Forcing OK means multi-day lists never divert competitors by status;
                        // only the minutes cutoff applies.
                        checkingStatus = (int)CheckingStatus.OK;
                    }

                    if (currentTime == 0) currentTime = newTime;
                    // Example: leader on 3600 s, next on 3630 s gives a 30 s step, so with first
                    // start 10:00:00 the second competitor starts at 10:00:30.
                    TimeSpan dContinueRace = TimeSpan.FromSeconds(newTime - currentTime);
                    intervalStarter = intervalStarter.Add(dContinueRace);

                    // Example: with minutes = 5, a competitor 320 s behind the leader has
                    // intervalStarter 00:05:20, which is not below 00:05:00, so they join the
                    // later group.
                    if ((intervalStarter >= nextStartTime && minutes > 0) || (checkingStatus != (int)CheckingStatus.OK))
                    {
                        if (newStarterFirstStep)
                            newStart += startInterval;
                        else
                        {
                            if (checkingStatus != (int)CheckingStatus.OK)
                            {
                                // Rounds up to the next whole minute and drops the seconds, e.g.
                                // 10:42:17 becomes 10:43:00, and 23:59:xx wraps to 00:00:00.
                                int hours = newStart.Hours;
                                int minutes2 = newStart.Minutes;

                                if (minutes2 < 59) newStart = new TimeSpan(hours, minutes2 + 1, 0);
                                else
                                {
                                    if (hours < 23) newStart = new TimeSpan(hours + 1, 0, 0);
                                    else newStart = new TimeSpan(0, 0, 0);
                                }
                            }
                            else newStart = firstStartTime + nextStartTime;
                            newStarterFirstStep = true;
                        }
                    }
                    else newStart += dContinueRace;

                    // Keeps start times inside one day by removing a single day once the sum
                    // passes midnight.
                    if (newStart.Days > 0) newStart -= TimeSpan.FromDays(1);
                    entry.StartTime = newStart;
                    lastStartTime = newStart;
                    if (firstStartNumber > 0) entry.CompNo = firstStartNumber;
                    // Inserting at x on a list that already holds x items is the same as
                    // appending.
                    races.Insert(x, entry);

                    if (firstStartNumber > 0) firstStartNumber++;
                    currentTime = newTime;
                }

                // The input is cleared only after every start time has been worked out, because
                // the first loop reads ResultTime and ResultsOfDays.
                persons.Clear();
                
                for (int x = 0; x < races.Count; x++)
                {
                    Person person = races[x];
                    // Must run after the timing loop: EmptyPerson sets ResultTime to zero.
                    EmptyPerson(ref person, newCategoryId);

                    person.CourseId = newCourseId;
                    if (newCourseId != 0)
                    {
                        // Rotates through the course ids, e.g. [4, 7, 9] gives 4, 7, 9, 4, 7, …
                        courseCount++;
                        if (courseCount >= courseIdList.Count) courseCount = 0;
                        newCourseId = (int)courseIdList[courseCount];
                    }

                    persons.Insert(x, person);
                }

                return true;
            }
            catch (Exception e)
            {
                MainForm.Log("PreRaceClient : FinalCategoryCreationEngine::Pursuit() : " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Draws a random order through RaffleBase, then gives starts at firstStartTime plus i
        /// times startInterval. The shared rand is passed by ref so several categories can draw
        /// from one sequence.
        /// </summary>
        public bool Random(ref List<Person> persons, TimeSpan firstStartTime, TimeSpan startInterval, int firstStartNumber, int newCategoryId, ArrayList courseIdList, bool noConsecutiveRaffle, ref Random rand)
        {
            try
            {
                int newCourseId = 0;
                int courseCount = 0;
                if (courseIdList != null && courseIdList.Count > 1) newCourseId = (int)courseIdList[0];

                ArrayList entries = new ArrayList();
                entries.AddRange(persons);

                ArrayList raffledList = new ArrayList();
                // noConsecutiveRaffle chooses RaffleBase.DoRaffle (called with 0 as its third
                // argument) over DoBasicRaffle; both fill raffledList from entries.
                if (noConsecutiveRaffle) RaffleBase.DoRaffle(ref entries, ref raffledList, 0, ref rand);
                else RaffleBase.DoBasicRaffle(ref entries, ref raffledList, ref rand);

                persons.Clear();
                // Each start is one startInterval after the one before, so the nth drawn
                // competitor (from 0) starts at firstStartTime + n × startInterval.
                TimeSpan startTime = firstStartTime;

                for (int i = 0; i < raffledList.Count; i++)
                {
                    Person person = (Person)raffledList[i];
                    EmptyPerson(ref person, newCategoryId);
                    person.CourseId = newCourseId;
                    if (newCourseId != 0)
                    {
                        courseCount++;
                        if (courseCount >= courseIdList.Count) courseCount = 0;
                        newCourseId = (int)courseIdList[courseCount];
                    }

                    person.StartTime = startTime;
                    if (firstStartNumber > 0) person.CompNo = firstStartNumber;

                    persons.Insert(i, person);

                    if (firstStartNumber > 0) firstStartNumber++;
                    startTime += startInterval;
                }

                return true;
            }
            catch (Exception e)
            {
                MainForm.Log("PreRaceClient : FinalCategoryCreationEngine::Random() : " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Reverses the list in place so the last-ranked competitor starts first, then walks it to
        /// set start times, numbers and courses. Unlike Random, Wave and Pursuit, it never clears
        /// the list or inserts into it.
        /// </summary>
        public bool Reverse(ref List<Person> persons, TimeSpan firstStartTime, TimeSpan startInterval, int firstStartNumber, int newCategoryId, ArrayList courseIdList)
        {
            try
            {
                int newCourseId = 0;
                int courseCount = 0;
                if (courseIdList != null && courseIdList.Count > 1) newCourseId = (int)courseIdList[0];

                persons.Reverse();
                TimeSpan startTime = firstStartTime;

                for (int i = 0; i < persons.Count; i++)
                {
                    Person person = persons[i];
                    EmptyPerson(ref person, newCategoryId);
                    person.CourseId = newCourseId;
                    if (newCourseId != 0)
                    {
                        courseCount++;
                        if (courseCount >= courseIdList.Count) courseCount = 0;
                        newCourseId = (int)courseIdList[courseCount];
                    }
                    person.StartTime = startTime;
                    if (firstStartNumber > 0) person.CompNo = firstStartNumber;

                    if (firstStartNumber > 0) firstStartNumber++;
                    startTime += startInterval;
                    // Wraps a start that passes midnight back into the same day.
                    if (startTime.Days > 0) startTime -= TimeSpan.FromDays(1);
                }

                return true;
            }
            catch (Exception e)
            {
                MainForm.Log("PreRaceClient : FinalCategoryCreationEngine::Reverse() : " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Like Random, but competitors start in groups of waveSize that share one start time, and
        /// each new group is one startInterval later.
        /// </summary>
        public bool Wave(ref List<Person> persons, TimeSpan firstStartTime, TimeSpan startInterval, int firstStartNumber, int waveSize, int newCategoryId, ArrayList courseIdList, bool noConsecutiveRaffle, ref Random rand)
        {
            try
            {
                int newCourseId = 0;
                int courseCount = 0;
                if (courseIdList != null && courseIdList.Count > 1) newCourseId = (int)courseIdList[0];

                ArrayList entries = new ArrayList();
                entries.AddRange(persons);

                ArrayList raffledList = new ArrayList();
                if (noConsecutiveRaffle) RaffleBase.DoRaffle(ref entries, ref raffledList, 0, ref rand);
                else RaffleBase.DoBasicRaffle(ref entries, ref raffledList, ref rand);

                persons.Clear();
                TimeSpan startTime = firstStartTime;
                // Counts how many have been placed in the current wave. If waveSize is below 1 the
                // count never equals it, so every competitor keeps firstStartTime.
                int waveCounter = 0;

                for (int i = 0; i < raffledList.Count; i++)
                {
                    Person person = (Person)raffledList[i];
                    EmptyPerson(ref person, newCategoryId);
                    person.CourseId = newCourseId;
                    if (newCourseId != 0)
                    {
                        courseCount++;
                        if (courseCount >= courseIdList.Count) courseCount = 0;
                        newCourseId = (int)courseIdList[courseCount];
                    }
                    person.StartTime = startTime;
                    if (firstStartNumber > 0) person.CompNo = firstStartNumber;
                    persons.Insert(i, person);

                    if (firstStartNumber > 0) firstStartNumber++;

                    waveCounter++;

                    // Example: waveSize 3 puts competitors 0–2 at 10:00:00 and 3–5 at 10:00:00
                    // plus startInterval.
                    if (waveCounter == waveSize)
                    {
                        startTime += startInterval;
                        if (startTime.Days > 0) startTime -= TimeSpan.FromDays(1);
                        waveCounter = 0;
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                MainForm.Log("PreRaceClient : FinalCategoryCreationEngine::Wave() : " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns the next howManyBestStartingFromStartIndex competitors from startIndex and adds
        /// any that tie on ResultTime with the last one taken. startIndex moves past the slice, so
        /// repeated calls give slices that follow one another.
        /// </summary>
        public List<Person> GetPersons(int howManyBestStartingFromStartIndex, List<Person> personsInOrder, ref int startIndex)
        {
            try
            {
                // If we aren't able to make a knockout start in this course.
                if (howManyBestStartingFromStartIndex < 1)
                    return personsInOrder;

                List<Person> raceSlice = new List<Person>();
                // Example: times [100, 110, 120, 120, 130], startIndex 0, asking for 3 gives end
                // 2. Index 3 ties at 120, so four are returned and startIndex becomes 4.
                int end = startIndex + howManyBestStartingFromStartIndex - 1;

                // If out of bounds.
                if (end >= personsInOrder.Count)
                {
                    for (int x = startIndex; x < personsInOrder.Count; x++)
                        raceSlice.Add(personsInOrder[x]);

                    // Past the end the rest of the list is taken; if startIndex was already at
                    // Count the slice is empty.
                    startIndex = personsInOrder.Count;
                }
                else
                {
                    for (int x = startIndex; x <= end; x++)
                        raceSlice.Add(personsInOrder[x]);

                    startIndex = end + 1;

                    // The tie check compares raw ResultTime, so the list must already be sorted by
                    // it for the extra competitors to be the real ties.
                    int TimeAt = personsInOrder[end].ResultTime;

                    // Add competitors that has same time as the last one in the range.
                    for (int x = end + 1; x < personsInOrder.Count; x++)
                    {
                        if (personsInOrder[x].ResultTime != TimeAt)
                            break;
                        else
                        {
                            raceSlice.Add(personsInOrder[x]);
                            startIndex++;
                        }
                    }
                }

                return raceSlice;
            }
            catch (Exception e)
            {
                MainForm.Log("PreRaceClient : FinalCategoryCreationEngine::GetPersons() : " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Cuts the ranked list into rowsCount consecutive blocks, best first, and returns null
        /// when a row would get fewer than one competitor.
        /// </summary>
        public List<List<Person>> GetPersonsForRowsInBestOrder(List<Person> competitorsInOrder, int rowsCount)
        {
            try
            {
                // Convert.ToInt32 rounds to the nearest whole number, not down. A rowsCount of
                // zero gives an infinite or NaN quotient, which makes the conversion throw, so the
                // method ends in the catch and returns null.
                int numberOfCompetitorsForEachRow = Convert.ToInt32((double)competitorsInOrder.Count / (double)rowsCount);
                if (numberOfCompetitorsForEachRow < 1)
                    return null;

                // The remainder can be negative when rounding went up. Example: 10 over 3 rows
                // gives 3 each with count 1, so rows hold 4, 3 and 3; 11 over 3 rounds to 4 with
                // count −1, so rows hold 4, 4 and 3.
                int count = competitorsInOrder.Count - (numberOfCompetitorsForEachRow * rowsCount);
                List<List<Person>> returnList = new List<List<Person>>();
                int x = 0;
                for (int r = 0; r < rowsCount; r++)
                {
                    List<Person> competitorsRow = new List<Person>();

                    // The last row takes everyone left, whatever the rounding gave.
                    if (r == (rowsCount - 1))
                    {
                        for (int a = x; a < competitorsInOrder.Count; a++)
                            competitorsRow.Add(competitorsInOrder[a]);
                    }
                    else
                    {
                        for (int c = 0; c < numberOfCompetitorsForEachRow; c++)
                        {
                            if (x >= competitorsInOrder.Count)
                                break;
                            competitorsRow.Add(competitorsInOrder[x]);
                            x++;
                        }
                        // Adds one leftover to each earlier row until the positive remainder is
                        // used up.
                        if (count > 0)
                        {
                            competitorsRow.Add(competitorsInOrder[x]);
                            x++;
                            count--;
                        }
                    }
                    returnList.Add(competitorsRow);
                }

                return returnList;
            }
            catch (Exception e)
            {
                MainForm.Log("PreRaceClient : FinalCategoryCreationEngine::GetPersonsForRowsInBestOrder() : " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Merges subcategory result lists by place: all first places, then all second places, and
        /// so on. Shorter lists just drop out once their places run out. Unlike most methods here,
        /// it has no try/catch.
        /// </summary>
        public List<Person> GetInBestOrder(List<List<Person>> subCatPersons, bool sortByTime)
        {
            List<Person> returnList = new List<Person>();

            int maxCount = 0;
            // Count highest number of competitors in any subcategory.
            foreach (List<Person> subCatCompetitors in subCatPersons)
            {
                if (subCatCompetitors.Count > maxCount)
                    maxCount = subCatCompetitors.Count;
            }

            // Runs to the longest subcategory, so every competitor is output exactly once.
            for (int x = 0; x < maxCount; x++)
            {
                List<Person> competitors = new List<Person>();

                // Add all competitors at this place.
                for (int z = 0; z < subCatPersons.Count; z++)
                {
                    if (x < subCatPersons[z].Count)
                        competitors.Add(subCatPersons[z][x]);
                }

                // Sort competitors with the same place.
                if (sortByTime)
                    competitors.Sort(new TimeComparer(true));

                // Add all competitors with the same place to the list.
                returnList.AddRange(competitors);
            }

            return returnList;
        }

        /// <summary>
        /// Deals the ranked list over the rows in a snake order, so the strength spreads evenly.
        /// </summary>
        public List<List<Person>> GetPersonsForRowsInEvenOrder(List<Person> competitorsInOrder, int rowsCount)
        {
            try
            {
                List<List<Person>> returnList = new List<List<Person>>();

                for (int r = 0; r < rowsCount; r++)
                    returnList.Add(new List<Person>());

                // Direction flag: true walks rows upward, false walks them back down, and the end
                // row is used twice at each turn.
                bool firstWay = true;
                int rCount = 0;

                // Example: 7 competitors over 3 rows give row 0 places 1, 6 and 7, row 1 places 2
                // and 5, and row 2 places 3 and 4.
                for (int c = 0; c < competitorsInOrder.Count; c++)
                {
                    returnList[rCount].Add(competitorsInOrder[c]);

                    if (firstWay)
                    {
                        rCount++;
                        if (rCount >= rowsCount)
                        {
                            firstWay = false;
                            rCount = rowsCount - 1;
                        }
                    }
                    else
                    {
                        rCount--;
                        if (rCount < 0)
                        {
                            firstWay = true;
                            rCount = 0;
                        }
                    }
                }

                return returnList;
            }
            catch (Exception e)
            {
                MainForm.Log("PreRaceClient : FinalCategoryCreationEngine::GetPersonsForRowsInEvenOrder() : " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Cuts consecutive slices of the sizes given by calling GetPersons with one shared
        /// startIndex, so tied competitors stay in the same row. lastIndex reports where the next
        /// unused competitor begins.
        /// </summary>
        public List<List<Person>> GetPersonsForSizedRows(List<Person> competitorsInOrder, List<int> sizes, out int lastIndex)
        {
            lastIndex = 0;

            try
            {
                List<List<Person>> returnList = new List<List<Person>>();
                int startIndex = 0;

                for (int x = 0; x < sizes.Count; x++)
                {
                    int size = sizes[x];
                    // A size below 1 makes GetPersons return the whole list without moving
                    // startIndex.
                    List<Person> subCat = GetPersons(size, competitorsInOrder, ref startIndex);
                    lastIndex = startIndex;

                    // A null from a failed GetPersons is replaced by an empty row, so the result
                    // always has one entry for each size.
                    if (subCat == null) subCat = new List<Person>();
                    returnList.Add(subCat);
                }

                return returnList;
            }
            catch (Exception e)
            {
                MainForm.Log("PreRaceClient : FinalCategoryCreationEngine::GetPersonsForSizedRows() : " + e.Message);
                return null;
            }
        }
        #endregion Make Final List Order Methods

        #region Private Methods
        /// <summary>
        /// Clears the result and checking fields so the person enters the new category without
        /// earlier results.
        /// </summary>
        private void EmptyPerson(ref Person p, int newCatId)
        {
            // A newCatId of zero or less leaves the current category unchanged.
            if (newCatId > 0) p.CategoryId = newCatId;
            p.CardReadingTime = new DateTime(0);
            p.CheckingDescription = "";
            p.CheckingStatus = 0;
            p.PenaltyCount = 0;
            p.ResultTime = 0;
            p.SubCategoryId = 0;
        }

        #endregion Private Methods
    }
}
