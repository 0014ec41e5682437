using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ObriRio.UtilityClasses
{
    /// <summary>
    /// Reads the card log that the emit reader appends every read card line to. A line holds the
    /// message type, two zeros, the card number, two copies of the read time, the card number,
    /// week and year, then code/time pairs. Quotes are stripped before the line is split on commas.
    /// </summary>
    public static class CardLogReader
    {
        public const int FIELD_MESSAGE_TYPE = 0;
        public const int FIELD_CARD_NO = 3;
        public const int FIELD_CARD_READ_TIME = 5;
        public const int FIELD_FIRST_RESULT = 9;

        /// <summary>
        /// Fields of the card's logged read that holds the reader record (code 250): the first one,
        /// or the latest one when the card waits for an automatic re-read. Null when there is none.
        /// </summary>
        public static string[] GetEmitFieldsFromLog(string path, int cardNo, int reReadCardNo)
        {
            string[] found = null;
            foreach (string[] fields in ReadCardLines(path, cardNo))
            {
                if (Array.IndexOf(fields, "250", FIELD_FIRST_RESULT) < 0)
                    continue;
                found = fields;
                if (reReadCardNo != cardNo)
                    break;
            }
            return found;
        }

        /// <summary>
        /// How many times the card has been read into the log.
        /// </summary>
        public static int GetCardNumberCount(string path, int cardNo)
        {
            int count = 0;
            foreach (string[] fields in ReadCardLines(path, cardNo))
                count++;
            return count;
        }

        /// <summary>
        /// The log lines of one card in the order they were written. The path is the log file, or
        /// a folder whose .log files are read in name order.
        /// </summary>
        private static IEnumerable<string[]> ReadCardLines(string path, int cardNo)
        {
            List<string> files = new List<string>();
            if (Directory.Exists(path))
            {
                files.AddRange(Directory.GetFiles(path, "*.log"));
                files.Sort(StringComparer.Ordinal);
            }
            else if (File.Exists(path))
                files.Add(path);

            foreach (string file in files)
            {
                foreach (string line in File.ReadAllLines(file, Encoding.Default))
                {
                    string[] fields = line.Replace("\"", "").Split(',');
                    int card;
                    if (fields.Length > FIELD_CARD_NO && int.TryParse(fields[FIELD_CARD_NO], out card) && card == cardNo)
                        yield return fields;
                }
            }
        }
    }
}
