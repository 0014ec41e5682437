/*
 * Collects Person objects that share one result time, which is set at construction either directly
 * or from the first person. AddPerson appends more persons without comparing their times.
 * GroupResults passes a group name and two club point totals to its base, CoursobriRio.
 */
using System.Collections.Generic;

namespace ObriRio.DanishClubMatch
{
    public class PersonWrapper
    {
        private List<ObriRio.DataAccessLayer.Person> _persons;

        public int ResultTime { get; private set; }
        /// <summary>
        /// Returns the internal list itself rather than a copy, so callers see persons added later
        /// through AddPerson.
        /// </summary>
        public IEnumerable<ObriRio.DataAccessLayer.Person> Persons { get { return _persons; } }
        
        public PersonWrapper(int resultTime)
        {
            this.ResultTime = resultTime;
            _persons = new List<ObriRio.DataAccessLayer.Person>();
        }

        public PersonWrapper(ObriRio.DataAccessLayer.Person p)
        {
            this.ResultTime = p.ResultTime;
            _persons = new List<ObriRio.DataAccessLayer.Person>();
            _persons.Add(p);
        }

        public void AddPerson(ObriRio.DataAccessLayer.Person p)
        {
            _persons.Add(p);
        }
    }

    public class GroupResults : CoursobriRio
    {
        public GroupResults(string groupName, double club1Points, double club2Points)
            : base(groupName, club1Points, club2Points)
        {
        }

    }

}
