using System;
using System.Collections.Generic;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;


namespace ObriRio.PreRaceClient
{


/// <summary>
/// Handles randomizing using Motala 2006 pattern.
/// </summary>
    internal class MotalaCourseDistributor : CourseDistributor
    {
        private List<Team> teams;
        private Course[] courses;

        /// <summary>
        /// Initializes the object.
        /// </summary>
        /// <param name="language">object that provides localized strings</param> 
        public MotalaCourseDistributor(ILanguageProvider language) : base(language) {}

        /// <summary>
        /// Checks that this randomizer can randomize selected category
        /// and calculates steps to be used in progress bar.
        /// </summary>
        /// <param name="cat">selected category</param> 
        /// <param name="steps">out parameter that tells the amount of steps</param> 
        protected override string DoCheck(Category cat, out int steps)
        {
            steps = 0;
            try
            {
                SubCategory subcat = cat.SubCategories.Values[0];
                courses = GetCoursesOfSubcategory(subcat.Id);
                // One course per leg is required, with at least two, taken from the first
                // subcategory only.
                if (courses == null || courses.Length != cat.RelayLegAmount || courses.Length < 2)
                    return _language.GetString("MOTALA_ERROR.Text");
                teams = GetTeams(cat.Id);
                // Progress bar steps: teams count for loop, legs count * teams for actual distribute loop
                steps = teams.Count + teams.Count * cat.RelayLegAmount;
                return "";
            }
            catch (Exception ex)
            {
                return "MotalaCourseDistributor::DoCheck() " + ex.Message;
            }
        }
        /// <summary>
        /// Distributes persons to courses.
        /// </summary>
        /// <param name="cat">selected category</param> 
        protected override string Distribute(Category cat)
        {
            try
            {
                List<Person> persons = new List<Person>();
                List<Person> modifiedPersons = new List<Person>();
                // Each team's runners are put in random order, then added team by team into one
                // flat list.
                foreach (Team team in teams)
                {
                    List<Person> teamPersons = GetPersonsOfTeam(team.Id);
                    while (teamPersons.Count > 0)
                    {
                        // Random is called with an inclusive upper bound of Count-1 here.
                        int i = Random(0, teamPersons.Count - 1);
                        persons.Add(teamPersons[i]);
                        teamPersons.RemoveAt(i);
                    }
                    Step();
                }
                // Courses are handed out in turn, course index = position mod course count, so
                // with 3 courses the runners get 0,1,2,0,1,2 and so on. Resetting i to 0 at
                // courses.Length makes this loop run until persons is empty.
                for (int i=0; i <= courses.Length; i++)
                {
                    if (persons.Count < 1)
                        break;
                    if (i == courses.Length)
                        i = 0;
                    Person p = persons[0];
                    persons.RemoveAt(0);
                    p.CourseId = courses[i].Id;
                    modifiedPersons.Add(p);
                    Step();
                }
                ModifyPersons(modifiedPersons);
            }
            catch (Exception ex)
            {
                return "MotalaCourseDistributor::Distribute() " + ex.Message;
            }
            return "";
        }
    } // class MotalaCourseDistributor
} // namespace ObriRio.PreRaceClient;
