/*
 * Turns per-runner results into team standings. The public CalculatePoints may load a map from
 * competitor number to team name, then groups boys and girls by course and sorts each course with
 * TimeSorter. It gives each runner a tied place and points, and feeds each one into a Team keyed
 * by team name. Each Team keeps up to four boys and four girls and recomputes its total whenever
 * it accepts a runner. TeamResults and the team dictionary are cleared and rebuilt on every run,
 * then sorted by TeamSorter, highest total first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ObriRio.GoldenCompass
{
    public class PointsCalculator
    {
        /// <summary>
        /// Final standings from the last run, highest points first; replaced in place rather than
        /// reallocated.
        /// </summary>
        public List<Team> TeamResults { get; private set; }
        /// <summary>
        /// Null means no usable team file was read, so GetTeam falls back to the runner's club.
        /// </summary>
        private Dictionary<int, String> _teamNameOfCompNo = null;
        /// <summary>
        /// Teams accumulated during one run, keyed by the name GetTeam returns; cleared at the
        /// start of each calculation.
        /// </summary>
        private Dictionary<String, Team> teams = null; 


        public PointsCalculator()
        {
            this.TeamResults = new List<Team>();
            this.teams = new Dictionary<string,Team>();
        }

        public void CalculatePoints(List<DataAccessLayer.Person> boys, List<DataAccessLayer.Person> girls, String filePath, UtilityClasses.ILogProvider log)
        {
            // teams loaded if file exists
            if (!String.IsNullOrWhiteSpace(filePath))
            {
                // Returns null for a file with no data lines or when reading fails before any
                // data, and then clubs are used as teams. The map is only replaced when a path is
                // given.
                _teamNameOfCompNo = TeamsReader.ReadAndCreateTeamsFromFile(filePath, log);
            }

            List<List<DataAccessLayer.Person>> boysGroupsByTime = this.GetTimeSortedLists(boys);
            List<List<DataAccessLayer.Person>> girlsGroupsByTime = this.GetTimeSortedLists(girls);

            // calculate points
            this.CalculatePoints(boysGroupsByTime, girlsGroupsByTime);
        }


        /// <summary>
        /// Builds one list per course, each ordered by TimeSorter, so approved runners come first
        /// by ascending time and unapproved ones trail.
        /// </summary>
        private List<List<DataAccessLayer.Person>> GetTimeSortedLists(List<DataAccessLayer.Person> persons)
        {
            Dictionary<int, List<DataAccessLayer.Person>> sortedByCourse = new Dictionary<int, List<DataAccessLayer.Person>>();

            foreach (DataAccessLayer.Person p in persons)
            {
                // Runners with a course id below 1 are left out entirely, so they neither place
                // nor score.
                if (p.CourseId >= 1)
                {
                    if (sortedByCourse.ContainsKey(p.CourseId))
                    {
                        sortedByCourse[p.CourseId].Add(p);
                    }
                    else
                    {
                        List<DataAccessLayer.Person> t = new List<DataAccessLayer.Person>();
                        t.Add(p);
                        sortedByCourse.Add(p.CourseId, t);
                    }
                }
            }

            // sort by result
            List<List<DataAccessLayer.Person>> persStructure = new List<List<DataAccessLayer.Person>>();
            // The order of the courses is whatever the dictionary yields. Only the order within
            // each course matters for placing.
            foreach (List<DataAccessLayer.Person> l in sortedByCourse.Values)
            {
                l.Sort(new TimeSorter());
                persStructure.Add(l);
            }

            return persStructure;
        }


        private void CalculatePoints(List<List<DataAccessLayer.Person>> boysSortedByResultTime, List<List<DataAccessLayer.Person>> girlsSortedByResultTime)
        {
            TeamResults.Clear();
            this.teams.Clear();

            foreach (List<DataAccessLayer.Person> list in boysSortedByResultTime)
            {
                CalculatePoints(list, true);
            }

            foreach (List<DataAccessLayer.Person> list in girlsSortedByResultTime)
            {
                CalculatePoints(list, false);
            }

            // Teams are added only after every course is scored, because a team's total keeps
            // changing while runners are added.
            this.TeamResults.AddRange(this.teams.Values);

            // sort by points
            this.TeamResults.Sort(new TeamSorter());
        }


        /// <summary>
        /// Gives shared places for equal times: times 100, 100 and 120 yield positions 1, 1 and 3,
        /// worth 50, 50 and 35 points.
        /// </summary>
        private void CalculatePoints(List<DataAccessLayer.Person> personsSortedByResultTime, bool isBoy)
        {            
            int position = 1;                   // first person is in position 1
            int currentPosition = 1;
            // Zero means no time seen yet, which is how the first runner is detected.
            int resultTime = 0;

            foreach (DataAccessLayer.Person person in personsSortedByResultTime)
            {
                if (resultTime == 0)
                {
                    // set first start value and count position to 1
                    resultTime = person.ResultTime;
                    // currentPosition always runs one ahead of the number of runners seen, so it
                    // becomes the place of the next runner with a new, slower time.
                    currentPosition++;
                }
                else
                {
                    // check if last person have same time than this
                    if (resultTime == person.ResultTime)
                    {
                        // last person had same time, calculate position to iterator value
                        currentPosition++;
                    }
                    else
                    {
                        // last person was faster than this person
                        resultTime = person.ResultTime;
                        // Skips the places consumed by a tie: after two runners tied at 1, this
                        // runner gets 3.
                        position = currentPosition;
                        currentPosition++;
                    }
                }

                // Unapproved runners still take a place here, but GetPoints gives them 0.
                this.AddPoints(person, GetPoints(position, person.CheckingStatus), isBoy);
            }
        }


        private void AddPoints(DataAccessLayer.Person p, int points, bool isBoy)
        {
            String team = this.GetTeam(p);
            if (teams.ContainsKey(team))
            {
                // Team.AddPerson may silently reject the runner (full gender slot or repeated Id),
                // so points are not guaranteed to count.
                teams[team].AddPerson(p, team, points, isBoy);
            }
            else
            {
                Team t = new Team(team);
                t.AddPerson(p, team, points, isBoy);
                teams.Add(team, t);
            }
        }


        // get team name by competitor number
        private String GetTeam(DataAccessLayer.Person p)
        {
            if (this._teamNameOfCompNo == null)
            {
                return p.Club;
            }

            if (this._teamNameOfCompNo.ContainsKey(p.CompNo))
            {
                return this._teamNameOfCompNo[p.CompNo];
            }

            // Used when a team file was read but this competitor number is not in it, so all such
            // runners pool into one team.
            return "ei joukkuetta";
        }

        /// <summary>
        /// The scale is 50, 40, 35 and 32 for places 1 to 4, then 34 minus the place: place 5 gives
        /// 29, place 33 gives 1, and place 34 or worse gives 0.
        /// </summary>
        public int GetPoints(int position, int checkingStatus)
        {
            // Any status other than 1 scores nothing, whatever the place.
            if (checkingStatus != 1)
            {
                // no points if not 'ok'
                return 0;
            }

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
                    int sum = 34 - position;
                    if (sum < 0)
                    {
                        sum = 0;
                    }
                    return sum;
            }
        }


        /// <summary>
        /// Pairs a runner with the points earned on their course, so a team can total and drop its
        /// weakest score.
        /// </summary>
        class PointPerson
        {
            public DataAccessLayer.Person Person { get; private set; }
            public int Points { get; private set; }

            public PointPerson(DataAccessLayer.Person p, int points)
            {
                this.Person = p;
                this.Points = points;
            }
        }


        /// <summary>
        /// Holds one team's counted runners and keeps Points current after every accepted addition.
        /// </summary>
        public class Team
        {
            private List<PointPerson> boys = null;
            private List<PointPerson> girls = null;
            public String Name { get; private set; }
            public int Points { get; private set; }

            public Team(String name)
            {
                this.Name = name;
                this.boys = new List<PointPerson>();
                this.girls = new List<PointPerson>();
            }

            /// <summary>
            /// The first four boys and first four girls to arrive are kept, so which runners count
            /// depends on the order the course lists are processed in, not on who scored most. A
            /// runner whose Id is already listed, or whose team name differs from this team's, is
            /// ignored.
            /// </summary>
            public void AddPerson(DataAccessLayer.Person p, String teamName, int points, bool boy)
            {
                if (boy)
                {
                    if (this.boys.Count >= 4 || teamName != this.Name)
                    {
                        return;
                    }
                    else
                    {
                        foreach (PointPerson pp in this.boys)
                        {
                            if (pp.Person.Id == p.Id)
                            {
                                return;
                            }
                        }
                        this.boys.Add(new PointPerson(p, points));
                    }
                }
                else
                {
                    if (this.girls.Count >= 4 || teamName != this.Name)
                    {
                        return;
                    }
                    else
                    {
                        foreach (PointPerson pp in this.girls)
                        {
                            if (pp.Person.Id == p.Id)
                            {
                                return;
                            }
                        }

                        this.girls.Add(new PointPerson(p, points));
                    }
                }

                // Reached only when a runner was actually added. Every rejected path returns
                // earlier, leaving Points unchanged.
                CalculatePoints();
            }


            /// <summary>
            /// Recomputes from scratch rather than adding the new score, because adding a fourth
            /// runner can change which score is dropped.
            /// </summary>
            private void CalculatePoints()
            {
                this.Points = 0;
                CalculatePoints(this.boys);
                CalculatePoints(this.girls);
            }


            private void CalculatePoints(List<PointPerson> list)
            {
                // Starts at 50, the highest score GetPoints can return, so it ends as the lowest
                // score in the list.
                int maxPoints = 50;
                int num = 0;
                foreach(PointPerson pp in list)
                {
                    this.Points += pp.Points;
                    num++;
                    if (maxPoints > pp.Points)
                    {
                        maxPoints = pp.Points;
                    }
                }

                // The weakest score is dropped only when a gender has exactly four runners: 50,
                // 40, 35 and 29 total 125, while three runners keep all their points.
                if (num == 4)
                {
                    this.Points -= maxPoints;
                }
            }
        }
    }

    class TeamSorter : IComparer<PointsCalculator.Team>
    {
        public TeamSorter()
        {

        }

        public int Compare(PointsCalculator.Team t1, PointsCalculator.Team t2)
        {
            // Arguments are swapped to sort in descending order of points. The order of teams with
            // equal points is not defined, since List.Sort is not stable.
            return t2.Points.CompareTo(t1.Points);
        }
    }

    class TimeSorter : IComparer<DataAccessLayer.Person>
    {
        public TimeSorter()
        {

        }

        /// <summary>
        /// Approved runners go before unapproved ones and are ordered by time among themselves. Two
        /// unapproved runners compare equal, so their relative order is arbitrary.
        /// </summary>
        public int Compare(DataAccessLayer.Person p1, DataAccessLayer.Person p2)
        {
            if (p1.CheckingStatus == 1 && p2.CheckingStatus == 1)
            {
                return p1.ResultTime.CompareTo(p2.ResultTime);
            }
            else if (p1.CheckingStatus == 1)
            {
                return -1;
            }
            else if (p2.CheckingStatus == 1)
            {
                return 1;
            }

            return 0;
        }
    }


    static class TeamsReader
    {
        /// <summary>
        /// Each line is one team, with the team name in the first comma-separated field followed by
        /// competitor numbers. Blank fields are dropped by the split, and fields that do not parse
        /// as integers are skipped.
        /// </summary>
        public static Dictionary<int, String> ReadAndCreateTeamsFromFile(String filePath, UtilityClasses.ILogProvider log)
        {
            Dictionary<int, String> teamNameOfCompNo = null;

            try
            {
                using (TextReader tr = new System.IO.StreamReader(filePath))
                {
                    String row;

                    while ((row = tr.ReadLine()) != null)
                    {
                        // read data from row
                        String[] data = row.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        // A line of only commas splits to an empty array and is ignored without
                        // creating the map.
                        if (data != null && data.Length > 0)
                        {
                            // got data, create dictionary if it hasn't been created
                            if (teamNameOfCompNo == null)
                            {
                                // The map exists once any data line is seen, even a line with only
                                // a team name. In that case every runner falls into GetTeam's
                                // fallback team.
                                teamNameOfCompNo = new Dictionary<int, String>();
                            }

                            // read team data from first column and competitor numbers from rest of columns
                            String teamName = "";
                            foreach (String str in data)
                            {
                                if (teamName == "")
                                {
                                    teamName = str;
                                }
                                else
                                {
                                    int compNo;
                                    if(Int32.TryParse(str, out compNo))
                                    {
                                        // A number listed under several teams stays with the first
                                        // team that lists it.
                                        if (!teamNameOfCompNo.ContainsKey(compNo))
                                        {
                                            teamNameOfCompNo.Add(compNo, teamName);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                if (log != null)
                {
                    // On a read error, the map built so far is still returned, or null if no data
                    // line was reached.
                    log.FireLog("GolderCompass::TeamsReader: " + ex.Message);
                }
            }

            return teamNameOfCompNo;
        }
    }
}
