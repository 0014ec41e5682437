/*
 * Event arguments carrying a team: CreateEvent also sets the course-refresh flag,
 * CreateTeamChangeEvent leaves UpdateCourses false, and the private constructor makes these
 * factories the only way for other classes to build one.
 */
using System;
using ObriRio.DataAccessLayer;

namespace ObriRio.PreRaceClient.Grids
{
  public class TeamEventArgs : EventArgs
  {
    public static TeamEventArgs CreateEvent(Team team, bool updateCourses)
    {
      TeamEventArgs e = new TeamEventArgs();
      e.Team = team;
      e.UpdateCourses = updateCourses;
      return e;
    }

    public static TeamEventArgs CreateTeamChangeEvent(Team team)
    {
      TeamEventArgs e = new TeamEventArgs();
      e.Team = team;
      return e;
    }

    private TeamEventArgs() { }
    
    public Team Team { get; private set; }

    public bool UpdateCourses { get; private set; }
  }
}
