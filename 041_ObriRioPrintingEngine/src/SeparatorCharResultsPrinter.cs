/*
 * Writes each category's results to the file at the given path as lines of fields joined by a
 * caller-chosen separator. Every line holds category, competition number, name, license, club,
 * place, time or status text and card number, optionally followed by the long club name and then
 * one field per split time. In alphabetical mode each entrant gets place 0 and either a status
 * text or the time. Otherwise finishers are ranked with shared places for equal times, followed by
 * DNF, disqualified and DNS entrants written through WriteSeparateCharLines. Any exception removes
 * the partial file and is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.PrintingEngine
{
	/// <summary>
	/// Prints the results with a separate character between the result fields to
	/// make it easy to import the results into various spreadsheets etc
	/// </summary>
	class SeparatorCharResultsPrinter
	{
		/// <summary>
		/// Prints the results with a separate character between the result fields to
		/// make it easy to import the results into various spreadsheets etc
		/// </summary>
		/// <param name="catsToPrint">The categories to print results for</param>
		/// <param name="separateChar">The character to use to separate the data fields</param>
		/// <param name="splitTimes">Should split times be printed</param>
		/// <param name="firstNameFirst">Show names as firstname-surname</param>
		/// <param name="alphabetical">Sort the results alphabetically</param>
		/// <param name="longClubNames">Should the long club name be added to each line</param>
		/// <param name="filePath">The file to write the results to</param>
		/// <param name="includeOutsidersInResults">Should outsiders be given a place in the results</param>
		/// <param name="handler">The handler</param>
		public static int PrintSeparateCharacterResults(CategoryPrints[] catsToPrint, string separateChar, bool splitTimes, bool firstNameFirst, bool alphabetical, bool longClubNames, string filePath, bool includeOutsidersInResults, IPrintHandler handler)
		{
			try
			{
				File.Delete(filePath);
			}
			catch
			{
			}
			// An empty or invalid path makes this constructor throw before the try block, when no
			// file is yet open.
			FileStream file = new FileStream(filePath, FileMode.Append, FileAccess.Write,
				FileShare.ReadWrite);
			StreamWriter fileWriter = new StreamWriter(file, Encoding.Default);

			try
			{
				foreach (CategoryPrints cp in catsToPrint)
				{
					// Prepares the category's split data ahead of the GetPersonSplitTimes calls
					// made for each line.
					if (splitTimes)
					{
						cp.PrepareSplitTimes(false,
							includeOutsidersInResults);
					}
					if (alphabetical)
					{
						foreach (Person p in cp.GetAllSorted())
						{
							string pName = p.Name;
							if (firstNameFirst)
							{
								pName = Utilities.FirstNameFirst(p.Name);
							}
							string text = handler.GetPersonStatusText(p);

							// When the handler gives no status text, the formatted result time
							// fills the field instead.
							if (text == "")
							{
								text = Utilities.GetTime(p.ResultTime, (int)handler.TimingAccuracy,
									true);
							}

							// {0} is the separator placed between the eight values; the place is
							// the literal "0" because this mode ranks no one. With ";" a line
							// reads category;number;name;license;club;0;time;card.
							string str = String.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}{0}{8}",
								separateChar, cp.Name, p.CompNo, pName,
								p.License, p.Club, "0", text, p.CardNo);

							if (longClubNames)
							{
								str += separateChar + handler.GetLongClubName(p.Club, true, 100);
							}
							if (splitTimes)
							{
								str += GetPersonSplitTimes(cp, p, separateChar, handler);
							}

							fileWriter.WriteLine(str);
						}
						// Skips the ranked listing below, so each entrant is written only once.
						continue;
					}

					cp.SortLists(false, !includeOutsidersInResults);
					{ // OK runners
						// place counts ranked finishers, while prevPlace and prevTime remember the
						// last ranked one so equal times share a place; prevTime starts at -1, so
						// the first finisher takes the else branch. Times 600, 600 and 610 give
						// places 1, 1 and 3.
						int place = 1;
						int prevPlace = 0;
						int prevTime = -1;
						foreach (Person p in cp.OK)
						{
							string pName = p.Name;
							if (firstNameFirst)
							{
								pName = Utilities.FirstNameFirst(p.Name);
							}
							if (p.ResultTime == prevTime)
							{
								int tmpPlace = prevPlace;
								// Outsiders are written with place 0 when they are not ranked.
								if (p.Outsider > 0 && !includeOutsidersInResults)
								{
									tmpPlace = 0;
								}
								string str = String.Format(
									"{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}{0}{8}",
									separateChar, cp.Name, p.CompNo, pName,
									p.License, p.Club, tmpPlace, Utilities.GetTime(p.ResultTime,
									(int)handler.TimingAccuracy, true), p.CardNo);
								if (longClubNames)
								{
									str += separateChar + handler.GetLongClubName(p.Club, true, 100);
								}
								if (splitTimes)
								{
									str += GetPersonSplitTimes(cp, p, separateChar, handler);
								}
								fileWriter.WriteLine(str);
							}
							else
							{
								int tmpPlace = place;
								if (p.Outsider > 0 && !includeOutsidersInResults)
								{
									tmpPlace = 0;
								}
								string str = String.Format(
									"{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}{0}{8}",
									separateChar, cp.Name, p.CompNo, pName,
									p.License, p.Club, tmpPlace, Utilities.GetTime(p.ResultTime,
									(int)handler.TimingAccuracy, true), p.CardNo);
								if (longClubNames)
								{
									str += separateChar + handler.GetLongClubName(p.Club, true, 100);
								}
								if (splitTimes)
								{
									str += GetPersonSplitTimes(cp, p, separateChar, handler);
								}
								fileWriter.WriteLine(str);
								// Only ranked finishers become the tie reference, so an unranked
								// outsider cannot pull the next runner onto a shared place.
								if (p.Outsider < 1 || includeOutsidersInResults)
								{
									prevPlace = place;
									prevTime = p.ResultTime;
								}
							}
							// Unranked outsiders use up no place: times 600, an outsider at 605,
							// and 610 give 1, 0 and 2.
							if (p.Outsider < 1 || includeOutsidersInResults)
							{
								place++;
							}
						}
						// Non-finishers follow the ranked list in the order DNF, disqualified,
						// DNS, each labelled with its localized short status.
						WriteSeparateCharLines(cp, cp.DidNotFinish,
							handler.GetString("DNF_SHORT2.Text"),
							cp.Name, fileWriter, separateChar, splitTimes, firstNameFirst,
							longClubNames, handler);
						WriteSeparateCharLines(cp, cp.Disqualified,
							handler.GetString("DISQUALIFIED_SHORT2.Text"),
							cp.Name, fileWriter, separateChar, splitTimes, firstNameFirst,
							longClubNames, handler);
						WriteSeparateCharLines(cp, cp.DidNotStart,
							handler.GetString("DNS_SHORT.Text"),
							cp.Name, fileWriter, separateChar, splitTimes, firstNameFirst,
							longClubNames, handler);
					}
				}

			}
			catch
			{
				// Closing the handles first lets the partial file be deleted before the error is
				// rethrown.
				fileWriter.Close();
				file.Close();
				try
				{
					File.Delete(filePath);
				}
				catch
				{
				}
				throw;
			}
			fileWriter.Close();
			file.Close();
			// Returns 0 on completion; errors arrive as exceptions.
			return 0;
		}

		/// <summary>
		/// Writes one line per entrant in persons, with place 0 and the given status text in the
		/// time field, using the same layout and optional extras as the finisher lines.
		/// </summary>
		private static void WriteSeparateCharLines(CategoryPrints cp, List<Person> persons, string text,
			string catName, StreamWriter file, string separateChar, bool splitTimes,
			bool firstNameFirst, bool longClubNames, IPrintHandler handler)
		{
			foreach (Person p in persons)
			{
				string pName = p.Name;
				if (firstNameFirst)
				{
					pName = Utilities.FirstNameFirst(p.Name);
				}
				string str = String.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}{0}{8}",
					separateChar, catName, p.CompNo, pName,
					p.License, p.Club, "0", text, p.CardNo);
				if (longClubNames)
				{
					str += separateChar + handler.GetLongClubName(p.Club, true, 100);
				}
				if (splitTimes)
				{
					str += GetPersonSplitTimes(cp, p, separateChar, handler);
				}
				file.WriteLine(str);
			}
		}

		/// <summary>
		/// Adds each split time as its own field, each preceded by the separator; a null array
		/// yields an empty string, so the line ends after the earlier fields.
		/// </summary>
		private static string GetPersonSplitTimes(CategoryPrints cp, Person p, string separateChar,
			IPrintHandler handler)
		{
			string str = "";
			int[] st = cp.GetPersonSplitTimes(p);
			if (st != null)
			{
				foreach (int time in st)
				{
					str += separateChar + Utilities.GetTime(time, (int)handler.TimingAccuracy, true);
				}
			}
			return str;
		}
	}
}
