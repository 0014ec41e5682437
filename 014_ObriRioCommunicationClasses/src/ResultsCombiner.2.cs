using System;
using System.Collections.Generic;
using System.Text;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using System.Windows.Forms;

namespace ObriRio.CommunicationClasses
{
    /// <summary>
    /// This class is a helper class combining multiple versions
    /// </summary>
    public class ResultsCombiner
    {
        // Dont let anyone create this object
        private ResultsCombiner()
        {
        }

        /// <summary>
        /// Method for combining the results of categories with the results of the given
        /// competition day (the current day if none given).
        /// </summary>
        /// <param name="categoriesToPrint"></param>
        /// <param name="day"></param>
        /// <param name="keepOnlyOkPersons"></param>
        /// <param name="acceptDisqProposals"></param>
        /// <returns></returns>
        public static CategoryPrints[] CombineCategories(CategoryPrints[] categoriesToPrint, Day day, bool keepOnlyOkPersons, bool acceptDisqProposals)
        {
            // Fetch the correct day
            Day correctDay = Database.CurrentCompetitionDay;
            if (day != null) {
                correctDay = day;
            }

            // Store here categories that can be processed
            List<CategoryPrints> finnishedCategories = new List<CategoryPrints>();
            try
            {
                if (categoriesToPrint != null)
                {
                    foreach (CategoryPrints cat in categoriesToPrint)
                    {
                        // Copy category so we dont modify original copy, if not commiting
                        CategoryPrints finnished = CategoryPrints.Copy(cat);

                        // Clear so we can insert the correct ones
                        if (keepOnlyOkPersons) {
                            finnished.ClearCompetitors(0);
                            finnished.ClearCompetitors(5);
                            finnished.ClearCompetitors(3);
                            finnished.ClearCompetitors(2);
                        }

                        finnished.CombinobriRio(correctDay.CompetitionDay, acceptDisqProposals);

                        // Add to finnished list also
                        finnishedCategories.Add(finnished);
                    }
                }
            }
            catch (Exception er)
            {
                ErrorHandler.ReportError(164, er);
            }

            // Return results
            if (finnishedCategories.Count > 0)
            {
                return finnishedCategories.ToArray();
            }

            return null;
        }

        /// <summary>
        /// Method for combine categories of a competition day where categories come from
        /// other competition day. The IDs must be the same in both day.
        /// </summary>
        /// <param name="categoriesToPrint"></param>
        /// <param name="filePathToOtherDatabase"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public static CategoryPrints[] CombineCategories(CategoryPrints[] categoriesToPrint, string filePathToOtherDatabase, ILanguageProvider language)
        {
            // Store here categories that can be processed
            List<CategoryPrints> finnishedCategories = new List<CategoryPrints>();

            // Store here problems encountered
            List<string> problems = new List<string>();

            try
            {
                // Open the competition db
                CompetitionDatabase otherDb = new CompetitionDatabase(filePathToOtherDatabase);

                // Check revision
                if (otherDb.getDatabaseRevision() < 14)
                {
                    Utilities.OkMessageBox(language.GetString("TOO_OLD_VERSION.Text"), MessageBoxIcon.Warning);
                    return null;
                }

                // Fetch all categories
                Category[] otherCategories = otherDb.GetCategoriesOfCurrentDay();

                // Put them into more easier collection
                Dictionary<int, Category> otherIdToCategoryDictionary = new Dictionary<int, Category>();
                foreach (Category cat in otherCategories)
                {
                    otherIdToCategoryDictionary.Add(cat.Id, cat);
                }

                // Process each one
                foreach(CategoryPrints cat in categoriesToPrint) {
                    // Copy category so we dont modify original copy, if not commiting
                    CategoryPrints finnished = CategoryPrints.Copy(cat);

                    // Clear so we can insert the correct ones
                    finnished.ClearCompetitors(0);
                    finnished.ClearCompetitors(3);
                    finnished.ClearCompetitors(2);
                    finnished.ClearCompetitors(5);

                    // Try to combine results
                    bool includeCategory = true;
                    List<string> newProblems = HandleCategory(cat, otherDb, otherIdToCategoryDictionary,out includeCategory, language);

                    // Study results
                    if (newProblems.Count > 0)
                    {
                        problems.Add(cat.Name);
                        problems.AddRange(newProblems);
                        problems.Add("");
                        problems.Add("");
                    }

                    // Add to finnished list
                    if (includeCategory) {
                        finnishedCategories.Add(cat);
                    }
                }
            }
            catch (Exception er)
            {
                ErrorHandler.ReportError(164, er);
            }

            // Report problems if found
            if (problems.Count > 0)
            {
                Utilities.WriteAndOpenReport(problems);
                Utilities.OkMessageBox(language.GetString("RESULTS_CALCULATION_HAS_PROBLEMS.Text"), MessageBoxIcon.Warning);
            }

            // Return results
            if (finnishedCategories.Count > 0)
            {
                return finnishedCategories.ToArray();
            }

            return null;
        }

