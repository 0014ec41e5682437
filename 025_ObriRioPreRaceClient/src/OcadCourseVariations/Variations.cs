/*
 * Holds a bundle of categories together with courses, teams, legs and persons keyed by int, and
 * every property starts empty rather than null.
 */
using ObriRio.DataAccessLayer;
using System.Collections.Generic;

namespace ObriRio.PreRaceClient.OcadCourseVariations
{
    public static class Variations
    {
        public class Data
        {
            public IReadOnlyCollection<Category> Categories { get; set; } = new List<Category>();
            public IDictionary<int, IReadOnlyCollection<Course>> Courses { get; set; } = new Dictionary<int, IReadOnlyCollection<Course>>();
            public IDictionary<int, IReadOnlyCollection<Team>> Teams { get; set; } = new Dictionary<int, IReadOnlyCollection<Team>>();
            public IDictionary<int, IReadOnlyCollection<Leg>> Legs { get; set; } = new Dictionary<int, IReadOnlyCollection<Leg>>();
            /// <summary>
            /// Unlike the other dictionaries, Persons maps each key to a single person rather than
            /// a collection.
            /// </summary>
            public IDictionary<int, Person> Persons { get; set; } = new Dictionary<int, Person>();
        }
    }
}
