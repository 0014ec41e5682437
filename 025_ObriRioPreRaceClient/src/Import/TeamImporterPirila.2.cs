/*
 * Reads a delimited text file of team blocks and turns it into teams with their members. Read
 * picks the file, either the one the observer supplies or one the user chooses in a file dialog.
 * ManageLineContent then receives each line already split into fields. A line whose first field
 * names a known category opens a new team in _currentTeam, and the lines after it become that
 * team's legs; an empty line or the next team line moves the team into _teams.
 * ProcessCollectedContent then saves the last pending team, skips teams that already exist, adds
 * the rest, and copies each leg's name and card number onto the persons created for the team.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.ObriRioPRO.ImportResult;

namespace ObriRio.PreRaceClient.Import
{
    /// <summary>
    /// A team importer for Pirilä format.
    /// </summary>
    class TeamImporterPirila : TeamImporter
    {
        #region private fields

        /// <summary>
        /// Field positions within a team line.
        /// </summary>
        const int COLUMN_TEAM_CATEGORY = 0;
        const int COLUMN_TEAM_COMPNO = 1;
        const int COLUMN_TEAM_NAME = 2;
        const int COLUMN_TEAM_NUMBER = 3;

        /// <summary>
        /// Remember the current team.
        /// </summary>
        private ImportTeamContainer _currentTeam;

         #endregion

        /// <summary>
        /// Categories are needed because a team line is recognised by looking up its first field in
        /// _categoriesByName.
        /// </summary>
        protected override bool NeedCategories()
        {
            return true;
        }


        /// <summary>
        /// This format carries no course data.
        /// </summary>
        protected override bool NeedCourses()
        {
            return false;
        }
        
        
        protected override bool Read()
        {
            // The reader uses the configured encoding and delimiter, and it reports each line it
            // reads to OnLineReadEvent.
            CsvFileReader reader = new CsvFileReader(new CsvFileReader.LineReadEventHandler(OnLineReadEvent), _settings.Encoding, _settings.Delimiter, true);

            string file = _observer.GetFileToProcess();
            // With no file from the observer, null or empty, the user is asked to pick a .csv or
            // .txt file. Otherwise the given file is read without a dialog.
            if (file == null || file == "")
            {
                return reader.QueryFileAndRead("Pirilä (*.csv) | *.csv|Pirilä (*.txt) | *.txt");
            }
            else
            {
                return reader.Read(file);
            }
        }


        protected override void ManageLineContent(string[] split, int line)
        {
            try
            {
                // An empty or null line ends a team block. After the first empty line _currentTeam
                // is null, so further empty lines do nothing.
                if (split == null || split.Length < 1)
                {
                    if (_currentTeam != null)
                    {
                        _teams.Add(_currentTeam);
                        _currentTeam = null;
                    }
                }
                else
                {
                    string first = split[0];
                    // The first field is lowered before the lookup, so "H21" and "h21" both match
                    // a key stored as "h21".
                    if (_categoriesByName.ContainsKey(first.ToLower()))
                    {
                        if (_currentTeam != null)
                        {
                            // A new team line also closes the previous team, even when no empty
                            // line came between the two blocks.
                            _teams.Add(_currentTeam);
                        }

                        _currentTeam = CreateImportTeamContainer(_categoriesByName[first.ToLower()], split, line);
                        // When creation fails, _currentTeam stays null, so the leg lines that
                        // follow are dropped until the next valid team line.
                        if (_currentTeam == null)
                        {
                            ReportInvalidTeam(line);
                        }
                    }
                    else
                    {
                        // Lines that come before any team, or that follow an invalid team line,
                        // are ignored.
                        if (_currentTeam != null)
                        {
                            AddLeg(split);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // After an error the team being built is discarded without being added, and its
                // remaining leg lines are ignored.
                ReportLineError(line);
                _observer.Log("TeamImporterPirila::ManageLineContent", ex);
                _currentTeam = null;
            }
        }


        protected override bool ProcessCollectedContent()
        {
            try
            {
                // Save the current team.
                if (_currentTeam != null)
                {
                    // This is needed because a file that ends without an empty line leaves its
                    // last team pending here.
                    _teams.Add(_currentTeam);
                    _currentTeam = null;
                }

                foreach (ImportTeamContainer itc in _teams)
                {
                    Team team = itc.Team;

                    // Check if the team already exists.
                    if (FindTeam(team.CategoryId, team.ClubName, team.TeamNo))
                    {
                        // A team counts as a duplicate when its category, club name and team
                        // number all match an existing team.
                        ReportTeamAlreadyExists(itc);

                        continue;
                    }

                    // Add the team to the database.
                    if (!AddNewTeam(team, itc.LegCount))
                    {
                        continue; // The team was not added.
                    }

                    // Get the persons from db that were created for the team.
                    List<Person> persons = GetPersonsOfTeam(team.Id);

                    // Update the persons with team content.
                    int legNo = 1;
                    // legNo starts at 1 and picks persons[legNo - 1]. A leg with a blank name
                    // still moves legNo forward so later legs keep their positions. For legs [A,
                    // "", C], A goes to person 0, C goes to person 2, and person 1 is left
                    // unchanged.
                    foreach (Person person in itc.Legs)
                    {
                        // Check name is set.
                        if (person.Name.Trim().Length < 1)
                        {
                            ReportNameNotSet(itc, legNo);
                            ++legNo;
                            continue;
                        }

                        // Check if card number already is used.
                        if (person.CardNo > 0)
                        {
                            // If any person in the database already holds this card number, the
                            // leg still gets its name but its card is cleared to 0.
                            Person[] pers = GetPersonsWithCardNumber(person.CardNo);
                            
                            // Card no already exists.
                            if (pers != null && pers.Length > 0)
                            {
                                // Report error.
                                ReportCardAlreadyFound(itc, legNo);
                                
                                person.CardNo = 0;
                            }
                        }

                        // Personen that is to modified should be the one with the same index as the teammember-index.
                        Person p = persons[legNo - 1];
                        p.Name = person.Name;
                        p.CardNo = person.CardNo;
                        ModifyPerson(p);

                        ++legNo;
                    }
                }
                
                // Teams processed before an exception stay in the database even though false is
                // returned.
                return true;
            }
            catch (Exception ex)
            {
                _observer.Log("TeamImporterPirila::ProcessCollectedContent", ex);
                _currentTeam = null;
                return false;
            }
        }


        /// <summary>
        /// Create a team container from the content of a team line.
        /// </summary>
        /// <param name="cat"></param>
        /// <param name="lineContent"></param>
        /// <param name="line"></param>
        private ImportTeamContainer CreateImportTeamContainer(Category cat, string[] lineContent, int line)
        {
            // A team line needs at least four fields and a non-blank team name. Otherwise null is
            // returned, and ManageLineContent reports the line as an invalid team.
            if (lineContent == null || lineContent.Length < 4)
            {
                return null;
            }
            
            if (lineContent[2].Trim() == "")
            {
                return null;
            }

            string clubName = lineContent[1];
            string teamNo = lineContent[3];

            // The team name is passed as read. Only the blank check uses the trimmed value.
            return ImportTeamContainer.Create(cat, lineContent[2], clubName, teamNo, line);
        }

 
        /// <summary>
        /// Add a new leg to the current team.
        /// </summary>
        /// <param name="lineContent"></param>
        private void AddLeg(string[] lineContent)
        {
            // Field 0 is the leg's name and field 1 is its card number.
            Person p = new Person(Database.CurrentCompetitionDay);

            // Set name.
            if (lineContent != null && lineContent.Length > 0)
            {
                p.Name = lineContent[0];
            }

            // Set card no.
            int cardNo = 0;
            if (lineContent != null && lineContent.Length > 1)
            {
                // A missing or non-numeric card field leaves cardNo at 0, because TryParse sets
                // its out value to 0 when it fails.
                int.TryParse(lineContent[1], out cardNo);
            }
            p.CardNo = cardNo;
            
            _currentTeam.AddLeg(p);
        }
    }
}
