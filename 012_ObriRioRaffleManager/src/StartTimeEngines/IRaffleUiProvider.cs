/*
 * UI-side counterpart to the raffle content provider: it shows a raffled order or an error and
 * returns a ContinueRaffle value. Here every argument is required.
 */
using ObriRio.DataAccessLayer;
using System.Collections.Generic;

namespace ObriRio.RaffleManager.StartTimeEngines
{
    public interface IRaffleUiProvider
    {
        RaffleBase.ContinueRaffle ShowRaffleOrderChangeForm(List<Person> raffledOrder, Category category, SubCategory subCat, bool lastCategory, bool hotGroup, Course course, int fixedStartIndex, int fixedEndIndex);
        RaffleBase.ContinueRaffle ShowError(RaffleBase.RaffleErrors error, Category category, bool lastCategory, System.Exception ex);

        void Complete();
    }
}
