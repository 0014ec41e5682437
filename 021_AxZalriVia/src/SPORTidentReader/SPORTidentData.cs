/*
 * Holds one result record and turns it into text. Handler fills the public fields and four
 * parallel punch lists, one entry per punch. getDataAsEmitBlock writes a comma-separated line: a
 * quoted header, then either the trigger punch alone for an online record, or each punch, the
 * finish and the reading time as offsets from the start time. The line is then padded with zero
 * pairs. StrTimeToSeconds reduces time strings to whole units, and the unit depends on the timing
 * accuracy given to the constructor. ToString gives a labelled multi-line text of the same record.
 */
using System.Collections.Generic;
using System;
using ObriRio.UtilityClasses;
using System.Text;

namespace SPORTidentReader
{
    public class SPORTidentData
    {
        /// <summary>
        /// AddPunches reads codeNumbers[k] together with punchingTime[j] and advances both indices
        /// in step, so the two lists must have equal counts.
        /// </summary>
        public List<String> punchingTime = new List<String>();
        public List<String> punchingDates = new List<String>();
        public List<String> codeNumbers = new List<String>();
        /// <summary>
        /// Entries formatted by GetCN and used only by ToString.
        /// </summary>
        public List<String> punches = new List<String>();

        /// <summary>
        /// The clear, check, start and finish punches as formatted by GetCN; only ToString shows
        /// them.
        /// </summary>
        public String CL_CN = "";
        public String CH_CN = "";
        public String ST_CN = "";
        public String FI_CN = "";

        public String noOfPunches = "";
        public String country = "";
        public String category = "";

        public String readTime = "";
        public String surName = "";
        public String firstName = "";
        public String cardNumber = "";
        public String clubName = "";
        public String startTime = "";
        public String finishTime = "";
        public String finishCodeNumber = "";
        public String cardReadingTime = "";
        public String cardReadingTime24h = "";

        public int punchAmount = 0;
        public bool si5Card = false;
        /// <summary>
        /// Only the two-argument constructor sets this. It selects the S prefix and the
        /// trigger-punch-only body in getDataAsEmitBlock.
        /// </summary>
        public bool onlineResult = false;

        /// <summary>
        /// In StrTimeToSeconds, 10 gives hundredths of a second, 100 gives tenths, and any other
        /// value gives whole seconds.
        /// </summary>
        int _timingAccuracy = 0;

        public SPORTidentData(int timingAccuracy)
        {
            _timingAccuracy = timingAccuracy;
            reset();
        }

        /// <summary>
        /// onlineResult is assigned after reset, because reset would otherwise clear it.
        /// </summary>
        public SPORTidentData(int timingAccuracy, bool splitTime)
        {
            _timingAccuracy = timingAccuracy;
            reset();
            onlineResult = splitTime;
        }

        private void reset()
        {
            surName = "";
            firstName = "";
            cardNumber = "";
            clubName = "";
            startTime = "";
            finishTime = "";
            finishCodeNumber = "";
            cardReadingTime = "";
            cardReadingTime24h = "";
            readTime = "";
            CL_CN = "";
            CH_CN = "";
            ST_CN = "";
            FI_CN = "";
            noOfPunches = "";
            country = "";
            category = "";
            punchAmount = 0;
            si5Card = false;
            onlineResult = false;
            punchingTime.Clear();
            punchingDates.Clear();
            codeNumbers.Clear();
            punches.Clear();
        }

