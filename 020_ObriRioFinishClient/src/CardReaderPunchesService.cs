/*
 * Turns a competitor's card punches into PunchInfo rows for a display observer. Each course
 * control is matched in order against the punches that remain, which gives correct, missing or
 * extra rows. The observer set through RegisterDataReceiver is the only output: ShowPunches pushes
 * the list to it and does nothing when none is set. Any exception while matching is logged and
 * produces an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.WpfControls.Models;
using ObriRio.WpfControls.Services;

namespace ObriRio.FinishClient
{
	public class CardReaderPunchesService : ICardReaderPunchesService
	{
		private readonly ILogProvider _logger;
		private Action<IReadOnlyCollection<PunchInfo>> _dataReceivedObserver;

		public CardReaderPunchesService(ILogProvider logger)
		{
			_logger = logger;
		}

		public void RegisterDataReceiver(Action<IReadOnlyCollection<PunchInfo>> dataReceivedObserver)
		{
			_dataReceivedObserver = dataReceivedObserver;
		}

		/// <summary>
		/// Punch data is only pushed to the registered observer and never pulled, so this always
		/// throws.
		/// </summary>
		public IReadOnlyCollection<PunchInfo> GetPunchData() => throw new NotSupportedException();

		public void ShowPunches(CompetitorInfo competitor, LocalCompetitionData localDb)
		{
			if (_dataReceivedObserver != null)
				_dataReceivedObserver(ResolvePunches(competitor, localDb));
		}

		private IReadOnlyCollection<PunchInfo> ResolvePunches(CompetitorInfo competitor, LocalCompetitionData localDb)
		{
			if (competitor is null)
				return new List<PunchInfo>();
			
			try
			{
				// SingleOrDefault throws when two courses share the name; the catch below turns
				// that into a logged empty list.
				Course course = localDb.courses.Values.SingleOrDefault(c => c.Name == competitor.course);
				if (course is null)
					return this.GetResultsWithoutCourse(competitor.GetResults());

				Results[] punches = competitor.GetResults();
				List<PunchInfo> splits = new List<PunchInfo>();

				// foundIndex is where the next search starts, so punches are used up in course
				// order. Example: controls 31, 32, 33 with punches 31, 45, 33 give 31 correct;
				// then 32 missing as X, with foundIndex staying 1; then 33 found at index 2 with
				// 45 before it listed as an extra. Punches after the last matched control are
				// never listed.
				int foundIndex = 0;
				foreach (Controlpoint control in course.ControlPoints.Values)
				{
					int index = GetIndexOfControl(foundIndex, control, punches);
					if (index >= 0)
					{
						AddExtraPunches(foundIndex, index, punches, splits);

						Results result = punches[index];
						splits.Add(
							new PunchInfo
							{
								ControlCode = control.Controlcode,
								PunchCode = result.PunchCode.ToString(),
								Type = PunchInfo.SplitType.TheCorrectOne
							});

						foundIndex = index + 1;
					}
					else
						splits.Add(
							new PunchInfo
							{
								ControlCode = control.Controlcode,
								PunchCode = "X",
								Type = PunchInfo.SplitType.Missing
							});
				}
				return splits;
			}
			catch (Exception ex)
			{
				this._logger.Log(MethodBase.GetCurrentMethod(), ex);
			}
			return new List<PunchInfo>();
		}

		private IReadOnlyCollection<PunchInfo> GetResultsWithoutCourse(Results[] results) =>
			results
				.Select(result =>
					new PunchInfo
					{
						ControlCode = "?",
						PunchCode = result.PunchCode.ToString()
					})
				.ToList();

		/// <summary>
		/// Returns the first punch at or after startIndex whose trimmed code equals any of the
		/// control's accepted codes, compared as text ignoring case, or -1 when none does.
		/// </summary>
		private static int GetIndexOfControl(int startIndex, Controlpoint control, Results[] punches)
		{
			for(int i = startIndex; i < punches.Length; i++)
				if (control.Punchcodes.Cast<int>().Any(code => 
					code.ToString().Equals(punches[i].PunchCode.ToString().Trim(), StringComparison.InvariantCultureIgnoreCase)))
					return i;
			return -1;
		}

		/// <summary>
		/// Lists punches from foundIndex up to but not including index as extras, skipping codes
		/// Utilities.IsZeroCode accepts and code 250.
		/// </summary>
		private static void AddExtraPunches(int foundIndex, int index, Results[] results, IList<PunchInfo> splits)
		{
			for (int i = foundIndex; i < index; i++)
			{
				Results result = results[i];
				if (Utilities.IsZeroCode(result.PunchCode.ToString()))
					continue;

				if (result.PunchCode.ToString() == "250")
					continue;

				splits.Add(
					new PunchInfo
					{
						ControlCode = "-",
						PunchCode = result.PunchCode.ToString(),
						Type = PunchInfo.SplitType.UnknownExtra
					});
			}
		}
	}

}
