using System.Collections.Generic;
using ObriRio.DataAccessLayer;

namespace ObriRio.AreaMatch
{
    /// <summary>
    /// Entry point for reading areas from a file and, when points or results are requested, scoring
    /// them.
    /// </summary>
    public class AreaMatchManager
    {
        /// <summary>
        /// Factory
        /// </summary>
        /// <param name="readCompetitors"></param>
        /// <param name="readCompetitorsPoints"></param>
        /// <param name="readResults"></param>
        /// <returns></returns>
        public static AreaMatchManager Create(bool readCompetitors, bool readCompetitorsPoints, bool readResults)
        {
            // Flags only decide whether points are calculated in Read; Competitors alone triggers
            // no extra work.
            AreaMatchManager ret = new AreaMatchManager()
            {
                Competitors = readCompetitors,
                CompetitorsPoints = readCompetitorsPoints,
                Results = readResults
            };
            return ret;
        }

        /// <summary>
        /// Null until Read is called, so Content, Errors and MatchCategories throw before the first
        /// Read.
        /// </summary>
        private AreasReader areasReader;

        /// <summary>
        /// Whether competitors are requested
        /// </summary>
        public bool Competitors { get; private set; }
        /// <summary>
        /// Whether points of competitors are requested
        /// </summary>
        public bool CompetitorsPoints { get; private set; }
        /// <summary>
        /// Whether results are requested
        /// </summary>
        public bool Results { get; private set; }
        /// <summary>
        /// The raw content
        /// </summary>
        public List<Area> Content { get { return areasReader.Areas; } }
        /// <summary>
        /// Errors encountered in reading
        /// </summary>
        public List<string> Errors { get { return areasReader.Errors; } }
        /// <summary>
        /// Match categories
        /// </summary>
        public List<Category> MatchCategories { get { return areasReader.GetMatchCategories(); } }

        /// <summary>
        /// Read the contenst of a file (list of areas (osuusalue) etc.)
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="db">Database connection</param>
        public void Read(string filePath, CompetitionDatabase db)
        {
            // A new reader on each Read, so errors and areas from an earlier read are discarded.
            this.areasReader = new AreasReader();
            this.areasReader.ReadAreas(filePath, db);
            if (this.CompetitorsPoints || this.Results)
            {
                // Calculation re-sorts Content by ranking, replacing the by-name order from the
                // reader.
                PointsCalculator pc = new PointsCalculator();
                pc.Calculate(this.areasReader.Areas, this.areasReader.GetMatchCategories());
            }
        }
        
    }
}
