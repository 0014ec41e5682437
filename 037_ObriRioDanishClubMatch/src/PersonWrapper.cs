/*
 * Gathers Person objects under one result time, either empty with a given time or seeded from a
 * first person's own ResultTime.
 */
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.DanishClubMatch
{
    public class PersonWrapper
    {
        public int ResultTime { get; private set; }

        private List<Person> _persons;
        public IEnumerable<Person> Persons
        {
            get { return _persons; }
        }

        public PersonWrapper(int resultTime)
        {
            ResultTime = resultTime;
            _persons = new List<Person>();
        }

        public PersonWrapper(Person p)
        {
            ResultTime = p.ResultTime;
            _persons = new List<Person>();
            _persons.Add(p);
        }

        /// <summary>
        /// The person's ResultTime is not compared, so ResultTime stays whatever the constructor
        /// set.
        /// </summary>
        public void AddPerson(Person p)
        {
            _persons.Add(p);
        }
    }
}
