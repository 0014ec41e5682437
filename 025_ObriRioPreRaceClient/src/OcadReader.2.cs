/*
 * Imports courses, controls and categories into the competition database from either a
 * semicolon-separated CSV export or an IOF XML course file, chosen by the ending of the file path.
 * For CSV, CsvFileReader calls back line by line: each line is parsed into a CourseContent and
 * buffered, and on completion the buffered courses are checked against existing ones, written, and
 * linked to categories that have a single subcategory. The XML path streams the file once with
 * nested read loops, adding controls as it meets them and building each course variation from the
 * controls collected for it. Both paths end by reporting counts or an exception through the
 * progress handler given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.PreRaceClient.Grids;

namespace ObriRio.PreRaceClient
{
    /// <summary>
    /// Carries the import totals to the progress handler; the parameterless constructor leaves
    /// every counter at zero and the flag false, so the CSV path can increment them as lines and
    /// courses are processed.
    /// </summary>
    public class OcadReadingEventArgs : EventArgs
    {
        /// <summary>
        /// In the CSV path coursesNotAdded counts unparsable lines as well as courses later skipped
        /// as repeated, pre-existing or failing to build.
        /// </summary>
        public int coursesAdded, coursesNotAdded,controlpointsAdded,categoriesAdded;
        public bool controlsMissingInCourses;
        public OcadReadingEventArgs(int coursesAdded, int coursesNotAdded, int controlpointsAdded, int categoriesAdded,
            bool controlsMissingInCourses)
        {
            this.coursesAdded = coursesAdded;
            this.coursesNotAdded = coursesNotAdded;
            this.controlpointsAdded = controlpointsAdded;
            this.categoriesAdded = categoriesAdded;
            this.controlsMissingInCourses = controlsMissingInCourses;
        }

        public OcadReadingEventArgs()
        {
        }
    }

    /// <summary>
    /// One parsed CSV course line; instances come only from Create, which returns null instead of
    /// throwing on malformed input.
    /// </summary>
    class CourseContent
    {
        private const int FIELD_CATEGORY_NAME = 0;
        private const int FIELD_COURSE_NAME = 1;
        private const int FIELD_COURSE_CLIMB = 2;
        private const int FIELD_COURSE_LENGTH = 3;
        /// <summary>
        /// From this index on, fields come in pairs: leg length first, then control code.
        /// </summary>
        private const int FIELD_FIRST_COURSE_DATA = 4;
        private const int MINIMUM_NUMBER_OF_FIELDS = 7;

        public List <string> CategoryNames { get; private set; }

        public string CourseName { get; private set; }

        public int CourseClimb { get; private set; }

        public double CourseLength { get; private set; }

        public List<ControlData> Controlpoints { get; private set; }

        private CourseContent()
        {
            CategoryNames = new List<string>();
            Controlpoints = new List<ControlData>();
        }

        public static CourseContent Create(string[] split)
        {
            try
            {
                // Together with the parity test a line needs at least 8 fields: 7 fields give
                // (7-4)%2 = 1 and are rejected, while 8 fields give two length/code pairs.
                if (split == null || split.Length < MINIMUM_NUMBER_OF_FIELDS || (split.Length - FIELD_FIRST_COURSE_DATA) % 2 != 0)
                {
                    return null;
                }
                CourseContent cc = new CourseContent();
                string allCatNames = split[FIELD_CATEGORY_NAME].Trim();
                // Splits the first field on commas into trimmed, lowercased names; "H21, D21,"
                // yields "h21" and "d21", the trailing comma emptying the rest and ending the
                // loop. An empty first field gives no names.
                while (allCatNames.Length > 0)
                {
                    int i = allCatNames.IndexOf(",");
                    // A comma at position 0 is not treated as a separator: the whole remainder,
                    // comma included, becomes a single name, so ",A" gives ",a".
                    if (i > 0)
                    {
                        cc.CategoryNames.Add(allCatNames.Substring(0, i).Trim().ToLower());
                        if (i + 1 == allCatNames.Length)
                        {
                            allCatNames = "";
                        }
                        else
                        {
                            allCatNames = allCatNames.Substring(i + 1);
                        }
                    }
                    else
                    {
                        cc.CategoryNames.Add(allCatNames.Trim().ToLower());
                        allCatNames = "";
                    }
                }
                cc.CourseName = split[FIELD_COURSE_NAME].Trim();
                // An empty course name rejects the whole line.
                if (cc.CourseName == "" || cc.CourseName == null)
                {
                    return null;
                }
                // A climb that is not an integer, such as "12.5" or an empty field, throws here
                // and the catch below turns the line into a rejected one.
                cc.CourseClimb = Convert.ToInt32(split[FIELD_COURSE_CLIMB]);
                cc.CourseLength = Utilities.ConvertToDouble(split[FIELD_COURSE_LENGTH]);
                for (int i = FIELD_FIRST_COURSE_DATA; i < split.Length; i += 2)
                {
                    // The pair is read as split[i] = length and split[i + 1] = control code, so
                    // the order in the file matters.
                    ControlData controlData = new ControlData(split[i + 1], Utilities.ConvertToDouble(split[i]));
                    cc.Controlpoints.Add(controlData);
                }
                return cc;
            }
            catch 
            {
                // Any parse exception yields null, which CollectCourse counts as not added.
                return null;
            }
        }
    }

    /// <summary>
    /// Imports one file per Read call; the CSV path keeps its buffered courses and counters in
    /// fields that ReadCsv resets at the start of each run.
    /// </summary>
    public class OcadReader
    {
        private CompetitionDatabase db;
        private LoadingForm loadingForm;
        private string filePath;
        private bool overrideExistingCourses;
        /// <summary>
        /// The handler passed to the constructor must be non-null, because both paths invoke this
        /// event without a null check.
        /// </summary>
        private event OcadReadingProgress progress;

        /// <summary>
        /// Filled only by the CSV path: parsed lines accumulate here until the reader signals
        /// completion, when HandleCollectedCourses consumes them.
        /// </summary>
        private List<CourseContent> csvCourses;
        private OcadReadingEventArgs csvReadingArgs;

        /// <summary>
        /// Optional; Log writes nothing when it is null.
        /// </summary>
        private ILogProvider log;

        public OcadReader(LoadingForm loadForm, CompetitionDatabase db, string filePath, bool overrideExistingCourses, OcadReadingProgress progress, ILogProvider log)
        {
            this.db = db;
            this.loadingForm = loadForm;
            this.filePath = filePath;
            this.overrideExistingCourses = overrideExistingCourses;
            this.progress +=progress;
            this.log = log;
        }
   
        /// <summary>
        /// Prefixes the message with class and method, giving text such as
        /// "OcadReader::GetNewCourse() : " followed by the exception message.
        /// </summary>
        private void Log(string method, Exception ex)
        {
            if (this.log!=null){
                this.log.FireLog("OcadReader::" + method + "() : "+ex.Message);
            }
        }

        public void Read()
        {
            // The test is case-insensitive and needs no dot, so "courses.XML" goes to the IOF
            // reader and every other ending is treated as CSV.
            if (filePath.ToLower().EndsWith("xml"))
            {
                ReadIofXml();
            }
            else
            {
                ReadCsv();
            }
        }

        #region Reading courses from csv-files

        /// <summary>
        /// Resets the buffers, then lets CsvFileReader drive OnNewCsvLine; results are reported
        /// from that callback rather than returned from here.
        /// </summary>
        private void ReadCsv()
        {
            csvCourses = new List<CourseContent>();
            csvReadingArgs = new OcadReadingEventArgs();
            CsvFileReader fileReader = new CsvFileReader(OnNewCsvLine, System.Text.Encoding.Default, ";", false);
            fileReader.Read(filePath);   
        }

        private void OnNewCsvLine(object sender, LineEventArgs e)
        {
            // A read error reports the exception with zeroed counts, while Complete triggers the
            // database work for everything collected so far.
            switch (e.EventType)
            { 
                case LineEventArgs.EventTypes.LineRead:
                    CollectCourse(e.Split);
                    break;
                case LineEventArgs.EventTypes.ReadError:
                    progress(e.Exception, new OcadReadingEventArgs(0, 0, 0,0,false));
                    break;
                case LineEventArgs.EventTypes.Complete:
                    HandleCollectedCourses();
                    break;  
            }
        }

        /// <summary>
        /// Only parses and buffers; nothing reaches the database until HandleCollectedCourses runs
        /// on completion.
        /// </summary>
        private void CollectCourse(string[] split)
        {
            try
            {
                CourseContent cc = CourseContent.Create(split);
                if (cc == null)
                {
                    csvReadingArgs.coursesNotAdded++;
                }
                else
                {
                    csvCourses.Add(cc);
                }
            }
            catch (Exception ex)
            {
                // Logged only; the line is then neither buffered nor counted.
                Log("CollectCourse", ex);
            }
        }

        /// <summary>
        /// Builds lowercase name lookups of today's categories and courses, then writes the
        /// buffered courses in file order, replacing an existing course only when overriding is
        /// allowed.
        /// </summary>
        private void HandleCollectedCourses()
        {
            try
            {
                Dictionary<string, Category> allExistingCategories = new Dictionary<string, Category>();
                Category[] cs = db.GetCategoriesOfCurrentDay();
                if (cs != null && cs.Length > 0)
                {
                    foreach (Category category in cs)
                    {
                        // Dictionary.Add throws on a repeated lowercase name, so two categories
                        // "H21" and "h21" send the run to the catch before any course is written.
                        allExistingCategories.Add(category.Name.ToLower(), category);
                    }
                }
                Dictionary<string, Course> allExistingCourses = new Dictionary<string, Course>();
                Course[] cos = db.GetCoursesOfCurrentDay();
                if (cos != null && cos.Length > 0)
                {
                    foreach (Course course in cos)
                    {
                        allExistingCourses.Add(course.Name.ToLower(), course);
                    }
                }
                List<string> addedCourseNames = new List<string>();
                foreach (CourseContent cc in this.csvCourses)
                {
                    // Matching ignores case: a later "Long" after "long" is counted as not added,
                    // even when overriding is on.
                    if (addedCourseNames.Contains(cc.CourseName.ToLower()))
                    {
                        //Every course name should be unique
                        csvReadingArgs.coursesNotAdded++;
                        continue;
                    }

                    // The lookup was built before the loop, so only courses that existed before
                    // this import count as existing here.
                    bool courseExisted = allExistingCourses.ContainsKey(cc.CourseName.ToLower());
                    if (courseExisted && !overrideExistingCourses)
                    {
                        csvReadingArgs.coursesNotAdded++;
                        continue;
                    }

                    // Built before any removal, so a course that fails to build leaves the
                    // existing course of that name in place.
                    Course newCourse = GetNewCourse(cc);
                    if (newCourse == null)
                    {
                        csvReadingArgs.coursesNotAdded++;
                        continue;
                    }

                    if (courseExisted)
                    {
                        this.db.RemoveCourse(allExistingCourses[cc.CourseName.ToLower()]);
                    }
                    this.db.AddCourse(newCourse);
                    // The name is recorded only after a successful add, so a failed build does not
                    // block a later line with the same name.
                    addedCourseNames.Add(cc.CourseName.ToLower());
                    csvReadingArgs.coursesAdded++;
                    //Add this course to the subcategory if there is only one subcategory within this category, otherwise ignore this (self-service thing)
                    foreach (string catName in cc.CategoryNames)
                    {
                        // Names were lowercased in both the lookup and CourseContent; names not
                        // found today are skipped, and unlike the XML path no category is created
                        // here.
                        if (allExistingCategories.ContainsKey(catName))
                        {
                            Category category = allExistingCategories[catName];
                            if (category.SubCategories.Count == 1)
                            {
                                SubCategory subCategory = category.SubCategories.Values[0];
                                subCategory.AddCourseId(newCourse.Id);
                                db.ModifyCategory(category);
                            }
                        }
                    }
                }
                // Index maintenance runs only when at least one course was written.
                if (csvReadingArgs.coursesAdded > 0)
                {
                    db.executeIndexMaintenance();
                }
                progress(null, csvReadingArgs);
            }
            catch (Exception ex)
            {
                Log("HandleCollectedCourses", ex);
                // The handler gets zeroed counts here even though some courses may already have
                // been written before the exception.
                progress(ex, new OcadReadingEventArgs());
            }
        }

        /// <summary>
        /// Resolves each control code against the database. An unknown code that parses as an
        /// integer creates a new control numbered by it, so "45" creates control 45; an unknown
        /// non-numeric code such as "S1" is skipped and sets controlsMissingInCourses, and the
        /// course is still built without it.
        /// </summary>
        private Course GetNewCourse(CourseContent cc)
        {
            try
            {
                Course course = new Course(Database.CurrentCompetitionDay);
                course.Name = cc.CourseName;
                course.Length = cc.CourseLength;
                course.ClimbAmount = cc.CourseClimb;
                foreach (ControlData cd in cc.Controlpoints)
                {
                    Controlpoint cp = this.db.GetControlpoint(cd.controlpoint);
                    if (cp == null)
                    {
                        int controlpointNumber;
                        if (int.TryParse(cd.controlpoint, out controlpointNumber))
                        {
                            Controlpoint newCP = new Controlpoint(cd.controlpoint, controlpointNumber, Database.CurrentCompetitionDay.CompetitionDay);
                            this.db.AddControlpoint(newCP);
                            csvReadingArgs.controlpointsAdded++;
                            course.AddControlpoint(newCP, cd.length, 0, "", 1);
                        }
                        else
                        {
                            csvReadingArgs.controlsMissingInCourses = true;
                            continue;
                        }
                    }
                    else
                    {
                        course.AddControlpoint(cp, cd.length, 0, "", 1);
                    }
                }
                return course;
            }
            catch(Exception ex)
            { 
                Log("GetNewCourse", ex);
                // Null makes HandleCollectedCourses count the course as not added.
                return null;
            }
        }

        #endregion

        #region Reading courses from xml-files

        /// <summary>
        /// Reads the XML in one pass: Control and FinishPoint elements add controls missing from
        /// the database, and each CourseName opens a course block whose CourseVariation elements
        /// each become one course. Controls must therefore appear in the file before the courses
        /// that use them, since courses look them up in the database.
        /// </summary>
        void ReadIofXml()
        {
            XmlTextReader xmlreader = null;
            try
            {
                int coursesAdded = 0;
                int coursesIgnored = 0;
                int controlsAdded = 0;
                int catsAdded = 0;
                bool controlsMissingInCourses = false;

                // Controls of the current variation keyed by their Sequence number, so they can be
                // added to the course in sequence order.
                Dictionary<int, ControlData> variationControls = new Dictionary<int, ControlData>();
                xmlreader = new XmlTextReader(filePath);
                // With no resolver the reader does not fetch external DTDs or entities the file
                // refers to.
                xmlreader.XmlResolver = null;
                while (xmlreader.Read())
                {
                    XmlNodeType nType = xmlreader.NodeType;
                    if (nType == XmlNodeType.Element)
                    {
                        string nName = xmlreader.Name;
                        // Regular controls and finish points are both stored as Controlpoint rows.
                        if (nName == "Control" || nName == "FinishPoint")
                        {
                            Controlpoint control = new Controlpoint(Database.CurrentCompetitionDay);
                            while (xmlreader.Read())
                            {
                                nType = xmlreader.NodeType;
                                if (nType == XmlNodeType.Element)
                                {
                                    nName = xmlreader.Name;
                                    if (nName == "ControlCode" || nName == "FinishPointCode")
                                    {
                                        // Either element supplies the control's code.
                                        control.Controlcode = xmlreader.ReadElementContentAsString().Trim();
                                    }
                                    else if (nName == "UnitCode")
                                    {
                                        int punchCode;
                                        // Integer unit codes are stored in normalized form, so
                                        // "031" becomes punch code "31"; non-integer values are
                                        // ignored.
                                        if (int.TryParse(xmlreader.ReadElementContentAsString().Trim(), out punchCode))
                                        {
                                            control.AddPunchCode(punchCode.ToString());
                                        }
                                    }
                                }
                                else if (nType == XmlNodeType.EndElement)
                                {
                                    if (xmlreader.Name == "Control" || xmlreader.Name == "FinishPoint")
                                    {
                                        // A control whose code is empty is not stored.
                                        if (control.Controlcode != "")
                                        {
                                            // Without any UnitCode the code itself becomes the
                                            // punch code when it is an integer, so code "45" gets
                                            // punch "45"; a non-numeric code such as "F1" without
                                            // a UnitCode is dropped.
                                            if (control.Punchcodes.Count < 1)
                                            {
                                                int punch;
                                                if (!int.TryParse(control.Controlcode, out punch))
                                                {
                                                    break;
                                                }
                                                control.AddPunchCode(punch.ToString());
                                            }
                                            // A control whose code already exists is left
                                            // unchanged and not counted.
                                            if (db.GetControlpoint(control.Controlcode) == null)
                                            {
                                                db.AddControlpoint(control);
                                                controlsAdded++;
                                            }
                                        }
                                        // Leaving at the element's end returns to the outer loop,
                                        // which continues with the next sibling.
                                        break;
                                    }
                                }
                            }
                        }
                        else if (nName == "CourseName")
                        {
                            int variationsCount = 0;
                            // Reading the content moves past the CourseName element, so the loop
                            // below continues with its siblings until the enclosing Course ends.
                            string courseName = xmlreader.ReadElementContentAsString().Trim();
                            List<string> classNames = new List<string>();
                            while (xmlreader.Read())
                            {
                                if (xmlreader.NodeType == XmlNodeType.Element)
                                {
                                    nName = xmlreader.Name;
                                    if (nName == "ClassShortName")
                                    {
                                        // Only class names read before a variation ends are linked
                                        // to that variation's course.
                                        classNames.Add(xmlreader.ReadElementContentAsString().Trim());
                                    }
                                    else if (nName == "CourseVariation")
                                    {
                                        Course course = new Course(Database.CurrentCompetitionDay);
                                        if (variationsCount > 0)
                                        {
                                            // The first variation keeps the plain name and later
                                            // ones get a number, so "A", "A2", "A3"; a Name child
                                            // below replaces this with the course name, a space
                                            // and its own text.
                                            course.Name = courseName + (variationsCount + 1).ToString();
                                        }
                                        else
                                        {
                                            course.Name = courseName;
                                        }
                                        variationsCount++;
                                        //Calculate distance between controls if not explicitly set
                                        int controlNumber = 0, prevControlNumber = 0;
                                        string prevControlCode = "";
                                        double prevDistance = 0;
                                        // Cleared per variation so controls never carry over
                                        // between courses.
                                        variationControls.Clear();
                                        while (xmlreader.Read())
                                        {
                                            if (xmlreader.NodeType == XmlNodeType.Element)
                                            {
                                                if (xmlreader.Name == "Name")
                                                {
                                                    course.Name = courseName + " " + xmlreader.ReadElementContentAsString().Trim();
                                                }
                                                else if (xmlreader.Name == "CourseLength")
                                                {
                                                    double courseLength = GetKM(xmlreader);
                                                    course.Length = courseLength;
                                                }
                                                else if (xmlreader.Name == "CourseClimb")
                                                {
                                                    double climb = GetM(xmlreader);
                                                    course.ClimbAmount = Convert.ToInt32(climb);
                                                }
                                                else if (xmlreader.Name == "Sequence")
                                                {
                                                    controlNumber = xmlreader.ReadElementContentAsInt();
                                                    // prevControlNumber survives the reset at each
                                                    // CourseControl end, so it holds the last Sequence
                                                    // seen when the variation closes.
                                                    prevControlNumber = controlNumber; //just for safety
                                                }
                                                else if (xmlreader.Name == "ControlCode")
                                                {
                                                    prevControlCode = xmlreader.ReadElementContentAsString().Trim();
                                                }
                                                else if (xmlreader.Name == "LegLength")
                                                {
                                                    // Leg lengths are converted to metres, while the
                                                    // course length above is converted to kilometres.
                                                    prevDistance = GetM(xmlreader);
                                                }
                                                else if (xmlreader.Name == "FinishPointCode")
                                                {
                                                    prevControlCode = xmlreader.ReadElementContentAsString().Trim();
                                                }
                                                else if (xmlreader.Name == "DistanceToFinish")
                                                {
                                                    prevDistance = GetM(xmlreader);
                                                }
                                            }
                                            else if (xmlreader.NodeType == XmlNodeType.EndElement)
                                            {
                                                if (xmlreader.Name == "CourseControl")
                                                {
                                                    // Each finished CourseControl is stored under its
                                                    // Sequence number; a control unknown to the database
                                                    // or without a positive Sequence only sets the flag,
                                                    // which leaves a gap in the numbering. A repeated
                                                    // Sequence within one variation makes Add throw, and
                                                    // the outer catch then reports the whole import as
                                                    // failed.
                                                    Controlpoint cSt = db.GetControlpoint(prevControlCode);
                                                    if (cSt != null && controlNumber > 0)
                                                    {
                                                        variationControls.Add(controlNumber, new ControlData(cSt, prevDistance));
                                                    }
                                                    else
                                                    {
                                                        controlsMissingInCourses = true;
                                                    }
                                                    // Reset so the next CourseControl starts without
                                                    // values from this one.
                                                    controlNumber = 0;
                                                    prevDistance = 0;
                                                    prevControlCode = "";
                                                }
                                                else if (xmlreader.Name == "CourseVariation")
                                                {
                                                    if (prevControlCode != "")
                                                    {
                                                        //Somewhat hacky to handle case when there is no 'CourseControl' node in an IOF3.0 course XML,
                                                        //which is the case in current OCAD course exports.
                                                        Controlpoint controlSt = db.GetControlpoint(prevControlCode);
                                                        // A leftover code, usually a FinishPointCode, is
                                                        // placed one after the last Sequence, so after
                                                        // controls 1 to 12 it becomes entry 13; with no
                                                        // Sequence seen it only sets the flag.
                                                        if (controlSt != null && prevControlNumber > 0)
                                                        {
                                                            variationControls.Add(prevControlNumber + 1, new ControlData(controlSt, prevDistance));
                                                        }
                                                        else
                                                        {
                                                            controlsMissingInCourses = true;
                                                        }
                                                        prevControlCode = "";
                                                        prevDistance = 0;
                                                    }
                                                    // Looked up by the variation's final name, so "A2"
                                                    // is compared, not "A".
                                                    Course existingCourse = db.GetCourse(course.Name);
                                                    if (existingCourse != null && !overrideExistingCourses)
                                                    {
                                                        coursesIgnored++;
                                                        // This break and the ones below leave only the
                                                        // variation loop; the course loop keeps reading, so
                                                        // later variations of the same course are still
                                                        // processed.
                                                        break;
                                                    }
                                                    bool ok = true;
                                                    // Walks sequence numbers 1 to Count; any gap, such
                                                    // as keys 1, 2 and 4, fails at 3 and rejects the
                                                    // whole variation.
                                                    for (int i = 1; i <= variationControls.Count; i++)
                                                    {
                                                        ControlData cd;
                                                        if (variationControls.TryGetValue(i, out cd))
                                                        {
                                                            course.AddControlpoint(cd.cp, cd.length, 0, "", 1);
                                                        }
                                                        else
                                                        {
                                                            ok = false;
                                                            break;
                                                        }
                                                    }
                                                    if (prevControlCode != "")
                                                    {
                                                        Controlpoint controlFin = db.GetControlpoint(prevControlCode);
                                                        if (controlFin != null)
                                                        {
                                                            course.AddControlpoint(controlFin, prevDistance, 0, "", 1);
                                                        }
                                                        else
                                                        {
                                                            ok = false;
                                                        }
                                                    }
                                                    if (ok)
                                                    {
                                                        try
                                                        {
                                                            // The old course is removed only after the new one
                                                            // has passed the sequence check.
                                                            if (existingCourse != null)
                                                            {
                                                                db.RemoveCourse(existingCourse);
                                                            }
                                                            db.AddCourse(course);
                                                            //Add this course to the subcategory if there is only one subcategory within this category, otherwise ignore this (self-service thing)
                                                            try
                                                            {
                                                                // Each class is linked through a sole subcategory
                                                                // when it exists, or created as a new category with
                                                                // one subcategory carrying this course.
                                                                foreach (string catName in classNames)
                                                                {
                                                                    Category category = db.GetCategoryByNameOfCurrentDay(catName);
                                                                    if (category != null)
                                                                    {
                                                                        if (category.SubCategories.Count == 1)
                                                                        {
                                                                            category.SubCategories.Values[0].AddCourseId(course.Id);
                                                                            db.ModifyCategory(category);
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        category = new Category(Database.CurrentCompetitionDay);
                                                                        category.Name = catName;
                                                                        // Extra age, gender and license data is applied only
                                                                        // when the static table has an entry under the
                                                                        // upper-cased class name.
                                                                        if (CategoryGrid.additionalCategoryData != null && CategoryGrid.additionalCategoryData.ContainsKey(catName.ToUpper()))
                                                                        {
                                                                            ObriRio.PreRaceClient.Grids.AdditionalCategoryData addCatData = (ObriRio.PreRaceClient.Grids.AdditionalCategoryData)CategoryGrid.additionalCategoryData[catName.ToUpper()];
                                                                            category.AgeMax = addCatData.MaxAge;
                                                                            category.AgeMin = addCatData.MinAge;
                                                                            category.Gender = addCatData.Sex;
                                                                            category.CorrespondingLicregName = addCatData.LicenseCategory;
                                                                        }
                                                                        // The order number starts at the count of today's
                                                                        // categories and steps upward until
                                                                        // GetCategoriesBySql returns null for that
                                                                        // ORDERNUMBER; with three categories it tries 3,
                                                                        // then 4 and so on. With no categories today it
                                                                        // stays 1.
                                                                        Category[] maxOrderNumber = db.GetCategoriesOfCurrentDay();
                                                                        int newOrderNumber = 1;
                                                                        if (maxOrderNumber != null && maxOrderNumber.Length > 0)
                                                                        {
                                                                            newOrderNumber = maxOrderNumber.Length;
                                                                            while (true)
                                                                            {
                                                                                string sql = string.Format("SELECT * FROM CATEGORY WHERE ORDERNUMBER = {0} AND COMPETITION_ID = {1}", newOrderNumber, Database.CurrentCompetitionDay.CompetitionDay);
                                                                                Category[] con = db.GetCategoriesBySql(sql);
                                                                                if (con == null)
                                                                                {
                                                                                    break;
                                                                                }
                                                                                newOrderNumber++;
                                                                            }
                                                                        }
                                                                        category.OrderNumber = newOrderNumber;
                                                                        SubCategory subCat = new SubCategory();
                                                                        subCat.OrderNumber = 1;
                                                                        // The new subcategory starts at the competition's
                                                                        // start time.
                                                                        subCat.FirstStartTime = db.GetCompetition().StartTime;
                                                                        subCat.AddCourseId(course.Id);
                                                                        // category.Id is read only after AddCategory has
                                                                        // run, and the subcategory is stored last.
                                                                        db.AddCategory(category);
                                                                        subCat.CategoryId = category.Id;
                                                                        db.AddSubCategory(category, subCat);
                                                                        catsAdded++;
                                                                    }
                                                                }
                                                            }
                                                            catch
                                                            {
                                                                //Just to be safe
                                                            }
                                                            // Failures while linking or creating categories are
                                                            // swallowed by the inner catch, so the course still
                                                            // counts as added.
                                                            coursesAdded++;
                                                            break;
                                                        }
                                                        catch
                                                        {
                                                            // A failure while removing the old course or adding
                                                            // the new one counts the variation as ignored.
                                                            coursesIgnored++;
                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        coursesIgnored++;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (xmlreader.NodeType == XmlNodeType.EndElement)
                                {
                                    nName = xmlreader.Name;
                                    // The end of Course closes the block; the next CourseName
                                    // starts with fresh class names and variation count.
                                    if (nName == "Course")
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                // Unlike the CSV path, index maintenance below runs even when nothing was added.
                xmlreader.Close();
                //Maintain indexes after importing to make sure they are not backward
                db.executeIndexMaintenance();
                progress(null, new OcadReadingEventArgs(coursesAdded, coursesIgnored, controlsAdded, catsAdded, controlsMissingInCourses));
            }
            catch (Exception ex)
            {
                // The exception may arise before the reader exists, hence the null check.
                if (xmlreader != null)
                {
                    xmlreader.Close();
                }
                // Counts are zeroed here even though controls, courses or categories may already
                // have been written.
                progress(ex,new OcadReadingEventArgs(0, 0, 0, 0, false));
            }
        }

        /// <summary>
        /// Returns kilometres, scaling by the first attribute whatever its name: "m" divides by
        /// 1000 and "ft" by 1000/0.3048, so 3280.84 ft gives 1.0 km. No attribute means metres, and
        /// any other first attribute leaves the value as kilometres. Any failure returns 0.
        /// </summary>
        double GetKM(XmlTextReader reader)
        {
            try
            {
                double f = 1;
                if (reader.MoveToFirstAttribute())
                {
                    string str = reader.Value;
                    if (str == "m")
                    {
                        f = 1000;
                    }
                    if (str == "ft")
                    {
                        f = 1000 / 0.3048;
                    }
                }
                else
                {
                    f = 1000;
                }
                // Moving back from the attribute is needed because ReadElementContentAsDouble must
                // start on the element node.
                reader.MoveToElement();
                return reader.ReadElementContentAsDouble() / f;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns metres from the "unit" attribute: "km" multiplies by 1000 and "ft" divides by
        /// 3.2808, so 328.08 ft gives 100 m. An unknown unit returns 0 without reading the content,
        /// a missing attribute means metres, and any failure returns 0.
        /// </summary>
        double GetM(XmlTextReader reader)
        {
            try
            {
                if (reader.MoveToAttribute("unit"))
                {
                    string unit = reader.Value;
                    reader.MoveToElement();
                    if (unit == "m")
                    {
                        return reader.ReadElementContentAsDouble();
                    }
                    if (unit == "km")
                    {
                        return reader.ReadElementContentAsDouble() * 1000;
                    }
                    if (unit == "ft")
                    {
                        return reader.ReadElementContentAsDouble() / 3.2808;
                    }
                    return 0;
                }
                else
                {
                    reader.MoveToElement();
                    return reader.ReadElementContentAsDouble();
                }
            }
            catch
            {
                return 0;
            }
        }
    
        #endregion

    }
}
