using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using SourceGrid;
using SourceGrid.Conditions;
using SourceGrid.Cells.Views;
using SourceGrid.Cells.Controllers;
using System.ComponentModel;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;
using System.Diagnostics;
using ObriRio.LanguageHandler;
using SourceGrid.Cells.Editors;

namespace ObriRio.PreRaceClient.Grids
{
    /// <summary>
    /// A grid class that is used to plan the order of the categories in the starting order and the times that they start. 
    /// </summary>
    public class StarttimePlanningGrid : SourceGrid.Grid
    {
        #region GRID CONSTANTS

        /// <summary>
        /// Column layout: 0 to 2 hold the editable data, 3 is a one-pixel spacer, 4 and 5 hold the
        /// "&lt;" and "&gt;" buttons, 6 is a separator column, and the timeline starts at column 7.
        /// </summary>
        private const int COLUMN_CATEGORY = 0;
        private const int COLUMN_STARTTIME = 1;
        private const int COLUMN_INTERVAL = 2;

        private const int COLUMN_DEC = 4;
        private const int COLUMN_INC = 5;
        private const int COLUMN_SEPARATOR = 6;

        /// <summary>
        /// Index of the first timeline column. Draw and DrawRow add 7 to a column offset computed
        /// from the time scale, so this value must match the layout above.
        /// </summary>
        private const int FIXED_COLUMNS_COUNT = 7;

        /// <summary>
        /// Every timeline column is this many pixels wide, whatever time span the scale gives one
        /// column.
        /// </summary>
        private const int BAR_COLUMN_WIDTH = 6;
        private const int ROW_HEIGHT = 23;
        private const int TIME_COLUMN_WIDTH = 63;
        private const int CATEGORY_COLUMN_WIDTH = 70;

        #endregion
       
        private StarttimePlanningGrid.PlanningGridController defaultController;
        protected System.Windows.Forms.Control parentControl;
        protected CompetitionDatabase db;
        /// <summary>
        /// Time span that one timeline column represents. Each interval and each start offset must
        /// be a whole multiple of it before a row can be drawn.
        /// </summary>
        protected TimeSpan scale;
        /// <summary>
        /// Holds the cell text captured when editing started. OnEditEnded compares it with the
        /// value after the edit and restores it if the change is rejected.
        /// </summary>
        private string currentValue;
        protected Cell problemView;
        protected Cell invalidDataView;
        protected Cell defaultView;
        public Cell separatorView;
        protected Cell blackView;
        protected Cell redView;
        protected Cell greenView;
        protected Cell blueView;
        protected Cell purpleView;

        protected ToolTipText toolTipController;
        protected ToolTipText toolTipProblemController;
        protected ToolTipText toolTipErrorController;
        protected ToolTipText toolTipButtonController;
        protected ToolTipText toolTipCategoryController;
        /// <summary>
        /// Time of the leftmost timeline column. Draw sets it to the competition start time, and
        /// every column index is measured from it.
        /// </summary>
        private TimeSpan firstStarttime;
        /// <summary>
        /// Latest last-starter time among the drawn rows. The parent form is told about it so it
        /// can show when the last competitor starts.
        /// </summary>
        private TimeSpan endTime;
        /// <summary>
        /// Start shown in the grid. -1 means none is loaded, so the next Load call is never skipped
        /// by the same-start check.
        /// </summary>
        protected int startNumber = -1;
        /// <summary>
        /// Used to wrap times across midnight. A competition may start late in the evening and
        /// continue past 00:00.
        /// </summary>
        private TimeSpan day = new TimeSpan(24, 0, 0);
        private StartData[] allStarts;
        /// <summary>
        /// Every start except the current one, in the same order as the popup menu items. A menu
        /// item's index is therefore an index into this array.
        /// </summary>
        private StartData[] popUpStarts;
        /// <summary>
        /// Read once in the constructor. Later changes to the competition's start time only take
        /// effect in a new grid instance.
        /// </summary>
        private readonly TimeSpan competitionStartTime;


        #region CONSTRUCTOR

        /// <summary>
        /// Creates a new instance of the starttime planning grid. 
        /// </summary>
        /// <param name="locationPanel">A panel control that is used to set the correct location for this grid.</param>
        /// <param name="parentControl">The parent control for this grid.</param>
        /// <param name="database">The competition database currently handled.</param>
        /// <param name="starts">A table that contains starts available.</param>
        public StarttimePlanningGrid(System.Windows.Forms.Panel locationPanel, System.Windows.Forms.Control parentControl, CompetitionDatabase database, StartData[] starts)
        {
            // Kept so that the "move to start" popup menu can list the other starts.
            allStarts = starts;

            SelectionMode = SourceGrid.GridSelectionMode.Row;
            Selection.EnableMultiSelection = false;
            Selection.FocusStyle = FocusStyle.FocusFirstCellOnEnter | FocusStyle.RemoveSelectionOnLeave;
            db = database;
            competitionStartTime = db.GetCompetition().StartTime;

            this.parentControl = parentControl;

            this.Size = locationPanel.Size;
            this.Location = locationPanel.Location;
            
            parentControl.Controls.Add(this);
            // Puts the grid first in the parent's z-order so it is drawn above the placeholder
            // panel whose size and location it copies.
            parentControl.Controls.SetChildIndex(this, 0);
          
            this.TabIndex = 0;
            BorderStyle = BorderStyle.FixedSingle;

            // Tooltips
            problemView = new Cell();
            problemView.BackColor = Color.FromArgb(80, Color.Yellow);

            invalidDataView = new Cell();
            invalidDataView.BackColor = Color.FromArgb(80, Color.Red);

            defaultView = new Cell();
            
            separatorView = new Cell();
            separatorView.BackColor = Color.Gainsboro;

            toolTipController = new ToolTipText();
            // The grid only works inside a StarttimePlanningForm. The cast throws if it is hosted
            // anywhere else, and the form supplies every localized string.
            StarttimePlanningForm parent = (StarttimePlanningForm)parentControl.FindForm();
            toolTipController.ToolTipTitle = parent.GetString("COLUMN_START_TIME.Text");
            toolTipController.ToolTipIcon = ToolTipIcon.Info;
            toolTipController.IsBalloon = false;

            toolTipProblemController = new ToolTipText();
            toolTipProblemController.ToolTipTitle = parent.GetString("PROBLEM.Text");
            toolTipProblemController.ToolTipIcon = ToolTipIcon.Warning;
            toolTipProblemController.IsBalloon = false;

            toolTipErrorController = new ToolTipText();
            toolTipErrorController.ToolTipTitle = parent.GetString("ERROR.Text");
            toolTipErrorController.ToolTipIcon = ToolTipIcon.Error;
            toolTipErrorController.IsBalloon = false;

            toolTipButtonController = new ToolTipText();
            toolTipButtonController.ToolTipTitle = parent.GetString("MOVE_STARTTIME.Text");
            toolTipButtonController.ToolTipIcon = ToolTipIcon.Info;
            toolTipButtonController.IsBalloon = false;

            toolTipCategoryController = new ToolTipText();
            toolTipCategoryController.ToolTipIcon = ToolTipIcon.None;
            toolTipCategoryController.IsBalloon = false;

            this.defaultController = new StarttimePlanningGrid.PlanningGridController(this);

            this.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }

        /// <summary>
        /// Sets the focus on the grid. 
        /// </summary>
        public virtual void SetFocus()
        {
            this.Focus();
        }

        #endregion

        #region COLOR COUNTING

        /// <summary>
        /// Hook called after drawing with the range of timeline columns. It does nothing.
        /// </summary>
        private void CalculateColors(int fromCol, int toCol)
        {
        }

        #endregion

        #region CELLS

