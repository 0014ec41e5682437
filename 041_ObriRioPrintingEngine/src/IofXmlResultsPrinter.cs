/*
 * Writes the selected classes' results to an XML file in one pass through an XmlTextWriter. Every
 * helper writes at the writer's current nesting point, so the helpers must be called in the order
 * their elements should appear. PrintIofXmlResults writes the 3.0 layout in UTF-8: an event
 * header, then one ClassResult per class holding the class, its course and a PersonResult per
 * competitor, whose split times pair each course control with the next matching punch.
 * PrintIofXmlResults2 writes the 2.0.3 layout in ISO-8859-1, with clock strings shaped by the
 * timing accuracy. Both close the file and return Errors.PRINT_OK.
 */
using System;
using System.Xml;
using System.Text;
using ObriRio.DataAccessLayer;
using ObriRio.CalculationManager;
using ObriRio.UtilityClasses;
using ObriRio.CommunicationClasses;

namespace ObriRio.PrintingEngine
{
	internal class IofXmlResultsPrinter
	{
		/// <summary>
		/// The separators are quoted so they print literally and the current culture's time
		/// separator can't change them. K adds the offset for a local DateTime (for example
		/// +02:00), Z for UTC, and nothing for an unspecified kind.
		/// </summary>
		private const string ISO8601DateTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ssK";
		private const string ISO8601DateFormat = "yyyy'-'MM'-'dd";

		/// <summary>
		/// Competitors are written in status groups: OK, then did-not-finish, then did-not-start
		/// (only when includeDns), then disqualified, then open. The handler parameter is not read
		/// here.
		/// </summary>
		public static int PrintIofXmlResults(CategoryPrints[] catsToPrint, Competition competition, string file, bool includeOutsiders, bool includeDns, IPrintHandler handler)
		{
			XmlTextWriter xml = new XmlTextWriter(file, Encoding.UTF8);
			
			xml.Formatting = Formatting.Indented;
			xml.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
			xml.WriteStartElement("ResultList");
			xml.WriteStartAttribute("xmlns"); xml.WriteString("http://www.orienteering.org/datastandard/3.0"); xml.WriteEndAttribute();
			xml.WriteStartAttribute("xmlns:xsi"); xml.WriteString("http://www.w3.org/2001/XMLSchema-instance"); xml.WriteEndAttribute();
			xml.WriteStartAttribute("iofVersion"); xml.WriteString("3.0"); xml.WriteEndAttribute();
			// DateTime.Now is local, so createTime carries the machine's offset through the K
			// specifier.
			xml.WriteStartAttribute("createTime"); xml.WriteString(DateTime.Now.ToString(ISO8601DateTimeFormat)); xml.WriteEndAttribute();
			xml.WriteStartAttribute("creator"); xml.WriteString("ObriRio Pro - 4.9.2.2025"); xml.WriteEndAttribute();
			WriteEvent(xml, competition);

			// Print class by class
			foreach (CategoryPrints cp in catsToPrint)
			{
				// A class is left out entirely unless it has at least one OK competitor, even if
				// it has DNF or disqualified entries.
				if (cp.TotalCount >= 1 && cp.OkCount >= 1)
				{
					xml.WriteStartElement("ClassResult");
					WriteClass(xml, cp);
					WriteCourse(xml, cp);

					// Sorting must come before the OK loop so those results are written in
					// result-time order. The flag passed is the inverse of includeOutsiders.
					cp.SortOkByResultsTime(!includeOutsiders);

					foreach (Person p in cp.OK)
					{
						PrintPersonResult(xml, p, cp, includeOutsiders, competition.CompetitionDate);
					}
					foreach (Person p in cp.DidNotFinish)
					{
						PrintPersonResult(xml, p, cp, includeOutsiders, competition.CompetitionDate);
					}
					
					if (includeDns)
					{
						foreach (Person p in cp.DidNotStart)
						{
							PrintPersonResult(xml, p, cp, includeOutsiders, competition.CompetitionDate);
						}
					}
					foreach (Person p in cp.Disqualified)
					{
						PrintPersonResult(xml, p, cp, includeOutsiders, competition.CompetitionDate);
					}
					foreach (Person p in cp.Open)
					{
						PrintPersonResult(xml, p, cp, includeOutsiders, competition.CompetitionDate);
					}

					xml.WriteEndElement(); // class result
				}
			}

			xml.WriteEndElement(); // result list
			xml.Close();
		
			return Errors.PRINT_OK;
		}

