/*
 * Builds a reader receipt for one punch card as a series of single-line print objects queued on
 * the supplied print handler, and returns how many lines were queued. The header gives the time of
 * printing, the card number with the optional category and competitor number, the name, the status
 * or result and any penalty. Next come the reset, start, finish and read times, when they can be
 * worked out. Then come one line per course control from the split-times table, or, if no table
 * can be built, one line per punch taken straight from the raw results. FormatTime gives every
 * time the same fixed width so the columns line up.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.CalculationManager;

namespace ObriRio.PrintingEngine
{
	class ReceiptPrinter
	{
		/// <summary>
		/// Returns the number of lines queued, so the caller can size the printout. The result,
		/// penalty and times are raw ints that are turned into text with the handler's
		/// TimingAccuracy. results may be null: then neither the split table nor the raw-punch
		/// lines can be built.
		/// </summary>
		public static int PrintReceipt(int cardNo, string personName, int resultTime, int penalty, int checkingStatus, int timingType, int compNo, string cat, TimeSpan? personStartTime, DateTime cardReadingTime, SortedList<int, Controlpoint> coursesControlpoints,  Controlpoint[] allControlpoints, Results[] results, IPrintHandler handler, Dictionary<Controlpoint, bool> controlpointInfos)
		{
			TimeSpan pCourseTime, pStartTime, pFinishTime, pCardReadingTime;
			handler.AddPrintObject(new HeaderPrintObject("   ", false,0,100,PrintMedias.EPrinter));

            //Info header (program name, current time & date)
			
			DateTime date = DateTime.Now;
			string currentDateTime = date.ToShortDateString() + " " + date.ToLongTimeString();

            // Disable next line if you do not wish to have ObriRio info shown on the printout
            handler.AddPrintObject(new HeaderPrintObject("   -- ObriRio Pro --", false,0,100,PrintMedias.EPrinter));
			handler.AddPrintObject(new HeaderPrintObject(currentDateTime, false,0,100,PrintMedias.EPrinter));

			string headerString = cardNo.ToString();
			if (cat.Trim().Length > 0)
			{
				headerString += " " + cat;
			}

			if (compNo > 0)
			{
				headerString += " " + compNo.ToString();
			}
			handler.AddPrintObject(new HeaderPrintObject(headerString, false,0,100,PrintMedias.EPrinter));

			handler.AddPrintObject(new HeaderPrintObject(personName, false,0,100,PrintMedias.EPrinter));

			// Five lines have been queued so far: the blank line, the program line, the date, the
			// card header and the name.
			int printedLines = 5;
			// Status 1 and status 4 print the result time followed by a short label. Any other
			// status prints only the status text and no time.
			if (checkingStatus == 1)
			{
				handler.AddPrintObject(new HeaderPrintObject(Utilities.GetTime(resultTime, (int)handler.TimingAccuracy, false) + " " + handler.GetString("STATUS_ACCEPTED.Text"), false,0,100,PrintMedias.EPrinter));
				printedLines++;
			}
			else if (checkingStatus == 4)
			{
				handler.AddPrintObject(new HeaderPrintObject(Utilities.GetTime(resultTime, (int)handler.TimingAccuracy, false) + " " + handler.GetString("DISQUALIFICATION_PROPOSAL_SHORT.Text"), false,0,100,PrintMedias.EPrinter));
				printedLines++;
			}
			else
			{
				handler.AddPrintObject(new HeaderPrintObject(handler.GetPersonStatusText(checkingStatus, 0), false,0,100,PrintMedias.EPrinter));
				printedLines++;
            }

			if (penalty > 0)
			{
				handler.AddPrintObject(new HeaderPrintObject(handler.GetString("PENALTY.Text") + " : " + Utilities.GetTimeFromSeconds(penalty,false,true), false,0,100,PrintMedias.EPrinter));
				printedLines++;
			}

			// A temporary Person carries the start, result and reading times into the calculation.
			// Only when this succeeds are the four timing lines added, and the count goes up by 4
			// to match.
			if (CalculationsHandler.GetPunchingTimes(new Person(Database.CurrentCompetitionDay){StartTime = personStartTime, ResultTime = resultTime, CardReadingTime = cardReadingTime},results,timingType,out pCourseTime, out pStartTime, out pFinishTime, out pCardReadingTime, handler.TimingAccuracy))
			{
				string time;

				time = Utilities.GetTime(pCourseTime, (int)handler.TimingAccuracy);
				handler.AddPrintObject(new HeaderPrintObject(time + " Reset", false,0,100,PrintMedias.EPrinter));
				
				time = Utilities.GetTime(pStartTime, (int)handler.TimingAccuracy);
				handler.AddPrintObject(new HeaderPrintObject(time + " Start", false,0,100,PrintMedias.EPrinter));
				
				time = Utilities.GetTime(pFinishTime, (int)handler.TimingAccuracy);
				handler.AddPrintObject(new HeaderPrintObject(time + " Finish", false,0,100,PrintMedias.EPrinter));
				
				time = Utilities.GetTime(pCardReadingTime, (int)handler.TimingAccuracy);
				handler.AddPrintObject(new HeaderPrintObject(time + " Read", false,0,100,PrintMedias.EPrinter));

				printedLines+=4;
			}

			List<List<string>> splitTimesTable;
			// Each row of the table is a list of strings. Index 0 is the leg number, 2 and 8 are
			// code texts, 3 and 9 are time values, 6 is the punch state and 7 is the code used for
			// state 3. A "-" in any of these means no value.
			if (CalculationsHandler.GetSplitTimesTable(results,coursesControlpoints, allControlpoints, out splitTimesTable, handler.TimingAccuracy, controlpointInfos, false, true))
			{
				foreach (List<string> row in splitTimesTable)
				{
					string leg = row[0];
					// Pads the leg number to two characters, so "5" becomes "05".
					if (leg.Length < 2) leg = "0" + leg;
					string cpInfo = row[8];

					string cpInfoString;
					string time;
					string legTime;

					// Uses the code from index 8 and falls back to index 2 when it is "-". If both
					// are "-", "???" is printed. Numeric codes are zero-padded to three characters
					// ("31" becomes "031"), and other codes are padded on the left with spaces.
					if (cpInfo == "-")
					{
						cpInfo = row[2];
						if (cpInfo == "-")
							cpInfo = "???";
						else
						{
							int crap;
							if (int.TryParse(cpInfo, out crap))
							{
								while (cpInfo.Length < 3)
									cpInfo = "0" + cpInfo;
							}
							else
								while (cpInfo.Length < 3)
									cpInfo = " " + cpInfo;
						}
					}
					else
					{
						int crap;
						if (int.TryParse(cpInfo, out crap))
						{
							while (cpInfo.Length < 3)
								cpInfo = "0" + cpInfo;
						}
						else
							while (cpInfo.Length < 3)
								cpInfo = " " + cpInfo;
					}
						
					// The placeholders are nine characters wide, the same as a formatted time plus
					// its trailing space, so missing times keep the columns aligned.
					time = "    ---  ";
					legTime = "    ---  ";

					int legTimeInt = 0;
					// The first time column comes from index 9 and the second from index 3. A "-"
					// or a value of 0 or less leaves the placeholder.
					if (row[9] != "-")
						legTimeInt = Convert.ToInt32(row[9]);
					if (legTimeInt > 0)
 						time = FormatTime(CalculationsHandler.GetTime(legTimeInt, handler.TimingAccuracy), handler.TimingAccuracy);

					int timeInt = 0;
					if (row[3] != "-")
						timeInt = Convert.ToInt32(row[3]);
					if (timeInt > 0)
 						legTime = FormatTime(CalculationsHandler.GetTime(timeInt, handler.TimingAccuracy), handler.TimingAccuracy);


					if (row[6] == "1") //Finished Punch
					{
					}
					else if (row[6] == "2") //Not found Punch
					{
						leg = "--";
					}
					else if (row[6] == "3") //Not Finished
					{
						cpInfo = row[7];
						int crap;
						if (int.TryParse(cpInfo, out crap))
						{
							while (cpInfo.Length < 3) cpInfo = "0" + cpInfo;
						}
						else
						{
							while (cpInfo.Length < 3) cpInfo = " " + cpInfo;
						}
						time = "    ---  ";
						legTime = "    ---  ";
					}
					else
					{
						// Rows with any other state are left off the receipt and are not counted.
						continue;
					}

					string printInfo = leg + time + legTime + cpInfo;
					handler.AddPrintObject(new HeaderPrintObject(printInfo, false,0,100,PrintMedias.EPrinter));
					printedLines++;
				}
			}
			else if (results != null)
			{
				// Fallback when no table could be built. A punch with code 0 sets the reset time,
				// and every time shown is measured from that reset.
				int reset = 0;
				int firtstSplit = 0;
				foreach (Results res in results)
				{
					if (res.PunchCode == 0)
						reset = res.FixedTime;
					if (res.Ordernumber >= 1 && res.PunchCode != 250)
					{
						string leg = String.Format("{0:00} ", res.Ordernumber);
						string cp = String.Format("{0:000}", res.PunchCode);

						// firtstSplit holds the previous punch's time since the reset. With reset
						// 1000 and punches at 1300 and 1700, the split times are 300 and 400 and
						// the times since reset are 300 and 700.
						int splitTime = res.PunchTime - firtstSplit - reset;
						firtstSplit = res.PunchTime - reset;

						string time = "    ---  ";
						if (splitTime > 0)
							time = FormatTime(CalculationsHandler.GetTime(splitTime, handler.TimingAccuracy), handler.TimingAccuracy);

						string legTime = "    ---  ";
						if (res.PunchTime - reset  > 0)
							legTime = FormatTime(CalculationsHandler.GetTime(res.PunchTime - reset , handler.TimingAccuracy), handler.TimingAccuracy);

						string printInfo = leg + time + legTime + cp;
						handler.AddPrintObject(new HeaderPrintObject(printInfo, false,0,100,PrintMedias.EPrinter));
						printedLines++;

						
					}
				}
			}

			handler.AddPrintObject(new HeaderPrintObject("  -- www.results-service.example --", false,0,100,PrintMedias.EPrinter));
			printedLines++;

			return printedLines;
		}

		/// <summary>
		/// Hours appear only when they are nonzero. Otherwise three spaces take their place, so
		/// "01:12:05" and "   12:05" are the same width. A fraction of a second is added only for
		/// the two finer accuracies. The trailing space separates this time from the next column.
		/// </summary>
		private static string FormatTime(TimeSpan ts, Competition.TimingAccuracy timingAccuracy)
		{
			string res = "";
		
			string timeDelimiter=Utilities.GetTimeDelimiter();
			if (ts.Hours > 0)
				res = string.Format("{1:00}{0}{2:00}{0}{3:00}", timeDelimiter,ts.Hours, ts.Minutes, ts.Seconds);
			else
				res = string.Format("   {1:00}{0}{2:00}", timeDelimiter, ts.Minutes, ts.Seconds);

			
			if (timingAccuracy == Competition.TimingAccuracy.HundredOfASecond)
			{
				string milliDelimiter = Utilities.GetMillisecondDelimiter();
				string milli = String.Format("{0:000}", ts.Milliseconds);
				res+= milliDelimiter + milli.Substring(0,1);
			}
			else if (timingAccuracy == Competition.TimingAccuracy.TenthOfASecond)
			{	
				string milliDelimiter = Utilities.GetMillisecondDelimiter();
				string milli = String.Format("{0:000}", ts.Milliseconds);
				res+= milliDelimiter + milli.Substring(0,2);
			}

			return res + " ";
		}
	}
}
