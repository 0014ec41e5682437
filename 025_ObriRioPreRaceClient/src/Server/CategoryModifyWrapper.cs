/*
 * Parses optional closing, mass-start and first-start times for one category from short strings.
 * Each time starts as TimeSpan.MinValue and is replaced only when Utilities.GetTimeFromShortString
 * reports success, so UpdateLocalDb leaves a time unchanged when its string is blank or cannot be
 * parsed. The first start time is parsed through an overload that takes an extra true argument.
 */
using ObriRio.UtilityClasses;
using System;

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
            ClosingTime = TimeSpan.MinValue;
            MassStartTime = TimeSpan.MinValue;
            FirstStartTime = TimeSpan.MinValue;
            this.CategoryId = categoryId;
            TimeSpan span;
            if (Utilities.GetTimeFromShortString(closingTime, out span))
            {
                ClosingTime = span;
            }
            if (Utilities.GetTimeFromShortString(massStartTime, out span))
            {
                MassStartTime = span;
            }
            if (Utilities.GetTimeFromShortString(firstStartTime, true, out span))
            {
                FirstStartTime = span;
            }
        }
    }
}
