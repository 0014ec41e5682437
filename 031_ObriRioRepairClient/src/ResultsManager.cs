/*
 * Rebuilds competitors' punch results from card logs and recalculates stored results, exchanging
 * all data with the grid through IContentProvider. ReadLog finds each row's card in a quoted text
 * log, or in an XML backup named after the card number, and hands the record's flat field array to
 * HandleEmitFields. GetEmitFieldsFromBcpFile rebuilds the text layout from XML, so both sources
 * share one parser. RecalculatobriRio instead passes stored punches to ResultsRecalculator. Both
 * paths stage values through the Set* calls, then call ShowNewResults, or ClearNewResults on
 * failure.
 */
using ObriRio.CalculationManager;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.IO;

namespace ObriRio.RepairClient
{
  public class ResultsManager
  {
    /// <summary>
    /// Row-based access to the grid; the callers here read rows from 1 upward. The bool of
    /// GetPerson picks the original record or the editable copy, and the Set* members stage values
    /// that ShowNewResults displays and ClearNewResults discards.
    /// </summary>
    public interface IContentProvider
    {
      int GetRowsCount();
      Person GetPerson(int row, bool original);
      SortedList<int, Controlpoint> GetControlpoints(int row);
      int GetCurrentPenalty(int row);
      Results[] GetResults(int row, bool newResults);
      Dictionary<Controlpoint, bool> GetControlpointInfos(int row);
      Category GetCategory(int row);
      void SetNewResults(int row, List<Results> results);
      void SetNewStatus(int row, bool statusOk);
      void SetNewPenalty(int row, int penalty);
      void SetNewResultTime(int row, int time);
      void SetCardReadingTime(int row, DateTime time);
      void ShowNewResults();
      void ClearNewResults();
    }

    private LocalCompetitionData localDb;

    private IContentProvider contentProvider;
    private ILanguageProvider langProvider;
    private ILogProvider log;

    /// <summary>
    /// Indexes into the comma-split log record: the card number, the card reading time, and the
    /// first field of the code/time pairs that follow, where each pair takes two fields.
    /// </summary>
    private static readonly int FIELD_CARD_NO = 3;
    private static readonly int FIELD_CARD_READ_TIME = 5;
    private static readonly int FIELD_FIRST_RESULT = 9;

    /// <summary>
    /// Unit of every computed time. It stays Seconds until ReadLog copies the competition's
    /// accuracy, so a recalculation run before any log read works in seconds.
    /// </summary>
    protected Competition.TimingAccuracy timingAccuracy = Competition.TimingAccuracy.Second;

    public ResultsManager(IContentProvider contentProvider, ILanguageProvider langProvider, ILogProvider log)
    {
      this.contentProvider = contentProvider;
      this.langProvider = langProvider;
      this.log = log;
    }

