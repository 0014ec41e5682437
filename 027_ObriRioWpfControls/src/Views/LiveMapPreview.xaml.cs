/*
 * Shows a map image with course lines drawn over it, read from a course-data file in either the
 * 3.0 layout (the root has an iofVersion attribute, parsed with LINQ to XML) or an older layout
 * (streamed with XmlTextReader). SetData must supply the paths, DPI and error observer before the
 * control loads. When the control loads, the image is shown at its pixel size. When the image
 * element loads, a background task parses courses and control points, converts map positions to
 * pixels and links each course to its points, then posts the drawing back to the dispatcher.
 * Failures go to the observer.
 */
using ObriRio.GeometryDrawing;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using System.Globalization;
using System.Windows.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Xml;
using ObriRio.WpfControls.Views;

namespace ObriRio.WpfControls.Views
{
    /// <summary>
    /// Interaction logic for LiveMapPreview.xaml
    /// </summary>
    public partial class LiveMapPreview : UserControl
    {
        /// <summary>
        /// Draws onto mapCanvas, the overlay canvas that sits over the image in the same grid.
        /// </summary>
        GeometryDrawing.GeometryDrawer _coursesDrawer;
        /// <summary>
        /// Namespace for every element looked up in the 3.0 layout; the Element and Elements calls
        /// do not find elements outside it.
        /// </summary>
        XNamespace _ns = (XNamespace)"http://www.orienteering.org/datastandard/3.0";
        string _mapPath;
        string _iofXmlPath;
        /// <summary>
        /// Pixels per inch of the map image; map positions are divided by 25.4 to turn millimetres
        /// into inches, then multiplied by this to give pixels.
        /// </summary>
        float _imageDpi;
        IErrorObserver _errorObserver;
        /// <summary>
        /// Map top-left corner taken from MapPositionTopLeft in the 3.0 layout; it keeps its prior
        /// value (0 at first) when the file gives none.
        /// </summary>
        double _mapPositionTopLeftX;
        double _mapPositionTopLeftY;

        public LiveMapPreview()
        {
            InitializeComponent();
            _coursesDrawer = new GeometryDrawing.GeometryDrawer(mapCanvas);
        }

        /// <summary>
        /// Only stores the values and loads nothing, so it must run before the control and its
        /// image raise Loaded, which read these fields.
        /// </summary>
        public void SetData(string mapPath, string iofXmlPath, float imageDpi, IErrorObserver errorObserver)
        {
            _mapPath = mapPath;
            _iofXmlPath = iofXmlPath;
            _imageDpi = imageDpi;
            _errorObserver = errorObserver;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // If either file is missing, loading stops: no image is shown and only
                // FileNotFound is reported.
                if (!File.Exists(_mapPath) || !File.Exists(_iofXmlPath))
                {
                    _errorObserver.FileNotFound();
                    return;
                }

                mapImage.Source = new BitmapImage(new Uri(_mapPath));
                // Reads the file's pixel width and height so the Image element is sized in pixels,
                // rather than taking BitmapImage's size, which depends on the file's DPI.
                System.Drawing.Image image = System.Drawing.Image.FromFile(_mapPath);
                mapImage.Width = image.Width;
                mapImage.Height = image.Height;
            }
            catch (Exception exception)
            {
                _errorObserver.Exception(exception);
            }
        }

