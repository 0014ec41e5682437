/*
 * Builds and parses the pipe-separated text bodies of wakeup messages, and defines two companions:
 * a serializable WakeupMessage record that pairs a type name with such a body, and a lookup of
 * which person belongs to which relay team and leg. Each message type has a Format method that
 * writes values through string.Format, with the separator at placeholder 0 between the fields, and
 * a matching Get method that splits on the separator and reads fields by the zero-based position
 * constants. WakeupMessage.CreateMessage pairs one of the type strings with a formatted body.
 * Parsers return false instead of throwing when a field is missing or not a number.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObriRio.DataAccessLayer
{
	public class WakeUpMessagesHelper
	{
		#region Wakeup message positions
		/// <summary>
		/// Zero-based indexes into the array that message.Split returns, one group per message
		/// type. Each group must list its fields in the same order as its Format method writes
		/// them, or parsing reads the wrong values without any error.
		/// </summary>
		static int ADD_POSITION_PERSONID = 0;
		static int ADD_POSITION_CATEGORYID = 1;
		static int ADD_POSITION_LICENSENO = 2;
		static int ADD_POSITION_CARDNO = 3;
		static int ADD_POSITION_LOANCARD = 4;
		static int ADD_POSITION_LATEENTRANT = 5;
		static int ADD_POSITION_OUTSIDE = 6;
		static int ADD_POSITION_NAME = 7;
		static int ADD_POSITION_CLUB = 8;
		static int ADD_POSITION_BIRTHYEAR = 9;
		static int ADD_POSITION_COMPNO = 10;
		static int ADD_POSITION_STARTTIME = 11;
		static int ADD_POSITION_SUBCATID = 12;
		static int ADD_POSITION_COURSEID = 13;

		/// <summary>
		/// Used by GetNewResultsData; the last four entries carry a separate start-time update and
		/// card update, each as a person id followed by its value.
		/// </summary>
		static int RESULT_POSITION_CATEGORYID = 0;
		static int RESULT_POSITION_SUBCATEGORYID = 1;
		static int RESULT_POSITION_PERSONID = 2;
		static int RESULT_POSITION_STARTTIME = 3;
		static int RESULT_POSITION_NEW_CARD_NUMBER = 4;
		static int RESULT_POSITION_UPDATE_STARTTIME_PERSONID = 5;
		static int RESULT_POSITION_UPDATE_STARTTIME = 6;
		static int RESULT_POSITION_UPDATE_CARD_PERSONID = 7;
		static int RESULT_POSITION_UPDATE_CARD = 8;

		/// <summary>
		/// Team results carry only four integer fields, and the category id comes first.
		/// </summary>
		static int TEAM_RESULT_POSITION_CATEGORYID = 0;
		static int TEAM_RESULT_POSITION_TEAMID = 1;
		static int TEAM_RESULT_POSITION_TIME = 2;
		static int TEAM_RESULT_POSITION_CHECKINGSTATUS = 3;

		static int MODIFY_POSITION_PERSONID = 0;
		static int MODIFY_POSITION_OLD_CARD = 1;
		static int MODIFY_POSITION_NEW_CARD = 2;
		static int MODIFY_POSITION_LOAD_CARD = 3;
		static int MODIFY_POSITION_OUTSIDE = 4;
		static int MODIFY_POSITION_NEW_COMPNO = 5;
		static int MODIFY_POSITION_NEW_LICENSE = 6;
		static int MODIFY_POSITION_NEW_NAME = 7;
		static int MODIFY_POSITION_NEW_CLUB = 8;
		static int MODIFY_POSITION_STARTTIME = 9;

		/// <summary>
		/// Club and country (positions 4 and 5) are text fields, while the first four are integers.
		/// </summary>
		static int MODIFY_TEAM_POSITION_TEAMID = 0;
		static int MODIFY_TEAM_POSITION_CATEGORYID = 1;
		static int MODIFY_TEAM_POSITION_COMPNO = 2;
		static int MODIFY_TEAM_POSITION_TEAMNO = 3;
		static int MODIFY_TEAM_POSITION_CLUB = 4;
		static int MODIFY_TEAM_POSITION_COUNTRY = 5;

		static int CATEGORY_CHANGE_POSITION_PERSONID = 0;
		static int CATEGORY_CHANGE_POSITION_OLDCATID = 1;
		static int CATEGORY_CHANGE_POSITION_OLDSUBCATID = 2;
		static int CATEGORY_CHANGE_POSITION_NEWCATID = 3;
		static int CATEGORY_CHANGE_POSITION_NEWSUBCATID = 4;
		static int CATEGORY_CHANGE_POSITION_NEWCOURSEID = 5;

		static int SPLIT_POSITION_CATEGORY = 0;
		static int SPLIT_POSITION_SUBCATEGORY = 1;
		static int SPLIT_POSITION_PERSONID = 2;
		static int SPLIT_POSITION_SPLIT_ORDER = 3;
		static int SPLIT_POSITION_TIME = 4;
		static int SPLIT_POSITION_CONTROLPOINTID = 5;

		/// <summary>
		/// The forward field travels as an integer; the parser treats any value above 0 as forward.
		/// </summary>
		static int START_TIME_CHANGE_FOR_ALL_POSITION_SECONDS = 0;
		static int START_TIME_CHANGE_FOR_ALL_POSITION_FORWARD = 1;

		/// <summary>
		/// Positions 1 to 3 hold time values kept as text and are never converted to numbers.
		/// </summary>
		static int RELAY_CATEGORY_MODIFY_CATEGORYID = 0;
		static int RELAY_CATEGORY_MODIFY_CLOSETIME = 1;
		static int RELAY_CATEGORY_MODIFY_MASSSTART = 2;
		static int RELAY_CATEGORY_MODIFY_STARTTIME = 3;

		static int SET_PERSON_STARTTIME_PERSON_ID = 0;
		static int SET_PERSON_STARTTIME_STARTTIME = 1;

		/// <summary>
		/// A leg switch names two persons, each followed by a leg number, after the category id.
		/// </summary>
		static int LEG_SWITCH_CATEGORYID = 0;
		static int LEG_SWITCH_FROM_PERSON_ID = 1;
		static int LEG_SWITCH_FROM_LEG = 2;
		static int LEG_SWITCH_TO_PERSON_ID = 3;
		static int LEG_SWITCH_TO_LEG = 4;

		/// <summary>
		/// Only the first two fields have positions. Every field from index 2 on is a punch code,
		/// so the message length grows with the number of codes.
		/// </summary>
		static int CONTROLPOINT_MODIFY_CONTROLPOINTID = 0;
		static int CONTROLPOINT_MODIFY_CONTROLCODE = 1;
		/// <summary>
		/// Field delimiter for every message. No escaping is done, so a text field such as a name
		/// or club containing '|' splits into extra fields and shifts every later position.
		/// </summary>
		static char SEPARATOR = '|';
		#endregion
		#region message types
		/// <summary>
		/// Type names stored in WakeupMessage.WakeupType. The body carries no type of its own, so
		/// the type decides which Get method can read it.
		/// </summary>
		public static string WAKEUP_MESSAGE_NEW_RESULT = "NEW_RESULT";
		public static string WAKEUP_MESSAGE_NEW_TEAM_RESULT = "NEW_TEAM_RESULT";
		public static string WAKEUP_MESSAGE_PERSON_MODIFY = "PERSON_MODIFY";
		public static string WAKEUP_MESSAGE_TEAM_MODIFY = "TEAM_MODIFY";
		public static string WAKEUP_MESSAGE_PERSON_ADD = "PERSON_ADD";
		public static string WAKEUP_MESSAGE_CATEGORY_CHANGE = "CATEGORY_CHANGE";
		public static string WAKEUP_MESSAGE_STARTTIME_FOR_ALL_COMPETITORS_CHANGED = "STARTTIME_4_ALL_CHANGED";
		public static string WAKEUP_MESSAGE_NEW_SPLIT_TIME = "NEW_SPLIT_TIME";
		public static string WAKEUP_MESSAGE_RELAY_CATEGORY_MODIFY = "RELAY_CATEGORY_MODIFY";
		public static string WAKEUP_MESSAGE_SET_STARTTIME_TO_PERSON = "SET_STARTTIME_TO_PERSON";
		public static string WAKEUP_MESSAGE_LEG_SWITCH = "LEG_SWITCH";
		public static string WAKEUP_MESSAGE_CONTROLPOINT_MODIFY = "CONTROLPOINT_MODIFY";
		#endregion

		/// <summary>
		/// Writes 'personId|startTime'; for example (12, 3600) gives '12|3600', which
		/// GetPersonStartTime reads back as 12 and 3600.
		/// </summary>
		public static string FormatSetStarttimeToPersonMessage(int personId, int startTime)
		{
			return string.Format("{1}{0}{2}", SEPARATOR, personId, startTime);
		}

		/// <summary>
		/// Writes six integers in SPLIT_POSITION order; for example (2, 0, 15, 3, 754, 40) gives
		/// '2|0|15|3|754|40'.
		/// </summary>
		public static string FormatNewSplitTimeMessage(int categoryId, int subCategoryId, int personId, int splitOrder, int time, int controlpointId)
		{
			return string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}", SEPARATOR, categoryId, subCategoryId, personId, splitOrder, time, controlpointId);
		}

		/// <summary>
		/// Both the old and the new category and subcategory are sent, followed by the new course
		/// id.
		/// </summary>
		public static string FormatCategoryChangeMessage(int personId, int oldCatId, int oldSubCatId, int newCatId, int newSubCatId, int newCourseId)
		{
			return string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}", SEPARATOR, personId, oldCatId, oldSubCatId, newCatId, newSubCatId, newCourseId);
		}

		#region Wakeup message formatters
		/// <summary>
		/// Booleans are written as 0 or 1 through Convert.ToInt32, and the start time as whole
		/// seconds rounded to the nearest second, so 3600.6 becomes 3601. p.StartTime must have a
		/// value because .Value is read directly.
		/// </summary>
		public static string FormatPersonAddMessage(Person p)
		{
			return string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}{0}{8}{0}{9}{0}{10}{0}{11}{0}{12}{0}{13}{0}{14}",
				SEPARATOR, p.Id, p.CategoryId, p.License, p.CardNo, Convert.ToInt32(p.LoanCard), Convert.ToInt32(p.LateRegistered), 
				p.Outsider, p.Name, p.Club, p.BirthYear, p.CompNo, Convert.ToInt32(p.StartTime.Value.TotalSeconds), 
				p.SubCategoryId, p.CourseId);
		}
		/// <summary>
		/// Nine integer fields in RESULT_POSITION order. The caller must supply every one,
		/// including both update pairs, because the parser fails if any field is missing.
		/// </summary>
		public static string FormatNewResultMessage(int categoryId, int subCategoryId, int personId, int startTime, int newCardNumber, int updateStartTimePersonId, int updateStartTime, int updateCardPersonId, int updateCard)
		{
			return string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}{0}{8}{0}{9}",
				SEPARATOR, categoryId, subCategoryId, personId, startTime, newCardNumber, updateStartTimePersonId, updateStartTime, updateCardPersonId, updateCard);
		}
		/// <summary>
		/// Example: (3, 21, 5400, 1) gives '3|21|5400|1'.
		/// </summary>
		public static string FormatNewTeamResultMessage(int categoryId, int teamId, int newTime, int newCheckingStatus)
		{
			return string.Format("{1}{0}{2}{0}{3}{0}{4}",
				SEPARATOR, categoryId, teamId, newTime, newCheckingStatus);
		}
		/// <summary>
		/// loanCard is written as the integer given. GetPersonModifyData counts only exactly 1 as a
		/// loan card, so a value of 2 would be read back as no loan card.
		/// </summary>
		public static string FormatPersonModifyMessage(int personId, int oldCardNo, int newCardNo, int loanCard, int outside, 
			int newCompNo, int newLicense, string newName, string newClub, int startTimeInSeconds)
		{
			return string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}{0}{8}{0}{9}{0}{10}",
				SEPARATOR, personId, oldCardNo, newCardNo, loanCard, outside, newCompNo, newLicense, newName, newClub, startTimeInSeconds);
		}
		/// <summary>
		/// Club name and country are inserted as raw text after the four numbers.
		/// </summary>
		public static string FormatTeamModifyMessage(int teamId, int categoryId, int newCompno, int newTeamno, string newClubName, string newCountry)
		{
			return string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}",
				SEPARATOR, teamId, categoryId, newCompno, newTeamno, newClubName, newCountry);
		}
		/// <summary>
		/// forward is sent as an integer, and the parser reads any value above 0 as forward; for
		/// example (600, 1) gives '600|1'.
		/// </summary>
		public static string FormatStarttimeChangeForAllMessage(int changedSeconds, int forward)
		{
			return string.Format("{1}{0}{2}", SEPARATOR, changedSeconds, forward);
		}

		/// <summary>
		/// The three time values pass through as strings without parsing, and
		/// GetRelayCategoryModifyData returns them the same way, so sender and receiver must agree
		/// on their text format.
		/// </summary>
		public static string FormatRelayCategoryModified(int categoryId, string closeTime, string massStart, string firstStartTime)
		{
			return string.Format("{1}{0}{2}{0}{3}{0}{4}", SEPARATOR, categoryId, closeTime, massStart, firstStartTime);
		}

		public static string FormatLegSwitch(int categoryId, int fromPersonId, int fromLegNo, int toPersonId, int toLegNo)
		{
			return string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}", SEPARATOR, categoryId, fromPersonId, fromLegNo, toPersonId, toLegNo);
		}

		/// <summary>
		/// Writes the id, then the code, then each punch code as its own field; for example (7,
		/// "31", [31, 131]) gives '7|31|31|131'.
		/// </summary>
		public static string FormatControlpointModified(int controlpointId, string controlCode, List<int> newPunchCodes)
		{
			return string.Format("{1}{0}{2}{0}{3}", SEPARATOR, controlpointId, controlCode, string.Join(SEPARATOR.ToString(), newPunchCodes));
		}

		#endregion

		#region  Message parsing functions.
		/// <summary>
		/// Every parser below follows this pattern. Out values get defaults first, then fields are
		/// read in position order. A missing field (IndexOutOfRangeException), text that is not a
		/// number (FormatException) or a null message is caught and gives false, and outs read
		/// before the failure keep their parsed values. Fields after the last position are ignored.
		/// </summary>
		public static bool GetPersonStartTime(string message, out int personId, out int startTime)
		{
			personId = 0;
			startTime = 0;
			try
			{
				string[] parameters = message.Split(new char[] { SEPARATOR });
				personId = Convert.ToInt32(parameters[SET_PERSON_STARTTIME_PERSON_ID]);
				startTime = Convert.ToInt32(parameters[SET_PERSON_STARTTIME_STARTTIME]);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Example: '600|1' gives 600 seconds with forward true, and '600|0' gives forward false.
		/// </summary>
		public static bool GetStarttimeChangeForAllData(string message, out int changedSeconds, out bool forward)
		{
			changedSeconds = 0;
			forward = false;
			try
			{
				string[] parameters = message.Split(new char[] { SEPARATOR });
				changedSeconds = Convert.ToInt32(parameters[START_TIME_CHANGE_FOR_ALL_POSITION_SECONDS]);
				forward = Convert.ToInt32(parameters[START_TIME_CHANGE_FOR_ALL_POSITION_FORWARD]) > 0;
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Example: '5|2|0|3|0|8' gives person 5 moving from category 2, subcategory 0 to category
		/// 3, subcategory 0, on course 8. Outs not reached before a failure stay -1.
		/// </summary>
		public static bool GetCategoryChangeData(string message, out int personId, out int oldCatId, out int oldSubCatId, out int newCatId, out int newSubCatId, out int newCourseId)
		{
			personId = -1;
			oldCatId = -1;
			oldSubCatId = -1;
			newCatId = -1;
			newSubCatId = -1;
			newCourseId = -1;
			
			try
			{
				string[] parameters = message.Split(new char[] { SEPARATOR });
				personId = Convert.ToInt32(parameters[CATEGORY_CHANGE_POSITION_PERSONID]);
				oldCatId = Convert.ToInt32(parameters[CATEGORY_CHANGE_POSITION_OLDCATID]);
				oldSubCatId = Convert.ToInt32(parameters[CATEGORY_CHANGE_POSITION_OLDSUBCATID]);
				newCatId = Convert.ToInt32(parameters[CATEGORY_CHANGE_POSITION_NEWCATID]);
				newSubCatId = Convert.ToInt32(parameters[CATEGORY_CHANGE_POSITION_NEWSUBCATID]);
				newCourseId = Convert.ToInt32(parameters[CATEGORY_CHANGE_POSITION_NEWCOURSEID]);
				return true;
			}
			catch
			{
				return false;
			}

		}


		/// <summary>
		/// Example: '3|21|5400|1' gives category 3, team 21, time 5400 and checking status 1.
		/// </summary>
		public static bool GetNewTeamResultsData(string message, out int categoryId, out int teamId, out int newTime, out int newCheckingStatus)
		{
			categoryId = -1;
			teamId = -1;
			newTime = -1;
			newCheckingStatus = -1;
			try
			{
				string[] parameters = message.Split(new char[] { SEPARATOR });
				categoryId = Convert.ToInt32(parameters[TEAM_RESULT_POSITION_CATEGORYID]);
				teamId = Convert.ToInt32(parameters[TEAM_RESULT_POSITION_TEAMID]);
				newTime = Convert.ToInt32(parameters[TEAM_RESULT_POSITION_TIME]);
				newCheckingStatus = Convert.ToInt32(parameters[TEAM_RESULT_POSITION_CHECKINGSTATUS]);
				return true;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// All nine fields are required; a message cut short after the first five fields returns
		/// false, although the first five outs already hold their parsed values.
		/// </summary>
		public static bool GetNewResultsData(string message, out int categoryId, out int subCategoryId, out int personId, out int startTime, out int newCardNumber, 
			out int updateStartTimePersonId, out int updateStartTime, out int updateCardPersonId, out int updateCard)
		{
			categoryId = -1;
			subCategoryId = -1;
			personId = -1;
			startTime = -1;
			newCardNumber = -1;
			updateStartTimePersonId = -1;
			updateStartTime = -1;
			updateCardPersonId = -1;
			updateCard = -1;
			try
			{
				string[] parameters = message.Split(new char[] { SEPARATOR });
				categoryId = Convert.ToInt32(parameters[RESULT_POSITION_CATEGORYID]);
				subCategoryId = Convert.ToInt32(parameters[RESULT_POSITION_SUBCATEGORYID]);
				personId = Convert.ToInt32(parameters[RESULT_POSITION_PERSONID]);
				startTime = Convert.ToInt32(parameters[RESULT_POSITION_STARTTIME]);
				newCardNumber = Convert.ToInt32(parameters[RESULT_POSITION_NEW_CARD_NUMBER]);
				updateStartTimePersonId = Convert.ToInt32(parameters[RESULT_POSITION_UPDATE_STARTTIME_PERSONID]);
				updateStartTime = Convert.ToInt32(parameters[RESULT_POSITION_UPDATE_STARTTIME]);
				updateCardPersonId = Convert.ToInt32(parameters[RESULT_POSITION_UPDATE_CARD_PERSONID]);
				updateCard = Convert.ToInt32(parameters[RESULT_POSITION_UPDATE_CARD]);
				return true;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// The Person is created for Database.CurrentCompetitionDay before parsing, so newPerson is
		/// never null even when false is returned. On failure it holds only the fields read before
		/// the bad one.
		/// </summary>
		public static bool GetPersonAddData(string message, out Person newPerson)
		{
			newPerson = new Person(Database.CurrentCompetitionDay);
			try
			{
				string[] parameters = message.Split(new char[] { SEPARATOR });
				newPerson.Id = Convert.ToInt32(parameters[ADD_POSITION_PERSONID]);
				newPerson.CategoryId = Convert.ToInt32(parameters[ADD_POSITION_CATEGORYID]);
				newPerson.License = Convert.ToInt32(parameters[ADD_POSITION_LICENSENO]);
				newPerson.CardNo = Convert.ToInt32(parameters[ADD_POSITION_CARDNO]);
				// Any value above 0 sets LoanCard, and 0 or a negative value clears it. The
				// late-entrant flag below follows the same rule.
				if (Convert.ToInt32(parameters[ADD_POSITION_LOANCARD]) > 0)
				{
					newPerson.LoanCard = true;
				}
				else
				{
					newPerson.LoanCard = false;
				}
				if (Convert.ToInt32(parameters[ADD_POSITION_LATEENTRANT]) > 0)
				{
					newPerson.LateRegistered = true;
				}
				else
				{
					newPerson.LateRegistered = false;
				}
				newPerson.Outsider = Convert.ToInt32(parameters[ADD_POSITION_OUTSIDE]);
				newPerson.Name = parameters[ADD_POSITION_NAME];
				newPerson.Club = parameters[ADD_POSITION_CLUB];
				newPerson.BirthYear = Convert.ToInt32(parameters[ADD_POSITION_BIRTHYEAR]);
				newPerson.CompNo = Convert.ToInt32(parameters[ADD_POSITION_COMPNO]);
				// The start time arrives as whole seconds; for example '3600' becomes a TimeSpan
				// of one hour.
				newPerson.StartTime = TimeSpan.FromSeconds(Convert.ToInt32(parameters[ADD_POSITION_STARTTIME]));
				newPerson.SubCategoryId = Convert.ToInt32(parameters[ADD_POSITION_SUBCATID]);
				newPerson.CourseId = Convert.ToInt32(parameters[ADD_POSITION_COURSEID]);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Club and country are taken as raw text and may be empty strings, so only the four
		/// numeric fields can make parsing fail.
		/// </summary>
		public static bool GetTeamModifyData(string message, out int teamId, out int categoryId, out int compNo, out int teamNo, out string clubName, out string country)
		{
			teamId = -1;
			categoryId = -1;
			compNo = -1;
			teamNo = -1;
			clubName = "";
			country = "";
			try
			{
				string[] parameters = message.Split(new char[] { SEPARATOR });
				teamId = Convert.ToInt32(parameters[MODIFY_TEAM_POSITION_TEAMID]);
				categoryId = Convert.ToInt32(parameters[MODIFY_TEAM_POSITION_CATEGORYID]);
				compNo = Convert.ToInt32(parameters[MODIFY_TEAM_POSITION_COMPNO]);
				teamNo = Convert.ToInt32(parameters[MODIFY_TEAM_POSITION_TEAMNO]);
				clubName = parameters[MODIFY_TEAM_POSITION_CLUB];
				country = parameters[MODIFY_TEAM_POSITION_COUNTRY];
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// outsider defaults to 0 rather than -1, and loanCard defaults to false.
		/// </summary>
		public static bool GetPersonModifyData(string message, out int personId, out int oldCardNo, out int newCardNo, out bool loanCard, out int outsider, 
			out int newCompNo, out int newLicense, out string newName, out string newClub, out int startTimeInSeconds)
		{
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
				string[] parameters = message.Split(new char[] { SEPARATOR });
				personId = Convert.ToInt32(parameters[MODIFY_POSITION_PERSONID]);
				oldCardNo = Convert.ToInt32(parameters[MODIFY_POSITION_OLD_CARD]);
				newCardNo = Convert.ToInt32(parameters[MODIFY_POSITION_NEW_CARD]);
				// Only exactly 1 counts as a loan card here. GetPersonAddData instead accepts any
				// value above 0.
				if (Convert.ToInt32(parameters[MODIFY_POSITION_LOAD_CARD]) == 1)
				{
					loanCard = true;
				}
				else
				{
					loanCard = false;
				}
				outsider = Convert.ToInt32(parameters[MODIFY_POSITION_OUTSIDE]);
				newCompNo = Convert.ToInt32(parameters[MODIFY_POSITION_NEW_COMPNO]);
				newLicense = Convert.ToInt32(parameters[MODIFY_POSITION_NEW_LICENSE]);
				newName = parameters[MODIFY_POSITION_NEW_NAME];
				newClub = parameters[MODIFY_POSITION_NEW_CLUB];
				startTimeInSeconds = Convert.ToInt32(parameters[MODIFY_POSITION_STARTTIME]);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Example: '2|0|15|3|754|40' gives category 2, subcategory 0, person 15, split order 3,
		/// time 754 and control point 40.
		/// </summary>
		public static bool GetNewSplitTimeData(string message,
			out int categoryId, out int subCategoryId, out int personId,
			out int splitOrder, out int time, out int controlpointId)
		{
			categoryId = -1;
			subCategoryId = -1;
			personId = -1;
			splitOrder = -1;
			time = -1;
			controlpointId = -1;
			try
			{
				string[] parameters = message.Split(new char[] { SEPARATOR });
				categoryId = Convert.ToInt32(parameters[SPLIT_POSITION_CATEGORY]);
				subCategoryId = Convert.ToInt32(parameters[SPLIT_POSITION_SUBCATEGORY]);
				personId = Convert.ToInt32(parameters[SPLIT_POSITION_PERSONID]);
				splitOrder = Convert.ToInt32(parameters[SPLIT_POSITION_SPLIT_ORDER]);
				time = Convert.ToInt32(parameters[SPLIT_POSITION_TIME]);
				controlpointId = Convert.ToInt32(parameters[SPLIT_POSITION_CONTROLPOINTID]);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Only the category id is checked as a number. The three time strings are returned as
		/// sent, so a time that cannot be read still gives true.
		/// </summary>
		public static bool GetRelayCategoryModifyData(string message, out int categoryId, out string closingTime, out string massStartTime, out string firstStartTime)
		{
			categoryId = -1;
			closingTime = "";
			massStartTime = "";
			firstStartTime = "";
			try
			{
				string[] parameters = message.Split(new char[] { SEPARATOR });
				categoryId = Convert.ToInt32(parameters[RELAY_CATEGORY_MODIFY_CATEGORYID]);
				closingTime = parameters[RELAY_CATEGORY_MODIFY_CLOSETIME];
				massStartTime = parameters[RELAY_CATEGORY_MODIFY_MASSSTART];
				firstStartTime = parameters[RELAY_CATEGORY_MODIFY_STARTTIME];
				return true;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Example: '4|101|2|102|3' gives category 4, with person 101 from leg 2 and person 102 to
		/// leg 3.
		/// </summary>
		public static bool GetLegSwitchData(String message, out int categoryId, out int fromPersonId, out int fromLeg, out int toPersonId, out int toLeg)
		{
			categoryId = -1;
			fromPersonId = -1;
			fromLeg = -1;
			toPersonId = -1;
			toLeg = -1;
			try
			{
				string[] parameters = message.Split(new char[] { SEPARATOR });
				categoryId = Convert.ToInt32(parameters[LEG_SWITCH_CATEGORYID]);
				fromPersonId = Convert.ToInt32(parameters[LEG_SWITCH_FROM_PERSON_ID]);
				fromLeg = Convert.ToInt32(parameters[LEG_SWITCH_FROM_LEG]);
				toPersonId = Convert.ToInt32(parameters[LEG_SWITCH_TO_PERSON_ID]);
				toLeg = Convert.ToInt32(parameters[LEG_SWITCH_TO_LEG]);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// punchCodes starts as an empty list and is filled as codes are read, so on failure it
		/// holds the codes read before the bad field.
		/// </summary>
		public static bool GetControlpointModifyData(String message, out int controlpointId, out string controlCode, out List<int> punchCodes)
		{
			controlpointId = -1;
			controlCode = string.Empty;
			punchCodes = new List<int>();

			try
			{
				string[] parameters = message.Split(new char[] { SEPARATOR });
				controlpointId = Convert.ToInt32(parameters[CONTROLPOINT_MODIFY_CONTROLPOINTID]);
				controlCode = parameters[CONTROLPOINT_MODIFY_CONTROLCODE];
				// Reads every field from index 2 to the end. '7|31|31|131' gives id 7, code '31'
				// and punch codes 31 and 131, while '7|31' gives an empty list.
				for (int i = 2; i < parameters.Length; i++)
				{
					punchCodes.Add(Convert.ToInt32(parameters[i]));
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

		#endregion
	}

	/// <summary>
	/// Serializable record that pairs a type name from WakeUpMessagesHelper with its formatted
	/// body, plus an id, a server id and a status.
	/// </summary>
	[Serializable]
	public class WakeupMessage
	{
		#region private fields
		private int id = 0;
		private int serverId = 0;
		private string wakeupType = "";
		private string wakeupMessageString = "";
		private int status = 0;
		#endregion

		public int Id
		{
			get { return id; }
			set { id = value; }
		}

		public int ServerId
		{
			get { return serverId; }
			set { serverId = value; }
		}

		public string WakeupType
		{
			get { return wakeupType; }
			set { wakeupType = value; }
		}

		public string WakeupMessageString
		{
			get { return wakeupMessageString; }
			set { wakeupMessageString = value; }
		}

		public int Status
		{
			get { return status; }
			set { status = value; }
		}

		/// <summary>
		/// Copies the five columns of the database row one to one.
		/// </summary>
		public WakeupMessage(DbWakeupMessage dbWakeupMessage)
		{
			Id = dbWakeupMessage.ID;
			ServerId = dbWakeupMessage.SERVERID;
			WakeupType = dbWakeupMessage.WAKEUPTYPE;
			WakeupMessageString = dbWakeupMessage.WAKEUPMESSAGE;
			Status = dbWakeupMessage.STATUS;
		}

		private WakeupMessage()
		{
			
		}

		/// <summary>
		/// Sets only the type and the body through the backing fields, so Id, ServerId and Status
		/// keep their initial 0.
		/// </summary>
		public static WakeupMessage CreateMessage(string wakeupType, string wakeupMessageString)
		{
			return new WakeupMessage() { wakeupType = wakeupType, wakeupMessageString = wakeupMessageString };
		}
	}

	/// <summary>
	/// Relay membership lookup. All four collections come from a single
	/// CompetitionDatabase.GetTeamPersonRelations call in one of the factories, and the methods
	/// below join PersonsTeam to Teams by team id.
	/// </summary>
	public class TeamPersonRelationsContainer
	{	
		private Dictionary<int, List<int>> _teamsLegs;
		private Dictionary<int, int> _personsTeam;
		private Dictionary<int, int> _personsLegNo;
		private List<Team> _teams;

		/// <summary>
		/// Private so that instances come only from the factories, which fill every field through
		/// the out parameters.
		/// </summary>
		private TeamPersonRelationsContainer() { }

		/// <summary>
		/// The properties return the stored collections themselves, not copies, so changes made
		/// through them affect every later lookup on this container.
		/// </summary>
		public IDictionary<int, List<int>> TeamsLegs
		{
			get { return _teamsLegs; }
		}

		public IDictionary<int, int> PersonsTeam
		{
			get { return _personsTeam; }
		}

		public IDictionary<int, int> PersonsLegNo
		{
			get { return _personsLegNo; }
		}

		public IList<Team> Teams
		{
			get { return _teams; }
		}

		/// <summary>
		/// Loads the relations for the given category id only.
		/// </summary>
		public static TeamPersonRelationsContainer CreateForCategory(int categoryId, CompetitionDatabase db)
		{
			TeamPersonRelationsContainer container = new TeamPersonRelationsContainer();
			db.GetTeamPersonRelations(categoryId,
				out container._teamsLegs,
				out container._personsTeam,
				out container._personsLegNo,
				out container._teams);

			return container;
		}

		/// <summary>
		/// Same as CreateForCategory, except that it passes 0 as the category id.
		/// </summary>
		public static TeamPersonRelationsContainer CreateForAllCategories(CompetitionDatabase db)
		{
			TeamPersonRelationsContainer container = new TeamPersonRelationsContainer();
			db.GetTeamPersonRelations(0,
				out container._teamsLegs,
				out container._personsTeam,
				out container._personsLegNo,
				out container._teams);

			return container;
		}

		/// <summary>
		/// Returns null when the person has no team entry, and also when the team id found is not
		/// among Teams.
		/// </summary>
		public Team GetPersonsTeam(int personId)
		{
			if (PersonsTeam.ContainsKey(personId))
			{
				return Teams.FirstOrDefault(t => t.Id == PersonsTeam[personId]);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// True only when the person has a team entry and that team's ClubName equals club under a
		/// case-sensitive ==. Several teams may share a club, so the person's team id is checked
		/// against all of their ids.
		/// </summary>
		public bool IsPersonInClub(Person p, string club)
		{
			if (PersonsTeam.ContainsKey(p.Id))
			{
				return Teams.Where(t => t.ClubName == club).Select(t => t.Id).Contains(PersonsTeam[p.Id]);
			}
			return false;
		}

		/// <summary>
		/// Matches a team by the text of Team.ToString() compared with ==, and gives false when the
		/// person has no team entry.
		/// </summary>
		public bool IsPersonInTeam(Person p, string team)
		{
			if (PersonsTeam.ContainsKey(p.Id))
			{
				return Teams.Where(t => t.ToString() == team).Select(t => t.Id).Contains(PersonsTeam[p.Id]);
			}
			return false;
		}
	}
}