		/// <summary>
		/// Child elements are written strictly in this sequence: Person, Organisation, then Result
		/// with bib, start, finish, time, behind, position, status, course, splits and card.
		/// Reordering the calls reorders the XML.
		/// </summary>
		private static void PrintPersonResult(XmlTextWriter xml, Person p, CategoryPrints cp, bool includeOutsiders, DateTime competitionDate)
		{
			xml.WriteStartElement("PersonResult");
				xml.WriteStartElement("Person");
					xml.WriteStartElement("Name");
						xml.WriteStartElement("Family"); xml.WriteString(Utilities.GetFamilyName(p.Name)); xml.WriteEndElement();
						xml.WriteStartElement("Given"); xml.WriteString(Utilities.GetGivenName(p.Name)); xml.WriteEndElement();
					xml.WriteEndElement();
				xml.WriteEndElement();
				xml.WriteStartElement("Organisation");
					xml.WriteStartElement("Name"); xml.WriteString(p.Club); xml.WriteEndElement();
				xml.WriteEndElement();
		
				int position;
				xml.WriteStartElement("Result");
					xml.WriteStartElement("BibNumber"); xml.WriteString(p.CompNo.ToString()); xml.WriteEndElement();
					// StartTime is omitted when the competitor has no start time. The time of day
					// is placed on the competition date.
					if (p.StartTime != null)
					{
						DateTime start = Utilities.GetDateTime(competitionDate, p.StartTime.Value);
						xml.WriteStartElement("StartTime"); xml.WriteString(start.ToString(ISO8601DateTimeFormat)); xml.WriteEndElement();
					}

					string status = GetStatus(p.CheckingStatus);

					TimeSpan finishTime;
					bool isNextDayFinish;
					// FinishTime is written only for OK or finished statuses, and only when a
					// finish time can be calculated from the result and start times.
					if ((status == "OK") && CalculationsHandler.CalculateFinishTime(p.ResultTime, p.StartTime, out finishTime, out isNextDayFinish, cp.TimingAccuracy))
					{
						DateTime finish = Utilities.GetDateTime(competitionDate, finishTime);
						// A finish past midnight is moved to the next day. For example, a 23:30
						// start with a 45-minute result finishes at 00:15, so one day is added.
						if (isNextDayFinish) finish = finish.AddDays(1);
						xml.WriteStartElement("FinishTime"); xml.WriteString(finish.ToString(ISO8601DateTimeFormat)); xml.WriteEndElement();
					}

					xml.WriteStartElement("Time"); xml.WriteString(p.ResultTime.ToString()); xml.WriteEndElement();
					// TimeBehind and Position appear only for the OK status. Position is also
					// dropped when GetPersonPosition returns zero or less.
					if (status == "OK")
					{
						int diff = cp.GetDiffToBest(p, includeOutsiders, false);
						xml.WriteStartElement("TimeBehind"); xml.WriteString(diff.ToString()); xml.WriteEndElement();
					}

					position = cp.GetPersonPosition(p, includeOutsiders, false);
					if (position > 0 && status == "OK")
					{
						xml.WriteStartElement("Position"); xml.WriteString(position.ToString()); xml.WriteEndElement();
					}

					xml.WriteStartElement("Status"); xml.WriteString(status); xml.WriteEndElement();

					// Course is written only when cp.GetCourse returns a course for this person.
					// This overload includes the course name.
					Course course = cp.GetCourse(p);
					if (course != null)
					{
						WriteCourse(xml, course);
					}

					PunchData[] punches = cp.GetPunchData(p);
					if (punches != null)
					{
						Results[] results = cp.GetPersonResults(p);

						// index only moves forward, so each result is used at most once and the
						// splits keep the punch order.
						int index = 0;
						for (int i = 0; i < punches.Length; i++)
						{
							PunchData pd = punches[i];

							int? splitTime = null;
							if (results != null && results.Length > 0)
							{
								// The scan starts just after the last match. With controls A{31}
								// and B{32} and results [31@120, 45@200, 32@300], A matches j=0
								// and index becomes 1. B then skips 45 and matches j=2, giving
								// 300.
								for (int j = index; j < results.Length; j++)
								{
									Results res = results[j];
									if (pd.PunchCodes.Contains(res.PunchCode))
									{
										index = j + 1;
										splitTime = res.FixedTime;
										break;
									}
								}
							}

							// A control with no matching punch still gets a SplitTime, but without
							// a Time child.
							WriteSplitTime(xml, pd.ControlCode, splitTime);
						}
					}
				
					xml.WriteStartElement("ControlCard"); xml.WriteString(p.CardNo.ToString()); xml.WriteEndElement();

				xml.WriteEndElement();
			xml.WriteEndElement();
		}

