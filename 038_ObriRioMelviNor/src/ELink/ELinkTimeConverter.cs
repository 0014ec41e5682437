/*
 * Builds the time text used in ELink request URLs: year-month-day, "%20" as an encoded space, then
 * hours, minutes and seconds, with two-digit fields zero-padded so hour 9 gives "09". NowInNorway
 * takes the current instant in the Oslo time zone, while Format prints a given DateTime as it is.
 */
using System;
using NodaTime;

namespace ObriRio.MelviNor.ELink {
    public static class ELinkTimeConverter {
        public static string NowInNorway() {
            var currentInstant = SystemClock.Instance.GetCurrentInstant();
            var norwayZone = DateTimeZoneProviders.Tzdb["Europe/Oslo"];
            var norwayTime = currentInstant.InZone(norwayZone);
            return $"{norwayTime.Year}-{norwayTime.Month:00}-{norwayTime.Day:00}%20{norwayTime.Hour:00}:{norwayTime.Minute:00}:{norwayTime.Second:00}";
        }

        public static string Format(DateTime time) {
            return $"{time.Year}-{time.Month:00}-{time.Day:00}%20{time.Hour:00}:{time.Minute:00}:{time.Second:00}";
        }
    }
}
