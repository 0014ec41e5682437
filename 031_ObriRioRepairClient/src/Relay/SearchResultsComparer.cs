/*
 * Orders relay runners by category name, then team, then leg number, using each step only when the
 * previous one ties.
 */
using System;
using System.Collections.Generic;

using ObriRio.DataAccessLayer;

namespace ObriRio.RepairClient.Relay
{
    public class SearchResultsComparer : IComparer<RelayPerson>
    {
        public int Compare(RelayPerson x, RelayPerson y)
        {
            // Compare Category Name
            int res = CompareCategory(x, y);

            // If Categories are equal compare teams
            if (res == 0)
                res = CompareTeam(x, y);

            // If Teams are equal compare Leg
            if (res == 0)
                res = CompareLeg(x, y);

            return res;
        }

        private int CompareCategory(RelayPerson x, RelayPerson y)
        {
            return x.Category.Name.CompareTo(y.Category.Name);
        }

        private int CompareTeam(RelayPerson x, RelayPerson y)
        {
            // Within one category, teams sort by club name, then team number, then the team's
            // competition number, so two teams of one club numbered 1 and 2 put team 1 first.
            if (x.Team.ClubName == y.Team.ClubName)
            {
                if (x.Team.TeamNo == y.Team.TeamNo)
                    // same TeamNo
                    return x.Team.CompNo.CompareTo(y.Team.CompNo);
                else
                    // different TeamNo
                    return x.Team.TeamNo.CompareTo(y.Team.TeamNo);
            }
            else
                // different Clubs
                return x.Team.ClubName.CompareTo(y.Team.ClubName);
        }

        private int CompareLeg(RelayPerson x, RelayPerson y)
        {
            // Runners of the same team end up in leg order, so leg 1 comes before leg 2.
            return x.Leg.LegNo.CompareTo(y.Leg.LegNo);
        }
    }
}
