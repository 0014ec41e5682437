/*
 * Carries a course's id, name, length, climb and control point count as a serializable snapshot,
 * copied once from a Course in the constructor. The fields have only getters, so the values stay
 * fixed after construction. A static factory builds a placeholder that holds only a name.
 */
using System;
using ObriRio.DataAccessLayer;

namespace ObriRio.CommunicationClasses
{
    /// <summary>
    /// This object contains transfer data for basic course data
    /// </summary>
    [Serializable]
    public class CourseData {
        private double length;
        private int climb;
        private int controlPointsCount;
        private string name = "";

        public double Length { get { return length; } }
        public int Climb { get { return climb; } }
        public string Name { get { return name; } }
        public int ControlPointsCount { get { return controlPointsCount; } }

        public int CourseId {get; private set;}

        // Dont let anyone create this object
        private CourseData() {
        }

        /// <summary>
        /// Get data from course
        /// </summary>
        /// <param name="c"></param>
        public CourseData(Course c) {
            this.CourseId = c.Id;
            this.length = c.Length;
            this.climb = c.ClimbAmount;
            this.name = c.Name;
            // Only the number of control points is kept, not the points themselves.
            this.controlPointsCount = c.ControlPoints.Count;
        }

        public static CourseData CreateDummyData(string name) {
            CourseData c = new CourseData();
            c.CourseId = 0;
            c.name = name;
            // The value -1 tells the placeholder apart from a copied course, whose count comes
            // from ControlPoints.Count; length and climb stay 0.
            c.controlPointsCount = -1;
            return c;
        }

        public override string ToString() {
            return this.name;
        }
    }
}
