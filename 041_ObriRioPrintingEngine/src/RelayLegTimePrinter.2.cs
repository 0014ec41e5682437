/*
 * Builds one "name - time" text for a relay competitor and returns it through the out parameter. A
 * competitor whose status is not OK gets their result time, with "?" added for a disqualification
 * proposal, or else their status text. An OK competitor gets a time worked out from the current
 * clock. The first leg is measured from the first subcategory's FirstStartTime; later legs use the
 * person's own start time.
 */
using System;
using System.Text;
using ObriRio.DataAccessLayer;
using ObriRio.CalculationManager;
using ObriRio.UtilityClasses;

namespace ObriRio.PrintingEngine
{
    public class RelayLegTimePrinter
    {
        public static void PrintRelayLegTime(IPrintHandler handler, Competition competition, Person person, 
            Category category, bool personIsInFirstLeg, out string result)
        {
            result = "";
            if (person.CheckingStatus != (int)CompetitorStatus.OK)
            {
                if (person.CheckingStatus == (int)CompetitorStatus.Finished ||
                    person.CheckingStatus == (int)CompetitorStatus.DidNotFinish_DisqualificationProposal)
                {
                    result = string.Format("{0} - {1}", person.Name, Utilities.GetTime(person.ResultTime, (int)handler.TimingAccuracy, false));
                    if (person.CheckingStatus == (int)CompetitorStatus.DidNotFinish_DisqualificationProposal)
                    {
                        result = result + "?";
                    }
                }
                else
                {
                    result = string.Format("{0} - {1}", person.Name, handler.GetPersonStatusText(person));
                }
                return;
            }
            if (personIsInFirstLeg)
            {
                // The first leg ignores the person's own start time and needs the category to have
                // at least one subcategory.
                result = GetTime(competition, category.SubCategories.Values[0].FirstStartTime, person.Name, handler);
            }
            else
            {
                // A later-leg competitor with no start time gets the localized "not started yet"
                // text instead of a time.
                if (!person.StartTime.HasValue)
                {
                    result = string.Format("{0} - {1}", person.Name, handler.GetString("COMPETITOR_HAS_NOT_STARTED_YET.Text"));
                    return;
                }
                result = GetTime(competition, person.StartTime, person.Name, handler);
            }
        }
        private static string GetTime(Competition competition, TimeSpan? startTime, string personName, IPrintHandler handler)
        {
            Competition.TimingAccuracy accuracy = competition.GetTimingAccuracy();
            string result = "";
            // The elapsed time is calculated for the current time of day. A negative result prints
            // the "not started yet" text; zero or more is formatted using the competition's
            // accuracy.
            int wouldBeTime = CalculationsHandler.CalculateWouldBeTime(competition.StartTime,
                DateTime.Now.TimeOfDay, startTime, accuracy);
            if (wouldBeTime >= 0)
            {
                result = string.Format("{0} - {1}", personName, (Utilities.GetTime(wouldBeTime, (int)accuracy, false)));
            }
            else
            {
                result = string.Format("{0} - {1}", personName, handler.GetString("COMPETITOR_HAS_NOT_STARTED_YET.Text"));
            }
            return result;
        }
    }
}
