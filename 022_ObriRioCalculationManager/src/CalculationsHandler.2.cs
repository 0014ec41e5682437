using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using System.Collections;
using System.Linq;

namespace ObriRio.CalculationManager
{
	/// <summary>
	///  
	/// This file contains method implementations.
	/// <em>Date of Creation: 20.3.2004</em>
	/// </summary>
	public class CalculationsHandler
	{
		protected CalculationsHandler() {}

		public const int SPLIT_TIMES_TABLE_COLUMN_ORDER = 0;
		public const int SPLIT_TIMES_TABLE_COLUMN_CONTROLPOINTS_PUNCH_CODES = 1;
		public const int SPLIT_TIMES_TABLE_COLUMN_PUNCHED_CODE = 2;
		public const int SPLIT_TIMES_TABLE_COLUMN_RESULT_TIME_IN_SECONDS = 3;
		public const int SPLIT_TIMES_TABLE_COLUMN_SPLIT_TIME_AS_STRING = 4;
		public const int SPLIT_TIMES_TABLE_COLUMN_RESULT_TIME_AS_STRING = 5;
		public const int SPLIT_TIMES_TABLE_COLUMN_ROW_COLOR = 6;	// values from 0 to 3
		public const int SPLIT_TIMES_TABLE_COLUMN_CONTROL = 7;
		public const int SPLIT_TIMES_TABLE_COLUMN_PUNCHED_CONTROL = 8;
		public const int SPLIT_TIMES_TABLE_COLUMN_SPLIT_TIME_IN_SECONDS = 9;

		public const string SPLIT_TIMES_TABLE_ROW_COLOR_WHITE = "0";
		public const string SPLIT_TIMES_TABLE_ROW_COLOR_GREEN = "1";
		public const string SPLIT_TIMES_TABLE_ROW_COLOR_YELLOW = "2";
		public const string SPLIT_TIMES_TABLE_ROW_COLOR_RED = "3";

