/*
 * Ties a runner's scoring wrapper to its region, so points awarded in a class also add to that
 * region's totals.
 */
namespace ObriRio.AreaMatch
{
    public class PersonAreaWrapper
    {
        public PersonPointsWrapper Person { get; set; }

        public Area Area { get; set; }

        public PersonAreaWrapper(PersonPointsWrapper p, Area a)
        {
            this.Person = p;
            this.Area = a;
        }
    }
}
