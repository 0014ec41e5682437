/*
 * Supplies fixed split-time results for the announcer view at design time. Only the saved-results
 * observer is used: it is called at once with GetSplitResults, while the new-split, filter and
 * clear observers are accepted but never stored or called, so no live updates arrive.
 */
using System;
using System.Collections.Generic;
using ObriRio.WpfControls.Models;

namespace ObriRio.WpfControls.Services.Mocks
{
    public class MockAnnouncerSplitTimesService : IAnnouncerSplitTimesService
    {

        public void SetNewSplitTimeObserver(Action<SplitResult> newSplitTime)
        {
        }

        public void SetSplitTimeFilterObserver(Action<SplitResult.SplitResultFilterTypes, string> filter)
        {
        }

        public void SetClearObserver(Action clear)
        {
        }


        /// <summary>
        /// Runs the callback during registration, before this method returns, so the caller must be
        /// ready to receive results at the moment it registers.
        /// </summary>
        public void SetSavedSplitResultsObserver(Action<IEnumerable<SplitResult>> savedResults)
        {
            savedResults(GetSplitResults());
        }

        /// <summary>
        /// Lazy iterator: each enumeration builds four new SplitResult objects and reads the clock
        /// again, so TimeStamp differs between passes. The first three rows share one split point
        /// and overall split time with positions 1 to 3; the last uses another split point,
        /// three-digit positions and times over an hour.
        /// </summary>
        public IEnumerable<SplitResult> GetSplitResults()
        {
            // TimeStamp holds DateTime ticks taken when this row is enumerated, not when the
            // method is called.
            yield return new SplitResult()
                {
                    SplitPointName = "H21 - 5km",
                    Category = "H21",
                    LegName = "1. Osuus",
                    Position = 1,
                    PersonName = "Laine Ville",
                    TeamName = "Järvelän Kiitäjät 1",
                    SplitTime = "1:34:55",
                    Difference = "+34:44",
                    TimeStamp = DateTime.Now.Ticks,
                    PersonPosition = 2,
                    PersonDifference = "+00:12",
                    PersonSplitTime = "42:45"
                };

            yield return new SplitResult()
            {
                SplitPointName = "H21 - 5km",
                Category = "H21",
                LegName = "4. Osuus",
                Position = 2,
                PersonName = "Laine Timo",
                TeamName = "Järvelän Kiitäjät 2",
                SplitTime = "1:34:55",
                Difference = "+34:44",
                TimeStamp = DateTime.Now.Ticks,
                PersonPosition = 1,
                PersonDifference = "-00:12",
                PersonSplitTime = "32:45"
            };

            yield return new SplitResult()
            {
                SplitPointName = "H21 - 5km",
                Category = "H21",
                LegName = "2. Osuus",
                Position = 3,
                PersonName = "Laine Antti",
                TeamName = "Järvelän Kiitäjät 3",
                SplitTime = "1:34:55",
                Difference = "+34:44",
                TimeStamp = DateTime.Now.Ticks,
                PersonPosition = 3,
                PersonDifference = "+00:12",
                PersonSplitTime = "44:45"
            };

            yield return new SplitResult()
            {
                SplitPointName = "H21 - 0.5km",
                Category = "H21",
                LegName = "1. Osuus",
                Position = 124,
                PersonName = "Korpela Aki-Petteri",
                TeamName = "Metsälän Suunnistajat 1",
                SplitTime = "34:55",
                Difference = "+1:34:44",
                TimeStamp = DateTime.Now.Ticks,
                PersonPosition = 254,
                PersonDifference = "+1:00:12",
                PersonSplitTime = "1:32:45"
            };
        }
    }
}
