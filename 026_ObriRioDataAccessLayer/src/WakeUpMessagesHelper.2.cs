/*
 * Builds and parses the pipe-separated payload text of several kinds of wakeup messages. Each
 * Format method joins its arguments with '|' in a fixed order. The matching Get method splits the
 * text and reads each field at the index given by the position constants at the top, so a Format
 * method, its position constants and its Get method must keep the same order. The message type
 * names are separate public constants and never appear inside a payload. Every Get method presets
 * its out values, catches any exception while parsing and returns false, so callers must check the
 * result before trusting the outputs.
 */
using System;

namespace ObriRio.DataAccessLayer
{
    public class WakeUpMessagesHelper
    {
        #region WAKEUP MESSAGE PROPERTIES

        /// <summary>
        /// Indexes for PERSON_ADD payloads, in the order FormatPersonAddMessage writes them: Id,
        /// CategoryId, License, CardNo, LoanCard, LateRegistered, Outsider, Name, Club, BirthYear,
        /// CompNo, StartTime in seconds, SubCategoryId, CourseId.
        /// </summary>
        private static int ADD_POSITION_PERSONID         = 0;
        private static int ADD_POSITION_CATEGORYID = 1;
        private static int ADD_POSITION_LICENSENO	       = 2;
        private static int ADD_POSITION_CARDNO           = 3;
        private static int ADD_POSITION_LOANCARD		   = 4;
        private static int ADD_POSITION_LATEENTRANT	   = 5;
        private static int ADD_POSITION_OUTSIDE          = 6;
        private static int ADD_POSITION_NAME             = 7;
        private static int ADD_POSITION_CLUB             = 8;
        private static int ADD_POSITION_BIRTHYEAR        = 9;
        private static int ADD_POSITION_COMPNO           = 10; 
        private static int ADD_POSITION_STARTTIME        = 11;
        private static int ADD_POSITION_SUBCATID      = 12;
        private static int ADD_POSITION_COURSEID         = 13;

        /// <summary>
        /// Indexes for NEW_RESULT payloads, matching the argument order of FormatNewResultMessage.
        /// </summary>
        private static int RESULT_POSITION_CATEGORYID = 0;
        private static int RESULT_POSITION_SUBCATEGORYID = 1;
        private static int RESULT_POSITION_PERSONID = 2;
        private static int RESULT_POSITION_STARTTIME = 3;
        private static int RESULT_POSITION_UPDATE_PERSONID = 4;
        private static int RESULT_POSITION_UPDATE_PERSON_STARTTIME = 5;

        /// <summary>
        /// Indexes for NEW_TEAM_RESULT payloads, matching FormatNewTeamResultMessage.
        /// </summary>
        private static int TEAM_RESULT_POSITION_CATEGORYID = 0;
        private static int TEAM_RESULT_POSITION_TEAMID = 1;
        private static int TEAM_RESULT_POSITION_TIME = 2;
        private static int TEAM_RESULT_POSITION_CHECKINGSTATUS = 3;

        /// <summary>
        /// Indexes for PERSON_MODIFY payloads, matching FormatPersonModifyMessage; the name and
        /// club sit at 7 and 8, with the start time after them at 9.
        /// </summary>
        private static int MODIFY_POSITION_PERSONID         = 0;
        private static int MODIFY_POSITION_OLD_CARD         = 1;
        private static int MODIFY_POSITION_NEW_CARD	       = 2;
        private static int MODIFY_POSITION_LOAD_CARD	       = 3;       
        private static int MODIFY_POSITION_OUTSIDE          = 4;
        private static int MODIFY_POSITION_NEW_COMPNO       = 5; 
        private static int MODIFY_POSITION_NEW_LICENSE      = 6; 
        private static int MODIFY_POSITION_NEW_NAME         = 7;
        private static int MODIFY_POSITION_NEW_CLUB 	       = 8;
        private static int MODIFY_POSITION_STARTTIME        = 9;

