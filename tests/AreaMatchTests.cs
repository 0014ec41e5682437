/*
 * Checks area match scoring end to end. Each Area first picks its best runners per category from a
 * shared competition-number map. PointsCalculator then pools the best runners of all areas in a
 * category, pays points by place and orders the area list. Both ReadPersonsAndResolveBest calls
 * come before Calculate, since Calculate scores the best runners they resolve.
 */
using System.Collections.Generic;
using ObriRio.AreaMatch;
using ObriRio.DataAccessLayer;
using Xunit;

namespace ObriRio.Tests
{
    public class AreaMatchTests
    {
        /// <summary>
        /// Builds a runner already checked OK, so only the result time decides whether and where
        /// the runner ranks.
        /// </summary>
        private static Person NewPerson(Day day, int id, string name, int categoryId, int resultTime)
        {
            Person p = new Person(day);
            p.Id = id;
            p.Name = name;
            p.CategoryId = categoryId;
            p.CheckingStatus = Person.CHECKING_STATUS_OK;
            p.ResultTime = resultTime;
            return p;
        }

        // Two regions run one match class: the best runners of both are pooled, ranked by time
        // and paid 10, 8, 7 points; a runner without a time is not among the best.
        [Fact]
        public void RegionsAreScoredAndRankedByTheirRunnersPlaces()
        {
            Day day = new Day(1, 1);
            Category h14 = new Category(day);
            h14.Id = 10;
            h14.Name = "H14";
            Dictionary<int, Category> categories = new Dictionary<int, Category> { { 10, h14 } };

            Dictionary<int, Person> byCompNo = new Dictionary<int, Person>
            {
                { 1, NewPerson(day, 101, "Aho Aki", 10, 600) },
                { 2, NewPerson(day, 102, "Berg Bo", 10, 700) },
                { 3, NewPerson(day, 103, "Cajander Cai", 10, 650) },
                { 4, NewPerson(day, 104, "Dahl Dan", 10, 0) }
            };

            Area north = new Area { Name = "North" };
            north.CompetitionNumbers.AddRange(new[] { 1, 2 });
            Area south = new Area { Name = "South" };
            south.CompetitionNumbers.AddRange(new[] { 3, 4 });

            List<string> errors = new List<string>();
            north.ReadPersonsAndResolveBest(byCompNo, categories, errors);
            south.ReadPersonsAndResolveBest(byCompNo, categories, errors);

            // South is listed first on purpose: the first assertion then shows that Calculate
            // reorders the list itself by points.
            List<Area> areas = new List<Area> { south, north };
            new PointsCalculator().Calculate(areas, new List<Category> { h14 });

            Assert.Empty(errors);
            Assert.Same(north, areas[0]);
            // North gets 10 for 600 s and 7 for 700 s, while South's 650 s takes 8, so the totals
            // are 17 against 8.
            Assert.Equal(17, north.Points);
            Assert.Equal(1, north.Position);
            Assert.Equal(8, south.Points);
            Assert.Equal(2, south.Position);
            Assert.Single(south.BestCompetitors[h14]);
            Assert.Equal(1, north.FirstPositions);
            Assert.Equal(1, north.ThirdPositions);
        }
    }
}
