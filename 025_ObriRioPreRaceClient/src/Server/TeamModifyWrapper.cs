/*
 * Carries new details for one team, matched by Id. UpdateLocalDb copies Name into ClubName, Team
 * into TeamNo, and also Country and CompNo, while CategoryId is not read there.
 */
using System;

namespace ObriRio.PreRaceClient.Server
{
    [Serializable]
    public class TeamModifyWrapper
    {
        public int Id { get; set; }
        public int CategoryId { get; set; }
        public string Name { get; set; }
        public int Team { get; set; }
        public int CompNo { get; set; }
        public string Country { get; set; }

        public TeamModifyWrapper(int id, int categoryId, int compNo, int team, string name, string country)
        {
            Id = id;
            CategoryId = categoryId;
            CompNo = compNo;
            Team = team;
            Name = name;
            Country = country;
        }
    }
}
