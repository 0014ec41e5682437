/*
 * Keeps two clubs' point totals for a named course, set by the constructor and then only raised or
 * lowered through AddPoints or subclasses.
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
        /// Both totals change in one call; negative arguments lower them, so totals 3 and 1 with
        /// (-1, 2) become 2 and 3.
        /// </summary>
        public void AddPoints(double club1Points, double club2Points)
        {
            Club1Points += club1Points;
            Club2Points += club2Points;
        }
    }
}