		/// <summary>
		/// Return the correct split-timing format for results by each Person and Control.
		/// </summary>
		/// <param name="results">Person results reading</param>
		/// <param name="table">Generated split-timing table by each Person and Control</param>
		public static bool GetSplitTimesTable(Results [] results, SortedList<int, Controlpoint> controlpoints, Controlpoint[] allControlpoints, out List<List<string>> table, Competition.TimingAccuracy timingAccuracy, Dictionary<Controlpoint, bool> controlpointInfos, bool addNotMeaningfulMarks, bool onlyMeaningful)
		{
			// The table always gets a start row and a finish row; rows in between follow the
			// course controls in controlpoints order, with unmatched punches inserted as yellow
			// rows and unpunched controls as red rows.
			table = new List<List<string>>();
			if (results == null || controlpoints == null)
			{
				return false;
			}

			// When only meaningful controls are wanted and at least one control is not meaningful,
			// extra punches are dropped from the table and the first missed control ends the table
			// early.
			bool hasMeaningless = false;
			if (onlyMeaningful)
			{
				foreach (bool isMeaningful in controlpointInfos.Values)
				{
					if (!isMeaningful)
					{
						hasMeaningless = true;
						break;
					}
				}
			}

			Controlpoint finishCp;
			try
			{
				// Throws on an empty list; the catch leaves finishCp unassigned, and it is not
				// read afterwards.
				finishCp = controlpoints.Values[controlpoints.Count - 1];
			}
			catch {}

			// start result
			int punchedIndex = 1;
			int resultTime = 0;
			int splitTime = 0;
			int controlOrder = 0;
			int missingControlCompensation = 0;
			// The loop runs one step past the last control so that the step j == Count can emit
			// the finish row.
			for (int j = 0; j <= controlpoints.Count; j++)
			{
				if (j == 0)
				{
					Results res = results[0];
					List<string> split = new List<string>();
					split.Add(SPLIT_TIMES_TABLE_ROW_COLOR_WHITE);
					split.Add(SPLIT_TIMES_TABLE_ROW_COLOR_WHITE);
					split.Add(SPLIT_TIMES_TABLE_ROW_COLOR_WHITE);
					// The start row stores the negated fixed time in the result-seconds column,
					// and resultTime becomes the base that later punch times are measured from.
					split.Add((-res.FixedTime).ToString());
					split.Add(Utilities.GetTime(res.FixedTime, (int) timingAccuracy, false));
					resultTime = res.FixedTime;
					split.Add(SPLIT_TIMES_TABLE_ROW_COLOR_WHITE);
					split.Add(SPLIT_TIMES_TABLE_ROW_COLOR_WHITE);
					split.Add(SPLIT_TIMES_TABLE_ROW_COLOR_WHITE);
					split.Add(SPLIT_TIMES_TABLE_ROW_COLOR_WHITE);
					split.Add(SPLIT_TIMES_TABLE_ROW_COLOR_WHITE);
					table.Add(split);
				}

				// finish result
				if (j == controlpoints.Count)
				{
					Results res = results[results.Length - 1];
					List<string> split = new List<string>();
					split.Add((controlOrder + 1).ToString());
					// "250" fills the code columns of the finish row.
					split.Add("250");
					split.Add(res.PunchCode.ToString());
					split.Add((res.PunchTime - resultTime).ToString());
					string sortValue = SPLIT_TIMES_TABLE_ROW_COLOR_WHITE;
					// splitTime is 0 when no control was punched and -1 after a missed control; in
					// both cases the finish split is shown as "-".
					if (splitTime > 0)
					{
						split.Add(Utilities.GetTime(res.FixedTime - splitTime, (int) timingAccuracy, false));
						int value = res.FixedTime - splitTime;
						sortValue = value.ToString();
					}
					else
					{
						split.Add("-");
					}
					split.Add(Utilities.GetTime(res.PunchTime - resultTime, (int) timingAccuracy, true));
					split.Add(SPLIT_TIMES_TABLE_ROW_COLOR_WHITE);
					split.Add("250");
					split.Add("250");
					split.Add(sortValue);
					table.Add(split);
				}
				else // calculate other splitts
				{
					Controlpoint controlpoint = controlpoints.Values[j];
					bool meaningful = true;
					if (controlpointInfos.ContainsKey(controlpoint) && !controlpointInfos[controlpoint])
					{
						meaningful = false;
					}
					// Searches forward from punchedIndex only, so punches are matched in course
					// order and no reading is used twice.
					int nextIndex = IsPunchcodeFound(controlpoint.Punchcodes, punchedIndex, results);
					if (nextIndex > 0)
					{
						Results res = null;
						// Every reading that lies between the previous match and this one is a
						// punch at a control that is not on the course.
						for (; punchedIndex < nextIndex; punchedIndex++)
						{
							// Missed punches...
							res = results[punchedIndex];
							List<string> split = new List<string>();
							split.Add("-");
							split.Add("-");
							split.Add(res.PunchCode.ToString());
							split.Add((res.PunchTime - resultTime).ToString());
							split.Add("-");
							split.Add(Utilities.GetTime(res.PunchTime - resultTime, (int) timingAccuracy, true));
							split.Add(SPLIT_TIMES_TABLE_ROW_COLOR_YELLOW);
							split.Add("");
							if (allControlpoints != null)
							{
								bool found = false;
								for (int tmpIndex = 0; tmpIndex < allControlpoints.Length; tmpIndex++)
								{
									Controlpoint tmpcp = allControlpoints[tmpIndex];

									// Looks up which control owns the stray punch code so the row
									// can show that control's code; if none owns it, the column
									// stays empty.
									if (tmpcp.Punchcodes.Contains(res.PunchCode))
									{
										split.Add(tmpcp.Controlcode);
										found = true;
										break;
									}
								}
								if (!found)
								{
									split.Add("");
								}
							}
							else
							{
								split.Add("");
							}
							split.Add(SPLIT_TIMES_TABLE_ROW_COLOR_WHITE);
							
							if (!hasMeaningless)
							{
								table.Add (split);
							}
							
						}
						
						res = results[punchedIndex];
						
						// Check meaningful times
						if (!meaningful)
						{
							if (onlyMeaningful)
							{
								// Time spent to reach a non-meaningful control adds up here and is
								// subtracted from the cumulative time of later punches.
								missingControlCompensation += res.FixedTime - splitTime;
							}
						}
						
						// Normal punch
						List<string> punch = new List<string>();
						if (meaningful || !addNotMeaningfulMarks)
						{
							punch.Add((controlOrder + 1) + ""); // 0
						}
						else
						{
							// When marks are requested, a non-meaningful control shows its order
							// number as "x3-", for example.
							punch.Add("x" + (controlOrder + 1) + "-"); // 0
						}
						punch.Add(GetPunchcodes(controlpoint.Punchcodes)); // 1
						punch.Add(res.PunchCode + ""); // 2
						punch.Add((res.PunchTime - resultTime).ToString()); // 3

						string sortValue = SPLIT_TIMES_TABLE_ROW_COLOR_WHITE;
						// splitTime 0 means this is the first matched control, so the split is the
						// fixed time itself, measured from the start.
						if (splitTime == 0)
						{
							punch.Add(Utilities.GetTime(res.FixedTime, (int) timingAccuracy, false));
							int value = res.FixedTime;
							sortValue = value.ToString();
							splitTime = res.FixedTime;
						}
						else if (splitTime < 0)
						{
							punch.Add("-");
							splitTime = res.FixedTime;
						}
						else
						{
							punch.Add(Utilities.GetTime(res.FixedTime - splitTime, (int) timingAccuracy, false));
							int value = res.FixedTime - splitTime;
							sortValue = value.ToString();
							splitTime = res.FixedTime;
						}
						punch.Add(Utilities.GetTime(res.PunchTime - resultTime - missingControlCompensation, (int) timingAccuracy, true));
						punch.Add(SPLIT_TIMES_TABLE_ROW_COLOR_GREEN); // 6
						punch.Add(controlpoint.Controlcode); // 7
						punch.Add(controlpoint.Controlcode); // 8
						punch.Add(sortValue); // 9

						if (meaningful)
						{
							table.Add(punch);
							controlOrder++;
						}
						else if (!hasMeaningless)
						{
							table.Add(punch);
							controlOrder++;
						}
						// Move past the matched reading so the next control's search starts after
						// it.
						punchedIndex++;
					}
					else
					{
						List<string> punch = new List<string>();
						if (meaningful || !addNotMeaningfulMarks)
						{
							punch.Add((controlOrder + 1) + "");
						}
						else
						{
							punch.Add("x" + (controlOrder + 1) + "-"); // 0
						}
						punch.Add(GetPunchcodes(controlpoint.Punchcodes));
						punch.Add("-");
						punch.Add("-");
						punch.Add("-");
						punch.Add("-");
						punch.Add(SPLIT_TIMES_TABLE_ROW_COLOR_RED);
						punch.Add(controlpoint.Controlcode); // 7
						punch.Add("");
						punch.Add(SPLIT_TIMES_TABLE_ROW_COLOR_WHITE);

						table.Add(punch);
						if (hasMeaningless)
						{
							// With meaningless controls filtered out, a missed control ends the
							// table and no finish row is added.
							return true;
						}
						// -1 marks the split chain as broken, so the next found control prints "-"
						// instead of a split.
						splitTime = -1;
						controlOrder++;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Calculate WouldBe time
		/// </summary>
		/// <param name="competitionStartTime">Start time of competition</param>
		/// <param name="currentTime">Current time</param>
		/// <param name="personStartTime">starttime of competitor</param> 
		/// <param name="timingAccuracy">Competitions timing accuracy</param>
		/// <returns>WouldBe time in timing accuracy or -1 if competitor not started</returns>
		public static int CalculateWouldBeTime(TimeSpan competitionStartTime, TimeSpan currentTime, TimeSpan? personStartTime, Competition.TimingAccuracy timingAccuracy)
		{
			if (!personStartTime.HasValue)
			{
				return -1; // not started
			}

			// A start time earlier than the competition start means the runner started after
			// midnight on the next calendar day.
			if (personStartTime.Value < competitionStartTime) // started before midnight and the new day has started already
			{
				if (currentTime < competitionStartTime && currentTime > personStartTime.Value)
				{
					return ConvertTime((int) (currentTime.TotalSeconds - personStartTime.Value.TotalSeconds), Competition.TimingAccuracy.SECONDS, timingAccuracy);
				}
				else
				{
					return -1;
				}
			}

			// competitor has not started yet on the competition day
			if (currentTime >= competitionStartTime && currentTime <= personStartTime.Value)
			{
				return -1;
			}
			else if (currentTime < personStartTime.Value) // currentTime after midnight and competitors start time before midnight
			{
				// Adds a day to the current time so the subtraction crosses midnight without going
				// negative.
				TimeSpan timeMidnightBefore = new TimeSpan(currentTime.Ticks + TimeSpan.FromDays(1).Ticks);
				return ConvertTime((int) (timeMidnightBefore.TotalSeconds - personStartTime.Value.TotalSeconds), Competition.TimingAccuracy.SECONDS, timingAccuracy);
			}
			else
			{
				return ConvertTime((int) (currentTime.TotalSeconds - personStartTime.Value.TotalSeconds), Competition.TimingAccuracy.SECONDS, timingAccuracy);
			}
		}
		
		/// <summary>
		/// Calculate the person finishing time
		/// </summary>
		/// <param name="resultTime">Person's final result time</param>
		/// <param name="startTime">Person's starting time</param>
		/// <param name="finishTime">Person's finishing time</param>
		/// <returns>true if calculating was successful</returns>
		public static bool CalculateFinishTime(int resultTime, TimeSpan? startTime, out TimeSpan finishTime, Competition.TimingAccuracy timingAccuracy)
		{
			finishTime = new TimeSpan();
			try
			{
				if (resultTime <= 0 || !startTime.HasValue)
				{
					return false;
				}

		  		// Example: with tenths (100 ms), 36000 units is one hour after the start.
		  		finishTime = new TimeSpan(startTime.Value.Ticks + TimeSpan.FromMilliseconds(resultTime * (int) timingAccuracy).Ticks);
				if (finishTime.Days > 0)
				{
					finishTime = finishTime.Subtract(TimeSpan.FromDays(1));
				}
				return true;
			}
			catch {}
			return false;
		}

		/// <summary>
		/// Return the starting time of competitor on defined timing accuracy
		/// </summary>
		/// <param name="cardReadingTime">Card reading time</param>
		/// <param name="finishLegTime">Finish leg control punch time</param>
		/// <param name="resultTime">Result time</param>
		/// <param name="accuracy">Competitions timing accuracy</param>
		/// <returns>The starting time of competitor in seconds</returns>
		public static int GetStartTime(DateTime cardReadingTime, int finishLegTime, int resultTime, Competition.TimingAccuracy accuracy)
		{
			try
			{
				TimeSpan cardTime = cardReadingTime.TimeOfDay;
				int finishTime = GetTime(cardTime, accuracy) - finishLegTime;

				if (finishTime < 0)
				{
					int midNightAgo = finishTime - resultTime;
					// finishTime is already negative, so GetDay plus finishTime minus resultTime
					// puts the start on the previous day.
					TimeSpan result = GetTime(GetDay(accuracy) + midNightAgo, accuracy);
					return Convert.ToInt32(result.TotalSeconds);
				}
				else
				{
					int startTime = finishTime - resultTime;
					if (startTime < 0)
					{
						TimeSpan result = GetTime(GetDay(accuracy) + startTime, accuracy);
						return Convert.ToInt32(result.TotalSeconds);
					}
					else
					{
						TimeSpan result = GetTime(startTime, accuracy);
						return Convert.ToInt32(result.TotalSeconds);
					}
				}
			}
			catch {}
			return -1;
		}

		/// <summary>
		/// Convert time from one accuracy to another. If timeFormats are already same nothing is to be doing.
		/// </summary>
		/// <param name="time">Time</param>
		/// <param name="fromAccuracy">From timing accuracy</param>
		/// <param name="toAccuracy">To timing accuracy</param>
		/// <returns>Converted time</returns>
		public static int ConvertTime(int time, Competition.TimingAccuracy fromAccuracy, Competition.TimingAccuracy toAccuracy)
		{
			if (fromAccuracy == toAccuracy)
			{
				return time;
			}
			// The enum values are milliseconds per unit, so a larger value means coarser units.
			// Example: 5 s in tenths is 5*(1000/100)=50.
			if (fromAccuracy > toAccuracy) // seconds to tenth or hundreths
			{
				int multiplier = (int) fromAccuracy / (int) toAccuracy;
				return time * multiplier;
			}
			else // hundreths to tenths or seconds, tenths to seconds
			{
				if (fromAccuracy == Competition.TimingAccuracy.HUNDRETHS && toAccuracy == Competition.TimingAccuracy.SECONDS)
				{
					// Rounds half up: 1250 hundredths gives 13 s. The tenths branch also takes any
					// other finer-to-coarser pair.
					time = time + 50;
					return time / 100;
				}
				else // tenths to seconds
				{
					time = time + 5;
					return time / 10;
				}
			}
		}

		/// <summary>
		/// Converts the punch time format (usually seconds) to the format which is used by competition.
		/// 
		/// This operation could be usefull in a future version, where the punchtime format could be many.
		/// </summary>
		/// <param name="time">Punch time</param>
		/// <param name="punchTimesAreInAccuracy">Punch times format</param>
		/// <param name="timingAccuracyUsed">Competitions timing accuracy which the punch time will be converted into</param>
		/// <returns>Converted punch time</returns>
		public static int ConvertPunchTime(string time, Competition.TimingAccuracy punchTimesAreInAccuracy, Competition.TimingAccuracy timingAccuracyUsed)
		{
			if (punchTimesAreInAccuracy == timingAccuracyUsed) // no need to make any changes
			{
				return System.Convert.ToInt32(time);
			}

			if (punchTimesAreInAccuracy == Competition.TimingAccuracy.SECONDS) // 'punch times are in seconds
			{
				// Example: with hundredths (10 ms), 12 s becomes 12*100 = 1200.
				return System.Convert.ToInt32(time) * (1000 / (int) timingAccuracyUsed);
			}
			else if (punchTimesAreInAccuracy == Competition.TimingAccuracy.TENTHS)
			{
				throw new NotSupportedException("punch times in other format are not yet supported");
			}
			else if (punchTimesAreInAccuracy == Competition.TimingAccuracy.HUNDRETHS)
			{
				throw new NotSupportedException("punch times in other format are not yet supported");
			}
			else
			{
				throw new NotSupportedException("punch times in other format are not yet supported");
			}
		}

		/// <summary>
		/// Rounds given DateTime with wanted timing accuracy. 
		/// </summary>
		/// <param name="dt">DateTime</param>
		/// <param name="timingAccuracy">timing accuracy</param> 
		/// <returns>DateTime rounded with timing accuracy</returns>
		public static DateTime Round(DateTime dt, int timingAccuracy)
		{
			Competition.TimingAccuracy accuracy = (Competition.TimingAccuracy) Enum.Parse(typeof(Competition.TimingAccuracy), timingAccuracy + "");
			return Round(dt, accuracy);
		}
		/// <summary>
		/// Rounds given DateTime with wanted timing accuracy. 
		/// </summary>
		/// <param name="dt">DateTime</param>
		/// <param name="accuracy">timing accuracy</param> 
		/// <returns>DateTime rounded with timing accuracy</returns>
		public static DateTime Round(DateTime dt, Competition.TimingAccuracy accuracy)
		{
			TimeSpan timeOfDay = dt.TimeOfDay;
			TimeSpan resultTimeSpan = new TimeSpan(timeOfDay.Hours, timeOfDay.Minutes, timeOfDay.Seconds);

			switch (accuracy)
			{
				case Competition.TimingAccuracy.TENTHS:
					string millis3Str = String.Format("{0:000}", timeOfDay.Milliseconds);
					// The first of three zero-padded millisecond digits is the tenth; the other
					// two decide the rounding.
					int nextTenth = Convert.ToInt32(millis3Str.Substring(0, 1)) * 100;
					int next = Convert.ToInt32(millis3Str.Substring(1));
					if (next >= 50)
					{
						nextTenth += 100;
					}
					if (nextTenth > 0)
					{
						resultTimeSpan = resultTimeSpan.Add(TimeSpan.FromMilliseconds(nextTenth));
					}
					break;
				case Competition.TimingAccuracy.HUNDRETHS:
					string millis2Str = String.Format("{0:000}", timeOfDay.Milliseconds);
					int nextHundreth = Convert.ToInt32(millis2Str.Substring(0, 2)) * 10;
					int next2 = Convert.ToInt32(millis2Str.Substring(2));
					if (next2 >= 5)
					{
						nextHundreth += 10;
					}
					if (nextHundreth > 0)
					{
						resultTimeSpan = resultTimeSpan.Add(TimeSpan.FromMilliseconds(nextHundreth));
					}
					break;
				case Competition.TimingAccuracy.SECONDS:
					if (timeOfDay.Milliseconds >= 500)
					{
						resultTimeSpan = resultTimeSpan.Add(TimeSpan.FromSeconds(1));
					}
					break;
			}

			return new DateTime(dt.Year, dt.Month, dt.Day, resultTimeSpan.Hours, resultTimeSpan.Minutes, resultTimeSpan.Seconds, resultTimeSpan.Milliseconds);
		}

		/// <summary>
		/// Gets time in wanted timing accuracy
		/// </summary>
		/// <param name="time">time</param>
		/// <param name="timingAccuracy">timingAccuracy</param> 
		/// <returns>Time in wanted timing accuracy</returns>
		public static int GetTime(TimeSpan time, int timingAccuracy)
		{
			Competition.TimingAccuracy accuracy = (Competition.TimingAccuracy) Enum.Parse(typeof(Competition.TimingAccuracy), timingAccuracy + "");
			return GetTime(time, accuracy);
		}
		/// <summary>
		/// Gets time in wanted timing accuracy
		/// </summary>
		/// <param name="time">time</param>
		/// <param name="timingAccuracy">timingAccuracy</param> 
		/// <returns>Time in wanted timing accuracy</returns>
		public static int GetTime(TimeSpan time, Competition.TimingAccuracy timingAccuracy)
		{
			// Rounds to the nearest unit, using banker's rounding for exact halves.
			int millis = Convert.ToInt32(time.TotalMilliseconds);
			double shortMillis = (double) millis / (int) timingAccuracy;

			return Convert.ToInt32(shortMillis);
		}

		/// <summary>
		/// Gets day time
		/// </summary>
		/// <param name="timingAccuracy">timingAccuracy</param> 
		/// <returns>day in wanted timing accuracy</returns>
		public static int GetDay(Competition.TimingAccuracy timingAccuracy)
		{
			// Number of accuracy units in 24 hours, for example 864000 for tenths.
			return 86400 * (1000 / (int) timingAccuracy);
		}

		/// <summary>
		/// Gets time in wanted timing accuracy
		/// </summary>
		/// <param name="time">time</param>
		/// <param name="timingAccuracy">timingAccuracy</param> 
		/// <returns>Time TimeSpan in wanted timing accuracy</returns>
		public static TimeSpan GetTime(int time, Competition.TimingAccuracy timingAccuracy)
		{
			return TimeSpan.FromMilliseconds(time * (int)timingAccuracy);
		}

		/// <summary>
		/// Calculates the person result time. Method returns 0 if
		/// person has no start time.
		/// </summary>
		/// <param name="finishTime">Finish time</param>
		/// <param name="startTime">Start time</param>
		/// <param name="timingAccuracy">Timing accuracy</param>
		/// <returns>Resulattime calculated</returns>
		public static int CalculateResult(TimeSpan finishTime, TimeSpan? startTime, Competition.TimingAccuracy timingAccuracy)
		{
			try
			{
				if (!startTime.HasValue)
				{
					return 0;
				}
				else if (finishTime.Ticks < startTime.Value.Ticks)
				{
					// start time was before midnight and finish time after it
					finishTime = finishTime.Add(new TimeSpan(1, 0, 0, 0));
				}
				TimeSpan resultTime = new TimeSpan(finishTime.Ticks - startTime.Value.Ticks);
				return GetTime(resultTime, timingAccuracy);
			}
			catch {}
			return 0;
		}
	
		/// <summary>
		/// Parses the competitors result value. Usable when competition results inserted manually.
		/// </summary>
		/// <param name="value">User inserted result value</param>
		/// <param name="result">Parsed result in timing accuracy</param>
		/// <returns>true if parsing was successful</returns>
		public static bool ParseResultValue(string value, out int result, Competition.TimingAccuracy timingAccuracy)
		{
			result = 0;
			if (timingAccuracy == Competition.TimingAccuracy.SECONDS)
			{
				DateTime dt;
				// For seconds, text such as "1:02:03" is read as a time of day first and as a
				// TimeSpan otherwise.
				if (DateTime.TryParse(value, out dt))
				{
					TimeSpan ts = dt.TimeOfDay;
					result = Convert.ToInt32(ts.TotalSeconds);
					return true;
				}
				else
				{
					TimeSpan ts;
					if (TimeSpan.TryParse(value, out ts))
					{
						result = Convert.ToInt32(ts.TotalSeconds);
						return true;
					}
				}
			}
			else // other than seconds (tenths and hundreths)
			{
				// 12:12:12.12 for hundreths or 12:12:12.2 for tenths
				System.Globalization.DateTimeFormatInfo info = System.Globalization.DateTimeFormatInfo.CurrentInfo;
				string separator = info.TimeSeparator;
				string separator2 = ".";
				// When the culture's time separator is ".", the fraction is separated by ","
				// instead, so the two never clash.
				if (separator == ".")
				{
					separator2 = ",";
				}
				List<string> list = new List<string>();
				list.Add(separator);
				try
				{
					string [] splitted = value.Split(list.ToArray(), StringSplitOptions.None);
					// Expects h or hh, then mm, then ss followed by a fraction; the fraction must
					// have exactly as many digits as the accuracy needs.
					if (splitted[0].Length == 1 || splitted[0].Length == 2)
					{
						if (splitted[1].Length == 2)
						{
							int hours = Convert.ToInt32(splitted[0]);
							int mins = Convert.ToInt32(splitted[1]);
							if (splitted[2].Contains(separator2))
							{
								string sec = splitted[2].Substring(0, splitted[2].IndexOf(separator2));
								if (sec.Length == 2)
								{
									string millis = splitted[2].Substring(splitted[2].IndexOf(separator2) + 1);
									int secs = Convert.ToInt32(sec);
									int milliSeconds = Convert.ToInt32(millis);
									if (timingAccuracy == Competition.TimingAccuracy.TENTHS &&
										millis.Length == 1)
									{
										// One tenths digit "2" is 200 ms; two hundredths digits
										// "12" are 120 ms.
										milliSeconds = milliSeconds * 100;
										TimeSpan ts = new TimeSpan(0, hours, mins, secs, milliSeconds);
										result = CalculationsHandler.GetTime(ts, timingAccuracy);
										return true;
									}
									else if (timingAccuracy == Competition.TimingAccuracy.HUNDRETHS &&
										millis.Length == 2)
									{
										milliSeconds = milliSeconds * 10;
										TimeSpan ts = new TimeSpan(0, hours, mins, secs, milliSeconds);
										result = CalculationsHandler.GetTime(ts, timingAccuracy);
										return true;
									}
								}
							}
						}
					}
				}
				catch {}
			}
			return false;
		}

		/// <summary>
		/// Calculates the zeroing, starting, finishing and card reading times of the person.
		/// </summary>
		/// <param name="competitor">Competitor</param>
		/// <param name="results">Result readings</param>
		/// <param name="timingType">Timing type</param>
		/// <param name="zeroingTime">Zeroing (startleg) time</param>
		/// <param name="startingTime">Starting time of the competition/relay leg</param>
		/// <param name="finishingTime">Finishtime in the last start control or competition</param>
		/// <returns>true if calculation was successful</returns>
		public static bool GetPunchingTimes(Person competitor, Results [] results, int timingType, out TimeSpan zeroingTime, out TimeSpan startingTime, out TimeSpan finishingTime, out TimeSpan readingTime, Competition.TimingAccuracy timingAccuracy)
		{
			zeroingTime = TimeSpan.FromSeconds(0);
			startingTime = TimeSpan.FromSeconds(0);
			finishingTime = TimeSpan.FromSeconds(0);
			readingTime = TimeSpan.FromSeconds(0);
			if (competitor == null || results == null || results.Length < 1)
			{
				return false;
			}

			// Timing type 2 is the relay. Start and finish come from the card reading time and the
			// result time; zeroing time equals the start.
			if (timingType == 2)	// Relay Competition
			{
				try
				{
					int finishLegPunchTime = results[results.Length - 1].PunchTime - competitor.ResultTime;
					TimeSpan cardReadingTime = new TimeSpan(0, competitor.CardReadingTime.Hour, competitor.CardReadingTime.Minute, competitor.CardReadingTime.Second, competitor.CardReadingTime.Millisecond);
					int readFinishLegTime = GetTime(cardReadingTime, timingAccuracy) - finishLegPunchTime;
					
					int startTime;
					if (readFinishLegTime < 0)
					{
						TimeSpan result = GetTime(GetDay(timingAccuracy) + readFinishLegTime, timingAccuracy);
						finishingTime = result;
						startTime = readFinishLegTime - competitor.ResultTime;
						TimeSpan result2 = GetTime(GetDay(timingAccuracy) + startTime, timingAccuracy);
						startingTime = result2;
					}
					else
					{
						TimeSpan result = GetTime(readFinishLegTime, timingAccuracy);
						finishingTime = result;
						startTime = readFinishLegTime - competitor.ResultTime;
						if (startTime < 0)
						{
							TimeSpan result2 = GetTime(GetDay(timingAccuracy) + startTime, timingAccuracy);
							startingTime = result2;
						}
						else
						{
							TimeSpan result2 = GetTime(startTime, timingAccuracy);
							startingTime = result2;
						}
					}
					zeroingTime = startingTime;
				}
				catch 
				{
					return false;
				}
			}
			else // Default Competition type
			{
				try
				{
					if (!competitor.StartTime.HasValue)
					{
						return false;
					}
					// Zeroing is the start time minus the card's start-reading fixed time, wrapped
					// into one day when negative.
					int readStartTime = GetTime(competitor.StartTime.Value, timingAccuracy) - results[0].FixedTime;
					if (readStartTime < 0)
					{
						readStartTime += GetDay(timingAccuracy);
					}
					zeroingTime = GetTime(readStartTime, timingAccuracy);
					startingTime = (TimeSpan) competitor.StartTime;
					int finishTime = GetTime(startingTime, timingAccuracy) + competitor.ResultTime;
					TimeSpan result3 = GetTime(finishTime, timingAccuracy);
					// A finish past midnight wraps back into the same day.
					if (result3.Days > 0)
					{
						result3 = GetTime(finishTime - GetDay(timingAccuracy), timingAccuracy);
					}
					finishingTime = result3;
				}
				catch 
				{
					return false;
				}
			}
			
			readingTime = new TimeSpan(0, competitor.CardReadingTime.Hour, competitor.CardReadingTime.Minute, competitor.CardReadingTime.Second, competitor.CardReadingTime.Millisecond);
			return true;
		}

		/// <summary>
		/// Calculates the last start time of all persons
		/// </summary>
		/// <param name="persons">Persons</param>
		/// <returns>the last start time datetime</returns>
		public static DateTime CalculateLastStartTime(Person [] persons, DateTime competitionStartTime)
		{
			{
				DateTime lastStartTime = competitionStartTime;
				if (persons != null)
				{
					persons.Where(person => person.StartTime != null).ToList().ForEach(p => {
						if (p.StartTime < competitionStartTime.TimeOfDay)
						{
							DateTime nextDay = competitionStartTime.AddDays(1);
							DateTime newStartTime = new DateTime(nextDay.Year, nextDay.Month, nextDay.Day,
								p.StartTime.Value.Hours, p.StartTime.Value.Minutes, p.StartTime.Value.Seconds);
							if (newStartTime > lastStartTime)
							{
								lastStartTime = newStartTime;
							}
						}
						else
						{
							DateTime newStartTime = new DateTime(competitionStartTime.Year, competitionStartTime.Month, competitionStartTime.Day,
								p.StartTime.Value.Hours, p.StartTime.Value.Minutes, p.StartTime.Value.Seconds);
							if (newStartTime > lastStartTime)
							{
								lastStartTime = newStartTime;
							}
						}
					});
				}
				return lastStartTime;
			}
		}

		/// <summary>
		/// Checks if given punchcode is found from results
		/// </summary>
		/// <param name="punchcodes">Punchcodes to be checked</param>
		/// <param name="startIndex">Index to start looping results</param>
		/// <param name="results">Persons results</param>
		/// <returns>Index value if given punchcode was found. -1 if not.</returns>
		private static int IsPunchcodeFound(ArrayList punchcodes, int startIndex, Results [] results)
		{
			if (startIndex >= results.Length)
			{
				return -1;
			}
			// Returns the first matching index at or after startIndex; the caller treats a value
			// of 0 or less as not found.
			for (; startIndex < results.Length; startIndex++)
			{
				if (punchcodes.Contains(results[startIndex].PunchCode))
				{
					return startIndex;
				}
			}
			return -1;
		}

		/// <summary>
		/// Returns punchcodes with comma for any given control
		/// </summary>
		/// <param name="punchcodes">punchcodes</param>
		/// <returns>punchcodes with commas</returns>
		private static string GetPunchcodes(ArrayList punchcodes)
		{
			// Example: codes 31 and 131 give "31,131".
			string returnValue = "";
			for (int n = 0; n < punchcodes.Count; n++)
			{
				if (n != 0)
				{
					returnValue += ","; // comma
				}
				returnValue += punchcodes[n];
			}
			return returnValue;
		}
	}
}
