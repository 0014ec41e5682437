/*
 * Imports course-setting data from an IOF XML 3.0 file on a background task and stores it through
 * IDatabase. The RaceCourseData element is read in passes whose order matters. First, classes are
 * grouped by course family. Then controls are stored, and courses are built and checked against
 * those stored controls. Finally, classes are linked to the stored courses, and categories are
 * created where none exist. Counts and flags build up in a per-call IofResult, which the done
 * callback receives whether the import succeeds or throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObriRio.DataAccessLayer;
using ObriRio.PreRaceClient.Engines.Interfaces;
using System.Xml.Linq;

namespace ObriRio.PreRaceClient.Engines
{
    public class IofReader
    {
        /// <summary>
        /// Recreated at the start of every ReadFileAsync call; the helpers increment its counters
        /// and set its flags, so it only describes one import run.
        /// </summary>
        private IofResult _result;
        private IofReaderSettings _settings;
        private IDatabase _db;
        private ICategoryAdditionalDataProvider _categoryDataProvider;

        /// <summary>
        /// Every element lookup is prefixed with this namespace, so elements in any other namespace
        /// are not matched and read as missing.
        /// </summary>
        private readonly XNamespace _ns = "http://www.orienteering.org/datastandard/3.0";

        public IofReader(IDatabase db, ICategoryAdditionalDataProvider categoryDataProvider, IofReaderSettings settings)
        {
            _db = db;
            _categoryDataProvider = categoryDataProvider;
            _settings = settings;
        }

        /// <summary>
        /// The callback runs inside the started task after either a complete import or a caught
        /// exception, and receives the IofResult built for this call.
        /// </summary>
        public Task ReadFileAsync(string filePath, Action<IofResult> done)
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    _result = new IofResult();

                    // If the root has no RaceCourseData child, courseData is null and the next
                    // call throws, which the catch below turns into a failed result.
                    XElement courseData = XElement.Load(filePath).Element(_ns + "RaceCourseData");

                    var categoryCourseAssignments = courseData.Elements(_ns + "ClassCourseAssignment");
                    // First pass: maps each course family to its class names, or gives null when
                    // no assignment names both, so course names can be prefixed before courses are
                    // stored.
                    IDictionary<string, List<string>> courseFamilies = ReadClassCourseAssignments(categoryCourseAssignments);

                    var controls = courseData.Elements(_ns + "Control");
                    // Controls must be stored before courses, because each course control is
                    // resolved by its code through the database.
                    ReadControls(controls);

                    var courses = courseData.Elements(_ns + "Course");
                    // Courses must be stored before the second assignment pass, which fetches them
                    // back by their possibly prefixed names.
                    var courseData2 = ReadCourses(courses, courseFamilies);

                    // Second pass over the same assignment elements, this time linking classes to
                    // the stored courses.
                    var categoryAssignments = courseData.Elements(_ns + "ClassCourseAssignment");
                    ReadCategoryAssignments(categoryAssignments, courseData2);
                }
                catch (Exception e)
                {
                    // Nothing already written to the database is undone; the counters show how far
                    // the import got.
                    _result.Fail = true;
                    _result.Exception = e;
                }

                done(_result);
            });
        }

        /// <summary>
        /// Groups class names by course family in file order. Example: (H21, A), (D21, A), (H35, B)
        /// gives A -&gt; [H21, D21] and B -&gt; [H35]. Assignments missing either value are
        /// skipped, and a class repeated in a family is listed twice. Returns null when nothing was
        /// grouped.
        /// </summary>
        private IDictionary<string, List<string>> ReadClassCourseAssignments(IEnumerable<XElement> assignments)
        {
            Dictionary<string, List<string>> courseFamilies = new Dictionary<string, List<string>>();

            foreach (var assignment in assignments)
            {
                string categoryName = ChildElementValueAsString(assignment, _ns + "ClassName");
                string courseFamily = ChildElementValueAsString(assignment, _ns + "CourseFamily");

                if (!string.IsNullOrWhiteSpace(categoryName) && !string.IsNullOrWhiteSpace(courseFamily))
                {
                    if (courseFamilies.ContainsKey(courseFamily))
                    {
                        courseFamilies[courseFamily].Add(categoryName);
                    }
                    else
                    {
                        courseFamilies.Add(courseFamily, new List<string>() { categoryName });
                    }
                }
            }

            if (courseFamilies.Any())
            {
                return courseFamilies;
            }

            return null;
        }

        private void ReadControls(IEnumerable<XElement> controlList)
        {
            foreach (var control in controlList)
            {
                var eleControlId = control.Element(_ns + "Id");
                if (eleControlId != null)
                {
                    var controlPoint = new Controlpoint(Database.CurrentCompetitionDay);
                    controlPoint.Controlcode = eleControlId.Value.Trim();
                    // Each PunchingUnitId becomes a punch code. With none, the control code itself
                    // is used, so Id 31 without units gets punch code 31.
                    var punchingUnits = control.Elements(_ns + "PunchingUnitId");
                    if (punchingUnits != null && punchingUnits.Any())
                    {
                        foreach (var unit in punchingUnits)
                        {
                            string punchCodeValue = unit.Value.Trim();
                            AddPunchCodeToControl(controlPoint, punchCodeValue);
                        }
                    }
                    else
                    {
                        AddPunchCodeToControl(controlPoint, controlPoint.Controlcode);
                    }

                    // Only codes not yet in the database are added. An existing control, or a
                    // later element with the same Id, keeps its stored punch codes and is not
                    // counted.
                    if (_db.GetControlpoint(controlPoint.Controlcode) == null)
                    {
                        _db.AddControlpoint(controlPoint);
                        _result.ControlpointsAdded++;
                    }
                }
            }
        }

        /// <summary>
        /// Numeric values are reparsed, so 031 is stored as 31. Any non-numeric value becomes punch
        /// code 0, added at most once per control, and sets the result's zero-value flag.
        /// </summary>
        private void AddPunchCodeToControl(Controlpoint controlPoint, string punchCodeValue)
        {
            // Some controls (i.e. arrival control) are programmed with punchcode value 0
            int punchCode;
            if (int.TryParse(punchCodeValue, out punchCode))
            {
                controlPoint.AddPunchCode(punchCode.ToString());
            }
            else
            {
                if (!controlPoint.Punchcodes.Contains(0))
                {
                    controlPoint.Punchcodes.Add(0);
                    _result.ZeroValuePunchCodesAdded = true;
                }
            }
        }

        /// <summary>
        /// Builds and stores each course. Returns each stored course's start number and, per course
        /// family, the names its courses were given.
        /// </summary>
        private CourseData ReadCourses(IEnumerable<XElement> courseList, IDictionary<string, List<string>> courseFamilies)
        {
            var courseStarts = new Dictionary<string, int>();
            var courseFamilyCourses = new Dictionary<string, List<string>>();

            foreach (var courseElem in courseList)
            {
                var course = new Course(Database.CurrentCompetitionDay);

                course.Name = ChildElementValueAsString(courseElem, _ns + "Name");

                int start;

                if (courseFamilies != null)
                {
                    var courseFamily = ChildElementValueAsString(courseElem, _ns + "CourseFamily");
                    if (courseFamilies.ContainsKey(courseFamily))
                    {
                        // Courses in a family take the joined class names as a prefix: family A
                        // with classes H21 and D21 turns course 1 into H21-D21-1. The name is
                        // recorded for the family even if the course is later rejected; the
                        // assignment pass then finds no such course and skips it.
                        var categoryNames = string.Join("-", courseFamilies[courseFamily]);

                        course.Name = categoryNames + "-" + course.Name;

                        if (courseFamilyCourses.ContainsKey(courseFamily))
                        {
                            courseFamilyCourses[courseFamily].Add(course.Name);
                        }
                        else
                        {
                            courseFamilyCourses.Add(courseFamily, new List<string>() { course.Name });
                        }
                    }
                }

                // Reached only by a course with no name and no family prefix.
                if (string.IsNullOrWhiteSpace(course.Name))
                {
                    _result.CoursesNotAdded++;
                    continue;
                }

                course.ClimbAmount = ChildElementValueAsInt(courseElem, _ns + "Climb");
                course.Length = ChildElementValueAsDouble(courseElem, _ns + "Length");

                // "Length" is read in meters, we want "Length" in kilometers
                if (course.Length > 0)
                {
                    // Example: 4500 becomes 4.5; a missing or unparsable length stays 0.
                    course.Length /= 1000;
                }

                // Controls are resolved before the database check, so a course with an
                // unresolvable control is never stored, even when overriding.
                if (ReadControlpointsToCourse(courseElem, course, out start))
                {
                    Course existingCourse = _db.GetCourse(course.Name);

                    if (existingCourse != null)
                    {
                        // With overriding on, the stored course is replaced. Otherwise it is kept,
                        // this one is counted as not added, and no start number entry is recorded
                        // for it.
                        if (_settings.OverrideExistingCourses)
                        {
                            _db.RemoveCourse(existingCourse);
                            AddNewCourse(courseElem, course);
                            courseStarts.Add(course.Name, start);
                        }
                        else
                        {
                            _result.CoursesNotAdded++;
                        }
                    }
                    else
                    {
                        AddNewCourse(courseElem, course);
                        courseStarts.Add(course.Name, start);
                    }
                }
                else
                {
                    _result.CoursesNotAdded++;
                }
            }

            // CourseFamilyCourses is null rather than empty when no course matched a family, and
            // the assignment pass checks for that.
            return new CourseData()
            {
                CourseStart = courseStarts,
                CourseFamilyCourses = courseFamilyCourses.Any() ? courseFamilyCourses : null
            };
        }

        /// <summary>
        /// Read the course controls and add the controls to course if all the controls exist in database.
        /// </summary>
        /// <param name="courseElement">The course element from the xml file.</param>
        /// <param name="course">The course where controls are added.</param>        
        /// <returns>
        /// <c>true</c> if all controls are found in database and all were added to the course. Othervice <c>false</c>
        /// </returns>
        private bool ReadControlpointsToCourse(XElement courseElement, Course course, out int start)
        {
            start = 1;

            // Every CourseControl whose type is not exactly Start is added in file order,
            // including those with no type attribute. The first blank or unknown control code
            // stops the read, and the caller then discards the partly filled course.
            foreach (var courseControl in courseElement.Elements(_ns + "CourseControl").Where(e => ElementAttributeValueAsString(e, "type") != "Start"))
            {
                string controlCode = ChildElementValueAsString(courseControl, _ns + "Control");

                if (string.IsNullOrWhiteSpace(controlCode))
                {
                    return false;
                }

                Controlpoint controlpoint = _db.GetControlpoint(controlCode);

                if (controlpoint == null)
                {
                    _result.ControlsMissingInCourses = true;
                    return false;
                }

                // A missing or unparsable LegLength gives 0.
                double legLength = ChildElementValueAsDouble(courseControl, _ns + "LegLength");

                course.AddControlpoint(controlpoint, legLength, 0, "", 1);
            }

            // Only the first Start control counts, and its code is reduced to its digits. S3 gives
            // 3 and S12 gives 12, while a code with no digits, such as S, leaves start at 1.
            var startElement = courseElement.Elements(_ns + "CourseControl").FirstOrDefault(e => ElementAttributeValueAsString(e, "type") == "Start");

            if (startElement != null)
            {
                var controlCode = ChildElementValueAsString(startElement, _ns + "Control");

                string chars = "";
                foreach (var c in controlCode)
                {
                    if (char.IsNumber(c))
                    {
                        chars += c;
                    }
                }

                if (!int.TryParse(chars, out start))
                {
                    start = 1;
                }
            }

            return true;
        }
        
        /// <summary>
        /// An assignment with a course family is resolved only through that family's course names,
        /// even if it also names a course; one without a family uses its CourseName. Example: H21
        /// in family A is linked to every course stored as H21-D21-1, H21-D21-2 and so on.
        /// </summary>
        private void ReadCategoryAssignments(IEnumerable<XElement> categoryAssignments, CourseData courseData)
        {
            foreach (var assignment in categoryAssignments)
            {
                string categoryName = ChildElementValueAsString(assignment, _ns + "ClassName");
                string courseName = ChildElementValueAsString(assignment, _ns + "CourseName");

                string courseFamily = ChildElementValueAsString(assignment, _ns + "CourseFamily");

                if (!string.IsNullOrWhiteSpace(categoryName) && !string.IsNullOrWhiteSpace(courseFamily))
                {
                    if (courseData.CourseFamilyCourses != null && courseData.CourseFamilyCourses.ContainsKey(courseFamily))
                    {
                        foreach (string courseFamilyCourseName in courseData.CourseFamilyCourses[courseFamily])
                        {
                            HandleCategoryAssignment(courseFamilyCourseName, categoryName, courseData);
                        }
                    }
                }
                else if (!string.IsNullOrWhiteSpace(categoryName) && !string.IsNullOrWhiteSpace(courseName))
                {
                    HandleCategoryAssignment(courseName, categoryName, courseData);
                }
            }
        }

        /// <summary>
        /// Courses not in the database are skipped silently. The start number comes from this run's
        /// course starts, so a course kept from before without overriding gets 1.
        /// </summary>
        private void HandleCategoryAssignment(string courseName, string categoryName, CourseData courseData)
        {
            Course course = _db.GetCourse(courseName);

            if (course == null)
            {
                return;
            }

            Category category = _db.GetCategoryByNameOfCurrentDay(categoryName);

            int start = 1;

            if (courseData.CourseStart.ContainsKey(courseName))
            {
                start = courseData.CourseStart[courseName];
            }

            if (category == null)
            {
                AddNewCategory(categoryName, course, start);
                return;
            }

            // An existing category changes only when it has exactly one subcategory: its start
            // number is overwritten and the course id is added. Categories with no subcategories
            // or several are left untouched.
            if (category.SubCategories.Count == 1)
            {
                category.SubCategories.Values[0].StartNumber = start;
                category.SubCategories.Values[0].AddCourseId(course.Id);
                _db.ModifyCategory(category);
            }
        }

        /// <summary>
        /// Returns the trimmed attribute value, or null when the attribute is absent.
        /// </summary>
        private string ElementAttributeValueAsString(XElement element, string attributeName)
        {
            var attribute = element.Attribute(attributeName);
            return attribute != null ? attribute.Value.Trim() : null;
        }

        /// <summary>
        /// Returns the trimmed text of the first matching child, or null when there is none.
        /// </summary>
        private string ChildElementValueAsString(XElement element, XName elementName)
        {
            var ele = element.Element(elementName);
            return ele == null ? null : ele.Value.Trim();
        }

        /// <summary>
        /// Missing, blank or non-integer text gives 0, so 12.5 yields 0.
        /// </summary>
        private int ChildElementValueAsInt(XElement element, XName elementName)
        {
            string strValue = ChildElementValueAsString(element, elementName);

            int intValue;

            if (!string.IsNullOrWhiteSpace(strValue) && int.TryParse(strValue, out intValue))
            {
                return intValue;
            }

            return 0;
        }

        /// <summary>
        /// Parses with the current culture's number format; missing, blank or unparsable text gives
        /// 0.
        /// </summary>
        private double ChildElementValueAsDouble(XElement element, XName elementName)
        {
            string strValue = ChildElementValueAsString(element, elementName);

            double doubleValue;

            if (!string.IsNullOrWhiteSpace(strValue) && double.TryParse(strValue, out doubleValue))
            {
                return doubleValue;
            }

            return 0;
        }

        private void AddNewCourse(XElement courseElement, Course course)
        {
            _db.AddCourse(course);
            _result.CoursesAdded++;
        }

        /// <summary>
        /// The additional data provider runs before the order number is set, so the order number is
        /// replaced whenever categories already exist. Example: existing order numbers 1, 2 and 5
        /// give the new category 6.
        /// </summary>
        private void AddNewCategory(string categoryName, Course course, int startNumber)
        {
            Category category = new Category(Database.CurrentCompetitionDay);

            category.Name = categoryName;
            _categoryDataProvider.SetCategoryAdditionalData(category);
            Category[] categories = _db.GetCategoriesOfCurrentDay();
            if (categories != null && categories.Length > 0)
            {
                category.OrderNumber = categories.Max(x => x.OrderNumber) + 1;
            }

            SubCategory subCategory = new SubCategory();
            subCategory.StartNumber = startNumber;
            subCategory.OrderNumber = 1;
            subCategory.FirstStartTime = _db.GetCompetition().StartTime;
            subCategory.AddCourseId(course.Id);

            // The category is stored first, and CategoryId is read only afterwards, so it takes
            // the Id the category has once stored.
            _db.AddCategory(category);
            subCategory.CategoryId = category.Id;
            _db.AddSubCategory(category, subCategory);

            _result.CategoriesAdded++;
        }

        /// <summary>
        /// Carries results from the course pass to the assignment pass. CourseStart maps names of
        /// courses stored in this run to start numbers. CourseFamilyCourses maps each family to its
        /// prefixed course names, or is null.
        /// </summary>
        private class CourseData
        {
            public Dictionary<string, int> CourseStart { get; set; } 
            public Dictionary<string, List<string>> CourseFamilyCourses { get; set; }
        }
    }
}
