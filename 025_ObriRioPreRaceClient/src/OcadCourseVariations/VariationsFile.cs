using ObriRio.UtilityClasses;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static ObriRio.PreRaceClient.OcadCourseVariations.VariationData;

namespace ObriRio.PreRaceClient.OcadCourseVariations
{
    public static class VariationsFile
    {
        public static Tuple<IDictionary<string, VariationData>, Problem> Read(string filePath, ILogProvider log)
        {
            try
            {
                List<VariationData> variationDataList = new List<VariationData>();

                using (var sr = new StreamReader(filePath))
                {
                    string line = null;
                    Tuple<string, string> header = null;
                    // Holds the team number, leg and variation name of each data line in the
                    // current block.
                    List<Tuple<int, int, string>> currentData = new List<Tuple<int, int, string>>();
                    int lineNumber = 0;

                    while ((line = sr.ReadLine()) != null)
                    {
                        lineNumber++;

                        if (string.IsNullOrWhiteSpace(line.Trim()))
                        {
                            continue;
                        }

                        try
                        {
                            // A line counts as a header only by containing ';', so a data line
                            // with a semicolon is treated as a header.
                            if (IsCategoryLine(line))
                            {
                                // The previous block is closed when the next header arrives; data
                                // lines read before the first header are dropped at this point.
                                if (header != null)
                                {
                                    variationDataList.Add(Process(header, currentData));
                                }
                                header = ReadHeader(line);
                                currentData = new List<Tuple<int, int, string>>();
                            }
                            else
                            {
                                currentData.Add(ReadData(line));
                            }
                        }
                        catch (Exception ex)
                        {
                            log.FireLog(ex.Message);
                            // The inner catch returns at once, so later lines are not checked and
                            // only the first bad line is reported.
                            return new Tuple<IDictionary<string, VariationData>, Problem>(null, Problem.FileError(lineNumber, ex.Message));
                        }
                    }

                    variationDataList.Add(Process(header, currentData));
                }

                return new Tuple<IDictionary<string, VariationData>, Problem>(variationDataList.ToDictionary(d => d.Category, d => d), null);
            }
            catch (Exception ex)
            {
                log.FireLog(ex.Message);
                return new Tuple<IDictionary<string, VariationData>, Problem>(null, Problem.FileError(0, ex.Message));
            }
        }

        private static VariationData Process(Tuple<string, string> header, List<Tuple<int, int, string>> data)
        {
            return new VariationData()
            {
                Category = header.Item1,
                CourseName = header.Item2,
                Variations = data.Select(d => new Variation { TeamNumber = d.Item1, Leg = d.Item2, Name = d.Item3 }).ToList()
            };
        }

        private static bool IsCategoryLine(string line)
        {
            return line.Contains(";");
        }

        private static Tuple<string, string> ReadHeader(string line)
        {
            // Example: "H21; H21C" gives ("H21", "H21C"). Empty parts are removed, so "H21;;H21C"
            // parses the same. A line with fewer than two non-empty parts throws and is reported
            // with its line number.
            var split = line.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            return new Tuple<string, string>(split[0].Trim(), split[1].Trim());
        }

        private static Tuple<int, int, string> ReadData(string line)
        {
            // Example: "12.3: A" gives (12, 3, "A"). Text after a second ':' is ignored. A
            // non-numeric number throws FormatException, and a missing part throws
            // IndexOutOfRangeException.
            var split = line.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            var teamAndLeg = split[0].Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            return new Tuple<int, int, string>(Convert.ToInt32(teamAndLeg[0].Trim()), Convert.ToInt32(teamAndLeg[1].Trim()), split[1].Trim());
        }
    }
}
