/*
 * Wraps a runner with the place and points earned in its class; both stay zero until scored.
 */
using ObriRio.DataAccessLayer;

namespace ObriRio.AreaMatch
{
    public class PersonPointsWrapper
    {
        public Person Person { get; set; }

        public int Points { get; set; }

        public int Position { get; set; }

        public PersonPointsWrapper(Person p)
        {
            this.Person = p;
        }
    }
}
