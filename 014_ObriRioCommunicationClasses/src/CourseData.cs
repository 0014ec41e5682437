/*
 * Serializable snapshot of a course's id, name, length, climb and control count, copied from a
 * Course. It can also stand for a named placeholder and can be turned back into a Course.
 */
using System;
using ObriRio.DataAccessLayer;

namespace ObriRio.CommunicationClasses
{
    [Serializable]
    public class CourseData
    {
        private double length;
        private int climb;
        private string name = "";
        private int controlPointsCount;

       
        public double Length
        {
            get { return length; }
        }

      
        public int Climb
        {
            get { return climb; }
        }

       
        public string Name
        {
            get { return name; }
        }


        public int ControlPointsCount
        {
            get { return controlPointsCount; }
        }


        public int CourseId { get; private set; }


        private CourseData()
        {
        }


        public CourseData(Course c)
        {
            CourseId = c.Id;
            length = c.Length;
            climb = c.ClimbAmount;
            name = c.Name;
            controlPointsCount = c.ControlPoints.Count;
        }

        /// <summary>
        /// Builds a placeholder with id 0 and a control count of -1, which a copied course cannot
        /// have because a list count is never negative. Length and climb stay 0.
        /// </summary>
        public static CourseData CreateDummyData(string name)
        {
            CourseData data = new CourseData();
            data.CourseId = 0;
            data.name = name;
            data.controlPointsCount = -1;
            return data;
        }



        public override string ToString()
        {
            return name;
        }

        public Course ToCourse()
        {
            // The new Course receives name, length and climb but not the id or the controls, and
            // its last argument is 1.
            return new Course(Name, Length, Climb, 1);
        }
    }
}
