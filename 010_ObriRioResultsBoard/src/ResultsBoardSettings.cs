/*
 * Holds the user-editable board options and moves them to and from the "ResultsBoard" section of
 * the race client settings. Instances are built only by CreateSettings, which reads every entry.
 * Save writes each property back in the same encoding, so an object that is created, edited and
 * saved comes back unchanged on the next read. Flags are stored as "1" or "0" and times as decimal
 * strings.
 */
using System;
using System.Linq;
using ObriRio.SettingsHandler;

namespace ObriRio.ResultsBoard
{
    /// <summary>
    /// The settings that can be modified by the user.
    /// All settins are saved in the settings file.
    /// </summary>
    public class ResultsBoardSettings
    {
        /// <summary>
        /// Key names inside the section; renaming one leaves values stored under the old name
        /// unread.
        /// </summary>
        private static string SETTINGS_SECTION_RESULTS_BOARD = "ResultsBoard";
        private static string SETTINGS_SECTION_RESULT_BOARD_USE_FIXED_TIME = "UseFixedTime";
        private static string SETTINGS_SECTION_RESULT_BOARD_FIXED_SHOW_TIME = "FixedShowTime";
        private static string SETTINGS_SECTION_RESULT_BOARD_VARIABLE_SHOW_TIME = "VariableShowTime";
        private static string SETTINGS_SECTION_RESULT_BOARD_VARIABLE_MIN_TIME = "MinShowTime";
        private static string SETTINGS_SECTION_RESULT_BOARD_VARIABLE_MAX_TIME = "MaxShowTime";
        private static string SETTINGS_SECTION_RESULT_BOARD_SHOW_CATEGORIES = "ShowOnlyListedCategories";
        private static string SETTINGS_SECTION_RESULT_BOARD_SHOW_CATEGORIES_WITHOUT_RESULTS = "ShowCategoriesWithoutResults";
        private static string SETTINGS_SECTION_RESULT_BOARD_LISTED_CATEGORIES = "ListedCategories";
        private static string SETTINGS_SECTION_RESULT_BOARD_SHOW_RESULTS_BY_COURSES = "ShowResultsByCourses";
        private static string SETTINGS_SECTION_RESULT_BOARD_SHOW_DANISH_CLUB_MATCH_SCORE = "ShowDanishClubMatchScore";
        private static string SETTINGS_SECTION_RESULT_BOARD_SHOW_DANISH_CLUB_MATCH_COURSES = "ShowDanishClubMatchCourses";
        private static string SETTINGS_SECTION_RESULT_BOARD_SHOW_LONG_CLUB_NAMES = "ShowLongClubNames";

        /// <summary>
        /// Times are kept as the whole numbers stored in the file; nothing in this class relates
        /// MinimumShowTime to MaximumShowTime.
        /// </summary>
        public bool UseFixedShowingTime { get; set; }
        public bool ShowCategoriesWithoutResults { get; set; }
        public bool ShowCategories { get; set; }
        public int FixedShowTime { get; set; }
        public int VariableShowTime { get; set; }
        public int MinimumShowTime { get; set; }
        public int MaximumShowTime { get; set; }
        /// <summary>
        /// Stored and returned as one raw string; this class doesn't split or check it.
        /// </summary>
        public string CategoriesList { get; set; }
        public bool ShowResultsByCourses { get; set; }
        public bool ShowDanishClubMatchResults { get; set; }
        public bool ShowDanishClubMatchCourses { get; set; }
        public bool ShowLongClubNames { get; set; }

        /// <summary>
        /// Private, so every instance comes from CreateSettings and starts with the stored values.
        /// </summary>
        private ResultsBoardSettings()
        {
        }

        /// <summary>
        /// Creates the settings from the settings file
        /// </summary>
        /// <returns></returns>
        public static ResultsBoardSettings CreateSettings()
        {
            ResultsBoardSettings settings = new ResultsBoardSettings();
            // Each call gets the section from a newly created race client settings object.
            Section section = Settings.CreateRaceClientSettings().GetSection(SETTINGS_SECTION_RESULTS_BOARD);
            // Only "1" turns fixed timing on; any other stored text gives false. GetEntryValue is
            // given "1" as its default for this entry.
            string entry = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_USE_FIXED_TIME, "1");
            if (entry == "1")
            {
                settings.UseFixedShowingTime = true;
            }
            else
            {
                settings.UseFixedShowingTime = false;
            }
            
