/*
 * Holds one record of a count, a start time and a categories text. The values are set once in the
 * constructor and only read afterwards, since the properties have getters only. The start time and
 * categories stay plain strings with no parsing.
 */
namespace ObriRio.PreRaceClient.Grids
{
    /// <summary>
    /// Class containing column data: count, start time and categories.
    /// </summary>
    public class ColumnData
    {
        private int count;
        private string startTime;
        private string categories;

        /// <summary>
        /// The values are stored exactly as given; null strings are kept as null.
        /// </summary>
        public ColumnData(int count, string startTime, string categories)
        {
            this.count = count;
            this.startTime = startTime;
            this.categories = categories;
        }

        public int Count
        {
            get
            {
                return count;
            }
        }

        public string StartTime
        {
            get
            {
                return startTime;
            }
        }

        public string Categories
        {
            get
            {
                return categories;
            }
        }
    }
}
