/*
 * Reads a comma-separated text file in which each line gives a team name followed by CompNo
 * values, and returns a map from each CompNo to its team name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ObriRio.UtilityClasses;

namespace ObriRio.GoldenCompass
{
    internal static class TeamsReader
    {
        public static Dictionary<int, string> ReadAndCreateTeamsFromFile(string filePath, ILogProvider log)
        {
            // Stays null until a line with a non-empty field is read, so an empty or unreadable
            // file returns null and the caller falls back to clubs.
            Dictionary<int, string> teamNameOfCompNo=null;
            try
            {
                using (TextReader reader = new StreamReader(filePath))
                {
                    string txt;
                    while ((txt = reader.ReadLine()) != null)
                    {
                        // Empty fields are dropped, so the first field kept is the team name; for
                        // "Lions,12,15" both 12 and 15 map to Lions.
                        string[] split = txt.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        if (split != null && split.Length > 0)
                        {
                            if (teamNameOfCompNo == null)
                                teamNameOfCompNo = new Dictionary<int, string>();

                            string team = "";
                            foreach (string s in split)
                            {
                                if (team == "")
                                    team = s;
                                else
                                {
                                    int compNo;
                                    // Non-numeric entries are skipped, and a CompNo stays with the
                                    // first team that lists it.
                                    if (int.TryParse(s, out compNo) && !teamNameOfCompNo.ContainsKey(compNo))
                                        teamNameOfCompNo.Add(compNo, team);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error, such as a missing file, is logged, and the entries read before it are
                // still returned.
                if (log != null) log.FireLog("GolderCompass::TeamsReader: " + ex.Message);
            }
            return teamNameOfCompNo;
        }
    }
}
