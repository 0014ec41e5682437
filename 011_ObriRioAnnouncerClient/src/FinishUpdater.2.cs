/*
 * Collects category result snapshots handed in through NewResults and works through them one at a
 * time on a polling loop in Start, telling the observer about each final result and split time
 * that has not been announced yet. The pending queue is the only state guarded by lockobject. The
 * two "handled" collections are read and extended only inside Start's loop, which is how repeats
 * are filtered out. Start loops until an exception escapes it, so the caller must run it on a
 * thread of its own.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ObriRio.CommunicationClasses;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;

namespace ObriRio.AnnouncerClient
{
	class FinishUpdater
	{
		/// <summary>
		/// Results already announced. The constructor sorts it, GetNewResults filters against it,
		/// and every announced runner is appended to it.
		/// </summary>
		List<NewResultEventWrapper> handledFinalResults;
		/// <summary>
		/// Keyed by split point order. Each list holds a small SplitWrapper per person already
		/// shown at that split.
		/// </summary>
		Dictionary<int, List<SplitWrapper>> handledSplitPoints;
		/// <summary>
		/// Pending snapshots in arrival order. NewResults writes it and Start reads it, both under
		/// lockobject.
		/// </summary>
		List<CategoryPrints> newResults;
		IDataObserver observer;
		bool includeOutsidersInResults;
		Dictionary<string, string> clubs;
		private Object lockobject = new Object();

		/// <summary>
		/// Values above 1 turn on combined multi-day positions and times in Start.
		/// </summary>
		int currentDay = 1;

		public FinishUpdater(List<NewResultEventWrapper> handledFinalResults, Dictionary<int, List<SplitWrapper>> handledSplitPoints, bool includeOutsidersInResults, IDataObserver observer, Dictionary<string, string> clubs, int currentDay)
		{
			// A null argument becomes an empty list. A non-null one is kept by reference, so the
			// caller's list is sorted here and later appended to.
			if (handledFinalResults == null)
				this.handledFinalResults = new List<NewResultEventWrapper>();
			else
				this.handledFinalResults = handledFinalResults;

			// VIGTIGT! Må ikke sorteres baglæns. Da kører den ikke.
			this.handledFinalResults.Sort(new NewResultEventWrapperSorter());

			if (handledSplitPoints == null)
				this.handledSplitPoints = new Dictionary<int, List<SplitWrapper>>();
			else
				this.handledSplitPoints = handledSplitPoints;

			this.newResults = new List<CategoryPrints>();
			this.includeOutsidersInResults = includeOutsidersInResults;
			this.observer = observer;

			this.clubs = clubs;
			this.currentDay = currentDay;
		}

		/// <summary>
		/// A snapshot equal to one still queued replaces it in place, using whatever equality
		/// CategoryPrints defines. For example, a queue [A, B] plus an incoming A' equal to A
		/// becomes [A', B]. The category keeps its turn but carries the newest data. Any exception,
		/// including a null list, is swallowed, and the lock is always released.
		/// </summary>
		public void NewResults(List<CategoryPrints> results)
		{
			Monitor.Enter(lockobject);
			try
			{
				foreach (CategoryPrints res in results)
				{
					if (newResults.Contains(res))
					{
						int index = newResults.IndexOf(res);
						newResults[index] = res;
					}
					else
						newResults.Add(res);
				}
			}
			catch { }
			finally
			{
				Monitor.Exit(lockobject);
			}
		}

		/// <summary>
		/// Returns the mapped long name, or the input unchanged when there is no mapping table or
		/// the key is missing.
		/// </summary>
		private string GetLongClubName(string club)
		{
			string longClubName = club;
			string dummy2;
			if (clubs != null && clubs.TryGetValue(club, out dummy2))
			{
				longClubName = dummy2;
			}
			return longClubName;
		}

		public void Start()
		{
			try
			{
				CategoryPrints currentResult = null;

				while (true)
				{
					// Polls every 100 ms and takes at most one snapshot per pass, so a backlog of
					// N snapshots needs at least N×100 ms.
					System.Threading.Thread.Sleep(100);
					Monitor.Enter(lockobject);
					try
					{
						if (newResults.Count > 0)
						{
							// Dequeues under the lock but processes outside it, so NewResults is
							// not blocked while the observer is being called.
							currentResult = newResults[0];
							newResults.RemoveAt(0);
						}
					}
					catch (Exception ex)
					{
						try
						{
							observer.WriteException("FinishUpdater::Start() ", ex);
						}
						catch { }
					}
					finally
					{
						Monitor.Exit(lockobject);
					}

					if (currentResult != null)
					{
						try
						{
							bool isCombinedResult = false;
							CategoryPrints[] combinedResult = null;
							List<NewResultEventWrapper> newFinalResults1 = currentResult.GetNewResults(handledFinalResults);
							// Combining happens only from day 2 onward and only when the category
							// allows it. The combiner takes an array, so the single category is
							// wrapped in a one-element array.
							if (currentDay > 1 && currentResult.ResultsCanBeCombined(currentDay))
							{
								CategoryPrints[] categoryToCombine = new CategoryPrints[1];
								categoryToCombine[0] = currentResult;

								// Danish patch
								combinedResult = ResultsCombiner.CombineCategories(categoryToCombine, (Day)null, true, true);
								isCombinedResult = true;
							}


							if (newFinalResults1 != null)
							{
								foreach (NewResultEventWrapper newFinalResults in newFinalResults1)
								{
									// Deleted and not-started runners are skipped and are not
									// recorded as handled.
									if (newFinalResults.Person.CheckingStatus != (int)Person.CheckStatus.DeletedRunner && newFinalResults.Person.CheckingStatus != (int)Person.CheckStatus.NoStatet)
									{
										// Replace the shortname of the club with the long name if a list of cubnames was sendt with the result
										newFinalResults.Person.Club = GetLongClubName(newFinalResults.Person.Club);

										// Values that are not computed keep these defaults.
										// Positions use int.MinValue and times use 0. A runner
										// whose status is neither OK nor OutsideCompetition is
										// announced with only these defaults.
										int samePositionInCategoryResultTime = 0;
										int samePositionInResult = int.MinValue;
										int samePositionInCategoryResultTime2 = 0;
										int samePositionInCombinedResult = 0;
										int samePositionInResult2 = int.MinValue;
										int finishRankingNumber2 = int.MinValue;
										if (newFinalResults.Person.CheckingStatus == (int)Person.CheckStatus.OK || newFinalResults.Person.CheckingStatus == (int)Person.CheckStatus.OutsideCompetition)
										{
											samePositionInCategoryResultTime = newFinalResults.Person.ResultTime;
											samePositionInCombinedResult = currentResult.GetPersonPosition(newFinalResults.Person, newFinalResults.Person.ResultTime, includeOutsidersInResults, true, out samePositionInResult);

											if (currentDay > 1 && currentResult.ResultsCanBeCombined(currentDay))
											{
												if (combinedResult != null && combinedResult.Length > 0)
												{
													// Looks up the runner's combined time by id, then
													// ranks that time within the first combined
													// category.
													samePositionInCategoryResultTime2 = combinedResult[0].GetPersonResultTime(newFinalResults.Person.Id);
													samePositionInResult2 = combinedResult[0].GetPersonPosition(newFinalResults.Person, samePositionInCategoryResultTime2, includeOutsidersInResults, true, out finishRankingNumber2);
												}
											}
										}
										observer.ShowFinalResults(
											newFinalResults.Person
											, samePositionInCombinedResult
											, samePositionInResult2
											, currentResult.Name, samePositionInResult
											, finishRankingNumber2
											, samePositionInCategoryResultTime
											, samePositionInCategoryResultTime2
											, newFinalResults.TimeStamp
											, isCombinedResult);
										// Recorded only after ShowFinalResults returns. If the
										// observer throws, this runner stays unrecorded, and the
										// rest of the snapshot is skipped by the catch below.
										handledFinalResults.Add(newFinalResults);
									}
								}
							}

							SplitWrapper[] newSplitPoints = currentResult.GetSplitTimesNotInList(handledSplitPoints);
							if (newSplitPoints != null)
							{
								foreach (SplitWrapper newSplitPoint in newSplitPoints)
								{
									int samePositionInResult = 0;
									int samePositionInCategoryResultTime = currentResult.GetPersonSplitPosition(newSplitPoint, includeOutsidersInResults, out samePositionInResult);
									newSplitPoint.Competitor.Club = GetLongClubName(newSplitPoint.Competitor.Club);
									observer.ShowSplitTime(newSplitPoint.Competitor, samePositionInCategoryResultTime, currentResult.Name, samePositionInResult, newSplitPoint.TimePointName, newSplitPoint.SplitPointOrder, newSplitPoint.Competitor.CardNo);

									// Stores a fresh wrapper holding only the person id and split
									// order. A list is created the first time an order is seen.
									if (handledSplitPoints.ContainsKey(newSplitPoint.SplitPointOrder))
									{
										handledSplitPoints[newSplitPoint.SplitPointOrder].Add(new SplitWrapper(newSplitPoint.PersonId, newSplitPoint.SplitPointOrder));
									}
									else
									{
										List<SplitWrapper> idsAtTimepoint = new List<SplitWrapper>();
										idsAtTimepoint.Add(new SplitWrapper(newSplitPoint.PersonId, newSplitPoint.SplitPointOrder));
										handledSplitPoints.Add(newSplitPoint.SplitPointOrder, idsAtTimepoint);
									}
								}
							}
						}
						catch (Exception ex)
						{
							try
							{
								observer.WriteException("FinishUpdater::Start() 2 ", ex);
							}
							catch { }
						}

						// Cleared so an empty queue on the next pass does not reprocess the same
						// snapshot.
						currentResult = null;
					}
				}
			}
			catch (Exception ex)
			{
				// Reached only when an exception escapes the loop, which makes Start return.
				try
				{
					observer.WriteException("FinishUpdater::Start() 3 ", ex);
				}
				catch { }
			}
		}
	}
}