        /// <summary>
        /// Method for finding correct competitor times from other database
        /// </summary>
        /// <param name="cat"></param>
        /// <param name="otherDb"></param>
        /// <param name="otherDbCategories"></param>
        /// <param name="includeCategory"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        private static List<string> HandleCategory(
            CategoryPrints cat, 
            CompetitionDatabase otherDb, 
            Dictionary<int,Category> otherDbCategories, 
            out bool includeCategory, 
            ILanguageProvider language) {

            includeCategory = true;
            // Store errors here
            List<string> errors = new List<string>();

            // Sub categories not supported currently
            if (cat.IsSubcategory) {
                errors.Add(language.GetString("SUBCATEGORY_NOT_SUPPORTED.Text") + " " + language.GetString("CATEGORY_WILL_NOT_BE_INCLUDED.Text"));
                includeCategory = false;
                return errors;
            }

            // Get other category with same id
            Category otherCat = otherDb.GetCategoryByPrimayKey(cat.CategoryId);
            if (otherCat == null) {
                errors.Add(language.GetString("CATEGORY_WAS_NOT_FOUND.Text") + " " + language.GetString("CATEGORY_WILL_NOT_BE_INCLUDED.Text"));
                includeCategory = false;
                return errors;
            }

            // List of competitors that are not included anymore
            // The list is dependent on the result of SQL query below
            List<Person> excludedCompetitors = new List<Person>();
            
            // Start processing each competitor
            foreach (Person p in cat.OK) {
                
                // Reset penaltycount
                p.PenaltyCount = 0;
                
                // Get person from other competition with same license
                Person[] otherPersons = null;
                Person otherPerson = null;
                
                if (p.License > 0) {
                    otherPersons = otherDb.GetPersonsOfCurrentDay(p.License);

                    // Look for competitor
                    if (otherPersons == null || otherPersons.Length < 1) {
                        errors.Add(string.Format(language.GetString("COMPETITOR_WAS_NOT_FOUND.Text"),p.ToString()) +  " " + language.GetString("COMPETITOR_WILL_NOT_BE_INCLUDED.Text"));
                        excludedCompetitors.Add(p);
                        continue;
                    }

                    // Found person from other db with the same primary key
                    // this competitor should always exist also here
                    otherPerson = otherPersons[0];
                }
                else {
                    // Do the hard duty to check every competitors if license is not set, surname + name + birth year is the key

                    // When license == 0 we must check first only person that have same name, club and year
                    // Then if multiple persons are found we must check if they are in same category
                    // If multiple found from same category then we must mark ok person as DSQ by double starting
                    otherPersons = otherDb.GetPersonsBySql(
                        string.Format(
                        "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " + 
                            " WHERE LOWER(p.NAME) = '{0}' AND LOWER(p.CLUB) = '{1}' AND p.BIRTHYEAR = {2} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {3}",
                            p.Name.Trim().ToLower().Replace("'", "''"),
                            p.Club.Trim().ToLower().Replace("'", "''"),
                            p.BirthYear,
                            Database.CurrentCompetitionDay.CompetitionDay));

                    // Look for competitor
                    if (otherPersons == null || otherPersons.Length < 1) {
                        errors.Add(string.Format(language.GetString("COMPETITOR_WAS_NOT_FOUND.Text"),p.ToString()) + " " + language.GetString("COMPETITOR_WILL_NOT_BE_INCLUDED.Text"));
                        excludedCompetitors.Add(p);
                        continue;
                    }

                    // Check if competitors are in the same category and thus must be double starter
                    // if multiple found cause error
                    bool duplicatsFound = false;
                    foreach (Person other in otherPersons) {
                        // Get category from same database
                        Category sameCat;
                        if (otherDbCategories.TryGetValue(other.CategoryId, out sameCat)) {
                            // If category is in the same catgory then inc count
                            if (sameCat.Name == cat.Name) {
                                // First found
                                if (otherPerson == null) {
                                    otherPerson = other;
                                }
                                // Second found, these are from same category
                                else {
                                    duplicatsFound = true;
                                    otherPerson = null;
                                    errors.Add(string.Format(language.GetString("COMPETITOR_COULD_NOT_BE_IDENTIFIED.Text"), p.ToString()) + " " +
                                        language.GetString("COMPETITOR_WILL_NOT_BE_INCLUDED.Text"));
                                    break;
                                }
                            }
                        }
                    }

                    // No persons found in this category
                    // write errors and remove from ok list
                    if (otherPerson == null && !duplicatsFound) {
                        if(!duplicatsFound) {
                            errors.Add(string.Format(language.GetString("COMPETITOR_IS_IN_ANOTHER_CATEGORY.Text"), p.ToString()) + " " + 
                                language.GetString("COMPETITOR_WILL_NOT_BE_INCLUDED.Text"));
                        }
                        excludedCompetitors.Add(p);
                        continue;
                    }
                }
                                                
                // Now process the found competitor
                if (otherPerson != null ) {
                    // Person was not checked ok, cant calculate new final results
                    if (otherPerson.CheckingStatus != 1) {
                        errors.Add(string.Format(language.GetString("COMPETITOR_HAS_NOT_FINISHED_SUCCESSFULLY.Text"), p.ToString()) + " " + 
                            language.GetString("COMPETITOR_WILL_NOT_BE_INCLUDED.Text"));
                        excludedCompetitors.Add(p);
                        continue;
                    }
                    else {
                        // Update time
                        p.ResultTime = p.ResultTime + otherPerson.ResultTime;
                        // Calculate results only in ResultCalculation class
                    }
                }

            }

            // Remove exluded persons from ok category
            if (excludedCompetitors.Count > 0) {
                foreach (Person p in excludedCompetitors) {
                    cat.RemovePerson(p.Id);
                }
            }

            return errors;
        }

    }
}
