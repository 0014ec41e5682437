/*
 * Static helpers behind the repair client's actions. Each one takes the grid's selected
 * competitor, or the database at databaseAddress, together with local competition settings and a
 * language provider for localized texts. The print helpers call PreparePrinting to get an engine
 * and a handler, let one PrintHandler method fill the engine, then call DoPrint and pause. The
 * card swap and start-time shifts change objects in memory and save them in one repair-client
 * call, along with wake-up messages. That call's result selects the message shown: no database
 * connection, or data already changed by another client.
 */
using System;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using SPORTidentReader;
using ObriRio.EmitReader;
using ObriRio.PrintingEngine;
using System.Collections.Generic;
using System.Threading;
using ObriRio.CalculationManager;
using ObriRio.CommunicationClasses;

namespace ObriRio.RepairClient
{
	internal class RepairControlCommon
	{
		/// <summary>
		/// Gets the selected competitor's results, sorted control points, category and relay data
		/// from the grid. If that call fails or returns no results, it only shows a message;
		/// otherwise it opens SplitForm modally.
		/// </summary>
		public static void ShowResults(RepairGridBase grid, ILanguageProvider langProvider, LocalCompetitionData localDb, string databaseAddress, bool includeOutsidersInResults)
		{
			Results[] results; SortedList<int, Controlpoint> orderedControlpoints; Person person; Category category;
			Dictionary<Controlpoint, bool> noFinishPunchCategoryControlpoints; RelayPerson relayPerson;
			if(!grid.GetSelectedPersonsResultsAndControlpoints(out results, out orderedControlpoints, out person, out category, out noFinishPunchCategoryControlpoints, out relayPerson) || results == null || results.Length < 1)
			{
				// no person selected or no results selected
				Utilities.OkMessageBox(langProvider.GetString("PUNCHES_NOT_FOUND2.Text"), MessageBoxIcon.Information);
				return;
			}
			// These defaults are used when the selected competitor has no category; otherwise the
			// category's own timing mode and name replace them.
			int timingMode = 1; string categoryName = ""; // NORMAL, PERSONAL
			if(category!=null)
			{
				timingMode = category.TimingMode;
				categoryName = category.Name;
			}
			SplitForm splitForm = new SplitForm(results, orderedControlpoints, person, timingMode, langProvider, categoryName, Competition.GetCompetition(localDb), databaseAddress, includeOutsidersInResults, localDb.timingAccuracy, noFinishPunchCategoryControlpoints, relayPerson, localDb.competitionSubType);
			// The texts are localized before ShowDialog so the form appears already translated.
			langProvider.ChangeLanguage(splitForm);
			splitForm.ShowDialog();
		}

		/// <summary>
		/// The user picks one existing log file. Timing accuracy is thousandths unless
		/// badgeIsEmiTag is set, in which case the competition's own accuracy is used; the grid
		/// then reads the file with that accuracy.
		/// </summary>
		public static void ReadResultsFromLog(RepairGridBase grid, ILanguageProvider langProvider, LocalCompetitionData localDb, bool badgeIsEmiTag)
		{
			OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
			openFileDialog.Filter = langProvider.GetString("LOG_FILES_FILTER.Text");
			openFileDialog.CheckFileExists = true;
			openFileDialog.Multiselect = false;
			if(openFileDialog.ShowDialog()==DialogResult.OK)
			{
				bool hadError;
				Competition.TimingAccuracy accuracy = Competition.TimingAccuracy.HundredOfASecond;
				if(badgeIsEmiTag)
				{
					accuracy = localDb.timingAccuracy;
				}
				// If any competitor lacks a start time, the user must answer Yes to go on; No
				// returns before the file is read.
				if(grid.HasCompetitorsWithoutStartTime())
				{
					StringBuilder msg = new StringBuilder();
					msg.Append(langProvider.GetString("FOUND_COMPETITORS_WITHOUT_STARTTIME.Text"));
					// For competition type 3 the relay help text is added after a blank line, made
					// by the two AppendLine calls.
					if(localDb.competitionType==3)
					{
						msg.AppendLine();
						msg.AppendLine();
						msg.Append(langProvider.GetString("RELAY_READ_RESULTS_FROM_LOG_HELP.Text"));
					}
					if(Utilities.MessageBox(msg.ToString(), MessageBoxButtons.YesNo, MessageBoxIcon.Information)==DialogResult.No)
					{
						return;
					}
				}
				// ReadLog returns a text and sets hadError. When hadError is true the text is
				// shown as an error and nothing more happens.
				string error = grid.ReadLog(openFileDialog.FileName, localDb, accuracy, out hadError);
				if(hadError)
				{
					Utilities.OkMessageBox("Error: " + error, MessageBoxIcon.Error);
					return;
				}
				// A non-empty text from a successful read is appended to the done message as a
				// report; an empty text shows no message at all.
				if(error != "")
				{
					Utilities.OkMessageBox(langProvider.GetString("LOG_READ_DONE.Text") + error, MessageBoxIcon.Information);
					if(localDb.competitionType==3)
					{
						Utilities.OkMessageBox(langProvider.GetString("PROVIDE_START_TIME_FOR_NEXT_LEG.Text"), MessageBoxIcon.Information);
					}
				}
			}
		}