		private static void WriteSplitTime(XmlTextWriter xml, string controlCode, int? time)
		{
			xml.WriteStartElement("SplitTime");
				xml.WriteStartElement("ControlCode"); xml.WriteString(controlCode); xml.WriteEndElement();
				if (time != null)
				{
					xml.WriteStartElement("Time"); xml.WriteString(time.Value.ToString()); xml.WriteEndElement();
				}
			xml.WriteEndElement();
		}

		/// <summary>
		/// Maps the checking status for the 3.0 format. Both OK and finished become "OK", and any
		/// status not listed becomes "Active".
		/// </summary>
		private static string GetStatus(int checkingStatus)
		{
			switch (checkingStatus)
			{
				case Person.CHECKING_STATUS_OK:
				case Person.CHECKING_STATUS_DISQ_PROPOSAL:
					return "OK";
				case Person.CHECKING_STATUS_DISQ:
					return "Disqualified";
				case Person.CHECKING_STATUS_DNF:
					return "DidNotFinish";
				case Person.CHECKING_STATUS_NOT_STARTED:
					return "DidNotStart";
				default:
					return "Active";
			}
		}

		#region Old

		/// <summary>
		/// Uses the same class filtering and status grouping as PrintIofXmlResults, but with 2.0.3
		/// element names. The handler supplies the timing accuracy used for finish clocks and
		/// times.
		/// </summary>
		public static int PrintIofXmlResults2(CategoryPrints[] catsToPrint, Competition competition, string file, bool includeOutsiders, bool includeDns, IPrintHandler handler)
		{
			// The encoding named in the declaration below must match this writer's encoding.
			XmlTextWriter xml = new XmlTextWriter(file, Encoding.GetEncoding("iso-8859-1"));
			
			xml.Formatting = Formatting.Indented;
			xml.WriteProcessingInstruction("xml", "version='1.0' encoding='ISO-8859-1'");
			// The document type points at iofData.dtd by system id, with no public id and no
			// internal subset.
			xml.WriteDocType("ResultList", null, "iofData.dtd", null);
			xml.WriteStartElement("ResultList");

			xml.WriteStartElement("IOFVersion");
				xml.WriteStartAttribute("version"); xml.WriteString("2.0.3"); xml.WriteEndAttribute();
			xml.WriteEndElement();
			
			// Print class by class
			foreach (CategoryPrints cp in catsToPrint)
			{
				if (cp.TotalCount >= 1 && cp.OkCount >= 1)
				{
					xml.WriteStartElement("ClassResult");
					xml.WriteStartElement("ClassShortName"); xml.WriteString(cp.Name); xml.WriteEndElement();
					
					cp.SortOkByResultsTime(!includeOutsiders);

					foreach (Person p in cp.OK)
					{
						// GetCourseLength already returns a string, so the numeric format spec
						// does not apply and the whole-metre text passes through, for example
						// 4500.
						PrintIofPerson(xml, p, (String.Format("{0:0.00}", GetCourseLength(cp, p))), cp.GetPunchData(p), cp.GetPersonResults(p), handler);
					}
					foreach (Person p in cp.DidNotFinish)
					{
						PrintIofPerson(xml, p, (String.Format("{0:0.00}", GetCourseLength(cp, p))), cp.GetPunchData(p), cp.GetPersonResults(p), handler);
					}
					if (includeDns)
					{
						foreach (Person p in cp.DidNotStart)
						{
							PrintIofPerson(xml, p, (String.Format("{0:0.00}", GetCourseLength(cp, p))), cp.GetPunchData(p), cp.GetPersonResults(p), handler);
						}
					}
					foreach (Person p in cp.Disqualified)
					{
						PrintIofPerson(xml, p, (String.Format("{0:0.00}", GetCourseLength(cp, p))), cp.GetPunchData(p), cp.GetPersonResults(p), handler);
					}
					foreach (Person p in cp.Open)
					{
						PrintIofPerson(xml, p, (String.Format("{0:0.00}", GetCourseLength(cp, p))), cp.GetPunchData(p), cp.GetPersonResults(p), handler);
					}
					xml.WriteEndElement(); // class result
				}
			}

			xml.WriteEndElement(); // result list
			xml.Close();
		
			return Errors.PRINT_OK;
		}

