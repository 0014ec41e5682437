/*
 * Runs the whole variations import on a thread-pool task. It reads and parses the file, and if
 * that failed it returns just the single file problem. Otherwise it collects the database data,
 * applies the variations, saves every person whose course changed in one ModifyPersons call, and
 * returns the problems left over.
 */
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ObriRio.PreRaceClient.OcadCourseVariations
{
    public static class VariationsImport
    {
        public async static Task<IReadOnlyCollection<Problem>> FromFile(string filePath, IReadOnlyCollection<Category> categories, CompetitionDatabase db, ILogProvider log)
        {
            return await Task.Run(() =>
            {
                var variationsFromFile = VariationsFile.Read(filePath, log);
                if (variationsFromFile.Item2 != null)
                {
                    return new List<Problem>() { variationsFromFile.Item2 };
                }
                var result = VariationsData.Apply(VariationsDataCollector.Collect(categories, db), variationsFromFile.Item1);
                if (result.Item1.Any())
                {
                    // Saving is skipped when no leg was given a course.
                    db.ModifyPersons(result.Item1.ToArray());
                }
                return result.Item2;
            });
        }
    }
}
