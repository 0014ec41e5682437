/*
 * Checks each competition day's setup before the race, writes localized findings to the given
 * StreamWriter, and returns whether anything was found. The public static method loops over the
 * days. For each day it checks categories, then courses and control points, then either team or
 * individual rules for numbers, start times and cards, then missing cards, and, for Danish, the
 * club-match categories. Each finding sets one shared result flag that is never cleared. The data
 * comes from CompetitionDatabase lookups and from SQL over PERSON, PERSON_DAY and TEAM. A private
 * helper tests each course for punch codes that repeat between consecutive controls.
 */
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ObriRio.PreRaceClient
{
    /// <summary>
    /// Used only through its static methods; the private constructor below prevents instances.
    /// </summary>
    class CompetitionDataChecker
    {
        /// <summary>
        /// Pairs a competitor with the team GetTeamOfPerson returned, so the shared-card check can
        /// compare both the teams and the personal details of everyone holding the same card
        /// number.
        /// </summary>
        private class TeamPersonWrapper
        {
            public Person Person { get; set; }
            public Team Team { get; set; }

            public TeamPersonWrapper(Person person, Team team)
            {
                Person = person;
                Team = team;
            }
        }

        /// <summary>
        /// Private, so the class cannot be instantiated from outside and callers go through the
        /// static report method.
        /// </summary>
        private CompetitionDataChecker()
        {
        }

        /// <summary>
        /// Writes a validation report of the competition data. Returns true if errors or problems are found.
        /// </summary>
        /// <param name="db">Reference to the CompetitionDatabase in use.</param>
        /// <param name="sw">The StreamWriter to use for writing out the report.</param>
        /// <param name="language">ILanguageProvider for localizing messages.</param>
        /// <param name="runnerRegisterDb">Reference to a RunnerRegisterDatabase, or null.</param>
        public static bool WriteCompetitionCheckReport(CompetitionDatabase db, StreamWriter sw, ILanguageProvider language, RunnerRegisterDatabase runnerRegisterDb)
        {
            // Set to true by each check that writes a finding and never reset, so the return value
            // reports a problem on any day, not just the last one.
            bool res = false;
            string s;
            // Computed once for the whole competition. It selects the team start checks per
            // category and the team-based number and card checks per day, and it makes the prize
            // check count teams instead of day entries.
            bool teamEvent = (db.GetCompetition().CompetitionType == 3);

            int Days = db.GetDayCount();
            TimeSpan compStartTimestamp = db.GetCompetition().StartTime;

            // Days are numbered from 1 to the count returned by the database. Each day's checks
            // run in full before the next day starts, so findings appear grouped under their day's
            // heading.
            for (int i = 1; i <= Days; i++)
            {
                // Passes the loop index for both day arguments; the resulting CompetitionDay is
                // used as the COMPETITION_ID value in every per-day query below.
                Day oneDay = Day.CreateDay(i, i, null);
                // The day heading is written only when there is more than one day, so a single-day
                // report starts directly with its findings.
                if (Days > 1)
                {
                    sw.WriteLine("");
                    s = string.Format(language.GetString("COMPETITION_DAY.Text"), oneDay.CompetitionDay);
                    sw.WriteLine(s);
                }
                // A null result falls through to the no-categories message below; the same array
                // is reused at the end of the day for the club-match check.
                Category[] cats = db.GetCategoriesOfDay(oneDay);
                if (cats != null)
                {
                    foreach (Category c in cats)
                    {
                        int subCategoryCount = c.SubCategories.Count;
                        bool isOrienteeringDay = false;
                        // With more than one subcategory, the category goes to the multi-event
                        // branches below; with exactly one, it is checked as a team or ordinary
                        // category. With none, the subcategory loop does not run, so no course or
                        // start-time checks are made for it.
                        if (subCategoryCount > 1)
                        {
                            isOrienteeringDay = true;
                        }

                        if (c.PrizeAmount > 0)
                        {
                            // Counts the category's entries on this day. For a team event the
                            // count is replaced by the number of teams in the category, which that
                            // query does not limit to a day. For example, PrizeAmount 5 with 3
                            // entries reports too many prizes, while 5 entries pass.
                            int competitorCount = db.GetCountBySql(String.Format("SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.CATEGORYID = {0} AND pd.COMPETITION_ID = {1}", c.Id, oneDay.CompetitionDay));
                            if (teamEvent)
                            {
                                competitorCount = db.GetCountBySql(String.Format("SELECT COUNT(*) FROM TEAM WHERE CATEGORY_ID = {0}", c.Id));
                            }
                            
                            if (competitorCount < c.PrizeAmount)
                            {
                                s = string.Format(language.GetString("TOO_MANY_PRIZES.Text"), c.Name);
                                sw.Write(s);
                                res = true;
                            }
                        }


                        // Each subcategory is checked for courses, for competitors lacking a
                        // course or subcategory, and for start times; for a single-subcategory
                        // category this loop runs once.
                        for (int i2 = 0; i2 < subCategoryCount; i2++)
                        {
                            SubCategory oneSc = c.SubCategories.Values[i2];
                            int courseCount = oneSc.CourseIdList.Count;
                            // A subcategory without any course is always reported. In multi-event
                            // categories it is named as category-subcategory, so the line points
                            // to the exact part.
                            if (courseCount < 1)
                            {
                                if (isOrienteeringDay)
                                {
                                    s = String.Format(language.GetString("CATEGORY_HAS_NO_COURSE.Text"), c.Name + "-" + oneSc.Name);
                                    sw.Write(s);
                                }
                                else
                                {
                                    s = String.Format(language.GetString("CATEGORY_HAS_NO_COURSE.Text"), c.Name);
                                    sw.Write(s);
                                }
                                res = true;
                            }
                            // Competitors need checking only when a choice exists: several courses
                            // mean each competitor must have been given one, and multi-event
                            // categories can also hold competitors without a subcategory. With one
                            // course and a single subcategory the loop is skipped.
                            if (courseCount > 1 | isOrienteeringDay)
                            {
                                // Fetches every competitor of the whole category for the day, not
                                // only this subcategory, so the filters below pick out the
                                // relevant ones.
                                Person[] pp = db.GetPersonsOfDay(c.Id, "", false, false, oneDay);
                                if (pp != null)
                                {
                                    foreach (Person p in pp)
                                    {
                                        if (isOrienteeringDay)
                                        {
                                            // Only competitors placed in this subcategory are
                                            // checked, and only when it offers more than one
                                            // course; a CourseId below 1 means none was assigned.
                                            if (p.SubCategoryId == oneSc.Id && courseCount > 1 && p.CourseId < 1)
                                            {
                                                s = String.Format(language.GetString("COMPETITOR_HAS_NO_COURSE.Text"), p.ToString());
                                                sw.Write(s);
                                                res = true;
                                            }
                                            // The competitor list is the same on every pass of the
                                            // subcategory loop. Limiting this check to the first
                                            // pass reports each competitor without a subcategory
                                            // once, rather than once per subcategory.
                                            if (p.SubCategoryId < 1 && i2 == 0)
                                            {
                                                s = String.Format(language.GetString("COMPETITOR_HAS_NO_SUBCATEGORY.Text"), p.ToString());
                                                sw.Write(s);
                                                res = true;
                                            }
                                        }
                                        else
                                        {
                                            // With a single subcategory every competitor belongs
                                            // to it, so no subcategory filter is needed.
                                            if (courseCount > 1 && p.CourseId < 1)
                                            {
                                                s = String.Format(language.GetString("COMPETITOR_HAS_NO_COURSE.Text"), p.ToString());
                                                sw.Write(s);
                                                res = true;
                                            }
                                        }
                                    }
                                }
                            }
                            if (isOrienteeringDay)
                            {
                                // **** Multi event ****
                                if (c.StartingIntervalTime.Ticks > 0)
                                {
                                    // Self-joins PERSON_DAY to find this day's rows in the
                                    // subcategory whose start time equals that of a different
                                    // person's row in the same subcategory. DISTINCT keeps someone
                                    // who clashes with several others from appearing more than
                                    // once. A non-null result is treated as at least one clash.
                                    string sql = String.Format("SELECT DISTINCT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd , PERSON p2, PERSON_DAY pd2 WHERE pd.STARTTIME = pd2.STARTTIME AND pd.SUBCATEGORYID = {0} AND pd2.SUBCATEGORYID = {0} AND pd.PERSON_ID <> pd2.PERSON_ID AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ORDER BY pd.STARTTIME",
                                              oneSc.Id, oneDay.CompetitionDay);
                                    Person[] pp2 = db.GetPersonsBySql(sql);
                                    if (pp2 != null)
                                    {
                                        res = true;
                                        sw.Write(language.GetString("COMPETITORS_SHOULD_NOT_HAVE_SAME_STARTTIME.Text"));
                                        foreach (Person p in pp2)
                                        {
                                            // Competitors without a start time are left out of the
                                            // listing, although the heading has already been
                                            // written.
                                            if (p.StartTime.HasValue)
                                            {
                                                s = String.Format(language.GetString("STARTTIME.Text"), p.ToString(), p.StartTime.Value.ToString());
                                                sw.Write(s);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // A zero starting interval means a mass start, so every
                                    // competitor of the subcategory on this day should start at
                                    // its FirstStartTime. The query returns those whose start time
                                    // differs, ordered by start time. Rows with a null start time
                                    // do not satisfy the <> comparison, so they are not returned
                                    // here.
                                    string sql = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                            " WHERE pd.SUBCATEGORYID = " + oneSc.Id + " AND pd.STARTTIME <> '" + oneSc.FirstStartTime.ToString() + "'" +
                                            " AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = " + oneDay.CompetitionDay + " ORDER BY pd.STARTTIME";
                                    Person[] pp2 = db.GetPersonsBySql(sql);
                                    if (pp2 != null)
                                    {
                                        res = true;
                                        // Formatting with an empty argument array simply yields
                                        // the localized heading text.
                                        s = String.Format(language.GetString("WRONG_MASS_START_START_TIME.Text"), new String[] { });
                                        sw.Write(s);
                                        foreach (Person p in pp2)
                                        {
                                            if (p.StartTime.HasValue)
                                            {
                                                s = String.Format(language.GetString("STARTTIME.Text"), p.ToString(), p.StartTime.Value.ToString());
                                                sw.Write(s);
                                            }
                                        }
                                    }
                                }
                            }
                            else if (teamEvent)
                            {
                                // **** Team Event ****
                                if (c.StartingIntervalTime.Ticks > 0)
                                {
                                    // Team categories are expected to have a zero starting
                                    // interval; any positive interval is reported, with the
                                    // category itself as the message argument.
                                    res = true;
                                    s = String.Format(language.GetString("CATEGORY_INTERVAL_SHOULD_BE_ZERO.Text"), c);
                                    sw.WriteLine(s);
                                }
                                // A non-empty leg finish end time or relay mass start time on the
                                // category is reported as a value to clear.
                                if (c.s_LegFinishEndTime != "" || c.s_RelayMassStartTime != "")
                                {
                                    sw.WriteLine(String.Format(language.GetString("CLEAR_CATEGORY_VALUES.Text"), c));
                                    res = true;
                                }
                            }
                            else
                            {
                                // **** Ordinary running event ****
                                if (c.StartingIntervalTime.Ticks > 0)
                                {
                                    // The same duplicate start-time test as in the multi-event
                                    // branch, but keyed on the category id because the category
                                    // has a single subcategory.
                                    string sql = "SELECT DISTINCT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd , PERSON p2, PERSON_DAY pd2 WHERE pd.STARTTIME = pd2.STARTTIME AND pd.CATEGORYID = " + c.Id + " AND pd2.CATEGORYID = " + c.Id + " AND pd.PERSON_ID <> pd2.PERSON_ID AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = " + oneDay.CompetitionDay + " ORDER BY pd.STARTTIME";
                                    Person[] pp2 = db.GetPersonsBySql(sql);
                                    if (pp2 != null)
                                    {
                                        res = true;
                                        sw.Write(language.GetString("COMPETITORS_SHOULD_NOT_HAVE_SAME_STARTTIME.Text"));
                                        foreach (Person p in pp2)
                                        {
                                            if (p.StartTime.HasValue)
                                            {
                                                s = String.Format(language.GetString("STARTTIME.Text"), p.ToString(), p.StartTime.Value.ToString());
                                                sw.Write(s);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Mass-start check for a single-subcategory category: the
                                    // expected start is the FirstStartTime of its only
                                    // subcategory, compared with every competitor of the category
                                    // on this day.
                                    string sql = "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                                            " WHERE pd.CATEGORYID = " + c.Id + " AND pd.STARTTIME <> '" + oneSc.FirstStartTime.ToString() + "'" +
                                            " AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = " + oneDay.CompetitionDay + " ORDER BY pd.STARTTIME";
                                    Person[] pp2 = db.GetPersonsBySql(sql);
                                    if (pp2 != null)
                                    {
                                        res = true;
                                        s = String.Format(language.GetString("WRONG_MASS_START_START_TIME.Text"), new String[] { });
                                        sw.Write(s);
                                        foreach (Person p in pp2)
                                        {
                                            if (p.StartTime.HasValue)
                                            {
                                                s = String.Format(language.GetString("STARTTIME.Text"), p.ToString(), p.StartTime.Value.ToString());
                                                sw.Write(s);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    s = String.Format(language.GetString("COMPETITION_HAS_NO_CATEGORIES.Text"), new String[] { });
                    sw.Write(s);
                    res = true;
                }
                // Course checks run once per day, whether or not the day has categories.
                Course[] courses = db.GetCoursesOfDay(oneDay);
                if (courses != null)
                {
                    foreach (Course c in courses)
                    {
                        // A course with no control points is reported and, because of the else-if,
                        // never reaches the punch-code test.
                        if (c.ControlPoints.Count < 1)
                        {
                            s = String.Format(language.GetString("COURSE_HAS_NO_CONTROLPOINT.Text"), c.Name);
                            sw.Write(s);
                            res = true;
                        }
                        else if (CheckCourseForSameConsecutivePunchCodes(c))
                        {
                            s = String.Format(language.GetString("COURSE_WITH_SAME_CONSECUTIVE_PUNCH_CODES.Text"), c.Name);
                            sw.Write(s);
                            res = true;
                        }
                    }
                }
                // Every control point of the day needs at least one punch code; the control is
                // named by its Controlcode.
                Controlpoint[] controlPoints = db.GetAllControlpointsOfDay(oneDay);
                if (controlPoints != null)
                {
                    foreach (Controlpoint o in controlPoints)
                    {
                        if (o.Punchcodes.Count < 1)
                        {
                            s = String.Format(language.GetString("CONTROLPOINT_HAS_NO_PUNCHCODE.Text"), o.Controlcode);
                            sw.Write(s);
                            res = true;
                        }
                    }
                }

                // Reused to hold the result of each person query that follows.
                Person[] pArr = null;

                if (teamEvent)
                {
                    // Neither this query nor the duplicate-number query filters by day, so in a
                    // multi-day report their findings repeat under each day heading.
                    List<Team> teams = db.GetTeamsBySql("SELECT * FROM TEAM WHERE COMPNO < 1");
                    foreach (Team t in teams)
                    {
                        s = String.Format(language.GetString("TEAM_IS_MISSING_COMPNO.Text"), t);
                        sw.WriteLine(s);
                        res = true;
                    }

                    // Pairs each team with every other team that has the same positive number.
                    // Teams without a number are excluded here because the previous query already
                    // reported them.
                    teams = db.GetTeamsBySql("SELECT DISTINCT t1.* FROM TEAM t1, TEAM t2 WHERE t1.COMPNO = t2.COMPNO AND t1.ID <> t2.ID AND t1.COMPNO > 0");
                    if (teams.Count > 0)
                    {
                        s = String.Format(language.GetString("SAME_TEAM_COMPETITION_NUMBERS.Text"), new String[] { });
                        sw.Write(s);
                        foreach (Team p in teams)
                        {
                            // Each team with a duplicated number is listed with that number, in
                            // the order the query returns them.
                            s = String.Format(language.GetString("COMPETITION_NUMBER.Text"), p, p.CompNo);
                            sw.Write(s);
                        }
                        res = true;
                    }

                    // Finds PERSON_DAY rows whose person has a null or empty name, across all
                    // days.
                    Person[] persons = db.GetPersonsBySql("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                            " WHERE pd.PERSON_ID = p.ID AND (p.NAME IS NULL OR p.NAME = '')");
                    if (persons != null)
                    {
                        int totalPersonCount = db.GetCountBySql("SELECT COUNT(*) FROM PERSON");
                        // When the number of unnamed rows equals the total PERSON count, the names
                        // are treated as not yet entered and nothing is reported; otherwise the
                        // teams of the unnamed members are listed. For example, 12 unnamed rows
                        // out of 40 persons lists their teams, while 40 of 40 lists nothing.
                        if (persons.Length != totalPersonCount)
                        {
                            teams = new List<Team>();
                            foreach (Person p in persons)
                            {
                                // A person without a team gets a fixed English error line rather
                                // than a localized one.
                                Team t = db.GetTeamOfPerson(p.Id);
                                if (t == null)
                                {
                                    s = String.Format("ERROR: MISSING TEAM FOR PERSON {0}", p);
                                    sw.WriteLine(s);
                                    res = true;
                                }
                                else if (!teams.Contains(t))
                                {
                                    teams.Add(t);
                                }
                            }
                            if (teams.Count > 0)
                            {
                                s = language.GetString("UNNAMED_MEMBERS.Text");
                                sw.WriteLine(s);

                                foreach (Team t in teams)
                                {
                                    sw.WriteLine(t);
                                }
                                res = true;
                            }
                        }
                    }

                    //SAME LOAN CARD FOR TEAMMEMBER
                    pArr = db.GetPersonsBySql(String.Format("SELECT DISTINCT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        ", PERSON p2, PERSON_DAY pd2 WHERE pd.CARDNO = pd2.CARDNO AND pd.CARDNO > 0 " +
                        "AND pd.PERSON_ID <> pd2.PERSON_ID " +
                        "AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} AND pd2.COMPETITION_ID = {0} " +
                        "ORDER BY pd.COMPNO", oneDay.CompetitionDay));
                    // The query above lists every entry of this day whose positive card number is
                    // shared with a different person's entry on the same day, ordered by
                    // competition number. Sharing alone is allowed for team members, so the
                    // entries are grouped by card and judged below.
                    if (pArr != null)
                    {
                        // Maps each shared card number to every person holding it, together with
                        // that person's team.
                        Dictionary<int, List<TeamPersonWrapper>> loanCardList = new Dictionary<int, List<TeamPersonWrapper>>();
                        foreach (Person p in pArr)
                        {
                            Team t = db.GetTeamOfPerson(p.Id);
                            if (t == null)
                            {
                                s = String.Format("ERROR: MISSING TEAM FOR PERSON {0}", p);
                                sw.WriteLine(s);
                                res = true;
                            }
                            else
                            {
                                // The first holder of a card creates its list and later holders
                                // are appended, so list order follows the query order.
                                if (loanCardList.ContainsKey(p.CardNo))
                                {
                                    loanCardList[p.CardNo].Add(new TeamPersonWrapper(p, t));
                                }
                                else
                                {
                                    List<TeamPersonWrapper> l = new List<TeamPersonWrapper>();
                                    l.Add(new TeamPersonWrapper(p, t));
                                    loanCardList.Add(p.CardNo, l);
                                }
                            }
                        }

                        // Within a card's group, the first entry is the reference. A later entry
                        // in another team, or with a different Name, License, LoanCard or
                        // BirthYear, makes the card a problem. For example, card 500 held by two
                        // entries of team 7 with identical details passes, while a third entry in
                        // team 9 reports card 500 and lists team 9.
                        foreach (int cardNo in loanCardList.Keys)
                        {
                            List<TeamPersonWrapper> l = loanCardList[cardNo];
                            // Zero marks that no team has been seen yet, which relies on real team
                            // ids being non-zero.
                            int firstTeamId = 0;
                            Person firstLoanCardPerson = null;
                            bool foundDifferentTeams = false;
                            bool foundDifferentNames = false;
                            // Collects the teams of the differing entries; the reference entry's
                            // own team is never added by that entry.
                            List<Team> problemTeams = new List<Team>();
                            foreach (TeamPersonWrapper tp in l)
                            {
                                if (firstTeamId == 0)
                                {
                                    firstTeamId = tp.Team.Id;
                                }
                                else if (firstTeamId != tp.Team.Id)
                                {
                                    foundDifferentTeams = true;
                                    if (!problemTeams.Contains(tp.Team))
                                        problemTeams.Add(tp.Team);
                                }

                                if (firstLoanCardPerson == null)
                                {
                                    firstLoanCardPerson = tp.Person;
                                }
                                else if (firstLoanCardPerson.Name != tp.Person.Name || firstLoanCardPerson.License != tp.Person.License ||
                                    firstLoanCardPerson.LoanCard != tp.Person.LoanCard || firstLoanCardPerson.BirthYear != tp.Person.BirthYear)
                                {
                                    foundDifferentNames = true;
                                    if (!problemTeams.Contains(tp.Team))
                                        problemTeams.Add(tp.Team);
                                }
                            }
                            // Writes the card number as the message argument, then each problem
                            // team on its own line.
                            if (foundDifferentTeams | foundDifferentNames)
                            {
                                s = String.Format(language.GetString("SAME_CARD_ERROR.Text"), cardNo);
                                sw.WriteLine(s);
                                res = true;
                                foreach (Team t in problemTeams)
                                {
                                    sw.WriteLine(t);
                                }
                            }
                        }

                    }
                }
                else
                {
                    /// BEGIN NON TEAM COMPETITION CHECK

                    // HAS NO COMPETITION NUMBER
                    pArr = db.GetPersonsBySql(String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                            " WHERE pd.COMPNO < 1 AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0}", oneDay.CompetitionDay));
                    // Lists this day's entries with a competition number below 1 one by one; the
                    // flag is set once for the whole list.
                    if (pArr != null)
                    {
                        foreach (Person p in pArr)
                        {
                            s = String.Format(language.GetString("NO_COMPETITION_NUMBER.Text"), p.ToString());
                            sw.Write(s);
                        }
                        res = true;
                    }

                    //Has no StartTime
                    pArr = db.GetPersonsBySql(String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        " WHERE pd.STARTTIME is null AND pd.COMPETITION_ID = {0} AND p.ID = pd.PERSON_ID", oneDay.CompetitionDay));
                    // Lists this day's entries with no start time; in this branch every individual
                    // competitor must have one.
                    if (pArr != null)
                    {
                        foreach (Person p in pArr)
                        {
                            s = String.Format(language.GetString("COMPETITOR_HAS_NO_STARTTIME.Text"), p.ToString());
                            sw.Write(s);
                        }
                        res = true;
                    }

                    //SAME COMPETITION NUMBER
                    pArr = db.GetPersonsBySql(String.Format("SELECT DISTINCT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        ", PERSON p2, PERSON_DAY pd2 WHERE pd.COMPNO = pd2.COMPNO AND pd.COMPNO > 0 " +
                        "AND pd.PERSON_ID <> pd2.PERSON_ID " +
                        "AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} AND pd2.COMPETITION_ID = {0} " +
                        "ORDER BY pd.COMPNO", oneDay.CompetitionDay));
                    // Lists every entry of this day whose positive competition number is used by a
                    // different person on the same day, ordered by number so clashing entries sit
                    // together.
                    if (pArr != null)
                    {
                        s = String.Format(language.GetString("SAME_COMPETITION_NUMBERS.Text"), new string[] { });
                        sw.Write(s);

                        foreach (Person p in pArr)
                        {
                            s = String.Format(language.GetString("COMPETITION_NUMBER.Text"), p.ToString(), p.CompNo);
                            sw.Write(s);
                        }
                        res = true;
                    }

                    //SAME LOAN CARD
                    pArr = db.GetPersonsBySql(String.Format("SELECT DISTINCT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        ", PERSON p2, PERSON_DAY pd2 WHERE pd.CARDNO = pd2.CARDNO AND pd.CARDNO > 0 " +
                        "AND pd.PERSON_ID <> pd2.PERSON_ID " +
                        "AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} AND pd2.COMPETITION_ID = {0} " +
                        "ORDER BY pd.COMPNO", oneDay.CompetitionDay));
                    // The same self-join on card number: no two persons may share a card on the
                    // same day, so every holder is listed with the number.
                    if (pArr != null)
                    {
                        s = String.Format(language.GetString("SAME_CARD_NUMBERS.Text"), new string[] { });
                        sw.Write(s);

                        foreach (Person p in pArr)
                        {
                            s = String.Format(language.GetString("CARD_NUMBER.Text"), p.ToString(), p.CardNo);
                            sw.Write(s);
                        }
                        res = true;
                    }
                }

                // Has no loan card
                if (db.GetCountBySql(String.Format("SELECT COUNT(*) FROM PERSON_DAY WHERE CARDNO > 0 AND COMPETITION_ID = {0}", oneDay.CompetitionDay)) > 0)
                {
                    // Runs only when the count above finds at least one card on this day, so a day
                    // with no cards assigned yet does not flag every competitor. For example, 0
                    // cards assigned skips the check, while 1 assigned lists everyone with CARDNO
                    // below 1.
                    pArr = db.GetPersonsBySql(String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                            " WHERE pd.CARDNO < 1 AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0}", oneDay.CompetitionDay));
                    if (pArr != null)
                    {
                        s = String.Format(language.GetString("NO_CARD_NUMBER.Text"), new String[] { });
                        sw.Write(s);

                        foreach (Person p in pArr)
                        {
                            // Each name line is written with an explicit CRLF ending.
                            s = String.Format(" - {0}\r\n", p.ToString());
                            sw.Write(s);
                        }
                        res = true;
                    }
                }

                if (runnerRegisterDb != null && runnerRegisterDb.GetPersonsCount() > 0)
                {
                }
                // Runs only when the language provider reports Danish; it checks the whole day's
                // competitors against the categories that count in the club match.
                if (language.GetLanguageCode() == "da")
                {
                    //Check for people whose category does not count in the club match.
                    if (cats != null && cats.Length > 0)
                    {                        
                        // Category ids returned by the club match handler for this day's
                        // categories; any competitor whose CategoryId is not among them is listed.
                        List<int> matchCategories = ObriRio.DanishClubMatch.MatchHandler.GetClubMatchCategoryIds(cats);
                        Person[] persons = db.GetAllPersonsOfDay(oneDay, false);
                            
                        if(persons != null && persons.Length > 0)
                        {
                            // Stays true until the first competitor is listed, so the heading line
                            // is written once and only when there is something to list.
                            bool stopWhile = true;
                            foreach(Person p in persons)
                            {
                                if (matchCategories.Contains(p.CategoryId) == false)
                                {
                                    if (stopWhile == true)
                                    {
                                        stopWhile = false;
                                        sw.Write("Følgende løbere vil ikke tælle med i divisionsmatch resultatet:\r\n");
                                    }
                                    s = string.Format("{0}\r\n", p.ToString());
                                    sw.Write(s);
                                    res = true;
                                }
                            }
                        }
                    }
                }
            }

            // True if any check on any day wrote a finding.
            return res;
        }

        /// <summary>
        /// Returns true when two consecutive control points, in the course's iteration order, share
        /// at least one punch code. Codes {31, 131} followed by {131} return true, while {31},
        /// {32}, {31} return false because only neighbours are compared. A null course or control
        /// list returns false, and any exception, including a failed Cast&lt;int&gt;, is caught and
        /// also yields false.
        /// </summary>
        private static bool CheckCourseForSameConsecutivePunchCodes(Course c)
        {
            try
            {
                if (c != null && c.ControlPoints != null)
                {
                    List<int> PreviousControlcodes = null;
                    foreach (KeyValuePair<int, Controlpoint> kvp in c.ControlPoints)
                    {
                        // Punch codes are copied into a List<int> so that Contains can be used in
                        // the comparison below.
                        List<int> punchCodes = kvp.Value.Punchcodes.Cast<int>().ToList();
                        if (PreviousControlcodes == null)
                        {
                            PreviousControlcodes = punchCodes;
                        }
                        else
                        {
                            // Any code of the previous control that also appears among this
                            // control's codes ends the search with true.
                            if (PreviousControlcodes.Any(code => { return punchCodes.Contains(code); }))
                            {
                                return true;
                            }
                            // Only the immediately preceding control is kept, so codes two or more
                            // controls apart are never compared.
                            PreviousControlcodes = punchCodes;
                        }
                    }
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Writes a blank line and a localized heading, then one line per runner register plugin
        /// whose ModifyDate falls in a year before currentYear, giving its name and short date.
        /// With no plugin infos, only the heading is written.
        /// </summary>
        private static void WriteProblemsInLicenseFees(StreamWriter sw, RunnerRegisterDatabase rrd, int currentYear, ILanguageProvider language)
        {
            sw.WriteLine("");
            sw.WriteLine(language.GetString("PROBLEMS_WITH_LICENSE_FEES.Text"));

            RunnerRegisterPluginInfo[] rrpiArr = rrd.GetPluginInfos();
            if (rrpiArr != null && rrpiArr.Length > 0)
            {
                foreach (RunnerRegisterPluginInfo rrpi in rrpiArr)
                {
                    // Compares years only, so any modification within currentYear counts as up to
                    // date.
                    if (rrpi.ModifyDate.Year < currentYear)
                    {
                        string str = String.Format(language.GetString("RUNNER_REGISTER_UPDATED.Text"), rrpi.Name, rrpi.ModifyDate.ToShortDateString());
                        sw.WriteLine(str);
                    }
                   
                }
            }
        }
    }
}
