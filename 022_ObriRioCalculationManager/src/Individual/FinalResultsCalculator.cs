/*
 * Turns a list of persons into final results with positions and gaps behind the winner. It sorts
 * the caller's list in place with TimeComparer. Persons that fail OkStatus get an entry with no
 * position.
 */
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.CalculationManager.Relay;
using ObriRio.UtilityClasses;

namespace ObriRio.CalculationManager.Individual
{
	public class FinalResultsCalculator : RelayResultsCalculatorBase
	{
		private ILogProvider _logProvider;

		public FinalResultsCalculator(ILogProvider logProvider)
		{
			_logProvider = logProvider;
		}

		public IEnumerable<PersonFinalResult> CalculateFinalResults(List<Person> persons)
		{
			var list = new List<PersonFinalResult>();
			// Everything after this relies on the sorted order: best times come first and unranked
			// persons go last.
			persons.Sort(new TimeComparer());

			int position = 1;
			int resultTime = 0;
			int index = 1;
			int prevResultTime = 0;

			foreach (var p in persons)
			{
				if (!OkStatus(p))
				{
					list.Add(new PersonFinalResult() { Person = p });
				}
				else 
				{
					// A resultTime of 0 means no ranked person has been seen yet.
					if (resultTime == 0)
					{
						// First result
						list.Add(new PersonFinalResult() { Person = p, Position = position, BehindBest = 0 });
						resultTime = p.ResultTime;
						// prevResultTime is set only here, at the winner's time, so every
						// BehindBest is a gap to the winner.
						prevResultTime = p.ResultTime;
						index++;
					}
					else if (p.ResultTime == resultTime)
					{
						// Same result
						list.Add(new PersonFinalResult() { Person = p, Position = position, BehindBest = p.ResultTime - prevResultTime });
						index++;
					}
					else
					{
						// New result
						position = index;
						resultTime = p.ResultTime;
						list.Add(new PersonFinalResult() { Person = p, Position = position, BehindBest = p.ResultTime - prevResultTime });
						index++;
					}
				}
			}

			return list;
		}


		/// <summary>
		/// Adds a class prefix to the message. Does nothing when no log provider was given.
		/// </summary>
		protected override void Log(string message)
		{
			if (_logProvider != null)
				_logProvider.FireLog("Individual.FinalResultsCalculator::" + message);
		}
	}

	public class PersonFinalResult
	{
		public Person Person { get; set; }
		public int Position { get; set; }
		public int BehindBest { get; set; }
	}
}
