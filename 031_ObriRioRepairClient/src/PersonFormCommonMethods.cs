/*
 * Static helpers for person forms that choose a free competition number from the cached
 * per-category numbers, check the database for an existing license, card or competition number,
 * and test a birth year against a category's age limits. The number search starts one past the
 * highest number of the category, or of all categories, and steps upward past every number listed
 * as unusable or used on any day. The two checks show a message box themselves and return the
 * verdict.
 */
using System;
using System.Linq;

using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;

namespace ObriRio.RepairClient
{
    /// <summary>
    /// This class has common method needed in several forms/places for personal information.
    /// </summary>
    internal class PersonFormCommonMethods
    {
        /// <summary>
        /// Calculates a competition number that is inside a specific 'group' and is
        /// free to use corresponding to the goven category ID.
        /// </summary>
        /// <param name="catId">The category id to get competition numbers for. If id is not in list,
        /// next highest value is returned.</param>
        /// <returns>The calculated free competition number.</returns>
        public static int CalculateFreeCompNo(LocalCompetitionData localDb, int catId, ILogProvider log) {
            try {
                // Without the per-category map no number can be computed, so 0 is returned.
                if (localDb.competitionNumbersPerCategory == null) {
                    return 0;
                }
                if (catId <= 0) {
                    return GetNextFreeNumber(GetBiggest(localDb) + 1, localDb);
                }
                // For example, category numbers {101, 102, 105} with 106 unusable start the search
                // at 106 and return 107. A known category with no numbers yet returns 0, while an
                // unknown one falls back to one past the overall maximum.
                if (localDb.competitionNumbersPerCategory.ContainsKey(catId)) {
                    int catCompNo = 0;
                    if (localDb.competitionNumbersPerCategory[catId].Any()) {
                        catCompNo = localDb.competitionNumbersPerCategory[catId].Max();
                        catCompNo++;
                        catCompNo = GetNextFreeNumber(catCompNo, localDb);
                        return catCompNo;
                    } else {
                        return catCompNo;
                    }
                } else {
                    int next = GetBiggest(localDb);
                    next++;
                    next = GetNextFreeNumber(next, localDb);
                    return next;
                }
            } catch (Exception ex) {
                // Any exception is logged when a log is given, and the method then returns 0.
                if (log != null) {
                    log.FireLog("PersonFormCommonMethods::CalculateFreeCompNo() " + ex.Message);
                }
            }
            return 0;
        }

        public static bool ValuesExists(CompetitionDatabase db, ILanguageProvider language, int license, int card, int compNo, ObriRio.DataAccessLayer.Day day) {
            string sql = "";
            // The license is checked across all PERSON rows, not only the given day, and a value
            // of 0 or less skips this check.
            if (license > 0) {
                sql = string.Format("SELECT COUNT(*) FROM PERSON WHERE LICENSE = {0}", license);
                if (db.GetCountBySql(sql) > 0) {
                    Utilities.OkMessageBox(language.GetString("DATA_EXISTS.Text"), System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return true;
                }
            }
            // The card number is always compared, while the competition number is added to the
            // query only when it is positive.
            sql = string.Format("SELECT COUNT(*) FROM PERSON_DAY WHERE COMPETITION_ID = {0} AND CARDNO = {1}",
                                day.CompetitionDay, card);
            if (compNo > 0) {
                sql = string.Format("SELECT COUNT(*) FROM PERSON_DAY WHERE COMPETITION_ID = {0} AND (CARDNO = {1} OR COMPNO = {2})",
                                    day.CompetitionDay, card, compNo);
            }
            if (db.GetCountBySql(sql) > 0) {
                Utilities.OkMessageBox(language.GetString("DATA_EXISTS2.Text"), System.Windows.Forms.MessageBoxIcon.Asterisk);
                return true;
            }
            return false;
        }

        public static bool CheckBirthYear(int birthyear, Category cat, ILanguageProvider language) {
            try {
                // Age is the difference of calendar years, so it can be one higher than the exact
                // age. A limit of 0 means no limit, and an age below 1 always fails.
                int age = DateTime.Now.Year - birthyear;
                if (age < 1 || (age > cat.AgeMax && cat.AgeMax > 0) || (age < cat.AgeMin && cat.AgeMin > 0)) {
                    Utilities.OkMessageBox(language.GetString("BIRTHYEAR_NOT_OK.Text"), System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return false;
                }
            } catch { }
            return true;
        }

        private static int GetBiggest(LocalCompetitionData localDb) {
            int maxCompCardNo = 0;
            // Returns 0 when no category holds any number.
            if (localDb.competitionNumbersPerCategory.Values.Any()) {
                var compCardNos = localDb.competitionNumbersPerCategory.Values.SelectMany(list => list);
                if (compCardNos.Any()) {
                    maxCompCardNo = compCardNos.Max();
                }
            }
            return maxCompCardNo;
        }

        private static int GetNextFreeNumber(int compNo, LocalCompetitionData localDb) {
            while (IsInUse(compNo, localDb)) {
                compNo++;
            }
            return compNo;
        }

        /// <summary>
        /// Return true if compNo is in use.
        /// </summary>
        private static bool IsInUse(int compNo, LocalCompetitionData localDb) {
            // Null collections count as empty, so they never mark a number as in use.
            if (localDb.unusableCompetitorNumbers != null && localDb.unusableCompetitorNumbers.Contains(compNo)) {
                return true;
            }
            if (localDb.allCompetitionNumbersOfAllDays != null && localDb.allCompetitionNumbersOfAllDays.Contains(compNo)) {
                return true;
            }
            return false;
        }
    }
}
