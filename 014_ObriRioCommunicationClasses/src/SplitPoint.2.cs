using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.CommunicationClasses
{
    /// <summary>
    /// This object is a derived version of time point. It does not contain the time point
    /// control codes etc, but only order number in splits and course in which the split
    /// point is. This object also can contain open persons who are waiting for better result.
    /// This object is base for GUI.SplitPoint
    /// </summary>
    [Serializable]
    public class SplitPoint
    {
        private int splitOrder;
        private string name;
        private List<OpenPerson> persons;
        private Course c;

        public string Name { get { return this.name; } }

        public int PersonCount { get { return persons.Count; } }

        public int SplitPointOrder { get { return splitOrder; } }

        public int CourseId { get { return c.Id; } }

        /// <summary>
        /// This object is a derived version of time point. It does not contain the time point
        /// control codes etc, but only order number in splits and course in which the split
        /// point is. This object also can contain open persons who are waiting for better result.
        /// This object is base for GUI.SplitPoint
        /// </summary>
        /// <param name="name"></param>
        /// <param name="c"></param>
        /// <param name="splitPointOrder"></param>
        public SplitPoint(string name, Course c, int splitPointOrder)
        {
            this.name = name;
            this.c = c;
            this.splitOrder = splitPointOrder;
            this.persons = new List<OpenPerson>();
        }

        /// <summary>
        /// Add OpenPerson to this split point
        /// </summary>
        /// <param name="person"></param>
        public void AddPerson(OpenPerson person) {
            if (!persons.Contains(person))
            {
                this.persons.Add(person);
            }
        }

        /// <summary>
        /// Retrun a list of open persons
        /// </summary>
        /// <returns></returns>
        public List<Person> GetPersons()
        {
            List<Person> list = new List<Person>();

            if (persons != null && persons.Count > 0)
            {
                Person p;
                foreach (OpenPerson op in persons)
                {
                    p = op.Person;
                    p.ResultTime = op.TimeWouldBe;
                    p.CheckingStatus = 1;
                    list.Add(p);
                }
            }

            return list;
        }

    }
}
