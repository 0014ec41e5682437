/*
 * Provides the announcer's result display pieces. ResultUpdater keeps one selected category and
 * re-renders it as text on a 500 ms polling loop. FinalResultWrapper is a list row for a finished
 * runner that writes itself to a .fns file when built and can be read back by Load. SummaryWrapper
 * is a per-category row of total and finished counts. ShowCategory and NewResults only store data
 * and raise the updated flag under lockobject. Start picks the flag up, chooses a PrintHandler
 * call from resultType and timePointToShow, and passes the text to the observer's top or bottom
 * area.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Text;
using System.Drawing;
using System.Data;
using System.Threading;
using System.Collections.Generic;
using ObriRio.CommunicationClasses;
using ObriRio.PrintingEngine;
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.DanishClubMatch;
using ObriRio.LanguageHandler;

namespace ObriRio.AnnouncerClient
{
	/// <summary>
	/// Each constructor sets exactly one field, leaving the others at their defaults.
	/// </summary>
	public class AnnouncerEventArgs : EventArgs
	{
		public bool fullScreen;
		public Exception ex;
		/// <summary>
		/// Should be "" if no error
		/// </summary>
		public string errorText = "";

		public AnnouncerEventArgs()
		{
		}

		public AnnouncerEventArgs(string errorText)
		{
			this.errorText = errorText;
		}

		public AnnouncerEventArgs(bool fullScreen)
		{
			this.fullScreen = fullScreen;
		}

	}

	public class ResultUpdater
	{
		/// <summary>
		/// Selects which PrintHandler call Start makes on each refresh.
		/// </summary>
		public enum ResultTypes
		{ 
			EPersonal,
			ERelayTimeInChange,
			ERelayLegResults,
			ERelayFinalResults
		}
		IDataObserver observer;
		/// <summary>
		/// A one-element array because the print calls take arrays. Slot 0 is overwritten whenever
		/// the selection or its data changes.
		/// </summary>
		CategoryPrints[] resultsCategory;
		/// <summary>
		/// Its sign selects the rendering for personal results. Below 0 gives the combined finished
		/// list, 0 gives all finished or one course, and above 0 gives results at that split point.
		/// For example, -1 means combined, 0 means finished, and 3 means split 3.
		/// </summary>
		int timePointToShow;
		int courseIdToShow;
		/// <summary>
		/// Raised by ShowCategory and NewResults, and read and cleared by Start.
		/// </summary>
		bool updated = false;
		private Object lockobject = new Object();
		string resultsCategoryName = "";
		bool upperResults = true;
		PrintHandler ph;
		Competition competition;

		string outsidersText = "";
		bool includeOutsiders = false;
		CompetitionDatabase db;
		ResultUpdater.ResultTypes resultType = ResultTypes.EPersonal;

		public ResultUpdater(IDataObserver observer, bool upperResults, string languageCode, string applicationStartupPath, Dictionary<string, string> clubs, Dictionary<string, Dictionary<int, int[]>> printLayouts, string licenseOwner, Competition competition, bool includeOutsiders, string outsidersText, string serverIp, ResultUpdater.ResultTypes resultType)
		{
			this.observer = observer;
			this.upperResults = upperResults;

			// The handler is built once and starts on window output. Course printing switches it
			// to string output temporarily.
			PrintEngine printEngine = PrintEngine.CreateDirectPrinterEngine(applicationStartupPath, licenseOwner,null);
			ph = new PrintHandler(printEngine, null, PrintMedias.Window, languageCode, applicationStartupPath, clubs, printLayouts, competition.GetTimingAccuracy());
			this.competition = competition;
			this.includeOutsiders = includeOutsiders;
			this.outsidersText = outsidersText;

			resultsCategory = new CategoryPrints[1];
			resultsCategory[0] = null;

			// Used only for printing a single course.
			db = new CompetitionDatabase(serverIp, false);

			this.resultType = resultType;
		}

		/// <summary>
		/// Only a change of category name, time point or course stores the snapshot and raises the
		/// flag. A call that repeats the current selection leaves the stored snapshot as it is. A
		/// null category throws inside the try and is swallowed.
		/// </summary>
		public void ShowCategory(CategoryPrints resultsCategory, int timePointToShow, int courseId)
		{
			Monitor.Enter(lockobject);
			try
			{
				if (resultsCategory.Name != resultsCategoryName || timePointToShow != this.timePointToShow || courseId != this.courseIdToShow)
				{
					resultsCategoryName = resultsCategory.Name;
					this.resultsCategory[0] = resultsCategory;
					this.timePointToShow = timePointToShow;
					this.courseIdToShow = courseId;
					updated = true;
				}
			}
			catch { }
			finally
			{
				Monitor.Exit(lockobject);
			}
		}

		/// <summary>
		/// Snapshots for any category other than the selected one are ignored. Until ShowCategory
		/// runs, the selected name is "", so nothing is taken.
		/// </summary>
		public void NewResults(CategoryPrints cp)
		{
			Monitor.Enter(lockobject);
			try
			{
				if (cp.Name == resultsCategoryName)
				{
					resultsCategory[0] = cp;
					updated = true;
				}
			}
			catch { }
			finally
			{
				Monitor.Exit(lockobject);
			}
		}

		public void Start()
		{
			try
			{
				bool update = false;
				while (true)
				{
					System.Threading.Thread.Sleep(500);
					Monitor.Enter(lockobject);
					// The flag is read and cleared as one step under the lock. A change that
					// arrives during rendering raises it again and causes another render on the
					// next pass.
					update = updated;
					updated = false;
					Monitor.Exit(lockobject);

					if (update)
					{
						// Stays empty unless the print call assigns it. Print errors are
						// swallowed, and whatever text exists is still sent to the observer.
						string resultText = "";
						if (resultType == ResultTypes.EPersonal)
						{
							if (timePointToShow < 0)
							{
								Monitor.Enter(lockobject);
								try
								{
									// Merges the selected category before printing the finished
									// list.
									CategoryPrints[] combinedClasses = ResultsCombiner.CombineCategories(resultsCategory, (Day)null, true, false);
									ph.PrintAllFinished(combinedClasses, competition, false, "", false, false, true, true, false, out resultText, includeOutsiders, outsidersText, null, true, false, false);
								}
								catch (Exception ex)
								{ }
								finally
								{
									Monitor.Exit(lockobject);
								}
							}
							else if (timePointToShow < 1)
							{
								Monitor.Enter(lockobject);
								try
								{
									// A positive course id prints that course. Otherwise the
									// uncombined finished list is printed.
									if (courseIdToShow > 0)
									{
										try
										{
											ph.PrintMedia = PrintMedias.String;
											ph.PrintCoursobriRioToString(db, competition, includeOutsiders, outsidersText, null, courseIdToShow, out resultText, resultsCategory);
											ph.PrintMedia = PrintMedias.Window;
										}
										catch
										{
											resultText = "";
										}
									}
									else
										ph.PrintAllFinished(resultsCategory, competition, false, "", false, false, true, true, false, out resultText, includeOutsiders, outsidersText, null, true, false, false);
								}
								catch (Exception ex)
								{ }
								finally
								{
									Monitor.Exit(lockobject);
								}
							}
							else
							{

								Monitor.Enter(lockobject);
								try
								{
									ph.PrintSplitPointResults(resultsCategory, competition, "", false, false, true, out resultText, includeOutsiders, outsidersText, timePointToShow);
								}
								catch (Exception ex)
								{ }
								finally
								{
									Monitor.Exit(lockobject);
								}
							}
						}
						else if (resultType == ResultTypes.ERelayTimeInChange)
						{
							Monitor.Enter(lockobject);
							try
							{
								// Passes the time point as text. This call and the leg-results
								// call differ only in one boolean argument.
								ph.PrintRelayLegResults(resultsCategory, competition, "", timePointToShow.ToString(), false, false, false, false, true, true, out resultText);
							}
							catch (Exception ex)
							{ }
							finally
							{
								Monitor.Exit(lockobject);
							}
						}
						else if (resultType == ResultTypes.ERelayLegResults)
						{
							Monitor.Enter(lockobject);
							try
							{

								ph.PrintRelayLegResults(resultsCategory, competition, "", timePointToShow.ToString(), false, false, false, false, false, true, out resultText);
							}
							catch (Exception ex)
							{ }
							finally
							{
								Monitor.Exit(lockobject);
							}
						}
						else if (resultType == ResultTypes.ERelayFinalResults)
						{
							Monitor.Enter(lockobject);
							try
							{

								ph.PrintRelayFinalResults(resultsCategory, competition, "", false, false, false, false, true, out resultText);
							}
							catch (Exception ex)
							{ }
							finally
							{
								Monitor.Exit(lockobject);
							}
						}


						// The upperResults flag chosen at construction decides which display area
						// receives the text.
						if (upperResults)
							observer.ShowTopResults(resultText, resultType);
						else
							observer.ShowBottomResults(resultText, resultType);
					}
				}
			}
			catch (Exception ex) { }
		}
	}

	/// <summary>
	/// A list row for one finished runner. Column 0 holds the position, and the other columns use
	/// the COLUMN_ indices. Building a row also serializes it to disk, and Load rebuilds it through
	/// the protected serialization constructor.
	/// </summary>
	[Serializable]
	public class FinalResultWrapper : ListViewItem, ISerializable
	{
		/// <summary>
		/// Indices into the seven-cell array passed to the base constructor. Index 0 is the item's
		/// own Text.
		/// </summary>
		const int COLUMN_CATEGORY = 1;
		const int COLUMN_NAME = 2;
		const int COLUMN_CLUB = 3;
		const int COLUMN_TIME = 4;
		const int COLUMN_DIFFERENCE = 5;
		const int COLUMN_EXECUTION = 6;
		int position;
		int secondaryPosition;
		string secondaryTime;
		string secondaryDifference;
		string category;
		string name;
		string club;
		string time;
		string difference;
		string execution;
		int personId;
		int checkingStatus;
		long eventTimeStamp;

		Color defaultBackColor = Color.White;
		Color defaultTextColor = Color.Black;

		public int PersonPosition
		{
			get { return position; }
		}

		public string Category
		{
			get { return category; }
		}

		public int PersonId
		{
			get { return personId; }
		}

		public long EventTimeStamp
		{
			get { return eventTimeStamp; }
		}

		/// <summary>
		/// The position, time and difference cells show the primary value with the secondary one in
		/// brackets. A backColor equal to SystemColors.Control is treated as "no colour" and leaves
		/// white. The row is then written to savePath plus the current ticks and ".fns". An empty
		/// savePath gives a bare file name relative to the current directory.
		/// </summary>
		public FinalResultWrapper(int position,
			int secondaryPosition,
			string category,
			string name,
			string club,
			string time, string secondaryTime,
			string difference, string secondaryDifference,
			string execution,
			string savePath,
			int personId,
			int checkingStatus,
			long eventTimeStamp,
			Color backColor, Color textColor
			)
			: base(new string[] { "", "", "", "", "", "", "" })
		{
			this.position = position;
			this.secondaryPosition = secondaryPosition;
			Text = GetPosition();

			this.category = category;
			SubItems[COLUMN_CATEGORY].Text = category;

			this.name = name;
			SubItems[COLUMN_NAME].Text = name;

			this.club = club;
			SubItems[COLUMN_CLUB].Text = club;

			this.time = time;
			this.secondaryTime = secondaryTime;
			SubItems[COLUMN_TIME].Text = GetTime();

			this.difference = difference;
			this.secondaryDifference = secondaryDifference;
			SubItems[COLUMN_DIFFERENCE].Text = GetDifference();

			this.execution = execution;
			SubItems[COLUMN_EXECUTION].Text = execution;         

			this.personId = personId;
			this.eventTimeStamp = eventTimeStamp;
			this.checkingStatus = checkingStatus;
			if (backColor != SystemColors.Control)
				defaultBackColor = backColor;
			defaultTextColor = textColor;
			// Needed so the per-cell colours below take effect instead of the item's style.
			UseItemStyleForSubItems = false;
			UpdateColors();

			if (this.checkingStatus != (int)Person.CheckStatus.OK)
			{
				SubItems[COLUMN_EXECUTION].BackColor = Color.OrangeRed;
				SubItems[COLUMN_EXECUTION].ForeColor = Color.White;
			}


			string filePath = savePath;
			if (filePath != "" && !filePath.EndsWith("\\"))
				filePath += "\\";
			filePath += DateTime.Now.Ticks.ToString() + ".fns";
			// Spaces out ticks-based file names when rows are built back to back on the same
			// thread.
			Thread.Sleep(50);

			this.Save(filePath);
		}

		/// <summary>
		/// Keys written by GetObjectData are read back here. The timestamp and the three secondary
		/// values fall back to now, 0 and "" when a file lacks them. Only the execution cell is
		/// coloured here. Load then sets the default colours, and Unhighlight applies them.
		/// </summary>
		protected FinalResultWrapper(SerializationInfo info,
		   StreamingContext context) : base(new string[] { "", "", "", "", "", "", "" })
		{
			if (info == null)
				throw new ArgumentNullException("info");

			position = info.GetInt32("position");
			category = info.GetString("category");
			name = info.GetString("name");
			club = info.GetString("club");
			time = info.GetString("time");
			difference = info.GetString("difference");
			execution = info.GetString("execution");
			UseItemStyleForSubItems = false;
			personId = info.GetInt32("personid");
			checkingStatus = info.GetInt32("checkingstatus");
			try
			{
				eventTimeStamp = (long)info.GetValue("eventTimeStamp", typeof(long));
			}
			catch
			{
				eventTimeStamp = DateTime.Now.Ticks;
			}

			try
			{
				secondaryPosition = info.GetInt32("secondaryPosition");
			}
			catch
			{
				secondaryPosition = 0;
			}
			try
			{
				secondaryTime = info.GetString("secondaryTime");
			}
			catch
			{
				secondaryTime = "";
			}
			try
			{
				secondaryDifference = info.GetString("secondaryDifference");
			}
			catch
			{
				secondaryDifference = "";
			}

			Text = GetPosition();
			SubItems[COLUMN_CATEGORY].Text = category;
			SubItems[COLUMN_NAME].Text = name;
			SubItems[COLUMN_CLUB].Text = club;
			SubItems[COLUMN_TIME].Text = GetTime();
			SubItems[COLUMN_DIFFERENCE].Text = GetDifference();
			SubItems[COLUMN_EXECUTION].Text = execution;
			if (checkingStatus != (int)Person.CheckStatus.OK)
			{
				SubItems[COLUMN_EXECUTION].BackColor = Color.OrangeRed;
				SubItems[COLUMN_EXECUTION].ForeColor = Color.Black;
			}         
			

		}

		/// <summary>
		/// Key names must match the deserialization constructor. Colours are not stored.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			info.AddValue("position", position);
			info.AddValue("category", category);
			info.AddValue("name", name);
			info.AddValue("club", club);
			info.AddValue("time", time);
			info.AddValue("difference", difference);
			info.AddValue("execution", execution);
			info.AddValue("personid", personId);
			info.AddValue("checkingstatus", checkingStatus);
			info.AddValue("eventTimeStamp", eventTimeStamp);

			info.AddValue("secondaryPosition", secondaryPosition);
			info.AddValue("secondaryTime", secondaryTime);
			info.AddValue("secondaryDifference", secondaryDifference);



		}

		/// <summary>
		/// FileMode.Create overwrites an existing file. On failure the stream is closed, the
		/// partial file is deleted, and all errors are swallowed.
		/// </summary>
		void Save(string filePath)
		{
			if (filePath == "")
				return;

			Stream output = null;
			try
			{
				output = System.IO.File.Open(filePath, FileMode.Create);
				BinaryFormatter bf1 = new BinaryFormatter();
				bf1.Serialize(output, this);
				output.Close();
			}
			catch
			{
				try
				{
					if (output != null)
						output.Close();
					System.IO.File.Delete(filePath);
				}
				catch { }
			}
		}

		/// <summary>
		/// The binder accepts only FinalResultWrapper. Any file that fails to open or deserialize
		/// is deleted, and null is returned. A SystemColors.Control back colour becomes white, as
		/// in the main constructor.
		/// </summary>
		public static FinalResultWrapper Load(string file, Color backColor, Color textColor)
		{
			Stream output = null;
			try
			{
				output = System.IO.File.Open(file, FileMode.Open);
				BinaryFormatter bf1 = new BinaryFormatter();
				bf1.Binder = new FinalResultBinder();
				FinalResultWrapper res = (FinalResultWrapper)bf1.Deserialize(output);
				output.Close();
				res.defaultBackColor = backColor;
				res.defaultTextColor = textColor;
				if (backColor == SystemColors.Control)
					res.defaultBackColor = Color.White;
				return res;

			}
			catch
			{
				try
				{
					if (output != null)
						output.Close();
					System.IO.File.Delete(file);
				}
				catch { }

				return null;
			}
		}

		/// <summary>
		/// Examples: (3, 0) gives "3.", (3, 5) gives "3. / (5.)", (0, 5) gives "--- / (5.)", and
		/// any non-positive pair gives "---".
		/// </summary>
		string GetPosition()
		{
			if (position > 0)
			{
				if (secondaryPosition > 0)
					return string.Format("{0}. / ({1}.)", position, secondaryPosition);
				else
					return position.ToString() + ".";
			}
			else
			{
				if (secondaryPosition > 0)
					return string.Format("--- / ({0}.)", secondaryPosition);
				else
					return "---";
			}
		}

		string GetTime()
		{
			return GetText(time, secondaryTime);
		}

		string GetDifference()
		{
			return GetText(difference, secondaryDifference);
		}

		/// <summary>
		/// Examples: ("12:34", "") gives "12:34", ("", "1:02:00") gives "--- / (1:02:00)", and ("",
		/// "") gives "---".
		/// </summary>
		string GetText(string primary, string secondary)
		{
			if (primary == "")
			{
				if (secondary == "")
					return "---";
				else
					return string.Format("--- / ({0})", secondary);
			}
			else
			{
				if (secondary == "")
					return primary;
				else
					return string.Format("{0} / ({1})", primary, secondary);
			}

		}


		/// <summary>
		/// The execution cell is recoloured only for OK runners, so the orange-red status marker on
		/// other runners stays.
		/// </summary>
		void SetColorsForColumns(Color backColor, Color textColor)
		{
			BackColor = backColor;
			ForeColor = textColor;
			SubItems[COLUMN_CATEGORY].BackColor = backColor;
			SubItems[COLUMN_CATEGORY].ForeColor = textColor;

			SubItems[COLUMN_CLUB].BackColor = backColor;
			SubItems[COLUMN_CLUB].ForeColor = textColor;

			SubItems[COLUMN_DIFFERENCE].BackColor = backColor;
			SubItems[COLUMN_DIFFERENCE].ForeColor = textColor;

			SubItems[COLUMN_NAME].BackColor = backColor;
			SubItems[COLUMN_NAME].ForeColor = textColor;

			SubItems[COLUMN_TIME].BackColor = backColor;
			SubItems[COLUMN_TIME].ForeColor = textColor;

			if (checkingStatus == (int)Person.CheckStatus.OK)
			{
				SubItems[COLUMN_EXECUTION].BackColor = backColor;
				SubItems[COLUMN_EXECUTION].ForeColor = textColor;
			}

		}

		/// <summary>
		/// Applies the defaults first, then overrides them for the podium. Position 1 is lime green
		/// with white text in column 0, and positions 2 and 3 are yellow.
		/// </summary>
		void UpdateColors()
		{
			SetColorsForColumns(defaultBackColor, defaultTextColor);

			if (position == 1)
			{
				BackColor = Color.LimeGreen;
				ForeColor = Color.White;
				SubItems[COLUMN_CATEGORY].BackColor = Color.LimeGreen;
				SubItems[COLUMN_CATEGORY].ForeColor = Color.Black;

				SubItems[COLUMN_CLUB].BackColor = Color.LimeGreen;
				SubItems[COLUMN_CLUB].ForeColor = Color.Black;

				SubItems[COLUMN_DIFFERENCE].BackColor = Color.LimeGreen;
				SubItems[COLUMN_DIFFERENCE].ForeColor = Color.Black;

				SubItems[COLUMN_NAME].BackColor = Color.LimeGreen;
				SubItems[COLUMN_NAME].ForeColor = Color.Black;

				SubItems[COLUMN_TIME].BackColor = Color.LimeGreen;
				SubItems[COLUMN_TIME].ForeColor = Color.Black;

				if (checkingStatus == (int)Person.CheckStatus.OK)
				{
					SubItems[COLUMN_EXECUTION].BackColor = Color.LimeGreen;
					SubItems[COLUMN_EXECUTION].ForeColor = Color.Black;
				}
			}
			else if (position == 2 || position == 3)
			{
				BackColor = Color.Yellow;
				ForeColor = Color.Black;
				SubItems[COLUMN_CATEGORY].BackColor = Color.Yellow;
				SubItems[COLUMN_CATEGORY].ForeColor = Color.Black;

				SubItems[COLUMN_CLUB].BackColor = Color.Yellow;
				SubItems[COLUMN_CLUB].ForeColor = Color.Black;

				SubItems[COLUMN_DIFFERENCE].BackColor = Color.Yellow;
				SubItems[COLUMN_DIFFERENCE].ForeColor = Color.Black;

				SubItems[COLUMN_NAME].BackColor = Color.Yellow;
				SubItems[COLUMN_NAME].ForeColor = Color.Black;

				SubItems[COLUMN_TIME].BackColor = Color.Yellow;
				SubItems[COLUMN_TIME].ForeColor = Color.Black;

				if (checkingStatus == (int)Person.CheckStatus.OK)
				{
					SubItems[COLUMN_EXECUTION].BackColor = Color.Yellow;
					SubItems[COLUMN_EXECUTION].ForeColor = Color.Black;
				}
			}
		}

		/// <summary>
		/// Same effect as SetColorsForColumns with the defaults. It drops any podium highlight and
		/// keeps the status marker.
		/// </summary>
		public void Unhighlight()
		{
			BackColor = defaultBackColor;
			ForeColor = defaultTextColor;
			SubItems[COLUMN_CATEGORY].BackColor = defaultBackColor;
			SubItems[COLUMN_CATEGORY].ForeColor = defaultTextColor;

			SubItems[COLUMN_CLUB].BackColor = defaultBackColor;
			SubItems[COLUMN_CLUB].ForeColor = defaultTextColor;

			SubItems[COLUMN_DIFFERENCE].BackColor = defaultBackColor;
			SubItems[COLUMN_DIFFERENCE].ForeColor = defaultTextColor;

			SubItems[COLUMN_NAME].BackColor = defaultBackColor;
			SubItems[COLUMN_NAME].ForeColor = defaultTextColor;

			SubItems[COLUMN_TIME].BackColor = defaultBackColor;
			SubItems[COLUMN_TIME].ForeColor = defaultTextColor;

			if (checkingStatus == (int)Person.CheckStatus.OK)
			{
				SubItems[COLUMN_EXECUTION].BackColor = defaultBackColor;
				SubItems[COLUMN_EXECUTION].ForeColor = defaultTextColor;
			}
		}

		/// <summary>
		/// The assembly name is ignored and only the full type name is checked. Any other type
		/// throws, which makes Load delete the file.
		/// </summary>
		sealed class FinalResultBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				if (typeName == typeof(FinalResultWrapper).FullName)
					return typeof(FinalResultWrapper);
				throw new SerializationException("Unexpected type: " + typeName);
			}
		}

	}

	#region SummaryWrapper
	/// <summary>
	/// One summary row per category showing total, finished and an awards-ready text.
	/// </summary>
	class SummaryWrapper : ListViewItem
	{
		const int COLUMN_TOTAL = 1;
		const int COLUMN_FINISHED = 2;
		const int COLUMN_AWARDS = 3;
		Color defaultBackColor;
		Color defaultTextColor;

		string categoryName;
		int total;
		int finished;

		public string CategoryName
		{
			get { return categoryName; }
		}

		/// <summary>
		/// As in FinalResultWrapper, a SystemColors.Control background becomes white.
		/// </summary>
		public SummaryWrapper(string categoryName, int total, int finished, string readyForAwards, Color defaultBackColor, Color defaultTextColor)
			: base(new string[] { "", "", "", "" })
		{

			this.categoryName = categoryName;
			this.total = total;
			this.finished = finished;
			this.defaultBackColor = defaultBackColor;
			if (defaultBackColor == SystemColors.Control)
				this.defaultBackColor = Color.White;
			this.defaultTextColor = defaultTextColor;

			Text = this.categoryName;
			SubItems[COLUMN_TOTAL].Text = this.total.ToString();
			SubItems[COLUMN_FINISHED].Text = this.finished.ToString();
			SubItems[COLUMN_AWARDS].Text = readyForAwards;

			UpdateColor();

		}

		/// <summary>
		/// Equal counts turn the row green, including a 0/0 category. Any non-empty awards text
		/// turns that cell green.
		/// </summary>
		void UpdateColor()
		{
			if (total == finished)
			{
				BackColor = Color.LimeGreen;
				ForeColor = Color.Black;
				SubItems[COLUMN_TOTAL].BackColor = Color.LimeGreen;
				SubItems[COLUMN_TOTAL].ForeColor = Color.Black;
				SubItems[COLUMN_FINISHED].BackColor = Color.LimeGreen;
				SubItems[COLUMN_FINISHED].ForeColor = Color.Black;
			}
			else
			{
				BackColor = defaultBackColor;
				ForeColor = defaultTextColor;
				SubItems[COLUMN_TOTAL].BackColor = defaultBackColor;
				SubItems[COLUMN_TOTAL].ForeColor = defaultTextColor;
				SubItems[COLUMN_FINISHED].BackColor = defaultBackColor;
				SubItems[COLUMN_FINISHED].ForeColor = defaultTextColor;
			}

			if (SubItems[COLUMN_AWARDS].Text == "")
			{
				SubItems[COLUMN_AWARDS].BackColor = defaultBackColor;
				SubItems[COLUMN_AWARDS].ForeColor = defaultTextColor;
			}
			else
			{
				SubItems[COLUMN_AWARDS].BackColor = Color.LimeGreen;
				SubItems[COLUMN_AWARDS].ForeColor = Color.Black;
			}
		}

		/// <summary>
		/// The category name stays fixed. Only the counts, the awards text and the colours are
		/// refreshed.
		/// </summary>
		public void Update(int total, int finished, string readyForAwards)
		{
			this.total = total;
			this.finished = finished;
			SubItems[COLUMN_TOTAL].Text = this.total.ToString();
			SubItems[COLUMN_FINISHED].Text = this.finished.ToString();
			SubItems[COLUMN_AWARDS].Text = readyForAwards;

			UpdateColor();
		}
	}
	
	#endregion
}
