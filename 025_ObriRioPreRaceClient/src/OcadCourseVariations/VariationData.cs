/*
 * Holds one category block from the variations file: a base course name plus a variation name for
 * each team and leg pair, which together form the full course name on lookup.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObriRio.PreRaceClient.OcadCourseVariations
{
    public class VariationData
    {
        public class Variation
        {
            public int TeamNumber { get; set; }
            public int Leg { get; set; }
            public string Name { get; set; }
        }

        public string Category { get; set; }
        public string CourseName { get; set; }
        public List<Variation> Variations { get; set; }

        public VariationData()
        {
            this.Variations = new List<Variation>();
        }

        /// <summary>
        /// Example: CourseName "H21" with variation "A" for team 5, leg 2 gives "H21_A". The first
        /// matching entry wins, and no match returns an empty string, which Apply reports as
        /// VariationNotDefined.
        /// </summary>
        public string GetCourseName(int teamNumber, int leg)
        {
            Variation variation = this.Variations.FirstOrDefault(v => v.TeamNumber == teamNumber && v.Leg == leg);
            if (variation == null)
            {
                return string.Empty;
            }
            return this.CourseName + "_" + variation.Name;
        }
    }
}
