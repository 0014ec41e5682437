/*
 * Raffles start times category by category on a background task, handling a "hot group" apart from
 * the other competitors. The hot group is the hand-picked selection, or the persons the ranking
 * comparer puts at one end, capped by how many have ranking points. With several subcategories,
 * competitors are dealt back and forth across subcategories and each list is reversed so the hot
 * group comes last. With one subcategory the hot group goes in at a set position. The provider
 * reviews each result and may continue, skip or stop; accepted results get start times and courses
 * and are saved.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ObriRio.DataAccessLayer;
using System.Collections.Generic;
using ObriRio.WpfControls.ViewModels;
using Utilities;

namespace ObriRio.RaffleManager.StartTimeEngines
{
	public class HotGroupsEngine : RaffleBase, IRaffleEngine
	{
		#region ** public methods **

		/// <summary>
		/// Break ends the category loop only when the provider answers EStop, otherwise the
		/// category is skipped; Complete runs once the loop ends, by finishing or by a stop.
		/// </summary>
		public Task StartAsync(IRaffleContentProvider contentProvider)
		{
			return Task.Factory.StartNew(() =>
			{
				var categories = contentProvider.GetCategories();
				var allPersonCount = categories.Count();
				foreach (var category in categories)
				{
					var isLastCategory = categories.Last() == category;
					IEnumerable<Person> competitors = null;
					List<Person> hotGroup = null;
					var rankingList = new List<Person>();
					int hotGroupPersonCount = 0;
					try
					{
						var subCatCount = category.SubCategories.Count;
						competitors = contentProvider.GetPersonsForCategory(category, false);
						if (!competitors.Any())
						{
							if (Break(contentProvider, RaffleErrors.ECategoryHasNoCompetitors, category, isLastCategory))
								break;
							continue;
						}
						rankingList = new List<Person>(competitors);
						hotGroup = new List<Person>();
						
						if (_raffleType == RaffleViewModel.HotGroupsRaffleTypes.ByHand)
						{
							var selectedPersons = contentProvider.GetSelectedPersons();
							if (!selectedPersons.Any())
							{
								if (Break(contentProvider, RaffleErrors.EHandPickedHotGroupIsEmpty, category, isLastCategory))
									break;
								continue;
							}
							// Each selected person is removed from the ranking list if present and
							// added to the hot group either way.
							foreach (var person in selectedPersons)
							{
								rankingList.Remove(person);
								hotGroup.Add(person);
							}
						}
						else
						{
							if (_hotGroupSize < 1)
							{
								if (Break(contentProvider, RaffleErrors.EHotGroupSizeIsNotGiven, category, isLastCategory))
									break;
								continue;
							}
							var rankingPoints = contentProvider.GetRankingPointsForPersons(competitors);
							var personCountWithRankingPoints = rankingPoints.Values.Count(val => val > 0);
							if (personCountWithRankingPoints < 1)
							{
								if (Break(contentProvider, RaffleErrors.ENoRankingPointsFoundForCategory, category, isLastCategory))
									break;
								continue;
							}
							// Hot group size is the smaller of _hotGroupSize and the count of
							// persons with positive points; e.g. size 5 with 3 scored gives 3.
							hotGroupPersonCount = _hotGroupSize;
							//if we didnt find enough rating points from competitors, hot group gets size of competitors with rating which is smaller
							if (personCountWithRankingPoints < _hotGroupSize)
							{
								hotGroupPersonCount = personCountWithRankingPoints;
							}
							//sort by ranking points if there is more than one subcat
							if (subCatCount > 1) 
							{
								// Several subcategories take the first N after an EDesc sort; one
								// subcategory takes the last N after an EAsc sort, and that order
								// stays unless the hot group is raffled.
								rankingList.Sort(new RankingComparer(rankingPoints, RankingComparer.Orders.EDesc));
								//cut hot group out of ranking list
								hotGroup = new List<Person>(rankingList.GetRange(0, hotGroupPersonCount));
								rankingList.RemoveRange(0, hotGroupPersonCount);
							}
							//if there is just one subcat, hotgroup runs different order
							else 
							{
								rankingList.Sort(new RankingComparer(rankingPoints, RankingComparer.Orders.EAsc));
								//cut hot group out of ranking list
								hotGroup = new List<Person>(rankingList.GetRange(rankingList.Count - hotGroupPersonCount, hotGroupPersonCount));
								rankingList.RemoveRange(rankingList.Count - hotGroupPersonCount, hotGroupPersonCount);
							}
						}
						if (subCatCount > 1)
						{
							// DoRaffle shuffles while trying to keep same-club persons apart; the
							// hot group is shuffled only when raffling is on.
							if (_hotGroupIsRaffled && hotGroup.Any())
							{
								//Start Time details azonos rating pontszámú versenyzôk sorsolása
								hotGroup = DoRaffle(hotGroup);
							}
							if (rankingList.Any())
							{
								// a ranglista versenyzôinek belsô sorsolása ***
								rankingList = DoRaffle(rankingList);
							}
							//divide persons between subcategories...
							var competitorsBySubCategories = new List<List<Person>>();
							var rankingEndIndexesBySubCategories = new List<int>();
							// Both Divide calls share subCatIndexer and asc, so the ranking list
							// continues the dealing pattern where the hot group stopped.
							int subCatIndexer = 0;
							var asc = true;
							//divide raffled hot group competitors to subcategories by ranking
							DivideCompetitorsToSubCategories(category, subCatCount, hotGroup, competitorsBySubCategories, rankingEndIndexesBySubCategories,
								ref subCatIndexer, ref asc);
							//divide ranking list competitors to subcategories (random)
							DivideCompetitorsToSubCategories(category, subCatCount, rankingList, competitorsBySubCategories, null, ref subCatIndexer,
							  ref asc);
							//because we put the hotgroup to the bottom list, they will have a start after fast people
							Reverse(competitorsBySubCategories, rankingEndIndexesBySubCategories);
							//Raffle results of hotgroup
							if (_hotGroupIsRaffled && hotGroup.Any())
							{
								// true stops the whole raffle, false skips to the next category
								// without saving, null carries on.
								bool? shouldStop = null;
								for (int i = 0; i < subCatCount; i++)
								{
									var subCategory = category.SubCategories.Values[i];
									var groupsCompetitors = competitorsBySubCategories[i];
									int firstRankingIndex = -1;
									int lastRankingIndex = -1;
									// After Reverse the stored value is where the hot group
									// starts, so this range covers the persons before it;
									// subcategories without hot-group members pass -1 for both.
									if (i < rankingEndIndexesBySubCategories.Count)
									{
										lastRankingIndex = rankingEndIndexesBySubCategories[i] - 1;
										firstRankingIndex = 0;
									}
									// True when at least two entries follow lastRankingIndex: for
									// a subcategory with hot-group members that means two or more
									// of them (5 persons, 2 hot: 2 < 3); without, at least two
									// persons.
									if (lastRankingIndex < groupsCompetitors.Count - 2)
									{
										var result = contentProvider.RafflobriRio(groupsCompetitors, category, subCategory, isLastCategory, true, error: null, firstRankingIndex: firstRankingIndex, lastRankingIndex:  lastRankingIndex);
										if (result == ContinueRaffle.EStop)
										{
											shouldStop = true;
											break;
										}
										else if (result == ContinueRaffle.ENextCategory)
										{
											shouldStop = false;
											break;
										}
									}
								}
								if (shouldStop.HasValue && shouldStop.Value)
									break;
								else if (shouldStop.HasValue && !shouldStop.Value)
									continue;
							}
							if (rankingList.Any())
							{
								bool? shouldStop = null;
								for (int i = 0; i < subCatCount; i++)
								{
									var subCategory = category.SubCategories.Values[i];
									var groupsCompetitors = competitorsBySubCategories[i];
									int firstRankingIndex = -1;
									int lastRankingIndex = -1;
									if (i < rankingEndIndexesBySubCategories.Count)
									{
										// The hot-group tail of the reversed list; e.g. 5 persons
										// with 2 hot gives indices 3 to 4.
										firstRankingIndex = rankingEndIndexesBySubCategories[i];
										lastRankingIndex = groupsCompetitors.Count - 1;
									}
									// Skips a subcategory that is empty or holds only hot-group
									// members (start index 0).
									if (firstRankingIndex != 0 && groupsCompetitors.Count > 0)
									{
										var result = contentProvider.RafflobriRio(groupsCompetitors, category, subCategory, isLastCategory, false, error: null, 
											firstRankingIndex: firstRankingIndex, lastRankingIndex: lastRankingIndex);
										if (result == ContinueRaffle.EStop)
										{
											shouldStop = true;
											break;
										}
										else if (result == ContinueRaffle.ENextCategory)
										{
											shouldStop = false;
											break;
										}
									}
								}
								if (shouldStop.HasValue && shouldStop.Value)
									break;
								else if (shouldStop.HasValue && !shouldStop.Value)
									continue;
							}
							//set start times & courses and save for all subcategories
							for (int i = 0; i < subCatCount; i++)
							{
								var grCompetitors = competitorsBySubCategories[i];
								if (grCompetitors.Any())
								{
									var subCategory = category.SubCategories.Values[i];
									var allowedCourseIds = contentProvider.GetCourseIdsOfSubCategory(subCategory);
									// One starter per interval from the subcategory's first start
									// time; courses cycle when more than one is allowed, and this
									// subcategory id is written.
									SetStartTimesAndCourses(grCompetitors, subCategory.FirstStartTime, category.StartingIntervalTime, allowedCourseIds,
										1, subCategoryId: subCategory.Id);
									contentProvider.Save(grCompetitors);
								}
							}
						}
						else 
						{
							// _hotGroupPosition is 1-based and clamped to the ranking list length:
							// position 3 with 10 others gives index 2, position 20 gives 10.
							int insertPosition = _hotGroupPosition > 0 ? (_hotGroupPosition - 1) : 0;
							if (insertPosition > rankingList.Count)
							{
								insertPosition = rankingList.Count;
							}
							var subCategory = category.SubCategories.Values[0];
							if (_hotGroupIsRaffled && hotGroup.Any())
							{
								hotGroup = DoRaffle(hotGroup);
								// The raffled hot group is shown on its own first; EStop or
								// ENextCategory ends the category before anything is saved.
								var result = contentProvider.RafflobriRio(hotGroup, category, subCategory, isLastCategory, true);
								if (result == ContinueRaffle.EStop)
									break;
								else if (result == ContinueRaffle.ENextCategory)
									continue;
							}
							var orderedFinalList = new List<Person>();
							if (rankingList.Any())
							{
								rankingList = DoRaffle(rankingList);
								orderedFinalList.AddRange(rankingList);
								var firstIndex = 0;
								var lastIndex = 0;
								// firstIndex and lastIndex mark the hot group in the final list
								// and stay 0 without one; a position of 0 or less appends it after
								// the others.
								if (hotGroup.Any())
								{
									if (_hotGroupPosition > 0)
									{
										firstIndex = insertPosition;
										lastIndex = insertPosition + hotGroup.Count - 1;
										orderedFinalList.InsertRange(insertPosition, hotGroup);
									}
									else
									{
										firstIndex = rankingList.Count;
										lastIndex = firstIndex + hotGroup.Count - 1;
										orderedFinalList.AddRange(hotGroup);
									}
								}
								var result = contentProvider.RafflobriRio(orderedFinalList, category, subCategory, isLastCategory, false, error:null,
									firstRankingIndex: firstIndex, lastRankingIndex: lastIndex);
								if (result == ContinueRaffle.EStop)
									break;
								else if (result == ContinueRaffle.ENextCategory)
									continue;
							}
							else
							{
								// With no other competitors the list is just the hot group and is
								// not shown to the provider again.
								orderedFinalList.AddRange(hotGroup);
							}
							var courseIdsOfSubCategory = contentProvider.GetCourseIdsOfSubCategory(subCategory);
							// No subCategoryId is passed, so every person's SubCategoryId becomes
							// 0.
							SetStartTimesAndCourses(orderedFinalList, subCategory.FirstStartTime, category.StartingIntervalTime, courseIdsOfSubCategory,
								1);
							contentProvider.Save(orderedFinalList);
						}
					}
					catch (Exception exception)
					{
						// An exception abandons only this category unless the provider answers
						// EStop.
						if (Break(contentProvider, RaffleErrors.EException, category, isLastCategory, exception))
							break;
					}
				}
				contentProvider.Complete();
			});
		}
	
		#endregion

		#region ** private methods **

		/// <summary>
		/// Reversing moves hot-group members from the front to the end, and each hot-group count
		/// becomes the index where they now start: 2 in a list of 5 becomes 3.
		/// </summary>
		private void Reverse(List<List<Person>> personsBySubCategories, List<int> rankingEndIndexBySubCategories)
		{
			int indexer = 0;
			foreach (var personsInSubCategory in personsBySubCategories)
			{
				personsInSubCategory.Reverse();
				if (indexer < rankingEndIndexBySubCategories.Count)
				{
					rankingEndIndexBySubCategories[indexer] = personsInSubCategory.Count - rankingEndIndexBySubCategories[indexer];
				}
				indexer++;
			}
		}

		/// <summary>
		/// Deals one competitor per subcategory, back and forth with each end taken twice: for 3
		/// subcategories indices run 0,1,2,2,1,0,0,1; lists are created when first reached.
		/// </summary>
		private static void DivideCompetitorsToSubCategories(Category category, int subCatCount, List<Person> competitors, 
			List<List<Person>> personsBySubCategories, List<int> rankingEndIndexBySubCategories, ref int indexer, ref bool asc)
		{
			foreach (var competitor in competitors)
			{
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
				competitor.SubCategoryId = category.SubCategories.Values[indexer].Id;
				if (personsBySubCategories.Count < (indexer + 1))
				{
					personsBySubCategories.Add(new List<Person>());
				}
				personsBySubCategories[indexer].Add(competitor);
				if (rankingEndIndexBySubCategories != null)
				{
					if (rankingEndIndexBySubCategories.Count < (indexer + 1))
					{
						rankingEndIndexBySubCategories.Add(0);
					}
					rankingEndIndexBySubCategories[indexer]++;
				}
				if (asc)
				{
					indexer++;
				}
				else
				{
					indexer--;
				}
			}
		}

		#endregion

        #region ** fields **

        private RaffleViewModel.HotGroupsRaffleTypes _raffleType;
		/// <summary>
		/// Read only for ranking-based raffles, where a value below 1 is a per-category error.
		/// </summary>
		private int _hotGroupSize;
		private int _hotGroupPosition;
		/// <summary>
		/// When set, the hot group is shuffled and shown to the provider before the others.
		/// </summary>
		private bool _hotGroupIsRaffled;

        #endregion

		#region ** ctor **

		public HotGroupsEngine(RaffleViewModel.HotGroupsRaffleTypes raffleType, int hotGroupSize, int hotGroupPosition, bool hotGroupIsRaffled, Random rand) : base(rand)
        {
            _raffleType = raffleType;
            _hotGroupSize = hotGroupSize;
			_hotGroupPosition = hotGroupPosition;
            _hotGroupIsRaffled = hotGroupIsRaffled;
        }

		#endregion
	}
}
