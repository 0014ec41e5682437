/*
 * Builds one row of an event list for a single competitor, with the columns chosen by list type
 * and output medium. A caller constructs the printer with the competitor, a category name, a
 * loan-card letter, a fee, layout tables and a language. For multi-day or relay lists it then sets
 * Days, CategorysDays or Relay, and calls Print with a PrintElement. For printer output each value
 * is placed between start and end percentages read from a layout table. For text output the values
 * are padded to fixed widths, HTML-encoded, added to the element as one full-width line and also
 * returned. Layout tables are looked up by list type, medium and language, so a missing
 * combination throws KeyNotFoundException.
 */
namespace ObriRio.PrintingEngine
{
    using System.Collections.Generic;
    using System.Net;
    using ObriRio.DataAccessLayer;
    using ObriRio.UtilityClasses;
    using System.Drawing;

    /// <summary>
    /// One competitor's row settings. Only the second constructor accepts a null person, and only
    /// the start-time list branches of Print handle one; there it stands for a row built from the
    /// category name alone.
    /// </summary>
    public class PersonPrinter : IPrintable
    {
        /// <summary>
        /// Competitor for the row. Print writes "Vacant" into its Name when the name is empty, so
        /// the change is made on the object passed in.
        /// </summary>
        private Person person;

        /// <summary>
        /// Text for the category column. In the start-time list with no person, it holds two
        /// comma-separated parts instead. The club branches append "*" to this field itself.
        /// </summary>
        private string categoryName;
        /// <summary>
        /// Loan-card letter for the loan column. It is set once by the constructor and left empty
        /// when the competitor has no loan card on any day.
        /// </summary>
        private string loanCard = "";
        private double fee;
        private PrintTypes printType;
        private PrintMedias printMedia;
        /// <summary>
        /// Row count handed to PrintElement.SetRows at the start of each Print. It starts at 1 and
        /// grows by one per IncreaseSamePageCount call.
        /// </summary>
        private int samePageRows = 1;
        /// <summary>
        /// Column tables keyed by list type, medium and language, for example
        /// "EStartListByCategoryPrinter_" followed by the language. Each inner table maps a column
        /// number, starting at 1, to an int pair. For printer output the pair is the column's start
        /// and end percentage of the line width. For text output the first value enables the column
        /// when greater than zero and the second is its padding width.
        /// </summary>
        private Dictionary<string, Dictionary<int, int[]>> printLayouts;
        private string language;
        /// <summary>
        /// Whether start times and empty-time placeholders include seconds; it also sets the width
        /// of blank day entries.
        /// </summary>
        private bool printSeconds;
        /// <summary>
        /// Course number shown after the club in the category start list; an empty string leaves it
        /// out.
        /// </summary>
        private string courseNumber;
        /// <summary>
        /// Maps a course id to spread course text. Only the second constructor sets it; when it is
        /// null, the start-time list prints names without a suffix.
        /// </summary>
        private Dictionary<int, string> spreadCourses;

        /// <summary>
        /// Calls HasLoancardInAnyDay on p without a null check, so this overload needs a
        /// competitor. spreadCourses stays null here.
        /// </summary>
        public PersonPrinter(Person p, string categoryName, PrintTypes printType, PrintMedias printMedia, double fee, string loanLetter, Dictionary<string, Dictionary<int, int[]>> printLayouts, string language, bool printSeconds, string courseNumber)
        {
            this.person = p;
            this.categoryName = categoryName;
            this.fee = fee;
            this.printType = printType;
            this.printMedia = printMedia;

            // The loan letter is kept only when the competitor borrows a card on some day;
            // otherwise the loan column prints empty.
            if (p.HasLoancardInAnyDay())
                this.loanCard = loanLetter;

            this.printLayouts = printLayouts;
            this.language = language;
            this.printSeconds = printSeconds;
            this.courseNumber = courseNumber;
            // Defaults to a single day with no per-day categories, so Print uses the single
            // StartTime until a caller raises Days.
            this.CategorysDays = new Dictionary<int, Category>();
            this.Days = 1;
        }

        /// <summary>
        /// Same as the first constructor, but it tolerates a null person for start-time list rows
        /// built from the category name, and it stores the spread course table.
        /// </summary>
        public PersonPrinter(Person p, string categoryName, PrintTypes printType, PrintMedias printMedia, double fee, string loanLetter, Dictionary<string, Dictionary<int, int[]>> printLayouts, string language, bool printSeconds, string courseNumber, Dictionary<int, string> spreadCourses)
        {
            this.person = p;
            this.categoryName = categoryName;
            this.fee = fee;
            this.printType = printType;
            this.printMedia = printMedia;

            if (p != null && p.HasLoancardInAnyDay())
                this.loanCard = loanLetter;

            this.printLayouts = printLayouts;
            this.language = language;
            this.printSeconds = printSeconds;
            this.courseNumber = courseNumber;
            this.spreadCourses = spreadCourses;
            this.CategorysDays = new Dictionary<int, Category>();
            this.Days = 1;
        }       

