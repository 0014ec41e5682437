/*
 * Defines the contract between a bib-number engine and the provider that supplies persons and
 * categories, asks the user about errors, and saves.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObriRio.DataAccessLayer;

namespace ObriRio.RaffleManager.CompNumberEngines {
    public interface ICompNoEngine {
        Task StartAsync(ICompNoContentProvider contentProvider);
    }

    /// <summary>
    /// StartAsync in RunningOrderEngine calls these in order: persons, categories, per-category
    /// persons, optional ContinueEvenWithErrors, then Save and Complete, or Error on an exception.
    /// </summary>
    public interface ICompNoContentProvider {
        IEnumerable<Person> GetAllPersons();
        IEnumerable<Category> GetSelectedCategories();
        IEnumerable<Person> GetPersonsForCategory(Category cat, bool getPersonsFromAllDays);
        /// <summary>
        /// Returning false ends the run without saving.
        /// </summary>
        bool ContinueEvenWithErrors(string foundErrors);
        void Save(IEnumerable<Person> persons, bool saveToAllDays);
        void Error(Exception ex);
        void Complete();
    }

    /// <summary>
    /// Repeats the provider's user-facing calls.
    /// </summary>
    public interface ICompNoUiProvider {
        void Error(Exception ex);
        bool ContinueEvenWithErrors(string foundErrors);
        void Complete();
    }
}
