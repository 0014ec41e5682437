/*
 * For each incoming wrapper, finds the category's result list by name in the shared results
 * dictionary and updates it. A split-time wrapper records one split and, when a live manager is
 * given, queues a live split event. Any other wrapper records a result for each listed person,
 * queues a live result event, appends the person id to updateTeamsResults, and then applies every
 * new start time or card to the same list. The p and pRes variables are filled by reference in
 * NewResult and read by the live result event right after.
 */
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.LiveManager;
using ObriRio.UtilityClasses;
using System.Collections.Generic;

namespace ObriRio.PreRaceClient.Server
{
    class ResultsUpdater
    {
        public static void UpdatobriRio(List<NewResultsWrapper> creatobriRioFor,
            CompetitionDatabase db, Dictionary<string, CategoryPrints> results, LiveEventSendingManager liveSendingManager,
            List<int> updateTeamsResults, List<NewStartTimeWrapper> newStartTimes, ILanguageProvider language)
        {
            Person p = null;
            Results[] pRes = null;
            for (int i = 0; i < creatobriRioFor.Count; i++)
            {
                NewResultsWrapper newR = creatobriRioFor[i];
                // This CategoryPrints serves only to resolve the category name; TryGetValue then
                // replaces r with the instance stored in results, so all later calls change the
                // shared list.
                CategoryPrints r = new CategoryPrints(newR.CategoryId, newR.SubCategoryId);
                string categoryName = r.GetName(db);
                // Wrappers whose category name has no entry in results are skipped silently.
                if (results.TryGetValue(categoryName, out r))
                {
                    // The comparison is on the exact runtime type, so a subclass of
                    // NewSplitTimeWrapper would take the result branch.
                    if (newR.GetType() == typeof(NewSplitTimeWrapper))
                    {
                        NewSplitTimeWrapper splitWrapper = (NewSplitTimeWrapper)newR;
                        r.NewSplitTime(splitWrapper.PersonId, splitWrapper.SplitOrder, splitWrapper.Time, db);

                        // Skapa LiveEvent
                        if (liveSendingManager != null)
                        {
                            Person person = db.GetPersonByPrimaryKey(splitWrapper.PersonId);
                            if (person != null)
                            {
                                string personCompetitor = person.Name;
                            }

                            liveSendingManager.AddNewEvent(LiveEvent.CreateNewSplitTime(splitWrapper.PersonId, 
                                splitWrapper.SplitOrder, splitWrapper.Time, splitWrapper.ControlpointId, categoryName, language));
                        }
                    }
                    else
                    {
                        foreach (int personId in newR.Persons)
                        {
                            // NewResult fills p and pRes through ref, and the live event below
                            // reads them, so that event must follow this call; both variables live
                            // outside the loops and carry over between persons.
                            r.NewResult(personId, db, out p, out pRes);

                            // Skapa LiveEvent
                            if (liveSendingManager != null)
                            {
                                liveSendingManager.AddNewEvent(LiveEvent.CreateNewResult(p, pRes, r.GetPersonControlpoints(p), language));
                            }

                            // Ids are appended without a duplicate check, so a person named in
                            // several wrappers appears more than once.
                            updateTeamsResults.Add(personId);
                        }

                        // The whole newStartTimes list is passed to this category's list once for
                        // every non-split wrapper handled.
                        foreach (NewStartTimeWrapper startTime in newStartTimes)
                        {
                            r.NewStartTimeOrCard(startTime.PersonId, startTime.StartTime, startTime.NewCard);
                        }
                    }
                }
            }
        }
    }
}