        /// <summary>
        /// Indexes for TEAM_MODIFY payloads, matching FormatTeamModifyMessage; club and country are
        /// the last two fields.
        /// </summary>
        private static int MODIFY_TEAM_POSITION_TEAMID        = 0;
        private static int MODIFY_TEAM_POSITION_CATEGORYID    = 1;
        private static int MODIFY_TEAM_POSITION_COMPNO        = 2;
        private static int MODIFY_TEAM_POSITION_TEAMNO        = 3;
        private static int MODIFY_TEAM_POSITION_CLUB          = 4;
        private static int MODIFY_TEAM_POSITION_COUNTRY       = 5;

        /// <summary>
        /// Indexes for CATEGORY_CHANGE payloads, matching FormatCategoryChangeMessage.
        /// </summary>
        private static int CATEGORY_CHANGE_POSITION_PERSONID    = 0;
        private static int CATEGORY_CHANGE_POSITION_OLDCATID    = 1;
        private static int CATEGORY_CHANGE_POSITION_OLDSUBCATID = 2;
        private static int CATEGORY_CHANGE_POSITION_NEWCATID    = 3;
        private static int CATEGORY_CHANGE_POSITION_NEWSUBCATID = 4;
        private static int CATEGORY_CHANGE_POSITION_NEWCOURSEID = 5;

        /// <summary>
        /// Indexes for NEW_SPLIT_TIME payloads, matching FormatNewSplitTimeMessage.
        /// </summary>
        private static int SPLIT_POSITION_CATEGORY    = 0;
        private static int SPLIT_POSITION_SUBCATEGORY = 1;
        private static int SPLIT_POSITION_PERSONID    = 2;
        private static int SPLIT_POSITION_SPLIT_ORDER = 3;
        private static int SPLIT_POSITION_TIME        = 4;
        
        /// <summary>
        /// Indexes for the start-time-change-for-all payload: the shift in seconds, then the
        /// direction flag.
        /// </summary>
        private static int START_TIME_CHANGE_FOR_ALL_POSITION_SECONDS = 0;
        private static int START_TIME_CHANGE_FOR_ALL_POSITION_FORWARD = 1;
        
        /// <summary>
        /// Indexes for RELAY_CATEGORY_MODIFY payloads; only the category id is numeric, the three
        /// time fields stay text.
        /// </summary>
        private static int RELAY_CATEGORY_MODIFY_CATEGORYID = 0;
        private static int RELAY_CATEGORY_MODIFY_CLOSETIME = 1;
        private static int RELAY_CATEGORY_MODIFY_MASSSTART = 2;
        private static int RELAY_CATEGORY_MODIFY_STARTTIME = 3;
        
        /// <summary>
        /// Indexes for SET_STARTTIME_TO_PERSON payloads, matching
        /// FormatSetStarttimeToPersonMessage.
        /// </summary>
        private static int SET_PERSON_STARTTIME_PERSON_ID = 0;
        private static int SET_PERSON_STARTTIME_STARTTIME = 1;

        #endregion
        #region WAKEUP MESSAGE CONSTANTS

        /// <summary>
        /// Field delimiter for every payload. Text fields such as names, clubs or relay times must
        /// not contain '|': one would add a field and shift every later index, so later numeric
        /// reads fail or pick up the wrong value.
        /// </summary>
        private static char SEPARATOR                         =  '|';

        /// <summary>
        /// Type names only; no Format method puts them into the payload, so they travel beside it,
        /// for example as the wakeupType given to WakeupMessage.CreateMessage.
        /// </summary>
        public static string WAKEUP_MESSAGE_NEW_RESULT                         = "NEW_RESULT";
        public static string WAKEUP_MESSAGE_NEW_TEAM_RESULT                    = "NEW_TEAM_RESULT";
        public static string WAKEUP_MESSAGE_PERSON_MODIFY                      = "PERSON_MODIFY";
        public static string WAKEUP_MESSAGE_TEAM_MODIFY                        = "TEAM_MODIFY";
        public static string WAKEUP_MESSAGE_PERSON_ADD                         = "PERSON_ADD";
        public static string WAKEUP_MESSAGE_CATEGORY_CHANGE                    = "CATEGORY_CHANGE";
        public static string WAKEUP_MESSAGE_STARTTIME_FOR_ALL_COMPETITORS_CHANGED = "STARTTIME_4_ALL_CHANGED";
        public static string WAKEUP_MESSAGE_NEW_SPLIT_TIME                     = "NEW_SPLIT_TIME";
        public static string WAKEUP_MESSAGE_RELAY_CATEGORY_MODIFY              = "RELAY_CATEGORY_MODIFY";
        public static string WAKEUP_MESSAGE_SET_STARTTIME_TO_PERSON            = "SET_STARTTIME_TO_PERSON";

