/*
 * Builds a PersonContent for a card that was read, by finding the competitor for the card in the
 * local competition data and then resolving their category, subcategory, course and, in team
 * competitions, their team and next-leg runner. The steps run in a fixed order because each one
 * reads what the previous step stored in the content: subcategory needs Category, and course needs
 * SubCategory and CategoryName. The first step that fails writes a localized message into
 * content.Error and stops the chain. Exceptions are logged and turned into a localized reading
 * error, and a content object is returned in every case.
 */
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using System;
using System.Linq;
using System.Text;

namespace ObriRio.CalculationManager
{
    public class PersonContentProvider
    {
        /// <summary>
        /// Supplies localized message texts through GetString; log may be null, and Log then writes
        /// nothing.
        /// </summary>
        private ILanguageProvider language;
        private ILogProvider log;

        public PersonContentProvider(ILanguageProvider language, ILogProvider log)
        {
            this.language = language;
            this.log = log;
        }

        /// <summary>
        /// Find things that belong to the card
        /// </summary>
        /// <param name="card">card number</param>
        /// <param name="localDb">competition database</param>
        /// <returns>PersonContent object</returns>
        public PersonContent GetContent(int card, LocalCompetitionData localDb)
        {
            // Returned even when no competitor matches the card; in that case Person is null,
            // Error is not set here and nothing else is filled in.
            PersonContent content = new PersonContent();

            try
            {
                // Find competitor
                content.Person = localDb.GetPersonByCard(card);
                if (content.Person != null)
                {
                    // we got a result
                    content.Error = "";

                    // Category
                    if (!FindCategory(content, localDb)) return content;

                    // Subcategory
                    if (!FindSubCategory(content, localDb)) return content;

                    // coursedata
                    if (!FindCourse(content, localDb)) return content;

                    // Team competition teams
                    if (!FindTeams(content, localDb)) return content;

                    // Competition-wide values are copied only after all lookups succeed, so a
                    // content returned early by a failed step has none of them.
                    content.CompetitionType = localDb.competitionType;
                    content.CompetitionStarttime = localDb.competitionStarttime;
                    // When the competition has no controlpoint collection, Controlpoints is left
                    // unset rather than set to an empty array.
                    if (localDb.controlpoints != null)
                    {
                        content.Controlpoints = localDb.controlpoints.ToArray();
                    }

                    content.Clubs = localDb.runnerRegisterClubs;
                }
            }
            catch (Exception ex)
            {
                Log("GetContent() " + ex.Message);
                // Any partial data already placed in content stays, but Error now reports a
                // reading failure and hides the exception text, which only reaches the log.
                content.Error = GetString("ERROR_WHILE_READING_CARD");
            }
            return content;
        }

        private bool FindCategory(PersonContent content, LocalCompetitionData localDb)
        {
            // Looks the category up by the competitor's CategoryId; on a miss the error text is
            // formatted with the competitor's name.
            if (localDb.categories.ContainsKey(content.Person.CategoryId))
            {
                content.Category = localDb.categories[content.Person.CategoryId];
                return true;
            }
            else
            {
                content.Error = string.Format(GetString("CATEGORY_NOT_FOUND_FROM_LOCALDB.Text"), content.Person.Name);
                return false;
            }
        }

        private bool FindSubCategory(PersonContent content, LocalCompetitionData localDb)
        {
            Person p = content.Person;
            Category cat = content.Category;

            // A positive SubCategoryId picks the subcategory explicitly; otherwise the category
            // may have at most one subcategory, which is then taken as the competitor's.
            if (p.SubCategoryId > 0)
            {
                if (cat.SubCategories.ContainsKey(p.SubCategoryId))
                {
                    content.SubCategory = cat.SubCategories[p.SubCategoryId];
                }
                else
                {
                    content.Error = string.Format(GetString("COMPETITOR_HAS_NO_SUBCATEGORY.Text"), p.Name);
                    return false;
                }
            }
            else
            {
                if (cat.SubCategories.Count > 1)
                {
                    content.Error = string.Format(GetString("COMPETITOR_HAS_NO_SUBCATEGORY.Text"), p.Name);
                    return false;
                }
                else
                {
                    content.SubCategory = cat.SubCategories.Values[0];
                }
            }

            // CategoryName joins the two names with a dash: category "H21" with subcategory "A"
            // gives "H21-A", and a subcategory with an empty name leaves just "H21".
            content.CategoryName = cat.Name;

            if (content.SubCategory.Name != "")
            {
                content.CategoryName = content.CategoryName + "-" + content.SubCategory.Name;
            }

            return true;
        }

