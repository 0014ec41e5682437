/*
 * Reads a course-setting export and writes its courses into the current competition day's
 * database, then reports counts through the progress callback. Read picks the path by file name:
 * names ending in "xml" go to ReadIofXml, everything else to ReadCsv. The text path gathers one
 * CourseContent per line through CsvFileReader callbacks and changes the database only in
 * HandleCollectedCourses, when the stream ends. The XML path detects the IOF version while
 * streaming. Version 2.0.3 is parsed node by node by ReadIof203, while 3.0 stops the stream and
 * hands the whole file to IofReader. Either path ends by calling progress with an
 * OcadReadingEventArgs, or with the exception and empty counts.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Microsoft.VisualBasic;
using System.Windows.Forms;
using System.Text;
using System.Threading.Tasks;
using ObriRio.PreRaceClient.Engines;
using ObriRio.PreRaceClient.Grids;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;

namespace ObriRio.PreRaceClient
{
    #region ControlData
    //
    // ControlData
    //
    public class ControlData
    {
        /// <summary>
        /// Resolved control, set only by the first constructor, which the XML 2.0.3 path uses after
        /// looking the code up in the database; stays null for entries built from text lines.
        /// </summary>
        public Controlpoint cp;
        /// <summary>
        /// Leg length as parsed. For text lines it is the field just before the control code; for
        /// XML it is LegLength or DistanceToFinish converted to metres by GetM.
        /// </summary>
        public double length;
        /// <summary>
        /// Raw control code from a text line; GetNewCourse looks it up or creates it later, so it
        /// may name a control not yet in the database.
        /// </summary>
        public string controlpoint;

        public ControlData(Controlpoint cp, double length) {
            this.cp = cp;
            this.length = length;
        }

        public ControlData(string controlpoint, double length) {
            this.controlpoint = controlpoint;
            this.length = length;
        }
    }
    #endregion

    #region OcadReadingEventArgs
    //
    // OcadReadingEventArgs
    //
    public class OcadReadingEventArgs : EventArgs
    {
        /// <summary>
        /// Counters filled during one read. The parameterless constructor leaves every field at
        /// zero or false, which ReadCsv relies on before CollectCourse and GetNewCourse increment
        /// them.
        /// </summary>
        public int coursesAdded;
        public int coursesNotAdded;
        public int controlpointsAdded;
        public int categoriesAdded;
        /// <summary>
        /// Set when a course referenced a control code that could neither be found nor created, or
        /// an XML control had no index; the course may still be imported without it.
        /// </summary>
        public bool controlsMissingInCourses;
        /// <summary>
        /// Set when a control got punch code 0 as a fallback because its unit code or control code
        /// was not an integer.
        /// </summary>
        public bool zeroValuePunchCodesAdded;
        
        public OcadReadingEventArgs(int coursesAdded, int coursesNotAdded, int controlpointsAdded, int categoriesAdded, 
                                    bool controlsMissingInCourses, bool zeroValuePunchCodesAdded ) {
            this.coursesAdded = coursesAdded;
            this.coursesNotAdded = coursesNotAdded;
            this.controlpointsAdded = controlpointsAdded;
            this.categoriesAdded = categoriesAdded;
            this.controlsMissingInCourses = controlsMissingInCourses;
            this.zeroValuePunchCodesAdded = zeroValuePunchCodesAdded;
        }

        public OcadReadingEventArgs() { }
    }
    #endregion

    #region CourseContent

    //
    // 000;Name;Climb;Length;1;Control1;2;Control2
    // [0] category names
    // [1] course name
    // [2] climb
    // [3] length
    // [4] length
    // [5] control
    // [6] length
    // [7] control
    // .
    // .
    // .
    internal class CourseContent
    {
        private const int FIELD_CATEGORY_NAME  = 0;
        private const int FIELD_COURSE_NAME    = 1;
        private const int FIELD_COURSE_CLIMB   = 2;
        private const int FIELD_COURSE_LENGTH  = 3;

        /// <summary>
        /// Index of the first leg length; from here on, fields alternate length then control code.
        /// </summary>
        private const int FIELD_FIRST_COURSE_DATA = 4;

        /// <summary>
        /// Seven fields pass this bound, but four header fields plus an odd remainder fail the
        /// parity test in Create, so the shortest accepted line has eight fields: four header
        /// fields and one length/control pair.
        /// </summary>
        private const int MINIMUM_NUMBER_OF_FIELDS = FIELD_FIRST_COURSE_DATA + 3;

        /// <summary>
        /// Lowercased class names from the first field; HandleCollectedCourses matches them against
        /// lowercased database names.
        /// </summary>
        public List<string> CategoryNames { get; private set; }
        public string CourseName { get; private set; }
        public int CourseClimb { get; private set; }
        public double CourseLength { get; private set; }
        public List<ControlData> Controlpoints { get; private set; }

        private CourseContent() {
            CategoryNames = new List<string>();
            Controlpoints = new List<ControlData>();
        }

        /// <summary>
        /// Returns null rather than throwing for any line it cannot use, including short lines, an
        /// odd number of data fields, an empty course name or a climb that is not an integer.
        /// CollectCourse counts each null as a course not added.
        /// </summary>
        public static CourseContent Create(string[] split) {
            try {
                // Data fields must come in length/control pairs, so the count after the header
                // must be even. For example, eight fields leave four data fields, which form two
                // pairs.
                if (split == null || split.Length < MINIMUM_NUMBER_OF_FIELDS || (split.Length - FIELD_FIRST_COURSE_DATA) % 2 != 0) return null;

                CourseContent result = new CourseContent();

                // Comma-separated class list. For example, "H21,D21," yields "h21" and "d21", and
                // the trailing comma simply ends the loop. The piece after the last comma is
                // trimmed before lowercasing.
                string categories = split[FIELD_CATEGORY_NAME].Trim();
                while(categories.Length > 0) {
                    int i = categories.IndexOf(",");
                    if (i>0) {
                        result.CategoryNames.Add(categories.Substring(0,i).ToLower());
                        // A comma in the last position would leave nothing for Substring to take,
                        // so the loop is ended explicitly.
                        if (i+1 == categories.Length) {
                            categories = "";
                        } else {
                            categories = categories.Substring(i+1);
                        }
                    } else {
                        result.CategoryNames.Add(categories.Trim().ToLower());
                        categories = "";
                    }
                }
                result.CourseName   = split[FIELD_COURSE_NAME].Trim();
                // A blank name rejects the line, since courses are matched by name later.
                if (result.CourseName == "" || result.CourseName == null) return null;

                // Convert.ToInt32 throws on a value such as "12.5" or an empty field; the catch
                // below turns that into a rejected line.
                result.CourseClimb  = Convert.ToInt32(split[FIELD_COURSE_CLIMB]);
                result.CourseLength = Utilities.ConvertToDouble(split[FIELD_COURSE_LENGTH]);



                // Pairs start at FIELD_FIRST_COURSE_DATA: split[i] is the leg length and
                // split[i+1] the control code. The parity check guarantees that i+1 is in range.
                for (int i = 4; i < split.Length; i += 2) {
                    ControlData cp = new ControlData(split[i + 1], Utilities.ConvertToDouble(split[i]));
                    result.Controlpoints.Add(cp);
                }


                return result;
            } catch {
                // Any parse failure drops the whole line instead of importing a partial course.
                return null;
            }
        }
    }

    #endregion

    //
    // OcadReader
    //
    public class OcadReader
    {
        private CompetitionDatabase db;
        private LoadingForm loadingForm;
        private string filePath;
        private bool overrideExistingCourses;
        /// <summary>
        /// Rebuilt by each ReadCsv call and read only once the stream has ended.
        /// </summary>
        private List<CourseContent> csvCourses;
        /// <summary>
        /// Shared by CollectCourse, GetNewCourse and HandleCollectedCourses, and passed to progress
        /// at the end of the text path.
        /// </summary>
        private OcadReadingEventArgs csvReadingArgs;
        private ILogProvider log;
        /// <summary>
        /// Reset by Read. The instance DoVersionCheck sets this flag together with _version the
        /// first time it meets a version attribute, and skips the check afterwards.
        /// </summary>
        private bool _versionCheckDone;
        private string _version;

        /// <summary>
        /// Raised directly as progress(...), with the handler given to the constructor.
        /// </summary>
        private event OcadReadingProgress progress;

        public OcadReader(LoadingForm loadForm, CompetitionDatabase db, string filePath, bool overrideExistingCourses,
                          OcadReadingProgress progress, ILogProvider log) {
            this.db = db;
            this.loadingForm = loadForm;
            this.filePath = filePath;
            this.overrideExistingCourses = overrideExistingCourses;
            this.progress += progress;
            this.log = log;
        }

        #region CheckVersionAsync
        //
        // CheckVersionAsync
        //
        public static Task CheckVersionAsync(string filePath, Action<bool> complete) {
            return Task.Factory.StartNew(() => {
                bool versionFound = false;
                bool versionOk = false;
                try {
                    using (XmlTextReader textReader = new XmlTextReader(filePath)) {
                        try {
                            // Turns off resolution of external DTDs and entities while the file is
                            // streamed.
                            textReader.XmlResolver = null;
                            while (textReader.Read()) {
                                string versionValue = String.Empty;
                                DoVersionCheck(textReader, ref versionFound, ref versionOk, ref versionValue);
                                // An unsupported version also counts as found, so scanning stops
                                // there and reports false.
                                if (versionFound) break;
                            }
                        } catch {
                        }
                    }
                } catch {
                }
                complete(versionOk);
            });
        }
        #endregion

        #region DoVersionCheck
        //
        // DoVersionCheck
        //
        private static void DoVersionCheck(XmlTextReader textReader, ref bool versionFound, ref bool versionOk, ref string versionValue) {
            if (textReader.NodeType == XmlNodeType.Element) {
                string name = textReader.Name;
                if (name == "IOFVersion") {
                    string version = textReader.GetAttribute("version");
                    if (!String.IsNullOrWhiteSpace(version)) {
                        versionValue = version;
                        if (version == "2.0.3")
                            versionOk = true;
                        versionFound = true;
                    }
                    return;
                }
                if (name == "CourseData") {
                    string version = textReader.GetAttribute("iofVersion");
                    if (!String.IsNullOrWhiteSpace(version)) {
                        versionValue = version;
                        if (version == "2.0.3" || version == "3.0")
                            versionOk = true;
                        versionFound = true;
                    }
                }
            }
        }
        #endregion

        #region Log
        //
        // Log
        //
        private void Log(string method, Exception ex) {
            // Does nothing when no log provider was supplied.
            if (log != null) log.FireLog("OcadReader::" + method + "() : " + ex.Message);
        }
        #endregion

        #region Read
        //
        // Read
        //
        public void Read() {
            // Lets the version check run again for this file.
            _versionCheckDone = false;
            // Lowercased before the comparison, so "COURSES.XML" also takes the XML path.
            if (filePath.ToLower().EndsWith("xml"))
                ReadIofXml();
            else
                ReadCsv();
        }
        #endregion

        #region ReadCsv
        //
        // ReadCsv
        //
        private void ReadCsv() {
            csvCourses = new List<CourseContent>();
            csvReadingArgs = new OcadReadingEventArgs();
            // Reading drives OnNewCsvLine for every event, using ";" as the separator and the
            // system's default ANSI code page; all database work follows from those callbacks.
            new CsvFileReader(OnNewCsvLine, Encoding.Default, ";", false).Read(filePath);
        }
        #endregion

        #region OnNewCsvLine
        //
        // OnNewCsvLine
        //
        private void OnNewCsvLine(object sender, LineEventArgs e) {
            switch (e.EventType) {
            case LineEventArgs.EventTypes.EStoppedError :
                // Reports the read error with zero counts; collected courses are handled only when
                // the end-of-stream event arrives.
                progress(e.Exception, new OcadReadingEventArgs(0, 0, 0, 0, false, false));
                break;
            case LineEventArgs.EventTypes.ELineContent:
                CollectCourse(e.Split);
                break;
            case LineEventArgs.EventTypes.EFinished:
                // Database changes happen only here, after every line is collected, so courses are
                // added in file order.
                HandleCollectedCourses();
                break;
            }
        }
        #endregion

        #region CollectCourse
        //
        // CollectCourse
        // 
        private void CollectCourse(string[] split) {
            // Invalid lines are counted as not added, not logged; only unexpected exceptions reach
            // the log.
            try {
                CourseContent course = CourseContent.Create(split);
                if (course == null) {
                    csvReadingArgs.coursesNotAdded++;
                    return;
                }
                csvCourses.Add(course);
            } catch (Exception ex) {
                Log("CollectCourse", ex);
            }
        }
        #endregion

        #region HandleCollectedCourses
        //
        // HandleCollectedCourses
        //
        private void HandleCollectedCourses() {
            try {

                // Keys are lowercased names, so two database categories differing only in case
                // make Add throw. The catch below then reports the whole import as failed before
                // any course is written.
                Dictionary<string, Category> categories = new Dictionary<string, Category>();
                Category[] categoriesArray = db.GetCategoriesOfCurrentDay();
                if (categoriesArray != null && categoriesArray.Length > 0) {
                    foreach (Category category in categoriesArray) {
                        categories.Add(category.Name.ToLower(), category);
                    }
                }


                // Snapshot taken before any changes. Courses added in this run are tracked
                // separately in coursesAdded, not in this dictionary.
                Dictionary<string, Course> courses = new Dictionary<string, Course>();
                Course[] coursesArray = db.GetCoursesOfCurrentDay();
                if (coursesArray != null && coursesArray.Length > 0) {
                    foreach (Course course in coursesArray) {
                        courses.Add(course.Name.ToLower(), course);
                    }
                }

                List<string> coursesAdded = new List<string>();

                foreach (CourseContent cc in csvCourses) {

                    // A course name repeated later in the file is skipped and counted once per
                    // repeat; only the first line with that name is imported.
                    if (coursesAdded.Contains(cc.CourseName.ToLower())) {
                        csvReadingArgs.coursesNotAdded++;
                        continue;
                    }

                    bool courseFoundFromData = courses.ContainsKey(cc.CourseName.ToLower());

                    // Existing courses are replaced only when override was requested; otherwise
                    // the line counts as not added.
                    if (courseFoundFromData && !overrideExistingCourses) {
                        csvReadingArgs.coursesNotAdded++;
                        continue;
                    }

                    // The new course is built before the old one is removed, so a failure while
                    // building leaves the existing course untouched.
                    Course course = GetNewCourse(cc);
                    if (course == null) {
                        csvReadingArgs.coursesNotAdded++;
                        continue;
                    }

                    if (courseFoundFromData) {
                        // The old course is removed before the replacement is added under the same
                        // name.
                        db.RemoveCourse(courses[cc.CourseName.ToLower()]);
                    }

                    if (course != null) {
                        db.AddCourse(course);
                        coursesAdded.Add(cc.CourseName.ToLower());
                        csvReadingArgs.coursesAdded++;

                        // Classes are only linked, never created, on this path, so categoriesAdded
                        // stays zero. Unknown names are ignored, and a class is linked only when
                        // it has exactly one subcategory.
                        foreach(string name in cc.CategoryNames) {
                            if (categories.ContainsKey(name)) {
                                var category = categories[name];
                                if (category.SubCategories.Count == 1) {
                                    category.SubCategories.Values[0].AddCourseId(course.Id);
                                    db.ModifyCategory(category);
                                }
                            }
                        }
                    }
                }
                // Index maintenance is skipped when nothing was added.
                if (csvReadingArgs.coursesAdded > 0) db.executeIndexMaintenance();

                progress(null, csvReadingArgs);

            } catch (Exception ex) {
                Log("HandleCollectedCourses", ex);
                // A failure midway can leave earlier courses already written, while the report
                // carries zero counts.
                progress(ex, new OcadReadingEventArgs());
            }
        }
        #endregion

        #region GetNewCourse
        //
        // GetNewCourse
        //
        private Course GetNewCourse(CourseContent cc) {
            // Resolves each control code from the database. An unknown code that parses as an
            // integer is created from the code and its number, then counted. An unknown
            // non-numeric code is left out of the course and raises controlsMissingInCourses. For
            // example, with neither "31" nor "S1" in the database, 31 is created and added and S1
            // is dropped, and the course is still returned. Returns null only on an exception.
            try {
                Course result = new Course(Database.CurrentCompetitionDay);
                result.Name = cc.CourseName;
                result.Length = cc.CourseLength;
                result.ClimbAmount = cc.CourseClimb;

                foreach (ControlData cpData in cc.Controlpoints) {
                    
                    // Controls created for earlier legs are already in the database, so the lookup
                    // also finds a code repeated later in the same course.
                    Controlpoint cp = db.GetControlpoint(cpData.controlpoint);

                    if (cp == null) {
                        int cpNumber;
                        if (int.TryParse(cpData.controlpoint, out cpNumber)) {
                            Controlpoint cpNew = new Controlpoint(cpData.controlpoint, cpNumber, Database.CurrentCompetitionDay.CompetitionDay);
                            db.AddControlpoint(cpNew);
                            csvReadingArgs.controlpointsAdded++;
                            result.AddControlpoint(cpNew, cpData.length, 0, "", 1);
                        } else {
                            csvReadingArgs.controlsMissingInCourses = true;
                        }
                    } else {
                        result.AddControlpoint(cp, cpData.length, 0, "", 1);
                    }
                }

                return result;

            } catch (Exception ex) {
                Log("GetNewCourse", ex);
                return null;
            }
        }
        #endregion

        #region ReadIofXml
        //
        // ReadIofXml
        //
        private void ReadIofXml() {
            XmlTextReader textReader = null;
            try {
                int coursesAdded = 0;
                int coursesNotAdded = 0;
                int controlpointsAdded = 0;
                int categoriesAdded = 0;
                bool zeroValuePunchCodesAdded = false;


                // Control id => control
                Dictionary<int, ControlData> controlPoints = new Dictionary<int, ControlData>();
                
                textReader = new XmlTextReader(filePath);
                // Prevents external DTDs and entities from being fetched while the course file is
                // read.
                textReader.XmlResolver = null;
                bool controlsMissing = false;

                while (textReader.Read()) {
                    // Throws "Invalid Version" for an unsupported version; the catch below reports
                    // it through progress.
                    DoVersionCheck(textReader);

                    // Nodes are offered to ReadIof203 only after the 2.0.3 version has been seen.
                    // A file without a version element is read to the end, imports nothing and
                    // still reports success with zero counts.
                    if (_version == "2.0.3")
                        ReadIof203(textReader, ref coursesAdded, ref coursesNotAdded, ref controlpointsAdded, ref categoriesAdded, ref zeroValuePunchCodesAdded, controlPoints, ref controlsMissing);
                    else
                        if (_version == "3.0") break;
                }
                // The stream is closed before ReadIof300 because IofReader opens the same file
                // again.
                textReader.Close();
                if (_version == "3.0") ReadIof300(ref coursesAdded, ref coursesNotAdded, ref controlpointsAdded, ref categoriesAdded, ref zeroValuePunchCodesAdded, ref controlsMissing);


                // Runs even when nothing was added, unlike the text path.
                db.executeIndexMaintenance();
                progress(null, new OcadReadingEventArgs(coursesAdded, coursesNotAdded, controlpointsAdded, categoriesAdded, controlsMissing, zeroValuePunchCodesAdded));

            } catch (Exception ex) {
                if (textReader != null) textReader.Close();
                progress(ex, new OcadReadingEventArgs(0, 0, 0, 0, false, false));
            }
        }
        #endregion

        #region ReadIof300
        //
        // ReadIof300
        //
        void ReadIof300(ref int addedCourses, ref int notAddedCourses, ref int addedControlpoints, ref int addedCategories, ref bool reportZeroPunchCodeAdded, ref bool controlsMissing) {
            var reader = new IofReader(db, new CategoryAdditionalDataProvider(), new IofReaderSettings { OverrideExistingCourses = overrideExistingCourses });
            IofResult readerResults = null;
            // Blocks the calling thread until IofReader finishes; the callback stores the result
            // for the checks below.
            reader.ReadFileAsync(filePath, (result) => { readerResults = result; }).Wait();

            // Rethrown so that ReadIofXml reports the failure through progress with zero counts.
            if (readerResults.Fail) throw readerResults.Exception;

            addedCourses = readerResults.CoursesAdded;
            notAddedCourses = readerResults.CoursesNotAdded;
            addedControlpoints = readerResults.ControlpointsAdded;
            addedCategories = readerResults.CategoriesAdded;
            controlsMissing = readerResults.ControlsMissingInCourses;
            reportZeroPunchCodeAdded = readerResults.ZeroValuePunchCodesAdded;
        }
        #endregion

        #region ReadIof203
        //
        // ReadIof203
        //
        private void ReadIof203(XmlTextReader textReader, ref int addedCourses, ref int notAddedCourses, ref int addedControlpoints, ref int addedCategories, 
                                ref bool reportZeroPunchCodeAdded,
                                Dictionary<int, ControlData> controlPoints, ref bool controlsMissing) {

            
            // Called for every node. It acts only on Control, FinishPoint and CourseName elements,
            // consuming their content from the shared reader before handing control back to the
            // outer loop.
            XmlNodeType nType = textReader.NodeType;
            if (nType == XmlNodeType.Element) {
                string name = textReader.Name;

                // Reads the element's children until its own end tag. ControlCode or
                // FinishPointCode sets the code, and each UnitCode adds a punch code, with 0 added
                // once when the unit code is not an integer.
                if (name == "Control" || name == "FinishPoint") {
                    Controlpoint cp = new Controlpoint(Database.CurrentCompetitionDay);

                    while (textReader.Read()) {
                        nType = textReader.NodeType;
                        if (nType == XmlNodeType.Element) {
                            name = textReader.Name;
                            if (name == "ControlCode" || name == "FinishPointCode") {
                                cp.Controlcode = textReader.ReadElementContentAsString().Trim();
                            } else if (name == "UnitCode") {
                                int unitCode = 0;
                                if (int.TryParse(textReader.ReadElementContentAsString().Trim(), out unitCode))
                                    cp.AddPunchCode(unitCode.ToString());
                                else if (!cp.Punchcodes.Contains(0)) {
                                    cp.Punchcodes.Add(0);
                                    reportZeroPunchCodeAdded = true;
                                }
                            }
                        } else if (nType == XmlNodeType.EndElement) {
                            if (textReader.Name == "Control" || textReader.Name == "FinishPoint") {

                                if (cp.Controlcode != "") {
                                    // Without a UnitCode, a numeric control code becomes the punch
                                    // code: "45" gives 45, while "F1" gives 0 and raises the
                                    // zero-punch-code report.
                                    if (cp.Punchcodes.Count < 1) {
                                        // Punchcode not defined. Use Controlcode as punchcode, if controlcode is number.
                                        int unitCode = 0;
                                        if (int.TryParse(cp.Controlcode, out unitCode))
                                            cp.AddPunchCode(unitCode.ToString());
                                        else if (!cp.Punchcodes.Contains(0)) {
                                            cp.Punchcodes.Add(0);
                                            reportZeroPunchCodeAdded = true;
                                        }
                                    }
                                    // Only new codes are stored; an existing control with the same
                                    // code keeps its current punch codes.
                                    if (db.GetControlpoint(cp.Controlcode) == null) {
                                        db.AddControlpoint(cp);
                                        addedControlpoints++;
                                    }
                                }
                                return;
                            }
                        }
                    }
                } else if (name == "CourseName") {
                    int increment = 0;
                    string courseName = textReader.ReadElementContentAsString().Trim();
                    List<string> classShortNames = new List<string>();
                    while (textReader.Read()) {
                        if (textReader.NodeType == XmlNodeType.Element) {
                            name = textReader.Name;
                            if (name == "ClassShortName") {
                                classShortNames.Add(textReader.ReadElementContentAsString().Trim());
                            } else if (name == "CourseVariation") {
                                Course course = new Course(Database.CurrentCompetitionDay);
                                // Variations are numbered by position. For a course "Long", the
                                // first is "Long", the second "Long2", the third "Long3", unless a
                                // Name child renames it "Long A".
                                if (increment > 0)
                                    course.Name = courseName + (increment+1).ToString();
                                else
                                    course.Name = courseName;

                                increment++;
                                int controlIndex = 0;
                                int courseControlIndex = 0;
                                string nextControlCode = "";
                                double nextLegLength = 0;

                                // Control indexes restart for each variation.
                                controlPoints.Clear();

                                while (textReader.Read()) {

                                    if (textReader.NodeType == XmlNodeType.Element) {

                                        if (textReader.Name == "Name") {
                                            course.Name = courseName + " " + textReader.ReadElementContentAsString().Trim();
                                        } else if (textReader.Name == "CourseLength") {
                                            double courseLength = GetKM(textReader);
                                            course.Length = courseLength;
                                        } else if (textReader.Name == "CourseClimb") {
                                            double climb = GetM(textReader);
                                            course.ClimbAmount = Convert.ToInt32(climb);
                                        } else if (textReader.Name == "Sequence") {
                                            controlIndex = textReader.ReadElementContentAsInt();
                                            // Remembers the last Sequence seen, so the finish can
                                            // be placed after it when the variation closes.
                                            courseControlIndex = controlIndex;
                                        } else if (textReader.Name == "ControlCode") {
                                            nextControlCode = textReader.ReadElementContentAsString().Trim();
                                        } else if (textReader.Name == "LegLength") {
                                            nextLegLength = GetM(textReader);
                                        } else if (textReader.Name == "FinishPointCode") {
                                            nextControlCode = textReader.ReadElementContentAsString().Trim();
                                        } else if (textReader.Name == "DistanceToFinish") {
                                            nextLegLength = GetM(textReader);
                                        }
                                    } else if (textReader.NodeType == XmlNodeType.EndElement) {
                                        // Stores the control under its Sequence number. A Sequence
                                        // repeated within one variation makes Dictionary.Add
                                        // throw, and ReadIofXml then reports the whole read as
                                        // failed.
                                        if (textReader.Name == "CourseControl") {
                                            Controlpoint cp = db.GetControlpoint(nextControlCode);
                                            if (cp != null && controlIndex > 0)
                                                controlPoints.Add(controlIndex, new ControlData(cp, nextLegLength));
                                            else
                                                controlsMissing = true;
                                            controlIndex = 0;
                                            nextLegLength = 0;
                                            nextControlCode = "";

                                        } else if (textReader.Name == "CourseVariation") {

                                            // Any code still pending here came from
                                            // FinishPointCode, since each CourseControl end clears
                                            // it. It is stored one past the last sequence, so
                                            // sequences 1 to 10 put the finish at 11.
                                            if (nextControlCode != "") {
                                                Controlpoint cp = db.GetControlpoint(nextControlCode);
                                                if (cp != null && courseControlIndex > 0)
                                                    controlPoints.Add(courseControlIndex + 1, new ControlData(cp, nextLegLength));
                                                else
                                                    controlsMissing = true;
                                                nextControlCode = "";
                                                nextLegLength = 0;
                                            }
                                            
                                            Course oldCourse = db.GetCourse(course.Name);

                                            // With override off, a course whose name already
                                            // exists is counted as not added.
                                            if (oldCourse != null && !overrideExistingCourses) {

                                                // Tama kurssi on tietokannassa ennestaan

                                                notAddedCourses++;

                                            } else {

                                                // Tutkitaan, loytyvatko kaikki cppt tietokannasta ja lisataan ne kurssiin
                                                bool controlpointMissing = false;
                                                // Walks indexes 1 to Count in order. A gap rejects
                                                // the course: for sequences 1, 2 and 4, Count is 3,
                                                // index 3 is absent, and the loop stops.
                                                for (int i = 1; i <= controlPoints.Count; i++) {
                                                    ControlData cp;
                                                    if (controlPoints.TryGetValue(i, out cp)) {
                                                        course.AddControlpoint(cp.cp, cp.length, 0, "", 1);
                                                    } else {
                                                        controlpointMissing = true;
                                                        break;
                                                    }
                                                }


                                                if (nextControlCode != "") {
                                                    Controlpoint cp = db.GetControlpoint(nextControlCode);
                                                    if (cp != null)
                                                        course.AddControlpoint(cp, nextLegLength, 0, "", 1);
                                                    else
                                                        controlpointMissing = true;
                                                }


                                                if (!controlpointMissing) {
                                                    try {

                                                        // The old course is removed before the new one is
                                                        // added under the same name.
                                                        if (oldCourse != null) {
                                                            db.RemoveCourse(oldCourse);
                                                        }

                                                        db.AddCourse(course);
                                                        
                                                        // Errors while linking or creating classes are
                                                        // swallowed, so the course still counts as added.
                                                        try {
                                                            foreach (string shortName in classShortNames) {
                                                                Category cat = db.GetCategoryByNameOfCurrentDay(shortName);
                                                                if (cat != null) {
                                                                    // A class is linked only when it has exactly one
                                                                    // subcategory; otherwise it is left unchanged.
                                                                    if (cat.SubCategories.Count == 1) {
                                                                        // Voidaan olettaa etta tarkasteltava luokka tuodussa 
                                                                        // tiedostossa on kaikilla osakilpailuilla sama.
                                                                        cat.SubCategories.Values[0].AddCourseId(course.Id);
                                                                        db.ModifyCategory(cat);
                                                                    }
                                                                } else {
                                                                    // Luokkaa ei loydy tietokannasta. Luodaan se.
                                                                    cat = new Category(Database.CurrentCompetitionDay);
                                                                    cat.Name = shortName;
                                                                    // Optional age, gender and licence data is looked up
                                                                    // by the uppercased short name.
                                                                    if (CategoryGrid.additionalCategoryData != null && CategoryGrid.additionalCategoryData.ContainsKey(shortName.ToUpper())) {
                                                                        AdditionalCategoryData acd = (AdditionalCategoryData)CategoryGrid.additionalCategoryData[shortName.ToUpper()];
                                                                        cat.AgeMax = acd.MaxAge;
                                                                        cat.AgeMin = acd.MinAge;
                                                                        cat.Gender = acd.Sex;
                                                                        cat.CorrespondingLicregName = acd.LicenseCategory;
                                                                    }
                                                                    Category[] categories = db.GetCategoriesOfCurrentDay();
                                                                    // Picks the first free order number, starting from
                                                                    // the number of existing categories. For example,
                                                                    // with five categories numbered 1 to 5, it tries 5
                                                                    // (taken) and settles on 6; with none, it uses 1. A
                                                                    // null query result is treated as the number being
                                                                    // free.
                                                                    int orderNumber = 1;
                                                                    if (categories != null && categories.Length >= 1) {
                                                                        orderNumber = categories.Length;
                                                                        while (true) {
                                                                            string sql = String.Format("SELECT * FROM CATEGORY WHERE ORDERNUMBER = {0} AND COMPETITION_ID = {1}",
                                                                                orderNumber, Database.CurrentCompetitionDay.CompetitionDay);
                                                                            if (db.GetCategoriesBySql(sql) == null)
                                                                                break;
                                                                            orderNumber++;
                                                                        }
                                                                    }
                                                                    cat.OrderNumber = orderNumber;
                                                                    SubCategory subCat = new SubCategory();
                                                                    subCat.OrderNumber = 1;
                                                                    subCat.FirstStartTime = db.GetCompetition().StartTime;
                                                                    subCat.AddCourseId(course.Id);
                                                                    // The category is stored first so that cat.Id is
                                                                    // available for the subcategory link.
                                                                    db.AddCategory(cat);
                                                                    subCat.CategoryId = cat.Id;
                                                                    db.AddSubCategory(cat, subCat);
                                                                    addedCategories++;
                                                                }
                                                            }
                                                        } catch { }

                                                        addedCourses++;
                                                    } catch {
                                                        notAddedCourses++;
                                                    }

                                                } else {
                                                    notAddedCourses++;
                                                }
                                            }

                                            // Leaves the variation loop so that the outer loop can
                                            // continue with the next ClassShortName or
                                            // CourseVariation.
                                            break;
                                        }
                                    }
                                }
                            }
                        } else if (textReader.NodeType == XmlNodeType.EndElement) {
                            name = textReader.Name;
                            if (name == "Course") {
                                // The closing Course tag ends the block, and reading returns to
                                // the main loop.
                                break;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region DoVersionCheck
        //
        // DoVersionCheck
        //
        private void DoVersionCheck(XmlTextReader textReader) {
            // Unlike the static check, this overload throws on an unsupported version, and it
            // checks only until the first accepted one is stored.
            if (_versionCheckDone) return;

            if (textReader.NodeType == XmlNodeType.Element) {
                string name = textReader.Name;
                if (name == "IOFVersion") {
                    string version = textReader.GetAttribute("version");
                    if (!String.IsNullOrWhiteSpace(version)) {
                        // The IOFVersion element accepts only 2.0.3; 3.0 is recognised only
                        // through CourseData.
                        if (version != "2.0.3")
                            throw new Exception("Invalid Version");
                        _versionCheckDone = true;
                        _version = version;
                    }
                    return;
                }
                if (name == "CourseData") {
                    string version = textReader.GetAttribute("iofVersion");
                    if (!String.IsNullOrWhiteSpace(version)) {
                        if (version != "2.0.3" && version != "3.0")
                            throw new Exception("Invalid Version");
                        _version = version;
                        _versionCheckDone = true;
                    }
                }
            }
        }
        #endregion

        #region GetKM
        //
        // GetKM
        //
        private double GetKM(XmlTextReader reader) {
            // Divides the element's value by a factor picked from its first attribute, whatever
            // that attribute's name. "m" divides by 1000 and "ft" by 3280.8399, while any other
            // value, "km" included, leaves it unchanged; for example, 5200 with "m" gives 5.2.
            // Unreadable content returns 0.
            try {
                double multiplier = 1;
                if (reader.MoveToFirstAttribute()) {
                    string unit = reader.Value;
                    if (unit == "m")
                        multiplier = 1000;
                    if (unit == "ft")
                        multiplier = 3.2808399 * 1000;

                } else { // There is no 'unit'-attribute, which indicates length is given in km.
                    multiplier = 1000;
                }
                // Returns from the attribute to the element, because ReadElementContentAsDouble
                // must start on the element node.
                reader.MoveToElement();
                return reader.ReadElementContentAsDouble() / multiplier;
            } catch {
                return 0;
            }
        }
        #endregion

        #region GetM
        //
        // GetM
        //
        private double GetM(XmlTextReader reader) {
            // Returns metres based on the unit attribute: "m" as is, "km" times 1000 and "ft"
            // divided by 3.2808, so 328.08 ft gives 100. Any other unit, or unreadable content,
            // returns 0.
            try {
                if (reader.MoveToAttribute("unit")) {

                    string unit = reader.Value;

                    // Repositions on the element before reading its content, for the same reason
                    // as in GetKM.
                    reader.MoveToElement();
                    if (unit == "m")
                        return reader.ReadElementContentAsDouble();
                    if (unit == "km")
                        return reader.ReadElementContentAsDouble() * 1000;
                    if (unit == "ft")
                        return reader.ReadElementContentAsDouble() / 3.2808;
                    else
                        return 0;

                } else { // There is no 'unit'-attribute, which indicates length is given in m.
                    reader.MoveToElement();
                    return reader.ReadElementContentAsDouble();
                }
            } catch {
                return 0;
            }
        }
        #endregion
    }
}
