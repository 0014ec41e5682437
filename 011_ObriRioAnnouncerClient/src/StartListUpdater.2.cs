/*
 * Once a minute, sends an observer a formatted list of competitors whose start time falls in the
 * coming minute. Start runs a blocking loop that polls the clock every second. GetCompetitors
 * reads the current LocalCompetitionData under lockobject, and UpdateLocalDb swaps that data under
 * the same lock, so a lookup never sees the data change halfway through.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using System.Threading;
using ObriRio.UtilityClasses;

namespace ObriRio.AnnouncerClient
{
    class StartListUpdater
    {
        private LocalCompetitionData localDb;
        private IDataObserver observer;
        /// <summary>
        /// Guards localDb between the thread running Start and callers of UpdateLocalDb.
        /// </summary>
        object lockobject = new object();

        public StartListUpdater(LocalCompetitionData localDb, IDataObserver observer)
        {
            this.localDb = localDb;
            this.observer = observer;
        }

        public void UpdateLocalDb(LocalCompetitionData localDb)
        {
            Monitor.Enter(lockobject);
            this.localDb = localDb;
            Monitor.Exit(lockobject);
        }

        public void Start()
        {
            // Any exception, including one raised when the thread is aborted or interrupted, ends
            // the loop silently and returns from Start.
            try
            {
                // -1 matches no real minute, so the first pass through the loop reports at once
                // instead of waiting for the minute to change.
                int minute = -1;
                while (true)
                {
                    Thread.Sleep(1000);
                    DateTime dt = DateTime.Now;
                    if (dt.Minute != minute)
                    {
                        // Looks one minute ahead: at 09:59:xx this asks for 10:00, with AddMinutes
                        // carrying over into the hour.
                        DateTime next = dt.AddMinutes(1);
                        List<String> sl = GetCompetitors(next.Hour, next.Minute);
                        observer.StartingPersons(sl);
                        minute = dt.Minute;
                    }
                }
            }
            catch
            {
                // "normal" killing of a thread, we Just Don't Care
            }
        }

        private List<String> GetCompetitors(int hour, int minute)
        {
            List<String> retval = new List<String>();
            
            Monitor.Enter(lockobject);
            try
            {
                // With no data or no categories loaded, the result is an empty list, not null.
                if (localDb != null && localDb.categories != null && localDb.categories.Count > 0)
                {
                    List<Person> personList = localDb.GetAllPersons();
                    foreach (Person person in personList)
                    {
                        // Only the Hours and Minutes parts of the StartTime TimeSpan are matched,
                        // so seconds are ignored and the Days part is not checked.
                        if (person.StartTime != null && person.StartTime.Value.Hours == hour && person.StartTime.Value.Minutes == minute)
                        {
                            String catOrGroup = "";

                            // A positive SubCategoryId yields "Category-SubCategory". An unknown
                            // category leaves the label empty, and an unknown subcategory leaves
                            // just the category name.
                            if (person.SubCategoryId > 0)
                            {
                                if (localDb.categories.ContainsKey(person.CategoryId))
                                {
                                    Category category = localDb.categories[person.CategoryId];
                                    catOrGroup = category.Name;

                                    if (category.SubCategories.ContainsKey(person.SubCategoryId))
                                    {
                                        catOrGroup = catOrGroup + "-" + category.SubCategories[person.SubCategoryId].Name;
                                    }
                                }
                            }
                            else
                            {
                                if (localDb.categories.ContainsKey(person.CategoryId))
                                {
                                    catOrGroup = localDb.categories[person.CategoryId].Name;
                                }
                            }

                            // Time and label are left-aligned in 9-character columns and the name
                            // in a 30-character column, so lines line up in a monospaced view.
                            String line = String.Format("{0,-9}  {1,-9}  {2,-30}  {3}", Utilities.GetTimeFromTimeSpan(person.StartTime), catOrGroup, person.Name, person.Club);

                            retval.Add(line);
                        }
                    }
                }
            }
            catch
            {
                // Any error while building the list makes the observer receive null instead of a
                // partial list, and the finally block still releases the lock.
                return null;
            }
            finally
            {
                Monitor.Exit(lockobject);
            }

            return retval;
        }
    }
}
