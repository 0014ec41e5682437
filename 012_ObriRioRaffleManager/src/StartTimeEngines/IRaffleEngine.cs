/*
 * Defines contracts for start-time draw engines: an engine with one async entry point, a content
 * provider for categories, courses, persons and ranking points, and a UI side. Draw steps return a
 * ContinueRaffle value from the provider.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObriRio.DataAccessLayer;

namespace ObriRio.RaffleManager.StartTimeEngines {
    public interface IRaffleEngine {
        Task StartAsync(IRaffleContentProvider contentProvider);
    }
    

    public interface IRaffleContentProvider {
        IEnumerable<Category> GetCategories();
        IEnumerable<Person> GetPersonsForCategory(Category cat, bool readTimesForAllDays);
        IEnumerable<int> GetCourseIdsOfSubCategory(SubCategory cat);
        IEnumerable<Person> GetSelectedPersons();
        /// <summary>
        /// Takes the courses already drawn for the subcategory and returns a course paired with its
        /// persons.
        /// </summary>
        Tuple<Course, IEnumerable<Person>> GetPersonsByCourse(SubCategory subCat, IEnumerable<Course> alreadyRaffledCourses);
        /// <summary>
        /// Keys of the returned dictionary are ints paired with double ranking points for the given
        /// persons.
        /// </summary>
        IDictionary<int, double> GetRankingPointsForPersons(IEnumerable<Person> persons);
        int GetCurrentDay();

        /// <summary>
        /// fixedStart and fixedEnd default to -1, and course defaults to null, when a caller passes
        /// none.
        /// </summary>
        RaffleBase.ContinueRaffle RafflobriRio(List<Person> persons, Category cat, SubCategory subCat, bool lastCategory, bool hotGroup = false, Course course = null, int fixedStart = -1, int fixedEnd = -1);
        RaffleBase.ContinueRaffle Error(RaffleBase.RaffleErrors error, Category category, bool lastCategory, Exception ex = null);
        void Save(IEnumerable<Person> results);
        void Complete();
    }
    public interface IRaffleUiProvider {
        /// <summary>
        /// The parameters mirror RafflobriRio, so a provider can pass its call straight through to
        /// this form.
        /// </summary>
        RaffleBase.ContinueRaffle ShowRaffleOrderChangeForm(List<Person> raffledOrder, Category category, SubCategory subCat, bool lastCategory, bool hotGroup, Course course, int fixedStartIndex, int fixedEndIndex);
        /// <summary>
        /// Mirrors the provider's Error call, but the exception must be passed explicitly here.
        /// </summary>
        RaffleBase.ContinueRaffle ShowError(RaffleBase.RaffleErrors error, Category category, bool lastCategory, Exception ex);
        void Complete();
    }
}
