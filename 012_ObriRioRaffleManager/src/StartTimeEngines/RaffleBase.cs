/*
 * Shared base for the start-order engines. It holds the Random used for shuffling, turns an error
 * into a stop-or-go answer through the content provider, and assigns start times and courses to an
 * ordered list. It also shuffles lists so that persons of the same club are kept apart where
 * possible. Engines call DoRaffle to build an order, hand it to the provider, then call
 * SetStartTimesAndCourses before saving.
 */
using ObriRio.DataAccessLayer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObriRio.RaffleManager.StartTimeEngines
{
    /// <summary>
    /// This is the base class for all engines that supplies basic functionality.
    /// </summary>
    public abstract class RaffleBase
    {
        /// <summary>
        /// Enum of several error types that the raffle may encounter.
        /// </summary>
        public enum RaffleErrors
        {
            /// <summary>
            /// Exception.Message supplies additional info.
            /// </summary>
            EException,
            /// <summary>
            /// Is shown when a category has no competitors.
            /// </summary>
            ECategoryHasNoCompetitors,
            /// <summary>
            /// Is shown when no hot group size has been given and is needed.
            /// </summary>
            EHotGroupSizeIsNotGiven,
            /// <summary>
            /// Is shown when no ranking points were found to create the hot group.
            /// </summary>
            ENoRankingPointsFoundForCategory,
            /// <summary>
            /// Is shown when no persons have been selected to create the hot group.
            /// </summary>
            EHandPickedHotGroupIsEmpty,
            /// <summary>
            /// Is shown when there are more sub categories than competitors.
            /// </summary>
            EMoreSubCategoriesThanCompetitors,
            /// <summary>
            /// This raffle type is not supported by the selected raffle server command
            /// </summary>
            EByCoursesRaffleNotSupportedWithSubCategories
        }

        /// <summary>
        /// Indicates what the raffle should do if an error ocurred. Worshops may display a message to the user.
        /// </summary>
        public enum ContinueRaffle
        {
            /// <summary>
            /// Lets the engines go on with the current category.
            /// </summary>
            EContinue,
            /// <summary>
            /// Makes the engines return to the category loop for the next category, skipping what
            /// is left of this one, including saving.
            /// </summary>
            ENextCategory,
            /// <summary>
            /// Makes the engines leave the category loop, after which they call Complete.
            /// </summary>
            EStop
        }

        /// <summary>
        /// The single generator used by the instance DoRaffle overload.
        /// </summary>
        private Random _rand;

        public RaffleBase(Random rand)
        {
            this._rand = rand;
        }

        /// <summary>
        /// Asks the provider how to go on after an error. Only EStop yields true; ENextCategory and
        /// EContinue both yield false, and the callers then move to the next category.
        /// </summary>
        protected bool Break(IRaffleContentProvider contentProvider, RaffleErrors error, Category category, bool lastCategory, Exception ex = null)
        {
            ContinueRaffle action = contentProvider.Error(error, category, lastCategory, ex);
            if (action == ContinueRaffle.EStop)
                return true;
            return false;
        }

        /// <summary>
        /// Not to be used in a thread save method!.
        /// </summary>
        protected void SetStartTimesAndCourses(IEnumerable<Person> raffledPersons, TimeSpan firstStartTime, TimeSpan interval, IEnumerable<int> courseIds, int startingAtSameTime, int firstStartTimeIndex = -1, int subCategoryId = 0)
        {
            // Courses are handed out round-robin only when there are at least two: for example,
            // ids 7 and 8 give 7, 8, 7, 8. With one course or none, the index stays -1 and
            // CourseId is left as it was.
            int courseCount = courseIds.Count();

            int courseIndex = -1;

            if (courseCount > 1)
                courseIndex = 0;

            int startingAsSameTime = 0;

            TimeSpan startTime = firstStartTime;
            
            int startTimeIndex = 0;
            foreach (Person person in raffledPersons)
            {
                // Overwrites any earlier value with the argument, which defaults to 0.
                person.SubCategoryId = subCategoryId;

                if (courseIndex >= courseCount)
                    courseIndex = 0;

                if (courseIndex >= 0)
                {
                    person.CourseId = courseIds.ElementAt(courseIndex);
                    courseIndex += 1;
                }

                // first start time index is for hot group handling
                if (firstStartTimeIndex < 0 || startTimeIndex >= firstStartTimeIndex)
                    person.StartTime = startTime;

                // Persons share a slot until startingAtSameTime of them have been placed. For
                // example, 2 with a 10:00 start and a 2-minute interval gives 10:00, 10:00, 10:02,
                // 10:02.
                startingAsSameTime += 1;

                if (startingAsSameTime >= startingAtSameTime)
                {
                    startingAsSameTime = 0;
                    if(firstStartTimeIndex < 0 || startTimeIndex >= firstStartTimeIndex)
                        startTime += interval;
                }
                startTimeIndex++;
            }
        }

        /// <summary>
        /// Ensures that no other member of the same club starts directly before or after it. Not to be used in a thread save method!
        /// </summary>
        protected List<Person> DoRaffle(IEnumerable<Person> competitorList)
        {
            return DoRaffle(competitorList, _rand);
        }

        /// <summary>
        /// First pass: random picks, where a person whose club matches the last one placed is held
        /// back, and held-back persons are retried after each pick. Second pass: each held-back
        /// person goes into the first gap with a different club on both sides. For example, picking
        /// A1, then A2, then B1 gives A1, B1, with A2 appended at the end as A1, B1, A2.
        /// </summary>
        public static List<Person> DoRaffle(IEnumerable<Person> competitorList, Random rand)
        {
            List<Person> raffledPersons = new List<Person>();
            List<Person> competitors = competitorList.ToList();
            List<Person> tempPersons = new List<Person>();

            int raffleResult = 0;

            while (competitors.Count > 0)
            {
                int random = rand.Next(0, competitors.Count());
                Person currentPerson = competitors.ElementAt(random);

                // The first pick is always placed, so a non-empty input leaves raffledPersons
                // non-empty, which the second pass needs for raffledPersons[0].
                if (raffleResult > 0)
                {
                    Person lastRafflePerson = raffledPersons[raffleResult - 1];

                    // A held-back person is placed as soon as their club differs from the one just
                    // placed.
                    for (int i = 0; i < tempPersons.Count; i++)
                    {
                        Person tempPerson = tempPersons[i];

                        if (lastRafflePerson.Club.ToLower() != tempPerson.Club.ToLower())
                        {
                            raffledPersons.Add(tempPerson);
                            tempPersons.RemoveAt(i);
                            lastRafflePerson = tempPerson;
                            i = 0;
                            raffleResult++;
                        }
                    }

                    // A person with an empty club is never held back. Clubs are compared
                    // case-insensitively through ToLower, so a null Club throws here.
                    if (currentPerson.Club == "" || lastRafflePerson.Club.ToLower() != currentPerson.Club.ToLower())
                    {
                        raffledPersons.Add(currentPerson);
                        competitors.RemoveAt(random);
                        raffleResult++;
                    }
                    else
                    {
                        tempPersons.Add(currentPerson);
                        competitors.RemoveAt(random);
                    }
                }
                else
                {
                    raffledPersons.Add(currentPerson);
                    competitors.RemoveAt(random);
                    raffleResult++;
                }
            }

            if (tempPersons.Count > 0)
            {
                while (tempPersons.Count > 0)
                {
                    Person currentPerson = tempPersons[0];

                    // Index i stands for the gap before position i, so i == Count means the end of
                    // the list.
                    for (int i = 0; i <= raffledPersons.Count; i++)
                    {
                        if (i == 0)
                        {
                            Person lastRafflePerson = raffledPersons[0];
                            if (lastRafflePerson.Club.ToLower() != currentPerson.Club.ToLower())
                            {
                                raffledPersons.Insert(0, currentPerson);
                                tempPersons.RemoveAt(0);
                                break;
                            }
                        }
                        else if (i == raffledPersons.Count)
                        {
                            Person lastRafflePerson = raffledPersons[i-1];
                            if (lastRafflePerson.Club.ToLower() != currentPerson.Club.ToLower())
                            {
                                raffledPersons.Add(currentPerson);
                                tempPersons.RemoveAt(0);
                                break;
                            }
                            else
                            {
                                // insert somewhere in between
                                int randomPos = rand.Next(0, raffledPersons.Count);
                                raffledPersons.Insert(randomPos, currentPerson);
                                tempPersons.RemoveAt(0);
                                break;
                            }
                        }
                        else
                        {
                            Person lastRafflePerson = raffledPersons[i - 1];
                            Person nextPerson = raffledPersons[i];

                            if (lastRafflePerson.Club.ToLower() != currentPerson.Club.ToLower() &&
                                nextPerson.Club.ToLower() != currentPerson.Club.ToLower())
                            {
                                raffledPersons.Insert(i, currentPerson);
                                tempPersons.RemoveAt(0);
                                break;
                            }
                        }
                    }
                }
            }

            return raffledPersons;
        }
    }
}
