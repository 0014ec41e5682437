/*
 * Parses a semicolon-separated runner file into a dictionary of runners keyed by the licence text
 * and a list of clubs, and is meant to run on a worker thread. threadFunc reads the whole file and
 * then calls the ready callback. It also calls the callback when reading fails, setting ErrorMsg
 * first. Each non-empty line is split into fixed columns, and a line that lacks a column or has an
 * unparsable number is skipped while reading goes on. The callback runs on whichever thread calls
 * threadFunc.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using ObriRio.LanguageHandling;
using ObriRio.UtilityClasses;
using ObriRio.PluginInterfaces;

namespace ObriRio.PluginFrenchRunnerRegister
{
    class FileProcessor
    {
        /// <summary>
        /// Receives the clubs and runners collected so far, on the thread that runs threadFunc.
        /// </summary>
        public delegate void EventProcessReady(List<PluginRunnerRegisterClub> clubs, Dictionary<string, PluginRunnerRegisterPerson> persons);



        /// <summary>
        /// Zero-based field positions after splitting on ';'. For example,
        /// "1001;2002;SURNAME;FIRST;1990;H;55;CLUB12;TOWN" gives licence 1001, card 2002, birth
        /// year 1990, gender H, club id 55, club name CLUB12 and city TOWN.
        /// </summary>
        private const int COLUMN_LICENSE = 0;
        private const int COLUMN_SURNAME = 2;
        private const int COLUMN_FIRSTNAME = 3;
        private const int COLUMN_CLUBNAME = 7;
        private const int COLUMN_BIRTHYEAR = 4;
        private const int COLUMN_GENDER = 5;
        private const int COLUMN_CARD = 1;
        private const int COLUMN_CLUBID = 6;
        private const int COLUMN_CITY = 8;

        private string languageCode;
        private LanguageHandler langHandler;
        private string fileForProcessing;
        /// <summary>
        /// Stays null unless reading the file fails; the receiver checks it to tell failure from
        /// success.
        /// </summary>
        private string errorMsg;
        private EventProcessReady eventReady;

        public string ErrorMsg
        {
            get { return errorMsg; }
        }

        /// <summary>
        /// readFile fills these collections and the callback receives them by reference, so calling
        /// threadFunc a second time would add to the same collections.
        /// </summary>
        private List<PluginRunnerRegisterClub> clubs = new List<PluginRunnerRegisterClub>();
        private Dictionary<string, PluginRunnerRegisterPerson> persons = new Dictionary<string, PluginRunnerRegisterPerson>();

        public FileProcessor(LanguageHandler langHandler, string languageCode, string fileForProcessing, EventProcessReady eventProcessReady)
        {
            this.langHandler = langHandler;
            this.languageCode = languageCode;
            this.fileForProcessing = fileForProcessing;
            this.eventReady = new EventProcessReady(eventProcessReady);
        }

        /// <summary>
        /// On failure, ErrorMsg is set before the callback, and the collections hold whatever rows
        /// were read before the error.
        /// </summary>
        public void threadFunc()
        {
            try
            {
                this.readFile();
                this.eventReady(this.clubs, this.persons);
            }
            catch (Exception excp)
            {
                this.errorMsg = this.langHandler.GetLanguageString("Stringtable", "IMPORT_FAILED.Text", this.languageCode);
                ErrorHandler.Trace(excp);
                this.eventReady(this.clubs, this.persons);
            }
        }


        private void readFile()
        {
            TextReader reader = null;
            try
            {
                // On .NET Framework, Encoding.Default is the system ANSI code page, so the file is
                // decoded that way unless it starts with a byte order mark.
                reader = new StreamReader(this.fileForProcessing, Encoding.Default);

                string line = null;
                while ((line = reader.ReadLine()) != null)
                {
                    // Lines that are blank or hold only whitespace are skipped.
                    line = line.Trim();
                    if (!line.Equals(""))
                    {
                        // An exception here, such as a missing column or a licence, card or club
                        // id that is not a number, drops only the rest of this line. A failure at
                        // the club id still keeps the runner added below.
                        try
                        {
                            string[] linetemp = line.Split(';');
                            string clubname = this.GetName(linetemp[COLUMN_CLUBNAME]);
                            // The long club name is the club name, a space and the city, so CLUB12
                            // and TOWN give "CLUB12 TOWN".
                            string clubnameLong = (clubname + ' ' + this.GetName(linetemp[COLUMN_CITY]));
                            clubnameLong = clubnameLong.Replace("\"", "");
                            string clubcode = "";
                            // The club code is the last two characters of the club name, so CLUB12
                            // gives 12; a name shorter than two characters gets an empty code.
                            if (clubname.Length>=2) clubcode = clubname.Substring(clubname.Length - 2);


                            PluginRunnerRegisterPerson person = new PluginRunnerRegisterPerson(
                              Convert.ToInt32(linetemp[COLUMN_LICENSE]),
                              this.GetName(linetemp[COLUMN_SURNAME]),
                              this.GetName(linetemp[COLUMN_FIRSTNAME]),
                              clubname,
                              this.GetBirthyear(linetemp[COLUMN_BIRTHYEAR]),
                              this.GetGender(linetemp[COLUMN_GENDER]),
                              "",
                              Convert.ToInt32(linetemp[COLUMN_CARD]),
                              clubnameLong.Trim(),
                              0.0);

                            // Keys are the raw licence text, so the first line for a licence wins
                            // and later lines for it are dropped; "0042" and "42" are different
                            // keys even though both parse to 42.
                            if (!this.persons.ContainsKey(linetemp[COLUMN_LICENSE]))
                            {
                                this.persons.Add(linetemp[COLUMN_LICENSE], person);
                            }

                            // A runner with no club name is still added, but no club entry is made
                            // for it.
                            if (clubname.Length > 0)
                            {
                                PluginRunnerRegisterClub club = new PluginRunnerRegisterClub(
                                  clubname,
                                  clubnameLong,
                                  clubcode,
                                  "Fra",
                                  Convert.ToInt32(linetemp[COLUMN_CLUBID]));

                                // List.Contains compares with the club type's Equals, so whether a
                                // club counts as a duplicate depends on that type; each check
                                // scans the whole list.
                                if (!this.clubs.Contains(club))
                                {
                                    this.clubs.Add(club);
                                }
                            }

                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                // Errors from opening or reading the file reach threadFunc, whose handler sets
                // ErrorMsg.
                throw excp;
            }
            finally
            {
                // reader stays null if the StreamReader constructor threw, for example on a
                // missing file.
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }


        private string GetName(string data)
        {
            // Removes every double quote, wherever it appears in the field.
            return data.Replace("\"", "");
        }

        private int GetBirthyear(string data)
        {
            try
            {
                int id = Convert.ToInt32(data);

                // Keeps years from 1901 up to the current year, so 1990 is kept, while 1900, 2999
                // or "abc" give 0.
                if (id <= DateTime.Now.Year && id > 1900)
                {
                    return id;
                }
                return 0;
            }
            catch
            {
                return 0;
            }
        }


        private int GetGender(string data)
        {
            // Maps by first letter in any case: "H" gives 1, "f" gives 2, and an empty field or
            // any other letter gives 0.
            if (data.Length == 0) return 0;
            if (data.ToLower()[0] == 'h') return 1;
            if (data.ToLower()[0] == 'f') return 2;

            return 0;
        }
    }
}