        #endregion

        /// <summary>
        /// Produces "personId|startTime"; for example 12 and 3600 give "12|3600", which
        /// GetPersonStartTime reads back.
        /// </summary>
        public static string FormatSetStarttimeToPersonMessage(int personId, int startTime)
        {
            return String.Format("{1}{0}{2}",
                 SEPARATOR,                 //0
                 personId,           //1
                 startTime);        //2
        }
        
        public static string FormatNewSplitTimeMessage(
                 int categoryId,  //0
                 int subCategoryId,  //1
                 int personId,      //2
                 int splitOrder,   //3
                 int time)        //4
        {
            // Example: categoryId 1, subCategoryId 0, personId 45, splitOrder 2, time 600 give
            // "1|0|45|2|600".
            return String.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}",
                SEPARATOR,          //0
                categoryId,  //1
                subCategoryId,  //2
                personId,           //3
                splitOrder,      //4
                time);              //5
        }

        public static string FormatCategoryChangeMessage(
            int personId,              //0
            int oldCatId,     //1
            int oldSubCatId,  //2
            int newCatId,     //3
            int newSubCatId,  //4
            int newCourseId)            //5
        {
            // Produces six fields; GetCategoryChangeData reads them back in the same order, with
            // personId first.
            return String.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}",
            SEPARATOR,              //0
            personId,               //1
            oldCatId,      //2
            oldSubCatId,   //3
            newCatId,      //4
            newSubCatId,   //5
            newCourseId);               //6
        }

        ///////////////////
        // PERSON ADD

        public static string FormatPersonAddMessage(Person p)
        {
            // The two flags are written as 1 or 0 through Convert.ToInt32, which GetPersonAddData
            // turns back into booleans with a greater-than-zero test. The start time is sent as
            // whole seconds, rounded to the nearest integer by Convert.ToInt32, so 90.4 s travels
            // as 90. StartTime must have a value here, or reading .Value throws before any text is
            // built. Name and Club are copied verbatim, so a '|' in either shifts the eleven
            // fields after them.
            return String.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}{0}{8}{0}{9}{0}{10}{0}{11}{0}{12}{0}{13}{0}{14}",
                 SEPARATOR,                 //0
                 p.Id,              //1
                 p.CategoryId,   //2
                 p.License,         //3
                 p.CardNo,          //4
                 Convert.ToInt32(p.LoanCard),      //5
                 Convert.ToInt32(p.LateRegistered), //6
                 p.Outsider,          //7
                 p.Name,            //8
                 p.Club,            //9
                 p.BirthYear,       //10
                 p.CompNo,          //11
                 Convert.ToInt32(p.StartTime.Value.TotalSeconds),    //12
                 p.SubCategoryId,      //13
                 p.CourseId);         //14
        }      

        ///////////////////
        // NEW RESULT

        public static string FormatNewResultMessage(
            int categoryId,                  //0
            int subCategoryId,                  //1
            int personId,                      //2
            int startTime,                   //3
            int updatePersonId,               //4
            int updatePersonStartTime)      //5
        {
            // Produces six integer fields in argument order; GetNewResultsData reads them back.
            return String.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}",
             SEPARATOR,                         //0
             categoryId,                  //1
             subCategoryId,                  //2
             personId,                      //3
             startTime,                   //4
             updatePersonId,               //5
             updatePersonStartTime);        //6
        }

        public static string FormatNewTeamResultMessage(
            int categoryId,                  //0
            int teamId,                   //1
            int newTime,               //2
            int newCheckingStatus)             //3
        {
            // Produces "categoryId|teamId|newTime|newCheckingStatus"; GetNewTeamResultsData reads
            // them back.
            return String.Format("{1}{0}{2}{0}{3}{0}{4}",
                 SEPARATOR,                         //0
                 categoryId,                  //1
                 teamId,                   //2
                 newTime,               //3
                 newCheckingStatus);             //4
        }

        //////////////////
        // PERSON MODIFY
        public static string FormatPersonModifyMessage(int personId, int oldCardNo, int newCardNo,
            int loanCard, int outside, int newCompNo, int newLicense, string newName, string newClub, 
            int startTimeInSeconds)
        {
            // loanCard travels as an integer, but GetPersonModifyData treats only exactly 1 as
            // true, so callers should send 1 or 0. The name and club are raw text ahead of the
            // final start time field.
            return String.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}{0}{8}{0}{9}{0}{10}",
                SEPARATOR,                      //0
                personId,                //1
                oldCardNo,              //2
                newCardNo,           //3
                loanCard,        //4
                outside,            //5
                newCompNo,        //6
                newLicense,          //7
                newName,           //8
                newClub,            //9
                startTimeInSeconds);         //10
        }

        public static string FormatTeamModifyMessage(int teamId, int categoryId, int newCompno, int newTeamno,
             string newClubName, string newCountry)
        {
            // Produces six fields; the club name and country are raw text and come last, so
            // GetTeamModifyData reads them as plain strings.
            return String.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}",
                SEPARATOR,                      //0
                teamId,                //1
                categoryId,              //2
                newCompno,           //3
                newTeamno,        //4
                newClubName,            //5
                newCountry        //6
                );
        }

        /////////////////////
        // STARTTIME CHANGE FOR ALL

        public static string FormatStarttimeChangeForAllMessage(int changedSeconds, int forward)
        {
            // forward is sent as an integer; GetStarttimeChangeForAllData treats any value above
            // zero as true.
            return String.Format("{1}{0}{2}",
                 SEPARATOR,                     //0
                changedSeconds,                   //1            
                forward);                  //2
        }

        /////////////////////
        // RELAY CATEGORY MODIFY

        public static string FormatRelayCategoryModified(int categoryId, string closeTime, string massStart, 
            string firstStartTime)
        {
            // The three time arguments are copied as text and come back unparsed from
            // GetRelayCategoryModifyData.
            return String.Format("{1}{0}{2}{0}{3}{0}{4}",
                 SEPARATOR,                     //0
                categoryId,                   //1            
                closeTime,
                massStart,
                firstStartTime);
        }

        /////////////////////
        // PARAMETRS EXTRACT
        // SP

        public static bool GetPersonStartTime(string message, out int personId, 
             out int startTime)
        {
            // Out parameters must be assigned before any return, including the catch path; on
            // failure the caller sees 0 for any field not yet parsed.
            personId = 0;
            startTime = 0;
            try
            {
                // Extra trailing fields are ignored; too few fields throw IndexOutOfRangeException
                // and non-numeric text throws FormatException, and both end in the catch below.
                string[] parms = message.Split(SEPARATOR);

                personId = Convert.ToInt32(parms[SET_PERSON_STARTTIME_PERSON_ID]);
                // If this second read fails, personId already holds its parsed value even though
                // the method returns false.
                startTime = Convert.ToInt32(parms[SET_PERSON_STARTTIME_STARTTIME]); 
                return true;
            }
            catch
            {
                // Covers a null message, missing fields, non-numeric text and values outside the
                // Int32 range alike; the cause is not reported.
                return false;
            }
        }
        
        public static bool GetStarttimeChangeForAllData(string message, out int changedSeconds, 
            out bool forward)
        {
            changedSeconds = 0;
            // The direction starts as false, so a failed parse leaves it false.
            forward = false;
            try
            {
                string[] parms = message.Split(SEPARATOR);

                changedSeconds = Convert.ToInt32(parms[START_TIME_CHANGE_FOR_ALL_POSITION_SECONDS]);  
                string forwardValue = parms[START_TIME_CHANGE_FOR_ALL_POSITION_FORWARD];
                int forwardNumber;
                // Numeric text decides by sign: "1" gives true, "0" or "-5" give false.
                if (Int32.TryParse(forwardValue, out forwardNumber))
                    forward = forwardNumber > 0;
                else
                    forward = Convert.ToBoolean(forwardValue);
                return true;
            }
            catch
            {                
                return false;               
            }
        }

        public static bool GetCategoryChangeData(string message, out int personId, out int oldCatId,  out int oldSubCatId,
            out int newCatId, out int newSubCatId, out int newCourseId)
        {
            // Each output starts at -1, so after a failure the fields the parse did not reach
            // still read -1, while earlier ones keep their parsed values.
            personId = -1;
            oldCatId = -1; 
            oldSubCatId = -1;
            newCatId = -1; 
            newSubCatId = -1; 
            newCourseId = -1;
            try
            {
                string[] parms = message.Split(SEPARATOR);

                // Reads the six fields in the same order FormatCategoryChangeMessage writes them.
                personId = Convert.ToInt32(parms[CATEGORY_CHANGE_POSITION_PERSONID]);
                oldCatId = Convert.ToInt32(parms[CATEGORY_CHANGE_POSITION_OLDCATID]); ;
                oldSubCatId = Convert.ToInt32(parms[CATEGORY_CHANGE_POSITION_OLDSUBCATID]);
                newCatId = Convert.ToInt32(parms[CATEGORY_CHANGE_POSITION_NEWCATID]); ;
                newSubCatId = Convert.ToInt32(parms[CATEGORY_CHANGE_POSITION_NEWSUBCATID]); 
                newCourseId = Convert.ToInt32(parms[CATEGORY_CHANGE_POSITION_NEWCOURSEID]);

                return true;
            }
            catch
            {
                return false;
            }
        }

        // TEAM RESULTS
        public static bool GetNewTeamResultsData(string message, 
            out int categoryId, 
            out int teamId, 
            out int newTime, 
            out int newCheckingStatus)
        {
            // Same -1 preset as the other parsers, so on failure the unread fields stay -1.
            categoryId = -1;
            teamId = -1;
            newTime = -1;
            newCheckingStatus = -1;

            try
            {
                // The message needs at least four fields; the checking status is converted to an
                // int but not range-checked.
                string[] parms = message.Split(SEPARATOR);

                categoryId = Convert.ToInt32(parms[TEAM_RESULT_POSITION_CATEGORYID]);
                teamId = Convert.ToInt32(parms[TEAM_RESULT_POSITION_TEAMID]);
                newTime = Convert.ToInt32(parms[TEAM_RESULT_POSITION_TIME]);
                newCheckingStatus = Convert.ToInt32(parms[TEAM_RESULT_POSITION_CHECKINGSTATUS]);

                return true;
            }
            catch
            {
                return false;
            }
        }

        // NEW RESULT
        public static bool GetNewResultsData(string message,
            out int categoryId,
            out int subCategoryId,
            out int personId,
            out int startTime,
            out int updatePersonId,
            out int updatePersonStartTime)
        {
            // Outputs start at -1; the parse fills them in order and stops at the first field that
            // fails.
            categoryId = -1;
            subCategoryId = -1;
            personId = -1;
            startTime = -1;
            updatePersonId = -1;
            updatePersonStartTime = -1;
            try
            {
                string[] parms = message.Split(SEPARATOR);

                // The six reads follow the order of FormatNewResultMessage: category, subcategory,
                // person, start time, then the second person and their start time.
                categoryId = Convert.ToInt32(parms[RESULT_POSITION_CATEGORYID]);
                subCategoryId = Convert.ToInt32(parms[RESULT_POSITION_SUBCATEGORYID]);;
                personId = Convert.ToInt32(parms[RESULT_POSITION_PERSONID]);;
                startTime = Convert.ToInt32(parms[RESULT_POSITION_STARTTIME]);;
                updatePersonId = Convert.ToInt32(parms[RESULT_POSITION_UPDATE_PERSONID]);;
                updatePersonStartTime = Convert.ToInt32(parms[RESULT_POSITION_UPDATE_PERSON_STARTTIME]);;

                return true;
            }
            catch
            {
                return false;
            }
        }

         public static bool GetPersonAddData(string message, out Person newPerson)
        {
            // The Person is created before the try so the out parameter is assigned even on
            // failure; callers then get a partly filled object and must rely on the false result.
            newPerson = new Person(Database.CurrentCompetitionDay);
            try
            {
                string[] parms = message.Split(SEPARATOR);

                newPerson.Id = Convert.ToInt32(parms[ADD_POSITION_PERSONID]);
                newPerson.CategoryId = Convert.ToInt32(parms[ADD_POSITION_CATEGORYID]);
                newPerson.License = Convert.ToInt32(parms[ADD_POSITION_LICENSENO]);
                newPerson.CardNo = Convert.ToInt32(parms[ADD_POSITION_CARDNO]);
                // Any positive number gives true, so "1" or "2" mean a loan card and "0" or "-1"
                // do not.
                if (Convert.ToInt32(parms[ADD_POSITION_LOANCARD])>0)
                {
                    newPerson.LoanCard = true;
                }
                else
                {
                    newPerson.LoanCard = false;
                }
                // Same greater-than-zero rule as the loan card flag.
                if (Convert.ToInt32(parms[ADD_POSITION_LATEENTRANT])>0)
                {
                    newPerson.LateRegistered = true;
                }
                else
                {
                    newPerson.LateRegistered = false;
                }
                newPerson.Outsider = Convert.ToInt32(parms[ADD_POSITION_OUTSIDE]);
                // Name and Club are taken as raw text with no conversion, so an empty field gives
                // an empty string.
                newPerson.Name = parms[ADD_POSITION_NAME];
                newPerson.Club = parms[ADD_POSITION_CLUB];
                newPerson.BirthYear = Convert.ToInt32(parms[ADD_POSITION_BIRTHYEAR]);
                newPerson.CompNo = Convert.ToInt32(parms[ADD_POSITION_COMPNO]);
                // The payload holds whole seconds; "3600" becomes a one-hour TimeSpan, matching
                // how FormatPersonAddMessage wrote TotalSeconds.
                newPerson.StartTime = TimeSpan.FromSeconds(
                    (double) Convert.ToInt32(
                    parms[ADD_POSITION_STARTTIME]));
                newPerson.SubCategoryId = Convert.ToInt32(parms[ADD_POSITION_SUBCATID]);
                
                // CourseId is the last field read, at index 13, so the message needs at least
                // fourteen fields.
                newPerson.CourseId = Convert.ToInt32(parms[ADD_POSITION_COURSEID]);
                return true;
            }
            catch
            {
                return false;
            }
        }
      
        public static bool GetTeamModifyData(string message, out int teamId, out int categoryId, out int compNo, 
            out int teamNo,  out string clubName, out string country)
        {
            // The strings start as empty text, not null, so on failure the caller never gets a
            // null club or country.
            teamId = -1; 
            categoryId = -1; 
            compNo = -1; 
            teamNo = -1; 
            clubName = ""; 
            country = "";
            try
            {
                string[] parms = message.Split(SEPARATOR);

                
                teamId = Convert.ToInt32(parms[MODIFY_TEAM_POSITION_TEAMID]);
                categoryId = Convert.ToInt32(parms[MODIFY_TEAM_POSITION_CATEGORYID]);
                compNo = Convert.ToInt32(parms[MODIFY_TEAM_POSITION_COMPNO]);
                teamNo = Convert.ToInt32(parms[MODIFY_TEAM_POSITION_TEAMNO]);
                // Club and country are taken verbatim; only the first four fields must be numeric.
                clubName = parms[MODIFY_TEAM_POSITION_CLUB];
                country = parms[MODIFY_TEAM_POSITION_COUNTRY];

                return true;
            }
            catch
            {
                return false;
            }
        }
        public static bool GetPersonModifyData(string message, out int personId, out int oldCardNo, 
            out int newCardNo, out bool loanCard,  out int outsider, 
            out int newCompNo, out int newLicense, 
            out string newName, out string newClub,
            out int startTimeInSeconds)
        {
            // outsider starts at 0 rather than -1, unlike the other numeric outputs.
            personId = -1;  
            oldCardNo = -1; 
            newCardNo = -1; 
            loanCard = false; 
            outsider = 0;
            newCompNo = -1; 
            newLicense = -1; 
            newName = ""; 
            newClub = ""; 
            startTimeInSeconds = -1;            
            try
            {
                string[] parms = message.Split(SEPARATOR);


                personId = Convert.ToInt32(parms[MODIFY_POSITION_PERSONID]);
                oldCardNo = Convert.ToInt32(parms[MODIFY_POSITION_OLD_CARD]);
                newCardNo = Convert.ToInt32(parms[MODIFY_POSITION_NEW_CARD]);

                // Only exactly 1 counts as a loan card here; "2" gives false, unlike the
                // greater-than-zero test in GetPersonAddData.
                if (Convert.ToInt32(parms[MODIFY_POSITION_LOAD_CARD]) == 1)
                {
                    loanCard = true;
                }
                else
                {
                    loanCard = false;
                }

                // The outsider value stays an integer and is passed through unchanged.
                outsider = Convert.ToInt32(parms[MODIFY_POSITION_OUTSIDE]);

                newCompNo = Convert.ToInt32(parms[MODIFY_POSITION_NEW_COMPNO]);
                newLicense = Convert.ToInt32(parms[MODIFY_POSITION_NEW_LICENSE]);
                newName = parms[MODIFY_POSITION_NEW_NAME];
                newClub = parms[MODIFY_POSITION_NEW_CLUB];
                // The start time stays as an integer count of seconds; no TimeSpan is built here,
                // unlike in GetPersonAddData.
                startTimeInSeconds = Convert.ToInt32(parms[MODIFY_POSITION_STARTTIME]);
                return true;
            }
            catch
            {
                // Something wrong with wakeup message...
                return false;
            }
        }
        
        public static bool GetNewSplitTimeData(string message, 
             out int categoryId, 
             out int subCategoryId, 
             out int personId,      
             out int splitOrder,   
             out int time)        
        {
            // All five outputs start at -1, so a failed parse leaves the unread ones at -1.
            categoryId = -1;
            subCategoryId = -1;
            personId = -1;
            splitOrder = -1;
            time = -1;

            try
            {
                string[] parms = message.Split(SEPARATOR);

                // Reads follow FormatNewSplitTimeMessage: category, subcategory, person, split
                // order, then time.
                categoryId = Convert.ToInt32(parms[SPLIT_POSITION_CATEGORY]); 
                subCategoryId = Convert.ToInt32(parms[SPLIT_POSITION_SUBCATEGORY]); 
                personId = Convert.ToInt32(parms[SPLIT_POSITION_PERSONID]); 
                splitOrder = Convert.ToInt32(parms[SPLIT_POSITION_SPLIT_ORDER]); 
                time = Convert.ToInt32(parms[SPLIT_POSITION_TIME]); 

                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool GetRelayCategoryModifyData(string message, out int categoryId, out string closingTime, 
            out string massStartTime, out string firstStartTime)
        {
            // The three time strings start empty so they are never null on return.
            categoryId = -1;
            closingTime = "";
            massStartTime = "";
            firstStartTime = "";

            try
            {
                string[] parms = message.Split(SEPARATOR);

                // Only the category id is converted, so this parse fails only on a missing field
                // or a non-numeric id; the time strings are returned as they were sent.
                categoryId = Convert.ToInt32(parms[RELAY_CATEGORY_MODIFY_CATEGORYID]);
                closingTime = parms[RELAY_CATEGORY_MODIFY_CLOSETIME];
                massStartTime = parms[RELAY_CATEGORY_MODIFY_MASSSTART];
                firstStartTime = parms[RELAY_CATEGORY_MODIFY_STARTTIME];
                
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
