/*
 * Holds the choices for one print job: the output type, target file paths, the categories to
 * print, the competition and club data, and a set of public option fields with defaults.
 * PrintObjectManager.ShowAndGetPrintSettings fills the full constructor, then overwrites option
 * fields from stored settings and dialogs. It also sets DB, Categories, LogProvider and FilePath2
 * afterwards, so those stay null until a caller assigns them.
 */
using System.Collections.Generic;
using ObriRio.PrintingEngine;
using ObriRio.CommunicationClasses;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using ObriRio.SettingsHandler;
using System.Windows.Forms;
using ObriRio.ResultClient.Forms;
using ObriRio.DanishClubMatch;
using ObriRio.AreaMatch;

namespace ObriRio.ResultClient
{
	public class PrintSettings
	{
		#region Properties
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
		#endregion

		#region Member Variables
		/// <summary>
		/// Option fields with their defaults. ShowAndGetPrintSettings overwrites includeDns,
		/// showReadyForAwards, includeOutsiderInResults and outsidersText from the final_results
		/// settings section on each call that gets past the print type choice, and others only for
		/// particular print kinds. The defaults here remain for any print kind that sets nothing.
		/// </summary>
		public bool printAll = true;
		public bool printCompNo = true;
		public bool printTotalTimes = true;
		public bool firstNameFirst = true;
		public string separateChar = ";";
		public bool showReadyForAwards = true;
		public int slideShowInterval = 15;
		public string outsidersText = "";
		public bool includeDns = false;
		public bool includeOutsiderInResults = false;
		public int bestCount = 0;
		public bool splitTimes = false;
		public bool alphabetical = false;
		public bool colors = true;
		public bool cumulativeTimes = true;
		public bool longClubNames = false;
		public bool requireNewPage = false;
		public bool summaryLine = false;
		public bool directPrint = false;
		public string legsToPrint = "";
		public MatchHandler matchHandler;
		public AreaMatchManager areaMatchManager;
		public bool controlCodes = false;
		public bool combined = false;
		public bool totalResults = false;

		#endregion

		#region Private Member Variables
		private PrintEngine printEngine = null;
		private CategoryPrints[] catsToPrint;
		private bool timeToHtmlPrint = false;
		/// <summary>
		/// Output kind as chosen in GetPrintType: 1 printer, 2 preview, 4 HTML, 8 file; 0 is the
		/// default here.
		/// </summary>
		private int printType = 0;
		private bool onlinePrint = false;
		private string applicationStartupPath = "";
		private Competition competition;
		private string filePath = "";
		private Dictionary<string, string> clubs = null;
		private CompetitionDatabase db = null;
		private Dictionary<int, Category> categories = null;
		#endregion

		/// <summary>
		/// Stores the passed array and dictionary references as they are, so later changes the
		/// caller makes to catsToPrint or clubs show through here.
		/// </summary>
		public PrintSettings(PrintEngine pEngine, CategoryPrints[] catsToPrint, int printType, bool onlinePrint, 
			string filePath, Competition competition, string applicationStartupPath, Dictionary<string, string> clubs)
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
		/// Only the competition is set; the print engine, categories, clubs and paths keep their
		/// defaults (null or empty), so callers must assign anything else the print needs.
		/// </summary>
		public PrintSettings(Competition competition)
		{
			this.competition = competition;
		}
	}
}
