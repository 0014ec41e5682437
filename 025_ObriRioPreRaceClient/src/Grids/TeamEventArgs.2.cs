/*
 * Event data that carries a team and a flag saying whether courses should be updated. Instances
 * come only from the two factory methods, because the constructor is private.
 */
using System;
using ObriRio.DataAccessLayer;

namespace ObriRio.PreRaceClient.Grids
{
    public class TeamEventArgs : EventArgs
    {
        public static TeamEventArgs CreateEvent(Team team, bool updateCourses)
        {
            return new TeamEventArgs
            {
                Team = team,
                UpdateCourses = updateCourses
            };
        }

        /// <summary>
        /// Leaves UpdateCourses at its default of false.
        /// </summary>
        public static TeamEventArgs CreateTeamChangeEvent(Team team)
        {
            return new TeamEventArgs
            {
                Team = team
            };
        }

        private TeamEventArgs()
        {
        }

        public Team Team { get; private set; }

        public bool UpdateCourses { get; private set; }
    }
}
