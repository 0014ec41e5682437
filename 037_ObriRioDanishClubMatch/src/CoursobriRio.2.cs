/*
 * Holds a named course's point totals for two clubs, starting from the constructor values and
 * changed only through AddPoints or subclass code.
 */
namespace ObriRio.DanishClubMatch
{
    public class CoursobriRio
    {
        public string Name { get; protected set; }

        public double Club1Points { get; protected set; }

        public double Club2Points { get; protected set; }

        public CoursobriRio(string courseName, double club1Points, double club2Points)
        {
            Name = courseName;
            Club1Points = club1Points;
            Club2Points = club2Points;
        }

        /// <summary>
        /// Adds each argument to its club's total, so starting at 0 then adding 3 and -1 leaves 2.
        /// </summary>
        public void AddPoints(double club1Points, double club2Points)
        {
            Club1Points += club1Points;
            Club2Points += club2Points;
        }
    }
}
