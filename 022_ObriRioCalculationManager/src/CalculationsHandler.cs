/*
 * Works out competition timing from punch records. Times are held as integers counting units of
 * the chosen timing accuracy, where the unit size in milliseconds is the accuracy's numeric value.
 * Times that pass midnight are wrapped by one day's worth of units from GetDay, and finish and
 * start times that land on the next day are brought back into a single day. GetSplitTimesTable
 * matches a competitor's punches against an ordered course and emits one list of strings per row,
 * in the column order given by the SPLIT_TIMES_TABLE_COLUMN constants.
 * CalculatePositionAndDifference ranks competitors through ResolvePositionAndDifference. The two
 * interface members only forward to the static Round and GetTime overloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;

namespace ObriRio.CalculationManager
{
    /// <summary>
    /// Contains functions that can be used to calculate competition results
    /// 計算競賽結果的函數
    /// </summary>
    public class CalculationsHandler : UtilityClasses.Interfaces.IProvideCalculation
    {
        #region "Split times table column index explanations"
        /// <summary>
        /// Column index for column containing the order of controlpoint
        /// 競賽站順位表的順序欄位
        /// </summary>
        public const int SPLIT_TIMES_TABLE_COLUMN_ORDER = 0;

        /// <summary>
        ///Column index for column containing the control code and circle code values
        ///競賽站順位表的控制代碼及環形控制代碼的欄位
        /// </summary>
        public const int SPLIT_TIMES_TABLE_COLUMN_CONTROLPOINTS_PUNCH_CODES = 1;

        /// <summary>
        ///Column index for column containing the punched code value
        ///競賽站順位表的控制代碼的欄位
        /// </summary>
        public const int SPLIT_TIMES_TABLE_COLUMN_PUNCHED_CODE = 2;

        /// <summary>
        ///Column index for column containing the result time in seconds
        ///競賽站順位表的結果時間秒數的欄位
        /// </summary>
        public const int SPLIT_TIMES_TABLE_COLUMN_RESULT_TIME_IN_SECONDS = 3;

        /// <summary>
        ///Column index for column containing the split time as string
        ///競賽站順位表的分段時間字串的欄位
        /// </summary>
        public const int SPLIT_TIMES_TABLE_COLUMN_SPLIT_TIME_AS_STRING = 4;

        /// <summary>
        /// Column index for column containing the result time as string
        /// 競賽站順位表的結果時間字串的欄位
        /// </summary>
        public const int SPLIT_TIMES_TABLE_COLUMN_RESULT_TIME_AS_STRING = 5;

        /// <summary>
        /// Column index for column containing the code showing whether row is color white, red or yellow
        /// 競賽站順位表的列顏色的欄位
        /// </summary>
        public const int SPLIT_TIMES_TABLE_COLUMN_ROW_COLOR = 6;

        /// <summary>
        /// Column index for column containing the punchcode that is registered for the competitor
        /// 競賽站順位表的控制代碼的欄位
        /// </summary>
        public const int SPLIT_TIMES_TABLE_COLUMN_CONTROL = 7;

        /// <summary>
        /// Column index for column containing the Controlcode or punchcode according to matching done in gui
        /// 競賽站順位表的控制代碼（或依據介面匹配結果顯示的代碼）的欄位
        /// </summary>
        public const int SPLIT_TIMES_TABLE_COLUMN_PUNCHED_CONTROL = 8;

        /// <summary>
        /// Column index for column that was inserted in order to be able to compare against under 0 seconds
        /// 競賽站順位表的分段時間秒數的欄位
        /// </summary>
        public const int SPLIT_TIMES_TABLE_COLUMN_SPLIT_TIME_IN_SECONDS = 9;
        #endregion

        #region "Split times table row color code explanations"
        /// <summary>
        /// Register row is white when value 0 is used
        /// 競賽站順位表的列顏色為白色
        /// </summary>
        public const string SPLIT_TIMES_TABLE_ROW_COLOR_WHITE = "0";

        /// <summary>
        /// Register row is green when value 1 is used
        /// 競賽站順位表的列顏色為綠色
        /// </summary>
        public const string SPLIT_TIMES_TABLE_ROW_COLOR_GREEN = "1";

        /// <summary>
        ///  Register row is yellow when value 2 is used
        /// 競賽站順位表的列顏色為黃色
        /// </summary>
        public const string SPLIT_TIMES_TABLE_ROW_COLOR_YELLOW = "2";

        /// <summary>
        ///  Register row is red when value 3 is used
        /// 競賽站順位表的列顏色為紅色
        /// </summary>
        public const string SPLIT_TIMES_TABLE_ROW_COLOR_RED = "3";
        #endregion

        #region IProvideCalculation Members

        /// <summary>
        /// Rounds the time using the timingAccuracis
        /// 根據計時精度修正時間
        /// </summary>
        /// <param name="dt">Time</param>
        /// <param name="timingAccuracy">Timing accuracy that wants to be used. 1000 = seconds, 100 = tenths and 10 = hundredths of a second.</param>
        /// <returns>Returns the new time建立新的時間</returns>
        public DateTime RoundTime(DateTime dt, int timingAccuracy)
        {
            // Forwards to the static Round overload that takes an int; that overload turns the
            // number into a TimingAccuracy value before rounding.
            return Round(dt, timingAccuracy);
        }

        /// <summary>
        /// Gets the time according to the accuracyvalue in DateTime format
        /// 根據精度值轉換為DateTime
        /// </summary>
        /// <param name="time">Time</param>
        /// <param name="timingAccuracy">Timing accuracy that wants to be used. 1000 = seconds, 100 = tenths and 10 = hundredths of a second.</param>
        /// <returns>Time in the new format轉換成新格式的時間</returns>
        public int GetTimeValue(TimeSpan time, int timingAccuracy)
        {
            // Forwards to the static int-accuracy GetTime, which returns the time-of-day as a
            // count of accuracy units (for example 1000 gives whole seconds).
            return GetTime(time, timingAccuracy);
        }
        #endregion

        #region Functions that calculate something
        /// <summary>
        /// Populates the lists with the column information needed by the split times table. 
        ///填充分段時間表所需的列信息列表。
        /// columns are defined by the following indexexplanations
        /// 列由以下索引說明定義
        /// 
        /// index explanations
        /// 索引說明
        /// 0 = line order, 1 = punch codes for control, 2 = punch code registered, 3 = result time in seconds, 4 = Split time as text, 5 = Result time as text, 
        /// 6 = Rows background color (white/red/yellow), 7 = Controlcode, 8 = Punch code or controlcode depending on name matching, 9 = split time in seconds
        /// </summary>
        /// <param name="results">Result objects that are in a competitors registration 包含在競賽登記中的結果對象</param>
        /// <param name="controlpoints">Competitor specific order of controlpoints with associated punchcodes(list may exist of multiple sublists in order to handle circle controls) 競賽專屬的associated punchcodes的順序（列表可能存在多個子列表，以處理圓形控制項）</param>
        /// <param name="allControlpoints">All controlpoints that belongs to the competition (including extra punchcodes) 所有屬於競賽的控制點（包括額外的打卡代碼）</param>
        /// <param name="table">Is filled with table information where each inner list represents a row starts from index 0 and out. Each indexed position is filled with a string value 填充表格信息,每個內部列表表示一行（從索引0開始）和每個索引位置填充一個字符串值</param>
        /// <param name="timingAccuracy">1000 = seconds, 100 = tenths and 10 = hundredths of a second</param>
        /// <param name="controlpointInfos">Any previous controlpoint row containing not meaningful marks (special leg result)</param>
        /// <param name="addNotMeaningfulMarks">Add previous controlpoint row containing not meaningful marks (special leg result)</param>
        /// <param name="onlyMeaningful">True if we should return the split times table containing meaningful punches</param>
        /// <returns>Returns true or false depending on if calculation in complete</returns>
        /// <summary>
        /// 填充分段時間表所需的列信息
        /// - 列由索引說明定義，如下所示：
        ///   0 = 行順序
        ///   1 = 控制點代碼
        ///   2 = 打卡代碼登記
        ///   3 = 結果時間（秒）
        ///   4 = 分段時間（文字格式）
        ///   5 = 結果時間（文字格式）
        ///   6 = 行背景顏色（白色、紅色或黃色）
        ///   7 = 控制代碼
        ///   8 = 打卡代碼或控制代碼（依據名稱匹配）
        ///   9 = 分段時間（秒）
        /// </summary>
        /// <param name="results">打卡結果物件陣列 (Result objects that are in a competitor's registration)</param>
        /// <param name="controlpoints">控制點物件陣列 (Controlpoint objects that belong to the competition)</param>
        /// <param name="allControlpoints">所有控制點物件陣列 (All controlpoints that belong to the competition, including extra punchcodes)</param>
        /// <param name="table">輸出表格 - 填充每行和列的數據，按行順序排列 (Output table filled with row and column data in order/order)</param>
        /// <param name="timingAccuracy">計時精度 (1000 = 秒, 100 = 百毫秒, 10 = 十毫秒)</param>
        /// <param name="controlpointInfos">控制點信息列表 (Control point information list)</param>
        /// <param name="addNotMeaningfulMarks">是否添加無意義標記 (Add meaningless markers?)</param>
        /// <param name="onlyMeaningful">是否僅顯示有意義的行 (Only show meaningful lines?)</param>
        /// <returns>操作成功為 true，失敗為 false (True if the operation succeeded, false if it failed)</returns>
        public static bool GetSplitTimesTable(Results[] results, SortedList<int, Controlpoint> controlpoints, Controlpoint[] allControlpoints, out List<List<string>> table, Competition.TimingAccuracy timingAccuracy, Dictionary<Controlpoint, bool> controlpointInfos, bool addNotMeaningfulMarks, bool onlyMeaningful)
        {
            // Builds the table in one pass over the course, with c running from 0 to
            // controlpoints.Count inclusive. results[0] is treated as the start punch and the last
            // element of results as the finish punch, so results must hold at least one element.
            // Each control is matched by searching forward from resultIndex, and unmatched punches
            // in between become extra rows. Example: punches [start, 31, 99, 32, finish] against
            // controls [31, 32] give the rows start, 1 (31), an extra row (99), 2 (32) and the
            // finish row numbered 3. The out table is created first so the caller always gets a
            // list, even when false is returned.
            table = new List<List<string>>();

            // A null input gives false and an empty table. An empty results array is not caught
            // here and fails later, at results[0].
            if (results == null || controlpoints == null)
            {
                return false;
            }
            // The flag is set only when onlyMeaningful is requested and at least one control in
            // controlpointInfos is marked false. While it is set, extra punches and false-marked
            // controls are left out, and a missed control ends the table without a finish row.
            // controlpointInfos must be non-null when onlyMeaningful is true or controlpoints has
            // entries, because it is read without a null check.
            bool onlyNotMeaningful = false;
            if (onlyMeaningful)
            {
                foreach (bool containsOtherPunchCodes in controlpointInfos.Values)
                {
                    if (!containsOtherPunchCodes)
                    {
                        onlyNotMeaningful = true;
                        break;
                    }
                }
            }

            try
            {
                Controlpoint control = controlpoints.Values[controlpoints.Count - 1];
            }
            catch
            {
            }

            int resultIndex = 1; //will be at least 1 since index = 0 is start

            // startTime holds the start punch's FixedTime. lastTime holds the previous matched
            // control's FixedTime; 0 means no control has matched yet, and -1 means a control was
            // missed so the next split cannot be computed. totalPadding collects the time spent on
            // controls marked false, to take out of the shown result times.
            int startTime = 0;
            int lastTime = 0;
            int totalPadding = 0;
            int idx = 0;

            // The finish check below is a separate if, so when c is 0 the loop adds the start row
            // and then also handles controlpoints.Values[0] in the else branch. With an empty
            // course, the start row and the finish row are both added when c is 0.
            for (int c = 0; c <= controlpoints.Count; c++)
            {
                #region handle start point
                if (c == 0)
                {
                    //add "start" time
                    Results r = results[0];
                    List<string> row = new List<string>();
                    row.Add("0");
                    row.Add("0");
                    row.Add("0");
                    // Column 3 of the start row holds the negated start FixedTime, while column 4
                    // holds the start time as text from Utilities.GetTime.
                    row.Add((-r.FixedTime).ToString());
                    row.Add(Utilities.GetTime(r.FixedTime, (int)timingAccuracy, false));
                    // Later rows subtract startTime from PunchTime to give their elapsed result
                    // seconds in column 3 and their text result in column 5.
                    startTime = r.FixedTime;
                    row.Add("0");
                    row.Add("0");
                    row.Add("0");
                    row.Add("0");
                    row.Add("0");
                    table.Add(row);
                }
                #endregion

                #region handle finish point
                // The finish row is numbered one past the last counted control. Its code columns
                // hold the literal "250", and column 6 holds "0" (the white color code).
                if (c == controlpoints.Count) //this is the finish point!!!
                {
                    // The last result is used whatever resultIndex has reached, so punches left
                    // between the last matched control and the finish get no rows.
                    Results r = results[results.Length - 1];
                    List<string> row = new List<string>();
                    row.Add((idx + 1).ToString());
                    row.Add("250");
                    row.Add(r.PunchCode.ToString());
                    row.Add((r.PunchTime - startTime).ToString());
                    string lastSplitTimeInSeconds = "0";
                    // Only a positive lastTime gives a finish split. After a missed control
                    // (lastTime -1), or when no control matched (lastTime 0), the split text is
                    // "-" and column 9 stays "0".
                    if (lastTime > 0)
                    {
                        row.Add(Utilities.GetTime(r.FixedTime - lastTime, (int)timingAccuracy, false));
                        lastSplitTimeInSeconds = (r.FixedTime - lastTime).ToString();
                    }
                    else
                    {
                        row.Add("-");
                    }
                    row.Add(Utilities.GetTime(r.PunchTime - startTime, (int)timingAccuracy, true));
                    row.Add("0");
                    row.Add("250");
                    row.Add("250");
                    row.Add(lastSplitTimeInSeconds);
                    table.Add(row);
                }
                #endregion

                #region handle other controlpoints
                else
                {
                    // SortedList.Values is ordered by key, so the keys decide the order in which
                    // controls must be punched.
                    Controlpoint p = controlpoints.Values[c];
                    bool pointContainsOtherPunchCodes = true;
                    // A control missing from controlpointInfos counts as meaningful. Only an
                    // explicit false entry marks it as not meaningful.
                    if (controlpointInfos.ContainsKey(p) && !controlpointInfos[p])
                    {
                        pointContainsOtherPunchCodes = false;
                    }
                    // The search starts at resultIndex, and resultIndex is at least 1, so a hit is
                    // always at index 1 or higher. That is why a positive pIdx here means found;
                    // -1 means the control was not punched after the previous match.
                    int pIdx = IsPunchcodeFound(p.Punchcodes, resultIndex, results);
                    if (pIdx > 0)
                    {
                        #region add extra rows that are punchcodes that is not registered as a controlpoint
                        Results r = null;
                        // Each punch between the current position and the matched punch becomes an
                        // extra row. Its result seconds and result text come from its PunchTime,
                        // and its split is "-".
                        while (resultIndex < pIdx)
                        {
                            r = results[resultIndex];
                            #region normal extra punch codes not registered as controlpoint
                            List<string> extraRow = new List<string>();
                            extraRow.Add("-");
                            extraRow.Add("-");
                            extraRow.Add(r.PunchCode.ToString());
                            extraRow.Add((r.PunchTime - startTime).ToString());
                            extraRow.Add("-");
                            extraRow.Add(Utilities.GetTime(r.PunchTime - startTime, (int)timingAccuracy, true));
                            // Extra rows use color code "2", the yellow code. Column 7 is left
                            // empty because the punch belongs to no course control.
                            extraRow.Add("2");
                            extraRow.Add("");
                            // Column 8 takes the Controlcode of the first control in
                            // allControlpoints whose punch codes contain this punch code, or an
                            // empty string when none match or the array is null.
                            if (allControlpoints != null)
                            {
                                bool found = false;
                                foreach (Controlpoint others in allControlpoints)
                                {
                                    if (others.Punchcodes.Contains(r.PunchCode))
                                    {
                                        extraRow.Add(others.Controlcode);
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                {
                                    extraRow.Add("");
                                }
                            }
                            else
                            {
                                extraRow.Add("");
                            }
                            extraRow.Add("0");

                            // Extra rows are skipped while onlyNotMeaningful is set, but
                            // resultIndex still moves past them.
                            if (!onlyNotMeaningful)
                            {
                                table.Add(extraRow);
                            }
                            #endregion
                            resultIndex++;
                        }
                        #endregion

                        r = results[resultIndex];
                        // A not-meaningful control's split is added to totalPadding. Example:
                        // lastTime 300 and this punch's FixedTime 420 add 120, so a later punch at
                        // 900 seconds from start shows 780 as result text. Column 3 keeps the
                        // unpadded 900.
                        if (!pointContainsOtherPunchCodes && onlyMeaningful)
                        {
                            totalPadding += r.FixedTime - lastTime;
                        }

                        // attach info
                        List<string> row = new List<string>();
                        // A not-meaningful control gets an order label such as "x3-" when
                        // addNotMeaningfulMarks is true. Otherwise its label is the plain number.
                        if (pointContainsOtherPunchCodes || !addNotMeaningfulMarks)
                        {
                            row.Add((idx + 1).ToString());
                        }
                        else
                        {
                            row.Add("x" + (idx + 1).ToString() + "-");
                        }
                        row.Add(GetPunchcodes(p.Punchcodes));
                        row.Add(r.PunchCode.ToString());
                        row.Add((r.PunchTime - startTime).ToString());
                        string lastSplitTimeInSeconds = "0";
                        // For the first matched control the split is the punch's FixedTime itself,
                        // with nothing subtracted. After a missed control the split is "-" and
                        // counting restarts from this punch. Otherwise it is the difference to the
                        // previous matched FixedTime, for example 420 - 300 = 120.
                        if (lastTime == 0)
                        {
                            row.Add(Utilities.GetTime(r.FixedTime, (int)timingAccuracy, false));
                            lastSplitTimeInSeconds = r.FixedTime.ToString();
                            lastTime = r.FixedTime;
                        }
                        else if (lastTime < 0)
                        {
                            row.Add("-");
                            lastTime = r.FixedTime;
                        }
                        else
                        {
                            row.Add(Utilities.GetTime(r.FixedTime - lastTime, (int)timingAccuracy, false));
                            lastSplitTimeInSeconds = (r.FixedTime - lastTime).ToString();
                            lastTime = r.FixedTime;
                        }
                        // Only the result text in column 5 has totalPadding subtracted. Column 3
                        // keeps the raw PunchTime - startTime.
                        row.Add(Utilities.GetTime(r.PunchTime - startTime - totalPadding, (int)timingAccuracy, true));
                        // Color code "1" (the green code) marks a control that was punched.
                        // Columns 7 and 8 both get the course Controlcode.
                        row.Add("1");
                        row.Add(p.Controlcode);
                        row.Add(p.Controlcode);
                        row.Add(lastSplitTimeInSeconds);
                        // idx counts only rows that are added, so the numbers of the shown
                        // controls stay consecutive when not-meaningful rows are dropped.
                        if (pointContainsOtherPunchCodes)
                        {
                            table.Add(row);
                            idx++;
                        }
                        else if (!onlyNotMeaningful)
                        {
                            table.Add(row);
                            idx++;
                        }
                        // Moving past the matched punch makes the next control's search start
                        // after it, so a punch code shared by two controls is matched in course
                        // order.
                        resultIndex++;
                    }
                    else
                    {
                        // attach info
                        List<string> row = new List<string>();
                        if (pointContainsOtherPunchCodes || !addNotMeaningfulMarks)
                        {
                            row.Add((idx + 1).ToString());
                        }
                        else
                        {
                            row.Add("x" + (idx + 1).ToString() + "-");
                        }
                        row.Add(GetPunchcodes(p.Punchcodes));
                        row.Add("-");
                        row.Add("-");
                        row.Add("-");
                        row.Add("-");
                        // Color code "3", the red code, marks a control with no matching punch.
                        // Its time columns are dashes, column 8 is empty and column 9 is "0".
                        row.Add("3");
                        row.Add(p.Controlcode);
                        row.Add("");
                        row.Add("0");
                        table.Add(row);
                        // When only meaningful rows are requested and some control is marked
                        // false, a missed control stops the table here with true, and no finish
                        // row is added.
                        if (onlyNotMeaningful)
                        {
                            return true;
                        }
                        //mark that no calculations for meaningful split times can be done from now on!
                        lastTime = -1;
                        // resultIndex is not advanced for a missed control, so the next control
                        // searches from the same punch onward.
                        idx++;
                    }
                }
                #endregion
            }
            return true;
        }

        /// <summary>
        /// Calculates the position and the difference to the person defined in the list of persons or the person defined 
        /// by personresulttime and optional person object
        /// 計算人物在列表中的位置和差異
        /// </summary>
        /// <param name="person">Person that the position and difference should be caculated for</param>
        /// <param name="personResultTime">Time that the person has or will get</param>
        /// <param name="persons">List of persons to be based on when calculating the position and difference</param>
        /// <param name="position">Is set as an out paramenter. The position of the person in persons that corresponds to the personResultTime</param>
        /// <param name="difference">Is set as an out paramenter. The difference in time/points to the next person for the person persons that corresponds to the personResultTime</param>
        public static void CalculatePositionAndDifference(Person person, int personResultTime, IList<Person> persons, out int position, out int difference)
        {
            // The outputs start at 0 and stay 0 whenever neither branch below resolves a position.
            position = 0;
            difference = 0;

            // For someone already in the list, a position is computed only when their
            // CheckingStatus is 1 or 4. Other statuses leave both outputs at 0.
            if (persons.Contains(person))
            {
                if ((person.CheckingStatus == 1) || (person.CheckingStatus == 4))
                {
                    ResolvePositionAndDifference(person, persons, false, out position, out difference);
                }
            }
            else
            {
                // For someone not in the list, only CheckingStatus 0 is evaluated. A temporary
                // Person built from personResultTime is placed in front of the list so it can be
                // ranked with the others.
                if (person.CheckingStatus == 0)
                {
                    // The temporary Person copies only Id, CheckingStatus and the given result
                    // time. Passing true asks for the difference to the next person rather than to
                    // the leader.
                    Person p = new Person(Database.CurrentCompetitionDay);
                    p.ResultTime = personResultTime;
                    p.Id = person.Id;
                    p.CheckingStatus = person.CheckingStatus;

                    List<Person> temp = new List<Person>();
                    temp.Add(p);
                    temp.AddRange(persons);
                    ResolvePositionAndDifference(person, temp, true, out position, out difference);
                }
            }
        }

        /// <summary>
        /// Calculates the would be time, which is the last result based on the current time
        /// 計算理論時間，即根據當前時間得出的最後結果。
        /// </summary>
        /// <param name="competitionStartTime">The reference time, in the result system, defining the null time in the competition</param>
        /// <param name="currentTime">The current time of day</param>
        /// <param name="personStartTime">Person's start time</param>
        /// <param name="timingAccuracy">TImingaccuracy to use when doing calculations</param>
        /// <returns>The result or -1 if unsuccessful</returns>
        public static int CalculateWouldBeTime(TimeSpan competitionStartTime, TimeSpan currentTime, TimeSpan? personStartTime, Competition.TimingAccuracy timingAccuracy)
        {
            // Returns the elapsed time from personStartTime to currentTime, converted from whole
            // seconds to the requested accuracy. competitionStartTime acts as the point where the
            // day wraps, so times earlier than it belong to the following day. The result stays -1
            // when no start time is given or the person has not started yet by that ordering.
            int result = -1;
            if (personStartTime.HasValue)
            {
                // The person starts after midnight relative to the reference. A result is given
                // only when currentTime is also after midnight and past the start, for example
                // reference 10:00, start 01:00 and now 01:30 give 1800 seconds.
                if (personStartTime.Value.Ticks < competitionStartTime.Ticks)
                {
                    if (currentTime.Ticks < competitionStartTime.Ticks && currentTime.Ticks > personStartTime.Value.Ticks)
                    {
                        int time = (int)(currentTime.TotalSeconds - personStartTime.Value.TotalSeconds);
                        result = ConvertTime(time, Competition.TimingAccuracy.Second, timingAccuracy);
                    }
                }
                else
                {
                    // The person starts on the reference day. A time is computed once now is past
                    // the start, or when now has wrapped past midnight (earlier than the
                    // reference). Equality with the start time gives -1.
                    if (currentTime.Ticks < competitionStartTime.Ticks || currentTime.Ticks > personStartTime.Value.Ticks)
                    {
                        if (currentTime.Ticks < personStartTime.Value.Ticks)
                        {
                            // Now is past midnight while the start was the evening before, so one
                            // day is added to now. Example: start 23:30 and now 00:20 give 24:20 -
                            // 23:30 = 3000 seconds.
                            double totalSeconds = TimeSpan.FromTicks(currentTime.Ticks + TimeSpan.FromDays(1).Ticks).TotalSeconds;
                            int time = (int)(totalSeconds - personStartTime.Value.TotalSeconds);

                            result = ConvertTime(time, Competition.TimingAccuracy.Second, timingAccuracy);
                        }
                        else
                        {
                            int time = (int)(currentTime.TotalSeconds - personStartTime.Value.TotalSeconds);
                            result = ConvertTime(time, Competition.TimingAccuracy.Second, timingAccuracy);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Calculates the finishtime by using the start time and result time
        /// 根據起始時間與結果時間計算完成時間
        /// </summary>
        /// <param name="resultTime">Time in timing accuracy format</param>
        /// <param name="startTime">Starttime that is used in the calculation</param>
        /// <param name="finishTime">Finishtime owerwritten with result ( can not be null)</param>
        /// <param name="isTimeInNextDay">True when the finish time falls on the next day</param>
        /// <param name="timingAccuracy">Timing accuracy</param>
        /// <returns>True of false depending on if calculation succeeded 如果計算成功的話，直接則為真正的，否則為假</returns>
        public static bool CalculateFinishTime(int resultTime, TimeSpan? startTime, out TimeSpan finishTime, out bool isTimeInNextDay, Competition.TimingAccuracy timingAccuracy)
        {
            // Adds the result to the start time. A result of 0 or less, or a null start, gives
            // false with a zero finishTime. Any exception from the arithmetic is caught and also
            // gives false.
            isTimeInNextDay = false;
            finishTime = new TimeSpan(0);
            try
            {
                if (resultTime > 0 && startTime != null)
                {
                    // The result converts to milliseconds by multiplying by the accuracy value.
                    // For example, 1200 at seconds accuracy is 1,200,000 ms added to the start.
                    finishTime = new TimeSpan(startTime.Value.Ticks + TimeSpan.FromMilliseconds(resultTime * ((int)timingAccuracy)).Ticks);
                    // Only one day is taken off. Example: start 23:50:00 plus 1200 seconds gives
                    // 1.00:10:00, which becomes 00:10:00 with isTimeInNextDay true.
                    if (finishTime.Days > 0)
                    {
                        finishTime = finishTime.Subtract(TimeSpan.FromDays(1));
                        isTimeInNextDay = true;
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Calculates the finish time by using the start time and time
        /// 使用開始時間和時間計算完成時間
        /// </summary>
        /// <param name="resultTime">Time in timing accuracy format</param>
        /// <param name="startTime">Start time that should be used for the calculation finish time = start time + result</param>
        /// <param name="finishTime">Finishtime is overwritten with the calculation (cant be null)</param>
        /// <param name="timingAccuracy">Timing accuracy of result time in the parameter resulttime</param>
        /// <returns>True or false depending on if calculation succeeded 如果計算成功的話，直接則為真正的，否則為假</returns>
        public static bool CalculateFinishTime(int resultTime, TimeSpan? startTime, out TimeSpan finishTime, Competition.TimingAccuracy timingAccuracy)
        {
            // Same calculation with the next-day flag thrown away.
            bool isTimeInNextDat;
            return CalculateFinishTime(resultTime, startTime, out finishTime, out isTimeInNextDat, timingAccuracy);
        }

        /// <summary>
        /// Gets the starttime for a person based on the punched reading time, the finishLegTime and the resultTime
        /// 根據打卡讀取時間、完成腿部時間和結果時間獲取人員的起始時間
        /// </summary>
        /// <param name="cardReadingTime">The reading time that was used when punching the finish</param>
        /// <param name="finishLegTime">Time between the finish of the leg and the card reading, in timing accuracy format</param>
        /// <param name="resultTime">Result time used in timing accuracy format</param>
        /// <param name="accuracy">Timing accuracy thats times are given in</param>
        /// <returns>The start time of the person in seconds, or -1 if the calculation failed</returns>
        public static int GetStartTime(DateTime cardReadingTime, int finishLegTime, int resultTime, Competition.TimingAccuracy accuracy)
        {
            // Goes back from the card reading time to the start. The reading time-of-day is turned
            // into accuracy units, finishLegTime is taken off to get the finish, and resultTime is
            // taken off to get the start. A negative value is wrapped once by one day of units.
            // The value returned is in whole seconds, whatever accuracy the inputs use, and any
            // exception gives -1.
            try
            {
                // The date part of cardReadingTime is dropped, so the reading is placed on a
                // single day counted from midnight.
                int readingTime = GetTime(cardReadingTime.TimeOfDay, accuracy) - finishLegTime;

                TimeSpan value;
                // The finish lies before midnight of the reading day, so the start needs a one-day
                // wrap. Example in seconds: reading 00:00:10 (10) minus leg 20 gives -10, then -10
                // - 3600 + 86400 = 82790, which is 22:59:50.
                if (readingTime < 0)
                {
                    int time = readingTime - resultTime;

                    #region normal time shift calculation plus adding the time with the number of seconds in a day
                    value = GetTime((GetDay(accuracy) + time), accuracy);
                    return Convert.ToInt32(value.TotalSeconds);
                    #endregion
                }
                else
                {
                    int time = readingTime - resultTime;

                    #region if calculated value is under zero
                    // Example in seconds: reading 00:05:00 is 300, minus leg 20 gives 280, minus
                    // result 3600 gives -3320, and 86400 - 3320 = 83080 is 23:04:40.
                    if (time < 0)
                    {
                        value = GetTime(GetDay(accuracy) + time, accuracy);
                        return Convert.ToInt32(value.TotalSeconds);
                    }
                    #endregion

                    #region if calculated value is over zero, the timevalue is parsed to a timespan in seconds
                    return Convert.ToInt32(GetTime(time, accuracy).TotalSeconds);
                    #endregion
                }
            }
            catch
            {
                #region return -1 if something went wrong
                return -1;
                #endregion
            }
        }

        /// <summary>
        /// Converts a time to another timing accuracy
        /// 將時間轉換為不同的計時精度
        /// </summary>
        /// <param name="time">Time in the old timing accuracy format  原始計時精度格式的時間</param>
        /// <param name="fromAccuracy">The timing accuracy that is converted from  轉換來源的計時精度</param>
        /// <param name="toAccuracy">The timing accuracy that is converted to  轉換目標的計時精度</param>
        /// <returns>Time in the new timing accuracy 新計時精度格式的時間</returns>
        public static int ConvertTime(int time, Competition.TimingAccuracy fromAccuracy, Competition.TimingAccuracy toAccuracy)
        {
            #region No Change
            // A TimingAccuracy's numeric value is the number of milliseconds in one unit, so a
            // larger value means a coarser accuracy.
            if (fromAccuracy == toAccuracy)
            {
                return time;
            }
            #endregion

            #region From to more specific timing accuracy
            // Going to a finer accuracy multiplies by the ratio of the two values. Example: 12
            // seconds to tenths is (1000 / 100) * 12 = 120.
            if (fromAccuracy > toAccuracy) //e.g. if from seconds to 10*ms or ms
            {
                return Convert.ToInt32((Convert.ToInt32(fromAccuracy) / Convert.ToInt32(toAccuracy)) * time);
            }
            #endregion
            #region From 10*ms to seconds
            // Adding 50 before dividing by 100 rounds to the nearest second. Example: 1249
            // hundredths gives 12 and 1250 gives 13.
            if (fromAccuracy == Competition.TimingAccuracy.HundredOfASecond && toAccuracy == Competition.TimingAccuracy.Second) //go from 10*ms to seconds
            {
                time += 50;
                return (time / 100);
            }
            #endregion
            #region From ms to 10*ms
            //go from ms to 10*ms
            time += 5;
            // This path is reached for tenths to seconds and for hundredths to tenths, and both
            // have a ratio of 10. Adding 5 first rounds half up for positive values, so 1234
            // hundredths gives 123 tenths and 1235 gives 124. Negative values are truncated toward
            // zero by integer division.
            return (time / 10);
            #endregion
        }

        /// <summary>
        /// Converts a punch time properly formated to the current timing accuracy
        /// 將正確格式化的打卡時間轉換為當前的計時精度
        /// </summary>
        /// <param name="time">The punchtime</param>
        /// <param name="punchTimesAreInAccuracy">Accuracy that the punchtime is given in</param>
        /// <param name="timingAccuracyUsed">The timing accuracy currently used</param>
        /// <returns>The punchcode in the current timing accuracy</returns>
        public static int ConvertPunchTime(string time, Competition.TimingAccuracy punchTimesAreInAccuracy, Competition.TimingAccuracy timingAccuracyUsed)
        {
            // With matching accuracies the text is converted as is. Convert.ToInt32 turns a null
            // string into 0 and throws on text that is not a number.
            if (punchTimesAreInAccuracy == timingAccuracyUsed)
            {
                return Convert.ToInt32(time);
            }

            if (punchTimesAreInAccuracy == Competition.TimingAccuracy.Second)
            {
                // Seconds are scaled into the target accuracy. Example: "125" seconds in tenths is
                // 125 * (1000 / 100) = 1250.
                return Convert.ToInt32(time) * (1000 / Convert.ToInt32(timingAccuracyUsed));
            }

            // Any source accuracy other than seconds, when it differs from the target accuracy,
            // ends in this exception.
            throw new NotSupportedException("punch times in other format are not yet supported");
        }

        /// <summary>
        /// Rounds a datetime 
        /// 將 DateTime 四捨五入到指定的精度
        /// </summary>
        /// <param name="dt">date to round</param>
        /// <param name="timingAccuracy">accuracy to use</param>
        /// <returns>Datetime with new accuracy</returns>
        public static System.DateTime Round(DateTime dt, int timingAccuracy)
        {
            // The number is parsed as the enum value with the same numeric value, for example 100
            // for tenths. Enum.Parse throws for a value that cannot be parsed.
            var accuracy = (Competition.TimingAccuracy)(Enum.Parse(typeof(Competition.TimingAccuracy), timingAccuracy.ToString()));
            return Round(dt, accuracy);
        }

        /// <summary>
        /// Rounds to the nearest value given in accuracy
        /// 將 DateTime 四捨五入到指定的精度
        /// </summary>
        /// <param name="dt"> The date to round 要四捨五入的日期</param>
        /// <param name="accuracy"> Accuracy to use when rounding 四捨五入時要使用的準確度</param>
        /// <returns>Datetime with new accuracy 具有新精度的日期時間</returns>
        public static System.DateTime Round(DateTime dt, Competition.TimingAccuracy accuracy)
        {
            // Keeps the date and whole seconds of dt and replaces its milliseconds with the
            // rounded amount for the chosen accuracy. An accuracy that matches none of the cases
            // below just drops the milliseconds.
            TimeSpan time = dt.TimeOfDay;
            TimeSpan timeWithoutMillisecond = new TimeSpan(time.Hours, time.Minutes, time.Seconds);
            int timeToUse = 0;
            switch (accuracy)
            {
                case Competition.TimingAccuracy.TenthOfASecond:
                    // The milliseconds are padded to three digits, and the first digit gives the
                    // tenths. Example: 457 ms gives "457", so 400, and "57" is 50 or more, so 500
                    // ms is added.
                    string tenths = string.Format("{0:000}", time.Milliseconds);
                    timeToUse = Convert.ToInt32(tenths.Substring(0, 1)) * 100;
                    if (Convert.ToInt32(tenths.Substring(1)) >= 50)
                    {
                        timeToUse += 100;
                    }
                    if (timeToUse > 0)
                    {
                        timeWithoutMillisecond = timeWithoutMillisecond.Add(TimeSpan.FromMilliseconds(timeToUse));
                    }
                    break;
                case Competition.TimingAccuracy.HundredOfASecond:
                    // The first two digits give the hundredths. Example: 457 ms gives 450, and the
                    // last digit 7 is 5 or more, so 460 ms is added.
                    string milli = string.Format("{0:000}", time.Milliseconds);
                    timeToUse = Convert.ToInt32(milli.Substring(0, 2)) * 10;
                    if (Convert.ToInt32(milli.Substring(2)) >= 5)
                    {
                        timeToUse += 10;
                    }
                    if (timeToUse > 0)
                    {
                        timeWithoutMillisecond = timeWithoutMillisecond.Add(TimeSpan.FromMilliseconds(timeToUse));
                    }
                    break;
                case Competition.TimingAccuracy.Second:
                    // Half a second or more rounds up by one second. For example, 12:00:00.500
                    // becomes 12:00:01.
                    if (time.Milliseconds >= 500)
                    {
                        timeWithoutMillisecond = timeWithoutMillisecond.Add(TimeSpan.FromSeconds(1));
                    }
                    break;
            }
            // The DateTime is rebuilt from the Hours, Minutes, Seconds and Milliseconds components
            // of the rounded time together with dt's year, month and day.
            return new DateTime(dt.Year, dt.Month, dt.Day, timeWithoutMillisecond.Hours, timeWithoutMillisecond.Minutes, timeWithoutMillisecond.Seconds, timeWithoutMillisecond.Milliseconds);
        }

        /// <summary>
        /// Gets the time according to the accuracyvalue in DateTime format
        /// </summary>
        /// <param name="time">time is a timevalue in TimingAccuracy format</param>
        /// <param name="timingAccuracy">Accuracy that the time should be given in timingAccuracy format</param>
        /// <returns>Number when timingAccuracy is not in mm:ss.ms value</returns>
        public static int GetTime(TimeSpan time, Int32 timingAccuracy)
        {
            // The int is parsed as the matching TimingAccuracy value, as in the int Round
            // overload.
            var accuracy = (Competition.TimingAccuracy)(Enum.Parse(typeof(Competition.TimingAccuracy), timingAccuracy.ToString()));
            return GetTime(time, accuracy);
        }

        /// <summary>
        /// Gets the time according to the accuracyvalue in DateTime format
        /// </summary>
        /// <param name="time">time is a timevalue in TimingAccuracy format</param>
        /// <param name="timingAccuracy">Accuracy that the time should be given in timingAccuracy format</param>
        public static int GetTime(TimeSpan time, Competition.TimingAccuracy timingAccuracy)
        {
            // Total milliseconds are first rounded to a whole number by Convert.ToInt32 (midpoints
            // go to the even number), then integer division by the unit size truncates. Example:
            // 1:02:03.456 is 3,723,456 ms, which gives 37234 in tenths.
            return Convert.ToInt32((Convert.ToInt32(time.TotalMilliseconds)) / Convert.ToInt32(timingAccuracy));
        }

        /// <summary>
        /// Gets how many seconds a day is given in accuracy
        /// </summary>
        /// <param name="timingAccuracy">Accuracy that should be used in the returned vlaue</param>
        /// <returns>Seconds a day in accuracy that is given</returns>
        public static int GetDay(Competition.TimingAccuracy timingAccuracy)
        {
            // One day in accuracy units. Seconds give 86400, tenths give 864000 and hundredths
            // give 8640000.
            return 86400 * (1000 / ((int)timingAccuracy));
        }

        /// <summary>
        /// Gets a TimeSpan from a timeValue given in TimingValue format
        /// </summary>
        /// <param name="time">Time</param>
        /// <param name="timingAccuracy">Timingaccuracy to be used / Timing accuracy that time is given in</param>
        /// <returns>Time in TimeSpan format formatet according to the given accuracy</returns>
        public static TimeSpan GetTime(int time, Competition.TimingAccuracy timingAccuracy)
        {
            // The reverse of the TimeSpan overload. Example: 37234 tenths gives 3,723,400 ms,
            // which is 1:02:03.4.
            return TimeSpan.FromMilliseconds(time * ((int)timingAccuracy));
        }

        /// <summary>
        /// Be aware that this function does not support days being added correctly (it is only implemented to work among the same day)
        /// </summary>
        /// <param name="finishTime">Person's finish time</param>
        /// <param name="startTime">Person's start time</param>
        /// <param name="timingAccuracy">Timing accuracy </param>
        /// <returns>The result time in timing accuracy format, or 0 if it could not be calculated</returns>
        public static int CalculateResult(TimeSpan finishTime, TimeSpan? startTime, Competition.TimingAccuracy timingAccuracy)
        {
            // Returns 0 both when the start time is missing and when an exception is caught, so a
            // result of 0 cannot be told apart from a failure.
            int result = 0;

            try
            {
                // A missing start time gives 0 before any arithmetic is done.
                if (startTime == null)
                {
                    return result;
                }

                //Allow to have the result set to the other day
                if (finishTime.Ticks < startTime.Value.Ticks)
                {
                    // A finish earlier than the start is read as the next day. Example: start
                    // 23:30 and finish 00:15 become 24:15 - 23:30 = 45 minutes, which is 2700 at
                    // seconds accuracy.
                    finishTime = finishTime.Add(new TimeSpan(1, 0, 0, 0));
                }

                // The tick difference goes through GetTime, so it is rounded to whole milliseconds
                // and then truncated to accuracy units.
                result = GetTime(new TimeSpan(finishTime.Ticks - startTime.Value.Ticks), timingAccuracy);
            }
            catch
            {
                //if something goes wrong or null time is not allowed
                //some 0 is returned representing that something went wrong
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Parses a text value representing time int the specified timing accurancy environment
        /// into an integer representation of the time.
        /// </summary>
        /// <param name="value">Value representing time probably in h:mm or h:mm:ss or h:mm:ss.s or h:mm:ss.ss format</param>
        /// <param name="result">An integer representing the time</param>
        /// <param name="timingAccuracy">Timing accuracy that the value is given in</param>
        /// <returns>Returns true if successful otherwise flase</returns>
        public static bool ParseResultValue(string value, out int result, Competition.TimingAccuracy timingAccuracy)
        {
            // result stays 0 whenever false is returned.
            result = 0;

            #region Seconds accuracy handling
            if (timingAccuracy == Competition.TimingAccuracy.Second)
            {
                DateTime datetime;
                // At seconds accuracy the text is first tried as an exact DateTime with the
                // TimeHelper pattern, and only its time-of-day is kept as whole seconds.
                if (DateTime.TryParseExact(value, TimeHelper.GetDateTimePattern(""), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out datetime))
                {

                    TimeSpan timespan = datetime.TimeOfDay;
                    result = Convert.ToInt32(timespan.TotalSeconds);
                    return true;
                }
                TimeSpan timespan2;
                // Then it is tried as an exact TimeSpan with TimeHelper's current pattern. If both
                // attempts fail, false is returned.
                if (TimeSpan.TryParseExact(value, TimeHelper.GetCurrentTimeSpanPattern(), System.Globalization.CultureInfo.InvariantCulture, out timespan2))
                {
                    result = Convert.ToInt32(timespan2.TotalSeconds);
                    return true;
                }
                return false;
            }
            #endregion
            #region Not seconds handling
            else
            {
                // The current culture's time separator splits hours, minutes and seconds. The
                // fraction separator is "." unless the time separator is itself ".", in which case
                // "," is used.
                string sep = System.Globalization.DateTimeFormatInfo.CurrentInfo.TimeSeparator;
                string strSplitSeperator = ".";
                if (sep == ".")
                {
                    strSplitSeperator = ",";
                }

                List<string> split = new List<string>();
                split.Add(sep);
                try
                {
                    string[] values = value.Split(split.ToArray(), System.StringSplitOptions.None);
                    // Hours must have one or two characters and minutes exactly two. Fewer than
                    // three parts, or text that is not numeric, throws, and the exception is
                    // caught so false is returned.
                    if (values[0].Length == 1 || values[0].Length == 2) //hours
                    {
                        if (values[1].Length == 2) //minutes
                        {
                            int hh = Convert.ToInt32(values[0]);
                            int mm = Convert.ToInt32(values[1]);

                            // A value with no fraction part fails at tenths or hundredths
                            // accuracy, and so does a seconds part that is not exactly two
                            // characters.
                            if (values[2].Contains(strSplitSeperator))
                            {
                                string seconds = values[2].Substring(0, values[2].IndexOf(strSplitSeperator));
                                if (seconds.Length == 2) //seconds
                                {
                                    string ms = values[2].Substring(values[2].IndexOf(strSplitSeperator) + 1);
                                    int ss = Convert.ToInt32(seconds);
                                    int msms = Convert.ToInt32(ms);

                                    // Tenths need exactly one fraction digit, and hundredths need
                                    // exactly two. Example with ":" as time separator at
                                    // hundredths: "1:02:03.45" gives 450 ms, so 1:02:03.450, which
                                    // is 372345 hundredths.
                                    if (timingAccuracy == Competition.TimingAccuracy.TenthOfASecond && ms.Length == 1)
                                    {
                                        msms = msms * 100;
                                        TimeSpan time = new TimeSpan(0, hh, mm, ss, msms);
                                        int convertedTime = GetTime(time, timingAccuracy);
                                        result = convertedTime;
                                        return true;
                                    }
                                    else if (timingAccuracy == Competition.TimingAccuracy.HundredOfASecond && ms.Length == 2)
                                    {
                                        // Two fraction digits are scaled by 10 into milliseconds,
                                        // for example 45 to 450.
                                        msms = msms * 10;
                                        TimeSpan time = new TimeSpan(0, hh, mm, ss, msms);
                                        int convertedTime = GetTime(time, timingAccuracy);
                                        result = convertedTime;
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
                catch { };
            }
            #endregion
            return false;

        }

        /// <summary>
        /// Gets punching times in the format zeroingTime, startingTime and finishtime
        /// </summary>
        /// <param name="competitor">Competitor that should be used for punching times</param>
        /// <param name="results">Competitor's results</param>
        /// <param name="timingType">Timing type, 2 for a relay part competitor</param>
        /// <param name="zeroingTime">Null time according to punchingtime</param>
        /// <param name="startingTime">Starttime according to punchingtime</param>
        /// <param name="finishingTime">Finishtime according to punchingtime</param>
        /// <param name="readingTime">Readingtime according to punchingtime</param>
        /// <param name="timingAccuracy">TimingAccuracy used</param>
        /// <returns>True or false depending on if getting punching times succeeded</returns>
        public static bool GetPunchingTimes(Person competitor, Results[] results, int timingType, out TimeSpan zeroingTime, out TimeSpan startingTime, out TimeSpan finishingTime, out TimeSpan readingTime, Competition.TimingAccuracy timingAccuracy)
        {
            // Every out value starts at zero, so a false return leaves each of them at 00:00:00.
            zeroingTime = TimeSpan.FromSeconds(0);
            startingTime = TimeSpan.FromSeconds(0);
            finishingTime = TimeSpan.FromSeconds(0);
            readingTime = TimeSpan.FromSeconds(0);

            // A null competitor, null results or an empty results array all give false.
            if (competitor == null || results == null || results.Length < 1)
            {
                return false;
            }


            //Is relay part competitor?
            if (timingType == 2)
            {
                try
                {
                    #region first calculate finish time and then actual start time
                    #region calculate finish time
                    int relayMemberLastPunch = results[results.Length - 1].PunchTime - competitor.ResultTime; //elapsed time when reading was done on time in timing accuracy format
                    //new elapsed time when reading was done in timing accuracy format
                    int calculatedCellLapTime = GetTime(new TimeSpan(0, competitor.CardReadingTime.Hour, competitor.CardReadingTime.Minute, competitor.CardReadingTime.Second, competitor.CardReadingTime.Millisecond), timingAccuracy) - relayMemberLastPunch;

                    // The finish lies before midnight of the reading day, so both the finish and
                    // the start are wrapped by one day of units.
                    if (calculatedCellLapTime < 0)
                    {
                        #region if calculated cell lap time is below 0
                        TimeSpan tempCellTime = GetTime(GetDay(timingAccuracy) + calculatedCellLapTime, timingAccuracy);

                        finishingTime = tempCellTime;
                        int cellStartTimeSrc = calculatedCellLapTime - competitor.ResultTime;
                        TimeSpan cellStartTime = GetTime(GetDay(timingAccuracy) + cellStartTimeSrc, timingAccuracy);

                        startingTime = cellStartTime;
                        #endregion
                    }
                    else
                    {
                        TimeSpan cellLaptime = GetTime(calculatedCellLapTime, timingAccuracy);

                        finishingTime = cellLaptime;

                        // Start equals finish minus ResultTime. Example in seconds: last PunchTime
                        // 4000 with ResultTime 3500 gives 500; reading 11:00:00 (39600) gives
                        // finish 39100 (10:51:40), and the start is 39100 - 3500 = 35600, which is
                        // 09:53:20.
                        int cellStartTimeSrc = calculatedCellLapTime - competitor.ResultTime;
                        if (cellStartTimeSrc < 0)
                        {
                            TimeSpan cellStartTime = GetTime(GetDay(timingAccuracy) + cellStartTimeSrc, timingAccuracy);

                            startingTime = cellStartTime;
                        }
                        else
                        {
                            TimeSpan cellStartTime = GetTime(cellStartTimeSrc, timingAccuracy);

                            startingTime = cellStartTime;
                        }
                    }
                    // For this timing type the zeroing time is set equal to the computed start
                    // time.
                    zeroingTime = startingTime;
                    #endregion
                    #endregion
                }
                catch
                {
                    return false;
                }
            }
            //Is normal competitor
            else
            {
                try
                {
                    // A normal competitor needs a start time. Without one, false is returned and
                    // the out values stay at zero.
                    if (competitor.StartTime == null)
                    {
                        return false;
                    }
                    // The zeroing time is the start time minus the first punch's FixedTime,
                    // wrapped forward one day if negative. Example in seconds: start 10:00:00
                    // (36000) minus 600 gives 35400, which is 09:50:00.
                    int tempResult = GetTime(competitor.StartTime.Value, timingAccuracy) - results[0].FixedTime;
                    if (tempResult < 0)
                    {
                        tempResult += GetDay(timingAccuracy);
                    }
                    zeroingTime = GetTime(tempResult, timingAccuracy);

                    startingTime = competitor.StartTime.Value;
                    // The finish is the start plus ResultTime in accuracy units. Example: 36000 +
                    // 3000 = 39000, which is 10:50:00.
                    int elapsedTime = GetTime(startingTime, timingAccuracy) + competitor.ResultTime;
                    TimeSpan finish = GetTime(elapsedTime, timingAccuracy);
                    // A finish of a full day or more has one day of units taken off, for example
                    // 24:10:00 becomes 00:10:00.
                    if (finish.Days > 0)
                    {
                        #region if finish time is in next day
                        finish = GetTime(elapsedTime - GetDay(timingAccuracy), timingAccuracy);
                        #endregion
                    }

                    finishingTime = finish;
                }
                catch
                {
                    return false;
                }
            }
            // Both timing types take the reading time from CardReadingTime's clock components
            // only. The date part is dropped.
            readingTime = new TimeSpan(0, competitor.CardReadingTime.Hour, competitor.CardReadingTime.Minute, competitor.CardReadingTime.Second, competitor.CardReadingTime.Millisecond);
            return true;
        }

        /// <summary>
        /// 計算比賽中人員的最後開始時間
        /// </summary>
        /// <param name="persons">人員</param>
        /// <param name="competitionStartTime">比賽開始時間</param>
        /// <returns>比賽開始時間人員中的最後一個</returns>
        public static DateTime CalculateLastStartTime(Person[] persons, DateTime competitionStartTime)
        {
            #region store the competition start time as the last start time so a time is returned even if no competitors are found
            //this also handles if competition has no competitors at all
            DateTime lastStartTime = competitionStartTime;
            #endregion

            // A null array returns competitionStartTime unchanged, and so does an array in which
            // no start time places later than it.
            if (persons != null)
            {
                // People without a start time are skipped. Each remaining start time is placed on
                // a date, and the latest resulting DateTime is kept.
                persons.Where(person => person.StartTime != null).ToList().ForEach(p =>
                {
                    #region check if the person has a starttime, and then check if its smaller or bigger the last start time
                    #region if persons start time is < than competition start time (start next day according to reference time)
                    // A start time earlier than the competition's time-of-day is placed on the
                    // following day. Example: competition at 18:00 on day D and a start at 01:00
                    // give 01:00 on D+1, which is later than a 23:00 start on D.
                    if (p.StartTime < competitionStartTime.TimeOfDay)
                    {
                        DateTime nextDay = competitionStartTime.Date.AddDays(1);
                        // Only hours, minutes and seconds are used, so any milliseconds of the
                        // start time are dropped from the comparison.
                        DateTime date = new DateTime(nextDay.Year, nextDay.Month, nextDay.Day, p.StartTime.Value.Hours, p.StartTime.Value.Minutes, p.StartTime.Value.Seconds);
                        if (date > lastStartTime)
                        {
                            lastStartTime = date;
                        }
                    }
                    #endregion
                    #region if persons start time is > than competition start time (start on same day as reference time!)
                    else
                    {
                        DateTime date = new DateTime(competitionStartTime.Year, competitionStartTime.Month, competitionStartTime.Day, p.StartTime.Value.Hours, p.StartTime.Value.Minutes, p.StartTime.Value.Seconds);
                        if (date > lastStartTime)
                        {
                            lastStartTime = date;
                        }
                    }
                    #endregion
                    #endregion
                });
            }
            return lastStartTime;
        }

        /// <summary>
        /// Checks if the time is later than a reference time which is another time compared to the compareToTime
        /// </summary>
        /// <param name="time">Time that should be checked being above the compareToTime</param>
        /// <param name="compareToTime">The reference time (this is a time that is devided at some hours somewhere around the day - can not be null)</param>
        /// <param name="competitionNullTime">Is the null time of the competition whichis some hour in the day where competitors should not be placed before or after</param>
        /// <param name="acceptEqual">Return value if the time and the compare to time is equal. If this value is set to true the function returns true when the time is equal to the reference time. Default value is false (set to false in order to provide backward compatiblity).</param>
        /// <returns>True if time is larger/greater than the reference time, otherwise false</returns>
        public static bool IsTimeLater(TimeSpan time, TimeSpan compareToTime, TimeSpan competitionNullTime, bool acceptEqual = false)
        {
            // Times earlier than competitionNullTime count as the next day. Example with a null
            // time of 06:00: time 01:00 against 23:00 gives true, and time 23:00 against 01:00
            // gives false. With both after 06:00, 08:00 against 07:00 gives true.
            if (time < compareToTime)
            {
                //time is only later when it is below competitionNullTime (next day)
                //and compareToTime is above competitionNullTime
                return time < competitionNullTime && compareToTime >= competitionNullTime;
            }
            else if (time > compareToTime)
            {
                //time is later unless compareToTime is in the next day while time is not
                return time < competitionNullTime || compareToTime > competitionNullTime;
            }
            // Equal times give acceptEqual, which is false by default.
            return acceptEqual;
        }
        #endregion
        #region Internal helper functions
        /// <summary>
        /// 解決人的位置及處理分別
        /// </summary>
        /// <param name="person">已實現位置和分別的人</param>
        /// <param name="persons">當解決位置和分別時基於的人的列表</param>
        /// <param name="differenceToNext">當分別應該為下個人時真，否則為假</param>
        /// <param name="position">是一個外部參數。與 personResultTime 相符的 persons 中人員的位置</param>
        /// <param name="difference">是一個外部參數。 persons 中與 personResultTime 相對應的人到下一個人的時間/點差</param>
        private static void ResolvePositionAndDifference(Person person, IEnumerable<Person> persons, bool differenceToNext, out int position, out int difference)
        {
            // Both outputs stay 0 when nobody is eligible or the person is not found in the
            // ordered sequence.
            position = 0;
            difference = 0;

            // The eligible people are those with CheckingStatus 4 or 1, plus anyone sharing the
            // person's Id, ordered by ResultTime. The query is deferred, so Count and ElementAt
            // below run the filter and the sort again each time.
            var qu = persons.Where(p => p.CheckingStatus == 4 || p.CheckingStatus == 1 || p.Id == person.Id).OrderBy(p => p.ResultTime);

            if (!qu.Any())
            {
                return;
            }
            // prevTime is the leader's (lowest) result time. It is the reference for the
            // difference whenever the difference is not taken to the next person.
            int prevTime = qu.First().ResultTime;
            int lastSetPosition = 0;
            int tempPosition = 0;
            int prevValue = 0;
            int index = 0;
            foreach (Person p in qu)
            {
                // Tied result times share a position, and the next distinct time takes its place
                // by count. Example: times 100, 100 and 120 give positions 1, 1 and 3.
                if (prevValue == 0)
                {
                    prevValue = p.ResultTime;
                    tempPosition++;
                    lastSetPosition++;
                }
                else if (prevValue == p.ResultTime)
                {
                    tempPosition++;
                }
                else
                {
                    // A new distinct time moves lastSetPosition to the running count, which makes
                    // the skip after a tie.
                    prevValue = p.ResultTime;
                    tempPosition++;
                    lastSetPosition = tempPosition;

                }
                // The match uses the == operator between the person argument and the elements of
                // the sequence.
                if (p == person)
                {
                    position = lastSetPosition;

                    // Example with times 100, 120 and 130: for 120 the difference to the leader is
                    // 20, and the difference to the next person is 120 - 130 = -10. The last
                    // person falls back to the difference to the leader.
                    if (differenceToNext)
                    {
                        // The check against the count keeps ElementAt from reading past the end
                        // when the person is last.
                        if ((index + 1) < qu.Count())
                        {
                            difference = p.ResultTime - qu.ElementAt(index + 1).ResultTime;
                        }
                        else
                        {
                            difference = p.ResultTime - prevTime;
                        }
                    }
                    else
                    {
                        difference = p.ResultTime - prevTime;
                    }
                    return;
                }
                index++;
            }
        }

        /// <summary>
        /// Description:
        /// This method is used to check if a punchcode is registered in the current currentSplitTime
        /// 檢查打卡代碼是否記錄在打卡陣列中
        /// </summary>
        /// <param name="punchcodes">Array containing punchcodes that should be looked through 被尋找的控制代碼的陣列</param>
        /// <param name="startIndex">Index that look from so the same punchcode that might exist in different controls is not returned but the correct one based on the start index passed 開始的索引</param>
        /// <param name="results">Results that should be looked through尋找範圍的控制代碼</param>
        /// <returns>Index of the punchode or -1 not found 控制代碼的索引或是-1</returns>
        private static int IsPunchcodeFound(ArrayList punchcodes, int startIndex, Results[] results)
        {
            // A linear scan from startIndex that returns the first index whose punch code is in
            // punchcodes, or -1. A startIndex at or past the array's end gives -1 at once.
            while (startIndex < results.Length)
            {
                if (punchcodes.Contains(results[startIndex].PunchCode))
                {
                    return startIndex;
                }
                startIndex++;
            }
            return -1;
        }

        /// <summary>
        /// Lets all punchcodes be displayed as a string value with a ',' seperating different codes.
        /// 取得控制代碼的字串陣列,以「,」分隔
        /// </summary>
        /// <param name="punchcodes">All punchcodes that should be displayed</param>
        /// <returns>All punchcodes with "," seperation</returns>
        private static string GetPunchcodes(ArrayList punchcodes)
        {
            // Joins the codes with "," and no spaces, so [31, 131] gives "31,131" and an empty
            // list gives an empty string.
            string punchCodesString = "";
            for (int i = 0; i < punchcodes.Count; i++)
            {
                if (i != 0)
                {
                    punchCodesString += ",";
                }

                punchCodesString += punchcodes[i].ToString();
            }
            return punchCodesString;
        }
        #endregion
    }
}