		private static string GetCourseLength(CategoryPrints cp, Person p)
		{
			// Converts kilometres to whole metres. Convert.ToInt32 rounds to the nearest integer,
			// so 4.5 km gives 4500.
			return Convert.ToInt32(cp.GetCourseLength(p) * 1000).ToString();
		}
	
		private static void PrintIofPerson(XmlTextWriter xml, Person p, String courseLength, PunchData[] data, Results[] results, IPrintHandler handler)
		{
			xml.WriteStartElement("PersonResult");
				xml.WriteStartElement("Person");
					xml.WriteStartElement("PersonName");
						xml.WriteStartElement("Family"); xml.WriteString(Utilities.GetFamilyName(p.Name)); xml.WriteEndElement();
						xml.WriteStartElement("Given"); xml.WriteString(Utilities.GetGivenName(p.Name)); xml.WriteEndElement();
					xml.WriteEndElement();
					xml.WriteStartElement("PersonId"); xml.WriteEndElement();
					// Every person's Nationality and every club get the same fixed CountryId
					// value, "other". PersonId and ClubId are written as empty elements.
					xml.WriteStartElement("Nationality"); WriteCountryId(xml); xml.WriteEndElement();
				xml.WriteEndElement();
				xml.WriteStartElement("Club");
					xml.WriteStartElement("ClubId"); xml.WriteEndElement();
					xml.WriteStartElement("ShortName"); xml.WriteString(p.Club); xml.WriteEndElement();
					WriteCountryId(xml);
				xml.WriteEndElement();
				xml.WriteStartElement("Result");
					xml.WriteStartElement("CCardId"); xml.WriteString(p.CardNo.ToString()); xml.WriteEndElement();
					// The start clock always uses whole seconds. The finish clock uses the
					// handler's accuracy.
					xml.WriteStartElement("StartTime"); WriteClock(xml, GetStartTime(p.StartTime), Competition.TimingAccuracy.Second); xml.WriteEndElement();
					xml.WriteStartElement("FinishTime"); WriteClock(xml, GetFinishTime(p, handler), handler.TimingAccuracy); xml.WriteEndElement();
					WriteTime(xml, p.ResultTime, handler);
					xml.WriteStartElement("CompetitorStatus");
						xml.WriteStartAttribute("value");
						xml.WriteString(GetPersonStatusForIof(p));
						xml.WriteEndAttribute();
					xml.WriteEndElement();
					xml.WriteStartElement("CourseLength");
						xml.WriteStartAttribute("unit"); xml.WriteString("m"); xml.WriteEndAttribute();
						xml.WriteString(courseLength);
					xml.WriteEndElement();
					WritobriRio(xml, data, results, handler);
				xml.WriteEndElement();
			xml.WriteEndElement();
		}