    /// <summary>
    /// Read log using the correct reader
    /// </summary>
    public string ReadLog(string logFile, LocalCompetitionData localDb, Competition.TimingAccuracy punchTimesAreInAccuracy, out bool exception)
    {
      // Kept for HandleEmitFields, which looks up categories in this copy.
      this.localDb = localDb;

      timingAccuracy = localDb.timingAccuracy;

      exception = false;
      string msg = "";

      try
      {
        int rowCount = this.contentProvider.GetRowsCount();

        // Row 0 is skipped; every later row is matched against the log on its own and adds its own
        // message.
        for (int i = 1; i < rowCount; i++)
        {
          Person person = this.contentProvider.GetPerson(i, true);

          // The card number comes from the editable copy, so a number changed in the grid is the
          // one searched for.
          int cardNo = this.contentProvider.GetPerson(i, false).CardNo;

          // is it an SAC-emit file ?
          if (logFile.EndsWith("txt"))
          {
            // A .txt log is scanned to its end for records that begin with the quoted X marker.
            bool cardWasFound = false;

            StreamReader logReader = null;

            string[] emitFields = null;

            try
            {
              logReader = new StreamReader(new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.Default);

              string logRow = null;

              // look for the correct card number in the log
              while ((logRow = logReader.ReadLine()) != null)
              {
                if (logRow.StartsWith("\"X\""))
                {
                  try
                  {
                    // Quotes are stripped before splitting, so fields hold bare values; a card
                    // field that is not numeric throws, and that record is skipped.
                    logRow = logRow.Replace("\"", "");

                    emitFields = logRow.Split(',');

                    // check the card number
                    if (Convert.ToInt32(emitFields[FIELD_CARD_NO]) == cardNo)
                    {
                      // found new format log message
                      if (logRow.Contains(",250,"))
                        break;

                      //found
                      cardWasFound = true;
                    }

                    // Reached only when the record did not break out. A matching record without a
                    // 250 field only sets cardWasFound and the scan continues, so the first
                    // matching record that has a 250 field is the one used.
                    emitFields = null;
                  }
                  catch
                  {
                    // presume it wasn't found
                    emitFields = null;
                  }

                }
              }
            }
            catch
            {
            }
            finally
            {
              // Closing in finally releases the file, which was opened with FileShare.ReadWrite so
              // other writers are not blocked.
              if (logReader != null)
                logReader.Close();
            }

            // Fields survive only for a match with a 250 field. A match without one reports
            // READER_NOT_FOUND2, and no match at all reports CARD_NOT_FOUND.
            if (emitFields != null)
            {
              try
              {
                // emiDatas tuli logitiedostosta
                msg += HandleEmitFields(emitFields, i, localDb, punchTimesAreInAccuracy, this.contentProvider.GetControlpointInfos(i));
              }
              catch (Exception ex)
              {
                // An exception while parsing one competitor's record becomes a message, so the
                // remaining rows are still processed.
                msg += string.Format("\n{0} : Undefined error: {1}", person.Name, ex.Message);
              }
            }
            else if (cardWasFound)
            {
              // log found but not written because reader was not found.
              msg += string.Format(GetString("READER_NOT_FOUND2.Text"), person.Name);
            }
            else
            {
              // card not found
              msg += string.Format(GetString("CARD_NOT_FOUND.Text"), person.Name);
            }
          }
          else if (logFile.EndsWith("bcp"))
          {
            try
            {
              // A .bcp backup is read only for the row whose card number equals the file name; for
              // example, 123456.bcp is read for card 123456. A non-numeric file name throws and is
              // reported as card not found.
              if (Convert.ToInt32(Path.GetFileNameWithoutExtension(logFile)) == (int)cardNo)
              {
                string[] emitFields = GetEmitFieldsFromBcpFile(logFile, (int)cardNo);

                // null means the XML could not be read or parsed.
                if (emitFields == null)
                {
                  // card not found
                  msg += string.Format(GetString("CARD_NOT_FOUND.Text"), person.Name);
                }
                else
                {
                  try
                  {
                    // emiDatas tuli logitiedostosta
                    msg += HandleEmitFields(emitFields, i, localDb, punchTimesAreInAccuracy, this.contentProvider.GetControlpointInfos(i));
                  }
                  catch (Exception ex)
                  {
                    msg += string.Format("\n{0} : Undefined error: {1}", person.Name, ex.Message);
                  }
                }
              }
              else
              {
                // card not found
                msg += string.Format(GetString("CARD_NOT_FOUND.Text"), person.Name);
              }
            }
            catch
            {
              // card not found
              msg += string.Format(GetString("CARD_NOT_FOUND.Text"), person.Name);
            }
          }

          // Called after each row, so staged results appear row by row.
          this.contentProvider.ShowNewResults();
        }

        return msg;
      }
      catch (Exception ex)
      {
        // An exception escaping the per-row handling aborts the whole run, discards all staged
        // results and returns only the exception message.
        exception = true;
        this.contentProvider.ClearNewResults();
        return ex.Message;
      }
    }


