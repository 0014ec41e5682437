/*
 * Static helpers for a Windows Forms application: culture-aware time formatting and parsing, name
 * reordering, number and date conversion, typed getters over a Firebird data reader, text-file and
 * folder chores, process control, XML print-layout loading and message boxes. The time helpers
 * form a chain: the seconds-based and integer-based overloads build a TimeSpan and pass it to
 * GetTimeFromTimeSpan or GetTime. Those take their separators from GetTimeDelimiter and
 * GetMillisecondDelimiter, so the output follows the current culture. An integer time is counted
 * in units whose length in milliseconds is the accuracy argument: 10 for hundredths, 100 for
 * tenths and 1000 for whole seconds. ReadPrintLayouts fills the per-column tables that HtmlFormat
 * later reads. Apart from constants, the only shared state is one static colour.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.ServiceProcess;
using System.IO;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Net.NetworkInformation;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.Data.Common;  

namespace ObriRio.UtilityClasses
{
    /// <summary>
    /// Every member is static or constant, and the private constructor below stops instances from
    /// being created.
    /// </summary>
    public class Utilities
    {          
        
        /// <summary>
        /// Together with the month and day constants, this fixes the calendar day on which
        /// DateTimeFromTimeSpan and NewDateTime place time-of-day values, so such DateTimes differ
        /// only in their time.
        /// </summary>
        public const int DATETIME_YEAR = 2006;
        public const int DATETIME_MONTH = 1;
        public const int DATETIME_DAY = 1;
        public const int CURRENT_COMPETITION_REVISION = 14;
        public const int CURRENT_RUNNERREGISTER_REVISION = 4;
        /// <summary>
        /// IsOlderVersion strips the dots from this string and compares the rest as one Int32, so
        /// it must contain only digits and dots.
        /// </summary>
        public const string CURRENT_VERSION = "3.3.2.2013";
        public const bool IS_BETA_VERSION = false;
        public const string CURRENT_LICENSE_YEAR = "2013";
        public const string VACANT = "Vacant";
        public const string LIVE_MANAGER_SERVICE_ENDPOINT = "http://localhost:5212/services/LiveManagerService.svc";
        public const string LIVE_MANAGER_SERVICE_USER = "LiveManagerUser";
        public const string LIVE_MANAGER_SERVICE_PASSWD = "<LIVE_MANAGER_PASSWORD>";
        public const string HIGHLIGHT_START = "<highlight>";
        public const string HIGHLIGHT_END = "</highlight>";
        public const short ONLINE_DEVICE_FINISH = 1;
        public const short ONLINE_DEVICE_SPLIT = 2;
        /// <summary>
        /// Static and writable, so a change made anywhere is seen by every later reader in the
        /// process.
        /// </summary>
        public static Color listboxUnfocusColor = Color.Lavender;
        /// <summary>
        /// A composite format string: HelpPath puts the language code in place of {0}, so "en"
        /// gives obririoproen.chm.
        /// </summary>
        public const string HELP_PATH = "obririopro{0}.chm";

        /// <summary>
        /// Builds the text from the current version and fixed credit lines, joined with bare "\n"
        /// breaks rather than Environment.NewLine.
        /// </summary>
        public static string GetAboutBoxText() {

            return "ObriRio Pro " +
                    CURRENT_VERSION +
                    "\n\n" +
                    "Copyright (c) 2008-2013"
                    + " Pelrilin Solutions Oy" +
                    "\n" +
                    "http://www.pelrilin.example" +
                    "\n\n" +
                    "Dansk:   Jens Holm" +
                    "\n" +
                    "Svenska: Lars Berg"+
                    "\n" +
                    "Français: Pierre Dubois";
        }

        /// <summary>
        /// Being private, this constructor means the class is used only through its static members.
        /// </summary>
        private Utilities()
        {
        }
        /// <summary>
        /// Accepts either a dot or a comma as the decimal mark by rewriting it to the current
        /// culture's separator before parsing. For example, under a culture that uses "," the input
        /// "12.5" becomes "12,5" and parses as 12.5.
        /// </summary>
        public static double ConvertToDouble(string value) {

            string strValue = value;
            string numberDecimalSeparator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            
            // Only one kind of separator is rewritten: when the value contains a dot, any commas
            // in it are left as they are.
            if (value.Contains(".") && numberDecimalSeparator != ".") {
                strValue = value.Replace(".", numberDecimalSeparator);
            }
            else if (value.Contains(",") && numberDecimalSeparator != ",") {
                strValue = value.Replace(",", numberDecimalSeparator);
            }

            return Convert.ToDouble(strValue);
        }
        public static string FormatPosition(int position)
        {
        
            return FormatPosition(position, "");
        }
        /// <summary>
        /// Positive places get a trailing dot, so 3 becomes "3.". Zero and negative values return
        /// noPosition unchanged, which the one-argument overload sets to "".
        /// </summary>
        public static string FormatPosition(int position, string noPosition)
        {          
        	if (position > 0) {
                    return position.ToString() + ".";
            }
            
            return noPosition;
        }
		
		/// <summary>
		/// Joins the numbers with commas and no spaces, so {1, 2, 3} gives "1,2,3". An empty
		/// sequence gives "" and a null sequence throws.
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
		/// Only a positive gap is shown, with a "+" in front. GetTime is called with the minutes
		/// flag set, so 754 tenths (accuracy 100) becomes 75 400 ms, formatted as "01:15.4" and
		/// returned as "+01:15.4". Zero or a negative gap returns "".
		/// </summary>
		public static string FormatBehindLeader(int behindTime, int timingAccuracy)
		{
			if (behindTime > 0) {
				return "+" + GetTime(behindTime, timingAccuracy, false);
			}
			return "";
		}
        /// <summary>
        /// Removes the dots from both strings and compares the digits as plain integers. For
        /// example, "3.2.9" becomes 329, which is then checked against the current version's digits
        /// joined the same way.
        /// </summary>
        public static bool IsOlderVersion(string version)
        {
            try
            {
                int ver1 = Convert.ToInt32(version.Replace(".", ""));
                int ver2 = Convert.ToInt32(CURRENT_VERSION.Replace(".", ""));

                if (ver1 < ver2)
                {
                    return true;
                }

                return false;
            }
            catch
            {
                // Input that cannot be parsed, such as letters, null or a digit run too long for
                // Int32, is treated as older.
                return true;
            }
        }
        /// <summary>
        /// Process.Start with a file path opens the file in the program the shell has associated
        /// with its type.
        /// </summary>
        public static void OpenFile(string filepath)
        {
            Process.Start(filepath);
        }

        /// <summary>
        /// Amounts above 0.009999 are shown with two decimals in the current culture, so 12.5
        /// becomes "12.50". Anything smaller, including zero and negative amounts, gives "".
        /// </summary>
        public static string FormatCurrency(double fee)
        {
            if (fee > 0.009999)
            {
                return String.Format("{0:0.00}", fee);
            }

            return "";
        }

        /// <summary>
        /// Writes the lines to report.txt in the application's startup folder, then opens that
        /// file. A null or empty list returns at once and leaves any existing report untouched.
        /// </summary>
        public static void WriteAndOpenReport(List<string> reportLines)
        {
            if (reportLines == null || reportLines.Count < 1)
            {
                return;
            }

            // Any failure while writing or opening is swallowed, so the caller gets no sign that
            // the report did not appear.
            try
            {
                string exePath = Application.StartupPath;            

                if (!exePath.EndsWith("\\"))
                {
                    exePath = exePath + "\\";
                }

                exePath = exePath + "report.txt";

                // With append set to false, any existing report.txt is overwritten.
                // Encoding.Default is the system's ANSI code page.
                TextWriter writer = new StreamWriter(exePath, false, System.Text.Encoding.Default);

                foreach (string line in reportLines)
                {
                    writer.WriteLine(line);
                }

                writer.Close();
                OpenFile(exePath);
            }
            catch
            {
            }
        }
        /*
         * Reads test card file and returns one line and deletes the line from the file. 
         */
        public static string ReadTestCard(string readFileName, string saveFileName, string logFilePath)
        {
        	
			// Both file names are joined to the startup folder, with a backslash added if the
			// folder path lacks one.
			string exePath = Application.StartupPath;            

			if (!exePath.EndsWith("\\"))
			{
					exePath = exePath + "\\";
			}
        	
			string readFilePath = exePath + readFileName;
			string saveFilePath = exePath + saveFileName;
        	
			// FileShare.ReadWrite lets other handles keep the file open for reading or writing
			// while this one reads it.
			FileStream fs = new FileStream(readFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			StreamReader reader = new StreamReader(fs, System.Text.Encoding.Default);
			
			string theirCardData = reader.ReadLine();
			
			if (theirCardData != null && theirCardData != "") 
			{
				
				// Everything after the first line is kept exactly as read, line breaks included,
				// so it can be written back unchanged.
				string remainingCards = reader.ReadToEnd();
				reader.Close();
				fs.Close();
				
				TextWriter writer;
				
				// Append mode keeps the lines taken by earlier calls and creates the save file if
				// it does not exist yet.
				FileStream newFs = new FileStream(saveFilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
				writer = new StreamWriter(newFs, System.Text.Encoding.Default);
				writer.WriteLine(theirCardData);
				writer.Close();
				newFs.Close();
				
				// An empty log path skips writing the log copy.
				if (logFilePath != "") {
					FileStream logFs = new FileStream(logFilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
					writer = new StreamWriter(logFs, System.Text.Encoding.Default);
					writer.WriteLine(theirCardData);
					writer.Close();
					logFs.Close();
				}
				
				// FileMode.Create truncates the source file. If nothing was left after the first
				// line, the file stays empty and the next call returns "".
				fs = new FileStream(readFilePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
				
				if (remainingCards != null && remainingCards != "") {
					writer = new StreamWriter(fs, System.Text.Encoding.Default);
					writer.Write(remainingCards);
					writer.Close();
				}
				
				fs.Close();
				return theirCardData;
				
			}
			else {
				// When the first line is null (the file is empty) or blank, the method returns ""
				// and leaves every file unchanged.
				theirCardData = "";
				reader.Close();
				fs.Close();
				return theirCardData;
			}
        	
        }
		
        /// <summary>
        /// Deletes only the files at the top level of the folder; subfolders are left alone. The
        /// try wraps the whole loop, so the first delete that fails silently ends the loop.
        /// </summary>
        public static void ClearFolder(string folderPath) {
        	try {
        		DirectoryInfo dir = new DirectoryInfo(folderPath);
	            foreach (FileInfo file in dir.GetFiles())
	            {
	                file.Delete();
	            }
        	}
        	catch {}
        }

        /// <summary>
        /// Reorders a name written family-name-first. "Smith John" becomes "John Smith". "Smith
        /// John Paul" becomes "John Paul Smith". When the first word starts lowercase, "van Smith
        /// John" becomes "John van Smith".
        /// </summary>
        public static string FirstNameFirst(string name) {

            string givenName;
            string secondGivenName;
            string familyName;

            try {

                givenName = "";
                secondGivenName = "";
                familyName = "";
                name = name.Trim();

                // If there is no space, IndexOf returns -1 and Substring throws, so the catch
                // returns the trimmed name unchanged.
                int nameIndex = name.IndexOf(" ");
                givenName = name.Substring(0, nameIndex);

                int spaceCount = 0;
                int i = 0;
                // Counts every space: each pass jumps one character past the next space found. The
                // loop ends when IndexOf returns -1, which makes i zero.
                do {
                    i = name.IndexOf(' ', i) + 1;
                    if (i > 0) {
                        spaceCount++;
                    }
                } while (i > 0);

                // Only exactly two spaces split the name into three parts. With one space, or with
                // three or more, everything after the first space becomes the second part, so "A B
                // C D" turns into "B C D A".
                if (spaceCount == 2) {
                    secondGivenName = name.Substring(nameIndex + 1, name.IndexOf(" ", nameIndex + 1) - nameIndex - 1);
                    familyName = name.Substring(name.LastIndexOf(' ') + 1);
                }
                else
                {
                    secondGivenName = name.Substring(nameIndex + 1);
                }

                // A lowercase first word is taken as a particle that stays in front of the second
                // word. The last word then moves to the front instead of the second word.
                if (familyName != "" && Char.IsLower(givenName[0]))
                {
                    name = familyName + " " + givenName + " " + secondGivenName;
                }
                else if (familyName != "")
                {
                    name = secondGivenName + " " + familyName + " " + givenName;
                }
                else if (familyName == "")
                {
                    name = secondGivenName + " " + givenName;
                }

                return name;
            }
            catch {
                return name;
            }
        }       
        /// <summary>
        /// Uses no extra width; it is the same as calling the full overload with extraLength false.
        /// </summary>
        public static string HtmlFormat(Dictionary<int, int[]> htmlLayouts, int column, string value)
        {
            return HtmlFormat(htmlLayouts, column, value, false, 0);
        }

        /// <summary>
        /// Pads a value to the column's width for fixed-width output. htmlLayouts[column][0] must
        /// be positive for the column to appear, and [1] is the width. A missing column key throws
        /// KeyNotFoundException.
        /// </summary>
        public static string HtmlFormat(Dictionary<int, int[]> htmlLayouts, int column, string value, bool extraLength, int extra)
        {		        
	        if (htmlLayouts[column][0] > 0) {
                int width = htmlLayouts[column][1];

                // A negative width means left-aligned, so extra is subtracted to widen it. For
                // example, -10 with extra 2 becomes -12.
                if (extraLength) {
                    if (width < 0) {
                        width = width - extra;
                    }
                    else {
                        width = width + extra;
                    }
                }

	            // Composite-format alignment pads the value but never cuts it. "{0,-12} "
	            // left-aligns to 12 characters and then adds one trailing space.
	            string format = "{0," + width.ToString() + "} ";
	            return String.Format(format, value);
	        }
	        else {
	            return "";
	        }
        }
        /// <summary>
        /// Joins the two names with a hyphen, so "H21" and "A" give "H21-A". A blank sub-category
        /// returns the category alone, and a null sub-category throws.
        /// </summary>
        public static string GetCategoryName(string catName, string subCatName)
        {
            if (subCatName.Trim() == "")
            {
                return catName;
            }
            else
            {
                return catName + "-" + subCatName;
            }
        }

        /// <summary>
        /// Concatenates Environment.NewLine the given number of times. Zero or a negative count
        /// gives "".
        /// </summary>
        public static string NewLine(int lines)
        {
            string newLine = "";

            for (int i = 0; i < lines; i++)
            {
                newLine = newLine + Utilities.NewLine();
            }
            return newLine;
        }
        public static string NewLine()
        {
            return Environment.NewLine;
        }

        public static string GetTimeFromTimeSpan(TimeSpan ts)
        {
            return GetTimeFromTimeSpan(ts, false);
        }
        
        public static string GetTimeFromTimeSpan(TimeSpan ts, bool hours)
        {
        	return GetTimeFromTimeSpan(ts, hours, false);       	
        }
        
        /// <summary>
        /// A null value gives ""; otherwise this formats like the non-nullable overload, with hours
        /// shown only when needed.
        /// </summary>
        public static string GetTimeFromTimeSpan(TimeSpan? ts)
        {
            return GetTimeFromTimeSpan(ts, false);
        }

        public static string GetTimeFromTimeSpan(TimeSpan? ts, bool hours)
        {
        	if (!ts.HasValue) {
        		return "";
        	}
        	
        	return GetTimeFromTimeSpan((TimeSpan)ts, hours);       	
        }
        
        /// <summary>
        /// Formats a span as hours, minutes and seconds with the culture's time separator. 1:05:03
        /// stays "1:05:03". 5 minutes 3 seconds gives "5:03", or "05:03" when minutes is true. 45
        /// seconds gives "45". Fractions of a second are dropped.
        /// </summary>
        public static string GetTimeFromTimeSpan(TimeSpan ts, bool hours, bool minutes)
        {
            string delimiter = GetTimeDelimiter();


            // Only the Hours component is read, so whole days in the span do not appear. A 25-hour
            // span shows as 1 hour.
            if (ts.Hours > 0 || hours)
            {
                if (ts.Hours <= 9)
                {
                    return String.Format("{0}{3}{1:00}{3}{2:00}", ts.Hours, ts.Minutes, ts.Seconds, delimiter);
                }

                return String.Format("{0:00}{3}{1:00}{3}{2:00}", ts.Hours, ts.Minutes, ts.Seconds, delimiter);
            }


            // Forcing minutes always pads them to two digits. The unforced branch below pads
            // minutes only when they are 10 or more.
            if (minutes)
            {
                return String.Format("{0:00}{2}{1:00}", ts.Minutes, ts.Seconds, delimiter);
            }

            if (ts.Minutes > 0)
            {
                if (ts.Minutes < 10) {
                    return String.Format("{0}{2}{1:00}", ts.Minutes, ts.Seconds, delimiter);
                }
                return String.Format("{0:00}{2}{1:00}", ts.Minutes, ts.Seconds, delimiter);
            }

            // Under one minute, only the seconds are returned, without padding.
            return ts.Seconds.ToString();
        }

        /// <summary>
        /// Hours are not padded and minutes get two digits, so 9 h 5 min with ":" gives "9:05".
        /// Seconds and days are dropped.
        /// </summary>
        public static string GetShortTimeFromTimeSpan(TimeSpan ts)
        {
            string delimiter = GetTimeDelimiter();
            return String.Format("{1}{0}{2:00}", delimiter, ts.Hours, ts.Minutes);
        }

        public static bool GetTimeFromShortString(string shortTime, out TimeSpan time)
        {
            return GetTimeFromShortString(shortTime, false, out time);
        }

        /// <summary>
        /// Parses "H:MM" or "H.MM", or "H:MM:SS" when hasSeconds is true, into a TimeSpan. It
        /// returns false for any range or format error, and on every false path time is left as
        /// TimeSpan.MinValue.
        /// </summary>
        public static bool GetTimeFromShortString(string shortTime, bool hasSeconds, out TimeSpan time)
        {
            time = TimeSpan.MinValue;

            try
            {
                int hourIndex = 0;

                // The first dot is preferred as the hour separator. A colon is looked for only
                // when the text has no dot.
                if (shortTime.Contains("."))
                {
                    hourIndex = shortTime.IndexOf(".");
                }
                else if (shortTime.Contains(":"))
                {
                    hourIndex = shortTime.IndexOf(":");
                }

                // With no separator, hourIndex stays 0, the hour text is empty and Convert.ToInt32
                // throws. The catch turns that into false.
                int hours = Convert.ToInt32(shortTime.Substring(0, hourIndex));
                if (hours < 0 || hours > 23)
                {
                    return false;
                }

                if (hasSeconds)
                {
                    int minutes = Convert.ToInt32(shortTime.Substring((hourIndex + 1), 2));
                    if (minutes < 0 || minutes > 59)
                    {
                        return false;
                    }

                    // Seconds start four characters after the hour separator: past two minute
                    // digits and one more separator of any kind. "12:34:56" gives 12, 34 and 56.
                    int seconds = Convert.ToInt32(shortTime.Substring((hourIndex + 4)));
                    if (seconds < 0 || seconds > 59)
                    {
                        return false;
                    }
                    time = new TimeSpan(hours, minutes, seconds);
                }
                else
                {
                    // Without seconds, exactly two minute digits must follow the separator, so
                    // "9.05" is accepted and "9.5" is rejected.
                    if (shortTime.Substring((hourIndex + 1)).Length != 2)
                    {
                        return false;
                    }

                    int minutes = Convert.ToInt32(shortTime.Substring((hourIndex + 1)));

                    if (minutes < 0 || minutes > 59)
                    {
                        return false;
                    }

                    time = new TimeSpan(hours, minutes, 0);
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Formats as GetTimeFromTimeSpan does, but replaces the culture's separator with ":".
        /// Under a culture that uses ".", "1.05.03" becomes "1:05:03".
        /// </summary>
        public static string GetTimeFromSecondsWithColonDelimiter(int seconds, bool hours, bool minutes)
        {
            TimeSpan ts = TimeSpan.FromSeconds(seconds);
            string timeDelimiter = GetTimeDelimiter();
            if (timeDelimiter == ":")
            {
                return Utilities.GetTimeFromTimeSpan(ts, hours, minutes);
            }


            return Utilities.GetTimeFromTimeSpan(ts, hours, minutes).Replace(timeDelimiter, ":");
        }
        /// <summary>
        /// A negative count is formatted by its absolute value with "-" in front, so -75 seconds
        /// gives "-1:15". The minutes flag is passed through.
        /// </summary>
        public static string GetTimeFromSeconds(int seconds, bool hours, bool minutes)
        {
            if (seconds < 0)
            {
                TimeSpan ts1 = TimeSpan.FromSeconds(-seconds);
                return "-" + GetTimeFromTimeSpan(ts1, hours, minutes);

            }
            else
            {
                TimeSpan ts2 = TimeSpan.FromSeconds(seconds);
                return GetTimeFromTimeSpan(ts2, hours, minutes);
            }
        }
        /// <summary>
        /// Same sign handling, but minutes are padded only when they reach 10, because this path
        /// does not force minutes.
        /// </summary>
        public static string GetTimeFromSeconds(int seconds, bool hours)
        {
            if (seconds < 0)
            {
                TimeSpan ts1 = TimeSpan.FromSeconds(-seconds);
                return "-" + GetTimeFromTimeSpan(ts1, hours);

            }
            else
            {
                TimeSpan ts2 = TimeSpan.FromSeconds(seconds);
                return GetTimeFromTimeSpan(ts2, hours);
            }
        }
        public static string GetTimeFromSeconds(int seconds)
        {

            return GetTimeFromSeconds(seconds, false);

        }
        /// <summary>
        /// Every formatter here takes its separator from this method, so the current culture
        /// decides between ":" and ".".
        /// </summary>
        public static string GetTimeDelimiter()
        {
            return DateTimeFormatInfo.CurrentInfo.TimeSeparator;
        }
        /// <summary>
        /// Returns "," when the time separator is "." and "." otherwise, so seconds and fractions
        /// never share a separator.
        /// </summary>
        public static string GetMillisecondDelimiter()
        {
            string delimiter = ".";

            if (GetTimeDelimiter() == ".")
            {
                delimiter = ",";
            }

            return delimiter;
        }
        /// <summary>
        /// Gives day, month and hour without padding, minutes and seconds as two digits, and three
        /// digits of milliseconds, always with "." and ":" whatever the culture.
        /// </summary>
        public static string FormatEmitDateTime(DateTime date)
        {
            return String.Format("{0}.{1}.{2} {3}:{4:00}:{5:00}.{6:000}", date.Day, date.Month, date.Year, date.Hour, date.Minute, date.Second, date.Millisecond);
        }
        /// <summary>
        /// The custom TimeSpan formats use escaped colons, so the output is always "hh:mm" or
        /// "hh:mm:ss" with two-digit hours, whatever the culture. A null value gives "".
        /// </summary>
        public static string FormatStartTime(bool printSeconds, TimeSpan? time)
        {
            if (!time.HasValue)
            {
                return "";
            }

            if (printSeconds)
            {
                TimeSpan ts = (TimeSpan)time;

                return ts.ToString(@"hh\:mm\:ss");
            }
            else
            {
                return ((TimeSpan)time).ToString(@"hh\:mm");
            }
        }

        /// <summary>
        /// Accuracy 10 keeps two fraction digits and 100 keeps one, both cut off rather than
        /// rounded. For example, 1:02:03.456 at accuracy 10 gives "1:02:03.45".
        /// </summary>
        public static string GetTime(TimeSpan time, int accuracy)
        {
            string delimiter = GetTimeDelimiter();
            string msDelimiter = GetMillisecondDelimiter();

            if (accuracy == 10)
            {
                string ms = String.Format("{0:000}", time.Milliseconds);
                string tenthMillis = ms.Substring(0, 2);

                return String.Format("{1}{0}{2:00}{0}{3:00}{4}{5}", delimiter, time.Hours, time.Minutes, time.Seconds, msDelimiter, tenthMillis);
            }
            else if (accuracy == 100)
            {
                string ms = String.Format("{0:000}", time.Milliseconds);
                string tenthMillis = ms.Substring(0, 1);

                return String.Format("{1}{0}{2:00}{0}{3:00}{4}{5}", delimiter, time.Hours, time.Minutes, time.Seconds, msDelimiter, tenthMillis);
            }
            // Any other accuracy falls back to TimeSpan.ToString(), which always uses colons and
            // adds seven fraction digits when the fraction is not zero.
            return time.ToString();
        }
        /// <summary>
        /// Right-aligns a time to a fixed width: 8, 10 or 11 characters depending on accuracy, plus
        /// the length of the prefix. For example, 754 tenths with prefix "+" becomes "+01:15.4"
        /// padded to 11 characters. A longer string is not cut.
        /// </summary>
        public static string FormatTimeToMaxLength(int time, int accuracyToMillisec, bool hours, string additionalChar)
        {
            int maxLength = 8; //0:00:00 standard

            if (accuracyToMillisec == 10) {
                maxLength = 11; //0:00:00.00
            }
            else if (accuracyToMillisec == 100) {
                maxLength = 10; //0:00:00.0
            }

            if (additionalChar != "") {
                maxLength += additionalChar.Length;
            }

            string format = "{0," + maxLength.ToString() + "}";
            return String.Format(format, additionalChar + GetTime(time, accuracyToMillisec, hours));
        }

        /// <summary>
        /// Always passes true for minutes, so times under an hour keep a two-digit minutes field,
        /// as in "00:45.3".
        /// </summary>
        public static string GetTime(int time, int accuracyToMillisec, bool hours)
        {
            return GetTime(time, accuracyToMillisec, hours, true);
        }
        
        /// <summary>
        /// Builds a digit pattern made of "00" groups that matches the accuracy. With ":" and "."
        /// it gives "00:00:00.0" for 100, "00:00:00.00" for 10, and "00:00:00" otherwise.
        /// </summary>
        public static string GetTimeMask(int accuracyToMillisec)
        {
            if (accuracyToMillisec == 100)
            {                
                return String.Format("00{0}00{0}00{1}0", GetTimeDelimiter(), GetMillisecondDelimiter());                
            }
            if (accuracyToMillisec == 10)
            {                
                return string.Format("00{0}00{0}00{1}00", GetTimeDelimiter(), GetMillisecondDelimiter());                
            }

            return string.Format("00{0}00{0}00", GetTimeDelimiter());
        }
		
        /// <summary>
        /// For accuracies 10 and 100, splits the text at the millisecond separator, parses the
        /// H:MM:SS part with GetTimeFromShortString, then adds the fraction. A missing separator
        /// makes Substring throw, and the result is false.
        /// </summary>
        public static bool GetTime(string timeString, int accuracyToMillisec, out TimeSpan time)
        {
            time = TimeSpan.MinValue;

            if (accuracyToMillisec == 100 || accuracyToMillisec == 10)
            {
                try
                {
                    int dotIndex = timeString.IndexOf(GetMillisecondDelimiter());

                    string hms = timeString.Substring(0, dotIndex);
                    bool b = GetTimeFromShortString(hms, true, out time);
                    if (b)
                    {
                        string ms = timeString.Substring(dotIndex + 1);
                        // The fraction digits are multiplied by the accuracy. At accuracy 100,
                        // "1:02:03.4" adds 400 ms. At accuracy 10, "1:02:03.45" adds 450 ms and
                        // "1:02:03.4" adds only 40 ms.
                        time = time + TimeSpan.FromMilliseconds(Convert.ToInt32(ms) * accuracyToMillisec);
                    }
                    return b;
                }
                catch
                {
                    return false;
                }
            }
            else {
                return GetTimeFromShortString(timeString, true, out time);
            }
        }
        
        /// <summary>
        /// Turns a count of accuracy-sized units into text. For example, 37 245 at accuracy 100 is
        /// 3 724 500 ms, which gives "1:02:04.5". Hours get two digits only when they are above 9.
        /// </summary>
        public static string GetTime(int time, int accuracyToMillisec, bool hours, bool minutes)
        {
            string delimiter = GetTimeDelimiter();
            string msDelimiter = GetMillisecondDelimiter();

            // The product is computed in Int32 before the TimeSpan is built, so the count times
            // the accuracy must fit in an int.
            int milliseconds = time * accuracyToMillisec;

            TimeSpan timeSpan = TimeSpan.FromMilliseconds(milliseconds);

            string timeStr = timeSpan.ToString();

            // Whichever branch runs, it overwrites the default ToString text, so the culture's
            // separator is always the one used.
            if (timeSpan.Hours > 0 || hours)
            {
                if (timeSpan.Hours > 9)
                {
                    timeStr = String.Format("{1:00}{0}{2:00}{0}{3:00}", delimiter, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                
                }
                else
                {
                    timeStr = String.Format("{1}{0}{2:00}{0}{3:00}", delimiter, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                
                }
            }
            else if (timeSpan.Minutes > 0 || minutes)
            {
                timeStr = String.Format("{1:00}{0}{2:00}", delimiter, timeSpan.Minutes, timeSpan.Seconds);
            }
            else
            {
                timeStr = String.Format("{0:00}", timeSpan.Seconds);
            }
           
            // Accuracy 100 appends one fraction digit. Any other value below 1000, including 10
            // and 1, appends two, cut from the three-digit millisecond string.
            if (accuracyToMillisec < 1000)
            {
            	 string ms = String.Format("{0:000}", timeSpan.Milliseconds);
                
                if (accuracyToMillisec == 100)
                {
                    timeStr = timeStr + String.Format("{0}{1}", msDelimiter, ms.Substring(0, 1));
                }
                else
                {
                    timeStr = timeStr + String.Format("{0}{1}", msDelimiter, ms.Substring(0, 2));
                }
                
            }
            
            return timeStr;
        }

        /// <summary>
        /// Widens a column by 2 for accuracy 10 (1 + 1) and by 3 for accuracy 1 (2 + 1). Accuracy
        /// 100 adds 0 and 1000 subtracts 1. The result is returned as a string, so width 8 at
        /// accuracy 10 gives "10".
        /// </summary>
        public static string HtmlFormat(int width, int accuracyToMillisec)
        {
            int additionalLength = 3 - (accuracyToMillisec.ToString().Length);
            if (additionalLength > 0)
            {
                additionalLength++;
            }

            return (width + additionalLength).ToString();
        }
        /// <summary>
        /// Doubles every single quote, the SQL rule for quotes inside a string literal, so O'Neil
        /// becomes O''Neil. Text without quotes is returned as it is.
        /// </summary>
        public static string FormatDatabaseString(string data)
        {
            if (data.Contains("'"))
            {
                string str = "";
                foreach (char ch in data)
                {
                    if (ch == '\'')
                    {
                        str = str + "'";
                    }
                    str = str + ch;
                }

                data = str;
            }

            return data;
        }



        /// <summary>
        /// The match is an ordinal, case-sensitive substring test, so a name of "abc" also matches
        /// a process called "xabcx".
        /// </summary>
        public static bool ProcessRunning(string processName)
        {
            Process[] processes = Process.GetProcesses();
            if (null != processes)
            {
                foreach (Process process in processes)
                {
                    if (process.ProcessName.Contains(processName))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Counts lines by reading until Peek reports the end, so a file that ends with a line
        /// break is not counted one extra. Any error, such as a missing file, gives 0.
        /// </summary>
        public static int GetFileRowCount(string filePath)
        {
            FileStream fs = null;
            StreamReader reader = null;

            int rowCount = 0;

            try
            {
                fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                reader = new StreamReader(fs, System.Text.Encoding.Default);

                while (reader.Peek() >= 0)
                {
                    reader.ReadLine();
                    rowCount++;
                }
            }
            catch
            {
                rowCount = 0;
            }
            finally
            {
                try
                {
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
                catch
                {
                }
            }

            return rowCount;
        }

        /// <summary>
        /// Null, empty or whitespace text, including a database NULL that GetDbString turns into
        /// "", gives null. Text that TimeSpan.TryParse rejects also gives null.
        /// </summary>
        public static TimeSpan? GetTimeSpan(FirebirdSql.Data.FirebirdClient.FbDataReader reader, string name) {

            TimeSpan? retVal = null;

            string retStr = GetDbString(reader, name);
            TimeSpan ts;
            if (!String.IsNullOrWhiteSpace(retStr))
            {
                if (TimeSpan.TryParse(retStr, out ts))
                {
                    retVal = ts;
                }
            }
            return retVal;
        }

        /// <summary>
        /// An empty name reads the first column. Any exception, such as an unknown column, gives
        /// "". DBNull.ToString() also yields "".
        /// </summary>
        public static string GetDbString(FirebirdSql.Data.FirebirdClient.FbDataReader reader, string name) {
            string retVal = "";

            try {
                if (name != "") {
                    retVal = reader[name].ToString();
                } else {
                    retVal = reader[0].ToString();
                }
            }
            catch { }

            return retVal;
        }

        /// <summary>
        /// Parses through the string form, so NULL ("") or a value with decimals such as "3.5"
        /// throws inside the try and gives 0.
        /// </summary>
        public static int GetDbInt(FirebirdSql.Data.FirebirdClient.FbDataReader reader, string name) {
            Int32 retVal = 0;

            try {
                if (name != "") {
                    retVal = Convert.ToInt32(reader[name].ToString());
                } else {
                    retVal = Convert.ToInt32(reader[0].ToString());
                }
            }
            catch {
                retVal = 0;
            }

            return retVal;
        }

        /// <summary>
        /// Convert.ToBoolean turns nonzero numbers into true. DBNull and unconvertible values throw
        /// and leave the result as false.
        /// </summary>
        public static bool GetDbBool(FirebirdSql.Data.FirebirdClient.FbDataReader reader, string name) {
            bool retVal = false;

            try {
                if (name != "") {
                    retVal = Convert.ToBoolean(reader[name]);
                } else {
                    retVal = Convert.ToBoolean(reader[0]);
                }
            }
            catch { }

            return retVal;
        }

        /// <summary>
        /// NULL and unconvertible values throw inside the try and leave the default 0.
        /// </summary>
        public static double GetDbDouble(FirebirdSql.Data.FirebirdClient.FbDataReader reader, string name) {
            double retVal = 0;

            try {
                if (name != "") {
                    retVal = Convert.ToDouble(reader[name]);
                } else {
                    retVal = Convert.ToDouble(reader[0]);
                }
            }
            catch { }

            return retVal;
        }




        /// <summary>
        /// Uses the same three-part split as FirstNameFirst and returns what follows the family
        /// name. "Smith John" gives "John". "Smith John Paul" gives "John Paul". "van Smith John"
        /// gives "John". A name with no space comes back trimmed.
        /// </summary>
        public static string GetGivenName(string name)
        {
            try
            {
                string givenName = "";
                string secondGivenName = "";
                string familyName = "";
                name = name.Trim();

                int nameIndex = name.IndexOf(" ");
                givenName = name.Substring(0, nameIndex);

                int spaceCount = 0;
                int i = 0;
                do
                {
                    i = name.IndexOf(' ', i) + 1;
                    if (i > 0)
                    {
                        spaceCount++;
                    }
                }
                while (i > 0);

                if (spaceCount == 2)
                {
                    secondGivenName = name.Substring(nameIndex + 1, name.IndexOf(" ", nameIndex + 1) - nameIndex - 1);
                    familyName = name.Substring(name.LastIndexOf(' ') + 1);
                }
                else
                {
                    secondGivenName = name.Substring(nameIndex + 1);
                }

                if (familyName != "" && Char.IsLower(givenName[0]))
                {
                    name = familyName;
                }
                else if (familyName != "")
                {
                    name = secondGivenName + " " + familyName;
                }                
                else if (familyName == "")
                {
                    name = secondGivenName;
                }
                    
                return name;
            }
            catch
            {
                return name;
            }
        }

        /// <summary>
        /// Counterpart of GetGivenName. It gives "Smith" for "Smith John" and "Smith John Paul",
        /// "van Smith" for "van Smith John", and the first word when there are three or more
        /// spaces.
        /// </summary>
        public static string GetFamilyName(string name)
        {
            try
            {
                string givenName = "";
                string secondGivenName = "";
                string familyName = "";
                name = name.Trim();

                int nameIndex = name.IndexOf(" ");
                givenName = name.Substring(0, nameIndex);

                int spaceCount = 0;
                int i = 0;
                do
                {
                    i = name.IndexOf(' ', i) + 1;
                    if (i > 0)
                    {
                        spaceCount++;
                    }
                }
                while (i > 0);

                if (spaceCount == 2)
                {
                    secondGivenName = name.Substring(nameIndex + 1, name.IndexOf(" ", nameIndex + 1) - nameIndex - 1);
                    familyName = name.Substring(name.LastIndexOf(' ') + 1);
                }
                else
                {
                    secondGivenName = name.Substring(nameIndex + 1);
                }

                if (familyName != "" && Char.IsLower(givenName[0]))
                {
                    return givenName + " " + secondGivenName;
                }
                else if (familyName != "")
                {
                    name = givenName;
                }
                else if (familyName == "")
                {
                    return givenName;
                }

                return name;
            }
            catch
            {
                return name;
            }
        }

        /// <summary>
        /// Splits a trimmed line at the delimiter, keeping empty fields. With ";" and
        /// acceptLastItemWithoutDelimiter true, "a;;b" gives {"a", "", "b"}; with false it gives
        /// {"a", ""}. It returns null rather than an empty array when nothing is collected.
        /// </summary>
        public static string[] Split(string line, string delimiter, bool acceptLastItemWithoutDelimiter)
        {
          List<string> strings = new List<string>();
          
          // Trimming first removes leading and trailing whitespace, including a tab used as the
          // delimiter at either end.
          line = line.Trim();
          int start = 0;
          int pos = 0;
          
          pos = line.IndexOf(delimiter, pos);     
          while (pos >= 0) 
          {
            int length = pos-start;
            string s = "";
            if (length > 0) {
                s = line.Substring(start, length);
            }
            strings.Add(s);
            
            // After each match the scan moves on by one character, so the next field begins just
            // past the first character of the delimiter.
            pos++;
            start = pos;
            int next = line.IndexOf(delimiter, pos);
            if (next < 0)
            {
                break;
            }
            pos = next;
          }
          
          // If the line has no delimiter at all, the scan restarts at 0, so the whole line becomes
          // the single item when a last item is accepted.
          if (pos < 0)
          {
            pos = 0;
          }
          
          if (pos < line.Length)
          {
            if (acceptLastItemWithoutDelimiter)    
            {
              int length = line.Length-pos;
              if (length > 0) {
                strings.Add(line.Substring(pos, length));
              }
            }
          }
          
          // A trailing delimiter adds no empty last item, so "a;b;" gives {"a", "b"}.
          if (strings.Count > 0)
          {
            return strings.ToArray();
          }
          return null;
        }
        
        public static string HelpPath(string languageCode)
        {
        	string helpFilePath = String.Format(HELP_PATH, languageCode);
        	return helpFilePath;
        }

        public static void OkMessageBox(string message, MessageBoxIcon icon)
        {

            MessageBox(message, MessageBoxButtons.OK, icon);

        }

        /// <summary>
        /// Every dialog gets the same fixed application caption, and the user's choice is returned.
        /// </summary>
        public static DialogResult MessageBox(string message, MessageBoxButtons button, MessageBoxIcon icon)
        {
            return System.Windows.Forms.MessageBox.Show(message, "ObriRio Pro", button, icon);
        }
		
		/// <summary>
		/// Builds the path startup\folderName\&lt;date&gt;&lt;identifier&gt;\ and creates it if
		/// missing. It returns true when the folder already exists, and false only when creation
		/// throws. resultsFolder is set in both cases.
		/// </summary>
		public static bool CreateCompetitionFolder(string applicationStartupPath, string folderName, DateTime competitionDate, int identifier, out string resultsFolder) 
		{
			
			resultsFolder = applicationStartupPath;
    		if (!applicationStartupPath.EndsWith("\\"))
    		{
    			resultsFolder = resultsFolder + "\\";
    		}
			resultsFolder = resultsFolder + folderName + "\\";
			
			// The date part is the four-digit year with the month and day padded to two digits.
			// The identifier follows with no padding or separator.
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
		/// Loads each layout element into the caller's dictionary, keyed by the value of its first
		/// attribute. Each start/above and end/below pair becomes one column entry, numbered from
		/// 1, in the form [start, end].
		/// </summary>
		public static void ReadPrintLayouts(string layoutXmlFilePath, Dictionary<string, Dictionary<int, int[]>> emptyPrintLayouts) {

            XmlTextReader textReader = null;
            
            try
            {
                textReader = new XmlTextReader(layoutXmlFilePath);
                // A null resolver stops the reader from fetching external resources that the XML
                // refers to.
                textReader.XmlResolver = null;
                while (textReader.Read())
                {
                    XmlNodeType nType = textReader.NodeType;
                   
                    if (nType == XmlNodeType.Element)
                    {
                        string name = textReader.Name;
                        switch (name)
                        {
                            case "layout":
                                 Dictionary<int, int[]> pLayout = new Dictionary<int, int[]>();
                                // The first attribute is used whatever its name, so attribute
                                // order in the file decides the key.
                                textReader.MoveToFirstAttribute();
                                string NodeValue = textReader.Value;
                                int start = 0;
                                int end = 0;
                                int column = 1;
                                while (textReader.Read())
                                {
                                    nType = textReader.NodeType;
                                    if (nType == XmlNodeType.Element)
                                    {
                                        name = textReader.Name;
                                        switch (name)
                                        {
                                            case "start":
                                            case "above":
                                                // start is reset only when a new layout begins, so
                                                // an end without its own start reuses the previous
                                                // column's start value.
                                                start = textReader.ReadElementContentAsInt();
                                                break;
                                            case "end":
                                            case "below":
                                                end = textReader.ReadElementContentAsInt();
                                                int[] layout = new int[2];
                                                layout[0] = start;
                                                layout[1] = end;
                                                pLayout.Add(column, layout);
                                                column++;
                                                break;
                                        }
                                    }
                                    else if (nType == XmlNodeType.EndElement)
                                    {
                                        name = textReader.Name;
                                        if (name == "layout")
                                        {
                                            break;
                                        }
                                    }                                    
                                }
                                // A layout key that already exists makes Dictionary.Add throw
                                // ArgumentException, which the catch passes on.
                                emptyPrintLayouts.Add(NodeValue, pLayout);                                
                                break;                           
                          
                            
                       }
                    }
                    
                }
                textReader.Close();
                
            }
            catch (Exception e)
            {
                if (textReader != null)
                {

                    try
                    {
                        textReader.Close();
                    }
                    catch 
                    {
                    }
                }
                

                // After the reader is closed, the same exception is thrown on to the caller, so
                // file and XML errors are not hidden here.
                throw e;
            }
		}

        /// <summary>
        /// Reads two-digit numbers at positions 0–1, 3–4 and 6–7 of an eight-character string and
        /// passes them to NewDateTime in that order, so "12:34:56" gives 12:34:56 on the base day.
        /// Other lengths, or a parse or range error (which is traced), give new DateTime(0).
        /// </summary>
        public static DateTime DateTimeFromString(string str)
        {
            DateTime date = new DateTime(0);
            //programmatically defined default value

            try
            {
                int count = str.Length;

                if (count == 8)
                {
                    int day = Convert.ToInt32(str.Substring(count - 2, 2));
                    int month = Convert.ToInt32(str.Substring(count - 5, 2));
                    int year = Convert.ToInt32(str.Substring(count - 8, 2));

                    date = NewDateTime(year, month, day);
                }

            }
            catch (Exception e)
            {
                ErrorHandler.Trace(e);
            }


            return date;
        }
        /// <summary>
        /// Keeps only hours, minutes and seconds; the date and the milliseconds are dropped.
        /// </summary>
        public static TimeSpan TimeSpanFromDateTime(DateTime time)
        {
            TimeSpan ts = new TimeSpan(time.Hour, time.Minute, time.Second);
            return ts;
        }
        /// <summary>
        /// Places the time on the fixed base day. Days and milliseconds in the span are dropped,
        /// and a negative span throws.
        /// </summary>
        public static DateTime DateTimeFromTimeSpan(TimeSpan ts)
        {
            return new DateTime(DATETIME_YEAR, DATETIME_MONTH, DATETIME_DAY,
                ts.Hours, ts.Minutes, ts.Seconds);
        }
        public static DateTime NewDateTime(int hour, int minute, int second)
        {
            return new DateTime(DATETIME_YEAR, DATETIME_MONTH,
                DATETIME_DAY, hour, minute, second);
        }

        /// <summary>
        /// Setting Handled in a KeyPress handler drops the character. Digits, and control keys such
        /// as Backspace, still get through.
        /// </summary>
        public static void AllowOnlyNumbersInTextBox(KeyPressEventArgs e){

            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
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
       /// Case-insensitive match on the trimmed text. The local part starts with a letter, may
       /// contain underscores and at most one dot, and must not contain hyphens. The domain has two
       /// or three dot-separated labels, each starting with a letter. Null, or a regex error, gives
       /// false.
       /// </summary>
       public static bool IsValidEmailAddress(string sEmail) {
            try {
                if (sEmail == null) {
                    return false;
                }
                string RegExp1 = @"^[a-z][a-z|0-9|]*([_][a-z|0-9]+)*([.][a-z|0-9]+([_][a-z|0-9]+)*)?@[a-z][a-z|0-9|]*\.([a-z][a-z|0-9]*(\.[a-z][a-z|0-9]*)?)$";
                Match match = Regex.Match(sEmail.Trim(), RegExp1, RegexOptions.IgnoreCase);
                
                if (match.Success) {
                    return true;
                }
                return false;
            }
            catch {
                return false;
            }
        }

        /// <summary>
        /// Parses the text as Int32 and prints it back, so "007" becomes "7". Text that is not
        /// numeric is traced and returned unchanged.
        /// </summary>
        public static string RemovePrecedingZeroes(string val)
        {
            string id = val;
            try
            {
                id = Convert.ToInt32(val).ToString();
            }
            catch (Exception e)
            {
                ErrorHandler.Trace(e);
            }


            return id;
        }

        /// <summary>
        /// The match is case-sensitive: 'H' gives 1, 'D' gives 2, and any other character,
        /// including lowercase, gives 0.
        /// </summary>
        public static int genderAsInt(char genderLetter) 
        {
            switch(genderLetter) 
            {
                case 'H':
                    return(1);
                case 'D':
                    return(2);
                default:
                    return(0);
            }
        }
        
        /// <summary>
        /// Looks the processes up by exact name, without the .exe extension. Any error gives 0.
        /// </summary>
        public static int GetOnlineReaderProcessCount() {
            try {
                Process[] localByName = Process.GetProcessesByName("MelviNor");
                if (localByName != null)
                {
                    return localByName.Length;
                }
                return 0;
            }
            catch {
                return 0;
            }
        }

        /// <summary>
        /// Each kill is tried separately, so one failure does not stop the others. The method does
        /// not wait for the processes to exit.
        /// </summary>
        public static void KillOnlineReaderProcesses() {
            try {
                Process[] localByName = Process.GetProcessesByName("MelviNor");
                if (localByName != null)
                {
                    for (int i = 0; i < localByName.Length; i++)
                    {
                        Process onlineReaderProcess = localByName[i];
                        try
                        {
                            onlineReaderProcess.Kill();
                        }
                        catch 
                        {
                        }
                    }
                }
            }
            catch {             
            }
        }



        /// <summary>
        /// Parses "H:MM:SS" with an optional ",fff" or ".fff" part into a DateTime on today's date.
        /// Empty text, a bad format or an out-of-range value gives false with dt set to
        /// DateTime.MinValue.
        /// </summary>
        public static bool parseTimeFromString(string time, out DateTime dt) {

            dt = DateTime.MinValue;

            try {
                if (!time.Equals("")) {
                    int hr = Convert.ToInt32(time.Substring(0, time.IndexOf(":")));
                    int min = Convert.ToInt32(time.Substring(time.IndexOf(":") + 1, 2));
                    int sec = Convert.ToInt32(time.Substring(time.LastIndexOf(':') + 1, 2));
                    int ms = 0;
                    // A comma is checked before a dot. The digits after it are used as
                    // milliseconds exactly as written, so ",5" gives 5 ms and ",500" gives 500 ms.
                    if (time.LastIndexOf(',') != -1) {
                        ms = Convert.ToInt32(time.Substring(time.LastIndexOf(',') + 1));
                    }
                    else if (time.LastIndexOf('.') != -1) {
                        ms = Convert.ToInt32(time.Substring(time.LastIndexOf('.') + 1));
                    }

                    DateTime now = DateTime.Now;
                    dt = new DateTime(now.Year, now.Month, now.Day, hr, min, sec, ms);
                    return true;
                }
            }
            catch {
            }

            return false;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the input and returns the digest as 32 lowercase hex
        /// characters. A null input throws.
        /// </summary>
        public static string GetMD5Hash(string input) {

            MD5CryptoServiceProvider x = new MD5CryptoServiceProvider();

            byte[] bs = System.Text.Encoding.UTF8.GetBytes(input);
            bs = x.ComputeHash(bs);
            System.Text.StringBuilder s = new System.Text.StringBuilder();
            foreach (byte b in bs) {
                s.Append(b.ToString("x2").ToLower());
            }
            string result = s.ToString();

            return result;
        }

        /// <summary>
        /// Empty content, or content that Int32.TryParse rejects, gives 0.
        /// </summary>
        public static int ReadElementContentAsInt(XmlTextReader textReader) {
            
            int ret = 0;

            string readStr = ReadElementContentAsString(textReader);
            if (readStr != "") {
                Int32.TryParse(readStr, out ret);
            }

            return ret;
        }

        /// <summary>
        /// These three reader exceptions are turned into ""; any other exception still reaches the
        /// caller.
        /// </summary>
        public static string ReadElementContentAsString(XmlTextReader textReader) {
            
            string ret = "";
            
            try {
                ret = textReader.ReadElementContentAsString();
            }
            catch (System.InvalidOperationException e) {
                ret = "";
            }
            catch (System.Xml.XmlException e) {
                ret = "";
            }
            catch (System.ArgumentNullException e) {
                ret = "";
            }
            
            return ret;
        }

        /// <summary>
        /// Tries the current culture first, then en-US, then the invariant culture, all with
        /// NumberStyles.Any. The first one that succeeds supplies the value, and defaultValue is
        /// returned only if all three fail.
        /// </summary>
        public static double ParseDouble(string value, double defaultValue)
        {
            double val;
            if (!Double.TryParse(value, NumberStyles.Any, CultureInfo.CurrentCulture, out val))
            {
                if (!Double.TryParse(value, NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"), out val))
                {
                    if (!Double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out val))
                    {
                    	val = defaultValue;
                    }
                }
            }
            return val;
        }
    }
}
