/*
 * Holds the options used when reading import files: the column delimiter, the text encoding and
 * the order of first and last names, plus a class list.
 */
using System.Collections.Generic;
using System.Text;
using ObriRio.DataAccessLayer;

namespace ObriRio.PreRaceClient.Import
{
    public class ImportSettings
    {
        public string Delimiter { get; set; }
        public Encoding Encoding { get; set; }
        public bool FirstNameFirst { get; set; }
        public List<Category> Categories { get; set; }

        /// <summary>
        /// Defaults are the system's default encoding, comma-separated columns and first name
        /// before last name; Categories stays null.
        /// </summary>
        public static ImportSettings CreateDefaultSettings()
        {
            return new ImportSettings() 
            {
                Encoding = Encoding.Default,
                Delimiter = ",",
                FirstNameFirst = true
            };
        }

        /// <summary>
        /// Private, so the factory method is the only way to create settings.
        /// </summary>
        private ImportSettings()
        {
        }
    }
}
