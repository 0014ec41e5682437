/*
 * Prints relay results tables in two modes: one row per leg runner ranked by leg time, or one row
 * per team ranked at the changeover. Column positions come from handler.PrintLayouts for the
 * current language, and the current runner's row is highlighted. PrintRelayResults always prints
 * the top three rows first. It then uses GetCompetitorIndex to choose either a straight run of
 * rows or a window around the runner, separated by an empty row. printedRows counts only the rows
 * actually added, and printing stops at the given budget.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Printing;
using System.Drawing;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.CalculationManager.Relay;

namespace ObriRio.PrintingEngine
{
    public partial class PunchDataPrinter
    {
        #region private static void PrintLegResult()

        /// <summary>
        /// Adds a leg-result row only when the runner's CheckingStatus is 1 or 4. Other entries add
        /// nothing and leave printedRows unchanged.
        /// </summary>
        private static void PrintLegResult(TeamLegResult result, ref int printedRows, IPrintHandler handler,
            RelayPerson currentPerson)
        {
            if (result.LegResult.Person.CheckingStatus == 4 || result.LegResult.Person.CheckingStatus == 1)
            {
                PrintMedias printMedia = PrintMedias.EPrinter;
                // Column ranges come from the layout named for the handler's language code. Keys 1
                // to 6 each hold an int[] whose first element is the start column and whose second
                // is the end column.
                Dictionary<int, int[]> columnInfos = handler.PrintLayouts["EPersonLegResultsPrinter_" + handler.LanguageCode];
                
                ColumnPrinter[] cpr = new ColumnPrinter[6];
                
                // Position
                string position = Utilities.FormatPosition(result.LegResult.LegPosition, "-");
                cpr[0] = new ColumnPrinter(position, columnInfos[1][0], columnInfos[1][1], 
                    1, StringAlignment.Far, printMedia);
                
                // CompNo
                string compNo = "";
                if (result.Team.CompNo > 0)
                    compNo = result.Team.CompNo.ToString();
                cpr[1] = new ColumnPrinter(compNo, columnInfos[2][0], columnInfos[2][1],
                    1, StringAlignment.Far, printMedia);
                
                // Name
                string name = result.LegResult.Person.Name;
                cpr[2] = new ColumnPrinter(name, columnInfos[3][0], columnInfos[3][1],
                    1, StringAlignment.Near, printMedia);

                // ResultTime
                string time = "";
                time = Utilities.GetTime(result.LegResult.Person.ResultTime, (int)handler.TimingAccuracy, false);
                cpr[3] = new ColumnPrinter(time, columnInfos[4][0], columnInfos[4][1],
                    1, StringAlignment.Far, printMedia);
                
                // BehindLeader
                string behindBest = Utilities.FormatBehindLeader(result.LegResult.BehindLeader, (int)handler.TimingAccuracy);
                cpr[4] = new ColumnPrinter(behindBest, columnInfos[5][0], columnInfos[5][1],
                    1, StringAlignment.Far, printMedia);

                // ClubName
                string club = result.Team.ClubName;
                if (result.Team.TeamNo > 0)
                    club += " " + result.Team.TeamNo.ToString();
                cpr[5] = new ColumnPrinter(club, columnInfos[6][0], columnInfos[6][1],
                    1, StringAlignment.Near, printMedia);

                printedRows++;
                // Runners are matched by Person.Id rather than by object reference. printedRows
                // parity sets the stripe, so stripes alternate only among rows that were actually
                // printed.
                bool statusGreen = currentPerson.Person.Id == result.LegResult.Person.Id;
                bool greenY = printedRows % 2 == 0;
                handler.AddPrintObject(new StyleMultiColumnPrintObject(cpr, statusGreen, greenY));
            }
        }
        #endregion

		#region private static void PrintResultInChange()
		
		/// <summary>
		/// Team-standings row at the changeover, added only when the team result Status is 1 or 4.
		/// It uses seven layout columns, keys 1 to 7.
		/// </summary>
		private static void PrintResultInChange(TeamLegResult result, ref int printedRows, bool first,
            IPrintHandler handler, RelayPerson currentPerson)
		{
			if (result.Status == 4 || result.Status == 1)
			{
				PrintMedias printMedia = PrintMedias.EPrinter;
				Dictionary<int, int[]> columnInfos = handler.PrintLayouts["ETeamLegResultsPrinter_" + handler.LanguageCode];
				
				ColumnPrinter[] cpr = new ColumnPrinter[7];
				
				// Position
				string position = Utilities.FormatPosition(result.LegResult.PositionInChange, "-");
				cpr[0] = new ColumnPrinter(position, columnInfos[1][0], columnInfos[1][1],
					1, StringAlignment.Far, printMedia);

                // CompNo
                string compNo = "";
                if (result.Team.CompNo > 0)
                    compNo = result.Team.CompNo.ToString();
                cpr[1] = new ColumnPrinter(compNo, columnInfos[2][0], columnInfos[2][1],
                    1, StringAlignment.Far, printMedia);

				// Club
				string club = result.Team.ClubName;
				if (result.Team.TeamNo > 0)
					club += " " + result.Team.TeamNo.ToString();
				cpr[2] = new ColumnPrinter(club, columnInfos[3][0], columnInfos[3][1],
					1, StringAlignment.Near, printMedia);

				// ChangeTime||BehindBestTeam
				string change = "";
                // The first team printed shows its changeover time. Every later team shows its gap
                // to the best team.
                if (first)
                {
                    change = Utilities.GetTime(result.LegResult.TimeInChange, (int)handler.TimingAccuracy, false);
                }
                else
                {
                    change = Utilities.FormatBehindLeader(result.BehindBestTeam, (int)handler.TimingAccuracy);
                }
				cpr[3] = new ColumnPrinter(change, columnInfos[4][0], columnInfos[4][1],
					1, StringAlignment.Far, printMedia);

				// Name
                string name = result.LegResult.Person.Name;
				cpr[4] = new ColumnPrinter(name, columnInfos[5][0], columnInfos[5][1],
					1, StringAlignment.Near, printMedia);

				// ResultTime
				string time = "";
                time = Utilities.GetTime(result.LegResult.Person.ResultTime, (int)handler.TimingAccuracy, false);
				cpr[5] = new ColumnPrinter(time, columnInfos[6][0], columnInfos[6][1],
					1, StringAlignment.Far, printMedia);

				// LegPosition
				position = Utilities.FormatPosition(result.LegResult.LegPosition, "-");
				cpr[6] = new ColumnPrinter(position, columnInfos[7][0], columnInfos[7][1],
					1, StringAlignment.Far, printMedia);

				printedRows++;
				bool statusGreen = currentPerson.Person.Id == result.LegResult.Person.Id;
				bool greenY = printedRows % 2 == 0;
                handler.AddPrintObject(new StyleMultiColumnPrintObject(cpr, statusGreen, greenY));
			}

		}
		#endregion

		#region private static void GetCompetitorIndex()
        /// <summary>
        /// Finds where the current runner is in legResults and whether their entry counts as ok for
        /// the chosen mode. okCount counts entries whose runner CheckingStatus is 1 or 4, in both
        /// modes. If the runner is absent, index stays 0 and statusOk stays false.
        /// </summary>
        private static void GetCompetitorIndex(List<TeamLegResult> legResults, RelayPerson person, bool resultsByTeam, 
            out int index, out int okCount, out bool statusOk)
		{
			statusOk = false;
            index = 0;
            okCount = 0;
			int i = 0;
			foreach (TeamLegResult result in legResults)
			{
                // If several entries match, the last one wins.
                if (result.LegResult.Person.Id == person.Person.Id)
				{
					index = i;
					if (resultsByTeam)
					{
						if (result.Status == 4 || result.Status == 1)
							statusOk = true;
					}
					else
					{
						if (result.LegResult.Person.CheckingStatus == 1 || result.LegResult.Person.CheckingStatus == 4)
							statusOk = true;
					}
				}

				if (result.LegResult.Person.CheckingStatus == 1 || result.LegResult.Person.CheckingStatus == 4)
				{
					okCount++;	
				}
				
				i++;
            }
        }

		#endregion

        /// <summary>
        /// Prints legResults within availableRowsForResults rows. The first three printed rows are
        /// always the top of the list; after that comes either the next entries or a window around
        /// relayPerson. Entries that are not ok are skipped and do not count as rows.
        /// </summary>
        public static void PrintRelayResults(List<TeamLegResult> legResults, int availableRowsForResults, RelayPerson relayPerson, IPrintHandler handler, bool resultsByTeam)
        {
            int j = 0;
            int toIndex = 0;
            int printedRows = 0;
            bool personPrinted = false;
            bool first = true;

            // Walks the list until three rows have been printed. Entries that are not ok are
            // skipped, so this can pass more than three entries.
            foreach (TeamLegResult result in legResults)
            {
                if (resultsByTeam)
				{
					PrintResultInChange(result, ref printedRows, first, handler, relayPerson);
					first = false;
				}
				else
				{
					PrintLegResult(result, ref printedRows, handler, relayPerson);
				}
                if (result.LegResult.Person.Id == relayPerson.Person.Id)
                {
                    personPrinted = true;
                }
                if (printedRows >= availableRowsForResults)
                {
                    return;
                }
                // Three printed rows end the top block.
                if (printedRows >= 3)
                {
                    break;
                }
            }

            // Rows left after the top three. One of them is used by the gap row in window mode.
            int toPrint = availableRowsForResults - 3;
            bool printEmptyRow = false;

            bool statusOk = false;
            int index, okCount;
            GetCompetitorIndex(legResults, relayPerson, resultsByTeam, out index, out okCount, out statusOk);

            // The second phase restarts at list index 3, and toIndex is inclusive.
            if (availableRowsForResults >= legResults.Count)//there is space for printing all results
            {
                j = 3;
                toIndex = legResults.Count - 1;
            }
            else if (personPrinted || !statusOk)// when other than ok, correct person's index is unknown => just print crrect amount of rows
            {
                j = 3;
                toIndex = availableRowsForResults - 1;
            }
            else
            {
                // Splits toPrint - 1 rows around the runner, with halves rounded up. For
                // availableRowsForResults = 20, toPrint is 17, and 16 / 2 gives half = 8 and rest
                // = 8.
                int half = Convert.ToInt32(Math.Round((toPrint - 1) / 2.0, 0, MidpointRounding.AwayFromZero));
                int rest = toPrint - half - 1;

                // A runner within half rows of the top block is reached by printing straight on.
                int competitorIndex = index - 3;//first three rows are already printed
                if (competitorIndex < 0)//competitor not competed in this leg (for example outsider running along in other legs)
                {
                    j = 3;
                    toIndex = availableRowsForResults - 1;
                }
                else if (competitorIndex <= half)
                {
                    j = 3;
                    toIndex = availableRowsForResults - 1;
                }
                else
                {
                    // One row is taken from the part above to make room for the runner's own row.
                    // Example: with index 30, competitorIndex is 27, half becomes 7 and rest is 8,
                    // so j = 23 and toIndex = 38, printing 16 rows with the runner in the middle.
                    half--;
                    if (half < 0)
                    {
                        return;
                    }
                    // Near the end of the ok entries, the window is anchored so that it ends at
                    // index okCount - 1.
                    if (3 + competitorIndex + rest >= okCount - 1)
                    {
                        toIndex = okCount - 1;
                        j = okCount - (toPrint - 1);
                        printEmptyRow = true;
                    }
                    else
                    {
                        j = competitorIndex + 3 - half;
                        toIndex = competitorIndex + 3 + rest;
                        printEmptyRow = true;
                    }
                }
            }

            if (printEmptyRow)
            {
                handler.AddPrintObject(new EmptyPrintObject());
                printedRows++;
                if (printedRows >= availableRowsForResults)
                {
                    return;
                }
            }

            for (; j <= toIndex; j++)
            {
                // Guards against indexes past the list. Entries that are not ok are skipped by the
                // row printers without using up the budget.
                if (j < legResults.Count)
                {
                    TeamLegResult result = legResults[j];
                    if (resultsByTeam)
                    {
                        PrintResultInChange(result, ref printedRows, false, handler, relayPerson);
                    }
                    else
                    {
                        PrintLegResult(result, ref printedRows, handler, relayPerson);
                    }
                    if (printedRows >= availableRowsForResults)
                    {
                        return;
                    }
                }
            }
        }
    }
}
