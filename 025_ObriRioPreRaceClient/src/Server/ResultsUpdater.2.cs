/*
 * Applies a batch of incoming timing results to the per-category result sets kept in a shared
 * dictionary, and queues live events when a sending manager is given. For each wrapper it builds
 * the category key with CategoryPrints.GetName and looks up the stored CategoryPrints. It then
 * records either a split time or finish results. Wrappers whose key is not in the dictionary are
 * skipped. Person ids that get new results are appended to updateTeamsResults for the caller.
 */
using System;
using System.Collections.Generic;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.LiveManager;
using log4net;

namespace ObriRio.PreRaceClient.Server
{
    class ResultsUpdater
    {
        public static void UpdatobriRio(List<NewResultsWrapper> creatobriRioFor, CompetitionDatabase db, Dictionary<String, CategoryPrints> results, LiveEventSendingManager liveSendingManager, List<Int32> updateTeamsResults, List<NewStartTimeWrapper> newStartTimes)
            {
                #region Update the results
                for (var i = 0; i < creatobriRioFor.Count; i++)
                {
                    var currentWrapper = creatobriRioFor[i];
                    var cp = new CategoryPrints(
                        currentWrapper.CategoryId,
                        currentWrapper.SubCategoryId);
                    // The temporary CategoryPrints only computes the dictionary key; TryGetValue
                    // then replaces cp with the stored instance, so every update lands on the
                    // dictionary's object.
                    var categoryClass = cp.GetName(db);
                    //Has the category result class been used before?
                    if (results.TryGetValue(categoryClass, out cp))
                    {
                        #region Only add split time to the category list of results
                        // This is an exact type comparison, so a subclass of NewSplitTimeWrapper
                        // would take the results branch instead.
                        if (currentWrapper.GetType() == typeof(NewSplitTimeWrapper))
                        {
                            NewSplitTimeWrapper newWrap = (NewSplitTimeWrapper)currentWrapper;
                            cp.NewSplitTime(newWrap.PersonId, newWrap.SplitOrder, newWrap.Time, db);
                            // The live manager is optional; with null, only the local results
                            // change.
                            if (liveSendingManager != null)
                            {
                                liveSendingManager.AddNewEvent(LiveEvent.NewSplitTime(newWrap.PersonId, newWrap.SplitOrder, newWrap.Time, categoryClass));
                            }
                        }
                        #endregion
                        else
                        {
                            Person p;
                            Results[] resultsToSend;
                            foreach (var p_id in currentWrapper.Persons)
                            {
                                cp.NewResult(p_id, db, out p, out resultsToSend);
                                if (liveSendingManager != null)
                                {
                                    liveSendingManager.AddNewEvent(LiveEvent.NewResult(p, resultsToSend, cp.GetPersonControlpoints(p)));
                                }
                                updateTeamsResults.Add(p_id);
                            }
                            #region Handle the finish times from the other teamartner
                            // The whole newStartTimes list is applied after each non-split
                            // wrapper, so several such wrappers set the same start times
                            // repeatedly.
                            foreach (var nsw in newStartTimes)
                            {
                                cp.NewStartTime(nsw.PersonId, nsw.StartTime);
                            }
                            #endregion
                        }
                    }
                }
                #endregion
            }
        }
}
