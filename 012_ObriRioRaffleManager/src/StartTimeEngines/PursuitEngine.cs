/*
 * Sets pursuit start times for categories that do not have several sub-categories. Persons with a
 * valid result on every earlier day start in order of their summed results, each spaced from the
 * one ahead by the gap between their sums. Everyone else is shuffled and starts after them.
 * StartAsync splits each category's persons, SetPursuitTimes fixes the pursuit starters' times and
 * moves the next free start past them, and SetStartTimesAndCourses then times only the shuffled
 * tail while giving courses to all. Categories with several sub-categories or no persons are
 * skipped without a report.
 */
using ObriRio.DataAccessLayer;
using ObriRio.CalculationManager;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObriRio.RaffleManager.StartTimeEngines
{
    public class PursuitEngine : RaffleBase, IRaffleEngine
    {
        /// <summary>
        /// Holds the largest allowed gap to the leader, compared directly with differences of
        /// SumPreviousDaysResults; a value of 0 or less turns the cap off.
        /// </summary>
        private int _maxPursuitTime;
        private Competition.TimingAccuracy _timingAccuracy;
    
        public PursuitEngine(int maxPursuitTimeInSeconds, Competition.TimingAccuracy timingAccuracy, Random rand) : base(rand)
        {
            // Converted by CalculationsHandler.ConvertTime from ETimingAccuracy1000 into the
            // competition's timing accuracy.
            this._maxPursuitTime = CalculationsHandler.ConvertTime(maxPursuitTimeInSeconds, Competition.TimingAccuracy.Second, timingAccuracy);
            this._timingAccuracy = timingAccuracy;
        }

        public Task StartAsync(IRaffleContentProvider contentProvider)
        {
            return Task.Factory.StartNew(() => 
            {
                IEnumerable<Category> categories = contentProvider.GetCategories();
                int categoryCount = categories.Count();

                foreach (Category category in categories)
                {
                    if (category.SubCategories.Count > 1)
                        continue;

                    SubCategory subCategory = category.SubCategories.Values[0];

                    IEnumerable<Person> competitors = contentProvider.GetPersonsForCategory(category, true);
                    if (competitors.Count() < 1)
                        continue;

                    // Computed after the skips above, by comparing with the last category in the
                    // full sequence.
                    bool lastCategory = categories.Last() == category;

                    List<Person> personsWithPreviousDayTime;
                    List<Person> personsWithoutPreviousDayTime;
                    GetPersonsWithAndWithoutPreviousDayTime(competitors, out personsWithPreviousDayTime, out personsWithoutPreviousDayTime);
                    
                    TimeSpan categoryStartingInterval = category.StartingIntervalTime;
                    TimeSpan categoryStartTime = subCategory.FirstStartTime;
                    // Starts at the sub-category's first start time. SetPursuitTimes moves it past
                    // the pursuit starters, and it stays unchanged when there are none.
                    TimeSpan lastStartTime = categoryStartTime;

                    // update the startTime on person with the value of the previous day
                    SetPursuitTimes(personsWithPreviousDayTime, ref lastStartTime, ref categoryStartingInterval, ref categoryStartTime);

                    List<Person> raffledPersons = new List<Person>();
                    // if there are persons without previous day time, do the raffle with them
                    if (personsWithoutPreviousDayTime.Count > 0)
                    {
                        // An ENextCategory answer returns before saving, so this category keeps no
                        // new start times.
                        raffledPersons = this.DoRaffle(personsWithoutPreviousDayTime);
                        ContinueRaffle result = contentProvider.RafflobriRio(raffledPersons, category, subCategory, lastCategory);
                        if (result == ContinueRaffle.EStop)
                            break;
                        else if (result == ContinueRaffle.ENextCategory)
                            continue;
                    }

                    // Pursuit starters go ahead of the shuffled persons, still in summed-result
                    // order.
                    raffledPersons.InsertRange(0, personsWithPreviousDayTime);

                    // SetStartTimesAndCourses leaves start times untouched before this index and
                    // does not advance the clock for them. For example, 4 pursuit and 6 other
                    // persons keep the first 4 times, and indexes 4 to 9 are timed from
                    // lastStartTime. No subCategoryId is passed, so every person gets 0.
                    int rankingRaffleStart = personsWithPreviousDayTime.Count;
                    IEnumerable<int> courseIds = contentProvider.GetCourseIdsOfSubCategory(subCategory);

                    // set start times and courses and save raffle results
                    SetStartTimesAndCourses(raffledPersons, lastStartTime, categoryStartingInterval, courseIds, 1, rankingRaffleStart);
                    contentProvider.Save(raffledPersons);                                    
                }
                // The category loop has no try, so an exception faults the task and this call is
                // not reached.
                contentProvider.Complete();
            });
       }

        /// <summary>
        /// The first pursuit starter gets lastStartTime. Each later one is spaced from the previous
        /// by their sum difference until the cumulative gap to the leader reaches the cap.
        /// Afterwards lastStartTime is moved one interval past the last pursuit starter and up to
        /// the next full minute; for example, a last start at 10:07:30 with a 1:00 interval becomes
        /// 10:09:00.
        /// </summary>
        private void SetPursuitTimes(List<Person> personsWithPreviousDayTime, ref TimeSpan lastStartTime, ref TimeSpan categoryStartingInterval, ref TimeSpan categoryStartTime)
        {
            int lastSum = 0;
            int sum = 0;
            bool maxPursuitTimeReached = false;
            if (personsWithPreviousDayTime.Count > 0)
            {
                foreach (Person person in personsWithPreviousDayTime)
                {
                    if (lastSum == 0)
                    {
                        // first person need no adjustments
                        person.StartTime = lastStartTime;
                        lastSum = person.SumPreviousDaysResults();
                    }
                    else
                    {
                        int currentSum = person.SumPreviousDaysResults();
                        // Not negative, because the list is sorted by ascending sums. The running
                        // sum therefore equals the gap between this person and the leader.
                        int diff = currentSum - lastSum;
                        sum += diff;
                       
                        // For example, with a cap of 60 and sums 1000, 1030, 1100 and 1120: the
                        // second person starts 30 after the first; the third has a gap of 100, so
                        // they start at the category start plus 60; the fourth starts one interval
                        // after the third.
                        if (this._maxPursuitTime > 0 && sum >= this._maxPursuitTime)
                        {
                            if (!maxPursuitTimeReached)
                            {
                                maxPursuitTimeReached = true;
                                // The first capped starter is anchored to the category start, not
                                // to the previous person.
                                person.StartTime = categoryStartTime + CalculationsHandler.GetTime(_maxPursuitTime, this._timingAccuracy);
                            }
                            else
                            {
                                person.StartTime = lastStartTime + categoryStartingInterval;
                            }
                        }
                        else
                        {
                            person.StartTime = lastStartTime + CalculationsHandler.GetTime(diff, this._timingAccuracy);
                        }
                        lastStartTime = person.StartTime.Value;
                        lastSum = currentSum;
                    }
                }

                // add one startingInterval when there are pursuit competitors
                lastStartTime += categoryStartingInterval;

                // adjust to next full minute
                if (lastStartTime.Seconds != 0 || lastStartTime.Milliseconds != 0)
                    lastStartTime = new TimeSpan(lastStartTime.Hours, lastStartTime.Minutes + 1, 0);
            }
        }

        /// <summary>
        /// A person is a pursuit starter only if both dictionaries exist and every day from the
        /// previous one down to day 1 has an entry in both, with checking status EOk and Item2 of
        /// the result at least 1. On day 1 the loop does not run, so everyone with both
        /// dictionaries counts as a pursuit starter.
        /// </summary>
        private void GetPersonsWithAndWithoutPreviousDayTime(IEnumerable<Person> competitors, out List<Person> personsWithPreviousDayTime, out List<Person> personsWithoutPreviousDayTime)
        {
            personsWithPreviousDayTime = new List<Person>();
            personsWithoutPreviousDayTime = new List<Person>();

            // The day is read from the static Database.CurrentCompetitionDay rather than from the
            // provider.
            int currentDay = Database.CurrentCompetitionDay.CompetitionDay;

            foreach (Person p in competitors)
            {
                if (p.ResultsOfDays != null && p.CheckingStatusOfDays != null)
                {
                    bool isPursuitCompetitor = true;

                    for (int day = currentDay - 1; day > 0; day--)
                    {
                        if (p.ResultsOfDays.ContainsKey(day) && p.CheckingStatusOfDays.ContainsKey(day))
                        {
                            if (p.CheckingStatusOfDays[day] == Person.CHECKING_STATUS_OK && p.ResultsOfDays[day] >= 1)
                                continue;
                            else
                            {
                                isPursuitCompetitor = false;
                                break;
                            }
                        }
                        else
                        {
                            isPursuitCompetitor = false;
                            break;
                        }
                    }

                    if (isPursuitCompetitor)
                        personsWithPreviousDayTime.Add(p);
                    else
                        personsWithoutPreviousDayTime.Add(p);
                }
                else
                    personsWithoutPreviousDayTime.Add(p);
            }

            // sort persons by execution time of previous day
            personsWithPreviousDayTime.Sort(new PursuitComparer(currentDay - 1));
        }
    }
}
