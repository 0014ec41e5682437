/*
 * Pairs a start number with a display format for start selection lists, comparing entries by the
 * start number alone.
 */
using System;

namespace ObriRio.PreRaceClient
{
    /// <summary>
    /// Helper class for creating start selection comboboxes and tables
    /// </summary>
    public class StartData
    {
        private int start;
        private string startName;

        public int Start
        {
            get { return start; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public StartData(int start, string startName)
        {
            this.start = start;
            this.startName = startName;
        }

        /// <summary>
        /// Overrides object.ToString
        /// </summary>
        public override string ToString()
        {
            // startName serves as a format string with the number as {0}: startName Start {0} with
            // start 2 gives Start 2, and a name without {0} is shown unchanged.
            return string.Format(startName, start);
        }
        public override bool Equals(object o)
        {
            // DBNull is never equal; any other argument is cast to StartData and only the start
            // numbers are compared.
            if (DBNull.Value.Equals(o))
                return false;
            if (this.start == ((StartData)o).start)
                return true;
            return false;
        }

        public override int GetHashCode()
        {
            // The hash comes from the formatted text, so it depends on startName as well as the
            // number.
            return this.ToString().GetHashCode();
        }

        /// <summary>
        /// Two null references are equal, exactly one null is unequal, otherwise the start numbers
        /// decide; the != operator mirrors these cases.
        /// </summary>
        public static bool operator == (StartData start1, StartData start2)
        {
            if ((object)start1 == null && (object)start2 != null)
                return false;
            if ((object)start1 != null && (object)start2 == null)
                return false;
            if ((object)start1 == null && (object)start2 == null)
                return true;
            else if (object.Equals(start1.start, start2.start))
                return true;
            else
                return false;
        }


        public static bool operator != (StartData start1, StartData start2)
        {
            if ((object)start1 == null && (object)start2 != null)
                return true;
            if ((object)start1 != null && (object)start2 == null)
                return true;
            if ((object)start1 == null && (object)start2 == null)
                return false;
            else if (start1.start != start2.start)
                return true;
            else
                return false;
        }
    }
}
