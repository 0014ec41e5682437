/*
 * Source of split time rows for the announcer split times view; the view registers its callbacks
 * and the service calls them.
 */
using System;
using System.Collections.Generic;
using ObriRio.WpfControls.Models;

namespace ObriRio.WpfControls.Services
{
    public interface IAnnouncerSplitTimesService
    {
        void SetNewSplitTimeObserver(Action<SplitResult> newSplitTime);
        void SetSplitTimeFilterObserver(Action<SplitResult.SplitResultFilterTypes, string> filter);
        void SetClearObserver(Action clear);
        void SetSavedSplitResultsObserver(Action<IEnumerable<SplitResult>> savedResults);
    }
}
