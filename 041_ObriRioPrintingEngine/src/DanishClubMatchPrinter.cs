/*
 * Prints the division match results in two forms for each row: column objects queued on the print
 * handler for the printer, and fixed-width text lines written through the handler to an optional
 * text or HTML file. PrintDanishClubResults first lists one summary line per match. If asked, it
 * then prints course points in groups of three matches, calling the private row helper once per
 * course and once for the totals. Matches are numbered from 1 in every call to the match handler,
 * and any exception closes and deletes the partly written file.
 */
using System;
using System.Text;
using System.IO;

using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using ObriRio.DataAccessLayer;
using ObriRio.DanishClubMatch;

using ObriRio.UtilityClasses;

namespace ObriRio.PrintingEngine
{
  class DanishClubMatchPrinter
  {
    /// <summary>
    /// Returns 0 both on success and after an exception, so the result gives no signal of failure.
    /// The old file is deleted first, ignoring any failure, so when the delete succeeds the Append
    /// stream below starts on an empty file.
    /// </summary>
    public static int PrintDanishClubResults(MatchHandler matchHandler, Competition competition,
    string filePath, bool requireNewPage, bool printCoursePoints, IPrintHandler handler)
    {
      try
      {
        File.Delete(filePath);
      }
      catch
      {
      }

      FileStream stream = null;
      StreamWriter file = null;

      try
      {
        // With an empty path no stream is opened and file stays null, yet the lines below are
        // still passed to PrintToFile with that null writer.
        if (filePath != "")
        {
          stream = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
          file = new StreamWriter(stream, Encoding.Default);
        }
        if (handler.PrintMedia == PrintMedias.EHtml) PrintHandler.PrintHtmlFileStart(file, "Divisions Resultat");

        // The page header puts the competition text from 0 to 70 and the current time,
        // right-aligned, from 70 to 100; the column layouts in this file use the same 0–100 span.
        PrintElement header = new PrintElement(null);
        string s = PrintHandler.FormatPrintHeader(competition);
        header.AddText(s, 0, 70);
        string clock = string.Format(handler.GetString("KLO.Text"), DateTime.Now.ToLongTimeString());
        header.AddText(clock, StringAlignment.Far, 70, 100);
        handler.SetHeader(header);

        // HTML output repeats the header as a heading and wraps the following text lines in a pre
        // block, so their space padding keeps its alignment.
        if (handler.PrintMedia == PrintMedias.EHtml)
        {
          handler.PrintToFile(file, "\r\n<h2>" + s + "</h2>\r\n");
          handler.PrintToFile(file, "\r\n<pre>");
        }

        // Both club names are padded to the longest name so the dash and points line up. For a
        // longest name of 12 and match 3 the format becomes "Match {0,3}:  {1,-12} - {2,-12}
        // {3,6} - {4,6}", starting the line with "Match   3:".
        int longestClubNameLength = matchHandler.GetLongestClubNameLength();
        for (int i = 0; i < matchHandler.MatchCount; i++)
        {
          string club1 = matchHandler.GetClub1Name(i + 1);
          string club2 = matchHandler.GetClub2Name(i + 1);
          string points1 = matchHandler.GetClub1Points(i + 1);
          string points2 = matchHandler.GetClub2Points(i + 1);

          // Printer row of eight columns: label, match number, club 1, dash, club 2, points 1,
          // dash, points 2, each with its own pair of positions.
          ColumnPrinter[] columns = new ColumnPrinter[8];
          columns[0] = new ColumnPrinter("Match", 0, 8, 1,
            StringAlignment.Near, PrintMedias.EPrinter);
          columns[1] = new ColumnPrinter((i + 1).ToString() + ":",
            8, 12, 1, StringAlignment.Far, PrintMedias.EPrinter);
          columns[2] = new ColumnPrinter(club1, 15, 40, 1,
            StringAlignment.Near, PrintMedias.EPrinter);
          columns[3] = new ColumnPrinter("-", 41, 44, 1,
            StringAlignment.Near, PrintMedias.EPrinter);
          columns[4] = new ColumnPrinter(club2, 45, 70, 1,
            StringAlignment.Near, PrintMedias.EPrinter);
          columns[5] = new ColumnPrinter(points1, 71, 78, 1,
            StringAlignment.Near, PrintMedias.EPrinter);
          columns[6] = new ColumnPrinter("-", 79, 81, 1,
            StringAlignment.Near, PrintMedias.EPrinter);
          columns[7] = new ColumnPrinter(points2, 82, 100, 1,
            StringAlignment.Near, PrintMedias.EPrinter);

          handler.AddPrintObject(new MultiColumnPrintObject(columns));

          string line = string.Format("Match {0,3}:  {1,-" + longestClubNameLength.ToString() +
            "} - {2,-" + longestClubNameLength.ToString() + "}  {3,6} - {4,6}",
            (i + 1).ToString(), club1, club2, points1, points2);
          handler.PrintToFile(file, line);
        }

        // For every media but HTML, a header object carrying requireNewPage and an empty object
        // close the summary section.
        if (handler.PrintMedia != PrintMedias.EHtml)
        {
          handler.AddPrintObject(new HeaderPrintObject("", false, handler.PrintMedia, requireNewPage));
          handler.AddPrintObject(new EmptyPrintObject());
        }

        if (printCoursePoints)
        {
          // Four blank text lines separate the summary from the course tables in the file output.
          handler.PrintToFile(file, "");
          handler.PrintToFile(file, "");
          handler.PrintToFile(file, "");
          handler.PrintToFile(file, "");
          int firstMatchIndex = 1;
          // Number of three-match groups, rounded up. For 7 matches, (7 + 2) / 3 = 3 groups cover
          // matches 1–3, 4–6 and 7–9, and ContainsMatch blanks out the absent 8 and 9.
          int loopCount = (matchHandler.MatchCount + 2) / 3;
          for (int i = 0; i < loopCount; i++)
          {
            // Saved because firstMatchIndex is advanced once per header column below, while the
            // course rows need the group's first match and add 1 and 2 themselves.
            int courseMatchIndex = firstMatchIndex;

            ColumnPrinter[] columns = new ColumnPrinter[3];
            string matchHeader = "";
            string matchesHeader = "";
            if (matchHandler.ContainsMatch(firstMatchIndex))
            {
              matchHeader = "Match " + firstMatchIndex.ToString();
              // Text headers are right-aligned to width 47 and then 19, which is the width of each
              // points block the row helper writes when its separator is present.
              matchesHeader = string.Format("{0,47}", "Match " + firstMatchIndex.ToString());
            }
            // Printer headers are centred over 50–65, 65–85 and 85–100, near the points columns
            // that start at 47, 65 and 83 in the row helper.
            columns[0] = new ColumnPrinter(matchHeader, 50, 65, 1,
              StringAlignment.Center, PrintMedias.EPrinter);
            firstMatchIndex++;

            matchHeader = "";
            if (matchHandler.ContainsMatch(firstMatchIndex))
            {
              matchHeader = "Match " + firstMatchIndex.ToString();
              matchesHeader += string.Format("{0,19}", "Match " + firstMatchIndex.ToString());
            }
            columns[1] = new ColumnPrinter(matchHeader, 65, 85, 1,
              StringAlignment.Center, PrintMedias.EPrinter);
            firstMatchIndex++;

            matchHeader = "";
            if (matchHandler.ContainsMatch(firstMatchIndex))
            {
              matchHeader = "Match " + firstMatchIndex.ToString();
              matchesHeader += string.Format("{0,19}", "Match " + firstMatchIndex.ToString());
            }
            columns[2] = new ColumnPrinter(matchHeader, 85, 100, 1,
              StringAlignment.Center, PrintMedias.EPrinter);
            firstMatchIndex++;

            handler.AddPrintObject(new MultiColumnPrintObject(columns));
            handler.PrintToFile(file, matchesHeader);

            // One row per course in a fixed order. The first argument is the course name passed to
            // GetClubCoursePoints; the second is only a printed label.
            PrintDanishClubMatchCoursePoints("H1", "(H -20, H 21-, H 35-)", matchHandler, courseMatchIndex, file, handler);
            PrintDanishClubMatchCoursePoints("H2", "(H 40-, H 45-)", matchHandler, courseMatchIndex, file, handler);
            PrintDanishClubMatchCoursePoints("H3", "(H -16, H 50-, H 55-)", matchHandler, courseMatchIndex, file, handler);
            PrintDanishClubMatchCoursePoints("H4", "(H 60-, H 65-)", matchHandler, courseMatchIndex, file, handler);
            PrintDanishClubMatchCoursePoints("H5", "(H 70-)", matchHandler, courseMatchIndex, file, handler);
            PrintDanishClubMatchCoursePoints("H6", "(H -14, H -16B)", matchHandler, courseMatchIndex, file, handler);
            PrintDanishClubMatchCoursePoints("H7", "(H -20B, H 21-B, H 35-B)", matchHandler, courseMatchIndex, file, handler);
            PrintDanishClubMatchCoursePoints("H8", "(H-12, H-14B, H-20C, H21-C)", matchHandler, courseMatchIndex, file, handler);

            PrintDanishClubMatchCoursePoints("D1", "(D -20, D 21-, D 35-)", matchHandler, courseMatchIndex, file, handler);
            PrintDanishClubMatchCoursePoints("D2", "(D 40-, D 45-)", matchHandler, courseMatchIndex, file, handler);
            PrintDanishClubMatchCoursePoints("D3", "(D -16, D 50-, D 55-)", matchHandler, courseMatchIndex, file, handler);
            PrintDanishClubMatchCoursePoints("D4", "(D 60-, D 65-)", matchHandler, courseMatchIndex, file, handler);
            PrintDanishClubMatchCoursePoints("D5", "(D 70-)", matchHandler, courseMatchIndex, file, handler);
            PrintDanishClubMatchCoursePoints("D6", "(D -14, D -16B)", matchHandler, courseMatchIndex, file, handler);
            PrintDanishClubMatchCoursePoints("D7", "(D -20B, D 21-B, D 35-B)", matchHandler, courseMatchIndex, file, handler);
            PrintDanishClubMatchCoursePoints("D8", "(D-12, D-14B, D-20C, D21-C)", matchHandler, courseMatchIndex, file, handler);

            PrintDanishClubMatchCoursePoints("9", "(H/D -10, H/D -12B, Beg.)", matchHandler, courseMatchIndex, file, handler);
            // Totals row: totalPoints true makes the helper print each match's overall club points
            // instead of course points, using a styled column object.
            PrintDanishClubMatchCoursePoints("Ialt:", "", matchHandler, courseMatchIndex, file, true, handler);

            handler.PrintToFile(file, "");
            handler.PrintToFile(file, "");

            // As after the summary, each group of three matches ends with a header object carrying
            // requireNewPage, except in HTML.
            if (handler.PrintMedia != PrintMedias.EHtml)
            {
              handler.AddPrintObject(new HeaderPrintObject("", false, handler.PrintMedia, requireNewPage));
              handler.AddPrintObject(new EmptyPrintObject());
            }
          }
        }

        if (handler.PrintMedia == PrintMedias.EHtml) handler.PrintToFile(file, "</pre>\r\n");

        // The HTML end is written only when a file exists. Closing the writer before the stream
        // flushes its buffered text first.
        if (filePath != "")
        {
          if (handler.PrintMedia == PrintMedias.EHtml) PrintHandler.PrintHtmlFileEnd(file);

          try
          {
            file.Close();
            stream.Close();
          }
          catch
          {
          }
        }
      }
      catch
      {
        if (filePath != "")
        {
          try
          {
            file.Close();
            stream.Close();
          }
          catch
          {
          }
          try
          {
            File.Delete(filePath);
          }
          catch
          {
          }
        }
        return 0;
      }

      return 0;
    }

