/*
 * Ranks individual competitors by result time. The list is sorted with TimeComparer and then
 * walked once. Each person with an ok status (1 or 4) gets a position and a gap to the first ok
 * person; every other person is added without a position. Tied times share a position, and the
 * next distinct time takes its place in the list. For example, times 100, 100, 120 give positions
 * 1, 1, 3 and gaps 0, 0, 20.
 */
using System;
using System.Collections.Generic;
using ObriRio.CalculationManager.Relay;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.CalculationManager.Individual
{
    public class FinalResultsCalculator : RelayResultsCalculatorBase
    {
        ILogProvider _logProvider;

        public FinalResultsCalculator(ILogProvider logProvider)
        {
            _logProvider = logProvider;
        }

        public IEnumerable<PersonFinalResult> CalculateFinalResults(List<Person> persons)
        {
            var preparedPersons = new List<PersonFinalResult>();
            // Sorts the caller's list in place. TimeComparer puts ok statuses ahead of the rest,
            // so the winner is the first ok person met.
            persons.Sort(new TimeComparer());
            int prevPersonPosition = 1;
            int prevPersonTime = 0;
            int positionInList = 1;
            int winnerTime = 0;
            foreach (var person in persons)
            {
                // Persons without an ok status keep Position and BehindBest at their default of 0.
                if (!OkStatus(person))
                {
                    preparedPersons.Add(new PersonFinalResult { Person = person });
                    continue;
                }

                if (prevPersonTime == 0)
                {
                    preparedPersons.Add(new PersonFinalResult { Person = person, Position = prevPersonPosition, BehindBest = 0 });
                    prevPersonTime = person.ResultTime;
                    winnerTime = person.ResultTime;
                    positionInList++;
                }
                else if (person.ResultTime == prevPersonTime)
                {
                    preparedPersons.Add(new PersonFinalResult { Person = person, Position = prevPersonPosition, BehindBest = person.ResultTime - winnerTime });
                    positionInList++;
                }
                else
                {
                    // A new time jumps to the count of ok persons so far plus one, which skips the
                    // places taken by ties.
                    prevPersonPosition = positionInList;
                    prevPersonTime = person.ResultTime;
                    preparedPersons.Add(new PersonFinalResult { Person = person, Position = prevPersonPosition, BehindBest = person.ResultTime - winnerTime });
                    positionInList++;
                }
            }
            return preparedPersons;
        }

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
