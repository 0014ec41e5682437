/*
 * Writes a division result sheet for club-versus-club matches to two outputs at once: print
 * objects queued on an IPrintHandler, and a fixed-width text file, optionally wrapped as HTML,
 * written through handler.PrintToFile. PrintDanishClubResults first lists every match with both
 * club names and total points. When course points are requested, it then prints the matches in
 * blocks of three, with one row per course and a total row, calling
 * PrintDanishClubMatchCoursePoints for each row. Each row is built twice, as ColumnPrinter
 * positions for the printer and as a padded format string for the file, so a layout change has to
 * be made in both.
 */
using System;
using System.Linq;
using System.Text;
using ObriRio.DanishClubMatch;
using ObriRio.DataAccessLayer;
using System.IO;
using System.Drawing;

namespace ObriRio.PrintingEngine
{
	class DanishClubMatchPrinter
	{
		/// <summary>
		/// Matches are addressed 1-based on MatchHandler (matchNo + 1) while the loop counter is
		/// 0-based. The method returns 0 whether the print completes or an exception is caught.
		/// </summary>
		public static int PrintDanishClubResults(MatchHandler matchHandler, Competition competition, string filePath, bool requireNewPage, bool printCoursePoints, IPrintHandler handler)
		{
			try
			{
				// The stream below opens in Append mode, so the old file is removed first;
				// otherwise a new run would be added after the previous output. A failed delete,
				// for example when there is no file yet, is ignored.
				File.Delete(filePath);
			}
			catch
			{
				// Nevermind...
			}

			FileStream fileStream = null;
			StreamWriter file = null;

			try
			{
				// An empty path opens no stream; file stays null and is still passed to every
				// PrintToFile call.
				if (filePath != "")
				{
					fileStream = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
					file = new StreamWriter(fileStream, Encoding.Default);
				}

				if (handler.PrintMedia == PrintMedias.EHtml)
				{
					PrintHandler.PrintHtmlFileStart(file, "Divisions Resultat");
				}

				// The page header holds the competition header on the left (0–70) and a localized
				// clock text with the current time, right-aligned in 70–100.
				PrintElement printEl = new PrintElement(null);
				string header = PrintHandler.FormatPrintHeader(competition);

				printEl.AddText(header, 0, 70);
				string footer = string.Format(handler.GetString("KLO.Text"), DateTime.Now.ToLongTimeString());
				printEl.AddText(footer, StringAlignment.Far, 70, 100);
				handler.SetHeader(printEl);

				if (handler.PrintMedia == PrintMedias.EHtml)
				{
					handler.PrintToFile(file, "\r\n<h2>" + header + "</h2>\r\n");
					handler.PrintToFile(file, "\r\n<pre>");
				}

				// The longest club name sets the padding of both club fields in the file line, so
				// the "-" separators and points line up across matches.
				int longestName = matchHandler.GetLongestClubNameLength();
				for (int matchNo = 0; matchNo < matchHandler.MatchCount; matchNo++)
				{
					string club1 = matchHandler.GetClub1Name(matchNo + 1);
					string club2 = matchHandler.GetClub2Name(matchNo + 1);
					string pointsClub1 = matchHandler.GetClub1Points(matchNo + 1);
					string pointsClub2 = matchHandler.GetClub2Points(matchNo + 1);

					// Printer columns are start and end positions from 0 to 100 across the page;
					// the file line below carries the same fields.
					ColumnPrinter[] columns = new ColumnPrinter[8];
					columns[0] = new ColumnPrinter("Match", 0, 8, 1, StringAlignment.Near, PrintMedias.EPrinter);
					columns[1] = new ColumnPrinter((matchNo + 1) + ":", 8, 12, 1, StringAlignment.Far, PrintMedias.EPrinter);
					columns[2] = new ColumnPrinter(club1, 15, 40, 1, StringAlignment.Near, PrintMedias.EPrinter);
					columns[3] = new ColumnPrinter("-", 41, 44, 1, StringAlignment.Near, PrintMedias.EPrinter);
					columns[4] = new ColumnPrinter(club2, 45, 70, 1, StringAlignment.Near, PrintMedias.EPrinter);
					columns[5] = new ColumnPrinter(pointsClub1, 71, 78, 1, StringAlignment.Near, PrintMedias.EPrinter);
					columns[6] = new ColumnPrinter("-", 79, 81, 1, StringAlignment.Near, PrintMedias.EPrinter);
					columns[7] = new ColumnPrinter(pointsClub2, 82, 100, 1, StringAlignment.Near, PrintMedias.EPrinter);
					handler.AddPrintObject(new MultiColumnPrintObject(columns));

					// The format is built at run time because the width comes from longestName.
					// With a width of 12 it becomes "{1,-12}" and "{2,-12}", so match 3 is written
					// as "Match   3:  " followed by both names padded to 12 and each point value
					// right-aligned in 6.
					string printText = "Match {0,3}:  {1,-" + longestName.ToString() + "} - {2,-" + longestName.ToString() + "}  {3,6} - {4,6}";
					string classText = string.Format(printText, (matchNo + 1).ToString(), club1, club2, pointsClub1, pointsClub2);

					handler.PrintToFile(file, classText);
				}

				// For printer output, an empty header carrying requireNewPage and an empty object
				// close the match list before any course-point blocks; HTML output skips both.
				if (handler.PrintMedia != PrintMedias.EHtml)
				{
					handler.AddPrintObject(new HeaderPrintObject("", false, handler.PrintMedia, requireNewPage));
					handler.AddPrintObject(new EmptyPrintObject());
				}

				if (printCoursePoints)
				{
					// Four blank lines separate the match list from the course-point blocks in the
					// file.
					handler.PrintToFile(file, "");
					handler.PrintToFile(file, "");
					handler.PrintToFile(file, "");
					handler.PrintToFile(file, "");

					int iMatch = 1;

					// Three matches share one block, so the block count rounds up. With 7 matches,
					// (7 + 2) / 3 = 3 blocks cover matches 1–3, 4–6 and 7–9; matches 8 and 9 fail
					// ContainsMatch and print as blank columns.
					for (int i = 0; i < (matchHandler.MatchCount + 2) / 3; i++)
					{
						// Saved before iMatch advances by three, because every course row in this
						// block reads the three matches starting here.
						int firstMatchIndex = iMatch;

						ColumnPrinter[] columns = new ColumnPrinter[3];

						string text1 = "";
						string textAll = "";
						if (matchHandler.ContainsMatch(iMatch))
						{
							text1 = "Match " + iMatch.ToString();
							// The first label is right-aligned in 47 characters and the next two
							// in 19, the width of one points block in the course rows, so in the
							// file each label sits roughly above its points.
							textAll = string.Format("{0,47}", "Match " + iMatch.ToString());
						}

						columns[0] = new ColumnPrinter(text1, 50, 65, 1, StringAlignment.Center, PrintMedias.EPrinter);
						iMatch++;

                        text1 = "";
						if (matchHandler.ContainsMatch(iMatch))
						{
							text1 = "Match " + iMatch.ToString();
							textAll += string.Format("{0,19}", "Match " + iMatch.ToString());
						}

						columns[1] = new ColumnPrinter(text1, 65, 85, 1, StringAlignment.Center, PrintMedias.EPrinter);
						iMatch++;

                        text1 = "";
						if (matchHandler.ContainsMatch(iMatch))
						{
							text1 = "Match " + iMatch.ToString();
							textAll += string.Format("{0,19}", "Match " + iMatch.ToString());
						}

						columns[2] = new ColumnPrinter(text1, 85, 100, 1, StringAlignment.Center, PrintMedias.EPrinter);
						iMatch++;

						handler.AddPrintObject(new MultiColumnPrintObject(columns));
						handler.PrintToFile(file, textAll);

						PrintDanishClubMatchCoursePoints("H1", "(H -20, H 21-, H 35-)", matchHandler, firstMatchIndex, file, handler);
						PrintDanishClubMatchCoursePoints("H2", "(H 40-, H 45-)", matchHandler, firstMatchIndex, file, handler);
						PrintDanishClubMatchCoursePoints("H3", "(H -16, H 50-, H 55-)", matchHandler, firstMatchIndex, file, handler);
						PrintDanishClubMatchCoursePoints("H4", "(H 60-, H 65-)", matchHandler, firstMatchIndex, file, handler);
						PrintDanishClubMatchCoursePoints("H5", "(H 70-)", matchHandler, firstMatchIndex, file, handler);
						PrintDanishClubMatchCoursePoints("H6", "(H -14, H -16B)", matchHandler, firstMatchIndex, file, handler);
						PrintDanishClubMatchCoursePoints("H7", "(H -20B, H 21-B, H 35-B)", matchHandler, firstMatchIndex, file, handler);
						PrintDanishClubMatchCoursePoints("H8", "(H-12, H-14B, H-20C, H21-C)", matchHandler, firstMatchIndex, file, handler);
						PrintDanishClubMatchCoursePoints("D1", "(D -20, D 21-, D 35-)", matchHandler, firstMatchIndex, file, handler);
						PrintDanishClubMatchCoursePoints("D2", "(D 40-, D 45-)", matchHandler, firstMatchIndex, file, handler);
						PrintDanishClubMatchCoursePoints("D3", "(D -16, D 50-, D 55-)", matchHandler, firstMatchIndex, file, handler);
						PrintDanishClubMatchCoursePoints("D4", "(D 60-, D 65-)", matchHandler, firstMatchIndex, file, handler);
						PrintDanishClubMatchCoursePoints("D5", "(D 70-)", matchHandler, firstMatchIndex, file, handler);
						PrintDanishClubMatchCoursePoints("D6", "(D -14, D -16B)", matchHandler, firstMatchIndex, file, handler);
						PrintDanishClubMatchCoursePoints("D7", "(D -20B, D 21-B, D 35-B)", matchHandler, firstMatchIndex, file, handler);
						PrintDanishClubMatchCoursePoints("D8", "(D-12, D-14B, D-20C, D21-C)", matchHandler, firstMatchIndex, file, handler);
						// Course "9" goes through GetClubCoursePoints the same way as the lettered
						// courses.
						PrintDanishClubMatchCoursePoints("9", "(H/D -10, H/D -12B, Beg.)", matchHandler, firstMatchIndex, file, handler);
						// The total row uses the totalPoints overload, which shows each match's
						// overall club points instead of the points for one course.
						PrintDanishClubMatchCoursePoints("Ialt:", "", matchHandler, firstMatchIndex, file, true, handler);

						handler.PrintToFile(file, "");
						handler.PrintToFile(file, "");

						if (handler.PrintMedia != PrintMedias.EHtml)
						{
							// Each block ends with the same header and empty object as the match
							// list, so requireNewPage applies after every block too.
							handler.AddPrintObject(new HeaderPrintObject("", false, handler.PrintMedia, requireNewPage));
							handler.AddPrintObject(new EmptyPrintObject());
						}
					}
				}

				if (handler.PrintMedia == PrintMedias.EHtml)
				{
					// Closes the <pre> opened before the match list.
					handler.PrintToFile(file, "</pre>\r\n");
				}

				if (filePath != "")
				{
					if (handler.PrintMedia == PrintMedias.EHtml)
					{
						PrintHandler.PrintHtmlFileEnd(file);
					}

					try
					{
						// Closes the writer first, then its underlying stream; any errors from
						// closing are ignored.
						file.Close();
						fileStream.Close();
					}
					catch
					{ }
				}
			}
			catch
			{
				// On any failure the partly written file is closed and deleted, so no incomplete
				// result sheet is left on disk.
				if (filePath != "")
				{
					try
					{
						file.Close();
						fileStream.Close();
					}
					catch
					{ }

					// Delete file
					try
					{
						File.Delete(filePath);
					}
					catch
					{
						// Nevermind, it was just a try...
					}
				}

				return 0;
			}

			return 0;
		}