        /// <summary>
        /// Builds the three editable cells of one row. The category cell's Tag holds the number of
        /// cells to draw, and the interval cell's Tag holds the SubCategory that the row saves to.
        /// </summary>
        private void CreateCells(int row, string catName, int personCount, TimeSpan firstStartTime, TimeSpan startingInterval, SubCategory sc)
        {
            //Category column.
            this[row, COLUMN_CATEGORY] = new SourceGrid.Cells.Cell();
            this[row, COLUMN_CATEGORY].Value = catName;
            this[row, COLUMN_CATEGORY].Tag = personCount;

            // With a zero interval every competitor starts at the same moment, so the row is drawn
            // as a single cell instead of one cell per person.
            if (startingInterval.Ticks == 0 && personCount > 0)
            {
                this[row, COLUMN_CATEGORY].Tag = 1; 
            }

            this[row, COLUMN_CATEGORY].AddController(this.defaultController);
            string[] starttimeNumbers = null;

            // The move menu is only added when another start exists. With a single start the menu
            // would have no items.
            if (allStarts.Length > 1)
            {
                // One slot fewer than allStarts, because exactly one entry is expected to match
                // the current start. If none matches, j runs past the end and throws.
                popUpStarts = new StartData[allStarts.Length - 1];

                int j = 0;
                for (int i = 0; i < allStarts.Length; i++)
                {
                    // Current start.
                    if (allStarts[i].Start != startNumber)
                    {
                        popUpStarts[j] = allStarts[i];
                        j++;
                    }
                }

                // The same list is rebuilt for every row. The last build is what
                // MoveSelectedCategoryTo indexes into.
                starttimeNumbers = new string[popUpStarts.Length];

                for (int i = 0; i < popUpStarts.Length; i++)
                {
                    StarttimePlanningForm parent = (StarttimePlanningForm)parentControl.FindForm();

                    starttimeNumbers[i] = parent.GetString("MOVE_TO_START.Text") + popUpStarts[i].Start.ToString();
                }

                StarttimePlanningGrid.PopupMenu m = new StarttimePlanningGrid.PopupMenu(this, starttimeNumbers);

                this[row, COLUMN_CATEGORY].AddController(m);
            }

            //First start time column.
            this[row, COLUMN_STARTTIME] = new SourceGrid.Cells.Cell(Utilities.DateTimeFromTimeSpan(firstStartTime));

            this[row, COLUMN_STARTTIME].Editor = new SourceGrid.Cells.Editors.TimePicker();           

            // The start time cell's Tag remembers the normal view of the category cell. Draw uses
            // it to restore that view after an invalid-data highlight has been cleared.
            this[row, COLUMN_STARTTIME].Tag = this.defaultView;
            this[row, COLUMN_STARTTIME].AddController(this.defaultController);

            //Intervals column.
            this[row, COLUMN_INTERVAL] = new SourceGrid.Cells.Cell(Utilities.DateTimeFromTimeSpan(startingInterval));
            this[row, COLUMN_INTERVAL].Editor = new SourceGrid.Cells.Editors.TimePicker();
            
            this[row, COLUMN_INTERVAL].AddController(this.defaultController);
            // The SubCategory travels with the row, so it stays attached when rows are swapped or
            // sorted.
            this[row, COLUMN_INTERVAL].Tag = sc;
        }

        /// <summary>
        /// Count the starttimes of the cells with empty cells between a category. 
        /// Also, save the start times to the database.
        /// </summary>
        /// <param name="emptyCountBetweenCategories">The number of empty cells between categories.</param>
        /// <param name="firstStartNumber">The number of competitors on the first start.</param>
        /// <param name="useFirstCatsInterval">True, if the first categories interval will be used between all of the categories.</param>
        public void CountStartTimes(int emptyCountBetweenCategories, int firstStartNumber, bool useFirstCatsInterval)
        {
            // An empty grid has no first row to take the base time and interval from.
            if (this.Rows.Count < 1)
            {
                return;
            }

            //The Start time of the second category is Start+Interval of the previous category.
            int currentRow = 0;
            DateTime startingInterval = (DateTime)this[currentRow, COLUMN_INTERVAL].Value;
            DateTime firstStart = (DateTime)this[currentRow, COLUMN_STARTTIME].Value;
            int personCount = (int)this[currentRow, COLUMN_CATEGORY].Tag + emptyCountBetweenCategories;
            TimeSpan starting = Utilities.TimeSpanFromDateTime(startingInterval);
            TimeSpan first = Utilities.TimeSpanFromDateTime(firstStart);
            SubCategory sc = (SubCategory)this[currentRow, COLUMN_INTERVAL].Tag;

            //This is the first category and a start number is set by the user.
            Category tmpCat = db.GetCategoryByPrimayKey(sc.CategoryId);
            // Only the first row receives the user's start number directly. Every following row
            // gets the running total.
            tmpCat.SubCategories[sc.Id].MinCompetitorStartNumber = firstStartNumber;
            db.ModifyCategory(tmpCat);

            //Adds the first categories start number to the first users start number
            int nextCompetitorStartNumber = firstStartNumber + personCount;

            //Generates the start times to all categories.
            for (currentRow = 1; currentRow < this.Rows.Count; currentRow++)
            {
                sc = (SubCategory)this[currentRow, COLUMN_INTERVAL].Tag;
                tmpCat = db.GetCategoryByPrimayKey(sc.CategoryId);
                tmpCat.SubCategories[sc.Id].MinCompetitorStartNumber = nextCompetitorStartNumber;
          
                // The next row starts after personCount slots of the previous row's interval. The
                // ticks are multiplied as long values, so large counts do not overflow int
                // arithmetic.
                TimeSpan nextStarttime = new TimeSpan((long)first.Ticks + (personCount * (long)starting.Ticks));
                tmpCat.SubCategories[sc.Id].FirstStartTime = nextStarttime;

                //The number of competitors on the current category + the empty cells between categories.
                //This is needed to calculate the next start time.
                personCount = (int)this[currentRow, COLUMN_CATEGORY].Tag + emptyCountBetweenCategories;

                //Calculate the correct next start number according to the
                //number of competitors on the current row.
                nextCompetitorStartNumber = nextCompetitorStartNumber + personCount;

                //The nextStarttime instead of firstStartTime has to be used because
                //it is in the correct format and the previous could be outside the time limits.

                first = new TimeSpan((long)nextStarttime.Ticks);

                // With useFirstCatsInterval the first row's interval is written to every category
                // and is also used for spacing. Otherwise each row's own interval spaces the row
                // that follows it.
                if (useFirstCatsInterval)
                {
                    tmpCat.StartingIntervalTime = starting;
                }
                else
                {
                    //The last TimeSpan that will be use in the counting of the start times is the current cells TimeSpan.
                    startingInterval = (DateTime)this[currentRow, COLUMN_INTERVAL].Value;
                    starting = Utilities.TimeSpanFromDateTime(startingInterval);
                }
                
                db.ModifyCategory(tmpCat);
                // The grid is reloaded after every row is saved, which rebuilds all rows from the
                // database. Later iterations rely on the reloaded rows keeping the same order
                // through the saved XML ordering.
                Load(this.startNumber,true);
            }
        }

