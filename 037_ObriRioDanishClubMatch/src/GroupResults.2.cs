/*
 * Reuses the course point tracking for a named group, passing all three values straight to the
 * base.
 */
namespace ObriRio.DanishClubMatch
{
    public class GroupResults : CoursobriRio
    {
        public GroupResults(string groupName, double club1Points, double club2Points)
            : base(groupName, club1Points, club2Points)
        {
        }
    }
}
