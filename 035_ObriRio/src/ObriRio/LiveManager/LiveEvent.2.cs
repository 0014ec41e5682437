/*
 * Turns changes in the local competition database into protobuf-serializable payloads for the live
 * results service, each wrapped in a LiveEvent that pairs the payload with an event type and a
 * display name. Static factories each build one payload; CompetitionData returns null when it
 * fails, while a failure in any other factory becomes an EError event whose ErrorType records
 * which kind failed. ReadCompetition builds the full snapshot by reading courses, then categories,
 * then persons, because each stage uses lookup tables filled by the earlier ones. GetLivobriRio
 * matches a runner's punches to course controls, and ToString gives Finnish status text built from
 * the type and name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using System.Globalization;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ProtoBuf;
using ObriRio.UtilityClasses;

namespace ObriRio.LiveManager
{
    /// <summary>
    /// Fields are set only by the two private constructors and read through getter-only properties,
    /// so an instance never changes after a factory returns it; it is either a payload event or an
    /// error event, never both.
    /// </summary>
    public class LiveEvent
    {
        /// <summary>
        /// The protobuf payload for the event; null on every error event, since the error
        /// constructor never sets it.
        /// </summary>
        public IExtensible WebServiceClass
        {
            get { return webServiceClass; }
        }
        public string ErrorString
        {
            get { return errorString; }
        }
        /// <summary>
        /// For error events, the kind of event that failed (for example ENewResult); on payload
        /// events it stays EEmpty, the enum's first and default member.
        /// </summary>
        public LiveEventType ErrorType
        {
            get { return errorType; }
        }
        public LiveEventType EventType
        {
            get { return eventType; }
        }

        public enum LiveEventType
        {
            EEmpty, ECompetitionData, ENewResult, EPersonsModify, EPersonAdd, ECategoryOrCourseChange, ECompetitionsStartTimesChange, ENewSplitTime, EError, ECriticalError, EMessage
        }

        /// <summary>
        /// Name appended to the label in GetEvent; for EMessage it holds the possibly shortened
        /// message text, and it is "" for error events and for the competition and start-time
        /// events.
        /// </summary>
        private string currentName = "";
        private string errorString = "";
        private IExtensible webServiceClass;
        private LiveEventType errorType;
        private LiveEventType eventType;
        /// <summary>
        /// Payload constructor: errorType keeps its default EEmpty and errorString its initial "",
        /// so ErrorType and ErrorString carry nothing for these events.
        /// </summary>
        private LiveEvent(LiveEventType eventType, IExtensible webServiceClass, string personName)
        {
            this.eventType = eventType;
            this.webServiceClass = webServiceClass;
            this.currentName = personName;
        }
        /// <summary>
        /// Error constructor: every caller in this class passes EError as eventType, leaving
        /// WebServiceClass null and currentName "", so ToString describes the event by the label of
        /// criticalErrorType.
        /// </summary>
        private LiveEvent(LiveEventType eventType, LiveEventType criticalErrorType, string errorMessage)
        {
            this.eventType = eventType;
            this.errorType = criticalErrorType;
            errorString = errorMessage;
        }

        /// <summary>
        /// Unlike the other factories, any exception from ReadCompetition, including one caused by
        /// a null db, yields null instead of an EError event, so callers must check for null before
        /// use.
        /// </summary>
        public static LiveEvent CompetitionData(CompetitionDatabase db)
        {
            try
            {
                ObriRioLive.Web.LiveManagerClasses.LiveManagerCompetition competition = ReadCompetition(db);
                LiveEvent e = new LiveEvent(LiveEventType.ECompetitionData, competition, "");
                return e;
            }
            catch
            {
                return null;
            }
        }

        public static LiveEvent NewMessage(string message)
        {
            try
            {
                if (message == null)
                {
                    // Thrown only so the catch below turns it into an EError event with ErrorType
                    // EMessage.
                    throw new Exception("LiveEvent::NewMessage: null message");
                }
                string m = message;
                // Caps the text at 100 characters: a 150-character message becomes its first 97
                // characters plus "...", 100 in all; a message of exactly 100 characters is kept
                // whole.
                if (message.Length > 100)
                {
                    m = message.Substring(0, 97) + "...";
                }
                ObriRioLive.Web.LiveManagerClasses.LiveManagerNotificationMessage msg = new ObriRioLive.Web.LiveManagerClasses.LiveManagerNotificationMessage();
                msg.NotificationMessage = m;
                // The shortened text is both the payload and the name, so ToString shows it after
                // the message label.
                LiveEvent e = new LiveEvent(LiveEventType.EMessage, msg, m);
                return e;
            }
            catch (Exception ex)
            {
                return new LiveEvent(LiveEventType.EError, LiveEventType.EMessage, ex.Message);
            }
        }

        /// <summary>
        /// Copies the person's summary fields and adds one LiveManagerPersonResult per control from
        /// GetLivobriRio; any exception, including the null-person check, becomes an EError event
        /// with ErrorType ENewResult.
        /// </summary>
        public static LiveEvent NewResult(Person person, Results[] personResults, SortedList<int, Controlpoint> controlpoints)
        {
            try
            {
                if (person == null)
                {
                    throw new Exception("LiveEvent::NewResult: null person");
                }
                ObriRioLive.Web.LiveManagerClasses.LiveManagerNewResult result = new ObriRioLive.Web.LiveManagerClasses.LiveManagerNewResult();
                result.PersonId = person.Id;
                result.PenaltyCount = person.PenaltyCount;
                result.CheckingStatus = person.CheckingStatus;
                result.ResultTime = person.ResultTime;

                // GetLivobriRio returns null when there is nothing to map, and
                // List.AddRange(null) throws, so an empty result set ends up as an EError event.
                List<ObriRioLive.Web.LiveManagerClasses.LiveManagerPersonResult> livobriRio = GetLivobriRio(personResults, controlpoints);
                result.Results.AddRange(livobriRio);
                LiveEvent e = new LiveEvent(LiveEventType.ENewResult, result, person.Name);
                return e;
            }
            catch (Exception ex)
            {
                return new LiveEvent(LiveEventType.EError, LiveEventType.ENewResult, ex.Message);
            }
        }
        /// <summary>
        /// Copies the arguments without checks; personName is used only for the ToString label and
        /// is not part of the payload.
        /// </summary>
        public static LiveEvent NewSplitTime(int personId, int splitOrder, int splitTime, string personName)
        {
            try
            {
                ObriRioLive.Web.LiveManagerClasses.LiveManagerNewSplitTime s = new ObriRioLive.Web.LiveManagerClasses.LiveManagerNewSplitTime();
                s.PersonId = personId;
                s.SplitTime = splitTime;
                s.SplitPointOrderNumber = splitOrder;
                LiveEvent e = new LiveEvent(LiveEventType.ENewSplitTime, s, personName);
                return e;
            }
            catch (Exception ex)
            {
                return new LiveEvent(LiveEventType.EError, LiveEventType.ENewSplitTime, ex.Message);
            }
        }

        /// <summary>
        /// Builds the payload for a newly added competitor; category and course names come from the
        /// caller, not from p.
        /// </summary>
        public static LiveEvent NewPerson(Person p, string categoryName, string courseName)
        {
            try
            {
                if (p == null)
                {
                    throw new Exception("LiveEvent::NewPerson: null person");
                }
                // Only the empty string is rejected; course is checked before category, so a
                // person lacking both is reported as missing a course.
                if (courseName == "")
                {
                    throw new Exception("LiveEvent::NewPerson: no course name on person " + p.Name);
                }
                if (categoryName == "")
                {
                    throw new Exception("LiveEvent::NewPerson: no category name on person " + p.Name);
                }

                ObriRioLive.Web.LiveManagerClasses.LiveManagerNewCompetitor newCompetitor = new ObriRioLive.Web.LiveManagerClasses.LiveManagerNewCompetitor();
                newCompetitor.Card = p.CardNo;
                newCompetitor.CategoryName = categoryName;
                newCompetitor.ClubName = p.Club;
                newCompetitor.CompNo = p.CompNo;
                newCompetitor.CourseName = courseName;
                newCompetitor.LicenseNo = p.License;
                newCompetitor.Outsider = false;
                // Outsider is stored as an int; any value above zero counts as true, and zero or a
                // negative value as false.
                if (p.Outsider > 0)
                    newCompetitor.Outsider = true;
                newCompetitor.PersonId = p.Id;
                newCompetitor.PersonName = p.Name;
                // A missing start time is sent as "00:00:00" rather than left out.
                newCompetitor.StartTime = GetStartTime(p.StartTime);
                LiveEvent e = new LiveEvent(LiveEventType.EPersonAdd, newCompetitor, p.Name);
                return e;
            }
            catch (Exception ex)
            {
                return new LiveEvent(LiveEventType.EError, LiveEventType.EPersonAdd, ex.Message);
            }
        }

        /// <summary>
        /// Builds a modification payload from raw values rather than a Person, so the caller
        /// supplies every field, including the start time in seconds.
        /// </summary>
        public static LiveEvent PersonModify(int personId, int newLicense, string newName, string newClub, int newCard, int newCompNo, int startTimeInSeconds, bool loanCard, int outside)
        {
            try
            {
               
                ObriRioLive.Web.LiveManagerClasses.LiveManagerCompetitorModify modify = new ObriRioLive.Web.LiveManagerClasses.LiveManagerCompetitorModify();
                modify.Card = newCard;
                modify.ClubName = newClub;
                modify.CompNo = newCompNo;
                modify.LicenseNo = newLicense;
                modify.Outsider = false;
                if (outside > 0)
                    modify.Outsider = true;
                modify.PersonId = personId;
                modify.PersonName = newName;
                // The "c" format is culture-invariant, so the culture argument does not change the
                // text: 3725 seconds gives "01:02:05", and 90000 seconds gives "1.01:00:00"
                // because whole days get a prefix.
                modify.StartTime = TimeSpan.FromSeconds(startTimeInSeconds).ToString("c", new CultureInfo("fi-fi"));
                LiveEvent e = new LiveEvent(LiveEventType.EPersonsModify, modify, newName);
                return e;
            }
            catch (Exception ex)
            {
                return new LiveEvent(LiveEventType.EError, LiveEventType.EPersonsModify, ex.Message);
            }
        }

        /// <summary>
        /// The shift is sent as a magnitude plus a direction flag; changedSeconds is passed on as
        /// given, its sign not interpreted here.
        /// </summary>
        public static LiveEvent StartTimeChangedForAll(int changedSeconds, bool forward)
        {
            try
            {
                ObriRioLive.Web.LiveManagerClasses.LiveManagerStartTimeChange change = new ObriRioLive.Web.LiveManagerClasses.LiveManagerStartTimeChange();
                change.ChangeSeconds = changedSeconds;
                change.Forward = forward;
                LiveEvent e = new LiveEvent(LiveEventType.ECompetitionsStartTimesChange, change, "");
                return e;
            }
            catch (Exception ex)
            {
                return new LiveEvent(LiveEventType.EError, LiveEventType.ECompetitionsStartTimesChange, ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds a person's category name, course name, checking status and results after a
        /// category or course change, reading the person from db and the course data from cp.
        /// </summary>
        public static LiveEvent CategoryOrCourseChange(int personId, CategoryPrints cp, CompetitionDatabase db)
        {
            try
            {
                if (cp == null)
                {
                    throw new Exception("LiveEvent::CategoryOrCourseChange: null CategoryPrints");
                }
                // A null db throws here too, and like the explicit checks it ends as an EError
                // event with ErrorType ECategoryOrCourseChange.
                Person p = db.GetPersonByPrimaryKey(personId);
                if (p == null)
                {
                    throw new Exception("LiveEvent::CategoryOrCourseChange: could not find person with id " + personId.ToString());
                }
                ObriRioLive.Web.LiveManagerClasses.LiveManagerCategoryOrCourseChange change = new ObriRioLive.Web.LiveManagerClasses.LiveManagerCategoryOrCourseChange();
                change.PersonId = personId;
                change.NewCategoryName = cp.Name;
                // Results are remapped against the control points cp gives for this person's
                // course, so punches are matched to the new course; the null-result rule noted in
                // NewResult holds here as well.
                change.NewResults.AddRange(GetLivobriRio(cp.GetPersonResults(personId), cp.GetPersonControlpoints(p)));
                change.NewCheckingStatus = p.CheckingStatus;
                change.NewCourseName = cp.GetCourseOfPerson(p);
                LiveEvent e = new LiveEvent(LiveEventType.ECategoryOrCourseChange, change, p.Name);
                return e;
            }
            catch (Exception ex)
            {
                return new LiveEvent(LiveEventType.EError, LiveEventType.ECategoryOrCourseChange, ex.Message);
            }
        }

        /// <summary>
        /// Lets callers report a failure without throwing; the event's type is always EError and
        /// errorEventType names what failed.
        /// </summary>
        public static LiveEvent Error(LiveEventType errorEventType, string error)
        {

            return new LiveEvent(LiveEventType.EError, errorEventType, error);
        }

        /// <summary>
        /// Error events wrap the label of the failed kind in a fixed Finnish message, so
        /// Error(ENewResult, "x") gives that message around "Uusi tulos" and the error string
        /// itself is not shown; ECriticalError gets the other fixed message, and payload events get
        /// their plain label.
        /// </summary>
        public override string ToString()
        {
            switch (eventType)
            {
                case LiveEventType.EError:
                    return string.Format("VIRHE TIETOTYYPISSÄ: {0}. TIETOA EI LÄHETETÄ", GetEvent(errorType));
                case LiveEventType.ECriticalError:
                    return string.Format("KRIITTINEN VIRHE TIETOTYYPISSÄ: {0}. LIVE-PALVELU PYSÄYTETÄÄN. SULJE JA UUDELLEENKÄYNNISTÄ KILPAILU.", GetEvent(errorType));
                default:
                    return GetEvent(eventType);
            }
        }

        /// <summary>
        /// Returns a Finnish label per kind: three kinds get a fixed label, the five per-person or
        /// message kinds add " : " and currentName when it is not empty, and EEmpty, EError and
        /// ECriticalError give "".
        /// </summary>
        private string GetEvent(LiveEventType liveEventType)
        {
            string eventStr = "";
            switch (liveEventType)
            {
                case LiveEventType.ECompetitionData:
                    return "Kilpailun tiedot";
                case LiveEventType.ENewResult:
                    eventStr = "Uusi tulos";
                    // With currentName "X" this gives "Uusi tulos : X"; error events always have
                    // an empty name, so only the bare label appears for them.
                    if (currentName != "")
                    {
                        eventStr += " : " + currentName;
                    }
                    return eventStr;
                case LiveEventType.EPersonsModify:
                    return "Henkilötietojen muokkaus";
                case LiveEventType.EPersonAdd:
                    eventStr = "Uusi kilpailija";
                    if (currentName != "")
                    {
                        eventStr += " : " + currentName;
                    }
                    return eventStr;
                case LiveEventType.ECategoryOrCourseChange:
                    eventStr = "Sarja/Rata muutos";
                    if (currentName != "")
                    {
                        eventStr += " : " + currentName;
                    }
                    return eventStr;
                case LiveEventType.ECompetitionsStartTimesChange:
                    return "Kilpailun lähtöaikojen muutos";
                case LiveEventType.ENewSplitTime:
                    eventStr = "Uusi väliaika";
                    if (currentName != "")
                    {
                        eventStr += " : " + currentName;
                    }
                    return eventStr;
                case LiveEventType.EMessage:
                    eventStr = "Viesti järjestäjältä";
                    if (currentName != "")
                    {
                        eventStr += " : " + currentName;
                    }
                    return eventStr;
                default:
                    return "";
            }
        }

        /// <summary>
        /// Maps a runner's punches onto the course's controls in course order, giving one entry per
        /// control with the punch time, or 0 where no matching punch is found; returns null instead
        /// of an empty list.
        /// </summary>
        public static List<ObriRioLive.Web.LiveManagerClasses.LiveManagerPersonResult> GetLivobriRio(Results[] personResults, SortedList<int, Controlpoint> controlpoints)
        {
            try
            {
                List<ObriRioLive.Web.LiveManagerClasses.LiveManagerPersonResult> results = new List<ObriRioLive.Web.LiveManagerClasses.LiveManagerPersonResult>();
                // If either input is null the list stays empty, so the method returns null.
                if ((personResults != null) && (controlpoints != null))
                {
                    int index = 0;
                    // Reads controls by key 1 through Count, so the keys must be exactly that run;
                    // a gap makes the indexer throw and the catch returns null.
                    for (int controlOrder = 1; controlOrder <= controlpoints.Count; controlOrder++)
                    {
                        bool found = false;
                        Controlpoint controlpoint = controlpoints[controlOrder];
                        // The scan starts after the last matched punch, so punches are used in
                        // order and one punch never satisfies two controls; extra punches between
                        // controls are skipped.
                        for (int resultOrder = index; resultOrder < personResults.Length; resultOrder++)
                        {
                            if (controlpoint.Punchcodes.Contains(personResults[resultOrder].PunchCode))
                            {
                                // Example: controls 1:{31}, 2:{32}, 3:{33} and punches 31, 33, 32.
                                // Control 1 matches punch 0 (index 1), control 2 skips 33 and
                                // matches punch 2 (index 3), and control 3 finds nothing left, so
                                // its time is 0.
                                index = resultOrder + 1;
                                ObriRioLive.Web.LiveManagerClasses.LiveManagerPersonResult pr = new ObriRioLive.Web.LiveManagerClasses.LiveManagerPersonResult();
                                pr.ControlpointName = controlpoint.Controlcode;
                                pr.Time = personResults[resultOrder].FixedTime;
                                results.Add(pr);
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            ObriRioLive.Web.LiveManagerClasses.LiveManagerPersonResult pr = new ObriRioLive.Web.LiveManagerClasses.LiveManagerPersonResult();
                            pr.ControlpointName = controlpoint.Controlcode;
                            // A missed control is still listed with time 0, so when both inputs
                            // are given the list has one entry per control.
                            pr.Time = 0;
                            results.Add(pr);
                        }
                    }
                }
                // A course with no controls also ends here with null; an empty punch array with
                // controls still gives a full list of zero times.
                if (results.Count > 0)
                {
                    return results;
                }
                return null;
            }
            catch
            {
                // Any exception during the mapping is swallowed and reported as null, the same as
                // having no controls.
                return null;
            }
        }

        /// <summary>
        /// Builds the full competition snapshot in three stages whose order matters: courses fill
        /// coursesById and controlpointsOfCourse, categories use coursesById to fill the per-person
        /// category and course names, and persons read all of these. There is no catch here, so any
        /// exception reaches the caller.
        /// </summary>
        public static ObriRioLive.Web.LiveManagerClasses.LiveManagerCompetition ReadCompetition(CompetitionDatabase db)
        {
            ObriRioLive.Web.LiveManagerClasses.LiveManagerCompetition lCompetition = new ObriRioLive.Web.LiveManagerClasses.LiveManagerCompetition();
            Competition competition = db.GetCompetition();
            lCompetition.Name = competition.Name;
            lCompetition.Organizer = competition.Organizer;
            lCompetition.Location = competition.Place;
            // The date text follows the Finnish culture's default pattern, not the machine's
            // current culture.
            lCompetition.Date = competition.CompetitionDate.ToString(new CultureInfo("fi-fi"));
            // Person id to parent category name, filled in the category stage and read in the
            // person stage.
            Dictionary<int, string> personCategoryName = new Dictionary<int, string>();
            Dictionary<int, string> personCourseName = new Dictionary<int, string>();
            // Course name to its control points, keyed by name because persons are matched to
            // courses by course name.
            Dictionary<string, SortedList<int, Controlpoint>> controlpointsOfCourse = new Dictionary<string, SortedList<int, Controlpoint>>();
            Dictionary<int, Course> coursesById = new Dictionary<int, Course>();

            Course[] courses = db.GetCoursesOfCurrentDay();
            if (courses != null)
            {
                List<ObriRioLive.Web.LiveManagerClasses.LiveManagerCourse> lCourses = new List<ObriRioLive.Web.LiveManagerClasses.LiveManagerCourse>();
                foreach (Course course in courses)
                {
                    // If two courses share a name, the first one's control points are kept.
                    if (!controlpointsOfCourse.ContainsKey(course.Name))
                    {
                        controlpointsOfCourse.Add(course.Name, course.ControlPoints);
                    }
                    // Course ids must be unique; a repeated id makes Add throw and ends the whole
                    // read.
                    coursesById.Add(course.Id, course);

                    ObriRioLive.Web.LiveManagerClasses.LiveManagerCourse lCourse = new ObriRioLive.Web.LiveManagerClasses.LiveManagerCourse();
                    lCourse.Name = course.Name;
                    lCourse.Length = course.Length;
                    lCourse.Climb = course.ClimbAmount;

                    // One LiveManagerCourseControlpoint per entry in ControlpointInfos, each
                    // carrying the control code, split length and tracking point name.
                    int count = course.ControlpointInfos.Count;
                    List<ObriRioLive.Web.LiveManagerClasses.LiveManagerCourseControlpoint> controlPoints = new List<ObriRioLive.Web.LiveManagerClasses.LiveManagerCourseControlpoint>(count);
                    foreach (KeyValuePair<int, Course.ControlpointInfo> cpKV in course.ControlpointInfos)
                    {
                        Course.ControlpointInfo cp = cpKV.Value;
                        ObriRioLive.Web.LiveManagerClasses.LiveManagerCourseControlpoint lCoursecontrolpoint = new ObriRioLive.Web.LiveManagerClasses.LiveManagerCourseControlpoint();
                        ObriRioLive.Web.LiveManagerClasses.LiveManagerControlpoint lControlpoint = new ObriRioLive.Web.LiveManagerClasses.LiveManagerControlpoint();
                        lControlpoint.ControlCode = cp.Controlpoint.Controlcode;
                        lCoursecontrolpoint.Controlpoint = lControlpoint;
                        lCoursecontrolpoint.SplitLength = cp.SplitLength;
                        lCoursecontrolpoint.TrackingPointName = cp.OnlinepointName;
                        controlPoints.Add(lCoursecontrolpoint);
                    }
                    lCourse.Controlpoints.AddRange(controlPoints);
                    lCourses.Add(lCourse);
                }
                if (lCourses.Count > 0)
                {
                    lCompetition.Courses.AddRange(lCourses);
                }
            }

            // Categories are read after courses because course names are resolved through
            // coursesById.
            Category[] categories = db.GetCategoriesOfCurrentDay();
            if (categories != null)
            {
                List<ObriRioLive.Web.LiveManagerClasses.LiveManagerCategory> lCategories = new List<ObriRioLive.Web.LiveManagerClasses.LiveManagerCategory>();
                foreach (Category cat in categories)
                {
                    // Fetched once per category and rescanned for each subcategory below.
                    Person[] persons = db.GetPersonsOfCurrentDay(cat.Id, "");
                    // With several subcategories each becomes its own LiveManagerCategory and
                    // persons are split by SubCategoryId; otherwise the first subcategory stands
                    // for the category and all its persons belong to it.
                    if (cat.SubCategories.Count > 1)
                    {
                        foreach (SubCategory subCat in cat.SubCategories.Values)
                        {
                            ObriRioLive.Web.LiveManagerClasses.LiveManagerCategory lCategory= GetLiveManagerCategory(cat, subCat, coursesById);
                            lCategories.Add(lCategory);
                            if (persons != null)
                            {
                                foreach (Person person in persons)
                                {
                                    if (person.SubCategoryId == subCat.Id)
                                    {
                                        // The person is mapped to the parent category's name
                                        // cat.Name; Add throws if the same person id is placed
                                        // twice.
                                        personCategoryName.Add(person.Id, cat.Name);
                                        if ((subCat.CourseIdList != null) && (subCat.CourseIdList.Count > 0))
                                        {

                                            // Course rule: with one course the person gets it only
                                            // when the person has no own CourseId (below 1); with
                                            // several, the person's own CourseId is used if it is
                                            // above 0 and known. A one-course subcategory and
                                            // CourseId 5 leaves the person without a course name.
                                            if ((subCat.CourseIdList.Count == 1) && (person.CourseId < 1) && (coursesById.ContainsKey(subCat.CourseIdList[0])))
                                            {
                                                personCourseName.Add(person.Id, coursesById[subCat.CourseIdList[0]].Name);
                                            }
                                            else if ((subCat.CourseIdList.Count > 1) && (person.CourseId > 0) && (coursesById.ContainsKey(person.CourseId)))
                                            {
                                                personCourseName.Add(person.Id, coursesById[person.CourseId].Name);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Expects at least one subcategory; with none, indexing Values throws and
                        // the read fails.
                        SubCategory subCat=cat.SubCategories.Values[0];
                        ObriRioLive.Web.LiveManagerClasses.LiveManagerCategory lCategory=GetLiveManagerCategory(cat, subCat, coursesById);
                        lCategories.Add(lCategory);
                        if (persons != null)
                        {
                            foreach (Person person in persons)
                            {
                                personCategoryName.Add(person.Id, cat.Name);
                                if ((subCat.CourseIdList != null) && (subCat.CourseIdList.Count > 0))
                                {
                                    if ((subCat.CourseIdList.Count == 1) && (person.CourseId < 1) && (coursesById.ContainsKey(subCat.CourseIdList[0])))
                                    {
                                        personCourseName.Add(person.Id, coursesById[subCat.CourseIdList[0]].Name);
                                    }
                                    else if ((subCat.CourseIdList.Count > 1) && (person.CourseId > 0) && (coursesById.ContainsKey(person.CourseId)))
                                    {
                                        personCourseName.Add(person.Id, coursesById[person.CourseId].Name);
                                    }
                                }
                            }
                        }
                    }
                }
                if (lCategories.Count > 0)
                {
                    lCompetition.Categories.AddRange(lCategories);
                }
            }

            // Persons come last so the category and course name tables are complete.
            Person[] allPersons = db.GetAllPersonsOfCurrentDay();

            if(allPersons!=null)
            {
                List<ObriRioLive.Web.LiveManagerClasses.LiveManagerPerson> lPersons = new List<ObriRioLive.Web.LiveManagerClasses.LiveManagerPerson>();
                foreach (Person per in allPersons)
                {
                    ObriRioLive.Web.LiveManagerClasses.LiveManagerPerson lPerson = new ObriRioLive.Web.LiveManagerClasses.LiveManagerPerson();
                    lPerson.Card = per.CardNo;
                    lPerson.CheckingStatus = per.CheckingStatus;
                    lPerson.ClubName = per.Club;
                    lPerson.CompNo = per.CompNo;
                    lPerson.LicenseNo = per.License;
                    lPerson.Outsider = false;
                    if (per.Outsider > 0)
                        lPerson.Outsider = true;
                    lPerson.PenaltyCount = per.PenaltyCount;
                    lPerson.PersonId = per.Id;
                    lPerson.PersonName = per.Name;
                    lPerson.ResultTime = per.ResultTime;

                    lPerson.StartTime = GetStartTime(per.StartTime);

                    // Persons not placed by the category stage keep the payload's default category
                    // and course names.
                    if (personCategoryName.ContainsKey(per.Id))
                    {
                        lPerson.CategoryName = personCategoryName[per.Id];
                    }
                    if (personCourseName.ContainsKey(per.Id))
                    {
                        lPerson.CourseName = personCourseName[per.Id];
                    }
                    // Results are looked up per person, so the database is queried once for each
                    // person of the day.
                    Results[] personResults = db.GetResultsOfPerson(per.Id);
                    if (personResults != null)
                    {
                        SortedList<int, Controlpoint> controlpoints = null;
                        // Control points are found by the course name resolved above; without a
                        // match they stay null and GetLivobriRio returns null.
                        if (controlpointsOfCourse.ContainsKey(lPerson.CourseName))
                        {
                            controlpoints = controlpointsOfCourse[lPerson.CourseName];
                        }
                        List<ObriRioLive.Web.LiveManagerClasses.LiveManagerPersonResult> lResults = GetLivobriRio(personResults, controlpoints);
                        // When GetLivobriRio returns null, this AddRange throws.
                        lPerson.Results.AddRange(lResults);
                    }
                    lPersons.Add(lPerson);
                }
                if (lPersons.Count > 0)
                {
                    lCompetition.Persons.AddRange(lPersons);
                }

            }
            return lCompetition;
        }

        /// <summary>
        /// Builds one category entry named by Utilities.GetCategoryName and lists the names of its
        /// known courses in CourseIdList order, skipping unknown ids and repeated names;
        /// CourseNames stays empty when none remain.
        /// </summary>
        private static ObriRioLive.Web.LiveManagerClasses.LiveManagerCategory GetLiveManagerCategory(Category dbCategory, SubCategory dbSubCat, Dictionary<int, Course> coursesByIds)
        {
            ObriRioLive.Web.LiveManagerClasses.LiveManagerCategory lCategory = new ObriRioLive.Web.LiveManagerClasses.LiveManagerCategory();
            lCategory.Name = Utilities.GetCategoryName(dbCategory.Name, dbSubCat.Name);
            if (dbSubCat.CourseIdList != null)
            {
                List<string> courses = new List<string>();
                foreach (int courseId in dbSubCat.CourseIdList)
                {
                    if (coursesByIds.ContainsKey(courseId))
                    {
                        if(!courses.Contains(coursesByIds[courseId].Name))
                        {
                            courses.Add(coursesByIds[courseId].Name);
                        }
                    }
                }
                if (courses.Count > 0)
                {
                    lCategory.CourseNames.AddRange(courses);
                }
            }
            return lCategory;
        }

        /// <summary>
        /// Formats with the culture-invariant "c" pattern, so 10:30:15 gives "10:30:15"; a missing
        /// value gives "00:00:00".
        /// </summary>
        private static string GetStartTime(TimeSpan? startTime)
        {
            if (!startTime.HasValue)
            {
                TimeSpan ts=TimeSpan.FromSeconds(0);
                return ts.ToString("c", new CultureInfo("fi-fi"));
            }
            return startTime.Value.ToString("c", new CultureInfo("fi-fi"));
        }
    }
}
