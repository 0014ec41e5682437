/*
 * Carries the options and data that one print job needs: output flags as public fields, plus the
 * engine, the categories to print, the competition, the clubs and the database as properties.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Security.Cryptography;
using ObriRio.CommunicationClasses;
using ObriRio.DanishClubMatch;
using ObriRio.AreaMatch;
using ObriRio.UtilityClasses;
using ObriRio.LanguageHandling;
using ObriRio.SettingsHandler;
using ObriRio.DataAccessLayer;
using ObriRio.PrintingEngine;

namespace ObriRio.ResultClient
{	
	public class PrintSettings
	{	
		/// <summary>
		/// Output options read directly by the printing code. printAll, printCompNo,
		/// printTotalTimes, firstNameFirst, showReadyForAwards, colors and cumulativeTimes default
		/// to true, separateChar defaults to ";", and slideShowInterval defaults to 15.
		/// </summary>
		public bool includeDns = false;
        public int bestCount = 0;
        public bool splitTimes = false;
        public bool alphabetical = false;
        public bool longClubNames = false;
        public bool requireNewPage = false;
        public bool summaryLine = false;
        public bool directPrint = false;
        public bool includeOutsiderInResults = false;
        public MatchHandler matchHandler;
        public AreaMatchManager areaMatchManager;
        public bool controlCodes = false;
        public bool combined = false;
        public bool totalResults = false;
        public bool printAll = true;
        public bool printCompNo = true;
        public bool printTotalTimes = true;
        public bool firstNameFirst = true;
        public string separateChar = ";";
        public bool showReadyForAwards = true;
        public int slideShowInterval = 15;
        public string outsidersText = "";
        public bool colors = true;
        public bool cumulativeTimes = true;

        public string legsToPrint = "";
        
        /// <summary>
        /// Job data. The engine, competition, clubs and startup path have no setter and are fixed
        /// by the constructor.
        /// </summary>
        private PrintEngine printEngine;
        private CategoryPrints[] catsToPrint = null;
        private bool timeToHtmlPrint = false;
        private int printType;
        private bool onlinePrint;
        private string applicationStartupPath = "";
        private string filePath = "";
        private Competition competition;
        private Dictionary<string, string> clubs;
        private CompetitionDatabase db;
        private Dictionary<int, Category> categories;
        
        public PrintEngine PrintEngine
		{
			get 
			{
                return printEngine;
			}
        }
        public CategoryPrints[] CatsToPrint
        {
            get
            {
                return catsToPrint;
            }
            set
            {
                catsToPrint = value;
            }
        }
        public bool TimeToHtmlPrint
		{
			get 
			{
                return timeToHtmlPrint;
			}
			set
			{
				timeToHtmlPrint = value;
			}
        }
        public int PrintType
        {
            get
            {
                return printType;
            }
            set
            {
                printType = value;
            }
        }
        public bool OnlinePrint
        {
            get
            {
                return onlinePrint;
            }
            set
            {
                onlinePrint = value;
            }
        }
        public string ApplicationStartupPath
        {
            get
            {
                return applicationStartupPath;
            }
        }
        public string FilePath
        {
            get
            {
                return filePath;
            }
            set
            {
                filePath = value;
            }
        }
        public string FilePath2
        {
            get;
            set;
        }
        public Competition Competition
        {
            get
            {
                return competition;
            }
        }
        public Dictionary<string, string> Clubs
        {
            get
            {
                return clubs;
            }
        }
        public CompetitionDatabase DB
        {
            get
            {
                return db;
            }
            set
            {
                db = value;
            }
        }
        public Dictionary<int, Category> Categories
        {
            get
            {
                return categories;
            }
            set
            {
                categories = value;
            }
        }
        public ILogProvider LogProvider
        {
            get;
            set;
        }

        /// <summary>
        /// Full form, used when an engine and a list of categories are known.
        /// </summary>
        public PrintSettings(PrintEngine pEngine, CategoryPrints[] catsToPrint,
            int printType, bool onlinePrint, string filePath, Competition competition,
            string applicationStartupPath, Dictionary<string, string> clubs)
        {
            printEngine = pEngine;
            this.catsToPrint = catsToPrint;
            this.printType = printType;
            this.onlinePrint = onlinePrint;
            this.filePath = filePath;
            this.competition = competition;
            this.applicationStartupPath = applicationStartupPath;
            this.clubs = clubs;
        }
        /// <summary>
        /// Minimal form. Everything except the competition stays null or at its default.
        /// </summary>
        public PrintSettings(Competition competition)
        {
            this.competition = competition;
        }
	}
}