        /// <summary>
        /// List kinds that Print switches on. Each one selects its own layout table name prefix and
        /// column order.
        /// </summary>
        public enum PrintTypes
        {
            EStartListByStarts,
            EStartListByCategory,
            EStartListByClubs,
            ECompetitorsByClubs,
            ECompetitorsByCategories
        }

        private string FormatStartTime(bool printSeconds, System.TimeSpan? time)
        {
            return Utilities.FormatStartTime(printSeconds, time);
        }

        /// <summary>
        /// Placeholder for a missing start time: underscore pairs around the shared time delimiter.
        /// With a one-character delimiter such as ":" it gives "__:__:__" (8 characters) with
        /// seconds or "__:__" (5) without. The blank day widths in Print match these lengths.
        /// </summary>
        private string EmptyTime(bool seconds)
        {
            if (seconds)
                return string.Format("__{0}__{0}__", Utilities.GetTimeDelimiter());
            else
                return string.Format("__{0}__", Utilities.GetTimeDelimiter());
        }

        /// <summary>
        /// Number of competition days. Above 1, the start-list branches print one entry per day
        /// from StartTimesOfDays instead of the single StartTime.
        /// </summary>
        public int Days { get; set; }

        /// <summary>
        /// When set, the club start list leaves the competitor number column empty and adds an
        /// empty entry to the time column.
        /// </summary>
        public bool Relay { get; set; }

        /// <summary>
        /// Day number, counted from 1, mapped to the category this row is listed under on that day.
        /// The category start list prints a day's time only when the competitor's category for that
        /// day has the same Id; days missing from the map print as blanks.
        /// </summary>
        public Dictionary<int, Category> CategorysDays { get; set; }

        public void IncreaseSamePageCount()
        {
            this.samePageRows++;
        }

        /// <summary>
        /// Renders into a fresh PrintElement and returns only the text line. For printer media the
        /// result is an empty string.
        /// </summary>
        public string PrintText()
        {
            return this.Print(new PrintElement());
        }

