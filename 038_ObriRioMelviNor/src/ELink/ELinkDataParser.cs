/*
 * Parses ELink service text into ELinkData records. The text is split into rows at "!", and rows
 * without "BM" are skipped. Each remaining row is split at tabs into fields tagged by their first
 * letter. A row that fails to parse is dropped instead of failing the whole batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObriRio.UtilityClasses;

namespace ObriRio.MelviNor.ELink {
    public static class ELinkDataParser {
        public static IEnumerable<ELinkData> Parse(string serverData, ILogProvider log = null) {
            var resultData = new List<ELinkData>();
            if (!string.IsNullOrWhiteSpace(serverData)) {
                // Null or blank input gives an empty list, and empty pieces between consecutive
                // "!" are discarded.
                var serverPunches = serverData.Split(new[] { "!" }, StringSplitOptions.RemoveEmptyEntries);
                if (serverPunches != null) {
                    foreach (var punch in serverPunches) {
                        Log(log, punch);
                        if (!punch.Contains("BM")) {
                            Log(log, "skipping non BM row");
                            continue;
                        }

                        var receivedELinkData = CreateELinkData(punch);

                        if (receivedELinkData != null) resultData.Add(receivedELinkData);
                    }
                }
            }
            return resultData;
        }

        private static ELinkData CreateELinkData(string punch, ILogProvider log = null) {
            try {
                string[] parts = punch.Split('\t');
                // Each tag letter N, C, E and z must begin exactly one field, because Single
                // throws on none or several; for example, a field "N12345" gives card 12345.
                return new ELinkData {
                    Card = Convert.ToInt32(parts.Single(f => f.StartsWith("N")).Substring(1).Trim()),
                    PunchCode = Convert.ToInt32(parts.Single(f => f.StartsWith("C")).Substring(1).Trim()),
                    CardReadTime = TimeSpan.ParseExact(parts.Single(f => f.StartsWith("E")).Substring(1).Trim(), @"h\:mm\:ss\.fff", null),   // 13:43:54.831
                    ResultRecordedTime = DateTime.ParseExact(parts.Single(f => f.StartsWith("z")).Substring(1).Trim(), @"yyyy-MM-dd HH\:mm\:ss", null),  // Result recorded in 2017-07-27 11:32:34 timezone(UTC)
                };
            } catch (Exception ex) {
                // Any parse error makes this row return null, which Parse leaves out.
                Log(log, "Failed: " + punch + " Exception: " + ex.Message + " ");
                return null;
            }
        }

        private static void Log(ILogProvider log, string message) {
            log?.FireLog(message);
        }
    }
}
