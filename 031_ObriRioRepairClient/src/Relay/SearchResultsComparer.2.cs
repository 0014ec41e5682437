/*
 * Sorts relay persons for search results by category name, then team, then leg number, using each
 * later key only when all earlier keys tie.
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
            int compCategory = CompareCategory(x, y);
            if (compCategory == 0)
            {
                int compTeam = CompareTeam(x, y);
                if (compTeam == 0)
                {
                    int compLeg = CompareLeg(x, y);
                    return compLeg;
                }
                return compTeam;
            }
            return compCategory;
        }

        private int CompareCategory(RelayPerson x, RelayPerson y)
        {
            return x.Category.Name.CompareTo(y.Category.Name);
        }

        private int CompareTeam(RelayPerson x, RelayPerson y)
        {
            if (x.Team.ClubName == y.Team.ClubName)
            {
                if (x.Team.TeamNo == y.Team.TeamNo)
                {
                    // CompNo breaks ties only when club name and team number both match. For
                    // example, teams with TeamNo 1 and 2 from the same club order by TeamNo alone.
                    return x.Team.CompNo.CompareTo(y.Team.CompNo);
                }
                return x.Team.TeamNo.CompareTo(y.Team.TeamNo);
            }
            return x.Team.ClubName.CompareTo(y.Team.ClubName);
        }

        private int CompareLeg(RelayPerson x, RelayPerson y)
        {
            // This is the last key, so two people with the same category, team and leg number
            // compare as equal.
            return x.Leg.LegNo.CompareTo(y.Leg.LegNo);
        }
    }
}
