/*
 * Carries one competition day's number and an optional display text built from a language
 * resource, and treats a number below 1 as standing for all days.
 */
using System;
using System.Text;
using ObriRio.UtilityClasses;

namespace ObriRio.DataAccessLayer
{
    public class Day
    {
        private int dayId = 1, dayNumber = 1;
        private String text = "";

        public static Day CreateDay(int dayId, int dayNumber, ILanguageProvider language)
        {
            Day day = new Day(dayId, dayNumber);
            // Without a language provider the text stays empty, so ToString returns "". With one,
            // the day number fills the resource pattern: a pattern "Day {0}" and number 2 give
            // "Day 2".
            if (language != null)
                day.text = String.Format(language.GetString("COMPETITION_DAY.Text"), dayNumber);
            return day;
        }

        public Day(int dayId, int dayNumber)
        {
            this.dayId = dayId;
            this.dayNumber = dayNumber;
        }

        /// <summary>
        /// Returns the same value as DayNumber.
        /// </summary>
        public int CompetitionDay
        {
            get { return dayNumber; }
        }

        public int DayNumber
        {
            get { return dayNumber; }
        }

        public Boolean AllDays
        {
            get
            {
                // Any number below 1, such as 0, counts as all days.
                if (dayNumber < 1)
                    return true;
                else
                    return false;
            }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
