using ObriRio.DataAccessLayer;

namespace ObriRio.AreaMatch
{
    /// <summary>
    /// Result of one competitor in one match category; Position and Points are set only by
    /// PointsCalculator and stay zero otherwise.
    /// </summary>
    public class PersonPointsWrapper
    {
        /// <summary>
        /// Person
        /// </summary>
        public Person Person { get; set; }
        /// <summary>
        /// Points for the person in match race
        /// </summary>
        public int Points { get; set; }
        /// <summary>
        /// Position in match race for some category on some area
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p"></param>
        public PersonPointsWrapper(Person p) { Person = p; }
    }
}
