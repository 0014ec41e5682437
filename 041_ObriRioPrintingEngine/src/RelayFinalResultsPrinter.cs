/*
 * Prints final relay results category by category. Each category goes both to the print handler
 * and, through a FilePrinter, to a file whose text is also passed back. Print sets the page header
 * and writes the file header and category links. Then, for each category that has entries, it adds
 * a bold title, the optional leg course lengths, and one team row followed by one row per leg
 * runner. It tells the title object how many lines must stay on the same page as it. Column
 * positions come from language-specific layouts looked up on the handler.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using System.IO;
using System.Drawing;
using ObriRio.CalculationManager;

namespace ObriRio.PrintingEngine
{
	public class RelayFinalResultsPrinter
	{
		/// <summary>
		/// If the FilePrinter cannot be created, nothing is printed and fileOutput stays empty. An
		/// exception thrown during printing is logged, when a log is given, and the file is closed
		/// with Close(true) rather than Close(false).
		/// </summary>
		public static void Print(ObriRio.CommunicationClasses.CategoryPrints[] catsToPrint, Competition competition, IPrintHandler handler, string title, ILogProvider log, string filePath,bool requireNewPage, bool includeNotStarted, bool longClubNames, bool firstNameFirst,bool removeHtmlTags,  out string fileOutput)
		{
			fileOutput = "";

			PrintMedias printMedia = handler.PrintMedia;
			FilePrinter filePrinter = FilePrinter.Create(filePath, title, handler, removeHtmlTags);
			int timingAccuracy = (int)competition.GetTimingAccuracy();

			if (filePrinter == null) return;
			
			try
			{
				PrintElement header = new PrintElement(null);
				string competitionHeader = PrintHandler.FormatPrintHeader(competition);
				header.AddText(competitionHeader, 0, 70);
			
				string klo = string.Format(handler.GetString("KLO.Text"), DateTime.Now.ToLongTimeString()); //Generate date and time print
				header.AddText(klo, StringAlignment.Far, 70, 100);
				
				handler.SetHeader(header);
				filePrinter.WriteHeader(competition);
				filePrinter.WriteCategoryLinks(catsToPrint);

                int categoryNumber = 1;
                bool firstCategory = true;

				foreach (ObriRio.CommunicationClasses.CategoryPrints cat in catsToPrint)
				{
					// A category with a total count below 1 gets no title or rows at all.
					if (cat.TotalCount < 1) continue;

					// A page break is requested only for categories after the first one, and only
					// when requireNewPage is set.
					BoldHeaderPrintObject catHeader = new BoldHeaderPrintObject(cat.Name, false,handler.PrintMedia, !firstCategory && requireNewPage);
                    firstCategory = false;
					handler.AddPrintObject(catHeader);
					handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));

					// Every line queued after the title is matched by an IncreaseSamePageCount
					// call. This includes the result lines, which are counted through
					// printedLines, so the title knows how many lines must follow it on the page.
					catHeader.IncreaseSamePageCount();
					
					fileOutput = filePrinter.WriteTitle(cat.Name,categoryNumber);

                    categoryNumber++;
					filePrinter.StartHtmlPreSection();				

					// An empty string means the category has no leg lengths. In that case neither
					// the lengths line nor its extra blank line is added.
					string extraInfo = PrintCourseLengths(cat, handler, filePrinter);			
					if (extraInfo != "")
					{
						catHeader.IncreaseSamePageCount();
						fileOutput += extraInfo;
						handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
						catHeader.IncreaseSamePageCount();
						fileOutput += filePrinter.AddEmptyLine();
					}
					
					int printedLines = 0;

					List<ObriRio.CalculationManager.Relay.TeamFinalResult> results = cat.GetTeamFinalResults();
					// Subtype 1 turns on the reduced leg-row format in PrintResults.
					fileOutput += PrintResults(results, handler, printMedia, filePrinter, timingAccuracy, includeNotStarted, longClubNames, firstNameFirst, competition.CompetitionSubType==1, out printedLines);
					catHeader.IncreaseSamePageCount(printedLines);


					handler.AddPrintObject(new EndPrintObject(false, handler.PrintMedia));
					catHeader.IncreaseSamePageCount();
					fileOutput += filePrinter.AddEmptyLine();

					filePrinter.EndHtmlPreSection();
				}

				filePrinter.Close(false);
			}
			catch (Exception ex)
			{
				if (log != null)
				{
					log.FireLog("RelayFinalResultsPrinter::Print(): "  + ex.Message);
				}

				filePrinter.Close(true);
			}
		}

		/// <summary>
		/// Joins the leg lengths to one decimal place inside parentheses. For lengths 5.2, 4.8 and
		/// 6 this gives "(5.2 + 4.8 + 6.0)". The text goes to the print handler and to the file,
		/// and the file text is returned.
		/// </summary>
		private static string PrintCourseLengths(ObriRio.CommunicationClasses.CategoryPrints category, IPrintHandler handler, FilePrinter filePrinter)
		{
			List<double> lengths = category.GetCourseLengthsOfLegs();
			if (lengths.Count > 0)
			{
				string total = "";
				foreach (double length in lengths)
				{
					if (total == "")
						total = String.Format("({0:0.0}", length);
					else
						total += String.Format(" + {0:0.0}", length);
				}
				total +=")";

				handler.AddPrintObject(new HeaderPrintObject(total,false,5,100, handler.PrintMedia));

				return filePrinter.Write(total);
			}
			return "";
		}

		/// <summary>
		/// lineCount counts the team rows plus their leg rows. For example, three printed teams
		/// with four legs each give 15.
		/// </summary>
		private static string PrintResults(
            List<ObriRio.CalculationManager.Relay.TeamFinalResult> results, 
            IPrintHandler handler, 
            PrintMedias printMedia, 
            FilePrinter filePrinter, 
            int timingAccuracy, 
            bool includeNotStarted, 
            bool longClubNames,
			bool firstNameFirst, 
            bool partioPrint,
			out int lineCount)
		{
			string fileOutput = "";

			// Both layout dictionaries must contain keys 1 to 7. For each column n, entry n
			// supplies the two layout values for the printed column, and the HTML layout is passed
			// with the same n. A layout missing for the handler's language code makes the
			// dictionary lookup throw.
			Dictionary<int, int[]> layout = handler.PrintLayouts["ETeamFinalResultsPrinter_" + handler.LanguageCode];
			Dictionary<int, int[]> htmlLayout = handler.PrintLayouts["ETeamFinalResultsPrinterHtml_" + handler.LanguageCode];

			lineCount = 0;
			foreach (ObriRio.CalculationManager.Relay.TeamFinalResult res in results)
			{
				// Teams with status 0 are never listed. Teams with status 5 are listed only when
				// includeNotStarted is set.
				if (res.Team.CheckingStatus != 0 && (res.Team.CheckingStatus != 5 || includeNotStarted))
				{
					string resultInfo = "";
					
					ColumnPrinter[] columnInfo = new ColumnPrinter[7];
					//Position
					string posStr = Utilities.FormatPosition(res.Position, "- ");
					columnInfo[0] = new ColumnPrinter(posStr, layout[1][0], layout[1][1],1,System.Drawing.StringAlignment.Far,printMedia);
					resultInfo += Utilities.HtmlFormat(htmlLayout, 1, posStr);

					//Team number
					string comNoStr = "";
					// A competition number or team number of 0 or less is left out.
					if (res.Team.CompNo > 0)
					{
					    comNoStr = res.Team.CompNo.ToString();
					}
					columnInfo[1] = new ColumnPrinter(comNoStr, layout[2][0], layout[2][1], 1, System.Drawing.StringAlignment.Far, printMedia);
					resultInfo += Utilities.HtmlFormat(htmlLayout, 2, comNoStr);

					//Team name
					string name = res.Team.ClubName;
					if (longClubNames)
					{
						name = handler.GetLongClubName(res.Team.ClubName, false);
					}

					if (res.Team.TeamNo > 0)
					{
						name += " " + res.Team.TeamNo;
					}
					columnInfo[2] = new ColumnPrinter(name, layout[3][0], layout[3][1], 1, System.Drawing.StringAlignment.Near, printMedia);
					resultInfo += Utilities.HtmlFormat(htmlLayout, 3, name);

					//ClassName
					columnInfo[3] = new ColumnPrinter("", layout[4][0], layout[4][1], 1, System.Drawing.StringAlignment.Far, printMedia);
					resultInfo += Utilities.HtmlFormat(htmlLayout, 4, "");

					//Start time
					columnInfo[4] = new ColumnPrinter("", layout[5][0], layout[5][1], 1, System.Drawing.StringAlignment.Far, printMedia);
					resultInfo += Utilities.HtmlFormat(htmlLayout, 5, "");

					//Total time
					string totTimeStr = "";
					// A total time is shown only when OkStatus accepts the status. Otherwise the
					// status text is shown in its place.
					if (OkStatus(res.Team.CheckingStatus))
					{
					    totTimeStr = Utilities.GetTime(res.Team.ResultTime, timingAccuracy, false);
					}
					else
					{
						totTimeStr = handler.GetPersonStatusText(res.Team.CheckingStatus, 0);
					}

					columnInfo[5] = new ColumnPrinter(totTimeStr, layout[6][0], layout[6][1], 1, System.Drawing.StringAlignment.Far, printMedia);
					resultInfo += Utilities.HtmlFormat(htmlLayout, 6, totTimeStr);

					//Dif
					string difStr = Utilities.FormatBehindLeader(res.BehindBestTeam, timingAccuracy);
					columnInfo[6] = new ColumnPrinter(difStr, layout[7][0], layout[7][1], 1, System.Drawing.StringAlignment.Far, printMedia);
					resultInfo += Utilities.HtmlFormat(htmlLayout, 7, difStr);

					handler.AddPrintObject(new StyleMultiColumnPrintObject(columnInfo, false, true));
					fileOutput += filePrinter.Write(resultInfo, true);
					lineCount++;

					//Loop persons in team
					int number = 1;
					// number is the leg's place in the team's LegResults order, starting at 1.
					foreach (ObriRio.CalculationManager.Relay.LegResult leg in res.LegResults)
					{
						resultInfo = "";

						columnInfo = new ColumnPrinter[7];
						//Position
						columnInfo[0] = new ColumnPrinter("", layout[1][0], layout[1][1], 1, System.Drawing.StringAlignment.Far, printMedia);
						resultInfo += Utilities.HtmlFormat(htmlLayout, 1, "");

						//Start number
						columnInfo[1] = new ColumnPrinter("", layout[2][0], layout[2][1], 1, System.Drawing.StringAlignment.Far, printMedia);
						resultInfo += Utilities.HtmlFormat(htmlLayout, 2, "");

						//Name
						string pname = partioPrint ? leg.Person.Name : number.ToString() + " " + leg.Person.Name;
						if(firstNameFirst)
						{
							pname = number.ToString() + " " + Utilities.FirstNameFirst(leg.Person.Name);
						}
						columnInfo[2] = new ColumnPrinter(pname, layout[3][0], layout[3][1], 1, System.Drawing.StringAlignment.Near, printMedia);
						resultInfo += Utilities.HtmlFormat(htmlLayout, 3, pname);

						//Time
						string pTimeStr="";
						// The reduced format leaves the leg time, leg position, time at the
						// changeover and position at the changeover empty. A changeover time of 0
						// or less is also left empty.
						if (!partioPrint)
						{
							if (OkStatus(leg.Person.CheckingStatus))
							{
								pTimeStr = Utilities.GetTime(leg.Person.ResultTime, timingAccuracy, false);
							}
							else
							{
								pTimeStr = handler.GetPersonStatusText(leg.Person);
							}
						}

						columnInfo[3] = new ColumnPrinter(pTimeStr, layout[4][0], layout[4][1], 1, System.Drawing.StringAlignment.Far, printMedia);
						resultInfo += Utilities.HtmlFormat(htmlLayout, 4, pTimeStr);

						//LegPos
						posStr = partioPrint ? "" : Utilities.FormatPosition(leg.LegPosition);
						columnInfo[4] = new ColumnPrinter(posStr, layout[5][0], layout[5][1], 1, System.Drawing.StringAlignment.Far, printMedia);
						resultInfo += Utilities.HtmlFormat(htmlLayout, 5, posStr);

						//Person diff
						string pDiff="";
						if (leg.TimeInChange > 0 && !partioPrint)
						{
							pDiff = Utilities.GetTime(leg.TimeInChange, timingAccuracy, false);
						}
						columnInfo[5] = new ColumnPrinter(pDiff, layout[6][0], layout[6][1], 1, System.Drawing.StringAlignment.Far, printMedia);
						resultInfo += Utilities.HtmlFormat(htmlLayout, 6, pDiff);

						//CumPos
						posStr = partioPrint ? "" : Utilities.FormatPosition(leg.PositionInChange);
						columnInfo[6] = new ColumnPrinter(posStr, layout[7][0], layout[7][1], 1, System.Drawing.StringAlignment.Far, printMedia);
						resultInfo += Utilities.HtmlFormat(htmlLayout, 7, posStr);
						
						handler.AddPrintObject(new MultiColumnPrintObject(columnInfo));
						fileOutput += filePrinter.Write(resultInfo);
						lineCount++;
						number++;
					}
				}
			}

			return fileOutput;
		}

		/// <summary>
		/// Accepts statuses 1 and 4, the same two for which the receipt prints a result time.
		/// </summary>
		private static bool OkStatus(int checkingStatus)
		{
			if (checkingStatus == 1 || checkingStatus == 4) return true;
			return false;
		}

	}
}
