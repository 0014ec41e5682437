/*
 * Announces upcoming starters once per clock minute. Start runs an endless loop that wakes every
 * second. When the minute has changed, it collects every person whose start time falls in the
 * following minute and hands the formatted lines to the observer. UpdateLocalDb can replace the
 * competition data while this runs. It and GetCompetitors take the same lock, so the data cannot
 * be swapped in the middle of a query.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.AnnouncerClient
{
    class StartListUpdater
    {
        private LocalCompetitionData localDb;
        private object lockobject = new object();
        private IDataObserver observer;

        public StartListUpdater(LocalCompetitionData localDb, IDataObserver observer)
        {
            this.localDb = localDb;
            this.observer = observer;
        }

        public void UpdateLocalDb(LocalCompetitionData localDb)
        {
            Monitor.Enter(this.lockobject);
            this.localDb = localDb;
            Monitor.Exit(this.lockobject);
        }

        /// <summary>
        /// Blocks the calling thread and returns only when an exception escapes the loop; the empty
        /// catch then ends it silently.
        /// </summary>
        public void Start()
        {
            // -1 never equals a real minute, so the first check after startup reports straight
            // away.
            int processedMinute = -1;
            try
            {
                while (true)
                {
                    Thread.Sleep(1000);
                    DateTime dt = System.DateTime.Now;                
                    if (dt.Minute != processedMinute)
                    {
                        // Adding a minute carries the hour: at 10:59:20 the query is for hour 11,
                        // minute 0.
                        DateTime nextMinute = dt.AddMinutes(1);
                        var startingPersons = GetCompetitors(nextMinute.Hour, nextMinute.Minute);
                        // Called outside the lock; the list may be empty, or null when
                        // GetCompetitors failed.
                        this.observer.StartingPersons(startingPersons);
                        processedMinute = dt.Minute;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Matches only the hour and minute parts of StartTime and ignores seconds, so a start at
        /// 11:00:45 is listed at 10:59.
        /// </summary>
        private List<string> GetCompetitors(int hour, int minute)
        {
            List<string> startingPersons = new List<string>();
            Monitor.Enter(this.lockobject);
            try
            {
                // With no data or no categories the result is an empty list, not null.
                if (this.localDb != null)
                    if (this.localDb.categories != null)
                        if (this.localDb.categories.Count > 0)
                        {
                            foreach (Person p in this.localDb.GetAllPersons())
                            {
                                if (p.StartTime.HasValue)
                                {
                                    if (p.StartTime.Value.Hours == hour)
                                    {
                                        if (p.StartTime.Value.Minutes == minute)
                                        {
                                            string catName = "";
                                            string startingPerson = "";
                                            // The category text is "Category-Sub" when the
                                            // sub-category exists, the category name alone
                                            // otherwise, and empty when the category id is
                                            // unknown.
                                            if (p.SubCategoryId > 0)
                                            {
                                                if (this.localDb.categories.ContainsKey(p.CategoryId))
                                                {
                                                    Category c = this.localDb.categories[p.CategoryId];
                                                    catName = c.Name;
                                                    if (c.SubCategories.ContainsKey(p.SubCategoryId))
                                                        catName += "-" + c.SubCategories[p.SubCategoryId].Name;
                                                }
                                            }
                                            else if (this.localDb.categories.ContainsKey(p.CategoryId))
                                                catName = this.localDb.categories[p.CategoryId].Name;

                                            // Left-aligns time and category in 9-character fields
                                            // and the name in 30, so the lines align in a
                                            // fixed-width font.
                                            startingPerson = string.Format("{0,-9}  {1,-9}  {2,-30}  {3}", 
                                                Utilities.GetTimeFromTimeSpan(p.StartTime), catName, p.Name, p.Club);
                                            startingPersons.Add(startingPerson);
                                        }
                                    }
                                }
                            }
                        }
            }
            catch
            {
                // The finally block still releases the lock on this path.
                return null;
            }
            finally
            {
                Monitor.Exit(this.lockobject);
            }
            return startingPersons;
        }
    }
}
