/*
 * Orders the persons of each category and gives them start times and courses, in one of five modes
 * chosen by AdditionalSettings: normal draw, start times only, reverse of the previous day,
 * ranking list, or tactical draw by course. StartAsync walks the provider's categories. A category
 * with several subcategories has its persons cut into consecutive slices, one per subcategory, and
 * each slice goes to Raffle, which orders it, lets the provider confirm through RafflobriRio and
 * then sets times. Errors within a category go to Break, whose result stops the run or skips the
 * category. Completion is signalled once at the end of each run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using ObriRio.DataAccessLayer;
using ObriRio.WpfControls.ViewModels;

namespace ObriRio.RaffleManager.StartTimeEngines
{
   /// <summary>
   /// Basisklasse der Standard-, Rückwärts- und Ranking-Auslosung
   /// </summary>
   public class BasicEngine : RaffleBase, IRaffleEngine
   {
       /// <summary>
       /// Chooses the mode branch in Raffle and, for ReverseMode, how persons are fetched.
       /// </summary>
       RaffleViewModel.AdditionalSettings _settings;

       /// <summary>
       /// Created anew at each StartAsync, so Raffle's tactical branch needs a running StartAsync.
       /// Across all categories of one run, it remembers the courses already drawn so none is drawn
       /// twice.
       /// </summary>
       List<ObriRio.DataAccessLayer.Course> _raffledCourses = null;
       /// <summary>
       /// Passed to every SetStartTimesAndCourses call. The constructor keeps it at 1 or more.
       /// </summary>
       int _startingAtSameTime = 1;


       public BasicEngine(RaffleViewModel.AdditionalSettings settings, int startingAtSameTime, Random rand)
           : base(rand)
       {
           _settings = settings;

           _startingAtSameTime = startingAtSameTime;

           // Zero or negative input becomes 1.
           if (_startingAtSameTime < 1)
               _startingAtSameTime = 1;
       }

       public Task StartAsync(IRaffleContentProvider contentProvider)
       {
           return Task.Factory.StartNew(() =>
           {
               _raffledCourses = new List<Course>();


               var categories = contentProvider.GetCategories();

               int catCount = categories.Count();
               int currentCatCount = 0;


               foreach (var cat in categories)
               {
                   currentCatCount++;

                   //Prüfen, ob die aktuelle Kategorie die letzte ist!
                   bool lastCategory = (currentCatCount == catCount);


                   try
                   {
                       //Personen der aktuellen Kategorie zurückgeben...
                       var persons = contentProvider.GetPersonsForCategory(cat, _settings == RaffleViewModel.AdditionalSettings.ReverseMode); //beim Rückwärtsmodus wird nach der vorherigen Zeit der aktuellen Personen sortiert!
                       

                       //...und die Personenabbrechen, falls die Kategorie keine Teilnehmer hat.
                       if (!persons.Any())
                       {
                           // Break returning true ends the whole run; false skips only this
                           // category.
                           if (Break(contentProvider, RaffleErrors.ECategoryHasNoCompetitors, cat, lastCategory))
                               break;
                           else
                               continue;
                       }


                       //Falls die Kategorie mehrere Unterkategorien hat...
                       if (cat.SubCategories.Count > 1)
                       {
                           //...und die Unterkategorie-Auslosung nicht unterstützt wird....
                           if (_settings == RaffleViewModel.AdditionalSettings.TacticalCompetitionRaffle)
                           {
                               //...die Auslosung abbrechen.
                               if (Break(contentProvider,RaffleErrors.EByCoursesRaffleNotSupportedWithSubCategories, cat, lastCategory))
                                   break;
                               else
                                   continue;
                           }


                           //Teilnehmeranzahl der aktuellen Kategorie....
                           int personsCount = persons.Count();

                           //...teilen durch Anzahl der Unterkategorien...
                           //...(es wird immer abgerundet).
                           int personSubIndex = personsCount / cat.SubCategories.Count;

                           //...wenn der int-Wert der abgerundeten Personen unter 1 beträgt...
                           if(personSubIndex < 1)
                           {
                               //...den Auslassvorgang abbrechen.
                               if (Break(contentProvider, RaffleErrors.EMoreSubCategoriesThanCompetitors, cat, lastCategory))
                                   break;
                               else
                                   continue;
                           }


                           //Restliche Personen berechnen, die aufgrund des int-Wertes der abgerundeten Personen nicht behandelt wurden.
                           int personModulo = personsCount - (cat.SubCategories.Count * personSubIndex);


                           //wie viele Personen werden pro Unterkategorie behandelt?
                           int numberOfPersonsToTakeAtTheTime = personsCount;


                           // For ranking lists the persons are reordered before slicing, so that
                           // each consecutive slice gets a mix of high and low ranking points.
                           if (_settings == RaffleViewModel.AdditionalSettings.RankingList)
                           {
                              persons =  SortCompetitorsByRankingForSubCategories(persons, cat.SubCategories.Count, contentProvider.GetRankingPointsForPersons(persons));
                           }


                           // Offset into persons of the next slice. It is advanced by each slice's
                           // size, so the slices never overlap.
                           int drawn = 0; //Anzahl der bereits behandelten Personen


                           int subCatCount = cat.SubCategories.Values.Count;
                           int currentSubCatCount = 0;


                           //...und rufe für jede Unterkategorie die Methode zum Auslassen der Personen auf.
                           foreach (var subCat in cat.SubCategories.Values)
                           {
                               currentSubCatCount++;

                               //Prüfen, ob die aktuelle Unterkategorie die letzte der Kategorie ist!
                               bool lastSubCategory = lastCategory && (currentSubCatCount == subCatCount);


                               // Example: 7 persons and 3 subcategories give 2 per slice with a
                               // remainder of 1. The first subcategory takes 3, and the others
                               // take 2 each, at offsets 0, 3 and 5.
                               numberOfPersonsToTakeAtTheTime = personSubIndex;


                               //Personenanzahlrest vorhanden?
                               if (personModulo > 0)
                               {
                                   //...Restanzahl auf Unterkategorien verteilen.
                                   numberOfPersonsToTakeAtTheTime++;
                                   // The remainder is spent one person per subcategory from the
                                   // first onward, until it reaches 0.
                                   personModulo--;
                               }


                               //Startzeitenvergabe der Personen
                               ContinueRaffle cr = Raffle(contentProvider, persons.Skip(drawn).Take(numberOfPersonsToTakeAtTheTime), cat, subCat, lastSubCategory, subCat.Id, out List<Person> drawnPersons);


                               drawn += numberOfPersonsToTakeAtTheTime;


                               // ENextCategory drops the remaining subcategories of this category.
                               // Slices saved before it stay saved.
                               if (cr == ContinueRaffle.ENextCategory)
                               {
                                   //Mit nächster Kategorie fortfahren
                                   break;
                               }
                               else if(cr == ContinueRaffle.EStop)
                               {
                                   //Rückgabewert ErrorContinueToEnd wurde nicht zurückgegeben --> Abbruch.
                                   contentProvider.Complete();


                                   // Returning after Complete keeps the closing Complete from
                                   // running a second time.
                                   return;
                               }


                               //Rückgabewert ErrorContinueToEnd wurde nicht zurückgegeben --> speichern.
                               contentProvider.Save(drawnPersons);
                           }
                       }
                       else
                       {
                           //Keine Unterkategorie-Problem and der aktuellen Kategorie vorhanden!


                           var subCat = cat.SubCategories.Values[0];


                           //...und die Startzeitenvergabe der Personen durchführen.
                           ContinueRaffle cr = Raffle(contentProvider, persons, cat, subCat, lastCategory, 0, out List<Person> drawnPersons);


                           //Abbruch der Auslosung, falls...
                           // ...ein Fehler auftrat UND abgebrochen werden soll continueToEndIfError
                           if (cr == ContinueRaffle.EStop)
                           {
                               // Stops all further categories. ENextCategory falls through with
                               // neither save nor stop.
                               break;
                           } //...wenn alle Daten die Tests bestanden haben, werden sie gespeichert.
                           else if (cr == ContinueRaffle.EContinue)
                           {
                               // In tactical mode, Raffle already saved its course, so this saves
                               // the empty list it returns.
                               contentProvider.Save(drawnPersons);
                           }
                       }
                   }
                   catch (Exception ex)
                   {
                       // The exception is handed to Break, which decides like the other errors
                       // whether later categories still run.
                       if (Break(contentProvider, RaffleErrors.EException, cat, lastCategory, ex))
                           break;
                       else
                           continue;
                   }
               }


               //Falls alles geklappt hat, Abarbeitung abschließen.
               contentProvider.Complete();
           });
       }

       /// <summary>
       /// Always replaces result, so the caller gets an empty list when nothing was drawn.
       /// setSubCatId is 0 for a single subcategory, or the subcategory's Id when slicing. A
       /// setting that matches no case yields ENextCategory.
       /// </summary>
       ContinueRaffle Raffle(IRaffleContentProvider contentProvider, IEnumerable<Person> persons, Category cat, SubCategory subCat, bool lastCategory, int setSubCatId, out List<Person> result)
       {
           result = new List<Person>();


           switch(_settings)
           {
               case RaffleViewModel.AdditionalSettings.NormalRaffle:
                   {
                       result = DoRaffle(persons);


                       var cr = contentProvider.RafflobriRio(result, cat, subCat, lastCategory);


                       // Times and courses are set only when the provider confirms with EContinue.
                       // The -1 is passed as the start index in every mode here.
                       if (cr == ContinueRaffle.EContinue)
                           SetStartTimesAndCourses(result, subCat.FirstStartTime, cat.StartingIntervalTime, contentProvider.GetCourseIdsOfSubCategory(subCat), _startingAtSameTime, -1, setSubCatId);


                       return cr;
                   }
               case RaffleViewModel.AdditionalSettings.OnlyStartTimeSetter:
                   {
                       result = DoRaffle(persons);


                       // Skips the provider check and passes a zero interval instead of the
                       // category's. It always returns EContinue, so the caller saves.
                       SetStartTimesAndCourses(result, subCat.FirstStartTime, TimeSpan.FromSeconds(0), contentProvider.GetCourseIdsOfSubCategory(subCat), _startingAtSameTime, -1, setSubCatId);


                       return ContinueRaffle.EContinue;
                   }
               case RaffleViewModel.AdditionalSettings.ReverseMode:
                   {
                       result = Reverse(persons, contentProvider.GetCurrentDay());


                       var cr = contentProvider.RafflobriRio(result, cat, subCat, lastCategory);


                       if (cr == ContinueRaffle.EContinue)
                           SetStartTimesAndCourses(result, subCat.FirstStartTime, cat.StartingIntervalTime, contentProvider.GetCourseIdsOfSubCategory(subCat), _startingAtSameTime, -1, setSubCatId);


                       return cr;
                   }
               case RaffleViewModel.AdditionalSettings.RankingList:
                   {
                       var rankings = contentProvider.GetRankingPointsForPersons(persons);

                       int fixedStartNr, fixedEndNr;

                       // The two out values mark where the ranked block sits in result, and they
                       // go on to the provider.
                       result = Ranking(persons, rankings, out fixedStartNr, out fixedEndNr);


                       var cr = contentProvider.RafflobriRio(result, cat, subCat, lastCategory, false, null, fixedStartNr, fixedEndNr);


                       if (cr == ContinueRaffle.EContinue)
                           SetStartTimesAndCourses(result, subCat.FirstStartTime, cat.StartingIntervalTime, contentProvider.GetCourseIdsOfSubCategory(subCat), _startingAtSameTime, -1, setSubCatId);


                       return cr;
                   }
               case RaffleViewModel.AdditionalSettings.TacticalCompetitionRaffle:
                   {
                       ContinueRaffle cr = ContinueRaffle.EContinue;

                       // A null tuple or an already drawn course leaves cr at EContinue with
                       // nothing drawn. Courses come from the tuple, so an empty course-id list is
                       // passed when setting times.
                       var pbc = contentProvider.GetPersonsByCourse(subCat, _raffledCourses);

                       if (pbc != null && !_raffledCourses.Contains(pbc.Item1))
                       {
                           var res = DoRaffle(pbc.Item2);

                           cr = contentProvider.RafflobriRio(res, cat, subCat, lastCategory, false, pbc.Item1);

                           if (cr == ContinueRaffle.EContinue)
                           {
                               SetStartTimesAndCourses(res, subCat.FirstStartTime, cat.StartingIntervalTime, Enumerable.Empty<int>(), _startingAtSameTime, -1, setSubCatId);

                               contentProvider.Save(res);

                               // The course is remembered only after a confirmed draw, so a
                               // rejected course can be offered again later in the run.
                               _raffledCourses.Add(pbc.Item1);
                           }
                       }


                       return cr;
                   }
           }


           return ContinueRaffle.ENextCategory;
       }

       /// <summary>
       /// Persons whose StartTimesOfDays holds the previous day come first, ordered by
       /// ReverseComparer for that day, and all others follow in DoRaffle order. A null dictionary
       /// counts as having no time. Example: on day 3, the key 2 is looked up.
       /// </summary>
       List<Person> Reverse(IEnumerable<Person> persons, int currentDay)
       {
           int lastDay = currentDay - 1;


           List<Person> personsWithDayTime = new List<Person>();
           List<Person> personsWithoutDayTime = new List<Person>();
           List<Person> result = new List<Person>();


           foreach (var p in persons)
               if (p.StartTimesOfDays != null)
               {
                   if (p.StartTimesOfDays.ContainsKey(lastDay))
                       personsWithDayTime.Add(p);
                   else
                       personsWithoutDayTime.Add(p);
               }
               else
                   personsWithoutDayTime.Add(p);


           if (personsWithDayTime.Count > 0)
           {
               personsWithDayTime.Sort(new ReverseComparer(lastDay));

               result.AddRange(personsWithDayTime);
           }


           if (personsWithoutDayTime.Count > 0)
           {
               result.AddRange(DoRaffle(personsWithoutDayTime));
           }


           return result;
       }

       /// <summary>
       /// Unranked persons come first in drawn order, followed by ranked persons sorted by
       /// ascending points. Example: 3 unranked and 4 ranked give fixedStart 3 and fixedEnd 6. With
       /// no ranked persons, fixedEnd ends up one below fixedStart.
       /// </summary>
       List<Person> Ranking(IEnumerable<Person> persons, IDictionary<int, double> rankingPoints, out int fixedStart, out int fixedEnd)
       {
           fixedStart = 0;
           fixedEnd = 0;

           List<Person> retval = new List<Person>();


           List<Person> personsWithPoints, personsWithoutPoints;

           SplitRankingPersons(persons, rankingPoints, out personsWithPoints, out personsWithoutPoints);

           // The indexer always finds the key, because the split puts only persons whose Id is a
           // key in this list.
           personsWithPoints.Sort((x, y) => { return rankingPoints[x.Id].CompareTo(rankingPoints[y.Id]); });

           retval.AddRange(DoRaffle(personsWithoutPoints));
           retval.AddRange(personsWithPoints);

           fixedStart = personsWithoutPoints.Count;
           fixedEnd = fixedStart + personsWithPoints.Count - 1;


           return retval;
       }

       /// <summary>
       /// Sorts ranked persons by descending points, appends the drawn unranked ones, then deals
       /// them snake-wise into subCatCount lists (0,1,2,2,1,0,0,…). Example with 7 persons P1 (most
       /// points) to P7 and 3 lists: [P1,P6,P7], [P2,P5], [P3,P4] come out as P7,P6,P1,P5,P2,P4,P3,
       /// matching slices of 3, 2 and 2.
       /// </summary>
       IEnumerable<Person> SortCompetitorsByRankingForSubCategories(IEnumerable<Person> competitors, int subCatCount, IDictionary<int, double> rankingPoints)
       {
           //Liste für alle Personen, die Rankingpunkte aufweisen.
           List<Person> competitorsWithPoints, competitorsWithoutPoints;

           SplitRankingPersons(competitors, rankingPoints, out competitorsWithPoints, out competitorsWithoutPoints);

           competitorsWithPoints.Sort((x, y) => { return rankingPoints[y.Id].CompareTo(rankingPoints[x.Id]); });
           
           competitorsWithPoints.AddRange(DoRaffle(competitorsWithoutPoints));


           List<List<Person>> orderedByIndex = new List<List<Person>>();

           for (int i = 0; i < subCatCount; i++)
               orderedByIndex.Add(new List<Person>());


           int currListIndex = 0, currCompMax = 0;

           bool currDesc = true;


           foreach (Person p in competitorsWithPoints)
           {
               orderedByIndex[currListIndex].Add(p);


               if (currDesc)
               {
                   currCompMax++;
                   currListIndex++;

                   // At the edge, the index steps back once, so the same list receives the next
                   // person as the direction turns.
                   if (currCompMax >= subCatCount)
                   {
                       currListIndex--;
                       currCompMax = 0;
                       currDesc = false;
                   }
               }
               else
               {
                   currCompMax++;
                   currListIndex--;

                   if (currCompMax >= subCatCount)
                   {
                       currListIndex++;
                       currCompMax = 0;
                       currDesc = true;
                   }
               }
           }


           List<Person> retval = new List<Person>();

           // If dealing ended on a backward pass, the larger lists sit at the end. Reversing the
           // list order puts them first, where the slices that get the remainder are. Example: 4
           // persons and 3 lists give P4,P3,P2,P1, which are sliced 2, 1 and 1.
           if (!currDesc)
               orderedByIndex.Reverse();


           orderedByIndex.ForEach(list =>
           {
               // Each list is emitted in reverse, so every slice lists its persons from the last
               // one dealt to the first.
               list.Reverse();
               retval.AddRange(list);
           });


           return retval;
       }

       /// <summary>
       /// Only positive points count as ranked. Zero, negative or missing points land in the
       /// unranked list, and both lists keep the input order.
       /// </summary>
       void SplitRankingPersons(IEnumerable<Person> persons, IDictionary<int, double> rankingPoints, out List<Person> personsWithRankingPoints, out List<Person> personsWithoutRankingPoints)
       {
           personsWithRankingPoints  = new List<Person>();
           personsWithoutRankingPoints = new List<Person>();

           foreach (Person p in persons)
           {
               if (rankingPoints.ContainsKey(p.Id))
               {
                   if (rankingPoints[p.Id] > 0)
                       personsWithRankingPoints.Add(p);
                   else
                       personsWithoutRankingPoints.Add(p);
               }
               else
               {
                   personsWithoutRankingPoints.Add(p);
               }
           }
       }
   }
}
