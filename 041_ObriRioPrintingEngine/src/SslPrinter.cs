/*
 * Exports category results as a fixed-width file in code page 437. Each category is first checked
 * for pending disqualification proposals or open entries, and either one aborts the export. Its
 * lists are then sorted and written as OK, DNS, DNF and disqualified entries after an outsider
 * filter. GetSslFileLine builds one CRLF-ended line per person: license (6), name (23), club (8),
 * category or course (10) and a 6-character result. On any error the file is closed, deleted and
 * the exception is rethrown.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;

namespace ObriRio.PrintingEngine
{
	internal class SslPrinter
	{
		/// <summary>
		/// Returns 0 on success. onlyOutsiders overrides includeOutsiders, and byCourses writes
		/// each person's course name instead of the category name when one exists.
		/// </summary>
		public static int PrintSslResults(CategoryPrints[] catsToPrint, string filePath, bool includeOutsiders, bool onlyOutsiders, bool byCourses, IPrintHandler handler)
		{
			try
			{
				// Needed because the stream below appends to an existing file.
				File.Delete(filePath);
			}
			// Poikkeustapaukset käsitellään itse
			catch
			{
			}

			var fs = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
			var sw = new StreamWriter(fs, Encoding.GetEncoding("437"));
			try
			{
				foreach (var cp in catsToPrint)
				{
					// Throws when the category is not ready. Categories already written are lost
					// too, because the catch deletes the file.
					CheckForDisqProposalAndOpen(cp, handler);
					cp.SortLists();

					// OK
					foreach (var p in cp.OK)
					{
						// With onlyOutsiders, only persons with Outsider of 1 or more are kept.
						// Otherwise outsiders are kept only when includeOutsiders is set.
						if (onlyOutsiders ? p.Outsider < 1 : (p.Outsider > 0 && !includeOutsiders)) continue;

						sw.Write(GetSslFileLine(p, cp, handler, byCourses));
					}

					// DNS
					foreach (var p in cp.DidNotStart)
					{
						if (onlyOutsiders ? p.Outsider < 1 : (p.Outsider > 0 && !includeOutsiders)) continue;

						sw.Write(GetSslFileLine(p, cp, handler, byCourses));
					}

					// DNF
					foreach (var p in cp.DidNotFinish)
					{
						if (onlyOutsiders ? p.Outsider < 1 : (p.Outsider > 0 && !includeOutsiders)) continue;

						sw.Write(GetSslFileLine(p, cp, handler, byCourses));
					}

					// DISQ and DISQPROPOSAL
					foreach (var p in cp.Disqualified)
					{
						if (onlyOutsiders ? p.Outsider < 1 : (p.Outsider > 0 && !includeOutsiders)) continue;

						sw.Write(GetSslFileLine(p, cp, handler, byCourses));
					}
				}
			}
			catch
			{
				sw.Close();
				fs.Close();
				try
				{
					File.Delete(filePath);
				}
				catch
				{
				}
				throw;
			}
			sw.Close();
			fs.Close();
			return 0;
		}

		private static void CheckForDisqProposalAndOpen(CategoryPrints cp, IPrintHandler handler)
		{
			if (cp.DisqProposalCount > 0)
			{
				throw new Exception("ObriRioPro" + String.Format(handler.GetString("DISQ_PROPOSAL_STILL_EXISTS.Text"), cp.Name));
			}
			if (cp.OpenCount > 0)
			{
				throw new Exception("ObriRioPro" + String.Format(handler.GetString("OPEN_STILL_EXISTS.Text"), cp.Name));
			}
		}

		private static string GetSslFileLine(Person p, CategoryPrints cp, IPrintHandler handler, bool byCourses)
		{
			// Onkohan jäsennumero 6 merkkiä pitkä?
			string license = p.License.ToString();
			// Longer licenses keep their first six characters, and shorter ones are zero-padded,
			// so 1234 becomes "001234".
			if (license.Length >= 6)
			{
				license = p.License.ToString().Substring(0, 6);
			}
			else
			{
				license = String.Format("{0:000000}", p.License);
			}
			// Onko nimi 23 merkkiä pitkä?
			string personName = p.Name;
			if (p.Name.Length >= 23)
			{
				personName = p.Name.Substring(0, 23);
			}
			else
			{
				personName = String.Format("{0,-23}", p.Name);
			}
			// Onko seura 8 merkkiä pitkä?
			string club = p.Club;
			if (p.Club.Length >= 8)
			{
				club = p.Club.Substring(0, 8);
			}
			else
			{
				club = String.Format("{0,-8}", p.Club);
			}
			// Onko sarjan nimi 10 merkkiä pitkä?
			String category = cp.Name;
			if (cp.Name.Length >= 10)
			{
				category = cp.Name.Substring(0, 10);
			}
			else
			{
				category = String.Format("{0,-10}", cp.Name);
			}
			// A blank or null course name keeps the category name.
			if (byCourses)
			{
				var courseName = cp.GetCourseOfPerson(p);
				if (!String.IsNullOrWhiteSpace(courseName))
				{
					// Onko radan nimi 10 merkkiä pitkä?
					if (courseName.Length >= 10)
					{
						category = courseName.Substring(0, 10);
					}
					else
					{
						category = String.Format("{0,-10}", courseName);
					}
				}
			}
			string resultTime = "";
			// Each status word is 6 characters wide, the same as the time field.
			if ((p.CheckingStatus == Person.CHECKING_STATUS_DISQ) ||
				(p.CheckingStatus == Person.CHECKING_STATUS_DISQ_PROPOSAL))
			{
				resultTime = "HYL   ";
			}
			else if (p.CheckingStatus == Person.CHECKING_STATUS_DNF)
			{
				resultTime = "KES   ";
			}
			else if (p.CheckingStatus == Person.CHECKING_STATUS_NOT_STARTED || p.CheckingStatus == Person.CHECKING_STATUS_NOT_SET)
			{
				resultTime = "EIL   ";
			}
			else
			{
				// The result is written as HHMMSS, so 3725 seconds becomes "010205".
				TimeSpan ts = TimeSpan.FromSeconds(CalculationManager.CalculationsHandler.ConvertTime(p.ResultTime, handler.TimingAccuracy, Competition.TimingAccuracy.Second));
				resultTime = String.Format("{0:00}{1:00}{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
			}

			// SSL format: license number, name, club, category, result time
			return String.Format("{0}{1}{2}{3}{4}\r\n", license, personName, club, category, resultTime);
		}
	}
}
