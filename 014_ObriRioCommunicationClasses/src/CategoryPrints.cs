/*
 * Keeps one category's competitors (or, through ReadByCourse, one course's competitors) in five
 * status lists: open, OK, disqualified, did-not-finish and did-not-start; the OK list also holds
 * persons with a disqualification proposal. Next to the lists it keeps each person's punch
 * records, the control codes of every course and the online split points. Read or ReadByCourse
 * must run first: they clear the lists, load courses and split points, fill each list by checking
 * status with results for the finished groups and, in relay competitions, attach teams and legs.
 * Live updates then move or edit persons in place, refresh timeStamp and queue new-result and
 * split events, which the GetNew methods return oldest first. Ranking, prize and split queries
 * work on the sorted OK list and on a split table that PrepareSplitTimes must build before any
 * split reader is called.
 */
namespace ObriRio.CommunicationClasses
{
    using global::ObriRio.CalculationManager;
    using global::ObriRio.CalculationManager.Individual;
    using global::ObriRio.CalculationManager.Relay;
    using global::ObriRio.DataAccessLayer;
    using global::ObriRio.UtilityClasses;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Being serializable puts every instance field into the serialized form, the person lists and
    /// lookup dictionaries included, so any field added here must also hold a serializable type.
    /// </summary>
    [Serializable()]
    public class CategoryPrints
    {
        /// <summary>
        /// Category key used by Read. ReadByCourse treats the same value as a course key and passes
        /// it to GetCourseByPrimaryKey and GetCategoriesOfCourse. Together with subCategoryId it is
        /// the identity that Equals and the == and != operators compare. It stays at -1 on an
        /// instance built by Combine.
        /// </summary>
        private int categoryId = -1;
        /// <summary>
        /// When the category has several subcategories this must be a key of cat.SubCategories,
        /// because Read looks up the display name, first start time and start number through it.
        /// With a single subcategory Read replaces it with that subcategory's Id.
        /// </summary>
        private int subCategoryId = -1;
        /// <summary>
        /// Fallback course for persons whose own CourseId is below 1: PrepareSplitTimes, GetSplits
        /// and GetPersonControlpoints use it in that case. Read sets it only when the subcategory
        /// has exactly one course; ReadByCourse sets it to the course read.
        /// </summary>
        private int categoryCourseId = -1;
        /// <summary>
        /// Number of competition days. When it is above 1, every person query asks for multi-day
        /// data and ResolveCategorysDays probes each day for a category with the same name.
        /// </summary>
        private int dayCount = 1;

        private string name = "";
        /// <summary>
        /// Unit of every stored time. It is used by the would-be time estimate in GetOpenPerson, by
        /// the time formatting in GetPersonsPunchData and by the two-second tolerance in
        /// PrepareSplitTimes.
        /// </summary>
        private Competition.TimingAccuracy timingAccuracy = Competition.TimingAccuracy.Second;
        /// <summary>
        /// Timing mode copied from the category by Read. When it equals 2, GetOpen returns null, so
        /// GetBestPossibleUpcomingTime gives -1 and ReadyForAwards cannot use an upcoming-time
        /// estimate.
        /// </summary>
        private int timingType = 1;
        private TimeSpan categoryStartTime = new TimeSpan();
        private DateTime competitionStartTime = new DateTime();
        /// <summary>
        /// Last-change stamp written by SetTimeStamp as a yyyyMMddHHmmss number. It has one-second
        /// resolution, and a later change never produces a smaller value.
        /// </summary>
        private long timeStamp;
        /// <summary>
        /// Prize count resolved by CalculatePrizeAmount. It keeps its previous value when the
        /// setting is 0 or below -100.
        /// </summary>
        private int prizes = 0;
        /// <summary>
        /// Raw prize setting taken from the category. A positive value is a fixed number of prizes,
        /// -1 to -100 is a percentage of the official competitors, and 0 means no prizes.
        /// </summary>
        private int categoryPrizeAmount = 0;
        private bool isSubcategory = false;
        /// <summary>
        /// Count of persons in ok whose status is DisqProposal. ReadPersons sets it from the
        /// proposal query, and NewResult, RemovePerson and AddRange adjust it as such persons
        /// arrive or leave. Any new code path that adds or removes a proposal person has to keep it
        /// in step.
        /// </summary>
        private int disqProposalCount = 0;
        private int penalty = 0;
        private int startNumber;
        /// <summary>
        /// Open person that AddTemp has moved into ok for a provisional ranking. OpenCount and
        /// GetOpen still treat it as open until RestoreTemp clears it.
        /// </summary>
        private Person tempPerson = null;

        /// <summary>
        /// Online split points keyed 1..N in one run across every course of the category. With
        /// several courses, each SplitPoint's own order restarts at 1 per course. For example, two
        /// points on course A and one on course B give keys 1, 2, 3 with point orders 1, 2, 1.
        /// </summary>
        private Dictionary<int, SplitPoint> splitPoints;
        /// <summary>
        /// Queue of new-result events with the newest first, because AddNewResultEvent inserts at
        /// index 0. GetNewResults depends on this order to stop at the first event the caller
        /// already has.
        /// </summary>
        private List<NewResultEventWrapper> newResults;
        /// <summary>
        /// Split events, held newest first for the same reason as newResults. GetNewSplitResults
        /// relies on this order.
        /// </summary>
        private List<SplitWrapper> _newSplitPointResult;

        private int categoryGender;
        private double lateFee;
        private double fee;
        
        //Lists
        private List<Person> didNotStart;          //5
        private List<Person> disqualified;         //2
        private List<Person> didNotFinish;         //3
        private List<Person> ok;                   //1,4
        private List<Person> open;                 //0
        private List<Person> currentDayOkPersons;
        /// <summary>
        /// Punch records of each person as read from the database. PrepareSplitTimes starts reading
        /// them at index 1. Read fills entries only for the did-not-finish, disqualified and ok
        /// groups, so open and DNS persons have an entry only after NewResult or AddRange adds one.
        /// </summary>
        private Dictionary<int, Results[]> results;//personId-Results tabel
        /// <summary>
        /// Course id to that course's controls, keyed by the control's 1-based order on the course.
        /// Controls whose info could not be read leave a gap in the keys. HasMultipleCourses counts
        /// the outer keys.
        /// </summary>
        private Dictionary<int, Dictionary<int, PunchData>> courseCodes;
        /// <summary>
        /// Course id to length, climb and name data. CombinobriRio sets it to null, after which
        /// Length and Climb report 0.
        /// </summary>
        private Dictionary<int, CourseData> courseData;
        /// <summary>
        /// Split table built by PrepareSplitTimes: person id, then course order, then that
        /// control's times, positions and gaps. It is null until PrepareSplitTimes runs, so
        /// GetSplits, GetPersonSplitTimes, GetPersonsPunchData and CompetitorHasAllPunches need
        /// that call first.
        /// </summary>
        private Dictionary<int, Dictionary<int, PersonSplitTimeData>> personSplitData;

        public Dictionary<int, Results[]> Results
        {
            get { return results; }
        }

        public Dictionary<int, Dictionary<int, PunchData>> CourseCodes
        {
            get { return courseCodes; }
        }

        public int CategoryCourseId
        {
            get { return categoryCourseId; }
            set { categoryCourseId = value; }
        }

        public Competition.TimingAccuracy TimingAccuracy
        {
            get { return timingAccuracy; }
        }
        
        public double LateFee
        {
            get { return lateFee; }
        }

        public double Fee
        {
            get { return fee; }
        }

        public int CategoryGender
        {
            get { return categoryGender; }
        }

        public int Penalty
        {
            get { return penalty; }
        }

        public int TimingType
        {
            get { return timingType; }
        }

        public bool IsSubcategory
        {
            get { return isSubcategory; }
        }

        public int CategoryId
        {
            get { return categoryId; }
        }

        public int SubCategoryId
        {
            get { return subCategoryId; }
        }

        public int PrizeSetting
        {
            get { return categoryPrizeAmount; }
        }

        /// <summary>
        /// Negative percentage settings count as defined too; only a setting of exactly 0 gives
        /// false.
        /// </summary>
        public bool HasPrizesDefined
        {
            get
            {
                if (categoryPrizeAmount == 0)
                {
                    return false;
                }
                return true;
            }
        }

        public int Prizes
        {
            get { return prizes; }
        }

        public long TimeStamp
        {
            get { return timeStamp; }
        }

        public TimeSpan CategoryStartTime
        {
            get { return categoryStartTime; }
        }

        public DateTime CompetitionStartTime
        {
            get { return competitionStartTime; }
        }

        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Returns the length of the first course the dictionary yields. With several courses this
        /// is not a per-person value; GetCourseLength chooses by the person's own course instead.
        /// </summary>
        public double Length
        {
            get
            {
                if (courseData != null && courseData.Count > 0)
                {
                    foreach (CourseData cd in courseData.Values)
                    {
                        return cd.Length;
                    }
                }
                return 0;//should not happen
            }
        }

        public int Climb
        {
            get
            {
                if (courseData != null && courseData.Count > 0)
                {
                    foreach(CourseData cd in courseData.Values)
                    {
                        return cd.Climb;
                    }
                }
                return 0;//should not happen
            }
        }

        public int DisqProposalCount
        {
            get { return disqProposalCount; }
        }

        public int DnfCount
        {
            get
            {
                if (didNotFinish == null)
                {
                    return 0;
                }
                return didNotFinish.Count;
            }
        }

        public int DisqualifiedCount
        {
            get
            {
                if (disqualified == null)
                {
                    return 0;
                }
                return disqualified.Count;
            }
        }

        public int DnsCount
        {
            get
            {
                if (didNotStart == null)
                {
                    return 0;
                }
                return didNotStart.Count;
            }
        }

        /// <summary>
        /// tempPerson is added on top of the open list, because AddTemp has moved that person into
        /// ok while the person still has to count as open.
        /// </summary>
        public int OpenCount
        {
            get
            {
                if (open == null)
                {
                    return 0;
                }
                int count = open.Count;
                if (tempPerson != null)
                {
                    count += 1;
                }
                return count;
            }
        }

        public int OkCount
        {
            get
            {
                if (ok == null)
                {
                    return 0;
                }
                return ok.Count;
            }
        }

        /// <summary>
        /// Counts every person with a final status, DNS included; only open persons are left out.
        /// </summary>
        public int FinishedCount
        {
            get
            {
                return DnfCount + DisqualifiedCount + DnsCount + OkCount;
            }
        }

        /// <summary>
        /// Counts only persons who actually ran: ok, disqualified and did-not-finish. DNS and open
        /// are left out.
        /// </summary>
        public int StartedCount => DnfCount + DisqualifiedCount + OkCount;

        public int TotalCount
        {
            get
            {
                return DnfCount + DisqualifiedCount + DnsCount + OkCount + OpenCount;
            }
        }

        public List<Person> DidNotStart
        {
            get { return didNotStart; }
        }

        public List<Person> DidNotFinish
        {
            get { return didNotFinish; }
        }

        public List<Person> Disqualified
        {
            get { return disqualified; }
        }

        public List<Person> OK
        {
            get { return ok; }
        }

        public List<Person> Open
        {
            get { return open; }
        }

        /// <summary>
        /// Leg number to the persons who run that leg. ReadRelayContent fills it only in relay
        /// competitions, and MoveToLeg and NewRelayResult keep it current.
        /// </summary>
        public Dictionary<int, List<Person>> PersonsByLeg { get; private set; }

        /// <summary>
        /// Person id to team id, as returned by the database relation query in ReadRelayContent.
        /// </summary>
        public Dictionary<int, int> PersonsTeam { get; private set; }

        public List<Team> Teams { get; private set; }

        public bool IsRelay { get; private set; }

        /// <summary>
        /// Competition days on which a category with this name exists, filled by
        /// ResolveCategorysDays. ResultsCanBeCombined uses it.
        /// </summary>
        public List<int> CategoryDays { get; private set; }

        #region Construction
        
        /// <summary>
        /// Used only by Combine. It allocates the lists but leaves results, courseCodes,
        /// courseData, splitPoints and both event queues null, so a combined instance supports list
        /// and count members only.
        /// </summary>
        private CategoryPrints()
        {
            Construct();
        }

        public CategoryPrints(int catId, int subCatId)
        {
            categoryId = catId;
            subCategoryId = subCatId;
            // Construct allocates the status lists and relay collections. The lookup tables and
            // event queues are created here because the private constructor does not create them.
            Construct();

            results = new Dictionary<int, Results[]>();
            courseCodes = new Dictionary<int,Dictionary<int,PunchData>>();
            courseData = new Dictionary<int, CourseData>();
            splitPoints = new Dictionary<int, SplitPoint>();
            newResults = new List<NewResultEventWrapper>();
            _newSplitPointResult = new List<SplitWrapper>();
        }

        /// <summary>
        /// Gives every list and relay collection an empty instance, so the count and list members
        /// never see null on a newly built object.
        /// </summary>
        private void Construct()
        {
            didNotStart = new List<Person>();
            disqualified = new List<Person>();
            didNotFinish = new List<Person>();
            ok = new List<Person>();
            open = new List<Person>();
            PersonsByLeg = new Dictionary<int, List<Person>>();
            PersonsTeam = new Dictionary<int, int>();
            Teams = new List<Team>();
            CategoryDays = new List<int>();
        }

