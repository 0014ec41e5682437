/*
 * Turns per-course result lists of boys and girls into team totals. CalculatePoints may first load
 * a CompNo-to-team map, then groups each gender by course, sorts each course by result, ranks
 * equal times with a shared place, turns each place into points with GetPoints, and hands each
 * person to a Team keyed by team name. Each Team keeps at most four boys and four girls and
 * recomputes its total after every accepted addition. TeamResults and the team dictionary are
 * rebuilt on each call, so only the latest call's standings remain.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.GoldenCompass
{
    public class PointsCalculator
    {
        /// <summary>
        /// Collects a team's score from up to four boys and four girls, with Points rebuilt from
        /// the member lists whenever someone is accepted.
        /// </summary>
        public class Team
        {
            class PointPerson
            {
                public Person Person { get; private set; }
                public int Points { get; private set; }

                public PointPerson(Person p, int points)
                {
                    Person = p;
                    Points = points;
                }
            }
            public string Name { get; private set; }
            public int Points { get; private set; }
            List<PointPerson> boys;
            List<PointPerson> girls;

            public Team(string name)
            {
                Name = name;
                boys = new List<PointPerson>();
                girls = new List<PointPerson>();
            }

            /// <summary>
            /// Returns without changing Points if that gender's list already holds four, if
            /// teamName differs from Name, or if a member with the same Id is already listed;
            /// places go to whoever arrives first, not to the highest scorers.
            /// </summary>
            public void AddPerson(Person p, string teamName, int points, bool boy)
            {
                if (boy)
                {
                    if (boys.Count >= 4 || teamName != Name)
                        return;
#region exists
                    foreach (PointPerson pp in boys)
                    {
                        if (pp.Person.Id == p.Id)
                            return;
                    }
#endregion exists
                    boys.Add(new PointPerson(p, points));
                }
                else
                {
                    if (girls.Count >= 4 || teamName != Name)
                        return;
#region exists
                    foreach (PointPerson pp in girls)
                    {
                        if (pp.Person.Id == p.Id)
                            return;
                    }
#endregion exists
                    girls.Add(new PointPerson(p, points));
                }

                CalculatePoints();
            }

            private void CalculatePoints()
            {
                Points = 0;
                CalculatePoints(boys);
                CalculatePoints(girls);
            }

            private void CalculatePoints(List<PointPerson> list)
            {
                // Starts at 50, the highest score GetPoints can give, so it ends as the lowest
                // score in the list.
                int minPoints = 50;
                int add = 0;
                foreach (PointPerson pp in list)
                {
                    Points += pp.Points;
                    add++;

                    if (minPoints > pp.Points)
                        minPoints = pp.Points;
                }
                // A full list counts only its best three: for 50, 40, 35 and 32 the total is 157
                // minus 32, which is 125; with fewer than four members every score counts.
                if (add == 4)
                    Points -= minPoints;
            }
        }
        private Dictionary<int, string> _teamNameOfCompNo;

        private Dictionary<string, Team> teams;
        public List<Team> TeamResults { get; private set; }

        public PointsCalculator()
        {
            TeamResults = new List<Team>();
            teams = new Dictionary<string, Team>();
        }

        public void CalculatePoints
            (
                List<Person> boys,
                List<Person> girls,
                string filePath,
                ILogProvider log
            )
        {
            // A blank path leaves _teamNameOfCompNo as it was, so a map from an earlier call stays
            // in use; while it is null, teams come from each person's Club.
            if (!string.IsNullOrWhiteSpace(filePath))
                _teamNameOfCompNo = TeamsReader.ReadAndCreateTeamsFromFile(filePath, log);

            List<List<Person>> boysSortedByResultTime = GetTimeSortedLists(boys);
            List<List<Person>> girlsSortedByResultTime = GetTimeSortedLists(girls);
            CalculatePoints(boysSortedByResultTime, girlsSortedByResultTime);
        }

        /// <summary>
        /// Groups people by CourseId, dropping any with CourseId below 1, and sorts each course
        /// with TimeSorter so status-1 finishers lead by ascending ResultTime.
        /// </summary>
        private List<List<Person>> GetTimeSortedLists(List<Person> persons)
        {
            Dictionary<int, List<Person>> courseSorted = new Dictionary<int, List<Person>>();
            foreach (Person p in persons)
            {
                if (p.CourseId < 1)
                    continue;

                if (courseSorted.ContainsKey(p.CourseId))
                    courseSorted[p.CourseId].Add(p);
                else
                {
                    List<Person> list = new List<Person>();
                    list.Add(p);
                    courseSorted.Add(p.CourseId, list);
                }
            }

            List<List<Person>> ret = new List<List<Person>>();
            foreach (List<Person> list in courseSorted.Values)
            {
                list.Sort(new TimeSorter());
                ret.Add(list);
            }
            return ret;
        }

		private void CalculatePoints(List<List<Person>> boysSortedByResultTime, List<List<Person>> girlsSortedByResultTime)
		{
            // Cleared first so teams from a previous call don't carry over.
            TeamResults.Clear();
            teams.Clear();

			// All boys' courses run before any girls', and this order decides who fills each
			// team's four places.
			foreach (List<Person> list in boysSortedByResultTime)
			{
				CalculatePoints(list, true);
			}
			foreach (List<Person> list in girlsSortedByResultTime)
			{
				CalculatePoints(list, false);
			}

            TeamResults.AddRange(teams.Values);

            TeamResults.Sort(new TeamSorter());
		}

		/// <summary>
		/// Gives equal times a shared place and skips the places after it: times 100, 100, 120 give
		/// places 1, 1, 3 and points 50, 50, 35; position is one more than the count of people
		/// seen, and posToShow is the place being awarded.
		/// </summary>
		private void CalculatePoints(List<Person> personsSortedByResultTime, bool isBoy)
		{
			int position = 1;
			int posToShow = 1;
			int resTime = 0;
			foreach (Person p in personsSortedByResultTime)
			{
				if (resTime == 0)
				{
					resTime = p.ResultTime;
					position++;
				}
				else if (resTime == p.ResultTime)
				{
					position++;
				}
				else
				{
					resTime = p.ResultTime;
					posToShow = position;
					position++;
				}
				// People whose CheckingStatus isn't 1 get 0 points here but are still offered to
				// their team.
				AddPoints(p, GetPoints(posToShow, p.CheckingStatus), isBoy);
			}
		}

		/// <summary>
		/// Creates the team the first time its name appears; AddPerson gets the same name, so its
		/// name check passes.
		/// </summary>
		private void AddPoints(Person p, int points, bool isBoy)
		{
            string team = GetTeam(p);
            if (teams.ContainsKey(team))
                teams[team].AddPerson(p, team, points, isBoy);
            else
            {
                Team t = new Team(team);
                t.AddPerson(p, team, points, isBoy);
                teams.Add(team, t);
            }
		}

        /// <summary>
        /// With a map loaded, a CompNo missing from it goes to one fixed fallback team name, not to
        /// the club.
        /// </summary>
        private string GetTeam(Person p)
        {
            if (_teamNameOfCompNo == null)
                return p.Club;

            if (_teamNameOfCompNo.ContainsKey(p.CompNo))
                return _teamNameOfCompNo[p.CompNo];

            return "ei joukkuetta";
        }
		
		/// <summary>
		/// Only CheckingStatus 1 scores. Places 1 to 4 give 50, 40, 35 and 32; from place 5 the
		/// score is 34 minus the place, so place 5 gives 29 and place 34 or later gives 0.
		/// </summary>
		public int GetPoints(int position, int checkingStatus)
		{
			if(checkingStatus != 1)
				return 0;

			switch(position)
			{
				case 1:
					return 50;
				case 2:
					return 40;
				case 3:
					return 35;
				case 4:
					return 32;
				default:
					int p = 34 - position;
					if(p < 0)
						p = 0;
					return p;
			}
		}
	}
}