            entry = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_FIXED_SHOW_TIME, "15");
            // Convert.ToInt32 throws FormatException on non-numeric text, and that exception
            // leaves CreateSettings, so the caller gets no settings object.
            settings.FixedShowTime = Convert.ToInt32(entry);

            entry = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_VARIABLE_SHOW_TIME, "1");
            settings.VariableShowTime = Convert.ToInt32(entry);

            entry = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_VARIABLE_MIN_TIME, "5");
            settings.MinimumShowTime = Convert.ToInt32(entry);

            entry = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_VARIABLE_MAX_TIME, "15");
            settings.MaximumShowTime = Convert.ToInt32(entry);

            entry = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_CATEGORIES_WITHOUT_RESULTS, "0");
            // This flag is read the other way round: only "0" means false, so any other value,
            // such as "yes", turns it on.
            if (entry == "0")
            {
                settings.ShowCategoriesWithoutResults = false;
            }
            else
            {
                settings.ShowCategoriesWithoutResults = true;
            }

            // Default "1": only classes named in the list are shown unless the stored value says
            // otherwise; only exactly "1" gives true.
            entry = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_CATEGORIES, "1");
            if (entry == "1")
            {
                settings.ShowCategories = true;
            }
            else
            {
                settings.ShowCategories = false;
            }

            // An empty default means no class is listed.
            entry = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_LISTED_CATEGORIES, "");
            settings.CategoriesList = entry;

            entry = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_RESULTS_BY_COURSES, "0");
            // Like the remaining flags, only exactly "1" counts as true, so text such as "true"
            // reads as false.
            if (entry == "1")
            {
                settings.ShowResultsByCourses = true;
            }
            else
            {
                settings.ShowResultsByCourses = false;
            }

            entry = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_DANISH_CLUB_MATCH_SCORE, "0");
            if (entry == "1")
            {
                settings.ShowDanishClubMatchResults = true;
            }
            else
            {
                settings.ShowDanishClubMatchResults = false;
            }

            entry = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_DANISH_CLUB_MATCH_COURSES, "0");
            if (entry == "1")
            {
                settings.ShowDanishClubMatchCourses = true;
            }
            else
            {
                settings.ShowDanishClubMatchCourses = false;
            }

            entry = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_LONG_CLUB_NAMES, "0");
            if (entry == "1")
            {
                settings.ShowLongClubNames = true;
            }
            else
            {
                settings.ShowLongClubNames = false;
            }
            return settings;
        }

        /// <summary>
        /// Save these settings to the settings file.
        /// </summary>
        public void Save()
        {
            // Writes into the same section that CreateSettings reads.
            Section section = Settings.CreateRaceClientSettings().GetSection(SETTINGS_SECTION_RESULTS_BOARD);

            if (UseFixedShowingTime)
            {
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_USE_FIXED_TIME, "1");
            }
            else
            {
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_USE_FIXED_TIME, "0");
            }

            // Integers are written with ToString, which Convert.ToInt32 parses back; for example
            // 15 is stored as "15".
            section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_FIXED_SHOW_TIME, FixedShowTime.ToString());
            section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_VARIABLE_SHOW_TIME, VariableShowTime.ToString());
            section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_VARIABLE_MIN_TIME, MinimumShowTime.ToString());
            section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_VARIABLE_MAX_TIME, MaximumShowTime.ToString());

            if (ShowCategoriesWithoutResults)
            {
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_CATEGORIES_WITHOUT_RESULTS, "1");
            }
            else
            {
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_CATEGORIES_WITHOUT_RESULTS, "0");
            }

            if (ShowCategories)
            {
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_CATEGORIES, "1");
            }
            else
            {
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_CATEGORIES, "0");
            }

            if (ShowResultsByCourses)
            {
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_RESULTS_BY_COURSES, "1");
            }
            else
            {
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_RESULTS_BY_COURSES, "0");
            }

            if (ShowDanishClubMatchResults)
            {
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_DANISH_CLUB_MATCH_SCORE, "1");
            }
            else
            {
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_DANISH_CLUB_MATCH_SCORE, "0");
            }
            if (ShowDanishClubMatchCourses)
            {
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_DANISH_CLUB_MATCH_COURSES, "1");
            }
            else
            {
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_DANISH_CLUB_MATCH_COURSES, "0");
            }
            if (ShowLongClubNames)
            {
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_LONG_CLUB_NAMES, "1");
            }
            else
            {
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_LONG_CLUB_NAMES, "0");
            }

            // Written unchanged, in the same raw form that CreateSettings returns it.
            section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_LISTED_CATEGORIES, CategoriesList);
        }
    }
}
