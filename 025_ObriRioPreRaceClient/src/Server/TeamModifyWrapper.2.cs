/*
 * Holds the edited values of one team, keyed by id and category; note the constructor takes compNo
 * before team and name before country, so argument order differs from property order.
 */
using System;

namespace ObriRio.PreRaceClient.Server
{
    [Serializable]
    public class TeamModifyWrapper
    {
        
        public int Id{get;set;}
        public int CategoryId{get;set;}
        public string Name{get;set;}
        public int Team{get;set;}
        public int CompNo{get;set;}
        public string Country{get;set;}

        public TeamModifyWrapper(int id, int categoryId, int compNo, int team, string name, string country)
        {
            this.Id=id;
            this.CategoryId = categoryId;
            this.CompNo = compNo;
            this.Team = team;
            this.Name = name;
            this.Country = country;
        }
    }
}
