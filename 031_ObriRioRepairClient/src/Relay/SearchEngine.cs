/*
 * Finds relay runners for a search screen and packages each one with the runner's team, leg,
 * teammates, results, class and course. Each public Search method first narrows down a set of
 * runners, teams or legs with SQL through the competition database. The hits then pass through the
 * shared private GetRelayPersons pipeline, which loads the leg links, legs, teams, teammates and
 * results in batched queries. The final overload joins these lists in memory and applies the
 * leg-number and check-in-status filters. Classes and courses come from the LocalCompetitionData
 * caches supplied at construction, not from the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;

namespace ObriRio.RepairClient.Relay
{
    /// <summary>
    /// Public search methods return an empty list rather than null when nothing matches, so the
    /// caller can bind the result directly.
    /// </summary>
    public class SearchEngine
    {
        /// <summary>
        /// Database access for every query here; it is created once in the constructor and reused
        /// by all searches.
        /// </summary>
        private CompetitionDatabase db = null;
        /// <summary>
        /// In-memory cache whose categories and courses dictionaries resolve a runner's class and
        /// course without further queries.
        /// </summary>
        private LocalCompetitionData localDb;

        public SearchEngine(string databaseAddress, LocalCompetitionData localDb)
        {
            db = new CompetitionDatabase(databaseAddress, false);
            this.localDb = localDb;
        }

        /// <summary>
        /// Looks up the class by exact name, case-insensitive, for the current competition day. It
        /// then lists its runners, keeping those on the requested leg and with an allowed check-in
        /// status. An unknown or ambiguous class name yields an empty list.
        /// </summary>
        public List<RelayPerson> SearchWithCategory(string categoryName, string includeLegNo, List<int> includeStatus)
        {
            List<RelayPerson> foundPersons = new List<RelayPerson>();
            int legNo = ResolveLegNo(includeLegNo);

            Category category = SearchCategory(categoryName);
            if (category != null)
            {
                string sql = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE ";
                // Both ids are numbers formatted into the text, so no string escaping is needed
                // here; the day filter keeps runners from other days out.
                sql += string.Format("pd.CATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ", category.Id, Database.CurrentCompetitionDay.CompetitionDay);

                Person[] persons = db.GetPersonsBySql(sql);
                if (persons != null)
                {
                    foundPersons = GetRelayPersons(persons, legNo, includeStatus);
                }
            }
            return foundPersons;
        }

        /// <summary>
        /// Finds teams by competition number and processes each team on its own. It loads the
        /// team's members, their leg links, legs and results, then joins them with the team.
        /// Results from all matching teams are concatenated in team order.
        /// </summary>
        public List<RelayPerson> SearchWithTeamCompNo(int compNo, string includeLegNo, List<int> includeStatus)
        {
            List<RelayPerson> foundPersons = new List<RelayPerson>();
            int legNo = ResolveLegNo(includeLegNo);
            List<Team> teams = db.GetTeamsWithTeamCompNo(compNo);
            if (teams.Count > 0)
            {
                foreach (Team team in teams)
                {
                    List<Person> persons = db.GetPersonsOfTeam(team.Id);
                    if (persons.Count > 0)
                    {
                        List<LegPerson> legPersons = GetLegPersons(persons);
                        if (legPersons.Count > 0)
                        {
                            List<Leg> legs = GetLegs(legPersons);
                            if (legs.Count > 0)
                            {
                                // The join expects a team list, so the current team is wrapped
                                // alone; this keeps members of one team from being paired with
                                // another team found by the same number.
                                List<Team> tmp = new List<Team>();
                                tmp.Add(team);

                                Dictionary<int, List<Results>> personsResults = GetPersonsResults(persons.ToArray());
                                // Teammates are gathered for every team found, not only the
                                // current one; the join then picks the entry for the runner's own
                                // team.
                                Dictionary<int, List<Person>> teamPersons = GetTeamPersons(teams);

                                List<RelayPerson> persons2 = GetRelayPersons(persons, tmp, legs, legPersons, legNo, includeStatus, personsResults, teamPersons);
                                foundPersons.AddRange(persons2);
                            }
                        }
                    }
                }
            }
            return foundPersons;
        }

        /// <summary>
        /// Searches by team name, first as "club name + team number" and then as a club-name
        /// prefix. From the matched teams it walks down to their legs, the runners on those legs,
        /// and their results.
        /// </summary>
        public List<RelayPerson> SearchWithTeamName(string teamName, string includeLegNo, List<int> includeStatus)
        {
            List<RelayPerson> foundPersons = new List<RelayPerson>();
            int legNo = ResolveLegNo(includeLegNo);
            List<Team> teams = new List<Team>();

            // Example: "Ski Club 2" gives space = 8 and number = 2, so the exact query asks for
            // club "ski club" with TEAMNO 2; "Ski Club" fails the number parse and goes straight
            // to the prefix search.
            int space = teamName.Trim().LastIndexOf(" ");
            int number;
            if (space > 0 && int.TryParse(teamName.Substring(space + 1), out number))
            {
                string sql = string.Format("SELECT * FROM TEAM WHERE LOWER(CLUBNAME) = '{0}' AND TEAMNO = {1}", Utilities.FormatDatabaseString(teamName.Substring(0, space).ToLower()), number);
                teams = db.GetTeamsBySql(sql);
            }
            // Fallback when the name has no trailing number or the exact match found nothing. It
            // uses the whole lowered text as a LIKE prefix, so "ski club 2" then matches only club
            // names starting with that text.
            if (teams.Count < 1)
            {
                string sql = string.Format("SELECT * FROM TEAM WHERE LOWER(CLUBNAME) LIKE '{0}%'", Utilities.FormatDatabaseString(teamName.Trim().ToLower()));
                teams = db.GetTeamsBySql(sql);
            }

            if (teams.Count > 0)
            {
                List<Leg> legs = GetLegs(teams);
                if (legs.Count > 0)
                {
                    List<LegPerson> legPersons = GetLegPersons(legs);
                    if (legPersons.Count > 0)
                    {
                        // GetPersons returns null, not an empty array, when no runner rows come
                        // back; hence the null check.
                        Person[] persons = GetPersons(legPersons);
                        if (persons != null)
                        {
                            Dictionary<int, List<Results>> personsResults = GetPersonsResults(persons);

                            List<Person> persons2 = new List<Person>();
                            persons2.AddRange(persons);

                            Dictionary<int, List<Person>> teamPersons = GetTeamPersons(teams);

                            foundPersons = GetRelayPersons(persons2, teams, legs, legPersons, legNo, includeStatus, personsResults, teamPersons);
                        }
                    }
                }
            }

            return foundPersons;
        }

        /// <summary>
        /// Card-number search; leg number 0 means every leg is accepted, and only the check-in
        /// status filter applies.
        /// </summary>
        public List<RelayPerson> SearchWithCardNo(int card, List<int> includeStatus)
        {
            List<RelayPerson> foundPersons = new List<RelayPerson>();
            Person[] persons = db.GetPersonsWithCardNumber(card);
            if (persons != null)
            {
                foundPersons = GetRelayPersons(persons, 0, includeStatus);
            }
            return foundPersons;
        }

        /// <summary>
        /// Substring match on the runner's name, case-insensitive, limited to the current
        /// competition day; the name is trimmed and escaped through FormatDatabaseString before
        /// going into the LIKE pattern.
        /// </summary>
        public List<RelayPerson> SearchWithName(string name, List<int> includeStatus)
        {
            List<RelayPerson> foundPersons = new List<RelayPerson>();

            string sql = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE ";
            sql += string.Format("LOWER(p.NAME) LIKE '%{0}%' AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ", Utilities.FormatDatabaseString(name.Trim().ToLower()), Database.CurrentCompetitionDay.CompetitionDay);

            Person[] persons = db.GetPersonsBySql(sql);
            if (persons != null)
            {
                foundPersons = GetRelayPersons(persons, 0, includeStatus);
            }

            return foundPersons;
        }

        /// <summary>
        /// Lists every runner of the current day with at least one penalty; the null status list
        /// turns off the check-in filter.
        /// </summary>
        public List<RelayPerson> SearchPenalty()
        {
            List<RelayPerson> foundPersons = new List<RelayPerson>();

            string sql = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE ";
            sql += string.Format("pd.PENALTY_COUNT > 0 AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} ", Database.CurrentCompetitionDay.CompetitionDay);

            Person[] persons = db.GetPersonsBySql(sql);
            if (persons != null)
            {
                foundPersons = GetRelayPersons(persons, 0, null);
            }

            return foundPersons;
        }

        /// <summary>
        /// Lists every runner of the current day flagged with a loaned card, again without any
        /// check-in filter.
        /// </summary>
        public List<RelayPerson> SearchLoanCards()
        {
            List<RelayPerson> foundPersons = new List<RelayPerson>();

            string sql = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE ";
            sql += string.Format("pd.LOANCARD > 0 AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} ", Database.CurrentCompetitionDay.CompetitionDay);

            Person[] persons = db.GetPersonsBySql(sql);
            if (persons != null)
            {
                foundPersons = GetRelayPersons(persons, 0, null);
            }

            return foundPersons;
        }

        /// <summary>
        /// Check-in status search done in SQL rather than in the join, so the join gets null for
        /// status. Unlike the other person searches, this query has no competition-day condition.
        /// </summary>
        public List<RelayPerson> SearchWithStatus(List<int> includeStatus, string includeLegNo)
        {
            int legNo = ResolveLegNo(includeLegNo);
            string status = "";
            // Builds the IN list by hand: statuses [1, 3] become "1,3".
            foreach (int item in includeStatus)
            {
                if (status == "")
                {
                    status = item.ToString();
                }
                else
                {
                    status = status + "," + item.ToString();
                }
            }

            List<RelayPerson> foundPersons = new List<RelayPerson>();
            string sql = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE ";
            sql += string.Format(" pd.CHECKINGSTATUS IN ({0}) AND p.ID = pd.PERSON_ID", status);

            Person[] persons = db.GetPersonsBySql(sql);
            if (persons != null)
            {
                foundPersons = GetRelayPersons(persons, legNo, null);
            }

            return foundPersons;
        }

        /// <summary>
        /// Finds runners with no rows in RESULTS. When earlier search hits are passed in, only
        /// those runners are checked, so the screen can narrow an existing result list. When the
        /// list is empty, the whole database is searched.
        /// </summary>
        public List<RelayPerson> SearchNoPunchData(List<RelayPerson> foundPersons)
        {
            List <RelayPerson> listPersons = new List<RelayPerson>();

            if (foundPersons.Any())
            {
                List<Person> persons = new List<Person>();
                // Ids are split into batches and each batch is queried on its own; the rows found
                // are appended, so one large hit list becomes several IN queries.
                foreach(var batch in foundPersons.Select(p => p.Person.Id).ToMaxFirebirdBatch())
                {
                    string sql = $"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE p.ID in ({string.Join(",", batch)}) AND p.ID NOT IN (SELECT DISTINCT PERSONID FROM RESULTS) AND p.ID = pd.PERSON_ID";
                    Person[] persons2 = db.GetPersonsBySql(sql);
                    if (persons2 != null)
                    {
                        persons.AddRange(persons2);
                    }
                }
                if (persons.Any())
                {
                    listPersons = GetRelayPersons(persons.ToArray(), 0, null);
                }
            }
            else
            {
                string sql = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE p.ID NOT IN (SELECT DISTINCT PERSONID FROM RESULTS) AND p.ID = pd.PERSON_ID";
                Person[] persons = db.GetPersonsBySql(sql);
                if (persons != null)
                {
                    listPersons = GetRelayPersons(persons, 0, null);
                }
            }

            return listPersons;
        }

        /// <summary>
        /// Finds teams by their check-in status and returns all members of those teams. An empty or
        /// null status list returns nothing at once instead of building an empty IN clause.
        /// </summary>
        public List<RelayPerson> SearchWithTeamStatus(List<int> status)
        {
            if (status == null || !status.Any())
            {
                return new List<RelayPerson>();
            }
            var teams = db.GetTeamsBySql(
                $"SELECT * FROM TEAM WHERE CHECKINGSTATUS IN ({string.Join(",", status)})");
            if (teams == null || !teams.Any())
            {
                return new List<RelayPerson>();
            }
            var teamPersons = GetTeamPersons(teams);
            if (teamPersons == null || !teamPersons.Any())
            {
                return new List<RelayPerson>();
            }
            // Every member of the matched teams goes through the join. The new empty list means no
            // runner-level status filter, since the join filters only when the list has entries;
            // leg 0 keeps all legs.
            return GetRelayPersons(
                teamPersons.Values.SelectMany(v => v)
                    .ToArray(), 0,
                new List<int>());
        }

        /// <summary>
        /// Turns the leg-number text from the screen into a number, with 0 meaning "any leg". ""
        /// gives 0, "3" gives 3, and "abc" or null fail TryParse and give 0.
        /// </summary>
        private int ResolveLegNo(string legNo)
        {
            int legNo2 = 0;
            if (legNo != "" && !int.TryParse(legNo, out legNo2))
            {
                legNo2 = 0;
            }
            return legNo2;
        }

        /// <summary>
        /// Shared pipeline for searches that start from runner rows. It finds their teams, their
        /// leg links, the legs of those links, the teammates of those teams and the runners'
        /// results. It hands everything to the join overload. If any stage finds nothing, the
        /// result is an empty list.
        /// </summary>
        private List<RelayPerson> GetRelayPersons(Person[] persons, int includeLegNo, List<int> includeStatus)
        {
            List<RelayPerson> relayPersons = new List<RelayPerson>();

            string personIds = "";
            // Also returns the runner ids as one comma-separated string, which the leg-link and
            // results queries reuse.
            List<Team> teams = GetTeams(persons, out personIds);
            if (teams.Count > 0)
            {
                List<LegPerson> legPersons = GetLegPersons(personIds);
                if (legPersons.Count > 0)
                {
                    List<Leg> legs = GetLegs(legPersons);
                    if (legs.Count > 0)
                    {
                        Dictionary<int, List<Person>> teamPersons = GetTeamPersons(teams);
                        Dictionary<int, List<Results>> personsResults = GetPersonsResults(personIds);
                        List<Person> persons2 = new List<Person>();
                        persons2.AddRange(persons);

                        relayPersons = GetRelayPersons(persons2, teams, legs, legPersons, includeLegNo, includeStatus, personsResults, teamPersons);
                    }
                }
            }
            return relayPersons;
        }

        /// <summary>
        /// In-memory join that makes one RelayPerson per runner. A runner is kept only if its
        /// check-in status passes, a leg link exists, the linked leg passes the leg-number filter
        /// and that leg's team is in the team list. Output order follows the input runner order.
        /// </summary>
        private List<RelayPerson> GetRelayPersons(List<Person> persons, List<Team> teams, List<Leg> legs, List<LegPerson> legPersons, int includeLegNo, List<int> includeStatus, Dictionary<int, List<Results>> personsResults, Dictionary<int, List<Person>> teamPersons)
        {
            // Search for courses
            Dictionary<int, Course> personCourseIds = GetCourses(persons);

            // Collect results
            List<RelayPerson> relayPersons = new List<RelayPerson>();
            foreach (Person person in persons)
            {
                // A null or empty status list accepts every runner; otherwise the runner's
                // CheckingStatus must be listed.
                if (includeStatus != null && includeStatus.Count > 0 && !includeStatus.Contains(person.CheckingStatus))
                {
                    continue;
                }

                Leg foundLeg = null;
                Team foundTeam = null;
                LegPerson foundLegPerson = null;
                Results[] foundResults = null;

                // A runner with no results still qualifies; foundResults simply stays null.
                if (personsResults.ContainsKey(person.Id))
                {
                    foundResults = personsResults[person.Id].ToArray();
                }

                // Only the first leg link of the runner is used; the break below stops the search
                // after it, whether or not its leg passes.
                foreach (LegPerson lp in legPersons)
                {
                    if (lp.PersonId == person.Id)
                    {
                        foundLegPerson = lp;
                        foreach (Leg leg in legs)
                        {
                            // Legs are matched on the link's Id, the same Id that GetLegs used to
                            // load them.
                            if (leg.Id == lp.Id)
                            {
                                // A leg-number mismatch leaves foundLeg null, so the runner is
                                // dropped below. Example: with includeLegNo = 2, a runner on leg 3
                                // is skipped, while includeLegNo = 0 keeps everyone.
                                if (includeLegNo > 0 && includeLegNo != leg.LegNo)
                                {
                                    break;
                                }
                                foundLeg = leg;
                                foreach (Team team in teams)
                                {
                                    if (leg.TeamId == team.Id)
                                    {
                                        foundTeam = team;
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        break;
                    }
                }

                // Runners lacking a leg, team or link are skipped silently rather than returned
                // half-filled.
                if (foundLeg != null && foundTeam != null && foundLegPerson != null)
                {
                    List<Person> persons2 = new List<Person>();
                    // Teammates default to an empty list when the team had no resolvable members.
                    if (teamPersons.ContainsKey(foundTeam.Id))
                    {
                        persons2 = teamPersons[foundTeam.Id];
                    }

                    Category category = null;
                    if (localDb.categories.ContainsKey(person.CategoryId))
                    {
                        category = localDb.categories[person.CategoryId];
                    }

                    Course course = null;
                    if (personCourseIds.ContainsKey(person.Id))
                    {
                        course = personCourseIds[person.Id];
                    }

                    RelayPerson relayPerson = RelayPerson.Create(person, foundTeam, foundLeg, foundLegPerson, persons2, foundResults, category, course);
                    relayPersons.Add(relayPerson);
                }
            }
            return relayPersons;
        }

        /// <summary>
        /// Returns the class only when exactly one row matches; none or several give null, which
        /// makes the class search return nothing.
        /// </summary>
        private Category SearchCategory(string categoryName)
        {
            string sql = string.Format("SELECT * FROM CATEGORY WHERE LOWER(NAME) = '{0}' AND COMPETITION_ID = {1}", Utilities.FormatDatabaseString(categoryName.ToLower()), Database.CurrentCompetitionDay.CompetitionDay);
            var categories = db.GetCategoriesBySql(sql);
            if (categories != null && categories.Length == 1)
            {
                return categories[0];
            }
            return null;
        }

        /// <summary>
        /// Joins leg ids into a comma list, e.g. legs 10 and 11 give "10,11", and loads their
        /// runner links in batches.
        /// </summary>
        private List<LegPerson> GetLegPersons(List<Leg> legs)
        {
            string legIds = "";
            foreach (Leg leg in legs)
            {
                if (legIds == "")
                {
                    legIds = leg.Id.ToString();
                }
                else
                {
                    legIds = legIds + "," + leg.Id.ToString();
                }
            }
            return GetLegPersonsWithLegIds(legIds);
        }

        /// <summary>
        /// Same as above but keyed by runner ids, for searches that start from known team members.
        /// </summary>
        private List<LegPerson> GetLegPersons(List<Person> persons)
        {
            string personIds = "";
            foreach (Person person in persons)
            {
                if (personIds == "")
                {
                    personIds = person.Id.ToString();
                }
                else
                {
                    personIds = personIds + "," + person.Id.ToString();
                }
            }
            return GetLegPersons(personIds);
        }

        /// <summary>
        /// Each batch of leg ids is a separate query; batches that return null or nothing are
        /// skipped, so the result is never null.
        /// </summary>
        private List<LegPerson> GetLegPersonsWithLegIds(string listOfLegIds)
        {
            var foundLegPersons = new List<LegPerson>();
            foreach (var batch in listOfLegIds.ToMaxFirebirdBatch())
            {
                var sql = $"SELECT * FROM LEG_PERSON WHERE LEG_ID IN ({string.Join(",", batch)})";
                var legPersons = db.GetLegPersonsBySql(sql);
                if (legPersons != null && legPersons.Any())
                {
                    foundLegPersons.AddRange(legPersons);
                }
            }
            return foundLegPersons;
        }

        /// <summary>
        /// Runner-id counterpart of the leg-id lookup, with the same batching and the same
        /// empty-list result when nothing matches.
        /// </summary>
        private List<LegPerson> GetLegPersons(string listOfPersonIds)
        {
            var foudnLegPersons = new List<LegPerson>();
            foreach (var batch in listOfPersonIds.ToMaxFirebirdBatch())
            {
                var sql = $"SELECT * FROM LEG_PERSON WHERE PERSON_ID IN ({string.Join(",", batch)})";
                var legPersons = db.GetLegPersonsBySql(sql);
                if (legPersons != null && legPersons.Any())
                {
                    foudnLegPersons.AddRange(legPersons);
                }
            }
            return foudnLegPersons;
        }

        /// <summary>
        /// Loads the legs referenced by the given links, keyed on each link's Id.
        /// </summary>
        private List<Leg> GetLegs(List<LegPerson> legPersons)
        {
            List<Leg> foundLegs = new List<Leg>();
            foreach (var batch in legPersons.Select(l => l.Id).ToMaxFirebirdBatch())
            {
                var sql = $"SELECT DISTINCT * FROM LEG WHERE ID IN ({string.Join(",", batch)})";
                var legs = db.GetLegsBySql(sql);
                if (legs != null && legs.Any())
                {
                    foundLegs.AddRange(legs);
                }
            }
            return foundLegs;
        }

        /// <summary>
        /// Loads all legs of the given teams. Within each batch, rows come back ordered by team and
        /// leg number, which fixes the order in which GetTeamPersons lists teammates.
        /// </summary>
        private List<Leg> GetLegs(List<Team> teams)
        {
            List<Leg> foundLegs = new List<Leg>();
            foreach(var batch in teams.Select(t => t.Id).ToMaxFirebirdBatch())
            {
                var sql = $"SELECT DISTINCT * FROM LEG WHERE TEAM_ID IN ({string.Join(",", batch)}) ORDER BY TEAM_ID ASC, LEGNO ASC";
                var legs = db.GetLegsBySql(sql);
                if (legs != null && legs.Any())
                {
                    foundLegs.AddRange(legs);
                }
            }
            return foundLegs;
        }

        /// <summary>
        /// Loads runner rows for the links' runner ids, joined with their day data. Returns null,
        /// not an empty array, when nothing is found; callers rely on this.
        /// </summary>
        private Person[] GetPersons(List<LegPerson> legPersons)
        {
            List<Person> foundPersons = new List<Person>();
            foreach (var batch in legPersons.Select(l => l.PersonId).ToMaxFirebirdBatch())
            {
                var sql = $"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE pd.PERSON_ID = p.ID AND p.ID IN ({string.Join(",", batch)})";
                var persons = db.GetPersonsBySql(sql);
                if (persons != null && persons.Any())
                {
                    foundPersons.AddRange(persons);
                }
            }
            if (!foundPersons.Any())
            {
                return null;
            }
            return foundPersons.ToArray();
        }

        /// <summary>
        /// Finds the teams of the given runners through their leg links. Teams come back once per
        /// matching link, so a team with several of the runners can appear more than once.
        /// </summary>
        private List<Team> GetTeams(Person[] persons, out string personIds)
        {
            personIds = string.Join(",", persons.Select(p => p.Id));
            List<Team> foundTeams = new List<Team>();
            foreach (var batch in persons.Select(p => p.Id).ToMaxFirebirdBatch())
            {
                var sql = $"SELECT t.* FROM TEAM t, LEG l, LEG_PERSON lp WHERE lp.PERSON_ID IN ({string.Join(",", batch)}) and lp.LEG_ID = l.ID and t.ID = l.TEAM_ID";
                var teams = db.GetTeamsBySql(sql);
                if (teams != null && teams.Any())
                {
                    foundTeams.AddRange(teams);
                }
            }
            return foundTeams;
        }

        /// <summary>
        /// Builds a comma list of runner ids, e.g. "5,8,13", and loads their results keyed by
        /// runner id.
        /// </summary>
        private Dictionary<int, List<Results>> GetPersonsResults(Person[] persons)
        {
            string personIds = "";
            foreach (Person person in persons)
            {
                if (personIds == "")
                {
                    personIds = person.Id.ToString();
                }
                else
                {
                    personIds = personIds + "," + person.Id.ToString();
                }
            }
            return GetPersonsResults(personIds);
        }

        /// <summary>
        /// Thin wrapper so both the array and string callers end at the same database call.
        /// </summary>
        private Dictionary<int, List<Results>> GetPersonsResults(string personIds)
        {
            return db.GetResultsOfPersons(personIds);
        }

        /// <summary>
        /// Maps each team id to its members, found by going from the team's legs to the leg links
        /// and then to the runner rows. A team whose legs have no resolvable runner gets no entry
        /// at all.
        /// </summary>
        private Dictionary<int, List<Person>> GetTeamPersons(List<Team> teams)
        {
            Dictionary<int, List<Person>> teamPersons = new Dictionary<int, List<Person>>();

            List<Leg> allMembers = GetLegs(teams);
            if (allMembers.Count > 0)
            {
                List<LegPerson> allLegPersons = GetLegPersons(allMembers);
                if (allLegPersons.Count > 0)
                {
                    Person[] allMemberPersons = GetPersons(allLegPersons);
                    if (allMemberPersons != null)
                    {
                        Dictionary<int, Person> allPersonsDictionary = new Dictionary<int, Person>();
                        foreach (Person person in allMemberPersons)
                        {
                            // Add throws if the same runner id comes back twice from the runner
                            // query, so each runner is expected once among these rows.
                            allPersonsDictionary.Add(person.Id, person);
                        }

                        // Keyed by leg id, so each leg can hold one runner here; a second link on
                        // the same leg would make Add throw.
                        Dictionary<int, Person> legPersonLeg = new Dictionary<int, Person>();
                        foreach (LegPerson legPerson in allLegPersons)
                        {
                            if (allPersonsDictionary.ContainsKey(legPerson.PersonId))
                            {
                                legPersonLeg.Add(legPerson.LegId, allPersonsDictionary[legPerson.PersonId]);
                            }
                        }

                        // Walks legs in the order GetLegs returned them, so members are added in
                        // leg-number order within each batch.
                        foreach (Leg leg in allMembers)
                        {
                            if (teamPersons.ContainsKey(leg.TeamId))
                            {
                                if (legPersonLeg.ContainsKey(leg.Id))
                                {
                                    teamPersons[leg.TeamId].Add(legPersonLeg[leg.Id]);
                                }
                            }
                            else
                            {
                                if (legPersonLeg.ContainsKey(leg.Id))
                                {
                                    List<Person> tmp = new List<Person>();
                                    tmp.Add(legPersonLeg[leg.Id]);
                                    teamPersons.Add(leg.TeamId, tmp);
                                }
                            }
                        }
                    }
                }
            }

            return teamPersons;
        }

        /// <summary>
        /// Resolves a course per runner. A runner's own course id wins when it is positive and
        /// cached. Otherwise the course of the class's first subcategory is used, but only if that
        /// subcategory has exactly one course. Runners resolved neither way get no entry and
        /// receive a null course.
        /// </summary>
        private Dictionary<int, Course> GetCourses(List<Person> persons)
        {
            Dictionary<int, Course> personCourseIds = new Dictionary<int, Course>();

            foreach (Person person in persons)
            {
                if (person.CourseId > 0 && localDb.courses.ContainsKey(person.CourseId))
                {
                    personCourseIds.Add(person.Id, localDb.courses[person.CourseId]);
                }
                else if (localDb.categories.ContainsKey(person.CategoryId))
                {
                    // The category cache is known to contain the id, but Values[0] also assumes
                    // the class has at least one subcategory.
                    SubCategory child = localDb.categories[person.CategoryId].SubCategories.Values[0];
                    // Several possible courses mean the course can't be chosen from the class
                    // alone, so none is assigned.
                    if (child.CourseIdList.Count == 1 && localDb.courses.ContainsKey((int)child.CourseIdList[0]))
                    {
                        personCourseIds.Add(person.Id, localDb.courses[(int)child.CourseIdList[0]]);
                    }
                }
            }

            return personCourseIds;
        }
    }
}
