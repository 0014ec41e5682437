/*
 * Prints backup labels laid out in columns, several labels side by side per row. Print cuts the
 * content list into chunks as wide as the column layout, and PrintItems emits each chunk as one
 * block: a grouping object, blank rows above, four text lines and blank rows below. Each text line
 * is built by PrintContent, which calls one of the Get* formatters once per column index. Indexes
 * past the end of a short final chunk give empty text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using ObriRio.UtilityClasses;

namespace ObriRio.PrintingEngine
{
    public class BackupLabelContent
    {
        public string Name { get; set; }
        public string Card { get; set; }
        public string CategoryName { get; set; }
        public string CourseName { get; set; }
        public string ClubName { get; set; }
        public string StartTime { get; set; }
        public string CompetitionNumber { get; set; }
    }

    public class BackupLabelSettings
    {
        public bool PrintCourse { get; set; }
        public bool PrintStartTime { get; set; }
        public bool PrintCompetitionNumbers { get; set; }
        public bool IsRelay { get; set; }
    }

    public static class BackupLabelPrinter
    {
        /// <summary>
        /// Any exception from the layouts or printing is caught here, so a failed print never
        /// reaches the caller; it is logged only when a log provider is supplied.
        /// </summary>
        public static void Print(IList<BackupLabelContent> content, BackupLabelSettings settings, IPrintHandler handler, ILogProvider log)
        {
            try
            {
                var columns = handler.PrintLayouts["EBackupLabelColumns"];
                var empty = handler.PrintLayouts["EBackupLabelEmptyRowsInBetween"];
                // Row 1 of the empty-rows layout holds two counts: element 0 is the blank lines
                // before each label row and element 1 is the blank lines after it.
                int emptyRowsAbove = empty[1][0];
                int emptyRowsBelow = empty[1][1];

                // One label per column per row, so the chunk size is the number of column entries.
                // For example, 7 labels with 3 columns give chunks of 3, 3 and 1.
                int takeCount = columns.Count;
                for (int i = 0; i < content.Count; i += takeCount)
                {
                    List<BackupLabelContent> split = content.Skip(i).Take(takeCount).ToList();
                    PrintItems(handler, split, emptyRowsAbove, emptyRowsBelow, settings);
                }
            }
            catch (System.Exception ex)
            {
                if (log != null)
                {
                    log.FireLog("BackupLabelPrinter::Print() : " + ex.Message);
                }
            }
        }

        private static void PrintItems(IPrintHandler handler, IList<BackupLabelContent> items, int emptyRowsAbove, int emptyRowsBelow, BackupLabelSettings settings)
        {
            int printedLines = 0;
            // The grouping object is added before the lines it covers, and its same-page count is
            // raised once for each line added after it in this method.
            var grouping = new GrouppingPrintObject(false);
            handler.AddPrintObject(grouping);

            for (int i = 0; i < emptyRowsAbove; i++)
            {
                handler.AddPrintObject(new EmptyPrintObject());
                printedLines++;
                grouping.IncreaseSamePageCount();
            }

            // Line order on the label is fixed: start time and card, category and course, name,
            // then club. The count of 4 below must match the number of PrintContent calls.
            PrintContent(items, handler, GetStartTimeAndCard, settings);
            PrintContent(items, handler, GetCategoryAndCourse, settings);
            PrintContent(items, handler, GetName, settings);
            PrintContent(items, handler, GetClub, settings);
            printedLines += 4;
            grouping.IncreaseSamePageCount(4);

            for (int i = 0; i < emptyRowsBelow; i++)
            {
                handler.AddPrintObject(new EmptyPrintObject());
                printedLines++;
                grouping.IncreaseSamePageCount();
            }
        }

        /// <summary>
        /// Every formatter returns an empty string for an index past the chunk, so the unused
        /// columns of the last row print blank. For example, the final chunk of 1 label in 3
        /// columns leaves columns 1 and 2 empty.
        /// </summary>
        private static string GetStartTimeAndCard(IList<BackupLabelContent> items, int index, BackupLabelSettings settings)
        {
            if (index >= items.Count)
                return "";

            if (settings.PrintStartTime)
            {
                return string.Format("{0}   {1}", items[index].StartTime, items[index].Card);
            }
            else
            {
                return string.Format("{0}", items[index].Card);
            }
        }

        private static string GetCategoryAndCourse(IList<BackupLabelContent> items, int index, BackupLabelSettings settings)
        {
            if (index >= items.Count)
                return "";

            if (settings.PrintCourse)
            {
                return string.Format("{0}  {1}", items[index].CategoryName, items[index].CourseName);
            }
            else
            {
                return string.Format("{0}", items[index].CategoryName);
            }
        }

        private static string GetName(IList<BackupLabelContent> items, int index, BackupLabelSettings settings)
        {
            if (index >= items.Count)
                return "";

            // The competition number goes on the name line for individual events and on the club
            // line for relays (see GetClub), so it is printed at most once per label.
            if (settings.PrintCompetitionNumbers && !settings.IsRelay)
            {
                return string.Format("{0} {1}", items[index].CompetitionNumber, items[index].Name);
            }
            else
            {
                return items[index].Name;
            }
        }

        private static string GetClub(IList<BackupLabelContent> items, int index, BackupLabelSettings settings)
        {
            if (index >= items.Count)
                return "";

            if (settings.PrintCompetitionNumbers && settings.IsRelay)
            {
                return string.Format("{0} {1}", items[index].CompetitionNumber, items[index].ClubName);
            }
            else
            {
                return items[index].ClubName;
            }
        }

        /// <summary>
        /// Builds one printed line holding one cell per layout column. Every column is filled, even
        /// when the chunk has fewer items.
        /// </summary>
        private static void PrintContent(IList<BackupLabelContent> items, IPrintHandler handler, Func<IList<BackupLabelContent>, int, BackupLabelSettings, string> getContent, BackupLabelSettings settings, bool bold = false)
        {
            var columns = handler.PrintLayouts["EBackupLabelColumns"];
            int cCount = columns.Count;
            ColumnPrinter[] pCol = new ColumnPrinter[cCount];
            for (int t = 0; t < cCount; t++)
            {
                // Layout entries are keyed from 1, so column t reads entry t+1, and its first two
                // values go to the ColumnPrinter.
                pCol[t] = new ColumnPrinter(getContent.Invoke(items, t, settings), columns[t + 1][0], columns[t + 1][1], 1, StringAlignment.Near, PrintMedias.EPrinter);
            }
            handler.AddPrintObject(new StyleMultiColumnPrintObject(pCol, bold, false));
        }
    }
}
