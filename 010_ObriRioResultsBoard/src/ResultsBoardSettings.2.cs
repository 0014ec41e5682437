/*
 * Holds the display options of a results board and moves them to and from the "ResultsBoard"
 * section of a settings store provided by SettingsHandler. Instances come only from
 * CreateSettings, which opens a fresh Settings object, reads each entry with a default and
 * converts it to a bool, int or string property. Callers then change the properties and call Save,
 * which opens the store again and writes every property back under the same key. Booleans are
 * stored as "1" or "0" and integers as decimal text, which is the form CreateSettings reads back.
 */
using System;

namespace ObriRio.ResultsBoard
{
    public class ResultsBoardSettings
    {
        #region Properties
        public bool UseFixedShowingTime
        {
            get;
            set;
        }

        public bool ShowCategoriesWithoutResults
        {
            get;
            set;
        }

        /// <summary>
        /// ShowCategories is read from and written to the key "ShowOnlyListedCategories", not to a
        /// key named after the property.
        /// </summary>
        public bool ShowCategories
        {
            get;
            set;
        }

        public int FixedShowTime
        {
            get;
            set;
        }

        public int VariableShowTime
        {
            get;
            set;
        }

        public int MinimumShowTime
        {
            get;
            set;
        }

        public int MaximumShowTime
        {
            get;
            set;
        }

        /// <summary>
        /// Kept as the raw text of the "ListedCategories" entry, with an empty string passed as the
        /// read default; this class neither splits nor checks it.
        /// </summary>
        public string CategoriesList
        {
            get;
            set;
        }

        public bool ShowResultsByCourses
        {
            get;
            set;
        }

        public bool ShowDanishClubMatchResults
        {
            get;
            set;
        }

        public bool ShowDanishClubMatchCourses
        {
            get;
            set;
        }

        public bool ShowLongClubNames
        {
            get;
            set;
        }
        #endregion
        

        /// <summary>
        /// Private so that every instance comes from CreateSettings and starts from the stored
        /// values rather than from type defaults.
        /// </summary>
        private ResultsBoardSettings()
        {
        }

        
        /// <summary>
        /// Builds a new instance from the store on every call and caches nothing, so two calls give
        /// separate objects and changing one does not change the other.
        /// </summary>
        public static ResultsBoardSettings CreateSettings()
        {
            ResultsBoardSettings resultsBoardSettings = new ResultsBoardSettings();
            SettingsHandler.Settings settings = new SettingsHandler.Settings();
            SettingsHandler.Section section = settings.GetSection(SETTINGS_SECTION_RESULTS_BOARD);
            string value;

            //Read setting entries
            value = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_USE_FIXED_TIME, "1");
            // Only the exact text "1" turns this flag on; "0", "true" or any other text leaves it
            // off. The same rule holds for ShowCategories, ShowResultsByCourses and the last three
            // flags.
            if (value == "1")
                resultsBoardSettings.UseFixedShowingTime = true;
            else
                resultsBoardSettings.UseFixedShowingTime = false;

            // Defaults are 15 fixed, 1 variable, 5 minimum and 15 maximum. Convert.ToInt32 throws
            // FormatException for non-numeric text and OverflowException past the Int32 range.
            // Nothing here catches either, so one bad entry such as "abc" aborts the whole read.
            value = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_FIXED_SHOW_TIME, "15");
            resultsBoardSettings.FixedShowTime = Convert.ToInt32(value);

