/*
 * Checks that time text round-trips through TimeHelper and that Utilities reads a compact
 * six-digit time of day.
 */
using System;
using ObriRio.UtilityClasses;
using Xunit;

namespace ObriRio.Tests
{
    public class UtilityClassesTests
    {
        [Fact]
        public void TimeTextRoundTripsThroughTimeHelper()
        {
            TimeSpan time = new TimeSpan(1, 2, 3);
            Assert.Equal(time, TimeHelper.ToTimeOrNull(TimeHelper.TimeToString(time)));
            // Unparsable text yields null rather than an exception.
            Assert.Null(TimeHelper.ToTimeOrNull("not a time"));
        }

        [Fact]
        public void DateTimeTryParseReadsCompactTimeOfDay()
        {
            DateTime d;
            // "123456" is read as 12:34:56; only the time of day is asserted.
            Assert.True(Utilities.DateTimeTryParse("123456", out d));
            Assert.Equal(new TimeSpan(12, 34, 56), d.TimeOfDay);
        }
    }
}
