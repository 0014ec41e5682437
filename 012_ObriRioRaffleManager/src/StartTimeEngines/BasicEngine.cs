/*
 * Draws the start order category by category on a background task and hands each result back to an
 * IRaffleContentProvider. StartAsync walks the provider's categories and fetches their
 * competitors. When a category has several subcategories, it splits the competitors across them,
 * then calls Raffle for each group. Raffle orders a group by the AdditionalSettings mode given to
 * the constructor, lets the provider confirm it through RafflobriRio, and assigns start times and
 * courses. Errors go through Break, which decides whether the whole run ends; _raffledCourses is
 * state shared between Raffle calls within one run.
 */
using ObriRio.DataAccessLayer;
using ObriRio.WpfControls.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ObriRio.RaffleManager.StartTimeEngines
{
    public class BasicEngine : RaffleBase, IRaffleEngine
    {
        /// <summary>
        /// Selects the ordering branch in Raffle. EReverseLastRaffle also changes how competitors
        /// are fetched, and EStartByCourse is refused for categories with several subcategories.
        /// </summary>
        private RaffleViewModel.AdditionalSettings _settings = RaffleViewModel.AdditionalSettings.ERandom;
        /// <summary>
        /// Courses already drawn in by-course mode during the current run. The list is passed to
        /// GetPersonsByCourse and checked before drawing, so a course is drawn at most once per
        /// run.
        /// </summary>
        private List<Course> _raffledCourses;
        private int _startingAtSameTime = 1;

        public BasicEngine(RaffleViewModel.AdditionalSettings settings, int startingAtSameTime, Random rand) : base(rand)
        {
            _settings = settings;
            _startingAtSameTime = startingAtSameTime;
            // Values below 1 are raised to 1, so SetStartTimesAndCourses never receives zero or a
            // negative count.
            if (_startingAtSameTime < 1)
            {
                _startingAtSameTime = 1;
            }
        }

        public Task StartAsync(IRaffleContentProvider contentProvider)
        {
            return Task.Factory.StartNew(() =>
            {
                // Recreated on every run so courses drawn in an earlier run do not block them now.
                _raffledCourses = new List<Course>();
                IEnumerable<Category> categories = contentProvider.GetCategories();
                // Counted up front so the loop can flag the final category, which Break and
                // RafflobriRio receive as lastCategory.
                int catCount = categories.Count();
                int x = 0;
                foreach (Category cat in categories)
                {
                    x++;
                    bool lastCategory = x == catCount;
                    try
                    {
                        // The second argument is true only in EReverseLastRaffle mode.
                        IEnumerable<Person> persons = contentProvider.GetPersonsForCategory(cat, _settings == RaffleViewModel.AdditionalSettings.EReverse);
                        if (!persons.Any())
                        {
                            // Break reports the error and returns whether the whole run should
                            // end. Breaking still reaches Complete after the loop, while continue
                            // moves on to the next category.
                            if (Break(contentProvider, RaffleErrors.ECategoryHasNoCompetitors, cat, lastCategory, null))
                            {
                                break;
                            }
                            continue;
                        }
                        if (cat.SubCategories.Count > 1)
                        {
                            if (_settings == RaffleViewModel.AdditionalSettings.ERandomByCourses)
                            {
                                if (Break(contentProvider, RaffleErrors.EByCoursesRaffleNotSupportedWithSubCategories, cat, lastCategory, null))
                                {
                                    break;
                                }
                                continue;
                            }

                            // split persons into sub categories
                            int personsCount = persons.Count();
                            // Integer division: 10 competitors over 3 subcategories gives 3 each,
                            // and setOneMore = 10 - 3 * 3 = 1, so the first subcategory takes 4
                            // and the other two take 3. With fewer competitors than subcategories,
                            // for example 2 over 3, the quotient is 0 and the category is reported
                            // instead of drawn.
                            int personsPerSubCategory = personsCount / cat.SubCategories.Count;
                            if (personsPerSubCategory < 1)
                            {
                                if (Break(contentProvider, RaffleErrors.EMoreSubCategoriesThanCompetitors, cat, lastCategory, null))
                                {
                                    break;
                                }
                                continue;
                            }
                            int setOneMore = personsCount - cat.SubCategories.Count * personsPerSubCategory;
                            int currentPersonsToSet = personsCount;
                            List<List<Person>> orderedPersons = null;
                            // In ranking mode the groups come from the snake distribution, and the
                            // sizes computed above only drive the Skip/Take path.
                            if (_settings == RaffleViewModel.AdditionalSettings.ERanking)
                            {
                                // order persons by ranking points
                                // sort so the lowest ranking points are at the end of the list
                                orderedPersons = SortCompetitorsByRankingForSubCategories(persons, cat.SubCategories.Count, contentProvider.GetRankingPointsForPersons(persons));
                            }

                            int index = 0;
                            int max = cat.SubCategories.Values.Count;
                            int subCatIndex = 0;
                            foreach (SubCategory subCat in cat.SubCategories.Values)
                            {
                                // Only the last subcategory of the last category is flagged as
                                // last.
                                bool lastCategoryTmp = lastCategory && subCatIndex == max - 1;
                                currentPersonsToSet = personsPerSubCategory;
                                if (setOneMore > 0)
                                {
                                    currentPersonsToSet++;
                                    setOneMore--;
                                }
                                IEnumerable<Person> currentPersons;
                                if (orderedPersons != null)
                                {
                                    currentPersons = orderedPersons[subCatIndex];
                                }
                                else
                                {
                                    // Competitors are taken in consecutive blocks in the order the
                                    // provider returned them. Index advances by the block size
                                    // after each draw.
                                    currentPersons = persons.Skip(index).Take(currentPersonsToSet);
                                }
                                ContinueRaffle continueRaffle = Raffle(contentProvider, currentPersons, cat, subCat, lastCategoryTmp, subCat.Id, out List<Person> result);
                                index += currentPersonsToSet;
                                // ENextCategory abandons the remaining subcategories without
                                // saving them. EStop calls Complete itself because returning here
                                // skips the Complete call after the loop.
                                if (continueRaffle == ContinueRaffle.ENextCategory)
                                {
                                    break;
                                }
                                else if (continueRaffle == ContinueRaffle.EStop)
                                {
                                    contentProvider.Complete();
                                    return;
                                }
                                // Saving happens per subcategory, so subcategories drawn before a
                                // later stop or exception stay saved.
                                contentProvider.Save(result);
                                // Advances only after a save, keeping orderedPersons aligned with
                                // the subcategory order.
                                subCatIndex++;
                            }
                            // Sub categories are raffled, next loop
                            continue;
                        }
                        // There is only one SubCategory, use this one
                        SubCategory selectedSubCategory = cat.SubCategories.Values[0];
                        // Passes 0 as the subcategory id, where the split path passes subCat.Id.
                        ContinueRaffle continueAndSaveRaffle = Raffle(contentProvider, persons, cat, selectedSubCategory, lastCategory, 0, out List<Person> resultAndSave);
                        // Unlike the subcategory path, EStop breaks here so the Complete after the
                        // loop runs. ENextCategory saves nothing and moves on.
                        if (continueAndSaveRaffle == ContinueRaffle.EStop)
                        {
                            break;
                        }
                        else if (continueAndSaveRaffle == ContinueRaffle.EContinue)
                        {
                            // In by-course mode Raffle has already saved the course itself and
                            // hands back an empty result list.
                            contentProvider.Save(resultAndSave);
                        }
                        // Continue with next cat
                    }
                    catch (Exception e)
                    {
                        // An exception in one category is reported through Break. Unless Break
                        // asks to stop, the loop goes on with the next category.
                        if (Break(contentProvider, RaffleErrors.EException, cat, lastCategory, e))
                        {
                            break;
                        }
                    }
                }
                contentProvider.Complete();
            });
        }

        /// <summary>
        /// Orders one group of competitors according to _settings and returns the provider's
        /// decision on how to continue, handing the ordered list back through result. Start times
        /// and courses are set only when that decision is EContinue, except in EStartCompNoSet
        /// mode.
        /// </summary>
        private ContinueRaffle Raffle(IRaffleContentProvider contentProvider, IEnumerable<Person> persons, Category cat, SubCategory subCat, bool lastCategory, int setSubCatId, out List<Person> result)
        {
            result = new List<Person>();
            switch (_settings)
            {
                case RaffleViewModel.AdditionalSettings.ERandom:
                    {
                        result = DoRaffle(persons);
                        // Passes -1 for both bounds of the fixed block, which only ranking mode
                        // fills in.
                        ContinueRaffle continueRaffle = contentProvider.RafflobriRio(result, cat, subCat, lastCategory, false, null, -1, -1);
                        if (continueRaffle == ContinueRaffle.EContinue)
                        {
                            SetStartTimesAndCourses(result, subCat.FirstStartTime, cat.StartingIntervalTime, contentProvider.GetCourseIdsOfSubCategory(subCat), _startingAtSameTime, -1, setSubCatId);
                        }
                        return continueRaffle;
                    }
                case RaffleViewModel.AdditionalSettings.EMassStart:
                    {
                        result = DoRaffle(persons);
                        // This mode skips the provider's confirmation and always continues. It
                        // also passes a zero interval instead of the category's starting interval.
                        SetStartTimesAndCourses(result, subCat.FirstStartTime, TimeSpan.FromSeconds(0), contentProvider.GetCourseIdsOfSubCategory(subCat), _startingAtSameTime, -1, setSubCatId);
                        return ContinueRaffle.EContinue;
                    }
                case RaffleViewModel.AdditionalSettings.EReverse:
                    {
                        // Reverse looks at the start times of the day before the provider's
                        // current day.
                        result = Reverse(persons, contentProvider.GetCurrentDay());
                        ContinueRaffle continueRaffle = contentProvider.RafflobriRio(result, cat, subCat, lastCategory, false, null, -1, -1);
                        if (continueRaffle == ContinueRaffle.EContinue)
                        {
                            SetStartTimesAndCourses(result, subCat.FirstStartTime, cat.StartingIntervalTime, contentProvider.GetCourseIdsOfSubCategory(subCat), _startingAtSameTime, -1, setSubCatId);
                        }
                        return continueRaffle;
                    }
                case RaffleViewModel.AdditionalSettings.ERanking:
                    {
                        IDictionary<int, double> rankingPoints = contentProvider.GetRankingPointsForPersons(persons);
                        result = Ranking(persons, rankingPoints, out int fixedStart, out int fixedEnd);
                        ContinueRaffle continueRaffle = contentProvider.RafflobriRio(result, cat, subCat, lastCategory, false, null, fixedStart, fixedEnd);
                        if (continueRaffle == ContinueRaffle.EContinue)
                        {
                            SetStartTimesAndCourses(result, subCat.FirstStartTime, cat.StartingIntervalTime, contentProvider.GetCourseIdsOfSubCategory(subCat), _startingAtSameTime, -1, setSubCatId);
                        }
                        return continueRaffle;
                    }
                case RaffleViewModel.AdditionalSettings.ERandomByCourses:
                    {
                        // All Persons are available -> Split by courses and raffle by Course
                        ContinueRaffle continueRaffle = ContinueRaffle.EContinue;
                        // Each call draws at most one course, the one GetPersonsByCourse returns
                        // for this subcategory. If that is null or a course already drawn, nothing
                        // happens and EContinue is returned.
                        Tuple<Course, IEnumerable<Person>> personsByCourse = contentProvider.GetPersonsByCourse(subCat, _raffledCourses);
                        if (personsByCourse != null && !_raffledCourses.Contains(personsByCourse.Item1))
                        {
                            // Raffle persons of Course
                            List<Person> coursePersons = DoRaffle(personsByCourse.Item2);
                            ContinueRaffle continueRaffleCourse = contentProvider.RafflobriRio(coursePersons, cat, subCat, lastCategory, false, personsByCourse.Item1, -1, -1);
                            if (continueRaffleCourse == ContinueRaffle.EContinue)
                            {
                                // Passes an empty course id list because the group already comes
                                // from one course. This branch saves the list and records the
                                // course itself, leaving result empty.
                                SetStartTimesAndCourses(coursePersons, subCat.FirstStartTime, cat.StartingIntervalTime, Enumerable.Empty<int>(), _startingAtSameTime, -1, setSubCatId);
                                contentProvider.Save(coursePersons);
                                // The course is recorded only after a confirmed draw, so a
                                // declined course can be offered again later in the run.
                                _raffledCourses.Add(personsByCourse.Item1);
                            }
                            else
                            {
                                continueRaffle = continueRaffleCourse;
                            }
                        }
                        return continueRaffle;
                    }
                default:
                    // Any other mode skips the category.
                    return ContinueRaffle.ENextCategory;
            }
        }

        /// <summary>
        /// Puts competitors who have a start time on the previous day first, ordered by
        /// ReverseComparer for that day. A random draw of everyone else, including those whose
        /// StartTimesOfDays is null, is appended after them.
        /// </summary>
        private List<Person> Reverse(IEnumerable<Person> persons, int currentDay)
        {
            // basically just do a normal raffle for the persons that did not participate in the selected day but reverse the raffle for the rest
            int previousDay = currentDay - 1;
            List<Person> personsWithStartTime = new List<Person>();
            List<Person> personsWithoutStartTime = new List<Person>();
            List<Person> result = new List<Person>();
            foreach (Person person in persons)
            {
                if (person.StartTimesOfDays != null)
                {
                    if (person.StartTimesOfDays.ContainsKey(previousDay))
                    {
                        // person started at that day
                        personsWithStartTime.Add(person);
                    }
                    else
                    {
                        // person didnt start at that day
                        // add to persons that need a raffle
                        personsWithoutStartTime.Add(person);
                    }
                }
                else
                {
                    // add to persons that need a raffle
                    personsWithoutStartTime.Add(person);
                }
            }

            if (personsWithStartTime.Count > 0)
            {
                personsWithStartTime.Sort(new ReverseComparer(previousDay));
                result.AddRange(personsWithStartTime);
            }

            if (personsWithoutStartTime.Count > 0)
            {
                result.AddRange(DoRaffle(personsWithoutStartTime));
            }
            return result;
        }

        /// <summary>
        /// Returns the unranked competitors in random order, followed by the ranked ones in
        /// ascending points, and reports the zero-based positions of the ranked block. With 3
        /// unranked and 4 ranked, positions 0 to 2 are drawn, fixedStart is 3 and fixedEnd is 6.
        /// With no ranked competitors, fixedEnd ends up one below fixedStart.
        /// </summary>
        private List<Person> Ranking(IEnumerable<Person> persons, IDictionary<int, double> rankingPoints, out int fixedStart, out int fixedEnd)
        {
            fixedStart = 0;
            fixedEnd = 0;
            List<Person> result = new List<Person>();
            SplitRankingPersons(persons, rankingPoints, out List<Person> personsWithRankingPoints, out List<Person> personsWithoutRankingPoints);
            // sort so the highest ranking points are at the end of the list
            personsWithRankingPoints.Sort((x, y) => { return rankingPoints[x.Id].CompareTo(rankingPoints[y.Id]); });

            result.AddRange(DoRaffle(personsWithoutRankingPoints));
            result.AddRange(personsWithRankingPoints);
            fixedStart = personsWithoutRankingPoints.Count;
            fixedEnd = fixedStart + personsWithRankingPoints.Count - 1;
            return result;
        }

        /// <summary>
        /// Sorts ranked competitors by descending points and appends the unranked ones in random
        /// order. It then deals the list out in a snake pattern: with 3 subcategories the targets
        /// run 0, 1, 2, 2, 1, 0, 0, 1 and so on. Group sizes follow from this dealing, not from the
        /// even split in StartAsync.
        /// </summary>
        private List<List<Person>> SortCompetitorsByRankingForSubCategories(IEnumerable<Person> competitors, int subCatCount, IDictionary<int, double> rankingPoints)
        {
            SplitRankingPersons(competitors, rankingPoints, out List<Person> personsWithRankingPoints, out List<Person> personsWithoutRankingPoints);
            // sort so the lowest ranking points are at the end of the list
            personsWithRankingPoints.Sort((x, y) => { return rankingPoints[y.Id].CompareTo(rankingPoints[x.Id]); });
            // Collect Competitors without ranking points at the end of the list
            personsWithRankingPoints.AddRange(DoRaffle(personsWithoutRankingPoints));
            // split
            List<List<Person>> personsPerSubCat = new List<List<Person>>();
            for (int j = 0; j < subCatCount; j++)
            {
                personsPerSubCat.Add(new List<Person>());
            }

            int subCatIndex = 0;
            int counter = 0;
            bool up = true;
            foreach (Person person in personsWithRankingPoints)
            {
                // add person to the correct sub category
                personsPerSubCat[subCatIndex].Add(person);
                // Update subcat assignment algorithm
                if (up)
                {
                    counter++;
                    subCatIndex++;
                    // The step past the last index is undone, so the next competitor goes to the
                    // same end subcategory and the direction turns.
                    if (counter >= subCatCount)
                    {
                        // we reached the last sub category now so we go down instead of up
                        subCatIndex--;
                        counter = 0;
                        up = false;
                    }
                }
                else
                {
                    counter++;
                    subCatIndex--;
                    // The step below index 0 is undone, so the next competitor again goes to the
                    // first subcategory before the dealing turns upward.
                    if (counter >= subCatCount)
                    {
                        // we reached the first sub category now so we start going up
                        subCatIndex++;
                        counter = 0;
                        up = true;
                    }
                }
            }

            return personsPerSubCat;
        }

        /// <summary>
        /// Only a stored value above 0 counts as ranked. A missing entry, zero or a negative value
        /// puts the competitor among the unranked, so the later sorts only look up keys that exist.
        /// </summary>
        private void SplitRankingPersons(IEnumerable<Person> persons, IDictionary<int, double> rankingPoints, out List<Person> personsWithRankingPoints, out List<Person> personsWithoutRankingPoints)
        {
            // split persons into two lists by whether they have ranking points or not
            personsWithRankingPoints = new List<Person>();
            personsWithoutRankingPoints = new List<Person>();
            foreach (Person person in persons)
            {
                if (rankingPoints.ContainsKey(person.Id))
                {
                    if (rankingPoints[person.Id] > 0)
                    {
                        personsWithRankingPoints.Add(person);
                    }
                    else
                    {
                        personsWithoutRankingPoints.Add(person);
                    }
                }
                else
                {
                    personsWithoutRankingPoints.Add(person);
                }
            }
        }
    }
}
