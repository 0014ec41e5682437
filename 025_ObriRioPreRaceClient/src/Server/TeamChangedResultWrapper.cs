/*
 * Carries a new result time and checking status for one team in a category. For relay competitions
 * it is passed on to TeamResultsUpdater.UpdateTeamResults.
 */
using System;

namespace ObriRio.PreRaceClient.Server
{
    [Serializable]
    public class TeamChangedResultWrapper
    {
        public int Id { get; set; }
        public int CategoryId { get; set; }
        public int NewResultTime { get; set; }
        public int NewCheckingStatus { get; set; }

        public TeamChangedResultWrapper(int id, int categoryId, int time, int checkingStatus)
        {
            Id = id;
            CategoryId = categoryId;
            NewResultTime = time;
            NewCheckingStatus = checkingStatus;
        }
    }
}
