/*
 * Merges category results in two ways. One overload asks each category to combine its results for
 * a competition day. The other adds each OK competitor's result time from a second competition
 * database file to the time recorded here, running every category through HandleCategory.
 * HandleCategory matches the category and persons in that database, removes competitors it cannot
 * match or who lack an accepted result there, and returns localized messages, which are written to
 * a report with a warning box. Both overloads report exceptions through ErrorHandler and return
 * null instead of an empty array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;


namespace ObriRio.CommunicationClasses
{
    public class ResultsCombiner
    {

        /// <summary>
        /// The private constructor blocks instances, so only the static methods are used.
        /// </summary>
        private ResultsCombiner()
        {
        }


        /// <summary>
        /// Returns one processed category per input category, or null when nothing was added
        /// because the input was null or empty or the first category failed.
        /// </summary>
        public static CategoryPrints[] CombineCategories(CategoryPrints[] categoriesToPrint, Day day, bool keepOnlyOkPersons, bool acceptDisqProposals)
        {
            // A null day falls back to the current competition day held by Database.
            Day d = Database.CurrentCompetitionDay;
            if (day != null)
            {
                d = day;
            }
            List<CategoryPrints> resultsList = new List<CategoryPrints>();

            try
            {
                if (categoriesToPrint != null)
                {

                    foreach (CategoryPrints c in categoriesToPrint)
                    {
                        CategoryPrints cx = CategoryPrints.Copy(c);
                        // When requested, groups 0, 5, 3 and 2 are cleared before CombinobriRio
                        // runs on the same object.
                        if (keepOnlyOkPersons)
                        {
                            cx.ClearCompetitors(0);
                            cx.ClearCompetitors(5);
                            cx.ClearCompetitors(3);
                            cx.ClearCompetitors(2);
                        }
                        cx.CombinobriRio(d.CompetitionDay, acceptDisqProposals);
                        resultsList.Add(cx);
                    }
                }
            }
            catch (Exception e1)
            {
                // An exception stops the loop but keeps the categories already added, so a failure
                // on the third of five categories returns the first two.
                ErrorHandler.ReportError(164, e1);
            }

            if (resultsList.Count > 0)
            {
                return resultsList.ToArray<CategoryPrints>();
            }
            else
            {

                return null;
            }

        }


        /// <summary>
        /// Returns the kept categories, or null when none were kept, when the other database is
        /// below revision 14, or when an error struck before any category was kept.
        /// </summary>
        public static CategoryPrints[] CombineCategories(CategoryPrints[] categoriesToPrint, string filePathToOtherDatabase, ILanguageProvider language)
        {

            List<CategoryPrints> resultsList = new List<CategoryPrints>();
            List<string> errorMessages = new List<string>();

            try
            {
                CompetitionDatabase otherDb = new CompetitionDatabase(filePathToOtherDatabase);
                // A revision below 14 shows a warning and returns before any category is touched
                // or any report is written.
                if (otherDb.getDatabaseRevision() < 14)
                {
                    ObriRio.UtilityClasses.Utilities.OkMessageBox(language.GetString("TOO_OLD_VERSION.Text"), System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return null;
                }

                Category[] otherDbCategories = otherDb.GetCategoriesOfCurrentDay();
                Dictionary<int, Category> categoryMap = new Dictionary<int, Category>();


                // Maps the other database's categories of its current day by id. A duplicate id
                // makes Add throw into the outer catch, so no category is processed.
                foreach (Category cat in otherDbCategories)
                {
                    categoryMap.Add(cat.Id, cat);
                }

                
                foreach (CategoryPrints cat in categoriesToPrint)
                {
                    CategoryPrints cx = CategoryPrints.Copy(cat);

					cx.ClearCompetitors(0);
					cx.ClearCompetitors(3);
					cx.ClearCompetitors(2);
					cx.ClearCompetitors(5);

                    bool includeCategory = true;


                    // HandleCategory works on cat itself, so competitor times and membership
                    // change on the caller's object, and that object is the one added to the
                    // results.
                    List<string> msgs = HandleCategory(cat, otherDb, categoryMap, out includeCategory, language);
                    // Each category with problems adds its name, its messages and two blank lines
                    // to the report text.
                    if (msgs.Count > 0)
                    {
                        errorMessages.Add(cat.Name);
                        errorMessages.AddRange(msgs);
                        errorMessages.Add("");
                        errorMessages.Add("");
                    }
                    if (includeCategory)
                    {
                        resultsList.Add(cat);
                    }

                }
            }
            catch (Exception e1)
            {
                ErrorHandler.ReportError(164, e1);
            }

            // Messages gathered before an exception are still written to a report and opened, then
            // a warning box is shown, even when some categories were kept.
            if (errorMessages.Count > 0)
            {
                Utilities.WriteAndOpenReport(errorMessages);

                Utilities.OkMessageBox(language.GetString("RESULTS_CALCULATION_HAS_PROBLEMS.Text"), System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            if (resultsList.Count > 0)
            {
                return resultsList.ToArray<CategoryPrints>();
            }
            else
            {

                return null;
            }

        }



        /// <summary>
        /// Checks one category against the other database and adds result times. It returns the
        /// problem messages. includeCategory is false only for a subcategory or for a category
        /// whose id is missing in the other database.
        /// </summary>
        private static List<string> HandleCategory(CategoryPrints cat, CompetitionDatabase otherDb, Dictionary<int,Category> otherDbCategories, out bool includeCategory, ILanguageProvider language)
        {
            includeCategory = true;
            List<string> msgs = new List<string>();

            if (cat.IsSubcategory)
            {
                msgs.Add(language.GetString("SUBCATEGORY_NOT_SUPPORTED.Text") + " " + language.GetString("CATEGORY_WILL_NOT_BE_INCLUDED.Text"));
                includeCategory = false;
                return msgs;
            }


            // The other category is looked up by this category's id, so both databases must share
            // category ids.
            Category otherDbCat = otherDb.GetCategoryByPrimayKey(cat.CategoryId);

            if (otherDbCat == null)
            {
                msgs.Add(language.GetString("CATEGORY_WAS_NOT_FOUND.Text") + " " + language.GetString("CATEGORY_WILL_NOT_BE_INCLUDED.Text"));
                includeCategory = false;
                return msgs;
            }


            List<Person> removeList = new List<Person>();

            foreach (Person p in cat.OK)
            {
                // The penalty count is reset to 0 for every OK competitor before matching,
                // including competitors removed later.
                p.PenaltyCount = 0;

                Person[] persons = null;
                Person personInOtherDb = null;
                // A positive license number finds the person directly, and the first returned
                // match is used without checking its category.
                if (p.License > 0)
                {
                    persons = otherDb.GetPersonsOfCurrentDay(p.License);
                    if(persons == null || persons.Length < 1)
                    {
                        msgs.Add(String.Format(language.GetString("COMPETITOR_WAS_NOT_FOUND.Text"), p.ToString()) + " " + language.GetString("COMPETITOR_WILL_NOT_BE_INCLUDED.Text"));
                        removeList.Add(p);
                        continue;
                    }
                    personInOtherDb = persons[0];
                }
                else
                {
                    // Without a license, the person is matched by trimmed, lower-cased name and
                    // club plus birth year. Single quotes are doubled so names with apostrophes
                    // stay valid SQL literals. The competition id comes from this program's
                    // current day.
                    persons = otherDb.GetPersonsBySql(String.Format("SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd  WHERE LOWER(p.NAME) = '{0}' AND LOWER(p.CLUB) = '{1}' AND p.BIRTHYEAR = {2} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {3}", p.Name.Trim().ToLower().Replace("'", "''"), p.Club.Trim().ToLower().Replace("'", "''"), p.BirthYear, Database.CurrentCompetitionDay.CompetitionDay));

                    if (persons == null || persons.Length < 1)
                    {
                        msgs.Add(String.Format(language.GetString("COMPETITOR_WAS_NOT_FOUND.Text"), p.ToString()) + " " + language.GetString("COMPETITOR_WILL_NOT_BE_INCLUDED.Text"));
                        removeList.Add(p);
                        continue;
                    }
                    Boolean foundAnother = false;

                    foreach (Person person in persons)
                    {
						Category pc;
						// TryGetValue leaves pc null for an unknown category id, so such
						// candidates are skipped.
						otherDbCategories.TryGetValue(person.CategoryId, out pc);
                        if (pc != null && pc.Name == cat.Name)
                        {
                            // Only one candidate whose category has the same name is accepted. A
                            // second one makes the competitor ambiguous, clears the match and
                            // stops the search.
                            if (personInOtherDb == null )
                            {
                                personInOtherDb = person;
                            }
                            else
                            {
                                foundAnother = true;
                                personInOtherDb = null;
                                msgs.Add(String.Format(language.GetString("COMPETITOR_COULD_NOT_BE_IDENTIFIED.Text"), p.ToString()) + " " + language.GetString("COMPETITOR_WILL_NOT_BE_INCLUDED.Text"));                                
                                break;
                            }
                        }

                    }


                    if (personInOtherDb == null )
                    {
                        // foundAnother keeps an ambiguous competitor from also getting the
                        // other-category message. With no candidate at all in a same-named
                        // category, that message is added.
                        if(!foundAnother)
                        {
                        msgs.Add(String.Format(language.GetString("COMPETITOR_IS_IN_ANOTHER_CATEGORY.Text"), p.ToString()) + " " + language.GetString("COMPETITOR_WILL_NOT_BE_INCLUDED.Text"));
                        }
                        removeList.Add(p);
                        continue;
                    }
                }

                if (personInOtherDb != null)
                {
                    // Only a CheckingStatus of 1 in the other database adds the time, and any
                    // other value removes the competitor.
                    if (personInOtherDb.CheckingStatus != 1)
                    {
                        msgs.Add(String.Format(language.GetString("COMPETITOR_HAS_NOT_FINISHED_SUCCESSFULLY.Text"), p.ToString()) + " " + language.GetString("COMPETITOR_WILL_NOT_BE_INCLUDED.Text"));
                        removeList.Add(p);
                    }
                    else
                    {
                        // Times add up, so 2400 here plus 2700 there gives 5100 on this person.
                        p.ResultTime +=  personInOtherDb.ResultTime;
                    }
                }
            }

            // Removal by id happens after the loop rather than while cat.OK is being enumerated.
            if (removeList.Count > 0)
            {
                foreach (Person p in removeList)
                {
                    cat.RemovePerson(p.Id);
                }
            }
            return msgs;
        }
    }
}