		/// <summary>
		/// Prints the selected competitor's punches in font size 10 with no database and no print
		/// layouts. When no results are found the user is only asked Yes or No, and Yes goes on to
		/// print with whatever the grid returned.
		/// </summary>
		public static void PrintPunches(RepairGridBase grid, LocalCompetitionData localDb, ILanguageProvider langProvider, bool includeOutsidersInResults)
		{
			Results[] results;
			SortedList<int, Controlpoint> orderedControlpoints;
			Person person;
			Category category;
			Dictionary<Controlpoint, bool> noFinishPunchCategoryControlpoints;
			RelayPerson relayPerson;
			if(!grid.GetSelectedPersonsResultsAndControlpoints(out results, out orderedControlpoints, out person, out category, out noFinishPunchCategoryControlpoints, out relayPerson) || results == null || results.Length < 1)
			{// no person selected
				{
					if(Utilities.MessageBox(langProvider.GetString("PUNCHES_NOT_FOUND.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Information)==DialogResult.No)
					{
						return;
					}
				}
			}
			int timingMode = 1; string categoryName = ""; // NORMAL, PERSONAL
			if(category!=null)
			{
				timingMode = category.TimingMode;
				categoryName = category.Name;
			}
      PrintEngine engine; PrintHandler handler;
      // PreparePrinting has to run first because it creates both the engine and the handler that
      // writes into it; DoPrint then sends what the handler wrote.
      PreparePrinting(out engine, out handler, 10, null, langProvider, localDb, false);
      handler.PrintPunchData(person, results, timingMode, categoryName, "", orderedControlpoints,
        Competition.GetCompetition(localDb), includeOutsidersInResults, noFinishPunchCategoryControlpoints, relayPerson);
			// The sleep below blocks the calling thread for two seconds after each print.
			engine.DoPrint(false);
			//wait for the printer to remove paper from buffer
			System.Threading.Thread.Sleep(2000);
		}

		// NOTE: this supports printing splits for individual and relay people
		public static void PrintSplitTimes(RepairGridBase grid, LocalCompetitionData localDb, string databaseAddress, ILanguageProvider langProvider, bool includeOutsidersInResults, bool relay)
		{
			// Prints split times in font size 8. Unlike PrintPunches, it also reads the print
			// settings for the competitor's category and subcategory and all control points of the
			// current day, and passes both to the handler.
			Results[] results; SortedList<int, Controlpoint> orderedControlpoints; Person person; Category category;
			Dictionary<Controlpoint, bool> noFinishPunchCategoryControlpoints; RelayPerson relayPerson;
			if(!grid.GetSelectedPersonsResultsAndControlpoints(out results, out orderedControlpoints, out person, out category, out noFinishPunchCategoryControlpoints, out relayPerson) || results == null || results.Length < 1)
			{// no person selected or no results selected
				{
					if(Utilities.MessageBox(langProvider.GetString("PUNCHES_NOT_FOUND.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Information)==DialogResult.No)
					{
						return;
					}
				}
			}
			int timingMode = 1; string categoryName = ""; // NORMAL, PERSONAL
			if(category!=null)
			{
				timingMode = category.TimingMode;
				categoryName = category.Name;
			}
      CompetitionDatabase db = new CompetitionDatabase(databaseAddress);
      CategoryPrints categoryPrints = new CategoryPrints(person.CategoryId, person.SubCategoryId);
      Competition comp = Competition.GetCompetition(localDb);
      categoryPrints.Read(db, comp);
      Controlpoint[] distanceOrderControlpoints = db.GetAllControlpointsOfCurrentDay();
      PrintEngine engine; PrintHandler handler;
      // The relay flag decides whether relay print layouts are loaded from
      // print_layouts_relay.xml.
      PreparePrinting(out engine, out handler, 8, null, langProvider, localDb, relay);
      handler.PrintPunchData(person, results, timingMode, categoryName, "", orderedControlpoints,
        comp, categoryPrints, distanceOrderControlpoints,
        includeOutsidersInResults, false, noFinishPunchCategoryControlpoints, relayPerson);
      engine.DoPrint(false);
      //wait for the printer to remove paper from buffer
      System.Threading.Thread.Sleep(2000);
		}

		/// <summary>
		/// Prints one competitor's details in font size 12 from the given category and course
		/// texts; no database is read.
		/// </summary>
		public static void PrintCompetitorDetails(Person competitor, string category, string course, ILanguageProvider langProvider, LocalCompetitionData localDb, RelayPerson relayPerson)
		{
      PrintEngine engine; PrintHandler handler;
      PreparePrinting(out engine, out handler, 12, null, langProvider, localDb, false);
      handler.PrintCompetitorData(competitor, category, course, Competition.GetCompetition(localDb), relayPerson);
			engine.DoPrint(false);
			//wait for the printer to remove paper from buffer
			System.Threading.Thread.Sleep(2000);
		}


		/// <summary>
		/// Prints a check card for a category, using all stored results of the person. This is one
		/// of the two prints that hand the database to PreparePrinting instead of null.
		/// </summary>
		public static void PrintEmitSpikes(Category cat, string databaseAddress, ILanguageProvider langProvider, LocalCompetitionData localDb, Person person)
		{
			CompetitionDatabase db = new CompetitionDatabase(databaseAddress);
			Results[] personResults = db.GetResultsOfPerson(person.Id);
      PrintEngine engine; PrintHandler handler;
      PreparePrinting(out engine, out handler, 12, db, langProvider, localDb, false);
      handler.PrintCheckCard(cat, personResults);
			engine.DoPrint(false);
			//wait for the printer to remove paper from buffer
			System.Threading.Thread.Sleep(2000);
		}

		/// <summary>
		/// Same as the category overload, but for a course looked up by its key; an unknown course
		/// id returns without printing.
		/// </summary>
		public static void PrintEmitSpikes(int courseId, string databaseAddress, ILanguageProvider langProvider, LocalCompetitionData localDb, Person person)
		{
			CompetitionDatabase db = new CompetitionDatabase(databaseAddress);
			Course course = db.GetCourseByPrimaryKey(courseId);
			if(course==null) { return; }
			Results[] personResults = db.GetResultsOfPerson(person.Id);
      PrintEngine engine; PrintHandler handler;
      PreparePrinting(out engine, out handler, 12, db, langProvider, localDb, false);
      handler.PrintCheckCard(course, personResults);
			engine.DoPrint(false);
			//wait for the printer to remove paper from buffer
			System.Threading.Thread.Sleep(2000);
		}

		/// <summary>
		/// Shifts start times of the current day after two checks. First, if the day already has
		/// results, the user must confirm. Second, the dialog must return an amount and a
		/// direction. Competition type 3 shifts each category's first start with no further
		/// question; other types ask for confirmation and shift each person's start time.
		/// </summary>
		public static void ChangeStartTimeForAll(RepairGridBase grid, LocalCompetitionData localDb, ILanguageProvider langProvider, string databaseAddress, Cursor cursor)
		{
      CompetitionDatabase db = new CompetitionDatabase(databaseAddress);
			if(db.CurrentDayHasResults())
			{
				if(Utilities.MessageBox(langProvider.GetString("COMPETITORS_HAVE_RESULTS.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question)==DialogResult.No)
				{// have results
					return;
				}//else continue
			}
			// create a new dialog form and initialize it
			StarttimeChangeForm updateTime = new StarttimeChangeForm();
			langProvider.ChangeLanguage(updateTime);
			if(updateTime.ShowDialog()==DialogResult.OK)
			{// time change amount was provided
				TimeSpan changeTime = updateTime.ChangeTime;
				bool earlier = updateTime.Earlier;
				// An amount whose hours, minutes and seconds are all zero counts as no change, so
				// nothing is saved.
				if(changeTime.Seconds==0 && changeTime.Minutes==0 && changeTime.Hours==0)
				{
					// no time change
					return;
				}
        if (localDb.competitionType == 3)
        {
          ChangeCategoryStartTimes(cursor, db, earlier, changeTime, langProvider, grid, null);
        }
        else
        {
          if (Utilities.MessageBox(langProvider.GetString("MOVE_STARTTIMES_CONFIRM.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
          {
            return;
          }
          ChangeStartTimesForAllPersons(cursor, db, earlier, changeTime, langProvider, grid);
        }
			}
		}

		public static void UpdateControlpoint(LocalCompetitionData localDb, ILanguageProvider langProvider, string databaseAddress)
		{//show create form
			// All control point changes happen inside ControlpointsForm; this method only opens it
			// modally.
			ControlpointsForm form = new ControlpointsForm(localDb, databaseAddress, langProvider);
			langProvider.ChangeLanguage(form);
			form.ShowDialog();
		}

		/// <returns>True if data was modified</returns>
		public static bool SwitchCards(LocalCompetitionData localDb, ILanguageProvider langProvider, string databaseAddress, Cursor cursor)
		{
			// The dialog gives two card numbers. Each number must match exactly one person,
			// otherwise an unknown-error message is shown and false is returned. True is returned
			// only when the save succeeds and had a database connection.
			CardSwitchForm swapCards = new CardSwitchForm(localDb);
			langProvider.ChangeLanguage(swapCards);
			if(swapCards.ShowDialog()==DialogResult.OK)
			{// read both persons from our database
        CompetitionDatabase db = new CompetitionDatabase(databaseAddress);
				Person[] persons1 = db.GetPersonsWithCardNumber(swapCards.Card1);
				Person[] persons2 = db.GetPersonsWithCardNumber(swapCards.Card2);
				if(persons1!=null && persons1.Count()==1 && persons2 !=null && persons2.Count()==1)
				{
					// The messages are built before CardNo is overwritten, so each one carries the
					// person's current card and the card it will get.
					List<WakeupMessage> wakeupMessages = new List<WakeupMessage>();
					wakeupMessages.Add(FormatPersonModifyMessage(persons1[0], swapCards.Card2));
					wakeupMessages.Add(FormatPersonModifyMessage(persons2[0], swapCards.Card1));

					// swap cards
					persons1[0].CardNo = swapCards.Card2;
					persons2[0].CardNo = swapCards.Card1;
					// Both changed persons are saved in one call, keyed by person Id.
					Dictionary<int, PersonWrapper> persons = new Dictionary<int, PersonWrapper>();
					persons.Add(persons1[0].Id, new PersonWrapper(persons1[0], null));
					persons.Add(persons2[0].Id, new PersonWrapper(persons2[0], null));

					// save to database
					bool gotConnection;
					// A false result means another client already changed the data. A true result
					// without a connection still ends in the no-connection message and a false
					// return.
					if(db.DoRepairClientModify(persons, wakeupMessages, out gotConnection))
					{
						if(!gotConnection)
						{
							cursor = Cursors.Default;
							Utilities.OkMessageBox(langProvider.GetString("NO_CONNECTION_TO_DATABASE.Text"), MessageBoxIcon.Information);
						}
						else
						{
							return true;
						}
					}
					else
					{
						cursor = Cursors.Default;
						Utilities.OkMessageBox(langProvider.GetString("DATA_ALREADY_MODIFIED_WITH_ANOTHER_CLIENT.Text"), MessageBoxIcon.Information);
					}
				}
				else
				{
					Utilities.OkMessageBox(langProvider.GetString("UNKNOWN_ERROR.Text"), MessageBoxIcon.Error);
				}
			}
			return false;
		}

		/// <summary>
		/// Builds a person-modify wake-up message. The loan card flag becomes 1 or 0, and the start
		/// time becomes rounded whole seconds, or -1 when there is none; for example 10:30:00
		/// becomes 37800.
		/// </summary>
		private static WakeupMessage FormatPersonModifyMessage(Person person, int newCard)
		{
			int loanCard = person.LoanCard?1:0;
			int startTime = person.StartTime.HasValue ? Convert.ToInt32(person.StartTime.Value.TotalSeconds) : -1;
			return WakeupMessage.CreateMessage(WakeUpMessagesHelper.WAKEUP_MESSAGE_PERSON_MODIFY,
				WakeUpMessagesHelper.FormatPersonModifyMessage(person.Id, person.CardNo, newCard, loanCard, person.Outsider,
				person.CompNo, person.License, person.Name, person.Club, startTime));
		}


		/// <summary>
		/// Does the same as ChangeStartTimeForAll, but only for one category and only when that
		/// category's results are confirmed. The shift always goes through
		/// ChangeCategoryStartTimes, with no extra confirmation.
		/// </summary>
		public static void ChangeCategoryStartTime(Category category, RepairGridBase grid, ILanguageProvider langProvider, string databaseAddress, Cursor cursor)
		{
      CompetitionDatabase db = new CompetitionDatabase(databaseAddress);
			if(db.CategoryHasResults(category.Id))
			{
				if(Utilities.MessageBox(langProvider.GetString("COMPETITORS_HAVE_RESULTS.Text"), MessageBoxButtons.YesNo, MessageBoxIcon.Question)==DialogResult.No)
				{// have results
					return;
				}//else continue
			}
			// create a new dialog form and initialize it
			StarttimeChangeForm updateTime = new StarttimeChangeForm();
			langProvider.ChangeLanguage(updateTime);
			if(updateTime.ShowDialog()==DialogResult.OK)
			{// time change amount was provided
				TimeSpan changeTime = updateTime.ChangeTime;
				bool earlier = updateTime.Earlier;
				if(changeTime.Seconds==0 && changeTime.Minutes==0 && changeTime.Hours==0)
				{
					// no time change
					return;
				}
				ChangeCategoryStartTimes(cursor, db, earlier, changeTime, langProvider, grid, category);
			}
		}

    /// <summary>
    /// Shifts the first start time of the given category, or of every category of the current day
    /// when category is null. The changed categories and one relay-category wake-up message per
    /// category are saved in a single call that carries no persons.
    /// </summary>
    private static void ChangeCategoryStartTimes(Cursor cursor, CompetitionDatabase db, bool earlier, TimeSpan amount,
      ILanguageProvider langProvider, RepairGridBase grid, Category category)
    {
      cursor = Cursors.WaitCursor;
      List<Category> categories = new List<Category>();
      if (category == null)
      {
        Category[] cats = db.GetCategoriesOfCurrentDay();
        if (cats != null && cats.Length > 0)
        {
          categories.AddRange(cats);
        }
      }
      else
      {
        categories.Add(category);
      }
      if (categories.Count > 0)
      {
        List<WakeupMessage> messages = new List<WakeupMessage>();
        List<Category> toBeModified = new List<Category>();
        foreach (Category cat in categories)
        {
          // Only the first subcategory's first start time is read and written back.
          TimeSpan currentFirstStart = cat.SubCategories.Values[0].FirstStartTime;
          if (earlier)
          {
            // Shifting earlier past midnight first adds a day. For example, 00:10 moved 30 minutes
            // earlier becomes 24:10, then 23:40.
            if (currentFirstStart.Ticks - amount.Ticks < 0)
            {
              currentFirstStart += TimeSpan.FromDays(1);
            }
            currentFirstStart -= amount;
          }
          else
          {
            // Shifting later past a whole day subtracts a day afterwards. For example, 23:50 moved
            // 30 minutes later becomes 24:20, then 00:20.
            if (currentFirstStart.Ticks + amount.Ticks > TimeSpan.FromDays(1).Ticks)
            {
              currentFirstStart += amount;
              currentFirstStart -= TimeSpan.FromDays(1);
            }
            else
            {
              currentFirstStart += amount;
            }
					}
					cat.SubCategories.Values[0].FirstStartTime = currentFirstStart;
					toBeModified.Add(cat);
					// The new first start is sent as TimeSpan.ToString() text, for example
					// 23:40:00, together with the category's stored leg finish end time and mass
					// start time.
					string message = WakeUpMessagesHelper.FormatRelayCategoryModified(cat.Id, cat.s_LegFinishEndTime, cat.s_RelayMassStartTime, currentFirstStart.ToString());
          WakeupMessage msg = WakeupMessage.CreateMessage(WakeUpMessagesHelper.WAKEUP_MESSAGE_RELAY_CATEGORY_MODIFY, message);
          messages.Add(msg);
        }
				// save to database
				bool gotConnection;
				if (db.DoRepairClientModify(new Dictionary<int, PersonWrapper>(), messages, out gotConnection, true, toBeModified, null))
				{
					if (!gotConnection)
					{
						cursor = Cursors.Default;
						Utilities.OkMessageBox(langProvider.GetString("NO_CONNECTION_TO_DATABASE.Text"), MessageBoxIcon.Information);
					}
					// The grid is cleared after every save that returns true, with or without a
					// connection, so it stops showing the old times.
					grid.ClearGrid();
				}
				else
				{
					cursor = Cursors.Default;
					Utilities.OkMessageBox(langProvider.GetString("DATA_ALREADY_MODIFIED_WITH_ANOTHER_CLIENT.Text"), MessageBoxIcon.Information);
				}
			}
		}


		/// <summary>
		/// Applies the same wrap-around shift to every person of the current day who has a start
		/// time. The whole array is then saved with the amount in whole seconds and a flag that is
		/// true for later.
		/// </summary>
		private static void ChangeStartTimesForAllPersons(Cursor cursor, CompetitionDatabase db, bool earlier, TimeSpan amount,
      ILanguageProvider langProvider, RepairGridBase grid)
    {
      cursor = Cursors.WaitCursor;
			Person[] persons = db.GetAllPersonsOfCurrentDay();
			if(persons!=null && persons.Length>0)
			{
				foreach(Person person in persons)
				{
					// Persons without a start time keep none, but they are still part of the array
					// that is saved.
					if(person.StartTime.HasValue)
					{
						if(earlier)
						{
							// For example, a start of 00:05 moved 10 minutes earlier becomes 24:05
							// and then 23:55; one of 23:55 moved 10 minutes later becomes 24:05
							// and then 00:05.
							if((person.StartTime.Value.Ticks - amount.Ticks)<0)
							{
								person.StartTime = person.StartTime + TimeSpan.FromDays(1);
							}
							person.StartTime = person.StartTime - amount;
						}
						else
						{
							if((person.StartTime.Value.Ticks + amount.Ticks) > TimeSpan.FromDays(1).Ticks)
							{
								person.StartTime = person.StartTime + amount;
								person.StartTime = person.StartTime - TimeSpan.FromDays(1);
							}
							else
							{
								person.StartTime = person.StartTime + amount;
							}
						}
					}
				}
				bool gotConnection;
				// The amount is passed as seconds, for example 1:30:00 as 5400, with !earlier
				// marking a later shift.
				if(db.DoRepairClientChangeStartTimeOfAllPersons(persons, out gotConnection, Convert.ToInt32(amount.TotalSeconds), !earlier))
				{
					if(!gotConnection)
					{
						cursor = Cursors.Default;
						Utilities.OkMessageBox(langProvider.GetString("NO_CONNECTION_TO_DATABASE.Text"), MessageBoxIcon.Information);
					}
					grid.ClearGrid();
				}
				else
				{
					cursor = Cursors.Default;
					Utilities.OkMessageBox(langProvider.GetString("DATA_ALREADY_MODIFIED_WITH_ANOTHER_CLIENT.Text"), MessageBoxIcon.Information);
				}
			}
		}

		/// <summary>
		/// Creates a direct A4 engine with fixed margins and the given font size, based on the
		/// startup folder. The layout dictionary stays empty unless readLayouts is set, in which
		/// case the relay layout file in the startup folder fills it. The handler uses
		/// file-database media, the current language code, the club setting and the competition's
		/// timing accuracy.
		/// </summary>
		private static void PreparePrinting(out PrintEngine engine, out PrintHandler handler, int fontSize, CompetitionDatabase db, ILanguageProvider langProvider, LocalCompetitionData localDb, bool readLayouts)
		{
			engine = PrintEngine.CreateDirectFixedMarginsA4Engine(Application.StartupPath, fontSize);
			Dictionary<string, Dictionary<int, int[]>> printLayouts = new Dictionary<string, Dictionary<int, int[]>>();
			if(readLayouts)
			{
				Utilities.ReadPrintLayouts(Application.StartupPath + "\\print_layouts_relay.xml", printLayouts);
			}
      handler = new PrintHandler(engine, db, PrintMedias.EPrinter, langProvider.GetLanguageCode(), Application.StartupPath, localDb.runnerRegisterClubs, printLayouts, localDb.timingAccuracy, false);
		}
	}
}