    /// <summary>
    /// Recalculates every row from 1 upward using the punches already stored, and concatenates the
    /// per-row messages. With fewer than two rows there is nothing to do, so an empty string is
    /// returned.
    /// </summary>
    public string RecalculatobriRio(out bool exception)
    {
      exception = false;
      int rowCount = this.contentProvider.GetRowsCount();
      if (rowCount < 2)
        return "";

      string msg = "";

      try
      {
        for (int i = 1; i < rowCount; i++)
        {
          msg += RecalculatobriRioForRow(i, true);
        }

        this.contentProvider.ShowNewResults();

        return msg;
      }
      catch (Exception ex)
      {
        // Logged, then cleared like a failed log read, so no partial recalculation stays staged.
        Log("RecalculatobriRio", ex);
        exception = true;
        this.contentProvider.ClearNewResults();
        return ex.Message;
      }
    }


    /// <summary>
    /// Checks run in order: category, stored punches, course, then finish state; the first that
    /// fails becomes the row's message. A CheckingStatus of 5 or 0 is reported as not finished.
    /// With returnFinishMessage false, a successful run returns an empty string.
    /// </summary>
    public string RecalculatobriRioForRow(int row, bool returnFinishMessage)
    {
      string msg = "";

      Person person = this.contentProvider.GetPerson(row, true);

      Category category = this.contentProvider.GetCategory(row);

      if (category == null)
        return string.Format(GetString("CATEGORY_UNCLEAR.Text"), person.Name);

      Results[] results = this.contentProvider.GetResults(row, false);

      if (results == null)
        return string.Format(GetString("NO_PUNCHES.Text"), person.Name);

      SortedList<int, Controlpoint> cps = this.contentProvider.GetControlpoints(row);

      if (cps == null)
        return string.Format(GetString("NO_COURSE.Text"), person.Name);

      if (person.CheckingStatus == 5 || person.CheckingStatus == 0)
        return string.Format(GetString("HAS_NOT_FINISHED.Text"), person.Name);

      // The reader-not-found text is formatted here so the recalculator can return it through
      // Message when Calculate fails.
      var recalculator = ResultsRecalculator.Create(person, results, category, cps, string.Format(GetString("READER_NOT_FOUND.Text"), person.Name), this.timingAccuracy, this.contentProvider.GetControlpointInfos(row));

      if (!recalculator.Calculate())
        return recalculator.Message;

      List<Results> resultTable = new List<Results>();
      resultTable.AddRange(recalculator.NewResults);

      this.contentProvider.SetNewResults(row, resultTable);

      bool statusOk = false;

      // Only a NewCheckingStatus of 1 is staged as accepted; any other value stages a failed
      // status.
      if (recalculator.NewCheckingStatus == 1)
      {
        this.contentProvider.SetNewStatus(row, true);
        statusOk = true;
      }
      else
      {
        this.contentProvider.SetNewStatus(row, false);
      }

      // A category with a penalty always stages an accepted status, which overrides a failed
      // status from the recalculator.
      if (category.Penalty > 0)
      {
        this.contentProvider.SetNewStatus(row, true);
        statusOk = true;
      }

      bool resultChanged = false;

      // check if the results have changed
      if (person.ResultTime != recalculator.NewResultTime)
      {
        resultChanged = true;
      }
      // Accepting a competitor whose status was not already 1 counts as a change even when the
      // time is unchanged.
      if (statusOk && person.CheckingStatus != 1)
      {
        resultChanged = true;
      }

      // The penalty is staged first. If it differs from the row's current penalty, the editable
      // person copy is updated too and the row counts as changed.
      this.contentProvider.SetNewPenalty(row, recalculator.NewPenalty);

      if (this.contentProvider.GetCurrentPenalty(row) != recalculator.NewPenalty)
      {
        this.contentProvider.GetPerson(row, false).PenaltyCount = recalculator.NewPenalty;
        resultChanged = true;
      }

      // Missing original results or a different row count count as a change; otherwise the rows
      // are compared pairwise with the != operator of Results until one differs.
      if (recalculator.OriginalResults == null ||
        recalculator.NewResults.Length != recalculator.OriginalResults.Length)
      {
        resultChanged = true;
      }
      else
      {
        for (int i = 0; i < recalculator.NewResults.Length; i++)
        {
          if (recalculator.NewResults[i] != recalculator.OriginalResults[i])
          {
            resultChanged = true;
            break;
          }
        }
      }

      this.contentProvider.SetNewResultTime(row, recalculator.NewResultTime);

      if (returnFinishMessage)
      {
        if (!resultChanged)
        {
          msg += string.Format(GetString("CALCULATE_DONE_NO_CHANGES.Text"), person.Name);
        }
        else
        {
          msg += string.Format(GetString("CALCULATE_DONE.Text"), person.Name.ToUpper());
        }
      }

      return msg;
    }


