using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using ObriRio.DataAccessLayer;
using ObriRio.CalculationManager;

namespace ObriRio.RaffleManager.StartTimeEngines
{
   public class PursuitEngine : RaffleBase, IRaffleEngine
   {
       /// <summary>
       /// This is stored in timing-accuracy units so it can be compared directly with
       /// SumPreviousDaysResults differences.
       /// </summary>
       int _maxPursuitTime; //in units of the timing accuracy!
       Competition.TimingAccuracy _timingAccuracy;

       public PursuitEngine(int maxPursuitTimeInSeconds, Competition.TimingAccuracy timingAccuracy, Random rand)
           : base(rand)
       {
           //convert time to 'timingAccuracy'
           _maxPursuitTime = CalculationsHandler.ConvertTime(maxPursuitTimeInSeconds, Competition.TimingAccuracy.Sec, timingAccuracy);
           _timingAccuracy = timingAccuracy;
       }

       public Task StartAsync(IRaffleContentProvider contentProvider)
       {
           return Task.Factory.StartNew(() =>
           {
               var categories = contentProvider.GetCategories();

               int catCount = categories.Count();

               SubCategory subCat;

               foreach (var cat in categories)
               {
                   //Verfolgung erlaubt nur eine Unterkategorie pro Kategorie!
                   if (cat.SubCategories.Count <= 1)
                   {
                       subCat = cat.SubCategories.Values[0];


                       // Passing true asks the provider for persons sorted by previous time;
                       // PursuitComparer then sets the final order.
                       var persons = contentProvider.GetPersonsForCategory(cat, true);

                       if (persons.Count() >= 1)
                       {
                           //Prüfen, ob die aktuelle Kategorie die letzte ist!
                           bool lastCategory = categories.Last() == cat;


                           List<Person> personsWithPreviousDayTime, personsWithoutPreviousDayTime;
                           GetPersonsWithAndWithoutPreviousDayTime(persons, out personsWithPreviousDayTime, out personsWithoutPreviousDayTime);

                           
                           TimeSpan startingIntervalTime = cat.StartingIntervalTime;
                           TimeSpan firstStartTime = subCat.FirstStartTime;
                           TimeSpan lastStartTime = firstStartTime;


                           // lastStartTime comes back as the first free minute after the pursuit
                           // block; the unqualified persons start from there.
                           SetPursuitTimes(personsWithPreviousDayTime, ref lastStartTime, ref startingIntervalTime, ref firstStartTime);


                           List<Person> personsWithoutDayTimeRaffled = new List<Person>();


                           if (personsWithoutPreviousDayTime.Count > 0)
                           {
                               personsWithoutDayTimeRaffled = DoRaffle(personsWithoutPreviousDayTime);


                               ContinueRaffle cr = contentProvider.RafflobriRio(personsWithoutDayTimeRaffled, cat, subCat, lastCategory);


                               // Pursuit times were already written on persons before this check,
                               // but with EStop or ENextCategory nothing is saved.
                               if (cr == ContinueRaffle.EStop)
                                   break;
                               else if (cr == ContinueRaffle.ENextCategory)
                                   continue;
                           }

                           // The whole category is saved as one list, but startIndex keeps the
                           // pursuit starters' times from being overwritten.
                           personsWithoutDayTimeRaffled.InsertRange(0, personsWithPreviousDayTime);


                           int startIndex = personsWithPreviousDayTime.Count;
                           

                           // The start group size is fixed at 1, so in pursuit every later starter
                           // gets their own slot.
                           SetStartTimesAndCourses(personsWithoutDayTimeRaffled, lastStartTime, startingIntervalTime, contentProvider.GetCourseIdsOfSubCategory(subCat), 1, startIndex);

                           contentProvider.Save(personsWithoutDayTimeRaffled);
                       }
                   }
               }


               contentProvider.Complete();
           });
       }

