/*
 * Finds relay competitors in the competition database by category, team competition number, team
 * name, card number, name, penalty, loan card, checking status or missing punch data, and turns
 * each match into a RelayPerson. Each public search first queries PERSON_DAY joined with PERSON,
 * or TEAM, and then widens the set through LEG_PERSON and LEG to reach teams, legs, leg persons
 * and team members. The private GetRelayPersons overloads do the final matching in memory: each
 * person is paired with its leg person, leg and team, and team members, results, category and
 * course are attached. Ids move between queries as comma-separated strings built by the helper
 * methods, and categories and courses are read from the local competition data rather than
 * queried.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.RepairClient.Relay
{
    /// <summary>
    /// Provides functions to find required data from the competition database.
    /// </summary>
    public class SearchEngine
    {
        /// <summary>
        /// Database access object created in the constructor; every query in the class goes through
        /// this one instance.
        /// </summary>
        private CompetitionDatabase db;
        /// <summary>
        /// In-memory categories and courses supplied by the caller, used to attach a category and
        /// course to each result without further queries.
        /// </summary>
        private LocalCompetitionData localDb;

        /// <summary>
        /// Initialise a new instance of the database SearchEngine class.
        /// </summary>
        /// <param name="databaseAddress">The path to the competition database.</param>
        /// <param name="localDb">Local competition data.</param>
        public SearchEngine(string databaseAddress, LocalCompetitionData localDb) 
        {
            db = new CompetitionDatabase(databaseAddress, false);
            this.localDb = localDb;
        }

        /// <summary>
        /// Sought all persons from the specified category.
        /// </summary>
        /// <param name="categoryName">The category.</param>
        /// <param name="includeLegNo">The leg to include.</param>
        /// <param name="includeStatus">The status to include.</param>
        /// <returns>The persons.</returns>
        public List<RelayPerson> SearchWithCategory(string categoryName, string includeLegNo, List<int> includeStatus)
        {
            List<RelayPerson> results = new List<RelayPerson>();
            // Empty or non-numeric leg text resolves to 0, which GetRelayPersons treats as no leg
            // filter.
            int iLegNo = this.ResolveLegNo(includeLegNo);
            // If the name does not match exactly one category of the current competition day, no
            // person query runs and the empty list is returned.
            Category category = this.SearchCategory(categoryName);
            if (category != null)
            {
                string sqlCommand = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, "
                    + "p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE ";
                // Only persons entered in this category on the current competition day are
                // selected; both values are integers formatted straight into the SQL.
                sqlCommand += string.Format("pd.CATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ", category.Id, Database.CurrentCompetitionDay.CompetitionDay);
                Person[] persons = db.GetPersonsBySql(sqlCommand);
                if (persons != null)
                {
                    // The resolved leg number and the status list are passed on, so filtering by
                    // leg and status happens in memory after the relay data is loaded.
                    results = this.GetRelayPersons(persons, iLegNo, includeStatus);
                }
            }
            return results;
        }

        /// <summary>
        /// Sought all persons from all teams with the specified team competition number.
        /// </summary>
        /// <param name="compNo">The competition number.</param>
        /// <param name="includeStatus">The status to include.</param>
        /// <returns>The persons.</returns>
        public List<RelayPerson> SearchWithTeamCompNo(int compNo, List<int> includeStatus)
        {
            List<RelayPerson> results = new List<RelayPerson>();
            // Several teams can share one competition number; each is handled on its own and its
            // persons are appended to the results.
            List<Team> teams = this.db.GetTeamsWithTeamCompNo(compNo);
            if (teams.Count > 0)
            {
                foreach (Team team in teams)
                {
                    List<Person> persons = this.db.GetPersonsOfTeam(team.Id);
                    if (persons.Count > 0)
                    {
                        // Leg persons are found by this team's person ids, and the legs are then
                        // found through those leg persons.
                        List<LegPerson> legPersons = this.GetLegPersons(persons);
                        if (legPersons.Count > 0)
                        {
                            List<Leg> legs = this.GetLegs(legPersons);
                            if (legs.Count > 0)
                            {
                                // Only the current team is offered for matching, so each person
                                // here can only be tied to a leg of this team.
                                List<Team> foundTeams = new List<Team>();
                                foundTeams.Add(team);
                                Dictionary<int, List<Results>> personsResults = this.GetPersonsResults(persons.ToArray());
                                // Team members are gathered for all teams with this competition
                                // number, and this is repeated on every pass of the loop.
                                Dictionary<int, List<Person>> teamPersons = this.GetTeamPersons(teams);

                                // Leg number 0 means persons on every leg are returned.
                                List<RelayPerson> foundPersons = this.GetRelayPersons(persons, foundTeams, legs, legPersons, 0, includeStatus, personsResults, teamPersons);
                                results.AddRange(foundPersons);
                            }
                        }
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Sought all persons from the specified team.
        /// </summary>
        /// <param name="teamName">The name of the team.</param>
        /// <param name="includeLegNo">The leg to include.</param>
        /// <param name="includeStatus">The status to include.</param>
        /// <returns>The persons.</returns>
        public List<RelayPerson> SearchWithTeamName(string teamName, string includeLegNo, List<int> includeStatus)
        {
            List<RelayPerson> results = new List<RelayPerson>();
            // Empty or unparsable leg text gives 0, meaning all legs.
            int legeNo = this.ResolveLegNo(includeLegNo);
            List<Team> teams = new List<Team>();
            int iTeamNo = 0;

            // Check if the team name includes the team number.
            int idx = teamName.Trim().LastIndexOf(" ");
            if (idx > 0 && int.TryParse(teamName.Substring(idx + 1), out iTeamNo))
            {
                string sqlCommand = string.Format(
                    "SELECT * FROM TEAM WHERE LOWER(CLUBNAME) = '{0}' AND TEAMNO = {1}",
                    Utilities.FormatDatabaseString(teamName.Substring(0, idx).ToLower()), iTeamNo);
                teams = this.db.GetTeamsBySql(sqlCommand);
            }

            // When there is no trailing number or the exact search found nothing, the whole text
            // is used as a case-insensitive prefix of the club name, e.g. "club" matches every
            // club name starting with "club".
            if (teams.Count < 1)
            {
                string sqlCommand = string.Format("SELECT * FROM TEAM WHERE LOWER(CLUBNAME) LIKE '{0}%'", Utilities.FormatDatabaseString(teamName.Trim().ToLower()));
                teams = this.db.GetTeamsBySql(sqlCommand);
            }

            if (teams.Count > 0)
            {
                // Legs come back ordered by team and leg number, covering every leg of every
                // matched team.
                List<Leg> legs = this.GetLegs(teams);
                if (legs.Count > 0)
                {
                    List<LegPerson> legPersons = this.GetLegPersons(legs);
                    if (legPersons.Count > 0)
                    {
                        // The persons of all legs of the matched teams are loaded, so a team
                        // search yields whole teams before the leg filter in GetRelayPersons
                        // narrows them.
                        Person[] persons = this.GetPersons(legPersons);
                        if (persons != null)
                        {
                            Dictionary<int, List<Results>> personsResults = this.GetPersonsResults(persons);
                            List<Person> foundPersons = new List<Person>();
                            foundPersons.AddRange(persons);
                            // Team members are built from the same team list, so each result
                            // carries its full team.
                            Dictionary<int, List<Person>> teamPersons = this.GetTeamPersons(teams);
                            results = this.GetRelayPersons(foundPersons, teams, legs, legPersons, legeNo, includeStatus, personsResults, teamPersons);
                        }
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Sought all persons with the specified card number.
        /// </summary>
        /// <param name="card">The card number.</param>
        /// <param name="includeStatus">The status to include.</param>
        /// <returns>The persons.</returns>
        public List<RelayPerson> SearchWithCardNo(int card, List<int> includeStatus)
        {
            List<RelayPerson> results = new List<RelayPerson>();
            // A card number can belong to more than one person; each is expanded into relay data
            // with no leg filter.
            Person[] persons = this.db.GetPersonsWithCardNumber(card);
            if (persons != null)
            {
                results = this.GetRelayPersons(persons, 0, includeStatus);
            }
            return results;
        }

        /// <summary>
        /// Traps all perons with specified (part of) name.
        /// </summary>
        /// <param name="name">The (part of) name.</param>
        /// <param name="includeStatus">The status to include.</param>
        /// <returns>The people.</returns>
        public List<RelayPerson> SearchWithName(string name, List<int> includeStatus)
        {
            List<RelayPerson> results = new List<RelayPerson>();
            string sqlCommand = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, "
                + "p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE ";
            // The trimmed, lowercased text must be a prefix of the lowercased person name, and
            // only entries for the current competition day are taken.
            sqlCommand += string.Format("LOWER(p.NAME) LIKE '{0}%' AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ",
                Utilities.FormatDatabaseString(name.Trim().ToLower()), Database.CurrentCompetitionDay.CompetitionDay);
            Person[] persons = db.GetPersonsBySql(sqlCommand);
            if (persons != null)
            {
                // A null status list means GetRelayPersons keeps every person regardless of
                // checking status.
                results = this.GetRelayPersons(persons, 0, null);
            }
            return results;
        }

        /// <summary>
        /// Sought all persons with penalty count.
        /// </summary>
        /// <returns>The persons.</returns>
        public List<RelayPerson> SearchPenalty()
        {
            List<RelayPerson> results = new List<RelayPerson>();
            string sqlCommand = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, "
                + "p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE ";
            // Any person with a positive penalty count on the current competition day is selected.
            sqlCommand += string.Format("pd.PENALTY_COUNT > 0 AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} ",
                Database.CurrentCompetitionDay.CompetitionDay);
            Person[] persons = db.GetPersonsBySql(sqlCommand);
            if (persons != null)
            {
                // Selection is done entirely in SQL, so no leg or status filter is applied
                // afterwards.
                results = this.GetRelayPersons(persons, 0, null);
            }
            return results;
        }

        /// <summary>
        /// Sought all persons who loaned cards.
        /// </summary>
        /// <returns>The persons.</returns>
        public List<RelayPerson> SearchLoanCards()
        {
            List<RelayPerson> results = new List<RelayPerson>();
            string sqlCommand = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, "
                + "p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE ";
            // A LOANCARD value above zero marks a person for this search, limited to the current
            // competition day.
            sqlCommand += string.Format("pd.LOANCARD > 0 AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} ",
                Database.CurrentCompetitionDay.CompetitionDay);
            Person[] persons = db.GetPersonsBySql(sqlCommand);
            if (persons != null)
            {
                results = this.GetRelayPersons(persons, 0, null);
            }
            return results;
        }

        /// <summary>
        /// Sought all persons with specified status.
        /// </summary>
        /// <param name="includeStatus">The statuses to include.</param>
        /// <returns>The persons.</returns>
        public List<RelayPerson> SearchWithStatus(List<int> includeStatus)
        {
            // The status ids are joined with commas for the SQL IN list, e.g. [1, 3] becomes
            // "1,3".
            string status = "";
            foreach (int statusId in includeStatus)
            {
                if (status == "")
                    status = statusId.ToString();
                else
                    status = status + "," + statusId.ToString();
            }
            List<RelayPerson> results = new List<RelayPerson>();
            string sqlCommand = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, "
                + "p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE ";
            sqlCommand += string.Format(" pd.CHECKINGSTATUS IN ({0}) AND p.ID = pd.PERSON_ID", status);
            Person[] persons = db.GetPersonsBySql(sqlCommand);
            if (persons != null)
            {
                // The status filter is already in the query, so null is passed instead of
                // repeating it in memory.
                results = this.GetRelayPersons(persons, 0, null);
            }
            return results;
        }

        /// <summary>
        /// Sought all persons without any punch data.
        /// </summary>
        /// <param name="foundPersons">The persons matching other criteria.</param>
        /// <returns>The persons.</returns>
        public List<RelayPerson> SearchNoPunchData(List<RelayPerson> foundPersons)
        {
            List<RelayPerson> results = new List<RelayPerson>();
            // When earlier criteria already found persons, the search is limited to their ids;
            // otherwise every person is examined.
            if (foundPersons.Any())
            {
                // A person counts as having no punch data when their id appears nowhere in the
                // PERSONID column of RESULTS.
                string sqlCommand = string.Format(
                "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME "
                    + "FROM PERSON p, PERSON_DAY pd WHERE p.ID in ({0}) AND p.ID NOT IN (SELECT DISTINCT PERSONID FROM RESULTS) AND p.ID = pd.PERSON_ID",
                Utilities.CommaSeparateForSql(foundPersons.Select(p => p.Person.Id)));
                Person[] persons = db.GetPersonsBySql(sqlCommand);
                if (persons != null)
                {
                    results = this.GetRelayPersons(persons, 0, null);
                }
            }
            else
            {
                // With no earlier matches, the same no-results condition is applied to all persons
                // without an id restriction.
                string sqlCommand = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, "
                    + "p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE "
                    + "p.ID NOT IN (SELECT DISTINCT PERSONID FROM RESULTS) AND p.ID = pd.PERSON_ID";
                Person[] persons = db.GetPersonsBySql(sqlCommand);
                if (persons != null)
                {
                    results = this.GetRelayPersons(persons, 0, null);
                }
            }
            return results;
        }

        /// <summary>
        /// Resolves the leg number.
        /// </summary>
        /// <param name="legNo">The leg number as text.</param>
        /// <returns>The leg number.</returns>
        private int ResolveLegNo(string legNo)
        {
            // Empty text and text that does not parse both give 0, e.g. "3" gives 3 and "x" gives
            // 0; a null argument reaches TryParse, which fails, so it also gives 0.
            int iLegNo = 0;
            if (legNo != "")
            {
                if (!int.TryParse(legNo, out iLegNo))
                    iLegNo = 0;
            }
            return iLegNo;
        }

        /// <summary>
        /// Gets relay persons.
        /// </summary>
        /// <param name="persons"></param>
        /// <param name="includeLegNo">Leg No</param>
        /// <param name="includeStatus"></param>
        /// <returns>The relay persons.</returns>
        private List<RelayPerson> GetRelayPersons(Person[] persons, int includeLegNo, List<int> includeStatus)
        {
            // Each stage below stops early on an empty set and returns the empty list, so a person
            // without a team, leg person or leg produces no result.
            List<RelayPerson> results = new List<RelayPerson>();
            
            string personIds;
            // GetTeams also hands back the comma-separated person ids, which are reused for the
            // leg-person and results queries so the list is built only once.
            List<Team> teams = this.GetTeams(persons, out personIds);
            if (teams.Count > 0)
            {
                List<LegPerson> legPersons = this.GetLegPersons(personIds);
                if (legPersons.Count > 0)
                {
                    List<Leg> legs = this.GetLegs(legPersons);
                    if (legs.Count > 0)
                    {
                        // Team members and results are loaded in bulk for all persons before the
                        // per-person matching in the other overload.
                        Dictionary<int, List<Person>> teamPersons = this.GetTeamPersons(teams);
                        Dictionary<int, List<Results>> personsResults = this.GetPersonsResults(personIds);
                        List<Person> foundPersons = new List<Person>();
                        foundPersons.AddRange(persons);
                        results = this.GetRelayPersons(foundPersons, teams, legs, legPersons,
                            includeLegNo, includeStatus, personsResults, teamPersons);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Gets relay persons.
        /// </summary>
        /// <param name="persons"></param>
        /// <param name="teams"></param>
        /// <param name="legs"></param>
        /// <param name="legPersons"></param>
        /// <param name="includeLegNo">Leg No</param>
        /// <param name="includeStatus"></param>
        /// <param name="personsResults"></param>
        /// <param name="teamPersons"></param>
        /// <returns>The relay persons.</returns>
        private List<RelayPerson> GetRelayPersons(List<Person> persons, List<Team> teams, List<Leg> legs,
            List<LegPerson> legPersons, int includeLegNo, List<int> includeStatus,
            Dictionary<int, List<Results>> personsResults, Dictionary<int, List<Person>> teamPersons)
        {
            // Courses are resolved once for all persons, keyed by person id.
            Dictionary<int, Course> courses = this.GetCourses(persons);
            List<RelayPerson> results = new List<RelayPerson>();
            foreach (Person person in persons)
            {
                // A null or empty status list lets every person through; otherwise only listed
                // checking statuses are kept, e.g. [2] keeps persons whose CheckingStatus is 2.
                if (includeStatus != null && includeStatus.Count > 0 && !includeStatus.Contains(person.CheckingStatus))
                    continue;
                Leg leg = null;
                LegPerson lp = null;
                Team team = null;
                Results[] personResults = null;
                // Persons with no stored results get a null results array rather than an empty
                // one.
                if (personsResults.ContainsKey(person.Id))
                {
                    personResults = personsResults[person.Id].ToArray();
                }
                // Only the first leg person belonging to the person is used; the outer loop breaks
                // after it whether or not a leg is found.
                foreach (LegPerson legPerson in legPersons)
                {
                    if (legPerson.PersonId == person.Id)
                    {
                        lp = legPerson;
                        foreach (Leg currentLeg in legs)
                        {
                            if (currentLeg.Id == legPerson.Id)
                            {
                                // When a leg number is requested and this leg has another number,
                                // leg stays null and the person is dropped, e.g. includeLegNo 2
                                // against LegNo 3 skips the person.
                                if (includeLegNo > 0 && includeLegNo != currentLeg.LegNo)
                                {
                                    break;
                                }
                                leg = currentLeg;
                                // The team is looked up among the teams passed in; if it is not
                                // among them, team stays null and the person is dropped.
                                foreach (Team currentTeam in teams)
                                {
                                    if (currentLeg.TeamId == currentTeam.Id)
                                    {
                                        team = currentTeam;
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        break;
                    }
                }
                // A RelayPerson is created only when leg person, leg and team were all found.
                if (leg != null && team != null && lp != null)
                {
                    List<Person> teamMembersOfPerson = new List<Person>();
                    // A team with no recorded members yields an empty member list, not null.
                    if (teamPersons.ContainsKey(team.Id))
                    {
                        teamMembersOfPerson = teamPersons[team.Id];
                    }
                    Category category = null;
                    // Category and course stay null when they are not in the local data.
                    if (this.localDb.categories.ContainsKey(person.CategoryId))
                    {
                        category = this.localDb.categories[person.CategoryId];
                    }
                    Course course = null;
                    if (courses.ContainsKey(person.Id))
                    {
                        course = courses[person.Id];
                    }
                    results.Add(RelayPerson.Create(person, team, leg, lp, teamMembersOfPerson, personResults, category, course));
                }
            }
            return results;
        }

        /// <summary>
        /// Gets category.
        /// </summary>
        /// <param name="categoryName">The category name.</param>
        /// <returns>The category or NULL if none found.</returns>
        private Category SearchCategory(string categoryName)
        {
            Category category = null;
            // The name is compared case-insensitively as a whole, within the current competition
            // day.
            string sqlCommand = string.Format("SELECT * FROM CATEGORY WHERE LOWER(NAME) = '{0}' AND COMPETITION_ID = {1}",
                Utilities.FormatDatabaseString(categoryName.ToLower()), Database.CurrentCompetitionDay.CompetitionDay);
            Category[] categories = db.GetCategoriesBySql(sqlCommand);
            // Zero matches or more than one match both give null, so an ambiguous name finds no
            // category.
            if (categories != null && categories.Length == 1)
            {
                return categories[0];
            }
            return category;
        }

        /// <summary>
        /// Gets all relay leg persons with specified leg.
        /// </summary>
        /// <param name="legs">The legs.</param>
        /// <returns>The relay legs.</returns>
        private List<LegPerson> GetLegPersons(List<Leg> legs)
        {
            // Leg ids are joined with commas, e.g. legs 4 and 7 give "4,7", for the LEG_ID IN
            // list.
            string legIds = "";
            foreach (Leg leg in legs)
            {
                if (legIds == "")
                    legIds = leg.Id.ToString();
                else
                    legIds = legIds + "," + leg.Id.ToString();
            }
            return this.GetLegPersonsWithLegIds(legIds);
        }

        /// <summary>
        /// Gets all relay leg persons with specified person.
        /// </summary>
        /// <param name="persons">The persons.</param>
        /// <returns>The relay legs.</returns>
        private List<LegPerson> GetLegPersons(List<Person> persons)
        {
            // Person ids are joined with commas and passed to the string overload, which searches
            // LEG_PERSON by PERSON_ID.
            string personIds = "";
            foreach (Person person in persons)
            {
                if (personIds == "")
                    personIds = person.Id.ToString();
                else
                    personIds = personIds + "," + person.Id.ToString();
            }
            return this.GetLegPersons(personIds);
        }

        /// <summary>
        /// Gets all relay leg persons with specified leg.
        /// </summary>
        /// <param name="listOfLegIds">The comma separated leg ids.</param>
        /// <returns>The relay legs.</returns>
        private List<LegPerson> GetLegPersonsWithLegIds(string listOfLegIds)
        {
            // The comma-separated ids are inserted directly into the IN clause.
            string sqlCommand = string.Format("SELECT * FROM LEG_PERSON WHERE LEG_ID IN ({0})", listOfLegIds);
            return this.db.GetLegPersonsBySql(sqlCommand);
        }

        /// <summary>
        /// Gets all relay leg persons with specified person.
        /// </summary>
        /// <param name="listOfPersonIds">The comma separated person ids.</param>
        /// <returns>The relay legs.</returns>
        private List<LegPerson> GetLegPersons(string listOfPersonIds)
        {
            // The comma-separated ids are inserted directly into the IN clause, matching leg
            // persons by person.
            string sqlCommand = string.Format("SELECT * FROM LEG_PERSON WHERE PERSON_ID IN ({0})", listOfPersonIds);
            return this.db.GetLegPersonsBySql(sqlCommand);
        }

        /// <summary>
        /// Gets all legs of the specified persons.
        /// </summary>
        /// <param name="legPersons">The legPersons.</param>
        /// <returns>All legs of the specified persons.</returns>
        private List<Leg> GetLegs(List<LegPerson> legPersons)
        {
            // The Id of each leg person is collected into a comma-separated list for the LEG
            // query.
            string legIds = "";
            foreach (LegPerson legPerson in legPersons)
            {
                if (legIds == "")
                    legIds = legPerson.Id.ToString();
                else
                    legIds = legIds + "," + legPerson.Id.ToString();
            }
            // DISTINCT keeps one row per leg even if an id is listed more than once.
            string sqlCommand = string.Format("SELECT DISTINCT * FROM LEG WHERE ID IN ({0})", legIds);
            return this.db.GetLegsBySql(sqlCommand);
        }

        /// <summary>
        /// Gets all legs of the specified team.
        /// </summary>
        /// <param name="teams">The teams.</param>
        /// <returns>All legs of the specified team.</returns>
        private List<Leg> GetLegs(List<Team> teams)
        {
            // Team ids are joined with commas; a team appearing twice in the list only repeats a
            // value inside the IN list.
            string teamIds = "";
            foreach (Team team in teams)
            {
                if (teamIds == "")
                    teamIds = team.Id.ToString();
                else
                    teamIds = teamIds + "," + team.Id.ToString();
            }
            // Ordering by team and then leg number makes GetTeamPersons add members to each team
            // list in leg order.
            string sqlCommand = string.Format("SELECT DISTINCT * FROM LEG WHERE TEAM_ID IN ({0}) ORDER BY TEAM_ID ASC, LEGNO ASC", teamIds);
            return this.db.GetLegsBySql(sqlCommand);
        }

        /// <summary>
        /// Gets specified persons.
        /// </summary>
        /// <param name="legPersons">The legPersons.</param>
        /// <returns>The persons specified.</returns>
        private Person[] GetPersons(List<LegPerson> legPersons)
        {
            // The person id of each leg person is collected into a comma-separated list.
            string personIds = "";
            foreach (LegPerson legPerson in legPersons)
            {
                if (personIds == "")
                    personIds = legPerson.PersonId.ToString();
                else
                    personIds = personIds + "," + legPerson.PersonId.ToString();
            }
            // Each PERSON_DAY row joined with its PERSON row becomes one Person, so the person
            // fields come with the day-specific data.
            string sqlCommand = string.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, "
                + "p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE pd.PERSON_ID = p.ID AND p.ID IN ({0})", personIds);
            return this.db.GetPersonsBySql(sqlCommand);
        }

        /// <summary>
        /// Gets all teams from specified persons.
        /// </summary>
        /// <param name="persons"></param>
        /// <param name="personIds"></param>
        /// <returns>A list of teams.</returns>
        private List<Team> GetTeams(Person[] persons, out string personIds)
        {
            personIds = "";
            foreach (Person person in persons)
            {
                if (personIds == "")
                    personIds = person.Id.ToString();
                else
                    personIds = personIds + "," + person.Id.ToString();
            }
            // Teams are reached through LEG_PERSON and LEG; a team is returned once for each
            // matching leg person, so the list can hold the same team several times.
            string sqlCommand = string.Format("SELECT t.* FROM TEAM t, LEG l, LEG_PERSON lp WHERE lp.PERSON_ID IN ({0}) "
                + "and lp.LEG_ID = l.ID and t.ID = l.TEAM_ID", personIds);
            return this.db.GetTeamsBySql(sqlCommand);
        }

        /// <summary>
        /// Gets all results of the specified persons.
        /// </summary>
        /// <param name="persons"></param>
        /// <returns></returns>
        private Dictionary<int, List<Results>> GetPersonsResults(Person[] persons)
        {
            // The person ids are joined with commas and the lookup goes to the string overload.
            string personIds = "";
            foreach (Person person in persons)
            {
                if (personIds == "")
                    personIds = person.Id.ToString();
                else
                    personIds = personIds + "," + person.Id.ToString();
            }
            return this.GetPersonsResults(personIds);
        }

        /// <summary>
        /// Gets all results of the specified persons.
        /// </summary>
        /// <param name="personIds"></param>
        /// <returns></returns>
        private Dictionary<int, List<Results>> GetPersonsResults(string personIds)
        {
            // The returned dictionary is read by person id in GetRelayPersons.
            return this.db.GetResultsOfPersons(personIds);
        }

        /// <summary>
        /// Gets all persons of the teams.
        /// </summary>
        /// <param name="teams">The list of teams.</param>
        /// <returns>Dictionary with team ids as key and list with persons of that team as value.</returns>
        private Dictionary<int, List<Person>> GetTeamPersons(List<Team> teams)
        {
            // Teams without any leg or without any person on a leg get no key, so callers check
            // ContainsKey before reading.
            Dictionary<int, List<Person>> teamPersons = new Dictionary<int, List<Person>>();
            List<Leg> legs = this.GetLegs(teams);
            if (legs.Count > 0)
            {
                List<LegPerson> legPersons = this.GetLegPersons(legs);
                if (legPersons.Count > 0)
                {
                    Person[] persons = this.GetPersons(legPersons);
                    if (persons != null)
                    {
                        // Dictionary.Add throws if the same person id comes back twice, so each
                        // person must appear once in the query result.
                        Dictionary<int, Person> idPersons = new Dictionary<int, Person>();
                        foreach (Person person in persons)
                        {
                            idPersons.Add(person.Id, person);
                        }
                        // Each leg id is mapped to its person; a leg person whose person was not
                        // loaded is left out, and a repeated leg id would make Add throw.
                        Dictionary<int, Person> legIdPersons = new Dictionary<int, Person>();
                        foreach (LegPerson legPerson in legPersons)
                        {
                            if (idPersons.ContainsKey(legPerson.PersonId))
                                legIdPersons.Add(legPerson.LegId, idPersons[legPerson.PersonId]);
                        }
                        // Legs arrive ordered by team and leg number, so each team's list follows
                        // leg order; a leg with no person is skipped and leaves no gap.
                        foreach (Leg leg in legs)
                        {
                            if (teamPersons.ContainsKey(leg.TeamId))
                            {
                                if (legIdPersons.ContainsKey(leg.Id))
                                    teamPersons[leg.TeamId].Add(legIdPersons[leg.Id]);
                            }
                            else
                            {
                                if (legIdPersons.ContainsKey(leg.Id))
                                {
                                    List<Person> newPersonList = new List<Person>();
                                    newPersonList.Add(legIdPersons[leg.Id]);
                                    teamPersons.Add(leg.TeamId, newPersonList);
                                }
                            }
                        }
                    }
                }
            }
            return teamPersons;
        }

        /// <summary>
        /// Gets the courses of the specified persons.
        /// </summary>
        /// <param name="persons">The list persons.</param>
        /// <returns>Dictionary with person ids as key and the course of that person as value.</returns>
        private Dictionary<int, Course> GetCourses(List<Person> persons)
        {
            Dictionary<int, Course> courses = new Dictionary<int, Course>();
            foreach (Person person in persons)
            {
                // A course set on the person takes priority when it exists in the local data.
                if (person.CourseId > 0 && this.localDb.courses.ContainsKey(person.CourseId))
                {
                    courses.Add(person.Id, this.localDb.courses[person.CourseId]);
                }
                else if (this.localDb.categories.ContainsKey(person.CategoryId))
                {
                    Category category = this.localDb.categories[person.CategoryId];
                    // Without a usable course on the person, the course comes from the first
                    // subcategory of the person's category, and only when that subcategory lists
                    // exactly one course, e.g. CourseId 0 with a course list of [12] gives course
                    // 12 if it is loaded locally.
                    SubCategory subCategory = category.SubCategories.Values[0];
                    if (subCategory.CourseIdList.Count == 1)
                    {
                        if (this.localDb.courses.ContainsKey((int)subCategory.CourseIdList[0]))
                        {
                            courses.Add(person.Id, this.localDb.courses[(int)subCategory.CourseIdList[0]]);
                        }
                    }
                }
            }
            return courses;
        }
    }
}
