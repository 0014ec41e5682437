/*
 * Writes race categories to a semicolon-separated text file for spreadsheet use, either for all
 * event days or only for the current day. ExportCategoriesToCSV opens the file and passes the
 * writer to ExportCategories, which first writes a localized header row and then one row per
 * category. Header and rows use the same competition-type checks in the same order, so relay
 * events get their extra columns in matching positions. Any failure is logged and reported as a
 * false result rather than thrown.
 */
using System;
using System.Linq;
using System.Reflection;
using System.IO;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Export
{
    /// <summary>
    /// The fields are protected, so derived exporters can reuse the stored language, database, log
    /// and competition type.
    /// </summary>
    public class CategoriesExporter
    {
        protected ILanguageProvider _language;
        protected int _competitionType;
        protected CompetitionDatabase _db;
        protected ILogProvider _log;

        public CategoriesExporter(int competitionType, CompetitionDatabase db, ILanguageProvider language, ILogProvider log)
        {
            _competitionType = competitionType;
            _db = db;
            _language = language;
            _log = log;
        }

        /// <summary>
        /// Returns false on any exception, including file access errors; rows written before the
        /// failure stay in the file.
        /// </summary>
        public bool ExportCategoriesToCSV(string fileName, bool allDays)
        {
            try
            {
                // The file is overwritten, not appended, and written in the system's default ANSI
                // code page so spreadsheet programs read local characters; disposing the writer
                // flushes it.
                using (StreamWriter swOutputFile = new StreamWriter(fileName, false, System.Text.Encoding.Default))
                {
                    ExportCategories(swOutputFile, allDays);
                }
            }
            catch (Exception ex)
            {
                Log(MethodInfo.GetCurrentMethod(), ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The header is written even when there are no categories, so an empty selection still
        /// produces a one-line file.
        /// </summary>
        private void ExportCategories(StreamWriter sw, bool allDays)
        {
            WriteExportHeaderLine(sw, allDays);

            Category[] categories = null;
            if (allDays)
            {
                categories = _db.GetAllCategories();
            }
            else
            {
                categories = _db.GetCategoriesOfCurrentDay();
            }

            if (categories != null && categories.Any())
            {
                string separator = ";";
                foreach (Category category in categories)
                {
                    string line = "";
                    // Only categories with exactly one subcategory are exported; those with none
                    // or several are skipped without a row.
                    if (category.SubCategories.Count == 1)
                    {
                        if (allDays)
                        {
                            // With all days, the first column is the category's CompetitionId,
                            // matching the day column in the header.
                            line = category.CompetitionId.ToString() + separator;
                        }

                        line = line + category.Name + separator;
                        line = line + category.SubCategories.Values[0].StartNumber.ToString() + separator;
                        line = line + category.SubCategories.Values[0].FinishNumber.ToString() + separator;
                        line = line + category.SubCategories.Values[0].MinCompetitorStartNumber.ToString() + separator;
                        line = line + TimeHelper.TimeToString(category.SubCategories.Values[0].FirstStartTime) + separator;
                        line = line + TimeHelper.TimeToString(category.StartingIntervalTime) + separator;

                        // Relay events get two extra columns after the interval; an empty stored
                        // time gives an empty column instead of a formatted value.
                        if (_competitionType == (int)CompetitionType.Relay) // relay team
                        {
                            if (category.s_LegFinishEndTime == "")
                                line = line + separator;
                            else
                                line = line + Utilities.GetShortTimeFromTimeSpan(category.LegFinishEndTime) + separator;

                            if (category.s_RelayMassStartTime == "")
                                line = line + separator;
                            else
                                line = line + Utilities.GetShortTimeFromTimeSpan(category.RelayMassStartTime) + separator;
                        }
                        // Amounts use two decimals with the current culture's separator, so 12.5
                        // becomes "12.50" or "12,50".
                        line = line + string.Format("{0:0.00}", category.FeeAmount) + separator;
                        line = line + string.Format("{0:0.00}", category.LateFeeAmount) + separator;
                        line = line + Utilities.GetTimeFromSeconds(category.Penalty, true) + separator;
                        line = line + category.TimingMode.ToString() + separator;
                        // The same column holds leg count for relay events and vacant place count
                        // otherwise, matching the header choice.
                        if (_competitionType == (int)CompetitionType.Relay) // relay team
                        {
                            line = line + category.RelayLegAmount.ToString() + separator;
                        }
                        else
                        {
                            line = line + category.VacantPlaceCount.ToString() + separator;
                        }
                        // A negative prize amount is exported as a percentage: -10 becomes "10%",
                        // while 3 stays "3".
                        if (category.PrizeAmount < 0) // percent
                        {
                            line = line + (-category.PrizeAmount).ToString() + "%" + separator;
                        }
                        else
                        {
                            line = line + category.PrizeAmount.ToString() + separator;
                        }
                        line = line + category.AgeMin.ToString() + separator;
                        line = line + category.AgeMax.ToString() + separator;
                        line = line + category.Gender.ToString() + separator;
                        line = line + category.CorrespondingLicregName + separator;
                        // Every field, the last one included, is followed by a separator, so each
                        // row ends with a semicolon.
                        line = line + GetCourseLength(category) + separator;

                        sw.WriteLine(line);
                    }
                }
            }
        }

        /// <summary>
        /// The column order here must match ExportCategories exactly, since nothing else ties
        /// header names to row fields.
        /// </summary>
        private void WriteExportHeaderLine(StreamWriter sw, bool allDays)
        {
            string header = "";
            string separator = ";";
            if (allDays)
            {
                header = header + GetString("COMPETITION_DAY2.Text") + separator;
            }
            header = header + GetString("COLUMN_CATEGORY.Text") + separator;
            header = header + GetString("COLUMN_STARTNO.Text") + separator;
            header = header + GetString("COLUMN_FINISHNO.Text") + separator;
            header = header + GetString("COLUMN_MINSTARTNO.Text") + separator;
            header = header + GetString("COLUMN_FIRST_STARTTIME.Text") + separator;
            header = header + GetString("COLUMN_INTERVAL.Text") + separator;
            if (_competitionType == (int)CompetitionType.Relay) // relay team
            {
                header = header + GetString("COLUMN_RELAY_CHANGE_CLOSING_TIME.Text") + separator;
                header = header + GetString("COLUMN_RELAY_MASS_START_TIME.Text") + separator;
            }
            header = header + GetString("COLUMN_FEE.Text") + separator;
            header = header + GetString("COLUMN_LATE_FEE.Text") + separator;
            header = header + GetString("COLUMN_PENALTY.Text") + separator;
            header = header + GetString("COLUMN_TIMING_TYPE.Text") + separator;
            if (_competitionType == (int)CompetitionType.Relay) // relay team
            {
                header = header + GetString("COLUMN_RELAY_LEG_AMOUNT.Text") + separator;
            }
            else
            {
                header = header + GetString("COLUMN_VACANTS.Text") + separator;
            }
            header = header + GetString("PRIZES_COUNT.Text") + separator;
            // The age columns use fixed English names rather than language keys.
            header = header + "AgeMin" + separator;
            header = header + "AgeMax" + separator;
            header = header + GetString("COLUMN_GENDER.Text") + separator;
            header = header + GetString("LICENSECATEGORY.Text") + separator;
            header = header + GetString("TOOLTIP_COLUMN_COURSE_LENGTH.Text") + separator;

            sw.WriteLine(header);
        }

        /// <summary>
        /// Looks up courses of the category's first subcategory only; a null result gives an empty
        /// string.
        /// </summary>
        private string GetCourseLength(Category cat)
        {
            string sCourseLength = "";            
            Course[] courses = _db.GetCoursesOfSubcategory(cat.SubCategories.First().Value.Id);
            if (courses != null)
            {
                bool first = true;
                // Lengths are grouped by their two-decimal text, so duplicates appear once in
                // first-seen order: lengths 5, 5 and 10.5 give "5.00|10.50".
                foreach (var length in courses.GroupBy(course => String.Format("{0:0.00}", course.Length)))
                {
                    if (!first)
                    {
                        sCourseLength += "|";
                    }
                    sCourseLength += length.Key;
                    first = false;
                }
            }
            return sCourseLength;
        }

        /// <summary>
        /// Without a language provider the key itself is returned, so the header still has text in
        /// every column.
        /// </summary>
        protected string GetString(string name)
        {
            if (_language == null)
            {
                return name;
            }
            return _language.GetString(name);
        }

        /// <summary>
        /// Does nothing when no log provider was given, so export failures are then only visible
        /// through the false result.
        /// </summary>
        protected void Log(MethodBase method, Exception ex)
        {
            if (_log != null)
            {
                _log.Log(method, ex);
            }
        }
    }
}
