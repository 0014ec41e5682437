/*
 * Carries a team's new result time and checking status together with its id and category; the
 * public setters allow the values to be changed after construction.
 */
using System;

namespace ObriRio.PreRaceClient.Server
{
    [Serializable]
    public class TeamChangedResultWrapper
    {
        public int Id{get;set;}
        public int CategoryId{get;set;}
        public int NewResultTime{get;set;}
        public int NewCheckingStatus{get;set;}

        public TeamChangedResultWrapper(int id, int categoryId, int time, int checkingStatus)
        {
            this.Id = id;
            this.CategoryId = categoryId;
            this.NewResultTime = time;
            this.NewCheckingStatus = checkingStatus;
        }
    }
}
