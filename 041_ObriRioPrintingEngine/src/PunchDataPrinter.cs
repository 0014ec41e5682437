/*
 * Builds a finish slip as a sequence of print objects handed to an IPrintHandler: header lines, a
 * punching summary, a result line, a split-time table and then a standings excerpt. PrintPunchData
 * drives the whole slip and keeps a running row count against a cap of 81. Whatever remains of
 * that cap goes to the standings. For individual competitors that is PrintResults, which calls
 * PrintPunchDataResults twice: first for the leading places, then for a window around the
 * competitor. For relay competitors PrintRelayResults prints a leg list and a team list, using
 * GetCompetitorIndex to place its window and PrintLegResult or PrintResultInChange for single
 * rows.
 */
namespace ObriRio.PrintingEngine {
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using ObriRio.CalculationManager;
	using ObriRio.CalculationManager.Relay;
	using ObriRio.CommunicationClasses;
	using ObriRio.DataAccessLayer;
	using ObriRio.UtilityClasses;
	using System.Collections;
	/// <summary>
	/// Holds only static methods and no fields, so every row counter, position and shading flag
	/// travels between methods through parameters or ref arguments.
	/// </summary>
	public class PunchDataPrinter {

		/// <summary>
		/// Writes the complete slip for one competitor. A null relayPerson gives the individual
		/// header, position line and standings; otherwise the slip gets the relay header and leg
		/// and team standings. When cp is null the slip ends after a simpler split table and the
		/// result line carries no position, pace or counts. allData keeps every split row and
		/// widens the table with punched codes and punch times, and its negation is passed on to
		/// GetSplitTimesTable.
		/// </summary>
		public static void PrintPunchData(Person competitor, Results[] results, int timingType, string category, string course, SortedList<int, Controlpoint> controlpoints, Competition comp, CategoryPrints cp, Controlpoint[] allControlpoints, bool includeOutsidersInResults, bool allData, IPrintHandler handler, Dictionary<Controlpoint, bool> controlpointInfos, RelayPerson relayPerson) {
			// Running total of printed rows. Each header and each empty line counts as one row,
			// and the split table and standings return as soon as the total reaches 81.
			int addedPrintedRows = 0;
			string dateString = string.Format("{0} {1} {2}", comp.Name, comp.Place, comp.CompetitionDate.ToShortDateString());
			handler.AddPrintObject(new HeaderPrintObject(dateString, false, 0, 100, PrintMedias.EPrinter));
			handler.AddPrintObject(new EmptyPrintObject());
			addedPrintedRows += 2;

			bool relayCompetitor = false;
			string compNo = "";
			string inf1 = "";
			// These four TimeSpans are filled by reference in GetPunchingTimes and printed only
			// when that call returns true.
			TimeSpan personTime = new TimeSpan();
			TimeSpan personTimeInChange = new TimeSpan();
			TimeSpan bestLegTime = new TimeSpan();
			TimeSpan bestChangeTime = new TimeSpan();
			// Individual header: category, number, name, card and course. compNo stays empty when
			// CompNo is zero or negative, so no number is printed.
			if(relayPerson == null) {
				if(competitor.CompNo > 0) {
					compNo = competitor.CompNo.ToString();
				}
				inf1 = string.Format("{0}  {1}  {2}  {3}  {4}", category, compNo, competitor.Name, competitor.CardNo, course);
			} else {
				string relayCat = "";
				if(relayPerson.Category != null) {
					relayCat = relayPerson.Category.Name;
				}
				// From here on relayCompetitor suppresses the individual position, the
				// best-upcoming estimate and the individual standings, and it selects the relay
				// standings at the end.
				relayCompetitor = true;
				string club = relayPerson.Team.ClubName;
				// A positive team number is appended to the club name with a space, so TeamNo 2
				// turns the club text into the club name followed by " 2".
				if(relayPerson.Team.TeamNo > 0) {
					club += " " + relayPerson.Team.TeamNo.ToString();
				}
				if(relayPerson.Team.CompNo > 0) {
					compNo = relayPerson.Team.CompNo.ToString();
				}
				string relayCourse = "";
				if(relayPerson.Course != null) {
					relayCourse = relayPerson.Course.Name;
				}
				// The relay header puts card and name before the team number and club, then the
				// localized leg label with the leg number and the course label with the course
				// name.
				inf1 = string.Format("{0}  {1}  {2}     {3} {4}     {5}: {6}     {7} {8}", relayCat, competitor.CardNo, competitor.Name, compNo, club, handler.GetString("LEG.Text"), relayPerson.Leg.LegNo, handler.GetString("COURSE.Text"), relayCourse);
			}
			handler.AddPrintObject(new HeaderPrintObject(inf1, false, 0, 100, PrintMedias.EPrinter));
			handler.AddPrintObject(new EmptyPrintObject());
			addedPrintedRows += 2;

			// Competitors who did not punch or did not start get only the two header blocks; no
			// times, position, table or standings follow.
			if(competitor.CheckingStatus == Person.CHECKING_STATUS_NOT_SET || competitor.CheckingStatus == Person.CHECKING_STATUS_NOT_STARTED) {
				return;
			}
			// The summary line is printed only when punching times could be derived. Its four
			// values are formatted at the handler's timing accuracy and placed into the localized
			// template.
			if(CalculationsHandler.GetPunchingTimes(competitor, results, timingType, out personTime, out personTimeInChange, out bestLegTime, out bestChangeTime, handler.TimingAccuracy)) {
				string time1 = string.Format(handler.GetString("PUNCH_DATA_SUMMARY.Text"), Utilities.GetTime(personTime, (int)handler.TimingAccuracy), Utilities.GetTime(personTimeInChange, (int)handler.TimingAccuracy), Utilities.GetTime(bestLegTime, (int)handler.TimingAccuracy), Utilities.GetTime(bestChangeTime, (int)handler.TimingAccuracy));
				handler.AddPrintObject(new HeaderPrintObject(time1, false, 0, 100, PrintMedias.EPrinter));
				handler.AddPrintObject(new EmptyPrintObject());
				addedPrintedRows += 2;
			}
			int position = -1;
			string pos = "";
			// Finished and disqualified competitors show their result time. A disqualified one
			// also gets the short disqualification-proposal tag, and a positive PenaltyCount is
			// formatted here as seconds.
			if(competitor.CheckingStatus == Person.CHECKING_STATUS_OK || competitor.CheckingStatus == Person.CHECKING_STATUS_DISQ) {
				string resultTime = Utilities.GetTime(competitor.ResultTime, (int)handler.TimingAccuracy, false);
				pos = handler.GetString("RESULT.Text") + " : " + resultTime;
				if(competitor.CheckingStatus == Person.CHECKING_STATUS_DISQ) {
					pos += " (" + handler.GetString("DISQUALIFICATION_PROPOSAL_SHORT.Text") + ") ";
				}
				if(competitor.PenaltyCount > 0) {
					pos += "  " + handler.GetString("PENALTY.Text") + " : " + Utilities.GetTimeFromSeconds(competitor.PenaltyCount, false, false);
				}
			} else {
				// Any other checking status prints its status text where the time would be.
				pos = handler.GetString("RESULT.Text") + " : " + handler.GetPersonStatusText(competitor);
			}
			if(cp != null) {
				if(!relayCompetitor) {
					// Position is a rank starting at 1; zero or less means no rank and prints "-".
					// An outsider who is excluded from results can still show a bracketed
					// would-have-been rank, for example "(4.)".
					position = cp.GetPersonPosition(competitor, includeOutsidersInResults, true);
					string posString = "-";
					if(position > 0) {
						posString = position.ToString() + ".";
					} else if(competitor.Outsider > 0 && !includeOutsidersInResults) {
						int wouldHaveBeenPosition = cp.GetWouldHaveBeenPositionForOutsider(competitor);
						if(wouldHaveBeenPosition > 0) {
							posString = "(" + wouldHaveBeenPosition.ToString() + ".)";
						}
					}

					// Only finished or disqualified competitors get the position; others get the
					// checking description instead, when it is not blank.
					if(competitor.CheckingStatus == Person.CHECKING_STATUS_DISQ || competitor.CheckingStatus == Person.CHECKING_STATUS_OK) {
						pos += "   " + handler.GetString("POSITION.Text") + " : " + posString;
					} else {
						if(competitor.CheckingDescription.Trim().Length > 0) {
							pos += "  " + handler.GetString("EXPLANATION.Text") + " : " + competitor.CheckingDescription;
						}
					}
				}
				// The finished and total counts are appended whenever cp exists, relay competitors
				// included.
				pos += "   " + string.Format(handler.GetString("FINISHED_COUNT.Text"), cp.FinishedCount, cp.TotalCount);
				double length = cp.GetCourseLength(competitor);
				// Pace: the result time goes through ConvertTime to tenth-second accuracy, and
				// that value is read by TimeSpan.FromSeconds. Its total minutes are then divided
				// by the course length. A value of 2700 gives 45 minutes, and with a length of 5
				// the slip prints 9 minutes under the min/km label. A length of zero or less skips
				// the pace, so there is no division by zero.
				if(length > 0) {
					string minuteString = Utilities.GetTimeFromTimeSpan(TimeSpan.FromMinutes(TimeSpan.FromSeconds(CalculationsHandler.ConvertTime(competitor.ResultTime, handler.TimingAccuracy, Competition.TimingAccuracy.TenthOfASecond)).TotalMinutes / length), false);
					pos += "   min/km : " + minuteString;
				}
			}
			if(cp != null && !relayCompetitor) {
				TimeSpan now = DateTime.Now.TimeOfDay;

				// The best possible upcoming time is computed from the competition start and the
				// current time of day. It is printed only when positive, together with the
				// position that time would get and the clock time used.
				int bestUpcomingTime = cp.GetBestPossibleUpcomingTime(comp.StartTime, now, includeOutsidersInResults);
				if(bestUpcomingTime > 0) {
					int upcomingPosition = cp.GetPositionForTime(bestUpcomingTime, true, includeOutsidersInResults);
					pos += "   " + string.Format(handler.GetString("BEST_UPCOMING_TIME_POSITION.Text"), upcomingPosition, Utilities.GetTime(bestUpcomingTime, (int)handler.TimingAccuracy, false), Utilities.GetTimeFromTimeSpan(now, true));
				}
			}
			handler.AddPrintObject(new HeaderPrintObject(pos, false, 0, 100, PrintMedias.EPrinter));
			handler.AddPrintObject(new EmptyPrintObject());
			addedPrintedRows += 2;

			List<List<string>> splitTimeTable;
			// Each table row is a list of strings read by position. Without cp, columns 0 to 5 are
			// printed directly. With cp, column 7 takes the place of column 1 and column 8 the
			// place of column 2. Column 6 holds a status code.
			if(CalculationsHandler.GetSplitTimesTable(results, controlpoints, allControlpoints, out splitTimeTable, handler.TimingAccuracy, controlpointInfos, false, !allData)) {
				int[] places = null;
				int[] allCompetitorsSplits = null;
				int[] secondLastCompetitorsSplits = null, trash3 = null;
				int[] timeLosts = null;
				// PrepareSplitTimes is called just before GetSplits reads the competitor's split
				// arrays. When GetSplits returns false, clearing places and
				// secondLastCompetitorsSplits blanks the place and middle-place columns.
				if(cp != null) {
					cp.PrepareSplitTimes(false, includeOutsidersInResults);
					if(!cp.GetSplits(competitor, out secondLastCompetitorsSplits, out places, out trash3, out trash3, out allCompetitorsSplits, out timeLosts)) {
						places = null;
						secondLastCompetitorsSplits = null;
					}
				}
				// There are three header layouts: without cp, with cp and allData, and a compact
				// one with cp. The numbers are column start and end positions that the data rows
				// below repeat, so a change here must be matched there.
				ColumnPrinter[] cp1 = new ColumnPrinter[6];
				if(cp == null) {
					cp1[0] = new ColumnPrinter("", 0, 6, 1, StringAlignment.Far, PrintMedias.EPrinter);
					cp1[1] = new ColumnPrinter(handler.GetString("COLUMN_PUNCHCODES.Text"), 8, 27, 1, StringAlignment.Near, PrintMedias.EPrinter);
					cp1[2] = new ColumnPrinter(handler.GetString("COLUMN_PUNCHED_CODE.Text"), 28, 42, 1, StringAlignment.Near, PrintMedias.EPrinter);
					cp1[3] = new ColumnPrinter(handler.GetString("COLUMN_PUNCH_TIME.Text"), 43, 58, 1, StringAlignment.Near, PrintMedias.EPrinter);
					cp1[4] = new ColumnPrinter(handler.GetString("COLUMN_SPLIT_TIME.Text"), 59, 72, 1, StringAlignment.Near, PrintMedias.EPrinter);
					cp1[5] = new ColumnPrinter(handler.GetString("COLUMN_TOTAL_TIME.Text"), 73, 87, 1, StringAlignment.Near, PrintMedias.EPrinter);
				} else if(allData) {
					cp1[0] = new ColumnPrinter("", 4, 8, 1, StringAlignment.Far, PrintMedias.EPrinter);
					cp1[1] = new ColumnPrinter(handler.GetString("CONTROL.Text"), 10, 20, 1, StringAlignment.Near, PrintMedias.EPrinter);
					cp1[2] = new ColumnPrinter(handler.GetString("PUNCH.Text"), 20, 31, 1, StringAlignment.Near, PrintMedias.EPrinter);
					cp1[3] = new ColumnPrinter(handler.GetString("COLUMN_PUNCH_TIME.Text"), 31, 41, 1, StringAlignment.Near, PrintMedias.EPrinter);
					cp1[4] = new ColumnPrinter(handler.GetString("COLUMN_SPLIT_TIME.Text"), 41, 50, 1, StringAlignment.Near, PrintMedias.EPrinter);
					cp1[5] = new ColumnPrinter(handler.GetString("COLUMN_TOTAL_TIME.Text"), 64, 75, 1, StringAlignment.Near, PrintMedias.EPrinter);
				} else {
					cp1[0] = new ColumnPrinter("", 4, 8, 1, StringAlignment.Far, PrintMedias.EPrinter);
					cp1[1] = new ColumnPrinter(handler.GetString("CONTROL.Text"), 10, 20, 1, StringAlignment.Near, PrintMedias.EPrinter);
					cp1[2] = new ColumnPrinter("", 20, 22, 1, StringAlignment.Near, PrintMedias.EPrinter);
					cp1[3] = new ColumnPrinter("", 22, 25, 1, StringAlignment.Near, PrintMedias.EPrinter);
					cp1[4] = new ColumnPrinter(handler.GetString("COLUMN_SPLIT_TIME.Text"), 26, 35, 1, StringAlignment.Near, PrintMedias.EPrinter);
					cp1[5] = new ColumnPrinter(handler.GetString("COLUMN_TOTAL_TIME.Text"), 64, 75, 1, StringAlignment.Near, PrintMedias.EPrinter);
				}
				handler.AddPrintObject(new MultiColumnPrintObject(cp1));
				addedPrintedRows += 1;
				// binary alternates row styles: the first table row is plain and the next one gets
				// the alternate style.
				int binary = 0;
				for(int i = 0;i < splitTimeTable.Count;i++) {
					List<string> row = splitTimeTable[i];
					// Unless allData is set, rows whose second column is "0" or "250" are dropped,
					// and dropped rows do not count toward the row cap.
					if(allData || !(row[1] == "0") && !(row[1] == "250")) { // No start or finish
						// Eleven columns: 0 to 4 hold the row data, 5 and 6 the place and time
						// loss, 7 the total time, 8 and 9 the middle place and middle loss, and 10
						// the status.
						cp1 = new ColumnPrinter[11];
						// index
						if(cp == null) {
							cp1[0] = new ColumnPrinter(row[0], 0, 6, 1, StringAlignment.Far, PrintMedias.EPrinter);
							// control name
							cp1[1] = new ColumnPrinter(row[1], 8, 27, 1, StringAlignment.Near, PrintMedias.EPrinter);
							// controlpoints
							cp1[2] = new ColumnPrinter(row[2], 28, 42, 1, StringAlignment.Near, PrintMedias.EPrinter);
							// punch time
							cp1[3] = new ColumnPrinter(row[3], 43, 58, 1, StringAlignment.Near, PrintMedias.EPrinter);
							// split time
							cp1[4] = new ColumnPrinter(row[4], 59, 72, 1, StringAlignment.Near, PrintMedias.EPrinter);
						} else {
							// index
							cp1[0] = new ColumnPrinter(row[0], 4, 8, 1, StringAlignment.Far, PrintMedias.EPrinter);
							// control name
							cp1[1] = new ColumnPrinter(row[7], 10, 20, 1, StringAlignment.Near, PrintMedias.EPrinter);
							if(allData) {
								// controlpoints
								cp1[2] = new ColumnPrinter(row[8], 20, 31, 1, StringAlignment.Near, PrintMedias.EPrinter);
								// punch time
								cp1[3] = new ColumnPrinter(row[3], 31, 41, 1, StringAlignment.Near, PrintMedias.EPrinter);
								// split time
								cp1[4] = new ColumnPrinter(row[4], 41, 50, 1, StringAlignment.Near, PrintMedias.EPrinter);
							} else {
								// controlpoints
								cp1[2] = new ColumnPrinter("", 20, 22, 1, StringAlignment.Near, PrintMedias.EPrinter);
								// punch time
								cp1[3] = new ColumnPrinter("", 22, 25, 1, StringAlignment.Near, PrintMedias.EPrinter);
								// split time
								cp1[4] = new ColumnPrinter(row[4], 26, 35, 1, StringAlignment.Near, PrintMedias.EPrinter);
							}
						}
						// Place and loss cells stay blank without cp, on rows whose index is "-"
						// or "0", and on the last table row. These blank cells always use the wide
						// positions, even in the compact layout.
						if(cp == null || row[0] == "-" || row[0] == "0" || i == splitTimeTable.Count - 1) {
							// no split shown for start and finish
							// place
							cp1[5] = new ColumnPrinter("", 50, 53, 1, StringAlignment.Far, PrintMedias.EPrinter);
							// time loss
							cp1[6] = new ColumnPrinter("", 53, 60, 1, StringAlignment.Far, PrintMedias.EPrinter);
							// midd place
							cp1[8] = new ColumnPrinter("", 75, 78, 1, StringAlignment.Far, PrintMedias.EPrinter);
							// midd time loss
							cp1[9] = new ColumnPrinter("", 78, 87, 1, StringAlignment.Far, PrintMedias.EPrinter);

						} else {
							// The index column is a position starting at 1 in the split arrays, so
							// a row with index 3 reads element 2 of places, timeLosts and the
							// middle arrays.
							int allrowIndex = -1;
							Int32.TryParse(row[0], out allrowIndex);
							// place
							if(allrowIndex > -1 && places != null && places[allrowIndex - 1] > 0) {
								if(allData) {
									cp1[5] = new ColumnPrinter(places[allrowIndex - 1].ToString() + ".", 50, 53, 1, StringAlignment.Far, PrintMedias.EPrinter);
								} else {
									cp1[5] = new ColumnPrinter(places[allrowIndex - 1].ToString() + ".", 35, 38, 1, StringAlignment.Far, PrintMedias.EPrinter);
								}
							} else {
								if(allData) {
									cp1[5] = new ColumnPrinter("", 50, 53, 1, StringAlignment.Far, PrintMedias.EPrinter);
								} else {
									cp1[5] = new ColumnPrinter("", 35, 38, 1, StringAlignment.Far, PrintMedias.EPrinter);
								}
							}
							// time loss
							if(allrowIndex > -1 && timeLosts != null && timeLosts[allrowIndex - 1] > 0) {
								if(allData) {
									cp1[6] = new ColumnPrinter("+" + Utilities.GetTime(timeLosts[allrowIndex - 1], (int)handler.TimingAccuracy, false), 53, 60, 1, StringAlignment.Far, PrintMedias.EPrinter);
								} else {
									cp1[6] = new ColumnPrinter("+" + Utilities.GetTime(timeLosts[allrowIndex - 1], (int)handler.TimingAccuracy, false), 38, 45, 1, StringAlignment.Far, PrintMedias.EPrinter);
								}
							} else {
								if(allData) {
									cp1[6] = new ColumnPrinter("", 53, 60, 1, StringAlignment.Far, PrintMedias.EPrinter);
								} else {
									cp1[6] = new ColumnPrinter("", 38, 45, 1, StringAlignment.Far, PrintMedias.EPrinter);
								}
							}

							// midd place
							if(allrowIndex > -1 && secondLastCompetitorsSplits != null && secondLastCompetitorsSplits[allrowIndex - 1] > 0) {
								cp1[8] = new ColumnPrinter(secondLastCompetitorsSplits[allrowIndex - 1].ToString() + ".", 75, 78, 1, StringAlignment.Far, PrintMedias.EPrinter);
							} else {
								cp1[8] = new ColumnPrinter("", 75, 78, 1, StringAlignment.Far, PrintMedias.EPrinter);
							}
							// middletime loss
							if(allrowIndex > -1 && allCompetitorsSplits != null && allCompetitorsSplits[allrowIndex - 1] > 0) {
								cp1[9] = new ColumnPrinter("+" + Utilities.GetTime(allCompetitorsSplits[allrowIndex - 1], (int)handler.TimingAccuracy, false), 78, 87, 1, StringAlignment.Far, PrintMedias.EPrinter);
							} else {
								cp1[9] = new ColumnPrinter("", 78, 87, 1, StringAlignment.Far, PrintMedias.EPrinter);
							}
						}
						// The total time moves left when cp exists, to make room for the middle
						// place and loss columns.
						if(cp == null) {
							// total time
							cp1[7] = new ColumnPrinter(row[5], 73, 87, 1, StringAlignment.Near, PrintMedias.EPrinter);
						} else {
							// total time
							cp1[7] = new ColumnPrinter(row[5], 64, 75, 1, StringAlignment.Near, PrintMedias.EPrinter);
						}

						// trash is the start position of the status column: 88 without cp and 89
						// with cp. The column always runs to 100.
						int trash = 89;
						if(cp == null) {
							trash = 88;
						}
						// Status code in column 6: "0" prints blank, and "1" prints OK only
						// without cp. "2" prints the localized extra text, and any other value
						// prints the localized missing text.
						if(row[6] == "0") {
							cp1[10] = new ColumnPrinter("", trash, 100, 1, StringAlignment.Near, PrintMedias.EPrinter);
						} else if(row[6] == "1") {
							if(cp == null) {
								cp1[10] = new ColumnPrinter("OK", trash, 100, 1, StringAlignment.Near, PrintMedias.EPrinter);
							} else {
								cp1[10] = new ColumnPrinter("", trash, 100, 1, StringAlignment.Near, PrintMedias.EPrinter);
							}
						} else if(row[6] == "2") {
							cp1[10] = new ColumnPrinter(handler.GetString("EXTRA.Text"), trash, 100, 1, StringAlignment.Near, PrintMedias.EPrinter);
						} else {
							cp1[10] = new ColumnPrinter(handler.GetString("MISSING.Text"), trash, 100, 1, StringAlignment.Near, PrintMedias.EPrinter);
						}
						if(binary < 1) {
							handler.AddPrintObject(new MultiColumnPrintObject(cp1));
							binary = 1;
						} else {
							handler.AddPrintObject(new StyleMultiColumnPrintObject(cp1, false, true));
							binary = 0;
						}
						addedPrintedRows += 1;
						// Reaching 81 rows inside the table ends the whole slip, so no standings
						// follow.
						if(addedPrintedRows >= 81) {
							return;
						}
					}
				}
			}

			// Without category data there is nothing to rank against, so the slip ends after the
			// table.
			if(cp == null) {
				return;
			}
			// The separator row counts toward the cap like any other row.
			handler.AddPrintObject(new EmptyPrintObject(true));
			addedPrintedRows += 1;
			if(addedPrintedRows >= 81) {
				return;
			}
			// One row of the budget is held back: with 70 rows used, rowsLeft is 81 - 70 - 1 = 10.
			int rowsLeft = 81 - addedPrintedRows - 1;
			if(relayCompetitor) {
				// Relay standings need rowsLeft / 2 - 1 to be at least 3 in integer division,
				// which means a rowsLeft of 8 or more; with 7 nothing is printed. Both lists
				// receive the full rowsLeft as their own budget, and their rows are not added to
				// addedPrintedRows.
				if(rowsLeft / 2 - 1 >= 3) {
					// change resultat
					PrintRelayResults(cp.GetTeamLegResults(relayPerson.Leg.LegNo, false), rowsLeft, relayPerson, handler, false);
					handler.AddPrintObject(new EmptyPrintObject(true));
					// team result
					PrintRelayResults(cp.GetTeamLegResults(relayPerson.Leg.LegNo, true), rowsLeft, relayPerson, handler, true);
				}
				return;
			}
			int addedRows = 0;
			// From competition day 2 the budget is split. Today's standings get the rounded half
			// and the combined standings get the rest. Convert.ToInt32 rounds halves to even, so
			// 11 rows gives 6 for today and 5 for the combined list, and 9 rows gives 4 and 5.
			if(Database.CurrentCompetitionDay.CompetitionDay >= 2) {
				int nextRowsLeft = Convert.ToInt32(rowsLeft / 2.0);
				addedRows = rowsLeft - nextRowsLeft;
				rowsLeft = nextRowsLeft;
			}
			// addedPrintedRows is updated by reference, so the separator check below sees the rows
			// that today's standings used.
			PrintResults(cp, ref addedPrintedRows, 81, rowsLeft, competitor, includeOutsidersInResults, handler);
			if(Database.CurrentCompetitionDay.CompetitionDay >= 2) {
				handler.AddPrintObject(new EmptyPrintObject(true));
				addedPrintedRows += 1;
				if(addedPrintedRows >= 81) {
					return;
				}
				// CombinobriRio and the sort run on the object returned by CategoryPrints.Copy,
				// and a null copy skips the combined list. That list prints into the addedRows
				// share set aside above.
				CategoryPrints nextcp = CategoryPrints.Copy(cp);
				if(nextcp != null) {
					nextcp.CombinobriRio(Database.CurrentCompetitionDay.CompetitionDay, false);

					nextcp.SortOkByResultsTime(false);

					PrintResults(nextcp, ref addedPrintedRows, 81, addedRows, competitor, includeOutsidersInResults, handler);
				}
			}
		}

