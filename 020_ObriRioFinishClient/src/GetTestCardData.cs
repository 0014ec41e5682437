/*
 * Builds a fake card line for the first unchecked competitor whose card is not in the ignore list.
 * Punches are timed backwards from a random finish and formatted like a real reader line. An empty
 * string means no candidate was found.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.FinishClient
{
	public static class GetTestCardData
	{
		public static String Now(LocalCompetitionData localDb, List<int> ignoreCardNumbers)
		{
			Random r = new Random();
			bool makePartio = (localDb.competitionType == 3);	// Team relay
			Person person = localDb.GetAllPersons().Where(p => p.CheckingStatus == 0 && p.StartTime.HasValue && !ignoreCardNumbers.Contains(p.CardNo)).FirstOrDefault();
			
			// Relay legs start from the category's first start time, so the runner's own start
			// time is not required.
			if (makePartio) {
				 person = localDb.GetAllPersons().Where(p => p.CheckingStatus == 0 && !ignoreCardNumbers.Contains(p.CardNo)).FirstOrDefault();
			}
			
			if (person != null) {
				Category cat = localDb.categories[person.CategoryId];
				TimeSpan? start = person.StartTime;
				if (makePartio) {
					start = cat.SubCategories.Values[0].FirstStartTime;
				}
				
				// Card clock values in minutes: 1 before the start, the random run time, and 1
				// after. A run time of 90 puts the reader record at (1 + 90 + 1) * 60 = 5520 s and
				// the read time 91 minutes after the start.
				long stime = 1;
				long ltime = 1;
				int runtime = r.Next(60, 120);
				DateTime n = DateTime.Now;
				DateTime st = new DateTime(n.Year, n.Month, n.Day, start.Value.Hours, start.Value.Minutes, start.Value.Seconds);
				DateTime end = st.AddMinutes(runtime).AddMinutes(ltime);
				long total = (stime + runtime + ltime) * 60;
				String crd = ",000,00000" + GetPunches(total, person, localDb, r);
				return Utilities.FormatEmitLine(end, person.CardNo, crd, "X");
			}
			return "";
		}

		static String GetPunches(long punchTime250, Person person, LocalCompetitionData localDb, Random random)
		{
			String s = String.Format(",250,{0: 00000}", punchTime250);
			
			Course course = GetCourse(person, localDb);
			int timeFromLast = 60;
			long previousPunchTime = punchTime250;
			// Punches are built backwards from the reader record: the last control 60 s before it,
			// earlier controls 10 to 29 s apart. Control points are looked up by key from Count
			// down to 1, and each line is prepended so the result stays in course order.
			for (int i = course.ControlPoints.Count; i > 0; i--)
			{
				long punchTime = previousPunchTime - timeFromLast;
				int punchCode = (int) course.ControlPoints[i].Punchcodes[0];
				
				s = String.Format(",{0:000},{1:00000}{2}", punchCode, punchTime, s); // ",109,01129,250,01180"
				previousPunchTime = punchTime;
				
				timeFromLast = random.Next(10, 30);
			}
			return s;
		}

		/// <summary>
		/// Uses the person's own course when set, otherwise the first course of the category's
		/// first subcategory.
		/// </summary>
		static Course GetCourse(Person p, LocalCompetitionData localDb)
		{
			if (p.CourseId > 0) {
				return localDb.courses[p.CourseId];
			}
			int courseId = (int) localDb.categories[p.CategoryId].SubCategories.Values[0].CourseIdList[0];
			return localDb.courses[courseId];
		}
	}
}
