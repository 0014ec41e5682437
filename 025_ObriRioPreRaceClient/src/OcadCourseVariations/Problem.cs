/*
 * Describes one problem found during a variations import. The private constructor means instances
 * come only from the four factory methods, each setting the type plus the fields that kind uses.
 * Fields a kind does not use stay null or zero. FileError has no category, so ErrorReport.Report
 * leaves it out.
 */
namespace ObriRio.PreRaceClient.OcadCourseVariations
{
    public class Problem
    {
        public enum Type { FileError, SkippedCategory, VariationNotDefined, CourseNotFound };
        /// <summary>
        /// Has a getter only and is set once in the constructor.
        /// </summary>
        public Type ProblemType { get; }
        public int LineNumber { get; private set; }
        public string Exception { get; private set; }
        public string Category { get; private set; }
        public string CourseName { get; private set; }
        public int CompNo { get; private set; }
        public int LegNo { get; private set; }

        private Problem(Type problemType)
        {
            this.ProblemType = problemType;
        }

        /// <summary>
        /// VariationsFile passes line number 0 for errors not tied to a file line.
        /// </summary>
        internal static Problem FileError(int lineNumber, string exception)
        {
            return new Problem(Type.FileError) { LineNumber = lineNumber, Exception = exception };
        }

        internal static Problem SkippedCategory(string categoryName)
        {
            return new Problem(Type.SkippedCategory) { Category = categoryName };
        }

        internal static Problem VariationNotDefined(string categoryName, int compNo, int legNo)
        {
            return new Problem(Type.VariationNotDefined) { Category = categoryName, CompNo = compNo, LegNo = legNo };
        }

        internal static Problem CourseNotFound(string categoryName, string courseName)
        {
            return new Problem(Type.CourseNotFound) { Category = categoryName, CourseName = courseName };
        }
    }
}
