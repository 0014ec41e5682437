/*
 * Result holder for counts of added courses, controls and categories, two warning flags, and a
 * failure flag with its exception; it has no logic.
 */
using System;

namespace ObriRio.PreRaceClient.Engines
{
    public class IofResult
    {
        public int CoursesAdded { get; set; }

        public int CoursesNotAdded { get; set; }

        public int ControlpointsAdded { get; set; }

        public int CategoriesAdded { get; set; }

        public bool ControlsMissingInCourses { get; set; }

        public bool ZeroValuePunchCodesAdded { get; set; }

        public bool Fail { get; set; }

        public Exception Exception { get; set; }
    }
}
