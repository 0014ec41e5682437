/*
 * Course is a competition course with its control points. LiveManagerCourse adds a second list of
 * LiveManagerControlpoint entries and can be built by copying a Course. CourseGeometries groups
 * Line and Point values for drawing on the map, with separate lists for start point lines,
 * controls, control numbers and connecting lines.
 */
using System.Collections.Generic;
using ObriRioLive.API.Common;

namespace ObriRioLive.API.Models
{
    public class Course : IModelClass
    {
        [BsonId][BsonRepresentation(BsonType.ObjectId)] public string Id { get; set; }
        [BsonRepresentation(BsonType.ObjectId)] public string CompetitionId { get; set; }
        public string Name { get; set; }
        public double Length { get; set; }
        public int ClimbAmount { get; set; }
        public string StartpointCode { get; set; }
        public string FinishpointCode { get; set; }
        public int ProId { get; set; }
        /// <summary>
        /// Holds base Controlpoint objects, which have no Id field.
        /// </summary>
        public List<Controlpoint> ControlPoints { get; set; }
        public Course()
        {
            ControlPoints = new List<Controlpoint>();
        }
    }
    /// <summary>
    /// Course + CourseControlpoints
    /// Sisältää kursseja vastaavan radan pisteet
    /// </summary>
    public class LiveManagerCourse : Course
    {
        public List<LiveManagerControlpoint> CourseControlpoints { get; set; }
        public LiveManagerCourse()
        {
            // The base constructor has already made ControlPoints; this swaps it for a new empty
            // list.
            ControlPoints = new List<Controlpoint>();
            CourseControlpoints = new List<LiveManagerControlpoint>();
        }
        /// <summary>
        /// ControlPoints is shared by reference with c. CourseControlpoints stays the empty list
        /// from this(), and nothing here links the two lists.
        /// </summary>
        public LiveManagerCourse(Course c) : this()
        {
            this.Id = c.Id;
            this.CompetitionId = c.CompetitionId;
            this.Name = c.Name;
            this.Length = c.Length;
            this.ClimbAmount = c.ClimbAmount;
            this.StartpointCode = c.StartpointCode;
            this.FinishpointCode = c.FinishpointCode;
            this.ProId = c.ProId;
            this.ControlPoints = c.ControlPoints;
        }
    }

    /// <summary>
    /// Sisältää kilpailun maastokartalle piirrettävät viivat ja pisteet. 
    /// </summary>
    public class CourseGeometries : IModelClass
    {
        public List<Line> StartPointLines { get; set; }
        /// <summary>
        /// The constructor does not create StartPoint or FinishPoint, so they stay null until
        /// assigned, unlike the four lists.
        /// </summary>
        public Point StartPoint { get; set; }
        public Point FinishPoint { get; set; }
        public List<Point> Controlpoints { get; set; }
        /// <summary>
        /// Leimapisteiden järjestysnumerit
        /// </summary>
        public List<Point> ControlpointNumbers { get; set; }
        public List<Line> Lines { get; set; }
        public CourseGeometries()
        {
            this.StartPointLines = new List<Line>();
            this.Controlpoints = new List<Point>();
            this.ControlpointNumbers = new List<Point>();
            this.Lines = new List<Line>();
        }
    }
    /// <summary>
    /// Linjan kuvaamiseen tarvittavat attribuutit
    /// </summary>
    public class Line
    {
        /// <summary>
        /// There is no parameterless constructor, so every Line is built with both endpoints. For
        /// example, new Line(0, 0, 10, 5) is a segment from (0,0) to (10,5).
        /// </summary>
        public Line(double x1, double y1, double x2, double y2)
        {
            this.X1 = x1;
            this.Y1 = y1;
            this.X2 = x2;
            this.Y2 = y2;
        }
        /// <summary>
        /// Ensimmäisen pisteen X
        /// </summary>
        public double X1 { get; set; }
        /// <summary>
        /// Ensimmäisen pisteen Y
        /// </summary>
        public double Y1 { get; set; }
        /// <summary>
        /// Second endpoint, paired with X1 and Y1.
        /// </summary>
        public double X2 { get; set; }
        public double Y2 { get; set; }
    }
    /// <summary>
    /// Pisteen kuvaamiseen tarvittavat attribuutit
    /// </summary>
    public class Point
    {
        /// <summary>
        /// Only X and Y are set; Text stays null unless assigned afterwards.
        /// </summary>
        public Point(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }
        public double X { get; set; }
        public double Y { get; set; }
        /// <summary>
        /// Leimapisteen järjestysnumero
        /// </summary>
        public string Text { get; set; }
    }
}
