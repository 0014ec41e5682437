/*
 * Writes a plain-text press summary of relay results to a file. The heading holds the organizer,
 * date and competition name, followed by one line per category with course length, counts and each
 * team's result with its leg runners. PrintPressResults opens the FilePrinter, builds each line
 * with the private helpers and closes the printer, passing true to Close when any exception
 * occurs.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using System.IO;
using ObriRio.CommunicationClasses;
using ObriRio.CalculationManager.Legs;
using ObriRio.CalculationManager.Relay;
using System.Windows.Forms;
using ObriRio.CalculationManager;

namespace ObriRio.PrintingEngine
{
	public class RelayPressResultsPrinter
	{
		/// <summary>
		/// A positive bestCount limits which positions are printed; printAll adds unplaced teams
		/// with their status text. The method returns 0 on every path.
		/// </summary>
		public static int PrintPressResults(CategoryPrints[] catsToPrint, int bestCount, bool printAll, bool firstNameFirst, bool longClubNames, Competition competition, string filePath, IPrintHandler handler)
		{
			FilePrinter fp = FilePrinter.Create(filePath, "", handler, false);
			if (fp == null)
				return 0;

			try
			{
				int timingAccuracy = (int)competition.GetTimingAccuracy();

				fp.Write(competition.Organizer + " " + competition.CompetitionDate.ToShortDateString());
				fp.Write(competition.Name);

				foreach (CategoryPrints category in catsToPrint)
				{
					string line = category.Name + " ";
					line = line + RelayPressResultsPrinter.GetCourseLength(category) + " ";
					line = line + RelayPressResultsPrinter.GetCompetitorCounts(category) + ": ";
					List<TeamFinalResult> results = category.GetTeamFinalResults();
					bool first = true;
					foreach (TeamFinalResult result in results)
					{
						string r = RelayPressResultsPrinter.GetResult(result, longClubNames, firstNameFirst, printAll, bestCount, timingAccuracy, handler);
						// Teams whose result is "" are skipped, so no stray comma separator is
						// added.
						if (r != "")
						{
							if (first)
							{
								first = false;
								line = line + r;
							}
							else
								line = line + ", " + r;
						}
					}
					fp.Write(line);
				}
				// Close(false) on success; after any exception the catch calls Close(true) and the
				// exception goes no further.
				fp.Close(false);
			}
			catch (Exception)
			{
				fp.Close(true);
			}

			return 0;
		}

		/// <summary>
		/// Sums the leg lengths: 3.2, 4.5 and 5.1 give "12.8 km". No legs, or a total of zero,
		/// gives "".
		/// </summary>
		private static string GetCourseLength(CategoryPrints category)
		{
			string courseLength = "";
			List<double> lengths = category.GetCourseLengthsOfLegs();
			if (lengths.Count > 0)
			{
				double sum = 0.0;
				foreach (double l in lengths)
					sum += l;
				if (sum > 0.0)
					courseLength = string.Format("{0:0.0} km", sum);
			}
			return courseLength;
		}

		private static string GetCompetitorCounts(CategoryPrints category)
		{	
			return string.Format("({0},{1},{2})", category.StartedCount, category.DnfCount, category.DnfCount);
		}

		private static string GetResult(TeamFinalResult result, bool longClubNames, bool firstNameFirst, bool printAll, int bestCount, int accuracy, IPrintHandler handler)
		{
			// DNS teams and teams with the NrOfcStart state give "" and so are left out of the
			// line.
			if (result.Team.CheckingStatus == (int)CheckingState.DNS ||
				result.Team.CheckingStatus == (int)CheckingState.NrOfcStart)
				return "";
			string line = "";
			
			string clubName = result.Team.ClubName;
			if (longClubNames)
				clubName = handler.GetLongClubName(clubName, false);

			if (result.Team.TeamNo > 0)
				clubName = clubName + " " + result.Team.TeamNo.ToString(); //add the number
			if (result.Position > 0)
			{
				// A bestCount of zero or less means no limit. With bestCount 3, positions 1 to 3
				// are printed and later positions give "", even when printAll is set.
				if ((bestCount > 0 && result.Position <= bestCount) || bestCount <= 0)
				{
					string time = Utilities.GetTime(result.Team.ResultTime, accuracy, false);
					// Colons in the time are replaced by dots, and leg details follow in
					// parentheses.
					line = string.Format("{0}) {1} {2} (", result.Position, clubName, time.Replace(":", "."));

					bool first = true;
					foreach (LegResult legResult in result.LegResults)
					{
						string lineItem = "";
						string legRunner = legResult.Person.Name;
                        if (firstNameFirst)
                            legRunner = Utilities.FirstNameFirst(legRunner);
                        
                        lineItem = legRunner;
						if (legResult.Person.ResultTime > 0)
							lineItem = lineItem + " " + Utilities.GetTime(legResult.Person.ResultTime, accuracy, false).Replace(":", ".");

						// A leg position is appended after a slash, for example "name 25.10/3";
						// legs without a time or position simply leave those parts out.
						if (legResult.LegPosition > 0)
							lineItem = lineItem + "/" + legResult.LegPosition.ToString();

						if (first)
						{
							first = false;
							line = line + lineItem;
						}
						else
							line = line + ", " + lineItem;
					}
					line = line + ")";
				}
			}
			else if (printAll)
			{
				line = string.Format("{0} {1}", clubName, handler.GetPersonStatusText(result.Team.CheckingStatus, 0));
			}

			return line;
		}
	}
}
