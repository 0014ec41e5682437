/*
 * Immutable holder that pairs a count with a start time string and a categories string, all set
 * once in the constructor and exposed only through read-only properties.
 */
namespace ObriRio.PreRaceClient.Grids
{
    public class ColumnData
    {
        private int count;
        private string startTime;
        private string categories;

        public int Count => count;
        public string StartTime => startTime;
        public string Categories => categories;

        public ColumnData(int count, string startTime, string categories)
        {
            this.count = count;
            this.startTime = startTime;
            this.categories = categories;
        }
    }
}
