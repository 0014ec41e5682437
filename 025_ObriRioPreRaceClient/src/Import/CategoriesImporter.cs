/*
 * Reads a semicolon-separated class list and either adds each class with one sub-class or updates
 * a matching existing class. ImportCategories opens the file and catches any failure.
 * ReadCategories builds a lookup of existing classes keyed by competition id and lower-cased name,
 * then parses each line with CreateCategoryFromLine and adds, updates or rejects the class.
 * Rejected line numbers are collected into a text list. After the last line,
 * PackCategoryOrderNumbers renumbers the order of every stored class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.PreRaceClient.Export;
namespace ObriRio.PreRaceClient.Import
{
    /// <summary>
    /// Relies on the _db, _competitionType, GetString and Log members from its base class; the
    /// importer keeps no state of its own between calls.
    /// </summary>
    public class CategoriesImporter : CategoriesExporter
    {
        /// <summary>
        /// The day column and the name column share index 0 because the day column only exists for
        /// all-days files, where every later column moves right by one.
        /// </summary>
        private const int COLUMN_COMPETITION_DAY = 0;
        private const int COLUMN_CATEGORY_NAME = 0;
        private const int COLUMN_START_NUMBER = 1;
        private const int COLUMN_FINISH_NUMBER = 2;
        private const int COLUMN_MIN_START_NO = 3;
        private const int COLUMN_FIRST_START_TIME = 4;
        private const int COLUMN_STARTING_INTERVAL = 5;
        private const int COLUMN_FEE_AMOUNT = 6;
        private const int COLUMN_LATE_FEE_AMOUNT = 7;
        private const int COLUMN_PENALTY = 8;
        private const int COLUMN_TIMING_MODE = 9;
        private const int COLUMN_VACANTS = 10;
        private const int COLUMN_PRIZE_AMOUNT = 11;
        private const int COLUMN_AGE_MIN = 12;
        private const int COLUMN_AGE_MAX = 13;
        private const int COLUMN_GENDER = 14;
        private const int COLUMN_LICENSE = 15;

        /// <summary>
        /// Relay-only columns, read at these fixed indexes; the two time columns push every column
        /// from the fee onwards two places right.
        /// </summary>
        private const int COLUMN_RELAY_LEG_FINISH_END_TIME = 6;
        private const int COLUMN_RELAY_MASS_START_TIME = 7;
        private const int COLUMN_RELAY_LEG_AMOUNT = 10;

        public CategoriesImporter(int competitionType, CompetitionDatabase db, ILanguageProvider language, ILogProvider log)
                : base(competitionType, db, language, log) { }

        /// <returns>True if succeed.</returns>
        public bool ImportCategories(string filePath, bool update, bool allDays, out int added, out string skippedLines)
        {
            // The out values are set before any work so the caller gets defined values even when
            // the method returns false.
            added = 0;
            skippedLines = "";
                        
            try
            {
                using (StreamReader sr = new StreamReader(filePath, Encoding.Default))
                {
                    // ReadCategories writes straight into this method's out variables, so a count
                    // made before an exception is still returned with false.
                    ReadCategories(sr, update, allDays, out added, out skippedLines);
                }
            }
            catch (Exception ex)
            {
                // Any failure to open or read the file, or one thrown while reading, ends the
                // import and is logged rather than rethrown.
                Log(MethodInfo.GetCurrentMethod(), ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds new classes and updates existing ones line by line; a line is counted in added only
        /// when both the class and its sub-class were stored.
        /// </summary>
        private void ReadCategories(StreamReader sr, bool update, bool allDays, out int added, out string skippedLines)
        {
            string line = "";
            added = 0;
            skippedLines = "";
            int lines = 0;

            Category[] cats = null;

            if (allDays)
            {
                cats = _db.GetAllCategories();
            }
            else
            {
                cats = _db.GetCategoriesOfCurrentDay();
            }

            // Keys join the competition id and the lower-cased name, so day 2 with "H21" gives
            // "2h21" and name matching ignores case.
            Dictionary<string, Category> categoryNames = new Dictionary<string, Category>();
            
            int maxOrderNumber = 0;
            if (cats != null)
            {
                // New classes continue after the highest order number already stored.
                maxOrderNumber = cats.Max(cat => cat.OrderNumber);
                foreach (var cat in cats)
                {
                    categoryNames.Add(cat.CompetitionId + cat.Name.ToLower(), cat);
                }
            }
            while (((line = sr.ReadLine()) != null))
            {
                lines++;
                Category newCat = CreateCategoryFromLine(line, allDays);
                if (newCat != null)
                {
                    // A name that appeared earlier in the same file is found here too, because new
                    // classes are added to the lookup.
                    if (!categoryNames.ContainsKey(newCat.CompetitionId + newCat.Name.ToLower()))
                    {                        
                        try
                        {
                            maxOrderNumber++;
                            newCat.OrderNumber = maxOrderNumber;
                            // The class goes into the lookup before the database call, so a later
                            // line with the same name is treated as an update or skipped.
                            categoryNames.Add(newCat.CompetitionId + newCat.Name.ToLower(), newCat);
                            _db.AddCategory(newCat);
                            try
                            {
                                // The parsed class holds exactly one sub-class; it can only be
                                // stored once the class has its database id.
                                SubCategory subCategory = newCat.SubCategories.Values[0];
                                subCategory.CategoryId = newCat.Id;
                                _db.AddSubCategory(newCat, subCategory);
                                added++;
                            }
                            catch
                            {
                                try 
                                {
                                    // If the sub-class cannot be stored, the class is removed
                                    // again so no class is left without a sub-class; a failed
                                    // removal is ignored.
                                    _db.RemoveCategoryByPrimaryKey(newCat.Id);
                                }
                                catch 
                                {
                                }
                            }
                        }
                        catch
                        {
                            skippedLines += lines + " , ";
                        }
                    }
                    else //already exists
                    {
                        if (update)
                        {
                            try
                            {
                                Category catToModify = categoryNames[newCat.CompetitionId + newCat.Name.ToLower()];
                                // Only classes with a single sub-class are updated, because
                                // UpdateCategory writes into the first sub-class only.
                                if (catToModify.SubCategories.Count > 1)
                                {
                                    skippedLines += lines + " , ";
                                    continue;
                                }
                                UpdateCategory(ref catToModify, newCat);
                                _db.ModifyCategory(catToModify);
                            }
                            catch
                            {
                                skippedLines += lines + " , ";
                            }
                        }
                        else
                        {
                            skippedLines += lines + " , ";
                        }
                    }
                }
                else
                {
                    // A null result means the line is the header or could not be parsed.
                    skippedLines += lines + " , ";
                }
            }
            // The list reads like "3 , 7 , " when lines were rejected, and "-" when none were.
            if (skippedLines == "")
                skippedLines = "-";

            // Runs after every line so the order numbers handed out above are compacted again.
            PackCategoryOrderNumbers();
        }

        /// <summary>
        /// Renumbers classes from 1 within each competition, in the order the database returns
        /// them, and saves all of them in one call.
        /// </summary>
        private void PackCategoryOrderNumbers()
        {
            Category[] cats = _db.GetAllCategories();
            if (cats != null)
            {
                var catsOfCompetitions = cats.GroupBy(c => c.CompetitionId);
                foreach (var catsOfCompetition in catsOfCompetitions)
                {
                    int counter = 1;
                    foreach (Category machine in catsOfCompetition)
                    {
                        machine.OrderNumber = counter;
                        counter++;
                    }
                }
                _db.ModifyCategories(cats);
            }
        }

        /// <summary>
        /// Copies the imported values onto the stored class and its first sub-class, leaving its
        /// id, name and order number as they are.
        /// </summary>
        private void UpdateCategory(ref Category catToBeUpdated, Category cat)
        {
            catToBeUpdated.AgeMax = cat.AgeMax;
            catToBeUpdated.AgeMin = cat.AgeMin;
            catToBeUpdated.CorrespondingLicregName = cat.CorrespondingLicregName;
            catToBeUpdated.FeeAmount = cat.FeeAmount;
            catToBeUpdated.Gender = cat.Gender;
            catToBeUpdated.LateFeeAmount = cat.LateFeeAmount;
            catToBeUpdated.Penalty = cat.Penalty;
            catToBeUpdated.PrizeAmount = cat.PrizeAmount;
            catToBeUpdated.StartingIntervalTime = cat.StartingIntervalTime;
            catToBeUpdated.TimingMode = cat.TimingMode;
            catToBeUpdated.RelayLegAmount = cat.RelayLegAmount;
            catToBeUpdated.VacantPlaceCount = cat.VacantPlaceCount;
            catToBeUpdated.SubCategories.Values[0].FinishNumber = cat.SubCategories.Values[0].FinishNumber;
            catToBeUpdated.SubCategories.Values[0].FirstStartTime = cat.SubCategories.Values[0].FirstStartTime;
            catToBeUpdated.SubCategories.Values[0].MinCompetitorStartNumber = cat.SubCategories.Values[0].MinCompetitorStartNumber;
            catToBeUpdated.SubCategories.Values[0].StartNumber = cat.SubCategories.Values[0].StartNumber;
            catToBeUpdated.RelayMassStartTime = cat.RelayMassStartTime;
            catToBeUpdated.s_RelayMassStartTime = cat.s_RelayMassStartTime;
            catToBeUpdated.LegFinishEndTime = cat.LegFinishEndTime;
            catToBeUpdated.s_LegFinishEndTime = cat.s_LegFinishEndTime;
        }
        
        /// <summary>
        /// Builds an unsaved class from one line, or returns null for the header line or for any
        /// line that fails to parse or has too few columns.
        /// </summary>
        private Category CreateCategoryFromLine(string line, bool allDays)
        {
            string[] split;
            Category newCat;
            int columnNumberAdjustment;
            SubCategory subCategory;
            int offset;

            TimeSpan tempTimeSpan = new TimeSpan();

            try
            {
                split = null;
                // Columns are always split on ';', whatever delimiter the team importers use.
                split = line.Split(new char[] { ';' });
                newCat = new Category(Database.CurrentCompetitionDay);
                // A first column equal to the localized class column title marks the header line,
                // which is skipped.
                if (split[COLUMN_CATEGORY_NAME] == GetString("COLUMN_CATEGORY.Text"))
                    return null; // category header line of csv output		

                columnNumberAdjustment = 0;
                if (allDays)
                {
                    // In all-days files the first column is the competition day, so each later
                    // column moves one place right.
                    columnNumberAdjustment = 1;
                    newCat.CompetitionId = Convert.ToInt32(split[COLUMN_COMPETITION_DAY]);
                }
                newCat.Name = split[COLUMN_CATEGORY_NAME + columnNumberAdjustment];

                subCategory = new SubCategory();
                subCategory.OrderNumber = 1;
                subCategory.Name = "";                
                subCategory.StartNumber = Convert.ToInt32(split[COLUMN_START_NUMBER + columnNumberAdjustment]);
                subCategory.FinishNumber = Convert.ToInt32(split[COLUMN_FINISH_NUMBER + columnNumberAdjustment]);
                subCategory.MinCompetitorStartNumber = Convert.ToInt32(split[COLUMN_MIN_START_NO + columnNumberAdjustment]);
                // A time that cannot be parsed makes .Value throw, which the catch below turns
                // into a rejected line.
                subCategory.FirstStartTime = TimeHelper.ToTimeOrNull(split[COLUMN_FIRST_START_TIME + columnNumberAdjustment]).Value;
                newCat.SubCategories.Add(0, subCategory);                
                newCat.StartingIntervalTime = TimeHelper.ToTimeOrNull(split[COLUMN_STARTING_INTERVAL + columnNumberAdjustment]).Value;

                offset = 0;
                if (_competitionType == (int)CompetitionType.Relay)
                {
                    // Example: the fee is read from column 6 in a single-day individual file, from
                    // column 8 in a relay file, and from column 9 in an all-days relay file.
                    offset = 2;
                    if (Utilities.GetTimeFromShortString(split[COLUMN_RELAY_LEG_FINISH_END_TIME], out tempTimeSpan))
                    {
                        newCat.LegFinishEndTime = tempTimeSpan;
                        newCat.s_LegFinishEndTime = tempTimeSpan.ToString();
                    }
                    if (Utilities.GetTimeFromShortString(split[COLUMN_RELAY_MASS_START_TIME], out tempTimeSpan))
                    {
                        newCat.RelayMassStartTime = tempTimeSpan;
                        newCat.s_RelayMassStartTime = tempTimeSpan.ToString();
                    }
                }

                newCat.FeeAmount = Convert.ToDouble(split[COLUMN_FEE_AMOUNT + offset + columnNumberAdjustment]);
                newCat.LateFeeAmount = Convert.ToDouble(split[COLUMN_LATE_FEE_AMOUNT + offset + columnNumberAdjustment]);
                // The penalty is given as a time and stored as whole seconds.
                newCat.Penalty = Convert.ToInt32(TimeHelper.ToTimeOrNull(split[COLUMN_PENALTY + offset + columnNumberAdjustment]).Value.TotalSeconds);
                newCat.TimingMode = Convert.ToInt32(split[COLUMN_TIMING_MODE + offset + columnNumberAdjustment]);
                if (_competitionType == (int)CompetitionType.Relay)
                {
                    // Relay classes store the leg count where other classes store the vacant-place
                    // count.
                    newCat.RelayLegAmount = Convert.ToInt32(split[COLUMN_RELAY_LEG_AMOUNT + offset]);
                }
                else
                {
                    newCat.VacantPlaceCount = Convert.ToInt32(split[COLUMN_VACANTS + offset + columnNumberAdjustment]);
                }

                if (split[COLUMN_PRIZE_AMOUNT + offset + columnNumberAdjustment].Contains("%"))
                {
                    // A value with "%" is stored as a negative number, so "10%" becomes -10 and a
                    // plain "10" stays 10.
                    newCat.PrizeAmount = -Convert.ToInt32(split[COLUMN_PRIZE_AMOUNT + offset + columnNumberAdjustment].Replace("%", ""));
                }
                else
                {
                    newCat.PrizeAmount = Convert.ToInt32(split[COLUMN_PRIZE_AMOUNT + offset + columnNumberAdjustment]);
                }
                newCat.AgeMin = Convert.ToInt32(split[COLUMN_AGE_MIN + offset + columnNumberAdjustment]);
                newCat.AgeMax = Convert.ToInt32(split[COLUMN_AGE_MAX + offset + columnNumberAdjustment]);
                newCat.Gender = Convert.ToInt32(split[COLUMN_GENDER + offset + columnNumberAdjustment]);
                newCat.CorrespondingLicregName = split[COLUMN_LICENSE + offset + columnNumberAdjustment];

                return newCat;
            }
            catch
            {
                // Any conversion error or missing column rejects only this line.
                return null;
            }
        }
    }
}
