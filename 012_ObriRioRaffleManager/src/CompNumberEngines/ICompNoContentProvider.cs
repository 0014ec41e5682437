/*
 * Host contract for a competition-number engine: it supplies persons and selected categories,
 * decides whether to continue despite reported errors, saves results, and receives a failure or a
 * completion call.
 */
using ObriRio.DataAccessLayer;
using System.Collections.Generic;

namespace ObriRio.RaffleManager.CompNumberEngines
{
    public interface ICompNoContentProvider
    {
        IEnumerable<Person> GetAllPersons();
        IEnumerable<Category> GetSelectedCategories();
        IEnumerable<Person> GetPersonsForCategory(Category cat, bool getPersonsFromAllDays);

        bool ContinueEvenWithErrors(string foundErrors);

        void Save(IEnumerable<Person> persons, bool saveToAllDays);

        void Error(System.Exception ex);

        void Complete();
    }
}
