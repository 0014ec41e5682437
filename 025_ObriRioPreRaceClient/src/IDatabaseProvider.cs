/*
 * Declares data access for reading all categories, courses and persons, adding and updating
 * imported persons in batches, looking up strings and counts, and finding or adding control points
 * by code.
 */
using ObriRio.DataAccessLayer;
using System.Collections.Generic;

namespace ObriRio.PreRaceClient
{
    /// <summary>
    /// Common Database functions for ImportPersons engine.
    /// </summary>
    public interface IDatabaseProvider
    {
        void executeIndexMaintenance();

        Category[] GetAllCategories();
        Course[] GetAllCourses();
        Person[] GetAllPersons(int competitionId);

        void AddPersons(List<ImportPerson> persons);

        void UpdatePersons(List<ImportPerson> persons);
        string GetString(string name);

        int GetDays();

        int GetAllPersonsCount();

        Controlpoint GetControlpoint(string controlCode);
        
        void AddControlpoint(Controlpoint controlpoint);
    }
}
