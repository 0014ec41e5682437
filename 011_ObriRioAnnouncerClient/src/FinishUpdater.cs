/*
 * Announces finishes and split times as category snapshots arrive. NewResults queues snapshots
 * under a lock. Start runs on its own thread, removes the oldest snapshot about every 100 ms, and
 * announces its not-yet-handled final results through the relay or individual path. It then
 * announces the snapshot's new split results. Each handled final and split is appended to a
 * history list, and later snapshots are compared against that history so the same event is not
 * announced twice. Those history lists are touched only by the worker loop after construction.
 * Failures are reported to the observer, and the loop keeps running.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ObriRio.CalculationManager.Relay;
using ObriRio.AnnouncerClient.Relay;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;

using System;
using ObriRio.UtilityClasses;

namespace ObriRio.AnnouncerClient
{
    internal class FinishUpdater
    {
        #region Private Members

        /// <summary>
        /// Guards only the pending queue _newResults; the handled lists are used by the worker
        /// thread alone.
        /// </summary>
        private readonly object _lockobject = new object();

        /// <summary>
        /// History of final results already processed; cp.GetNewResults receives it to pick out the
        /// ones not yet announced.
        /// </summary>
        private readonly List<NewResultEventWrapper> _handledFinalResults;

        /// <summary>
        /// History of split results already announced; cp.GetNewSplitResults receives it to pick
        /// out the ones still pending.
        /// </summary>
        private readonly List<SplitWrapper> _handledSplitResults;

        /// <summary>
        /// Pending snapshots waiting for the worker. An entry already queued, as found by Contains,
        /// is overwritten in place, so it keeps its position in the queue.
        /// </summary>
        private readonly List<CategoryPrints> _newResults;

        private readonly IDataObserver _observer;

        private readonly bool _includeOutsidersInResults;
        /// <summary>
        /// Short club name, long club name
        /// </summary>
        private readonly Dictionary<string, string> _clubs;

        /// <summary>
        /// Competition day; above 1, HandleFinalResults may also publish multi-day totals. The
        /// initializer is always overwritten by the constructor.
        /// </summary>
        private readonly int _currentDay = 1;
        private readonly bool _relay = false;

        private readonly ILanguageProvider _language     = null;
        #endregion

        #region Constructor

        /// <summary>
        /// handledFinalResults, parameter is null if it is the first time
        /// </summary>
        public FinishUpdater(List<NewResultEventWrapper> handledFinalResults,
                             List<SplitWrapper> handledSplitResults,
                             bool includeOutsidersInResults,
                             IDataObserver observer,
                             Dictionary<string, string> clubs,
                             int currentDay,
                             bool relay = false,
                             ILanguageProvider language = null)
        {
            // A null list starts an empty history. A supplied list is used by reference, not
            // copied, so entries added here also appear in the caller's list.
            if (handledFinalResults == null)
            {
                _handledFinalResults = new List<NewResultEventWrapper>();
            }
            else
            {
                _handledFinalResults = handledFinalResults;
            }

            if (handledSplitResults == null)
            {
                _handledSplitResults = new List<SplitWrapper>();
            }
            else
            {
                _handledSplitResults = handledSplitResults;
            }

            // Orders the starting history by ascending TimeStamp; entries appended later are not
            // re-sorted.
            _handledFinalResults.Sort(new NewResultEventWrapperSorter());

            _newResults = new List<CategoryPrints>();
            _includeOutsidersInResults = includeOutsidersInResults;
            _observer = observer;
            _clubs = clubs;
            _currentDay = currentDay;
            _relay = relay;
            _language = language;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Merges a batch into the pending queue. A category already queued is replaced at its
        /// existing position, so the worker processes only the newest snapshot of it. Other
        /// categories are appended to the end. Any exception is swallowed, and the lock is always
        /// released in finally.
        /// </summary>
        public void NewResults(List<CategoryPrints> results)
        {
            Monitor.Enter(_lockobject);
            try
            {
                foreach (var cp in results)
                {
                    if (_newResults.Contains(cp))
                    {
                        var index = _newResults.IndexOf(cp);
                        _newResults[index] = cp;
                    }
                    else
                    {
                        _newResults.Add(cp);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                Monitor.Exit(_lockobject);
            }
        }

        /// <summary>
        /// Returns the long club name from _clubs, or the given name unchanged when there is no
        /// dictionary or no entry. For example, "OK" with no mapping stays "OK".
        /// </summary>
        private string GetLongClubName(string club)
        {
            var longName = club;
            if (_clubs != null && _clubs.TryGetValue(club, out var name))
            {
                longName = name;
            }

            return longName;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Endless worker loop; call it on a dedicated thread. Each pass takes at most one
        /// snapshot, so the queue drains at about ten categories per second. The lock is held only
        /// while dequeuing, so NewResults is not blocked during announcing.
        /// </summary>
        public void Start()
        {
            try
            {
                while (true)
                {
                    Thread.Sleep(100);
                    CategoryPrints cp = null;
                    Monitor.Enter(_lockobject);
                    try
                    {
                        if (_newResults.Count > 0)
                        {
                            cp = _newResults[0];
                            _newResults.RemoveAt(0);
                        }
                    }
                    catch (Exception thread2)
                    {
                        try
                        {
                            _observer.WriteException("FinishUpdater::Start() ", thread2);
                        }
                        catch
                        {
                        }
                    }
                    finally
                    {
                        Monitor.Exit(_lockobject);
                    }

                    // Finals for the category are announced before its splits. An exception in
                    // either step skips the rest of this snapshot, and the loop goes on with the
                    // next one.
                    if (cp != null)
                    {
                        try
                        {
                            if (_relay)
                            {
                                HandleRelayFinalResults(cp);
                            }
                            else
                            {
                                HandleFinalResults(cp);
                            }

                            // A split is recorded as handled only after its handler returns. If a
                            // handler throws, that split and the remaining ones in this batch are
                            // left unrecorded.
                            var splitResults = cp.GetNewSplitResults(_handledSplitResults);
                            if (splitResults != null)
                            {
                                foreach (var sw in splitResults)
                                {
                                    if (_relay)
                                    {
                                        HandleRelaySplit(cp, sw);
                                    }
                                    else
                                    {
                                        HandleSplit(cp, sw);
                                    }

                                    _handledSplitResults.Add(sw);
                                }
                            }
                        }
                        catch (Exception pp)
                        {
                            try
                            {
                                _observer.WriteException("FinishUpdater::Start() 2 ", pp);
                            }
                            catch
                            {
                            }
                        }

                        cp = null;
                    }
                }
            }
            catch (Exception e)
            {
                try
                {
                    _observer.WriteException("FinishUpdater::Start() 3 ", e);
                }
                catch
                {
                }
            }
        }

        #endregion

        /// <summary>
        /// The long club name is written back onto the competitor object itself before the split is
        /// shown.
        /// </summary>
        private void HandleSplit(CategoryPrints cp, SplitWrapper sw)
        {
            cp.GetPersonSplitPosition(sw, _includeOutsidersInResults, out var position, out var placeAtTimePoint);
            sw.Competitor.Club = GetLongClubName(sw.Competitor.Club);

            _observer.ShowSplitTime(sw.Competitor, position, cp.Name, placeAtTimePoint, sw.TimePointName, sw.SplitPointOrder,
                                  sw.Competitor.CardNo, sw.TimeStamp);
        }

        /// <summary>
        /// Pulls the team's split standing from the category. A negative time behind the leader is
        /// clamped before display; for example, -3 is shown as 0.
        /// </summary>
        private void HandleRelaySplit(CategoryPrints cp, SplitWrapper sw)
        {
            string teamName;
            int placeAtTimePoint;
            int placeAtVirtualPoint;
            int timeBehindLeaderAtTimePoint;
            int bestAtVirtualPoint;
            int position;
            int timeBehindAtVirtualPoint;
            cp.GetPersonSplitPositionRelay(sw,
                                           out teamName,
                                           out placeAtVirtualPoint,
                                           out placeAtTimePoint,
                                           out timeBehindLeaderAtTimePoint,
                                           out position,
                                           out timeBehindAtVirtualPoint,
                                           out bestAtVirtualPoint);

            if (timeBehindLeaderAtTimePoint < 0)
            {
                timeBehindLeaderAtTimePoint = 0;
            }
            _observer.ShowRelaySplitTime(sw.TimePointName, sw.SplitPointOrder, cp.Name, position, placeAtTimePoint,
                                       teamName, placeAtVirtualPoint, timeBehindLeaderAtTimePoint, sw.Competitor.Id,
                                       sw.Competitor.Name, sw.Competitor.ResultTime, 
                                       timeBehindAtVirtualPoint, bestAtVirtualPoint, sw.TimeStamp);
        }

        /// <summary>
        /// Each new result is added to the history before filtering. Results with no person, or
        /// with CheckedNoTime or NoTiming status, are therefore marked handled but never announced.
        /// The last leg uses the finish text, and earlier legs use the change-over text with the
        /// leg number; for example, with 3 legs, leg 2 gives change-over text for 2 and leg 3 gives
        /// the finish text. Nothing is shown if the team is missing from either the leg list or the
        /// change-over list.
        /// </summary>
        private void HandleRelayFinalResults(CategoryPrints cp)
        {
            var newResults = cp.GetNewResults(_handledFinalResults);
            if (newResults != null)
            {
                foreach (var wrapper in newResults)
                {
                    _handledFinalResults.Add(wrapper);
                    if (wrapper.Person != null &&
                        wrapper.Person.CheckingStatus != (int) PersonRaceStatus.CheckedNoTime &&
                        wrapper.Person.CheckingStatus != (int) PersonRaceStatus.NoTiming)
                    {
                        var team = cp.GetTeam(wrapper.Person);
                        var noOfLegs = cp.GetLegCount();
                        var rp = cp.GetRelayPerson(wrapper.Person);
                        string text = _language.GetString("FINISH.Text");
                        if (rp.Leg.LegNo < noOfLegs)
                        {
                            text = string.Format(_language.GetString("CHANGE_OVER.Text"), rp.Leg.LegNo);
                        }

                        var legResults = cp.GetTeamLegResults(rp.Leg.LegNo, false);
                        // The same leg results requested in change-over form; those rows supply
                        // the time in change, the position in change and the gap to the best team.
                        var changeOverResults = cp.GetTeamLegResults(rp.Leg.LegNo, true);
                        var tlr = legResults.SingleOrDefault(r => r.Team.Id == team.Id);
                        var changeOverResult = changeOverResults.SingleOrDefault(r => r.Team.Id == team.Id);
                        if (tlr != null && changeOverResult != null)
                        {
                            // The leg runner's own status takes precedence: a status other than OK
                            // or Finished gives LegNotOk. Only a valid leg can be flagged
                            // PreviousLegsNotOk.
                            var eventState = RelayEventListViewItem.EventState.Ok;
                            if (tlr.LegResult.Person.CheckingStatus != (int) PersonRaceStatus.OK &&
                                tlr.LegResult.Person.CheckingStatus != (int) PersonRaceStatus.Finished)
                            {
                                eventState = RelayEventListViewItem.EventState.LegNotOk;
                            }
                            else if (changeOverResult.LegResult.NoMoreValid)
                            {
                                eventState = RelayEventListViewItem.EventState.PreviousLegsNotOk;
                            }
                            _observer.ShowRelayResultEvent(text, cp.Name, team.ToString(), wrapper.Person.Name,
                                                         Utilities.GetTime(tlr.LegResult.Person.ResultTime, (int)cp.TimingAccuracy, false), Utilities.FormatDifferenceTime(tlr.LegResult.BehindLeader, (int)cp.TimingAccuracy),
                                                         Utilities.FormatPosition(tlr.LegResult.LegPosition),
                                                         TimeOrDash(changeOverResult.LegResult.TimeInChange, (int)cp.TimingAccuracy), DifferenceOrDash(changeOverResult.BehindBestTeam, changeOverResult.LegResult.TimeInChange, (int)cp.TimingAccuracy), Utilities.FormatPosition(changeOverResult.LegResult.PositionInChange, "-"),
                                                          eventState, tlr.LegResult.Person.CheckingStatus, wrapper.PersonId, wrapper.TimeStamp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A time of zero means no change-over time exists, so "-" is shown instead of a formatted
        /// time.
        /// </summary>
        private string TimeOrDash(int time, int timingAccuracy)
        {
            if (time == 0)
            {
                return "-";
            }

            return Utilities.GetTime(time, timingAccuracy, false);
        }

        /// <summary>
        /// The dash depends on the time, not on the difference. A real change-over time with a zero
        /// difference is still formatted.
        /// </summary>
        private string DifferenceOrDash(int difference, int time, int timingAccuracy)
        {
            if (time == 0)
            {
                return "-";
            }

            return Utilities.FormatDifferenceTime(difference, timingAccuracy);
        }

        /// <summary>
        /// Announces individual finishes. From day 2 on, when the category can be combined, the
        /// combined multi-day standings are built once per snapshot before the loop, and
        /// publishDifference tells the observer totals are included. Only runners with OK or
        /// Finished status get a time and a position. For others, times and finalPosition stay 0
        /// and the positions passed by ref keep Int32.MinValue, marking them as not computed.
        /// </summary>
        private void HandleFinalResults(CategoryPrints cp)
        {
            var publishDifference = false;
            CategoryPrints[] publishResults = null;
            var newResults = cp.GetNewResults(_handledFinalResults);
            if (_currentDay > 1 && cp.ResultsCanBeCombined(_currentDay))
            {
                publishResults = ResultsCombiner.CombineCategories(new[] {cp}, null, true, true);
                publishDifference = true;
            }

            if (newResults != null)
            {
                foreach (var wrapper in newResults)
                {
                    _handledFinalResults.Add(wrapper);
                    if (wrapper.Person != null &&
                        wrapper.Person.CheckingStatus != (int) PersonRaceStatus.CheckedNoTime &&
                        wrapper.Person.CheckingStatus != (int) PersonRaceStatus.NoTiming)
                    {
                        wrapper.Person.Club = GetLongClubName(wrapper.Person.Club);
                        int resultTime = 0;
                        int originalPosition = Int32.MinValue;
                        int finalPosition = 0;
                        int totalResultTime = 0;
                        int totalPosition = Int32.MinValue;
                        int originalStagePosition = Int32.MinValue;
                        if (wrapper.Person.CheckingStatus == (int) PersonRaceStatus.OK ||
                            wrapper.Person.CheckingStatus == (int) PersonRaceStatus.Finished)
                        {
                            resultTime = wrapper.Person.ResultTime;
                            finalPosition = cp.GetPersonPosition(wrapper.Person, wrapper.Person.ResultTime,
                                                                 _includeOutsidersInResults, true,
                                                                 out originalPosition, true);
                            // Totals are looked up only when combination produced at least one
                            // category; otherwise totalResultTime stays 0 and totalPosition stays
                            // Int32.MinValue.
                            if (_currentDay > 1 && cp.ResultsCanBeCombined(_currentDay) && publishResults != null && publishResults.Length > 0)
                            {
                                totalResultTime = publishResults[0].GetPersonResultTime(wrapper.Person.Id);
                                totalPosition =
                                    publishResults[0].GetPersonPosition(wrapper.Person, totalResultTime,
                                                                        _includeOutsidersInResults,
                                                                        true, out originalStagePosition, true);
                            }
                        }

                        _observer.ShowFinalResults(wrapper.Person, finalPosition, totalPosition, cp.Name,
                                                 originalPosition, originalStagePosition, resultTime, totalResultTime,
                                                 wrapper.TimeStamp, publishDifference);
                    }
                }
            }
        }
    }
}
