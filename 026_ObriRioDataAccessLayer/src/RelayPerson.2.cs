/*
 * PersonTeamData holds a team id, a leg number and a list of leg-person ids. RelayPerson bundles
 * one person with their team, leg, leg-person link, teammates, results, category and course. Its
 * constructor is private, so a RelayPerson can only be made through Create, which takes every part
 * from the caller, or CreateEmpty, which starts from a given person and blank parts.
 */
using System;
using System.Collections.Generic;

namespace ObriRio.DataAccessLayer
{
    [Serializable]
    public class PersonTeamData
    {
        public int TeamId { get; set; }

        public int LegNo { get; set; }

        public List<int> LegPersonIds { get; set; }

        public PersonTeamData(int teamId, int legNo, List<int> legPersonIds)
        {
            this.TeamId = teamId;
            this.LegNo = legNo;
            // The list reference is stored as given, so changes the caller later makes to that
            // list show up here.
            this.LegPersonIds = legPersonIds;
        }
    }

	
	public class RelayPerson
	{
		
        /// <summary>
        /// Being private, this constructor forces callers through Create or CreateEmpty.
        /// </summary>
        private RelayPerson ()
		{
		}
		
		public Person Person { get; private set; }

		public Team Team { get; private set; }

		public Leg Leg { get; private set; }

		public LegPerson LegPerson { get; private set; }

		/// <summary>
		/// Results is the only property with a public setter, so it can be replaced after creation.
		/// </summary>
		public Results[] Results { get; set; }

		public List<Person> TeamPersons { get; private set; }

		public Category Category { get; private set; }

		public Course Course { get; private set; }

		public static RelayPerson Create(Person person, Team team, Leg leg, LegPerson legPerson, List<Person> teamPersons, Results[] results, Category category, Course course)
		{
			return new RelayPerson{
				Person = person, 
				Team = team, 
				Leg = leg, 
				LegPerson = legPerson, 
				Results = results, 
				TeamPersons = teamPersons,
				Category = category,
				Course = course};
		}

		/// <summary>
		/// Results, Category and Course are left null here, so callers must check them before use;
		/// the other parts are freshly constructed objects.
		/// </summary>
		public static RelayPerson CreateEmpty (Person copyPerson)
		{
			return new RelayPerson{
				Person = new Person(copyPerson),
				Team = new Team(),
				Leg = new Leg(),
				LegPerson = new LegPerson(),
				TeamPersons = new List<Person> (),
				Results = null,
				Category = null,
				Course = null
			} ;
		}
	}
}
