/*
 * Shows one race category or subcategory as a five-column ListView row and saves that row to its
 * own file. The columns are the name, the competitor count, the finished count, the finished count
 * at the last print of the selected print kind, and an awards mark. The full constructor and
 * UpdateCP take their numbers from a CategoryPrints object. AddPrinted records each print per kind
 * in printCounts, SelectedPrint picks which kind column 3 shows, and UpdateAwards polls award
 * readiness at most every five seconds. After each change UpdateColors recolours the row, and the
 * full constructor, UpdateCP and AddPrinted also call Save, which writes the object with
 * BinaryFormatter through GetObjectData; Load reads it back through the serialization constructor.
 */
namespace ObriRio.ResultClient
{
    using System;
    using System.Drawing;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.IO;
    using ObriRio.CommunicationClasses;
    using ObriRio.DataAccessLayer;
    using ObriRio.UtilityClasses;

    /// <summary>
    /// Subitem indexes used throughout: 0 is Text (name), 1 competitor count, 2 finished count, 3
    /// printed count of the selected print, 4 the "OK" awards mark.
    /// </summary>
    [Serializable()]
    public class CategoryWrapper : ListViewItem, ISerializable, IEquatable<CategoryWrapper>
    {
        private int subCategoryId;
        private int categoryId;
        private int competitorCount;
        private string name;
        private bool isSubcategory;
        private CategoryPrints cp;
        /// <summary>
        /// Decides which entry of printCounts column 3 and ToString show.
        /// </summary>
        private PrintObject.Prints selectedPrint;
        /// <summary>
        /// Finished count copied at construction and in UpdateCP; only ToString reads it.
        /// </summary>
        private int totalCount;
        /// <summary>
        /// Per print kind, the finished count and time of the last AddPrinted call for that kind.
        /// </summary>
        private Dictionary<PrintObject.Prints, PrintStatusWrapper> printCounts;
        /// <summary>
        /// True only for items from the two-column constructor, whose item has no subitem 3, so
        /// SelectedPrint returns early for them.
        /// </summary>
        private bool prerace;
        private int auto;
        private int autoTime = 10;
        private int autoAmount = 5;
        /// <summary>
        /// Awards state: 0 not ready, 1 ready (column 4 orange), 2 ready and an awarded, final
        /// results, finished or success print has been made since (column 4 light green).
        /// </summary>
        private int readyForAwards;
        private Color defaultBackColor = Color.White;
        private Color defaultTextColor = Color.Black;
        /// <summary>
        /// Empty means Save writes nothing; only the full constructor sets a path.
        /// </summary>
        private string filePath = "";
        /// <summary>
        /// Time of day of the last readiness check; every constructor and UpdateCP set it, so
        /// UpdateAwards waits a full interval after them.
        /// </summary>
        private TimeSpan lastAwardsUpdate = TimeSpan.MinValue;
        /// <summary>
        /// Five seconds; UpdateAwards compares its Ticks with those of lastAwardsUpdate.
        /// </summary>
        private TimeSpan AWARDS_UPDATE_INTERVAL_TICKS = TimeSpan.FromSeconds(5);
        private TimeSpan competitionStartTime;
        private bool includeOutsidersInResults;

        private const int COLUMN_TOTAL = 1;
        public const int COLUMN_FINISHED = 2;
        public const int COLUMN_PRINTED = 3;
        public const int COLUMN_AWARDS = 4;

        public int AutoTime
        {
            get { return autoTime; }
            set { autoTime = value; }
        }

        public int AutoAmount
        {
            get { return autoAmount; }
            set { autoAmount = value; }
        }

        public int Auto
        {
            get { return auto; }
            set { auto = value; }
        }

        /// <summary>
        /// Parses columns 1 and 2 as integers and compares them, so "12" and "12" gives true; empty
        /// text, a parse error or a missing subitem lands in the catch and gives false.
        /// </summary>
        public bool IsReady
        {
            get
            {
                try
                {

                
                if (Convert.ToInt32(SubItems[1].Text) == Convert.ToInt32(SubItems[2].Text))
                {
                    return true;
                }
                } catch
                {
                  
                }
                return false;
            }
        }