        /// <summary>
        /// index is a popup menu item index, so it refers to popUpStarts and not to allStarts.
        /// </summary>
        public void MoveSelectedCategoryTo(int index)
        {
            //Check if the selection is valid.
            if (this.Selection.ActivePosition.Row < 0 || this.Selection.ActivePosition.Column > COLUMN_STARTTIME)
            {
                return;
            }

            parentControl.Cursor = Cursors.WaitCursor;
            int row = this.Selection.ActivePosition.Row;

            try
            {
                SubCategory sc = (SubCategory)this[row, COLUMN_INTERVAL].Tag;
                Category tmpCat = db.GetCategoryByPrimayKey(sc.CategoryId);
                SubCategory tmpSub = tmpCat.SubCategories[sc.Id];

                // Only the subcategory's start changes. Its start time and interval stay the same
                // on the new start.
                tmpSub.StartNumber = popUpStarts[index].Start;
                db.ModifyCategory(tmpCat);

                //If grid has only one row and it is moved to other start,
                //the program should ask if there are some categories on the starts
                //and if they should be active on the current start.
                if (this.RowsCount == 1)
                {
                    StarttimePlanningForm parent = (StarttimePlanningForm)parentControl.FindForm();
                    parent.RefreshStarts();
                }
                else
                {
                    Load(this.startNumber, true);
                }
            }
            catch (Exception ex)
            {
                parentControl.Cursor = Cursors.Default;

                // After a failure the database and the grid may disagree, so the form's starts are
                // refreshed to resynchronise them.
                ErrorHandler.ReportError(93, ex);

                try
                {
                    StarttimePlanningForm parent = (StarttimePlanningForm)parentControl.FindForm();
                    parent.RefreshStarts();
                }
                catch (Exception exx)
                {
                    ErrorHandler.Trace(exx);
                }
            }

            parentControl.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Returns null for an empty grid. Callers must check for it.
        /// </summary>
        public SubCategory GetFirstSubCategory()
        {
            if (this.RowsCount > 0)
            {
                return (SubCategory)this[0, COLUMN_INTERVAL].Tag;
            }
            else
            {
                return null;
            }
        }

        #endregion

        #region SAVING AND SORTING

        /// <summary>
        /// Gets the name for the XML file for saved orderings. 
        /// </summary>
        /// <returns>The name of the XML file.</returns>
        private string GetXmlFileName()
        {
            // The orderings file is kept next to the executable and is shared by every competition
            // that is opened from it.
            return Application.StartupPath + "\\" + "starttime_planning.xml";
        }

        /// <summary>
        /// Gets the orders of a start that has been saved. 
        /// </summary>
        /// <param name="start">The start to get the categories of.</param>
        /// <returns>A dictionary that has the category name as a key and the order number as a value.</returns>
        public Dictionary <string, int> GetCategoryXmlOrders(int start)
        {
            try
            {
                Dictionary <string,int> catLocations = new Dictionary <string,int>();

                string xmlFilePath = this.GetXmlFileName();
                System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
                // No resolver is set, so loading never fetches external DTDs or entities.
                xDoc.XmlResolver = null;

                try
                {
                    xDoc.Load(this.GetXmlFileName());
                }
                catch
                {
                    return null;
                }

                //Search for the start.
                System.Xml.XmlNodeList startsList = xDoc.GetElementsByTagName("start");
                if (startsList != null && startsList.Count > 0)
                {
                    for (int i = 0; i < startsList.Count; i++)
                    {
                        System.Xml.XmlNode aStart = startsList[i];
                        // Only the first attribute is read, which SaveCurrentStart writes as
                        // "number". Only the first matching start element is used.
                        if (aStart.Attributes.Count > 0 && Convert.ToInt32(aStart.Attributes[0].Value) == start)
                        {
                            foreach (System.Xml.XmlNode aNode in aStart.ChildNodes)
                            {
                                if (aNode.Name == "category")
                                {
                                    // The displayed name is the key. A duplicate name inside one
                                    // start makes Add throw, and the outer catch then returns
                                    // null.
                                    catLocations.Add(aNode.InnerText, Convert.ToInt32(aNode.Attributes[0].Value)); 
                                }
                            }
                            break;
                        }
                    }
                }

                return catLocations;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Saves the current categories in an xml file. This enables the program to save the ordering. 
        /// </summary>
        public void SaveCurrentStart()
        {
            try
            {
                string xmlFilePath = this.GetXmlFileName();
                System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
                xDoc.XmlResolver = null;

                try
                {
                    xDoc.Load(xmlFilePath);
                }
                catch (System.IO.FileNotFoundException)
                {
                    // A missing file is created with an empty Starts root and then loaded like an
                    // existing one.
                    System.Xml.XmlTextWriter myXmlTextWriter = new System.Xml.XmlTextWriter(xmlFilePath, System.Text.Encoding.Default);

                    myXmlTextWriter.Formatting = System.Xml.Formatting.Indented;
                    myXmlTextWriter.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
                    myXmlTextWriter.WriteStartElement("Starts");
                    
                    myXmlTextWriter.Close();
                    
                    xDoc.Load(xmlFilePath);
                }

                System.Xml.XmlNode root = xDoc.DocumentElement;

                //Checks if the start already exists.
                System.Xml.XmlNodeList startsList = xDoc.GetElementsByTagName("start");
                // No start element exists yet, so the new block is simply appended.
                if (startsList == null || startsList.Count < 1)
                {
                    //The starts xmlnode is not found, the file is new.
                    //Create new start node and add categories.
                    System.Xml.XmlElement xStart = xDoc.CreateElement("start");
                    xStart.SetAttribute("number", startNumber.ToString());
                    //Create nodes to every category. Save the sort order.
                    for (int i = 0; i < this.Rows.Count; i++)
                    {
                        System.Xml.XmlElement xCategory = xDoc.CreateElement("category");
                        xCategory.SetAttribute("order", (i + 1).ToString());
                        // The cell's current text is saved. While course names are shown in the
                        // grid, course names are stored instead of category names.
                        System.Xml.XmlText xCategoryText = xDoc.CreateTextNode(this[i, COLUMN_CATEGORY].Value.ToString());
                        xCategory.AppendChild(xCategoryText);
                        xStart.AppendChild(xCategory);
                    }
                    root.AppendChild(xStart);
                }
                else
                {
                    //Check if the category is in the list.
                    for (int i = 0; i < startsList.Count; i++)
                    {
                        System.Xml.XmlNode aStart = startsList[i];
                        // The first start element with the same number is removed and a fresh one
                        // is appended below. Repeated saves therefore move that start to the end
                        // of the file.
                        if (aStart.Attributes.Count > 0 && Convert.ToInt32(aStart.Attributes[0].Value) == startNumber)
                        {
                            //Remove existing start node.
                            root.RemoveChild(aStart);
                            break;
                        }
                    }   
                    
                    //Create new start node and add categories.
                    System.Xml.XmlElement xStart = xDoc.CreateElement("start");
                    xStart.SetAttribute("number", startNumber.ToString());
                    //Create nodes to every category. Save the sort order.
                    for (int i = 0; i < this.Rows.Count; i++)
                    {
                        System.Xml.XmlElement xCategory = xDoc.CreateElement("category");
                        xCategory.SetAttribute("order", (i + 1).ToString());
                        System.Xml.XmlText xCategoryText = xDoc.CreateTextNode(this[i, COLUMN_CATEGORY].Value.ToString());
                        xCategory.AppendChild(xCategoryText);
                        xStart.AppendChild(xCategory);
                    }
                    root.AppendChild(xStart);
                }

                //Save the changes to the file.
                xDoc.Save(xmlFilePath);
            }
            catch
            {
                try
                {
                    System.IO.File.Delete(this.GetXmlFileName());
                }
                catch
                {
                    //Could not save but that is unimportant since it is a subfeature.
                }
            }
        }

        public void Sort()
        {
            if (this.Rows.Count < 1)
            {
                return;
            }

            // Sorts only the non-fixed rows, which here means every row, using
            // CategoryCellComparer on the category column.
            this.SortRangeRows(new RangeFullGridNoFixedRows(), COLUMN_CATEGORY, true, new CategoryCellComparer(this));
        }

        /// <summary>
        /// Sorts the categories by the saved ordering.
        /// </summary>
        private void DoXmlSort(int start)
        {
            // Without a saved file the rows keep the order in which the database returned the
            // categories.
            if (System.IO.File.Exists(GetXmlFileName()))
            {
                // The current start's ordering is always used, whatever start is passed in. If
                // reading the file failed, the comparer receives null.
                this.SortRangeRows(new RangeFullGridNoFixedRows(), COLUMN_CATEGORY, true, new XmlOrderComparer(GetCategoryXmlOrders(this.startNumber)));
            }
        }
        #endregion
        
        #region Loading & cell sizing
        
        /// <summary>
        /// Reloading the start that is already shown is skipped. Use the private overload with
        /// forceUpdate to rebuild it.
        /// </summary>
        public void Load(int startNumber)
        { 
            this.Load(startNumber, false);
        }

        private void Load(int startNumber, bool forceUpdate)
        {
            if (this.startNumber == startNumber && !forceUpdate)
            {
                return;
            }

            try
            {
                this.startNumber = startNumber;
                StarttimePlanningForm parent = (StarttimePlanningForm)parentControl.FindForm();

                // Both rows and columns are cleared. The columns are recreated when the first row
                // is added, and Draw adds the timeline again later.
                this.Rows.Clear();
                this.Columns.Clear();

                // A negative time tells the form that no last start time is known yet.
                parent.UpdateLastStarttime(new TimeSpan(-1));

                Category[] cats = db.GetCategoriesOfStart(startNumber);
                // A start with no categories leaves the grid empty and skips the XML sort.
                if (cats == null)
                {
                    return;
                }

                //Set the starttimes of categories.
                int rowsCount = 0;

                foreach (Category tmpCategory in cats)
                {
                    int subCatCount = tmpCategory.SubCategories.Count;
                    //Get the number of persons that have chosen the current category.
                    int personCount = 0;

                    Person[] persons = db.GetPersonsOfCurrentDay(tmpCategory.Id, "");
                    if (persons != null)
                    {
                        personCount = persons.Length;
                    }

                    // Competitors are split evenly across the subcategories by integer division.
                    // For example, 7 persons in 2 subcategories gives 3 per row, and the remainder
                    // is not drawn.
                    if (subCatCount > 1 && persons != null)
                    {
                        personCount = Convert.ToInt32((persons.Length / subCatCount));
                    }

                    //Get the data from subcategories.
                    for (int i = 0; i < subCatCount; i++)
                    {
                        SubCategory tmpSubCat = tmpCategory.SubCategories.Values[i];
                        string categoryName = tmpCategory.Name;

                        //Continue only if the current subchannel is on the current start.
                        if (tmpSubCat.StartNumber != startNumber)
                        {
                            continue;
                        }

                        //Try to add the subCategory's name in.
                        if (tmpSubCat.Name != "")
                        {
                            categoryName = categoryName + "-" + tmpSubCat.Name;
                        }

                        // Rows are appended in order, so rowsCount is both the row index and the
                        // number of rows so far.
                        this.Rows.Insert(rowsCount);

                        // Columns 0 to 3 are created with the first row. If no subcategory is on
                        // this start, the grid keeps no columns.
                        if (rowsCount == 0)
                        {
                            //Create columns.
                            this.Columns.InsertRange(0, 4);
                            // The name, start time and interval columns stay in place while the
                            // timeline scrolls.
                            FixedColumns = 3;
                        }

                        CreateCells(rowsCount, categoryName, personCount, tmpSubCat.FirstStartTime, tmpCategory.StartingIntervalTime, tmpSubCat);

                        //Try to get the coursenames.
                        Course[] courses = db.GetCoursesOfSubcategory(tmpSubCat.Id);

                        int coursesCount = 0;

                        //Course data was not found.
                        if (courses == null)
                        {
                            // The row Tag always holds a PersonData, because Draw, DrawRow and
                            // ShowCourseNames cast it without a type check. Null arrays mean the
                            // course data is unknown.
                            this.Rows[rowsCount].Tag = new PersonData(null, null, null, categoryName);
                        }
                        else
                        {
                            coursesCount = courses.Length;

                            //There are many courses.
                            if (courses.Length > 1)
                            {
                                string[] coursenames = new string[courses.Length];
                                string[] conNumbers = new string[courses.Length];
                                int[] courseIds = new int[courses.Length];
                                
                                for (int j = 0; j < courses.Length; j++)
                                {
                                    courseIds[j] = courses[j].Id;
                                    coursenames[j] = courses[j].Name;

                                    // If any course lacks control points, all course data for the
                                    // row is dropped. This keeps the three arrays either complete
                                    // or null together.
                                    if (courses[j].ControlPoints.Count < 1)
                                    {
                                        coursenames = null;
                                        conNumbers = null;
                                        courseIds = null;
                                        break;
                                    }

                                    // The first control's code is kept so that PlanningView can
                                    // compare neighbouring rows for the same first control.
                                    conNumbers[j] = courses[j].ControlPoints.Values[0].Controlcode;
                                }

                                this.Rows[rowsCount].Tag = new PersonData(conNumbers, courseIds, coursenames, categoryName);
                            }
                            else //There is one course.
                            {
                                Course cor = courses[0];
                                string[] coursename = new string[1];
                                coursename[0] = cor.Name;

                                int[] courseId = new int[1];
                                courseId[0] = cor.Id;

                                string[] firstCon = null;

                                if (cor.ControlPoints.Count > 0)
                                {
                                    firstCon = new string[1];
                                    firstCon[0] = cor.ControlPoints.Values[0].Controlcode;
                                }
                                else
                                {
                                    // A course without control points is treated like missing
                                    // course data.
                                    courseId = null;
                                    firstCon = null;
                                    coursename = null;
                                }

                                this.Rows[rowsCount].Tag = new PersonData(firstCon, courseId, coursename, categoryName);
                            }
                        }

                        //Sets values to cells and sets tooltips to possible problems.
                        string text = "";

                        //Problem in subch's.
                        if (subCatCount > 1)
                        {
                            text += parent.GetString("PLANNING_SUBCATEGORY_PROBLEM.Text");
                        }

                        //Problem in courses.
                        if (coursesCount > 1)
                        {
                            text += parent.GetString("PLANNING_MANY_COURSES_PROBLEM.Text");
                        }
                        else if (coursesCount == 0)
                        {
                            text += parent.GetString("PLANNING_NO_COURSE_PROBLEM.Text");
                        }

                        //No competitors
                        if (personCount == 0)
                        {
                            text += parent.GetString("PLANNING_NO_COMPETITORS_PROBLEM.Text");
                        }

                        if (tmpCategory.StartingIntervalTime.Ticks == 0)
                        {
                            text += parent.GetString("PLANNING_SAME_START_PROBLEM.Text");
                        }

                        // The interval cell's tooltip text keeps the row's problem text. Draw
                        // reads it back to restore the tooltip after removing an error state.
                        this[rowsCount, COLUMN_INTERVAL].ToolTipText = text;

                        if (text != "")
                        {
                            this[rowsCount, COLUMN_CATEGORY].View = problemView;

                            // The problem view becomes the row's normal view, which Draw restores
                            // from this Tag.
                            this[rowsCount, COLUMN_STARTTIME].Tag = problemView;
                            this[rowsCount, COLUMN_CATEGORY].AddController(this.toolTipProblemController);
                            this[rowsCount, COLUMN_CATEGORY].ToolTipText = text;
                            this[rowsCount, COLUMN_INTERVAL].ToolTipText = text;
                        }
                        //No problems. Choose the default view for cells.
                        else
                        {
                            this[rowsCount, COLUMN_CATEGORY].AddController(this.toolTipCategoryController);
                            this[rowsCount, COLUMN_CATEGORY].ToolTipText = categoryName;


                        }

                        rowsCount++;
                    }

                    // Runs after every category, not only once at the end. Repeating it is
                    // harmless but costs time.
                    SizeCells();

                    if (this.RowsCount > 0)
                    {
                        this.Selection.Focus(new Position(0, 0), true);
                    }
                }

                // The saved ordering is applied after all rows exist. It must run last, because it
                // reorders the rows that were just built.
                DoXmlSort(this.startNumber);
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);

                // The start number is reset so that the next Load of any start is not skipped. A
                // single cell shows the error text in place of the rows.
                this.startNumber = -1;
                this.Rows.Clear();
                this.Columns.Clear();

                try
                {
                    this.Rows.Insert(0);
                    this.Columns.Insert(0);
                    this[0, 0] = new SourceGrid.Cells.Cell("Error: " + ex.Message);  
                    
                    this.AutoSizeCells();
                }
                catch (Exception exx)
                {
                    ErrorHandler.Trace(exx);
                }
            }
         }

        /// <summary>
        /// Auto-sizing would size the time columns to their content. This override keeps the time
        /// and category columns at fixed widths.
        /// </summary>
        public override void AutoSizeCells(SourceGrid.Range p_RangeToAutoSize)
        {
            base.AutoSizeCells(p_RangeToAutoSize);
            this.Columns.SetWidth(COLUMN_STARTTIME, TIME_COLUMN_WIDTH);
            this.Columns.SetWidth(COLUMN_INTERVAL, TIME_COLUMN_WIDTH);
            this.Columns.SetWidth(COLUMN_CATEGORY, CATEGORY_COLUMN_WIDTH);
        }

        public override void AutoSizeCells()
        {
            base.AutoSizeCells();
        }

        private void SizeCells()
        {
            //Set the initial width of the fixed columns and make them autosized.     
            if (this.RowsCount < 1)
            {
                return;
            }

            try
            {
                // Only the category column is auto-sized. The fixed widths are reapplied
                // afterwards.
                SourceGrid.Range r = new SourceGrid.Range(0, 0, this.RowsCount - 1, 0);
                this.AutoSizeCells(r);      

                for (int i = 0; i < this.RowsCount; i++)
                {
                    Rows.SetHeight(i, ROW_HEIGHT);
                }

                //Sets the width twice because sometimes it autosizes to a narrower width than defined.
                this.Columns.SetWidth(COLUMN_STARTTIME, TIME_COLUMN_WIDTH);
                this.Columns.SetWidth(COLUMN_INTERVAL, TIME_COLUMN_WIDTH);
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
        }

        /// <summary>
        /// Selects the first category. 
        /// </summary>
        public void SelectFirst()
        {
            if (this.RowsCount > 0)
            {
                this.Selection.Focus(new Position(0, 0), true);
            }
        }

        /// <summary>
        /// Swaps the selected category with the category above it. 
        /// </summary>
        public void Up()
        {
            //Check if the selection is valid.
            if (this.Selection.ActivePosition.Row < 1 || this.Selection.ActivePosition.Column > COLUMN_INTERVAL)
            {
                return;
            }

            try
            {
                parentControl.Cursor = Cursors.WaitCursor;

                int newRow = this.Selection.ActivePosition.Row - 1;
                int newColumn = this.Selection.ActivePosition.Column;

                // Swapping moves the whole row, including its SubCategory and PersonData tags. The
                // new order is persisted only when SaveCurrentStart or CountStartTimes runs.
                this.Rows.Swap(this.Selection.ActivePosition.Row, this.Selection.ActivePosition.Row - 1);
                this.Selection.Focus(new Position(newRow, newColumn), true);
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
            finally
            {
                parentControl.Cursor = Cursors.Default;
            }
        }
        
        /// <summary>
        /// Swaps the selected category with the category below it. 
        /// </summary>
        public void Down()
        {
            //Check if the selection is valid.
            if (this.Selection.ActivePosition.Row >= this.RowsCount - 1 || this.Selection.ActivePosition.Column > COLUMN_INTERVAL)
            {
                return;
            }

            try
            {
                parentControl.Cursor = Cursors.WaitCursor;
                int newRow = this.Selection.ActivePosition.Row + 1;
                int newColumn = this.Selection.ActivePosition.Column;
                this.Rows.Swap(this.Selection.ActivePosition.Row, newRow);
                this.Selection.Focus(new Position(newRow, newColumn), true);
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
            }
            finally
            {
                parentControl.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Changes the category cell value. 
        /// </summary>
        /// <param name="courseNames">True if the course name should be shown on the cell.</param>
        public void ShowCourseNames(bool courseNames)
        {
            for (int i = 0; i < Rows.Count; i++)
            {
                string catName = "";

                PersonData pData = (PersonData)Rows[i].Tag;

                if (pData != null)
                {
                    if (courseNames)
                    {
                        if (pData.CourseNames != null)
                        {
                            // With several courses a " , " follows every name, including the last
                            // one. A single course name is shown alone.
                            bool many = pData.CourseNames.Length > 1;

                            foreach (string courseName in pData.CourseNames)
                            {
                                catName += courseName;

                                if (many)
                                {
                                    catName += " , ";
                                }
                            }
                        }
                    }
                    else
                    {
                        catName = pData.CategoryName;
                    }
                }

                this[i, 0].Value = catName;
            }
        }

        #endregion

        #region DRAW STARTLIST

        /// <summary>
        /// Draws all categories on their respective start times. 
        /// </summary>
        /// <param name="scale">Defines a width of one column. (1m/2m etc.)</param>
        /// <returns>A TimeSpan that contains the time of the last time visible.</returns>
        public TimeSpan Draw(TimeSpan scale)
        {
            try
            {
                this.scale = scale;
                // Everything right of the spacer column is removed first, so a change of scale
                // does not leave old columns behind.
                if (this.Columns.Count > 4)
                {
                    //Remove rest of the columns(if the scale changes).
                    int removableColumns = this.Columns.Count - 4;
                    this.Columns.RemoveRange(4, removableColumns);
                }

                this.firstStarttime = this.competitionStartTime;

                this.endTime = new TimeSpan(0);

                StarttimePlanningForm parent = (StarttimePlanningForm)parentControl.FindForm();

                //Check if the thimes are valid.
                for (int i = 0; i < this.RowsCount; i++)
                {
                    DateTime firstStart = (DateTime)this[i, COLUMN_STARTTIME].Value;
                    DateTime intervalTime = (DateTime)this[i, COLUMN_INTERVAL].Value;
                    // A row with no competitors still takes one slot when the end time is
                    // computed.
                    int cons = (int)this[i, COLUMN_CATEGORY].Tag;

                    if (cons == 0)
                    {
                        cons = 1;
                    }

                    TimeSpan interval = Utilities.TimeSpanFromDateTime(intervalTime);
                    TimeSpan fStart = Utilities.TimeSpanFromDateTime(firstStart);

                    // Time of the row's last competitor. For example, a 10:00 start, a 2 minute
                    // interval and 5 competitors gives 10:08.
                    TimeSpan lastStarttime = new TimeSpan((long)fStart.Ticks + ((cons - 1) * (long)interval.Ticks));

                    //A category will be drawn to day 2 by using never methods.
                    if (lastStarttime.Days > 0)
                    {
                        lastStarttime = lastStarttime.Subtract(day);
                    }

                    TimeSpan diffTime = new TimeSpan(fStart.Ticks - firstStarttime.Ticks);

                    // A start earlier than the competition start is taken to be on the next day.
                    // For example, with a 22:00 competition start, a 01:00 start is 3 hours into
                    // the timeline.
                    if (fStart.Ticks - firstStarttime.Ticks < 0)
                    {
                        //The category starttime is on the previous day 
                        //because the competition has started at the day before.
                        TimeSpan xs = new TimeSpan(fStart.Ticks + (long)day.Ticks);
                        diffTime = new TimeSpan(xs.Ticks - firstStarttime.Ticks);
                    }

                    TimeSpan diffIntervalTime = new TimeSpan(diffTime.Ticks + ((cons - 1) * (long)interval.Ticks));

                    //Teset if a category can be drawn to the grid.
                    if (diffIntervalTime.Days > 0)
                    {
                        string catName = (string)this[i, COLUMN_CATEGORY].Value;
                        string msg = string.Format(parent.GetString("COMPETITORS_CANNOT_BE_DRAWN.Text"), catName, competitionStartTime.ToString());

                        Utilities.OkMessageBox(msg, MessageBoxIcon.Warning);
                        return new TimeSpan(-1);
                    }

                    //Is the category the first one or the latest drawn category.
                    if (i == 0)
                    {
                        endTime = lastStarttime;
                    }
                    else if (lastStarttime < competitionStartTime)
                    {
                        if (endTime > competitionStartTime)
                        {
                            endTime = lastStarttime;
                        }
                        else if (lastStarttime > endTime)
                        {
                            endTime = lastStarttime;
                        }
                    }
                    else if (endTime >= competitionStartTime)
                    {
                        if (lastStarttime > endTime)
                        {
                            endTime = lastStarttime;
                        }
                    }
                }

                //Add cells to the end if needed.

                TimeSpan ssx;
                // An end time before the competition start lies after midnight, so the span is
                // measured as a full day minus the gap. For example, a 22:00 start and a 01:00 end
                // give 3 hours.
                if (endTime < competitionStartTime)
                {

                    ssx = new TimeSpan(day.Ticks - (firstStarttime.Ticks - endTime.Ticks));
                }
                else
                {
                    ssx = new TimeSpan(endTime.Ticks - firstStarttime.Ticks);
                }

                //Get the column that the drawing should start from.
                int column = Convert.ToInt32(ssx.Ticks / scale.Ticks) + 4;

                //Draw.
                this.Columns.InsertRange(4, column);

                for (int row = 0; row < this.RowsCount; row++)
                {
                    TimeSpan tsa1 = Utilities.TimeSpanFromDateTime((DateTime)this[row, COLUMN_STARTTIME].Value);
                    TimeSpan tsa3 = Utilities.TimeSpanFromDateTime((DateTime)this[row, COLUMN_INTERVAL].Value);

                    //Check if there exists any data on the cell.
                    if (tsa3.Ticks == 0)
                    {
                        try
                        {
                            this[row, COLUMN_CATEGORY].RemoveController(this.toolTipErrorController);
                        }
                        catch (Exception trddfe)
                        {
                            ErrorHandler.Trace(trddfe);
                        }

                        string tt = this[row, COLUMN_INTERVAL].ToolTipText;

                        if (tt != "")
                        {
                            this[row, COLUMN_CATEGORY].AddController(this.toolTipProblemController);
                            this[row, COLUMN_CATEGORY].ToolTipText = tt;
                        }
                        else
                        {
                            this[row, COLUMN_CATEGORY].AddController(this.toolTipCategoryController);
                            this[row, COLUMN_CATEGORY].ToolTipText = (string)this[row, COLUMN_CATEGORY].Value;
                        }
                        this[row, COLUMN_CATEGORY].View = (Cell)this[row, COLUMN_STARTTIME].Tag;
                        continue;
                    }

                    //Check that the scale is not too small.
                    if (tsa3.Ticks < scale.Ticks || (tsa3.Ticks != 0 && tsa3.Ticks % scale.Ticks != 0))
                    {
                        this[row, COLUMN_CATEGORY].View = invalidDataView;
                        try
                        {
                            // The removals are wrapped in try blocks because the controller may
                            // not be attached to the cell.
                            this[row, COLUMN_CATEGORY].RemoveController(this.toolTipProblemController);
                        }
                        catch (Exception trddfe)
                        {
                            ErrorHandler.Trace(trddfe);
                        }

                        try
                        {
                            this[row, COLUMN_CATEGORY].RemoveController(this.toolTipErrorController);
                        }
                        catch (Exception trddfe)
                        {
                            ErrorHandler.Trace(trddfe);
                        }

                        try
                        {
                            this[row, COLUMN_CATEGORY].RemoveController(this.toolTipCategoryController);
                        }
                        catch (Exception trddfe)
                        {
                            ErrorHandler.Trace(trddfe);
                        }

                        this[row, COLUMN_CATEGORY].AddController(this.toolTipErrorController);
                        this[row, COLUMN_CATEGORY].ToolTipText = parent.GetString("INVALID_INTERVAL.Text");

                        continue;
                    }
                    else
                    {
                        try
                        {
                            this[row, COLUMN_CATEGORY].RemoveController(this.toolTipErrorController);
                        }
                        catch (Exception trddfe)
                        {
                            ErrorHandler.Trace(trddfe);
                        }

                        string tt = this[row, COLUMN_INTERVAL].ToolTipText;
                        if (tt != "")
                        {
                            this[row, COLUMN_CATEGORY].AddController(this.toolTipProblemController);
                            this[row, COLUMN_CATEGORY].ToolTipText = tt;
                        }
                        else
                        {
                            this[row, COLUMN_CATEGORY].AddController(this.toolTipCategoryController);
                            this[row, COLUMN_CATEGORY].ToolTipText = (string)this[row, COLUMN_CATEGORY].Value;
                        }

                        this[row, COLUMN_CATEGORY].View = (Cell)this[row, COLUMN_STARTTIME].Tag;
                    }


                    // Offset of the row's first start from the left edge of the timeline, wrapped
                    // past midnight in the same way as above.
                    long firstCol = tsa1.Ticks - firstStarttime.Ticks;
                    if (firstCol < 0)
                    {
                        firstCol = day.Ticks - (firstStarttime.Ticks - tsa1.Ticks);
                    }

                    //Check that the scale is not too small.
                    if (firstCol != 0 && firstCol % scale.Ticks != 0)
                    {
                        this[row, COLUMN_CATEGORY].View = (Cell)invalidDataView;
                        try
                        {
                            this[row, COLUMN_CATEGORY].RemoveController(this.toolTipProblemController);
                        }
                        catch (Exception trddfe)
                        {
                            ErrorHandler.Trace(trddfe);
                        }

                        try
                        {
                            this[row, COLUMN_CATEGORY].RemoveController(this.toolTipErrorController);
                        }
                        catch (Exception trddfe)
                        {
                            ErrorHandler.Trace(trddfe);
                        }

                        try
                        {
                            this[row, COLUMN_CATEGORY].RemoveController(this.toolTipCategoryController);
                        }
                        catch (Exception trddfe)
                        {
                            ErrorHandler.Trace(trddfe);
                        }

                        this[row, COLUMN_CATEGORY].AddController(this.toolTipErrorController);
                        this[row, COLUMN_CATEGORY].ToolTipText = parent.GetString("INVALID_STARTTIME.Text");
                    }
                    else
                    {
                        try
                        {
                            this[row, COLUMN_CATEGORY].RemoveController(this.toolTipErrorController);
                        }
                        catch (Exception trddfe)
                        {
                            ErrorHandler.Trace(trddfe);
                        }

                        string tt = this[row, COLUMN_INTERVAL].ToolTipText;
                        if (tt != "")
                        {
                            this[row, COLUMN_CATEGORY].AddController(this.toolTipProblemController);
                            this[row, COLUMN_CATEGORY].ToolTipText = tt;
                        }
                        else
                        {
                            this[row, COLUMN_CATEGORY].AddController(this.toolTipCategoryController);
                            this[row, COLUMN_CATEGORY].ToolTipText = (string)this[row, COLUMN_CATEGORY].Value;
                        }

                        this[row, COLUMN_CATEGORY].View = (Cell)this[row, COLUMN_STARTTIME].Tag;
                        //Set the column increase and descrease controllers.
                        this.FixedColumns = 6;

                        int noOfCons = (int)this[row, COLUMN_CATEGORY].Tag;
                        TimeSpan categoryStartTime1 = new TimeSpan(firstCol);

                        this[row, COLUMN_DEC] = new SourceGrid.Cells.Button("<");

                        // One button controller is shared by "<" and ">". CellButton_Click tells
                        // them apart by the clicked column.
                        StarttimePlanningGrid.ObriRioButton e = new StarttimePlanningGrid.ObriRioButton(this);
            
                        this[row, COLUMN_DEC].Controller.AddController(e);
                        this[row, COLUMN_DEC].Controller.AddController(toolTipButtonController);
                        this[row, COLUMN_DEC].ToolTipText = parent.GetString("TOOLTIP_MOUSE_DEC.Text");

                        this[row, COLUMN_INC] = new SourceGrid.Cells.Button(">");
                        this[row, COLUMN_INC].Controller.AddController(e);
                        this[row, COLUMN_INC].Controller.AddController(toolTipButtonController);
                        this[row, COLUMN_INC].ToolTipText = parent.GetString("TOOLTIP_MOUSE_INC.Text");


                        // Column of the first competitor. For example, a start 30 minutes after
                        // the competition start at a 2 minute scale gives column 15 + 7 = 22.
                        int index = Convert.ToInt32(categoryStartTime1.Ticks / scale.Ticks) + 7;
                        // Columns between consecutive competitors. This is exact, because the
                        // interval was checked above to be a multiple of the scale.
                        int offset = Convert.ToInt32(tsa3.Ticks / scale.Ticks);

                        TimeSpan categoryStartTime = new TimeSpan(tsa1.Ticks);

                        TimeSpan tc = new TimeSpan(offset * scale.Ticks);

                        for (int stack = 0; stack < noOfCons; stack++)
                        {
                            // Keeps the tooltip times on a 24-hour clock once they pass midnight.
                            if (categoryStartTime.Days > 0)
                            {
                                categoryStartTime = categoryStartTime.Subtract(day);
                            }

                            this[row, index] = new SourceGrid.Cells.Cell();
                            this[row, index].View = new PlanningView(this, this.Rows[row], index, parent.GetString("SAME_COURSE.Text"), parent.GetString("SAME_FIRST_CONTROL.Text"));

                            this[row, index].AddController(toolTipController);
                            PersonData pd = (PersonData)Rows[row].Tag;
                            CellTooltip ct = new CellTooltip(categoryStartTime.ToString(), this[row, COLUMN_CATEGORY].Value + ": " + (stack + 1) + ". / " + noOfCons, pd.CourseNames);
                            this[row, index].ToolTipText = ct.ToString();
                            this[row, index].Tag = ct;

                            categoryStartTime = categoryStartTime + tc;
                                                        
                            index += offset;
                        }
                    }
                }

                // Sepcial cells.
                AddSeparateCells(scale);

                //Resize and calculate the colors.
                SourceGrid.Range range = new Range(0, 3, this.RowsCount - 1, 5);
                // Column 3 is a one-pixel spacer between the data columns and the buttons.
                this.Columns.SetWidth(3, 1);
                this.AutoSizeCells(range);
                SizeCells();

                // Columns 6 and beyond, including the separator column, are set to the narrow bar
                // width after the auto-size.
                for (int i = COLUMN_SEPARATOR; i < this.Columns.Count; i++)
                {
                    this.Columns.SetWidth(i, BAR_COLUMN_WIDTH);
                }

                CalculateColors(COLUMN_SEPARATOR, this.ColumnsCount);

                return endTime;
            }
            catch (Exception ex)
            {
                //Refresh grid.
                Load(this.startNumber, true);
                ErrorHandler.ReportError(95, ex);
                return new TimeSpan(-1);
            }
        }

        /// <summary>
        /// Generates visual breaks between the columns on the parameter ColumnSeparator.
        /// </summary>
        /// <param name="scale">The time scale availabe for the timetable.</param>
        private void AddSeparateCells(TimeSpan scale)
        {
            TimeSpan firstCol = competitionStartTime;

            for (int x = 7; x < this.ColumnsCount; x++)
            {
                if (firstCol.Minutes == 0 || firstCol.Minutes == 15 || firstCol.Minutes == 30 || firstCol.Minutes == 45)
                {
                    // Only exact quarter hours on the clock are marked. Steps that never land on
                    // :00 seconds show no separators, and the first timeline column is never
                    // marked.
                    if (firstCol.Seconds == 0 && x != 7)
                    {
                        for (int y = 0; y < this.RowsCount; y++)
                        {
                            if (this[y, x] == null)
                            {
                                this[y, x] = new SourceGrid.Cells.Cell();
                                this[y, x].AddController(this.toolTipController);
                                this[y, x].View = this.separatorView;
                                this[y, x].ToolTipText = firstCol.ToString();
                            }
                        }
                    }
                }

                firstCol = firstCol + scale;
            }
        }

        /// <summary>
        /// Generates visual breaks between the columns on the parameter ColumnSeparator. 
        /// </summary>
        /// <param name="row">The row to create the cells on.</param>
        /// <param name="scale">The time scale availabe for the timetable.</param>
        private void AddSeparateCellsOnRow(int row, TimeSpan scale)
        {
            TimeSpan firstCol = competitionStartTime;

            for (int x = 7; x < this.ColumnsCount; x++)
            {
                if (firstCol.Minutes == 0 || firstCol.Minutes == 15 || firstCol.Minutes == 30 || firstCol.Minutes == 45)
                {
                    if (firstCol.Seconds == 0 && x != 7 && this[row, x] == null)
                    {
                        this[row, x] = new SourceGrid.Cells.Cell();
                        this[row, x].AddController(this.toolTipController);
                        this[row, x].View = this.separatorView;
                        this[row, x].ToolTipText = firstCol.ToString();
                    }
                }

                firstCol = firstCol + scale;
            }
        }



        #endregion

        /// <summary>
        /// A Method for the arrow buttons of the grid.
        /// </summary>
        /// <param name="context">The cell to use this function for.</param>
        private void CellButton_Click(CellContext context, bool leftMouseButton)
        {
            //Locks the application whilst drawing.
            int row;

            try
            {
                parentControl.Cursor = Cursors.WaitCursor;
                row = context.Position.Row;
                TimeSpan ts1 = Utilities.TimeSpanFromDateTime((DateTime)this[row, COLUMN_STARTTIME].Value);


                if (context.Position.Column == COLUMN_DEC)
                {
                    //Descrease the starting time of the whole row.
                    string tmpString = (string)this[row, COLUMN_DEC].Value;
                    // A start at exactly 00:00 is treated as 24:00 before subtracting, so a
                    // decrease gives 23:59 and not a negative time.
                    if (ts1.Ticks == 0)
                    {
                        ts1 = ts1.Add(day);
                    }

                    if (leftMouseButton)
                    {
                        ts1 = ts1 - scale;
                    }
                    else
                    {
                        ts1 = ts1 - new TimeSpan(scale.Ticks * 10);
                        this.Selection.Focus(new Position(row, COLUMN_DEC), true);
                    }

                    //Prevents all but the first column on a row from decreasing.
                    if (tmpString == "" || !DrawRow(row, ts1, false, !leftMouseButton))
                    {
                        parentControl.Cursor = Cursors.Default;
                        return;
                    }
                }
                else
                {
                    //Increase the starting time of the whole row.
                    string tmpString = (string)this[row, COLUMN_DEC].Value;
                    
                    if (leftMouseButton)
                    {
                        ts1 = ts1 + scale;
                    }
                    else
                    {
                        ts1 = ts1 + new TimeSpan(scale.Ticks * 10);
                        this.Selection.Focus(new Position(row, COLUMN_INC), true);
                    }

                    // Moving past midnight wraps the start time back into the same day.
                    if (ts1.Days > 0)
                    {
                        ts1 = ts1.Subtract(day);
                    }
                    
                    if (tmpString == "" || !DrawRow(row, ts1, true, !leftMouseButton))
                    {
                        parentControl.Cursor = Cursors.Default;
                        return;
                    }
                }

                // The cell is updated only after a successful redraw, so it always matches what is
                // drawn.
                this[row, COLUMN_STARTTIME].Value = Utilities.DateTimeFromTimeSpan(ts1);
                SaveValue(row, COLUMN_STARTTIME);  
        
                StarttimePlanningForm parent = (StarttimePlanningForm)parentControl.FindForm();
                parent.UpdateRunnersGrid();
                parentControl.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                parentControl.Cursor = Cursors.Default;
                ErrorHandler.ReportError(80, ex);
            }
        }

        /// <summary>
        /// Redraws the parameter row with a new starttime.
        /// </summary>
        /// <param name="row">The row to be redrawn.</param>
        /// <param name="startTime">The new starttime.</param>
        /// <returns>True if redrawn succesfully.</returns>
        private bool DrawRow(int row, TimeSpan startTime, bool increase, bool multi)
        {
            //Check row range
            if (row < 0 || row >= this.RowsCount)
            {
                return false;
            }

            bool needResizing = false;

            try
            {
                //Prevents the programs some undefined features by preventing categories from disappearing to the previous day.
                if (!increase && !CanDecrease(row, multi))
                {
                    return false;
                }

                StarttimePlanningForm parent = (StarttimePlanningForm)parentControl.FindForm();

                TimeSpan firstIntervalTime = Utilities.TimeSpanFromDateTime((DateTime)this[row, COLUMN_INTERVAL].Value);
                int conCount = (int)this[row, COLUMN_CATEGORY].Tag;

                TimeSpan tmpTime;
                TimeSpan categoryStartTime = new TimeSpan(startTime.Ticks - firstStarttime.Ticks);

                if (startTime.Ticks - firstStarttime.Ticks < 0)
                {
                    //The category starttime is on the previous day because the competition has started at the day before.
                    TimeSpan ss = new TimeSpan(startTime.Ticks + day.Ticks);
                    categoryStartTime = new TimeSpan(ss.Ticks - firstStarttime.Ticks);
                }

                int index = Convert.ToInt32(categoryStartTime.Ticks / scale.Ticks) + 7;
                // Columns between competitors, as in Draw. The interval was already checked to be
                // a multiple of the scale when the buttons were created.
                int offset = Convert.ToInt32(firstIntervalTime.Ticks / scale.Ticks);

                //If there is only one person, firstInterval will be 0.
                //In that case nothing is drawn. 
                //To prevent that the firstIntervalTime will be interpreted as the scale.
                if (firstIntervalTime.Ticks == 0)
                {
                    offset = Convert.ToInt32(scale.Ticks);
                }

                TimeSpan categoryStartTime1 = new TimeSpan(startTime.Ticks);
                TimeSpan t = new TimeSpan(offset * scale.Ticks);


                if (increase)
                {
                    // When moving right, the move is refused if the last competitor would fall a
                    // full day after the timeline start.
                    TimeSpan ct = new TimeSpan((long)categoryStartTime.Ticks + ((conCount - 1) * (long)t.Ticks));

                    //The final category cannot be reordered if it goes to the next day.
                    if (ct.Days > 0)
                    {
                        return false;
                    }
                }

                //Add columns if needed.
                int maxColPos = this.Columns.Count;

                // A ten-step move can leave old cells anywhere on the row, so the whole timeline
                // part of the row is cleared first.
                if (multi)
                {
                    //Clean the whole row.
                    for (int y = COLUMN_SEPARATOR + 1; y < this.Columns.Count; y++)
                    {
                        SetCell(row, y, null);
                    }
                }

                for (int stack = 0; stack < conCount; stack++)
                {
                    if (categoryStartTime1.Days > 0)
                    {
                        categoryStartTime1 = categoryStartTime1.Subtract(day);
                    }

                    //The last cell has not yet drawn.
                    if (index >= maxColPos)
                    {
                        needResizing = true;
                        for (int k = maxColPos; k <= index; k++)
                        {
                            this.Columns.Insert(k);
                            this.Columns.SetWidth(k, BAR_COLUMN_WIDTH);
                        }
                        
                        maxColPos = this.Columns.Count;
                        endTime = categoryStartTime1;
                        parent.UpdateLastStarttime(endTime);
                    }
   
                    //Clear the cell from its previous color because of the reordering.
                    if (increase)
                    {
                        if (offset == 1)
                        {
                            if (stack == 0)
                            {
                                SetCell(row, index - 1, null);
                            }
                        }
                        else
                        {
                            SetCell(row, index - 1, null);
                        }
                    }
                    else
                    {
                        // When moving left, the stale cell is the one just right of each new cell.
                        SetCell(row, index + 1, null);
                    }

                    this[row, index] = new SourceGrid.Cells.Cell();
                    this[row, index].View = new PlanningView(this, this.Rows[row], index, parent.GetString("SAME_COURSE.Text"), parent.GetString("SAME_FIRST_CONTROL.Text"));

                    this[row, index].AddController(this.toolTipController);
                    PersonData pd = (PersonData)Rows[row].Tag;
                    CellTooltip ct = new CellTooltip(categoryStartTime1.ToString(), this[row, COLUMN_CATEGORY].Value + ": " + (stack + 1) + ". / " + conCount, pd.CourseNames);
                    this[row, index].ToolTipText = ct.ToString();
                    this[row, index].Tag = ct;

                    categoryStartTime1 = categoryStartTime1 + t;

                    index += offset;
                }

                // After moving left, the last timeline column may be empty apart from separators.
                // Removing it moves the end time back one scale step.
                if (!increase && this.ColumnsCount > FIXED_COLUMNS_COUNT)
                {
                    //Check if the last column is empty and remove it if it is.
                    bool isEmpty = true;

                    for (int c = 0; c < this.RowsCount; c++)
                    {
                        if (this[c, maxColPos - 1] != null)
                        {
                            if (this[c, maxColPos - 1].View != this.separatorView)
                            {
                                isEmpty = false;
                                break;
                            }
                        }
                    }

                    if (isEmpty)
                    {
                        if (multi)
                        {
                            //Try to iterwhe all the empty categories in the end.
                            for (int k = this.Columns.Count - 1; k > FIXED_COLUMNS_COUNT; k--)
                            {
                                bool columnEmpty = false;
                                //Check one column.
                                for (int l = 0; l < this.Rows.Count; l++)
                                {
                                    if (this[l, k] != null)
                                    {
                                        if (this[l, k].View != this.separatorView)
                                        {
                                            columnEmpty = true;
                                            break;
                                        }
                                    }
                                }

                                //If the column was empty, the column will get removed and the counting continues.
                                if (!columnEmpty)
                                {
                                    endTime = endTime - scale;
                                    this.Columns.Remove(k);
                                }
                                else
                                {
                                    // Stepping back across midnight gives a negative time, which
                                    // is moved into the 24-hour range before it is reported.
                                    if (endTime.Ticks < 0)
                                    {
                                        endTime = endTime.Add(day);
                                    }

                                    parent.UpdateLastStarttime(endTime);
                                    needResizing = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            endTime = endTime - scale;
                            if (endTime.Ticks < 0)
                            {
                                endTime = endTime.Add(day);
                            }

                            parent.UpdateLastStarttime(endTime);
                            this.Columns.Remove(maxColPos - 1);
                            needResizing = true;
                        }
                    }
                }

                //Draw the separates again.
                if (needResizing)
                {
                    AddSeparateCells(scale);
                }
                else
                {
                    AddSeparateCellsOnRow(row, scale);
                }

                this.Refresh();

                return true;
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);

                try
                {
                    //The view couldn't be drawn. Refresh them.
                    for (int x = 0; x < this.ColumnsCount; x++)
                    {
                        SetCell(row, x, null);
                    }
                }
                catch (Exception exx)
                {
                    ErrorHandler.Trace(exx);
                }

                parentControl.Cursor = Cursors.Default;
                ErrorHandler.ReportError(79, ex);
                return false;
            }
        }

        /// <summary>
        /// Tests if there will be empty columns if there are several categories on the same row. 
        /// </summary>
        /// <param name="row">The row to be tested.</param>
        /// <param name="multi">If the decreasing button can be pushed once or many times.</param>
        /// <returns>True if the decreasing button can be pushed.</returns>
        private bool CanDecrease(int row, bool multi)
        {
            //Check only the 10 first cells. These cells are changeable.
            if (multi)
            {
                for (int i = COLUMN_SEPARATOR + 1; i < COLUMN_SEPARATOR + 11; i++)
                {
                    if (this[row, i] != null)
                    {
                        return false;
                    }
                }
            }
            else
            {
                if (this[row, COLUMN_SEPARATOR + 1] == null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Handles the CTRL + UP combination. 
        /// </summary>
        private void CtrlUpKeyPressed()
        {
            this.Up();
        }

        /// <summary>
        /// Handles the CTRL + DOWN combination. 
        /// </summary>
        private void CtrlDownKeyPressed()
        {
            this.Down();
        }

        /// <summary>
        /// Disables the Arrow buttons and removes their controllers.
        /// </summary>
        public void DisableArrows()
        {
            for (int i = 0; i < this.RowsCount; i++)
            {
                try
                {
                    this[i, COLUMN_DEC].Value = "";
                    this[i, COLUMN_DEC].Controller.RemoveController(this.toolTipButtonController);

                    this[i, COLUMN_INC].Value = "";
                    this[i, COLUMN_INC].Controller.RemoveController(this.toolTipButtonController);
                }
                catch (Exception ex)
                {
                    ErrorHandler.Trace(ex);
                }
            }
        }

        /// <summary>
        /// Saves the values after changes.
        /// </summary>
        /// <param name="row">The selected row.</param>
        /// <param name="col">The selected column.</param>
        /// <returns> True if saving was succesfull.</returns>
        private bool SaveValue(int row, int col)
        {
            try
            {
                SubCategory subCategory = (SubCategory)this[row, COLUMN_INTERVAL].Tag;
                Category tmpMainCategory = db.GetCategoryByPrimayKey(subCategory.CategoryId);

                if (col == COLUMN_STARTTIME)
                {
                    //Save the data about firststarttime accordingly to the starttime of the startnumber.
                    tmpMainCategory.SubCategories[subCategory.Id].FirstStartTime = Utilities.TimeSpanFromDateTime((DateTime)this[row, col].Value);
                }
                else if (col == COLUMN_INTERVAL)
                {
                    tmpMainCategory.StartingIntervalTime = Utilities.TimeSpanFromDateTime((DateTime)this[row, col].Value);
                }

                db.ModifyCategory(tmpMainCategory);
                return true;
            }
            catch (Exception ex)
            {
                parentControl.Cursor = Cursors.Default;
                ErrorHandler.ReportError(81, ex);
                return false;
            }
        }

        /// <summary>
        /// Controls changing of the editor interval
        /// </summary>
        /// <param name="row">The row in which editing ended</param>
        /// <param name="col">The column in which editing ended</param>
        /// <param name="val">The value before editing started</param>
        /// <returns></returns>
        private void OnEditEnded(int row, int col, string val)
        {
            //Changing happend only on editable editors
            if (col > COLUMN_INTERVAL)
            {
                return;
            }

            //Test of possible second day start
            if (col == COLUMN_INTERVAL)
            {
                DateTime newTime = Utilities.DateTimeFromString(currentValue);
                DateTime newValue = (DateTime)this[row, col].Value;
                TimeSpan ti = newValue.TimeOfDay;
                
                if (ti.Ticks != 0)
                {
                    // A zero interval was drawn as a single cell, so a non-zero one changes the
                    // row's cell count and needs a full reload.
                    if (newTime.TimeOfDay.Ticks == 0)
                    {
                        StarttimePlanningForm parentForm = (StarttimePlanningForm)parentControl.FindForm();
                        //User canceled the refresh
                        if (!parentForm.ReloadRequested())
                        {
                            this[row, col].Value = Utilities.DateTimeFromString(currentValue);
                            return;
                        }
                        else
                        {                           
                            SaveValue(row, col);
                            Load(this.startNumber, true);
                            return;
                        }
                    }
                }

            }

            //Change can have happend
            if (currentValue.CompareTo(val) != 0)
            {
                parentControl.Cursor = Cursors.WaitCursor;

                //Check if is safe to draw
                if (!SaveValue(row, col))
                {
                    this[row, col].Value = Utilities.DateTimeFromString(currentValue);
                }
                else
                {
                    // The buttons stay disabled until DoRefresh redraws the grid with the saved
                    // values.
                    DisableArrows();
                }

                StarttimePlanningForm parent = (StarttimePlanningForm)parentControl.FindForm();
                parent.DoRefresh(true);

                parentControl.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Controls changing of the editor interval
        /// </summary>
        /// <param name="row">The row in which editing endedy</param>
        /// <param name="col">The column in which editing happened</param>
        /// <param name="val">The value before editing started</param>
        /// <returns></returns>
        private void OnEditStarted(int row, int col, string val)
        {
            currentValue = val;
        }

        /// <summary>
        /// Gets the current focus position of the grid. 
        /// </summary>
        /// <returns>The new focus position.</returns>
        public Position GetFocusPosition()
        {
            return this.Selection.ActivePosition;
        }

        
        /// <summary>
        /// Handles the popup option clicks. 
        /// </summary>
        public class PopupMenu : SourceGrid.Cells.Controllers.ControllerBase
        {
            private StarttimePlanningGrid grid;
            private ContextMenu menu = new ContextMenu();

            /// <summary>
            /// Creates a new instance of the popup menu. 
            /// </summary>
            /// <param name="grid">The parent grid control.</param>
            /// <param name="items">The menu items.</param>
            public PopupMenu(StarttimePlanningGrid grid, string[] items)
            {
                this.grid = grid;
                if (items != null)
                {
                    foreach (string s in items)
                    {
                        // The items are added in popUpStarts order, so a MenuItem.Index maps
                        // directly to the target start.
                        menu.MenuItems.Add(s, new EventHandler(Menu_Click));
                    }
                }
            }

            /// <summary>
            /// Handles the mouse up event. 
            /// </summary>
            /// <param name="sender">The cell in which the mouse up was handled.</param>
            /// <param name="e">The events arguments.</param>
            public override void OnMouseUp(CellContext sender, MouseEventArgs e)
            {
                base.OnMouseUp (sender, e);

                if (e.Button == MouseButtons.Right)
                {
                    // The row is focused first, because MoveSelectedCategoryTo acts on the active
                    // position and not on the clicked cell.
                    grid.Selection.Focus(sender.Position, true);
                    menu.Show(sender.Grid, new Point(e.X, e.Y));
                }
            }

            /// <summary>
            /// Handles the popup menu's item clicks. 
            /// </summary>
            /// <param name="sender">The object that the click was made on.</param>
            /// <param name="e">The events arguments.</param>
            private void Menu_Click(Object sender, EventArgs e)
            {
                MenuItem mi = (MenuItem)sender;
                grid.MoveSelectedCategoryTo(mi.Index);
            }            
        }

        /// <summary>
        /// Handles button clicks in cells. 
        /// </summary>
        private class ObriRioButton : SourceGrid.Cells.Controllers.Button
        {
            private StarttimePlanningGrid grid;

            /// <summary>
            /// Creates a new instance of the custom button. 
            /// </summary>
            /// <param name="grid">The parent grid control.</param>
            public ObriRioButton(StarttimePlanningGrid grid)
            {
                this.grid = grid;
            }

            /// <summary>
            /// When the button is clicked the correct reaction will be made. 
            /// </summary>
            /// <param name="sender">The parent object that the button is in.</param>
            /// <param name="e">The arguments of the sent events.</param>
            public override void OnClick(CellContext sender, EventArgs e)
            {
                base.OnClick(sender, e);
                
                try
                {
                    // The click arguments are expected to be mouse arguments. Any other kind, or
                    // an exception in the click handler, is swallowed silently.
                    MouseEventArgs mea = (MouseEventArgs)e;

                    if (mea.Button == MouseButtons.Left)
                    {
                        grid.CellButton_Click(sender, true);
                    }
                    else if (mea.Button == MouseButtons.Right)
                    {
                        grid.CellButton_Click(sender, false);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Controller for the grid.
        /// </summary>
        private class PlanningGridController : SourceGrid.Cells.Controllers.ControllerBase
        {
            /// <summary>
            /// The parent grid to refer to when telling actions.
            /// </summary>
            private StarttimePlanningGrid parentGrid;

            /// <summary>
            /// Creates a new controller for a grid.
            /// </summary>
            /// <param name="parentGrid">The parent grid.</param>
            public PlanningGridController(StarttimePlanningGrid parentGrid)
            {
                this.parentGrid = parentGrid;
            }

            /// <summary>
            /// Overridable method for the pressing of a key. 
            /// </summary>
            /// <param name="sender">The cell that the key was pressed. </param>
            /// <param name="e">Arguments for the key press.</param>
            public override void OnKeyDown(CellContext sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Up)
                {
                    // Only Ctrl alone matches. Ctrl with Shift or Alt falls through to the normal
                    // key handling.
                    if (ModifierKeys == Keys.Control)
                    {
                        this.parentGrid.CtrlUpKeyPressed();
                        e.Handled = true;
                    }
                    else
                    {
                        base.OnKeyDown(sender, e);
                    }
                }
                else if (e.KeyCode == Keys.Down)
                {
                    if (ModifierKeys == Keys.Control)
                    {
                        this.parentGrid.CtrlDownKeyPressed();
                        e.Handled = true;
                    }
                    else
                    {
                        base.OnKeyDown(sender, e);
                    }
                }
                else
                {
                    base.OnKeyDown(sender, e);
                }
            }

            /// <summary>
            /// On editing (of the editor) ended.
            /// </summary>
            /// <param name="sender">The cell as a sender.</param>
            /// <param name="e">Eventparameters.</param>
            public override void OnEditEnded(CellContext sender, EventArgs e)
            {
                string val = "";
                // The focused cell is read rather than the sender. In row selection mode both are
                // expected to be the edited cell.
                Position focusPosition = this.parentGrid.GetFocusPosition();

                if (focusPosition == Position.Empty)
                {
                    base.OnEditEnded(sender, e);
                    return;
                }

                if (this.parentGrid[focusPosition.Row, focusPosition.Column].Value != null)
                {
                    val = this.parentGrid[focusPosition.Row, focusPosition.Column].Value.ToString();                                        
                }
                
                base.OnEditEnded(sender, e);
                this.parentGrid.OnEditEnded(focusPosition.Row, focusPosition.Column, val);
            }

            /// <summary>
            /// On editing starting.
            /// </summary>
            /// <param name="sender">The cell, where the action happened.</param>
            /// <param name="e">Eventparameters.</param>
            public override void OnEditStarting(CellContext sender, CancelEventArgs e)
            {
                string val = "";
                Position focusPosition = this.parentGrid.GetFocusPosition();

                if (focusPosition == Position.Empty)
                {
                    base.OnEditStarting(sender, e);
                    return;
                }

                if (this.parentGrid[focusPosition.Row, focusPosition.Column].Value != null)
                {
                    val = this.parentGrid[focusPosition.Row, focusPosition.Column].Value.ToString();
                }

                base.OnEditStarting(sender, e);
                this.parentGrid.OnEditStarted(focusPosition.Row, focusPosition.Column, val);
            }
        }
    }
}
