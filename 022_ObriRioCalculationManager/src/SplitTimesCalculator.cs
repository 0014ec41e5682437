/*
 * Declares an empty calculator class with no state and a constructor that does nothing.
 */
using ObriRio.DataAccessLayer;
using static ObriRio.DataAccessLayer.Competition;

namespace ObriRio.CalculationManager
{
    public class SplitTimesCalculator
    {

        public SplitTimesCalculator()
        {
        }
    }
}
