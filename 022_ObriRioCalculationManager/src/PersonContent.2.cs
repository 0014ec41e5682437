/*
 * Holds one competitor's Person together with their category, subcategory, course, team data,
 * next-leg person, error text, competition start time, control points and club names, as settable
 * properties with no logic of its own.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.CalculationManager
{
    public class PersonContent
    {
        public PersonContent() { }

        public Person Person { get; set; }
        public Category Category { get; set; }
        public SubCategory SubCategory { get; set; }
        public string CategoryName { get; set; }
        public Course Course { get; set; }
        public int CompetitionType { get; set; }
        public PersonTeamData PersonTeamData { get; set; }
        public Team PersonsTeam { get; set; }
        public Person NextLegPerson { get; set; }
        public string Error { get; set; }
        public TimeSpan CompetitionStarttime { get; set; }
        public Controlpoint[] Controlpoints { get; set; }
        public Dictionary<string, string> Clubs { get; set; }        // key as code, club  name as value
    }
}
