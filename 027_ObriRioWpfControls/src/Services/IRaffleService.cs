/*
 * Declares what a raffle view model draws on: selectable categories, the persons in a category,
 * the competition type, the ranking's availability and date, and competition numbers not in use.
 * It also handles the exit and execute buttons, with execution reporting back through a callback.
 */
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.WpfControls.ViewModels;
using ObriRio.WpfControls.ModelWrappers;

namespace ObriRio.WpfControls.Services
{
    public interface IRaffleService
    {
        IEnumerable<SelectableCategory> GetCategories();
        IEnumerable<Person> GetPersonsOfCategory(Category cat);
        RaffleViewModel.CompetitionTypes GetCompetitionType();
        void GetRanking(out bool available, out string date);
        void ExitButtonClicked();
        void ExecuteButtonClicked(RaffleViewModel settings, System.Action raffleExecutedCallback);
        IEnumerable<int> GetCompetitionNumbersNotInUse();
        void SaveCompetitionNumbersNotInUse(IEnumerable<int> numbers);
    }
}
