/*
 * Checks a competition's stored setup day by day, writes a plain-text report of every
 * inconsistency it finds to a StreamWriter, and returns whether any error was found.
 * WriteCompetitionCheckReport loops over the competition days. For each day it checks categories,
 * subcategories, courses, control points, start times, competition numbers and card numbers,
 * mostly through SQL counts and person queries on CompetitionDatabase. Each message text comes
 * from ILanguageProvider. Relay competitions take a team-based branch instead of the individual
 * number checks. When a runner register is supplied, licenses are cross-checked and
 * WriteProblemsInLicenseFees prints a header before the first fee problem of a day;
 * TeamPersonWrapper pairs a person with its team while card numbers are grouped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using System.IO;
using ObriRio.CalculationManager;
using ObriRio.DanishClubMatch;

namespace ObriRio.PreRaceClient
{
#region CLASS CompetitionDataChecker

    /// <summary>
    /// Static-only checker: the private constructor below keeps it from being instantiated, so
    /// callers use WriteCompetitionCheckReport directly.
    /// </summary>
    class CompetitionDataChecker
    {
        #region CONSTRUCTORS

        /// <summary>
        /// Private and empty so that no instance can be created; every member of the class is
        /// static.
        /// </summary>
        private CompetitionDataChecker()
        {
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Walks days 1..GetDayCount and writes localized messages to sw as each check fails. Most
        /// message lines use Write, so any line breaks must come from the language texts, while a
        /// few use WriteLine. The return value is true once any check sets errors. The fee,
        /// register-date and missing-register lines are written without changing the return value.
        /// runnerRegisterDb may be null, which skips the license section entirely.
        /// </summary>
        public static bool WriteCompetitionCheckReport(CompetitionDatabase db, StreamWriter sw, ILanguageProvider language, RunnerRegisterDatabase runnerRegisterDb)
        {
            // Accumulates across all days and is never reset, so one failing check on any day
            // makes the whole report return true.
            bool errors = false;
            string errorText;

            // Competition type 3 is handled as relay for the whole run. This switches the prize
            // count to teams, the start-time checks to category settings, and the number checks to
            // teams instead of individual entries.
            bool isRelay = db.GetCompetition().CompetitionType == 3;
            // Days are numbered from 1; a count of 0 runs no loop, writes nothing and returns
            // false.
            int days = db.GetDayCount();
            TimeSpan startTime = db.GetCompetition().StartTime;

            for (int day = 1; day <= days; day++)
            {
                // The loop counter is passed for both of the first two arguments. The resulting
                // CompetitionDay is then used as COMPETITION_ID in every per-day query below.
                Day dayObj = Day.CreateDay(day, day, null);

                // A day heading, preceded by a blank line, is written only for multi-day
                // competitions, so a single-day report carries no day line.
                if (days > 1)
                {
                    sw.WriteLine("");
                    errorText = string.Format(language.GetString("COMPETITION_DAY.Text"), dayObj.CompetitionDay);
                    sw.WriteLine(errorText);
                }

                // categories
                Category[] categories = db.GetCategoriesOfDay(dayObj);
                if (categories != null)
                {
                    foreach (Category category in categories)
                    {
                        // A category with zero subcategories skips the whole per-subcategory loop,
                        // so it gets no course, person or start-time checks at all; only the prize
                        // check applies.
                        int subCategoryCount = category.SubCategories.Count;

                        // Set only with two or more subcategories. It switches messages to
                        // "category-subcategory" names, enables the per-person subcategory checks,
                        // and moves start-time queries from CATEGORYID to SUBCATEGORYID.
                        bool inheritSettings = false;

                        if (subCategoryCount > 1)
                            inheritSettings = true;

                        // not enough prizes in the category?
                        if (category.PrizeAmount > 0)
                        {
                            // Counts this day's PERSON_DAY rows in the category. Example:
                            // PrizeAmount 3 with two entrants gives count 2 < 3, so
                            // TOO_MANY_PRIZES is reported.
                            int count = db.GetCountBySql(String.Format("SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.CATEGORYID = {0} AND pd.COMPETITION_ID = {1}",
                                category.Id, dayObj.CompetitionDay));

                            // In a relay the team count replaces the person count. The TEAM query
                            // has no day filter, so the same team total is used on every day.
                            if (isRelay)
                                count = db.GetCountBySql(String.Format("SELECT COUNT(*) FROM TEAM WHERE CATEGORY_ID = {0}", category.Id));

                            // Equal counts pass; only fewer entrants than prizes is reported.
                            if (count < category.PrizeAmount)
                            {
                                errorText = string.Format(language.GetString("TOO_MANY_PRIZES.Text"), category.Name);
                                sw.Write(errorText);
                                errors = true;
                            }
                        }

                        // category has no courses?
                        for (int i = 0; i < subCategoryCount; i++)
                        {
                            // Subcategories are visited by position, so i == 0 marks the first
                            // pass; it is used below to report a person without a subcategory only
                            // once.
                            SubCategory subCategory = category.SubCategories.Values[i];
                            int subCategoryCourses = subCategory.CourseIdList.Count;

                            // A subcategory with no course ids cannot be run; with several
                            // subcategories the message names both parts so the maintainer can
                            // find the exact one.
                            if (subCategoryCourses < 1)
                            {
                                if (inheritSettings)
                                {
                                    errorText = string.Format(language.GetString("CATEGORY_HAS_NO_COURSE.Text"), category.Name + "-" + subCategory.Name);
                                    sw.Write(errorText);
                                }
                                else
                                {
                                    errorText = string.Format(language.GetString("CATEGORY_HAS_NO_COURSE.Text"), category.Name);
                                    sw.Write(errorText);
                                }
                                errors = true;
                            }

                            // persons without course in a category?
                            if (subCategoryCourses > 1 || inheritSettings)
                            {
                                Person[] persons = db.GetPersonsOfDay(category.Id,"" ,false ,false, dayObj);
                                if (persons != null)
                                {
                                    foreach (Person person in persons)
                                    {
                                        // With several subcategories, each pass only checks the
                                        // persons whose SubCategoryId matches the current
                                        // subcategory, so every assigned person is tested for a
                                        // course exactly once overall.
                                        if (inheritSettings)
                                        {
                                            // person in wrong subcategory?
                                            if (person.SubCategoryId == subCategory.Id && subCategoryCourses > 1 && person.CourseId < 1)
                                            {
                                                // Reached when the person's subcategory offers more
                                                // than one course and CourseId is below 1, meaning
                                                // no course was chosen among them.
                                                errorText = string.Format(language.GetString("COMPETITOR_HAS_NO_COURSE.Text"), person.ToString());
                                                sw.Write(errorText);
                                                errors = true;
                                            }

                                            // no subcategory and more than one subcategory?
                                            if (person.SubCategoryId < 1)
                                            {
                                                // A person with no subcategory matches every pass,
                                                // so i == 0 limits the message to the first one.
                                                // Example: with three subcategories, such a person
                                                // is reported once, not three times.
                                                if (i == 0)
                                                {
                                                    errorText = string.Format(language.GetString("COMPETITOR_HAS_NO_SUBCATEGORY.Text"), person.ToString());
                                                    sw.Write(errorText);
                                                    errors = true;
                                                }
                                            }
                                        }
                                        else if (subCategoryCourses > 1 && person.CourseId < 1)
                                        {
                                            // Single-subcategory case: once several courses exist,
                                            // any person with CourseId below 1 is reported.
                                            errorText = string.Format(language.GetString("COMPETITOR_HAS_NO_COURSE.Text"), person.ToString());
                                            sw.Write(errorText);
                                            errors = true;
                                        }
                                    }
                                }
                            }

                            // no starttime, mass start, but starttime in person_day table
                            if (inheritSettings)
                            {
                                // A positive starting interval means interval starts, so two
                                // persons sharing a start time is an error. A zero interval is
                                // treated as a mass start, where every row must equal the
                                // subcategory's FirstStartTime.
                                if (category.StartingIntervalTime.Ticks > 0)
                                {
                                    // Self-join of PERSON_DAY on STARTTIME within the subcategory,
                                    // excluding pairs of the same person. DISTINCT lists a person
                                    // once even when they clash with several others. Example: A
                                    // and B at 10:00 are both listed, C alone at 10:01 is not.
                                    string subCategorySql = String.Format("SELECT DISTINCT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM " +
                                        "PERSON p, PERSON_DAY pd , PERSON p2, PERSON_DAY pd2 " +
                                        "WHERE pd.STARTTIME = pd2.STARTTIME AND pd.SUBCATEGORYID = {0} AND pd2.SUBCATEGORYID = {0} AND " +
                                        "pd.PERSON_ID <> pd2.PERSON_ID AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} " +
                                        "ORDER BY pd.STARTTIME",
                                        subCategory.Id, dayObj.CompetitionDay);
                                    // A null array is treated as "no clash", so only a non-null
                                    // result writes the header and sets errors.
                                    Person[] samePersons = db.GetPersonsBySql(subCategorySql);
                                    if (samePersons != null)
                                    {
                                        errors = true;
                                        // One header line, then one STARTTIME line per listed
                                        // person. Persons whose StartTime has no value are left
                                        // out of the listing.
                                        sw.Write(language.GetString("COMPETITORS_SHOULD_NOT_HAVE_SAME_STARTTIME.Text"));
                                        foreach (Person person in samePersons)
                                        {
                                            if (person.StartTime.HasValue)
                                            {
                                                errorText = string.Format(language.GetString("STARTTIME.Text"), person.ToString(), person.StartTime.Value.ToString());
                                                sw.Write(errorText);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // The ToString() text of FirstStartTime is embedded in quotes
                                    // as the value every row must match. Rows whose STARTTIME is
                                    // NULL never satisfy <> in SQL, so they are not listed by this
                                    // query.
                                    string startTimeString = subCategory.FirstStartTime.ToString();
                                    string subCategorySql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM " +
                                        "PERSON p, PERSON_DAY pd " +
                                        " WHERE pd.SUBCATEGORYID = {0} AND pd.STARTTIME <> '{1}' AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {2} ORDER BY pd.STARTTIME", subCategory.Id, startTimeString, dayObj.CompetitionDay);
                                    Person[] wrongStarttimePersons = db.GetPersonsBySql(subCategorySql);
                                    if (wrongStarttimePersons != null)
                                    {
                                        errors = true;
                                        // The format call has no arguments, so the localized text
                                        // is written unchanged.
                                        errorText = string.Format(language.GetString("WRONG_MASS_START_START_TIME.Text"));
                                        sw.Write(errorText);
                                        foreach (Person person in wrongStarttimePersons)
                                        {
                                            if (person.StartTime.HasValue)
                                            {
                                                errorText = string.Format(language.GetString("STARTTIME.Text"), person.ToString(), person.StartTime.Value.ToString());
                                                sw.Write(errorText);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Single-subcategory relay categories get no per-person start-time
                                // queries. Only the category settings are checked: the interval
                                // must be zero and both relay time fields must be blank.
                                if (isRelay)
                                {
                                    if (category.StartingIntervalTime.Ticks > 0)
                                    {
                                        errors = true;
                                        // The category object itself is the format argument, so
                                        // the text shown is whatever its ToString returns.
                                        errorText = string.Format(language.GetString("CATEGORY_INTERVAL_SHOULD_BE_ZERO.Text"), category);
                                        sw.WriteLine(errorText);
                                    }

                                    // Either field holding any text is reported with a request to
                                    // clear the category values.
                                    if (category.s_LegFinishEndTime != "" || category.s_RelayMassStartTime != "")
                                    {
                                        sw.WriteLine(String.Format(language.GetString("CLEAR_CATEGORY_VALUES.Text"), category));
                                        errors = true;
                                    }
                                }
                                else if (category.StartingIntervalTime.Ticks > 0)
                                {
                                    // Same duplicate-start-time join as the subcategory version,
                                    // but keyed on CATEGORYID because the category has at most one
                                    // subcategory here.
                                    string subCategorySql = String.Format("SELECT DISTINCT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM " +
                                        "PERSON p, PERSON_DAY pd , PERSON p2, PERSON_DAY pd2 " +
                                        "WHERE pd.STARTTIME = pd2.STARTTIME AND pd.CATEGORYID = {0} AND pd2.CATEGORYID = {0} AND " +
                                        "pd.PERSON_ID <> pd2.PERSON_ID AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} " +
                                        "ORDER BY pd.STARTTIME",
                                        category.Id, dayObj.CompetitionDay);

                                    Person[] samePersons = db.GetPersonsBySql(subCategorySql);
                                    if (samePersons != null)
                                    {
                                        errors = true;
                                        sw.Write(language.GetString("COMPETITORS_SHOULD_NOT_HAVE_SAME_STARTTIME.Text"));
                                        foreach (Person person in samePersons)
                                        {
                                            if (person.StartTime.HasValue)
                                            {
                                                errorText = string.Format(language.GetString("STARTTIME.Text"), person.ToString(), person.StartTime.Value.ToString());
                                                sw.Write(errorText);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // The single subcategory's FirstStartTime stands for the whole
                                    // category's mass start. NULL start times again fall outside
                                    // the <> comparison and are caught by the missing-start-time
                                    // check further down.
                                    string startTimeString = subCategory.FirstStartTime.ToString();
                                    string subCategorySql = String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM " +
                                        "PERSON p, PERSON_DAY pd " +
                                        " WHERE pd.CATEGORYID = {0} AND pd.STARTTIME <> '{1}' AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {2} ORDER BY pd.STARTTIME", category.Id, startTimeString, dayObj.CompetitionDay);
                                    Person[] wrongStarttimePersons = db.GetPersonsBySql(subCategorySql);
                                    if (wrongStarttimePersons != null)
                                    {
                                        errors = true;
                                        errorText = string.Format(language.GetString("WRONG_MASS_START_START_TIME.Text"));
                                        sw.Write(errorText);
                                        foreach (Person person in wrongStarttimePersons)
                                        {
                                            if (person.StartTime.HasValue)
                                            {
                                                errorText = string.Format(language.GetString("STARTTIME.Text"), person.ToString(), person.StartTime.Value.ToString());
                                                sw.Write(errorText);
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
                    // A day without categories gets one message. The course, control point and
                    // number checks below still run for that day.
                    errorText = string.Format(language.GetString("COMPETITION_HAS_NO_CATEGORIES.Text"));
                    sw.Write(errorText);
                    errors = true;
                }

                // courses
                Course[] courses = db.GetCoursesOfDay(dayObj);
                // Every course of the day must contain at least one control point; offenders are
                // named by course name.
                if (courses != null)
                {
                    foreach (Course course in courses)
                    {
                        // course has no controlpoints?
                        if (course.ControlPoints.Count < 1)
                        {
                            errorText = string.Format(language.GetString("COURSE_HAS_NO_CONTROLPOINT.Text"), course.Name);
                            sw.Write(errorText);
                            errors = true;
                        }
                    }
                }

                // Every control point of the day needs at least one punch code; offenders are
                // reported by Controlcode.
                Controlpoint[] controlpoints = db.GetAllControlpointsOfDay(dayObj);
                if (controlpoints != null)
                {
                    foreach (Controlpoint cp in controlpoints)
                    {
                        if (cp.Punchcodes.Count < 1)
                        {
                            errorText = string.Format(language.GetString("CONTROLPOINT_HAS_NO_PUNCHCODE.Text"), cp.Controlcode);
                            sw.Write(errorText);
                            errors = true;
                        }
                    }
                }

                #region RELAY_TEAM - WRONG COMPNO/UNDEFINED PERSONNO

                // Reused for each of the following queries; each assignment replaces the previous
                // result.
                Person[] persons = null;

                if (isRelay)
                {
                    // The TEAM queries have no day filter, so in a multi-day relay the same team
                    // messages repeat under every day heading.
                    List<Team> missingComps = db.GetTeamsBySql("SELECT * FROM TEAM WHERE COMPNO < 1");
                    foreach (Team team in missingComps)
                    {
                        errorText = string.Format(language.GetString("TEAM_IS_MISSING_COMPNO.Text"), team);
                        sw.WriteLine(errorText);
                        errors = true;
                    }

                    // Self-join finds teams sharing a positive COMPNO. Values below 1 are excluded
                    // because the previous query already reports them as missing.
                    List<Team> sameComps = db.GetTeamsBySql("SELECT DISTINCT t1.* FROM TEAM t1, TEAM t2 WHERE t1.COMPNO = t2.COMPNO AND t1.ID <> t2.ID AND t1.COMPNO > 0");
                    if (sameComps.Count > 0)
                    {
                        errorText = string.Format(language.GetString("SAME_TEAM_COMPETITION_NUMBERS.Text"));
                        sw.Write(errorText);
                        foreach (Team team in sameComps)
                        {
                            errorText = string.Format(language.GetString("COMPETITION_NUMBER.Text"), team, team.CompNo);
                            sw.Write(errorText);
                        }
                        errors = true;
                    }

                    // Lists persons whose NAME is NULL or empty; this query is not restricted to
                    // the current day.
                    persons = db.GetPersonsBySql(
                        String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        " WHERE pd.PERSON_ID = p.ID AND (p.NAME IS NULL OR p.NAME = '')"));
                    if (persons != null)
                    {
                        // The count is compared with the total PERSON count. Example: 12 of 12
                        // unnamed means names are not filled in yet and nothing is reported; 11 of
                        // 12 unnamed lists the affected teams.
                        int personCount = db.GetCountBySql("SELECT COUNT(*) FROM PERSON");
                        // when every person is unnamed, don't complain for unnamed members
                        if (persons.Length != personCount)
                        {
                            // Collects each team with an unnamed member once; Contains keeps a
                            // team with several unnamed members from being listed twice.
                            List<Team> teams = new List<Team>();
                            foreach (Person person in persons)
                            {
                                Team team = db.GetTeamOfPerson(person.Id);
                                if (team == null)
                                {
                                    // The missing-team message is a fixed English text rather than
                                    // a language string.
                                    errorText = string.Format("ERROR: MISSING TEAM FOR PERSON {0}", person);
                                    sw.WriteLine(errorText);
                                    errors = true;
                                }
                                else if (!teams.Contains(team))
                                    teams.Add(team);
                            }

                            // List teams with unnamed members
                            if (teams.Count > 0)
                            {
                                errorText = language.GetString("UNNAMED_MEMBERS.Text");
                                sw.WriteLine(errorText);
                                foreach (Team team in teams)
                                {
                                    sw.WriteLine(team);
                                }
                                errors = true;
                            }
                        }
                    }

                    // find persons with same team card numbers
                    persons = db.GetPersonsBySql(
                                    String.Format("SELECT DISTINCT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd , PERSON p2, PERSON_DAY pd2 " +
                                    "WHERE pd.CARDNO = pd2.CARDNO AND pd.CARDNO > 0 AND pd.PERSON_ID <> pd2.PERSON_ID AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} AND pd2.COMPETITION_ID = {0} ORDER BY pd.COMPNO",
                                    dayObj.CompetitionDay));
                    if (persons != null)
                    {
                        // Groups the persons that share a card number by that number, keeping each
                        // person's team so one card can be judged across teams and identities.
                        Dictionary<int, List<TeamPersonWrapper>> personToTeamDict = new Dictionary<int, List<TeamPersonWrapper>>();
                        foreach (Person person in persons)
                        {
                            Team team = db.GetTeamOfPerson(person.Id);
                            if (team == null)
                            {
                                errorText = string.Format("ERROR: MISSING TEAM FOR PERSON {0}", person);
                                sw.WriteLine(errorText);
                                errors = true;
                            }
                            else if (personToTeamDict.ContainsKey(person.CardNo))
                            {
                                personToTeamDict[person.CardNo].Add(new TeamPersonWrapper(person, team));
                            }
                            else
                            {
                                List<TeamPersonWrapper> list = new List<TeamPersonWrapper>();
                                list.Add(new TeamPersonWrapper(person, team));
                                personToTeamDict.Add(person.CardNo, list);
                            }
                        }

                        // Each card number's entries are compared with the first entry. A
                        // different team id sets sameTeam, and a different name, license, loan
                        // card or birth year sets samePerson. Only the differing entries' teams
                        // enter errorTeams. Example: card 5001 held twice in team 7 by identical
                        // person data gives no message; a third holder in team 9 lists team 9.
                        foreach (int cardNo in personToTeamDict.Keys)
                        {
                            List<TeamPersonWrapper> listWrapper = personToTeamDict[cardNo];
                            // lastId and lastPerson are set from the first entry only and never
                            // updated, so every later entry is compared with that first one.
                            int lastId = 0;
                            Person lastPerson = null;
                            bool sameTeam = false;
                            bool samePerson = false;
                            List<Team> errorTeams = new List<Team>();

                            foreach (TeamPersonWrapper wrapper in listWrapper)
                            {
                                if (lastId == 0)
                                    lastId = wrapper.Team.Id;
                                else if (lastId != wrapper.Team.Id)
                                {
                                    sameTeam = true;
                                    if (!errorTeams.Contains(wrapper.Team))
                                        errorTeams.Add(wrapper.Team);
                                }
                                if (lastPerson == null)
                                    lastPerson = wrapper.Person;
                                else if (lastPerson.Name != wrapper.Person.Name
                                    || lastPerson.License != wrapper.Person.License
                                    || lastPerson.LoanCard != wrapper.Person.LoanCard
                                    || lastPerson.BirthYear != wrapper.Person.BirthYear)
                                {
                                    samePerson = true;
                                    if (!errorTeams.Contains(wrapper.Team))
                                        errorTeams.Add(wrapper.Team);
                                }
                            }

                            // Either flag means the shared card is not one identical runner within
                            // one team, so the card number and the teams collected above are
                            // written.
                            if (sameTeam || samePerson)
                            {
                                errorText = string.Format(language.GetString("SAME_CARD_ERROR.Text"), cardNo);
                                sw.WriteLine(errorText);
                                errors = true;

                                foreach (Team team in errorTeams)
                                {
                                    sw.WriteLine(team);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Non-relay: every entry of the day needs a competition number of at least 1.
                    // The header-less list is written per person, and errors is set once.
                    persons = db.GetPersonsBySql(
                        String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        " WHERE pd.COMPNO < 1 AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0}",
                        dayObj.CompetitionDay));
                    if (persons != null)
                    {
                        foreach (Person person in persons)
                        {
                            errorText = string.Format(language.GetString("NO_COMPETITION_NUMBER.Text"), person.ToString());
                            sw.Write(errorText);
                        }
                        errors = true;
                    }

                    // Entries with a NULL start time for this day; these are the rows that the
                    // mass-start <> comparisons above cannot catch.
                    persons = db.GetPersonsBySql(
                        String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        " WHERE pd.STARTTIME is null AND pd.COMPETITION_ID = {0} AND p.ID = pd.PERSON_ID",
                        dayObj.CompetitionDay));
                    if (persons != null)
                    {
                        foreach (Person person in persons)
                        {
                            errorText = string.Format(language.GetString("COMPETITOR_HAS_NO_STARTTIME.Text"), person.ToString());
                            sw.Write(errorText);
                        }
                        errors = true;
                    }

                    // Different persons sharing a positive competition number on the same day.
                    // DISTINCT and ORDER BY COMPNO put the clashing persons next to each other in
                    // the listing.
                    persons = db.GetPersonsBySql(
                                    String.Format("SELECT DISTINCT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd , PERSON p2, PERSON_DAY pd2 " +
                                    "WHERE pd.COMPNO = pd2.COMPNO AND pd.COMPNO > 0 AND pd.PERSON_ID <> pd2.PERSON_ID AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} AND pd2.COMPETITION_ID = {0} ORDER BY pd.COMPNO",
                                    dayObj.CompetitionDay));
                    if (persons != null)
                    {
                        errorText = string.Format(language.GetString("SAME_COMPETITION_NUMBERS.Text"));
                        sw.Write(errorText);
                        foreach (Person person in persons)
                        {
                            errorText = string.Format(language.GetString("COMPETITION_NUMBER.Text"), person.ToString(), person.CompNo);
                            sw.Write(errorText);
                        }
                        errors = true;
                    }

                    // Unlike the relay branch, any positive card number shared by two different
                    // persons on the same day is an error here, with no team or identity
                    // comparison.
                    persons = db.GetPersonsBySql(
                                    String.Format("SELECT DISTINCT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd , PERSON p2, PERSON_DAY pd2 " +
                                    "WHERE pd.CARDNO = pd2.CARDNO AND pd.CARDNO > 0 AND pd.PERSON_ID <> pd2.PERSON_ID AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} AND pd2.COMPETITION_ID = {0} ORDER BY pd.COMPNO",
                                    dayObj.CompetitionDay));
                    if (persons != null)
                    {
                        errorText = string.Format(language.GetString("SAME_CARD_NUMBERS.Text"));
                        sw.Write(errorText);
                        foreach (Person person in persons)
                        {
                            errorText = string.Format(language.GetString("CARD_NUMBER.Text"), person.ToString(), person.CardNo);
                            sw.Write(errorText);
                        }
                        errors = true;
                    }
                }

                // Missing cards are only reported once at least one entry of the day has a card.
                // Example: 0 of 50 carded gives silence; 48 of 50 lists the two without a card.
                // This check runs for relay and individual competitions alike.
                int numberOfBrickedPersons = db.GetCountBySql(String.Format("SELECT COUNT(*) FROM PERSON_DAY WHERE CARDNO > 0 AND COMPETITION_ID = {0}", dayObj.CompetitionDay));
                if (numberOfBrickedPersons > 0)
                {
                    persons = db.GetPersonsBySql(
                        String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        " WHERE pd.CARDNO < 1 AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0}",
                        dayObj.CompetitionDay));
                    if (persons != null)
                    {
                        errorText = string.Format(language.GetString("NO_CARD_NUMBER.Text"));
                        sw.Write(errorText);
                        foreach (Person person in persons)
                        {
                            // Each person is written on its own line with a fixed " - " prefix
                            // after the localized header.
                            errorText = string.Format(" - {0}\r\n", person.ToString());
                            sw.Write(errorText);
                        }
                        errors = true;
                    }
                }

                #endregion

                #region NOT PAID LICENSES AND OUT OF DATE RUNNER REGISTERS

                // If not paid any fees, no warning is presented
                if (runnerRegisterDb != null && runnerRegisterDb.GetPersonsCount() > 0)
                {
                    // The fee section only runs if the register holds persons and at least one of
                    // them has a fee-paid date; otherwise no fee warning is written.
                    bool datesFound = false;
                    if (runnerRegisterDb.GetLicenseFeeDatePaidCount() > 0)
                        datesFound = true;

                    if (datesFound)
                    {
                        // errorHeaderNeeded makes WriteProblemsInLicenseFees run at most once per
                        // day, just before the first fee problem of that day.
                        bool errorHeaderNeeded = true;
                        bool licenseError = false;

                        // Each of the day's persons is looked up in the register by License.
                        persons = db.GetAllPersonsOfDay(dayObj, false);
                        if (persons != null)
                        {
                            // Uses the local clock's calendar year. Example: with current year Y,
                            // a fee date in Y-1 is out of date and one in Y is not.
                            int currentYear = DateTime.Now.Year;
                            foreach (Person person in persons)
                            {                                
                                RunnerRegisterPerson rrPerson = runnerRegisterDb.SearchPerson(person.License);
                                if (rrPerson != null)
                                {
                                    // Year 1 is the year of DateTime.MinValue, so it is treated as
                                    // "no fee date recorded" rather than as an old payment.
                                    if (rrPerson.LicenseFeeDate.Year > 1)
                                    {
                                        if (rrPerson.LicenseFeeDate.Year < currentYear)
                                        {
                                            if (errorHeaderNeeded)
                                            {
                                                errorHeaderNeeded = false;
                                                WriteProblemsInLicenseFees(sw, runnerRegisterDb, currentYear, language);
                                            }
                                            errorText = string.Format(language.GetString("OUT_OF_DATE_FEE.Text"), rrPerson.Fullname, rrPerson.LicenseFeeDate.ToShortDateString());
                                            sw.WriteLine(errorText);
                                            // Skips the missing-date test below, which could not
                                            // match anyway because this person's year is above 1.
                                            continue;
                                        }
                                    }
                                    // Also reached for dates in the current year or later, but
                                    // those have Year above 1 and write nothing.
                                    if (rrPerson.LicenseFeeDate.Year <= 1)
                                    {
                                        if (errorHeaderNeeded)
                                        {
                                            errorHeaderNeeded = false;
                                            WriteProblemsInLicenseFees(sw, runnerRegisterDb, currentYear, language);
                                        }
                                        errorText = string.Format(language.GetString("FEE_DATE_NOT_FOUND.Text"), rrPerson.Fullname);
                                        sw.WriteLine(errorText);
                                    }
                                }
                                else
                                {
                                    // Persons not found in the register are not listed one by one;
                                    // they only set this flag for the single summary line after
                                    // the loop. errors is not changed.
                                    licenseError = true;
                                }
                            }
                        }
                        if (licenseError)
                        {
                            errorText = language.GetString("ALL_COMPETITORS_NOT_FOUND.Text");
                            sw.WriteLine(errorText);
                        }
                    }
                }

                #endregion

                #region WRONG DIVISION

                // Runs only when the language code is "da" and the day has categories. Persons
                // whose CategoryId is not among the ids returned by
                // MatchHandler.GetClubMatchCategoryIds are listed under a fixed header, which is
                // written once, and each one sets errors.
                if (language.GetLanguageCode() == "da" && categories != null && categories.Length > 0)
                {
                        List<int> divisionIds = MatchHandler.GetClubMatchCategoryIds(categories); 
                        Person[] allPersons = db.GetAllPersonsOfDay(dayObj, false);
                        if (allPersons != null && allPersons.Length > 0)
                        {
                            bool divisionHeaderNeeded = true;
                            foreach (Person person in allPersons)
                            {
                                if (!divisionIds.Contains(person.CategoryId))
                                {
                                    if (divisionHeaderNeeded)
                                    {
                                        divisionHeaderNeeded = false;
                                        sw.Write("Følgende løbere vil ikke tælle med i divisionsmatch resultatet:\r\n");
                                    }
                                    errorText = string.Format("{0}\r\n", person.ToString());
                                    sw.Write(errorText);
                                    errors = true;
                                }
                            }
                        }
                }

                #endregion
            }

            // true if any check of any day set errors; the fee and register lines do not affect
            // it.
            return errors;
        }

        /// <summary>
        /// Writes a blank line and the fee-problems header, then one line for each register plugin
        /// info whose ModifyDate falls in an earlier year than currentYear. It is called lazily,
        /// before the first fee problem of a day.
        /// </summary>
        private static void WriteProblemsInLicenseFees(StreamWriter sw, RunnerRegisterDatabase rrd, int currentYear, ILanguageProvider language)
        {
            sw.WriteLine("");
            sw.WriteLine(language.GetString("PROBLEMS_WITH_LICENSE_FEES.Text"));

            RunnerRegisterPluginInfo[] infos = rrd.GetPluginInfos();
            if (infos != null && infos.Length > 0)
            {
                foreach (RunnerRegisterPluginInfo info in infos)
                {
                    DateTime time = info.ModifyDate;
                    // Example: with currentYear Y, an info last modified in Y-1 is listed with its
                    // name and date, while one modified in Y is not.
                    if (time.Year < currentYear)
                    {
                        string line = string.Format(language.GetString("RUNNER_REGISTER_UPDATED.Text"), info.Name, info.ModifyDate.ToShortDateString());
                        sw.WriteLine(line);
                    }
                }
            }
        }

        #endregion

        #region INNER CLASSES

        /// <summary>
        /// Pairs a person with the team returned for it, so that entries grouped under one card
        /// number can be compared by team id and by person data.
        /// </summary>
        class TeamPersonWrapper
        {
            public Person Person { get; set; }
            public Team Team { get; set; }

            public TeamPersonWrapper(Person person, Team team)
            {
                Person = person;
                Team = team;
            }
        }

        #endregion
    }

    #endregion
}