        /// <summary>
        /// Course-row overload with totalPoints false, used for every row except the total.
        /// </summary>
        private static void PrintDanishClubMatchCoursePoints(string courseName, string categories, MatchHandler matchHandler, int firstMatchIndex, StreamWriter file, IPrintHandler handler)
        {
            PrintDanishClubMatchCoursePoints(courseName, categories, matchHandler, firstMatchIndex, file, false, handler);
        }

		/// <summary>
		/// Writes one row for a course and the three matches firstMatchIndex, +1 and +2: the course
		/// name and its categories, then for each match club 1 points, "-" and club 2 points. A
		/// match that ContainsMatch rejects leaves all three of its fields empty, so in a block
		/// where only match 7 exists the last two groups are blank. With totalPoints set, the match
		/// totals are shown instead and the row is styled.
		/// </summary>
		private static void PrintDanishClubMatchCoursePoints(string courseName, string categories, MatchHandler matchHandler, int firstMatchIndex, StreamWriter file, bool totalPoints, IPrintHandler handler)
		{
			string printText = "";

			ColumnPrinter[] columns = new ColumnPrinter[11];
			columns[0] = new ColumnPrinter(courseName, 0, 5, 1, StringAlignment.Near, PrintMedias.EPrinter);
			columns[1] = new ColumnPrinter(categories, 5, 46, 1, StringAlignment.Near, PrintMedias.EPrinter);
			// File-line layout: the name is padded to 5 and the categories to 27, then each match
			// gets two spaces, points right-aligned in 6, the delimiter, points in 6 and two
			// spaces. An absent match has an empty delimiter, so its block is one character
			// shorter.
			printText += string.Format("{0,-5}", courseName);
			printText += string.Format("{0,-27}", categories);

			string points1 = "";
			string points2 = "";
			string pointsDelimiter = "";
			if (totalPoints)
			{
				if (matchHandler.ContainsMatch(firstMatchIndex))
				{
					points1 = matchHandler.GetClub1Points(firstMatchIndex);
					points2 = matchHandler.GetClub2Points(firstMatchIndex);
					pointsDelimiter = "-";
				}
			}
			else
			{
				if (matchHandler.ContainsMatch(firstMatchIndex))
				{
					// Fills both clubs' points for this course through out parameters, replacing
					// the empty defaults.
					matchHandler.GetClubCoursePoints(courseName, firstMatchIndex, out points1, out points2);
					pointsDelimiter = "-";
				}
			}			
			// Printer columns for the first match span 47–64; the second and third matches repeat
			// the pattern at 65–82 and 83–100.
			columns[2] = new ColumnPrinter(points1, 47, 54, 1, StringAlignment.Far, PrintMedias.EPrinter);
			columns[3] = new ColumnPrinter(pointsDelimiter, 55, 56, 1, StringAlignment.Center, PrintMedias.EPrinter);
			columns[4] = new ColumnPrinter(points2, 57, 64, 1, StringAlignment.Far, PrintMedias.EPrinter);

			printText += string.Format("  {0,6} {1} {2,6}  ", points1, pointsDelimiter, points2);

			// Match no 2;
			points1 = "";
			points2 = "";
			pointsDelimiter = "";
			if (totalPoints)
			{
				if (matchHandler.ContainsMatch(firstMatchIndex+1))
				{
					points1 = matchHandler.GetClub1Points(firstMatchIndex+1);
					points2 = matchHandler.GetClub2Points(firstMatchIndex+1);
					pointsDelimiter = "-";
				}
			}
			else
			{
				if (matchHandler.ContainsMatch(firstMatchIndex+1))
				{
					matchHandler.GetClubCoursePoints(courseName, firstMatchIndex+1, out points1, out points2);
					pointsDelimiter = "-";
				}
			}	
			columns[5] = new ColumnPrinter(points1, 65, 72, 1, StringAlignment.Far, PrintMedias.EPrinter);
			columns[6] = new ColumnPrinter(pointsDelimiter, 73, 74, 1, StringAlignment.Center, PrintMedias.EPrinter);
			columns[7] = new ColumnPrinter(points2, 75, 82, 1, StringAlignment.Far, PrintMedias.EPrinter);
			printText += string.Format("  {0,6} {1} {2,6}  ", points1, pointsDelimiter, points2);

			// Match no 3;
			points1 = "";
			points2 = "";
			pointsDelimiter = "";
			if (totalPoints)
			{
				if (matchHandler.ContainsMatch(firstMatchIndex+2))
				{
					points1 = matchHandler.GetClub1Points(firstMatchIndex+2);
					points2 = matchHandler.GetClub2Points(firstMatchIndex+2);
					pointsDelimiter = "-";
				}
			}
			else
			{
				if (matchHandler.ContainsMatch(firstMatchIndex+2))
				{
					matchHandler.GetClubCoursePoints(courseName, firstMatchIndex+2, out points1, out points2);
					pointsDelimiter = "-";
				}
			}	
			columns[8] = new ColumnPrinter(points1, 83, 90, 1, StringAlignment.Far, PrintMedias.EPrinter);
			columns[9] = new ColumnPrinter(pointsDelimiter, 91, 92, 1, StringAlignment.Center, PrintMedias.EPrinter);
			columns[10] = new ColumnPrinter(points2, 93, 100, 1, StringAlignment.Far, PrintMedias.EPrinter);
			printText += string.Format("  {0,6} {1} {2,6}  ", points1, pointsDelimiter, points2);

			if (totalPoints)
			{
				// The total row goes through StyleMultiColumnPrintObject with its first flag set,
				// while course rows use a plain MultiColumnPrintObject.
				handler.AddPrintObject(new StyleMultiColumnPrintObject(columns, true, false));
			}
			else
			{
				handler.AddPrintObject(new MultiColumnPrintObject(columns));
			}
			
			handler.PrintToFile(file, printText);
		}
	}
}