		/// <summary>
		/// Prints one standings list. It sorts cp, then prints the leading places up to position 3
		/// and picks a window fromRow to toRow, exclusive, within cp.OK. The window holds all
		/// remaining rows when they fit, the next rowsLeft rows when there is no competitor to
		/// centre on, or rows around the competitor, moved up when they would run past the end.
		/// addedRows is shared with the caller, and MAX_ROW_COUNT is the hard cap.
		/// </summary>
		public static void PrintResults(CategoryPrints cp, ref int addedRows, int MAX_ROW_COUNT, int rowsLeft, Person competitor, bool includeOutsidersInResults, IPrintHandler handler) {

			cp.SortOkByResultsTime(!includeOutsidersInResults);
			// j is the next index into cp.OK. position and bestTime carry over from the first
			// pass, so the window keeps the same numbering and measures its time differences
			// against the leader.
			int j = 0;
			int position = 1;
			int bestTime = 0;
			int binary = 0;

			// print arrived
			bool okPrintDone;
			// A false return means the cap was reached among the leading places, so nothing more
			// is printed. okPrintDone reports whether the competitor was already among them.
			if(!PrintPunchDataResults(ref j, cp.OkCount, 3, cp, out okPrintDone, ref addedRows, MAX_ROW_COUNT, competitor, ref position, ref bestTime, ref binary, includeOutsidersInResults, handler)) {
				return;
			}
			bool personRowAdded = false;
			int fromRow = 0;
			int toRow = 0;
			int nextMaxRowsCount;
			// If all remaining finishers fit, all of them are printed.
			if(rowsLeft >= cp.OkCount - j) {
				fromRow = j;
				toRow = cp.OkCount;
			} else if(okPrintDone || competitor.CheckingStatus != Person.CHECKING_STATUS_OK || competitor.Outsider > 0) {
				fromRow = j;
				toRow = j + rowsLeft;
			} else {
				// The window splits into extraRows before the competitor and forwardRows after,
				// with one row taken from the larger side (from extraRows on a tie). With rowsLeft
				// 9: extraRows is 4 (4.5 rounds to even) and forwardRows 5, reduced to 4. That
				// spans 8 rows, 4 before, the competitor and 3 after, and leaves one row for the
				// blank line.
				int extraRows = Convert.ToInt32(rowsLeft / 2.0);
				int forwardRows = rowsLeft - extraRows;
				if(forwardRows > extraRows) {
					forwardRows -= 1;
				} else {
					extraRows -= 1;
				}

				// The index is relative to the first unprinted row. IndexOf returns -1 when the
				// competitor is not in OK, which falls into the first branch.
				int indexOfCompetitor = (cp.OK.IndexOf(competitor) - j);
				if(indexOfCompetitor < 0) {
					fromRow = j;
					toRow = j + rowsLeft;
				} else if(indexOfCompetitor < extraRows) {
					fromRow = j;
					toRow = j + rowsLeft;
				} else if(j + indexOfCompetitor + forwardRows >= cp.OkCount) {
					toRow = cp.OkCount;
					fromRow = cp.OkCount - rowsLeft;
					position = cp.GetPersonPosition(cp.OK[fromRow], includeOutsidersInResults, true);
					personRowAdded = true;
				} else {
					// For example, with j 3, the competitor 10 rows further on and 4 on each side,
					// rows 9 up to 17 are printed, and the numbering restarts at the position of
					// row 9.
					fromRow = (indexOfCompetitor + j - extraRows);
					toRow = (indexOfCompetitor + j + forwardRows);
					position = cp.GetPersonPosition(cp.OK[fromRow], includeOutsidersInResults, true);
					personRowAdded = true;
				}
			}
			// The blank line marks the jump from the leading places to the window and counts
			// toward the cap.
			if(personRowAdded) {
				// Only add empty row when there comes the competitor
				handler.AddPrintObject(new EmptyPrintObject());
				addedRows += 1;
				if(binary < 0) {
					binary = 1;
				} else {
					binary = 0;
				}
				if(addedRows >= MAX_ROW_COUNT) {
					return;
				}
			}
			j = fromRow;

			// From day 2 the second pass is capped at the rows used so far plus rowsLeft, which
			// keeps each of the two lists within its share; on day 1 only the overall cap applies.
			if(Database.CurrentCompetitionDay.CompetitionDay >= 2) {
				nextMaxRowsCount = addedRows + rowsLeft;
			} else {
				nextMaxRowsCount = MAX_ROW_COUNT;
			}
			// A maxPosition of -1 turns off the position stop, so only toRow and the row cap end
			// this pass.
			PrintPunchDataResults(ref j, toRow, -1, cp, out okPrintDone, ref addedRows, nextMaxRowsCount, competitor, ref position, ref bestTime, ref binary, includeOutsidersInResults, handler);
		}