       void SetPursuitTimes(List<Person> personsWithPreviousDayTime, ref TimeSpan lastStartTime, ref TimeSpan categoryStartingInterval, ref TimeSpan categoryStartTime)
       {
           int previousTimeInHundrethsOfSeconds = 0, timeDifference = 0;

           int currentTimeSum = 0;


           bool firstStartTimeSet = false;

           if (personsWithPreviousDayTime.Count > 0)
           {
               //Personen durchlaufen, die bereits eine Vortagszeit aufweisen.
               foreach (Person p in personsWithPreviousDayTime)
               {
                   //Wenn erste Person...
                   if (previousTimeInHundrethsOfSeconds == 0)
                   {
                       //...setze die erste Startzeit zu den Zeiten hinzu.
                       p.StartTime = lastStartTime;

                       //...und behalte als vergangene Zeit die Zeit dieser Person, um in die Zeitdifferenzen zu berechnen.
                       previousTimeInHundrethsOfSeconds = p.SumPreviousDaysResults();
                   }
                   else
                   {
                       //Aktuelle Zeit der Person abrufen...
                       int currentTimeInHundrethsOfSeconds = p.SumPreviousDaysResults();

                       //...und die Zeitdifferenz der vorherigen Vortagszeit und aktuellen Vortagszeit von einander subtrahieren.
                       timeDifference = currentTimeInHundrethsOfSeconds - previousTimeInHundrethsOfSeconds;


                       //Aktuelle Zeit zur Gesamtzeit hinzuaddieren.
                       currentTimeSum += timeDifference;


                       // The gaps add up; once they reach the maximum, the first person starts at
                       // start time plus maximum and each later person one interval after the
                       // previous.
                       if (_maxPursuitTime > 0 && currentTimeSum >= _maxPursuitTime)
                       {
                           //Falls bereits eine Person nach dem maximalen Zeitlimit startet, mit Startabstand anschließen...
                           if (firstStartTimeSet)
                           {
                               p.StartTime = lastStartTime.Add(categoryStartingInterval);
                           }
                           else
                           {
                               //...sonst zur ersten Startzeit plus maximaler Verfolgungszeit starten.
                               firstStartTimeSet = true;

                               var time = categoryStartTime.Add(CalculationsHandler.GetTime(_maxPursuitTime, _timingAccuracy));

                               p.StartTime = time;
                           }
                       }
                       else
                       {
                           //Die Zeitdifferenz in eine Zeitspanne umwandeln und zur letzten Startzeit addieren.
                           p.StartTime = lastStartTime.Add(CalculationsHandler.GetTime(timeDifference, _timingAccuracy));
                       }

                       //Neues Datum in den letzte gesetzten Startzeiten abspeichern, damit evtl. folgende Zeiten davon abhängen können.
                       lastStartTime = p.StartTime.Value;

                       //Zeit für Zeitdifferenzenberechnung merken
                       previousTimeInHundrethsOfSeconds = currentTimeInHundrethsOfSeconds;
                   }
               }

               //Startabstand zur Gesamtzeit hinzuaddieren....
               lastStartTime = lastStartTime.Add(categoryStartingInterval);

               //...und auf die nächste volle Minute aufrunden.
               if (lastStartTime.Seconds != 0 || lastStartTime.Milliseconds != 0)
                   lastStartTime = new TimeSpan(lastStartTime.Hours, lastStartTime.Minutes + 1, 0);
           }
       }

       void GetPersonsWithAndWithoutPreviousDayTime(IEnumerable<Person> competitors, out List<Person> personsWithPreviousDayTime, out List<Person> personsWithoutPreviousDayTime)
       {
           personsWithPreviousDayTime = new List<Person>();
           personsWithoutPreviousDayTime = new List<Person>();


           // The day comes from the global Database state, not from the content provider used
           // elsewhere.
           int lastDayIndex = Database.CurrentCompetitionDay.CompetitionDay - 1;


           foreach (Person p in competitors)
           {
               //Falls Start- und Ergebniszeiten verfügbar sind...
               if (p.ResultsOfDays != null && p.CheckingStatusOfDays != null)
               {
                   //Zuerst von der Minus-1-Position (da dort ja der Tag ist!)
                   //prüfen, ob alle anderen darunter,
                   //die auch eine Bedingung erfüllen (abzuprüfen sind), diesen erfüllen...
                   // ...wenn der Wert in der Dict auf der entsprechenden Position existiert...
                   // ...der aktuell Teilnehmende im Vortag "gewertet" wird...
                   // ...und er für den Tag auch ein Ergebnis hat.

                   bool previousDayAllPreconditionsMet = true;
                   // Every earlier day down to 1 must be checked with status 1 and a result of at
                   // least 1; one miss sends the person to the random group. On day 1 the loop
                   // never runs, so everyone with both dictionaries qualifies.
                   for (int i = lastDayIndex; i > 0; i--)
                   {
                       if ((p.ResultsOfDays.ContainsKey(i) && p.CheckingStatusOfDays.ContainsKey(i))
                           && (p.CheckingStatusOfDays[i] == 1 && p.ResultsOfDays[i] >= 1))
                           continue;

                       previousDayAllPreconditionsMet = false;
                       break;
                   }


                   if (previousDayAllPreconditionsMet)
                   {
                       personsWithPreviousDayTime.Add(p);
                   }
                   else
                   {
                       personsWithoutPreviousDayTime.Add(p);
                   }
               }
               else
               {
                   personsWithoutPreviousDayTime.Add(p);
               }
           }

           personsWithPreviousDayTime.Sort(new PursuitComparer(lastDayIndex));
       }
   }
}
