/*
 * What AnnouncerControl asks of its multi-competitor follower (CompetitorFollower): start and stop
 * following persons, and pass on every new category print.
 */
using System.Collections.Generic;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;

namespace ObriRio.AnnouncerClient
{
    public interface ICompetitorFollower
    {
        void NewResults(CategoryPrints cp);
        void Follow(List<Person> persons, CategoryPrints cp);
        void StopFollowing(int personId);
        void StopAll();
    }
}