		/// <summary>
		/// Prints cp.OK rows from j up to toIndex, exclusive, and moves j forward by reference so
		/// the caller knows where it stopped. It returns false as soon as addedRows reaches
		/// maxRowsCount, and true when the range ends or a position above a positive maxPosition
		/// stops it. personPrinted reports whether currentCompetitor was among the rows. Each row
		/// holds position, name, long club name, result time, a flag ("?" or penalty letter with
		/// count) and the difference to bestTime.
		/// </summary>
		private static bool PrintPunchDataResults(ref int j, int toIndex, int maxPosition, CategoryPrints cp, out bool personPrinted, ref int addedRows, int maxRowsCount, Person currentCompetitor, ref int position, ref int bestTime, ref int binary, bool includeOutsidersInResults, IPrintHandler handler) {

			// While true, the first row of this call keeps the incoming position instead of using
			// j + 1, so a window can start at a position set by the caller.
			bool firstRowAdded = true;
			// Ties are detected only within one call, because previousResultTime starts at 0 each
			// time.
			int previousResultTime = 0;
			personPrinted = false;
			while(j < toIndex) {
				ColumnPrinter[] printer = new ColumnPrinter[6];
				Person p = cp.OK[j];
				// The row at index 0 is the leader. It sets bestTime and shows no time difference.
				if(j == 0) {
					if(p.Outsider > 0 && !includeOutsidersInResults) {
						printer[0] = new ColumnPrinter("", 0, 8, 1, StringAlignment.Far, PrintMedias.EPrinter);
					} else {
						printer[0] = new ColumnPrinter(position.ToString() + ".", 0, 8, 1, StringAlignment.Far, PrintMedias.EPrinter);
					}
					printer[1] = new ColumnPrinter(p.Name, 9, 31, 1, StringAlignment.Near, PrintMedias.EPrinter);
					printer[2] = new ColumnPrinter(handler.GetLongClubName(p.Club, true), 32, 58, 1, StringAlignment.Near, PrintMedias.EPrinter);
					printer[3] = new ColumnPrinter(Utilities.GetTime(p.ResultTime, (int)handler.TimingAccuracy, false), 59, 68, 1, StringAlignment.Far, PrintMedias.EPrinter);
					if(p.CheckingStatus == Person.CHECKING_STATUS_DISQ) {
						printer[4] = new ColumnPrinter("?", 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
					} else if(p.PenaltyCount > 0) {
						// PenaltyCount divided by cp.Penalty gives the number of penalties in
						// integer division, so 120 with a penalty of 60 prints the letter followed
						// by 2.
						printer[4] = new ColumnPrinter(handler.GetString("PENALTY_LETTER.Text") + (p.PenaltyCount / cp.Penalty).ToString(), 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
					} else {
						printer[4] = new ColumnPrinter("", 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
					}
					printer[5] = new ColumnPrinter("", 72, 79, 1, StringAlignment.Far, PrintMedias.EPrinter);
					bestTime = p.ResultTime;
				} else if(previousResultTime == p.ResultTime) {
					if(position == 1) {
						printer[0] = new ColumnPrinter("", 0, 8, 1, StringAlignment.Far, PrintMedias.EPrinter);
						printer[1] = new ColumnPrinter(p.Name, 9, 31, 1, StringAlignment.Near, PrintMedias.EPrinter);
						printer[2] = new ColumnPrinter(handler.GetLongClubName(p.Club, true), 32, 58, 1, StringAlignment.Near, PrintMedias.EPrinter);
						printer[3] = new ColumnPrinter(Utilities.GetTime(p.ResultTime, (int)handler.TimingAccuracy, false), 59, 68, 1, StringAlignment.Far, PrintMedias.EPrinter);
						if(p.CheckingStatus == Person.CHECKING_STATUS_DISQ) {
							printer[4] = new ColumnPrinter("?", 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
						} else if(p.PenaltyCount > 0) {
							printer[4] = new ColumnPrinter(handler.GetString("PENALTY_LETTER.Text") + (p.PenaltyCount / cp.Penalty).ToString(), 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
						} else {
							printer[4] = new ColumnPrinter("", 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
						}
						printer[5] = new ColumnPrinter("", 72, 79, 1, StringAlignment.Far, PrintMedias.EPrinter);
					} else {
						printer[0] = new ColumnPrinter("", 0, 8, 1, StringAlignment.Far, PrintMedias.EPrinter);
						printer[1] = new ColumnPrinter(p.Name, 9, 31, 1, StringAlignment.Near, PrintMedias.EPrinter);
						printer[2] = new ColumnPrinter(handler.GetLongClubName(p.Club, true), 32, 58, 1, StringAlignment.Near, PrintMedias.EPrinter);
						printer[3] = new ColumnPrinter(Utilities.GetTime(p.ResultTime, (int)handler.TimingAccuracy, false), 59, 68, 1, StringAlignment.Far, PrintMedias.EPrinter);
						if(p.CheckingStatus == Person.CHECKING_STATUS_DISQ) {
							printer[4] = new ColumnPrinter("?", 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
						} else if(p.PenaltyCount > 0) {
							printer[4] = new ColumnPrinter(handler.GetString("PENALTY_LETTER.Text") + (p.PenaltyCount / cp.Penalty).ToString(), 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
						} else {
							printer[4] = new ColumnPrinter("", 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
						}
						// The difference keeps its sign: with bestTime 3000 and a result of 3120,
						// the row shows "+" with 120 formatted at the handler's accuracy, and a
						// result below bestTime shows "-".
						if(p.ResultTime - bestTime < 0) {
							printer[5] = new ColumnPrinter("-" + Utilities.GetTime(bestTime - p.ResultTime, (int)handler.TimingAccuracy, false), 72, 79, 1, StringAlignment.Far, PrintMedias.EPrinter);
						} else {
							printer[5] = new ColumnPrinter("+" + Utilities.GetTime(p.ResultTime - bestTime, (int)handler.TimingAccuracy, false), 72, 79, 1, StringAlignment.Far, PrintMedias.EPrinter);

						}
					}
				} else {
					// Positions follow list order, so a new time at index 5 gets position 6. After
					// two rows tied at 1 the next row is 3.
					if(!firstRowAdded) {
						position = j + 1;
					}
					// The leading-places pass stops at the first position above maxPosition. j is
					// left on that unprinted row for the window pass.
					if(maxPosition > 0 && position > maxPosition) {
						break;
					}
					// An outsider excluded from results prints no number but still takes a list
					// index, and later positions come from that index.
					if(p.Outsider > 0 && !includeOutsidersInResults) {
						printer[0] = new ColumnPrinter("", 0, 8, 1, StringAlignment.Far, PrintMedias.EPrinter);
					} else {
						printer[0] = new ColumnPrinter(position.ToString() + ".", 0, 8, 1, StringAlignment.Far, PrintMedias.EPrinter);
					}
					printer[1] = new ColumnPrinter(p.Name, 9, 31, 1, StringAlignment.Near, PrintMedias.EPrinter);
					printer[2] = new ColumnPrinter(handler.GetLongClubName(p.Club, true), 32, 58, 1, StringAlignment.Near, PrintMedias.EPrinter);
					printer[3] = new ColumnPrinter(Utilities.GetTime(p.ResultTime, (int)handler.TimingAccuracy, false), 59, 68, 1, StringAlignment.Far, PrintMedias.EPrinter);
					if(p.CheckingStatus == Person.CHECKING_STATUS_DISQ) {
						printer[4] = new ColumnPrinter("?", 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
					} else if(p.PenaltyCount > 0) {
						printer[4] = new ColumnPrinter(handler.GetString("PENALTY_LETTER.Text") + (p.PenaltyCount / cp.Penalty).ToString(), 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
					} else {
						printer[4] = new ColumnPrinter("", 69, 71, 1, StringAlignment.Near, PrintMedias.EPrinter);
					}
					if(p.ResultTime - bestTime < 0) {
						printer[5] = new ColumnPrinter("-" + Utilities.GetTime(bestTime - p.ResultTime, (int)handler.TimingAccuracy, false), 72, 79, 1, StringAlignment.Far, PrintMedias.EPrinter);
					} else {
						printer[5] = new ColumnPrinter("+" + Utilities.GetTime(p.ResultTime - bestTime, (int)handler.TimingAccuracy, false), 72, 79, 1, StringAlignment.Far, PrintMedias.EPrinter);

					}
				}
				// The competitor's own row is highlighted. The alternate style still toggles
				// exactly as for other rows.
				if(p == currentCompetitor) {
					if(binary < 1) {
						handler.AddPrintObject(new StyleMultiColumnPrintObject(printer, true, false));
						binary = 1;
					} else {
						handler.AddPrintObject(new StyleMultiColumnPrintObject(printer, true, true));
						binary = 0;
					}
					personPrinted = true;
				} else {
					if(binary < 1) {
						handler.AddPrintObject(new MultiColumnPrintObject(printer));
						binary = 1;
					} else {
						handler.AddPrintObject(new StyleMultiColumnPrintObject(printer, false, true));
						binary = 0;
					}
				}
				// The cap check follows each row; on this exit j stays on the row just printed.
				addedRows += 1;
				if(addedRows >= maxRowsCount) {
					return false;
				}
				previousResultTime = p.ResultTime;
				firstRowAdded = false;
				j += 1;
			}
			return true;
		}

		/// <summary>
		/// Prints one leg-result row, but only when the leg runner finished or was disqualified;
		/// other statuses print nothing and leave printedRows unchanged. Column start and end
		/// positions come from the handler's layout table for the current language, keys 1 to 6.
		/// </summary>
		private static void PrintLegResult(TeamLegResult result, ref int printedRows, IPrintHandler handler, RelayPerson currentPerson) {
			if(result.LegResult.Person.CheckingStatus == Person.CHECKING_STATUS_DISQ || result.LegResult.Person.CheckingStatus == Person.CHECKING_STATUS_OK) {
				PrintMedias medias = PrintMedias.EPrinter;
				Dictionary<int, int[]> layouts = handler.PrintLayouts["EPersonLegResultsPrinter_" + handler.LanguageCode];
				ColumnPrinter[] cols = new ColumnPrinter[6];
				string pos = Utilities.FormatPosition(result.LegResult.LegPosition, "-");
				cols[0] = new ColumnPrinter(pos, layouts[1][0], layouts[1][1], 1, StringAlignment.Far, medias);
				string compNo = "";
				if(result.Team.CompNo > 0) {
					compNo = result.Team.CompNo.ToString();
				}
				cols[1] = new ColumnPrinter(compNo, layouts[2][0], layouts[2][1], 1, StringAlignment.Far, medias);
				string name = result.LegResult.Person.Name;
				cols[2] = new ColumnPrinter(name, layouts[3][0], layouts[3][1], 1, StringAlignment.Near, medias);
				string time = "";
				time = Utilities.GetTime(result.LegResult.Person.ResultTime, (int)handler.TimingAccuracy, false);
				cols[3] = new ColumnPrinter(time, layouts[4][0], layouts[4][1], 1, StringAlignment.Far, medias);
				string behindLeader = Utilities.FormatBehindLeader(result.LegResult.BehindLeader, (int)handler.TimingAccuracy);
				cols[4] = new ColumnPrinter(behindLeader, layouts[5][0], layouts[5][1], 1, StringAlignment.Far, medias);
				string club = result.Team.ClubName;
				if(result.Team.TeamNo > 0) {
					club += " " + result.Team.TeamNo.ToString();
				}
				cols[5] = new ColumnPrinter(club, layouts[6][0], layouts[6][1], 1, StringAlignment.Near, medias);
				printedRows += 1;
				// The row is highlighted when its runner has the same id as the current runner.
				// The style follows the parity of printedRows after the increment, so row 1 is
				// plain and row 2 gets the alternate style.
				bool highlighted = currentPerson.Person.Id == result.LegResult.Person.Id;
				bool binary = (printedRows % 2 == 0);
				handler.AddPrintObject(new StyleMultiColumnPrintObject(cols, highlighted, binary));
			}
		}

		/// <summary>
		/// Prints one team row when the team status, not the runner's, is finished or disqualified.
		/// Columns are change position, team number, club with team number, time, runner name,
		/// runner's leg time and leg position, using layout keys 1 to 7. first shows the team's
		/// time in change; other rows show the gap to the best team.
		/// </summary>
		private static void PrintResultInChange(TeamLegResult result, ref int printedRows, bool first, IPrintHandler handler, RelayPerson currentPerson) {
			if(result.Status == Person.CHECKING_STATUS_DISQ || result.Status == Person.CHECKING_STATUS_OK) {
				PrintMedias medias = PrintMedias.EPrinter;
				Dictionary<int, int[]> layouts = handler.PrintLayouts["ETeamLegResultsPrinter_" + handler.LanguageCode];
				ColumnPrinter[] cols = new ColumnPrinter[7];
				string pos = Utilities.FormatPosition(result.LegResult.PositionInChange, "-");
				cols[0] = new ColumnPrinter(pos, layouts[1][0], layouts[1][1], 1, StringAlignment.Far, medias);
				string compNo = "";
				if(result.Team.CompNo > 0) {
					compNo = result.Team.CompNo.ToString();
				}
				cols[1] = new ColumnPrinter(compNo, layouts[2][0], layouts[2][1], 1, StringAlignment.Far, medias);
				string name = result.Team.ClubName;
				if(result.Team.TeamNo > 0) {
					name += " " + result.Team.TeamNo.ToString();
				}
				cols[2] = new ColumnPrinter(name, layouts[3][0], layouts[3][1], 1, StringAlignment.Near, medias);
				string time = "";
				if(first) {
					time = Utilities.GetTime(result.LegResult.TimeInChange, (int)handler.TimingAccuracy, false);
				} else {
					time = Utilities.FormatBehindLeader(result.BehindBestTeam, (int)handler.TimingAccuracy);
				}
				cols[3] = new ColumnPrinter(time, layouts[4][0], layouts[4][1], 1, StringAlignment.Far, medias);
				string compname = result.LegResult.Person.Name;
				cols[4] = new ColumnPrinter(compname, layouts[5][0], layouts[5][1], 1, StringAlignment.Near, medias);
				time = "";
				time = Utilities.GetTime(result.LegResult.Person.ResultTime, (int)handler.TimingAccuracy, false);
				cols[5] = new ColumnPrinter(time, layouts[6][0], layouts[6][1], 1, StringAlignment.Far, medias);
				pos = Utilities.FormatPosition(result.LegResult.LegPosition, "-");
				cols[6] = new ColumnPrinter(pos, layouts[7][0], layouts[7][1], 1, StringAlignment.Far, medias);
				printedRows += 1;
				bool highlighted = currentPerson.Person.Id == result.LegResult.Person.Id;
				bool binary = (printedRows % 2 == 0);
				handler.AddPrintObject(new StyleMultiColumnPrintObject(cols, highlighted, binary));
			}
		}

		/// <summary>
		/// Finds the list index of the relay person by id and counts entries whose runner finished
		/// or was disqualified. statusOk uses the team status when resultsByTeam is set and the
		/// runner's own status otherwise, while okCount uses the runner's status in both modes. If
		/// the person is absent, index stays 0 and statusOk false.
		/// </summary>
		private static void GetCompetitorIndex(List<TeamLegResult> legResults, RelayPerson person, bool resultsByTeam, out int index, out int okCount, out bool statusOk) {
			statusOk = false;
			index = 0;
			okCount = 0;
			int counter = 0;
			foreach(TeamLegResult tlr in legResults) {
				if(tlr.LegResult.Person.Id == person.Person.Id) {
					index = counter;
					if(resultsByTeam) {
						if(tlr.Status == Person.CHECKING_STATUS_DISQ || tlr.Status == Person.CHECKING_STATUS_OK) {
							statusOk = true;
						}
					} else {
						if(tlr.LegResult.Person.CheckingStatus == Person.CHECKING_STATUS_OK ||
							tlr.LegResult.Person.CheckingStatus == Person.CHECKING_STATUS_DISQ) {
							statusOk = true;
						}
					}
				}
				if(tlr.LegResult.Person.CheckingStatus == Person.CHECKING_STATUS_OK ||
					tlr.LegResult.Person.CheckingStatus == Person.CHECKING_STATUS_DISQ) {
					okCount += 1;
				}
				counter += 1;
			}
		}

		/// <summary>
		/// Prints entries until three rows have printed, then a window of later list entries within
		/// availableRowsForResults. Entries whose status makes the row printers skip them use no
		/// rows, but inside the window they still take an index slot.
		/// </summary>
		public static void PrintRelayResults(List<TeamLegResult> legResults, int availableRowsForResults, RelayPerson relayPerson, IPrintHandler handler, bool resultsByTeam) {
			int firstRowIndex = 0;
			int lastRowIndex = 0;
			int printedRows = 0;
			bool currentPersonPrinted = false;
			// first is cleared after the first entry, so only that entry can show the team's time
			// in change.
			bool first = true;
			foreach(TeamLegResult tlr in legResults) {
				if(resultsByTeam) {
					PrintResultInChange(tlr, ref printedRows, first, handler, relayPerson);
					first = false;
				} else {
					PrintLegResult(tlr, ref printedRows, handler, relayPerson);
				}
				if(tlr.LegResult.Person.Id == relayPerson.Person.Id) {
					currentPersonPrinted = true;
				}
				if(printedRows >= availableRowsForResults) {
					return;
				}
				// The leading block ends once three rows have printed.
				if(printedRows >= 3) {
					break;
				}
			}
			// including 3 firsts
			int availableResultRows = availableRowsForResults - 3;
			bool positionRow = false;
			int index;
			int okCount;
			bool statusOk;
			GetCompetitorIndex(legResults, relayPerson, resultsByTeam, out index, out okCount, out statusOk);
			// When the whole list fits the budget, everything from index 3 onward is printed.
			if(availableRowsForResults >= legResults.Count) {
				firstRowIndex = 3;
				lastRowIndex = legResults.Count - 1;
			} else if(currentPersonPrinted || !statusOk) {
				firstRowIndex = 3;
				lastRowIndex = availableRowsForResults - 1;
			} else {
				// Centring: the rows other than the competitor's own are split into extraRows
				// before and afterRows after, rounding half away from zero. With 21 rows
				// available, availableResultRows is 18, extraRows is round(8.5) = 9 and afterRows
				// is 18 - 9 - 1 = 8.
				int extraRows = Convert.ToInt32(Math.Round((availableResultRows - 1) / 2.0, 0, MidpointRounding.AwayFromZero));
				int afterRows = availableResultRows - extraRows - 1;
				// indexOfCompetitor counts from the first entry after the leading three.
				int indexOfCompetitor = index - 3;
				if(indexOfCompetitor < 0) {
					firstRowIndex = 3;
					lastRowIndex = availableRowsForResults - 1;
				} else if(indexOfCompetitor <= extraRows) {
					firstRowIndex = 3;
					lastRowIndex = availableRowsForResults - 1;
				} else {
					// One row before the competitor is given up for the blank separator; if none
					// is left, the window is not printed.
					extraRows -= 1;
					if(extraRows < 0) {
						return;
					}
					// When the window would reach the last finisher, it ends at okCount - 1 and
					// starts availableResultRows - 1 entries before okCount. With okCount 40 and
					// 18 available, entries 23 to 39 are printed.
					if(3 + indexOfCompetitor + afterRows >= okCount - 1) {
						lastRowIndex = okCount - 1;
						firstRowIndex = okCount - (availableResultRows - 1);
						positionRow = true;
					} else {
						// Otherwise the window surrounds the competitor: at list index 30 with
						// extraRows 8 and afterRows 8, entries 22 to 38 are printed.
						firstRowIndex = (indexOfCompetitor + 3 - extraRows);
						lastRowIndex = (indexOfCompetitor + 3 + afterRows);
						positionRow = true;
					}
				}
			}
			// The blank separator counts toward the budget.
			if(positionRow) {
				handler.AddPrintObject(new EmptyPrintObject());
				printedRows += 1;
				if(printedRows >= availableRowsForResults) {
					return;
				}
			}
			// The loop is inclusive of lastRowIndex. Indices past the list end are skipped, and
			// the budget is checked after each printed row.
			for(int i = firstRowIndex;i <= lastRowIndex;i++) {
				if(i < legResults.Count) {
					TeamLegResult result = legResults[i];
					if(resultsByTeam) {
						PrintResultInChange(result, ref printedRows, false, handler, relayPerson);
					} else {
						PrintLegResult(result, ref printedRows, handler, relayPerson);
					}
					if(printedRows >= availableRowsForResults) {
						return;
					}
				}
			}
		}
	}
}