    #region Private Methods declarations
    /// <summary>
    /// Course row overload, with totalPoints false.
    /// </summary>
    private static void PrintDanishClubMatchCoursePoints(string courseName,
      string categories, MatchHandler matchHandler, int firstMatchIndex,
      StreamWriter file, IPrintHandler handler)
    {
      PrintDanishClubMatchCoursePoints(courseName, categories, matchHandler,
        firstMatchIndex, file, false, handler);
    }

    /// <summary>
    /// Builds one row: course name and category label, then three points blocks for matches
    /// firstMatchIndex, +1 and +2. Each block is three printer columns (points 1, separator, points
    /// 2) plus its text. A block whose match ContainsMatch rejects stays blank, with no dash.
    /// </summary>
    private static void PrintDanishClubMatchCoursePoints(string courseName,
      string categories, MatchHandler matchHandler, int firstMatchIndex,
      StreamWriter file, bool totalPoints, IPrintHandler handler)
    {
      string matchPoints = "";
      // Two label columns plus three columns for each of the three matches.
      ColumnPrinter[] columns = new ColumnPrinter[10 + 1];
      columns[0] = new ColumnPrinter(courseName, 0, 5, 1,
        StringAlignment.Near, PrintMedias.EPrinter);
      columns[1] = new ColumnPrinter(categories, 5, 46, 1,
        StringAlignment.Near, PrintMedias.EPrinter);
      // The format pads but never truncates. The longest labels used, such as "(H-12, H-14B,
      // H-20C, H21-C)", are exactly 27 characters, so the points blocks start at character 32 on
      // every row.
      matchPoints = string.Format("{0,-5}", courseName);
      matchPoints += string.Format("{0,-27}", categories);

      string points1 = "";
      string points2 = "";
      string separator = "";
      if (totalPoints)
      {
        if (matchHandler.ContainsMatch(firstMatchIndex))
        {
          points1 = matchHandler.GetClub1Points(firstMatchIndex);
          points2 = matchHandler.GetClub2Points(firstMatchIndex);
          separator = "-";
        }
      }
      else
      {
        if (matchHandler.ContainsMatch(firstMatchIndex))
        {
          matchHandler.GetClubCoursePoints(courseName, firstMatchIndex,
          out points1, out points2);
          separator = "-";
        }
      }
      // Printer blocks start at 47, 65 and 83, 18 apart, each with 7-wide right-aligned points
      // around a centred separator.
      columns[2] = new ColumnPrinter(points1, 47, 54, 1,
        StringAlignment.Far, PrintMedias.EPrinter);
      columns[3] = new ColumnPrinter(separator, 55, 56, 1,
        StringAlignment.Center, PrintMedias.EPrinter);
      columns[4] = new ColumnPrinter(points2, 57, 64, 1,
        StringAlignment.Far, PrintMedias.EPrinter);
      // With separator "-" each block is 2 + 6 + 1 + 1 + 1 + 6 + 2 = 19 characters, while an empty
      // separator makes it 18. Points longer than six characters widen it.
      matchPoints += string.Format("  {0,6} {1} {2,6}  ", points1, separator, points2);

      // Resetting before each block keeps the previous match's values out of a block whose match
      // does not exist.
      points1 = "";
      points2 = "";
      separator = "";
      if (totalPoints)
      {
        if (matchHandler.ContainsMatch(firstMatchIndex + 1))
        {
          points1 = matchHandler.GetClub1Points(firstMatchIndex + 1);
          points2 = matchHandler.GetClub2Points(firstMatchIndex + 1);
          separator = "-";
        }
      }
      else
      {
        if (matchHandler.ContainsMatch(firstMatchIndex + 1))
        {
          matchHandler.GetClubCoursePoints(courseName, firstMatchIndex + 1,
          out points1, out points2);
          separator = "-";
        }
      }
      columns[5] = new ColumnPrinter(points1, 65, 72, 1,
        StringAlignment.Far, PrintMedias.EPrinter);
      columns[6] = new ColumnPrinter(separator, 73, 74, 1,
        StringAlignment.Center, PrintMedias.EPrinter);
      columns[7] = new ColumnPrinter(points2, 75, 82, 1,
        StringAlignment.Far, PrintMedias.EPrinter);
      matchPoints += string.Format("  {0,6} {1} {2,6}  ", points1, separator, points2);

      points1 = "";
      points2 = "";
      separator = "";
      if (totalPoints)
      {
        if (matchHandler.ContainsMatch(firstMatchIndex + 2))
        {
          points1 = matchHandler.GetClub1Points(firstMatchIndex + 2);
          points2 = matchHandler.GetClub2Points(firstMatchIndex + 2);
          separator = "-";
        }
      }
      else
      {
        if (matchHandler.ContainsMatch(firstMatchIndex + 2))
        {
          matchHandler.GetClubCoursePoints(courseName, firstMatchIndex + 2,
          out points1, out points2);
          separator = "-";
        }
      }
      columns[8] = new ColumnPrinter(points1, 83, 90, 1,
        StringAlignment.Far, PrintMedias.EPrinter);
      columns[9] = new ColumnPrinter(separator, 91, 92, 1,
        StringAlignment.Center, PrintMedias.EPrinter);
      columns[10] = new ColumnPrinter(points2, 93, 100, 1,
        StringAlignment.Far, PrintMedias.EPrinter);

      matchPoints += string.Format("  {0,6} {1} {2,6}  ", points1, separator, points2);
      if (totalPoints)
      {
        handler.AddPrintObject(new StyleMultiColumnPrintObject(columns, true, false));
      }
      else
      {
        handler.AddPrintObject(new MultiColumnPrintObject(columns));
      }

      handler.PrintToFile(file, matchPoints);
    }
    #endregion Private Methods declarations
  }
}
