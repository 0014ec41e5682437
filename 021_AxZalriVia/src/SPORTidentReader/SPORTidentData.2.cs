/*
 * Holds the data of one card read and renders it in two forms: a single comma-separated emit row
 * and a labelled multi-line text report. Callers fill the public fields and the parallel
 * codeNumbers and punchingTime lists, and use the Set and AddPunch methods to store preformatted
 * code, weekday and time lines. getDataAsEmitBlock turns each punch into seconds since startTime
 * through the recursive StrTimeToSeconds, then pads the row with empty control slots.
 * get24hStartTime rebuilds the start as a 24h clock time by subtracting the race and read
 * durations from the 24h reading time.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using ObriRio.UtilityClasses;

namespace SPORTidentReader
{
    public class SPORTidentData
    {
        /// <summary>
        /// getDataAsEmitBlock reads punchingTime and codeNumbers together by index, so entry i of
        /// each list must describe the same control.
        /// </summary>
        public List<string> punchingTime = new List<string>();
        public List<string> punchingDates = new List<string>();
        public List<string> codeNumbers = new List<string>();
        /// <summary>
        /// Filled only by AddPunch; each entry is a ready-formatted line that ToString prints
        /// numbered.
        /// </summary>
        public List<string> punches = new List<string>();

        public string surName;
        public string firstName;
        //Club number = Card number
        public string cardNumber;
        //This is the descriptive name of the club
        public string clubName;

        public string startTime;
        public string finishTime;

        public string finishCodeNumber;

        //This is the time as read by SIReader program
        public string cardReadingTime;
        //This is the time adapted by 24h.
        public string cardReadingTime24h;
        
        public string readTime;

        /// <summary>
        /// These four hold GetCN-formatted lines set by the matching Set methods; ToString prints
        /// them as Clear, Check, Start and Finish.
        /// </summary>
        public string CL_CN;
        public string CH_CN;
        public string ST_CN;
        public string FI_CN;
        public string noOfPunches;
        public string country;
        public string category;
        
        public int punchAmount;
        public bool si5Card;

        public SPORTidentData()
        {
            // Every string starts as "" rather than null, so later Equals("") checks and
            // concatenations do not fail on a fresh object.
            this.reset();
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

            this.punchingTime.Clear();
            this.punchingDates.Clear();
            this.codeNumbers.Clear();
            this.punches.Clear();
        }
        
        //this method returns emit format to be sent in 1 row
        public string getDataAsEmitBlock()
        {
            // Fixed leading fields, ending with the opening quote of the card number, which is
            // closed on the next append.
            String emitBlock = "\"X\",\"0\",\"0\",\"";
            
            //Add emit card number
            emitBlock += (cardNumber + "\",");
            
            //Add punching Dates
            String aDate;
            // The date part of the stamp comes from the current clock, not from the card; only the
            // time part comes from cardReadingTime24h.
            DateTime nDate = DateTime.Now;
            String aTime = this.cardReadingTime24h;
			
			// clear possible comma to point conversion
			aTime = aTime.Replace(",", ".");
			
            DateTime tTime;
            Utilities.parseTimeFromString(this.cardReadingTime24h, out tTime);
            
            // Day and month are padded to two digits and the year to four, then followed by the
            // time with commas turned into points.
            aDate = String.Format("\"{0:d2}.{1:d2}.{2:d4} {3}\"", nDate.Day, nDate.Month, nDate.Year, aTime);
            // The same date and time stamp is written into two consecutive fields.
            emitBlock += (aDate + "," + aDate + ",");
            
            //Add emit card number
            emitBlock += (cardNumber+",");
            
            //Add two more fields that are not needed
            emitBlock += ("0000,0000,");
            
            emitBlock += ("000,");
            //normally we need to print "00000," here
            emitBlock += ("00000,");
            
            //Add punches and punch diff. time
            String aPunchTime = this.startTime;
            int j = 0;
            // Each pass writes one control as a three-digit code and a five-digit split in seconds
            // since startTime, e.g. code "31" punched at "10:02:05" after start "10:00:00" gives
            // "031,00125,".
            for (int i = 0; ((i != codeNumbers.Count) || (j != punchingTime.Count)); i++, j++)
            {
                aDate = String.Format("{0:d3}", Convert.ToInt32(codeNumbers[i]));
                emitBlock += aDate + ",";
                
                //Calucalte diff. time between the punches in seconds
                String aCurrentPunchTime = punchingTime[j];
                // Convert.ToInt32 rounds the double difference to the nearest whole second.
                aDate = string.Format("{0:d5}",
                    Convert.ToInt32((StrTimeToSeconds(aCurrentPunchTime, 0) -
                    StrTimeToSeconds(aPunchTime, 0))));
                emitBlock += (aDate + ",");
            }
            
            // we must add finish punch manually
            if (finishCodeNumber.Equals("") && !string.IsNullOrWhiteSpace(finishTime))
            {
                finishCodeNumber = "999";
            }
            
            if (!finishCodeNumber.Equals(""))
            {
            	aDate = String.Format("{0:d3}", Convert.ToInt32(finishCodeNumber));
            	//note! because of programme error in si-splitview, we must print 999 instead of 000  
            	if (finishCodeNumber == "999") {
            		   		emitBlock += finishCodeNumber + ",";
            	} else {
            	    		emitBlock += aDate + ",";
            	}
            	
            	//Calucalte diff. time between the punches in seconds
            	String aCurrentPunchTime = finishTime;
            	aDate = string.Format("{0:d5}",
            	                      Convert.ToInt32((StrTimeToSeconds(aCurrentPunchTime, 0) -
            	                                       StrTimeToSeconds(aPunchTime, 0))));
            	emitBlock += (aDate + ",");
            }
            
            emitBlock += ("250,");
            
           	//The diff. time between the card readtime and finish punch
            String temp = this.cardReadingTime;
            // The reading time may carry a fraction after a comma; it is cut off first, so
            // "10:45:30,5" becomes "10:45:30".
            int nIndex = temp.IndexOf(",");
            if (nIndex != -1)
            {
                temp = temp.Substring(0, nIndex);
            }
            aDate = string.Format("{0:d5}",
                                  Convert.ToInt32((StrTimeToSeconds(temp, 0) -
                                                   StrTimeToSeconds(aPunchTime, 0))));
            emitBlock += (aDate);
            
            // Pads the row with empty "000,00000" control slots, from index Count+2 up to 48, then
            // a closing field. For example, 10 codes add 37 slots; 47 to 49 codes add none but
            // still get the closing field, and 50 or more get neither.
            if (codeNumbers.Count < 50)
            {
                for (int i = codeNumbers.Count + 2; i < 49; i++)
                {
                    emitBlock += (",000,00000");
                }
                emitBlock += (",0000000");
            }
            return emitBlock;
        }
        
        /// <summary>
        /// Returns "surname firstname" only when both parts are non-empty; otherwise it returns "".
        /// </summary>
        public string FullName
        {
            get
            {
                string ret = "";
                if (!surName.Equals("") && !firstName.Equals(""))
                {
                    ret = surName + " " + firstName;
                }
                return ret;
            }
        }
        
        /// <summary>
        /// Recursive: takes the segment after the last separator, multiplies it by 60 to the power
        /// nPow, and adds the result for the rest of the string with nPow+1. For example, "1:02:05"
        /// gives 5 + 2·60 + 1·3600 = 3725 seconds.
        /// </summary>
        private Double StrTimeToSeconds(String str, int nPow)
        {
            //Use ':' as a seporator between hours, minuters and seconds if 
            //':' exists in str, else use '.'
            char nSeporator = '.';
            if (str.IndexOf(":") != -1) nSeporator = ':';
            
            str.TrimStart(new char[0]);
            str.TrimEnd(new char[0]);
            // An empty string ends the recursion with 0; an empty input time therefore counts as
            // zero seconds.
            if (str.Equals(""))
                return (Double)(0);
            
            String str2 = str.Substring(str.LastIndexOf(nSeporator) + 1);
            double returning = Convert.ToDouble(str2) * Math.Pow((double)60, (double)nPow);
            
            if (str.LastIndexOf(nSeporator) > -1)
            {
                str = str.Remove(str.LastIndexOf(nSeporator), str.Length - str.LastIndexOf(nSeporator));
            }
            else
            {
                // With no separator left, the whole string was the last segment, so the next call
                // gets "" and returns 0.
                str = "";
            }
            return returning + StrTimeToSeconds(str, nPow + 1);
        }
        /// <summary>
        /// Computes race time as finish minus start and read delay as reading minus finish, then
        /// subtracts both from the 24h reading time. For example, start 01:00:00, finish 01:30:00,
        /// reading 01:35:00 and 24h reading 13:35:00 give 13:00:00. Only hours, minutes and seconds
        /// are returned, so any whole days drop out.
        /// </summary>
        public string get24hStartTime()
        {
            DateTime start;
            DateTime fin;
            DateTime sitimeDateTime;
            
            Utilities.parseTimeFromString(startTime, out start);
            Utilities.parseTimeFromString(finishTime, out fin);
            Utilities.parseTimeFromString(cardReadingTime, out sitimeDateTime);
            
            long orig_racetime = fin.Ticks - start.Ticks;
            long orig_readtime = sitimeDateTime.Ticks - fin.Ticks;
            
            
            DateTime sitimeMicrosDateTime;
            Utilities.parseTimeFromString(cardReadingTime24h, out sitimeMicrosDateTime);
            
            TimeSpan start_time = TimeSpan.FromTicks(sitimeMicrosDateTime.Ticks
            
                                                     - orig_readtime
                                                     - orig_racetime);
            return (string.Format("{0:d2}:{1:d2}:{2:d2}", start_time.Hours, start_time.Minutes, start_time.Seconds));
        }
        
        /// <summary>
        /// All four Set methods store the GetCN formatting of their arguments in the matching
        /// field.
        /// </summary>
        public void SetCL_CN(string code, string day, string time)
        {
            CL_CN = GetCN(code, day, time);
        }
        
        public void SetCH_CN(string code, string day, string time)
        {
            CH_CN = GetCN(code, day, time);
        }
        
        public void SetST_CN(string code, string day, string time)
        {
            ST_CN = GetCN(code, day, time);
        }
        
        public void SetFI_CN(string code, string day, string time)
        {
            FI_CN = GetCN(code, day, time);
        }
        
        public void AddPunch(string code, string day, string time)
        {
            punches.Add(GetCN(code, day, time));
        }
        
        /// <summary>
        /// Null or blank inputs become "". A numeric day 0 to 6 maps to Sun through Sat, and any
        /// other day becomes "". The code is right-aligned in 6 columns and the day in 3, so code
        /// "31", day "2" and time "10:02:05" give "    31 Tue 10:02:05".
        /// </summary>
        private string GetCN(string code, string day, string time)
        {
            if (string.IsNullOrWhiteSpace(code))
            {
                code = "";
            }
            
            if (string.IsNullOrWhiteSpace(time))
            {
                time = "";
            }
            
            if (string.IsNullOrWhiteSpace(day))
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
            return string.Format("{0,6} {1,3} {2}", code, day, time);
        }
        
        /// <summary>
        /// Writes labelled lines in a fixed order, adds a blank line after the punch count, then
        /// lists the punches as "1.", "2." and so on, followed by the personal data.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            
            Append(builder, "Read at", readTime);
            Append(builder, "SI-Card", cardNumber);
            
            Append(builder, "Clear", CL_CN);
            Append(builder, "Check", CH_CN);
            Append(builder, "Start", ST_CN);
            Append(builder, "Finish", FI_CN);
            
            Append(builder, "No. of punches", noOfPunches);
            builder.AppendLine();
            
            int n = 1;
            foreach (string punch in punches)
            {
                Append(builder, n + ".", punch);
                n++;
            }
            
            Append(builder, "Cat", category);
            Append(builder, "First name", firstName);
            Append(builder, "Name", surName);
            Append(builder, "Club", clubName);
            Append(builder, "Country", country);
            
            return builder.ToString();
        }
        
        /// <summary>
        /// The label is right-aligned in 14 columns and followed by ": ". An empty value still ends
        /// the line, so each label keeps its own row.
        /// </summary>
        private void Append(StringBuilder builder, string column1, string column2)
        {
            builder.AppendFormat("{0,14}: ", column1);
            if (string.IsNullOrWhiteSpace(column2))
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
