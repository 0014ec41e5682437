/*
 * Follows chosen competitors live, with one background calculator per category. Follow groups
 * persons by category name into a CategoryFollower, which starts a task that builds a
 * FollowUpResult for each of its persons every 200 ms and hands it to the observer. NewResults
 * sends a fresh category print to the matching follower, which swaps in the new finished list used
 * for ranking and copies the updated times and status into the followed persons. A follower
 * cancels its task once it has no persons left and is then dropped from the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObriRio.CalculationManager;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.WpfControls.Models;
using ObriRio.WpfControls.ViewModels;
using ObriRio.WpfControls.Services;

namespace ObriRio.AnnouncerClient
{
    public class CompetitorFollower : IResultObserver, ICompetitorFollower
    {
        /// <summary>
        /// Holds one follower per category name, because Follow reuses the existing follower for a
        /// name instead of adding a second.
        /// </summary>
        private readonly List<CategoryFollower> _followUpTasks;
        private readonly IResultObserver _observer;
        /// <summary>
        /// Makes calls to the observer through this class take turns, so the RemoveAllResults call
        /// in StopAll cannot interleave with a forwarded NewResult.
        /// </summary>
        private readonly object _observerLock = new object();
        private ILanguageProvider _language;

        public static ICompetitorFollower Create(IResultObserver observer, ILanguageProvider language)
        {
            return new CompetitorFollower(observer, language);
        }

        private CompetitorFollower(IResultObserver observer, ILanguageProvider language)
        {
            _observer = observer;
            _language = language;
            _followUpTasks = new List<CategoryFollower>();
        }

        public void NewResults(CategoryPrints cp)
        {
            var job = _followUpTasks.FirstOrDefault(task => task.Category == cp.Name);
            if (job != null)
            {
                job.NewResults(cp);
            }
        }

        /// <summary>
        /// The first person creates the follower, which starts its task at once, and later persons
        /// join it. Duplicate ids are skipped, and an empty list changes nothing.
        /// </summary>
        public void Follow(List<Person> persons, CategoryPrints cp)
        {
            var categoryFolling = _followUpTasks.FirstOrDefault(task => task.Category == cp.Name);

            foreach (var person in persons)
            {
                if (categoryFolling == null)
                {
                    categoryFolling = new CategoryFollower(_observer, person, cp, _language);
                    _followUpTasks.Add(categoryFolling);
                }
                else
                {
                    categoryFolling.Follow(person);
                }
            }
        }

        public void StopFollowing(int personId)
        {
            // Only the first follower that holds the id is touched. If the removal leaves that
            // follower empty, it has already cancelled its task and is dropped here.
            var unfollowJob = _followUpTasks.FirstOrDefault(task => task.Persons.Any(p => p.Id == personId));
            if (unfollowJob != null)
            {
                var competitorRemoved = unfollowJob.StopFollowing(personId);
                if (competitorRemoved)
                {
                    _followUpTasks.Remove(unfollowJob);
                }
            }
        }

        public void StopAll()
        {
            // Every follower is cancelled before the list is cleared, and then the observer is
            // told to discard all shown results.
            _followUpTasks.ForEach(task => task.StopAll());
            _followUpTasks.Clear();

            lock (_observerLock)
            {
                _observer.RemoveAllResults();
            }
        }

        public void NewResult(FollowUpResult result)
        {
            lock (_observerLock)
            {
                _observer.NewResult(result);
            }
        }

        public void RemoveAllResults()
        {
        }

        /// <summary>
        /// Owns the followed persons of one category and a cancellable loop that recalculates them.
        /// _lockObject guards Persons and _results against that loop, which runs on a pool thread.
        /// </summary>
        private class CategoryFollower
        {
            private readonly IResultObserver _observer;

            private readonly CancellationTokenSource _tokenSource;
            private CancellationToken _cancel;

            public string Category { get; private set; }
            public List<Person> Persons { get; private set; }
            /// <summary>
            /// The time of day of the competition start. Together with the current time of day and
            /// each person's start time, it gives the running time.
            /// </summary>
            private readonly TimeSpan _competitionNullTime;
            private readonly Competition.TimingAccuracy _timingAccuracy;
            /// <summary>
            /// A copy of the category's OK list that serves as the ranking for positions and
            /// differences, replaced as a whole on each new print.
            /// </summary>
            private readonly List<Person> _results;
            /// <summary>
            /// Keeps one FollowUpResult per person id, reused every tick so the observer keeps
            /// receiving the same object. Its DoUpdate flag marks when a status text must be read
            /// again.
            /// </summary>
            private Dictionary<int, FollowUpResult> _personsResults;
            private string _startingText;
            private ILanguageProvider _language;
            private readonly object _lockObject = new object();

            public CategoryFollower(IResultObserver observer, Person person, CategoryPrints cp, ILanguageProvider language)
            {
                _observer = observer;
                _startingText = language.GetString("STARTING.Text");
                _language = language;
                Category = cp.Name;
                _competitionNullTime = cp.CompetitionStartTime.TimeOfDay;
                _timingAccuracy = cp.TimingAccuracy;
                Persons = new List<Person> { person };
                _tokenSource = new CancellationTokenSource();
                _cancel = _tokenSource.Token;
                _results = new List<Person>();
                _results.AddRange(cp.OK);

                _personsResults = new Dictionary<int, FollowUpResult>();

                BeginCalculation();
            }

            /// <summary>
            /// Runs under the lock so the loop never ranks against a half-filled list. Only persons
            /// found in the print are updated, and setting DoUpdate makes the next tick refresh
            /// their status text.
            /// </summary>
            public void NewResults(CategoryPrints cp)
            {
                Person newInfo;

                lock (_lockObject)
                {
                    _results.Clear();
                    _results.AddRange(cp.OK);

                    foreach (var person in Persons)
                    {
                        if (cp.Contains(person, out newInfo))
                        {
                            person.ResultTime = newInfo.ResultTime;
                            person.CheckingStatus = newInfo.CheckingStatus;
                            person.StartTime = newInfo.StartTime;

                            if (_personsResults.ContainsKey(person.Id))
                            {
                                _personsResults[person.Id].DoUpdate = true;
                            }
                        }
                    }
                }
            }

            public void Follow(Person person)
            {
                lock (_lockObject)
                {
                    if (Persons.All(p => p.Id != person.Id))
                    {
                        Persons.Add(person);
                    }
                }
            }

            /// <summary>
            /// Returns true only when the removal left no persons, after cancelling the task. An
            /// unknown id returns false.
            /// </summary>
            public bool StopFollowing(int personId)
            {
                lock (_lockObject)
                {
                    var person = Persons.FirstOrDefault(p => p.Id == personId);
                    if (person != null)
                    {
                        Persons.Remove(person);

                        if (!Persons.Any())
                        {
                            _tokenSource.Cancel();
                            return true;
                        }
                    }
                }

                return false;
            }

            public void StopAll()
            {
                lock (_lockObject)
                {
                    Persons.Clear();
                    _tokenSource.Cancel();
                }
            }

            private void BeginCalculation()
            {
                // Cancellation is checked at the top of each pass, so a pass that is already past
                // the check still runs. Both stop paths empty Persons first, so such a pass
                // publishes nothing. The token given to StartNew keeps a task that was cancelled
                // before it started from running.
                Task.Factory.StartNew(() =>
                {
                    var results = new List<FollowUpResult>();
                    while (true)
                    {
                        if (_cancel.IsCancellationRequested) break;
                        Thread.Sleep(200);
                        var now = DateTime.Now;

                        results.Clear();
                        lock (_lockObject)
                        {
                            // Results are computed under the lock but published after the lock is
                            // released, so a slow observer does not hold up NewResults or Follow.
                            Persons.ForEach(p => results.Add(CalculatePerson(p, now)));
                        }

                        results.ForEach(result => _observer.NewResult(result));
                    }
                }, _tokenSource.Token);
            }

            /// <summary>
            /// Chooses the display by checking status. Status 0 is running, 1 and 4 are finished (4
            /// gets a trailing '?'), and any other code shows a status text.
            /// </summary>
            private FollowUpResult CalculatePerson(Person person, DateTime now)
            {
                FollowUpResult result;
                if (_personsResults.ContainsKey(person.Id))
                {
                    result = _personsResults[person.Id];
                    // Position and Difference are cleared on each reuse, so a branch that does not
                    // set them leaves them blank instead of stale. ResultTime is not cleared.
                    result.Difference = "";
                    result.Position = 0;
                }
                else
                {
                    result = new FollowUpResult
                    {
                        Category = Category,
                        Club = person.Club,
                        CompNo = person.CompNo,
                        PersonId = person.Id,
                        PersonName = person.Name,
                        Difference = "",
                        DoUpdate = true,
                    };

                    _personsResults.Add(person.Id, result);
                }

                result.CheckingStatus = person.CheckingStatus;
                result.Now = now;

                if (person.CheckingStatus == 0)
                {
                    var startTime = now.TimeOfDay;
                    var wouldBeTime = CalculationsHandler.CalculateWouldBeTime(_competitionNullTime, startTime, person.StartTime, _timingAccuracy);

                    // A negative would-be time means the start has not come yet. The row then
                    // shows the starting text with the start time, or nothing if the start time is
                    // unknown, and no position.
                    if (wouldBeTime < 0)
                    {
                        result.Position = 0;
                        result.Difference = "";

                        if (person.StartTime.HasValue) result.ResultTime = _startingText + " " + person.StartTime.Value.ToString();
                        else result.ResultTime = "";

                        return result;
                    }

                    result.ResultTime = Utilities.GetTime(wouldBeTime, (int)_timingAccuracy, false);
                    int position;
                    int difference;
                    // Ranks the running time against the finished list. A zero difference leaves
                    // the Difference column empty.
                    CalculationsHandler.CalculatePositionAndDifference(person, wouldBeTime, _results, out position, out difference);

                    result.Position = position;
                    if (difference != 0)
                    {
                        result.Difference = Utilities.FormatDifferenceTime(difference, (int)_timingAccuracy);
                    }
                }
                else if (person.CheckingStatus == 1 || person.CheckingStatus == 4)
                {
                    result.ResultTime = Utilities.GetTime(person.ResultTime, (int)_timingAccuracy, false);

                    if (person.CheckingStatus == 4)
                    {
                        result.ResultTime += "?";
                    }

                    int position;
                    int difference;
                    CalculationsHandler.CalculatePositionAndDifference(person, person.ResultTime, _results, out position, out difference);

                    result.Position = position;
                    if (difference != 0)
                    {
                        result.Difference = Utilities.FormatDifferenceTime(difference, (int)_timingAccuracy);
                    }
                }
                else
                {
                    // The text is looked up only while DoUpdate is set and then stays in
                    // ResultTime, which later ticks do not clear, so the lookup runs once per
                    // status change.
                    if (result.DoUpdate)
                    {
                        result.ResultTime = ResolveStatusText(person.CheckingStatus);
                        result.DoUpdate = false;
                    }
                }

                return result;
            }

            /// <summary>
            /// Maps code 2 to the disqualified text, 3 to STATUS_DNF.Text and 5 to STATUS_DNS.Text.
            /// Any other code gives an empty string.
            /// </summary>
            private string ResolveStatusText(int checkingStatus)
            {
                var statusText = "";

                switch (checkingStatus)
                {
                    case 2:
                        statusText = _language.GetString("STATUS_DISQUALIFIED.Text");
                        break;
                    case 5:
                        statusText = _language.GetString("STATUS_DNS.Text");
                        break;
                    case 3:
                        statusText = _language.GetString("STATUS_DNF.Text");
                        break;
                }

                return statusText;
            }
        }
    }
}
