/*
 * Reads runner rows from one or more Jet .mdb databases through OLE DB and builds a dictionary of
 * persons keyed by license number plus a list of clubs. threadFunc is the entry point for a worker
 * thread. It calls readFile and then always invokes the ready callback with whatever has been
 * collected, setting ErrorMsg to a localized failure text if an exception escaped. readFile
 * chooses the table and the card and area columns for each file from its name. The shared clubs
 * and persons collections accumulate across all files in list order, so a license seen in an
 * earlier file keeps that earlier record.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using ObriRio.PluginInterfaces;
using ObriRio.LanguageHandling;


namespace ObriRio.PluginFrsoRunnerRegister
{
  class FileProcessor
  {
    /// <summary>
    /// Zero-based ordinal positions into the SELECT * result, so they depend on the column order of
    /// the source tables; columns 1 and 7 to 9 are never read.
    /// </summary>
    private const int COLUMN_LICENSE = 0;
    private const int COLUMN_SURNAME = 2;
    private const int COLUMN_FIRSTNAME = 3;
    private const int COLUMN_CLUBNAME = 4;
    private const int COLUMN_BIRTHYEAR = 5;
    private const int COLUMN_GENDER = 6;
    private const int COLUMN_FRSO_EMIT_CARD = 10;
    private const int COLUMN_VVO_EMIT_CARD = 11;
    private const int COLUMN_FRSO_AREA = 12;
    private const int COLUMN_VVO_AREA = 13;

    /// <summary>
    /// Duplicates are filtered with List.Contains, so whether two clubs count as the same depends
    /// on how PluginRunnerRegisterClub defines equality.
    /// </summary>
    private List<PluginRunnerRegisterClub> clubs = new List<PluginRunnerRegisterClub>();
    /// <summary>
    /// Keyed by the license number as a decimal string; the first row seen for a license is kept
    /// and later ones are ignored.
    /// </summary>
    private Dictionary<string, PluginRunnerRegisterPerson> persons = new Dictionary<string, PluginRunnerRegisterPerson>();

    private string languageCode;
    private LanguageHandler langHandler;
    private List<string> filesForProcessing;
    /// <summary>
    /// Stays null after a successful run; it is set only when threadFunc catches an exception.
    /// </summary>
    private string errorMsg;

    public string ErrorMsg
    {
      get { return errorMsg; }
    }

    private FileProcessor.EventProcessReady eventReady;
    public delegate void EventProcessReady(List<PluginRunnerRegisterClub> clubs, Dictionary<string, PluginRunnerRegisterPerson> persons);


    public FileProcessor(LanguageHandler langHandler, string languageCode, List<string> filesForProcessing, FileProcessor.EventProcessReady eventProcessReady)
    {
      this.langHandler = langHandler;
      this.languageCode = languageCode;
      this.filesForProcessing = filesForProcessing;

      eventReady = new FileProcessor.EventProcessReady(eventProcessReady);
    }

    public void threadFunc()
    {
      try
      {
        readFile();
        // The callback runs on the worker thread that executes threadFunc.
        eventReady(clubs, persons);
      }
      catch (Exception)
      {
        errorMsg = langHandler.GetLanguageString("Stringtable", "IMPORT_FAILED.Text", languageCode);
        // The callback also fires on failure, so clubs and persons may hold partial data from rows
        // read before the error.
        eventReady(clubs, persons);
      }
    }
    
    public void readFile()
    {
      foreach (string filename in filesForProcessing)
      {
        // A file name ending in vvo_frso.mdb (any case) reads updateVVO and takes card and area
        // from columns 11 and 13; every other file reads updateFRSO with columns 10 and 12.
        string table = "updateFRSO";
        bool frso = true;
        if (filename.ToLower().EndsWith("vvo_frso.mdb"))
        {
          table = "updateVVO";
          frso = false;
        }

        OleDbConnection conn = new OleDbConnection("provider = microsoft.jet.oledb.4.0;data source = " + filename + ";");
        OleDbCommand oleDbCommand = new OleDbCommand("SELECT * FROM " + table, conn);

        try
        {
          conn.Open();
          OleDbDataReader reader = oleDbCommand.ExecuteReader();

          while(reader.Read())
          {
            int license = GetLicense(reader.GetValue(COLUMN_LICENSE).ToString().Trim());
            // Rows whose license cannot be parsed, or that parse to zero or less, are skipped; for
            // example "12-345" becomes 12345 and is kept, while "abc" gives 0 and is dropped.
            if (license > 0)
            {
              string clubident = GetName(reader.GetValue(COLUMN_CLUBNAME).ToString().Trim());
              string area = GetName(reader.GetValue(COLUMN_FRSO_AREA).ToString().Trim());
              int emitcardno = GetCardNo(reader.GetValue(COLUMN_FRSO_EMIT_CARD).ToString().Trim());

              if (!frso)
              {
                // Here the area is only trimmed; GetName is not applied to it.
                area = reader.GetValue(COLUMN_VVO_AREA).ToString().Trim();
                emitcardno = GetCardNo(reader.GetValue(COLUMN_VVO_EMIT_CARD).ToString().Trim());
              }


              PluginRunnerRegisterPerson pers = new PluginRunnerRegisterPerson(license,
                                                                               GetName(reader.GetValue(COLUMN_SURNAME).ToString().Trim()),
                                                                               GetName(reader.GetValue(COLUMN_FIRSTNAME).ToString().Trim()),
                                                                               clubident,
                                                                               GetBirthyear(reader.GetValue(COLUMN_BIRTHYEAR).ToString().Trim()),
                                                                               GetGender(reader.GetValue(COLUMN_GENDER).ToString().Trim()),
                                                                               "",
                                                                               emitcardno, 
                                                                               clubident,
                                                                               0d);

              if (!persons.ContainsKey("" + license))
                persons.Add("" + license, pers);

              // A person with an empty club is still added; only the club entry is skipped. Each
              // club uses its identifier as both id and name.
              if (clubident.Length > 0)
              {
                PluginRunnerRegisterClub club = new PluginRunnerRegisterClub(clubident, clubident, area, "Bel", -1);
                if (!clubs.Contains(club))
                  clubs.Add(club);
              }
            }
          }
        }
        catch (Exception)
        {
          // The connection is closed before rethrowing so threadFunc reports the failure; files
          // later in the list are not read.
          try { conn.Close(); }
          catch { }

          throw;
        }

        // Errors while closing are swallowed so that a completed read is not turned into a
        // failure.
        try { conn.Close(); }
        catch { }
      }
    }

    /// <summary>
    /// Strips every double quote, e.g. "Smith" in quotes becomes Smith.
    /// </summary>
    private string GetName(string data)
    {
      return data.Replace("\"", "");
    }
    /// <summary>
    /// Dashes are removed before parsing; empty, non-numeric or out-of-range text returns 0.
    /// </summary>
    private int GetLicense(string license)
    {
      try
      {
        return Convert.ToInt32(license.Replace("-", ""));
      }
      catch { }
      return 0; 
    }
    
    /// <summary>
    /// Returns 0 for empty or non-numeric text.
    /// </summary>
    private int GetBirthyear(string by)
    {
      try
      {
        return Convert.ToInt32(by);
      }
      catch { }
      
      return 0;
    }

    /// <summary>
    /// The match is case-insensitive: "D" maps to Female, "H" maps to Male, and anything else gives
    /// 0.
    /// </summary>
    private int GetGender(string gender)
    {
      try
      {
        if (gender.ToLower().Equals("d"))
          return (int) PluginGender.Female;
        if (gender.ToLower().Equals("h"))
          return (int) PluginGender.Male;
      }
      catch { }
      
      return 0;
    }
    /// <summary>
    /// Returns 0 for empty, non-numeric or out-of-range text.
    /// </summary>
    private int GetCardNo(string cardNo)
    {
      try
      {
        return Convert.ToInt32(cardNo);
      }
      catch { }

      return 0;
    }
  }
}