        /// <summary>
        /// The header is X, or S for an online record, then two zeros and the quoted card number.
        /// The reading time is written twice: today's date taken from DateTime.Now at the call
        /// (two-digit day and month, four-digit year, dot-separated) plus cardReadingTime24h with
        /// commas turned into dots. The readTime field is not used here.
        /// </summary>
        public String getDataAsEmitBlock()
        {
            String emitBlock = "\"X\",\"0\",\"0\",\"";

            if (onlineResult)
            {
                emitBlock = "\"S\",\"0\",\"0\",\"";
            }

            emitBlock += cardNumber + "\",";

            DateTime now = DateTime.Now;

            string time24h = cardReadingTime24h;
            time24h = time24h.Replace(",", ".");

            String readTime = String.Format("\"{0:d2}.{1:d2}.{2:d4} {3}\"", now.Day, now.Month, now.Year, time24h);
            emitBlock += readTime + "," + readTime + ",";

            emitBlock += cardNumber + ",0000,0000,000,00000,";
            if (onlineResult)
            {
                AddOnlinePunches(ref emitBlock);
            }
            else
            {
                AddPunches(ref emitBlock);
            }

            return emitBlock;
        }

        /// <summary>
        /// An online record has no punch list, only the trigger code with a zero time followed by
        /// padding. AddZeroPunches overwrites the index passed to it.
        /// </summary>
        private void AddOnlinePunches(ref String result)
        {
            result += finishCodeNumber + ",0000";
            int i = 1;
            AddZeroPunches(ref result, ref i);
        }

        /// <summary>
        /// Each punch adds a three-digit code and a five-digit offset from startTime in the
        /// accuracy's units. For example, with accuracy 10, start 10:00:00.000 and punch
        /// 10:01:05.400 give 3600000 and 3606540, so 06540 is written. A blank startTime counts as
        /// 0, so the offsets become times of day.
        /// </summary>
        private void AddPunches(ref String result)
        {
            String codeNbr;
            String time = startTime;
            int k = 0;
            int j;
            for (j = 0; k != codeNumbers.Count || j != punchingTime.Count; j++, k++)
            {
                codeNbr = String.Format("{0:d3}", Convert.ToInt32(codeNumbers[k]));
                result = result + codeNbr + ",";

                String tm = punchingTime[j];
                double secs = StrTimeToSeconds(tm, 0) - StrTimeToSeconds(time, 0);
                int tmsecs = Convert.ToInt32(secs);
                codeNbr = String.Format("{0:d5}", tmsecs);
                result = result + codeNbr + ",";
            }

            // A finish time without a finish code gets the code 999. This changes the field
            // itself, so the record keeps 999 afterwards.
            if (finishCodeNumber != null && finishCodeNumber.Equals("") && !String.IsNullOrWhiteSpace(finishTime))
            {
                finishCodeNumber = "999";
            }

            // 999 is written as it is; any other code is zero-padded to three digits.
            if (finishCodeNumber != null && !finishCodeNumber.Equals(""))
            {
                codeNbr = String.Format("{0:d3}", Convert.ToInt32(finishCodeNumber));
                if (finishCodeNumber == "999")
                {
                    result = result + finishCodeNumber + ",";
                }
                else
                {
                    result = result + codeNbr + ",";
                }

                String tm = finishTime;
                double secs = StrTimeToSeconds(tm, 0) - StrTimeToSeconds(time, 0);
                int tmsecs = Convert.ToInt32(secs);
                codeNbr = String.Format("{0:d5}", tmsecs);
                result = result + codeNbr + ",";
            }

            // A fixed 250 code is followed by the reading time's offset, and the reading time is
            // cut at its first comma before that offset is computed.
            result = result + "250,";

            string crTime = cardReadingTime;
            int index = crTime.IndexOf(",");
            if (index != -1)
            {
                crTime = crTime.Substring(0, index);
            }
            double seconds = StrTimeToSeconds(crTime, 0) - StrTimeToSeconds(time, 0);
            int tmseconds = Convert.ToInt32(seconds);
            codeNbr = String.Format("{0:d5}", tmseconds);
            result = result + codeNbr;
            AddZeroPunches(ref result, ref k);
        }

