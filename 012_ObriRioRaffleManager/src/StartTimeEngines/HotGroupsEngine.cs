/*
 * Builds a start order for each category around a hot group and saves it. The hot group is either
 * the persons the provider reports as selected or those with the highest ranking points. With
 * several sub-categories, the hot group and the rest are spread back and forth over the
 * sub-categories, and each list is reversed so hot group members come last. With one sub-category,
 * the hot group is inserted into the shuffled field at a given position. Each list goes through
 * the provider's RafflobriRio call, then gets start times and courses and is saved; Complete
 * follows the category loop.
 */
using ObriRio.DataAccessLayer;
using ObriRio.WpfControls.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ObriRio.RaffleManager.StartTimeEngines
{
    /// <summary>
    /// Shuffling, timing, course assignment and error reporting come from RaffleBase; this class
    /// decides who forms the hot group and where they are placed.
    /// </summary>
    public class HotGroupsEngine : RaffleBase, IRaffleEngine
    {
        /// <summary>
        /// EHandPicked takes the provider's selection as the hot group; any other value builds it
        /// from ranking points.
        /// </summary>
        private RaffleViewModel.HotGroupsRaffleTypes _raffleType;
        /// <summary>
        /// Read only when the hot group comes from ranking points, where it must be at least 1 and
        /// is capped by how many persons have positive points.
        /// </summary>
        private int _hotGroupSize;
        /// <summary>
        /// One-based slot for the hot group, used only with a single sub-category; zero or less
        /// places the hot group after everyone else.
        /// </summary>
        private int _hotGroupPosition;
        /// <summary>
        /// When set, the hot group gets its own club-separating shuffle and, with one sub-category,
        /// its own RafflobriRio call before the combined list.
        /// </summary>
        private bool _hotGroupIsRaffled;

        /// <summary>
        /// The Random goes to the base class and is shared by every DoRaffle call this engine
        /// makes.
        /// </summary>
        public HotGroupsEngine(RaffleViewModel.HotGroupsRaffleTypes raffleType, int hotGroupSize, int hotGroupPosition, bool hotGroupIsRaffled, Random rand)
            : base(rand)
        {
            _raffleType = raffleType;
            _hotGroupSize = hotGroupSize;
            _hotGroupPosition = hotGroupPosition;
            _hotGroupIsRaffled = hotGroupIsRaffled;
        }

        /// <summary>
        /// Each category is handled inside its own try, so a failure there is reported and the loop
        /// can go on; only code outside the try, such as GetCategories, can fault the returned
        /// task.
        /// </summary>
        public Task StartAsync(IRaffleContentProvider contentProvider)
        {
            return Task.Factory.StartNew(() => 
            {
                IEnumerable<Category> categories = contentProvider.GetCategories();
                int categoryCount = categories.Count();

                foreach (Category category in categories)
                {
                    // Found by comparing with the sequence's last element, and handed to every
                    // Break and RafflobriRio call for this category.
                    bool lastCategory = categories.Last() == category;
                    try
                    {
                        // More than one sub-category selects the spreading branch; otherwise only
                        // the first sub-category is used.
                        int subCatCount = category.SubCategories.Count;

                        IEnumerable<Person> competitorList = contentProvider.GetPersonsForCategory(category, false);

                        // An empty category is reported through Break, which returns true only for
                        // an EStop answer; that ends the whole run, and any other answer moves on
                        // to the next category.
                        if (!competitorList.Any())
                        {
                            if (this.Break(contentProvider, RaffleErrors.ECategoryHasNoCompetitors, category, lastCategory))
                                break;
                            continue;
                        }

                        List<Person> competitors = new List<Person>(competitorList);
                        List<Person> hotGroup = new List<Person>();
                        IEnumerable<Person> selectedPersons;

                        if (_raffleType == RaffleViewModel.HotGroupsRaffleTypes.ESelectedPersons)
                        {
                            // GetSelectedPersons takes no category, so the same selection is asked
                            // for on every category. Each selected person is taken out of this
                            // category's list and appended to the hot group in selection order.
                            selectedPersons = contentProvider.GetSelectedPersons();
                            if (!selectedPersons.Any())
                            {
                                if (this.Break(contentProvider, RaffleErrors.EHandPickedHotGroupIsEmpty, category, lastCategory))
                                    break;
                                continue;
                            }
                            foreach (Person person in selectedPersons)
                            {
                                competitors.Remove(person);
                                hotGroup.Add(person);
                            }
                        }
                        else
                        {
                            if (_hotGroupSize < 1)
                            {
                                if (this.Break(contentProvider, RaffleErrors.EHotGroupSizeIsNotGiven, category, lastCategory))
                                    break;
                                continue;
                            }

                            IDictionary<int, double> rankingPoints = contentProvider.GetRankingPointsForPersons(competitorList);
                            // Only strictly positive points count, so persons with zero points or
                            // without an entry never raise the cap on the hot group size.
                            int countRankingPoints = rankingPoints.Values.Count(val => val > 0.0);

                            if (countRankingPoints < 1)
                            {
                                if (this.Break(contentProvider, RaffleErrors.ENoRankingPointsFoundForCategory, category, lastCategory))
                                    break;
                                continue;
                            }

                            // The hot group size is capped at the number of persons with points;
                            // for example, a size of 5 with 3 persons holding points gives 3.
                            int hotGroupCount = _hotGroupSize;
                            if (countRankingPoints < _hotGroupSize)
                                hotGroupCount = countRankingPoints;
                            
                            if (subCatCount > 1)
                            {
                                // Descending order puts the highest points first, and persons
                                // missing from the dictionary sort after all ranked ones, so the
                                // first hotGroupCount entries are the top-ranked. For example, A
                                // 50, B 30 and C 10 with a count of 2 give a hot group of A, B.
                                competitors.Sort(new RankingComparer(rankingPoints, RankingComparer.Orders.EDesc));
                                hotGroup = new List<Person>(competitors.GetRange(0, hotGroupCount));
                                competitors.RemoveRange(0, hotGroupCount);
                            }
                            else
                            {
                                // Ascending order puts persons without points first and the best
                                // last, so the hot group is the tail. It stays in ascending order,
                                // best last, unless it is shuffled later.
                                competitors.Sort(new RankingComparer(rankingPoints, RankingComparer.Orders.EAsc));
                                hotGroup = new List<Person>(competitors.GetRange(competitors.Count - hotGroupCount, hotGroupCount));
                                competitors.RemoveRange(competitors.Count - hotGroupCount, hotGroupCount);
                            }
                        }                        

                        if (subCatCount > 1)
                        {
                            // The hot group is shuffled only when requested, but the remaining
                            // competitors are always shuffled before being spread.
                            if (_hotGroupIsRaffled && hotGroup.Any())
                                hotGroup = DoRaffle(hotGroup);
                            if(competitors.Any())
                                competitors = DoRaffle(competitors);

                            List<List<Person>> personsBySubCategories = new List<List<Person>>();
                            // First holds how many hot group members each sub-category received;
                            // Reverse then turns each count into the index of that sub-category's
                            // first hot group member. The list is only as long as the highest
                            // sub-category index the hot group reached.
                            List<int> rankingEndIndexBySubCategories = new List<int>();

                            // Both values are passed by ref to both spreading calls, so the other
                            // competitors continue the back-and-forth pattern exactly where the
                            // hot group stopped.
                            int indexer = 0;
                            bool asc = true;
                            
                            // add hotGroup persons firstly
                            DivideCompetitorsToSubCategories(category, subCatCount, hotGroup, personsBySubCategories, rankingEndIndexBySubCategories, ref indexer, ref asc);

                            // then all other competitors
                            DivideCompetitorsToSubCategories(category, subCatCount, competitors, personsBySubCategories, null, ref indexer, ref asc);

                            // After reversal, the hot group members sit at the end of every
                            // sub-category list. For example, 5 persons including 2 hot group
                            // members turn the stored count 2 into index 3, so the hot group
                            // occupies indexes 3 and 4.
                            Reverse(personsBySubCategories, rankingEndIndexBySubCategories);

                            if (_hotGroupIsRaffled && hotGroup.Any())
                            {
                                // Carries the provider's answer out of the sub-category loop: null
                                // means every sub-category went through, true means EStop and
                                // false means ENextCategory. The inner break only leaves the
                                // sub-category loop, so this flag decides between break and
                                // continue for the category loop.
                                bool? nextAction = null;
                                for (int subCatIndex = 0; subCatIndex < subCatCount; subCatIndex++)
                                {
                                    SubCategory subCategory = category.SubCategories.Values[subCatIndex];
                                    List<Person> personsInSubCategory = personsBySubCategories[subCatIndex];

                                    int rankingRaffleStart = -1;
                                    int rankingRaffleEnd = -1;

                                    // Sub-categories holding hot group members pass the range 0 to
                                    // the index before their first hot group member; the others
                                    // pass -1 for both ends.
                                    if (subCatIndex < rankingEndIndexBySubCategories.Count)
                                    {
                                        rankingRaffleEnd = rankingEndIndexBySubCategories[subCatIndex] - 1;
                                        rankingRaffleStart = 0;
                                    }

                                    // With a range set, this holds only when the sub-category has
                                    // at least two hot group members. For example, 5 persons with
                                    // 2 hot give an end of 2, which is below 3; with 1 hot, the
                                    // end is 3 and the call is skipped. Without a range, the call
                                    // is made once the list holds two or more persons.
                                    if (rankingRaffleEnd < personsInSubCategory.Count - 2)
                                    {
                                        ContinueRaffle result = contentProvider.RafflobriRio(personsInSubCategory, category, subCategory, lastCategory, true, null, rankingRaffleStart, rankingRaffleEnd);
                                        if (result == ContinueRaffle.EStop)
                                        {
                                            nextAction = true;
                                            break;
                                        }
                                        else if (result == ContinueRaffle.ENextCategory)
                                        {
                                            nextAction = false;
                                            break;
                                        }
                                    }
                                }

                                // Returning after EStop or ENextCategory leaves the category
                                // without any saving.
                                if (nextAction.HasValue && nextAction.Value)
                                    break;
                                else if (nextAction.HasValue && !nextAction.Value)
                                    continue;
                            }

                            if (competitors.Any())
                            {
                                bool? nextAction = null;
                                for (int subCatIndex = 0; subCatIndex < subCatCount; subCatIndex++)
                                {
                                    SubCategory subCategory = category.SubCategories.Values[subCatIndex];
                                    List<Person> personsInSubCategory = personsBySubCategories[subCatIndex];

                                    int rankingRaffleStart = -1;
                                    int rankingRaffleEnd = -1;

                                    // This pass sends the hot group's own range, from its first
                                    // index to the last person.
                                    if (subCatIndex < rankingEndIndexBySubCategories.Count)
                                    {
                                        rankingRaffleStart = rankingEndIndexBySubCategories[subCatIndex];
                                        rankingRaffleEnd = personsInSubCategory.Count - 1;
                                    }

                                    // A start of 0 means the sub-category holds only hot group
                                    // members, so no call is made; sub-categories without hot
                                    // members pass -1 and are sent whenever they are not empty.
                                    if (rankingRaffleStart != 0 && personsInSubCategory.Count > 0)
                                    {
                                        ContinueRaffle result = contentProvider.RafflobriRio(personsInSubCategory, category, subCategory, lastCategory, false, null, rankingRaffleStart, rankingRaffleEnd);
                                        if (result == ContinueRaffle.EStop)
                                        {
                                            nextAction = true;
                                            break;
                                        }
                                        else if (result == ContinueRaffle.ENextCategory)
                                        {
                                            nextAction = false;
                                            break;
                                        }
                                    }
                                }

                                if (nextAction.HasValue && nextAction.Value)
                                    break;
                                else if (nextAction.HasValue && !nextAction.Value)
                                    continue;
                            }

                            // save sub categories seperately
                            for (int subCatIndex = 0; subCatIndex < subCatCount; subCatIndex++)
                            {
                                // Each non-empty sub-category is timed from its own first start
                                // time, with the category's interval and its own courses. Its Id
                                // is written into SubCategoryId again for every person in it.
                                List<Person> personsInSubCategory = personsBySubCategories[subCatIndex];
                                if (personsInSubCategory.Any())
                                {
                                    SubCategory subCategory = category.SubCategories.Values[subCatIndex];
                                    IEnumerable<int> courseIds = contentProvider.GetCourseIdsOfSubCategory(subCategory);
                                    SetStartTimesAndCourses(personsInSubCategory, subCategory.FirstStartTime, category.StartingIntervalTime, courseIds, 1, -1, subCategory.Id);
                                    contentProvider.Save(personsInSubCategory);
                                }
                            }

                        }
                        else
                        {
                            // Turns the one-based position into an index. Zero or less yields 0
                            // here, but the hot group is then appended further down rather than
                            // put first.
                            int hotGroupConcatStart = _hotGroupPosition > 0 ? _hotGroupPosition - 1 : 0; // zero based

                            // position out of competitors range
                            if (hotGroupConcatStart > competitors.Count)
                                hotGroupConcatStart = competitors.Count; // add them at the end

                            // Only the first sub-category's start time and courses are used in
                            // this branch.
                            SubCategory subCategory = category.SubCategories.Values[0];
                            List<Person> raffledPersons;
                            IEnumerable<int> courseIds;

                            if (_hotGroupIsRaffled && hotGroup.Any())
                            {
                                hotGroup = this.DoRaffle(hotGroup);

                                // The hot group alone goes to the provider first, flagged true and
                                // with no range (-1, -1).
                                ContinueRaffle result = contentProvider.RafflobriRio(hotGroup, category, subCategory, lastCategory, true, null, -1, -1);
                                if (result == ContinueRaffle.EStop)
                                    break;
                                else if (result == ContinueRaffle.ENextCategory)
                                    continue;
                            }

                            // With no other competitors, the list is the hot group alone, and the
                            // only provider call it gets is the one above.
                            raffledPersons = new List<Person>();
                            if (competitors.Any())
                            {
                                competitors = this.DoRaffle(competitors);
                                raffledPersons.AddRange(competitors);

                                // Stays 0..0 when there is no hot group.
                                int rankingRaffleStart = 0;
                                int rankingRaffleEnd = 0;

                                if (hotGroup.Any())
                                {
                                    // For example, 10 competitors, a hot group of 3 and position 4
                                    // insert the group at index 3, giving the range 3..5. Position
                                    // 20 is clamped to 10, which gives the same range as
                                    // appending.
                                    if (_hotGroupPosition > 0)
                                    {
                                        rankingRaffleStart = hotGroupConcatStart;
                                        rankingRaffleEnd = hotGroupConcatStart + hotGroup.Count - 1;
                                        raffledPersons.InsertRange(hotGroupConcatStart, hotGroup);
                                    }
                                    else
                                    {
                                        // A position of zero or less appends the hot group after
                                        // all shuffled competitors, and the range starts at their
                                        // count.
                                        rankingRaffleStart = competitors.Count;
                                        rankingRaffleEnd = rankingRaffleStart + hotGroup.Count - 1;
                                        raffledPersons.AddRange(hotGroup);
                                    }
                                }

                                ContinueRaffle result = contentProvider.RafflobriRio(raffledPersons, category, subCategory, lastCategory, false, null, rankingRaffleStart, rankingRaffleEnd);
                                if (result == ContinueRaffle.EStop)
                                    break;
                                else if (result == ContinueRaffle.ENextCategory)
                                    continue;
                            }
                            else
                                raffledPersons.AddRange(hotGroup);

                            TimeSpan firstStartTime = subCategory.FirstStartTime;
                            TimeSpan categoryStartingInterval = category.StartingIntervalTime;
                            courseIds = contentProvider.GetCourseIdsOfSubCategory(subCategory);
                            // No subCategoryId is passed, so SetStartTimesAndCourses writes its
                            // default 0 into every person's SubCategoryId. Every person from index
                            // 0 onward gets a start time.
                            SetStartTimesAndCourses(raffledPersons, firstStartTime, categoryStartingInterval, courseIds, 1);
                            contentProvider.Save(raffledPersons);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception in this category is reported as EException together with
                        // the exception object. Only an EStop answer ends the run; otherwise the
                        // next category is handled.
                        if (this.Break(contentProvider, RaffleErrors.EException, category, lastCategory, ex))
                            break;
                    }
                }
                // Runs after the loop, whether it finished normally or was left by break.
                contentProvider.Complete();
            });
        }

        /// <summary>
        /// Reverses each sub-category list in place and rewrites each hot group count as Count
        /// minus that count, which is the index of the first hot group member after reversal.
        /// Sub-categories beyond the length of the count list have no hot group members and only
        /// get reversed.
        /// </summary>
        private void Reverse(List<List<Person>> personsBySubCategories, List<int> rankingEndIndexBySubCategories)
        {
            int subCategoryIndex = 0;
            foreach (List<Person> persons in personsBySubCategories)
            {
                persons.Reverse();
                if (subCategoryIndex < rankingEndIndexBySubCategories.Count)
                    rankingEndIndexBySubCategories[subCategoryIndex] = persons.Count - rankingEndIndexBySubCategories[subCategoryIndex];
                subCategoryIndex++;
            }
        }

        /// <summary>
        /// Distributes the competitors to the sub categories, going back and forth over the sub categories.
        /// </summary>
        private static void DivideCompetitorsToSubCategories(Category category, int subCatCount, List<Person> competitors, List<List<Person>> personsBySubCategories, List<int> rankingEndIndexBySubCategories, ref int indexer, ref bool asc)
        {
            foreach (Person p in competitors)
            {
                // Once the index runs past either end, it is pulled back to that end and the
                // direction flips, so each end sub-category gets two persons in a row. With 3
                // sub-categories, the order of indexes is 0,1,2,2,1,0,0,1,…
                if (indexer < 0)
                {
                    indexer = 0;
                    asc = true;
                }
                else if (indexer > subCatCount - 1)
                {
                    indexer = subCatCount - 1;
                    asc = false;
                }
                // This assignment is later overwritten with the same sub-category Id when start
                // times are set.
                p.SubCategoryId = category.SubCategories.Values[indexer].Id;
                // The index moves by one step from 0, so the first time it reaches a new
                // sub-category it equals the list's Count, and Add creates exactly that slot.
                if (personsBySubCategories.Count < indexer + 1)
                    personsBySubCategories.Add(new List<Person>());
                personsBySubCategories[indexer].Add(p);
                if (rankingEndIndexBySubCategories != null)
                {
                    // Counting happens only for the hot group call; the later call passes null so
                    // the counts stay the hot group's alone.
                    if (rankingEndIndexBySubCategories.Count < indexer + 1)
                        rankingEndIndexBySubCategories.Add(0);
                    rankingEndIndexBySubCategories[indexer]++;
                }

                if (asc)
                    indexer += 1;
                else
                    indexer -= 1;
            }
        }
    }
}
