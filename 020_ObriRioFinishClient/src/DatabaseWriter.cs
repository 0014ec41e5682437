/*
 * Runs an endless loop that takes competitors from an IDbWriteObserver and writes each result to
 * the competition database. After a successful write it stores the competitor locally as a .bcp
 * file, may print a split-time slip and reports the save. A false result or an exception leads to
 * a report and a wait. Each report to the observer is repeated with short sleeps until the
 * observer returns true, so a slow observer holds up the writer. Begin never returns, so it needs
 * a thread of its own.
 */
using System;
using System.Threading;
using System.Drawing.Printing;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using ObriRio.DataAccessLayer;
using ObriRio.PrintingEngine;
using ObriRio.UtilityClasses;
using ObriRio.CommunicationClasses;

namespace ObriRio.FinishClient
{
    #region IDbWriteObserver

    /// <summary>
    /// The writer calls each bool method again and again, with a sleep in between, until it returns
    /// true.
    /// </summary>
    public interface IDbWriteObserver
    {
        /// <summary>
        /// Gets competitor.
        /// </summary>
        /// <returns></returns>
        CompetitorInfo GetCompetitor();

        /// <summary>
        /// Error occurred.
        /// </summary>
        /// <param name="competitor"></param>
        /// <param name="e"></param>
        /// <param name="logOnly"></param>
        /// <returns></returns>
        bool ErrorOccurred(CompetitorInfo competitor, Exception e, bool logOnly);

        /// <summary>
        /// Printing split times.
        /// </summary>
        /// <returns></returns>
        bool Printing();

        /// <summary>
        /// Competitor saved.
        /// </summary>
        /// <param name="competitor"></param>
        /// <returns></returns>
        bool CompetitorSaved(CompetitorInfo competitor);

        /// <summary>
        /// No connection.
        /// </summary>
        /// <param name="competitor"></param>
        /// <returns></returns>
        bool NoConnection(CompetitorInfo competitor);

        /// <summary>
        /// Print split times.
        /// </summary>
        /// <param name="printErrors"></param>
        /// <param name="preferences"></param>
        void PrintSplitTimes(out CardReaderControl.EPrintingPreferences preferences, out bool printErrors);
    }

    #endregion IDbWriteObserver

    /// <summary>
    /// DatabaseWriter.
    /// </summary>
    public class DatabaseWriter
    {
        #region Private Variables

        /// <summary>
        /// Local competition data used when printing: competition settings, the club register and
        /// timing accuracy.
        /// </summary>
        private LocalCompetitionData localDb;
        private IDbWriteObserver mainThread;
        private CompetitionDatabase db;
        private ILogProvider log;
        private string xmlPath;
        /// <summary>
        /// Passed to AddFinalResults as its last argument and logged when Begin starts.
        /// </summary>
        private bool dontUpdateTime;
	    private bool includeOutsidersInResults;
        private string applicationStartupPath = "";
        private string languageCode = "en";
        private string cardNotFoundErrorText = "";
        private string generalPrintFailedText = "";

        #endregion Private Variables

        #region Constructors
        /// <summary>
        /// Constructs a new DatabaseWriter.
        /// </summary>
        public DatabaseWriter(
            IDbWriteObserver main,
            string databaseConnection,
            string xmlPath,
            LocalCompetitionData localDb,
            string applicationStartupPath,
            string languageCode,
            string cardNotFoundErrorText,
            string generalPrintFailedText,
            bool dontUpdateTime,
            bool includeOutsidersInResults,
            ILogProvider log)
        {
            this.mainThread = main;
            this.dontUpdateTime = dontUpdateTime;
            this.db = new CompetitionDatabase(databaseConnection, false);
            this.xmlPath = xmlPath;
            this.localDb = localDb;
            this.applicationStartupPath = applicationStartupPath;
            this.languageCode = languageCode;
            this.cardNotFoundErrorText = cardNotFoundErrorText;
            this.generalPrintFailedText = generalPrintFailedText;
	        this.includeOutsidersInResults = includeOutsidersInResults;
            this.log = log;
        }

        #endregion Constructors

        #region Private Logger Methods

