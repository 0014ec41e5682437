/*
 * Builds LiveEvent objects for the live results server, each pairing an event type with a
 * communication model built from database reads or caller values. Each static Create method builds
 * one kind of change. When building throws, it returns an error event that carries the exception
 * text, except CreateCompetitionData, which logs and returns null. ReadCompetition assembles the
 * whole competition in three passes: courses, then categories, then persons, because each pass
 * reads maps filled by the one before. GetLivobriRio matches punches to course controls in order,
 * and ToString renders a description through the language provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using Communication = ObriRioLive.API.Models;

namespace ObriRio.LiveManager
{
    /// <summary>
    /// ObriRioLive event object to transport data to ObriRioLive server
    /// </summary>
    public class LiveEvent
    {
        /// <summary>
        /// Live event types
        /// </summary>
        public enum LiveEventType
        {
            /// <summary>
            /// All data of competition
            /// </summary>
            ECompetitionData = 0,

            /// <summary>
            /// New result
            /// </summary>
            ENewResult = 1,

            /// <summary>
            /// Change of person data
            /// </summary>
            EPersonsModify = 2,

            /// <summary>
            /// New person added
            /// </summary>
            EPersonAdd = 3,

            /// <summary>
            /// Change category or course
            /// </summary>
            ECategoryOrCourseChange = 4,

            /// <summary>
            /// Changed start times of all start categories
            /// </summary>
            ECompetitionsStartTimesChange = 5,

            /// <summary>
            /// New split time
            /// </summary>
            ENewSplitTime = 6,

            /// <summary>
            /// Message for this competition
            /// </summary>
            EMessage = 7
        }

        /// <summary>
        /// Error code, determines whether further communication with ObriRio is possible
        /// </summary>
        public enum LiveEventError
        {
            /// <summary>
            /// "Normal" error occurred
            /// </summary>
            EError = 0,
            /// <summary>
            /// Critical error occurred, further transportation of events is not possible
            /// </summary>
            ECriticalError
        }


        /// <summary>
        /// Used only by GetString. It may be null, and then text keys are shown unchanged.
        /// </summary>
        ILanguageProvider _language = null;
        /// <summary>
        /// Comunication data model,
        /// can be either Communication.Competition, Communication.Person, Communication.Category
        /// or Communication.Controlpoint
        /// </summary>
        public Communication.IModelClass ModelClass { get; private set; }

        /// <summary>
        /// Type of live event
        /// </summary>
        public LiveEventType EventType { get; private set; }

        /// <summary>
        /// Description of live event in text format
        /// </summary>
        public string DescriptionText { get; private set; }

        /// <summary>
        /// If this error is defined, data cannot be shown live.
        /// Instance of this class is only used for displaying information to user in about window.
        /// </summary>
        public LiveEventError? EventError { get; private set; }


        /// <summary>
        /// Normal live event with good data in it, constructor
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="modelClass">data model of communication between runner data and ObriRio live</param>
        /// <param name="language">language provider</param>
        /// <param name="descriptionText">description of this event to show in state text</param>
        private LiveEvent(LiveEventType eventType, Communication.IModelClass modelClass, ILanguageProvider language, string descriptionText)
        {
            // EventError is left null here, which is what ToString uses to tell a normal event
            // from an error event.
            this.EventType = eventType;
            this.ModelClass = modelClass;
            _language = language;
            this.DescriptionText = descriptionText;
        }

        /// <summary>
        /// Bad live event, data in event is not useful
        /// </summary>
        /// <param name="language"></param>
        /// <param name="eventType"></param>
        /// <param name="error"></param>
        private LiveEvent(ILanguageProvider language, LiveEventType eventType, LiveEventError error, string descriptionText = "")
        {
            // ModelClass stays null in an error event, so it carries no payload. Only the type,
            // the error level and the message text in DescriptionText remain.
            this.EventType = eventType;
            this.EventError = error;
            this.DescriptionText = descriptionText;
            _language = language;
        }

        /// <summary>
        /// Creates LiveEvent object with data model of whole competition
        /// </summary>
        /// <param name="db"></param>
        /// <param name="log"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public static LiveEvent CreateCompetitionData(CompetitionDatabase db, ILogProvider log, ILanguageProvider language)
        {
            // Any exception from the database reads in ReadCompetition ends here, including a
            // duplicate key while it builds its lookup maps.
            try
            {
                var data = ReadCompetition(db);
                return new LiveEvent(LiveEventType.ECompetitionData, data, language, "");
            }
            catch (Exception ex) 
            {
                if (log != null)
                {
                    log.FireLog("LiveEvent: " + ex.Message);
                }                
                // Unlike the other Create methods, a failure here yields null rather than an error
                // event, so callers must test the result for null.
                return null;
            }
        }

        /// <summary>
        /// Creates message event
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static LiveEvent CreateNewMessage(string message)
        {
            return new LiveEvent(null, LiveEventType.EMessage, LiveEventError.EError, "Not implemented yet");
        }

        /// <summary>
        /// Creates new result event
        /// </summary>
        /// <returns></returns>
        public static LiveEvent CreateNewResult(Person person, Results[] personResults, 
            SortedList<int, Controlpoint> controlpoints, ILanguageProvider language)
        {
            try
            {
                // A null person throws into the catch below, and its message becomes the text of a
                // critical error event.
                if (person == null)
                {
                    throw new Exception("LiveEvent::NewResult: null person");
                }

                // Only the id, penalty count, checking status and result time go into this model;
                // no name, club or category is set here.
                Communication.Person dataModel = new Communication.Person()
                {
                    ProId = person.Id,
                    PenaltyCount = person.PenaltyCount,
                    Status = person.CheckingStatus,
                    ResultTime = person.ResultTime
                };

                // GetLivobriRio returns null when either input is null or nothing was produced,
                // and then SplitResults is left as created.
                var splitResults = GetLivobriRio(personResults, controlpoints);
                if (splitResults != null)
                {
                    dataModel.SplitResults.AddRange(splitResults);
                }

                // The person's name becomes DescriptionText, which EventAsString appends after the
                // new result heading.
                return new LiveEvent(LiveEventType.ENewResult, dataModel, language, person.Name);
            }
            catch (Exception ex)
            {
                // Any failure here is treated as critical, so ToString shows the restart-service
                // text rather than the data-not-sent text.
                return new LiveEvent(language, LiveEventType.ENewResult, LiveEventError.ECriticalError, ex.Message);                
            }
        }

        /// <summary>
        /// Creates new split time event
        /// </summary>
        /// <returns></returns>
        public static LiveEvent CreateNewSplitTime(int personId, int splitOrder, int splitTime, 
            int controlpointId, string personName, ILanguageProvider language)
        {
            try
            {
                var trackingpointResult = new Communication.LiveManagerTrackingPointResult()
                {
                    ControlpointProId = controlpointId,
                    ProPersonId = personId,
                    ResultTime = splitTime
                };

                // The person name is kept only as description text. The model carries just the
                // control id, the person id and the split time.
                return new LiveEvent(LiveEventType.ENewSplitTime, trackingpointResult, language, personName);
            }
            catch (Exception ex)
            {
                // A split event failure is a plain error, not a critical one, so ToString reports
                // only that this data will not be sent.
                return new LiveEvent(language, LiveEventType.ENewSplitTime, LiveEventError.EError, ex.Message);
            }
        }

        /// <summary>
        /// Creates new person event
        /// </summary>
        /// <returns></returns>
        public static LiveEvent CreateNewPerson(Person p, string categoryName, string courseName, ILanguageProvider language)
        {
            try
            {
                // The checks run in this order: person, course name, category name. The first one
                // that fails throws, and its message becomes the critical error text.
                if (p == null)
                {
                    throw new Exception("LiveEvent::NewPerson: null person");
                }

                if (string.IsNullOrWhiteSpace(courseName))
                {
                    throw new Exception("LiveEvent::NewPerson: no course name on person " + p.Name);
                }

                if (string.IsNullOrWhiteSpace(categoryName))
                {
                    throw new Exception("LiveEvent::NewPerson: no category name on person " + p.Name);
                }

                // Any positive Outsider value counts as outsider; zero or negative does not.
                bool outsider = p.Outsider > 0 ? true : false;
                // GetStartTime turns a missing start time into 00:00:00.
                var d = new Communication.LiveManagerPerson()
                {
                    CardNo = p.CardNo,
                    CategoryName = categoryName,
                    Club = p.Club,
                    CompetitionNo = p.CompNo,
                    CourseName = courseName,
                    License = p.License,
                    Outsider = outsider,
                    ProId = p.Id,
                    Name = p.Name,
                    StartTime = GetStartTime(p.StartTime)
                };

                return new LiveEvent(LiveEventType.EPersonAdd, d, language, p.Name);
            }
            catch (Exception ex)
            {
                return new LiveEvent(language, LiveEventType.EPersonAdd, LiveEventError.ECriticalError, ex.Message);
            }
        }

        /// <summary>
        /// Creates person modify event
        /// </summary>
        /// <returns></returns>
        public static LiveEvent CreatePersonModify(int personId, int newLicense, string newName, string newClub, 
            int newCard, int newCompNo, int startTimeInSeconds, bool loanCard, int outside, ILanguageProvider language)
        {
            try
            {
                // This uses the same rule as CreateNewPerson: only a positive value marks an
                // outsider.
                bool outsider = outside > 0 ? true : false;
                // Category and course names are not set in a modify event, so they stay at the
                // model's defaults. The start time uses the culture-independent "c" format: 3725
                // seconds gives 01:02:05, and 90000 seconds gives 1.01:00:00 with a day part.
                var d = new Communication.LiveManagerPerson()
                {
                    CardNo = newCard,
                    Club = newClub,
                    CompetitionNo = newCompNo,
                    License = newLicense,
                    Outsider = outsider,
                    ProId = personId,
                    Name = newName,
                    StartTime = TimeSpan.FromSeconds(startTimeInSeconds)
                        .ToString("c", new System.Globalization.CultureInfo("fi-fi"))
                };

                return new LiveEvent(LiveEventType.EPersonsModify, d, language, newName);
            }
            catch (Exception ex)
            {
                return new LiveEvent(language, LiveEventType.EPersonsModify, LiveEventError.ECriticalError, ex.Message);
            }
        }

        /// <summary>
        /// Creates start times changed for all
        /// </summary>
        /// <param name="changedSeconds"></param>
        /// <param name="forward"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public static LiveEvent CreateStartTimeChangedForAll(int changedSeconds, bool forward, ILanguageProvider language)
        {
            try
            {
                // The shift is sent as an unsigned seconds count plus a direction flag, not as one
                // signed value.
                var change = new Communication.LiveManagerStartTimeChange()
                {
                    ChangeSeconds = changedSeconds,
                    Forward = forward
                };

                // The description is empty, so EventAsString shows only the start time change
                // heading.
                return new LiveEvent(LiveEventType.ECompetitionsStartTimesChange, change, language, "");
            }
            catch (Exception ex)
            {
                // This is a plain error, so ToString reports the data as not sent instead of
                // asking for a restart.
                return new LiveEvent(language, LiveEventType.ECompetitionsStartTimesChange, 
                    LiveEventError.EError, ex.Message);
            }
        }

        /// <summary>
        /// Creates category/course change event object
        /// </summary>
        /// <param name="personId"></param>
        /// <param name="cp"></param>
        /// <param name="db"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public static LiveEvent CreateCategoryOrCourseChange(int personId, CategoryPrints cp, 
            CompetitionDatabase db, ILanguageProvider language)
        {
            try
            {
                // A null db is not tested here, but the lookup below then throws, which also ends
                // in a critical error event.
                if (cp == null)
                {
                    throw new Exception("LiveEvent::CategoryOrCourseChange: null CategoryPrints");
                }

                // The stored person supplies the checking status and the name used as description.
                // cp supplies the new category name, the course and the results.
                var person = db.GetPersonByPrimaryKey(personId);
                if (person == null)
                {
                    throw new Exception("LiveEvent::CategoryOrCourseChange: could not find person with id " + personId);
                }

                var change = new Communication.LiveManagerCategoryOrCourseChange()
                {
                    ProPersonId = personId,
                    NewCategoryName = cp.Name,
                    NewCheckingStatus = person.CheckingStatus,
                    NewCourseName = cp.GetCourseOfPerson(person)
                };

                // Results and control points are taken from cp, not the database, and pass through
                // the same in-order punch matching as CreateNewResult.
                var resultData = GetLivobriRio(cp.GetPersonResults(personId), cp.GetPersonControlpoints(person));
                if (resultData != null)
                {
                    change.NewResults.AddRange(resultData);
                }

                return new LiveEvent(LiveEventType.ECategoryOrCourseChange, change, language, person.Name);
            }
            catch (Exception ex)
            {
                return new LiveEvent(language, LiveEventType.ECategoryOrCourseChange, 
                    LiveEventError.ECriticalError, ex.Message);
            }
        }

        /// <summary>
        /// Creates critical error live event
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="error"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public static LiveEvent CreateCriticalError(LiveEventType eventType, string error, ILanguageProvider language)
        {
            // Used when the caller already has an error text. The event has no payload and is
            // always critical.
            return new LiveEvent(language, eventType, LiveEvent.LiveEventError.ECriticalError, error);
        }

        public override string ToString()
        {
            // An error event passes the event text as the single argument of one of two localized
            // format strings; a normal event shows the text alone.
            if (EventError.HasValue)
            {
                if (EventError == LiveEventError.EError)
                {
                    return string.Format(GetString("DATA_WILL_NOT_BE_SENT.Text"), EventAsString());
                }
                else
                {
                    // Any value other than EError, that is ECriticalError, selects the
                    // restart-service format.
                    return string.Format(GetString("TRY_RESTART_LIVE_SERVICE.Text"), EventAsString());
                }
                
            }

            return EventAsString();
        }

        /// <summary>
        /// Builds the localized heading for EventType. For per-person and message types, it appends
        /// " : " and DescriptionText when that is not blank. For example, a new result event whose
        /// description is a runner's name yields the NEW_RESULT heading, then " : ", then the name.
        /// </summary>
        private string EventAsString()
        {
            string text = "";
            switch(EventType)
            {
                case LiveEventType.ECompetitionData:
                    // Competition data and start time change events never append the description.
                    return GetString("COMPETITION_DATA.Text");
                case LiveEventType.ENewResult:
                    text = GetString("NEW_RESULT.Text");
                    
                    if (!string.IsNullOrWhiteSpace(DescriptionText))
                    {
                        text += " : " + DescriptionText;
                    }
                    return text;
                case LiveEventType.EPersonsModify:
                    text = GetString("DATA_MODIFY.Text");
                    
                    if (!string.IsNullOrWhiteSpace(DescriptionText))
                    {
                        text += " : " + DescriptionText;
                    }

                    return text;
                case LiveEventType.EPersonAdd:
                    text = GetString("NEW_COMPETITOR.Text");

                    if (!string.IsNullOrWhiteSpace(DescriptionText))
                    {
                        text += " : " + DescriptionText;
                    }

                    return text;
                case LiveEventType.ECategoryOrCourseChange:
                    text = GetString("CATEGORY_COURSE_CHANGE.Text");

                    if (!string.IsNullOrWhiteSpace(DescriptionText))
                    {
                        text += " : " + DescriptionText;
                    }

                    return text;
                case LiveEventType.ECompetitionsStartTimesChange:
                    return GetString("START_TIMES_CHANGE.Text");
                case LiveEventType.ENewSplitTime:
                    text = GetString("NEW_SPLIT_TIME.Text");

                    if (!string.IsNullOrWhiteSpace(DescriptionText))
                    {
                        text += " : " + DescriptionText;
                    }
                    return text;
                case LiveEventType.EMessage:
                    // This heading is fixed text and is not looked up through the language
                    // provider.
                    text = "Viesti järjestäjältä";

                    if (!string.IsNullOrWhiteSpace(DescriptionText))
                    {
                        text += " : " + DescriptionText;
                    }
                    return text;

            }

            // Reached only for a value outside the enum, since every defined type returns above.
            return "";
        }

        /// <summary>
        /// Fixes live results for ObriRio live; Finish times are no more used in Results live.
        /// </summary>
        /// <param name="personResults"></param>
        /// <param name="controlpoints"></param>
        /// <returns></returns>
        public static List<Communication.SplitResult> GetLivobriRio(Results[] personResults,
            SortedList<int, Controlpoint> controlpoints)
        {
            // Produces one SplitResult per course control, in key order, and uses each punch at
            // most once; a control with no matching punch gets total time 0. Example: controls
            // keyed 1, 2, 3 with codes 31, 32, 33, and punches 31 at 100 then 33 at 300. This
            // gives 31:100, 32:0, 33:300, because the search for 32 finds nothing and the search
            // for 33 resumes after the first punch.
            try
            {
                List<Communication.SplitResult> splitResults = new List<Communication.SplitResult>();
                // If either input is null, the list stays empty and the method returns null.
                if (personResults != null && controlpoints != null)
                {
                    // The first results that has not been found, yet: 
                    int firstNotFound = 0;
                    // Check all control points:
                    for (int j = 1; j <= controlpoints.Count; j++)
                    {
                        bool foundPunch = false;
                        // The SortedList indexer looks up by key, not by position, so the control
                        // keys must run from 1 to Count. A missing key throws
                        // KeyNotFoundException, and the catch below turns that into null.
                        var controlpoint = controlpoints[j];
                        // Go thru the punches from first not found to end:
                        for (int i = firstNotFound; i < (personResults as Results[]).Length; i++)
                        {
                            // The search starts after the last matched punch, so punches must be
                            // in time order. A control can only be matched by a punch later than
                            // the previous control's punch. A code listed under several controls
                            // is taken by the first of them.
                            if (controlpoint.Punchcodes.Contains(personResults[i].PunchCode))
                            {
                                // When punch found, replace next start index number i by 1 + i:
                                firstNotFound = i + 1;
                                // Add split time (0 if punch was not recorded)
                                Communication.SplitResult splitResult = new Communication.SplitResult();
                                splitResult.ControlCode = controlpoint.Controlcode;
                                // The total time comes from the punch's FixedTime value.
                                splitResult.TotalTime = personResults[i].FixedTime;

                                splitResults.Add(splitResult);
                                foundPunch = true;
                                break;
                            }                       
                        }

                        // A missed control still gets an entry, so the list stays one-to-one with
                        // the course's controls.
                        if (foundPunch == false)
                        {
                            //Add zero split time
                            Communication.SplitResult splitResult = new Communication.SplitResult();
                            splitResult.ControlCode = controlpoint.Controlcode;
                            splitResult.TotalTime = 0;               
                            splitResults.Add(splitResult);
                        }
                    }
                }
                
                // An empty list is reported as null, and each caller in this class tests for null
                // before AddRange.
                if (splitResults.Count > 0)
                {
                    return splitResults;
                }
                return null;                
            }
            catch
            {
                // Every exception is absorbed here, and the caller then sends no split results.
                return null;
            }
        }

        /// <summary>
        /// Gets this date as UTC date.
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        private static DateTime AsUtcKind(DateTime date)
        {
            // Copies the date and time fields into a DateTime marked Utc without shifting the
            // clock time, and drops the milliseconds. For example, a local 10:30:15.500 becomes
            // 10:30:15 UTC.
            return new DateTime(date.Year, date.Month, date.Day,
                 date.Hour, date.Minute, date.Second, DateTimeKind.Utc);
        }

        /// <summary>
        /// Reads competition as data model, that works with ObriRio live
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public static Communication.LiveManagerCompetition ReadCompetition(CompetitionDatabase db)
        {
            // Expects a non-null db and a competition from GetCompetition. Any exception
            // propagates to the caller, which for CreateCompetitionData means a logged null.
            Communication.LiveManagerCompetition data = new Communication.LiveManagerCompetition();

            var competition = db.GetCompetition();

            data.Name = competition.Name;
            data.Organizer = competition.Organizer;
            data.Location = competition.Place;
            data.CompetitionDate = AsUtcKind(competition.CompetitionDate);
            // The competition start time is sent as text, with hours, minutes and seconds
            // separated by escaped colons.
            data.NullTime = competition.StartTime.ToString(@"hh\:mm\:ss");
            data.TimingAccuracy = (int)competition.GetTimingAccuracy();
            data.CompetitionType = competition.CompetitionType;
            data.LiveId = competition.LiveId;

            // The per-person course and category names are filled during the category pass and
            // read in the person pass, so categories must be processed before persons.
            Dictionary<int, string> courseNameByPersonIds = new Dictionary<int, string>();
            // Control point lists are keyed by course name, so the person pass can find a person's
            // course controls through the course name chosen for them.
            Dictionary<string, SortedList<int, Controlpoint>> orderedControlPointList = new Dictionary<string, SortedList<int, Controlpoint>>();

            // Filled in the course pass and read by the category pass and GetLiveManagerCategory
            // to turn course ids into names.
            Dictionary<int, Course> coursesByIds = new Dictionary<int, Course>();
            //Add new courses
            var courses = db.GetCoursesOfCurrentDay();
            if (courses != null)
            {
                List<Communication.LiveManagerCourse> dataCourses = new List<Communication.LiveManagerCourse>();
                foreach (var course in courses)
                {
                    // Only the first course with a given name keeps its control points here, so
                    // same-named courses share those controls for split matching.
                    if (!orderedControlPointList.ContainsKey(course.Name))
                    {
                        orderedControlPointList.Add(course.Name, course.ControlPoints);
                    }
                    // Add throws on a duplicate course id, which aborts the whole read.
                    coursesByIds.Add(course.Id, course);

                    Communication.LiveManagerCourse d = new Communication.LiveManagerCourse()
                    {
                        ProId = course.Id,
                        Name = course.Name,
                        Length = course.Length,
                        ClimbAmount = course.ClimbAmount
                    };
                    // Preallocated to the number of control point infos, because each info becomes
                    // exactly one model control.
                    List<Communication.LiveManagerControlpoint> dataControlpoints = new List<Communication.LiveManagerControlpoint>(course.ControlpointInfos.Count);

                    foreach (var info in course.ControlpointInfos)
                    {
                        // Each info entry wraps a control point together with its course-specific
                        // split length and tracking point name.
                        var controlpoint = info.Value.Controlpoint;
                        
                        Communication.LiveManagerControlpoint c = new Communication.LiveManagerControlpoint()
                        {
                            ProId = controlpoint.Id,
                            Code = controlpoint.Controlcode,
                            SplitLength = Convert.ToInt32(info.Value.SplitLength),
                            TrackingPointName = info.Value.OnlinepointName
                        };

                        dataControlpoints.Add(c);
                    }

                    d.CourseControlpoints.AddRange(dataControlpoints);
                    dataCourses.Add(d);
                }
                // An empty result is not added, leaving the model's collection as created; the
                // category and person passes do the same.
                if (dataCourses.Count > 0)
                {
                    data.Courses.AddRange(dataCourses);
                }
            }

            // Add throws if the same person id is met twice across categories or subcategories,
            // which aborts the whole read.
            Dictionary<int, string> categoryNameByPersonIds = new Dictionary<int, string>();
            
            //Add new categories
            var categories = db.GetCategoriesOfCurrentDay();
            if (categories != null)
            {
                List<Communication.LiveManagerCategory> dataCategories = new List<Communication.LiveManagerCategory>();
                foreach (Category dbCat in categories)
                {
                    //Add category course names to persons
                    var persons = db.GetPersonsOfCurrentDay(dbCat.Id, "");

                    // With more than one subcategory, each one becomes its own live category, and
                    // persons are matched to it by SubCategoryId and named from category plus
                    // subcategory. Otherwise, all persons of the category get the plain category
                    // name.
                    if (dbCat.SubCategories.Count > 1)
                    {
                        //Many subcategories
                        foreach (var subCategory in dbCat.SubCategories.Values)
                        {
                            var category = GetLiveManagerCategory(dbCat, subCategory, coursesByIds);
                            dataCategories.Add(category);

                            if (persons != null)
                            {
                                //Add names of category and course to person            
                                foreach (var p in persons)
                                {
                                    if (p.SubCategoryId == subCategory.Id)
                                    {
                                        // A person whose SubCategoryId matches none of this
                                        // category's subcategories gets no category or course
                                        // name.
                                        categoryNameByPersonIds.Add(p.Id, Utilities.GetCategoryName(dbCat.Name, subCategory.Name));
                                        //Add course name only if subcategory has courses
                                        if (subCategory.CourseIdList != null && subCategory.CourseIdList.Count > 0)
                                        {
                                            // Person does not have a course id, but single course exists, take just the name
                                            if ((subCategory.CourseIdList.Count == 1) && p.CourseId < 1 && coursesByIds.ContainsKey((int)subCategory.CourseIdList[0]))
                                            {
                                                // The course is chosen as follows. If there is
                                                // exactly one course and the person's CourseId is
                                                // below 1, that course is used. If there are several
                                                // courses and the person has a positive, known
                                                // CourseId, the person's own course is used. Any
                                                // other case leaves the course name unset, for
                                                // example a single course while the person has its
                                                // own CourseId, and then no splits are matched for
                                                // that person.
                                                courseNameByPersonIds.Add(p.Id, coursesByIds[(int)subCategory.CourseIdList[0]].Name);
                                                // Person has a course id, multiple courses in this subcategory, find out the right course name by it
                                            }
                                            else if (subCategory.CourseIdList.Count > 1 && p.CourseId > 0 && coursesByIds.ContainsKey(p.CourseId))
                                            {
                                                courseNameByPersonIds.Add(p.Id, coursesByIds[p.CourseId].Name);
                                            }                                            
                                        } 
                                    }
                                }
                            }
                            
                        }
                    }
                    else
                    {
                        //Only one subcategory
                        var iterator = dbCat.SubCategories.Values.GetEnumerator();
                        // Takes the first value from the subcategory enumerator as the category's
                        // subcategory.
                        iterator.MoveNext();
                        var subCategory = iterator.Current;
                        // The live category still uses the subcategory id and the combined name
                        // from GetLiveManagerCategory, while the persons below get the plain
                        // category name.
                        var category = GetLiveManagerCategory(dbCat, subCategory, coursesByIds);
                        dataCategories.Add(category);
                        if (persons != null)
                        {
                            //Add names of category and course to person            
                            foreach (var p in persons)
                            {
                                // Every person of the category is assigned here, without any
                                // SubCategoryId check.
                                categoryNameByPersonIds.Add(p.Id, dbCat.Name);
                                //Add course name only if subcategory has courses
                                if (subCategory.CourseIdList != null && subCategory.CourseIdList.Count > 0)
                                {
                                    // Person does not have a course id, but single course exists, take just the name
                                    if ((subCategory.CourseIdList.Count == 1) && p.CourseId < 1 && coursesByIds.ContainsKey((int)subCategory.CourseIdList[0]))
                                    {
                                        // This uses the same course choice as the
                                        // multi-subcategory branch.
                                        courseNameByPersonIds.Add(p.Id, coursesByIds[(int)subCategory.CourseIdList[0]].Name);
                                        // Person has a course id, multiple courses in this subcategory, find out the right course name by it
                                    }
                                    else if (subCategory.CourseIdList.Count > 1 && p.CourseId > 0 && coursesByIds.ContainsKey(p.CourseId))
                                    {
                                        courseNameByPersonIds.Add(p.Id, coursesByIds[p.CourseId].Name);
                                    }
                                }
                            }
                        }
                    }
                }
                if (dataCategories.Count > 0)
                {
                    data.Categories.AddRange(dataCategories);
                }
            }

            //Add new persons
            var persons1 = db.GetAllPersonsOfCurrentDay();
            if (persons1 != null)
            {
                List<Communication.LiveManagerPerson> dataPersons = new List<Communication.LiveManagerPerson>();
                foreach (Person p in persons1)
                {
                    // Outsider starts false and is set below only for a positive value.
                    Communication.LiveManagerPerson d = new Communication.LiveManagerPerson()
                    {
                        CardNo = p.CardNo,
                        Status = p.CheckingStatus,
                        Club = p.Club,
                        CompetitionNo = p.CompNo,
                        License = p.License,
                        Outsider = false
                    };

                    if (p.Outsider > 0)
                    {
                        d.Outsider = true;
                    }

                    d.PenaltyCount = p.PenaltyCount;
                    d.ProId = p.Id;
                    d.Name = p.Name;
                    d.ResultTime = p.ResultTime;
                    // A missing start time becomes 00:00:00.
                    d.StartTime = GetStartTime(p.StartTime);

                    // Persons not reached in the category pass are sent with no category name.
                    if (categoryNameByPersonIds.ContainsKey(p.Id))
                    {
                        // Figure out category name, if not already found
                        d.CategoryName = categoryNameByPersonIds[p.Id];                        
                    }

                    // Persons with no course chosen in the category pass keep a null course name,
                    // which also rules out split matching below.
                    if (courseNameByPersonIds.ContainsKey(p.Id))
                    {
                        //Figure out course name, if not already found
                        d.CourseName = courseNameByPersonIds[p.Id];
                    }

                    //Add split times
                    var personResults = db.GetResultsOfPerson(p.Id);
                    if (personResults != null)
                    {
                        // Find course controlpoints by the name
                        SortedList<int, Controlpoint> courseControlpoints = null;
                        // Without a known course name, courseControlpoints stays null and
                        // GetLivobriRio returns null, so no splits are sent for this person.
                        if (d.CourseName != null && orderedControlPointList.ContainsKey(d.CourseName))
                        {
                            courseControlpoints = orderedControlPointList[d.CourseName];
                        }                        
                        
                        var splits = GetLivobriRio(personResults, courseControlpoints);
                        if (splits != null)
                        {
                            d.SplitResults.AddRange(splits);
                        }
                    }
                    
                    //Add tracking point results
                    var livobriRio = db.GetPersonOnlinobriRio(p.Id, Database.CurrentCompetitionDay);
                    // Online results are read for Database.CurrentCompetitionDay and copied field
                    // by field into tracking point results.
                    if (livobriRio != null)
                    {
                        var liveTrackingPointResults = GetLiveOnlinobriRio(livobriRio);
                        if (liveTrackingPointResults != null)
                        {
                            d.ProTrackingpointResults.AddRange(liveTrackingPointResults);
                        }
                    }

                    dataPersons.Add(d);
                }
                if (dataPersons.Count > 0)
                {
                    data.Persons.AddRange(dataPersons);
                }
            }

            return data;
        }

        /// <summary>
        /// Get tracking point results that are read from online controls directly (outdoor live tracking)
        /// </summary>
        /// <param name="results"></param>
        /// <returns></returns>
        private static List<Communication.LiveManagerTrackingPointResult> GetLiveOnlinobriRio(PersonOnlineResult[] results)
        {
            // Maps each online result one to one. For an empty array it returns an empty list, not
            // null.
            List<Communication.LiveManagerTrackingPointResult> trackingpointResults = new List<Communication.LiveManagerTrackingPointResult>();

            foreach (var r in results)
            {                
                Communication.LiveManagerTrackingPointResult trackingPointResult = new Communication.LiveManagerTrackingPointResult()
                {
                    ControlpointProId = r.ControlpointId,
                    ResultTime = r.Result,
                    ProPersonId = r.PersonId
                };

                trackingpointResults.Add(trackingPointResult);
            }

            return trackingpointResults;
        }

        private static Communication.LiveManagerCategory GetLiveManagerCategory(Category dbCategory, SubCategory dbSubCat, Dictionary<int, Course> coursesByIds)
        {
            // ProId is the subcategory id, not the parent category's. Order comes from the parent,
            // so all subcategories of one category share the same order number.
            Communication.LiveManagerCategory category = new Communication.LiveManagerCategory()
            {
                ProId = dbSubCat.Id,
                Name = Utilities.GetCategoryName(dbCategory.Name, dbSubCat.Name), 
                Order = dbCategory.OrderNumber
            };

            if (dbSubCat.CourseIdList != null)
            {
                List<string> courseNames = new List<string>();
                // Course ids unknown to the current day's courses are skipped, and duplicate
                // course names are kept once. For example, ids 5 and 7 both named "A" give the
                // single entry "A".
                foreach (int id in dbSubCat.CourseIdList)
                {
                    if (coursesByIds.ContainsKey(id))
                    {
                        if (!courseNames.Contains(coursesByIds[id].Name))
                        {
                            courseNames.Add(coursesByIds[id].Name);
                        }
                    }                    
                }

                if (courseNames.Count > 0)
                {
                    category.CourseNames.AddRange(courseNames);
                }                
            }

            return category;
        }

        /// <summary>
        /// The "c" format ignores culture, so the fi-fi culture does not change the text. For
        /// example, 9 hours 5 minutes gives "09:05:00".
        /// </summary>
        private static string GetStartTime(TimeSpan? startTime)
        {
            if (!startTime.HasValue)
            {
                return TimeSpan.FromSeconds(0).ToString("c", new System.Globalization.CultureInfo("fi-fi"));
            }

            return startTime.Value.ToString("c", new System.Globalization.CultureInfo("fi-fi"));
        }

        private string GetString(string name)
        {
            // Without a provider, the key itself is returned, for example "NEW_RESULT.Text".
            if (_language == null)
            {
                return name;
            }
            return _language.GetString(name);
        }
    }
}
