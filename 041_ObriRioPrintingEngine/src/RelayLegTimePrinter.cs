/*
 * Formats one runner's relay leg as "name - value". The value is the recorded time for status 1 or
 * 4, with a trailing question mark for 4, or the status text for any other non-zero code. For
 * status 0 it is an estimated running time from a start time up to the current clock.
 */
using System;
using System.Text;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.PrintingEngine
{
    public class RelayLegTimePrinter
    {
        public static void PrintRelayLegTime(IPrintHandler handler, Competition competition, Person person, Category category, bool personIsInFirstLeg, out string result)
        {
            result = "";
            if ((person.CheckingStatus == 1) 
                || (person.CheckingStatus == 4))
            {
                if (person.CheckingStatus == 4)
                {
                    result = string.Format("{0} - {1}?", person.Name, Utilities.GetTime(person.ResultTime, (int)handler.TimingAccuracy, false));
                }
                else
                {
                    result = string.Format("{0} - {1}", person.Name, Utilities.GetTime(person.ResultTime, (int)handler.TimingAccuracy, false));
                }
            }
            else if(person.CheckingStatus != 0) 
            {
                   result = string.Format("{0} - {1}", person.Name,  handler.GetPersonStatusText(person));
            }
            else
            {
                TimeSpan? startTime = person.StartTime;

                if (personIsInFirstLeg)
                {
                    // A first-leg runner is timed from the FirstStartTime of the category's first
                    // subcategory, so the category needs at least one subcategory. Runners on
                    // other legs use their own StartTime and get the not-started text while it is
                    // null.
                    result = GetTime(competition, category.SubCategories.Values[0].FirstStartTime, person.Name, handler);
                }
                else if (startTime == null)
                {
                    result = string.Format("{0} - {1}", person.Name, handler.GetString("COMPETITOR_HAS_NOT_STARTED_YET.Text"));
                    
                }
                else
                {
                    result = GetTime(competition, person.StartTime, person.Name, handler);
                }
            }
          
        }

        private static string GetTime(Competition competition, TimeSpan? startTime, string personName, IPrintHandler handler)
        {
            Competition.TimingAccuracy timingAccuracy = competition.GetTimingAccuracy();
            string result = "";
            // The estimate comes from the competition start time, the current time of day and the
            // leg start. A negative result means the start is still ahead, so the not-started text
            // replaces a time.
            int wouldBeTime = ObriRio.CalculationManager.CalculationsHandler.CalculateWouldBeTime(competition.StartTime, DateTime.Now.TimeOfDay,
                                                            startTime, timingAccuracy);
            if (wouldBeTime >= 0)
            {
                result = string.Format("{0} - {1}", personName, Utilities.GetTime(wouldBeTime, (int)timingAccuracy, false));
            }
            else
            {
                result = string.Format("{0} - {1}", personName, handler.GetString("COMPETITOR_HAS_NOT_STARTED_YET.Text"));
            }

            return result;
        }
    }
}