    /// <summary>
    /// Turns an XML backup into the text-log layout. It starts from X,0,0 and the card number
    /// zero-padded to six digits, appends the card_read_time text twice, then the card number and
    /// two 0000 fields for the controls element, then a three-digit code and a five-digit time for
    /// each control element. When the read time holds no comma, the card number lands at index 3,
    /// the read time at 4 and 5, and the first code at 9. Any failure returns null.
    /// </summary>
    private string[] GetEmitFieldsFromBcpFile(string filePath, int cardNo)
    {
      try
      {
        string emitFields = string.Format("X,0,0,{0:000000},", cardNo);

        XmlTextReader reader = new XmlTextReader(filePath);
        // External resources are not resolved and any DTD is skipped.
        reader.XmlResolver = null;
        reader.DtdProcessing = DtdProcessing.Ignore;

        while (reader.Read())
        {
          if (reader.NodeType == XmlNodeType.Element)
          {
            string elementName = reader.Name;

            if (elementName == "card_read_time")
            {
              // "Card read time: yyyy,mm,dd,hh,mm,ss";
              string readTime = reader.ReadElementContentAsString();
              emitFields += string.Format("{0},{0},", readTime);
            }
            else if (elementName == "controls")
            {
              emitFields += string.Format("{0},0000,0000,", cardNo);
            }
            else if (elementName == "control")
            {
              // Both attributes are read from the same control element; a value that does not
              // parse as a number makes the whole file yield null.
              reader.MoveToAttribute("code");
              int code = Convert.ToInt32(reader.Value);
              reader.MoveToAttribute("punchtime");
              int punchTime = Convert.ToInt32(reader.Value);
              // A new control
              emitFields += string.Format("{0:000},{1:00000},", code, punchTime);
            }
          }
        }

        // done reading the file
        return emitFields.Split(',');
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Data tuli logitiedostosta
    /// </summary>
    private string HandleEmitFields(string[] emitFields, int row, LocalCompetitionData localDb, Competition.TimingAccuracy punchTimesAreInAccuracy, Dictionary<Controlpoint, bool> controlpointInfos)
    {
      Person person = this.contentProvider.GetPerson(row, true);

      Category category = this.localDb.categories[person.CategoryId];

      if (category == null)
        return string.Format(GetString("CATEGORY_NOT_FOUND.Text"), person.Name);

      bool interval = false;
      // TimingMode 2 sets interval handling, which allows a missing start time and takes the
      // running time from card times alone.
      if (category.TimingMode == 2)
        interval = true;

      if (person.SubCategoryId > 0)
      {
        SubCategory subCategory = category.SubCategories[person.SubCategoryId];
      }
      else
      {
        // Without a chosen subcategory, the category may have at most one.
        if (category.SubCategories.Count > 1)
          return string.Format(GetString("SUBCATEGORY_NOT_SET.Text"), person.Name);

        SubCategory subCategory = category.SubCategories.Values[0];
      }

      SortedList<int, Controlpoint> cps = this.contentProvider.GetControlpoints(row);

      // An empty course is rejected because the last entry in course order is used as the finish
      // control.
      if (cps == null || cps.Count < 1)
        return string.Format(GetString("COURSE_DATA_NOT_FOUND.Text"), person.Name);

      ///////////////HÄTÄTUNNUSTA ENDILLE:
      for (int i = 0; i < emitFields.Length; i++)
      {
        // The first field equal to 999 is replaced by the finish control's first punch code,
        // padded to two digits, so it later matches the finish control.
        if (emitFields[i] == "999")
        {
          emitFields[i] = string.Format("{0:00}", cps.Values[cps.Count - 1].Punchcodes[0]);
          break;
        }
      }

      #region Read the card reading time

      // Lukijan ajan haku (string) hh:mm:ss:d
      string time = emitFields[FIELD_CARD_READ_TIME];

      // Lukijan ajan parsetus long
      DateTime finishTime;
      // A read time that does not parse stops this row with a message quoting the raw text.
      if (!Utilities.TryParseCardReadTime(time, out finishTime))
        return "Date Parsing Failed : (" + time + ")";

      // The unrounded reading time is staged; only the copy used for calculation is rounded to the
      // punch accuracy.
      this.contentProvider.SetCardReadingTime(row, finishTime);

      #endregion

      finishTime = CalculationsHandler.Round(finishTime, punchTimesAreInAccuracy);

      // lähtöaika
      TimeSpan starttime;
      // In interval mode a missing start time counts from zero; otherwise the row ends with
      // NO_STARTTIME.
      if (!person.StartTime.HasValue)
      {
        if (interval)
        {
          starttime = TimeSpan.FromSeconds(0);
        }
        else
        {
          return GetString("NO_STARTTIME.Text");
        }
      }
      else
      {
        starttime = person.StartTime.Value;
      }

      TimeSpan endtime = finishTime.TimeOfDay;

      // Start and finish clock times are turned into counts in the competition's accuracy.
      int start = CalculationsHandler.GetTime(starttime, timingAccuracy);
      int end = CalculationsHandler.GetTime(endtime, timingAccuracy);

      // Jos lukija ei löytänyt
      int electronicTime = 0;
      int readerTime = 0;

      //Control statc_bit lue viimeinen
      Controlpoint finishControl = cps.Values[cps.Count - 1];

      // Zero when the finish control is not matched before the first 250 pair.
      int lastPunchTime = ResolveLastPunchTime(cps, emitFields, punchTimesAreInAccuracy);

      // Electronic punchingin selvittely
      for (int i = FIELD_FIRST_RESULT; i < emitFields.Length; i += 2)
      {
        // The first 250 pair gives readerTime. electronicTime is readerTime minus the finish punch
        // time, or, with no finish punch, minus the time of the pair just before it; for example,
        // a readerTime of 3600 and a finish punch at 3540 give 60. A 0 code just before the 250
        // pair leaves electronicTime at 0.
        if (emitFields[i] == "250")
        {
          readerTime = CalculationsHandler.ConvertPunchTime(emitFields[i + 1], punchTimesAreInAccuracy, timingAccuracy);

          if (lastPunchTime == 0)
          {
            // New format : this is the only punch
            if (emitFields[i - 2] == "0")
            {
              electronicTime = 0;
              break;
            }

            // Reader : Used to be 0, calculate electronictime some other way
            electronicTime = readerTime - CalculationsHandler.ConvertPunchTime(emitFields[i - 1], punchTimesAreInAccuracy, timingAccuracy);
          }
          else
          {
            electronicTime = readerTime - lastPunchTime;
          }
          break;
        }
      }

      // Marauksen lopetus
      if (readerTime == 0)
      {
        // Having no 250 pair, or one whose time is zero, means the record cannot be timed.
        return string.Format(GetString("READER_NOT_FOUND2.Text"), person.Name);
      }

      int realTime = 0;
      int penaltyTime = 0;

      // Jos aikaa ei ole merkitty normaalisti tracking-menetelmällä niin renntimeillä lasketaan ajat
      if (electronicTime != 0)
      {
        // Jos intervalliajo asetetaan startimeksi edellisen aika
        if (interval)
        {
          // In interval mode the running time is readerTime minus electronicTime, which is the
          // card time of the punch used above.
          realTime = readerTime - electronicTime;
        }
        // Jos normaali tracking-aikaus
        else
        {
          // Normal mode uses wall-clock times: finish reading time minus start minus
          // electronicTime. When the reading time is earlier than the start, GetDay's value is
          // added; for example, start 85800, end 600 and electronicTime 60 give 600 + 86400 -
          // 85800 - 60 = 1140 in seconds accuracy.
          realTime = end - start - electronicTime;
          if (end < start)
          {
            int day = CalculationsHandler.GetDay(this.timingAccuracy);
            realTime = end + day - start - electronicTime;
          }
          // penaltyTime is the offset between card times and this running time, later subtracted
          // from each matched punch; with readerTime 3600 in the example above it is 3600 - 60 -
          // 1140 = 2400.
          penaltyTime = readerTime - electronicTime - realTime;
        }
      }
      else
      {
        realTime = 0;
        penaltyTime = 0;
      }

      // Negative running times are clamped to zero.
      if (realTime < 0)
        realTime = 0;

      // Rows are numbered by tableindex; row 0 has code 0 and time 0 and stores the penaltyTime
      // offset.
      List<Results> resultTable = new List<Results>();

      // Maalin tuloAika asetetaan 0
      resultTable.Add(new Results(person.Id, 0, 0, 0, penaltyTime, Database.CurrentCompetitionDay.CompetitionDay));

      int tableindex = 1;

      // Becomes false when a course control has no matching code before the 250 pair.
      bool statusOk = true;

      //Foreach rasti
      int indx2 = FIELD_FIRST_RESULT;

      int penaltyCount = 0;

      int lastResultTime = 0;
      int lastPunchedTime = 0;

      // Sum of leg times into controls whose time is not used; it is subtracted from the running
      // time after the loop.
      int volkswagens = 0;

      int controlIndex = 0;
      // zero indexed because it is used in a loop later
      foreach (Controlpoint currentControl in cps.Values)
      {
        // Scans from indx2, the first unused pair. Because indx2 only moves forward, controls are
        // matched in course order and each punch serves at most one control.
        for (int i = indx2; i < emitFields.Length; i += 2)
        {
          // Otetaan rastin koodi
          int cpCode = Convert.ToInt32(emitFields[i]);

          // Rauliks!
          if (cpCode == 250)
          {
            // Reaching the 250 pair before this control's code fails the card. Since a 250 pair
            // exists once readerTime is nonzero, every unmatched control ends here.
            statusOk = false;
            break;
          }

          // Kyseessä ei ollut maalileimaus
          if (cpCode != 99 &&
            cpCode != 0 &&
            currentControl.Punchcodes.Contains(cpCode))
          {
            // Controls marked false in controlpointInfos keep their punches in the results, but
            // their leg time is removed from the running time.
            bool useTime = true;

            /////////////////////////////////////////////////////////
            // Volkswagen rasti, jonka aika ei välttämättä kelpaa
            /////////////////////////////////////////////////////////
            if (controlpointInfos.ContainsKey(currentControl))
              useTime = controlpointInfos[currentControl];

            // VolksWagen, lisätään kilsoja rastilta
            if (!useTime)
            {
              // Startti
              if (controlIndex == 0 && !interval)
              {
                // On the first control outside interval mode, the leg runs from the start, so
                // penaltyTime is subtracted from the card time.
                volkswagens += CalculationsHandler.ConvertPunchTime(emitFields[i + 1], punchTimesAreInAccuracy, timingAccuracy) - penaltyTime;
              }
              // Tai sitten jos aikaa kilsoissa on käytetty tai ensimmäinen rasti
              else if (lastPunchedTime > 0 || controlIndex == 0)
              {
                // Otherwise the leg is measured from the previously added punch; for example,
                // punches at 1380 and 1500 add 120. With no earlier punch, only the first control
                // adds its time, measured from zero.
                volkswagens += CalculationsHandler.ConvertPunchTime(emitFields[i + 1], punchTimesAreInAccuracy, timingAccuracy) - lastPunchedTime;
              }

              // Kilsojen määrästä ei tehdä omaa tulosrivikään, omat rivit on mahdolliset lisäpalat?
            }


            // Running times järjestykseen
            // The fixed punchcode doesnt produce erroneous calcs
            for (int j = indx2; j <= i; j += 2)
            {
              // Otetaan rastin koodi
              int cpCode2 = Convert.ToInt32(emitFields[j]);

              // Not any non-moving punches
              if (cpCode2 != 99 &&
                cpCode2 != 0)
              {
                // Punch time of this control
                int pTime = CalculationsHandler.ConvertPunchTime(emitFields[j + 1], punchTimesAreInAccuracy, timingAccuracy);

                // Follows the last row added; the next control's leg is measured from it.
                lastPunchedTime = pTime;

                int cPenaltyTime = 0;

                // Every pair from indx2 through the matched one becomes a result row, so extra
                // punches between controls are kept. Only the matched punch gets a split time, its
                // card time minus penaltyTime; the others get 0.
                if (j == i)
                {
                  cPenaltyTime = pTime - penaltyTime;
                  if (lastResultTime == 0)
                  {
                    lastResultTime = pTime;
                  }
                }

                resultTable.Add(new Results(person.Id, tableindex, cpCode2, pTime, cPenaltyTime, Database.CurrentCompetitionDay.CompetitionDay));
                tableindex++;
              }
            }
            // The next control's search starts after the matched pair.
            indx2 = i + 2; // Baddou
            break;
          } // control is found
        }  // For punches on current control
        controlIndex++;
      } // For controls

      // Legs into controls marked false in controlpointInfos are taken out of the running time.
      realTime -= volkswagens;

      // now indx2 is as read from the log.

      // headout the finish, bypasses the above array
      for (int i = indx2; i < emitFields.Length; i += 2)
      {
        // Pairs left after the last matched control, except codes 99 and 0, are added up to and
        // including the first 250 pair, whose split time is its card time minus penaltyTime.
        int cpCode = Convert.ToInt32(emitFields[i]);
        int pTime = CalculationsHandler.ConvertPunchTime(emitFields[i + 1], punchTimesAreInAccuracy, timingAccuracy);

        if (cpCode == 250)
        {
          int cPenaltyTime = pTime - penaltyTime;
          resultTable.Add(new Results(person.Id, tableindex, cpCode, pTime, cPenaltyTime, Database.CurrentCompetitionDay.CompetitionDay));
          tableindex++;
          break;
        }
        else if (cpCode != 99 && cpCode != 0)
        {
          resultTable.Add(new Results(person.Id, tableindex, cpCode, pTime, 0, Database.CurrentCompetitionDay.CompetitionDay));
          tableindex++;
        }
      }

      this.contentProvider.SetNewResults(row, resultTable);
      // Status is staged before penalties are applied, which may set it again.
      this.contentProvider.SetNewStatus(row, statusOk);

      int realPenalty = 0;
      // The penalty count is added to realTime multiplied by 1000 divided by the integer value of
      // timingAccuracy.
      if (category.Penalty > 0)
      {
        // Add the penalty manually
        int numPenalties = category.Penalty;

        // With an electronic time, each course control is searched for in order in the result rows
        // after row 0, and every control without a match adds category.Penalty; for example,
        // penalty 2 with one of five controls missing gives 2. The provider status is staged as
        // accepted while the local statusOk is set false, so the status check below adds no
        // change.
        if (electronicTime != 0)
        {
          this.contentProvider.SetNewStatus(row, true);
          statusOk = false;

          int counter = 1; // dummy lahtöPisteestä alkaa

          // Manual counting, handles passed extra controls
          for (int i = 0; i < cps.Values.Count; i++)
          {
            bool controlFound = false;
            Controlpoint cp = cps.Values[i];

            for (int j = counter; j < resultTable.Count; j++)
            {
              int cp2 = Convert.ToInt32(resultTable[j].PunchCode);

              // Otettiin rastikoodi jolloin onnistuneita rastituksia + 1
              if (cp.Punchcodes.Contains(cp2))
              {
                controlFound = true;

                counter = j + 1;
                break;
              }
            }

            // rasti pistettiin väärään paikkaan
            if (!controlFound)
              realPenalty += numPenalties;
          }
        }
        else
        {
          // Without an electronic time every control is charged; for example, penalty 2 on five
          // controls gives 10.
          realPenalty = numPenalties * cps.Count;
        }

        // Uusi ajaksi
        realTime += realPenalty * (1000 / (int)timingAccuracy);
      }

      bool resultChanged = false;

      // Jos ajat eivät ole samat päivitetään
      if (person.ResultTime != realTime)
      {
        resultChanged = true;
      }
      if (statusOk && person.CheckingStatus != 1)
      {
        resultChanged = true;
      }

      // Same as RecalculatobriRioForRow: the penalty is staged, and the editable person copy is
      // updated when it differs from the current penalty.
      this.contentProvider.SetNewPenalty(row, realPenalty);

      if (this.contentProvider.GetCurrentPenalty(row) != realPenalty)
      {
        this.contentProvider.GetPerson(row, false).PenaltyCount = realPenalty;
        resultChanged = true;
      }


      Results[] originalResults = this.contentProvider.GetResults(row, false);

      // resultTable always holds row 0, so a missing original always counts as changed; otherwise
      // row counts, then the rows themselves, are compared.
      if ((originalResults == null && resultTable.Count > 0) ||
        resultTable.Count != originalResults.Length)
      {
        resultChanged = true;
      }
      else
      {
        for (int i = 0; i < resultTable.Count; i++)
        {
          if (resultTable[i] != originalResults[i])
          {
            resultChanged = true;
            break;
          }
        }
      }

      // The time is staged in every case; only the message depends on resultChanged, with the name
      // upper-cased when something changed.
      this.contentProvider.SetNewResultTime(row, realTime);

      if (!resultChanged)
      {
        return string.Format(GetString("READ_FINISHED_WITHOUT_CHANGES.Text"), person.Name);
      }

      return string.Format(GetString("READ_FINISHED.Text"), person.Name.ToUpper());
    }



    /// <summary>
    /// Resolves last punchtime
    /// </summary>
    private int ResolveLastPunchTime(SortedList<int, Controlpoint> cps, string[] emitFields, Competition.TimingAccuracy punchTimesAreInAccuracy)
    {
      // Walks controls in course order; each search starts after the previous control's matched
      // pair and stops at a 250 code. For the last control it returns the time of that control's
      // first punch between the search start and the match, converted to timing accuracy. Returns
      // 0 when the finish control is never matched.
      int indx = ObriRio.UtilityClasses.CardLogReader.FIELD_FIRST_RESULT;

      // Foreach control
      for (int i = 0; i < cps.Count; i++)
      {
        Controlpoint currentCp = cps.Values[i];
        bool isFinishControl = i == cps.Count - 1;

        // Etsitään ohjelmoitu rasti tuloksista
        for (int j = indx; j < emitFields.Length; j += 2)
        {
          int emitCode = Convert.ToInt32(emitFields[j]);

          // Jos rauli niin aborttaa
          if (emitCode == 250)
          {
            // A 250 code ends the search for this control only; the next control searches again
            // from the same index.
            break;
          }

          // Kyseessä ei ollut maalileimaus
          if (emitCode != 99 &&
            emitCode != 0 &&
            currentCp.Punchcodes.Contains(emitCode))
          {
            // Verrataan ohjelmoitu rasti toisiin rastikoodeihin
            for (int k = indx; k <= j; k += 2)
            {
              // Otetaan rastin koodi
              int rowEmitCode = Convert.ToInt32(emitFields[k]);

              // Jos ei löydy statcheck bit, eikä maali mikä tahansa muukin olisi OK
              if (rowEmitCode != 99 &&
                rowEmitCode != 0)
              {
                int realTime = CalculationsHandler.ConvertPunchTime(emitFields[k + 1], punchTimesAreInAccuracy, timingAccuracy);

                if (isFinishControl && currentCp.Punchcodes.Contains(rowEmitCode))
                {
                  return realTime;
                }
              } // Jos löytyi ei statcheckbit
            } // Vertailu toiseen rastikoodiin

            // seuraava rasti seuraavalla kierroksella
            indx = j + 2;
            break;
          }
        }
      }

      return 0;
    }


    /// <summary>
    /// Localized texts come from the language provider by key; the format strings used here take
    /// the person's name as the first argument.
    /// </summary>
    private string GetString(string name)
    {
      return this.langProvider.GetString(name);
    }

    private void Log(string method, Exception ex)
    {
      // Log lines are prefixed with the class name and the method name.
      this.log.FireLog("ResultsManager::" + method + "() : " + ex.Message);
    }
    private void Log(string method, string message)
    {
      this.log.FireLog("ResultsManager::" + method + "() : " + message);
    }
  }
}