            value = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_VARIABLE_SHOW_TIME, "1");
            resultsBoardSettings.VariableShowTime = Convert.ToInt32(value);

            value = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_VARIABLE_MIN_TIME, "5");
            resultsBoardSettings.MinimumShowTime = Convert.ToInt32(value);

            value = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_VARIABLE_MAX_TIME, "15");
            resultsBoardSettings.MaximumShowTime = Convert.ToInt32(value);

            value = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_CATEGORIES_WITHOUT_RESULTS, "0");
            // This flag uses the opposite test: only the exact text "0" gives false. Any other
            // text, for example "yes", turns ShowCategoriesWithoutResults on, while the same text
            // would leave the other flags off.
            if (value == "0")
                resultsBoardSettings.ShowCategoriesWithoutResults = false;
            else
                resultsBoardSettings.ShowCategoriesWithoutResults = true;

            value = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_CATEGORIES, "1");
            if (value == "1")
                resultsBoardSettings.ShowCategories = true;
            else
                resultsBoardSettings.ShowCategories = false;

            value = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_LISTED_CATEGORIES, "");
            resultsBoardSettings.CategoriesList = value;

            value = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_RESULTS_BY_COURSES, "0");
            if (value == "1")
                resultsBoardSettings.ShowResultsByCourses = true;
            else
                resultsBoardSettings.ShowResultsByCourses = false;

            value = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_DANISH_CLUB_MATCH_SCORE, "0");
            if (value == "1")
                resultsBoardSettings.ShowDanishClubMatchResults = true;
            else
                resultsBoardSettings.ShowDanishClubMatchResults = false;
            

            value = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_DANISH_CLUB_MATCH_COURSES, "0");
            if (value == "1")
                resultsBoardSettings.ShowDanishClubMatchCourses = true;
            else
                resultsBoardSettings.ShowDanishClubMatchCourses = false;

            value = section.GetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_LONG_CLUB_NAMES, "0");
            if (value == "1")
                resultsBoardSettings.ShowLongClubNames = true;
            else
                resultsBoardSettings.ShowLongClubNames = false;

            return resultsBoardSettings;
        }

        /// <summary>
        /// Writes all twelve entries, including properties that were never changed, so after Save
        /// the section holds a value for every key that CreateSettings reads.
        /// </summary>
        public void Save()
        {
            SettingsHandler.Settings settings = new SettingsHandler.Settings();
            SettingsHandler.Section section = settings.GetSection(SETTINGS_SECTION_RESULTS_BOARD);

            // Each flag is written as "1" or "0", which passes both the "1" test and the "0" test
            // used in CreateSettings, so a saved flag reads back as the same value.
            if (UseFixedShowingTime)
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_USE_FIXED_TIME, "1");
            else
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_USE_FIXED_TIME, "0");
            // Integers are written with ToString and no range check, so a minimum larger than the
            // maximum, or a negative value, is stored as given.
            section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_FIXED_SHOW_TIME, FixedShowTime.ToString());
            section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_VARIABLE_SHOW_TIME, VariableShowTime.ToString());
            section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_VARIABLE_MIN_TIME, MinimumShowTime.ToString());
            section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_VARIABLE_MAX_TIME, MaximumShowTime.ToString());
            if (ShowCategoriesWithoutResults)
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_CATEGORIES_WITHOUT_RESULTS, "1");
            else
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_CATEGORIES_WITHOUT_RESULTS, "0");
            if (ShowCategories)
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_CATEGORIES, "1");
            else
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_CATEGORIES, "0");
            if (ShowResultsByCourses)
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_RESULTS_BY_COURSES, "1");
            else
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_RESULTS_BY_COURSES, "0");
            if(ShowDanishClubMatchResults)
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_DANISH_CLUB_MATCH_SCORE, "1");
            else
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_DANISH_CLUB_MATCH_SCORE, "0");
            if(ShowDanishClubMatchCourses)
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_DANISH_CLUB_MATCH_COURSES, "1");
            else
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_DANISH_CLUB_MATCH_COURSES, "0");
            if(ShowLongClubNames)
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_LONG_CLUB_NAMES, "1");
            else
                section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_SHOW_LONG_CLUB_NAMES, "0");
            // Written last and unchanged, so the list text goes back exactly as it was read or
            // set.
            section.SetEntryValue(SETTINGS_SECTION_RESULT_BOARD_LISTED_CATEGORIES, CategoriesList);
        }

        /// <summary>
        /// Private members
        /// </summary>
        static string SETTINGS_SECTION_RESULTS_BOARD = "ResultsBoard";
        /// <summary>
        /// These are the entry keys inside the "ResultsBoard" section, and CreateSettings and Save
        /// both use them. Changing a value here changes both the read and the write side, and any
        /// entry stored under the old key is no longer read.
        /// </summary>
        static string SETTINGS_SECTION_RESULT_BOARD_USE_FIXED_TIME = "UseFixedTime";
        static string SETTINGS_SECTION_RESULT_BOARD_FIXED_SHOW_TIME = "FixedShowTime";
        static string SETTINGS_SECTION_RESULT_BOARD_VARIABLE_SHOW_TIME = "VariableShowTime";
        static string SETTINGS_SECTION_RESULT_BOARD_VARIABLE_MIN_TIME = "MinShowTime";
        static string SETTINGS_SECTION_RESULT_BOARD_VARIABLE_MAX_TIME = "MaxShowTime";
        static string SETTINGS_SECTION_RESULT_BOARD_SHOW_CATEGORIES = "ShowOnlyListedCategories";
        static string SETTINGS_SECTION_RESULT_BOARD_SHOW_CATEGORIES_WITHOUT_RESULTS = "ShowCategoriesWithoutResults";
        static string SETTINGS_SECTION_RESULT_BOARD_LISTED_CATEGORIES = "ListedCategories";
        static string SETTINGS_SECTION_RESULT_BOARD_SHOW_RESULTS_BY_COURSES = "ShowResultsByCourses";
        static string SETTINGS_SECTION_RESULT_BOARD_SHOW_DANISH_CLUB_MATCH_SCORE = "ShowDanishClubMatchScore";
        static string SETTINGS_SECTION_RESULT_BOARD_SHOW_DANISH_CLUB_MATCH_COURSES = "ShowDanishClubMatchCourses";
        static string SETTINGS_SECTION_RESULT_BOARD_SHOW_LONG_CLUB_NAMES = "ShowLongClubNames";
    }
}