		/// <summary>
		/// Gives 0 when there is no start time, so the clock shows midnight.
		/// </summary>
		private static int GetStartTime(TimeSpan? startTime)
		{
			if (startTime == null) return 0;

			return (int) startTime.Value.TotalSeconds;
		}

		/// <summary>
		/// Gives 0 when there is no positive result time, or when the competitor is active or did
		/// not start. It also gives 0 when the finish time can't be calculated.
		/// </summary>
		private static int GetFinishTime(Person p, IPrintHandler handler)
		{
			if (p.ResultTime < 1 || p.CheckingStatus == Person.CHECKING_STATUS_NOT_SET || p.CheckingStatus == Person.CHECKING_STATUS_NOT_STARTED) return 0;

			TimeSpan finishTime;
			if (CalculationsHandler.CalculateFinishTime(p.ResultTime, p.StartTime, out finishTime, handler.TimingAccuracy))
			{
				return CalculationsHandler.GetTime(finishTime, handler.TimingAccuracy);
			}
			return 0;
		}

		/// <summary>
		/// Unlike GetStatus, this keeps "Finished" separate from "OK". It returns an empty string
		/// for any other status.
		/// </summary>
		private static string GetPersonStatusForIof(Person p)
		{
			if (p.CheckingStatus == Person.CHECKING_STATUS_OK) return "OK";
			if (p.CheckingStatus == Person.CHECKING_STATUS_DISQ)	return "Disqualified";
			if (p.CheckingStatus == Person.CHECKING_STATUS_DISQ_PROPOSAL) return "Finished";
			if (p.CheckingStatus == Person.CHECKING_STATUS_DNF) return "DidNotFinish";
			if (p.CheckingStatus == Person.CHECKING_STATUS_NOT_SET) return "Active";
			if (p.CheckingStatus == Person.CHECKING_STATUS_NOT_STARTED) return "DidNotStart";
			return "";

		}

		#endregion

		/// <summary>
		/// Shared by the 2.0.3 path. It uses the same forward-only matching as PrintPersonResult,
		/// numbering each SplitTime by its position from 1. It writes nothing when data is null.
		/// </summary>
		private static void WritobriRio(XmlTextWriter xml, PunchData[] data, Results[] results, IPrintHandler handler)
		{
			if (data == null) return;

			int resultsIndex = 0;
			for (int i = 0; i < data.Length; i++)
			{
				PunchData pd = data[i];
				xml.WriteStartElement("SplitTime"); xml.WriteStartAttribute("sequence"); xml.WriteString((i + 1).ToString()); xml.WriteEndAttribute();
					xml.WriteStartElement("ControlCode"); xml.WriteString(pd.ControlCode); xml.WriteEndElement();
					// An unmatched control keeps 0, so it is written as a zero time rather than
					// left out.
					int fixedTime = 0;
					if (results != null && results.Length > 0)
					{
						for (int j = resultsIndex; j < results.Length; j++)
						{
							Results res = results[j];
							if (pd.PunchCodes.Contains(res.PunchCode))
							{
								resultsIndex = j + 1;
								fixedTime = res.FixedTime;
								break;
							}
						}
					}

					WriteTime(xml, fixedTime, handler);
				xml.WriteEndElement();
			}
		}

		private static void WriteCountryId(XmlTextWriter xml)
		{
			xml.WriteStartElement("CountryId");
				xml.WriteStartAttribute("value"); xml.WriteString("other"); xml.WriteEndAttribute();
			xml.WriteEndElement();
		}

