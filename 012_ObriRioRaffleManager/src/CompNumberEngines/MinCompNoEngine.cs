/*
 * Assigns competition numbers to the persons of each selected category, starting from each
 * subcategory's MinCompetitorStartNumber. Problems are gathered as localized messages instead of
 * stopping the run. StartAsync fetches persons and categories from the content provider and hands
 * them to the category-level SetNumbers. That method splits categories into subcategory groups and
 * calls the group-level SetNumbers for each. Persons are saved only if no messages arose or the
 * provider agrees to continue, and Complete ends every path that does not throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.WpfControls.ViewModels;

namespace ObriRio.RaffleManager.CompNumberEngines
{
   public class MinCompNoEngine : CompNoBase, ICompNoEngine
    {
       /// <summary>
       /// Supplies the localized text for every message appended during numbering, looked up by
       /// resource key.
       /// </summary>
       private ILanguageProvider _language = null;


       public MinCompNoEngine(RaffleViewModel.CompetitionNumberOrders compNoOrder, IEnumerable<int> compNumbersNotInUse, bool setToAllDays, int dayCount, ILanguageProvider language)
           :base(compNoOrder, compNumbersNotInUse, dayCount, setToAllDays)
       {
           _language = language;
       }

       /// <summary>
       /// Same as the other constructor, but also hands competitionZeroTime to the base class.
       /// </summary>
       public MinCompNoEngine(RaffleViewModel.CompetitionNumberOrders compNoOrder, IEnumerable<int> compNumbersNotInUse, bool setToAllDays, int dayCount, ILanguageProvider language, TimeSpan competitionZeroTime)
           :base(compNoOrder, compNumbersNotInUse, dayCount, setToAllDays, competitionZeroTime)
       {
           _language = language;
       }

       public Task StartAsync(ICompNoContentProvider contentProvider)
       {
           // The provider callbacks below all run inside the started task, so the returned Task
           // finishes only after Complete or Error.
           return Task.Factory.StartNew(() =>
           {
               try
               {
                   var allPersons = contentProvider.GetAllPersons();
                   var selectedCategories = contentProvider.GetSelectedCategories();

                   string foundErrors = SetNumbers(selectedCategories, allPersons, contentProvider);


                   // A null, empty or whitespace-only result means no problems. Otherwise the
                   // provider decides, and if it declines, nothing is saved but Complete is still
                   // called.
                   if(!string.IsNullOrWhiteSpace(foundErrors))
                       if (!contentProvider.ContinueEvenWithErrors(foundErrors))
                       {
                           contentProvider.Complete();

                           return;
                       }

                   // Saves the full person list, not only the persons of the selected categories,
                   // together with the all-days flag.
                   contentProvider.Save(allPersons, _setToAllDays);

                   contentProvider.Complete();
               }
               catch (Exception ex)
               {
                   // Any exception, including First on a category without subcategories, ends
                   // here: Error is called instead of Complete and nothing is saved.
                   contentProvider.Error(ex);
               }
           });
       }

       /// <summary>
       /// Returns all messages from every category joined in one string. Categories with no persons
       /// are skipped without a message.
       /// </summary>
       string SetNumbers(IEnumerable<Category> selectedCategories, IEnumerable<Person> allPersons, ICompNoContentProvider contentProvider)
       {
           var foundErrors = new StringBuilder();


           bool foundErrorsFromCategory;

           //Starte die Starnummernvergabe für jede Kategorie...
           foreach (var cat in selectedCategories)
           {
               // The flag is reset per category and again per subcategory group, so AppendError
               // sees each unit afresh.
               foundErrorsFromCategory = false;


               var sortedPersons = contentProvider.GetPersonsForCategory(cat, _setToAllDays).ToList();

               //...sofern ihr Personen zugeordnet sind.
               if (sortedPersons.Any())
               {
                   // Sorting happens before grouping, and GroupBy keeps the source order inside
                   // each group, so every subcategory group stays sorted.
                   Sort(sortedPersons);

                   if (cat.SubCategories.Count() > 1)
                   {
                       //Personen ohne Unterkategorie melden...
                       if (sortedPersons.Any(p => p.SubCategoryId < 1))
                       {
                           var error = _language.GetString("FOUND_PERSONS_WITHOUT_SUBCATEGORY.Text");

                           AppendError(cat.Name, error, foundErrors, ref foundErrorsFromCategory);
                       }


                       var sortedPersonsBySubcategory = sortedPersons.GroupBy(person => person.SubCategoryId);


                       foreach (var sortedPersonsInSubcategory in sortedPersonsBySubcategory)
                       {
                           foundErrorsFromCategory = false;


                           // A group whose key matches no subcategory, or more than one, gets no
                           // numbers and no message.
                           var subCats = cat.SubCategories.Where(sc => sc.Value.Id == sortedPersonsInSubcategory.Key);

                           if (subCats.Count() != 1)
                               continue;


                           var subCat = subCats.First().Value;


                           // A minimum below 1 is only reported; numbering still proceeds from
                           // that value.
                           if (subCat.MinCompetitorStartNumber < 1)
                           {
                               var error = _language.GetString("STARTNUMBER_ZERO.Text");

                               AppendError(cat.Name, error, foundErrors, ref foundErrorsFromCategory);
                           }


                           // The combined name from GetCategoryName labels this group's messages.
                           SetNumbers(Utilities.GetCategoryName(cat.Name, subCat.Name), subCat, sortedPersonsInSubcategory, allPersons, foundErrors, ref foundErrorsFromCategory);
                       }


                       continue;
                   }
                   else
                   {
                       // With one subcategory, all sorted persons are numbered together, whatever
                       // their SubCategoryId.
                       var subCat = cat.SubCategories.First().Value;


                       if (subCat.MinCompetitorStartNumber < 1)
                       {
                           var error = _language.GetString("STARTNUMBER_ZERO.Text");

                           AppendError(cat.Name, error, foundErrors, ref foundErrorsFromCategory);
                       }


                       SetNumbers(cat.Name, subCat, sortedPersons, allPersons, foundErrors, ref foundErrorsFromCategory);
                   }
               }
           }
           
           return foundErrors.ToString();
       }

       /// <summary>
       /// Numbers one group starting at the subcategory minimum. When res is true, the two sample
       /// numbers fill the "already in use" message. If either sample is negative, that message is
       /// replaced by the "no numbers will be set" text.
       /// </summary>
       void SetNumbers(string categoryName, SubCategory subCat, IEnumerable<Person> sortedPersonsInSubcategory, IEnumerable<Person> allPersons, StringBuilder foundErrors, ref bool foundErrorsFromCategory)
       {
           Tuple<int, int> samples;

           bool res;

           SetCompetitionNumbers(subCat.MinCompetitorStartNumber, sortedPersonsInSubcategory, allPersons, out samples, out res);


           if (res)
           {
               string error = string.Format(_language.GetString("NUMBERS_ALREADY_IN_USE.Text"), samples.Item1, samples.Item2);

               if ((samples.Item1 < 0) || (samples.Item2 < 0))
               {
                   error = _language.GetString("NO_NUMBERS_WILL_BE_SET.Text");
               }


               AppendError(categoryName, error, foundErrors, ref foundErrorsFromCategory);
           }


           if (_compNoOrder == RaffleViewModel.CompetitionNumberOrders.EStartTime)
           {
               // The missing-start-time message is added only when the first sample is positive.
               // For example, samples (5, 9) and one person without StartTime add it, while a
               // first sample of 0 does not.
               if (sortedPersonsInSubcategory.Any(p => !p.StartTime.HasValue) && (samples.Item1 > 0))
               {
                   var error = _language.GetString("FOUND_COMPETITORS_WITHOUT_STARTTIME.Text");

                   AppendError(categoryName, error, foundErrors, ref foundErrorsFromCategory);
               }
           }
       }
    }
}