        /// <summary>
        /// Read competitors of category by course.
        /// </summary>
        /// <param name="db"></param>
        public void ReadByCourse(CompetitionDatabase db)
        {
            try
            {
                // ClearLists empties the five status lists and the results table only. Course
                // codes, course data and split points keep whatever an earlier read stored in
                // them.
                ClearLists();
                Competition comp = db.GetCompetition();
                DateTime compDate = comp.CompetitionDate;
                TimeSpan startTime = comp.StartTime;
                // Joins the competition date with its start time of day. Any fraction of a second
                // in the start time is dropped.
                competitionStartTime = new DateTime(compDate.Year, compDate.Month, compDate.Day, startTime.Hours, startTime.Minutes, startTime.Seconds);
                timingAccuracy = comp.GetTimingAccuracy();

                // Relay data is read before the persons here so that PersonsTeam is ready when
                // ReadPersonsByCourse rewrites club names. The lists have just been cleared at
                // this point, so this call places nobody into PersonsByLeg.
                if (comp.CompetitionType == 3)
                {
                    IsRelay = true;
                    ReadRelayContent(db, true);
                }
                else
                {
                    IsRelay = false;
                }

                // The instance stands for a course on this path, so categoryId holds a course key.
                int courseId = categoryId;

                Course thisCourse = db.GetCourseByPrimaryKey(courseId);

                if (thisCourse != null)
                {
                    try
                    {
                        name = thisCourse.Name;
                        categoryCourseId = thisCourse.Id;
                        Course course = thisCourse;
                        Dictionary<int, PunchData> codeT = new Dictionary<int, PunchData>();
                        int onlinepointOrder = 1;
                        int codeOrder = 1;
                        // codeOrder is the control's 1-based position and the key into
                        // SplitLengths and ControlpointInfos. A missing length leaves 0. A missing
                        // info skips the control but still advances codeOrder, so the later
                        // controls keep their true positions.
                        foreach (Controlpoint cp2 in course.ControlPoints.Values)
                        {
                            double length = 0;
                            try
                            {
                                length = course.SplitLengths[codeOrder];
                            }
                            catch { }
                            try
                            {
                                Course.ControlpointInfo info = course.ControlpointInfos[codeOrder];
                                codeT.Add(codeOrder, new PunchData(cp2.Punchcodes, length, cp2.Controlcode, Convert.ToBoolean(info.IsMeaningful)));
                                // Every online point on the course gets the next split point key,
                                // and that key doubles as its point order.
                                if (info.IsOnlinepoint > 0)
                                {
                                    splitPoints.Add(onlinepointOrder, new SplitPoint(info.OnlinepointName, course, onlinepointOrder));
                                    onlinepointOrder++;
                                }
                            }
                            catch { }
                            codeOrder++;
                        }
                        courseCodes.Add(course.Id, codeT);
                        courseData.Add(course.Id, new CourseData(course));
                    }
                    catch { }
                }
                // Order of reading: DNS, DNF, proposals, disqualified, OK, then open. The proposal
                // and OK reads both feed the ok list, so proposals come first in it. Results are
                // loaded after each finished group; DNS and open persons get none. This path
                // leaves disqProposalCount untouched.
                ReadPersonsByCourse(didNotStart, CheckingStatus.NoStart, db);
                ReadPersonsByCourse(didNotFinish, CheckingStatus.NoFinish, db);
                ReadResults(didNotFinish, db, Database.CurrentCompetitionDay);
                ReadPersonsByCourse(ok, CheckingStatus.DisqProposal, db);
                ReadResults(ok, db, Database.CurrentCompetitionDay);
                ReadPersonsByCourse(disqualified, CheckingStatus.Disqualified, db);
                ReadResults(disqualified, db, Database.CurrentCompetitionDay);
                ReadPersonsByCourse(ok, CheckingStatus.OK, db);
                ReadResults(ok, db, Database.CurrentCompetitionDay);
                ReadPersonsByCourse(open, CheckingStatus.Open, db);
                // Clears both event queues, so a reload starts with no pending new-result or split
                // events.
                ReadNewResultsList();
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
        }

        public void Read(CompetitionDatabase db)
        {
            // A null competition makes the full overload fetch it from the database.
            Read(db, null);
        }

        public void Read(CompetitionDatabase db, Competition comp)
        {
            // Reads the current competition day from Database.CurrentCompetitionDay.
            Read(db, comp, Database.CurrentCompetitionDay);
        }

        public void Read(CompetitionDatabase db, Competition comp, Day competitionDay)
        {
            try
            {
                ClearLists();

                // When the category is unknown, the method returns with every list empty and the
                // other fields unchanged.
                Category cat = db.GetCategoryByPrimayKey(categoryId);
                if (cat == null)
                {
                    return;
                }
                categoryGender = cat.Gender;
                penalty = cat.Penalty;

                timingType = cat.TimingMode;
                lateFee = cat.LateFeeAmount;
                fee = cat.FeeAmount;

                dayCount = db.GetDayCount();
                SetTimeStamp();
                // A category with several subcategories is shown as category name, hyphen,
                // subcategory name; for example M21 and A give "M21-A".
                if (cat.SubCategories.Count > 1)
                {
                    isSubcategory = true;
                    name = cat.Name + "-" + cat.SubCategories[subCategoryId].Name;
                    categoryStartTime = cat.SubCategories[subCategoryId].FirstStartTime;
                    startNumber = cat.SubCategories[subCategoryId].StartNumber;
                }
                else
                {
                    isSubcategory = false;
                    subCategoryId = cat.SubCategories.Values[0].Id;//to make people fetching right
                    categoryStartTime = cat.SubCategories.Values[0].FirstStartTime;
                    name = cat.Name;
                    startNumber = cat.SubCategories.Values[0].StartNumber;
                }

                // This call must come after the name has been set, because ResolveCategorysDays
                // looks up each day's category by Name.
                ResolveCategorysDays(db);

                if (comp == null)
                {
                    comp = db.GetCompetition();
                }
                DateTime compDate = comp.CompetitionDate;
                TimeSpan startTime = comp.StartTime;
                competitionStartTime = new DateTime(compDate.Year, compDate.Month, compDate.Day, startTime.Hours, startTime.Minutes, startTime.Seconds);
                timingAccuracy = comp.GetTimingAccuracy();

                // One course takes the branch below. Any other count, zero included, takes the
                // multi-course branch, which does nothing when the array is empty.
                Course[] courses = db.GetCoursesOfSubcategory(subCategoryId);

                if (courses != null && courses.Length == 1)
                {
                    try
                    {
                        categoryCourseId = courses[0].Id;
                        Course course = courses[0];
                        Dictionary<int, PunchData> codeT = new Dictionary<int, PunchData>();
                        int onlinepointOrder = 1;
                        int codeOrder = 1;
                        foreach (Controlpoint cp2 in course.ControlPoints.Values)
                        {
                            double length = 0;
                            try
                            {
                                length = course.SplitLengths[codeOrder];
                            }
                            catch { }
                            try
                            {
                                Course.ControlpointInfo info = course.ControlpointInfos[codeOrder];
                                codeT.Add(codeOrder, new PunchData(cp2.Punchcodes, length, cp2.Controlcode, Convert.ToBoolean(info.IsMeaningful)));
                                if (info.IsOnlinepoint > 0)
                                {
                                    splitPoints.Add(onlinepointOrder, new SplitPoint(info.OnlinepointName, course, onlinepointOrder));
                                    onlinepointOrder++;
                                }
                            }
                            catch { }
                            codeOrder++;
                        }
                        courseCodes.Add(course.Id, codeT);
                        courseData.Add(course.Id, new CourseData(course));
                    }
                    catch { }
                }
                else if (courses != null)
                {
                    // onlinepointOrder runs on across all courses and becomes the split point key,
                    // while realPointOrder restarts at 1 for each course and is stored as that
                    // course's point order. A single try around the whole loop means an exception
                    // outside the inner tries stops reading the remaining courses.
                    try
                    {
                        int onlinepointOrder = 1;
                        for (int i = 0; i < courses.Length; i++)
                        {
                            Course course = courses[i];
                            Dictionary<int, PunchData> codeT = new Dictionary<int, PunchData>();
                            int realPointOrder = 1;
                            int codeOrder = 1;
                            foreach (Controlpoint cp2 in course.ControlPoints.Values)
                            {
                                double length = 0;
                                try
                                {
                                    length = course.SplitLengths[codeOrder];
                                }
                                catch { }
                                try
                                {
                                    Course.ControlpointInfo info = course.ControlpointInfos[codeOrder];
                                    codeT.Add(codeOrder, new PunchData(cp2.Punchcodes, length, cp2.Controlcode, Convert.ToBoolean(info.IsMeaningful)));
                                    if (info.IsOnlinepoint > 0)
                                    {
                                        splitPoints.Add(onlinepointOrder, new SplitPoint(info.OnlinepointName, course, realPointOrder));
                                        onlinepointOrder++;
                                        realPointOrder++;
                                    }
                                }
                                catch { }
                                codeOrder++;
                            }
                            courseCodes.Add(course.Id, codeT);
                            courseData.Add(course.Id, new CourseData(course));
                        }
                    }
                    catch { }
                }
                // The subcategory queries take four placeholders (status, category, subcategory,
                // day) and the others three. The bool argument to ReadPersons must match the SQL
                // text passed with it. The read order is the same as in ReadByCourse.
                if (cat.SubCategories.Count > 1)
                {
                    ReadPersons(didNotStart, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        " WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.SUBCATEGORYID = {2} AND pd.COMPETITION_ID = {3}" +
                        " AND pd.PERSON_ID = p.ID", true, CheckingStatus.NoStart, db, dayCount > 1, competitionDay);

                    ReadPersons(didNotFinish, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        " WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.SUBCATEGORYID = {2} AND pd.COMPETITION_ID = {3}" +
                        " AND pd.PERSON_ID = p.ID", true, CheckingStatus.NoFinish, db, dayCount > 1, competitionDay);
                    
                    ReadResults(didNotFinish, db, competitionDay);
                    
                    ReadPersons(ok, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        " WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.SUBCATEGORYID = {2} AND pd.COMPETITION_ID = {3}" +
                        " AND pd.PERSON_ID = p.ID", true, CheckingStatus.DisqProposal, db, dayCount > 1, competitionDay);

                    ReadResults(ok, db, competitionDay);
                    
                    ReadPersons(disqualified, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        " WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.SUBCATEGORYID = {2} AND pd.COMPETITION_ID = {3}" +
                        " AND pd.PERSON_ID = p.ID", true, CheckingStatus.Disqualified, db, dayCount > 1, competitionDay);

                    ReadResults(disqualified, db, competitionDay);

                    ReadPersons(ok, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        " WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.SUBCATEGORYID = {2} AND pd.COMPETITION_ID = {3}" +
                        " AND pd.PERSON_ID = p.ID", true, CheckingStatus.OK, db, dayCount > 1, competitionDay);

                    ReadResults(ok, db, competitionDay);

                    ReadPersons(open, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        " WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.SUBCATEGORYID = {2} AND pd.COMPETITION_ID = {3}" +
                        " AND pd.PERSON_ID = p.ID", true, CheckingStatus.Open, db, dayCount > 1, competitionDay);
                }
                else
                {
                    ReadPersons(didNotStart, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        " WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.COMPETITION_ID = {2} AND p.ID = pd.PERSON_ID", false, CheckingStatus.NoStart, db, dayCount > 1, competitionDay);

                    ReadPersons(didNotFinish, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        " WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.COMPETITION_ID = {2} AND p.ID = pd.PERSON_ID", false, CheckingStatus.NoFinish, db, dayCount > 1, competitionDay);

                    ReadResults(didNotFinish, db, competitionDay);

                    ReadPersons(ok, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        " WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.COMPETITION_ID = {2} AND p.ID = pd.PERSON_ID", false, CheckingStatus.DisqProposal, db, dayCount > 1, competitionDay);

                    ReadResults(ok, db, competitionDay);

                    ReadPersons(disqualified, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        " WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.COMPETITION_ID = {2} AND p.ID = pd.PERSON_ID", false, CheckingStatus.Disqualified, db, dayCount > 1, competitionDay);

                    ReadResults(disqualified, db, competitionDay);

                    ReadPersons(ok, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        " WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.COMPETITION_ID = {2} AND p.ID = pd.PERSON_ID", false, CheckingStatus.OK, db, dayCount > 1, competitionDay);

                    ReadResults(ok, db, competitionDay);

                    ReadPersons(open, "SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
                        " WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.COMPETITION_ID = {2} AND p.ID = pd.PERSON_ID", false, CheckingStatus.Open, db, dayCount > 1, competitionDay);
                }

                // Stored before ReadNewResultsList and the relay read; CalculatePrizeAmount turns
                // it into a prize count later.
                categoryPrizeAmount = cat.PrizeAmount;
                ReadNewResultsList();

                // Relay content is read last because ReadRelayContent places persons into legs
                // from the lists that have just been filled.
                if (comp.CompetitionType == 3)
                {
                    IsRelay = true;
                    ReadRelayContent(db, false);
                }
                else
                {
                    IsRelay = false;
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
        }

        /// <summary>
        /// Runs one status query for the day and appends its persons to the given list. The
        /// placeholders are filled in the order status, category id, subcategory id, day when
        /// subCategory is true, and status, category id, day otherwise. When split points exist,
        /// each person's stored online results are matched to points and registered as OpenPerson
        /// entries. A person with a CourseId is matched by course and point order, others by point
        /// order alone.
        /// </summary>
        private void ReadPersons(List<Person> persons, string sqlFormat, bool subCategory, int checkStatus, CompetitionDatabase db, bool multiDay, Day competitionDay)
        {
            Person[] listedPersons = null;
            if (subCategory)
            {
                string sql = String.Format(sqlFormat, checkStatus, categoryId, subCategoryId, competitionDay.CompetitionDay);

                listedPersons = db.GetPersonsBySql(sql, multiDay);
            }
            else
            {
                string sql = String.Format(sqlFormat, checkStatus, categoryId, competitionDay.CompetitionDay);

                listedPersons = db.GetPersonsBySql(sql, multiDay);
            }
            if(listedPersons != null && listedPersons.Length > 0)
            {
                persons.AddRange(listedPersons);

                // The count is set, not added to, because only one query per read asks for
                // proposals.
                if (checkStatus == CheckingStatus.DisqProposal)
                {
                    disqProposalCount = listedPersons.Length;
                }

                if (splitPoints != null && splitPoints.Count > 0)
                {
                    // Walks the whole target list, so persons appended by an earlier call into the
                    // same list are visited again here.
                    foreach (Person p in persons)
                    {
                        PersonOnlineResult[] onlRes = db.GetPersonOnlinobriRio(p.Id, competitionDay);
                        if (onlRes != null && onlRes.Length > 0)
                        {
                            if (p.CourseId > 0)
                            {
                                for (int i = 1; i <= splitPoints.Count; i++)
                                {
                                    if (splitPoints.ContainsKey(i))
                                    {
                                        foreach (PersonOnlineResult result in onlRes)
                                        {
                                            if (result.OrderNumber == splitPoints[i].SplitPointOrder && splitPoints[i].CourseId == p.CourseId)
                                            {
                                                splitPoints[i].AddPerson(new OpenPerson(p, result.Result));
                                                // Only the first online result with the matching
                                                // order is taken for each split point.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                for (int i = 1; i <= splitPoints.Count; i++)
                                {
                                    if (splitPoints.ContainsKey(i))
                                    {
                                        foreach (PersonOnlineResult result in onlRes)
                                        {
                                            if (result.OrderNumber == splitPoints[i].SplitPointOrder)
                                            {
                                                splitPoints[i].AddPerson(new OpenPerson(p, result.Result));
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects, across every category that uses this course, the current-day persons with the
        /// given status whose CourseId is below 1 or equals this course. Relay persons get their
        /// club replaced with the team name on the way in.
        /// </summary>
        private void ReadPersonsByCourse(List<Person> list, int checkStatus, CompetitionDatabase db)
        {
            Category[] categories = db.GetCategoriesOfCourse(categoryId);
            if (categories != null && categories.Length > 0)
            {
                foreach (Category category in categories)
                {
                    Person[] ps = db.GetPersonsOfCurrentDay(category.Id, "", false, dayCount > 1);
                    if (ps != null && ps.Length > 0)
                    {
                        for (int j = 0; j < ps.Length; j++)
                        {
                            Person p = ps[j];
                            if (p.CheckingStatus == checkStatus)
                            {
                                //Is the person's own course and only that person's category's course, or the person has no course and category has only one course
                                if ((p.CourseId < 1 || p.CourseId == categoryId))
                                {
                                    // UpdatePersonClub reads PersonsTeam and Teams, which
                                    // ReadByCourse loads before this method runs.
                                    if (IsRelay)
                                    {
                                        UpdatePersonClub(p);
                                    }
                                    list.Add(p);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces any earlier entry for the person, so reading ok twice keeps the latest records.
        /// A null reply leaves any existing entry in place, and a null list is ignored.
        /// </summary>
        private void ReadResults(List<Person> persons, CompetitionDatabase db, Day competitionDay)
        {
            if (persons == null)
            {
                return;
            }
            foreach (Person p in persons)
            {
                Results[] res = db.GetResultsOfPerson(p.Id, competitionDay);
                if (res != null)
                {
                    if (results.ContainsKey(p.Id))
                    {
                        results[p.Id] = res;
                    }
                    else
                    {
                        results.Add(p.Id, res);
                    }
                }
            }
        }

        /// <summary>
        /// remove a person from category
        /// </summary>
        /// <param name="personId"></param>
        public void RemovePerson(int personId)
        {
            // Probe person carrying only the Id. The lists find the stored instance by id, the
            // same way Contains compares persons.
            Person p = new Person(Database.CurrentCompetitionDay);
            p.Id = personId;
            if (open.Contains(p))
            {
                open.Remove(p);
                SetTimeStamp();
                return;
            }
            if (ok.Contains(p))
            {
                // The stored instance is read before removal so that the proposal counter drops
                // only when the removed person really was a proposal.
                if(ok[ok.IndexOf(p)].CheckingStatus == CheckingStatus.DisqProposal)
                {
                    disqProposalCount--;
                }
                ok.Remove(p);
                SetTimeStamp();
                return;
            }
            if (disqualified.Contains(p))
            {
                disqualified.Remove(p);
                SetTimeStamp();
                return;
            }
            if (didNotFinish.Contains(p))
            {
                didNotFinish.Remove(p);
                SetTimeStamp();
                return;
            }
            if (didNotStart.Contains(p))
            {
                didNotStart.Remove(p);
                SetTimeStamp();
                return;
            }
        }

        /// <summary>
        /// add a person to category
        /// </summary>
        /// <param name="p"></param>
        public bool AddNewOpenPerson(Person p, out string categoryName, out string courseName)
        {
            // The category name is returned even when the person is rejected; courseName is filled
            // only on success.
            categoryName = this.name;
            courseName = "";
            // In a subcategory instance the person's SubCategoryId must match. Otherwise only
            // persons with no subcategory (0 or less) are accepted, even though Read has set
            // subCategoryId to the sole subcategory's id.
            if (this.categoryId == p.CategoryId)
            {
                if (isSubcategory)
                {
                    if (subCategoryId == p.SubCategoryId)
                    {
                        open.Add(p);
                        SetTimeStamp();
                        courseName = GetCourseOfPerson(p);
                        return true;
                    }
                }
                else if (p.SubCategoryId <= 0)
                {
                    open.Add(p);
                    SetTimeStamp();
                    courseName = GetCourseOfPerson(p);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces every listed person with a fresh copy from the database, keeping each list's
        /// order and each person's group. Persons the database no longer returns keep their old
        /// object. Relay legs are read again afterwards, and the stamp is refreshed.
        /// </summary>
        public void ModifyAllPersonsBasicData(CompetitionDatabase db)
        {
            try
            {
                if (ok.Count > 0)
                {
                    for (int i = 0; i < ok.Count; i++)
                    {
                        Person p = ok[i];
                        Person dbP = db.GetPersonByPrimaryKey(p.Id, dayCount > 1);
                        if (dbP != null)
                        {
                            ok[i] = dbP;
                        }
                    }
                }
                if (disqualified.Count > 0)
                {
                    for (int i = 0; i < disqualified.Count; i++)
                    {
                        Person p = disqualified[i];
                        Person dbP = db.GetPersonByPrimaryKey(p.Id, dayCount > 1);
                        if (dbP != null)
                        {
                            disqualified[i] = dbP;
                        }
                    }
                }
                if (didNotFinish.Count > 0)
                {
                    for (int i = 0; i < didNotFinish.Count; i++)
                    {
                        Person p = didNotFinish[i];
                        Person dbP = db.GetPersonByPrimaryKey(p.Id, dayCount > 1);
                        if (dbP != null)
                        {
                            didNotFinish[i] = dbP;
                        }
                    }
                }
                if (didNotStart.Count > 0)
                {
                    for (int i = 0; i < didNotStart.Count; i++)
                    {
                        Person p = didNotStart[i];
                        Person dbP = db.GetPersonByPrimaryKey(p.Id, dayCount > 1);
                        if (dbP != null)
                        {
                            didNotStart[i] = dbP;
                        }
                    }
                }
                if (open.Count > 0)
                {
                    for (int i = 0; i < open.Count; i++)
                    {
                        Person p = open[i];
                        Person dbP = db.GetPersonByPrimaryKey(p.Id, dayCount > 1);
                        if (dbP != null)
                        {
                            open[i] = dbP;
                        }
                    }
                }

                // ReadRelayContent appends to the existing PersonsByLeg lists rather than
                // rebuilding them.
                if (IsRelay)
                {
                    ReadRelayContent(db, false);
                }

                SetTimeStamp();
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
        }

        /// <summary>
        /// Finds the person in the lists (disqualified, DNF, DNS, ok, open, in that order) and
        /// overwrites the basic fields of that stored instance in place; nothing is written to the
        /// database. Returns whether the person was found; an exception is traced and true is
        /// returned.
        /// </summary>
        public bool ModifyPerson(int personId, int cardNo, bool loanCard, int outside, int compNo, int license, string name, string club, TimeSpan startTime)
        {
            try
            {
                bool found = false;
                Person p = new Person(Database.CurrentCompetitionDay);
                p.Id = personId;
                if (disqualified.Contains(p))
                {
                    p = disqualified[disqualified.IndexOf(p)];
                    found = true;
                }
                else if (didNotFinish.Contains(p))
                {
                    p = didNotFinish[didNotFinish.IndexOf(p)];
                    found = true;
                }
                else if (didNotStart.Contains(p))
                {
                    p = didNotStart[didNotStart.IndexOf(p)];
                    found = true;
                }
                else if (ok.Contains(p))
                {
                    p = ok[ok.IndexOf(p)];
                    found = true;
                }
                else if (open.Contains(p))
                {
                    p = open[open.IndexOf(p)];
                    found = true;
                }
                if (found)
                {
                    p.CardNo = cardNo;
                    p.LoanCard = loanCard;
                    p.Outsider = outside;
                    p.CompNo = compNo;
                    p.License = license;
                    p.Name = name;
                    p.Club = club;
                    p.StartTime = startTime;
                    if (IsRelay)
                    {
                        NewRelayPersonModify(p);
                    }
                    SetTimeStamp();
                }
                return found;
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
                return true;
            }
        }

        /// <summary>
        /// Confirms the person belongs to this instance, then has NewResult reload the person and
        /// results so the new course takes effect, and returns the course name the new data
        /// resolves to.
        /// </summary>
        public bool ModifyCourse(int personId, CompetitionDatabase db, out string newCourseName)
        {
            newCourseName = "";
            try
            {
                bool found = false;
                Person p = new Person(Database.CurrentCompetitionDay);
                p.Id = personId;
                if (disqualified.Contains(p))
                {
                    p = disqualified[disqualified.IndexOf(p)];
                    found = true;
                }
                else if (didNotFinish.Contains(p))
                {
                    p = didNotFinish[didNotFinish.IndexOf(p)];
                    found = true;
                }
                else if (didNotStart.Contains(p))
                {
                    p = didNotStart[didNotStart.IndexOf(p)];
                    found = true;
                }
                else if (ok.Contains(p))
                {
                    p = ok[ok.IndexOf(p)];
                    found = true;
                }
                else if (open.Contains(p))
                {
                    p = open[open.IndexOf(p)];
                    found = true;
                }
                if (!found)
                {
                    return false;
                }
                // Moves the person to the list matching the reloaded status; personId is used
                // because p still refers to the old instance.
                NewResult(personId, db);
                newCourseName = this.GetCourseOfPerson(p);
                return true;
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
                return true;
            }
        }

        /// <summary>
        /// Registers an online split time for a person. For a person with a CourseId it searches
        /// for the split point of that course whose point order equals splitOrder; otherwise
        /// splitOrder is used directly as the key, which matches because single-course keys equal
        /// point orders. The time is stored on a fresh database copy of the person and queued as a
        /// split event. Any exception is swallowed.
        /// </summary>
        public void NewSplitTime(int personId, int splitOrder, int time, CompetitionDatabase db)
        {
            try
            {
                if (splitPoints != null && splitPoints.Count > 0)
                {
                    Person p = db.GetPersonByPrimaryKey(personId, dayCount > 1);
                    if (p != null)
                    {
                        if (p.CourseId > 0)
                        {
                            for (int i = 1; i <= splitPoints.Count; i++)
                            {
                                if (splitPoints.ContainsKey(i))
                                {
                                    // Only the first split point matching both course and order
                                    // gets the time, which holds while each course has one point
                                    // per order.
                                    if (splitPoints[i].CourseId == p.CourseId && splitPoints[i].SplitPointOrder == splitOrder)
                                    {
                                        SetTimeStamp();
                                        splitPoints[i].AddPerson(new OpenPerson(p, time));
                                        p.ResultTime = time;
                                        AddNewSplitResultEvent(new SplitWrapper(p, splitOrder, splitPoints[i].Name));
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (splitPoints.ContainsKey(splitOrder))
                            {
                                splitPoints[splitOrder].AddPerson(new OpenPerson(p, time));
                                p.ResultTime = time;
                                AddNewSplitResultEvent(new SplitWrapper(p, splitOrder, splitPoints[splitOrder].Name));
                                SetTimeStamp();
                            }
                        }
                    }                    
                }
            }
            catch { }
        }

        /// <summary>
        /// Convenience form that discards the reloaded person and results.
        /// </summary>
        public void NewResult(int personId, CompetitionDatabase db)
        {
            Person tmp;
            Results[] res;
            NewResult(personId, db, out tmp, out res);
        }

        /// <summary>
        /// Reads the person's new result and moves the person to the list of its checking status.
        /// </summary>
        /// <param name="personId"></param>
        public void NewResult(int personId, CompetitionDatabase db, out Person p, out Results[] reslts)
        {
            Person old = null;
            p = null;
            reslts = null;
            // p and reslts stay null when the person cannot be loaded.
            try
            {
                p = db.GetPersonByPrimaryKey(personId, dayCount > 1);
                if (p == null)
                {
                    return;
                }
                SetTimeStamp();
                // Unlike ReadResults, this call passes no day argument.
                reslts = db.GetResultsOfPerson(p.Id);
                if (reslts != null)
                {
                    if (results.ContainsKey(p.Id))
                    {
                        results[p.Id] = reslts;
                    }
                    else
                    {
                        results.Add(p.Id, reslts);
                    }
                }
                // Each list is checked on its own, so a person somehow present in several lists is
                // removed from all of them. old ends up as the instance from the last list that
                // held the person.
                if (disqualified.Contains(p))
                {
                    int i = disqualified.IndexOf(p);
                    old = disqualified[i];
                    disqualified.Remove(p);
                }
                if (didNotFinish.Contains(p))
                {
                    int i = didNotFinish.IndexOf(p);
                    old = didNotFinish[i];
                    didNotFinish.Remove(p);
                }
                if (didNotStart.Contains(p))
                {
                    int i = didNotStart.IndexOf(p);
                    old = didNotStart[i];
                    didNotStart.Remove(p);
                }
                if (open.Contains(p))
                {
                    int i = open.IndexOf(p);
                    old = open[i];
                    open.Remove(p);
                }
                if (ok.Contains(p))
                {
                    int i = ok.IndexOf(p);
                    old = ok[i];
                    if(ok[i].CheckingStatus == CheckingStatus.DisqProposal)
                    {
                        disqProposalCount--;
                    }
                    ok.Remove(p);
                }
                // A status outside these six leaves the person in no list.
                switch (p.CheckingStatus)
                {
                    case CheckingStatus.Disqualified:
                        disqualified.Add(p);
                        break;
                    case CheckingStatus.DisqProposal:
                        ok.Add(p);
                        disqProposalCount++;
                        break;
                    case CheckingStatus.NoFinish:
                        didNotFinish.Add(p);
                        break;
                    case CheckingStatus.NoStart:
                        didNotStart.Add(p);
                        break;
                    case CheckingStatus.OK:
                        ok.Add(p);
                        break;
                    case CheckingStatus.Open:
                        open.Add(p);
                        break;
                }
                // An event is queued only for a person already present whose result time or status
                // changed. For example, ResultTime 0 becoming 3125 queues one, while a first
                // appearance in this category queues none.
                if (old != null)
                {
                    if (old.ResultTime != p.ResultTime || old.CheckingStatus != p.CheckingStatus)
                    {
                        AddNewResultEvent(p);
                    }
                }
                if (IsRelay)
                {
                    NewRelayResult(p);
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
        }

        /// <summary>
        /// TimeSpan.MinValue means "keep the start time" and a card number of 0 or less means "keep
        /// the card". The stamp is refreshed whenever the person is found, even if nothing changed.
        /// </summary>
        private bool SetNewStartTimeOrCard(IEnumerable<Person> list, int personId, TimeSpan newStartTime, int newCard)
        {
            Person p = list.FirstOrDefault(person => person.Id == personId);
            if (p != null)
            {
                if (newStartTime > TimeSpan.MinValue)
                {
                    p.StartTime = newStartTime;
                }
                if (newCard > 0)
                {
                    p.CardNo = newCard;
                }
                SetTimeStamp();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates only the first match and stops, so a duplicate in a later list keeps its old
        /// start time.
        /// </summary>
        public void NewStartTime(int personId, TimeSpan newStartTime)
        {
            List<Person>[] lists = { this.ok, this.didNotFinish, this.disqualified, this.open, this.didNotStart };
            foreach (List<Person> list in lists)
            {
                foreach (Person p in list)
                {
                    if (p.Id == personId)
                    {
                        p.StartTime = newStartTime;
                        this.SetTimeStamp();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Lists are searched in the order ok, DNF, disqualified, open, DNS, and the search stops
        /// at the first list that holds the person.
        /// </summary>
        public void NewStartTimeOrCard(int personId, TimeSpan newStartTime, int newCard)
        {
            bool found = SetNewStartTimeOrCard(ok, personId, newStartTime, newCard);
            if(!found)
            {
                found = SetNewStartTimeOrCard(didNotFinish, personId, newStartTime, newCard);
            }
            if (!found)
            {
                found = SetNewStartTimeOrCard(disqualified, personId, newStartTime, newCard);
            }
            if (!found)
            {
                found = SetNewStartTimeOrCard(open, personId, newStartTime, newCard);
            }
            if (!found)
            {
                found = SetNewStartTimeOrCard(didNotStart, personId, newStartTime, newCard);
            }
        }

        /// <summary>
        /// Swaps two runners of one team between legs: each one moves to the other's leg list and
        /// they exchange course ids. The team is taken from fromPersonId, and both runners are
        /// looked up by leg within that team.
        /// </summary>
        public void MoveToLeg(int fromPersonId, int fromLegNo, int toPersonId, int toLegNo)
        {
            Team team = GetTeam(fromPersonId);
            Person fromPerson = GetPerson(fromLegNo, team);
            Person toPerson = GetPerson(toLegNo, team);

            List<Person> fromPersons = PersonsByLeg[fromLegNo];
            List<Person> toPersons = PersonsByLeg[toLegNo];
            fromPersons.Remove(fromPerson);
            toPersons.Remove(toPerson);
            fromPersons.Add(toPerson);
            toPersons.Add(fromPerson);

            int fromCourse = fromPerson.CourseId;
            fromPerson.CourseId = toPerson.CourseId;
            toPerson.CourseId = fromCourse;
        }

        /// <summary>
        /// Teams are matched by Id through a probe Team. An unknown team changes nothing and leaves
        /// the stamp as it was.
        /// </summary>
        public void NewTeamResult(int teamId, int result, int checkingStatus)
        {
            Team team = new Team();
            team.Id = teamId;
            int index = Teams.IndexOf(team);
            if(index >= 0)
            {
                team = Teams[index];
                team.ResultTime = result;
                team.CheckingStatus = checkingStatus;
                SetTimeStamp();
            }
        }

        /// <summary>
        /// Renames every member of the team, in all five lists, to the formatted team name, then
        /// updates the team's club, number and competition number. The stamp is refreshed whether
        /// or not the team exists.
        /// </summary>
        public bool ModifyTeam(int teamId, string clubName, int teamNo, int compNo, string country)
        {
            try
            {
                bool found = false;
                Team p = new Team() { Id = teamId };
                int index = Teams.IndexOf(p);
                if(index >= 0)
                {
                    // This query is lazy and runs while the members are renamed; PersonsTeam is
                    // not changed in between.
                    IEnumerable<int> ids = PersonsTeam.Where(i => i.Value == teamId).Select(k => k.Key);
                    UpdateTeamNameToPersons(ids, clubName, teamNo);
                    found = true;
                    p = Teams[index];
                    p.ClubName = clubName;
                    p.CompNo = compNo;
                    p.TeamNo = teamNo;
                }
                SetTimeStamp();
                
                return found;
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
                return true;
            }
        }

        private void UpdateTeamNameToPersons(IEnumerable<int> personIds, string clubName, int teamNo)
        {
            UpdateTeamNameToPersons(ok, personIds, clubName, teamNo);
            UpdateTeamNameToPersons(open, personIds, clubName, teamNo);
            UpdateTeamNameToPersons(disqualified, personIds, clubName, teamNo);
            UpdateTeamNameToPersons(didNotFinish, personIds, clubName, teamNo);
            UpdateTeamNameToPersons(didNotStart, personIds, clubName, teamNo);
        }

        /// <summary>
        /// Rewrites Club on every person of the list whose id is among the team's members.
        /// </summary>
        private void UpdateTeamNameToPersons(List<Person> persons, IEnumerable<int> personIds, string clubName, int teamNo)
        {
            IEnumerable<Person> isAffected = persons.Where(p => personIds.Contains(p.Id));
            foreach(Person p in isAffected)
            {
                p.Club = TextFormatters.FormatTeamName(clubName, teamNo);
            }
        }

        /// <summary>
        /// Gives every control carrying this control code, on every course, a new copy of the punch
        /// codes, so later split calculations accept the new codes.
        /// </summary>
        public void UpdateControlpoint(string controlCode, List<int> newPunchCodes)
        {
            foreach(Dictionary<int,PunchData> code in courseCodes.Values)
            {
                IEnumerable<PunchData> punchDatas = code.Values.Where(p => p.ControlCode == controlCode);
                foreach(PunchData pData in punchDatas)
                {
                    pData.PunchCodes = new ArrayList(newPunchCodes);
                }
            }
        }

        /// <summary>
        /// True when today's category also existed on an earlier day. For example, CategoryDays {1,
        /// 3} with day 3 gives true, while {2, 3} with day 2 gives false because no earlier day is
        /// listed. Day 1 always gives false.
        /// </summary>
        public bool ResultsCanBeCombined(int currentDay)
        {
            if (currentDay > 1)
            {
                if (CategoryDays.Count > 1 && CategoryDays.Contains(currentDay))
                {
                    foreach(int day in CategoryDays)
                    {
                        if(day < currentDay)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public PunchData[] GetPunchData(Person p)
        {
            try
            {
                // With several courses the person's own course decides, and a person without a
                // course gets null. With one course, that course's controls are returned whatever
                // the person's CourseId is.
                if (HasMultipleCourses())
                {//company relays having no course defined
                    if (p.CourseId <= 0)
                    {
                        return null;
                    }
                    Dictionary<int, PunchData> codesT = courseCodes[p.CourseId];
                    PunchData[] cpData = new PunchData[codesT.Count];
                    codesT.Values.CopyTo(cpData, 0);
                    return cpData;
                }
                else
                {
                    foreach (Dictionary<int, PunchData> codesT in courseCodes.Values)
                    {
                        PunchData[] cpData = new PunchData[codesT.Count];
                        codesT.Values.CopyTo(cpData, 0);
                        return cpData;
                    }
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }

        public string GetName(CompetitionDatabase db)
        {
            // Builds the name the same way Read does, straight from the database; a missing
            // category gives an empty string.
            Category cat = db.GetCategoryByPrimayKey(categoryId);
            if (cat != null)
            {
                if (cat.SubCategories.Count > 1)
                {
                    return cat.Name + "-" + cat.SubCategories[subCategoryId].Name;
                }
                return cat.Name;
            }
            return "";
        }

        /// <summary>
        /// Returns the count of outsiders who have started.
        /// </summary>
        /// <returns></returns>
        public int OutsidersStartedCount()
        {
            // An Outsider value above 0 marks an outsider, and values below 1 a regular
            // competitor. Only ok, disqualified and DNF persons count as started.
            int count = 0;
            foreach (Person p in ok)
            {
                if (p.Outsider > 0)
                {
                    count++;
                }
            }
            foreach (Person p in disqualified)
            {
                if (p.Outsider > 0)
                {
                    count++;
                }
            }
            foreach (Person p in didNotFinish)
            {
                if (p.Outsider > 0)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Returns the count of non-outsiders who have started.
        /// </summary>
        /// <returns></returns>
        public int NonOutsidersStartedCount()
        {
            int count = 0;
            foreach (Person p in ok)
            {
                if (p.Outsider < 1)
                {
                    count++;
                }
            }
            foreach (Person p in disqualified)
            {
                if (p.Outsider < 1)
                {
                    count++;
                }
            }
            foreach (Person p in didNotFinish)
            {
                if (p.Outsider < 1)
                {
                    count++;
                }
            }
            return count;
        }
        
        public List<Person> GetOutsidersOkSorted()
        {
            // Returns a new list, so the order of ok itself is left unchanged. TimeComparer is
            // given false here, unlike the ranking methods.
            List<Person> outsOk = new List<Person>();
            if (ok.Count > 0)
            {
                foreach (Person p in ok)
                {
                    if (p.Outsider > 0)
                    {
                        outsOk.Add(p);
                    }
                }
                if (outsOk.Count > 0)
                {
                    outsOk.Sort(new TimeComparer(false));
                }
            }
            return outsOk;
        }

        public List<Person> GetNonOutsidersOkSorted()
        {
            List<Person> nonOutOk = new List<Person>();
            if (ok.Count > 0)
            {
                foreach (Person p in ok)
                {
                    if (p.Outsider < 1)
                    {
                        nonOutOk.Add(p);
                    }
                }
                if (nonOutOk.Count > 0)
                {
                    nonOutOk.Sort(new TimeComparer(false));
                }
            }
            return nonOutOk;
        }

        public List<Person> GetOutsidersDnfSorted()
        {
            // Non-OK groups have no times to rank, so they are ordered by name.
            List<Person> outsDnf = new List<Person>();
            if (didNotFinish.Count > 0)
            {
                foreach (Person p in didNotFinish)
                {
                    if (p.Outsider > 0)
                    {
                        outsDnf.Add(p);
                    }
                }
                if (outsDnf.Count > 0)
                {
                    outsDnf.Sort(new NameComparer());
                }
            }
            return outsDnf;
        }

        public List<Person> GetNonOutsidersDnfSorted()
        {
            List<Person> nonOutDnf = new List<Person>();
            if (didNotFinish.Count > 0)
            {
                foreach (Person p in didNotFinish)
                {
                    if (p.Outsider < 1)
                    {
                        nonOutDnf.Add(p);
                    }
                }
                if (nonOutDnf.Count > 0)
                {
                    nonOutDnf.Sort(new NameComparer());
                }
            }
            return nonOutDnf;
        }

        public List<Person> GetOutsidersDisqSorted()
        {
            List<Person> outsDisq = new List<Person>();
            if (disqualified.Count > 0)
            {
                foreach (Person p in disqualified)
                {
                    if (p.Outsider > 0)
                    {
                        outsDisq.Add(p);
                    }
                }
                if (outsDisq.Count > 0)
                {
                    outsDisq.Sort(new NameComparer());
                }
            }
            return outsDisq;
        }

        public List<Person> GetNonOutsidersDisqSorted()
        {
            List<Person> nonOutDisq = new List<Person>();
            if (disqualified.Count > 0)
            {
                foreach (Person p in disqualified)
                {
                    if (p.Outsider < 1)
                    {
                        nonOutDisq.Add(p);
                    }
                }
                if (nonOutDisq.Count > 0)
                {
                    nonOutDisq.Sort(new NameComparer());
                }
            }
            return nonOutDisq;
        }

        public List<Person> GetOutsidersDnsSorted()
        {
            List<Person> outsDns = new List<Person>();
            if (didNotStart.Count > 0)
            {
                foreach (Person p in didNotStart)
                {
                    if (p.Outsider > 0)
                    {
                        outsDns.Add(p);
                    }
                }
                if (outsDns.Count > 0)
                {
                    outsDns.Sort(new NameComparer());
                }
            }
            return outsDns;
        }

        public List<Person> GetNonOutsidersDnsSorted()
        {
            List<Person> nonOutDns = new List<Person>();
            if (didNotStart.Count > 0)
            {
                foreach (Person p in didNotStart)
                {
                    if (p.Outsider < 1)
                    {
                        nonOutDns.Add(p);
                    }
                }
                if (nonOutDns.Count > 0)
                {
                    nonOutDns.Sort(new NameComparer());
                }
            }
            return nonOutDns;
        }

        public int OutsidersDnfCount()
        {
            int count = 0;
            foreach (Person p in didNotFinish)
            {
                if (p.Outsider > 0)
                {
                    count++;
                }
            }
            return count;
        }

        public int NonOutsidersDnfCount()
        {
            int count = 0;
            foreach (Person p in didNotFinish)
            {
                if (p.Outsider < 1)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Compares the given person to any in the category list, PersonId as compare-value.
        /// </summary>
        /// <param name="p">Person to be checked.</param>
        /// <param name="updated">If one found the person with same PersonId, else null.</param>
        /// <returns></returns>
        public bool Contains(Person p, out Person updated)
        {
            // Returns the stored instance, which may carry fresher data than the probe the caller
            // passed in.
            updated = null;
            int index = ok.IndexOf(p);
            if (index >= 0)
            {
                updated = ok[index];
                return true;
            }
            index = open.IndexOf(p);
            if (index >= 0)
            {
                updated = open[index];
                return true;
            }
            index = disqualified.IndexOf(p);
            if (index >= 0)
            {
                updated = disqualified[index];
                return true;
            }
            index = didNotFinish.IndexOf(p);
            if (index >= 0)
            {
                updated = didNotFinish[index];
                return true;
            }
            index = didNotStart.IndexOf(p);
            if (index >= 0)
            {
                updated = didNotStart[index];
                return true;
            }
            return false;
        }

        public bool Contains(Person p)
        {
            if (ok.Contains(p))
            {
                return true;
            }
            if (open.Contains(p))
            {
                return true;
            }
            if (disqualified.Contains(p))
            {
                return true;
            }
            if (didNotFinish.Contains(p))
            {
                return true;
            }
            if (didNotStart.Contains(p))
            {
                return true;
            }
            return false;
        }

        public int OutsidersDisqCount()
        {
            int count = 0;
            foreach (Person p in disqualified)
            {
                if (p.Outsider > 0)
                {
                    count++;
                }
            }
            return count;
        }

        public int NonOutsidersDisqCount()
        {
            int count = 0;
            foreach (Person p in disqualified)
            {
                if (p.Outsider < 1)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// A negative setting is a percentage of GetOfficialCount, rounded half up. For example,
        /// -10 with 25 official competitors gives 10 / 100 × 25 + 0.5 = 3, so three prizes. Open
        /// persons count among the official ones.
        /// </summary>
        public void CalculatePrizeAmount(bool includeOutsidersInResults)
        {
            if (categoryPrizeAmount > 0)
            {
                prizes = categoryPrizeAmount;
            }
            else if (categoryPrizeAmount < 0 && categoryPrizeAmount > -101)//% prizes
            {
                double percentage = -categoryPrizeAmount;
                int officialCount = GetOfficialCount(includeOutsidersInResults);
                prizes = (int)((percentage / 100 * officialCount) + 0.5);
            }
        }

        public int GetStartNumber()
        {
            return startNumber;
        }

        /// <summary>
        /// With one course, a person who has an own CourseId gets null and only persons without one
        /// get the single course. With several courses, a missing course id or an unknown course
        /// also gives null.
        /// </summary>
        public Course GetCourse(Person p)
        {
            try
            {
                if (HasMultipleCourses())
                {
                    if (p.CourseId < 1)
                    {
                        return null;
                    }
                    return courseData[p.CourseId].ToCourse();
                }
                else
                {
                    if (p.CourseId > 0)
                    {
                        return null;
                    }
                    foreach (CourseData cData in courseData.Values)
                    {
                        return cData.ToCourse();
                    }
                }
            }
            catch { }
            
            return null;
        }

        /// <summary>
        /// Follows the same course rules as GetCourse but returns the name, or an empty string when
        /// no course applies.
        /// </summary>
        public string GetCourseOfPerson(Person p)
        {
            try
            {
                if (HasMultipleCourses())
                {
                    if (p.CourseId < 1)
                    {
                        return "";
                    }
                    return courseData[p.CourseId].Name;
                }
                else
                {
                    if (p.CourseId > 0)
                    {
                        return "";
                    }
                    foreach (CourseData cData in courseData.Values)
                    {
                        return cData.Name;
                    }
                }
            }
            catch
            {}
            return "";
        }
        
        /// <summary>
        /// Moves an open person into ok so that rankings can be computed as if the person had
        /// finished. RestoreTemp undoes it.
        /// </summary>
        public void AddTemp(Person p)
        {
            if (open.Contains(p))
            {
                open.Remove(p);
                ok.Add(p);
                tempPerson = p;
            }
        }

        public void RestoreTemp(Person p)
        {
            // Only a person currently in ok is moved back; otherwise tempPerson keeps its value.
            if (ok.Contains(p))
            {
                ok.Remove(p);
                open.Add(p);
                tempPerson = null;
            }
        }

        /// <summary>
        /// Ids of everyone except open persons, in the order ok, DNF, DNS, disqualified.
        /// </summary>
        public List<int> GetFinishedIds()
        {
            List<int> finishedIds = new List<int>();
            if (ok.Count > 0)
            {
                foreach (Person p in ok)
                {
                    finishedIds.Add(p.Id);
                }
            }
            if (didNotFinish.Count > 0)
            {
                foreach (Person p in didNotFinish)
                {
                    finishedIds.Add(p.Id);
                }
            }
            if (didNotStart.Count > 0)
            {
                foreach (Person p in didNotStart)
                {
                    finishedIds.Add(p.Id);
                }
            }
            if (disqualified.Count > 0)
            {
                foreach (Person p in disqualified)
                {
                    finishedIds.Add(p.Id);
                }
            }
            return finishedIds;
        }

        public SortedList<int, Controlpoint> GetPersonControlpoints(Person p)
        {
            SortedList<int, Controlpoint> codeT = new SortedList<int, Controlpoint>();
            Dictionary<int, PunchData> pDataList = null;
            // With one course, categoryCourseId picks the codes, so the person's own CourseId is
            // ignored. The result is an empty list when no codes are found.
            if (HasMultipleCourses())
            {
                courseCodes.TryGetValue(p.CourseId, out pDataList);
            }
            else
            {
                courseCodes.TryGetValue(categoryCourseId, out pDataList);
            }
            if(pDataList != null && pDataList.Count > 0)
            foreach (int order in pDataList.Keys)
            {
                PunchData pData = pDataList[order];
                Controlpoint cp = new Controlpoint(Database.CurrentCompetitionDay);
                cp.Controlcode = pData.ControlCode;
                cp.Punchcodes = pData.PunchCodes;
                codeT.Add(order, cp);
            }
            return codeT;
        }

        public Results[] GetPersonResults(Person p)
        {
            return GetPersonResults(p.Id);
        }

        /// <summary>
        /// Returns null when the person has no punch records here.
        /// </summary>
        public Results[] GetPersonResults(int id)
        {
            Results[] resultsOfPerson = null;
            results.TryGetValue(id, out resultsOfPerson);
            return resultsOfPerson;
        }

        public bool PersonHasResults(Person p)
        {
            Results[] resultsOfPerson = null;
            if (results.TryGetValue(p.Id, out resultsOfPerson) && resultsOfPerson != null &&
                resultsOfPerson.Length > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A person with no course, or with an unknown course, in a multi-course category gets 0.
        /// </summary>
        public double GetCourseLength(Person p)
        {
            if (HasMultipleCourses())
            {
                if (p.CourseId <= 0)
                {
                    return 0;
                }
                CourseData cd;
                if (courseData.TryGetValue(p.CourseId, out cd))
                {
                    return cd.Length;
                }
                return 0;
            }
            return Length;
        }

        /// <summary>
        /// Check if start times have seconds which are more than 0.
        /// </summary>
        /// <returns></returns>
        public bool StartTimesHaveSeconds()
        {
            // Starts as true and turns false only when no ok, DNF, disqualified or DNS person has
            // a start time with seconds above 0. Open persons are ignored, and an exception leaves
            // true.
            bool hasSeconds = true;
            try
            {
                List<Person> allPersons = new List<Person>();
                allPersons.AddRange(ok);
                allPersons.AddRange(didNotFinish);
                allPersons.AddRange(disqualified);
                allPersons.AddRange(didNotStart);

                bool hasSec = false;
                foreach (Person p in allPersons)
                {
                    if (p.StartTime == null)
                    {
                        continue;
                    }
                    if (p.StartTime.Value.Seconds > 0)
                    {
                        hasSec = true;
                        break;
                    }
                }
                if (!hasSec)
                {
                    hasSeconds = false;
                }
            }
            catch { }
            return hasSeconds;
        }

        /// <summary>
        /// Looks only in ok, so persons in any other group get 0.
        /// </summary>
        public int GetPersonResultTime(int personId)
        {
            foreach (Person p in ok)
            {
                if (p.Id == personId)
                {
                    return p.ResultTime;
                }
            }
            return 0;
        }

        /// <summary>
        /// Turns each ok person's ResultTime into the sum of day times from the given day back to
        /// day 1. Every one of those days needs a result under this category name, a non-zero time
        /// and status OK (or DisqProposal when accepted). For example, times 3600, 3500 and 3700
        /// give 10800 and reset PenaltyCount. A person failing any day gets ResultTime 0 and is
        /// moved into currentDayOkPersons, which PrepareDayResults merges back.
        /// </summary>
        public void CombinobriRio(int day, bool acceptDisqProposals)
        {
            currentDayOkPersons = new List<Person>();
            for (int i = 0; i < ok.Count; i++)
            {
                bool personsAllResultsFound = true;
                int ranking = 0;
                for(int j = day; j > 0; j--)
                {
                    if(ok[i].ResultsOfDays == null  || !ok[i].ResultsOfDays.ContainsKey(j) || ok[i].CategoryNamesOfDays == null || !ok[i].CategoryNamesOfDays.ContainsKey(j) || ok[i].CategoryNamesOfDays[j] != this.Name ||
                        ok[i].ResultsOfDays[j] == 0 || ok[i].CheckingStatusOfDays == null || !ok[i].CheckingStatusOfDays.ContainsKey(j))
                    {
                        personsAllResultsFound = false;
                        break;
                    }
                    if (ok[i].CheckingStatusOfDays[j] == CheckingStatus.OK ||
                        (acceptDisqProposals && ok[i].CheckingStatusOfDays[j] == CheckingStatus.DisqProposal))
                    {
                        ranking += ok[i].ResultsOfDays[j];
                    }
                    else
                    {
                        personsAllResultsFound = false;
                        break;
                    }
                }
                if(personsAllResultsFound)
                {
                    ok[i].ResultTime = ranking;
                    ok[i].PenaltyCount = 0;
                }
                else
                {
                    ok[i].ResultTime = 0;
                    currentDayOkPersons.Add(ok[i]);
                    ok.RemoveAt(i);
                    // Steps back after RemoveAt so the person who shifted into slot i is not
                    // skipped.
                    i--;
                }
            }
            // Course data is dropped here. Length and Climb report 0 from now on, and members that
            // index courseData need it read again.
            courseData = null;
        }

        public void ClearCompetitors(int checkingStatus)
        {
            // OK and DisqProposal are not handled, so the ok list is never cleared here.
            switch(checkingStatus)
            {
                case CheckingStatus.Disqualified:
                    {
                        Disqualified.Clear();
                    }
                    break;
                case CheckingStatus.NoFinish:
                    {
                        DidNotFinish.Clear();
                    }
                    break;
                case CheckingStatus.NoStart:
                    {
                        DidNotStart.Clear();
                    }
                    break;
                case CheckingStatus.Open:
                    {
                        Open.Clear();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reads split totals by keys 1..Count in order, returning null when the person has no
        /// split table.
        /// </summary>
        public int[] GetPersonSplitTotalTimes(Person p)
        {
            int[] splitTimes = null;
            Dictionary<int, PersonSplitTimeData> personsSplitTimes;
            if (personSplitData.TryGetValue(p.Id, out personsSplitTimes))
            {
                splitTimes = new int[personsSplitTimes.Count];
                for (int i = 1; i <= personsSplitTimes.Count; i++)
                {
                    splitTimes[i - 1] = personsSplitTimes[i].TotalTime;
                }
            }
            return splitTimes;
        }

        /// <summary>
        /// Returns split times in the order the split table holds them, which is the course order
        /// PrepareSplitTimes used; null when there are none.
        /// </summary>
        public int[] GetPersonSplitTimes(Person p)
        {
            List<int> times = new List<int>();
            Dictionary<int, PersonSplitTimeData> personsSplitTimes;
            if (personSplitData.TryGetValue(p.Id, out personsSplitTimes))
            {
                foreach (int i in personsSplitTimes.Keys)
                {
                    times.Add(personsSplitTimes[i].SplitTime);
                }
            }
            if (times.Count < 1)
            {
                return null;
            }
            return times.ToArray();
        }

        public SplitPoint GetSplitPoint(int index)
        {
            if(splitPoints != null && splitPoints.ContainsKey(index))
            {
                return splitPoints[index];
            }
            return null;
        }

        /// <summary>
        /// Returns names of splitpoints in order
        /// </summary>
        /// <returns></returns>
        public List<string> GetSplitPointsInOrder()
        {
            // Names are collected by key from 1 upward, so with several courses they follow course
            // by course.
            List<string> names = new List<string>();
            if (splitPoints != null && splitPoints.Count > 0)
            {
                for (int i = 1; i <= splitPoints.Count; i++)
                {
                    if (splitPoints.ContainsKey(i))
                    {
                        names.Add(splitPoints[i].Name);
                    }
                }
            }
            return names;
        }

        public List<Person> GetAll()
        {
            // Order: ok, open, DNF, DNS, disqualified, without sorting.
            List<Person> all = new List<Person>();
            all.AddRange(ok);
            all.AddRange(open);
            all.AddRange(didNotFinish);
            all.AddRange(didNotStart);
            all.AddRange(disqualified);
            return all;
        }

        public List<Person> GetAllSorted()
        {
            List<Person> all = new List<Person>();
            all.AddRange(ok);
            all.AddRange(open);
            all.AddRange(didNotFinish);
            all.AddRange(didNotStart);
            all.AddRange(disqualified);
            all.Sort(new NameComparer());
            return all;
        }

        /// <summary>
        /// With one course, courseId is ignored: ok by time, then disqualified by name, DNF by name
        /// and, if asked for, DNS by name. With several courses, only persons of the given course
        /// are taken: ok by time, then DNF and disqualified merged and sorted by name; DNS persons
        /// are not added on that branch.
        /// </summary>
        public List<Person> GetSplitPersonsWithCourseIdSorted(int courseId, bool onlyOk, bool includeDns, bool includeOutsidersInResults)
        {
            if (!HasMultipleCourses())
            {
                List<Person> list = new List<Person>();
                list.AddRange(ok);
                list.Sort(new TimeComparer(!includeOutsidersInResults));
                if (!onlyOk)
                {
                    List<Person> notOK = new List<Person>();
                    notOK.AddRange(disqualified);
                    notOK.Sort(new NameComparer());
                    List<Person> tmp = new List<Person>();
                    tmp.AddRange(didNotFinish);
                    tmp.Sort(new NameComparer());
                    notOK.AddRange(tmp);
                    if (includeDns)
                    {
                        tmp = new List<Person>();
                        tmp.AddRange(didNotStart);
                        tmp.Sort(new NameComparer());
                        notOK.AddRange(tmp);
                    }
                    list.AddRange(notOK);
                }
                return list;
            }
            else
            {
                List<Person> spl = new List<Person>();
                foreach (Person p in ok)
                {
                    if (p.CourseId == courseId)
                    {
                        spl.Add(p);
                    }
                }
                spl.Sort(new TimeComparer(!includeOutsidersInResults));
                if (!onlyOk)
                {
                    List<Person> notOK = new List<Person>();
                    foreach (Person p in didNotFinish)
                    {
                        if (p.CourseId == courseId)
                        {
                            notOK.Add(p);
                        }
                    }
                    foreach (Person p in disqualified)
                    {
                        if (p.CourseId == courseId)
                        {
                            notOK.Add(p);
                        }
                    }
                    notOK.Sort(new NameComparer());
                    spl.AddRange(notOK);
                }
                return spl;
            }
        }
        
        /// <summary>
        /// With no open persons, true as soon as prizes exist. Otherwise the fastest would-be time
        /// of an open person must already place outside the prizes, and no prize place may hold a
        /// pending proposal. For example, with 3 prizes, ok times 3500, 3600, 3700, 3900 and a best
        /// open would-be time of 4000, the position of 4000 is 5, the loop stops at 3900 (position
        /// 4) and the result is true.
        /// </summary>
        public bool ReadyForAwards(TimeSpan competitionStartTime, TimeSpan currentTime, bool includeOutsidersInResults)
        {
            CalculatePrizeAmount(includeOutsidersInResults);
            if (prizes > 0)
            {
                if (open.Count < 1)
                {
                    return true;
                }
                // GetPositionForTime sorts ok here, so the loop below walks it in ranking order.
                int bestTimeWouldBe = GetBestPossibleUpcomingTime(competitionStartTime, currentTime, includeOutsidersInResults);
                if (bestTimeWouldBe > 0 && GetPositionForTime(bestTimeWouldBe, true, includeOutsidersInResults) > prizes)
                {
                    for (int i = 0; i < ok.Count; i++)
                    {
                        Person p = ok[i];
                        if (p.CheckingStatus == CheckingStatus.DisqProposal)
                        {
                            return false;
                        }
                        if (GetPositionForTime(p.ResultTime, false, includeOutsidersInResults) > prizes)
                        {
                            break;
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the would-be time of the first eligible person in OpenPersonComparer order, or
        /// -1 when no estimate is available. An estimate is unavailable when any open person has a
        /// would-be time below 1.
        /// </summary>
        public int GetBestPossibleUpcomingTime(TimeSpan competitionStartTime, TimeSpan currentTime, bool includeOutsidersInResults)
        {
            bool bestPossibleTimeAvailable;
            List<OpenPerson> openPersons = GetOpen(competitionStartTime, currentTime, out bestPossibleTimeAvailable);
            if (openPersons != null && openPersons.Count > 0 && bestPossibleTimeAvailable)
            {
                foreach (OpenPerson p in openPersons)
                {
                    if (includeOutsidersInResults)
                    {
                        return p.TimeWouldBe;
                    }
                    else if (p.Person.Outsider < 1)
                    {
                        return p.TimeWouldBe;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Takes ok persons in order until the first excluded outsider or the first position past
        /// the prize count, so ties at the boundary are all awarded. For example, with 3 prizes,
        /// times 3500, 3600, 3700, 3700, 3800 rank 1, 2, 3, 3, 5, and four persons are returned.
        /// </summary>
        public List<Person> GetAwarded(bool sortNeeded, bool includeOutsidersInResults)
        {
            List<Person> awarded = new List<Person>();
            CalculatePrizeAmount(includeOutsidersInResults);
            if (prizes > 0)
            {
                if (sortNeeded)
                {
                    SortOkByResultsTime(!includeOutsidersInResults);
                }
                for (int i = 0; i < ok.Count; i++)
                {
                    Person p = ok[i];
                    if ((p.Outsider > 0 && !includeOutsidersInResults) || GetPositionForTime(p.ResultTime, false, includeOutsidersInResults) > prizes)
                    {
                        break;
                    }
                    awarded.Add(p);
                }
            }
            return awarded;
        }

        public OpenPerson GetOpenPerson(TimeSpan competitionStartTime, TimeSpan currentTime, Person p)
        {
            // A negative would-be time, meaning the estimate gave a value below zero, is stored as
            // 0.
            int wouldBe = CalculationsHandler.CalculateWouldBeTime(competitionStartTime, currentTime, p.StartTime, timingAccuracy);
            if (wouldBe < 0)
            {
                return new OpenPerson(p, 0);
            }
            return new OpenPerson(p, wouldBe);
        }

        /// <summary>
        /// Builds would-be times for every open person plus tempPerson, sorted by
        /// OpenPersonComparer. The flag is true only if the list is non-empty and every would-be
        /// time is at least 1. Returns null, and leaves the flag false, when timingType is 2.
        /// </summary>
        public List<OpenPerson> GetOpen(TimeSpan competitionStartTime, TimeSpan currentTime, out bool bestPossibleTimeAvailable)
        {
            bestPossibleTimeAvailable = false;
            if (timingType == 2)
            {
                return null;
            }
            List<OpenPerson> openPersons = new List<OpenPerson>();
            bool tempHasBeenConsidered = false;
            bool doesntcount = false;
            foreach (Person p in open)
            {
                OpenPerson op = GetOpenPerson(competitionStartTime, currentTime, p);
                if (op != null)
                {
                    if (op.TimeWouldBe < 1)
                    {
                        doesntcount = true;
                    }
                    openPersons.Add(op);
                    if (tempPerson != null)
                    {
                        if (tempPerson == p)
                        {
                            tempHasBeenConsidered = true;
                        }
                    }
                }
            }
            // tempPerson sits in ok while AddTemp is active, so it is added here separately to
            // keep it among the open estimates.
            if (tempPerson != null && !tempHasBeenConsidered)
            {
                OpenPerson op = GetOpenPerson(competitionStartTime, currentTime, tempPerson);
                if (op != null)
                {
                    if (op.TimeWouldBe < 1)
                    {
                        doesntcount = true;
                    }
                    openPersons.Add(op);
                }
            }
            if (openPersons.Count > 0)
            {
                if (!doesntcount)
                {
                    bestPossibleTimeAvailable = true;
                }
            }
            openPersons.Sort(new OpenPersonComparer());
            return openPersons;
        }

        public bool HasTempPerson()
        {
            if (tempPerson == null)
            {
                return false;
            }
            return true;
        }

        public void SortLists()
        {
            SortLists(false, false);
        }

        /// <summary>
        /// ok is ordered by time unless alphabetical is asked for; the other lists are always
        /// ordered by name.
        /// </summary>
        public void SortLists(bool alphabetical, bool handleOutsiders)
        {
            if (alphabetical)
            {
                ok.Sort(new NameComparer());
                open.Sort(new NameComparer());
                didNotFinish.Sort(new NameComparer());
                didNotStart.Sort(new NameComparer());
                disqualified.Sort(new NameComparer());
            }
            else
            {
                ok.Sort(new TimeComparer(handleOutsiders));
                open.Sort(new NameComparer());
                didNotFinish.Sort(new NameComparer());
                didNotStart.Sort(new NameComparer());
                disqualified.Sort(new NameComparer());
            }
        }

        /// <summary>
        /// Must run after CombinobriRio, which creates currentDayOkPersons. It ranks everyone by
        /// the given day's time: ties share a place, the next time takes its index, and gaps are
        /// measured to the day's winner. For example, 3000, 3000, 3100 give places 1, 1, 3 and gaps
        /// 0, 0, 100. Outsiders get their gap (clamped at 0) but no place. Afterwards the persons
        /// without combined totals are appended back to ok.
        /// </summary>
        public Dictionary<int, Result> PrepareDayResults(Day day, bool handleOutsiders)
        {
            Dictionary<int, Result> resultsByPersonsIds = new Dictionary<int, Result>();
            List<Person> resultPersons = new List<Person>();
            resultPersons.AddRange(ok);
            resultPersons.AddRange(currentDayOkPersons);
            resultPersons.Sort(new DayTimeComparer(day.CompetitionDay, handleOutsiders));
            int linearPosition = 1;
            int position = 1;
            int currentResult = 0;
            int linearResult = 0;
            foreach (Person p in resultPersons)
            {
                if (p.ResultsOfDays != null && p.ResultsOfDays.ContainsKey(day.CompetitionDay))
                {
                    int time = p.ResultsOfDays[day.CompetitionDay];
                    if (handleOutsiders && p.Outsider > 0)
                    {
                        int diff = time - linearResult;
                        if(diff < 0)
                        {
                            diff = 0;
                        }
                        resultsByPersonsIds.Add(p.Id, new Result(time, diff, 0, ""));//no position for outsider
                    }
                    else if (currentResult == 0)
                    {
                        currentResult = time;
                        linearResult = time;
                        resultsByPersonsIds.Add(p.Id, new Result(time, 0, position, Utilities.FormatPosition(position)));
                        linearPosition++;
                    }
                    else if (currentResult == time)
                    {
                        resultsByPersonsIds.Add(p.Id, new Result(time, time - linearResult, position, Utilities.FormatPosition(position)));
                        linearPosition++;
                    }
                    else
                    {
                        currentResult = time;
                        resultsByPersonsIds.Add(p.Id, new Result(time, time - linearResult, linearPosition, Utilities.FormatPosition(linearPosition)));
                        position = linearPosition;
                        linearPosition++;
                    }
                }
            }
            currentDayOkPersons.Sort(new DayTimeComparer(day.CompetitionDay, handleOutsiders));
            ok.AddRange(currentDayOkPersons);
            return resultsByPersonsIds;
        }

        /// <summary>
        /// Largest number of controls across the courses, or 0 when there are none.
        /// </summary>
        public int GetMaxControlpointsNumber()
        {
            int max = 0;
            try
            {
                foreach (int i in courseCodes.Keys)
                {
                    int c = courseCodes[i].Count;
                    if (c > max)
                    {
                        max = c;
                    }
                }
            }
            catch { }
            return max;
        }

        /// <summary>
        /// Indexes directly, so an unknown course id throws.
        /// </summary>
        public CourseData GetCourseData(int courseId)
        {
            return courseData[courseId];
        }

        public List<CourseData> GetCourses()
        {
            List<CourseData> cData = new List<CourseData>();
            if (courseData.Values.Count > 0)
            {
                cData.AddRange(courseData.Values);
            }
            return cData;
        }

        /// <summary>
        /// One row per control in the split table: the control code and the formatted total time,
        /// or "-----" when the split time is not positive. Returns null when the person has no
        /// split table.
        /// </summary>
        public List<string[]> GetPersonsPunchData(Person p)
        {
            List<string[]> data = null;
            if (personSplitData.ContainsKey(p.Id))
            {
                data = new List<string[]>();
                foreach (PersonSplitTimeData psData in personSplitData[p.Id].Values)
                {
                    string[] cpInfo = new string[2];
                    cpInfo[0] = psData.ControlCode;
                    if (psData.SplitTime > 0)
                    {
                        cpInfo[1] = Utilities.GetTime(psData.TotalTime, (int)timingAccuracy, true);
                    }
                    else
                    {
                        cpInfo[1] = "-----";
                    }
                    data.Add(cpInfo);
                }
            }
            return data;
        }

        /// <summary>
        /// Checks only the controls present in the split table; PrepareSplitTimes stores no entry
        /// for controls that are not meaningful, so those are not required. A person without a
        /// table gives false.
        /// </summary>
        public bool CompetitorHasAllPunches(Person p)
        {
            if (personSplitData.ContainsKey(p.Id))
            {
                foreach(PersonSplitTimeData ps in personSplitData[p.Id].Values)
                {
                    if (ps == null || ps.SplitTime <= 0)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// An unknown course or order gives null.
        /// </summary>
        public PunchData GetPunchData(int courseId, int order)
        {
            PunchData pd = null;
            try
            {
                pd = courseCodes[courseId][order];
            }
            catch { }
            return pd;
        }

        public void PrepareSplitTimes(bool onlyOk, bool includeOutsidersInResults)
        {
            // A best value of -1 includes every selected ok person.
            PrepareSplitTimes(onlyOk, -1, includeOutsidersInResults);
        }

        /// <summary>
        /// Builds personSplitData in two phases. First each included person's punch records are
        /// walked against the course controls to give, per meaningful control, a total time and a
        /// split time. Then, per course and meaningful control, totals and splits are ranked with
        /// shared places and gaps to the best are stored. With onlyOk and best above 0, only the
        /// top places are included; otherwise ok, or ok plus DNF and disqualified.
        /// </summary>
        public void PrepareSplitTimes(bool onlyOk, int best, bool includeOutsidersInResults)
        {
            personSplitData = new Dictionary<int, Dictionary<int, PersonSplitTimeData>>();
            List<Person> includedPersons = new List<Person>();
            
            if (onlyOk)
            {
                if (best > 0)
                {
                    includedPersons.AddRange(GetBest(best, includeOutsidersInResults));
                }
                else
                {
                    includedPersons.AddRange(ok);
                }
            }
            else
            {
                includedPersons.AddRange(ok);
                includedPersons.AddRange(didNotFinish);
                includedPersons.AddRange(disqualified);
            }

            foreach (Person p in includedPersons)
            {
                Dictionary<int, PersonSplitTimeData> personsSplitTimes = new Dictionary<int, PersonSplitTimeData>();
                
                try
                {
                    Results[] pResults = null;
                    if(!results.TryGetValue(p.Id, out pResults))
                    {
                        continue;
                    }

                    int courseId = p.CourseId;
                    if (courseId < 1)
                    {
                        courseId = categoryCourseId;
                    }
                    if (courseId < 1)
                    {
                        continue;
                    }
                    Dictionary<int, PunchData> personsCourseCodes = null;
                    if (!courseCodes.TryGetValue(courseId, out personsCourseCodes))
                    {
                        continue;
                    }

                    int resultsIndex = 1;//index 0 is start
                    // total gathers the time spent reaching controls that are not meaningful and
                    // is taken off later totals. sumOfAllSplits holds the fixed time of the last
                    // meaningful or unmatched punch, and prevTotal the raw fixed time that the
                    // next split is measured from.
                    int total = 0;
                    int sumOfAllSplits = 0;
                    int prevTotal = 0;
                    for (int j = 1; j <= personsCourseCodes.Count; j++)
                    {
                        PunchData pd = null;
                        if (!personsCourseCodes.TryGetValue(j, out pd) ||
                            resultsIndex >= pResults.Length)
                        {
                            break;//no more controlpoints or controlpoint couldn't be acquiered or no results remained (dns)
                        }
                        Results pRes = pResults[resultsIndex];
                        if (pRes.FixedTime == 0)
                        {//Usually control code 254 or 255 resulting 0 fixedtime
                            // j is stepped back so the same control is compared again with the
                            // next punch record.
                            j--;
                            resultsIndex++;
                            continue;
                        }
                        if (pd.PunchCodes.Contains(pRes.PunchCode))
                        {
                            // A control that is not meaningful gets no entry, and the leg leading
                            // to it is removed from the totals. For example, meaningful control 1
                            // at 300, control 2 (not meaningful) at 500 and meaningful control 3
                            // at 800 give total 200, so control 3 shows total 600 and split 800 −
                            // 500 = 300.
                            if (!pd.IsMeaningful)
                            {
                                if (j == 1)
                                {
                                    total = pRes.FixedTime;
                                }
                                else
                                {
                                    total += (pRes.FixedTime - sumOfAllSplits);
                                }
                                prevTotal = pRes.FixedTime;
                                resultsIndex++;
                                continue;
                            }
                            else
                            {
                                sumOfAllSplits = pRes.FixedTime;
                            }
                            PersonSplitTimeData psTime = new PersonSplitTimeData(pd.ControlCode);
                            psTime.TotalTime = pRes.FixedTime - total;
                            if (j == 1)
                            {
                                psTime.SplitTime = pRes.FixedTime;
                                prevTotal = pRes.FixedTime;
                            }
                            else
                            {
                                // A preceding unmatched control cleared prevTotal, so this split
                                // cannot be measured and is recorded as 0 while the total stays
                                // valid.
                                if(prevTotal == 0)
                                {
                                    psTime.SplitTime = 0;
                                    prevTotal = pRes.FixedTime;
                                }
                                //If last point, calculate according the result time
                                else if (j == personsCourseCodes.Count)
                                {
                                    int splitTime = pRes.FixedTime - total;
                                    int resultDiff = pRes.FixedTime - total - p.ResultTime;
                                    // Within two seconds, in the competition's timing units, the
                                    // finish control is snapped to the official result time. For
                                    // example, a previous punch at 2000, this punch at 2501 and a
                                    // result time of 2500 give total 2500 and split 500.
                                    int maxRd = CalculationsHandler.ConvertTime(2, Competition.TimingAccuracy.Second, timingAccuracy);
                                    int minRd = -maxRd;
                                    if(resultDiff <= maxRd && resultDiff >= minRd)
                                    {
                                        splitTime = p.ResultTime;
                                        psTime.TotalTime = p.ResultTime;
                                    }
                                    psTime.SplitTime = splitTime - (prevTotal - total);
                                    prevTotal = pRes.FixedTime;
                                }
                                else
                                {
                                    psTime.SplitTime = pRes.FixedTime - prevTotal;
                                    prevTotal = pRes.FixedTime;
                                }
                                // Splits and totals that come out negative are stored as 0.
                                if(psTime.SplitTime < 0)
                                {
                                    psTime.SplitTime = 0;
                                }
                                if(psTime.TotalTime < 0)
                                {
                                    psTime.TotalTime = 0;
                                }
                            }
                            personsSplitTimes.Add(j, psTime);
                        }
                        else
                        {//Not the control which was expected, add empty data
                            // The punch record is not consumed, so the same punch is tried against
                            // the next control. For example, course 31, 32, 33 with punches 31 and
                            // 33 gives an empty entry for 32 and a split of 0 but a valid total
                            // for 33.
                            sumOfAllSplits = pRes.FixedTime;
                            PersonSplitTimeData psTime = new PersonSplitTimeData(pd.ControlCode);
                            personsSplitTimes.Add(j, psTime);
                            prevTotal = 0;
                            continue;
                        }
                        resultsIndex++;
                    }
                }
                catch { }
                // The entry is stored even after an exception, with whatever controls were
                // reached. Persons skipped for lacking results or a course get no entry at all.
                personSplitData.Add(p.Id, personsSplitTimes);
            }//PERSON LOOP ENDS

            if (courseCodes.Count > 0)
            {
                foreach (int courseId in courseCodes.Keys)
                {
                    for (int pointOrder = 1; pointOrder <= courseCodes[courseId].Count; pointOrder++)
                    {
                        // Collected per control: persons whose total at this control is left
                        // unranked.
                        List<int> tooSlowPersonIds = new List<int>();

                        if (courseCodes[courseId][pointOrder].IsMeaningful)
                        {
                            List<int> competitorsNotInGivenCourse = new List<int>();
                            List<int> totalTimes = new List<int>();
                            List<int> splitTimes = new List<int>();
                            List<Person> personsToInclude = new List<Person>();
                            // Rebuilds the same person selection as the first phase, so the
                            // rankings cover exactly the persons who have split tables.
                            if (onlyOk)
                            {
                                if (best > 0)
                                {
                                    personsToInclude.AddRange(GetBest(best, includeOutsidersInResults));
                                }
                                else
                                {
                                    personsToInclude.AddRange(ok);
                                }
                            }
                            else
                            {
                                personsToInclude.AddRange(ok);
                                personsToInclude.AddRange(disqualified);
                                personsToInclude.AddRange(didNotFinish);
                            }
                            foreach (Person p in personsToInclude)
                            {
                                //Relay team members may have another course if said in enrolment file
                                if (p.CourseId > 0 && p.CourseId != courseId)
                                {
                                    competitorsNotInGivenCourse.Add(p.Id);
                                }
                                else
                                {
                                    Dictionary<int, PersonSplitTimeData> splitTimeDatas = null;
                                    if (personSplitData.TryGetValue(p.Id, out splitTimeDatas) && splitTimeDatas.ContainsKey(pointOrder))
                                    {
                                        PersonSplitTimeData resultPoint = splitTimeDatas[pointOrder];
                                        // A total of 0 is never ranked. Non-OK persons are ranked
                                        // only when every control up to this one has a positive
                                        // total; a gap before this control, such as a control that
                                        // is not meaningful, leaves them unranked.
                                        if (resultPoint.TotalTime != 0)
                                        {
                                            if (p.CheckingStatus == CheckingStatus.OK)
                                            {
                                                totalTimes.Add(resultPoint.TotalTime);
                                            }
                                            else if (IsPersonsTotalTimeCountableForSplits(pointOrder, splitTimeDatas))
                                            {
                                                totalTimes.Add(resultPoint.TotalTime);
                                            }
                                            else
                                            {
                                                tooSlowPersonIds.Add(p.Id);
                                            }
                                        }
                                        if (resultPoint.SplitTime != 0)
                                        {
                                            splitTimes.Add(resultPoint.SplitTime);
                                        }
                                    }
                                }                                
                            }
                            totalTimes.Sort();
                            splitTimes.Sort();
                            int bestTotal = -1;
                            if (totalTimes.Count > 0)
                            {
                                bestTotal = totalTimes[0];
                            }
                            int bestSplit = -1;
                            if (splitTimes.Count > 0)
                            {
                                bestSplit = splitTimes[0];
                            }
                            SplitTimes times = new SplitTimes();
                            int currentRanking = 1;
                            int currentTime = -1;
                            // currentTime stays -1, so only the first occurrence of a time is
                            // stored, with the running index as its place. For example, sorted
                            // totals 300, 300, 320 map 300 to 1 and 320 to 3.
                            for (int j = 0; j < totalTimes.Count; j++)
                            {
                                int tt = totalTimes[j];
                                if (tt == currentTime)
                                {
                                    currentRanking++;
                                }
                                else
                                {
                                    if (!times.totalTimes.ContainsKey(tt))
                                    {
                                        times.totalTimes.Add(tt, currentRanking);
                                    }
                                    currentRanking++;
                                }
                            }
                            currentRanking = 1;
                            currentTime = -1;
                            for (int j = 0; j < splitTimes.Count; j++)
                            {
                                int ss = splitTimes[j];
                                if (ss == currentTime)
                                {
                                    currentRanking++;
                                }
                                else
                                {
                                    if (!times.splitTimes.ContainsKey(ss))
                                    {
                                        times.splitTimes.Add(ss, currentRanking);
                                    }
                                    currentRanking++;
                                }
                            }

                            // Persons with a CourseId below 1 are never in
                            // competitorsNotInGivenCourse, so they are ranked in every course
                            // whose control order they hold.
                            foreach (int p in personSplitData.Keys)
                            {
                                if (!competitorsNotInGivenCourse.Contains(p))
                                {
                                    Dictionary<int, PersonSplitTimeData> points = personSplitData[p];
                                    try
                                    {
                                        if (points.ContainsKey(pointOrder))
                                        {
                                            PersonSplitTimeData pPoint = points[pointOrder];
                                            int ranking;
                                            if (times.totalTimes.TryGetValue(pPoint.TotalTime, out ranking))
                                            {
                                                if (!tooSlowPersonIds.Contains(p))
                                                {
                                                    pPoint.TotalPosition = ranking;
                                                    //Add also time diff to best
                                                    if (bestTotal > 0)
                                                    {
                                                        if (pPoint.TotalTime > 0)
                                                        {
                                                            pPoint.TotalDiffToBest = pPoint.TotalTime - bestTotal;
                                                        }
                                                    }
                                                }
                                            }

                                            if (pPoint.SplitTime != 0)
                                            {
                                                if (times.splitTimes.TryGetValue(pPoint.SplitTime, out ranking))
                                                {
                                                    pPoint.SplitPosition = ranking;
                                                }
                                                // The gap is stored for every non-zero split, so the
                                                // best split gets 0.
                                                pPoint.SplitDiffToBest = pPoint.SplitTime - bestSplit;
                                            }
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                }
            }
        }

        public bool GetSplits(Person p, out int[] totalPositions, out int[] splitPositions, out int[] totalTimes, out int[] splitTimes)
        {
            return GetSplits(p, out totalPositions, out splitPositions, out totalTimes, out splitTimes, out _, out _);
        }

        /// <summary>
        /// Returns arrays covering only the meaningful controls of the person's course, in course
        /// order. A control missing from the split table gives 0 times, 0 places and -1 gaps. Open
        /// and DNS persons, persons without a split table and any lookup failure give false.
        /// </summary>
        public bool GetSplits(Person p, out int[] totalPositions, out int[] splitPositions, out int[] totalTimes, out int[] splitTimes, out int[] totalDiffToBest, out int[] splitDiffToBest)
        {
            totalPositions = null;
            splitPositions = null;
            totalTimes = null;
            splitTimes = null;
            totalDiffToBest = null;
            splitDiffToBest = null;
            
                if (p.CheckingStatus == CheckingStatus.Open || p.CheckingStatus == CheckingStatus.NoStart)
                {
                    return false;
                }
                try
                {
                    Dictionary<int, PersonSplitTimeData> splitData = null;
                    if(!personSplitData.TryGetValue(p.Id, out splitData))
                    {
                        return false;
                    }
                    Dictionary<int, PunchData> personCourses;
                    if (p.CourseId > 0)
                    {
                        personCourses = courseCodes[p.CourseId];
                    }
                    else
                    {
                        personCourses = courseCodes[categoryCourseId];
                    }
                    List<int> totalPoss = new List<int>();
                    List<int> splitPoss = new List<int>();
                    List<int> totalT = new List<int>();
                    List<int> splitT = new List<int>();
                    List<int> totalDiff = new List<int>();
                    List<int> splitDiff = new List<int>();

                    int validControlCount = personCourses.Count;

                    for (int i = 1; i <= validControlCount; i++)
                    {
                        if (personCourses[i].IsMeaningful)
                        {
                            if (splitData.ContainsKey(i))
                            {
                                PersonSplitTimeData psData = splitData[i];
                                totalPoss.Add(psData.TotalPosition);
                                totalT.Add(psData.TotalTime);
                                totalDiff.Add(psData.TotalDiffToBest);
                                splitPoss.Add(psData.SplitPosition);
                                splitT.Add(psData.SplitTime);
                                splitDiff.Add(psData.SplitDiffToBest);
                            }
                            else
                            {
                                totalPoss.Add(0);
                                totalT.Add(0);
                                totalDiff.Add(-1);
                                splitPoss.Add(0);
                                splitT.Add(0);
                                splitDiff.Add(-1);
                            }
                        }
                    }
                    totalPositions = totalPoss.ToArray();
                    splitPositions = splitPoss.ToArray();
                    totalTimes = totalT.ToArray();
                    splitTimes = splitT.ToArray();
                    totalDiffToBest = totalDiff.ToArray();
                    splitDiffToBest = splitDiff.ToArray();
                }
                catch
                {
                    return false;
                }
            
            return true;
        }

        /// <summary>
        /// Sorts ok by time without separating outsiders and counts the persons strictly faster.
        /// For example, an outsider at 3650 among 3500, 3600, 3650, 3700 gets position 3.
        /// Non-outsiders always get 1.
        /// </summary>
        public int GetWouldHaveBeenPositionForOutsider(Person person)
        {
            int position = 1;
            if(person.Outsider > 0)
            {
                SortOkByResultsTime(false);
                foreach (Person p in ok)
                {                    
                    if(person.ResultTime <= p.ResultTime)
                    {
                        break;
                    }
                    position++;
                }
            }
            return position;
        }

        /// <summary>
        /// Counts the ok persons strictly faster than time, stopping at the first outsider when
        /// outsiders are excluded. For example, ok times 500, 520, 540 give position 3 for 530 and
        /// position 2 for 520. sortNeeded must be true unless ok is already sorted.
        /// </summary>
        public int GetPositionForTime(int time, bool sortNeeded, bool includeOutsidersInResults)
        {
            int position = 1;
            if (sortNeeded)
            {
                SortOkByResultsTime(!includeOutsidersInResults);
            }
            
            foreach (Person p in ok)
            {
                if(time <= p.ResultTime)
                {
                    break;
                }
                if(p.Outsider > 0 && !includeOutsidersInResults)
                {
                    break;
                }
                position++;
            }
            return position;
        }

        /// <summary>
        /// Returns null rather than an empty list when there are no proposals.
        /// </summary>
        public List<int> GetDisqProposals()
        {
            List<int> ids = new List<int>();
            if (ok.Count > 0)
            {
                foreach (Person p in ok)
                {
                    if (p.CheckingStatus == CheckingStatus.DisqProposal)
                    {
                        ids.Add(p.Id);
                    }
                }
            }
            if (ids.Count > 0)
            {
                return ids;
            }
            return null;
        }

        /// <summary>
        /// When includePenalty is set, OK persons with at least one penalty are returned along with
        /// the proposals. Returns null when there are none.
        /// </summary>
        public Person[] GetDisqProposalsNotInList(List<int> ids, bool includePenalty)
        {
            List<Person> persons = new List<Person>();
            if (ok.Count > 0)
            {
                foreach (Person p in ok)
                {
                    if (!ids.Contains(p.Id))
                    {
                        if (p.CheckingStatus == CheckingStatus.DisqProposal || (includePenalty && p.CheckingStatus == CheckingStatus.OK && p.PenaltyCount > 0))
                        {
                            persons.Add(p);
                        }
                    }
                }
            }
            if (persons.Count > 0)
            {
                return persons.ToArray();
            }
            return null;
        }

        /// <summary>
        /// For a relay split event, computes the runner's place and gap among runners of the same
        /// leg at that split point. It then repeats the calculation with each runner's time
        /// increased by the earlier legs of their team, which gives the team's cumulative time,
        /// place and gap. Every output stays 0 when the runner has no team or leg.
        /// </summary>
        public void GetPersonSplitPositionRelay(SplitWrapper sw, out string teamName, out int teamResultTime,
            out int teamPosition, out int teamDifference, out int personsLeg, out int personPosition, out int personDifference)
        {
            teamName = "";
            teamResultTime = 0;
            teamPosition = 0;
            teamDifference = 0;
            personsLeg = 0;
            personPosition = 0;
            personDifference = 0;
            Team team = GetTeam(sw.Competitor);
            if(team != null)
            {
                teamName = team.ToString();
                Leg leg = GetPersonsLeg(sw.Competitor, team);
                if (leg != null)
                {
                    personsLeg = leg.LegNo;
                    List<Person> personsInSplit = new List<Person>();
                    if (sw.Competitor.CourseId > 0)
                    {
                        for (int i = 1; i <= splitPoints.Count; i++)
                        {
                            if (splitPoints.ContainsKey(i) && splitPoints[i].SplitPointOrder == sw.SplitPointOrder)
                            {
                                personsInSplit.AddRange(splitPoints[i].GetPersons());
                            }
                        }
                    }
                    else
                    {
                        if (splitPoints.ContainsKey(sw.SplitPointOrder))
                        {
                            personsInSplit = splitPoints[sw.SplitPointOrder].GetPersons();
                        }
                    }

                    personsInSplit = RemovePersonsOfOtherLeg(personsInSplit, leg.LegNo);
                    if (personsInSplit.Contains(sw.Competitor))
                    {
                        CalculatePositionAndDifference(sw.Competitor, sw.Competitor.ResultTime, false, ref personPosition, ref personDifference, personsInSplit);
                    }
                    if (leg.LegNo > 1)
                    {
                        // Leg 1 has no earlier legs, so its team figures equal the runner's own
                        // figures.
                        personsInSplit = AddPreviousLegResults(personsInSplit, leg.LegNo);                        
                    }
                    if (personsInSplit.Contains(sw.Competitor))
                    {
                        // The cumulative time is read from the copy in the list, since
                        // AddPreviousLegResults returns new Person objects.
                        teamResultTime = personsInSplit.First(p => p.Id == sw.Competitor.Id).ResultTime;
                        CalculatePositionAndDifference(sw.Competitor, teamResultTime, false, ref teamPosition, ref teamDifference, personsInSplit);
                    }
                }
            }
        }

        /// <summary>
        /// Returns copies of the runners with the times of all earlier legs of their team added.
        /// For example, a leg 3 split of 900 after legs of 2400 and 2500 becomes 5800. A team whose
        /// earlier runner is missing or has a status other than OK or DisqProposal is dropped.
        /// </summary>
        private List<Person> AddPreviousLegResults(List<Person> persons, int currentLeg)
        {
            List<Person> personsWithAddedTime = new List<Person>();
            foreach (Person p in persons)
            {
                Team team = GetTeam(p);
                if (team != null)
                {
                    int timeAdditon = 0;
                    bool allLegsFound = true;
                    for (int i = 1; i < currentLeg; i++)
                    {
                        Person person = GetPerson(i, team);
                        if(person != null)
                        {
                            if (person.CheckingStatus == CheckingStatus.OK || person.CheckingStatus == CheckingStatus.DisqProposal)
                            {
                                timeAdditon += person.ResultTime;
                                continue;
                            }
                        }
                        allLegsFound = false;
                        break;
                    }
                    if (allLegsFound)
                    {
                        Person tmp = new Person(p);
                        tmp.ResultTime += timeAdditon;
                        personsWithAddedTime.Add(tmp);
                    }
                }
            }
            return personsWithAddedTime;
        }

        /// <summary>
        /// Keeps only runners whose team and leg are known and whose leg number matches.
        /// </summary>
        private List<Person> RemovePersonsOfOtherLeg(List<Person> persons, int legNo)
        {
            List<Person> personsOfLeg = new List<Person>();
            foreach (Person p in persons)
            {
                Team team = GetTeam(p);
                if (team != null)
                {
                    Leg leg = GetPersonsLeg(p, team);
                    if (leg != null && leg.LegNo == legNo)
                    {
                        personsOfLeg.Add(p);
                    }
                }
            }
            return personsOfLeg;
        }

        /// <summary>
        /// Collects split point entries not yet reported in splitsList, keyed by split point index.
        /// A null map gives null.
        /// </summary>
        public SplitWrapper[] GetSplitTimesNotInList(Dictionary<int, List<SplitWrapper>> splitsList)
        {
            if (splitsList == null)
            {
                return null;
            }

            List<SplitWrapper> list = new List<SplitWrapper>();

            for (int n = 1; n <= splitPoints.Count; ++n)
            {
                if (splitPoints.ContainsKey(n))
                {
                    SplitPoint sp = this.splitPoints[n];
                    List<Person> persons = sp.GetPersons();
                    if (persons != null)
                    {
                        if (persons.Count > 0)
                        {
                            foreach (Person p in persons)
                            {
                                if (splitsList.ContainsKey(n))
                                {
                                    bool found = false;
                                    foreach (SplitWrapper sw in splitsList[n])
                                    {
                                        if (sw.PersonId == p.Id)
                                        {
                                            found = true;
                                            break;
                                        }
                                    }
                                    if (!found)
                                        list.Add(new SplitWrapper(p, n, sp.Name));
                                }
                                else
                                {
                                    list.Add(new SplitWrapper(p, n, sp.Name));
                                }
                            }
                        }
                    }
                }
            }
            if (list.Count > 0)
                return list.ToArray();
            return null;
        }

        /// <summary>
        /// Returns 0 for excluded outsiders or persons not at that split point. Equal split times
        /// share a position.
        /// </summary>
        public int GetPersonSplitPosition(SplitWrapper sw, bool includeOutsidersInResults, out int difference)
        {
            difference = 0;
            int position = 0;

            if (sw.Competitor.Outsider > 0 && !includeOutsidersInResults)
                return position;

            if (this.splitPoints.ContainsKey(sw.SplitPointOrder))
            {
                List<Person> sorted = this.splitPoints[sw.SplitPointOrder].GetPersons();
                if (sorted.Contains(sw.Competitor))
                {
                    sorted.Sort(new TimeComparer(!includeOutsidersInResults));
                    int bestTime = 0;
                    int pos = 1;
                    int prevTime = 0;
                    for (int n = 0; n < sorted.Count; ++n)
                    {
                        Person p = sorted[n];
                        if (n == 0)
                            bestTime = p.ResultTime;

                        if (p.ResultTime != prevTime)
                            pos = n + 1;

                        prevTime = p.ResultTime;
                        if (sw.Competitor == p)
                        {
                            difference = sw.Competitor.ResultTime - bestTime;
                            position = pos;
                            break;
                        }
                    }
                }
            }
            return position;
        }

        //Sort communication is still maintained outside of the category        
        public void GetPersonSplitPosition(SplitWrapper sw, bool includeOutsidersInResults, out int position, out int difference)
        {
            // Both outputs stay 0 for an excluded outsider or a runner not registered at the split
            // point.
            position = 0;
            difference = 0;

            if (sw.Competitor.Outsider > 0 && !includeOutsidersInResults)
            {
                return;
            }

            List<Person> personsInSplit = new List<Person>();

            // With course-specific points, all points with this order are merged across courses;
            // otherwise the order is used as the key.
            if (sw.Competitor.CourseId > 0)
            {
                for (int i = 1; i <= splitPoints.Count; i++)
                {
                    if (splitPoints.ContainsKey(i) && splitPoints[i].SplitPointOrder == sw.SplitPointOrder)
                    {
                        personsInSplit.AddRange(splitPoints[i].GetPersons());
                    }
                }
            }
            else
            {
                if(splitPoints.ContainsKey(sw.SplitPointOrder))
                {
                    personsInSplit = splitPoints[sw.SplitPointOrder].GetPersons();
                }
            }
            if(personsInSplit.Contains(sw.Competitor))
            {
                CalculatePositionAndDifference(sw.Competitor, sw.Competitor.ResultTime, includeOutsidersInResults, ref position, ref difference, personsInSplit);
            }
        }

        /// <summary>
        /// Sorts the list, skips persons in neither ok nor open, and gives tied times the same
        /// place by taking i + 1 only when the time changes. For example, 600, 620, 620, 700 rank
        /// 1, 2, 2, 4. The leader's gap is to the runner-up (600 − 620 = −20); the others' gaps are
        /// to the leader. If the competitor is among the skipped persons, nothing is set.
        /// </summary>
        private void CalculatePositionAndDifference(Person competitor, int competitorResultTime, bool includeOutsidersInResults, ref int pos, ref int difference, List<Person> persons)
        {
            persons.Sort(new TimeComparer(!includeOutsidersInResults));
            int bestTime = 0;
            int position = 1;
            int lastTime = 0;
            for (int i = 0; i < persons.Count; i++)
            {
                Person p = persons[i];
                if (!IncludePersonInSplitPositionCalculations(p))
                {
                    if (p == competitor)
                    {
                        return;
                    }
                    continue;
                }
                if (i == 0)
                {
                    bestTime = p.ResultTime;
                }
                if (p.ResultTime != lastTime)
                {
                    position = i + 1;
                }
                lastTime = p.ResultTime;
                if (competitor == p)
                {
                    if (i == 0 && persons.Count > 1)
                    {
                        difference = competitorResultTime - persons[i + 1].ResultTime;
                    }
                    else
                    {
                        difference = competitorResultTime - bestTime;
                    }
                    pos = position;
                    return;
                }
            }
        }

        /// <summary>
        /// Only ok and open persons take part in split rankings, so DNF and disqualified runners
        /// never hold split places.
        /// </summary>
        private bool IncludePersonInSplitPositionCalculations(Person person)
        {
            if(open.Contains(person))
            {
                return true;
            }
            if(ok.Contains(person))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// newResults is newest first, so the scan stops at the first event no newer than the
        /// caller's last one. Inserting at the front makes the output oldest first. For example,
        /// stamps 50, 40, 30, 20 with a latest known stamp of 30 return the events 40 and 50. An
        /// empty input returns every event, oldest first.
        /// </summary>
        public List<NewResultEventWrapper> GetNewResults(List<NewResultEventWrapper> currentPersons)
        {
            List<NewResultEventWrapper> results = new List<NewResultEventWrapper>();
            if(currentPersons.Count > 0)
            {
                NewResultEventWrapper latest = currentPersons.Last();
                foreach(NewResultEventWrapper nrew in newResults)
                {
                    if(nrew.TimeStamp <= latest.TimeStamp)
                    {
                        break;
                    }
                    results.Insert(0, nrew);
                }
            }
            else
            {
                foreach(NewResultEventWrapper nrew in newResults)
                {
                    results.Insert(0, nrew);
                }
            }
            return results;
        }

        /// <summary>
        /// Works like GetNewResults over the split event queue; with no current results the whole
        /// queue is reversed to put it oldest first.
        /// </summary>
        public List<SplitWrapper> GetNewSplitResults(List<SplitWrapper> currentResults)
        {
            List<SplitWrapper> results = new List<SplitWrapper>();
            if(currentResults.Any())
            {
                SplitWrapper latest = currentResults.Last();
                foreach(SplitWrapper nrew in _newSplitPointResult)
                {
                    if(nrew.TimeStamp <= latest.TimeStamp)
                    {
                        break;
                    }
                    results.Insert(0, nrew);
                }
            }
            else
            {
                results.AddRange(_newSplitPointResult);
                results.Reverse();
            }
            return results;
        }

        /// <summary>
        /// Covers every group except open and returns null rather than an empty array.
        /// </summary>
        public Person[] GetPersonsNotInList(List<int> ids)
        {
            List<Person> persons = new List<Person>();
            if (ok.Count > 0)
            {
                foreach (Person p in ok)
                {
                    if (!ids.Contains(p.Id))
                    {
                        persons.Add(p);
                    }
                }
            }
            if (didNotFinish.Count > 0)
            {
                foreach (Person p in didNotFinish)
                {
                    if (!ids.Contains(p.Id))
                    {
                        persons.Add(p);
                    }
                }
            }
            if (didNotStart.Count > 0)
            {
                foreach (Person p in didNotStart)
                {
                    if (!ids.Contains(p.Id))
                    {
                        persons.Add(p);
                    }
                }
            }
            if (disqualified.Count > 0)
            {
                foreach (Person p in disqualified)
                {
                    if (!ids.Contains(p.Id))
                    {
                        persons.Add(p);
                    }
                }
            }
            if (persons.Count > 0)
            {
                return persons.ToArray();
            }
            return null;
        }

        public int GetPersonPosition(Person p, bool includeOutsidersInResults, bool sort = true)
        {
            int negativeDifference;
            // int.MinValue, which marks an excluded outsider or a person not in ok, is turned into
            // position 0.
            int position = GetPersonPosition(p, p.ResultTime, includeOutsidersInResults, false, out negativeDifference, sort);
            if (int.MinValue == position)
            {
                position = 0;
            }
            return position;
        }

        /// <summary>
        /// Uses the resulttime set in person instead of its own result time!
        /// </summary>
        /// <param name="p"></param>
        /// <param name="personResultTime"></param>
        /// <param name="includeOutsidersInResults"></param>
        /// <param name="calculateNegativeDifference"> If false and difference is 0 due to clipping, index number +1 is retreived</param>
        /// <param name="difference"></param>
        /// <param name="sort">False if person(result)s have been sorted previously</param>
        /// <returns></returns>
        public int GetPersonPosition(Person p, int personResultTime, bool includeOutsidersInResults, bool calculateNegativeDifference, out int difference, bool sort = true)
        {
            // Both outputs stay int.MinValue when the person is an excluded outsider or is not in
            // ok. Places are shared on ties and the gap is to the best time. For example, ok times
            // 3000, 3000, 3100 give the second person place 1 and gap 0; with
            // calculateNegativeDifference the gap becomes 3000 − 3100 = −100.
            difference = int.MinValue;
            int position = int.MinValue;
            if (p.Outsider > 0 && !includeOutsidersInResults)
            {
                return position;
            }
            if(ok.Contains(p))
            {
                if (sort)
                {
                    SortOkByResultsTime(!includeOutsidersInResults);
                }
                int bestTime = 0;
                int pos = 1;
                int prevTime = 0;
                for (int j = 0; j < ok.Count; j++)
                {
                    Person tmp = ok[j];
                    if(j == 0)
                    {
                        bestTime = tmp.ResultTime;
                    }
                    if(tmp.ResultTime != prevTime)
                    {
                        pos = j + 1;
                    }
                    prevTime = tmp.ResultTime;
                    if (p == tmp)
                    {
                        difference = personResultTime - bestTime;
                        position = pos;
                        if (difference == 0 & calculateNegativeDifference)
                        {                            
                            if (ok.Count > j + 1)
                            {
                                difference = personResultTime - ok[j + 1].ResultTime;//only greater or smaller, means, zero not possible to calculate
                            }
                        }
                        break;
                    }
                }
            }
            return position;
        }

        public int GetDiffToBest(Person p, bool includeOutsidersInResults, bool sort = true)
        {
            int difference = 0;
            // After the sort, ok[0] holds the best time, so the result is the gap to the leader; 0
            // when the person is not ranked.
            if(ok.Contains(p) && (p.Outsider < 1 || includeOutsidersInResults))
            {
                if (sort)
                {
                    SortOkByResultsTime(!includeOutsidersInResults);
                }
                difference = p.ResultTime - ok[0].ResultTime;
            }
            return difference;
        }

        public void SortOkByResultsTime(bool handleOutsiders)
        {
            if (OK.Count < 1)
            {
                return;
            }
            // TimeComparer receives the flag for handling outsiders; callers pass it as the
            // negation of "include outsiders".
            OK.Sort(new TimeComparer(handleOutsiders));
        }

        /// <summary>
        /// Sorts with outsiders handled, the same as SortOkByResultsTime(true).
        /// </summary>
        public void SortOkByResultTime()
        {
            SortOkByResultsTime(true);
        }

        /// <summary>
        /// True only with more than one course; this choice switches between the per-person course
        /// and the single-course code paths across the class.
        /// </summary>
        public bool HasMultipleCourses()
        {
            if(courseCodes == null)
            {
                return false;
            }
            if(courseCodes.Keys.Count > 1)
            {
                return true;
            }
            return false;
        }

        public int[] GetCourseIds()
        {
            int[] ids = null;
            try
            {
                // Order follows the dictionary's enumeration.
                ids = new int[courseCodes.Keys.Count];
                int c = 0;
                foreach (int i in courseCodes.Keys)
                {
                    ids[c] = i;
                    c++;
                }
            }
            catch { }
            return ids;
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Copies the scalar settings and deep-copies the five status lists through the Person copy
        /// constructor. Results, course codes and data, split points and relay data keep the empty
        /// collections the constructor creates, so split and course queries on the copy find
        /// nothing.
        /// </summary>
        public static CategoryPrints Copy(CategoryPrints cp)
        {
            CategoryPrints cpNew = new CategoryPrints(cp.categoryId, cp.subCategoryId);
            cpNew.categoryCourseId = cp.categoryCourseId;
            cpNew.name = cp.name;
            cpNew.categoryStartTime = cp.categoryStartTime;
            cpNew.competitionStartTime = cp.competitionStartTime;
            cpNew.timingAccuracy = cp.timingAccuracy;
            cpNew.prizes = cp.prizes;
            cpNew.categoryPrizeAmount = cp.categoryPrizeAmount;
            cpNew.isSubcategory = cp.isSubcategory;
            cpNew.disqProposalCount = cp.disqProposalCount;
            cpNew.timingType = cp.timingType;
            cpNew.penalty = cp.penalty;
            cpNew.startNumber = cp.startNumber;
            cpNew.categoryGender = cp.categoryGender;
            cpNew.lateFee = cp.lateFee;
            cpNew.fee = cp.fee;
            //Lists
            cpNew.didNotStart.AddRange(CopyList(cp.DidNotStart));
            cpNew.disqualified.AddRange(CopyList(cp.Disqualified));
            cpNew.didNotFinish.AddRange(CopyList(cp.didNotFinish));
            cpNew.ok.AddRange(CopyList(cp.OK));
            cpNew.open.AddRange(CopyList(cp.Open));

            return cpNew;
        }

        /// <summary>
        /// A null list gives an empty copy.
        /// </summary>
        private static List<Person> CopyList(List<Person> list)
        {
            List<Person> cpList = new List<Person>();
            if (list != null)
            {
                foreach (Person p in list)
                {
                    cpList.Add(new Person(p));
                }
            }
            return cpList;
        }

        /// <summary>
        /// Merges the status lists of several instances into one built with the private
        /// constructor; the Person objects are shared, not copied. Ids stay -1, and lookup tables
        /// stay null. Returns null for a null or empty array.
        /// </summary>
        public static CategoryPrints Combine(CategoryPrints[] catsToCombine)
        {
            if (catsToCombine == null || catsToCombine.Length < 1)
            {
                return null;
            }
            CategoryPrints cp = new CategoryPrints();
            foreach (CategoryPrints cpr in catsToCombine)
            {
                if (cpr.DidNotFinish.Count > 0)
                {
                    cp.DidNotFinish.AddRange(cpr.DidNotFinish);
                }
                if (cpr.DidNotStart.Count > 0)
                {
                    cp.DidNotStart.AddRange(cpr.DidNotStart);
                }
                if (cpr.Disqualified.Count > 0)
                {
                    cp.Disqualified.AddRange(cpr.Disqualified);
                }
                if (cpr.OK.Count > 0)
                {
                    cp.OK.AddRange(cpr.OK);
                }
                if (cpr.Open.Count > 0)
                {
                    cp.Open.AddRange(cpr.Open);
                }
            }
            return cp;
        }

        /// <summary>
        /// Replaces the club with the team's club name plus its number when that number is above 0,
        /// for example team number 2 gives "club 2". Persons without a known team keep their club.
        /// </summary>
        private void UpdatePersonClub(Person p)
        {
            if (PersonsTeam.ContainsKey(p.Id))
            {
                Team team = new Team();
                team.Id = PersonsTeam[p.Id];
                int index = Teams.IndexOf(team);
                if (index >= 0)
                {
                    team = Teams[index];
                    p.Club = team.ClubName;
                    if (team.TeamNo > 0)
                    {
                        p.Club += " " + team.TeamNo.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// On a multi-day competition, probes every day for a category with this name and records
        /// the days found; a single-day competition gets day 1.
        /// </summary>
        private void ResolveCategorysDays(CompetitionDatabase db)
        {
            if(dayCount > 1)
            {
                for(int i = 1; i <= dayCount; i++)
                {
                    Category c = db.GetCategoryByNameOfDay(Name, Day.CreateDay(i, i, null));
                    if(c != null)
                    {
                        CategoryDays.Add(i);
                    }
                }
            }
            else
            {
                CategoryDays.Add(1);
            }
        }
        #endregion

        #region Private methods

        private void AddNewResultEvent(Person p)
        {
            // The event is stamped with DateTime.Now ticks; GetNewResults compares these stamps.
            NewResultEventWrapper nrew = new NewResultEventWrapper(DateTime.Now.Ticks, p);
            newResults.Insert(0, nrew);
        }

        private void AddNewSplitResultEvent(SplitWrapper sw)
        {
            // The stamp is written onto the wrapper itself before it is queued at the front.
            sw.TimeStamp = DateTime.Now.Ticks;
            _newSplitPointResult.Insert(0, sw);
        }

        /// <summary>
        /// Only the status lists and results are emptied; course data, split points and relay
        /// collections are not touched.
        /// </summary>
        private void ClearLists()
        {
            didNotStart.Clear();
            disqualified.Clear();
            didNotFinish.Clear();
            ok.Clear();
            open.Clear();
            results.Clear();
        }

        private void SetTimeStamp()
        {
            DateTime now = DateTime.Now;
            // Builds digits yyyyMMddHHmmss: a four-digit year followed by two-digit month, day,
            // hour, minute and second, then reads them as one number.
            string timeStamp = String.Format("{0}{1:00}{2:00}{3:00}{4:00}{5:00}", now.Year, now.Month, now.Day, now.Hour,
                now.Minute, now.Second);
            this.timeStamp = Convert.ToInt64(timeStamp);
        }

        private void ReadNewResultsList()
        {
            // Both queues are emptied, so callers asking for new results after a reload receive
            // nothing older.
            newResults.Clear();
            _newSplitPointResult.Clear();
        }

        /// <summary>
        /// Counts persons in every list, open included, leaving out outsiders unless asked;
        /// CalculatePrizeAmount bases percentage prizes on it.
        /// </summary>
        private int GetOfficialCount(bool includeOutsidersInResult)
        {
            int count = 0;
            if (ok.Count > 0)
            {
                if (includeOutsidersInResult)
                {
                    count += ok.Count;
                }
                else
                {
                    foreach (Person p in ok)
                    {
                        if (p.Outsider < 1)
                        {
                            count++;
                        }
                    }
                }
            }
            if (didNotFinish.Count > 0)
            {
                if (includeOutsidersInResult)
                {
                    count += didNotFinish.Count;
                }
                else
                {
                    foreach (Person p in didNotFinish)
                    {
                        if (p.Outsider < 1)
                        {
                            count++;
                        }
                    }
                }
            }
            if (didNotStart.Count > 0)
            {
                if (includeOutsidersInResult)
                {
                    count += didNotStart.Count;
                }
                else
                {
                    foreach (Person p in didNotStart)
                    {
                        if (p.Outsider < 1)
                        {
                            count++;
                        }
                    }
                }
            }
            if (disqualified.Count > 0)
            {
                if (includeOutsidersInResult)
                {
                    count += disqualified.Count;
                }
                else
                {
                    foreach (Person p in disqualified)
                    {
                        if (p.Outsider < 1)
                        {
                            count++;
                        }
                    }
                }
            }
            if (open.Count > 0)
            {
                if (includeOutsidersInResult)
                {
                    count += open.Count;
                }
                else
                {
                    foreach (Person p in open)
                    {
                        if (p.Outsider < 1)
                        {
                            count++;
                        }
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// True only when every control from 1 up to the given order has an entry with a positive
        /// total.
        /// </summary>
        private bool IsPersonsTotalTimeCountableForSplits(int controlPointOrder, Dictionary<int, PersonSplitTimeData> splitTimeData)
        {
            for(int i = 1; i <= controlPointOrder; i++)
            {
                if(!splitTimeData.ContainsKey(i))
                {
                    return false;
                }
                if(splitTimeData[i].TotalTime <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns ok persons in time order up to the first excluded outsider or the first whose
        /// position exceeds maxPosition; tied persons at the limit are kept.
        /// </summary>
        private List<Person> GetBest(int maxPosition, bool includeOutsidersInResults)
        {
            List<Person> best = new List<Person>();
            SortOkByResultsTime(!includeOutsidersInResults);
            foreach (Person p in ok)
            {
                if (p.Outsider > 0 && !includeOutsidersInResults)
                {
                    break;
                }
                if (GetPositionForTime(p.ResultTime, false, includeOutsidersInResults) > maxPosition)
                {
                    break;
                }
                best.Add(p);
            }
            return best;
        }

        /// <summary>
        /// Each person id may appear in only one list, since Dictionary.Add throws on a repeated
        /// key.
        /// </summary>
        private Dictionary<int, Person> GetPersonsById()
        {
            Dictionary<int, Person> personsByIds = new Dictionary<int, Person>();
            AddToDictionary(ok, personsByIds);
            AddToDictionary(disqualified, personsByIds);
            AddToDictionary(didNotFinish, personsByIds);
            AddToDictionary(didNotStart, personsByIds);
            AddToDictionary(open, personsByIds);
            return personsByIds;
        }

        private void AddToDictionary(List<Person> persons, Dictionary<int, Person> personsByIds)
        {
            foreach (Person p in persons)
            {
                personsByIds.Add(p.Id, p);
            }
        }

        #endregion

        #region Relay Handling

        /// <summary>
        /// Loads team relations for the category, or for every category when reading by course (id
        /// 0). PersonsTeam and Teams are replaced, and Teams is sorted alphabetically. Persons
        /// found in the lists are appended to PersonsByLeg by their leg number; persons not in any
        /// list are left out.
        /// </summary>
        private void ReadRelayContent(CompetitionDatabase db, bool byCourses)
        {            
            Dictionary<int, List<int>> teamPersonRelations;
            Dictionary<int, int> pTeams;
            Dictionary<int, int> pLegs;
            List<Team> teams;
            int id = categoryId;
            if(byCourses)
            {
                id = 0;
            }
            db.GetTeamPersonRelations(id, out teamPersonRelations, out pTeams, out pLegs, out teams);
            PersonsTeam = pTeams;
            Teams = teams;
            Teams.Sort(TeamSorter.CreateAlphabeticalSorter());
            Dictionary<int, Person> pById = GetPersonsById();
            foreach(int i in pLegs.Keys)
            {
                if(pById.ContainsKey(i))
                {
                    Person p = pById[i];
                    int leg = pLegs[i];
                    if(PersonsByLeg.ContainsKey(leg))
                    {
                        PersonsByLeg[leg].Add(p);
                    }
                    else
                    {
                        List<Person> ps = new List<Person>();
                        ps.Add(p);
                        PersonsByLeg.Add(leg, ps);
                    }
                }
            }
        }

        /// <summary>
        /// Swaps the stale instance in its leg list for the freshly loaded one, matched by id. The
        /// runner moves to the end of that list, and only the first leg holding the runner is
        /// updated.
        /// </summary>
        private void NewRelayResult(Person p)
        {
            foreach (int legNo in PersonsByLeg.Keys)
            {
                if (PersonsByLeg[legNo].Contains(p))
                {
                    PersonsByLeg[legNo].Remove(p);
                    PersonsByLeg[legNo].Add(p);
                    break;
                }
            }
        }

        private void NewRelayPersonModify(Person p)
        {
        }

        /// <summary>
        /// Returns a sorted list of leg results.
        /// </summary>
        /// <param name="leg"></param>
        /// <returns></returns>
        public List<TeamLegResult> GetTeamLegResults(int leg, bool resultsByTeam)
        {
            // Delegates ranking to RelayLegResultsCalculator with the leg map, team map, teams and
            // leg count; an unknown leg gives an empty list.
            List<TeamLegResult> teamLegResults = new List<TeamLegResult>();
            if (PersonsByLeg.ContainsKey(leg))
            {
                RelayLegResultsCalculator rlrc = new RelayLegResultsCalculator(null);

                teamLegResults = rlrc.CalculateRelayLegResults(PersonsByLeg, PersonsTeam, Teams, leg, PersonsByLeg.Keys.Count, resultsByTeam);
            }
            return teamLegResults;
        }

        /// <summary>
        /// Returns a sorted list of final results by teams (n teams is not in final result).
        /// </summary>
        /// <returns></returns>
        public List<TeamFinalResult> GetTeamFinalResults()
        {
            // All ranking is done by RelayFinalResultsCalculator from the leg map, team map and
            // teams.
            List<TeamFinalResult> teamResults = new List<TeamFinalResult>();

            RelayFinalResultsCalculator rfc = new RelayFinalResultsCalculator(null);
            teamResults = rfc.CalculateRelayFinalResults(PersonsByLeg, PersonsTeam, Teams);

            return teamResults;
        }

        public List<Team> GetTeams()
        {
            return Teams;
        }

        public Team GetTeam(Person p)
        {
            return GetTeam(p.Id);
        }

        public Team GetTeam(int personId)
        {
            // Teams are matched by Id through a probe, so null is returned for persons without a
            // team mapping or with an unknown team.
            if (PersonsTeam.ContainsKey(personId))
            {
                int teamId = PersonsTeam[personId];
                Team tmp = new Team();
                tmp.Id = teamId;
                int index = Teams.IndexOf(tmp);
                if (index >= 0)
                {
                    return Teams[index];
                }
            }
            return null;
        }

        public string GetTeamName(Person p)
        {
            Team team = GetTeam(p);
            if(team != null)
            {
                return team.ToString();
            }
            return "";
        }

        public Person GetPerson(int leg, Team team)
        {
            // Returns the first runner of the leg who belongs to the team, or null.
            Person person = null;
            if (PersonsByLeg.ContainsKey(leg))
            {
                foreach (Person p in PersonsByLeg[leg])
                {
                    if (PersonsTeam.ContainsKey(p.Id) && PersonsTeam[p.Id] == team.Id)
                    {
                        person = p;
                        break;
                    }
                }
            }
            return person;
        }

        public List<double> GetCourseLengthsOfLegs()
        {
            // Returns, per leg, the longest course length among its runners, in the leg map's key
            // order. The list is empty when any leg has no runners or when every leg's length is
            // 0.
            List<double> cLengths = new List<double>();
            bool hasNoLengths = true;
            foreach (int i in PersonsByLeg.Keys)
            {
                double max = 0;
                List<Person> persons = PersonsByLeg[i];
                if (persons.Count > 0)
                {
                    foreach (Person p in persons)
                    {
                        if (p.CourseId > 0 && courseData.ContainsKey(p.CourseId))
                        {
                            double l = courseData[p.CourseId].Length;
                            if (l > max)
                            {
                                max = l;
                            }
                        }
                    }
                    cLengths.Add(max);
                    if (max > 0)
                    {
                        hasNoLengths = false;
                    }
                }
            }
            if (cLengths.Count != PersonsByLeg.Keys.Count || hasNoLengths)
            {
                cLengths = new List<double>();
            }
            return cLengths;
        }

        public double GetCourseLengthOfLeg(int leg)
        {
            // Longest known course length among the leg's runners; 0 when there are none.
            double max = 0;
            if (PersonsByLeg.ContainsKey(leg))
            {
                List<Person> personsInLeg = PersonsByLeg[leg];
                if (personsInLeg.Count > 0)
                {
                    foreach (Person p in personsInLeg)
                    {
                        if (p.CourseId > 0 && courseData.ContainsKey(p.CourseId))
                        {
                            double l = courseData[p.CourseId].Length;
                            if (l > max)
                            {
                                max = l;
                            }
                        }
                    }

                }
            }
            return max;
        }

        public int GetLegCount()
        {
            return PersonsByLeg.Keys.Count;
        }

        public bool HasLegResults(int leg)
        {
            // True when any runner of the leg is in ok, disqualified, DNF or DNS, meaning anyone
            // but open.
            if (PersonsByLeg.ContainsKey(leg))
            {
                if (ok.Any(p => PersonsByLeg[leg].Contains(p)))
                {
                    return true;
                }
                if (disqualified.Any(p => PersonsByLeg[leg].Contains(p)))
                {
                    return true;
                }
                if (didNotFinish.Any(p => PersonsByLeg[leg].Contains(p)))
                {
                    return true;
                }
                if (didNotStart.Any(p => PersonsByLeg[leg].Contains(p)))
                {
                    return true;
                }
            }
            return false;
        }

        public Leg GetPersonsLeg(Person p, Team team)
        {
            if (team == null)
            {
                return null;
            }
            // The leg is taken from the first leg list holding the person; the Leg returned is
            // built here with Id 0.
            if (PersonsByLeg.Count(kvp => kvp.Value.Contains(p)) <= 0)
            {
                return null;
            }
            var legOfPerson = PersonsByLeg.FirstOrDefault(kvp => kvp.Value.Contains(p));
            return new Leg { Id = 0, LegNo = legOfPerson.Key, TeamId = team.Id };
        }

        public RelayPerson GetRelayPerson(Person p)
        {
            Team team = GetTeam(p);
            Leg leg = GetPersonsLeg(p, team);
            Results[] results = GetPersonResults(p);
            Course course = GetCourse(p);
            // A placeholder category on day 1 is passed, since this class holds no Category
            // object.
            Category category = new Category(Day.CreateDay(1, 1, null));
            return RelayPerson.Create(p, team, leg, null, null, results, category, course);
        }
        #endregion

        public override bool Equals(object o)
        {
            // DBNull is rejected first; any other object is cast and compared by category and
            // subcategory id.
            if(DBNull.Value.Equals(o))
            {
                return false;
            }
            if (categoryId == ((CategoryPrints)o).categoryId &&
                subCategoryId == ((CategoryPrints)o).subCategoryId)
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            int hash = ToString().GetHashCode();
            return hash;
        }

        #region Operators

        /// <summary>
        /// Two nulls are equal, and a null never equals an instance; otherwise the category and
        /// subcategory ids decide, matching Equals.
        /// </summary>
        public static bool operator ==(CategoryPrints cp1, CategoryPrints cp2)
        {
            if ((object)cp1 == null && (object)cp2 != null)
            {
                return false;
            }
            if ((object)cp1 != null && (object)cp2 == null)
            {
                return false;
            }
            if ((object)cp1 == null && (object)cp2 == null)
            {
                return true;
            }
            if(cp1.categoryId == cp2.categoryId &&
                cp1.subCategoryId == cp2.subCategoryId)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Exact negation of ==, with the same null rules.
        /// </summary>
        public static bool operator !=(CategoryPrints cp1, CategoryPrints cp2)
        {
            if ((object)cp1 == null && (object)cp2 != null)
            {
                return true;
            }
            if ((object)cp1 != null && (object)cp2 == null)
            {
                return true;
            }
            if ((object)cp1 == null && (object)cp2 == null)
            {
                return false;
            }
            if(cp1.categoryId != cp2.categoryId ||
                cp1.subCategoryId != cp2.subCategoryId)
            {
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Sorts persons into lists by status, counting proposals into ok and into
        /// disqProposalCount. A person's results are copied only when this instance has no entry
        /// for the person yet. Persons with any other status are dropped.
        /// </summary>
        public void AddRange(IEnumerable<Person> persons, Dictionary<int, Results[]> results)
        {
            foreach (Person p in persons)
            {
                switch (p.CheckingStatus)
                {
                    case CheckingStatus.OK:
                        OK.Add(p);
                        break;
                    case CheckingStatus.DisqProposal:
                        OK.Add(p);
                        disqProposalCount++;
                        break;
                    case CheckingStatus.Disqualified:
                        Disqualified.Add(p);
                        break;
                    case CheckingStatus.NoFinish:
                        DidNotFinish.Add(p);
                        break;
                    case CheckingStatus.NoStart:
                        DidNotStart.Add(p);
                        break;
                    case CheckingStatus.Open:
                        Open.Add(p);
                        break;
                }
                if (results.ContainsKey(p.Id) && !this.results.ContainsKey(p.Id))
                {
                    this.results.Add(p.Id, results[p.Id]);
                }
            }
        }
    }
}
