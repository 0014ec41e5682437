/*
 * Gives the raffle view sample categories and competitors at design time, before a host sets the
 * real service. Button actions are not handled.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.WpfControls.ModelWrappers;
using ObriRio.WpfControls.ViewModels;

namespace ObriRio.WpfControls.Services.Mocks
{
    /// <summary>
    /// The getters build their sample data anew on each call, so two enumerations give separate
    /// SelectableCategory and Person objects, not the same instances.
    /// </summary>
    public class MockRaffleService : IRaffleService
    {
        /// <summary>
        /// Three categories sharing one Day; the first already has start times.
        /// </summary>
        public IEnumerable<SelectableCategory> GetCategories()
        {
            // One Day is shared by the three categories of a single enumeration. Enumerating again
            // creates a new Day.
            var day = new Day(1, 1);
            yield return new SelectableCategory(new Category(day) { Name = "H21" }, true);
            yield return new SelectableCategory(new Category(day) { Name = "D21" }, false);
            yield return new SelectableCategory(new Category(day) { Name = "H35" }, false);
        }

        public IEnumerable<Person> GetPersonsOfCategory(Category cat)
        {
            // This Day is separate from the one built in GetCategories, so these persons share no
            // Day object with the sample categories.
            var day = new Day(1, 1);
            yield return new Person(day) { Name = "Laine Ville" };
            yield return new Person(day) { Name = "Korpela Aki" };
        }

        public RaffleViewModel.CompetitionTypes GetCompetitionType()
        {
            // Design-time data is shown as a one-day competition.
            return RaffleViewModel.CompetitionTypes.EOneDay;
        }

        public void GetRanking(out bool available, out string date)
        {
            // No ranking is offered. The date is an empty string rather than null, so bound text
            // stays empty.
            available = false;
            date = string.Empty;
        }

        public void ExitButtonClicked()
        {
            throw new NotImplementedException();
        }

        public void ExecuteButtonClicked(RaffleViewModel settings, Action raffleExecutedCallback)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<int> GetCompetitionNumbersNotInUse()
        {
            // An empty list, so no competition numbers show as free.
            // SaveCompetitionNumbersNotInUse keeps nothing, so the list is empty again on the next
            // call.
            return new List<int>();
        }

        public void SaveCompetitionNumbersNotInUse(IEnumerable<int> numbers)
        {
        }
    }
}
