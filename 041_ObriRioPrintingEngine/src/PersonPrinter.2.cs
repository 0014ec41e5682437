/*
 * Turns competitors, card counts, control codes and table columns into rows for either a printed
 * page or HTML output, all through the IPrintable pair of Print(PrintElement) and PrintText. For a
 * printed page each value goes onto the PrintElement between a start and an end position, with an
 * alignment. For HTML the classes either pad the values into one fixed-width text line or wrap
 * them in table cells, and they encode text with WebUtility.HtmlEncode. PersonPrinter reads its
 * column positions or widths from a layout table keyed by list kind, media and language.
 * MultiColumnPrintObject drives an array of ColumnPrinter objects and copies its own style flags
 * into each one before it prints them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using ObriRio.DataAccessLayer;
using ObriRio.LanguageHandler;
using ObriRio.UtilityClasses;

namespace ObriRio.PrintingEngine
{
    /// <summary>
    /// Produces one competitor row for one of five list kinds. The row shape comes from printType
    /// and printMedia. Multiday and relay rows also depend on Days, CategorysDays and Relay, which
    /// callers set after construction and before calling Print.
    /// </summary>
    public class PersonPrinter : IPrintable
    {
        /// <summary>
        /// Names the list a row belongs to. Print builds the layout key from this name, a media
        /// suffix and the language: for language L, EStartListByStarts on a printer reads the key
        /// "EStartListByStartsPrinter_" followed by L.
        /// </summary>
        public enum PrintTypes
        {
            EStartListByStarts,
            EStartListByCategory,
            EStartListByClubs, 
            ECompetitorsByClubs,
            ECompetitorsByCategories
        }

        /// <summary>
        /// This Person belongs to the caller. Print writes "Vacant" into its Name when the name is
        /// empty, so that change stays on the Person.
        /// </summary>
        private Person person;
        /// <summary>
        /// Category text for the by-starts and by-clubs lists. The club-based lists append "*" to
        /// this field itself when the person has different categories.
        /// </summary>
        private string categoryName;
        /// <summary>
        /// Printed only in the competitors-by-clubs list. double.ToString uses the current culture.
        /// </summary>
        private double fee;
        private PrintTypes printType;
        private PrintMedias printMedia;
        /// <summary>
        /// Stays empty unless the person has a loan card on some day; in that case the constructor
        /// stores the loan letter. Every list prints this value in its loan column.
        /// </summary>
        private string loanCard = "";
        /// <summary>
        /// The outer key names the list kind, media and language. The inner key is a column number
        /// starting at 1, and each array holds two numbers. Printer layouts read them as the start
        /// and end positions passed to PrintElement.AddText. HTML layouts read index 0 as an on
        /// switch (on when above zero) and index 1 as the field width. A missing key or column
        /// throws KeyNotFoundException when Print reaches it.
        /// </summary>
        private Dictionary<string, Dictionary<int,int[]>> printLayouts;
        private string language;
        /// <summary>
        /// Chooses times with seconds, together with the longer underscore placeholders and blank
        /// widths that match them.
        /// </summary>
        private bool printSeconds;
        /// <summary>
        /// The by-category list compares this with the empty string; any other value is printed
        /// after the club.
        /// </summary>
        private string courseNumber;
        /// <summary>
        /// Only the second constructor sets this map, so with the first constructor it stays null
        /// and the by-starts list prints plain names. It is keyed by course id, and the text before
        /// the first space of the value is appended to the name.
        /// </summary>
        private Dictionary<int, string> spreadCourses;


        /// <summary>
        /// Data for a multiday event.
        /// Category names for each event day.
        /// The first event still has personCategory set to
        /// the mulitday/relay category. This is just for printing.
        /// </summary>
        public Dictionary<int, Category> CategorysDays { get; set; }
        /// <summary>
        /// Data for a multiday event. Number of
        /// days.
        /// </summary>
        public int Days { get; set; }
        /// <summary>
        /// Data for a relay event.
        /// </summary>
        public bool Relay { get; set; }

        /// <summary>
        /// Row count handed to PrintElement.SetRows on every Print. It starts at 1 and grows only
        /// through IncreaseSamePageCount.
        /// </summary>
        private int samePageRows = 1;

        /// <summary>
        /// Leaves spreadCourses null, so names in the by-starts list get no course marker. Days
        /// starts at 1, so multiday columns appear only after the caller raises Days and fills
        /// CategorysDays.
        /// </summary>
        public PersonPrinter(Person p, string categoryName, 
                                PrintTypes printType, PrintMedias printMedia, 
                                double fee, string loanLetter,
                                Dictionary<string, Dictionary<int, int[]>> printLayouts,
                                string language, bool printSeconds,
                                string courseNumber)
        {
            person = p;
            this.categoryName = categoryName;
            this.fee = fee;
            this.printType = printType;
            this.printMedia = printMedia;
            
            // Keeps the loan letter only when the person has a loan card on any day; otherwise
            // loanCard keeps its empty default.
            if (p.HasLoancardInAnyDay())
            {
                loanCard = loanLetter;
            }

            this.printLayouts = printLayouts;
            this.language = language;
            this.printSeconds = printSeconds;
            this.courseNumber = courseNumber;
            // Each printer gets its own new empty map. While it stays empty, every day slot in a
            // multiday by-category row prints as blanks.
            this.CategorysDays = new Dictionary<int, Category>();
            this.Days = 1;
        }

        /// <summary>
        /// Same as the first constructor, but it also stores the course map used to tag names in
        /// the by-starts list.
        /// </summary>
        public PersonPrinter(Person p, string categoryName,
                                PrintTypes printType, PrintMedias printMedia,
                                double fee, string loanLetter,
                                Dictionary<string, Dictionary<int, int[]>> printLayouts,
                                string language, bool printSeconds,
                                string courseNumber,
                                Dictionary<int, string> spreadCourses)
        {
            person = p;
            this.categoryName = categoryName;
            this.fee = fee;
            this.printType = printType;
            this.printMedia = printMedia;

            if (p.HasLoancardInAnyDay())
            {
                loanCard = loanLetter;
            }

            this.printLayouts = printLayouts;
            this.language = language;
            this.printSeconds = printSeconds;
            this.courseNumber = courseNumber;
            this.spreadCourses = spreadCourses;
            this.CategorysDays = new Dictionary<int, Category>();
            this.Days = 1;
        }

        /// <summary>
        /// Thin wrapper, so all time text in this class goes through Utilities.FormatStartTime with
        /// the chosen seconds flag.
        /// </summary>
        private string FormatStartTime(bool printSeconds, TimeSpan? time)
        {
            return Utilities.FormatStartTime(printSeconds, time);
        }

        /// <summary>
        /// Placeholder for a day without a start time: two underscores per field, joined by the
        /// time delimiter. With seconds there are three fields, without there are two. With a
        /// one-character delimiter that is eight or five characters, the same widths as the blanks
        /// used for days without a category.
        /// </summary>
        private string EmptyTime(bool seconds)
        {
            if (seconds)
                return "__" + Utilities.GetTimeDelimiter() + "__" +
                        Utilities.GetTimeDelimiter() + "__";
            else
                return "__" + Utilities.GetTimeDelimiter() + "__";
        }

        /// <summary>
        /// Each call adds one to the row count that the next Print passes to SetRows.
        /// </summary>
        public void IncreaseSamePageCount()
        {
            samePageRows++;
        }

        /// <summary>
        /// Prints into a fresh PrintElement that is then dropped, so the returned string is the
        /// only result: the HTML text line for HTML media, and the empty string for printer media.
        /// </summary>
        public string PrintText()
        {
            return Print(new PrintElement());
        }

        /// <summary>
        /// Fills element with one row. For HTML media it returns the built text line; for printer
        /// media it returns the empty string and writes only to element. The outer switch picks the
        /// list kind and the inner switch picks the media. Any other media value leaves element
        /// with only its row count set.
        /// </summary>
        public string Print(PrintElement element)
        {
            // The empty name is replaced on the shared Person, so later readers of the same Person
            // also see "Vacant".
            if (person.Name == "")
            {
                person.Name = "Vacant";
            }

            // The row count reaches the element before any text is added, in every branch.
            element.SetRows(samePageRows);

            string printHtml = "";

            switch (printType)
            {
                // By-category list. Rows here carry no category column, but the multiday day slots
                // depend on each day's category.
                case PrintTypes.EStartListByCategory:

                    switch (printMedia)
                    {
                        case PrintMedias.EPrinter:

                            // Printer layout for this list. Columns 1 to 7 hold competitor number,
                            // start time, license, card, loan letter, name and club, each as a
                            // start and an end position.
                            Dictionary<int, int[]> lyout = printLayouts[
                                    "EStartListByCategoryPrinter_" + language];

                            // Competitor number, right-aligned through StringAlignment.Far.
                            element.AddText(person.CompNo.ToString(),
                                                StringAlignment.Far,
                                                lyout[1][0],
                                                lyout[1][1]);

                            // Multiday rows show one start time slot per day in place of the
                            // single time and the license; no license is printed on this path.
                            if (Days > 1)
                            {
                                string dayStarts = "";
                                bool first = true;

                                // Days are numbered from 1 to Days, matching the keys of
                                // CategorysDays and of the person's per-day maps. Example, without
                                // seconds and Days = 3: day 1 has a matching category and a time
                                // that formats as T, day 2 has a category but no time, and day 3
                                // has no category. The result is T, two spaces, the underscore
                                // placeholder, then seven spaces.
                                for (int i = 1; i <= Days; i++)
                                {

                                    // The day has a category, so the slot shows either the start
                                    // time or the underscore placeholder.
                                    if (CategorysDays.ContainsKey(i))
                                    {

                                        Category category = CategorysDays[i];

                                        int k = i;

                                        if (printSeconds)
                                        {
                                            string st = EmptyTime(true);

                                            // The time is shown only when the person has a start
                                            // time for this day and their category on that day
                                            // equals this day's category. Otherwise the underscore
                                            // placeholder stays. A null map on the person counts
                                            // as no time.
                                            if (person.StartTimesOfDays != null &&
                                                    person.StartTimesOfDays.ContainsKey(k)
                                                    &&
                                                    person.CategoriesOfDays != null &&
                                                    person.CategoriesOfDays.ContainsKey(k) &&
                                                    person.CategoriesOfDays[k] == category.Id)
                                            {

                                                st = FormatStartTime(true,
                                                    person.StartTimesOfDays[k]);
                                            }

                                            // The first slot has no separator in front of it; each
                                            // later slot is prefixed with two spaces.
                                            if (first)
                                            {
                                                first = false;
                                                dayStarts = st;
                                            }
                                            else
                                                dayStarts = dayStarts + "  " + st;
                                        }
                                        else
                                        {
                                            // Same rule as the seconds branch, but with the
                                            // shorter placeholder and time format.
                                            string st = EmptyTime(false);
                                            if (person.StartTimesOfDays != null &&
                                                person.StartTimesOfDays.ContainsKey(k)
                                                &&
                                                person.CategoriesOfDays != null &&
                                                person.CategoriesOfDays.ContainsKey(k) &&
                                                person.CategoriesOfDays[k] == category.Id)
                                            {

                                                st = FormatStartTime(false,
                                                    person.StartTimesOfDays[k]);
                                            }

                                            if (first)
                                            {
                                                first = false;
                                                dayStarts = st;
                                            }
                                            else
                                                dayStarts = dayStarts + "  " + st;

                                        }
                                    }
                                    else
                                    {
                                        // The day has no category, so blank spaces stand in for
                                        // the slot. The first blank is eight characters with
                                        // seconds or five without. Later blanks include the
                                        // two-space separator, giving ten or seven.
                                        if (printSeconds)
                                        {
                                            if (first)
                                            {
                                                first = false;
                                                dayStarts = "        ";
                                            }
                                            else
                                                dayStarts += "          ";
                                        }
                                        else
                                        {
                                            if (first)
                                            {
                                                first = false;
                                                dayStarts = "     ";
                                            }
                                            else
                                                dayStarts += "       ";

                                        }
                                    }
                                }

                                // The joined day slots span from the start of column 2 to the end
                                // of column 3, which takes the license column's space.
                                element.AddText(dayStarts,
                                                StringAlignment.Far,
                                                lyout[2][0],
                                                lyout[3][1], true);
                            }
                            else
                            {

                                // Single-day row: one start time in column 2, with the license in
                                // column 3.
                                element.AddText(FormatStartTime(printSeconds, person.StartTime),
                                                StringAlignment.Far,
                                                lyout[2][0],
                                                lyout[2][1]);

                                // A license of zero or less prints as an empty entry, so column 3
                                // still receives text.
                                if (person.License > 0)
                                {
                                    element.AddText(person.License.ToString(),
                                                    StringAlignment.Far,
                                                    lyout[3][0],
                                                    lyout[3][1]);
                                }
                                else
                                {
                                    element.AddText("",
                                                    StringAlignment.Far,
                                                    lyout[3][0],
                                                    lyout[3][1]);
                                }
                            }

                            // A trailing "*" marks a person who has more than one card. Every list
                            // uses this marker except the by-starts list.
                            if (person.HasMultipleCards())
                            {
                                element.AddText(person.CardNo.ToString() + "*",
                                                StringAlignment.Far,
                                                lyout[4][0],
                                                lyout[4][1]);
                            }
                            else
                            {
                                element.AddText(person.CardNo.ToString(),
                                                StringAlignment.Far,
                                                lyout[4][0],
                                                lyout[4][1]);
                            }

                            // Loan letter, or the empty string when the person has no loan card,
                            // placed with near alignment.
                            element.AddText(loanCard,
                                            StringAlignment.Near,
                                            lyout[5][0],
                                            lyout[5][1]);

                            // No alignment is passed for the name, so the element's default
                            // applies.
                            element.AddText(person.Name, lyout[6][0], lyout[6][1]);

                            // With a course number, the club ends two positions before column 7's
                            // end and the course number runs from there to 100. Example: if column
                            // 7 spans 70 to 95, the club fills 70 to 93 and the course number
                            // fills 93 to 100.
                            if (courseNumber != "")
                            {
                                element.AddText(person.Club, lyout[7][0], lyout[7][1] - 2);
                                element.AddText(courseNumber, lyout[7][1] - 2, 100);
                            }
                            else
                            {
                                element.AddText(person.Club, lyout[7][0], lyout[7][1]);
                            }

                            break;

                        // HTML output here is one plain text line, not table cells. Each enabled
                        // column is padded by a composite format item of the layout width and
                        // followed by one space.
                        case PrintMedias.EHtml:

                            string license = "";

                            // A license of zero or less becomes an empty string, so the padded
                            // field is all spaces.
                            if (person.License > 0)
                                license = person.License.ToString();


                            string ss = "";
                            string format = "";

                            Dictionary<int, int[]> formatLayout = printLayouts[
                                "EStartListByCategoryHtml_" + language];

                            // Index 0 above zero switches the column on, and index 1 becomes the
                            // alignment in the format item. Example: width 4 gives "{0,4} ", so
                            // competitor number 17 becomes two spaces, "17" and a trailing space.
                            // A negative width pads on the right instead.
                            if (formatLayout[1][0] > 0)
                            {
                                format = "{0," + formatLayout[1][1].ToString() + "} ";

                                ss += string.Format(format,
                                        person.CompNo.ToString());
                            }

                            if (formatLayout[2][0] > 0)
                            {
                                // Every day slot uses column 2's width, so each day takes that
                                // width plus one character, including the trailing space from the
                                // format.
                                format = "{0," + (formatLayout[2][1]).ToString() + "} ";

                                // Same rule as the printer row: a time only when the day's
                                // category matches, underscores otherwise, and blanks for days
                                // without a category. Here each slot is padded with the column 2
                                // format instead of being joined by two spaces.
                                if (Days > 1)
                                {
                                    string dayStarts = "";

                                    for (int i = 1; i <= Days; i++)
                                    {
                                        if (CategorysDays.ContainsKey(i))
                                        {
                                            Category category = CategorysDays[i];

                                            int k = i;

                                            if (printSeconds)
                                            {
                                                string st = EmptyTime(true);

                                                if (person.StartTimesOfDays != null &&
                                                        person.StartTimesOfDays.ContainsKey(k)
                                                        &&
                                                        person.CategoriesOfDays != null &&
                                                        person.CategoriesOfDays.ContainsKey(k) &&
                                                        person.CategoriesOfDays[k] == category.Id)
                                                {

                                                    st = FormatStartTime(true,
                                                        person.StartTimesOfDays[k]);
                                                }

                                                dayStarts += string.Format(format, st);

                                            }
                                            else
                                            {
                                                string st = EmptyTime(false);
                                                
                                                if (person.StartTimesOfDays != null &&
                                                    person.StartTimesOfDays.ContainsKey(k)
                                                    &&
                                                    person.CategoriesOfDays != null &&
                                                    person.CategoriesOfDays.ContainsKey(k) &&
                                                    person.CategoriesOfDays[k] == category.Id)
                                                {

                                                    st = FormatStartTime(false,
                                                        person.StartTimesOfDays[k]);
                                                }

                                                dayStarts += string.Format(format, st);
                                            }
                                        }
                                        else
                                        {
                                            if (printSeconds)
                                            {
                                                // The blank has the eight-character width of a
                                                // seconds placeholder before padding, which keeps
                                                // columns lined up with the days that have a
                                                // category.
                                                dayStarts += string.Format(format, "        ");
                                            }
                                            else
                                            {
                                                dayStarts += string.Format(format, "     ");
                                            }
                                        }
                                    }
                                    ss += dayStarts;
                                }
                                else
                                {

                                    // Single-day row: one start time padded to the column 2 width.
                                    ss += string.Format(format,
                                        FormatStartTime(printSeconds,
                                                        person.StartTime));
                                }
                            }

                            if (formatLayout[3][0] > 0)
                            {
                                format = "{0," + formatLayout[3][1].ToString() + "} ";

                                ss += string.Format(format, license);
                            }

                            // Card column with the same multiple-card "*" marker as the printer
                            // row.
                            if (formatLayout[4][0] > 0)
                            {
                                format = "{0," + formatLayout[4][1].ToString() + "} ";

                                if (person.HasMultipleCards())
                                {
                                    ss += string.Format(format,
                                            person.CardNo.ToString() + "*");
                                }
                                else
                                {
                                    ss += string.Format(format,
                                            person.CardNo.ToString());
                                }
                            }

                            if (formatLayout[5][0] > 0)
                            {
                                format = "{0," + (formatLayout[5][1]).ToString() + "} ";
                                ss += string.Format(format, loanCard);
                            }

                            if (formatLayout[6][0] > 0)
                            {
                                format = "{0," + (formatLayout[6][1]).ToString() + "} ";
                                ss += string.Format(format, person.Name);
                            }

                            if (formatLayout[7][0] > 0)
                            {
                                ss += string.Format(format, person.Club);
                            }

                            // A non-empty course number is appended after one space, with no
                            // padding.
                            if (courseNumber != "")
                            {
                                ss = ss + " " + courseNumber;
                            }

                            // Each row ends with the application's newline, so successive rows
                            // stack as lines.
                            ss += Utilities.NewLine();

                            // The element receives the encoded line across the full width from 0
                            // to 100, while the caller gets back the line before encoding.
                            element.AddText(WebUtility.HtmlEncode(ss), 0, 100);

                            printHtml = ss;
                            break;
                    }
                    break;
                // By-starts list: start time first, no license, and no multiday handling.
                case PrintTypes.EStartListByStarts:

                    switch (printMedia)
                    {
                        case PrintMedias.EPrinter:

                            // Columns: 1 start time, 2 category, 3 competitor number, 4 card, 5
                            // loan letter, 6 name, 7 club. The card is printed without the
                            // multiple-card marker.
                            Dictionary<int, int[]> layout = printLayouts[
                                    "EStartListByStartsPrinter_" + language];

                            element.AddText(FormatStartTime(printSeconds,
                                                            person.StartTime), layout[1][0], layout[1][1]);

                            element.AddText(categoryName, layout[2][0], layout[2][1]);

                            element.AddText(person.CompNo.ToString(),
                                    StringAlignment.Far,
                                    layout[3][0],
                                    layout[3][1]);

                            element.AddText(person.CardNo.ToString(),
                                    StringAlignment.Far,
                                    layout[4][0],
                                    layout[4][1]);

                            element.AddText(loanCard,
                                    StringAlignment.Near,
                                    layout[5][0],
                                    layout[5][1]);

                            // The course marker is added only when the map exists, the course id
                            // is positive and the id is listed. The map value must contain a
                            // space; otherwise IndexOf returns -1 and Substring throws
                            // ArgumentOutOfRangeException. Example: the value "A2 long" gives
                            // "A2", so the name is printed followed by a space and "A2".
                            if (spreadCourses != null && person.CourseId > 0
                                && spreadCourses.ContainsKey(person.CourseId))
                            {
                                string x = spreadCourses[person.CourseId];

                                string y = x.Substring(0, x.IndexOf(" "));
                                element.AddText(person.Name + " " + y, layout[6][0], layout[6][1]);
                            }
                            else
                            {
                                element.AddText(person.Name, layout[6][0], layout[6][1]);
                            }

                            element.AddText(person.Club, layout[7][0], layout[7][1]);
                            break;

                        case PrintMedias.EHtml:

                            // HTML version of the by-starts row, built as one padded text line in
                            // the same way as the by-category HTML row.
                            string stt = "";
                            string form = "";

                            Dictionary<int, int[]> lyout = printLayouts[
                                "EStartListByStartsHtml_" + language];

                            // Each column is written only when index 0 of its layout entry is
                            // above zero; disabled columns leave no space at all.
                            if (lyout[1][0] > 0)
                            {

                                form = "{0," + lyout[1][1].ToString() + "} ";

                                stt += string.Format(form,
                                            FormatStartTime(printSeconds,
                                                    person.StartTime));
                            }

                            if (lyout[2][0] > 0)
                            {
                                form = "{0," + lyout[2][1].ToString() + "} ";
                                stt += string.Format(form, categoryName);
                            }

                            if (lyout[3][0] > 0)
                            {
                                form = "{0," + lyout[3][1].ToString() + "} ";
                                stt += string.Format(form,
                                            person.CompNo.ToString());
                            }

                            if (lyout[4][0] > 0)
                            {
                                form = "{0," + lyout[4][1].ToString() + "} ";
                                stt += string.Format(form,
                                            person.CardNo.ToString());
                            }

                            if (lyout[5][0] > 0)
                            {
                                form = "{0," + lyout[5][1].ToString() + "} ";
                                stt += string.Format(form, loanCard);
                            }

                            if (lyout[6][0] > 0)
                            {
                                form = "{0," + lyout[6][1].ToString() + "} ";
                                // Same course-marker rule and space requirement as the printer
                                // row.
                                if (spreadCourses != null && person.CourseId > 0
                                    && spreadCourses.ContainsKey(person.CourseId))
                                {
                                    string x = spreadCourses[person.CourseId];

                                    string y = x.Substring(0, x.IndexOf(" "));
                                    stt += string.Format(form, person.Name + " " + y);
                                }
                                else
                                {
                                    stt += string.Format(form, person.Name);
                                }
                            }

                            if (lyout[7][0] > 0)
                            {
                                stt += string.Format(form, person.Club);
                            }

                            stt += Utilities.NewLine();

                            element.AddText(WebUtility.HtmlEncode(stt), 0, 100);

                            // The unencoded line is returned, while the element holds its encoded
                            // copy.
                            printHtml = stt;
                            break;
                    }
                    break;

                // By-clubs start list: category first and no club column.
                case PrintTypes.EStartListByClubs:

                    switch (printMedia)
                    {
                        case PrintMedias.EPrinter:

                            // Columns: 1 category, 2 start time or day times, 3 competitor number,
                            // 4 license, 5 card, 6 loan letter, 7 name.
                            Dictionary<int, int[]> layout = printLayouts[
                                    "EStartListByClubsPrinter_" + language];

                            // An asterisk after the category marks a person with different
                            // categories. It is appended to the categoryName field itself.
                            if (person.HasDifferentCategories)
                            {
                                categoryName += "*";
                            }

                            element.AddText(categoryName, layout[1][0], layout[1][1]);

                            // Unlike the by-category list, this prints every day's start time
                            // whenever the person has one, without checking that day's category.
                            // Days without a time get the underscore placeholder, and
                            // CategorysDays is not consulted.
                            if (Days > 1)
                            {
                                string dayStarts = "";
                                // Each slot is followed by two spaces, and Trim then removes the
                                // final separator. Example with two days whose times format as T1
                                // and T2: "T1  T2  " becomes "T1  T2".
                                for (int i = 1; i <= Days; i++)
                                {
                                    if (printSeconds)
                                    {
                                        string st = EmptyTime(true);

                                        if (person.StartTimesOfDays != null &&
                                            person.StartTimesOfDays.ContainsKey(i))
                                        {
                                            st = FormatStartTime(true, person.StartTimesOfDays[i]);
                                        }

                                        dayStarts += st + "  ";
                                    }
                                    else
                                    {
                                        string st = EmptyTime(false);

                                        if (person.StartTimesOfDays != null &&
                                            person.StartTimesOfDays.ContainsKey(i))
                                        {
                                            st = FormatStartTime(false,
                                                    person.StartTimesOfDays[i]);
                                        }

                                        dayStarts += st + "  ";
                                    }
                                }

                                element.AddText(dayStarts.Trim(), layout[2][0], layout[2][1]);
                            }
                            else
                            {
                                if (Relay)
                                {
                                    element.AddText("", layout[2][0], layout[2][1]);
                                }

                                element.AddText(FormatStartTime(printSeconds, 
                                                                person.StartTime),
                                                                layout[2][0], layout[2][1]);
                            }

                            // Relay rows leave the competitor number column empty; other rows
                            // right-align the number.
                            if (Relay)
                            {
                                element.AddText("",
                                                StringAlignment.Far,
                                                layout[3][0],
                                                layout[3][1]);
                            }
                            else
                            {
                                element.AddText(person.CompNo.ToString(),
                                                StringAlignment.Far,
                                                layout[3][0],
                                                layout[3][1]);
                            }

                            // License goes in column 4 here, with an empty entry when it is zero
                            // or less.
                            if (person.License > 0)
                            {
                                element.AddText(person.License.ToString(),
                                                StringAlignment.Far,
                                                layout[4][0],
                                                layout[4][1]);
                            }
                            else
                            {
                                element.AddText("",
                                                StringAlignment.Far,
                                                layout[4][0],
                                                layout[4][1]);
                            }

                            if (person.HasMultipleCards())
                            {
                                element.AddText(person.CardNo.ToString() + "*",
                                                StringAlignment.Far,
                                                layout[5][0],
                                                layout[5][1]);
                            }
                            else
                            {
                                element.AddText(person.CardNo.ToString(),
                                                StringAlignment.Far,
                                                layout[5][0],
                                                layout[5][1]);
                            }

                            // Loan letter and name get no alignment argument, so the element's
                            // default applies.
                            element.AddText(loanCard, layout[6][0], layout[6][1]);
                            element.AddText(person.Name, layout[7][0], layout[7][1]);

                            break;

                        // HTML version of the by-clubs row, as one padded text line.
                        case PrintMedias.EHtml:

                            string stt = "";
                            string license = "";
                            if (person.License > 0)
                                license = person.License.ToString();

                            string format = "";

                            Dictionary<int, int[]>
                                formatLayout = printLayouts[
                                "EStartListByClubsHtml_" + language];

                            // The asterisk is added only when column 1 is enabled.
                            if (formatLayout[1][0] > 0)
                            {
                                format = "{0," + formatLayout[1][1].ToString() + "} ";

                                if (person.HasDifferentCategories)
                                {
                                    categoryName += "*";
                                }

                                stt += string.Format(format, categoryName);
                            }

                            if (formatLayout[2][0] > 0)
                            {
                                format = "{0," + formatLayout[2][1].ToString() + "} ";

                                // Each day's slot is padded to the column 2 width, and a missing
                                // time gives the underscore placeholder. There is no category
                                // check and no blank-slot case here.
                                if (Days > 1)
                                {
                                    string dayStarts = "";
                                    for (int i = 1; i <= Days; i++)
                                    {
                                        if (printSeconds)
                                        {
                                            string st = EmptyTime(true);

                                            if (person.StartTimesOfDays != null &&
                                                person.StartTimesOfDays.ContainsKey(i))
                                            {
                                                st = FormatStartTime(true,
                                                        person.StartTimesOfDays[i]);
                                            }
                                            dayStarts += string.Format(format, st);
                                        }
                                        else
                                        {
                                            string st = EmptyTime(false);
                                            if (person.StartTimesOfDays != null &&
                                                person.StartTimesOfDays.ContainsKey(i))
                                            {
                                                st = FormatStartTime(false,
                                                        person.StartTimesOfDays[i]);
                                            }
                                            dayStarts += string.Format(format, st);

                                        }
                                    }
                                    stt += dayStarts;
                                }
                                else
                                {
                                    stt += string.Format(format,
                                                FormatStartTime(printSeconds,
                                                        person.StartTime));
                                }
                            }

                            // Unlike the printer row, the HTML row shows the competitor number for
                            // relays too.
                            if (formatLayout[3][0] > 0)
                            {
                                format = "{0," + formatLayout[3][1].ToString() + "} ";
                                stt += string.Format(format,
                                            person.CompNo.ToString());
                            }

                            if (formatLayout[4][0] > 0)
                            {
                                format = "{0," + formatLayout[4][1].ToString() + "} ";
                                stt += string.Format(format, license);
                            }

                            if (formatLayout[5][0] > 0)
                            {
                                format = "{0," + (formatLayout[5][1]).ToString() + "} ";

                                if (person.HasMultipleCards())
                                {
                                    stt += string.Format(format,
                                            person.CardNo.ToString() + "*");
                                }
                                else
                                {
                                    stt += string.Format(format,
                                            person.CardNo.ToString());
                                }
                            }

                            if (formatLayout[6][0] > 0)
                            {
                                format = "{0," + (formatLayout[6][1]).ToString() + "} ";
                                stt += string.Format(format, loanCard);
                            }

                            if (formatLayout[7][0] > 0)
                            {
                                stt += string.Format(format, person.Name);
                            }

                            stt += Utilities.NewLine();

                            // Encoded for the element, while the raw line is returned.
                            element.AddText(WebUtility.HtmlEncode(stt), 0, 100);

                            printHtml = stt;
                            break;
                    }
                    break;

                // Competitors list grouped by club. It shows the birth year and the fee instead of
                // start times.
                case PrintTypes.ECompetitorsByClubs:

                    switch (printMedia)
                    {
                        case PrintMedias.EPrinter:

                            // Columns: 1 category, 2 license, 3 name, 4 birth year, 5 card, 6 loan
                            // letter, 7 fee.
                            Dictionary<int, int[]> layout = printLayouts[
                                    "ECompetitorsByClubsPrinter_" + language];

                            if (person.HasDifferentCategories)
                            {
                                categoryName += "*";
                            }

                            // A non-empty Days string on the person is shown in brackets after the
                            // category. Example: category "C1" with Days "1,2" gives "C1  [1,2]".
                            // Days must not be null here.
                            if (person.Days.Length > 0)
                            {
                                element.AddText(categoryName + "  [" + person.Days + "]",
                                                        layout[1][0], layout[1][1]);
                            }
                            else
                            {
                                element.AddText(categoryName, layout[1][0], layout[1][1]);
                            }

                            if (person.License > 0)
                            {
                                element.AddText(person.License.ToString(),
                                        StringAlignment.Far,
                                        layout[2][0],
                                        layout[2][1]);
                            }
                            else
                            {
                                element.AddText("",
                                        StringAlignment.Far,
                                        layout[2][0],
                                        layout[2][1]);
                            }

                            element.AddText(person.Name, layout[3][0], layout[3][1]);

                            // When the birth year is not above zero, nothing is added to column 4.
                            // The license, by contrast, always gets an entry.
                            if (person.BirthYear > 0)
                            {
                                element.AddText(person.BirthYear.ToString(),
                                        StringAlignment.Far,
                                        layout[4][0],
                                        layout[4][1]);
                            }

                            if (person.HasMultipleCards())
                            {
                                element.AddText(person.CardNo.ToString() + "*",
                                        StringAlignment.Far,
                                        layout[5][0],
                                        layout[5][1]);
                            }
                            else
                            {
                                element.AddText(person.CardNo.ToString(),
                             StringAlignment.Far,
                             layout[5][0],
                             layout[5][1]);
                            }

                            element.AddText(loanCard, layout[6][0], layout[6][1]);
                            // Fee is right-aligned and printed with double.ToString.
                            element.AddText(fee.ToString(),
                                            StringAlignment.Far,
                                            layout[7][0],
                                            layout[7][1]);

                            break;

                        // HTML version of the competitors-by-clubs row. License and birth year
                        // become empty strings when not above zero, so their fields pad to spaces.
                        case PrintMedias.EHtml:

                            string license = "";
                            if (person.License > 0)
                                license = person.License.ToString();

                            string birthYear = "";
                            if (person.BirthYear > 0)
                                birthYear = person.BirthYear.ToString();

                            string cces = "";
                            string format = "";

                            Dictionary<int, int[]>
                                formatLayout = printLayouts[
                                "ECompetitorsByClubsHtml_" + language];

                            // As in the by-clubs HTML row, the asterisk is added only when column
                            // 1 is enabled.
                            if (formatLayout[1][0] > 0)
                            {
                                format = "{0," + formatLayout[1][1].ToString() + "} ";

                                if (person.HasDifferentCategories)
                                {
                                    categoryName += "*";
                                }

                                cces += string.Format(format, categoryName);
                            }

                            if (formatLayout[2][0] > 0)
                            {
                                format = "{0," + (formatLayout[2][1]).ToString() + "} ";
                                cces += string.Format(format, license);
                            }

                            if (formatLayout[3][0] > 0)
                            {
                                format = "{0," + (formatLayout[3][1]).ToString() + "} ";
                                cces += string.Format(format, person.Name);
                            }

                            if (formatLayout[4][0] > 0)
                            {
                                format = "{0," + formatLayout[4][1].ToString() + "} ";
                                cces += string.Format(format, birthYear);
                            }

                            if (formatLayout[5][0] > 0)
                            {
                                format = "{0," + formatLayout[5][1].ToString() + "} ";

                                if (person.HasMultipleCards())
                                {
                                    cces += string.Format(format,
                                            person.CardNo.ToString() + "*");
                                }
                                else
                                {
                                    cces += string.Format(format,
                                            person.CardNo.ToString());
                                }
                            }

                            if (formatLayout[6][0] > 0)
                            {
                                format = "{0," + (formatLayout[6][1]).ToString() + "} ";
                                cces += string.Format(format, loanCard);
                            }

                            if (formatLayout[7][0] > 0)
                            {
                                format = "{0," + (formatLayout[7][1]).ToString() + "} ";
                                cces += string.Format(format, fee.ToString());
                            }

                            // Column 8 is printed only when it is switched on and the person's
                            // Days string is non-empty; it is appended after the fee.
                            if (formatLayout[8][0] > 0 && person.Days.Length > 0)
                            {
                                format = "{0," + (formatLayout[6][1]).ToString() + "} ";
                                cces += string.Format(format, person.Days);
                            }

                            cces += Utilities.NewLine();

                            element.AddText(WebUtility.HtmlEncode(cces), 0, 100);

                            printHtml = cces;
                            break;
                    }
                    break;

                // Competitors list without a category or fee column.
                case PrintTypes.ECompetitorsByCategories:

                    switch (printMedia)
                    {
                        case PrintMedias.EPrinter:

                            // Columns: 1 license, 2 name, 3 birth year, 4 card, 5 loan letter, 6
                            // club.
                            Dictionary<int, int[]> layout = printLayouts[
                                    "ECompetitorsByCategoriesPrinter_" + language];

                            if (person.License > 0)
                            {
                                element.AddText(person.License.ToString(),
                                                            StringAlignment.Far,
                                                            layout[1][0], layout[1][1]);
                            }
                            else
                            {
                                element.AddText("",
                                                StringAlignment.Far,
                                                layout[1][0], layout[1][1]);
                            }

                            element.AddText(person.Name, layout[2][0], layout[2][1]);

                            // The birth year column is skipped entirely when the year is zero or
                            // less.
                            if (person.BirthYear > 0)
                            {
                                element.AddText(person.BirthYear.ToString(),
                                        StringAlignment.Far,
                                        layout[3][0],
                                        layout[3][1]);
                            }

                            if (person.HasMultipleCards())
                            {
                                element.AddText(person.CardNo.ToString() + "*",
                                        StringAlignment.Far,
                                        layout[4][0],
                                        layout[4][1]);
                            }
                            else
                            {
                                element.AddText(person.CardNo.ToString(),
                                        StringAlignment.Far,
                                        layout[4][0],
                                        layout[4][1]);
                            }

                            element.AddText(loanCard, layout[5][0], layout[5][1]);
                            element.AddText(person.Club, layout[6][0], layout[6][1]);

                            break;

                        // HTML version of the competitors-by-categories row, with license and
                        // birth year turned into empty strings when not above zero.
                        case PrintMedias.EHtml:

                            string license = "";
                            if (person.License > 0)
                                license = person.License.ToString();

                            string birthYear = "";
                            if (person.BirthYear > 0)
                                birthYear = person.BirthYear.ToString();

                            string cch = "";
                            string format = "";

                            Dictionary<int, int[]>
                                formatLayout = printLayouts[
                                "ECompetitorsByCategoriesHtml_" + language];


                            if (formatLayout[1][0] > 0)
                            {
                                format = "{0," + formatLayout[1][1].ToString() + "} ";
                                cch += string.Format(format, license);
                            }

                            if (formatLayout[2][0] > 0)
                            {
                                format = "{0," + formatLayout[2][1].ToString() + "} ";
                                cch += string.Format(format, person.Name);
                            }

                            if (formatLayout[3][0] > 0)
                            {
                                format = "{0," + (formatLayout[3][1]).ToString() + "} ";
                                cch += string.Format(format, birthYear);
                            }

                            if (formatLayout[4][0] > 0)
                            {
                                format = "{0," + (formatLayout[4][1]).ToString() + "} ";

                                if (person.HasMultipleCards())
                                {
                                    cch += string.Format(format,
                                            person.CardNo.ToString() + "*");
                                }
                                else
                                {
                                    cch += string.Format(format,
                                            person.CardNo.ToString());
                                }
                            }

                            if (formatLayout[5][0] > 0)
                            {
                                format = "{0," + (formatLayout[5][1]).ToString() + "} ";
                                cch += string.Format(format, loanCard);
                            }
                            if (formatLayout[6][0] > 0)
                            {
                                cch += string.Format(format, person.Club);
                            }

                            cch += Utilities.NewLine();

                            // Encoded for the element, while the raw line is returned.
                            element.AddText(WebUtility.HtmlEncode(cch), 0, 100);

                            printHtml = cch;
                            break;
                    }
                    break;
            }
            // Empty for printer media; for HTML media, the unencoded text line of the chosen list.
            return printHtml;
        }
    }
    /// <summary>
    /// Holds one cell's text together with its position, column span and alignment. It writes the
    /// cell either as printer text or as an HTML table cell.
    /// </summary>
    public class ColumnPrinter : IPrintable
    {
        /// <summary>
        /// Used only for the HTML colspan attribute.
        /// </summary>
        private int colSpan;
        /// <summary>
        /// Start and end positions, used only for printer media.
        /// </summary>
        private int startPercentage;
        private int endPercentage;
        /// <summary>
        /// MultiColumnPrintObject.Print overwrites bold, highlight and pre with its own values
        /// before each column prints. Bold and highlight affect only printer output; pre affects
        /// only HTML output.
        /// </summary>
        public bool bold;
        public bool highlight;
        public bool pre;

        private string text;

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        private StringAlignment align;
        private PrintMedias printMedia;

        /// <summary>
        /// Read-only, so the media is fixed at construction. MultiColumnPrintObject reads it from
        /// the first column to decide whether to write row tags.
        /// </summary>
        public PrintMedias PrintMedia
        {
            get { return printMedia; }
        }

        public ColumnPrinter(string text, int startPercentage, int endPercentage, int colSpan, StringAlignment align, PrintMedias printMedia)
        {
            this.text = text;
            this.startPercentage = startPercentage;
            this.endPercentage = endPercentage;
            this.colSpan = colSpan;
            this.align = align;
            this.printMedia = printMedia;
        }

        /// <summary>
        /// Always empty; this class has no text-line form here.
        /// </summary>
        public string PrintText()
        {
            return "";
        }

        /// <summary>
        /// Raw, unencoded text, which MultiColumnPrintObject.Print() uses to build a plain line.
        /// </summary>
        public string Print()
        {
            return text;
        }

        /// <summary>
        /// Always returns the empty string; all output goes to element.
        /// </summary>
        public string Print(PrintElement element)
        {
            switch (printMedia)
            {
                case PrintMedias.EPrinter:
                    // The printer path uses the stored positions, alignment and style flags.
                    element.AddText(text, align, startPercentage, endPercentage, bold, highlight);
                    break;
                case PrintMedias.EHtml:

                    // In pre mode the encoded text is written bare, without a cell.
                    // MultiColumnPrintObject also leaves out the row tags in that mode.
                    if (pre)
                    {
                        element.AddText(WebUtility.HtmlEncode(text), 0, 100);
                    }
                    else
                    {
                        // Far alignment adds the "aright" class; any other alignment gives a plain
                        // cell. Example: text "a<b" with colspan 2 and Far alignment gives a td
                        // with colspan "2", class "aright" and content a&lt;b.
                        if (align == System.Drawing.StringAlignment.Far)
                        {
                            element.AddText("<td colspan=\"" + colSpan + "\" class=\"aright\">" + WebUtility.HtmlEncode(text) + "</td>", 0, 100);
                        }
                        else
                        {
                            element.AddText("<td colspan=\"" + colSpan + "\">" + WebUtility.HtmlEncode(text) + "</td>", 0, 100);
                        }
                    }
                    break;
            }
            return "";
        }
    }

    /// <summary>
    /// One row of card counts per category: the category name and four counts that the caller has
    /// already turned into strings.
    /// </summary>
    public class CardPrinter : IPrintable
    {
	    private PrintMedias media;
	    private string catName                       = "";
	    /// <summary>
	    /// The "0" defaults last only until the constructor runs, because it overwrites all five
	    /// values.
	    /// </summary>
	    private string ownCards						= "0";
	    private string loanCards						= "0";
	    private string missingCards					= "0";
	    private string totalCards						= "0";

        public CardPrinter(string catName, string ownCards, string loanCards,
			        string missingCards, string totalCards, PrintMedias media)
        {
            this.catName              = catName;
            this.ownCards             = ownCards;
            this.loanCards            = loanCards;
            this.missingCards         = missingCards;
            this.totalCards           = totalCards;
            this.media                = media;
        }

        public string	PrintText()
        {	
	        return "";
        }

        /// <summary>
        /// Always returns the empty string; the row is written only to element.
        /// </summary>
        public string Print(PrintElement element)
        {
            switch (media)
            {
                case PrintMedias.EPrinter:
                    // Five equal bands across 0 to 100, with the counts right-aligned.
                    element.AddText(catName, 0, 20);
                    element.AddText(ownCards.ToString(), StringAlignment.Far, 20, 40);
                    element.AddText(loanCards.ToString(), StringAlignment.Far, 40, 60);
                    element.AddText(missingCards.ToString(), StringAlignment.Far, 60, 80);
                    element.AddText(totalCards.ToString(), StringAlignment.Far, 80, 100);

                    break;
                // The five AddText calls together form one table row. The first call opens the tr
                // and the last one closes it, so no call may be skipped or moved.
                case PrintMedias.EHtml:
                    element.AddText("<tr>\r\n<td>" + WebUtility.HtmlEncode(catName) + "</td>", 0, 20);
                    element.AddText("<td class=\"aright\">" + WebUtility.HtmlEncode(ownCards.ToString()) + "</td>", 20, 40);
                    element.AddText("<td class=\"aright\">" + WebUtility.HtmlEncode(loanCards.ToString())+ "</td>", 40, 60);
                    element.AddText("<td class=\"aright\">" + WebUtility.HtmlEncode(missingCards.ToString()) + "</td>", 60, 80);
                    element.AddText("<td class=\"aright\">" + WebUtility.HtmlEncode(totalCards.ToString()) + "</td>\r\n</tr>", 80, 100);
                    break;
            }

	        return "";
        }
    }

    /// <summary>
    /// Prints either a header row or one control row, confined to the right half of the line from
    /// 50 to 100.
    /// </summary>
    public class CodesPrinter : IPrintable
    {
        Controlpoint cp;
        /// <summary>
        /// Running number printed in the first column of a control row.
        /// </summary>
        int order;
        /// <summary>
        /// Chosen by the constructor used; Print uses it to pick between the header and the control
        /// row.
        /// </summary>
        bool header;

        string header1;
        string header2;

        /// <summary>
        /// Control-row constructor. header stays false and the header texts stay null.
        /// </summary>
        public CodesPrinter(Controlpoint cp, int order)
        {
            this.cp = cp;
            this.order = order;
            header = false;
        }

        /// <summary>
        /// Header constructor. cp and order are stored, but Print does not read them while header
        /// is true.
        /// </summary>
        public CodesPrinter(Controlpoint cp, int order, string col1, string col2)
        {
            this.cp = cp;
            this.order = order;
            header = true;

            header1 = col1;
            header2 = col2;
        }

        public string PrintText()
        {
            return "";
        }

        public string Print(PrintElement element)
        {
            if (header)
            {
                // An empty first column keeps the header texts lined up with the code and punch
                // columns of control rows.
                element.AddText("", 50, 56);

                element.AddText(header1, 56, 76);

                element.AddText(header2, 76, 100);
            }
            else
            {
                element.AddText(order.ToString(), 50, 56);
                element.AddText(cp.Controlcode.ToString(), 56, 76);

                // Punch codes are joined with a space after each one, including a trailing space.
                // Example: codes 31 and 131 give "31 131 ". An empty list prints an empty string.
                string t = "";
                for (int i = 0; i < cp.Punchcodes.Count; i++)
                {
                    t = t + cp.Punchcodes[i].ToString() + " ";
                }

                element.AddText(t, 76, 100);
            }

            return "";
        }
    }

    /// <summary>
    /// Groups ColumnPrinter cells into one row. It pushes its own bold, highlight and pre flags
    /// into every column before printing them.
    /// </summary>
    public class MultiColumnPrintObject : IPrintable
    {
        /// <summary>
        /// hightlight and bold stay false unless a subclass sets them; pre is set only by the
        /// second constructor.
        /// </summary>
        protected bool hightlight;
        protected bool bold;
        protected bool pre;

        /// <summary>
        /// The caller's array is stored as given. Both Print overloads expect it to be non-null.
        /// </summary>
        private ColumnPrinter[] columns;

        public MultiColumnPrintObject(ColumnPrinter[] columns)
        {
            this.columns = columns;
        }

        public MultiColumnPrintObject(ColumnPrinter[] columns, bool pre)
        {
            this.columns = columns;
            this.pre = pre;
        }

        /// <summary>
        /// Sets column to null, instead of throwing, for a null array or an index outside 0 to
        /// Length - 1.
        /// </summary>
        public void GetColumn(ref ColumnPrinter column, int index)
        {
            column = null;

            if (columns != null && index >= 0 && index < columns.Length)
            {
                column = columns[index];
            }
        }

        /// <summary>
        /// Row count passed to SetRows at the start of Print.
        /// </summary>
        private int samePageRows = 1;

        public void IncreaseSamePageCount()
        {
            samePageRows++;
        }

        /// <summary>
        /// Adds count in a single step.
        /// </summary>
        public void IncreaseSamePageCount(int count)
        {
            samePageRows += count;
        }

        public string PrintText()
        {
            return "";
        }

        /// <summary>
        /// The first column's media alone decides the row markup. When it is HTML and pre is off, a
        /// tr opens before column 0 and closes after the last column. With an empty array only
        /// SetRows runs.
        /// </summary>
        public string Print(PrintElement element)
        {
            element.SetRows(samePageRows);

            for (int i = 0; i < columns.Length; ++i)
            {
                if (i == 0)
                {
                    if (columns[0].PrintMedia == PrintMedias.EHtml && pre == false)
                    {
                        element.AddText("<tr>\r\n",0,100);
                    }
                }

                // These assignments overwrite any flags set on the column itself, so styling set
                // on a single column does not survive printing through this row.
                columns[i].bold = bold;
                columns[i].highlight = hightlight;
                columns[i].pre = pre;

                // The column's empty return value is ignored; it writes only into element.
                columns[i].Print(element);

                if (i == columns.Length - 1)
                {
                    if (columns[0].PrintMedia == PrintMedias.EHtml && pre == false)
                    {
                        element.AddText("\r\n</tr>", 0, 100);
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Plain-text form: each column's raw text followed by one space, wrapped in b tags when
        /// bold is set. Example: texts "A" and "B" give "A B ", or "&lt;b&gt;A B &lt;/b&gt;" when
        /// bold. The text is not encoded here.
        /// </summary>
        public string Print()
        {
            string str = "";
            foreach (var item in columns)
            {
                str += item.Print() + " ";
            }

            if (bold)
            {
                return "<b>" + str + "</b>";
            }
            return str;
        }
    }

    /// <summary>
    /// Sets bold and highlight for the whole row through the protected fields. pre stays false, so
    /// HTML rows are wrapped in tr tags.
    /// </summary>
    public class StyleMultiColumnPrintObject : MultiColumnPrintObject
    {
        public StyleMultiColumnPrintObject(ColumnPrinter[] columns, bool boldLine, bool highlightLine)
            : base(columns)
        {
            this.bold = boldLine;
            this.hightlight = highlightLine;
        }
    }
}
