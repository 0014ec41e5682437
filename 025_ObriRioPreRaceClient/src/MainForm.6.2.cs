/*
 * Declares, for one part of the main form, a static lock object, a log4net logger named
 * "RaceServer", and delegate types whose signatures fit course, category, person, import, closing,
 * day-count, index-maintenance and string-lookup calls. A separate Backupper class holds a target
 * directory, a source file path and a minute number. Its Backup method copies the source into that
 * directory under a name built from the minute, and ignores any failure.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using ObriRio.UtilityClasses;
using ObriRio.UserRightsHandler;
using ObriRio.DataAccessLayer;
using ObriRio.PrintingEngine;
using ObriRio.PluginManager;
using ContainerFilter = ObriRio.PluginInterfaces.ContainerFilter;
using PanelName = ObriRio.PluginInterfaces.PanelName;
using System.Management;
using ObriRio.LanguageHandler;
using ObriRio.PluginInterfaces;
using CompetitionSettingsKey = ObriRio.UtilityClasses.CompetitionSettingsKey;
using log4net;

namespace ObriRio.PreRaceClient
{
    /// <summary>
    /// Summary description for MainForm.
    /// </summary>
    public partial class MainForm : System.Windows.Forms.Form, IDatabaseProvider, ILanguageProvider, ILogProvider
    {
        /// <summary>
        /// Static, so one lock object is shared by every MainForm instance and by any code that
        /// reaches it through the class.
        /// </summary>
        public static object logLockObject = new object();
        private static readonly ILog log = LogManager.GetLogger("RaceServer");

        #region Variables
        /// <summary>
        /// Delegate and object used to call gui from other thread
        /// </summary>
        private delegate ObriRio.DataAccessLayer.Course[] DoGetAllCourses();
        private delegate ObriRio.DataAccessLayer.Category[] DoGetAllCategories();
        private delegate ObriRio.DataAccessLayer.Person[] DoGetAllPersons(int competitionId);
        private delegate int DoGetAllPersonsCount();
        private delegate void DoAddPersons(List<ObriRio.DataAccessLayer.ImportPerson> persons);
        private delegate void DoCloseNow();
        private delegate void DoUpdatePersons(List<ObriRio.DataAccessLayer.ImportPerson> persons);
        private delegate int DoGetDays();
        private delegate void doExecuteIndexMaintenance();

        public delegate void ProcessParametersDelegate(object sender, string[] args);

        /// <summary>
        /// Delegate and object used to extract strings in other threads
        /// </summary>
        public delegate string DoGetString(string name);
        public delegate string DoGetFormString(string formName, string name);

        #endregion
    }

    class Backupper
    {
        /// <summary>
        /// The directory is joined to the file name with no separator added, so it must already end
        /// with one.
        /// </summary>
        private string whereTo;
        private string what;
        private int minute;

        public Backupper(string whereTo, string what, int minute)
        {
            this.whereTo = whereTo;
            this.what = what;
            this.minute = minute;
        }

        public void Backup()
        {
            // Any exception is swallowed, for example from a missing source file or a failed
            // directory creation, so callers never learn whether the backup was written.
            try
            {
                if (!Directory.Exists(whereTo))
                {
                    Directory.CreateDirectory(whereTo);
                }

                // With whereTo "bak/" and minute 15 this gives "bak/15_backup.edb", so the same
                // minute value always maps to the same file.
                string fileName = String.Format("{0}{1}_backup.edb", whereTo, minute);
                // Overwrite is enabled, so a later backup with the same minute number replaces the
                // earlier copy.
                File.Copy(what, fileName, true);
            }
            catch { }
        }
    }
}
