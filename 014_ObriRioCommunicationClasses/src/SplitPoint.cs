/*
 * Collects the open competitors recorded at one split point of a course, identified by name and
 * order. It can turn them into Person objects that carry their would-be time as the result time.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.CommunicationClasses
{
    [Serializable]
    public class SplitPoint
    {
        private int splitOrder;
        private string name;
        private List<OpenPerson> persons;
        private Course c;

        public string Name
        {
            get { return name; }

        }


        public int PersonCount
        {
            get { return persons.Count; }
        }

        public int SplitPointOrder
        {
            get { return splitOrder; }
        }

        public int CourseId
        {
            get { return c.Id; }
        }



        public SplitPoint(string name, Course c, int splitPointOrder)
        {
            this.name = name;
            this.c = c;
            this.splitOrder = splitPointOrder;
            this.persons = new List<OpenPerson>();
        }

        public void AddPerson(OpenPerson person)
        {
            // Duplicates are detected through OpenPerson.Equals, which compares the wrapped
            // persons, so the same person is added only once whatever the time.
            if (!persons.Contains(person))
            {
                this.persons.Add(person);
            }
        }


        public List<Person> GetPersons()
        {
            List<Person> p1 = new List<Person>();

            if (persons != null && persons.Count > 0)
            {
                foreach (OpenPerson p in persons)
                {
                    // The returned objects are the wrapped persons themselves, so setting
                    // ResultTime and CheckingStatus here also changes the stored entries.
                    Person p2 = p.Person;
                    p2.ResultTime = p.TimeWouldBe;
                    p2.CheckingStatus = 1;
                    p1.Add(p2);
                }
            }
            return p1;
        }
    }
}
