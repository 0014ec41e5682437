/*
 * Takes finished competitors' card reads from an observer and writes them to the competition
 * database, one at a time, in an endless loop. For each one, it stores the results, keeps a local
 * XML backup of the record, may assign a new card number and may print split times. It then
 * reports back through observer callbacks, each retried until it returns true. On failure it
 * reports an error or lost connection and pauses about ten seconds before taking the next
 * competitor. CompetitorInfo is the XML-serialized record of one card read, and Control holds one
 * punch in that record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Drawing.Printing;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.PrintingEngine;
using ObriRio.CommunicationClasses;
using System.Windows.Forms;

namespace ObriRio.FinishClient
{
    /// <summary>
    /// Begin never returns, so the caller has to run it on a thread it can give up. All database
    /// work and printing happen on that thread, and results reach the owner only through the
    /// IDbWriteObserver callbacks.
    /// </summary>
    public class DatabaseWriter
    {
        private LocalCompetitionData localDb;
        /// <summary>
        /// Supplies competitors to write and receives every status report; each report method below
        /// polls it until it returns true.
        /// </summary>
        private IDbWriteObserver mainThread;
        private CompetitionDatabase db;
        private string applicationStartupPath = "";
        private ILogProvider log;
        private string xmlPath;
        private string languageCode = "en";
        private string cardNotFoundErrorText = "";
        private string generalPrintFailedText = "";
        /// <summary>
        /// Passed unchanged as the last argument of AddFinalResults.
        /// </summary>
        private bool dontUpdateTime;
        /// <summary>
        /// Passed unchanged to PrintPunchData when split times are printed.
        /// </summary>
        private bool includeOutsidersInResults;
        
        public DatabaseWriter(IDbWriteObserver main, string databaseConnection, string xmlPath, LocalCompetitionData localDb, string applicationStartupPath, string languageCode, string cardNotFoundErrorText, string generalPrintFailedText, bool dontUpdateTime, bool includeOutsidersInResults, ILogProvider log)
        {
            this.mainThread = main;
            this.dontUpdateTime = dontUpdateTime;
            db = new CompetitionDatabase(databaseConnection, false);
            this.xmlPath = xmlPath;
            this.localDb = localDb;
            this.applicationStartupPath = applicationStartupPath;
            this.languageCode = languageCode;
            this.cardNotFoundErrorText = cardNotFoundErrorText;
            this.generalPrintFailedText = generalPrintFailedText;
            this.includeOutsidersInResults = includeOutsidersInResults;
            this.log = log;
        }

        /// <summary>
        /// Prefixes the class name to the message; when no log provider was given the message is
        /// dropped.
        /// </summary>
        private void Log(string message)
        {
            if(this.log != null)
                this.log.FireLog("DatabaseWriter::" + message);
        }

        private void Log(string method, Exception ex)
        {
            this.Log(method + "() " + ex.Message); 
        }

        /// <summary>
        /// Asks the observer for work once a second while it returns null. Each competitor is
        /// processed to completion, including database write, printing and reporting, before the
        /// next one is fetched, so writes happen strictly in the order the observer hands them out.
        /// </summary>
        public void Begin()
        {
            while(true)
            {
                CompetitorInfo competitor = this.mainThread.GetCompetitor();
                if(competitor == null)
                {
                    Thread.Sleep(1000);
                    continue;
                }
                else
                {
                    this.SetDataToDatabase(competitor);
                }
            }
        }

        /// <summary>
        /// Failures while building results or writing them go through ReportErrorAndWait. A write
        /// that returns false goes through ReportNoConnection. Only a true return marks the
        /// competitor written and triggers the card update, printing and the saved report.
        /// </summary>
        private void SetDataToDatabase(CompetitorInfo competitor)
        {
            Results[] res = null;
            try
            {
                res = competitor.GetResults();
            }
            catch(Exception ex)
            {
                this.ReportErrorAndWait(competitor, ex);
                return;
            }

            bool r = false;
            DateTime time;

            try
            {
                // Parsed with the current culture; the default empty cardReadTime makes Parse
                // throw, which takes the error path below.
                time = DateTime.Parse(competitor.cardReadTime);
                // The wake-up message carries category, subcategory, person, start time and the
                // start-time update fields. A false return from AddFinalResults is handled as a
                // lost connection.
                r = this.db.AddFinalResults(res, (int)competitor.status, competitor.explanation, time, competitor.time, competitor.penalty, WakeUpMessagesHelper.WAKEUP_MESSAGE_NEW_RESULT, WakeUpMessagesHelper.FormatNewResultMessage(competitor.categoryId, competitor.subCategoryId, competitor.personId, competitor.startTime, competitor.updatePersonId, competitor.updateStartTime), competitor.cardOriginalContent, this.dontUpdateTime);
            }
            catch(Exception ex)
            {
                this.ReportErrorAndWait(competitor, ex);
                return;
            }
            if(r)
            {
                // Set before saving, so the backup file records that the result reached the
                // database.
                competitor.writtenToDatabase = true;
                this.DoCompetitorInfoSave(competitor);
                // A newCard other than -1 holds a card number to assign to the person. Errors here
                // are ignored, so the result still counts as saved.
                if(competitor.newCard != -1)
                {
                    try
                    {
                        Person p = this.db.GetPersonByPrimaryKey(competitor.personId, true);
                        if(p != null)
                            if(competitor.newCard != -1)
                                this.db.UpdatePersonCard(p, competitor.newCard);
                    }
                    catch
                    {
                    }
                }

                CardReaderControl.EPrintingPreferences printPreferences;
                bool printErrors;

                // The observer chooses, through the out parameters, whether to print and whether
                // error sheets are printed.
                mainThread.PrintSplitTimes(out printPreferences, out printErrors);

                // Printing happens only for PRINT_FULL_PRINT. When the card changed, the person is
                // looked up by the new number, because that is the one now stored.
                if(printPreferences == CardReaderControl.EPrintingPreferences.PRINT_FULL_PRINT)
                {
                    this.ReportPrintingSplitTimes();
                    if(competitor.newCard != -1)
                        this.PrintSplitTimes(competitor.newCard, printErrors, printPreferences);
                    else
                        this.PrintSplitTimes(competitor.card, printErrors, printPreferences);    
                }
 
                this.ReportCompetitorSaved(competitor);
            }
            else
            {
                // Makes the total pause at least ten seconds: if the observer accepted after 3000
                // ms, the thread sleeps another 7000 ms. At 10000 ms or more there is no extra
                // sleep.
                int waited = this.ReportNoConnection(competitor);
                if(waited < 10000)
                    Thread.Sleep(10000 - waited);
            }
        }

        /// <summary>
        /// Counts the failed attempt and saves it in the backup before reporting it with logOnly
        /// set. It then holds the writer thread for ten seconds.
        /// </summary>
        private void ReportErrorAndWait(CompetitorInfo competitor, Exception e)
        {
            competitor.writeRetryCount++;
            this.DoCompetitorInfoSave(competitor);
            this.ReportError(competitor, e, true);
            Thread.Sleep(10000);
        }

        /// <summary>
        /// Save writes &lt;card&gt;.xml, any old &lt;card&gt;.bcp is removed, and the new file is
        /// renamed to &lt;card&gt;.bcp, so a finished save leaves only the .bcp file. File.Move
        /// throws when the target exists, hence the delete first. xmlPath is joined directly to the
        /// file names while Save adds a backslash itself, so the rename only finds the file when
        /// xmlPath already ends with a backslash.
        /// </summary>
        private void DoCompetitorInfoSave(CompetitorInfo competitor)
        {
            try
            {
                competitor.Save(this.xmlPath);
                try
                {
                    // Fails harmlessly when no earlier backup exists.
                    File.Delete(this.xmlPath + competitor.GetBcpName());
                }
                catch
                {
                }
                File.Move(this.xmlPath + competitor.GetXmlName(), this.xmlPath + competitor.GetBcpName());

            }
            catch(Exception ex)
            {
                // On any failure the half-finished .xml is removed, so a stale .xml is not left
                // beside the backup.
                ErrorHandler.Trace(ex);
                try
                {
                    File.Delete(this.xmlPath + competitor.GetXmlName());
                }
                catch(Exception e)
                {
                    ErrorHandler.Trace(e);
                }
            }
        }

        /// <summary>
        /// Polls once a second until the observer accepts the error.
        /// </summary>
        private void ReportError(CompetitorInfo competitor, Exception e, bool logOnly)
        {
            while(!mainThread.ErrorOccurred(competitor, e, logOnly))
                Thread.Sleep(1000);
        }

        /// <summary>
        /// Polls every 100 ms, a shorter wait than the other reports, because printing follows
        /// straight after.
        /// </summary>
        private void ReportPrintingSplitTimes()
        {
            while(!mainThread.Printing())
                Thread.Sleep(100);
        }

        private void ReportCompetitorSaved(CompetitorInfo competitor)
        {
            while(!mainThread.CompetitorSaved(competitor))
                Thread.Sleep(1000);
        }

        /// <summary>
        /// Returns the milliseconds spent waiting, counted in 1000 ms steps, so that
        /// SetDataToDatabase can top the pause up to ten seconds.
        /// </summary>
        private int ReportNoConnection(CompetitorInfo competitor)
        {
            int timeWaited = 0;
            while(!mainThread.NoConnection(competitor))
            {
                Thread.Sleep(1000);
                timeWaited+=1000;
            }
            return timeWaited;
        }

        /// <summary>
        /// Looks up the person holding the card, resolves the course controls, and prints the split
        /// sheet with font size 8. Any failure other than a printer error prints an error sheet,
        /// but only when printErrors is set.
        /// </summary>
        private void PrintSplitTimes(int cardNo, bool printErrors, CardReaderControl.EPrintingPreferences preferences)
        {
            try
            {
                Person[] plist = this.db.GetPersonsWithCardNumber(cardNo);
                if(plist != null)
                {
                    Controlpoint[] allControls = this.db.GetAllControlpointsOfCurrentDay();
                    // Only the first person with this card number is printed.
                    Person person = plist[0];
                    Competition competition = Competition.GetCompetition(this.localDb);
                    CategoryPrints cpSplits = new CategoryPrints(person.CategoryId, person.SubCategoryId);
                    
                    cpSplits.Read(this.db, competition);
                    Results[] publicResults = cpSplits.GetPersonResults(person);

                    // The course is found in one of three ways: from the person's own course; from
                    // a subcategory with exactly one course; or from a category with exactly one
                    // subcategory that has exactly one course. In any other case courseControls
                    // stays null and isControlMeaningful stays empty.
                    SortedList<int, Controlpoint> courseControls = null;
                    Dictionary<Controlpoint, bool> isControlMeaningful = new Dictionary<Controlpoint, bool>();

                    if(person.CourseId > 0)
                    {
                        Course course = db.GetCourseByPrimaryKey(person.CourseId);
                        if(course != null)
                        {
                            courseControls = course.ControlPoints;

                            foreach(Course.ControlpointInfo cInfo in course.ControlpointInfos.Values)
                            {
                                // The same controlpoint can occur more than once in a course; the
                                // first entry's meaningful flag is kept and later ones are
                                // skipped, which would otherwise throw on Add.
                                if(!isControlMeaningful.ContainsKey(cInfo.Controlpoint))
                                    isControlMeaningful.Add(cInfo.Controlpoint, Convert.ToBoolean(cInfo.IsMeaningful));
                            }
                        }
                    }
                    else if(person.SubCategoryId > 0)
                    {
                        Course[] courses = db.GetCoursesOfSubcategory(person.SubCategoryId);
                        if(courses != null && courses.Length == 1)
                        {
                            courseControls = courses[0].ControlPoints;

                            foreach(Course.ControlpointInfo cInfo in courses[0].ControlpointInfos.Values)
                            {
                                if(!isControlMeaningful.ContainsKey(cInfo.Controlpoint))
                                    isControlMeaningful.Add(cInfo.Controlpoint, Convert.ToBoolean(cInfo.IsMeaningful));
                            }
                        }
                    }
                    else
                    {
                        Category category = db.GetCategoryByPrimayKey(cpSplits.CategoryId);
                        if(category != null && category.SubCategories.Count == 1)
                        {
                            Course[] courses = db.GetCoursesOfSubcategory(category.SubCategories.Values[0].Id);
                            if(courses != null && courses.Length == 1)
                            {
                                courseControls = courses[0].ControlPoints;

                                foreach(Course.ControlpointInfo cInfo in courses[0].ControlpointInfos.Values)
                                {
                                    if(!isControlMeaningful.ContainsKey(cInfo.Controlpoint))
                                        isControlMeaningful.Add(cInfo.Controlpoint, Convert.ToBoolean(cInfo.IsMeaningful));
                                }
                            }
                        }
                    }

                    PrintEngine printEngine = null;
                    PrintHandler handler = null;
                    // Split sheets use font size 8; error sheets use 10.
                    this.PreparePrinting(out printEngine, out handler, 8);
                    handler.PrintPunchData(person, publicResults, cpSplits.TimingType, cpSplits.Name, "", courseControls, competition, cpSplits, allControls, this.includeOutsidersInResults, false, isControlMeaningful, null);
                    printEngine.DoPrint(false);

                    Thread.Sleep(2000);
                }
                else
                {
                    // cardNotFoundErrorText is a format string whose {0} receives the card number.
                    string headerText = string.Format(this.cardNotFoundErrorText, cardNo);
                    if(printErrors)
                        this.PrintError(headerText, null);
                }
            }
            catch(InvalidPrinterException )
            {
            }
            catch(Exception ex)
            {
                // The exception message is appended directly to the general failure text.
                string headerText = this.generalPrintFailedText + ex.Message;
                if(printErrors)
                    this.PrintError(headerText, ex);
            }
        }

        /// <summary>
        /// Prints a header and optional exception details on their own sheet; any failure,
        /// including a missing printer, is ignored.
        /// </summary>
        private void PrintError(string header, Exception e)
        {
            try
            {
                PrintEngine printEngine = null;
                PrintHandler handler = null;
                this.PreparePrinting(out printEngine, out handler, 10);

                handler.PrintErrorMessage(header, e);
                printEngine.DoPrint(false);

                Thread.Sleep(2000);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Both printouts share this setup: a direct A4 engine with fixed margins, and a
        /// card-reader handler configured with the language, startup path, club setting and timing
        /// accuracy from localDb.
        /// </summary>
        private void PreparePrinting(out PrintEngine engine, out PrintHandler handler, int fontSize)
        {
            engine = PrintEngine.CreateDirectFixedMarginsA4Engine("", fontSize);
            handler = new PrintHandler(engine, null, PrintMedias.EPrintMediaCardReader, this.languageCode, this.applicationStartupPath, this.localDb.runnerRegisterClubs, null, localDb.timingAccuracy);
        }

    }

    /// <summary>
    /// Serialized to &lt;card&gt;.xml by Save, so two records with the same card number share one
    /// file name. Equality and the == and != operators compare personId only.
    /// </summary>
    [XmlRoot("competitorInfo")]
    public class CompetitorInfo
    {
        /// <summary>
        /// The numeric values are sent as int to AddFinalResults, while the XML stores the names
        /// given in XmlEnum; declaration order does not follow the values.
        /// </summary>
        public enum Status
        {
            [XmlEnum("OK")]EOk = 1,
            [XmlEnum("DisqProposal")]EDisqProposal = 4,
            [XmlEnum("Disq")]EDisq = 2,
            [XmlEnum("DNF")]EDnf = 3,
            [XmlEnum("WriteError")]EError = 5
        }

        [XmlElement("id")] public int personId;
        [XmlElement("category")] public string categoryName;
        [XmlElement("categoryId")] public int categoryId;
        [XmlElement("subCategoryId")] public int subCategoryId;
        [XmlElement("name")] public string name;
        [XmlElement("club")] public string club;
        [XmlElement("course")] public string course;
        [XmlElement("compno")] public int compNo;
        [XmlElement("card")] public int card;
        [XmlElement("time")] public int time;
        [XmlElement("penalty")] public int penalty;
        [XmlElement("status_confirmed")] public bool statusConfirmed;
        [XmlElement("explanation")] public string explanation = "";
        [XmlElement("status")] public Status status = Status.EOk;
        [XmlElement("written_to_database")] public bool writtenToDatabase;
        [XmlElement("card_read_time")] public string cardReadTime = "";
        [XmlElement("write_retry_count")] public int writeRetryCount;
        /// <summary>
        /// Stored under the element name needs_update; -1 means no card change.
        /// </summary>
        [XmlElement("needs_update")] public int newCard = -1;
        [XmlElement("loan_card")] public bool loanCard;
        [XmlElement("started_early")] public bool startedEarly;
        /// <summary>
        /// These three default to -1 and are passed into the new-result wake-up message.
        /// </summary>
        [XmlElement("start_time")] public int startTime = -1;
        [XmlElement("leg")] public int leg;
        [XmlElement("update_starttime_person_id")] public int updatePersonId = -1;
        [XmlElement("update_starttime")] public int updateStartTime = -1;
        [XmlElement("team")] public string team = "";

        /// <summary>
        /// Punches in read order; AddControl sets each one's order to its index.
        /// </summary>
        [XmlArray("controls")][XmlArrayItem("control", typeof(Control))] public ArrayList controls;
        [XmlElement("card_original_content")] public string cardOriginalContent = "";
        
        /// <summary>
        /// Reading is one-shot: the getter returns the stored rank and resets it to "-". After
        /// setting "3", the first read gives "3" and the next gives "-". The setter accepts "-" or
        /// an integer string; anything else is traced and leaves the rank unchanged.
        /// </summary>
        [XmlIgnore] public string Rank
        {
            get
            {
                string retVal = this.rank;
                if(this.rank != "-")
                    this.rank = "-";
                return retVal;
            }
            set
            {
                try
                {
                    if(value == "-")
                        this.rank = value;
                    else
                    {
                        // Called only to validate; the converted value is discarded.
                        Convert.ToInt32(value);
                        this.rank = value;
                    }
                }
                catch(Exception ex)
                {
                    ErrorHandler.Trace(ex);
                }
            }
        }

        [XmlIgnore] private string rank = "-";
        /// <summary>
        /// Not serialized; filled by AddErrorCode and emptied by Info and ClearInfo.
        /// </summary>
        [XmlIgnore] private ArrayList errorCodes;

        public CompetitorInfo()
        {
            this.controls = new ArrayList();
            this.errorCodes = new ArrayList();
        }

        /// <summary>
        /// Category fields and course are left unset here.
        /// </summary>
        public CompetitorInfo(Person p)
        {
            this.controls = new ArrayList();
            this.errorCodes = new ArrayList();
            this.personId = p.Id;
            this.name = p.Name;
            this.club = p.Club;
            this.compNo = p.CompNo;
            this.card = p.CardNo;
            this.loanCard = p.LoanCard;
        }

        public CompetitorInfo(int personId, string category, string name, string club, string course, int compNo, int card, int categoryId, int subCatId, bool loanCard)
        {
            this.personId = personId;
            this.categoryName = category;
            this.name = name;
            this.club = club;
            this.course = course;
            this.compNo = compNo;
            this.card = card;
            this.categoryId = categoryId;
            this.subCategoryId = subCatId;
            this.controls = new ArrayList();
            this.errorCodes = new ArrayList();
            this.loanCard = loanCard;
        }

        /// <summary>
        /// Without error codes this returns the penalty followed by one space, then the early-start
        /// text. With codes, parts are separated by two spaces and the codes follow
        /// breakingPunchesText as a comma list, as in "&lt;penalty&gt;  &lt;breaking&gt;31, 45".
        /// The codes are then cleared, so a second call no longer lists them.
        /// </summary>
        public string Info(string breakingPunchesText, string penaltyText, string earlyText, int categoryPenalty)
        {
            if(errorCodes.Count < 1)
            {
                string retVal = "";
                if(penalty > 0)
                    retVal += penaltyText + this.FormatPenalty(penalty, categoryPenalty) + " ";
                if(startedEarly)
                    retVal += earlyText;
                return retVal;
            }

            string buf = "";
            if(penalty > 0)
                buf += penaltyText + FormatPenalty(penalty, categoryPenalty) + "  ";
            if(startedEarly)
                buf += earlyText + "  ";
            buf += breakingPunchesText;

            for(int i = 0; i < errorCodes.Count; i++)
            {
                if(i == 0)
                    buf += errorCodes[i].ToString();
                else
                    buf += ", " + errorCodes[i].ToString();
            }
            errorCodes.Clear();
            return buf;
        }

        /// <summary>
        /// Writes path\&lt;card&gt;.xml using Encoding.Default, the system's non-Unicode code page,
        /// overwriting any file of that name.
        /// </summary>
        public void Save(string path)
        {
            if(!path.EndsWith("\\"))
                path += "\\";
            string fileName = string.Format("{0}{1}.xml", path, card);
            XmlSerializer ser = new XmlSerializer(typeof(CompetitorInfo));
            XmlTextWriter writer = new XmlTextWriter(fileName, Encoding.Default);   // File not in Unicode
            ser.Serialize(writer, this);
            writer.Close();
        }

        public string GetXmlName()
        {
            return string.Format("{0}.xml", card);
        }

        public string GetBcpName()
        {
            return string.Format("{0}.bcp", card);
        }

        public string GetTime(Competition.TimingAccuracy accuracy)
        {
            // The accuracy enum is cast to int and passed on to Utilities.GetTime.
            return Utilities.GetTime(this.time, (int) accuracy, false);
        }

        /// <summary>
        /// The count in brackets is penalty divided by categoryPenalty with integer division: 120
        /// and 60 give "(2)", 150 and 60 also give "(2)". Without a category penalty only the time
        /// is shown.
        /// </summary>
        private string FormatPenalty(int penalty, int categoryPenalty)
        {
            if(categoryPenalty > 0)
                return string.Format("{0} ({1})", Utilities.GetTime(penalty, 1000, false), penalty/categoryPenalty);
            return string.Format("{0}", Utilities.GetTime(penalty, 1000, false));
        }

        /// <summary>
        /// Overwrites any order already on the control, so orders run 0, 1, 2 in the order of the
        /// calls.
        /// </summary>
        public void AddControl(Control control)
        {
            int _order = this.controls.Count;
            control.order = _order;
            controls.Add(control);
        }

        /// <summary>
        /// Repeated codes are listed only once.
        /// </summary>
        public void AddErrorCode(string code)
        {
            if(!errorCodes.Contains(code))
                errorCodes.Add(code);
        }

        public void ClearInfo()
        {
            errorCodes.Clear();
        }

        /// <summary>
        /// Returns null when there are no punches. Each punch code goes through Convert.ToInt32, so
        /// a non-numeric code throws, which SetDataToDatabase handles through ReportErrorAndWait.
        /// All rows are tagged with the current competition day.
        /// </summary>
        public Results[] GetResults()
        {
            if(controls.Count < 1)
                return null;

            Results[] retVal = new Results[controls.Count];
            for(int i = 0; i < controls.Count; i++)
            {
                Control c = (Control) controls[i];
                retVal[i] = new Results(personId, c.order, Convert.ToInt32(c.punchCode), c.punchtime, c.fixedtime, Database.CurrentCompetitionDay.CompetitionDay);
            }
            return retVal;
        }

        /// <summary>
        /// A write error gives an error line; a confirmed status shows its status character, and an
        /// unconfirmed one shows "(?)".
        /// </summary>
        public override string ToString()
        {
            if(status == Status.EError)
                return string.Format("Virhe! {0} {1}", this.compNo, this.name);
            if(statusConfirmed)
                return string.Format("({0}) {1} {2}",CardReaderControl.GetStatusChar(this.status), this.compNo, this.name);
            return string.Format("(?) {0} {1}", this.compNo, this.name);
        }

        /// <summary>
        /// Requires the exact CompetitorInfo type, so derived instances never compare equal. Only
        /// personId is compared.
        /// </summary>
        public override bool Equals(object o)
        {
            if(o == null || o.GetType() != typeof(CompetitorInfo))
                return false;
            if(this.personId == ((CompetitorInfo) o).personId)
                return true;
            return false;
        }

        /// <summary>
        /// The hash comes from the ToString text, so it changes whenever status, statusConfirmed,
        /// compNo or name change.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        /// <summary>
        /// Two nulls are equal and one null is unequal. Otherwise only personId decides, matching
        /// Equals.
        /// </summary>
        public static bool operator ==(CompetitorInfo competitor1, CompetitorInfo competitor2)
        {
            if(object.ReferenceEquals(competitor1, null) && !object.ReferenceEquals(competitor2, null))
                return false;
            if(!object.ReferenceEquals(competitor1, null) && object.ReferenceEquals(competitor2, null))
                return false;
            if(object.ReferenceEquals(competitor1, null) && object.ReferenceEquals(competitor2, null))
                return true;
            if( object.Equals( competitor1.personId, competitor2.personId) )
                return true;
            return false;
        }

        /// <summary>
        /// The exact negation of ==, case by case.
        /// </summary>
        public static bool operator !=(CompetitorInfo competitor1, CompetitorInfo competitor2)
        {
            if(object.ReferenceEquals(competitor1, null) && !object.ReferenceEquals(competitor2, null))
                return true;
            if(!object.ReferenceEquals(competitor1, null) && object.ReferenceEquals(competitor2, null))
                return true;
            if(object.ReferenceEquals(competitor1, null) && object.ReferenceEquals(competitor2, null))
                return false;
            if(competitor1.personId != competitor2.personId)
                return true;
            return false;
        }
        
    }

    /// <summary>
    /// One punch, stored as attributes of a control element inside the controls list.
    /// </summary>
    public class Control
    {
        [XmlAttribute("order")] public int order;
        [XmlAttribute("code")] public string punchCode;
        [XmlAttribute("punchtime")] public int punchtime;
        [XmlAttribute("fixedtime")] public int fixedtime;
      
        public Control()
        {
        }

        /// <summary>
        /// order stays 0 until AddControl sets it.
        /// </summary>
        public Control(string punchCode, int punchtime, int fixedtime)
        {
            this.punchCode = punchCode;
            this.punchtime = punchtime;
            this.fixedtime = fixedtime;
        }

        
    }



}
