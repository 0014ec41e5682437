/*
 * Chooses the competitors whose results the persons follower view shows.
 */
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.WpfControls.Services
{
    public interface IFollowUpResultsService
    {
        bool FollowPersonWithCompNo(int compNo);
        void RemoveFollowUpPerson(int personId);
        IEnumerable<Person> GetPersonsWithName(string name);
        void FollowPerson(Person person);
        void FollowPersonsOfCategory(string category);
        void RemoveAll();
    }
}