		/// <summary>
		/// The clockFormat attribute follows the accuracy: no fraction for seconds, one digit for
		/// deciseconds and two for centiseconds. The enum's integer value is passed to
		/// Utilities.GetTime.
		/// </summary>
		private static void WriteClock(XmlTextWriter xml, int time, Competition.TimingAccuracy timeAccuracy)
		{
			string format = "HH:MM:SS";
			if (timeAccuracy == Competition.TimingAccuracy.TenthOfASecond)
			{
				format = "HH:MM:SS.m";
			}
			else if (timeAccuracy == Competition.TimingAccuracy.HundredOfASecond)
			{
				format = "HH:MM:SS.mm";
			}
			xml.WriteStartElement("Clock");
				xml.WriteStartAttribute("clockFormat"); xml.WriteString(format); xml.WriteEndAttribute();
				xml.WriteString(Utilities.GetTime(time, (int)timeAccuracy, true, true, ":"));
			xml.WriteEndElement();
		}

		/// <summary>
		/// Picks the format the same way as WriteClock, but always from the handler's accuracy, and
		/// names the attribute timeFormat.
		/// </summary>
		private static void WriteTime(XmlTextWriter xml, int time, IPrintHandler handler)
		{
			string format = "HH:MM:SS";
			if (handler.TimingAccuracy == Competition.TimingAccuracy.TenthOfASecond)
			{
				format = "HH:MM:SS.m";
			}
			else if (handler.TimingAccuracy == Competition.TimingAccuracy.HundredOfASecond)
			{
				format = "HH:MM:SS.mm";
			}
			xml.WriteStartElement("Time");
				xml.WriteStartAttribute("timeFormat"); xml.WriteString(format); xml.WriteEndAttribute();
			xml.WriteString(Utilities.GetTime(time, (int)handler.TimingAccuracy, true, true, ":"));
			xml.WriteEndElement();
		}

		private static void WriteEvent(XmlTextWriter xml, Competition competition)
		{
			xml.WriteStartElement("Event");
				xml.WriteStartElement("Name"); xml.WriteString(competition.Name); xml.WriteEndElement();
				xml.WriteStartElement("StartTime");
				// Only the date part of the competition date is written, without a time.
				xml.WriteStartElement("Date"); xml.WriteString((competition.CompetitionDate.Date).ToString(ISO8601DateFormat)); xml.WriteEndElement();
				xml.WriteEndElement();
				xml.WriteStartElement("Organiser");
				xml.WriteStartElement("Name"); xml.WriteString(competition.Organizer); xml.WriteEndElement();
				xml.WriteEndElement();
			xml.WriteEndElement();
		}

		private static void WriteClass(XmlTextWriter xml, CategoryPrints cp)
		{
			xml.WriteStartElement("Class");
				xml.WriteStartElement("Name"); xml.WriteString(cp.Name); xml.WriteEndElement();
			xml.WriteEndElement();
		}

		/// <summary>
		/// Writes the per-person course: name, length in metres and climb.
		/// </summary>
		private static void WriteCourse(XmlTextWriter xml, Course course)
		{
			xml.WriteStartElement("Course");
				xml.WriteStartElement("Name");
					xml.WriteString(course.Name);
				xml.WriteEndElement();
				xml.WriteStartElement("Length");
					// The product's string form must parse as a whole number for int.Parse to
					// accept it.
					xml.WriteString(int.Parse((course.Length * 1000).ToString()).ToString());
				xml.WriteEndElement();
				xml.WriteStartElement("Climb");
					xml.WriteString(int.Parse(course.ClimbAmount.ToString()).ToString());
				xml.WriteEndElement();
			xml.WriteEndElement();
		}

		/// <summary>
		/// Writes the class-level course from the category's own length and climb, without a name.
		/// The same whole-number parsing applies.
		/// </summary>
		private static void WriteCourse(XmlTextWriter xml, CategoryPrints cp)
		{
			xml.WriteStartElement("Course");
				xml.WriteStartElement("Length");
					xml.WriteString(int.Parse((cp.Length * 1000).ToString()).ToString());
				xml.WriteEndElement();
				xml.WriteStartElement("Climb");
					xml.WriteString(int.Parse(cp.Climb.ToString()).ToString());
				xml.WriteEndElement();
			xml.WriteEndElement();
		}
	}
}