        /// <summary>
        /// Adds this row's columns to the element for the current list type and medium. It returns
        /// the encoded text line for HTML media and an empty string for printer media, for an
        /// unmatched medium or for an unknown list type.
        /// </summary>
        public string Print(PrintElement element)
        {
            // The empty name is replaced before any branch reads it, so vacant places print as
            // "Vacant" in every list.
            if (this.person != null)
            {
                if (this.person.Name == "")
                    this.person.Name = "Vacant";
            }
            // Set before any column is added, whatever list type follows.
            element.SetRows(this.samePageRows);

            string html = "";
            switch (this.printType)
            {
                case PrintTypes.EStartListByCategory:
                    switch (this.printMedia)
                    {
                        case PrintMedias.EPrinter:
                            // Printer columns: 1 competitor number, 2 start time, 3 licence, 4
                            // card, 5 loan letter, 6 name, 7 club. This branch reads person
                            // without a null check.
                            Dictionary<int, int[]> colmns = this.printLayouts["EStartListByCategoryPrinter_" + this.language];

                            element.AddText(this.person.CompNo.ToString(), StringAlignment.Far, colmns[1][0], colmns[1][1]);

                            // Builds one string with an entry per day, joined by two spaces, and
                            // prints it across columns 2 and 3. Multi-day rows therefore show no
                            // licence.
                            if (this.Days > 1)// multi
                            {
                                string dayColumn = "";
                                // True until the first day is written, so the first entry gets no
                                // leading separator.
                                bool addnull = true;
                                
                                // Every day from 1 to Days adds an entry, even a blank one, so
                                // each day keeps its horizontal position when earlier days are
                                // empty.
                                for (int i = 1; i <= this.Days; i++)
                                {
                                    if (this.CategorysDays.ContainsKey(i))
                                    {
                                        Category dayC = this.CategorysDays[i];
                                        int d = i;
                                        if (printSeconds)
                                        {

                                            string times = this.EmptyTime(true);
                                            // Shows the time only when the competitor has a time
                                            // for this day and is entered in this day's category.
                                            // Otherwise the underscore placeholder marks a day of
                                            // this category without a time for this competitor.
                                            if (this.person.StartTimesOfDays != null && this.person.StartTimesOfDays.ContainsKey(d) && person.CategoriesOfDays != null && person.CategoriesOfDays.ContainsKey(d) && person.CategoriesOfDays[d] == dayC.Id)
                                            {
                                                times = this.FormatStartTime(true, this.person.StartTimesOfDays[d]);
                                            }
                                            if (addnull)
                                            {
                                                addnull = false;
                                                dayColumn = times;
                                            }
                                            else
                                            {
                                                dayColumn = dayColumn + "  " + times;
                                            }
                                        }
                                        else
                                        {
                                            string times = this.EmptyTime(false);

                                            if (this.person.StartTimesOfDays != null && this.person.StartTimesOfDays.ContainsKey(d) && person.CategoriesOfDays != null && this.person.CategoriesOfDays.ContainsKey(d) && person.CategoriesOfDays[d] == dayC.Id)
                                            {
                                                times = this.FormatStartTime(false, this.person.StartTimesOfDays[d]);
                                            }

                                            if (addnull)
                                            {
                                                addnull = false;
                                                dayColumn = times;
                                            }
                                            else
                                            {
                                                dayColumn = dayColumn + "  " + times;
                                            }
                                        }
                                    }
                                    else
                                    {                                        
                                        // A day on which the row's category does not run gets
                                        // spaces as wide as the placeholder (8 with seconds, 5
                                        // without), plus 2 for the separator after the first day.
                                        // Example with seconds, day 1 timed, day 2 blank, day 3
                                        // timed: 8 + 10 + 2 + 8 = 28 characters, the same as three
                                        // timed days (8 + 2 + 8 + 2 + 8).
                                        if (printSeconds)
                                        {
                                            if (addnull)
                                            {
                                                addnull = false;
                                                dayColumn = "        ";
                                            }
                                            else
                                            {
                                                dayColumn += "          ";
                                            }
                                        }
                                        else
                                        {
                                            if (addnull)
                                            {
                                                addnull = false;
                                                dayColumn = "     ";
                                            }
                                            else
                                            {
                                                dayColumn += "       ";
                                            }
                                        }
                                    }
                                }
                                
                                // Right-aligned from the start of column 2 to the end of column 3,
                                // so the joined day entries cover the licence column too.
                                element.AddText(dayColumn, StringAlignment.Far, colmns[2][0], colmns[3][1], true);
                            }
                            else
                            {
                                element.AddText(this.FormatStartTime(this.printSeconds, this.person.StartTime), StringAlignment.Far, colmns[2][0], colmns[2][1]);

                                // A licence of zero or below leaves the cell blank, but an entry
                                // is still added so the column stays in place.
                                if (person.License > 0)
                                {
                                    element.AddText(this.person.License.ToString(), StringAlignment.Far, colmns[3][0], colmns[3][1]);
                                }
                                else
                                {
                                    element.AddText("", StringAlignment.Far, colmns[3][0], colmns[3][1]);
                                }
                            }
                            
                            // A "*" after the card number marks a competitor for whom
                            // HasMultipleCards is true.
                            if (person.HasMultipleCards())
                                element.AddText(this.person.CardNo.ToString() + "*", StringAlignment.Far, colmns[4][0], colmns[4][1]);
                            else
                                element.AddText(this.person.CardNo.ToString(), StringAlignment.Far, colmns[4][0], colmns[4][1]);

                            element.AddText(this.loanCard, StringAlignment.Near, colmns[5][0], colmns[5][1]);
                            element.AddText(this.person.Name, colmns[6][0], colmns[6][1]);

                            // With a course number, the club column ends 2 percentage points early
                            // and the course number runs from there to the right edge at 100.
                            if (this.courseNumber != "")
                            {
                                element.AddText(this.person.Club, colmns[7][0], colmns[7][1] - 2);
                                element.AddText(this.courseNumber, colmns[7][1] - 2, 100);
                            }
                            else
                            {
                                element.AddText(this.person.Club, colmns[7][0], colmns[7][1]);
                            }
                            break;
                        case PrintMedias.EHtml:
                            // The licence text is prepared before the layout is read; zero or a
                            // negative licence gives an empty padded cell.
                            string licHtml = "";
                            if (person.License > 0)
                            {
                                licHtml = this.person.License.ToString();
                            }

                            string htmlCol1 = "";
                            string htmlFormat = "";
                            
                            // Text layout. An entry with [0] > 0 enables the column, and [1] is
                            // the width in a composite format item "{0,width} ". Positive widths
                            // right-align and negative ones left-align, followed by one space.
                            // Example: width 4 and competitor number 12 give "  12 ".
                            Dictionary<int, int[]> columnLayout = this.printLayouts["EStartListByCategoryHtml_" + this.language];
                            if (columnLayout[1][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[1][1].ToString() + "} ";
                                htmlCol1 += string.Format(htmlFormat, this.person.CompNo.ToString());
                            }

                            if (columnLayout[2][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[2][1].ToString() + "} ";
                                // Same per-day rules as the printer branch. Here each day's entry
                                // (time, placeholder or blank) is padded to column 2's width,
                                // which keeps days aligned without a separator.
                                if (this.Days > 1)// multi
                                {
                                    string dayColumn = "";
                                    for (int i = 1; i <= this.Days; i++)
                                    {
                                        if (this.CategorysDays.ContainsKey(i))// day category
                                        {
                                            Category dayC = this.CategorysDays[i];
                                            int d = i;
                                            if (printSeconds)
                                            {
                                                string times = this.EmptyTime(true);
                                                if (this.person.StartTimesOfDays != null &&
                                                    this.person.StartTimesOfDays.ContainsKey(d) &&
                                                    this.person.CategoriesOfDays != null &&
                                                    this.person.CategoriesOfDays.ContainsKey(d) &&
                                                    this.person.CategoriesOfDays[d] == dayC.Id)
                                                {
                                                    times = this.FormatStartTime(true, this.person.StartTimesOfDays[d]);
                                                }
                                                dayColumn += string.Format(htmlFormat, times);
                                            }
                                            else
                                            {
                                                string times = this.EmptyTime(false);
                                                if (this.person.StartTimesOfDays != null &&
                                                    this.person.StartTimesOfDays.ContainsKey(d) &&
                                                    this.person.CategoriesOfDays != null &&
                                                    this.person.CategoriesOfDays.ContainsKey(d) &&
                                                    this.person.CategoriesOfDays[d] == dayC.Id)
                                                {
                                                    times = this.FormatStartTime(false, this.person.StartTimesOfDays[d]);
                                                }
                                                dayColumn += string.Format(htmlFormat, times);
                                            }
                                        }
                                        else// competitor has not day category
                                        {
                                            // Blank of the placeholder width (8 with seconds, 5
                                            // without), then padded to the column width like the
                                            // other days.
                                            if (printSeconds)
                                            {
                                                dayColumn += string.Format(htmlFormat, "        ");
                                            }
                                            else
                                            {
                                                dayColumn += string.Format(htmlFormat, "     ");
                                            }
                                        }
                                    }
                                    // All day entries go in as one block. Days beyond the first
                                    // are not limited by column 2's width, so later columns move
                                    // right as Days grows.
                                    htmlCol1 += dayColumn;
                                }
                                else
                                {
                                    htmlCol1 += string.Format(htmlFormat, this.FormatStartTime(this.printSeconds, this.person.StartTime));
                                }
                            }

                            // The licence column follows the times. Unlike the multi-day printer
                            // row, it is still printed when Days is above 1.
                            if (columnLayout[3][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[3][1].ToString() + "} ";                             
                                htmlCol1 += string.Format(htmlFormat, licHtml);
                            }

                            if (columnLayout[4][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[4][1].ToString() + "} ";
                                if (person.HasMultipleCards())
                                {
                                    htmlCol1 += string.Format(htmlFormat, this.person.CardNo.ToString() + "*");
                                }
                                else
                                {
                                    htmlCol1 += string.Format(htmlFormat, this.person.CardNo.ToString());
                                }
                            }

                            if (columnLayout[5][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[5][1].ToString() + "} ";
                                htmlCol1 += string.Format(htmlFormat, this.loanCard);
                            }

                            if (columnLayout[6][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[6][1].ToString() + "} ";
                                htmlCol1 += string.Format(htmlFormat, this.person.Name);
                            }

                            // The club has no width of its own: it uses the format last set, which
                            // is column 6's when that column is enabled.
                            if (columnLayout[7][0] > 0)
                            {                                
                                htmlCol1 += string.Format(htmlFormat, this.person.Club);
                            }

                            // Appended after one space whatever the column flags are, so the
                            // course number sits after the last enabled column.
                            if (this.courseNumber != "")
                            {
                                htmlCol1 += " " + this.courseNumber;
                            }
                            // Padding happens before encoding, so widths count raw characters, and
                            // an encoded character such as "&" (written as "&amp;") lengthens the
                            // line. NewLine ends the row.
                            htmlCol1 = WebUtility.HtmlEncode(htmlCol1) + Utilities.NewLine();

                            // The whole line goes in as one full-width entry and is also returned
                            // to PrintText callers.
                            element.AddText(htmlCol1, 0, 100);
                            html = htmlCol1;
                            break;
                    }
                    break;
                case PrintTypes.EStartListByStarts:
                    switch (this.printMedia)
                    {
                        case PrintMedias.EPrinter:
                            // Printer columns: 1 start time, 2 category, 3 competitor number, 4
                            // card, 5 loan letter, 6 name, 7 club. With no person, categoryName
                            // must hold a comma: part 0 goes to column 1 and part 1 to column 2,
                            // for example "A,B" gives A and B, and the other columns stay blank.
                            Dictionary<int, int[]> defaultStartListCol = this.printLayouts["EStartListByStartsPrinter_" + this.language];
                            element.AddText(this.person == null ? this.categoryName.Split(',')[0] : this.FormatStartTime(this.printSeconds, this.person.StartTime), defaultStartListCol[1][0], defaultStartListCol[1][1]);
                            element.AddText(this.person == null ? this.categoryName.Split(',')[1] : this.categoryName, defaultStartListCol[2][0], defaultStartListCol[2][1]);
                            element.AddText(this.person == null ? "" : this.person.CompNo.ToString(), StringAlignment.Far, defaultStartListCol[3][0], defaultStartListCol[3][1]);
                            // No "*" for multiple cards in this list; the card number prints as
                            // stored.
                            element.AddText(this.person == null ? "" : this.person.CardNo.ToString(), StringAlignment.Far, defaultStartListCol[4][0], defaultStartListCol[4][1]);
                            element.AddText(this.loanCard, StringAlignment.Near, defaultStartListCol[5][0], defaultStartListCol[5][1]);
                            //add spread course code to name
                            if (this.spreadCourses != null && person != null && this.person.CourseId > 0 && this.spreadCourses.ContainsKey(this.person.CourseId))
                            {
                                // Only for a competitor whose CourseId is positive and listed in
                                // spreadCourses.
                                string spreadCourse = this.spreadCourses[this.person.CourseId];
                                // The suffix is the spread course text up to its first space. The
                                // text needs a space, because IndexOf returns -1 without one and
                                // Substring then throws.
                                string namePostfix = spreadCourse.Substring(0, spreadCourse.IndexOf(" "));
                                element.AddText(this.person.Name + " " + namePostfix, defaultStartListCol[6][0], defaultStartListCol[6][1]);
                            }
                            else
                            {
                                element.AddText(this.person == null ? "" : this.person.Name, defaultStartListCol[6][0], defaultStartListCol[6][1]);
                            }

                            element.AddText(this.person == null ? "" : this.person.Club, defaultStartListCol[7][0], defaultStartListCol[7][1]);
                            break;
                        case PrintMedias.EHtml:
                            string htmlCol1 = "";
                            string htmlFormat = "";

                            // Same column order and null-person handling as the printer branch.
                            // Each enabled column is padded to its width before the line is
                            // encoded.
                            Dictionary<int, int[]> columnLayout = this.printLayouts["EStartListByStartsHtml_" + this.language];
                            if (columnLayout[1][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[1][1].ToString() + "} ";
                                htmlCol1 += string.Format(htmlFormat, this.person == null ? this.categoryName.Split(',')[0] : this.FormatStartTime(this.printSeconds, this.person.StartTime));
                            }

                            if (columnLayout[2][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[2][1].ToString() + "} ";
                                htmlCol1 += string.Format(htmlFormat, this.person == null ? this.categoryName.Split(',')[1] : this.categoryName);
                            }

                            if (columnLayout[3][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[3][1].ToString() + "} ";
                                htmlCol1 += string.Format(htmlFormat, this.person == null ? "" : this.person.CompNo.ToString());
                            }

                            if (columnLayout[4][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[4][1].ToString() + "} ";
                                htmlCol1 += string.Format(htmlFormat, this.person == null ? "" : this.person.CardNo.ToString());
                            }

                            if (columnLayout[5][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[5][1].ToString() + "} ";                                
                                htmlCol1 += string.Format(htmlFormat, this.loanCard);
                            }

                            if (columnLayout[6][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[6][1].ToString() + "} ";
                                // The spread-course suffix is added before padding, so it counts
                                // toward the name column's width.
                                if (this.spreadCourses != null && person != null && this.person.CourseId > 0 && this.spreadCourses.ContainsKey(this.person.CourseId))
                                {
                                    string spreadCourse = this.spreadCourses[this.person.CourseId];                                                                       
                                    string namePostfix = spreadCourse.Substring(0, spreadCourse.IndexOf(" "));
                                    htmlCol1 += string.Format(htmlFormat, this.person.Name + " " + namePostfix);
                                }
                                else
                                {
                                    htmlCol1 += string.Format(htmlFormat, this.person == null ? "" : this.person.Name);
                                }
                            }

                            // The club reuses the format last set, which is column 6's width when
                            // that column is enabled.
                            if (columnLayout[7][0] > 0)
                            {
                                htmlCol1 += string.Format(htmlFormat, this.person == null ? "" : this.person.Club);
                            }

                            htmlCol1 = WebUtility.HtmlEncode(htmlCol1) + Utilities.NewLine();

                            element.AddText(htmlCol1, 0, 100);
                            html = htmlCol1;
                            break;
                    }
                    break;
                case PrintTypes.EStartListByClubs:

                    switch (printMedia)
                    {
                        case PrintMedias.EPrinter:
                            // Printer columns: 1 category, 2 start time(s), 3 competitor number, 4
                            // licence, 5 card, 6 loan letter, 7 name. This branch needs a
                            // competitor.
                            Dictionary<int, int[]> defaultStartListCol = this.printLayouts["EStartListByClubsPrinter_" + this.language];
                            // Appends "*" to the field itself, so every further Print call on this
                            // object adds another star.
                            if (person.HasDifferentCategories)
                            {
                                categoryName = this.categoryName + "*";
                            }

                            element.AddText(this.categoryName, defaultStartListCol[1][0], defaultStartListCol[1][1]);
                            // Unlike the category list, each day's time is printed without
                            // checking a day category. Days without a time show the placeholder
                            // rather than a blank.
                            if (this.Days > 1)// multi
                            {
                                string dayColumn = "";
                                for (int i = 1; i <= this.Days; i++)
                                {
                                    if (printSeconds)
                                    {
                                        string times = this.EmptyTime(true);
                                        if (this.person.StartTimesOfDays != null && this.person.StartTimesOfDays.ContainsKey(i))
                                        {
                                            times = this.FormatStartTime(true, this.person.StartTimesOfDays[i]);
                                        }
                                        // Each entry gets two trailing spaces; the Trim at the end
                                        // removes the last two.
                                        dayColumn = dayColumn + times + "  ";
                                    }
                                    else
                                    {
                                        string times = this.EmptyTime(false);
                                        if (this.person.StartTimesOfDays != null && this.person.StartTimesOfDays.ContainsKey(i))
                                        {
                                            times = this.FormatStartTime(false, this.person.StartTimesOfDays[i]);
                                        }
                                        dayColumn = dayColumn + times + "  ";
                                    }
                                }
                                element.AddText(dayColumn.Trim(), defaultStartListCol[2][0], defaultStartListCol[2][1]);
                            }
                            else
                            {
                                // Relay rows add an empty entry to column 2 before the start time,
                                // which is still added after it.
                                if (Relay)
                                {
                                    element.AddText("", defaultStartListCol[2][0], defaultStartListCol[2][1]);
                                }
                                element.AddText(this.FormatStartTime(this.printSeconds, this.person.StartTime), defaultStartListCol[2][0], defaultStartListCol[2][1]);
                            }

                            // Relay rows leave the competitor number cell empty.
                            if (Relay)
                            {
                                element.AddText("", StringAlignment.Far, defaultStartListCol[3][0], defaultStartListCol[3][1]);
                            }
                            else
                            {
                                element.AddText(this.person.CompNo.ToString(), StringAlignment.Far, defaultStartListCol[3][0], defaultStartListCol[3][1]);
                            }
                            
                            if (person.License > 0)
                            {
                                element.AddText(this.person.License.ToString(), StringAlignment.Far, defaultStartListCol[4][0], defaultStartListCol[4][1]);
                            }
                            else
                            {
                                element.AddText("", StringAlignment.Far, defaultStartListCol[4][0], defaultStartListCol[4][1]);
                            }

                            if (person.HasMultipleCards())
                            {
                                element.AddText(this.person.CardNo.ToString() + "*", StringAlignment.Far, defaultStartListCol[5][0], defaultStartListCol[5][1]);
                            }
                            else
                            {
                                element.AddText(this.person.CardNo.ToString(), StringAlignment.Far, defaultStartListCol[5][0], defaultStartListCol[5][1]);
                            }

                            element.AddText(this.loanCard, defaultStartListCol[6][0], defaultStartListCol[6][1]);
                            element.AddText(this.person.Name, defaultStartListCol[7][0], defaultStartListCol[7][1]);
                            break;
                        case PrintMedias.EHtml:
                            string licHtml = "";
                            if (person.License > 0)
                            {
                                licHtml = this.person.License.ToString();
                            }

                            string htmlCol1 = "";
                            string htmlFormat = "";

                            Dictionary<int, int[]> columnLayout = this.printLayouts["EStartListByClubsHtml_" + this.language];
                            if (columnLayout[1][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[1][1].ToString() + "} ";
                                // The star is appended only when column 1 is enabled, but it still
                                // changes the field for later calls.
                                if (person.HasDifferentCategories)
                                {
                                    categoryName = this.categoryName + "*";
                                }
                                htmlCol1 += string.Format(htmlFormat, this.categoryName);
                            }
                            
                            if (columnLayout[2][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[2][1].ToString() + "} ";
                                // Each day's time or placeholder is padded to column 2's width,
                                // with no day-category check, as in the printer branch.
                                if (this.Days > 1)// multi
                                {
                                    string dayColumn = "";
                                    for (int i = 1; i <= this.Days; i++)
                                    {
                                        if (printSeconds)
                                        {
                                            string times = this.EmptyTime(true);
                                            if (this.person.StartTimesOfDays != null && this.person.StartTimesOfDays.ContainsKey(i))
                                            {
                                                times = this.FormatStartTime(true, this.person.StartTimesOfDays[i]);
                                            }
                                            dayColumn += string.Format(htmlFormat, times);
                                        }
                                        else
                                        {
                                            string times = this.EmptyTime(false);
                                            if (this.person.StartTimesOfDays != null && this.person.StartTimesOfDays.ContainsKey(i))
                                            {
                                                times = this.FormatStartTime(false, this.person.StartTimesOfDays[i]);
                                            }
                                            dayColumn += string.Format(htmlFormat, times);
                                        }
                                    }
                                    htmlCol1 += dayColumn;
                                }
                                else
                                {
                                    htmlCol1 += string.Format(htmlFormat, this.FormatStartTime(this.printSeconds, this.person.StartTime));
                                }
                            }

                            if (columnLayout[3][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[3][1].ToString() + "} ";
                                // No Relay check in text output, so the competitor number always
                                // prints when the column is enabled.
                                htmlCol1 += string.Format(htmlFormat, this.person.CompNo.ToString());
                            }                            

                            if (columnLayout[4][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[4][1].ToString() + "} ";
                                htmlCol1 += string.Format(htmlFormat, licHtml);
                            }

                            if (columnLayout[5][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[5][1].ToString() + "} ";
                                if (person.HasMultipleCards())
                                {
                                    htmlCol1 += string.Format(htmlFormat, this.person.CardNo.ToString() + "*");
                                }
                                else
                                {
                                    htmlCol1 += string.Format(htmlFormat, this.person.CardNo.ToString());
                                }
                            }

                            if (columnLayout[6][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[6][1].ToString() + "} ";                                
                                htmlCol1 += string.Format(htmlFormat, this.loanCard);
                            }

                            // The name reuses the format last set, which is column 6's width when
                            // that column is enabled.
                            if (columnLayout[7][0] > 0)
                            {                                                                
                                htmlCol1 += string.Format(htmlFormat, this.person.Name);
                            }
                            htmlCol1 = WebUtility.HtmlEncode(htmlCol1) + Utilities.NewLine();

                            element.AddText(htmlCol1, 0, 100);
                            html = htmlCol1;
                            break;
                    }
                    break;
                case PrintTypes.ECompetitorsByClubs:
                    switch (printMedia)
                    {
                        case PrintMedias.EPrinter:
                            // Printer columns: 1 category with day list, 2 licence, 3 name, 4
                            // birth year, 5 card, 6 loan letter, 7 fee.
                            Dictionary<int, int[]> defaultPersonCol = this.printLayouts["ECompetitorsByClubsPrinter_" + this.language];
                            if (person.HasDifferentCategories)
                            {
                                categoryName = this.categoryName + "*";
                            }

                            // A non-empty Days text on the competitor follows the category in
                            // brackets after two spaces: category X with days text D prints "X
                            // [D]".
                            if (person.Days.Length > 0)
                            {
                                element.AddText(this.categoryName + "  [" + person.Days + "]", defaultPersonCol[1][0], defaultPersonCol[1][1]);
                            }
                            else
                            {
                                element.AddText(this.categoryName, defaultPersonCol[1][0], defaultPersonCol[1][1]);
                            }

                            if (person.License > 0)
                            {
                                element.AddText(this.person.License.ToString(), StringAlignment.Far, defaultPersonCol[2][0], defaultPersonCol[2][1]);
                            }
                            else
                            {
                                element.AddText("", StringAlignment.Far, defaultPersonCol[2][0], defaultPersonCol[2][1]);
                            }

                            element.AddText(person.Name, defaultPersonCol[3][0], defaultPersonCol[3][1]);
                            // The birth year is added only when positive; otherwise column 4 gets
                            // no entry at all.
                            if (person.BirthYear > 0)
                            {
                                element.AddText(person.BirthYear.ToString(), StringAlignment.Far, defaultPersonCol[4][0], defaultPersonCol[4][1]);
                            }

                            if (person.HasMultipleCards())
                            {
                                element.AddText(person.CardNo.ToString() + "*", StringAlignment.Far, defaultPersonCol[5][0], defaultPersonCol[5][1]);
                            }
                            else
                            {
                                element.AddText(person.CardNo.ToString(), StringAlignment.Far, defaultPersonCol[5][0], defaultPersonCol[5][1]);
                            }
                            element.AddText(this.loanCard, defaultPersonCol[6][0], defaultPersonCol[6][1]);

                            // The fee is formatted with double.ToString under the current culture,
                            // so the decimal separator follows the machine's settings.
                            element.AddText(this.fee.ToString(), StringAlignment.Far, defaultPersonCol[7][0], defaultPersonCol[7][1]);

                            break;
                        case PrintMedias.EHtml:

                            // Licence and birth year texts are prepared up front so that zero
                            // values give empty padded cells.
                            string licHtml = "";
                            if (person.License > 0)
                            {
                                licHtml = this.person.License.ToString();
                            }

                            string birthYearHtml = "";
                            if (person.BirthYear > 0)
                            {
                                birthYearHtml = person.BirthYear.ToString();
                            }

                            string htmlCol1 = "";
                            string htmlFormat = "";

                            // Text columns: 1 category, 2 licence, 3 name, 4 birth year, 5 card, 6
                            // loan letter, 7 fee, 8 day list. The day list is placed last, not
                            // inside the category cell.
                            Dictionary<int, int[]> columnLayout = this.printLayouts["ECompetitorsByClubsHtml_" + this.language];
                            if (columnLayout[1][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[1][1].ToString() + "} ";
                                if (person.HasDifferentCategories)
                                {
                                    categoryName = this.categoryName + "*";
                                }
                                htmlCol1 += string.Format(htmlFormat, this.categoryName);
                            }

                            if (columnLayout[2][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[2][1].ToString() + "} ";
                                htmlCol1 += string.Format(htmlFormat, licHtml);
                            }

                            if (columnLayout[3][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[3][1].ToString() + "} ";
                                htmlCol1 += string.Format(htmlFormat, this.person.Name);
                            }

                            if (columnLayout[4][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[4][1].ToString() + "} ";
                                htmlCol1 += string.Format(htmlFormat, birthYearHtml);
                            }

                            if (columnLayout[5][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[5][1].ToString() + "} ";
                                if (person.HasMultipleCards())
                                {
                                    htmlCol1 += string.Format(htmlFormat, this.person.CardNo.ToString() + "*");
                                }
                                else
                                {
                                    htmlCol1 += string.Format(htmlFormat, this.person.CardNo.ToString());
                                }
                            }
                            
                            if (columnLayout[6][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[6][1].ToString() + "} ";
                                htmlCol1 += string.Format(htmlFormat, this.loanCard);
                            }

                            if (columnLayout[7][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[7][1].ToString() + "} ";
                                htmlCol1 += string.Format(htmlFormat, this.fee.ToString());
                            }

                            // The day list is added only when column 8 is enabled and the Days
                            // text is non-empty, and it is padded to column 6's width.
                            if (columnLayout[8][0] > 0 && person.Days.Length > 0)
                            {
                                htmlFormat = "{0," + columnLayout[6][1].ToString() + "} ";
                                htmlCol1 += string.Format(htmlFormat, this.person.Days);
                            }
                            htmlCol1 = WebUtility.HtmlEncode(htmlCol1) + Utilities.NewLine();

                            element.AddText(htmlCol1, 0, 100);
                            html = htmlCol1;
                            break;
                    }
                    break;
                case PrintTypes.ECompetitorsByCategories:
                    switch (printMedia)
                    {
                        case PrintMedias.EPrinter:
                            // Printer columns: 1 licence, 2 name, 3 birth year, 4 card, 5 loan
                            // letter, 6 club. The category appears only through grouping outside
                            // this row.
                            Dictionary<int, int[]> defaultPersonCol = this.printLayouts["ECompetitorsByCategoriesPrinter_" + this.language];
                            if (person.License > 0)
                            {
                                element.AddText(this.person.License.ToString(), StringAlignment.Far, defaultPersonCol[1][0], defaultPersonCol[1][1]);
                            }
                            else
                            {
                                element.AddText("", StringAlignment.Far, defaultPersonCol[1][0], defaultPersonCol[1][1]);
                            }
                            element.AddText(this.person.Name, defaultPersonCol[2][0], defaultPersonCol[2][1]);
                            // The birth year is added only when positive; otherwise column 3 gets
                            // no entry.
                            if (person.BirthYear > 0)
                            {
                                element.AddText(person.BirthYear.ToString(), StringAlignment.Far, defaultPersonCol[3][0], defaultPersonCol[3][1]);
                            }

                            if (person.HasMultipleCards())
                            {
                                element.AddText(this.person.CardNo.ToString() + "*", StringAlignment.Far, defaultPersonCol[4][0], defaultPersonCol[4][1]);
                            }
                            else
                            {
                                element.AddText(this.person.CardNo.ToString(), StringAlignment.Far, defaultPersonCol[4][0], defaultPersonCol[4][1]);
                            }
                            element.AddText(this.loanCard, defaultPersonCol[5][0], defaultPersonCol[5][1]);
                            element.AddText(this.person.Club, defaultPersonCol[6][0], defaultPersonCol[6][1]);
                            break;
                        case PrintMedias.EHtml:

                            string licHtmlCat = "";
                            if (person.License > 0)
                            {
                                licHtmlCat = this.person.License.ToString();
                            }

                            string birthYearHtmlCat = "";
                            if (person.BirthYear > 0)
                            {
                                birthYearHtmlCat = person.BirthYear.ToString();
                            }

                            string htmlCol1 = "";
                            string htmlFormat = "";

                            // Same column order as the printer branch, with empty texts for a
                            // missing licence or birth year.
                            Dictionary<int, int[]> columnLayout = this.printLayouts["ECompetitorsByCategoriesHtml_" + this.language];
                            if (columnLayout[1][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[1][1].ToString() + "} ";
                                htmlCol1 += string.Format(htmlFormat, licHtmlCat);
                            }

                            if (columnLayout[2][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[2][1].ToString() + "} ";
                                htmlCol1 += string.Format(htmlFormat, this.person.Name);
                            }

                            if (columnLayout[3][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[3][1].ToString() + "} ";                                
                                htmlCol1 += string.Format(htmlFormat, birthYearHtmlCat);
                            }

                            if (columnLayout[4][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[4][1].ToString() + "} ";
                                if (person.HasMultipleCards())
                                {
                                    htmlCol1 += string.Format(htmlFormat, this.person.CardNo.ToString() + "*");
                                }
                                else
                                {
                                    htmlCol1 += string.Format(htmlFormat, this.person.CardNo.ToString());
                                }
                            }

                            if (columnLayout[5][0] > 0)
                            {
                                htmlFormat = "{0," + columnLayout[5][1].ToString() + "} ";                                
                                htmlCol1 += string.Format(htmlFormat, this.loanCard);
                            }

                            // The club reuses the format last set, which is column 5's width when
                            // that column is enabled.
                            if (columnLayout[6][0] > 0)
                            {
                                htmlCol1 += string.Format(htmlFormat, this.person.Club);
                            }
                            htmlCol1 = WebUtility.HtmlEncode(htmlCol1) + Utilities.NewLine();

                            element.AddText(htmlCol1, 0, 100);
                            html = htmlCol1;
                            break;
                    }
                    break;

                // An unknown list type adds nothing beyond SetRows and returns an empty string.
                default:
                    break;
            }

            return html;
        }
    }
}
