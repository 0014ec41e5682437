/*
 * Bundles one relay competitor with the team, leg, leg entry, teammates, results, category and
 * course that go with them. The constructor is private, so instances come only from Create or
 * CreateEmpty.
 */
using System.Collections.Generic;

namespace ObriRio.DataAccessLayer
{
	public class RelayPerson
	{
		private RelayPerson()
		{

		}
		public Person Person { get; private set; }
		public Team Team { get; private set; }
		public Leg Leg { get; private set; }
		public LegPerson LegPerson { get; private set; }
		/// <summary>
		/// Results is the only property with a public setter, so it can be filled after creation;
		/// the others are set only by the two factory methods.
		/// </summary>
		public Results[] Results { get; set; }
		public List<Person> TeamPersons { get; private set; }
		public Category Category { get; private set; }
		public Course Course { get; private set; }

		public static RelayPerson Create(Person person, Team team, Leg leg, LegPerson legPerson, List<Person> teamPersons, Results[] results, Category category, Course course)
		{
			return new RelayPerson() { Person = person, Team = team, Leg = leg, LegPerson = legPerson, Results = results, TeamPersons = teamPersons, Category = category, Course = course };
		}

		/// <summary>
		/// Builds a new Person from copyPerson and pairs it with default Team, Leg and LegPerson
		/// objects and an empty teammate list, while Results, Category and Course stay null for
		/// callers to check.
		/// </summary>
		public static RelayPerson CreateEmpty(Person copyPerson)
		{
			return new RelayPerson() {
				Person = new Person(copyPerson),
				Team = new Team(), 
				Leg = new Leg(), 
				LegPerson = new LegPerson(), 
				TeamPersons =  new List<Person>(), 
				Results = null, 
				Category = null, 
				Course = null
			};
		}
	}
}
