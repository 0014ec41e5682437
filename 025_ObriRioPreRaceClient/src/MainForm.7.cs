/*
 * Part of the main window class that provides a shared static lock object, a logger named
 * "RaceServer" and several delegate types, some of them public, that can be handed to
 * Control.Invoke. Its IThreading implementation passes any delegate straight to the form's own
 * Invoke.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.WpfControls.Localization;
using log4net;

namespace ObriRio.PreRaceClient
{
    public partial class MainForm : Form, IDatabaseProvider, ILanguageProvider, ILogProvider, ILocalizationProvider, IThreading
    {
        public static object logLockObject = new object();
        private static readonly ILog log = LogManager.GetLogger("RaceServer");

        /// <summary>
        /// Explicit, so it is reached only through an IThreading reference; Control.Invoke runs the
        /// delegate on the thread that owns the form's handle, blocks until it returns and passes
        /// back its result.
        /// </summary>
        object IThreading.Invoke(Delegate method)
        {
            return this.Invoke(method);
        }

        private delegate void DoAddPersons(List<ImportPerson> persons);
        private delegate void DoCloseNow();
        private delegate Category[] DoGetAllCategories();
        private delegate Course[] DoGetAllCourses();
        private delegate Person[] DoGetAllPersons(int competitionId);
        private delegate int DoGetAllPersonsCount();
        private delegate int DoGetDays();
        public delegate string DoGetFormString(string formName, string name);
        public delegate string DoGetString(string name);
        private delegate void DoUpdatePersons(List<ImportPerson> persons);
        public delegate void ProcessParametersDelegate(object sender, string[] args);
        private delegate void doExecuteIndexMaintenance();
    }
}
