/*
 * Represents one category or subcategory as a row in a results list view, with cells for the name,
 * total competitors, finished count, printed count and awards status. The row holds the category's
 * CategoryPrints data, a record of the last print for each print type, and a three-state awards
 * flag. After each change to that state, UpdateColors recolours the cells. The constructor,
 * UpdateCP and AddPrinted call Save, which writes the whole row to its own .cat file through
 * BinaryFormatter, and Load reads it back through the serialization constructor. Equality depends
 * only on the category and subcategory ids.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;
using ObriRio.CommunicationClasses;
using ObriRio.UtilityClasses;
using System.Collections.Generic;

namespace ObriRio.ResultClient
{
    /// <summary>
    /// Serialization is custom: GetObjectData writes named keys and the protected constructor reads
    /// the same keys back, so a key renamed on one side and not the other breaks loading of saved
    /// files.
    /// </summary>
    [Serializable]
    public class CategoryWrapper : ListViewItem , ISerializable, IEquatable<CategoryWrapper>
    {
        /// <summary>
        /// Used as the row colours when nothing overrides them; a back colour equal to
        /// SystemColors.Control passed to the constructor or UpdateColors leaves White in place.
        /// </summary>
        Color defaultBackColor = Color.White;
        Color defaultTextColor = Color.Black;

        /// <summary>
        /// These index SubItems, where index 0 is the item Text (the name). The five-element base
        /// array creates indices 0 to 4; a row built by the two-name constructor has only indices 0
        /// and 1.
        /// </summary>
        const int COLUMN_TOTAL = 1;
        public const int COLUMN_FINISHED = 2;
        public const int COLUMN_PRINTED = 3;
        public const int COLUMN_AWARDS = 4;
        public int AutoTime { get { return autoTime; } set { autoTime = value; } }
        public int AutoAmount { get { return autoAmount; } set { autoAmount = value; } }
        public int Auto { get { return auto; } set { auto = value; } }

        /// <summary>
        /// Save does nothing while this is empty. Only the full constructor sets it, and only when
        /// a save path is given, or it is restored from a saved file.
        /// </summary>
        string filePath = "";

        int subCategoryId;
        int categoryId;
        int competitorCount;

        string name;
        bool isSubcategory;

        int autoTime = 10;
        int autoAmount = 5;

        CategoryPrints cp;
        PrintObject.Prints selectedPrint;
        /// <summary>
        /// The finished count taken at construction or at the last UpdateCP. ToString shows it as
        /// the middle number, between the printed count and competitorCount.
        /// </summary>
        int totalCount;

        /// <summary>
        /// For each print type, the finished count and time of its most recent print. Each
        /// AddPrinted replaces the entry for its type.
        /// </summary>
        Dictionary<PrintObject.Prints, PrintStatusWrapper> printCounts;

        /// <summary>
        /// Set only by the two-name constructor; SelectedPrint stops early for such rows because
        /// they lack the printed column.
        /// </summary>
        bool prerace;
        int auto;

        /// <summary>
        /// Awards state. 0 means not ready, 1 means ready but no qualifying print yet (orange), and
        /// 2 means a qualifying print was made after becoming ready (green).
        /// </summary>
        int readyForAwards;
        /// <summary>
        /// Time of day of the last awards evaluation. UpdateAwards skips any call made within the
        /// next five seconds; after an evaluation at 10:00:00, calls before 10:00:05 return early.
        /// </summary>
        TimeSpan lastAwardsUpdate = TimeSpan.MinValue;
        TimeSpan AWARDS_UPDATE_INTERVAL_TICKS = TimeSpan.FromSeconds(5.0);
        TimeSpan competitionStartTime;
        bool includeOutsidersInResults;

        /// <summary>
        /// Compares the displayed text of the total and finished cells, so "12" and "12" give true.
        /// Text that does not parse, or missing cells, raises an exception that is swallowed, and
        /// the result is false.
        /// </summary>
        public bool IsReady
        {
            get
            {
                try
                {
                    if (Convert.ToInt32(this.SubItems[COLUMN_TOTAL].Text) == Convert.ToInt32(this.SubItems[COLUMN_FINISHED].Text))
                        return true;
                }
                catch { }
                return false;
            }
        }

        /// <summary>
        /// The printed cell's Tag holds the finished count of the last print of the selected type.
        /// Any difference from the current finished count means a print is due. A missing cp, a
        /// null Tag or a missing cell gives false.
        /// </summary>
        public bool NeedsPrinting
        {
            get
            {
                try
                {
                    int currentPrint = (int)this.SubItems[COLUMN_PRINTED].Tag;

                    if (currentPrint != cp.FinishedCount)
                        return true;
                }
                catch { }
                return false;
            }
        }

        public string CatName
        {
            get
            {
                return name;
            }
        }

        public CategoryPrints CP
        {
            get
            {
                return cp;
            }
        }
        /// <summary>
        /// Returns 0 when no CategoryPrints has been set, as for comparison and pre-race rows.
        /// </summary>
        public long TimeStamp
        {
            get
            {
                if (cp != null)
                    return cp.TimeStamp;

                return 0;
            }
        }

        /// <summary>
        /// True only when a CategoryPrints exists and its prize setting is not PRIZE_NONE;
        /// UpdateAwards uses this to skip categories without awards.
        /// </summary>
        public bool HasAwards
        {
            get
            {
                if (cp != null)
                {
                    if (cp.PrizeSetting != CategoryPrints.PRIZE_NONE)
                        return true;
                }
                return false;
            }
        }
        
        public int SubCategoryId { get { return subCategoryId; } }
        public int CategoryId { get { return categoryId; } }
        public bool IsSubcategory { get { return isSubcategory; } }

        /// <summary>
        /// Builds a bare object holding only the two ids, with no cells, name or prints, for use
        /// with Equals, which compares only those ids.
        /// </summary>
        protected CategoryWrapper(int catId, int subCatId)
        {
            categoryId = catId;
            subCategoryId = subCatId;
        }

        /// <summary>
        /// Restores a row saved by Save. The stream must hold a non-null CategoryPrints, because
        /// cp.FinishedCount is read below. The printed cell restarts at 0 and is filled from
        /// printCounts only when SelectedPrint is called.
        /// </summary>
        protected CategoryWrapper(SerializationInfo info, StreamingContext context)
            : base(new string[] { "", "", "", "", "" })
        {
            if (info == null)
                throw new System.ArgumentNullException("info");

            subCategoryId = (int)info.GetValue("subCatId", typeof(int));
            categoryId = (int)info.GetValue("catId", typeof(int));
            competitorCount = (int)info.GetValue("compCount", typeof(int));

            name = (string)info.GetValue("catName", typeof(string));
            isSubcategory = (bool)info.GetValue("isSubCat", typeof(bool));
            // Read as object and cast, matching the way GetObjectData adds it.
            cp = (CategoryPrints)info.GetValue("categoryPrints", typeof(object));
            selectedPrint = (PrintObject.Prints)info.GetValue("selectedPrint", typeof(int));
            totalCount = (int)info.GetValue("totalCount", typeof(int));

            filePath = (string)info.GetValue("filePath", typeof(string));

            printCounts = (Dictionary<PrintObject.Prints, PrintStatusWrapper>)info.GetValue("printCounts", typeof(object));

            // The four reads share one try, so a file lacking any of these keys, even only
            // slideShow, resets all three auto values to 0, 10 and 5.
            try
            {
                autoTime = (int)info.GetValue("autoTime", typeof(int));
                autoAmount = (int)info.GetValue("autoAmount", typeof(int));
                auto = (int)info.GetValue("auto", typeof(int));
         
                //Meos had a Slidshow option in the catlist xml but It was never used in the Event module we deecided not use that again.
                int slideShow = (int)info.GetValue("slideShow", typeof(int));  // will be always 0 from the new built in events now
            }
            catch
            {
                auto = 0;
                autoTime = 10;
                autoAmount = 5;
            }
            // Files written without this key load as not ready.
            try
            {
                readyForAwards = info.GetInt32("readyForAwards");
            }
            catch
            {
                readyForAwards = 0;
            }
            this.UseItemStyleForSubItems = false;

            this.Text = name;
            this.SubItems[COLUMN_TOTAL].Text = competitorCount.ToString();
            this.SubItems[COLUMN_FINISHED].Text = cp.FinishedCount.ToString();
            this.SubItems[COLUMN_FINISHED].Tag = cp.FinishedCount;
            this.SubItems[COLUMN_PRINTED].Text = "0";
            this.SubItems[COLUMN_PRINTED].Tag = 0;
            // A stored value of 2 also shows "OK"; any negative value leaves the cell blank, as
            // the base array created it.
            if (readyForAwards == 0)
            {
                this.SubItems[COLUMN_AWARDS].Text = "";
            }
            else if (readyForAwards > 0)
            {
                this.SubItems[COLUMN_AWARDS].Text = "OK";
            }
            // Starts the throttle at load time, so UpdateAwards will not re-evaluate awards for
            // five seconds after a row is restored.
            lastAwardsUpdate = DateTime.Now.TimeOfDay;
        }

        /// <summary>
        /// Main constructor. cp must not be null, since its counts are read at once. It evaluates
        /// awards readiness against the competition start and the current time, builds the file
        /// path, writes the first save and then sets the colours.
        /// </summary>
        public CategoryWrapper(int categoryId, int subCategoryId, string name, bool isSubcategory, CategoryPrints cp, string savePath, int listboxOrder, int competitorCount, Color backColor, Color textColor, TimeSpan competitionStartTime, bool includeOutsidersInResults)
            : base(new string[] { "", "", "", "", ""})
        {
            this.UseItemStyleForSubItems = false;

            this.Text = name;

            this.SubItems[COLUMN_TOTAL].Text = competitorCount.ToString();
            this.SubItems[COLUMN_FINISHED].Text = cp.FinishedCount.ToString();
            this.SubItems[COLUMN_FINISHED].Tag = cp.FinishedCount;
            this.SubItems[COLUMN_PRINTED].Text = "0";
            this.SubItems[COLUMN_PRINTED].Tag = 0;
            this.competitionStartTime = competitionStartTime;
            this.includeOutsidersInResults = includeOutsidersInResults;
            if (cp.ReadyForAwards(this.competitionStartTime, DateTime.Now.TimeOfDay, this.includeOutsidersInResults) == true)
            {
                this.SubItems[COLUMN_AWARDS].Text = "OK";
                readyForAwards = 1;
            }
            else
            {
                this.SubItems[COLUMN_AWARDS].Text = "";
                readyForAwards = 0;
            }
            if (backColor != SystemColors.Control)
            {
                this.defaultBackColor = backColor;
            }
            defaultTextColor = textColor;

            this.printCounts = new Dictionary<PrintObject.Prints, PrintStatusWrapper>();

            this.name = name;
            this.isSubcategory = isSubcategory;
            this.subCategoryId = subCategoryId;
            this.categoryId = categoryId;
            this.competitorCount = competitorCount;
      
            this.cp = cp;
            totalCount = cp.FinishedCount;

            // Adds a trailing backslash when missing. With savePath "C:\res", listboxOrder 7 and
            // name "H21", the file becomes "C:\res\0007H21.cat"; the four-digit order prefix keeps
            // files sorted in list order.
            if (savePath != "" && savePath.EndsWith("\\") == false)
                savePath += @"\";

            if (savePath != "")
                this.filePath = String.Format(@"{0}{1:0000}{2}{3}", savePath, listboxOrder, this.name, ".cat");

            //no Autoprint and slide show in the first save
            auto = 0;
            autoTime = 10;
            autoAmount = 5;

            // Runs after the auto fields are reset, so the first saved file always has auto 0,
            // autoTime 10 and autoAmount 5.
            Save();
            UpdateColors();
            lastAwardsUpdate = DateTime.Now.TimeOfDay;
        }

        /// <summary>
        /// Pre-race row with only two cells, the name and one more. It has no CategoryPrints and no
        /// file path, so Save does nothing. The name is "category - subcategory" when a subcategory
        /// name is given, and the bare category name otherwise.
        /// </summary>
        public CategoryWrapper(int categoryId, int subCategoryId, string categoryName, string subCategoryName)
            : base(new string[] {"", ""})
        {
            this.UseItemStyleForSubItems = false;

            this.printCounts = new Dictionary<PrintObject.Prints, PrintStatusWrapper>();

            if (subCategoryName == "")
            {
                this.name = categoryName;
                this.isSubcategory = false;
            }
            else
            {
                this.name = categoryName + " - " + subCategoryName;
                this.isSubcategory = true;
            }
            this.subCategoryId = subCategoryId;
            this.categoryId = categoryId;
            this.Text = this.name;

            this.prerace = true;

            this.autoTime = 5;
            this.autoAmount = 10;

            lastAwardsUpdate = DateTime.Now.TimeOfDay;
        }

        /// <summary>
        /// The start time and outsiders flag are stored before UpdateValues because UpdateValues
        /// passes them to ReadyForAwards. Save follows so the file holds the new prints, and
        /// resetting the throttle keeps UpdateAwards from repeating the same evaluation within five
        /// seconds.
        /// </summary>
        public void UpdateCP(CategoryPrints CP, TimeSpan competitionStartTime, bool includeOutsidersInResults)
        {
            this.competitionStartTime = competitionStartTime;
            this.includeOutsidersInResults = includeOutsidersInResults;
            cp = CP;
            totalCount = CP.FinishedCount;
            competitorCount = CP.TotalCount;
            UpdateValues();
            Save();
            lastAwardsUpdate = DateTime.Now.TimeOfDay;
        }

        /// <summary>
        /// Replaces the base colours (keeping the old back colour when SystemColors.Control is
        /// passed) and reapplies the full colour rules.
        /// </summary>
        public void UpdateColors(Color backColor, Color textColor)
        {
            if (backColor != SystemColors.Control)
            {
                this.defaultBackColor = backColor;
            }
            defaultTextColor = textColor;

            UpdateColors();
        }

        /// <summary>
        /// Only stores the flag. It takes effect the next time readiness is evaluated in
        /// UpdateAwards, UpdateValues or UpdateCP.
        /// </summary>
        public void UpdateIncludeOutsidersInResults(bool include)
        {
            includeOutsidersInResults = include;
        }


        /// <summary>
        /// Without a CategoryPrints, the current count stays 0; otherwise it is FinishedCount when
        /// DNS is included and StartedCount when not. With no entry for the print type, count and
        /// time stay 0, the same zero-tick value that AutoPrintThread checks for.
        /// </summary>
        public void GetLastFinishedPrintCountAndTime(out int count, out TimeSpan time, out int currentFinishedCount, bool includeDns, PrintObject.Prints print)
        {
            count = 0;
            time = TimeSpan.FromTicks(0);
            currentFinishedCount = 0;

            if (cp != null)
            {
                if (includeDns == true)
                    currentFinishedCount = cp.FinishedCount;
                else
                    currentFinishedCount = cp.StartedCount;
            }

            if (printCounts.ContainsKey(print))
            {
                PrintStatusWrapper psw = printCounts[print];
                count = psw.printed;
                time = psw.time2;
            }
        }

        /// <summary>
        /// adds a print to the list of printed items
        /// </summary>
        public void AddPrinted(PrintObject.Prints print, TimeSpan now)
        {

            // Hours and minutes are both padded to two digits and joined by
            // Utilities.GetTimeDelimiter; argument 0 is the delimiter, which the format places
            // between the two numbers.
            string time = String.Format("{1:00}{0}{2:00}", Utilities.GetTimeDelimiter(), now.Hours, now.Minutes);

            // Without CategoryPrints nothing is recorded, recoloured or saved.
            if (cp == null)
                return;

            // Stores the finished count at print time, so a later NeedsPrinting or UpdateColors
            // can see results that arrived afterwards.
            if (printCounts.ContainsKey(print))
                printCounts[print] = new PrintStatusWrapper(cp.FinishedCount, time, now);
            else
                printCounts.Add(print, new PrintStatusWrapper(cp.FinishedCount, time, now));

            // Only a print of the type currently selected changes the visible printed cell; other
            // types are recorded silently.
            if (print == selectedPrint)
            {
                this.SubItems[COLUMN_PRINTED].Text = cp.FinishedCount.ToString() + "  (" + time + ")";
                this.SubItems[COLUMN_PRINTED].Tag = cp.FinishedCount;
            }

            // Moves the awards state from 1 to 2 only for these four print types. A print made
            // while the state is 0 does not mark awards as done.
            if (readyForAwards == 1)
            {
                if (print == PrintObject.Prints.EAwarded || print == PrintObject.Prints.EFinalResults ||
                    print == PrintObject.Prints.EFinished || print == PrintObject.Prints.ESuccess)
                {
                    readyForAwards = 2;
                }
            }

            UpdateColors();
            Save();
        }

        /// <summary>
        /// The selection is stored even for pre-race rows, so it holds if the row later gets a
        /// printed column.
        /// </summary>
        public void SelectedPrint(PrintObject.Prints print)
        {
            selectedPrint = print;
            if (prerace)
                return;

            PrintStatusWrapper psw;

            if (printCounts.TryGetValue(print, out psw))
            {
                this.SubItems[COLUMN_PRINTED].Text = psw.printed.ToString() + "  (" + psw.time + ")";
                this.SubItems[COLUMN_PRINTED].Tag = psw.printed;
            }
            else
            {
                this.SubItems[COLUMN_PRINTED].Text = "0";
                this.SubItems[COLUMN_PRINTED].Tag = 0;
            }
            UpdateColors();
        }

        /// <summary>
        /// FileMode.Create truncates any existing file. If opening or serializing fails, the file
        /// is deleted so Load never meets a half-written copy, and any further failure is ignored.
        /// </summary>
        public void Save()
        {
            if (filePath == "")
                return;

            System.IO.Stream s = null;

            try
            {
                s = System.IO.File.Open(filePath, System.IO.FileMode.Create);

                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = 
                    new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                bf.Serialize(s, this);

                s.Close();
            }
            catch
            {
                try
                {
                    if (s != null)
                        s.Close();

                    System.IO.File.Delete(filePath);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Update the awards row of the category if it is not aready in a state waiting for printing or finished.
        /// </summary>
        /// <param name="nowTicks">current time in ticks</param>
        public void UpdateAwards(long nowTicks)
        {
            // Checks run in order of cost. Rows already ready or done, rows without awards, and
            // calls within the interval all return before ReadyForAwards is called.
            if (readyForAwards > 0)
                return;  // we allready have some awards status dont waste cpu time
            if (!HasAwards) // if the category dont has award then dont waste cpu time
                return;
            if (nowTicks < lastAwardsUpdate.Ticks + AWARDS_UPDATE_INTERVAL_TICKS.Ticks) // dont waste cpu time re-calculate too often.
                return;
            // The timestamp is set before the calculation, so a failing calculation is also
            // retried only after the interval.
            lastAwardsUpdate = TimeSpan.FromTicks(nowTicks);
            try
            {
                bool r = cp.ReadyForAwards(competitionStartTime, lastAwardsUpdate, includeOutsidersInResults);
                // Only state 0 can become 1 here. If the calculation later says not ready, states
                // 1 and 2 both drop back to 0, although the "OK" text set earlier stays.
                if (readyForAwards == 0)
                {
                    if (r)
                    {
                        readyForAwards = 1;
                        SubItems[COLUMN_AWARDS].Text = "OK"; // update the text in the list item
                    }
                }
                if (readyForAwards > 0 && !r)
                {
                    readyForAwards = 0; // Fail safe in case the calculation gives an incorrect result. We don't want the answer to go back and fort.
                }
            }
            catch
            {
                // if this thead is running in parallel to competition loading sometimes
                //this fails because of the data is not yet ready.
                //Don't care because it can try again after competition data is loaded and that happens almost instantly
            }
            UpdateColors();
        }

        /// <summary>
        /// The returned object has ids only, so it is suitable only for Equals-based lookups such
        /// as Contains or IndexOf.
        /// </summary>
        public static CategoryWrapper CreateComparisonWrapper(int categoryId, int subCategoryId)
        {
            return new CategoryWrapper(categoryId, subCategoryId);
        }

        /// <summary>
        /// On any failure the file is deleted and null is returned. A corrupt or unreadable .cat
        /// file is therefore removed, and the caller must handle null.
        /// </summary>
        public static CategoryWrapper Load(string file)
        {
            System.IO.Stream s = null;

            try
            {
                s = System.IO.File.Open(file, System.IO.FileMode.Open);

                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = 
                    new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                CategoryWrapper cw = (CategoryWrapper) bf.Deserialize(s);

                s.Close();

                return cw;
            }
            catch
            {
                try
                {
                    if (s != null)
                        s.Close();

                    System.IO.File.Delete(file);

                }
                catch
                {
                    
                }

                return null;
            }
        }

        /// <summary>
        /// Refreshes only the total and finished texts, not the finished Tag. Readiness can move 0
        /// to 1 or any positive state to 0, but never sets 2.
        /// </summary>
        void UpdateValues()
        {
            this.SubItems[COLUMN_TOTAL].Text = competitorCount.ToString();
            this.SubItems[COLUMN_FINISHED].Text = cp.FinishedCount.ToString();
            try
            {
                if (cp.ReadyForAwards(this.competitionStartTime, DateTime.Now.TimeOfDay, this.includeOutsidersInResults) == true)
                {
                    if (readyForAwards == 0)
                    {
                        readyForAwards = 1;
                        this.SubItems[COLUMN_AWARDS].Text = "OK";
                    }
                }
                else
                {
                    if (readyForAwards > 0)
                    {
                        readyForAwards = 0;
                    }
                }
            }
            catch
            {
            }
            UpdateColors();
        }

        /// <summary>
        /// Applies one colour pair to the row and to cells 1 to 4, so it needs a row with all five
        /// cells.
        /// </summary>
        void SetColorsForColumns(Color backColor, Color textColor)
        {
            this.BackColor = backColor;
            this.ForeColor = textColor;

            this.SubItems[COLUMN_FINISHED].BackColor = backColor;
            this.SubItems[COLUMN_FINISHED].ForeColor = textColor;
            this.SubItems[COLUMN_PRINTED].BackColor = backColor;
            this.SubItems[COLUMN_PRINTED].ForeColor = textColor;
            this.SubItems[COLUMN_TOTAL].BackColor = backColor;
            this.SubItems[COLUMN_TOTAL].ForeColor = textColor;
            this.SubItems[COLUMN_AWARDS].BackColor = backColor;
            this.SubItems[COLUMN_AWARDS].ForeColor = textColor;
        }

        /// <summary>
        /// Colours are applied in layers. First the defaults, then light green for the whole row
        /// when every competitor has finished, then a red printed cell when its Tag differs from
        /// the finished count, and finally the awards cell by state. With 20 competitors, 20
        /// finished and 18 printed, the row is green with a red printed cell. cp must be set.
        /// </summary>
        void UpdateColors()
        {
            SetColorsForColumns(defaultBackColor, defaultTextColor);

            if (competitorCount == cp.FinishedCount)
              {
                  SetColorsForColumns(Color.LightGreen, Color.Black);
              }

            try
            {
                int currentPrint = (int)this.SubItems[COLUMN_PRINTED].Tag;

                if (currentPrint != cp.FinishedCount)
                {
                    this.SubItems[COLUMN_PRINTED].BackColor = Color.Red;
                    this.SubItems[COLUMN_PRINTED].ForeColor = Color.Black;
                }
            }
            catch
            {
            }

            try
            {
                if (readyForAwards == 0)
                {
                    this.SubItems[COLUMN_AWARDS].BackColor = defaultBackColor;
                    this.SubItems[COLUMN_AWARDS].ForeColor = defaultTextColor;
                }
                else if (readyForAwards == 1)
                {
                    this.SubItems[COLUMN_AWARDS].BackColor = Color.Orange;
                    this.SubItems[COLUMN_AWARDS].ForeColor = Color.Black;

                }
                else if (readyForAwards == 2)
                {
                    this.SubItems[COLUMN_AWARDS].BackColor = Color.LightGreen;
                    this.SubItems[COLUMN_AWARDS].ForeColor = Color.Black;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Key names must stay in step with the serialization constructor. slideShow is always
        /// written as 0 so the reader's shared try block finds every key.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new System.ArgumentNullException("info");

            info.AddValue("subCatId", subCategoryId);
            info.AddValue("catId", categoryId);
            info.AddValue("compCount", competitorCount);

            info.AddValue("catName", this.name);
            info.AddValue("isSubCat", this.isSubcategory);
            info.AddValue("categoryPrints", this.cp);
            info.AddValue("selectedPrint", this.selectedPrint);

            info.AddValue("totalCount", totalCount);

            info.AddValue("filePath", filePath);

            info.AddValue("printCounts", printCounts);

            info.AddValue("autoTime", this.autoTime);
            info.AddValue("autoAmount", this.autoAmount);
            info.AddValue("auto", this.auto);

            //Meos had a Slidshow option in the catlist xml but It was never used in the Event module we deecided not use that again.
            info.AddValue("slideShow", 0);  // will be always 0 from the new built in events
            info.AddValue("readyForAwards", readyForAwards);
        }

        #region IEquatable<CategoryWrapper> Members

        /// <summary>
        /// Two rows are equal when both ids match, whatever their names or counts; category 3 with
        /// subcategory 0 equals any other wrapper with ids 3 and 0.
        /// </summary>
        public bool Equals(CategoryWrapper other)
        {
            if (other == null)
                return false;

            if (this.categoryId == other.categoryId && this.subCategoryId == other.subCategoryId)
                return true;
            return false;
        }

        #endregion

        /// <summary>
        /// Format is "name  printed / totalCount / competitorCount  time". With name H21, 5 printed
        /// at "14:05", totalCount 8 and 20 competitors, the result is "H21  5 / 8 / 20  14:05".
        /// With no print of the selected type, the time is left off, and without CategoryPrints
        /// only the name is returned.
        /// </summary>
        public override string ToString()
        {
            try
            {
                if (cp != null)
                {
                    PrintStatusWrapper psw;

                    if (printCounts.TryGetValue(selectedPrint, out psw))
                    {
                        if (psw.printed > 0)
                        {
                            return name + "  " + psw.printed.ToString() + " / " + totalCount.ToString() + " / " + competitorCount.ToString() + "  " + psw.time;
                        }
                        else
                        {
                            return name + "  0 / " + totalCount.ToString() + " / " + competitorCount.ToString() + "  " + psw.time;
                        }
                    }
                    else
                    {
                        return name + "  0 / " + totalCount.ToString() + " / " + competitorCount.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
                // Not a critical error -> do not flood the error log.
            }

            return name;
        }

        public override bool Equals(Object o)
        {
            CategoryWrapper cw = o as CategoryWrapper;
            if (cw == null)
                return false;
            return Equals(cw);
        }

        /// <summary>
        /// Derived from the display text, so the value changes whenever counts or print times
        /// change.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        /// <summary>
        /// Identical references, including two nulls, are equal. A null left side is unequal to
        /// anything else, and otherwise the id comparison decides, which returns false for a null
        /// right side.
        /// </summary>
        public static bool operator == (CategoryWrapper cw1, CategoryWrapper cw2)
        {
            if (ReferenceEquals(cw1, cw2))
                return true;
            if (ReferenceEquals(cw1, null))
                return false;
            if (ReferenceEquals(cw1, null))
                return false;
            return cw1.Equals(cw2);
        }

        public static bool operator != (CategoryWrapper cw1, CategoryWrapper cw2)
        {
            if (ReferenceEquals(cw1, cw2))
                return false;
            if (ReferenceEquals(cw1, null))
                return true;
            if (ReferenceEquals(cw1, null))
                return true;
            return !cw1.Equals(cw2);
        }
    }

    /// <summary>
    /// One print record kept in printCounts and serialized with it: the finished count printed, the
    /// time as display text, and the same time as a TimeSpan that GetLastFinishedPrintCountAndTime
    /// returns.
    /// </summary>
    [Serializable]
    internal class PrintStatusWrapper
    {
        public int printed;
        public string time = "";
        public TimeSpan time2 = TimeSpan.FromTicks(0);

        public PrintStatusWrapper(int printed, string time, TimeSpan t)
        {
            this.printed = printed;
            this.time = time;
            this.time2 = t;
        }
    }
}
