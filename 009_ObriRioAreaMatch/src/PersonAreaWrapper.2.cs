using ObriRio.DataAccessLayer;

namespace ObriRio.AreaMatch
{
    /// <summary>
    /// Pairs a competitor with their area so category-wide placings can add points back to the
    /// right area.
    /// </summary>
    public class PersonAreaWrapper
    {
        /// <summary>
        /// Person
        /// </summary>
        public PersonPointsWrapper Person { get; set; }
        /// <summary>
        /// Area
        /// </summary>
        public Area Area { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p"></param>
        /// <param name="a"></param>
        public PersonAreaWrapper(PersonPointsWrapper p, Area a) 
        { 
            // Holds the same wrapper object as the area's best list, so positions and points
            // written here show up there.
            Person = p;
            this.Area = a;
        }
    }
}