        /// <summary>
        /// Does nothing when no log provider was given; messages carry a DatabaseWriter:: prefix.
        /// </summary>
        private void Log(string message)
        {
            if (this.log != null) 
                this.log.FireLog("DatabaseWriter::" + message);
        }
        
        private void Log(string method, Exception ex)
        {
            Log(method + "() " + ex.Message);         
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Polls once a second while GetCompetitor returns null. The writer keeps no queue, so a
        /// failed competitor is retried only if GetCompetitor returns it again.
        /// </summary>
        public void Begin()
        {
            this.Log("onlinemaali käytössä: " + this.dontUpdateTime);
            while (true)
            {
                CompetitorInfo competitor = this.mainThread.GetCompetitor();
                if (competitor == null)
                {
                    Thread.Sleep(1000);
                    continue;
                }

                this.SetDataToDatabase(competitor);
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Writes one competitor. It builds the punch rows and sends them to AddFinalResults with
        /// status, time, penalty and a wake-up message. On success it saves locally, prints if
        /// asked and reports the save; on failure it reports and waits.
        /// </summary>
        private void SetDataToDatabase(CompetitorInfo competitor)
        {
            DataAccessLayer.Results[] punches = null;

            try
            {
                // GetResults throws when a punch code is not a number and returns null when there
                // are no punches; a throw counts as a failed attempt.
                punches = competitor.GetResults();
            }
            catch (Exception ex) 
            {
                ReportErrorAndWait(competitor, ex);
                return;
            }

            bool result = false;
            try
            {
                // Starts as the current UTC time and is passed by ref so TryParseCardReadTime can
                // replace it with the time stored on the competitor.
                DateTime cardReadTime = DateTime.UtcNow;
                DateTime parsedCardReadTime;
                if (Utilities.TryParseCardReadTime(competitor.cardReadTime, out parsedCardReadTime))
                    cardReadTime = parsedCardReadTime;
				
                result = this.db.AddFinalResults(
                    punches,
                    (int)competitor.status,
                    competitor.explanation,
                    cardReadTime,
                    competitor.time,
                    competitor.penalty,
                    WakeUpMessagesHelper.WAKEUP_MESSAGE_NEW_RESULT,
                    WakeUpMessagesHelper.FormatNewResultMessage(
                        competitor.categoryId,
                        competitor.subCategoryId,
                        competitor.personId,
                        competitor.startTime,
                        competitor.newCard,
                        competitor.updateStartTimePersonId,
                        competitor.updateStartTime,
                        competitor.updateCardPersonId,
                        competitor.updateCard),
                    competitor.cardOriginalContent,
                    this.dontUpdateTime);
            }
            catch (Exception ex)
            {
                ReportErrorAndWait(competitor, ex);
                return;
            }

            if (result)
            {
                // Set before saving so the local file records the successful write.
                competitor.writtenToDatabase = true;
                DoCompetitorInfoSave(competitor);

                CardReaderControl.EPrintingPreferences preferences;
                bool printErrors;
                // The observer decides for each competitor; only PRINT_FULL_PRINT prints a slip,
                // and printErrors decides whether failures print an error slip.
                this.mainThread.PrintSplitTimes(out preferences, out printErrors);
                if (preferences == CardReaderControl.EPrintingPreferences.PRINT_FULL_PRINT)
                {
                    ReportPrintingSplitTimes();

                    // Persons are looked up by card number, so a changed card (newCard not -1) is
                    // printed under its new number.
                    if (competitor.newCard != -1)
                        PrintSplitTimes(competitor.newCard, printErrors, preferences);
                    else 
                        PrintSplitTimes(competitor.card, printErrors, preferences);
                }
                ReportCompetitorSaved(competitor);
            }
            else // No connection.
            {
                // A false result from AddFinalResults is taken as a lost connection. The wait adds
                // up to about ten seconds: count is the milliseconds already spent polling, so
                // three refused polls (3000) leave a 7000 ms sleep, and 10000 or more adds none.
                int count = ReportNoConnection(competitor);
                if (count < 10000)
                    Thread.Sleep(10000 - count);
            }
        }
        
        /// <summary>
        /// Handles a failed attempt: counts it, saves the competitor locally, reports it as
        /// log-only and pauses ten seconds before the loop asks for the next competitor.
        /// </summary>
        private void ReportErrorAndWait(CompetitorInfo competitor, Exception e)
        {
            competitor.writeRetryCount++;
            DoCompetitorInfoSave(competitor);
            ReportError(competitor, e, true);       
            Thread.Sleep(10000);
        }

        /// <summary>
        /// Saves the competitor as .xml, then renames it to .bcp. The old .bcp is deleted first,
        /// ignoring any failure such as a missing file, because File.Move throws when the target
        /// exists. If saving or renaming fails, the error is traced and the .xml is removed.
        /// </summary>
        private void DoCompetitorInfoSave(CompetitorInfo competitor)
        {
            try
            {
                competitor.Save(this.xmlPath);
                try
                {
                    File.Delete(this.xmlPath + competitor.GetBcpName());
                }
                catch
                {
                }
                File.Move(this.xmlPath + competitor.GetXmlName(), this.xmlPath + competitor.GetBcpName());
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
                try { File.Delete(this.xmlPath + competitor.GetXmlName()); } catch (Exception e) { ErrorHandler.Trace(e); }
            }
        }

        /// <summary>
        /// Repeats the report every second until the observer accepts it.
        /// </summary>
        private void ReportError(CompetitorInfo competitor, Exception e, bool logOnly)
        {
            while (!this.mainThread.ErrorOccurred(competitor, e, logOnly))
            {
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Reports that split times are being printed.
        /// Waits until reply has been received
        /// </summary>
        private void ReportPrintingSplitTimes()
        {
            while (!this.mainThread.Printing())
                Thread.Sleep(100);
        }

        private void ReportCompetitorSaved(CompetitorInfo competitor)
        {
            while (!this.mainThread.CompetitorSaved(competitor))
            {
                Thread.Sleep(1000);
            }
        }


        /// <summary>
        /// Reports that saving competitor to database has been failed.
        /// Waits until reply has been received
        /// </summary>
        /// <param name="competitor"></param>
        /// <returns></returns>
        private int ReportNoConnection(CompetitorInfo competitor)
        {
            int count = 0;
            while (!this.mainThread.NoConnection(competitor))
            {
                Thread.Sleep(1000);
                // Counts the milliseconds slept, which SetDataToDatabase takes off its ten-second
                // wait.
                count += 1000;
            }
            return count;
        }


        /// <summary>
        /// Prints the split-time slip for the first person found with cardNo. Course controls and
        /// their meaningful flags come from the first source that applies: the person's own course,
        /// the only course of the person's subcategory, or the only course of the category's only
        /// subcategory. When none applies, no course controls are passed and the flag map stays
        /// empty.
        /// </summary>
        private void PrintSplitTimes(int cardNo, bool printErrors, CardReaderControl.EPrintingPreferences preferences)
        {
            try
            {
                // A null result prints a card-not-found slip, with cardNo formatted into the
                // configured text, but only when errors are to be printed.
                Person[] persons = this.db.GetPersonsWithCardNumber(cardNo);
                if (persons != null)
                {
                    Controlpoint[] controlpoints = this.db.GetAllControlpointsOfCurrentDay();

                    Person p = persons[0];

                    /* Haetaan kilpailijan emitlaskentatiedot */
                    Competition c = Competition.GetCompetition(this.localDb);
                    // Reads the category's results so the person's results, timing type and
                    // category name on the slip come from the same data.
                    CategoryPrints categoryPrints = new CategoryPrints(p.CategoryId, p.SubCategoryId);
                    categoryPrints.Read(this.db, c);
                    Results[] results = categoryPrints.GetPersonResults(p);

                    // Radan kontrollit
                    SortedList<int, Controlpoint> courseControlpoints = null;
                    // Tallennu kontrolle Hashtable meaning/valid-merkintöihin
                    Dictionary<Controlpoint, bool> mp = new Dictionary<Controlpoint, bool>();
                    if (p.CourseId > 0)
                    {
                        Course course = this.db.GetCourseByPrimaryKey(p.CourseId);
                        if (course != null)
                        {
                            courseControlpoints = course.ControlPoints;

                            foreach(Course.ControlpointInfo controlpointInfo in course.ControlpointInfos.Values)
                            {
                                // A controlpoint listed more than once keeps the meaningful flag
                                // of its first entry.
                                if (!mp.ContainsKey(controlpointInfo.Controlpoint))
                                    mp.Add(controlpointInfo.Controlpoint, Convert.ToBoolean(controlpointInfo.IsMeaningful));
                            }
                        }
                    }
                    else if (p.SubCategoryId > 0)
                    {
                        Course[] courses = this.db.GetCoursesOfSubcategory(p.SubCategoryId);
                        if (courses != null && courses.Length == 1)
                        {
                            courseControlpoints = courses[0].ControlPoints;
                            foreach(Course.ControlpointInfo controlpointInfo in courses[0].ControlpointInfos.Values)
                            {
                                if (!mp.ContainsKey(controlpointInfo.Controlpoint))
                                    mp.Add(controlpointInfo.Controlpoint, Convert.ToBoolean(controlpointInfo.IsMeaningful));
                            }
                        }
                    }
                    else 
                    {
                        Category cat = this.db.GetCategoryByPrimayKey(categoryPrints.CategoryId);
                        if (cat != null && cat.SubCategories.Count == 1)
                        {
                            Course[] courses = this.db.GetCoursesOfSubcategory(cat.SubCategories.Values[0].Id);
                            if (courses != null && courses.Length == 1)
                            {
                                courseControlpoints = courses[0].ControlPoints;
                                foreach(Course.ControlpointInfo controlpointInfo in courses[0].ControlpointInfos.Values)
                                {
                                    if (!mp.ContainsKey(controlpointInfo.Controlpoint))
                                        mp.Add(controlpointInfo.Controlpoint, Convert.ToBoolean(controlpointInfo.IsMeaningful));
                                }
                            }
                        }
                    }

                    PrintEngine printEngine;
                    PrintHandler printHandler;
                    // Split slips use font size 8; error slips use 10.
                    this.PreparePrinting(out printEngine, out printHandler, 8);
                    printHandler.PrintPunchData(
                        p,
                        results,
                        categoryPrints.TimingType,
                        categoryPrints.Name,
                        "",
                        courseControlpoints,
                        c,
                        categoryPrints,
                        controlpoints,
                        this.includeOutsidersInResults,
                        false,
                        mp,
                        null);

                    printEngine.DoPrint(false);


                    // Waits two seconds after DoPrint before going back to the write loop.
                    System.Threading.Thread.Sleep(2000);
                }
                else
                {
                    string header = string.Format(this.cardNotFoundErrorText, cardNo);
                    if (printErrors)
                        this.PrintError(header, null);
                }
            }
            catch (InvalidPrinterException) { }
            catch (Exception e)
            {
                // Any other failure prints the general failure text followed by the exception
                // message, when errors are to be printed.
                string header = this.generalPrintFailedText + e.Message;
                if (printErrors)
                    this.PrintError(header, e);
            }
        }

        /// <summary>
        /// Prints a header and an optional exception as an error slip; any failure while printing
        /// is swallowed so the write loop keeps running.
        /// </summary>
        private void PrintError(string header, Exception e)
        {
            try
            {
                PrintEngine printEngine;
                PrintHandler printHandler;
                this.PreparePrinting(out printEngine, out printHandler, 10);

                printHandler.PrintErrorMessage(header, e);

                printEngine.DoPrint(false);

                System.Threading.Thread.Sleep(2000);
            }
            catch
            {}
        }


        /// <summary>
        /// Creates a direct-printing A4 engine with fixed margins and the given font size. The
        /// handler uses the configured language and startup path, plus the club register and timing
        /// accuracy from localDb.
        /// </summary>
        private void PreparePrinting(out PrintEngine engine, out PrintHandler handler, int fontSize)
        {    
            engine = PrintEngine.CreateDirectFixedMarginsA4Engine("", fontSize);
            handler = new PrintHandler(
                engine, 
                null, 
                PrintMedias.EPrinter, 
                this.languageCode,
                this.applicationStartupPath, 
                this.localDb.runnerRegisterClubs, 
                null, 
                this.localDb.timingAccuracy,
                false);
        }


        #endregion Private Methods
    }
}