        private void mapImage_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Parsing and resolving run on a thread-pool task. The catch inside the task
                // reports parse and resolve failures on that worker thread; the outer catch only
                // sees failures to start the task.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        List<Controlpoint> controlpoints;
                        List<Course> courses;
                        // When Read returns false, nothing is drawn and no error is reported.
                        if (Read(out courses, out controlpoints, _imageDpi))
                        {
                            // Resolve runs before drawing. A code that matches no point, or more
                            // than one, throws from Single and lands in the catch below, so
                            // nothing is drawn.
                            courses.ForEach(c => c.Resolve(controlpoints));
                            // Canvas elements belong to the UI thread, so drawing is posted to the
                            // dispatcher at Background priority, and mapImage.ActualWidth is read
                            // there on the UI thread.
                            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                            {
                                _coursesDrawer.DrawCoursesToCanvas(courses, mapImage.ActualWidth);
                            }));
                        }
                    }
                    catch (Exception exception)
                    {
                        _errorObserver.Exception(exception);
                    }
                });
            }
            catch (Exception exception)
            {
                _errorObserver.Exception(exception);
            }
        }

        /// <summary>
        /// Fills the course and point lists from _iofXmlPath and returns false if parsing failed;
        /// an exception from XElement.Load itself is not caught here and reaches the caller. A root
        /// iofVersion attribute selects the 3.0 reader; otherwise the file is read again as a
        /// stream, element by element.
        /// </summary>
        private bool Read(out List<Course> courses, out List<Controlpoint> controlpoints, float imageDpi)
        {
            bool ok = true;
            courses = new List<Course>();
            controlpoints = new List<Controlpoint>();

            Dictionary<string, Controlpoint> controlDict = new Dictionary<string, Controlpoint>();

            XElement doc = XElement.Load(_iofXmlPath);
            if (doc.Attribute("iofVersion") != null)
            {
                ok = ReadIof300(doc, courses, controlDict);
                // The 3.0 reader keys points by code in a dictionary, but Resolve takes a list, so
                // the values are copied out.
                controlpoints = new List<Controlpoint>(controlDict.Values.ToList());
            }
            else
            {
                try
                {
                    // map and cpoint tell which parent a MapPosition sits in. Inside Map it sets
                    // the origin; inside StartPoint, Control or FinishPoint it sets the point's
                    // position.
                    bool map = false, cpoint = false;
                    double minX = 0;
                    double minY = 0;
                    double x = 0;
                    double y = 0;
                    string controlCode = "";
                    using (XmlTextReader reader = new XmlTextReader(_iofXmlPath))
                    {
                        // A null resolver stops the reader from fetching external resources such
                        // as a referenced DTD.
                        reader.XmlResolver = null;
                        Course course = null;
                        while (reader.Read())
                        {
                            var elmName = reader.Name;
                            if (reader.NodeType == XmlNodeType.Element)
                            {
                                switch (elmName)
                                {
                                    case "Map":
                                        map = true;
                                        break;
                                    case "StartPoint":
                                    case "Control":
                                    case "FinishPoint":
                                        cpoint = true;
                                        break;
                                    case "ControlCode":
                                    case "StartPointCode":
                                    case "FinishPointCode":
                                        // One variable holds codes for both point definitions and
                                        // course entries, so the last code read before a point's
                                        // end tag becomes that point's name.
                                        controlCode = reader.ReadElementContentAsString().Trim();
                                        if (elmName.Equals("StartPointCode") && course != null)
                                        {
                                            course.StartPointCode = controlCode;
                                        }
                                        else if (elmName.Equals("FinishPointCode") && course != null)
                                        {
                                            course.FinishPointCode = controlCode;
                                        }
                                        else if (elmName.Equals("ControlCode") && course != null)
                                        {
                                            course.Controlcodes.Add(controlCode);
                                        }
                                        break;
                                    case "MapPosition":
                                        if (map)
                                        {
                                            minX = Convert.ToDouble(reader["x"], new CultureInfo("en-US"));
                                            minY = Convert.ToDouble(reader["y"], new CultureInfo("en-US"));
                                        }
                                        if (cpoint)
                                        {
                                            var x1 = Convert.ToDouble(reader["x"], new CultureInfo("en-US"));
                                            var y1 = Convert.ToDouble(reader["y"], new CultureInfo("en-US"));
                                            // Example at 300 dpi with origin (10, 200): a point at
                                            // (35.4, 149.2) gives x = 25.4*300/25.4 = 300 and y =
                                            // (200-149.2)*300/25.4 = 600. y is the origin minus
                                            // the value, so a larger map y moves the point up the
                                            // screen.
                                            x = (x1 - minX) * imageDpi / 25.4;
                                            y = (minY - y1) * imageDpi / 25.4;
                                        }
                                        break;
                                    case "Course":
                                        course = new Course();
                                        break;
                                    case "CourseName":
                                        if (course != null)
                                        {
                                            course.Name = reader.ReadElementContentAsString().Trim();
                                        }
                                        break;
                                }
                            }
                            else if (reader.NodeType == XmlNodeType.EndElement)
                            {
                                switch (elmName)
                                {
                                    case "Map":
                                        map = false;
                                        break;
                                    case "StartPoint":
                                    case "Control":
                                    case "FinishPoint":
                                        cpoint = false;
                                        // A point is added at each end tag using the latest code
                                        // and position, so a point without its own MapPosition
                                        // gets the previous point's position.
                                        controlpoints.Add(new Controlpoint()
                                        {
                                            Name = controlCode,
                                            Center = new Point(x, y)
                                        });
                                        break;
                                    case "Course":
                                        // A Course is kept only once its end tag is reached.
                                        if (courses != null && course != null)
                                        {
                                            courses.Add(course);
                                        }
                                        break;
                                }
                            }

                        }

                    }
                }
                catch (Exception)
                {
                    // Any parse failure makes ok false and the caller draws nothing, even though
                    // some courses may already be in the lists.
                    ok = false;
                }
            }

            return ok;
        }

        /// <summary>
        /// Returns false instead of throwing; for example, a file with neither a root Map nor a
        /// RaceCourseData element fails on the null element. ReadMap must run before
        /// ReadControlpoints, whose positions subtract the top-left it sets. Points must be read
        /// before courses, which look up their codes in the dictionary.
        /// </summary>
        private bool ReadIof300(XElement root, List<Course> courses, Dictionary<string, Controlpoint> controlpoints)
        {
            bool success = true;
            try
            {
                XElement mapPositionElement = root.Element(_ns + "Map");
                XElement raceCourseDataElement = root.Element(_ns + "RaceCourseData");

                if (mapPositionElement == null)
                {
                    mapPositionElement = raceCourseDataElement.Element(_ns + "Map");
                }

                ReadMap(mapPositionElement);
                ReadControlpoints(raceCourseDataElement, controlpoints);
                ReadCourses(raceCourseDataElement, courses, controlpoints);
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// A missing Map or MapPositionTopLeft leaves the top-left fields unchanged.
        /// </summary>
        private void ReadMap(XElement mapElement)
        {
            if (mapElement != null)
            {
                XElement mapPositionTopLeft = mapElement.Element(_ns + "MapPositionTopLeft");
                if (mapPositionTopLeft != null)
                {
                    _mapPositionTopLeftX = ElementAttributeValueAsDouble(mapPositionTopLeft, "x");
                    _mapPositionTopLeftY = ElementAttributeValueAsDouble(mapPositionTopLeft, "y");
                }
            }
        }

        /// <summary>
        /// Adds each control that has a non-blank Id and a MapPosition, keyed by Id. A repeated Id
        /// makes Dictionary.Add throw, which ReadIof300 turns into a false result.
        /// </summary>
        private void ReadControlpoints(XElement raceCourseDataElement, Dictionary<string, Controlpoint> controlpoints)
        {
            if (raceCourseDataElement != null)
            {
                foreach (XElement controlElement in raceCourseDataElement.Elements(_ns + "Control"))
                {
                    var controlCode = ChildElementValueAsString(controlElement, _ns + "Id");
                    if (!string.IsNullOrWhiteSpace(controlCode))
                    {

                        XElement controlPosition = controlElement.Element(_ns + "MapPosition");
                        if (controlPosition != null)
                        {
                            double x1 = ElementAttributeValueAsDouble(controlPosition, "x");
                            double y1 = ElementAttributeValueAsDouble(controlPosition, "y");

                            // Same conversion as the older layout: the offset from the top-left
                            // corner in millimetres, scaled to pixels, with y flipped. At 150 dpi,
                            // a control 12.7 mm right of the corner gets x = 75.
                            double x = (x1 - _mapPositionTopLeftX) * _imageDpi / 25.4;
                            double y = (_mapPositionTopLeftY - y1) * _imageDpi / 25.4;

                            Controlpoint cp = new Controlpoint()
                            {
                                Name = controlCode,
                                Center = new Point(x, y)
                            };

                            SetControlType(controlElement, cp);

                            controlpoints.Add(controlCode, cp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only courses with a non-blank Name are kept. Within a course, reading stops at the first
        /// CourseControl whose code is blank or not among the points, and the controls read before
        /// it are kept.
        /// </summary>
        private void ReadCourses(XElement raceCourseDataElement, List<Course> courses, Dictionary<string, Controlpoint> controlpoints)
        {
            if (raceCourseDataElement != null)
            {
                foreach (XElement courseElement in raceCourseDataElement.Elements(_ns + "Course"))
                {
                    Course course = new Course();
                    course.Name = ChildElementValueAsString(courseElement, _ns + "Name");

                    if (!string.IsNullOrWhiteSpace(course.Name))
                    {
                        foreach (XElement courseControlElement in courseElement.Elements(_ns + "CourseControl"))
                        {
                            var controlCode = ChildElementValueAsString(courseControlElement, _ns + "Control");
                            if (string.IsNullOrWhiteSpace(controlCode))
                            {
                                break;
                            }

                            Controlpoint cp;
                            if (!controlpoints.TryGetValue(controlCode, out cp))
                            {
                                break;
                            }

                            // The code is added to Controlcodes whatever its type, so start and
                            // finish codes also appear in the control sequence that Resolve walks.
                            var type = ElementAttributeValueAsString(courseControlElement, "type");
                            if (type == "Start")
                            {
                                course.StartPointCode = controlCode;
                            }
                            else if (type == "Finish")
                            {
                                course.FinishPointCode = controlCode;
                            }
                            course.Controlcodes.Add(controlCode);
                        }
                        courses.Add(course);
                    }
                }
            }
        }

        /// <summary>
        /// FileNotFound is called when either path is missing. Exception can be called from the
        /// background parse task as well as from the UI thread.
        /// </summary>
        public interface IErrorObserver
        {
            void FileNotFound();

            void Exception(Exception exception);
        }

        /// <summary>
        /// Starts from CONTROL and switches to START or FINISH when the ControType child's text
        /// matches, ignoring case and surrounding spaces. Resolve later reassigns the type of every
        /// point a course uses.
        /// </summary>
        void SetControlType(XElement controlElement, Controlpoint cp)
        {
            cp.PointType = GeographyPointTypes.MiddlePoint;

            XElement controlType = controlElement.Element(_ns + "ControType");
            if (controlType != null)
            {
                if (controlType.Value.Trim().ToLower() == "start")
                {
                    cp.PointType = GeographyPointTypes.StartPoint;
                }
                else if (controlType.Value.Trim().ToLower() == "finish")
                {
                    cp.PointType = GeographyPointTypes.FinishPoint;
                }
            }
        }

        /// <summary>
        /// Returns null when the child is missing and the trimmed text otherwise, so callers test
        /// the result with IsNullOrWhiteSpace.
        /// </summary>
        string ChildElementValueAsString(XElement element, XName elementName)
        {
            XElement res = element.Element(elementName);
            if (res == null)
            {
                return null;
            }
            return res.Value.Trim();
        }

        double ChildElementValueAsDouble(XElement element, XName elementName)
        {
            var sResult = ChildElementValueAsString(element, elementName);
            double dResult;
            if (!string.IsNullOrWhiteSpace(sResult) && double.TryParse(sResult, NumberStyles.Number,
                CultureInfo.CreateSpecificCulture("en-US"), out dResult))
            {
                return dResult;
            }

            return 0;
        }

        string ElementAttributeValueAsString(XElement element, string attributeName)
        {
            var res = element.Attribute(attributeName);
            if (res != null)
            {
                return res.Value.Trim();
            }
            return null;
        }

        /// <summary>
        /// A missing, blank or unparseable attribute gives 0, not an error. en-US parsing expects a
        /// dot as the decimal separator, so "12.5" gives 12.5 and "abc" gives 0.
        /// </summary>
        double ElementAttributeValueAsDouble(XElement element, string attributeName)
        {
            var sResult = ElementAttributeValueAsString(element, attributeName);
            double dResult;
            if (!string.IsNullOrWhiteSpace(sResult) && double.TryParse(sResult, NumberStyles.Number,
                CultureInfo.CreateSpecificCulture("en-US"), out dResult))
            {
                return dResult;
            }

            return 0;
        }

        /// <summary>
        /// Holds the codes read from the file until Resolve turns them into point objects.
        /// GeoPoints exposes the resolved list, which stays empty until Resolve runs.
        /// </summary>
        class Course : IGeographyPath
        {
            public string StartPointCode { get; set; }
            public string FinishPointCode { get; set; }

            public List<string> Controlcodes { get; private set; }

            public string Name { get; set; }

            public List<Controlpoint> _controlpoints;

            public Course()
            {
                Controlcodes = new List<string>();
                _controlpoints = new List<Controlpoint>();
            }

            public IEnumerable<IGeographyPoint> GeoPoints
            {
                get
                {
                    return _controlpoints;
                }
            }

            /// <summary>
            /// Builds the point list in the order start, listed controls, finish. Single throws
            /// when a code matches no point or several. Points are shared across courses, so each
            /// keeps the PointType set by the last course resolved. Calling Resolve twice appends
            /// the points again.
            /// </summary>
            internal void Resolve(List<Controlpoint> allControlpoints)
            {
                if (!string.IsNullOrWhiteSpace(StartPointCode))
                {
                    Controlpoint start = allControlpoints.Single(cp => cp.Name == StartPointCode);
                    start.PointType = GeographyPointTypes.StartPoint;
                    _controlpoints.Add(start);
                }

                foreach (var cp in Controlcodes)
                {
                    Controlpoint point = allControlpoints.Single(c => c.Name == cp);
                    point.PointType = GeographyPointTypes.MiddlePoint;
                    _controlpoints.Add(point);
                }

                if (!string.IsNullOrWhiteSpace(FinishPointCode))
                {
                    Controlpoint finish = allControlpoints.Single(cp => cp.Name == FinishPointCode);
                    finish.PointType = GeographyPointTypes.FinishPoint;
                    _controlpoints.Add(finish);
                }
            }
        }

        /// <summary>
        /// Center is in pixels from the map's top-left corner, the units the conversions in Read
        /// and ReadControlpoints produce.
        /// </summary>
        class Controlpoint : IGeographyPoint
        {
            public string Name { get; set; }

            public Point Center { get; set; }

            public GeographyPointTypes PointType
            {
                get;
                set;
            }
        }
    }
}