        /// <summary>
        /// Runs only while there are fewer than 50 codes. It pads pairs from index count+2 up to 48
        /// and then closes with ,0000000. For 5 codes that is 42 pairs; for no codes, as in an
        /// online record, it is 47.
        /// </summary>
        private void AddZeroPunches(ref String result, ref int codeIndex)
        {
            if (codeNumbers.Count < 50)
            {
                codeIndex = codeNumbers.Count + 2;
                while (codeIndex < 49)
                {
                    result = result + ",000,00000";
                    codeIndex++;
                }
                result = result + ",0000000";
            }
        }

        /// <summary>
        /// Returns surname then first name, or an empty string unless both are present.
        /// </summary>
        public String FullName
        {
            get
            {
                String fullName = "";

                if (!surName.Equals("") && !firstName.Equals(""))
                {
                    fullName = surName + " " + firstName;
                }

                return fullName;
            }
        }

        /// <summary>
        /// Works from the right. The part after the last separator is multiplied by 60 to the power
        /// nPow and by the accuracy multiplier. The separator is a colon if the string has one,
        /// otherwise a dot. The rest is passed on with nPow + 1 until an empty string returns 0.
        /// Digits after a dot are already converted to the accuracy's units by MillisecondsToTime
        /// and are added unscaled. For accuracy 0, 10:01:05.400 gives 36000 + 60 + 5 + 0 = 36065.
        /// </summary>
        private Double StrTimeToSeconds(String str, int nPow)
        {
            int msecs = 0;

            char separator = '.'; // By default
            if (str.IndexOf(":") != -1)
            {
                separator = ':';
            }

            // Remove space if any
            str = str.TrimStart();
            str = str.TrimEnd();

            if (str.Equals(""))
            {
                return 0.0;
            }

            if (str.Contains("."))
            {
                msecs = MillisecondsToTime(str.Substring(str.IndexOf(".") + 1));
                str = str.Substring(0, str.IndexOf("."));
            }

            Double seconds = Convert.ToDouble(str.Substring(str.LastIndexOf(separator) + 1)) * Math.Pow(60, nPow) * GetTimeMultiplier();
            if (str.LastIndexOf(separator) > -1)
            {
                str = str.Remove(str.LastIndexOf(separator), str.Length - str.LastIndexOf(separator));
            }
            else
            {
                str = "";
            }

            return msecs + seconds + StrTimeToSeconds(str, nPow + 1);
        }

        private int GetTimeMultiplier()
        {
            if (_timingAccuracy == 10) // Hundreds of second == 1/100s of a second
            {
                return 100;
            }
            else if (_timingAccuracy == 100) // Tenths of a second = 1/10s of a second
            {
                return 10;
            }

            return 1;
        }

