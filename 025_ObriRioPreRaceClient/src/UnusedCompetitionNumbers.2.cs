using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ObriRio.PreRaceClient
{
	/// <summary>
	/// Handles unused competition numbers.
	/// </summary>
	[XmlRoot("UnusedCompetitionNumbers")]
    public class UnusedCompetitionNumbers
	{
		/// <summary>
		/// Initializes the object.
		/// </summary>
        public UnusedCompetitionNumbers()
		{
            // The list is created here so SetNumbers and serialization always start from a
            // non-null list.
            numbers = new List<int>();
		}
        /// <summary>
        /// List of unused competition numbers.
        /// </summary>
        [XmlArray("numbers"), XmlArrayItem("number", typeof(int))]
        public List<int> numbers;
		/// <summary>
		/// Gets unused competition numbers.
		/// </summary>
		public int[] GetNumbers()
		{
			// Returns null, not an empty array, when there are no numbers.
			int[] a = null;
			if (numbers != null && numbers.Count > 0)
				a = numbers.ToArray();
			return a;
		}
		/// <summary>
		/// Sets unused competition numbers.
		/// </summary>
        public void SetNumbers(IEnumerable<int> numbers)
		{
			this.numbers.Clear();
			// An empty input leaves the list cleared; a non-empty one replaces it with a new copy.
			if (numbers.Any())
                this.numbers = numbers.ToList();
		}
		/// <summary>
		/// Saves unused competition numbers.
		/// </summary>
		/// <param name="path">path where to save numbers</param>
		public void Save(string path)
		{
			// The file is always named UnusedNumbers.xml inside the given folder.
			if (!path.EndsWith("\\"))
				path += "\\";
			string filepath = String.Format("{0}{1}.xml", path, "UnusedNumbers");
			XmlSerializer formatter = new XmlSerializer(typeof(UnusedCompetitionNumbers));
			// Encoding.Default here matches the reader in LoadNumbers.
			XmlTextWriter stream = new XmlTextWriter(filepath, System.Text.Encoding.Default);
			formatter.Serialize(stream, this);
			stream.Close();
		}
		/// <summary>
		/// Loads unused competition numbers.
		/// </summary>
		/// <param name="path">where to seek for numbers file</param>
		public static int[] LoadNumbers(string path)
		{
			if (!path.EndsWith("\\"))
				path += "\\";

			UnusedCompetitionNumbers ucn = null;
			try
			{
				string filepath = String.Format("{0}{1}.xml", path, "UnusedNumbers");
				if (File.Exists(filepath))
				{
					XmlSerializer formatter = new XmlSerializer(typeof(UnusedCompetitionNumbers));
					TextReader stream = new StreamReader(filepath, System.Text.Encoding.Default);
					ucn = (UnusedCompetitionNumbers)formatter.Deserialize(stream);
					stream.Close();
					return (ucn.GetNumbers());
				}
				else
					return null;
			}
			catch
			{
				return null;
			}
		}
	} // class UnusedCompetitionNumbers
} // namespace ObriRio.PreRaceClient
