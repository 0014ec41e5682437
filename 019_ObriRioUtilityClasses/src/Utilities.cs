/*
 * Static helpers for a results program. Race times are handled as integer counts of a timing unit,
 * multiplied by an accuracy in milliseconds (1000, 100 or 10), and are turned into text using the
 * current culture's time separator; the same methods parse such text back. Other helpers write and
 * parse timing-card reader lines in a fixed day.month.year pattern, read typed Firebird column
 * values with empty, zero or false defaults, split full names into parts, load column layouts from
 * XML into caller-owned dictionaries and build per-competition folders. Many methods swallow
 * exceptions and return a default. DateTimeParse, TimeSpanParse, ReadTestCard, ConvertToDouble and
 * ReadPrintLayouts let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.ServiceProcess;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Text;
using System.Globalization;
using FirebirdSql.Data.FirebirdClient;

namespace ObriRio.UtilityClasses
{
    /// <summary>
    /// Every member is static, and the private constructor below stops instances from being
    /// created. The only shared state is the constants and one mutable color field.
    /// </summary>
    public class Utilities
    {
		/// <summary>
		/// Base date for NewDateTime and DateTimeFromTimeSpan. Those methods store a time of day in
		/// a DateTime, and only the time part of the result carries meaning.
		/// </summary>
		public const int DATETIME_YEAR = 2006, DATETIME_MONTH = 1, DATETIME_DAY = 1;

		public const int CURRENT_COMPETITION_REVISION = 14;
		public const int CURRENT_RUNNERREGISTER_REVISION = 4;

		/// <summary>
		/// The one-argument IsOlderVersion and GetAboutBoxText read this value. IsOlderVersion
		/// strips the dots and converts the rest to an int, so this value must stay digits and dots
		/// only.
		/// </summary>
		public const string CURRENT_VERSION = "4.9.3.2026";
		public const bool IS_BETA_VERSION = false;
		public const string CURRENT_LICENSE_YEAR = "2026";

        public const string VACANT = "Vacant";
        public const string OVERRIDE_API_KEY = "";
        public const string LIVE_MANAGER_SERVICE_ENDPOINT = "https://func-obririolive-prod.example/api";
        public const string LIVE_MANAGER_SERVICE_USER = "LiveManagerUser";
        public const string LIVE_MANAGER_SERVICE_PASSWD = "YOUR_LIVE_MANAGER_PASSWORD";

		public const string HIGHLIGHT_START = "<highlight>";
		public const string HIGHLIGHT_END = "</highlight>"; 
        
        public const short ONLINE_DEVICE_FINISH = 1;
        public const short ONLINE_DEVICE_SPLIT = 2;

        /// <summary>
        /// HelpPath fills the {0} placeholder with a language code.
        /// </summary>
        public const string HELP_PATH = "obririopro{0}.chm";
        /// <summary>
        /// This static field can be changed, so a new value is seen by every user of the class for
        /// the rest of the run.
        /// </summary>
        public static Color listboxUnfocusColor = Color.Lavender;

        /// <summary>
        /// The client version string, CURRENT_VERSION.
        /// </summary>
        public static string GetCompetitionClientVersion()
        {
            return CURRENT_VERSION;
        }

        /// <summary>
        /// Builds the about text from the version and license-year constants. It breaks lines with
        /// "\n" rather than Environment.NewLine.
        /// </summary>
        public static string GetAboutBoxText()
        {
            return "ObriRio Pro " + Utilities.CURRENT_VERSION +            
                    "\n\nCopyright (c) 2008-" + Utilities.CURRENT_LICENSE_YEAR + " Pelrilin Solutions Oy" +
                    "\nhttp://www.pelrilin.example" +
                    "\n\nDansk:   Jens Holm" +
                    "\nSvenska: Olof Lind" +
                    "\nFrançais: Paul Dubois";
        }

		private Utilities()
		{
		}

        /// <summary>
        /// Rewrites the decimal mark to the current culture's mark before converting. With a ","
        /// culture, "3.5" becomes "3,5" and returns 3.5. Only the first matching branch runs, so
        /// text holding both marks has only its dots replaced. Text that cannot be parsed throws
        /// FormatException, and null throws at Contains.
        /// </summary>
        public static double ConvertToDouble(string value)
        {
            string val = value;
            string separator = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            if (value.Contains(".") && separator != ".")
            {
                val = value.Replace(".", separator);
            }
            else if (value.Contains(",") && separator != ",")
            {
                val = value.Replace(",", separator);
            }
            return Convert.ToDouble(val);
        }

        /// <summary>
        /// With no second argument, a missing position (zero or negative) prints as an empty
        /// string.
        /// </summary>
        public static string FormatPosition(int position)
        {
            return Utilities.FormatPosition(position, "");
        }

        /// <summary>
        /// Returns true for an empty string, because the loop never runs. Any character other than
        /// '0' gives false, and null throws.
        /// </summary>
        public static bool IsZeroCode(string code)
        {
            foreach (char c in code)
            {
                if (c != '0')
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A positive position gets a trailing dot, so 3 gives "3.". Zero and negative values
        /// return the noPosition text unchanged.
        /// </summary>
        public static string FormatPosition(int position, string noPosition)
        {
            if (position > 0)
            {
                return position.ToString() + ".";
            }
            else
            {
                return noPosition;
            }
        }

        /// <summary>
        /// The time is in accuracy units and goes through GetTime with minutes forced on. For
        /// example, 125 units at accuracy 1000 is 2 min 5 s and gives "+02:05" with a ":"
        /// separator. Zero or negative input gives "".
        /// </summary>
        public static string FormatBehindLeader(int behindTime, int timingAccuracy)
        {
            if (behindTime > 0)
            {
                return "+" + Utilities.GetTime(behindTime, timingAccuracy, false);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// A negative difference is formatted by its magnitude with "-" in front, so -30 units at
        /// accuracy 1000 gives "-00:30". Zero is not signed and gives "00:00".
        /// </summary>
        public static string FormatDifferenceTime(int difference, int timingAccuracy)
        {
            if (difference > 0)
            {
                return "+" + Utilities.GetTime(difference, timingAccuracy, false);
            }
            else if (difference < 0)
            {
                return "-" + Utilities.GetTime(-difference, timingAccuracy, false);
            }
            return Utilities.GetTime(difference, timingAccuracy, false);
        }

        /// <summary>
        /// Parses a string to a DateTime
        /// Goes through a list of possible formats
        /// </summary>
        /// <param name="date">date as string</param>
        /// <returns>date as DateTime</returns>
        public static DateTime DateTimeParse(string date)
        {
            DateTime d;
            if (Utilities.DateTimeTryParse(date, out d))
            {
                return d;
            }
            return DateTime.Parse(date);
        }

        /// <summary>
        /// TryParse a datetime object
        /// </summary>
        /// <param name="date">datetime as string</param>
        /// <param name="d">datetime object</param>
        public static bool DateTimeTryParse(string date, out DateTime d)
        {
            if (DateTime.TryParse(date, out d))
                return true;
            else if (DateTime.TryParseExact(date, TimeHelper.GetDateTimePattern(""), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out d))
                return true;
            else if (DateTime.TryParseExact(date, TimeHelper.GetDateTimePattern(":"), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out d))
                return true;
            else if (DateTime.TryParseExact(date, TimeHelper.GetDateTimePattern("."), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out d))
                return true;
            return false;
        }

        /// <summary>
        /// Removes the dots and compares the remaining digits as one integer against
        /// CURRENT_VERSION. Only a strictly smaller number counts as older, so an equal value
        /// returns false. Null, empty or non-numeric text, or a number too big for an int, throws
        /// inside the try and returns true, so unreadable versions count as older.
        /// </summary>
        public static bool IsOlderVersion(string version)
        {
            try
            {
                int current = Convert.ToInt32(version.Replace(".", ""));
                int check = Convert.ToInt32(CURRENT_VERSION.Replace(".", ""));
                if (current < check)
                    return true;
                return false;
            }
            catch { return true; }
        }

        /// <summary>
        /// Works like the one-argument overload but compares version1 against version2. Any
        /// conversion failure counts as older.
        /// </summary>
        public static bool IsOlderVersion(string version1, string version2)
        {
            try
            {
                int current = Convert.ToInt32(version1.Replace(".", ""));
                int check = Convert.ToInt32(version2.Replace(".", ""));
                if (current < check)
                    return true;
                return false;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// On .NET Framework, Process.Start with a file path uses the shell by default. The file
        /// opens in the program associated with its extension.
        /// </summary>
        public static void OpenFile(string filepath)
        {
            Process.Start(filepath);
        }

        /// <summary>
        /// Fees below one cent, including zero and negative fees, print as empty. Larger fees get
        /// two decimals with the current culture's mark, so 12.5 gives "12.50".
        /// </summary>
        public static string FormatCurrency(double fee)
        {
            if (fee > 0.009999)
            {
                return string.Format("{0:0.00}", fee);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// A null or empty list returns at once and leaves any earlier report file as it was.
        /// Otherwise report.txt in the startup folder is overwritten with the system's default ANSI
        /// code page and then opened. Any failure while writing or opening is swallowed, so the
        /// user sees nothing.
        /// </summary>
        public static void WriteAndOpenReport(List<string> reportLines)
        {
            if (reportLines == null || reportLines.Count < 1)
            {
                return;
            }
            try
            {
                string fileName = Application.StartupPath;
                if (!fileName.EndsWith("\\"))
                {
                    fileName += "\\";
                }
                fileName += "report.txt";
                TextWriter writer = new StreamWriter(fileName, false, System.Text.Encoding.Default);
                foreach (string line in reportLines)
                {
                    writer.WriteLine(line);
                }
                writer.Close();
                OpenFile(fileName);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Takes the first line off the read file, like a queue. The line is appended to the save
        /// file and, if a log path is given, to the log file. The read file is then rewritten with
        /// the rest, and the line is returned. Paths are relative to the startup folder. Nothing
        /// here catches exceptions, so a missing read file throws to the caller.
        /// </summary>
        public static string ReadTestCard(string readFileName, string saveFileName, string logFilePath)
        {
            // Check path
            string folderPath = Application.StartupPath;
            // The file names are joined by plain string concatenation, so the folder needs a
            // trailing backslash first.
            if (!folderPath.EndsWith("\\"))
            {
                folderPath += "\\";
            }
            string readFilePath = folderPath + readFileName;
            string saveFilePath = folderPath + saveFileName;

            FileStream fileStreamRead = new FileStream(readFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            StreamReader reader = new System.IO.StreamReader(fileStreamRead, System.Text.Encoding.Default);
            String card = reader.ReadLine();
            // An empty first line or an empty file leaves all three files untouched and returns
            // "".
            if (card != null && card != "")
            {
                // ReadToEnd keeps the remaining text exactly as it is, line breaks included, so
                // the rewrite below preserves every later line.
                String allCards = reader.ReadToEnd();
                reader.Close();
                fileStreamRead.Close();

                // FileShare.ReadWrite lets other processes keep these files open while the card is
                // appended.
                FileStream fileStreamSave = new FileStream(saveFilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                StreamWriter writer = new System.IO.StreamWriter(fileStreamSave, System.Text.Encoding.Default);
                writer.WriteLine(card);
                writer.Close();
                fileStreamSave.Close();
                
                if (logFilePath != "")
                {
                    FileStream logStream = new FileStream(logFilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    StreamWriter logWriter = new System.IO.StreamWriter(logStream, System.Text.Encoding.Default);
                    logWriter.WriteLine(card);
                    logWriter.Close();
                    logStream.Close();
                }

                // FileMode.Create truncates the file. Writing back only the remaining text is what
                // removes the consumed line, and when nothing remains the file stays empty.
                fileStreamRead = new FileStream(readFilePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                if (allCards != null && allCards != "")
                {
                    StreamWriter secondWriter = new System.IO.StreamWriter(fileStreamRead, System.Text.Encoding.Default);
                    secondWriter.Write(allCards);
                    secondWriter.Close();
                }
                fileStreamRead.Close();
            }
            else
            {
                // ReadLine returns null at end of file, and this normalises it to "" for the
                // caller.
                card = "";
                reader.Close();
                fileStreamRead.Close();
            }
            return card;
        }

        /// <summary>
        /// Deletes only the files directly in the folder; subfolders and their contents stay. Any
        /// error, including a missing folder or a locked file, ends the loop silently and leaves
        /// the remaining files in place.
        /// </summary>
        public static void ClearFolder(string folderPath)
        {
            try
            {
                DirectoryInfo dir = new DirectoryInfo(folderPath);
                foreach (FileInfo file in dir.GetFiles()) 
                { 
                    file.Delete(); 
                }
            }
            catch { }
        }

        /// <summary>
        /// Treats the first word as the surname and moves it behind the rest. "Xx Yy" becomes "Yy
        /// Xx". With exactly three words and a capitalised first word, "Xx Yy Zz" becomes "Yy Zz
        /// Xx". If the first word starts lower-case, "xx Yy Zz" becomes "Zz xx Yy". Four or more
        /// words put everything after the first space in front, so "Ww Xx Yy Zz" becomes "Xx Yy Zz
        /// Ww".
        /// </summary>
        public static string FirstNameFirst(string name)
        {
            try
            {
                string first = "";
                string surName = "";
                string middleName = "";

                name = name.Trim();
                // A name without a space gives -1 here. The Substring call then throws, and the
                // catch returns the trimmed name unchanged.
                int surNameIndex = name.IndexOf(" ");
                first = name.Substring(0, surNameIndex);
                int count = 0;
                int index1 = 0;
                // Counts every space in the trimmed name, consecutive ones included. Each pass
                // resumes one character after the last space found.
                do
                {
                    index1 = name.IndexOf(' ', index1) + 1;
                    if (index1 > 0)
                        count++;
                }
                while (index1 > 0);

                // Only a count of exactly two takes the three-part branch. Any other count treats
                // everything after the first space as one surname string.
                if (count == 2)
                {
                    surName = name.Substring(surNameIndex + 1, name.IndexOf(" ", surNameIndex + 1) - surNameIndex - 1);
                    middleName = name.Substring(name.LastIndexOf(' ') + 1);
                }
                else
                    surName = name.Substring(surNameIndex + 1);

                if (middleName != "" && char.IsLower(first[0]))
                {
                    name = middleName + " " + first + " " + surName;
                }
                else if (middleName != "")
                {
                    name = surName + " " + middleName + " " + first;
                }
                else if (middleName == "")
                {
                    name = surName + " " + first;
                }
                return name;
            }
            catch
            {
                return name;
            }
        }

        /// <summary>
        /// With no extra width, the column's layout width is used as it is.
        /// </summary>
        public static string HtmlFormat(Dictionary<int, int[]> htmlLayouts, int column, string value)
        {
            return Utilities.HtmlFormat(htmlLayouts, column, value, false, 0);
        }

        /// <summary>
        /// Each layout entry is a pair: [0] switches the column on when above zero, and [1] is a
        /// composite-format alignment. A negative alignment left-pads and a positive one
        /// right-pads. For example, [1, -6] with "ab" gives "ab" plus four spaces, then the
        /// trailing separator space. Extra width grows in the same direction, so -5 with extra 2
        /// gives -7. A column missing from the dictionary throws KeyNotFoundException.
        /// </summary>
        public static string HtmlFormat(Dictionary<int, int[]> htmlLayouts, int column, string value, bool extraLength, int extra)
        {
            if (htmlLayouts[column][0] > 0)
            {
                int len = htmlLayouts[column][1];
                if (extraLength)
                {
                    if (len < 0)
                    {
                        len = len - extra;
                    }
                    else
                    {
                        len = len + extra;
                    }
                }
                return string.Format("{0," + len.ToString() + "} ", value);
            }
            return "";
        }

        /// <summary>
        /// A blank or whitespace-only sub-category returns the category alone. Otherwise the two
        /// are joined with a hyphen, so "M" and "A" give "M-A".
        /// </summary>
        public static string GetCategoryName(string catName, string subCatName)
        {
            if (subCatName.Trim() == "")
            {
                return catName;
            }
            return catName + "-" + subCatName;
        }

        /// <summary>
        /// Zero or a negative count returns "".
        /// </summary>
        public static string NewLine(int lines)
        {
            string ln = "";
            for (int i = 0; i < lines; i++)
            {
                ln += Utilities.NewLine();
            }
            return ln;
        }

        public static string NewLine()
        {
            return Environment.NewLine;
        }

        #region Time methods

        public static string GetTimeFromTimeSpan(TimeSpan ts)
        {
            return Utilities.GetTimeFromTimeSpan(ts, false);
        }

        public static string GetTimeFromTimeSpan(TimeSpan ts, bool hours)
        {
            return Utilities.GetTimeFromTimeSpan(ts, hours, false);
        }

        public static string GetTimeFromTimeSpan(TimeSpan? ts)
        {
            return Utilities.GetTimeFromTimeSpan(ts, false);
        }

        public static string GetTimeFromTimeSpan(TimeSpan? ts, bool hours)
        {
            if (!ts.HasValue)
                return "";
            return Utilities.GetTimeFromTimeSpan(ts.Value, hours);
        }

        /// <summary>
        /// Days are dropped because only the Hours component is read, so 25 hours prints as
        /// "1:00:00". Hours are shown when non-zero or when the flag forces them, with no padding
        /// below 10. Under an hour, minutes=true gives "05:07". Otherwise minutes are unpadded, as
        /// in "5:07". Under a minute only the bare seconds are shown, as in "7".
        /// </summary>
        public static string GetTimeFromTimeSpan(TimeSpan ts, bool hours, bool minutes)
        {
            string del = GetTimeDelimiter();
            if (ts.Hours > 0 | hours)
            {
                if (ts.Hours <= 9)
                {
                    return string.Format("{0}{3}{1:00}{3}{2:00}", ts.Hours, ts.Minutes, ts.Seconds, del);
                }
                return string.Format("{0:00}{3}{1:00}{3}{2:00}", ts.Hours, ts.Minutes, ts.Seconds, del);
            }
            else
            {
                if (minutes)
                {
                    return string.Format("{0:00}{2}{1:00}", ts.Minutes, ts.Seconds, del);
                }
                else
                {
                    if (ts.Minutes > 0)
                    {
                        if (ts.Minutes < 10)
                        {
                            return string.Format("{0}{2}{1:00}", ts.Minutes, ts.Seconds, del);
                        }
                        return string.Format("{0:00}{2}{1:00}", ts.Minutes, ts.Seconds, del);
                    }
                    return ts.Seconds.ToString();
                }
            }
        }

        /// <summary>
        /// Gives unpadded hours and two-digit minutes, so 7 h 5 min gives "7:05" with a ":"
        /// separator. Days and seconds are dropped.
        /// </summary>
        public static string GetShortTimeFromTimeSpan(TimeSpan ts)
        {
            string del = Utilities.GetTimeDelimiter();
            return string.Format("{1}{0}{2:00}", del, ts.Hours, ts.Minutes);
        }

        public static bool GetTimeFromShortString(string shortTime, out TimeSpan time)
        {
            return Utilities.GetTimeFromShortString(shortTime, false, out time);
        }

        /// <summary>
        /// The hour is the text before the first "." or, if there is none, the first ":". With
        /// neither, the hour text is empty and the conversion fails. With seconds, minutes are the
        /// two characters after the separator and seconds run from three characters later to the
        /// end, so "7:05:09" and "7.05.09" both give 7:05:09. Without seconds, minutes must be
        /// exactly two characters: "7:5" fails and "07:05" gives 7:05:00. On failure, time stays
        /// TimeSpan.MinValue.
        /// </summary>
        public static bool GetTimeFromShortString(string shortTime, bool hasSeconds, out TimeSpan time)
        {
            time = TimeSpan.MinValue;
            try
            {
                int hourIndex = 0;
                if (shortTime.Contains("."))
                {
                    hourIndex = shortTime.IndexOf(".");
                }
                else if (shortTime.Contains(":"))
                {
                    hourIndex = shortTime.IndexOf(":");
                }

                int hour = Convert.ToInt32(shortTime.Substring(0, hourIndex));
                if (hour < 0 || hour > 23)
                {
                    return false;
                }

                if (hasSeconds)
                {
                    int min = Convert.ToInt32(shortTime.Substring(hourIndex + 1, 2));
                    if (min < 0 || min > 59)
                    {
                        return false;
                    }

                    int sec = Convert.ToInt32(shortTime.Substring(hourIndex + 4));
                    if (sec < 0 || sec > 59)
                    {
                        return false;
                    }
                    time = new TimeSpan(hour, min, sec);
                }
                else
                {
                    string min = shortTime.Substring(hourIndex + 1);
                    if (min.Length != 2)
                    {
                        return false;
                    }

                    int minu = Convert.ToInt32(min);
                    if (minu < 0 || minu > 59)
                    {
                        return false;
                    }
                    time = new TimeSpan(hour, minu, 0);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Formats with the culture separator, then swaps it for ":". The result is colon-separated
        /// whatever the regional settings are.
        /// </summary>
        public static string GetTimeFromSecondsWithColonDelimiter(int seconds, bool hours, bool minutes)
        {
            TimeSpan ts = TimeSpan.FromSeconds(seconds);
            string del = GetTimeDelimiter();
            if (del == ":")
            {
                return GetTimeFromTimeSpan(ts, hours, minutes);
            }
            return GetTimeFromTimeSpan(ts, hours, minutes).Replace(del, ":");
        }

        /// <summary>
        /// Negative seconds are formatted by their magnitude with a leading "-", so -65 with no
        /// flags gives "-1:05".
        /// </summary>
        public static string GetTimeFromSeconds(int seconds, bool hours, bool minutes)
        {
            if (seconds < 0)
            {
                TimeSpan ts = TimeSpan.FromSeconds(-seconds);
                return "-" + GetTimeFromTimeSpan(ts, hours, minutes);
            }
            return GetTimeFromTimeSpan(TimeSpan.FromSeconds(seconds), hours, minutes);
        }

        public static string GetTimeFromSeconds(int seconds, bool hours)
        {
            if (seconds < 0)
            {
                TimeSpan ts = TimeSpan.FromSeconds(-seconds);
                return "-" + GetTimeFromTimeSpan(ts, hours);
            }
            return GetTimeFromTimeSpan(TimeSpan.FromSeconds(seconds), hours);
        }

        public static string GetTimeFromSeconds(int seconds)
        {
            return GetTimeFromSeconds(seconds, false);
        }

        /// <summary>
        /// Every formatter here reads this, so output follows the Windows regional time separator.
        /// </summary>
        public static string GetTimeDelimiter()
        {
            return DateTimeFormatInfo.CurrentInfo.TimeSeparator;
        }

        /// <summary>
        /// The fraction mark is "." unless the time separator is itself ".", in which case it is
        /// ",". The two marks never clash, for example "1.05.07,3". The string parser GetTime
        /// relies on this to find the fraction.
        /// </summary>
        public static string GetMillisecondDelimiter()
        {
            string del = ".";
            if (GetTimeDelimiter() == ".")
                del = ",";
            return del;
        }

        /// <summary>
        /// Formats a datetime to a string presentation that meets the EMit specifications
        /// </summary>
        /// <param name="date">formatted emit datetime string</param>
        public static string FormatEmitDateTime(DateTime date)
        {
            // Day and month are unpadded and the time parts are zero-padded, with three-digit
            // milliseconds. This matches the "d.M.yyyy HH:mm:ss.fff" pattern that
            // ParseCardReadTime expects, so values round-trip.
            return string.Format("{0}.{1}.{2} {3:00}:{4:00}:{5:00}.{6:000}", date.Day, date.Month, date.Year, date.Hour, date.Minute, date.Second, date.Millisecond);
        }

        /// <summary>
        /// Formats a timespan to a string presentation that meets the EMit specifications
        /// </summary>
        /// <param name="time">formatted emit datetimespan string</param>
        public static string FormatEmitTime(TimeSpan time)
        {
            // Only the Hours component is used, so whole days are dropped. One hour, 2 min and 3.4
            // s gives "01:02:03.400".
            return string.Format("{0:00}:{1:00}:{2:00}.{3:000}", time.Hours, time.Minutes, time.Seconds, time.Milliseconds);
        }

        /// <summary>
        /// Formats a datetime to a string presentation that meets the EMit specifications
        /// </summary>
        /// <param name="date">formatted emit datetime string</param>
        public static string FormatEmitTime(DateTime date)
        {
            return Utilities.FormatEmitTime(date.TimeOfDay);
        }

        /// <summary>
        /// The text must be an integer count of milliseconds, or int.Parse throws. "3723004" is 1 h
        /// 2 min 3 s 4 ms and gives "01:02:03.004".
        /// </summary>
        public static string MillisecondsToEmitTime(string milliseconds)
        {
            return Utilities.FormatEmitTime(TimeSpan.FromMilliseconds((int.Parse(milliseconds))));
        }

        /// <summary>
        /// Parses a datetime from a string. Used when reading emit cards. 
        /// </summary>
        /// <param name="cardTime">datetime string</param>
        public static DateTime ParseCardReadTime(string cardTime)
        {
            return DateTime.ParseExact(cardTime.Replace("\"", ""), "d.M.yyyy HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Tries to parse a datetime from a string. Used when reading emit cards.
        /// </summary>
        /// <param name="cardTime">datetime</param>
        /// <param name="time">output</param>
        /// <returns>if it could be parsed</returns>
        public static bool TryParseCardReadTime(string cardTime, out DateTime time)
        {
            return DateTime.TryParseExact(cardTime.Replace("\"", ""), "d.M.yyyy HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
        }

        /// <summary>
        /// The custom "hh" format always gives two-digit hours with literal colons, whatever the
        /// culture, so 9:05 gives "09:05". Days are not shown, and a missing value gives "".
        /// </summary>
        public static string FormatStartTime(bool printSeconds, TimeSpan? time)
        {
            if (!time.HasValue)
                return "";
            if (printSeconds)
                return time.Value.ToString("hh\\:mm\\:ss");
            return time.Value.ToString("hh\\:mm");
        }

        /// <summary>
        /// Builds one comma-separated card line. The fields are: the quoted type, two quoted zeros,
        /// the card number padded to six digits and quoted, the read time quoted twice, the card
        /// number bare, and the fixed fields 0052 and 0019. Card 1234 appears as "001234" and then
        /// as 1234. The punches text is appended as it is, so it must supply its own leading comma.
        /// </summary>
        public static string FormatEmitLine(DateTime readTime, int card, string punches, string type)
        {
            string date = string.Format("{0}.{1}.{2} {3:00}:{4:00}:{5:00}.{6:000}", readTime.Day, readTime.Month, readTime.Year, readTime.Hour, readTime.Minute, readTime.Second, readTime.Millisecond);

            string line = string.Format("\"{0}\",\"0\",\"0\"", type);
            line = line + string.Format(",\"{0:000000}\"", card);
            line = line + string.Format(",\"{0}\",\"{0}\"", date);
            line = line + "," + card.ToString();
            line = line + string.Format(",{0:0000}", 52);
            line = line + string.Format(",{0:0000}", 19);
            line = line + punches;
            return line;
        }

        #endregion

        #region Format time strings from integers

        /// <summary>
        /// Accuracy 10 keeps two fraction digits and accuracy 100 keeps one; any other value shows
        /// whole seconds only. Digits are cut, not rounded. For example, 1 h 2 min 3.456 s at
        /// accuracy 10 gives "1:02:03.45" with a ":" separator. Hours are unpadded and days are
        /// dropped.
        /// </summary>
        public static string GetTime(TimeSpan time, int accuracy)
        {
            string del = Utilities.GetTimeDelimiter();
            string msDel = Utilities.GetMillisecondDelimiter();
            
            string ms = String.Format("{0:000}", time.Milliseconds);
            if (accuracy == 10)
            {
                string milliseconds = ms.Substring(0, 2);
                return string.Format("{1}{0}{2:00}{0}{3:00}{4}{5}", del, time.Hours, time.Minutes, time.Seconds, msDel, milliseconds);
            }
            else if (accuracy == 100)
            {
                string milliseconds = ms.Substring(0, 1);
                return string.Format("{1}{0}{2:00}{0}{3:00}{4}{5}", del, time.Hours, time.Minutes, time.Seconds, msDel, milliseconds);
            }
            return string.Format("{1}{0}{2:00}{0}{3:00}", del, time.Hours, time.Minutes, time.Seconds);
        }

        /// <summary>
        /// The field width fits a full "hh:mm:ss" time plus its fraction: 8 for whole seconds, 10
        /// for tenths, 11 for hundredths, plus the prefix length. The text is right-aligned in that
        /// width. For example, 125 units at accuracy 1000 with prefix "+" gives "+02:05" padded to
        /// 9 characters. Longer text is not cut.
        /// </summary>
        public static string FormatTimeToMaxLength(int time, int accuracyToMillisec, bool hours, string additionalChar)
        {
            int max = 8;
            if (accuracyToMillisec == 10)
            {
                max = 11;
            }
            else if (accuracyToMillisec == 100)
            {
                max = 10;
            }

            if (additionalChar != "")
                max += additionalChar.Length;

            return string.Format("{0," + max.ToString() + "}", (additionalChar + Utilities.GetTime(time, accuracyToMillisec, hours)));
        }

        /// <summary>
        /// Passes minutes=true, so results under an hour keep a minutes field, as in "00:30" rather
        /// than "30".
        /// </summary>
        public static string GetTime(int time, int accuracyToMillisec, bool hours)
        {
            return Utilities.GetTime(time, accuracyToMillisec, hours, true, "");
        }

        /// <summary>
        /// Gets a mask for ax string depending from the accuracy
        /// </summary>
        /// <param name="accuracyToMillisec">accuracy desired</param>
        public static string GetTimeMask(int accuracyToMillisec)
        {
            string time = "00:00:00";
            if (accuracyToMillisec == 100)
            {
                return "00:00:00,0";
            }
            else if (accuracyToMillisec == 10)
            {
                return "00:00:00,00";
            }
            return time;
        }

        /// <summary>
        /// Parses a string to a TimeSpan
        /// </summary>
        /// <param name="timeString">string in format of: HH:mm:ss and optional extra: /hundredths 1/100(,or .)/tenth 0 - 9</param>
        /// <param name="accuracyToMillisec">accuracy</param>
        public static bool GetTime(string timeString, int accuracyToMillisec, out TimeSpan time)
        {
            time = TimeSpan.MinValue;
            if (accuracyToMillisec == 100 || accuracyToMillisec == 10)
            {
                try
                {
                    int msDelIndex = timeString.IndexOf(Utilities.GetMillisecondDelimiter());
                    if (GetTimeFromShortString(timeString.Substring(0, msDelIndex), true, out time))
                    {
                        string ms = timeString.Substring(msDelIndex + 1);
                        time = time + TimeSpan.FromMilliseconds(Convert.ToInt32(ms) * accuracyToMillisec);
                        return true;
                    }
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                return Utilities.GetTimeFromShortString(timeString, true, out time);
            }
            return false;
        }

        /// <summary>
        /// The time is in accuracy units, so milliseconds are time * accuracyToMillisec. For
        /// example, 12345 units at 100 is 20 min 34.5 s and gives "20:34.5" with a ":" separator
        /// and "." fraction mark. Accuracy 100 adds one fraction digit, and any other accuracy
        /// below 1000 adds two. Under a minute, with minutes off, only two-digit seconds remain, as
        /// in "07".
        /// </summary>
        public static string GetTime(int time, int accuracyToMillisec, bool hours, bool minutes, string delimiter = "")
        {
            string del = Utilities.GetTimeDelimiter();
            // A non-blank delimiter replaces the culture separator between hours, minutes and
            // seconds, but the fraction mark stays the culture's.
            if (!String.IsNullOrWhiteSpace(delimiter))
            {
                del = delimiter;
            }
            string msDel = Utilities.GetMillisecondDelimiter();
            TimeSpan ts = TimeSpan.FromMilliseconds(time * accuracyToMillisec);
            string value = ts.ToString();
            if (ts.Hours > 0 | hours)
            {
                if (ts.Hours > 9)
                {
                    value = string.Format("{1:00}{0}{2:00}{0}{3:00}", del, ts.Hours, ts.Minutes, ts.Seconds);
                }
                else
                {
                    value = string.Format("{1}{0}{2:00}{0}{3:00}", del, ts.Hours, ts.Minutes, ts.Seconds);
                }
            }
            else if (ts.Minutes > 0 | minutes)
            {
                value = string.Format("{1:00}{0}{2:00}", del, ts.Minutes, ts.Seconds);
            }
            else
            {
                value = string.Format("{0:00}", ts.Seconds);
            }
            if (accuracyToMillisec < 1000)
            {
                string ms = string.Format("{0:000}", ts.Milliseconds);
                if (accuracyToMillisec == 100)
                {
                    value += string.Format("{0}{1}", msDel, ms.Substring(0, 1));
                }
                else
                {
                    value += string.Format("{0}{1}", msDel, ms.Substring(0, 2));
                }
            }
            return value;
        }

        /// <summary>
        /// Adjusts a column width by the number of fraction characters the accuracy adds. delta is
        /// 3 minus the digit count of the accuracy, plus one when positive. For width 8 this gives
        /// 7 at accuracy 1000, 8 at 100 and 10 at 10, returned as text.
        /// </summary>
        public static string HtmlFormat(int width, int accuracyToMillisec)
        {
            int delta = 3 - accuracyToMillisec.ToString().Length;
            if (delta > 0)
            {
                ++delta;
            }
            return (width + delta).ToString();
        }

        #endregion

        /// <summary>
        /// Doubles every single quote so the text can sit inside a quoted SQL literal, so "a'b"
        /// becomes "a''b". Text without quotes comes back unchanged, and null throws.
        /// </summary>
        public static string FormatDatabaseString(string data)
        {
            if (data.Contains("'"))
            {
                string tmp = "";
                foreach (char c in data)
                {
                    if (c == '\'')
                    {
                        tmp += "'";
                    }
                    tmp += c;
                }
                data = tmp;
            }
            return data;
        }

        /// <summary>
        /// Uses an ordinal, case-sensitive substring match on each process name, so a short name
        /// matches any process whose name contains it.
        /// </summary>
        public static bool ProcessRunning(string processName)
        {
            Process[] processes = Process.GetProcesses();
            if (processes != null)
            {
                foreach (Process p in processes)
                {
                    if (p.ProcessName.Contains(processName))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Counts lines by reading until Peek reports the end, so a final line break does not add
        /// an extra line. If the file cannot be opened, the reader stays null, the loop throws, and
        /// the result is 0. Any read error also gives 0.
        /// </summary>
        public static int GetFileRowCount(String filePath)
        {
            FileStream readStream = null;
            StreamReader reader = null;
            int lineCount = 0;
            try
            {
                readStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                reader = new System.IO.StreamReader(readStream, System.Text.Encoding.Default);
            }
            catch
            {
                if (readStream != null)
                {
                    readStream.Close();
                }
            }

            try
            {
                while (reader.Peek() >= 0)
                {
                    String line = reader.ReadLine();
                    lineCount++;
                }
            }
            catch
            {
                lineCount = 0;
            }
            finally
            {
                try
                {
                    if (readStream != null)
                    {
                        readStream.Close();
                    }
                }
                catch { }
            }
            
            return lineCount;
        }

        #region Timespan helpers

        /// <summary>
        /// If every pattern in TimeSpanTryParse fails, TimeSpan.Parse repeats the failed general
        /// parse and throws its exception.
        /// </summary>
        public static TimeSpan TimeSpanParse(string time)
        {
            TimeSpan t;
            if (Utilities.TimeSpanTryParse(time, out t))
            {
                return t;
            }
            return TimeSpan.Parse(time);
        }

        /// <summary>
        /// TryParse TimeSpan object
        /// </summary>
        /// <param name="time">timestring</param>
        /// <param name="t">timespan</param>
        public static bool TimeSpanTryParse(string time, out TimeSpan t)
        {
            if (TimeSpan.TryParse(time, out t))
                return true;
            else if (TimeSpan.TryParseExact(time, TimeHelper.GetCurrentTimeSpanPattern(), CultureInfo.CurrentCulture, out t))
                return true;
            else if (TimeSpan.TryParseExact(time, "hh\\:mm\\:ss", CultureInfo.CurrentCulture, out t))
                return true;
            else if (TimeSpan.TryParseExact(time, "hh\\.mm\\.ss", CultureInfo.CurrentCulture, out t))
                return true;
            return false;
        }

        /// <summary>
        /// Returns a timespan object from the name row in the db or null if it could not be read
        /// </summary>
        /// <param name="reader">reader with data</param>
        /// <param name="name">row name</param>
        /// <returns>timespan value</returns>
        public static TimeSpan? GetTimeSpan(FbDataReader reader, string name)
        {
            TimeSpan? ret = null;
            String time = GetDbString(reader, name);
            TimeSpan t;
            if (!String.IsNullOrWhiteSpace(time) && Utilities.TimeSpanTryParse(time, out t))
            {
                ret = t;
            }
            return ret;
        }

        #endregion

        #region DB reader value return methods

        /// <summary>
        /// An empty name reads the first column. A missing column or any other error gives "", and
        /// a database null also converts to "".
        /// </summary>
        public static string GetDbString(FbDataReader reader, string name)
        {
            string val = "";
            try
            {
                if (name != "")
                {
                    val = reader[name].ToString();
                }
                else
                {
                    val = reader[0].ToString();
                }
            }
            catch
            { }
            return val;
        }

        /// <summary>
        /// Converts through the column's text, so a database null ("") or a decimal such as "3.5"
        /// throws inside the try and gives 0.
        /// </summary>
        public static int GetDbInt(FbDataReader reader, string name)
        {
            int val = 0;
            try
            {
                if (name != "")
                {
                    val = Convert.ToInt32(reader[name].ToString());
                }
                else
                {
                    val = Convert.ToInt32(reader[0].ToString());
                }
            }
            catch
            { }
            return val;
        }

        /// <summary>
        /// Convert.ToBoolean reads numbers as true when non-zero and accepts only "True" or "False"
        /// as text. A database null or any other value fails and gives false.
        /// </summary>
        public static bool GetDbBool(FbDataReader reader, string name)
        {
            bool val = false;
            try
            {
                if (name != "")
                {
                    val = Convert.ToBoolean(reader[name]);
                }
                else
                {
                    val = Convert.ToBoolean(reader[0]);
                }
            }
            catch
            { }
            return val;
        }

        /// <summary>
        /// A database null, a missing column or a value that won't convert gives 0.0.
        /// </summary>
        public static double GetDbDouble(FbDataReader reader, string name)
        {
            double val = 0.0;
            try
            {
                if (name != "")
                {
                    val = Convert.ToDouble(reader[name]);
                }
                else
                {
                    val = Convert.ToDouble(reader[0]);
                }
            }
            catch
            { }
            return val;
        }

        #endregion

        /// <summary>
        /// Uses the same split as FirstNameFirst and returns everything except the leading surname
        /// word. "Xx Yy" gives "Yy", and "Xx Yy Zz" gives "Yy Zz". With a lower-case first word,
        /// "xx Yy Zz" gives only "Zz". Four or more words give everything after the first space. A
        /// single word has no space and gives an empty string.
        /// </summary>
        public static string GetGivenName(string name)
        {
            try
            {
                if (name.Trim().IndexOf(" ") < 0)
                    return string.Empty;
                string first = "";
                string surName = "";
                string middleName = "";

                name = name.Trim();
                int surNameIndex = name.IndexOf(" ");
                first = name.Substring(0, surNameIndex);
                int count = 0;
                int index1 = 0;
                do
                {
                    index1 = name.IndexOf(' ', index1) + 1;
                    if (index1 > 0)
                        count++;
                }
                while (index1 > 0);

                if (count == 2)
                {
                    surName = name.Substring(surNameIndex + 1, name.IndexOf(" ", surNameIndex + 1) - surNameIndex - 1);
                    middleName = name.Substring(name.LastIndexOf(' ') + 1);
                }
                else
                    surName = name.Substring(surNameIndex + 1);

                if (middleName != "" && char.IsLower(first[0]))
                {
                    name = middleName;
                }
                else if (middleName != "")
                {
                    name = surName + " " + middleName;
                }
                else if (middleName == "")
                {
                    name = surName;
                }
                return name;
            }
            catch
            {
                return name;
            }
        }

        /// <summary>
        /// Mirrors GetGivenName. "Xx Yy", "Xx Yy Zz" and names of four or more words give "Xx".
        /// With a lower-case first word, "xx Yy Zz" gives "xx Yy". A single word makes Substring
        /// throw, and the catch returns the whole trimmed word, so the two methods together cover
        /// the full name.
        /// </summary>
        public static string GetFamilyName(string name)
        {
            try
            {
                string first = "";
                string surName = "";
                string middleName = "";

                name = name.Trim();
                int surNameIndex = name.IndexOf(" ");
                first = name.Substring(0, surNameIndex);
                int count = 0;
                int index1 = 0;
                do
                {
                    index1 = name.IndexOf(' ', index1) + 1;
                    if (index1 > 0)
                        count++;
                }
                while (index1 > 0);

                if (count == 2)
                {
                    surName = name.Substring(surNameIndex + 1, name.IndexOf(" ", surNameIndex + 1) - surNameIndex - 1);
                    middleName = name.Substring(name.LastIndexOf(' ') + 1);
                }
                else
                    surName = name.Substring(surNameIndex + 1);

                if (middleName != "" && char.IsLower(first[0]))
                {
                    return first + " " + surName;
                }
                else if (middleName != "")
                {
                    name = first;
                }
                else if (middleName == "")
                {
                    return first;
                }
                return name;
            }
            catch
            {
                return name;
            }
        }

        /// <summary>
        /// Splits a string separated by a delimiter string.
        /// </summary>
        /// <param name="line">line to split</param>
        /// <param name="delimiter">delimiter string</param>
        /// <param name="acceptLastItemWithoutDelimiter">accept last sting when it is not separated by the delimiter</param>
        /// <returns>string[] if splitted correctly or null</returns>
        public static string[] Split(string line, string delimiter, bool acceptLastItemWithoutDelimiter)
        {
            List<string> items = new List<string>();
            line = line.Trim();
            int index = 0;
            int start = 0;
            start = line.IndexOf(delimiter, start);
            while (start >= 0)
            {
                int sLength = start - index;
                string item = "";
                if (sLength > 0)
                {
                    item = line.Substring(index, sLength);
                }
                items.Add(item);
                start++;
                index = start;
                int next = line.IndexOf(delimiter, start);
                if (next < 0)
                {
                    break;
                }
                start = next;
            }
            // When no delimiter is found, start is -1; resetting it to 0 makes the whole trimmed
            // line the last item.
            if (start < 0)
            {
                start = 0;
            }

            if (start < line.Length && acceptLastItemWithoutDelimiter)
            {
                int sLast = line.Length - start;
                if (sLast > 0)
                {
                    items.Add(line.Substring(start, sLast));
                }
            }

            if (items.Count > 0)
            {
                return items.ToArray();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Only "fi" has its own help file, and every other code, null included, falls back to
        /// "en".
        /// </summary>
        public static string HelpPath(string languageCode)
        {
            if (languageCode == "fi")
            {
                return String.Format(HELP_PATH, "fi");
            }
            return String.Format(HELP_PATH, "en");
        }

        /// <summary>
        /// Shows a message box
        /// </summary>
        /// <param name="message">text to show</param>
        /// <param name="icon">Messagebox icon</param>
        public static void OkMessageBox(string message, MessageBoxIcon icon)
        {
            Utilities.MessageBox(message, MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// Shows a message box
        /// </summary>
        /// <param name="message">text to show</param>
        /// <param name="icon">Messagebox icon</param>
        /// <param name="button">Messagebox buttons</param>
        /// <returns>dialog result</returns>
        public static DialogResult MessageBox(string message, MessageBoxButtons button, MessageBoxIcon icon)
        {
            return System.Windows.Forms.MessageBox.Show(message, "ObriRio Pro", button, icon);
        }

        /// <summary>
        /// Shows a message box with a default button
        /// </summary>
        /// <param name="message">text to show</param>
        /// <param name="button">Messagebox buttons</param>
        /// <returns>dialog result value</returns>
        public static DialogResult MessageBox(string message, MessageBoxButtons button, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon)
        {
            return System.Windows.Forms.MessageBox.Show(message, "ObriRio Pro", button, icon, defaultButton);
        }

        /// <summary>
        /// Fills the caller's dictionary in place. Each layout element's first attribute value,
        /// whatever its name, becomes the key. Inside it, a start or above element sets the first
        /// number, and each end or below element adds the pair [start, end] under ids counting up
        /// from 1. The pairs have the same shape as HtmlFormat's layout entries. A repeated key
        /// makes Dictionary.Add throw; the exception is rethrown and the entries added so far stay.
        /// </summary>
        public static void ReadPrintLayouts(string layoutXmlFilePath, Dictionary<string, Dictionary<int, int[]>> emptyPrintLayouts)
        {
            XmlTextReader tr = null;
            try
            {
                tr = new XmlTextReader(layoutXmlFilePath);

                // With no resolver, DTDs and external entities named in the file are not fetched.
                tr.XmlResolver = null;
                while (tr.Read())
                {
                    XmlNodeType nType = tr.NodeType;
                    if (nType == XmlNodeType.Element)
                    {
                        if (tr.Name == "layout")
                        {
                            Dictionary<int, int[]> layouts = new Dictionary<int, int[]>();

                            tr.MoveToFirstAttribute();
                            string groupBy = tr.Value;
                            int start = 0;
                            int end = 0;
                            int id = 1;

                            while (tr.Read())
                            {
                                nType = tr.NodeType;
                                if (nType == XmlNodeType.Element)
                                {
                                    if (tr.Name == "start" || tr.Name == "above")
                                    {
                                        start = tr.ReadElementContentAsInt();
                                    }
                                    else if (tr.Name == "end" || tr.Name == "below")
                                    {
                                        // The start value is not reset after a pair, so an end
                                        // without a new start reuses the previous start.
                                        end = tr.ReadElementContentAsInt();
                                        layouts.Add(id, new int[] { start, end });
                                        ++id;
                                    }
                                }
                                else if (nType == XmlNodeType.EndElement)
                                {
                                    // Stops the inner loop at the matching close tag, so the outer
                                    // loop resumes after this layout.
                                    if (tr.Name == "layout")
                                    {
                                        break;
                                    }
                                }
                            }
                            emptyPrintLayouts.Add(groupBy, layouts);
                        }
                    }
                }
                tr.Close();
            }
            catch (Exception ex)
            {
                if(tr != null)
                {
                    try{ tr.Close(); }catch { }
                }
                throw ex;
            }
        }

        /// <summary>
        /// Only 8-character input is read, with hours, minutes and seconds taken from fixed
        /// positions and the separators not checked. "07:05:09" gives the base date at 07:05:09.
        /// Other lengths return DateTime.MinValue. Out-of-range parts, such as "25:00:00", are
        /// traced and also give MinValue.
        /// </summary>
        public static DateTime DateTimeFromString(string str)
        {
            DateTime dt = new DateTime(0);
            try
            {
                //hh:mm:ss
                int len = str.Length;
                if (len == 8)
                {
                    int ss = Convert.ToInt32(str.Substring(len - 2, 2));
                    int mm = Convert.ToInt32(str.Substring(len - 5, 2));
                    int hh = Convert.ToInt32(str.Substring(len - 8, 2));
                    dt = Utilities.NewDateTime(hh, mm, ss);
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
            return dt;
        }

        /// <summary>
        /// Converts time datetime to timespan object
        /// </summary>
        /// <param name="time">datetime object</param>
        /// <returns>timespan object</returns>
        public static TimeSpan TimeSpanFromDateTime(DateTime time)
        {
            return new TimeSpan(time.Hour, time.Minute, time.Second);
        }

        /// <summary>
        /// Creates a new datetime object from a timespan object using the set datetime constants for year, month and day
        /// </summary>
        /// <param name="ts">timespan object</param>
        /// <returns>new datetime object</returns>
        public static DateTime DateTimeFromTimeSpan(TimeSpan ts)
        {
            return new DateTime(DATETIME_YEAR, DATETIME_DAY, DATETIME_MONTH, ts.Hours, ts.Minutes, ts.Seconds);
        }

        /// <summary>
        /// Creates a new datetime object based on the class static variables. Year = 2006, Month = 1, Day = 1
        /// </summary>
        /// <param name="hour">hours to be set</param>
        /// <param name="minute">minutes to be set</param>
        /// <param name="second">seconds to be set</param>
        /// <returns>new datetime object</returns>
        public static DateTime NewDateTime(int hour, int minute, int second)
        {
            return new DateTime(DATETIME_YEAR, DATETIME_DAY, DATETIME_MONTH, hour, minute, second);
        }

        /// <summary>
        /// Gets a new datetime instance based on two parameter objects, DateTime and TimeSpan
        /// </summary>
        /// <param name="date">DateTime object</param>
        /// <param name="time">TimeSpan object</param>
        /// <returns>a new DateTime object</returns>
        public static DateTime GetDateTime(DateTime date, TimeSpan time)
        {
            // Keeps the date part of date, then sets the time from the Hours, Minutes and Seconds
            // components; whole days and milliseconds of time are ignored.
            return new DateTime(date.Year, date.Month, date.Day, time.Hours, time.Minutes, time.Seconds);
        }

        /// <summary>
        /// Setting Handled discards the key, so only digits and control keys such as Backspace
        /// reach the text box.
        /// </summary>
        public static void AllowOnlyNumbersInTextBox(KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        public static void FocusedLabel(Label label)
        {
            label.BorderStyle = BorderStyle.Fixed3D;
        }

        public static void UnfocusedLabel(Label label)
        {
            label.BorderStyle = BorderStyle.None;
        }

        /// <summary>
        /// Lower-cases the address before checking it with the DataAnnotations email attribute.
        /// Blank input or any exception gives false.
        /// </summary>
        public static bool IsValidEmailAddress(string sEmail)
        {
            try
            {
                if (String.IsNullOrWhiteSpace(sEmail)) return false;

                System.ComponentModel.DataAnnotations.EmailAddressAttribute emailVal = new System.ComponentModel.DataAnnotations.EmailAddressAttribute();
                return emailVal.IsValid(sEmail.ToLower());
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Round-trips through an int, so "007" gives "7" and "-05" gives "-5". Non-numeric or
        /// too-large text is traced and returned unchanged.
        /// </summary>
        public static string RemovePrecedingZeroes(string val)
        {
            string returnValue = val;
            try
            {
                returnValue = Convert.ToInt32(val).ToString();
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
            return returnValue;
        }

        /// <summary>
        /// The match is case-sensitive: only upper-case 'H' gives 1 and 'D' gives 2, and any other
        /// character gives 0.
        /// </summary>
        public static int genderAsInt(char genderLetter)
        {
            if (genderLetter == 'H') return 1;
            if (genderLetter == 'D') return 2;
            return 0;
        }

        #region Event reader

        /// <summary>
        /// GetProcessesByName matches the exact process name. This differs from the substring match
        /// in ProcessRunning.
        /// </summary>
        public static int GetOnlineReaderProcessCount()
        {
            try
            {
                Process[] processes = System.Diagnostics.Process.GetProcessesByName("MelviNor");
                if (processes != null)
                {
                    return processes.Length;
                }
                return 0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Each process is killed on its own. A process that has already exited or refuses is
        /// skipped, and the loop continues.
        /// </summary>
        public static void KillOnlineReaderProcesses()
        {
            try
            {
                Process[] processes = System.Diagnostics.Process.GetProcessesByName("MelviNor");
                if (processes != null)
                {
                    for (int i = 0; i < processes.Length; i++)
                    {
                        Process p = processes[i];
                        try { p.Kill(); }
                        catch { }
                    }
                }
            }
            catch { }
        }

        #endregion

        #region MISC

        /// <summary>
        /// Hours are the text before the first ':'. Minutes are the two characters after it, and
        /// seconds are the two after the last ':'. Any text after the last ',' or '.' is used
        /// directly as milliseconds, so "12:30:45.123" gives today at 12:30:45.123 and "12:30:45,5"
        /// gives 5 ms. Empty input or any failure returns false with dt at MinValue.
        /// </summary>
        public static bool parseTimeFromString(string time, out DateTime dt)
        {
            dt = DateTime.MinValue;
            try
            {
                if (!time.Equals(""))
                {
                    int hours = Convert.ToInt32(time.Substring(0, time.IndexOf(":")));
                    int min = Convert.ToInt32(time.Substring(time.IndexOf(":") + 1, 2));
                    int sec = Convert.ToInt32(time.Substring(time.LastIndexOf(':') + 1, 2));
                    int msec = 0;
                    if (time.LastIndexOf(',') != -1)
                    {
                        msec = Convert.ToInt32(time.Substring(time.LastIndexOf(',') + 1));
                    }
                    else if (time.LastIndexOf('.') != -1)
                    {
                        msec = Convert.ToInt32(time.Substring(time.LastIndexOf('.') + 1));
                    }

                    DateTime d = DateTime.Now;
                    dt = new DateTime(d.Year, d.Month, d.Day, hours, min, sec, msec);
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes with MD5. The result is always 32 lowercase hex characters, two
        /// for each of the 16 hash bytes.
        /// </summary>
        public static string GetMD5Hash(string input)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider x = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] bs = System.Text.Encoding.UTF8.GetBytes(input);
            bs = x.ComputeHash(bs);
            System.Text.StringBuilder s = new System.Text.StringBuilder();
            foreach (byte b in bs)
            {
                s.Append(b.ToString("x2").ToLower());
            }
            string password = s.ToString();
            return password;
        }

        /// <summary>
        /// Empty or unreadable content, or text that is not an integer, gives 0.
        /// </summary>
        public static int ReadElementContentAsInt(XmlTextReader textReader)
        {
            int number = 0;
            string val = ReadElementContentAsString(textReader);
            if (val != "")
            {
                Int32.TryParse(val, out number);
            }
            return number;
        }

        /// <summary>
        /// Only these three exception types are turned into "". Any other exception from the reader
        /// propagates.
        /// </summary>
        public static string ReadElementContentAsString(XmlTextReader textReader)
        {
            string text = "";
            try
            {
                text = textReader.ReadElementContentAsString();
            }
            catch (InvalidOperationException)
            {
                text = "";
            }
            catch (XmlException)
            {
                text = "";
            }
            catch (ArgumentNullException)
            {
                text = "";
            }
            return text;
        }

        /// <summary>
        /// Parses a double. Uses the default value if it cannot parse the string to a double.
        /// </summary>
        /// <param name="value">string to parse in double</param>
        /// <returns>double, the default value if cannot be parsed</returns>
        public static double ParseDouble(string value, double defaultValue)
        {
            double parsed;
            if (!double.TryParse(value, NumberStyles.Any, CultureInfo.CurrentCulture, out parsed))
                if (!double.TryParse(value, NumberStyles.Any, System.Globalization.CultureInfo.GetCultureInfo("en-US"), out parsed))
                    if (!double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out parsed))
                        parsed = defaultValue;
            return parsed;
        }

		/// <summary>
		/// Joins the numbers with commas for an SQL IN list. An empty sequence gives "", which the
		/// caller must not place in "IN ()".
		/// </summary>
		public static string CommaSeparateForSql(IEnumerable<int> numbers) {
			
			string returnValue = "";
			foreach (int number in numbers) {
				if (returnValue == "") {
					returnValue = number.ToString();	
				}
				else {
					returnValue = returnValue + "," + number.ToString();
				}
			}
			
			return returnValue;

		}	
		
		/// <summary>
		/// Builds startup\folderName\YYYYMMDD followed by the identifier, with the identifier not
		/// padded, so 2013-05-04 with identifier 3 gives "201305043". Returns false only when
		/// creation throws.
		/// </summary>
		public static bool CreateCompetitionFolder(string applicationStartupPath, string folderName, DateTime competitionDate, int identifier, out string resultsFolder) 
		{
			
			resultsFolder = applicationStartupPath;
    		if (!applicationStartupPath.EndsWith("\\"))
    		{
    			resultsFolder = resultsFolder + "\\";
    		}
			resultsFolder = resultsFolder + folderName + "\\";
			
			string resFolder = String.Format("{0}{1:00}{2:00}{3}", competitionDate.Year, competitionDate.Month, competitionDate.Day, identifier);
			resultsFolder = resultsFolder + resFolder + "\\";
					
    		try {
    			if (!Directory.Exists(resultsFolder)) {
    				Directory.CreateDirectory(resultsFolder);
    			}
    		}
    		catch {
    			return false;
    		}
    		
    		return true;
			
		}

        /// <summary>
        /// Builds the path startup\clientFolder\yyyyMMdd_hash\, where the hash covers the
        /// competition date, name, start time and id. The date and time are formatted as en-US text
        /// so the hash does not change with regional settings. The same inputs always resolve to
        /// the same folder, and changing any of them gives a new one. Missing folders are created,
        /// intermediate ones included, and the path returned ends with a backslash.
        /// </summary>
        public static string ResolveAndCreateClientFolder(string applicationStartupPath, string clientFolderName, DateTime competitionDate, string competitionName, TimeSpan competitionStartTime, int competitionId)
        {
            StringBuilder result = new StringBuilder(applicationStartupPath);
            if (!applicationStartupPath.EndsWith("\\"))
                result.Append(@"\");
            result.Append(clientFolderName);
            result.Append(@"\");
            result.Append(competitionDate.ToString("yyyyMMdd"));
            result.Append("_");

            var md5 = Utilities.GetMD5Hash(competitionDate.ToString(CultureInfo.CreateSpecificCulture("en-US")) + competitionName + competitionStartTime.ToString("c", CultureInfo.CreateSpecificCulture("en-US")) + competitionId.ToString());
            if (String.IsNullOrWhiteSpace(md5))
            {
                throw new Exception("Could not create md5 hash");
            }
            result.Append(md5);
            result.Append(@"\");
            string path = result.ToString();
            if (!Directory.Exists(path))
            {
                var invalids = System.IO.Path.GetInvalidPathChars().Select(c => c.ToString()).ToArray();
                foreach (var item in invalids)
                {
                    path.Replace(item, "");
                }
                Directory.CreateDirectory(path);                
            }
            return path;
        }

        /// <summary>
        /// Compares only year, month and day, ignoring the time. Returns false if either value is
        /// null, including when both are.
        /// </summary>
        public static bool SameDate(DateTime? date1, DateTime? date2)
        {
            if (date1.HasValue && date2.HasValue && date1.Value.Day == date2.Value.Day && date1.Value.Month == date2.Value.Month && date1.Value.Year == date2.Value.Year)
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
