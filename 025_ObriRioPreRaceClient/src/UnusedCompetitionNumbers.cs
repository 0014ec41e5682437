/*
 * Holds a list of integers and stores it as UnusedNumbers.xml in a given directory through
 * XmlSerializer; the static LoadNumbers reads that file back into a new instance and returns its
 * numbers. An empty list, a missing file and an unreadable file all come back as null, so callers
 * must treat null as "no numbers".
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ObriRio.PreRaceClient
{
    [XmlRoot("UnusedCompetitionNumbers")]
    public class UnusedCompetitionNumbers
    {
        /// <summary>
        /// Serialized as a "numbers" element with one "number" child per value; the field must stay
        /// public for XmlSerializer to write and read it.
        /// </summary>
        [XmlArray("numbers")]
        [XmlArrayItem("number", typeof(int))]
        public List<int> numbers;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to build the object while loading.
        /// </summary>
        public UnusedCompetitionNumbers()
        {
            numbers = new List<int>();
        }

        public int[] GetNumbers()
        {
            // Returns null rather than an empty array when the list is empty.
            int[] result = null;
            if (numbers != null && numbers.Count > 0)
            {
                result = numbers.ToArray();
            }
            return result;
        }

        public void SetNumbers(IEnumerable<int> numbers)
        {
            this.numbers.Clear();
            // An empty input leaves the list cleared; otherwise the list is replaced by a fresh
            // copy of the input.
            if (numbers.Any())
            {
                this.numbers = numbers.ToList();
            }
        }

        public void Save(string path)
        {
            // A trailing backslash is added so "data" and "data\\" both name the same
            // UnusedNumbers.xml.
            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }
            string fileName = string.Format("{0}{1}.xml", path, "UnusedNumbers");
            XmlSerializer serializer = new XmlSerializer(typeof(UnusedCompetitionNumbers));
            // Encoding.Default is the system code page; LoadNumbers reads with the same encoding
            // so the text round-trips.
            XmlTextWriter writer = new XmlTextWriter(fileName, Encoding.Default);
            serializer.Serialize(writer, this);
            writer.Close();
        }

        public static int[] LoadNumbers(string path)
        {
            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }
            try
            {
                string fileName = string.Format("{0}{1}.xml", path, "UnusedNumbers");
                if (File.Exists(fileName))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(UnusedCompetitionNumbers));
                    TextReader reader = new StreamReader(fileName, Encoding.Default);
                    UnusedCompetitionNumbers loaded = (UnusedCompetitionNumbers)serializer.Deserialize(reader);
                    reader.Close();
                    return loaded.GetNumbers();
                }
                return null;
            }
            catch
            {
                // Any read or parse error yields null, the same result as a missing file.
                return null;
            }
        }
    }
}
