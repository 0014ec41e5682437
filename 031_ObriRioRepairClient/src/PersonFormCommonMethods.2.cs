/*
 * Helps a person entry form pick the next free competition number, detect a license, card or
 * competition number already stored, and check a birth year against a category's age limits. A new
 * number starts one above the highest number in the chosen category, or above the highest of all
 * categories when the category is unset or new. It then steps past numbers marked unusable or used
 * on any day. Both checks show a message box themselves when they fail.
 */
using System;
using System.Linq;
using System.Text;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using System.Windows.Forms;

namespace ObriRio.RepairClient
{
    class PersonFormCommonMethods
    {

        /// <summary>
        /// Returns 0 when there is no number table or when anything throws. For example, category
        /// numbers {5, 9} give 10, or 11 if 10 is in use.
        /// </summary>
        public static int CalculateFreeCompNo(LocalCompetitionData localDb, int catId, ILogProvider log)
        {
            try
            {
                if (localDb.competitionNumbersPerCategory == null)
                    return 0;
                // calculate the next free competition number
                if (catId <= 0)
                {
                    int time = GetBiggest(localDb);
                    time++;
                    return GetNextFreeNumber(time, localDb);
                }
                int x = 0;
                if (localDb.competitionNumbersPerCategory.ContainsKey(catId))
                {
                    if (localDb.competitionNumbersPerCategory[catId].Any())
                    {
                        x = localDb.competitionNumbersPerCategory[catId].Max();
                        x++;
                        x = GetNextFreeNumber(x, localDb);
                    }
                    // A known category with an empty list returns 0 here, not a global number.
                    return x;
                }
                // but if we have a new category, then get the global
                x = GetBiggest(localDb);
                x++;
                return GetNextFreeNumber(x, localDb);
            }
            catch (Exception exc)
            {
                if (log != null)
                    log.FireLog("PersonFormCommonMethods::CalculateFreeCompNo() " + exc.Message);
            }
            return 0;
        }

        /// <summary>
        /// The license is checked only when positive. The card is always checked within the day's
        /// competition, and the competition number joins it in one OR query only when positive.
        /// Returns true on the first match found.
        /// </summary>
        public static bool ValuesExists(CompetitionDatabase db, ILanguageProvider language, int license, int card, int compNo, Day day)
        {
            string sql = "";
            int rows = 0;
            if (license > 0)
            {
                sql = string.Format("SELECT COUNT(*) FROM PERSON WHERE LICENSE = {0}", license);
                rows = db.GetCountBySql(sql);
                if (rows > 0)
                {
                    Utilities.OkMessageBox(language.GetString("DATA_EXISTS.Text"), MessageBoxIcon.Asterisk);
                    return true;
                }
            }
            sql = string.Format("SELECT COUNT(*) FROM PERSON_DAY WHERE COMPETITION_ID = {0} AND CARDNO = {1}", day.CompetitionDay, card);
            if (compNo > 0)
                sql = string.Format("SELECT COUNT(*) FROM PERSON_DAY WHERE COMPETITION_ID = {0} AND (CARDNO = {1} OR COMPNO = {2})", day.CompetitionDay, card, compNo);
            rows = db.GetCountBySql(sql);
            if (rows > 0)
            {
                Utilities.OkMessageBox(language.GetString("DATA_EXISTS2.Text"), MessageBoxIcon.Asterisk);
                return true;
            }
            return false;
        }

        public static bool CheckBirthYear(int birthyear, Category cat, ILanguageProvider language)
        {
            try
            {
                // Age is the calendar year minus the birth year, so a birth year in the current or
                // a future year fails. A limit of 0 or less means no bound on that side. Any
                // exception is ignored and the year counts as valid.
                int age = DateTime.Now.Year - birthyear;
                if (age < 1 || (age > cat.AgeMax && (cat.AgeMax > 0)) || (age < cat.AgeMin && (cat.AgeMin > 0)))
                {
                    Utilities.OkMessageBox(language.GetString("BIRTHYEAR_NOT_OK.Text"), MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// Largest number across all categories, or 0 when none exist.
        /// </summary>
        private static int GetBiggest(LocalCompetitionData localDb)
        {
            int z = 0;
            // calculate the next free competition number
            if (localDb.competitionNumbersPerCategory.Values.Any())
            {
                var aggregated = localDb.competitionNumbersPerCategory.Values.SelectMany(list => list);
                if (aggregated.Any())
                {
                    z = aggregated.Max();
                }
            }
            return z;
        }

        /// <summary>
        /// Counts upward until the number is in neither set; a null set is skipped.
        /// </summary>
        private static int GetNextFreeNumber(int compNo, LocalCompetitionData localDb)
        {
            while (IsInUse(compNo, localDb))
            {
                compNo++;
            }
            return compNo;
        }

        private static bool IsInUse(int compNo, LocalCompetitionData localDb)
        {
            if (localDb.unusableCompetitorNumbers != null && localDb.unusableCompetitorNumbers.Contains(compNo))
                return true;
            if (localDb.allCompetitionNumbersOfAllDays != null && localDb.allCompetitionNumbersOfAllDays.Contains(compNo))
                return true;
            return false;
        }
    }
}
