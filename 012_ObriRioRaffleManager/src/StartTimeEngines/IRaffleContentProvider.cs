/*
 * Host contract for a start-time raffle engine. The host serves categories, persons, course ids
 * and ranking points, and reports the current day. It answers raffled orders and errors with a
 * ContinueRaffle value, and it accepts saved results and a completion call.
 */
using ObriRio.DataAccessLayer;
using System;
using System.Collections.Generic;

namespace ObriRio.RaffleManager.StartTimeEngines
{
    public interface IRaffleContentProvider
    {
        IEnumerable<Category> GetCategories();
        IEnumerable<Person> GetPersonsForCategory(Category cat, bool readTimesForAllDays);
        IEnumerable<int> GetCourseIdsOfSubCategory(SubCategory cat);
        IEnumerable<Person> GetSelectedPersons();
        Tuple<Course, IEnumerable<Person>> GetPersonsByCourse(SubCategory subCat, IEnumerable<Course> alreadyRaffledCourses);
        IDictionary<int, Double> GetRankingPointsForPersons(IEnumerable<Person> persons);
        int GetCurrentDay();

        /// <summary>
        /// When left out, the optional arguments mean a non-hot group, no course, and fixed start
        /// and end indices of -1.
        /// </summary>
        RaffleBase.ContinueRaffle RafflobriRio(List<Person> persons, Category cat, SubCategory subCat, bool lastCategory, bool hotGroup = false, Course course = null, int fixedStart = -1, int fixedEnd = -1);
        RaffleBase.ContinueRaffle Error(RaffleBase.RaffleErrors error, Category category, bool lastCategory, System.Exception ex = null);

        void Save(IEnumerable<Person> results);
        void Complete();
    }
}
