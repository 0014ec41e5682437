/*
 * Builds an overview with one row per category and sends it to the print handler as column
 * objects. When a path is given, it also writes the same cells to a text file as fixed-width
 * lines. The handler receives a header element, a heading row, one MultiColumnPrintObject per
 * category and a closing EndPrintObject. Each row counts entrants by status and shows the leading
 * time, the best time and place still reachable, and whether awards are ready. One clock reading
 * drives both the printed time stamp and the upcoming-time figures.
 */
using System;
using System.Text;
using System.IO;
using ObriRio.DataAccessLayer;
using ObriRio.CommunicationClasses;
using ObriRio.UtilityClasses;
using ObriRio.CalculationManager;

namespace ObriRio.PrintingEngine
{
	/// <summary>
	/// Stateless: its only member is static, so no instance is needed.
	/// </summary>
	class ResultsSummaryPrinter
	{
		/// <summary>
		/// Prints a summary of the results not including the actual results
		/// </summary>
		/// <param name="catsToPrint">The categories to print results for.</param>
		/// <param name="competition">The competition to print results for.</param>
		/// <param name="filePath">If not empty, the summary is also written to this file.</param>
		/// <param name="includeOutsidersInResults">Should competitors in outsiders categories be included in the calculation of the status in the main categories</param>
		/// <param name="handler">The handler</param>
		public static int PrintResultsSummary(CategoryPrints[] catsToPrint, Competition competition, string filePath, bool includeOutsidersInResults, IPrintHandler handler)
		{
			// Clears earlier output first and swallows any failure, including the exception
			// File.Delete throws for an empty path.
			try
			{
				File.Delete(filePath);
			}
			catch
			{
			}
			FileStream file = null;
			StreamWriter fileWriter = null;
			try
			{
				// An empty path means print only: the writer stays null and is passed to
				// PrintToFile as null.
				if (filePath != "")
				{
					// Append on a freshly deleted file starts it empty; if the delete failed, new
					// lines follow the old content.
					file = new FileStream(filePath, FileMode.Append, FileAccess.Write,
						FileShare.ReadWrite);
					fileWriter = new StreamWriter(file, Encoding.Default);
				}
				PrintElement pe = new PrintElement(null);
				string s = PrintHandler.FormatPrintHeader(competition);
				pe.AddText(s, 0, 70);
				// Read once so that the header time stamp and the still-possible figures below
				// refer to the same moment.
				DateTime now = DateTime.Now;
				string now2 = String.Format(handler.GetString("KLO.Text"), now.ToLongTimeString());
				// The time stamp sits right-aligned in the 70-100 span, beside the header text in
				// 0-70.
				pe.AddText(now2, System.Drawing.StringAlignment.Far, 70, 100);

				handler.SetHeader(pe);

				// The file has no page header, so header text and time stamp are joined on one
				// line.
				handler.PrintToFile(fileWriter, s + "  " + now2);
				handler.AddPrintObject(new EmptyPrintObject());
				handler.PrintToFile(fileWriter, "");

				handler.AddPrintObject(new HeaderPrintObject("", false, 5, 100, handler.PrintMedia));

				string line = "";

				// The ten start/end pairs tile 0-100 without gaps, and the data rows below reuse
				// the same spans, so a column change must be made in both arrays.
				ColumnPrinter[] twm = new ColumnPrinter[10];
				twm[0] = new ColumnPrinter(handler.GetString("CATEGORY.Text"), 0, 10, 1,
					System.Drawing.StringAlignment.Near, handler.PrintMedia);
				// Text lines use fixed widths: the category is left-aligned in 8 characters,
				// counts are right-aligned in 8, and the last four cells take 12, each after one
				// space; "H21" becomes "H21     " and a count of 12 becomes "      12".
				line = string.Format("{0,-8}", handler.GetString("CATEGORY.Text"));
				twm[1] = new ColumnPrinter(handler.GetString("ALL.Text"), 10, 16, 1,
					System.Drawing.StringAlignment.Far, handler.PrintMedia);
				line += string.Format(" {0,8}", handler.GetString("ALL.Text"));
				twm[2] = new ColumnPrinter(handler.GetString("TIME.Text"), 16, 22, 1,
					System.Drawing.StringAlignment.Far, handler.PrintMedia);
				line += string.Format(" {0,8}", handler.GetString("TIME.Text"));
				twm[3] = new ColumnPrinter(handler.GetString("DNF_SHORT.Text"), 22, 28, 1,
					System.Drawing.StringAlignment.Far, handler.PrintMedia);
				line += string.Format(" {0,8}", handler.GetString("DNF_SHORT.Text"));
				twm[4] = new ColumnPrinter(handler.GetString("DISQUALIFIED_SHORT.Text"), 28, 34, 1,
					System.Drawing.StringAlignment.Far, handler.PrintMedia);
				line += string.Format(" {0,8}", handler.GetString("DISQUALIFIED_SHORT.Text"));
				twm[5] = new ColumnPrinter(handler.GetString("OPEN_SHORT.Text"), 34, 40, 1,
					System.Drawing.StringAlignment.Far, handler.PrintMedia);
				line += string.Format(" {0,8}", handler.GetString("OPEN_SHORT.Text"));
				twm[6] = new ColumnPrinter(handler.GetString("BEST_TIME.Text"), 40, 55, 1,
					System.Drawing.StringAlignment.Far, handler.PrintMedia);
				line += string.Format(" {0,12}", handler.GetString("BEST_TIME.Text"));
				twm[7] = new ColumnPrinter(handler.GetString("POSSIBLE_TIME_SHORT.Text"), 55, 70, 1,
					System.Drawing.StringAlignment.Far, handler.PrintMedia);
				line += string.Format(" {0,12}", handler.GetString("POSSIBLE_TIME_SHORT.Text"));
				twm[8] = new ColumnPrinter(handler.GetString("POSSIBLE_POSITION_SHORT.Text"), 70, 85, 1,
					System.Drawing.StringAlignment.Far, handler.PrintMedia);
				line += string.Format(" {0,12}", handler.GetString("POSSIBLE_POSITION_SHORT.Text"));
				twm[9] = new ColumnPrinter(handler.GetString("AWARDS_SHORT.Text"), 85, 100, 1,
					System.Drawing.StringAlignment.Far, handler.PrintMedia);
				line += string.Format(" {0,12}", handler.GetString("AWARDS_SHORT.Text"));
				handler.AddPrintObject(new MultiColumnPrintObject(twm));
				handler.PrintToFile(fileWriter, line);

				foreach (CategoryPrints cp in catsToPrint)
				{
					// Categories without entrants produce no row.
					if (cp.TotalCount >= 1)
					{
						string status = "";
						// Sorting has to come first because OK[0] below is read as the leading
						// time; with no finishers that cell stays empty.
						cp.SortLists();
						string prPers = "";
						ColumnPrinter[] col1 = new ColumnPrinter[10];
						col1[0] = new ColumnPrinter(cp.Name, 0, 10, 1, System.Drawing.StringAlignment.Near, handler.PrintMedia);
						prPers = string.Format("{0,-8}", cp.Name);
						col1[1] = new ColumnPrinter(cp.TotalCount.ToString(), 10, 16, 1, System.Drawing.StringAlignment.Center, handler.PrintMedia);
						prPers += string.Format(" {0,8}", cp.TotalCount.ToString());
						col1[2] = new ColumnPrinter(cp.OkCount.ToString(), 16, 22, 1, System.Drawing.StringAlignment.Center, handler.PrintMedia);
						prPers += string.Format(" {0,8}", cp.OkCount.ToString());
						col1[3] = new ColumnPrinter(cp.DnfCount.ToString(), 22, 28, 1, System.Drawing.StringAlignment.Center, handler.PrintMedia);
						prPers += string.Format(" {0,8}", cp.DnfCount.ToString());
						col1[4] = new ColumnPrinter(cp.DisqualifiedCount.ToString(), 28, 34, 1, System.Drawing.StringAlignment.Center, handler.PrintMedia);
						prPers += string.Format(" {0,8}", cp.DisqualifiedCount.ToString());
						col1[5] = new ColumnPrinter(cp.OpenCount.ToString(), 34, 40, 1, System.Drawing.StringAlignment.Center, handler.PrintMedia);
						prPers += string.Format(" {0,8}", cp.OpenCount.ToString());
						string winnerTime = "";
						if (cp.OK.Count > 0)
						{
							winnerTime = Utilities.GetTime(((Person)cp.OK[0]).ResultTime, (int)handler.TimingAccuracy, false);
						}
						col1[6] = new ColumnPrinter(winnerTime, 40, 55, 1, System.Drawing.StringAlignment.Far, handler.PrintMedia);
						prPers += string.Format(" {0,12}", winnerTime);
						string possTime = "";
						string possPos = "";
						// Uses the same clock reading as the header; a result of zero or less
						// leaves both the time and the place cells empty.
						int bestT = cp.GetBestPossibleUpcomingTime(competition.StartTime, now.TimeOfDay, includeOutsidersInResults);
						if (bestT > 0)
						{
							// The raw value is converted from the handler's timing accuracy to
							// milliseconds and then formatted with accuracy 1000, unlike the
							// winner time, which is formatted directly.
							possTime = Utilities.GetTime(CalculationsHandler.ConvertTime(bestT, handler.TimingAccuracy, Competition.TimingAccuracy.Second), 1000, false);
							// A place is shown only when the lookup returns a positive position.
							int possPlace = cp.GetPositionForTime(bestT, true, includeOutsidersInResults);
							if (possPlace > 0)
							{
								possPos = possPlace.ToString();
							}
						}
						col1[7] = new ColumnPrinter(possTime, 55, 70, 1, System.Drawing.StringAlignment.Far, handler.PrintMedia);
						prPers += string.Format(" {0,12}", possTime);
						col1[8] = new ColumnPrinter(possPos, 70, 85, 1, System.Drawing.StringAlignment.Center, handler.PrintMedia);
						prPers += string.Format(" {0,12}", possPos);
						// The award cell shows yes when the category is ready, no only when it has
						// prizes, and stays blank when it has no prizes and is not ready.
						if (cp.ReadyForAwards(competition.StartTime, now.TimeOfDay, includeOutsidersInResults))
						{
							status = handler.GetString("YES.Text");
						}
						else
						{
							if (cp.Prizes > 0)
							{
								status = handler.GetString("NO.Text");
							}
						}
						col1[9] = new ColumnPrinter(status, 85, 100, 1, System.Drawing.StringAlignment.Center, handler.PrintMedia);
						prPers += string.Format(" {0,12}", status);
						handler.AddPrintObject(new MultiColumnPrintObject(col1));
						handler.PrintToFile(fileWriter, prPers);
					}
				}
				// Ends the print object sequence after the last category row.
				handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));

				if (filePath != "")
				{
					try
					{
						fileWriter.Close();
						file.Close();
					}
					catch
					{
					}
				}
			}
			catch
			{
				// On any failure the partial file is closed and removed, then the exception is
				// rethrown; the inner catch also absorbs the error raised when the writer was
				// never created.
				if (filePath != "")
				{
					try
					{
						fileWriter.Close();
						file.Close();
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
				throw;
			}
			// Returns 0 for every completed run; failures arrive as exceptions.
			return 0;
		}
	}
}
