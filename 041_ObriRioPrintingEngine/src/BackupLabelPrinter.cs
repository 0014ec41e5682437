/*
 * Lays out spare runner labels on the printer in horizontal bands, one label per column and four
 * text rows per label. Print reads the column layout and the empty-row counts from the handler's
 * print layouts. It then cuts the content into batches the size of the column count and passes
 * each batch to PrintItems. PrintItems adds a grouping object, padding rows above and below, and
 * four text rows built by PrintContent from the Get* row builders. BackupLabelContent carries the
 * strings for one label, and BackupLabelSettings switches the optional parts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ObriRio.UtilityClasses;

namespace ObriRio.PrintingEngine
{
    /// <summary>
    /// Contains data required for printing single backup label.
    /// </summary>
    public class BackupLabelContent
    {
        /// <summary>
        /// All values are strings that are printed as given; no formatting or checking is done
        /// here.
        /// </summary>
        public string Name { get; set; }
        public string Card { get; set; }
        public string CategoryName { get; set; }
        public string CourseName { get; set; }
        public string ClubName { get; set; }
        public string StartTime { get; set; }
        /// <summary>
        /// When competition numbers are enabled, this value goes on the name row for individual
        /// events and on the club row for relays.
        /// </summary>
        public string CompetitionNumber { get; set; } 
    }

    /// <summary>
    /// Special settings for backup label printing.
    /// </summary>
    public class BackupLabelSettings
    {
        /// <summary>
        /// PrintCourse extends the second row and PrintStartTime the first row. IsRelay only
        /// decides which row carries the competition number.
        /// </summary>
        public bool PrintCourse { get; set; }
        public bool PrintStartTime { get; set; }
        public bool PrintCompetitionNumbers { get; set; }
        public bool IsRelay { get; set; }
    }

    /// <summary>
    /// Prints backup labels, which are used mostly in relays.
    /// </summary>
    public static class BackupLabelPrinter
    {

        /// <summary>
        /// Start to print backup labels.
        /// </summary>
        /// <param name="handler"></param>
        /// <param name="content"></param>
        /// <param name="settings"></param>
        /// <param name="log"></param>
        public static void Print(IList<BackupLabelContent> content, BackupLabelSettings settings, IPrintHandler handler, ILogProvider log)
        {
            try
            {
                // EBackupLabelColumns maps column numbers starting at 1 to [start, end] positions,
                // and its count is the number of labels per band. Entry 1 of
                // EBackupLabelEmptyRowsInBetween holds the empty-row counts above and below.
                Dictionary<int, int[]> columns = handler.PrintLayouts["EBackupLabelColumns"];
                int emptyRowsAbove = handler.PrintLayouts["EBackupLabelEmptyRowsInBetween"][1][0];
                int emptyRowsBelow = handler.PrintLayouts["EBackupLabelEmptyRowsInBetween"][1][1];
                int labelsOnPage = columns.Count;
                int index = 0;

                // With 7 labels and 3 columns, the batches start at indexes 0, 3 and 6 and hold 3,
                // 3 and 1 labels. In the last band, columns 2 and 3 get empty strings from the
                // index guards.
                while (index < content.Count)
                {
                    IList<BackupLabelContent> subList = content.Skip(index).Take(labelsOnPage).ToList();
                    PrintItems(handler, subList, emptyRowsAbove, emptyRowsBelow, settings);
                    index += labelsOnPage;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a missing layout key, is only logged and swallowed.
                // Bands added before the failure stay in the handler.
                if (log != null)
                {
                    log.FireLog("BackupLabelPrinter::Print() : " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Print backup labels horizontally from left to right and vertically from top to bottom.
        /// </summary>
        /// <param name="handler"></param>
        /// <param name="items"></param>
        /// <param name="emptyRowsAbove"></param>
        /// <param name="emptyRowsBelow"></param>
        /// <param name="settings"></param>
        private static void PrintItems(IPrintHandler handler, IList<BackupLabelContent> items, int emptyRowsAbove, int emptyRowsBelow, BackupLabelSettings settings)
        {
            int rowsCount = 0;
            // The grouping object comes first, and every row added after it increments its count.
            // The count ends at emptyRowsAbove + 4 + emptyRowsBelow, so 1 above and 2 below give
            // 7.
            GrouppingPrintObject gO = new GrouppingPrintObject(false);
            handler.AddPrintObject(gO);
            for (int i = 0; i < emptyRowsAbove; i++)
            {
                handler.AddPrintObject(new EmptyPrintObject());
                rowsCount++;
                gO.IncreaseSamePageCount();
            }
            // The row order is fixed: start time and card, category and course, name, then club.
            // The count of 4 below must change if a row is added or removed.
            PrintContent(items, handler, GetStartTimeAndCard, settings);
            PrintContent(items, handler, GetCategoryAndCourse, settings);
            PrintContent(items, handler, GetName, settings);
            PrintContent(items, handler, GetClub, settings);
            rowsCount += 4;
            gO.IncreaseSamePageCount(4);
            for (int i = 0; i < emptyRowsBelow; i++)
            {
                handler.AddPrintObject(new EmptyPrintObject());
                rowsCount++;
                gO.IncreaseSamePageCount();
            }
        }

        /// <summary>
        /// The first row of a backup label.
        /// </summary>
        /// <param name="items"></param>
        /// <param name="index"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        private static string GetStartTimeAndCard(IList<BackupLabelContent> items, int index, BackupLabelSettings settings)
        {
            // Each builder returns an empty string for a column past the end of the batch, so
            // partly filled bands still get one cell per column.
            if (index >= items.Count)
            {
                return "";
            }
            if (settings.PrintStartTime)
            {
                // Three spaces separate the start time from the card; without start times the card
                // is printed alone.
                return string.Format("{0}   {1}", items[index].StartTime, items[index].Card);
            }
            else
            {
                return string.Format("{0}",items[index].Card);
            }
        }

        /// <summary>
        /// The second row of a backup label.
        /// </summary>
        /// <param name="items"></param>
        /// <param name="index"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        private static string GetCategoryAndCourse(IList<BackupLabelContent> items, int index, BackupLabelSettings settings)
        {
            if (index >= items.Count)
            {
                return "";
            }
            if (settings.PrintCourse)
            {
                // Two spaces separate the category from the course name.
                return string.Format("{0}  {1}", items[index].CategoryName, items[index].CourseName);
            }
            else
            {
                return string.Format("{0}", items[index].CategoryName);
            }
        }

        /// <summary>
        /// The third row of a backup label.
        /// </summary>
        /// <param name="items"></param>
        /// <param name="index"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        private static string GetName(IList<BackupLabelContent> items, int index, BackupLabelSettings settings)
        {
            if (index >= items.Count)
            {
                return "";
            }
            // The competition number goes before the name only for non-relay events. GetClub takes
            // the relay case, so the number appears once whenever it is enabled.
            if (settings.PrintCompetitionNumbers && !settings.IsRelay)
            {
                return string.Format("{0} {1}", items[index].CompetitionNumber, items[index].Name);
            }
            else
            {
                return items[index].Name;
            }
        }

        /// <summary>
        /// The fourth row of a backup label.
        /// </summary>
        /// <param name="items"></param>
        /// <param name="index"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        private static string GetClub(IList<BackupLabelContent> items, int index, BackupLabelSettings settings)
        {
            if (index >= items.Count)
            {
                return "";
            }
            // For relays the number precedes the club name; otherwise the club name is returned
            // unchanged.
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
        /// Create a multicolumn print object for one row of text.
        /// </summary>
        /// <param name="items"></param>
        /// <param name="handler"></param>
        /// <param name="getContent">delegate, which creates a string for each column</param>
        /// <param name="bold">True: print in bold</param>
        private static void PrintContent(IList<BackupLabelContent> items, IPrintHandler handler, Func<IList<BackupLabelContent>, int, BackupLabelSettings, string> getContent, BackupLabelSettings settings, bool bold = false)
        {
            // The layout is read again on every call. Array slot i uses layout key i+1, so the
            // layout needs keys 1 to Count. The media is always EPrinter, not handler.PrintMedia,
            // and every caller here leaves bold at false.
            Dictionary<int, int[]> columns = handler.PrintLayouts["EBackupLabelColumns"];
            int numColumns = columns.Count;
            ColumnPrinter[] cols = new ColumnPrinter[numColumns];
            for (int i = 0; i < numColumns; i++)
            {
                cols[i] = new ColumnPrinter(getContent(items, i, settings), columns[i + 1][0], columns[i + 1][1], 1, StringAlignment.Near, PrintMedias.EPrinter);
            }
            handler.AddPrintObject(new StyleMultiColumnPrintObject(cols, bold, false));
        }
    }
}
