/*
 * Keeps every split result received from the service, plus a newest-first view of at most 200 that
 * match three text filters: split point, leg and category. The service drives it through four
 * callbacks registered in the constructor. A new split time is stored and, if it passes the
 * filters, inserted at the top; a filter change rebuilds the view; clear empties both lists; saved
 * results are only stored and show after the next rebuild. Each callback holds _lockObject while
 * it touches the lists and filters.
 */
using ObriRio.UtilityClasses;
using ObriRio.WpfControls.Models;
using ObriRio.WpfControls.Services;
using ObriRio.WpfControls.Services.Mocks;
using SimpleMvvmToolkit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace ObriRio.WpfControls.ViewModels
{
	public class AnnouncerSplitTimesViewModel : ViewModelBase<AnnouncerSplitTimesViewModel>
	{
    /// <summary>
    /// Cap on FilteredSplitResults only; _allSplitResults keeps growing until Clear runs.
    /// </summary>
    private const int MAX_ITEMS = 200;

		private ILogProvider _logger = null;
		private IAnnouncerSplitTimesService _service = null;
		private List<SplitResult> _allSplitResults = null;
    private object _lockObject = new object();

    /// <summary>
    /// Each filter is null until the service sets it. A blank filter lets nothing pass, "*" accepts
    /// any value, and any other text must match case-insensitively.
    /// </summary>
    private string _splitPointFilter = null;
    private string _categoryFilter = null;
    private string _legFilter = null;

    public ObservableCollection<SplitResult> FilteredSplitResults { get; private set; } = null;

    public AnnouncerSplitTimesViewModel(IAnnouncerSplitTimesService service, ILogProvider logger)
		{
			_service = service;
			_logger = logger;

			// Until the service has sent all three filters, PassesFilters rejects every result, so
			// new splits are stored but not shown.
			_service.SetNewSplitTimeObserver(NewSplitTime);
			_service.SetSplitTimeFilterObserver(NewFilter);
			_service.SetClearObserver(Clear);
			_service.SetSavedSplitResultsObserver(SavedResults);

			_allSplitResults = new List<SplitResult>();
			FilteredSplitResults = new ObservableCollection<SplitResult>();
    }

    /// <summary>
    /// Only for design
    /// </summary>
    public AnnouncerSplitTimesViewModel()
    {
      _service = new MockAnnouncerSplitTimesService();
      _allSplitResults = new List<SplitResult>();
      _service.SetSavedSplitResultsObserver(SavedResults);
      FilteredSplitResults = new ObservableCollection<SplitResult>();
      // All filters are set to "*" so ApplyFilters shows everything already held, newest first. No
      // logger is set here, so caught exceptions go unlogged.
      _splitPointFilter = "*";
      _legFilter = "*";
      _categoryFilter = "*";
      ApplyFilters();
    }

    private void NewSplitTime(SplitResult splitResult)
		{
			lock (_lockObject)
			{
				try
				{
					_allSplitResults.Add(splitResult);

					if (PassesFilters(splitResult))
					{
						FilteredSplitResults.Insert(0, splitResult); // most recent on top

						// Insert, then trim: with 199 items the insert makes 200, which meets the
						// cap and drops the bottom entry, so this path keeps the view at 199.
						if (FilteredSplitResults.Count >= MAX_ITEMS)
						{
							FilteredSplitResults.RemoveAt(FilteredSplitResults.Count - 1);
						}
          }
				}
				catch (Exception ex)
				{
					// Exceptions are logged and not rethrown, so they never reach the service that
					// invoked the callback.
					_logger?.Log(MethodInfo.GetCurrentMethod(), ex);
				}
			}
		}

    private bool PassesFilters(SplitResult splitResult)
    {
      // Example: with filters "Radio 1", "*" and "H21", a result at split point "RADIO 1" in
      // category "h21" passes on any leg; if any filter is still null, the result is rejected.
      bool splitPointFilter = (!string.IsNullOrWhiteSpace(_splitPointFilter) &&
                               (_splitPointFilter == "*" || splitResult.SplitPointName.Equals(_splitPointFilter, StringComparison.InvariantCultureIgnoreCase)));
      bool legFilter = (!string.IsNullOrWhiteSpace(_legFilter) &&
                               (_legFilter == "*" || splitResult.LegName.Equals(_legFilter, StringComparison.InvariantCultureIgnoreCase)));
      bool categoryFilter = (!string.IsNullOrWhiteSpace(_categoryFilter) &&
                               (_categoryFilter == "*" || splitResult.Category.Equals(_categoryFilter, StringComparison.InvariantCultureIgnoreCase)));

      return (splitPointFilter && legFilter && categoryFilter);
    }

    private void NewFilter(SplitResult.SplitResultFilterTypes filterType, string filter)
    {
      lock (_lockObject)
      {
        switch (filterType)
        {
          case SplitResult.SplitResultFilterTypes.SplitPoint:
            _splitPointFilter = filter;
            break;
          case SplitResult.SplitResultFilterTypes.Leg:
            _legFilter = filter;
            break;
          case SplitResult.SplitResultFilterTypes.Category:
            _categoryFilter = filter;
            break;
        }
        // The view has to be rebuilt from _allSplitResults because results rejected under the old
        // filter may pass the new one.
        ApplyFilters();
      }
    }

    private void Clear()
		{
			lock (_lockObject)
			{ 
				_allSplitResults.Clear();
				FilteredSplitResults.Clear();
			}
		}

    private void SavedResults(IEnumerable<SplitResult> savedResults)
    {
      lock (_lockObject)
      {
        _allSplitResults.AddRange(savedResults);
      }
    }

    private void ApplyFilters()
    {
      try
      {
        // The view is cleared first, so it stays empty when the guard below returns.
        FilteredSplitResults.Clear();

        if (string.IsNullOrWhiteSpace(_splitPointFilter) || string.IsNullOrWhiteSpace(_legFilter) || string.IsNullOrWhiteSpace(_categoryFilter))
        {
          return; // no valid filter in use
        }

        // Narrowing runs in order: split point, then leg, then category, each stage copying the
        // matches from the previous list.
        List<SplitResult> resultsWithCorrectSplitPointName = new List<SplitResult>();
        if (string.IsNullOrWhiteSpace(_splitPointFilter))
        {
          resultsWithCorrectSplitPointName.AddRange(_allSplitResults);
        }
        else if (_splitPointFilter == "*")
        {
          resultsWithCorrectSplitPointName.AddRange(_allSplitResults);
        }
        else
        {
          List<SplitResult> forSplitPoint = _allSplitResults.Where(result => result.SplitPointName.Equals(_splitPointFilter, StringComparison.InvariantCultureIgnoreCase)).ToList();
          foreach (SplitResult splitResult in forSplitPoint)
          {
            resultsWithCorrectSplitPointName.Add(splitResult);
          }
        }

        List<SplitResult> resultsWithCorrectLegName = new List<SplitResult>();
        if (string.IsNullOrWhiteSpace(_legFilter))
        {
          resultsWithCorrectLegName.AddRange(resultsWithCorrectSplitPointName);
        }
        else if (_legFilter == "*")
        {
          resultsWithCorrectLegName.AddRange(resultsWithCorrectSplitPointName);
        }
        else
        {
          List<SplitResult> forLegname = resultsWithCorrectSplitPointName.Where(result => result.LegName.Equals(_legFilter, StringComparison.InvariantCultureIgnoreCase)).ToList();
          foreach (SplitResult splitResult in forLegname)
          {
            resultsWithCorrectLegName.Add(splitResult);
          }
        }

        List<SplitResult> resultsWithCorrectCategoryName = new List<SplitResult>();
        if (string.IsNullOrWhiteSpace(_categoryFilter))
        {
          resultsWithCorrectCategoryName.AddRange(resultsWithCorrectLegName);
        }
        else if (_categoryFilter == "*")
        {
          resultsWithCorrectCategoryName.AddRange(resultsWithCorrectLegName);
        }
        else
        {
          List<SplitResult> forCategory = resultsWithCorrectLegName.Where(result => result.Category.Equals(_categoryFilter, StringComparison.InvariantCultureIgnoreCase)).ToList();
          foreach (SplitResult splitResult in forCategory)
          {
            resultsWithCorrectCategoryName.Add(splitResult);
          }
        }

        // Sorting by TimeStamp rather than by arrival order puts saved and live results into one
        // newest-first order; the loop stops once MAX_ITEMS are shown.
        IEnumerable<SplitResult> sortedResults = resultsWithCorrectCategoryName.OrderByDescending(result => result.TimeStamp);
        foreach (SplitResult res in sortedResults)
        {
          if (FilteredSplitResults.Count >= MAX_ITEMS)
          {
            break;
          }

          FilteredSplitResults.Add(res);
        }
      }
      catch (Exception ex)
      {
        _logger?.Log(MethodInfo.GetCurrentMethod(), ex);
      }
    }
  }
}