        /// <summary>
        /// Column 3's Tag holds the finished count at the last print of the selected kind, so a tag
        /// of 8 with 10 finished gives true; a null tag or null cp throws and gives false.
        /// </summary>
        public bool NeedsPrinting
        {
            get
            {
                try {
                if ((int)(SubItems[3].Tag) != cp.FinishedCount)
                {
                    return true;
                }
        } catch
                {
                    //Do nothing intentionally
                }
                return false;
            }
        }

        public string CatName
        {
            get { return name; }
        }

        public CategoryPrints CP
        {
            get { return cp; }
        }

        /// <summary>
        /// 0 when no CategoryPrints is attached, as with pre-race items.
        /// </summary>
        public long TimeStamp
        {
            get
            {
                if (cp != null)
                {
                    return cp.TimeStamp;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Any nonzero PrizeSetting counts as having awards; without cp it is false.
        /// </summary>
        public bool HasAwards
        {
            get
            {
                if (cp != null && cp.PrizeSetting != 0)
                {
                    return true;
                }
                return false;
            }
        }

        public int SubCategoryId
        {
            get { return subCategoryId; }
        }

        public int CategoryId
        {
            get { return categoryId; }
        }

        public bool IsSubcategory
        {
            get { return isSubcategory; }
        }

        /// <summary>
        /// Sets only the two ids, with no subitems; enough for Equals, which compares nothing else.
        /// </summary>
        protected CategoryWrapper(int catId, int subCatId)
        {
            categoryId = catId;
            subCategoryId = subCatId;
        }
        /// <summary>
        /// Rebuilds a saved item with five empty columns. The three auto settings are read in one
        /// try, so a file missing any of them resets all three to 0, 10 and 5, and a missing
        /// readyForAwards becomes 0. Colours, competition start time and the outsiders flag are not
        /// stored, so they keep field defaults until UpdateColors or UpdateCP sets them.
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
            cp = (CategoryPrints)info.GetValue("categoryPrints", typeof(object));
            selectedPrint = (PrintObject.Prints)info.GetValue("selectedPrint", typeof(int));
            totalCount = (int)info.GetValue("totalCount", typeof(int));
            filePath = (string)info.GetValue("filePath", typeof(string));
            printCounts = (Dictionary<PrintObject.Prints, PrintStatusWrapper>)info.GetValue("printCounts", typeof(object));
            try
            {
                autoTime = (int)info.GetValue("autoTime", typeof(int));
                autoAmount = (int)info.GetValue("autoAmount", typeof(int));
                auto = (int)info.GetValue("auto", typeof(int));
                // The stored value is discarded, but a missing key still sends all three auto
                // settings to their fallback.
                _ = (int)info.GetValue("slideShow", typeof(int));
            }
            catch
            {
                auto = 0;
                autoTime = 10;
                autoAmount = 5;
            }
            try
            {
                readyForAwards = info.GetInt32("readyForAwards");
            }
            catch
            {
                readyForAwards = 0;
            }
            UseItemStyleForSubItems = false;
            this.Text = name;
            SubItems[1].Text = competitorCount.ToString();
            // The stored CategoryPrints must be non-null here, or this line throws.
            SubItems[2].Text = cp.FinishedCount.ToString();
            SubItems[2].Tag = cp.FinishedCount;
            // Column 3 restarts at 0 even though printCounts was restored; a later SelectedPrint
            // call fills it from printCounts.
            SubItems[3].Text = "0";
            SubItems[3].Tag = 0;
            // States 1 and 2 both show "OK"; a negative value leaves the empty text from the base
            // call.
            if (readyForAwards == 0)
            {
                SubItems[4].Text = "";
            }
            else if (readyForAwards > 0)
            {
                SubItems[4].Text = "OK";
            }

            lastAwardsUpdate = DateTime.Now.TimeOfDay;
        }

        /// <summary>
        /// cp must be non-null, since its FinishedCount is read first. Readiness is judged at once
        /// with the current time of day. With savePath "results", listboxOrder 7 and name "H21" the
        /// item is saved as "results\0007H21.cat"; the four-digit order keeps files sorting in list
        /// order.
        /// </summary>
        public CategoryWrapper(int categoryId, int subCategoryId, string name, bool isSubcategory, CategoryPrints cp, string savePath, int listboxOrder, int competitorCount, Color backColor, Color textColor, TimeSpan competitionStartTime, bool includeOutsidersInResults)
            : base(new string[] { "", "", "", "", "" })
        {
            UseItemStyleForSubItems = false;
            this.Text = name;
            SubItems[1].Text = competitorCount.ToString();
            SubItems[2].Text = cp.FinishedCount.ToString();
            SubItems[2].Tag = cp.FinishedCount;
            SubItems[3].Text = "0";
            SubItems[3].Tag = 0;
            this.competitionStartTime = competitionStartTime;
            this.includeOutsidersInResults = includeOutsidersInResults;
            if (cp.ReadyForAwards(this.competitionStartTime, DateTime.Now.TimeOfDay, this.includeOutsidersInResults))
            {
                SubItems[4].Text = "OK";
                readyForAwards = 1;
            }
            else
            {
                SubItems[4].Text = "";
                readyForAwards = 0;
            }

            // The system control colour is ignored, so the row keeps its white default instead of
            // taking the grey window colour.
            if (backColor != SystemColors.Control)
            {
                defaultBackColor = backColor;
            }
            defaultTextColor = textColor;

            printCounts = new Dictionary<PrintObject.Prints, PrintStatusWrapper>();

            this.name = name;
            this.isSubcategory = isSubcategory;
            this.subCategoryId = subCategoryId;
            this.categoryId = categoryId;
            this.competitorCount = competitorCount;
            this.cp = cp;
            totalCount = cp.FinishedCount;

            // Adds the separator so the format below can append the file name directly.
            if (savePath != "" && !savePath.EndsWith("\\"))
            {
                savePath += "\\";
            }
            if (savePath != "")
            {
                filePath = string.Format("{0}{1:0000}{2}{3}", savePath, listboxOrder, name, ".cat");
            }

            autoTime = 10;
            autoAmount = 5;

            // Saved before colouring, since colours are not part of the stored data.
            Save();

            UpdateColors();

            lastAwardsUpdate = DateTime.Now.TimeOfDay;
        }

        /// <summary>
        /// Pre-race item with just the name and one empty subitem; it has no CategoryPrints, so
        /// methods that read cp or subitems 2 to 4 are not meant for it. With subcategory "B" the
        /// name becomes "Category - B". Its auto defaults are 5 and 10, the other way round from
        /// the full constructor.
        /// </summary>
        public CategoryWrapper(int categoryId, int subCategoryId, string categoryName, string subCategoryName)
            : base(new string[] { "", "" })
        {
            UseItemStyleForSubItems = false;
            printCounts = new Dictionary<PrintObject.Prints, PrintStatusWrapper>();

            if (subCategoryName == "")
            {
                name = (categoryName);
                isSubcategory = false;
            }
            else
            {
                name = (categoryName + " - " + subCategoryName);
                isSubcategory = true;
            }
            this.subCategoryId = subCategoryId;
            this.categoryId = categoryId;
            this.Text = name;
            prerace = true;
            autoTime = 5;
            autoAmount = 10;

            lastAwardsUpdate = DateTime.Now.TimeOfDay;
        }

        /// <summary>
        /// Refreshes from a new CategoryPrints: updates columns 1 and 2 and readiness through
        /// UpdateValues, then saves. Column 3 is left as is, so a higher finished count turns it
        /// red through UpdateColors.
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

        public void UpdateColors(Color backColor, Color textColor)
        {
            if (backColor != SystemColors.Control)
            {
                defaultBackColor = backColor;
            }
            defaultTextColor = textColor;
            UpdateColors();
        }

        public void UpdateIncludeOutsidersInResults(bool include)
        {
            includeOutsidersInResults = include;
        }

        /// <summary>
        /// count and time come from the last AddPrinted for this print kind, or 0 and zero when
        /// there was none. currentFinishedCount is FinishedCount when includeDns is set, otherwise
        /// StartedCount, and stays 0 without cp.
        /// </summary>
        public void GetLastFinishedPrintCountAndTime(out int count, out TimeSpan time, out int currentFinishedCount, bool includeDns, PrintObject.Prints print)
        {
            count = 0;
            time = TimeSpan.FromTicks(0);
            currentFinishedCount = 0;
            if (cp != null)
            {
                if (includeDns)
                {
                    currentFinishedCount = cp.FinishedCount;
                }
                else
                {
                    currentFinishedCount = cp.StartedCount;
                }

            }
            if (printCounts.ContainsKey(print))
            {
                PrintStatusWrapper psw = printCounts[print];
                count = psw.printed;
                time = psw.time2;
            }
        }

        /// <summary>
        /// The time text is hours then minutes, two digits each, joined by the utility's delimiter:
        /// 14:05 becomes "14", delimiter, "05". Without cp nothing is recorded. Otherwise the
        /// current finished count is stored for this kind, replacing any earlier entry.
        /// </summary>
        public void AddPrinted(PrintObject.Prints print, TimeSpan now)
        {
            String str = (String.Format("{1:00}{0}{2:00}", Utilities.GetTimeDelimiter(), now.Hours, now.Minutes));
            if (cp == null)
            {
                return;
            }
            if (printCounts.ContainsKey(print))
            {
                printCounts[print] = new PrintStatusWrapper(cp.FinishedCount, str, now);
            }
            else
            {
                printCounts.Add(print, new PrintStatusWrapper(cp.FinishedCount, str, now));
            }
            // Column 3 is rewritten only when this kind is the one displayed; other kinds just
            // update printCounts.
            if (print == this.selectedPrint)
            {
                this.SubItems[3].Text = cp.FinishedCount.ToString() + "  (" + str + ")";
                SubItems[3].Tag = cp.FinishedCount;
            }

            // Only a ready category moves to state 2, and only for these four print kinds; a
            // category not yet ready stays at 0.
            if (readyForAwards == 1)
            {
                if (print == PrintObject.Prints.EAwarded ||
                    print == PrintObject.Prints.EFinalResults ||
                    print == PrintObject.Prints.EFinished ||
                    print == PrintObject.Prints.ESuccess)
                {
                    readyForAwards = 2;
                }
            }

            UpdateColors();

            Save();
        }

        /// <summary>
        /// Shows the stored count and time for the chosen kind in column 3, or "0" when that kind
        /// was never printed, and recolours so the red mark follows the new choice.
        /// </summary>
        public void SelectedPrint(PrintObject.Prints print)
        {
            selectedPrint = print;
            if (prerace == true)
            {
                return;
            }
            if (printCounts.TryGetValue(print, out PrintStatusWrapper psw))
            {
                SubItems[3].Text = (psw.printed).ToString() + "  (" + psw.time + ")";
                SubItems[3].Tag = psw.printed;
            }
            else
            {
                SubItems[3].Text = "0";
                SubItems[3].Tag = 0;
            }
            UpdateColors();
        }

        /// <summary>
        /// Overwrites the file each time. Any failure closes the stream and deletes the file, so no
        /// half-written file is left for Load.
        /// </summary>
        public void Save()
        {
            if (filePath == "")
            {
                return;
            }

            Stream sr = null;
            try
            {
                sr = File.Open(filePath, FileMode.Create);
                BinaryFormatter fr = new BinaryFormatter();
                fr.Serialize(sr, this);
                sr.Close();
            }
            catch
            {
                try
                {
                    if (sr != null)
                    {
                        sr.Close();
                    }
                    File.Delete(filePath);
                }
                catch
                {
                    //Do nothing intentionally
                }
            }
        }

        /// <summary>
        /// Returns early when the category is already ready or printed, has no awards, or was
        /// checked less than five seconds ago. nowTicks is treated like lastAwardsUpdate, as
        /// time-of-day ticks: after a check at 10:00:00, a call at 10:00:03 returns, and one at
        /// 10:00:05 checks again. Errors from the readiness check are swallowed, and the row is
        /// still recoloured.
        /// </summary>
        public void UpdateAwards(long nowTicks)
        {
            //Kategorien er udprintet
            if (readyForAwards > 0)
            {
                return;
            }
            //Kategorien har pokaler
            if (!HasAwards)
            {
                return;
            }
            if (nowTicks < lastAwardsUpdate.Ticks + AWARDS_UPDATE_INTERVAL_TICKS.Ticks)
            {
                return;
            }

            lastAwardsUpdate = TimeSpan.FromTicks(nowTicks);
            try
            {
                bool ready = cp.ReadyForAwards(competitionStartTime, lastAwardsUpdate, includeOutsidersInResults);

                if (readyForAwards == 0 & ready)
                {
                    readyForAwards = 1;
                    SubItems[4].Text = "OK";
                }

                if (readyForAwards > 0 && !ready)
                {
                    readyForAwards = 0;
                }
            }
            catch
            {
                //Do nothing intentionally
            }
            UpdateColors();
        }

        /// <summary>
        /// Gives an id-only item for equality lookups, for example Contains or IndexOf in a list of
        /// wrappers.
        /// </summary>
        public static CategoryWrapper CreateComparisonWrapper(int categoryId, int subCategoryId)
        {
            return new CategoryWrapper(categoryId, subCategoryId);
        }

        /// <summary>
        /// Returns null on any failure, such as a missing file, unreadable data or a wrong type,
        /// and deletes the file so the same failure does not repeat.
        /// </summary>
        public static CategoryWrapper Load(string file)
        {
            Stream sr = null;
            try
            {
                sr = File.Open(file, FileMode.Open);
                BinaryFormatter fr = new BinaryFormatter();
                var res = (CategoryWrapper)fr.Deserialize(sr);
                sr.Close();
                return res;
            }
            catch
            {
                try
                {
                    if (sr != null)
                    {
                        sr.Close();
                    }
                    File.Delete(file);
                }
                catch
                {
                    //Do nothing intentionally
                }
                return null;
            }
        }

        /// <summary>
        /// Needs a non-null cp. A state of 0 becomes 1 and shows "OK" when ready. When no longer
        /// ready, any state above 0 drops to 0; column 4 then gets default colours, but its text is
        /// not cleared here.
        /// </summary>
        private void UpdateValues()
        {
            SubItems[1].Text = competitorCount.ToString();
            SubItems[2].Text = cp.FinishedCount.ToString();

                try
            {
                bool ready = cp.ReadyForAwards(competitionStartTime, DateTime.Now.TimeOfDay, includeOutsidersInResults);
                
                if (readyForAwards == 0 & ready)
                {
                    readyForAwards = 1;
                    SubItems[4].Text = "OK";
                }

                if (readyForAwards > 0 && !ready)
                {
                    readyForAwards = 0;
                }
            }
            catch
            {
                //Do nothing intentionally
            }
                
                UpdateColors();
        }

        /// <summary>
        /// Assumes five subitems; index 4 throws on a two-column pre-race item.
        /// </summary>
        private void SetColorsForColumns(Color backColor, Color textColor)
        {
            this.BackColor = backColor;
            ForeColor = textColor;
            SubItems[2].BackColor = backColor;
            SubItems[2].ForeColor = textColor;
            SubItems[3].BackColor = backColor;
            SubItems[3].ForeColor = textColor;
            SubItems[1].BackColor = backColor;
            SubItems[1].ForeColor = textColor;
            SubItems[4].BackColor = backColor;
            SubItems[4].ForeColor = textColor;
        }

        /// <summary>
        /// Colours are layered, each step overriding the last: defaults; the whole row light green
        /// when every competitor has finished; column 3 red when its tag differs from the finished
        /// count; then column 4 by awards state. With 20 competitors, 20 finished and the last
        /// print at 18, the row is green with a red column 3. cp is read outside any try, so it
        /// must be non-null.
        /// </summary>
        private void UpdateColors()
        {
            //Updating colors
            SetColorsForColumns(defaultBackColor, defaultTextColor);

            if (competitorCount == cp.FinishedCount)
            {
                SetColorsForColumns(Color.LightGreen, Color.Black);
            }

            try {
            if ((int)(SubItems[3].Tag) != cp.FinishedCount)
            {
                SubItems[3].BackColor = Color.Red;
                SubItems[3].ForeColor = Color.Black;
            }
            } catch {
                //Do nothing intentionally
            }

            //Another indicator - if the category has been awarded
            try
            {
                if (readyForAwards == 0)
                {
                    SubItems[4].BackColor = defaultBackColor;
                    SubItems[4].ForeColor = defaultTextColor;
                }
                else if (readyForAwards == 1)
                {
                    SubItems[4].BackColor = Color.Orange;
                    SubItems[4].ForeColor = Color.Black;
                }
                else if (readyForAwards == 2)
                {
                    SubItems[4].BackColor = Color.LightGreen;
                    SubItems[4].ForeColor = Color.Black;
                }
            }
        catch
            {
                //do nothing
             }
            
        }

        /// <summary>
        /// Key names must match those read by the serialization constructor; "slideShow" is always
        /// written as 0, and the constructor reads it only so that its absence triggers the
        /// fallback defaults.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info,
            StreamingContext context)
        {
            if (info == null)
                throw new System.ArgumentNullException("info");

            info.AddValue("subCatId", subCategoryId);
            info.AddValue("catId", categoryId);
            info.AddValue("compCount", competitorCount);
            info.AddValue("catName", name);
            info.AddValue("isSubCat", isSubcategory);
            info.AddValue("categoryPrints", cp);
            info.AddValue("selectedPrint", selectedPrint);
            info.AddValue("totalCount", totalCount);
            info.AddValue("filePath", filePath);
            info.AddValue("printCounts", printCounts);
            info.AddValue("autoTime", autoTime);
            info.AddValue("autoAmount", autoAmount);
            info.AddValue("auto", auto);
            info.AddValue("slideShow", 0);
            info.AddValue("readyForAwards", readyForAwards);
        }

        /// <summary>
        /// Identity is the pair of category and subcategory ids; name, counts and prints are
        /// ignored.
        /// </summary>
        public bool Equals(CategoryWrapper other)
        {
            if (other == null)
            {
                return false;
            }
            if (categoryId == other.categoryId && subCategoryId == other.subCategoryId)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// With cp and a print entry it gives "name  printed / totalCount / competitorCount  time",
        /// such as "H21  8 / 10 / 12  " followed by the time text; a printed count of 0 or less is
        /// shown as 0. Without an entry the time is left out, and without cp only the name is
        /// returned. Exceptions are traced and give the plain name.
        /// </summary>
        public override string ToString()
        {
            try
            {
                if (cp != null)
                {
                    if (printCounts.TryGetValue(selectedPrint, out PrintStatusWrapper psw))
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
            catch (Exception e)
            {
                ErrorHandler.Trace(e);
            }
            return name;
        }

        public override bool Equals(object o)
        {
            if (!(o is CategoryWrapper other))
            {
                return false;
            }
            if (categoryId == other.categoryId && subCategoryId == other.subCategoryId)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Built from the ToString text, so the value changes whenever counts, the selected print
        /// or the print time change.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        /// <summary>
        /// The same reference, including both null, is equal; otherwise the result comes from
        /// Equals, which compares ids.
        /// </summary>
        public static bool operator ==(CategoryWrapper cw1, CategoryWrapper cw2)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(cw1, cw2))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)cw1 == null) || ((object)cw1 == null))
            {
                return false;
            }
            return cw1.Equals(cw2);
        }

        public static bool operator !=(CategoryWrapper cw1, CategoryWrapper cw2)
        {
            // If both are null, or both are same instance, return false.
            if (ReferenceEquals(cw1, cw2))
            {
                return false;
            }

            // If one is null, but not both, return true.
            if (((object)cw1 == null) || ((object)cw1 == null))
            {
                return true;
            }

            return !cw1.Equals(cw2);
        }
    }

    /// <summary>
    /// printed is the finished count when the print was made, time the hours-and-minutes text shown
    /// in the UI, and time2 the exact TimeSpan returned by GetLastFinishedPrintCountAndTime; it is
    /// serialized inside printCounts.
    /// </summary>
    [Serializable()]
    class PrintStatusWrapper
    {
        public int printed;
        public string time = "";
        public TimeSpan time2 = TimeSpan.FromTicks(0);
        public PrintStatusWrapper(int p, string t, TimeSpan t2)
        {
            printed = p;
            time = t;
            time2 = t2;
        }
    }
}
