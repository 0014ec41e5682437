/*
 * Provides the shared engine for importing relay teams. Start stores the caller's observer,
 * settings, database and language, builds category and course lookups when the concrete format
 * asks for them, and then hands off to that format's Read. The reader calls OnLineReadEvent for
 * each line, which trims the fields and passes them to ManageLineContent. The Finished event runs
 * ProcessCollectedContent and hands the accumulated ImportReport to the observer. Parsed teams
 * collect in _teams as ImportTeamContainer objects, and derived classes reach the database only
 * through the protected access helpers, which apply the demo team limit and the late-entrant flag.
 */
using System;
using System.Collections.Generic;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Import
{
  public abstract class TeamImporter : ITeamImport
  {
    /// <summary>
    /// Sentinel values stored in _demoTeamCount: zero means no limit, and minus one means the limit
    /// was reached and already reported, so no further teams are added.
    /// </summary>
    private const int DEMO_NOT_SET = 0;
    private const int DEMO_REPORTED = -1;
    /// <summary>
    /// Selects which concrete importer CreateImporter builds.
    /// </summary>
    public enum ImportTypes
    {
      EPirilaFormat,
      ECoursesImporter,
      EETimingFormat,
      EIof
    }


    #region Classes

    /// <summary>
    /// Holds one parsed team before it is written: the Team row, its category and leg count, the
    /// runners in file order, and the source line number used in report messages.
    /// </summary>
    protected class ImportTeamContainer
    {
      #region Properties

      public Category Category { get; private set; }
      public int LegCount { get; private set; }
      public Team Team { get; private set; }
      public List<Person> Legs { get; private set; }
      public int TeamLine { get; private set; }
      /// <summary>
      /// Set only by CreateOneForEachLine, for formats that give one runner per line.
      /// </summary>
      public int Leg { get; private set; }

      #endregion


      /// <summary>
      /// Builds a container holding a single runner, or returns null when Create rejects the club
      /// name or leg is negative. The runner is added without the LegCount check or the name
      /// truncation that AddLeg applies.
      /// </summary>
      public static ImportTeamContainer CreateOneForEachLine(Category cat, string clubName, string compNo, string teamNo, int leg, Person person, int line)
      {
        ImportTeamContainer ret = TeamImporter.ImportTeamContainer.Create(cat, clubName, compNo, teamNo, line);

        if (ret == null || leg < 0)
          return null;
        
        ret.Leg = leg;
        ret.Legs.Add(person);

        return ret;
      }

      public static ImportTeamContainer Create(Category cat, string clubName, string compNo, string teamNo, int line)
      {
        ImportTeamContainer ret = new ImportTeamContainer();

        ret.Team.CategoryId = cat.Id;

        // Club names are cut to 50 characters, and an empty name rejects the whole team by
        // returning null.
        if (clubName.Length > 50)
          ret.Team.ClubName = clubName.Substring(0, 50);
        else if (clubName.Length > 0)
          ret.Team.ClubName = clubName;
        else
          return null;

        // A competition number that does not parse becomes 0, so "" or "12a" both give 0.
        int compNumber;
        if (!Int32.TryParse(compNo, out compNumber))
          compNumber = 0;

        // A team number that does not parse defaults to 1, so "A" gives team 1.
        int teamNumber;
        if (!Int32.TryParse(teamNo, out teamNumber))
          teamNumber = 1;

        ret.Team.CompNo = compNumber;
        ret.Team.TeamNo = teamNumber;
        ret.LegCount = cat.RelayLegAmount;
        ret.Category = cat;
        ret.TeamLine = line;

        return ret;
      }


      /// <summary>
      /// Runners beyond the category's RelayLegAmount are dropped without a report, and names are
      /// cut to 50 characters on the passed Person itself.
      /// </summary>
      public void AddLeg(Person p)
      {
        if (Legs.Count < LegCount)
        {
          if (p.Name.Length > 50)
            p.Name = p.Name.Substring(0, 50);
          Legs.Add(p);
        }
      }

      private ImportTeamContainer()
      {
        Team = new Team();
        Legs = new List<Person>();
      }
    }

    #endregion Classes

    protected ITeamImportObserver _observer;
    /// <summary>
    /// Keys are lower-cased category names, so lookups must lower-case too; both category maps
    /// exist only when NeedCategories returns true.
    /// </summary>
    protected Dictionary<string, Category> _categoriesByName;
    protected Dictionary<int, Category> _categoriesById;
    /// <summary>
    /// Built only when NeedCourses returns true, and keyed by the exact course name.
    /// </summary>
    protected Dictionary<string, Course> _coursesByName;
    private CompetitionDatabase _db;
    protected ImportSettings _settings;
    protected List<ImportTeamContainer> _teams;
    protected ILanguageProvider _language;
    protected ImportReport _report;
    /// <summary>
    /// Holds the demo team limit, or one of DEMO_NOT_SET and DEMO_REPORTED.
    /// </summary>
    private int _demoTeamCount;
    public bool _setNewTeamsAsLateEntrant;


    /// <summary>
    /// The report and team list exist from construction, so the report helpers work even before
    /// Start.
    /// </summary>
    protected TeamImporter()
    {
      _teams = new List<ImportTeamContainer>();
      _report = new ImportReport();
    }

    
    /// <summary>
    /// Returns null for a value outside the enum.
    /// </summary>
    public static ITeamImport CreateImporter(ImportTypes importerType)
    {
      switch (importerType)
      {
        case ImportTypes.EPirilaFormat: return new TeamImporterPirila();
        case ImportTypes.ECoursesImporter: return new TeamCoursesImporter();
        case ImportTypes.EETimingFormat: return new TeamImporterETiming();
        case ImportTypes.EIof: return new TeamImporterIof();
        default: return null;
      }
    }


    /// <summary>
    /// Throws for missing dependencies before any state is set. A negative demo count is clamped to
    /// 0, which disables the limit rather than meaning already reported. The lookups are built
    /// before Read because the line handlers use them.
    /// </summary>
    public bool Start(ITeamImportObserver observer, ImportSettings settings, CompetitionDatabase db, ILanguageProvider language, int demoTeamCount, bool setNewTeamsAsLateEntrant)
    {
      if (observer == null || settings == null || db == null || language == null)
        throw new NullReferenceException("Start() parameters must not be null in TeamImporter");

      _observer = observer;
      _settings = settings;
      _db = db;
      _language = language;
      _demoTeamCount = demoTeamCount;
      _setNewTeamsAsLateEntrant = setNewTeamsAsLateEntrant;
      if (_demoTeamCount < 0)
        _demoTeamCount = 0;

      PrepareCategories();
      PrepareCourses();

      return Read();
    }
    protected abstract bool Read();
    protected abstract void ManageLineContent(string[] split, int lineNumber);
    protected abstract bool ProcessCollectedContent();
    protected abstract bool NeedCategories();
    protected abstract bool NeedCourses();


    protected void PrepareCourses()
    {
      if (!NeedCourses())
        return;

      this._coursesByName = new Dictionary<string, Course>();

      // Duplicate course names make Dictionary.Add throw.
      Course[] courses = _db.GetAllCourses();

      if (courses != null)
        foreach (Course c in courses)
          _coursesByName.Add(c.Name, c);
    }


    protected void PrepareCategories()
    {
      if (!NeedCategories())
        return;

      this._categoriesByName = new Dictionary<string, Category>();
      this._categoriesById = new Dictionary<int, Category>();

      Category[] categories = _db.GetAllCategories();

      if (categories != null)
        foreach (Category c in categories)
        {
          // Two categories whose names differ only in case collide on the lower-cased key, and Add
          // throws.
          _categoriesByName.Add(c.Name.ToLower(), c);
          _categoriesById.Add(c.Id, c);
        }
    }


    /// <summary>
    /// Each line event advances the observer's progress. A null-content line is forwarded as null
    /// so the format can treat it as a separator. Finished processes everything collected and
    /// reports success as returned by ProcessCollectedContent.
    /// </summary>
    protected void OnLineReadEvent(object sender, LineEventArgs args)
    {
      switch (args.EventType)
      {
        case LineEventArgs.EventTypes.EFinished:
          bool b = ProcessCollectedContent();
          _observer.Finished(_report, b);
          break;

        case LineEventArgs.EventTypes.ELineContent:
          _observer.Step();
          ManageLineContent(Trim(args.Split), args.LineNumber);
          break;

        case LineEventArgs.EventTypes.EStoppedError:
          _observer.Error(args.Exception);
          break;

        case LineEventArgs.EventTypes.ELineError:
          _observer.Step();
          ManageLineContent(null, args.LineNumber);
          break;
        
        case LineEventArgs.EventTypes.ELineCount:
          _observer.Steps(args.LineCount);
          break;
        
        default:
          break;
      }
    }


    /// <summary>
    /// Trims each field but keeps null, empty and whitespace-only entries unchanged, so column
    /// positions stay intact; for example [" A ", "  "] becomes ["A", "  "].
    /// </summary>
    string[] Trim(string[] split)
    {
      if (split == null)
        return null;

      List<string> ret = new List<string>();

      foreach (string s in split)
        if (string.IsNullOrWhiteSpace(s))
          ret.Add(s);
        else
          ret.Add(s.Trim());

      return ret.ToArray();
    }


    #region Report

    /// <summary>
    /// Both helpers format a localized message with one argument and count it as an invalid team.
    /// </summary>
    private void DoInvalidItemReport(string name, string item)
    {
      string error = string.Format(GetString(name), item);
      _report.ReportLines.Add(error);
      _report.InvalidTeams++;
    }


    private void DoInvalidLineReport(string name, int line)
    {
      string error = String.Format(GetString(name), line);
      _report.ReportLines.Add(error);
      _report.InvalidTeams++;
    }

    protected void ReportInvalidTeam(int line)
    {
      DoInvalidLineReport("IMPORT_INVALID_TEAM.Text", line);
    }

    protected void ReportInvalidTeam(string name)
    {
      DoInvalidItemReport("IMPORT_INVALID_TEAM2.Text", name);
    }
    
    protected void ReportInvalidTeamCompNo(int line)
    {
      DoInvalidLineReport("INCORRECT_TEAM_NUMBER.Text", line);
    }


    protected void ReportInvalidNumberOfCourses(int line)
    {
      DoInvalidLineReport("INCORRECT_COURSE_COUNT.Text", line);
    }

    protected void ReportNoCourseSetNeeded(int line)
    {
      DoInvalidLineReport("INCORRECT_COURSE_COUNT2.Text", line);
    }


    protected void ReportInvalidCourse(int line)
    {
      DoInvalidLineReport("INCORRECT_COURSE.Text", line);
    }


    protected void ReportNotValidCategory(int line)
    {
      DoInvalidLineReport("CATEGORY_NOT_SELECTED.Text", line);
    }
    protected void ReportNotValidCategory(string category)
    {
      DoInvalidItemReport("CATEGORY_NOT_SELECTED2.Text", category);
    }


    /// <summary>
    /// Counts toward NotAddedTeams rather than InvalidTeams; the message arguments are the line,
    /// club, team number and category name.
    /// </summary>
    protected void ReportTeamAlreadyExists(ImportTeamContainer container)
    {
      string error = string.Format(GetString("IMPORT_TEAM_ALREADY_EXISTS.Text"), container.TeamLine, container.Team.ClubName, container.Team.TeamNo, container.Category.Name);
      _report.ReportLines.Add(error);
      _report.NotAddedTeams++;
    }


    protected void ReportInvalidNumberOfCompetitors(ImportTeamContainer container)
    {
      string error = string.Format(GetString("IMPORT_WRONG_LEG_DATA.Text"), container.TeamLine);
      _report.ReportLines.Add(error);
      _report.NotAddedTeams++;
    }


    protected void ReportCardAlreadyFound(ImportTeamContainer container, int leg)
    {
      ReportCardAlreadyFound(container.TeamLine, leg);
    }

    /// <summary>
    /// Card, name, line-error and demo messages add text only and change no counter.
    /// </summary>
    protected void ReportCardAlreadyFound(int line, int leg)
    {
      string error = string.Format(GetString("IMPORT_CARD_ALREADY_FOUND.Text"), line, leg);
      _report.ReportLines.Add(error);
    }


    protected void ReportNameNotSet(ImportTeamContainer container, int leg)
    {
      ReportNameNotSet(container.TeamLine, leg);
    }

    protected void ReportNameNotSet(int lineNumber, int leg)
    {
      string error = string.Format(GetString("IMPORT_NAME_NOT_SET.Text"), lineNumber, leg);
      _report.ReportLines.Add(error);
    }


    protected void ReportLineError(int line)
    {
      string error = string.Format(GetString("UNKNOWN_ERROR.Text"), line);
      _report.ReportLines.Add(error);
    }

    private void ReportDemoLimit()
    {
      string error = string.Format(GetString("DEMO_VERSION2.Text"), _demoTeamCount);
      _report.ReportLines.Add(error);
    }

    #endregion Report

    #region Access

    private string GetString(string name)
    {
      return _language.GetString(name);
    }

    protected Team FindTeam(int categoryId, string clubName, int teamNo)
    {
      return _db.FindTeam(categoryId, clubName, teamNo);
    }


    /// <summary>
    /// Example with a limit of 10: once the database holds 10 teams, the first call reports the
    /// limit and sets DEMO_REPORTED. That call and every later one return false without adding
    /// anything. With DEMO_NOT_SET no check is made.
    /// </summary>
    protected bool AddNewTeam(Team team, int legCount)
    {
      if (_demoTeamCount > 0 && _db.GetTeamCount() >= _demoTeamCount)
      {
        ReportDemoLimit();
        _demoTeamCount = DEMO_REPORTED;
      }

      if (_demoTeamCount != DEMO_REPORTED)
      {
        _db.AddNewTeam(team, legCount);
        _report.AddedTeams++;

        return true;
      }

      return false;
    }


    protected List<Person> GetPersonsOfTeam(int teamId)
    {
      return _db.GetPersonsOfTeam(teamId);
    }

    /// <summary>
    /// When the Start option asks for it, each person passed in is marked late-registered, whether
    /// their team is new or already existed.
    /// </summary>
    protected void ModifyPerson(Person p)
    {
      if (_setNewTeamsAsLateEntrant)
        p.LateRegistered = true;

      _db.ModifyPerson(p, false);
    }

    /// <summary>
    /// Works like ModifyPerson, but marks the list in place and writes all the persons in one call.
    /// </summary>
    protected void ModifyPersons(List<Person> persons)
    {
      if (_setNewTeamsAsLateEntrant)
        persons.ForEach(p =>
        {
          p.LateRegistered = true;
        }
      );

      _db.ModifyPersons(persons.ToArray());
    }


    protected Person[] GetPersonsWithCardNumber(int cardNo)
    {
      return _db.GetPersonsWithCardNumber(cardNo);
    }

    protected Team GetTeamWithTeamCompNo(int teamCompNo)
    {
      return _db.GetTeamWithTeamCompNo(teamCompNo);
    }


    /// <summary>
    /// A null or empty category selection means every category is imported; otherwise only the
    /// selected categories are.
    /// </summary>
    protected bool HandleCategory(Category cat)
    {
      if (_settings.Categories == null || _settings.Categories.Count < 1 || _settings.Categories.Contains(cat))
        return true;
      else
        return false;
    }

    #endregion Access
  }
}
