/*
 * Carries a category's new closing, mass start and first start times parsed from short strings by
 * Utilities.GetTimeFromShortString, the first start time through the overload with an extra true
 * argument.
 */
using System;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Server
{
    [Serializable]
    public class CategoryModifyWrapper
    {
        public int CategoryId { get; private set; }
        public TimeSpan ClosingTime { get; private set; }
        public TimeSpan MassStartTime { get; private set; }
        public TimeSpan FirstStartTime { get; private set; }

        public CategoryModifyWrapper(int categoryId, string closingTime, string massStartTime, string firstStartTime)
        {
            // MinValue is set first so that each string that fails to parse leaves its property at
            // MinValue; ts is reused across the calls, but only successful results are copied.
            this.ClosingTime = TimeSpan.MinValue;
            this.MassStartTime = TimeSpan.MinValue;
            this.FirstStartTime = TimeSpan.MinValue;

            this.CategoryId = categoryId;
            TimeSpan ts;
            if (Utilities.GetTimeFromShortString(closingTime, out ts))
            {
                this.ClosingTime = ts;
            }
            if (Utilities.GetTimeFromShortString(massStartTime, out ts))
            {
                this.MassStartTime = ts;
            }
            if (Utilities.GetTimeFromShortString(firstStartTime, true, out ts))
            {
                this.FirstStartTime = ts;
            }
        }
    }
}
