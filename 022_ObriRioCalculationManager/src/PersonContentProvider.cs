/*
 * Builds a PersonContent for a runner whose card has just been read, filling it from the local
 * competition data: the runner, category and subcategory, relay team and next-leg runner, course,
 * and competition-wide settings. GetContent runs the lookups in a fixed order and stops at the
 * first one that fails, leaving a localized message in Error. FindTeams must run before FindCourse
 * because it may set RealLegPerson, whose course is then used instead of the card owner's. For
 * competition type 3, one runner entered for several legs under the same name is mapped to the
 * right leg entry, using either stored result times or a count of the card in the card log file.
 * Any exception in the chain is logged and reported as a generic card-reading error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.CalculationManager
{
    /// <summary>
    /// Holds only the language and log providers, so one instance can serve any number of reads;
    /// all per-read state lives in the PersonContent it returns.
    /// </summary>
    public class PersonContentProvider
    {

        private ILanguageProvider language;

        /// <summary>
        /// May be null, in which case Log drops every message.
        /// </summary>
        private ILogProvider log;

        public PersonContentProvider(ILanguageProvider language, ILogProvider log)
        {
            this.language = language;

            this.log = log;
        }

        /// <summary>
        /// Looks the runner up by card number first and by personId only when no runner holds the
        /// card. When neither finds a runner, the returned content has no Person and this method
        /// fills in and changes nothing else. An empty or whitespace pathToCardLogFile makes relay
        /// leg resolution rely on stored result times instead of the card log.
        /// </summary>
        public PersonContent GetContent(
            int card,
            int personId,
            LocalCompetitionData localDb,
            string pathToCardLogFile)
        {
            PersonContent personData = new PersonContent();
            try
            {
                personData.Person = localDb.GetPersonByCard(card);

                if (personData.Person == null)
                {
                    personData.Person = localDb.GetPersonById(personId);
                }

                if (personData.Person != null)
                {
                    // An empty Error after return means every step below succeeded; each failing
                    // step overwrites it before returning.
                    personData.Error = "";

                    // FindSubCategory reads the Category set here, and FindCourse reads the
                    // SubCategory and CategoryName set by FindSubCategory.
                    if (!FindCategory(personData, localDb))
                        return personData;

                    if (!FindSubCategory(personData, localDb))
                        return personData;

                    if (!FindTeams(personData, localDb, pathToCardLogFile))
                        return personData;

                    if (!FindCourse(personData, localDb))
                        return personData;

                    // Reached only when every lookup succeeded, so a failed read never carries
                    // competition settings, control points or clubs.
                    personData.CompetitionType = localDb.competitionType;

                    personData.CompetitionSubType = localDb.competitionSubType;

                    personData.CompetitionStarttime = localDb.competitionStarttime;

                    // Without control points in the local data, Controlpoints keeps whatever
                    // PersonContent starts with.
                    if (localDb.controlpoints != null)
                    {
                        personData.Controlpoints = localDb.controlpoints.ToArray();
                    }

                    personData.Clubs = localDb.runnerRegisterClubs;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookups is logged with its message and replaced by a
                // generic localized error; the partly filled content is still returned.
                Log("GetContent() " + ex.Message);

                personData.Error = GetString("ERROR_WHILE_READING_CARD");
            }

            return personData;
        }

        /// <summary>
        /// Looks up the runner's CategoryId in the local categories; on a miss the error text is
        /// formatted with the runner's name.
        /// </summary>
        private bool FindCategory(PersonContent content, LocalCompetitionData localDb)
        {
            if (localDb.categories.ContainsKey(content.Person.CategoryId))
            {
                content.Category = localDb.categories[content.Person.CategoryId];

                return true;
            }

            content.Error = string.Format(
                GetString("CATEGORY_NOT_FOUND_FROM_LOCALDB.Text"), 
                content.Person.Name);

            return false;
        }

        /// <summary>
        /// A positive SubCategoryId must exist in the category. Zero or less is accepted only when
        /// the category has at most one subcategory, and then the first one is taken. Both failures
        /// produce the same "no subcategory" message.
        /// </summary>
        private bool FindSubCategory(PersonContent content, LocalCompetitionData localDb)
        {
            Person p = content.Person;

            Category t = content.Category;

            if (p.SubCategoryId > 0)
            {
                if (t.SubCategories.ContainsKey(p.SubCategoryId))
                {
                    content.SubCategory = t.SubCategories[p.SubCategoryId];
                }
                else
                {
                    content.Error = string.Format(GetString("COMPETITOR_HAS_NO_SUBCATEGORY.Text"), 
                        p.Name);

                    return false;
                }
            }
            else
            {
                // Without an explicit id the choice would be ambiguous when the category has
                // several subcategories, so the read is refused.
                if (t.SubCategories.Count > 1)
                {
                    content.Error = string.Format(
                        GetString("COMPETITOR_HAS_NO_SUBCATEGORY.Text"), 
                        p.Name);

                    return false;
                }
                else
                {
                    content.SubCategory = t.SubCategories.Values[0];
                }
            }

            // Joins category and subcategory names with a dash, e.g. category "H21" and
            // subcategory "A" give "H21-A"; an empty subcategory name leaves just "H21".
            // FindCourse uses this name in its messages.
            content.CategoryName = t.Name;

            if (content.SubCategory.Name != "")
            {
                content.CategoryName += "-" + content.SubCategory.Name;
            }

            return true;
        }

        /// <summary>
        /// Uses RealLegPerson when FindTeams replaced the card owner with another leg's entry, so
        /// the course comes from the leg actually being run. An explicit positive CourseId wins;
        /// otherwise the subcategory must list exactly one course id. The chosen id must then exist
        /// in the local courses.
        /// </summary>
        private bool FindCourse(PersonContent content, LocalCompetitionData localDb)
        {
            int num = 0;

            Person person = content.RealLegPerson == null? content.Person : content.RealLegPerson;

            if (person.CourseId > 0)
            {
                num = person.CourseId;
            }
            else
            {
                if (content.SubCategory.CourseIdList.Count > 1)
                {
                    content.Error = string.Format(
                        GetString("CATEGORY_HAS_MULTIPLE_COURSES.Text"), 
                        content.CategoryName, 
                        person.Name);

                    return false;
                }
                else if (content.SubCategory.CourseIdList.Count < 1)
                {
                    content.Error = string.Format(
                        GetString("CATEGORY_HAS_NO_COURSE.Text"),
                        content.CategoryName);

                    return false;
                }
                else
                {
                    // With exactly one listed course, that id is used, e.g. a list holding 7 gives
                    // num 7.
                    num = (int)content.SubCategory.CourseIdList[0];
                }
            }

            // An explicit CourseId and a listed one are both checked here against localDb.courses;
            // an unknown id fails with a message that does not name the runner.
            if (num < 0 || !localDb.courses.ContainsKey(num))
            {
                content.Error = GetString("COURSE_NOT_FOUND_FROM_LOCALDB.Text");

                return false;
            }

            content.Course = localDb.courses[num];

            return true;
        }

        /// <summary>
        /// Does nothing and succeeds unless the competition type is 3. For type 3 the runner must
        /// have team data and that team must exist. After that the real leg runner is resolved and
        /// NextLegPerson is looked up. A next-leg runner missing from the database is only logged
        /// and does not fail the read.
        /// </summary>
        private bool FindTeams(PersonContent content, LocalCompetitionData localDb, string pathToCardLogFile)
        {
            if (localDb.competitionType == 3)
            {
                Person person = content.Person;

                if (localDb.personTeamData.ContainsKey(person.Id))
                {
                    content.PersonTeamData = localDb.personTeamData[person.Id];

                    if (localDb.teams.ContainsKey(content.PersonTeamData.TeamId))
                    {
                        content.PersonsTeam = localDb.teams[content.PersonTeamData.TeamId];
                    }
                    else
                    {
                        content.Error = GetString("TEAM_INFO_COULD_NOT_BE_IDENTIFIED.Text");

                        return false;
                    }
                }
                else
                {
                    content.Error = GetString("TEAM_INFO_COULD_NOT_BE_IDENTIFIED.Text");

                    return false;
                }

                // ResolveRealLegPerson reports failure only through content.Error, so the check
                // below is what stops the read. It may also have replaced PersonTeamData and
                // PersonsTeam with those of the resolved runner.
                person = ResolveRealLegPerson(content, localDb, pathToCardLogFile, person);

                if (!string.IsNullOrWhiteSpace(content.Error))
                {
                    return false;
                }

                // When the resolved runner is the team's first listed runner, the next one is at
                // index 1. Otherwise LegNo is used directly as the index, so LegNo 2 with three
                // ids picks the entry at index 2. A LegNo not below the count leaves NextLegPerson
                // unset.
                if (content.PersonTeamData.LegPersonIds[0] == person.Id)
                {
                    Person nextLegPerson = localDb.GetPersonById(
                        content.PersonTeamData.LegPersonIds[1]);

                    if (nextLegPerson != null)
                    {
                        content.NextLegPerson = nextLegPerson;
                    }
                    else
                    {
                        Log(string.Format("nextLegPerson {0} was not found",
                            content.PersonTeamData.LegPersonIds[1]));
                    }
                }
                else
                {
                    int num = content.PersonTeamData.LegNo;

                    if (num < content.PersonTeamData.LegPersonIds.Count)
                    {
                        Person nextLegPerson = localDb.GetPersonById(
                            content.PersonTeamData.LegPersonIds[num]);

                        if (nextLegPerson != null)
                        {
                            content.NextLegPerson = nextLegPerson;
                        }
                        else
                        {
                            Log(string.Format("nextLegPerson {0} was not found",
                                content.PersonTeamData.LegPersonIds[num]));
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Handles one runner entered for several legs of the same team. Other leg entries with the
        /// same name and with License and CardNo both 0 are gathered as alternatives. If there are
        /// none, the competitor is returned unchanged. Otherwise the chosen entry goes to
        /// ResolveCompetitor, which switches the team data when that entry differs from the
        /// competitor.
        /// </summary>
        private Person ResolveRealLegPerson(PersonContent content, 
            LocalCompetitionData localDb, 
            string pathToCardLogFile,
            Person competitor)
        {
            List<Person> persons = new List<Person>();

            foreach (int id in content.PersonTeamData.LegPersonIds.Where(id => id != competitor.Id))
            {
                Person person = localDb.GetPersonById(id);

                if (person != null)
                {
                    if (person.Name == competitor.Name && person.License == 0 && person.CardNo == 0)
                    {
                        persons.Add(person);
                    }
                }
            }

            if (persons.Any())
            {
                // The card owner goes first, so it is the first candidate tried and a card count
                // of 1 selects it.
                persons.Insert(0, competitor);

                foreach (Person person in persons)
                {
                    // Without a card log file, entries are tried in list order and the first one
                    // whose reloaded ResultTime is not positive is taken; an entry that already
                    // has a time counts as a leg already run. If every entry has a time, the
                    // competitor is kept.
                    if (string.IsNullOrWhiteSpace(pathToCardLogFile))
                    {
                        Person p = localDb.GetPersonById(person.Id);

                        if (p.ResultTime > 0)
                        {
                            continue;
                        }

                        competitor = ResolveCompetitor(content, localDb, competitor, p);

                        break;
                    }
                    else
                    {
                        // With a card log file, the leg is chosen from the count that
                        // CardLogReader.GetCardNumberCount returns for the card: a count of n
                        // picks persons[n - 1], e.g. count 2 picks the first extra entry. Only the
                        // competitor can have a nonzero CardNo here, because the added entries
                        // were filtered on CardNo 0. A count of 0 or a count above the list size
                        // sets the team error.
                        Person p = persons.FirstOrDefault(x => x.CardNo > 0);

                        if (p != null)
                        {
                            int count = CardLogReader.GetCardNumberCount(pathToCardLogFile, p.CardNo);

                            this.Log("Count = " + count + " for card " + p.CardNo);

                            if (count <= persons.Count && count > 0)
                            {
                                Person legPerson = localDb.GetPersonById(persons[count - 1].Id);

                                competitor = ResolveCompetitor(content, localDb, competitor, legPerson);

                                break;
                            }
                            else
                            {
                                content.Error = GetString("TEAM_INFO_COULD_NOT_BE_IDENTIFIED.Text");
                            }
                        }
                        else
                        {
                            content.Error = GetString("TEAM_INFO_COULD_NOT_BE_IDENTIFIED.Text");
                        }
                    }
                }
            }

            return competitor;
        }

        /// <summary>
        /// When p is a different entry from the competitor, records it as RealLegPerson and
        /// replaces PersonTeamData and PersonsTeam with p's, setting the team error if either is
        /// missing; p is then returned. When p is the competitor itself, nothing changes.
        /// </summary>
        private Person ResolveCompetitor(PersonContent content, LocalCompetitionData localDb, Person competitor, Person p)
        {
            if (competitor.Id != p.Id)
            {
                content.RealLegPerson = p;

                competitor = p;

                if (localDb.personTeamData.ContainsKey(competitor.Id))
                {
                    content.PersonTeamData = localDb.personTeamData[competitor.Id];

                    if (localDb.teams.ContainsKey(content.PersonTeamData.TeamId))
                    {
                        content.PersonsTeam = localDb.teams[content.PersonTeamData.TeamId];
                    }
                    else
                    {
                        content.Error = GetString("TEAM_INFO_COULD_NOT_BE_IDENTIFIED.Text");
                    }
                }
                else
                {
                    content.Error = GetString("TEAM_INFO_COULD_NOT_BE_IDENTIFIED.Text");
                }
            }

            return competitor;
        }

        /// <summary>
        /// Prefixes each message with the class name.
        /// </summary>
        private void Log(string message)
        {
            if (this.log != null)
            {
                this.log.FireLog("PersonContentProvider::" + message);
            }
        }

        private string GetString(string name)
        {
            return this.language.GetString(name);
        }
    }
}
