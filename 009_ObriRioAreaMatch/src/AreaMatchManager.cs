/*
 * Reads and scores a region match. Read creates an AreasReader, which parses the file and loads
 * each region's runners. Then, only if points or results were asked for, a PointsCalculator scores
 * and ranks those same Area objects in place. Content, Errors and MatchCategories read straight
 * from that reader, so they throw NullReferenceException until Read has run.
 */
using ObriRio.DataAccessLayer;
using System.Collections.Generic;

namespace ObriRio.AreaMatch
{
    public class AreaMatchManager
    {
        AreasReader areasReader;

        public bool Competitors { get; private set; }

        public bool CompetitorsPoints { get; private set; }

        public bool Results { get; private set; }

        public List<Area> Content { get { return areasReader.Areas; } }

        public List<string> Errors { get { return areasReader.Errors; } }

        public List<Category> MatchCategories { get { return areasReader.GetMatchCategories(); } }

        public static AreaMatchManager Create(bool readCompetitors, bool readCompetitorsPoints, bool readResults)
        {
            return new AreaMatchManager() { Competitors = readCompetitors, CompetitorsPoints = readCompetitorsPoints, Results = readResults };
        }

        public void Read(string filePath, CompetitionDatabase db)
        {
            areasReader = new AreasReader();
            areasReader.ReadAreas(filePath, db);
            // Without this branch, every region's Points, Position and podium counts, and every
            // runner's Points and Position, stay at zero.
            if (CompetitorsPoints || Results)
            {
                var calculator = new PointsCalculator();
                calculator.Calculate(areasReader.Areas, areasReader.GetMatchCategories());
            }
        }
    }
}
