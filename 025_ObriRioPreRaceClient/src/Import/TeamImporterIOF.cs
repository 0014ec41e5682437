/*
 * Reads an IOF XML 3.0 course-assignment document and walks its team course assignments. For each
 * team it checks the class name against the known classes and checks that the team has a name,
 * reporting and skipping teams that fail. It then reads the leg, name and course name of each team
 * member. The Read* helpers return an empty string or 0 when an element is missing or cannot be
 * parsed.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace ObriRio.PreRaceClient.Import
{
    internal class TeamImporterIof : TeamImporter
    { 
        /// <summary>
        /// Every element name is qualified with this namespace, so elements outside it are not
        /// found.
        /// </summary>
        private XNamespace _ns = "http://www.orienteering.org/datastandard/3.0";

        protected override bool NeedCategories() { return true; }
        protected override bool NeedCourses() { return true; }

        // The XML document is walked in Read(), so there are no text lines to take apart and
        // nothing is collected for a later pass.
        protected override void ManageLineContent(string[] split, int lineNumber) { }
        protected override bool ProcessCollectedContent() { return true; }

        protected override bool Read()
        {
            // The document is always loaded from a fixed path, not from the observer or a file
            // dialog.
            XElement root = XElement.Load("C:\\Users\\ExampleUser\\Documents\\ObriRio Pro\\Sample Relay_relay_teams.xml");
            // Throws if the root has no RaceCourseData element, because Element returns null.
            IEnumerable<XElement> teams = root.Element(_ns + "RaceCourseData").Elements(_ns + "TeamCourseAssignment");
            foreach (XElement team in teams)
            {
                string classShortName = ReadCategory(team);
                // Class names are matched as they appear in the file after trimming, with no
                // change of case.
                if (!_categoriesByName.ContainsKey(classShortName))
                {
                    ReportNotValidCategory(classShortName);
                    continue;
                }
                int bibNumber = ReadTeamNumber(team);
                string teamName = ReadTeamName(team);
                if (string.IsNullOrWhiteSpace(teamName))
                {
                    ReportInvalidTeam(string.Empty);
                    continue;
                }
                IEnumerable<XElement> teamMembers = team.Elements(_ns + "TeamMemberCourseAssignment");
                foreach (XElement teamMember in teamMembers)
                {
                    int leg = ReadLeg(teamMember);
                    string name = ReadTeamMemberName(teamMember);
                    string courseName = ReadCourseName(teamMember);
                }


            }
            return true;
        }

        private string ReadCourseName(XElement teamMember)
        {
            XElement courseNameElement = teamMember.Element(_ns + "CourseName");
            if (courseNameElement != null)
                return courseNameElement.Value.Trim();
            return string.Empty;
        }

        private string ReadTeamMemberName(XElement teamMember)
        {
            XElement teamMemberNameElement = teamMember.Element(_ns + "TeamMemberName");
            if (teamMemberNameElement != null)
                return teamMemberNameElement.Value.Trim();
            return string.Empty;
        }

        /// <summary>
        /// Returns 0 both for a missing leg element and for text that is not a number.
        /// </summary>
        private int ReadLeg(XElement teamMember)
        {
            XElement legElement = teamMember.Element(_ns + "Leg");
            int leg;
            if (legElement != null && int.TryParse(legElement.Value.Trim(), out leg))
            {
                return leg;
            }
            return 0;
        }

        private string ReadTeamName(XElement team)
        {
            XElement teamNameElement = team.Element(_ns + "TeamName");
            if (teamNameElement != null)
                return teamNameElement.Value.Trim();
            return string.Empty;
        }

        /// <summary>
        /// Returns 0 when the bib number element is missing or is not a number.
        /// </summary>
        private int ReadTeamNumber(XElement team)
        {
            XElement teamNumberElement = team.Element(_ns + "BibNumber");
            int teamNumber;
            if (teamNumberElement != null && int.TryParse(teamNumberElement.Value.Trim(),out teamNumber))
            {
                return teamNumber;
            }
            return 0;
        }

        private string ReadCategory(XElement team)
        {
            XElement classShortNameElement = team.Element(_ns + "ClassName");
            if (classShortNameElement != null)
                return classShortNameElement.Value.Trim();
            return string.Empty;
        }
    }
}
