/*
 * Orders teams by Points, highest first, by comparing the second team's points with the first's.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.GoldenCompass
{
    internal class TeamSorter : IComparer<PointsCalculator.Team>
    {
        public int Compare(PointsCalculator.Team t1, PointsCalculator.Team t2)
        {
            return t2.Points.CompareTo(t1.Points);
        }
    }
}