        private bool FindCourse(PersonContent content, LocalCompetitionData localDb)
        {
            int courseId = 0;
            Person p = content.Person;

            // A positive CourseId on the competitor overrides the subcategory; otherwise the
            // subcategory must list exactly one course, so a list of [5] gives course 5, [5, 7]
            // gives the multiple-courses error and an empty list gives the no-course error.
            if (p.CourseId > 0)
            {
                courseId = p.CourseId;
            }
            else
            {
                if (content.SubCategory.CourseIdList.Count > 1)
                {
                    content.Error = string.Format(GetString("CATEGORY_HAS_MULTIPLE_COURSES.Text"), content.CategoryName, p.Name);
                    return false;
                }

                if (content.SubCategory.CourseIdList.Count < 1)
                {
                    content.Error = string.Format(GetString("CATEGORY_HAS_NO_COURSE.Text"), content.CategoryName);
                    return false;
                }

                courseId = (int)content.SubCategory.CourseIdList[0];
            }

            // The chosen id must also exist in the local course table, whichever way it was
            // chosen.
            if (courseId < 0 || !localDb.courses.ContainsKey(courseId))
            {
                content.Error = GetString("COURSE_NOT_FOUND_FROM_LOCALDB.Text");
                return false;
            }

            content.Course = localDb.courses[courseId];
            return true;
        }

        private bool FindTeams(PersonContent content, LocalCompetitionData localDb)
        {
            // team competition
            if (localDb.competitionType == 3)
            {
                // Team data is found by the competitor's Id and the team by that data's TeamId; a
                // miss at either step gives the same team error.
                Person p = content.Person;

                // Find PersonTeamData
                if (localDb.personTeamData.ContainsKey(p.Id))
                {
                    content.PersonTeamData = localDb.personTeamData[p.Id];

                    // Find person's team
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

                // Find next leg person
                if (content.PersonTeamData.LegPersonIds[0] == p.Id)
                {
                    Person nextLegPerson = localDb.GetPersonById(content.PersonTeamData.LegPersonIds[1]);
                    // A next runner that cannot be found is only logged and does not fail the
                    // lookup, so NextLegPerson may stay unset while true is returned.
                    if (nextLegPerson != null)
                    {
                        content.NextLegPerson = nextLegPerson;
                    }
                    else
                    {
                        // message on log
                        Log(string.Format("nextLegPerson {0} was not found", content.PersonTeamData.LegPersonIds[1]));
                    }
                }
                else
                {
                    int legNo = content.PersonTeamData.LegNo;

                    if (legNo < content.PersonTeamData.LegPersonIds.Count)
                    {
                        Person nextLegPerson = localDb.GetPersonById(content.PersonTeamData.LegPersonIds[legNo]);
                        if (nextLegPerson != null)
                        {
                            content.NextLegPerson = nextLegPerson;
                        }
                        else
                        {
                            // message on log
                            Log(string.Format("nextLegPerson {0} was not found", content.PersonTeamData.LegPersonIds[legNo]));
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Prefixes every message with the class name so its entries can be told apart in the
        /// shared log.
        /// </summary>
        private void Log(string message)
        {
            if (log != null)
            {
                log.FireLog("PersonContentProvider::" + message);
            }
        }

        /// <summary>
        /// Both plain keys and keys ending in ".Text" pass through here unchanged to the language
        /// provider.
        /// </summary>
        private string GetString(string name)
        {
            return language.GetString(name);
        }

    }
}