        /// <summary>
        /// Rounds three fraction digits such as 456 to the accuracy, rounding half up on the next
        /// digit. Accuracy 10 gives 46, accuracy 100 gives 5, and any other accuracy gives 0, or 1
        /// when the digits are 500 or more.
        /// </summary>
        private int MillisecondsToTime(string msecs)
        {
            if (_timingAccuracy == 10)
            {
                int tmsecs = Convert.ToInt32(msecs.Substring(0, 2)) * 10;
                if (Convert.ToInt32(msecs.Substring(2)) >= 5)
                {
                    tmsecs += 10;
                }
                return tmsecs / 10;
            }
            else if (_timingAccuracy == 100)
            {
                int tmsecs = Convert.ToInt32(msecs.Substring(0, 1)) * 100;
                if (Convert.ToInt32(msecs.Substring(1)) >= 50)
                {
                    tmsecs += 100;
                }
                return tmsecs / 100;
            }

            if (int.Parse(msecs) >= 500)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Maps the card's start time onto the PC clock. It subtracts from cardReadingTime24h the
        /// finish-to-reading and start-to-finish spans, which together equal reading minus start.
        /// For example, start 10:00:00, finish 10:45:00, card reading 10:47:00 and 24h reading
        /// 22:47:00 give 22:00:00. The format drops fractions of a second and whole days.
        /// </summary>
        public String get24hStartTime()
        {
            DateTime time = new DateTime();
            Utilities.parseTimeFromString(startTime, out time);
            long start = time.Ticks;

            DateTime time2 = new DateTime();
            Utilities.parseTimeFromString(finishTime, out time2);
            long finish = time2.Ticks;

            DateTime time3 = new DateTime();
            Utilities.parseTimeFromString(cardReadingTime, out time3);
            long cardReading = time3.Ticks;

            long punchesRunTime = finish - start;
            long finishRunTime = cardReading - finish;

            DateTime time4 = new DateTime();
            Utilities.parseTimeFromString(cardReadingTime24h, out time4);
            TimeSpan t24 = TimeSpan.FromTicks(time4.Ticks - finishRunTime - punchesRunTime);

            return String.Format("{0:d2}:{1:d2}:{2:d2}", t24.Hours, t24.Minutes, t24.Seconds);
        }

        public void SetCL_CN(String code, String day, String time)
        {
            CL_CN = GetCN(code, day, time);
        }

        public void SetCH_CN(String code, String day, String time)
        {
            CH_CN = GetCN(code, day, time);
        }

        public void SetST_CN(String code, String day, String time)
        {
            ST_CN = GetCN(code, day, time);
        }

        public void SetFI_CN(String code, String day, String time)
        {
            FI_CN = GetCN(code, day, time);
        }

        public void AddPunch(String code, String day, String time)
        {
            punches.Add(GetCN(code, day, time));
        }

        /// <summary>
        /// A blank code or time becomes empty. A day that parses to 0 to 6 becomes Sun to Sat, and
        /// anything else becomes empty. The code is right-aligned in six columns and the day in
        /// three, so ("31", "2", "10:15:30") gives "    31 Tue 10:15:30".
        /// </summary>
        private String GetCN(String code, String day, String time)
        {
            if (String.IsNullOrWhiteSpace(code))
            {
                code = "";
            }
            if (String.IsNullOrWhiteSpace(time))
            {
                time = "";
            }
            if (String.IsNullOrWhiteSpace(day))
            {
                day = "";
            }
            else
            {
                int d;
                if (int.TryParse(day, out d))
                {
                    switch (d)
                    {
                        case 0: day = "Sun"; break;
                        case 1: day = "Mon"; break;
                        case 2: day = "Tue"; break;
                        case 3: day = "Wed"; break;
                        case 4: day = "Thu"; break;
                        case 5: day = "Fri"; break;
                        case 6: day = "Sat"; break;
                        default: day = ""; break;
                    }
                }
                else
                {
                    day = "";
                }
            }
            
            return String.Format("{0,6} {1,3} {2}", code, day, time);
        }

        /// <summary>
        /// Labels appear in a fixed order, with a blank line before the punches, which are numbered
        /// from 1.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            Append(sb, "Read at", readTime);
            Append(sb, "SI-Card", cardNumber);
            Append(sb, "Clear", CL_CN);
            Append(sb, "Check", CH_CN);
            Append(sb, "Start", ST_CN);
            Append(sb, "Finish", FI_CN);
            Append(sb, "No. of punches", noOfPunches);
            sb.AppendLine();

            int i = 1;
            foreach (String punch in punches)
            {
                Append(sb, i.ToString() + ".", punch);
                i++;
            }

            Append(sb, "Cat", category);
            Append(sb, "First name", firstName);
            Append(sb, "Name", surName);
            Append(sb, "Club", clubName);
            Append(sb, "Country", country);

            return sb.ToString();
        }

        private void Append(StringBuilder builder, String column1, String column2)
        {
            // Labels are right-aligned to 14 characters; a blank value leaves only the label on
            // the line.
            builder.AppendFormat("{0,14}: ", column1);
            if (String.IsNullOrWhiteSpace(column2))
            {
                builder.AppendLine();
            }
            else
            {
                builder.AppendLine(column2);
            }
        }
    }
}
