/*
 * Turns import problems into display lines. It groups problems by category name and writes a
 * "category:" heading followed by one " - " line per problem, with text localized through the
 * language provider. Problems without a category, such as file errors, are left out of the report.
 * Example: two problems in category H21 give "H21:" and two indented lines.
 */
using ObriRio.UtilityClasses;
using System.Collections.Generic;
using System.Linq;

namespace ObriRio.PreRaceClient.OcadCourseVariations
{
    public static class ErrorReport
    {
        public static List<string> Report(this IReadOnlyCollection<Problem> problems, ILanguageProvider language)
        {
            List<string> report = new List<string>();

            var problemsByCategory = problems
                .Where(p => !string.IsNullOrWhiteSpace(p.Category))
                .GroupBy(p => p.Category)
                .Select(g => new { g.Key, Problems = g.ToList() })
                .ToDictionary(g => g.Key, g => g);

            foreach (string category in problemsByCategory.Keys)
            {
                report.Add(category + ":");
                foreach (Problem problem in problemsByCategory[category].Problems)
                {
                    report.Add(" - " + problem.Format(language));
                }
            }

            return report;
        }

        /// <summary>
        /// Picks a localized format string by problem type and fills in that type's fields;
        /// FileError and any unlisted type fall through to the generic error text.
        /// </summary>
        public static string Format(this Problem problem, ILanguageProvider language)
        {
            switch (problem.ProblemType)
            {
                case Problem.Type.SkippedCategory:
                    {
                        return language.GetString("UNSUPPORTED_CATEGORY.Text");
                    }

                case Problem.Type.VariationNotDefined:
                    {
                        // The format's placeholders are filled with the competition number first
                        // and the leg number second.
                        return string.Format(language.GetString("VARIATION_NOT_DEFINED.Text"), problem.CompNo, problem.LegNo);
                    }

                case Problem.Type.CourseNotFound:
                    {
                        return string.Format(language.GetString("VARIATION_COURSE_NOT_FOUND.Text"), problem.CourseName);
                    }
            }

            return language.GetString("UNKNOWN_ERROR2.Text");
        }
    }
}
