/*
 * Reads a delimited file in which a line whose first field names a known category starts a team
 * (category, competition number, club, team number), and the lines that follow are its runners
 * (name, card number). The team being built is held in _currentTeam and moved to _teams when the
 * next team line, an empty line or the end of the file arrives. At the end each collected team is
 * matched against the database by category, club and team number. Existing teams are updated, and
 * the others are added within the demo limit. Runner names and card numbers are then written leg
 * by leg, with duplicate cards cleared.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;


namespace ObriRio.PreRaceClient.Import
{
  class TeamImporterPirila : TeamImporter
  {
    /// <summary>
    /// Column positions of a team line; the parsing code below uses literal indexes that match
    /// these.
    /// </summary>
    private const int COLUMN_TEAM_CATEGORY = 0;
    private const int COLUMN_TEAM_COMPNO = 1;
    private const int COLUMN_TEAM_NAME = 2;
    private const int COLUMN_TEAM_NUMBER = 3;

    /// <summary>
    /// The team being filled by runner lines; while it is null, runner lines are ignored until the
    /// next team line.
    /// </summary>
    private ImportTeamContainer _currentTeam;

    protected override bool NeedCategories()
    {
      return true;
    }


    protected override bool NeedCourses()
    {
      return false;
    }


    /// <summary>
    /// A file chosen by the observer is read directly; otherwise the reader asks the user for one
    /// with a csv/txt filter.
    /// </summary>
    protected override bool Read()
    {
      CsvFileReader reader = new CsvFileReader(this.OnLineReadEvent, this._settings.Encoding, this._settings.Delimiter, true);
      string filename = this._observer.GetFileToProcess();

      if (filename != null && filename != "")
        return reader.Read(filename);
      else
        return reader.QueryFileAndRead("Pirilä (*.csv) | *.csv|Pirilä (*.txt) | *.txt");
    }


    protected override void ManageLineContent(string[] split, int line)
    {
      try
      {
        // An empty line closes the current team.
        if (split == null || split.Length < 1)
        {
          if (this._currentTeam != null)
          {
            this._teams.Add(this._currentTeam);
            this._currentTeam = null;
          }

          return;
        }

        string categoryName = split[0];

        // The category match ignores case because the lookup keys are lower-cased. A rejected team
        // line leaves _currentTeam null, so its runner lines are skipped.
        if (this._categoriesByName.ContainsKey(categoryName.ToLower()))
        {
          if (this._currentTeam != null)
            this._teams.Add(this._currentTeam);

          this._currentTeam = this.CreateImportTeamContainer(this._categoriesByName[categoryName.ToLower()], split, line);
          if (this._currentTeam == null)
            ReportInvalidTeam(line);
        }
        else
        {
          if (this._currentTeam != null)
            this.AddLeg(split);
        }
      }
      catch (Exception ex)
      {
        // Any failure drops the current team, so its remaining runner lines are ignored.
        this.ReportLineError(line);
        this._observer.Log("TeamImporterPirila::ManageLineContent", ex);
        this._currentTeam = null;
      }
    }

    protected override bool ProcessCollectedContent()
    {
      try
      {
        // Flushes the last team, since a file without a trailing empty line never triggers the
        // empty-line flush.
        if (this._currentTeam != null)
        {
          this._teams.Add(this._currentTeam);
          this._currentTeam = null;                   
        }


        foreach (ImportTeamContainer container in this._teams)
        {
          Team team = container.Team;
          Team teamInDb = this.FindTeam(team.CategoryId, team.ClubName, team.TeamNo);

          if (teamInDb != null)
          {
            UpdateTeam(container, teamInDb);
          }
          else if (AddNewTeam(team, container.LegCount))
          {
            // The new team's person rows are read back and filled by position, so leg n writes
            // persons[n - 1]. A runner with a blank name is reported and its row is left
            // unchanged. A card number already held by anyone in the database is reported and
            // imported as 0.
            List<Person> persons = GetPersonsOfTeam(team.Id);

            int leg = 1;

            foreach (Person p in container.Legs)
            {
              if (p.Name.Trim().Length < 1)
              {
                ReportNameNotSet(container, leg);
              }
              else
              {
                if (p.CardNo > 0)
                {
                  Person[] personsWithCardNo = this.GetPersonsWithCardNumber(p.CardNo);

                  if (personsWithCardNo != null && personsWithCardNo.Length != 0)
                  {
                    ReportCardAlreadyFound(container, leg);
                    p.CardNo = 0;
                  }
                }

                Person dbPerson = persons[leg - 1];
                dbPerson.Name = p.Name;
                dbPerson.CardNo = p.CardNo;
                this.ModifyPerson(dbPerson);
              }

              leg++;
            }
          }
        }

        return true;
      }
      catch (Exception ex)
      {
        this._observer.Log("TeamImporterPirila::ProcessCollectedContent", ex);
        this._currentTeam = null;

        return false;
      }
    }

    /// <summary>
    /// Clears duplicate cards in two passes. The reversed pass keeps a card on the earliest leg
    /// that uses it: if legs 1 and 3 both carry card 500, leg 3 comes first in reversed order and
    /// finds a match among the legs after it, so leg 3 (Count + 1 - 1 = 3) is reported and cleared.
    /// The second pass clears any card still held by a database person outside this team; cards
    /// held only by this team's own runners are kept.
    /// </summary>
    private void UpdateTeam(ImportTeamContainer teamContainer, Team dbTeam)
    {
      List<Person> persons = this.GetPersonsOfTeam(dbTeam.Id);

      teamContainer.Legs.Reverse();

      int leg = 1;

      foreach (Person teamContainerLeg in teamContainer.Legs)
      {
        if (teamContainerLeg.CardNo > 0 && teamContainer.Legs.Skip(leg).Any(person => person.CardNo == teamContainerLeg.CardNo))
        {
          ReportCardAlreadyFound(teamContainer, teamContainer.Legs.Count + 1 - leg);
          teamContainerLeg.CardNo = 0;
        }

        leg++;
      }

      // Restores file order so leg numbers match the persons indexes.
      teamContainer.Legs.Reverse();

      leg = 1;

      foreach (Person teamContainerLeg in teamContainer.Legs)
      {
        if (teamContainerLeg.Name.Trim().Length < 1)
        {
          this.ReportNameNotSet(teamContainer, leg);
        }
        else
        {
          if (teamContainerLeg.CardNo > 0)
          {
            Person[] personsWithCardNo = this.GetPersonsWithCardNumber(teamContainerLeg.CardNo);

            if (personsWithCardNo != null && personsWithCardNo.Any())
            {
              if (personsWithCardNo.Select(person => person.Id).Except(persons.Select(person => person.Id)).Any())
              {
                this.ReportCardAlreadyFound(teamContainer, leg);
                teamContainerLeg.CardNo = 0;
              }
            }
          }

          Person dbPerson = persons[leg - 1];
          dbPerson.Name = teamContainerLeg.Name;
          dbPerson.CardNo = teamContainerLeg.CardNo;
          this.ModifyPerson(dbPerson);
        }

        leg++;
      }
    }


    /// <summary>
    /// Needs at least four columns and a non-blank club name; otherwise it returns null, which the
    /// caller reports as an invalid team.
    /// </summary>
    private ImportTeamContainer CreateImportTeamContainer(Category cat, string[] lineContent, int line)
    {
      if (lineContent == null || lineContent.Length < 4)
        return null;

      string clubName = lineContent[2];

      if (clubName.Trim() == "")
        return null;

      string compNo = lineContent[1];
      string teamNumber = lineContent[3];

      return ImportTeamContainer.Create(cat, clubName, compNo, teamNumber, line);
    }


    private void AddLeg(string[] lineContent)
    {
      Person p = new Person(Database.CurrentCompetitionDay);

      if (lineContent != null && lineContent.Length > 0)
        p.Name = lineContent[0];

      // A missing or unparsable card column gives card 0.
      int cardNo = 0;

      if (lineContent != null && lineContent.Length > 1)
        Int32.TryParse(lineContent[1], out cardNo);

      p.CardNo = cardNo;

      _currentTeam.AddLeg(p);
    }
  }
}
