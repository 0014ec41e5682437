/*
 * Shows the sub categories of one start group as grid rows, each with its first start time and
 * interval, beside a horizontal timeline where each column stands for one scale step and each
 * competitor of a row gets one bar cell. Load reads categories, persons and courses from the
 * database and builds the data columns. Draw then adds the timeline columns from the competition
 * start time and places the bars; it must run before the arrow buttons are used, because it sets
 * the scale, first start time and end time that DrawRow relies on. Arrow clicks and time edits
 * write changed values back through SaveValue and ask the form to refresh. CountStartTimes chains
 * the rows one after another, and each group's row order is kept in an XML file beside the program
 * and reapplied on every load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Views;
using SourceGrid.Cells.Controllers;
using System.Drawing;
using System.ComponentModel;
using ObriRio.DataAccessLayer;
using Cell = SourceGrid.Cells.Cell;
using CellView = SourceGrid.Cells.Views.Cell;
using Utilities = ObriRio.UtilityClasses.Utilities;
using System.Xml;
using ErrorHandler = ObriRio.UtilityClasses.ErrorHandler;
using Application = System.Windows.Forms.Application;

namespace ObriRio.PreRaceClient.Grids
{
    /// <summary>
    /// Grid for page StarttimePlanning.
    /// </summary>
	public class StarttimePlanningGrid : Grid 
	{
        /// <summary>
        /// Current StarttimePlanningForm.
        /// </summary>
        protected Control parentControl;

        /// <summary>
        /// Database.
        /// </summary>
        protected CompetitionDatabase db;

        /// <summary>
        /// View for problem cells.
        /// </summary>
        protected CellView problemView;

        /// <summary>
        /// View for invalid data cells.
        /// </summary>
        protected CellView invalidDataView;

        /// <summary>
        /// Default view.
        /// </summary>
        protected CellView defaultView;

        /// <summary>
        /// View for separator cells.
        /// </summary>
        public CellView separatorView;

        /// <summary>
        /// Unused.
        /// </summary>
        protected CellView blackView;

        /// <summary>
        /// Unused.
        /// </summary>
        protected CellView redView;

        /// <summary>
        /// Unused.
        /// </summary>
        protected CellView greenView;

        /// <summary>
        /// Unused.
        /// </summary>
        protected CellView blueView;

        /// <summary>
        /// Unused.
        /// </summary>
        protected CellView purpleView;

        /// <summary>
        /// Tool tip controller for start time cells.
        /// </summary>
        protected ToolTipText toolTipController;

        /// <summary>
        /// Tool tip controller for problem cells.
        /// </summary>
        protected ToolTipText toolTipProblemController;

        /// <summary>
        /// Tool tip controller for error cells.
        /// </summary>
        protected ToolTipText toolTipErrorController;

        /// <summary>
        /// Tool tip controller for arrow buttons.
        /// </summary>
        protected ToolTipText toolTipButtonController;

        /// <summary>
        /// Tool tip controller for category cells.
        /// </summary>
        protected ToolTipText toolTipCategoryController;

        /// <summary>
        /// Scale size.
        /// </summary>
        protected TimeSpan scale;

        /// <summary>
        /// Number of current start group.
        /// </summary>
        protected int startNumber = -1;
        /// <summary>
        /// One controller instance is shared by every data cell of every row. It turns Ctrl+Up and
        /// Ctrl+Down into row swaps, and it reports edit start and end so OnEditStarted and
        /// OnEditEnded can compare the old and new values.
        /// </summary>
        private PlanningGridController defaultController;

        /// <summary>
        /// Value of changed cell.
        /// </summary>
        private string currentValue;

        /// <summary>
        /// Time of first start.
        /// </summary>
        private TimeSpan firstStarttime;

        /// <summary>
        /// Competition end time.
        /// </summary>
        private TimeSpan endTime;
        /// <summary>
        /// Twenty-four hours, used wherever a time of day has to wrap past midnight. For example, a
        /// start of 00:30 on a timeline beginning at 22:00 is treated as 24:30, giving an offset of
        /// 2.5 hours.
        /// </summary>
        private TimeSpan day = new TimeSpan(24, 0, 0);

        /// <summary>
        /// Array of starts where competitor categories are shifted.
        /// </summary>
        private StartData[] allStarts;

        /// <summary>
        /// Array of starts where selected row category can be moved.
        /// </summary>
        private StartData[] popUpStarts;

        /// <summary>
        /// Competition start time.
        /// </summary>
        private readonly TimeSpan competitionStartTime;

        /// <summary>
        /// Column layout: 0 category name, 1 first start, 2 interval, 3 a one-pixel spacer, 4 and 5
        /// the decrease and increase arrows, 6 a narrow gap column, and from 7 on the bar columns,
        /// the first of which stands for the competition start time.
        /// </summary>
        private const int COLUMN_CATEGORY = 0;
        private const int COLUMN_STARTTIME = 1;
        private const int COLUMN_INTERVAL = 2;
        private const int COLUMN_DEC = 4;
        private const int COLUMN_INC = 5;
        private const int COLUMN_SEPARATOR = 6;
        /// <summary>
        /// Bar columns start at this index, so a row starting exactly at the timeline origin gets
        /// its first bar here. Load creates the first four columns (this value minus three), and
        /// Draw creates the rest.
        /// </summary>
        private const int FIXED_COLUMNS_COUNT = 7;

        /// <summary>
        /// Pixel sizes that are applied again after every autosize, because autosizing would
        /// otherwise change them.
        /// </summary>
        private const int BAR_COLUMN_WIDTH = 6;
        private const int ROW_HEIGHT = 23;
        private const int TIME_COLUMN_WIDTH = 63;
        private const int CATEGORY_COLUMN_WIDTH = 70;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="locationPanel">Panel that defines the location and size of the grid.</param>
        /// <param name="parentControl">Parent control.</param>
        /// <param name="database">Competition database.</param>
        /// <param name="starts">Start times.</param>
        public StarttimePlanningGrid(Panel locationPanel, Control parentControl, CompetitionDatabase database, StartData[] starts) 
		{
            // Every start group of the competition. CreateCells builds each row's move-to menu
            // from all entries except the current group.
            allStarts = starts;
            // Row selection with a single active row: Up, Down and MoveSelectedCategoryTo all act
            // on Selection.ActivePosition.
            this.SelectionMode = GridSelectionMode.Row;
            Selection.EnableMultiSelection = false;
            Selection.FocusStyle = FocusStyle.FocusFirstCellOnEnter | FocusStyle.RemoveSelectionOnLeave;
            db = database;
            // Read once; it is the origin of the timeline, and any start time earlier in the day
            // than this is treated as falling after midnight.
            competitionStartTime = db.GetCompetition().StartTime;
            //set parent control
            this.parentControl = parentControl;
            
            //set size and location
            this.Size = locationPanel.Size;
            Location = locationPanel.Location;
            // The grid takes the panel's size and position but is added to the parent, not to the
            // panel; child index 0 puts it in front of the parent's other controls.
            parentControl.Controls.Add(this);
            parentControl.Controls.SetChildIndex(this,0);
            TabIndex = 0;
            this.BorderStyle = BorderStyle.FixedSingle;
                        
            //create views
            //yellow cells (cells containiong problems)
            problemView = new CellView();
            // Alpha 80 of 255 gives a light translucent tint. The problem and invalid views differ
            // from the default view only in background.
            problemView.BackColor = Color.FromArgb(80,Color.Yellow);
            //red cells (cells containing invalid data)
            invalidDataView = new CellView();
            invalidDataView.BackColor = Color.FromArgb(80,Color.Red);
            //gray cells (default view)
            defaultView = new CellView();
            //separartor cells
            separatorView = new CellView();
            separatorView.BackColor = Color.Gainsboro;

            //create tool tips
            toolTipController = new ToolTipText();
            // The parent must sit on a StarttimePlanningForm, because all localized texts and
            // refresh calls go through it; the cast fails on any other form.
            StarttimePlanningForm currentForm = (StarttimePlanningForm)parentControl.FindForm();
            toolTipController.ToolTipTitle = currentForm.GetString("COLUMN_START_TIME.Text");
            toolTipController.ToolTipIcon = ToolTipIcon.Info;
            toolTipController.IsBalloon = false;
            toolTipProblemController = new ToolTipText();
            toolTipProblemController.ToolTipTitle = currentForm.GetString("PROBLEM.Text");
            toolTipProblemController.ToolTipIcon = ToolTipIcon.Warning;
            toolTipProblemController.IsBalloon = false;
            toolTipErrorController = new ToolTipText();
            toolTipErrorController.ToolTipTitle = currentForm.GetString("ERROR.Text");
            toolTipErrorController.ToolTipIcon = ToolTipIcon.Error;
            toolTipErrorController.IsBalloon = false;
            toolTipButtonController = new ToolTipText();
            toolTipButtonController.ToolTipTitle = currentForm.GetString("MOVE_STARTTIME.Text");
            toolTipButtonController.ToolTipIcon = ToolTipIcon.Info;
            toolTipButtonController.IsBalloon = false;
            toolTipCategoryController = new ToolTipText();
            toolTipCategoryController.ToolTipIcon = ToolTipIcon.None;
            toolTipCategoryController.IsBalloon = false;

            // Created before any Load, because CreateCells attaches it to every data cell.
            defaultController = new PlanningGridController( this );

            // Anchored on all four sides, so the grid resizes with its parent instead of keeping
            // the panel's size.
            Anchor = (AnchorStyles.Bottom | AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
		}

        /// <summary>
        /// Sets focus to this grid.
        /// </summary>
        public virtual void SetFocus()
        {
            base.Focus();
        }
         
        /// <summary>
        /// Colors the given columns. Currently does nothing.
        /// </summary>
        /// <param name="fromCol">First column.</param>
        /// <param name="toCol">Column count.</param>
        private void CalculateColors(int fromCol, int toCol)
        {
        }

        /// <summary>
        /// Creates category label, start time and start interval cells.
        /// </summary>
        /// <param name="row">Index of row.</param>
        /// <param name="catName">Category + subcategory name.</param>
        /// <param name="personCount">Person count of category + subcategory.</param>
        /// <param name="firstStartTime">First start time.</param>
        /// <param name="startingInterval">Start interval.</param>
        /// <param name="sc">SubCategory</param>
        private void CreateCells(int row, String catName, int personCount, TimeSpan firstStartTime, TimeSpan startingInterval, SubCategory sc)
        {
            //category
            this[row, 0] = new Cell(); 
            this[row, 0].Value = catName;
            // The category cell's Tag holds the number of bars to draw for the row. Draw, DrawRow
            // and CountStartTimes read it.
            this[row, 0].Tag = personCount;// value which indicates how many bars are needed
            // With a zero interval every competitor starts at the same moment, so the row shows a
            // single bar: 12 persons with interval 00:00 give Tag 1. A row with no persons keeps
            // Tag 0.
            if (startingInterval.Ticks == 0 && personCount > 0) 
            {
                this[row, 0].Tag = 1;
            }
            this[row, 0].AddController(defaultController);
            int tableRowCount = allStarts.Length;
            string[] popUpItems = null;

            // The move-to menu is only built when the competition has at least one other start
            // group to move to.
            if (tableRowCount > 1)
            {
                //remove currently selected start from popup list
                popUpStarts = new StartData[tableRowCount - 1];
                int j = 0;
                for (int i = 0; i < tableRowCount; i++)
                {
                    if (allStarts[i].Start != startNumber)
                    {
                        popUpStarts[j] = allStarts[i];
                        j++;
                    }
                }

                // Each item's text is a localized prefix followed by the target start number.
                popUpItems = new string[popUpStarts.Length];
                for (int i = 0; i < popUpStarts.Length; i++) 
                {
                    StarttimePlanningForm currentForm = (StarttimePlanningForm)parentControl.FindForm();
                    popUpItems[i] = currentForm.GetString("MOVE_TO_START.Text") + popUpStarts[i].Start.ToString();
                }
                //create menu
                PopupMenu popup = new PopupMenu(this, popUpItems);
                // Each row gets its own menu instance, but all of them call MoveSelectedCategoryTo
                // on this same grid.
                this[row, 0].AddController(popup);
            }

            //first start
            this[row, 1] = new Cell(Utilities.DateTimeFromTimeSpan(firstStartTime));
            // Times are stored in the cells as DateTime values for the TimePicker editor and
            // converted back to TimeSpan wherever they are used.
            this[row, 1].Editor = new SourceGrid.Cells.Editors.TimePicker();
            // The start cell's Tag stores the view the category cell should show while the row is
            // valid. Load replaces it with the problem view, so Draw can restore the right colour
            // after an invalid state.
            this[row, 1].Tag = defaultView;
            this[row, 1].AddController(defaultController);

            //start interval
            this[row, 2] = new Cell(Utilities.DateTimeFromTimeSpan(startingInterval));
            this[row, 2].Editor = new SourceGrid.Cells.Editors.TimePicker();
            this[row, 2].AddController(defaultController);
            // The interval cell's Tag carries the SubCategory, the link back to the database used
            // by SaveValue, CountStartTimes, MoveSelectedCategoryTo and GetFirstSubCategory.
            this[row, 2].Tag = sc;

        }

        /// <summary>
        /// Computes start times of categories.
        /// Should be called after each drag and drop operation.
        /// </summary>
        /// <param name="emptyCountBetweenCategories">Interval between categories.</param>
        /// <param name="firstStartNumber">The lowes start number of the start group.</param>
        /// <param name="useFirstCatsInterval">If true the intervals of respecting competitors is the same as first category's interval.</param>
        public void CountStartTimes(int emptyCountBetweenCategories, int firstStartNumber, bool useFirstCatsInterval)
        {
            // Lays the rows end to end in their current grid order: each row starts where the
            // previous row's bars plus the empty gap end, and minimum start numbers advance by the
            // same count. Nothing happens on an empty grid.
            if (this.Rows.Count < 1)
            {
                return;
            }
            int i = 0;
            // Row 0 keeps its own first start time; only its minimum start number is set. For
            // example, Tag 5 with two empty slots gives count 7, so the next row's minimum start
            // number is firstStartNumber plus 7.
            DateTime startInterval = (DateTime)this[i, 2].Value;//frist categorie's start interval
            DateTime firstStarttime = (DateTime)this[i, 1].Value;
            //number of starts + interval
            int count = (int)this[i, 0].Tag + emptyCountBetweenCategories;
            TimeSpan intervalTimeSpan = Utilities.TimeSpanFromDateTime(startInterval);
            TimeSpan firstTimespan = Utilities.TimeSpanFromDateTime(firstStarttime);
            SubCategory sc = (SubCategory)this[i, 2].Tag;
            Category cat = db.GetCategoryByPrimayKey(sc.CategoryId);
            cat.SubCategories[sc.Id].MinCompetitorStartNumber = firstStartNumber;
            db.ModifyCategory(cat);
            int minStartNumber = firstStartNumber + count;
            i = 1;
            for (; i < Rows.Count; i++ )
            {                   
                //update minimum start number
                sc = (SubCategory)this[i, 2].Tag;
                cat = db.GetCategoryByPrimayKey(sc.CategoryId);
                cat.SubCategories[sc.Id].MinCompetitorStartNumber = minStartNumber;
                //update first start time
                TimeSpan currFirstStarttime = new TimeSpan(firstTimespan.Ticks + (intervalTimeSpan.Ticks * count));
                cat.SubCategories[sc.Id].FirstStartTime = currFirstStarttime;
                //update values
                count = (int)this[i, 0].Tag + emptyCountBetweenCategories;
                minStartNumber = minStartNumber + count;
                firstTimespan = currFirstStarttime;
                // When the first row's interval is imposed, it is written into each later
                // category. Otherwise this row's own interval is read to place the next row. The
                // interval belongs to the Category, so all of its sub categories share it.
                if (useFirstCatsInterval)
                {
                    cat.StartingIntervalTime = intervalTimeSpan;
                }
                else
                {
                    //or use new value
                    startInterval = (DateTime)this[i, 2].Value;//frist categorie's start interval
                    intervalTimeSpan = Utilities.TimeSpanFromDateTime(startInterval);
                }
                db.ModifyCategory(cat);
                // The grid is rebuilt from the database after each row, and the loop reads the
                // next row from the rebuilt grid. That grid's order comes from the saved XML order
                // when the file exists.
                Load(startNumber, true);//first time line multiple times, becouse categories will be moved during this method
            }
        }

        /// <summary>
        /// Moves selected category to selected start.
        /// </summary>
        /// <param name="index">Index of who need to be moved.</param>
        public void MoveSelectedCategoryTo(int index)
        {
            Position gridPosition = Selection.ActivePosition;
            // A row must be active, with the focus on the name or start time column; the popup
            // menu focuses the clicked name cell before it opens.
            if (Selection.ActivePosition.Row < 0 || Selection.ActivePosition.Column > 1)
            {
                return;
            }
            parentControl.Cursor = Cursors.WaitCursor;

            int current_row = Selection.ActivePosition.Row;
            try
            {
                SubCategory sc = (SubCategory)this[current_row, 2].Tag;
                Category cat = db.GetCategoryByPrimayKey(sc.CategoryId);
                // The row's sub category is reassigned to the chosen start group; index is a menu
                // item index that maps onto popUpStarts.
                cat.SubCategories[sc.Id].StartNumber = popUpStarts[index].Start;
                db.ModifyCategory(cat);
                // When the moved row was the only one, the group is left empty, and the form
                // refreshes its start list instead of this grid reloading.
                if (RowsCount == 1)
                {
                    ((StarttimePlanningForm)parentControl.FindForm()).RefreshStarts();
                }
                else
                {
                    Load(startNumber, true);
                }
            }
            catch (Exception ex)
            {
                // The cursor is reset before the error report so it does not stay a wait cursor
                // while the message shows. The form's starts are then refreshed, and a failure
                // there is only traced.
                parentControl.Cursor = Cursors.Default;
                ErrorHandler.ReportError(93, ex);
                try
                {
                    ((StarttimePlanningForm)parentControl.FindForm()).RefreshStarts();
                }
                catch (Exception ex2)
                {
                    ErrorHandler.Trace(ex2);
                }
            }
            parentControl.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Returns the first subcategory of the grid.
        /// </summary>
        /// <returns>SubCategory.</returns>
        public SubCategory GetFirstSubCategory() 
        {
            // Row 0 is the first row in the current order, so after a reorder the result follows
            // the new top row. Returns null on an empty grid.
            if (RowsCount > 0)
            {
                return (SubCategory)this[0, 2].Tag;
            }

            return null;
        }

        /// <summary>
        /// Returns name of xml file.
        /// </summary>
        /// <returns>Name of xml file.</returns>
        private String GetXmlFileName() 
        {
            // The name does not depend on the competition, so one file beside the executable keeps
            // the orders of all start groups, keyed by start number.
            return Application.StartupPath + @"\starttime_planning.xml";
        }

        /// <summary>
        /// Returns the xml order of the starting categories.
        /// </summary>
        /// <returns>Xml order.</returns>
        public Dictionary<string, int> GetCategoryXmlOrders(int start) 
        {
            try
            {
                // Expected shape: a root element holding start elements whose first attribute is a
                // start number. Each start holds category elements whose text is a row name and
                // whose first attribute is its order, for example a start numbered 3 holding a
                // category with order 1 and text A.
                Dictionary<string, int> result = new Dictionary<string, int>();
                String xmlFileName = GetXmlFileName();
                XmlDocument xmlDoc = new XmlDocument();
                // A null resolver keeps XmlDocument from fetching any external DTD or entity while
                // loading.
                xmlDoc.XmlResolver = null;
                try
                {
                    // A missing or unreadable file gives null rather than an empty dictionary.
                    xmlDoc.Load(GetXmlFileName());
                }
                catch
                {
                    return null;
                }
                XmlNodeList starts = xmlDoc.GetElementsByTagName("start");
                if (starts != null && starts.Count > 0) 
                {
                    for (int i = 0; i < starts.Count; i++)
                    {
                        XmlNode startNode = starts[i];
                        // Only the first attribute is read, whatever its name. A value that is not
                        // a number throws, and the outer catch returns null.
                        if (startNode.Attributes.Count > 0 && Convert.ToInt32(startNode.Attributes[0].Value) == start)
                        {
                            //select start by his name
                            foreach (XmlNode childNode in startNode.ChildNodes)
                            {
                                if (childNode.Name == "category")
                                {
                                    // Two categories with the same text make Add throw, which also
                                    // ends in null. The order value is likewise read from the
                                    // first attribute by position.
                                    result.Add(childNode.InnerText, Convert.ToInt32(childNode.Attributes[0].Value));
                                }
                            }
                            // Only the first start element with the matching number is used; with
                            // no match the dictionary stays empty.
                            break;
                        }
                    }
                }
                return result;
            }
            catch 
            {
                return null;
            }
        }

        /// <summary>
        /// Saves current start to xml file.
        /// </summary>
        public void SaveCurrentStart() 
        {
            try
            {
                String xmlFileName = GetXmlFileName();
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                try
                {
                    // Only a missing file leads to creating a new one with an empty root element.
                    // Any other load failure falls to the outer catch, which deletes the file.
                    xmlDoc.Load(xmlFileName);
                }
                catch (System.IO.FileNotFoundException)
                {
                    //no file, create it
                    XmlTextWriter xmlWriter = new XmlTextWriter(xmlFileName, System.Text.Encoding.Default);

                    // Formatting choice, make output easily readable by indenting nested elements.

                    xmlWriter.Formatting = System.Xml.Formatting.Indented;

                    // Write the new XML document head.

                    xmlWriter.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");

                    // Write the root XML element.

                    xmlWriter.WriteStartElement("Starts");

                    // The writer is closed before loading, so the new file is written out and
                    // released.
                    xmlWriter.Close();

                    xmlDoc.Load(xmlFileName);
                }

                XmlNode root = xmlDoc.DocumentElement;
                XmlNodeList starts = xmlDoc.GetElementsByTagName("start");
                // With no start elements yet, this group's element is simply appended. Otherwise
                // an existing element for the same number is removed first, so each group is
                // stored once and reflects the current row order.
                if (starts == null || starts.Count < 1)
                {
                    XmlElement startElement = xmlDoc.CreateElement("start");
                    startElement.SetAttribute("number", startNumber.ToString());
                    for (int i = 0; i < Rows.Count; i++)
                    {
                        XmlElement category = xmlDoc.CreateElement("category");
                        category.SetAttribute("order", (i + 1).ToString());
                        // The saved text is whatever column 0 currently shows, which is the course
                        // list while ShowCourseNames(true) is active. Order numbers count from 1
                        // in grid order.
                        XmlText name = xmlDoc.CreateTextNode(this[i, 0].Value.ToString());
                        category.AppendChild(name);
                        startElement.AppendChild(category);
                    }
                    root.AppendChild(startElement);
                }
                else
                {
                    for (int i = 0; i < starts.Count; i++)
                    {
                        XmlNode startNode = starts[i];
                        if (startNode.Attributes.Count > 0 && Convert.ToInt32(startNode.Attributes[0].Value) == startNumber)
                        {
                            //select start by his name
                            root.RemoveChild(startNode);
                            break;
                        }
                    }
                    XmlElement startElement = xmlDoc.CreateElement("start");
                    startElement.SetAttribute("number", startNumber.ToString());
                    for (int i = 0; i < Rows.Count; i++)
                    {
                        XmlElement category = xmlDoc.CreateElement("category");
                        category.SetAttribute("order", (i + 1).ToString());
                        XmlText name = xmlDoc.CreateTextNode(this[i, 0].Value.ToString());
                        category.AppendChild(name);
                        startElement.AppendChild(category);
                    }
                    root.AppendChild(startElement);
                }
                // Saving rewrites the whole file with every stored group.
                xmlDoc.Save(xmlFileName);
            }
            catch 
            {
                try
                {
                    // On any failure the file is removed, so later loads fall back to having no
                    // saved order. Errors while deleting are ignored.
                    System.IO.File.Delete(GetXmlFileName());
                }
                catch
                { }

            }
        }

        /// <summary>
        /// Sorts categories (alphabetical, custom).
        /// </summary>
        public void Sort()
        {
            // Sorts every row of the grid on the category cell with CategoryCellComparer; an empty
            // grid is left as it is.
            if (Rows.Count < 1) 
            {
                return;
            }
            //sort categories
            SortRangeRows(new RangeFullGridNoFixedRows(), COLUMN_CATEGORY, true, new CategoryCellComparer(this));//sort categories
        }

        /// <summary>
        /// Sorts categories by xml sort.
        /// </summary>
        /// <param name="start">Start number.</param>
        private void DoXmlSort(int start)
        {
            if (System.IO.File.Exists(GetXmlFileName()))
            {
                // Rows are sorted on the category cell value, looked up in the order dictionary
                // read for startNumber, the group currently loaded.
                SortRangeRows(new RangeFullGridNoFixedRows(), COLUMN_CATEGORY, true, new XmlOrderComparer(GetCategoryXmlOrders(startNumber)));//custom sort   
            }
        }

        /// <summary>
        /// Fills this grid with data.
        /// </summary>
        /// <param name="startNumber">Start number of category.</param>
        public void Load(int startNumber) 
        {
            Load(startNumber, false);
        }

        /// <summary>
        /// Fills this grid with data.
        /// </summary>
        /// <param name="startNumber">Start number of category.</param>
        /// <param name="forceUpdate">If true, it will load the curently selected start group even if startNumber is the same as current.</param>
        private void Load(int startNumber, bool forceUpdate) 
        {
            // A repeated Load of the group already shown is skipped unless forced; internal
            // callers force it so database changes are picked up.
            if (this.startNumber == startNumber && !forceUpdate)
            {
                return;
            }
            try
            {
                // Set before loading, so CreateCells and DoXmlSort use the new group. It is reset
                // to -1 on failure, so a later Load of the same number is not skipped.
                this.startNumber = startNumber;
                StarttimePlanningForm currentForm = (StarttimePlanningForm)parentControl.FindForm();
                
                //start with fresh table
                Rows.Clear();
                Columns.Clear();
                // Passes minus one tick, the same value Draw returns when it cannot draw, until a
                // later Draw or DrawRow reports a real end time.
                currentForm.UpdateLastStarttime(new TimeSpan(-1));

                //get categories to be drawn
                Category[] categories = db.GetCategoriesOfStart(startNumber);
                // No categories leaves the grid with no rows and no columns.
                if (categories == null)
                {
                    return;
                }
                int rowNum = 0;
                foreach (Category category in categories)
                {
                    int subCatCount = category.SubCategories.Count;
                    int personCount = 0;
                    // Persons of the current day are counted per category and shared evenly over
                    // its sub categories using integer division: 7 persons in 2 sub categories
                    // give 3 bars per row.
                    Person[] persons = db.GetPersonsOfCurrentDay(category.Id, "");
                    if (persons != null) 
                    {
                        personCount = persons.Length;
                    }
                    if (subCatCount > 1 && persons != null)
                    {
                        personCount = Convert.ToInt32(persons.Length / subCatCount);
                    }
                    for (int j = 0; j < subCatCount; j++)
                    {
                        SubCategory subCat = category.SubCategories.Values[j];
                        // Only sub categories assigned to this start group become rows. Other sub
                        // categories of the same category still count in the division above.
                        if (subCat.StartNumber == startNumber)
                        {
                            //category name
                            String catName = category.Name;
                            if (subCat.Name != "")
                            {
                                catName = catName + "-" + subCat.Name;
                            }
                        
                            //create row
                            Rows.Insert(rowNum);
                            if (rowNum == 0)
                            {
                                Columns.InsertRange(0, FIXED_COLUMNS_COUNT - 3);
                                FixedColumns = 3;
                            }
                            // Rows are filled in database order; the saved order is applied at the
                            // end by DoXmlSort.
                            CreateCells(rowNum, catName, personCount, subCat.FirstStartTime, category.StartingIntervalTime, subCat);
                            //set row tag
                            Course[] courses = db.GetCoursesOfSubcategory(subCat.Id);
                            int coursesLength = 0;
                            if (courses == null)
                            {                            
                                Rows[rowNum].Tag = new PersonData(null, null, null, catName);
                            }
                            else if ((coursesLength = courses.Length) > 1)
                            {
                                // With several courses, the three arrays are filled in parallel; a
                                // single course without control points drops all three arrays for
                                // the row.
                                string[] courseNames = new string[courses.Length];
                                string[] controlCodes = new string[courses.Length];
                                int[] courseIDs = new int[courses.Length];
                                for (int k = 0; k < courses.Length; k++)
                                {
                                    courseIDs[k] = courses[k].Id;
                                    courseNames[k] = courses[k].Name;
                                    if (courses[k].ControlPoints.Count < 1)
                                    {
                                        courseNames = null;
                                        controlCodes = null;
                                        courseIDs = null;
                                        break;
                                    }
                                    else
                                    {
                                        controlCodes[k] = courses[k].ControlPoints.Values[0].Controlcode;
                                    }                            
                                }
                                Rows[rowNum].Tag = new PersonData(controlCodes, courseIDs, courseNames, catName);
                            }
                            else
                            {
                                // With exactly one course, each array has one element, or all
                                // three are null when the course has no control points.
                                Course c = courses[0];
                                String[] courseNames = new string[1] { c.Name };
                                int[] courseID = new int[1] { c.Id };
                                String[] controlCode = null;
                                if (c.ControlPoints.Count > 0)
                                {
                                    controlCode = new string[1] { c.ControlPoints.Values[0].Controlcode };
                                }
                                else 
                                {
                                    courseID = null;
                                    controlCode = null;
                                    courseNames = null;
                                }
                                Rows[rowNum].Tag = new PersonData(controlCode, courseID, courseNames, catName);
                            }

                            //collect the problems of current row
                            string cellToolTip = "";
                            // Problem texts are appended one after another for: several sub
                            // categories, several courses or none, no competitors, and a zero
                            // interval.
                            if (subCatCount > 1)
                            {
                                cellToolTip += currentForm.GetString("PLANNING_SUBCATEGORY_PROBLEM.Text");
                            }
                            if (coursesLength > 1)
                            {
                                cellToolTip += currentForm.GetString("PLANNING_MANY_COURSES_PROBLEM.Text");
                            }
                            else if (coursesLength == 0)
                            {
                                cellToolTip += currentForm.GetString("PLANNING_NO_COURSE_PROBLEM.Text");
                            }
                            if (personCount == 0)
                            {
                                cellToolTip += currentForm.GetString("PLANNING_NO_COMPETITORS_PROBLEM.Text");
                            }
                            if (category.StartingIntervalTime.Ticks == 0)
                            {
                                cellToolTip += currentForm.GetString("PLANNING_SAME_START_PROBLEM.Text");
                            }

                            // The interval cell's tool tip doubles as storage for the problem
                            // text, because Draw reads it back to restore the category cell's tool
                            // tip.
                            this[rowNum, 2].ToolTipText = cellToolTip;
                            // A row with problems shows the problem view on its name, and the
                            // start cell's Tag is switched to that view so Draw reapplies it after
                            // validation. A row without problems uses its name as the tool tip.
                            if (cellToolTip != "")
                            {
                                //category
                                this[rowNum, 0].View = problemView;
                                //start time
                                this[rowNum, 1].Tag = problemView;//becouse value change should colorize again
                                this[rowNum, 0].AddController(toolTipProblemController);
                                this[rowNum, 0].ToolTipText = cellToolTip;
                                this[rowNum, 2].ToolTipText = cellToolTip;
                            }
                            else
                            {
                                this[rowNum, 0].AddController(toolTipCategoryController);
                                this[rowNum, 0].ToolTipText = catName;
                            }
                            rowNum++;
                        }
                    }
                    // Column sizing and focusing the first row run after each category, not only
                    // once at the end.
                    SizeCells();
                    //set focus first first cell
                    if (RowsCount > 0) 
                    {
                        Selection.Focus(new Position(0 ,0), true);
                    }
                }
                // Applied after all rows exist; without a saved file the database order stays.
                DoXmlSort(startNumber);                
            }
            catch (Exception ex)
            {
                ErrorHandler.Trace(ex);
                // On failure the grid is replaced by a single cell showing the exception message,
                // and any error while building that cell is only traced.
                this.startNumber = -1;
                Rows.Clear();
                Columns.Clear();
                try
                {
                    Rows.Insert(0);
                    Columns.Insert(0);
                    this[0, 0] = new Cell("Error: " + ex.Message);
                    AutoSizeCells();
                }
                catch (Exception ex2) 
                {
                    ErrorHandler.Trace(ex2);
                }
            }
        }

        /// <summary>
        /// Modifies default behavior.
        /// Resizes all cells.
        /// </summary>
        /// <param name="p_RangeToAutoSize"></param>
        public override void AutoSizeCells(SourceGrid.Range p_RangeToAutoSize)
        {            
            // The base call would change the three data columns, so their widths are pinned again
            // afterwards.
            base.AutoSizeCells(p_RangeToAutoSize);
            Columns.SetWidth(COLUMN_STARTTIME, TIME_COLUMN_WIDTH);
            Columns.SetWidth(COLUMN_INTERVAL, TIME_COLUMN_WIDTH);
            Columns.SetWidth(COLUMN_CATEGORY, CATEGORY_COLUMN_WIDTH);
        }

        /// <summary>
        /// Modifies default behavior.
        /// Resizes all cells.
        /// </summary>
        public override void AutoSizeCells()
        {
            base.AutoSizeCells();
        }

        /// <summary>
        /// Sizes start cells to normal width.
        /// </summary>
        private void SizeCells()
        {
            if (RowsCount < 1) 
            {
                return;
            }
            try 
            {
                // Only the category column is measured; the time columns and the row heights are
                // then set to fixed sizes.
                SourceGrid.Range region = new SourceGrid.Range(0, 0, RowsCount - 1, 0);
                AutoSizeCells(region);//bacause of the last long category name
                for (int i = 0; i < RowsCount; i++)
                {
                    Rows.SetHeight(i, ROW_HEIGHT);
                }
                Columns.SetWidth(COLUMN_STARTTIME, TIME_COLUMN_WIDTH);
                Columns.SetWidth(COLUMN_INTERVAL, TIME_COLUMN_WIDTH);
            }
            catch (Exception exc)
            {
                ErrorHandler.Trace(exc);
            }

        }

        /// <summary>
        /// Selects the first start group if any.
        /// </summary>
        public void SelectFirst()
        {
            if (RowsCount > 0) 
            {
                Selection.Focus(new Position(0, 0), true);
            }
        }

        /// <summary>
        /// Moves current row up by one if possible.
        /// </summary>
        public void Up()
        {
            Position gridPosition = Selection.ActivePosition;
            // Moves up only from row 1 on and only while the focus is on a data column. The swap
            // changes only the grid order; nothing is written to the database or the XML file.
            if (Selection.ActivePosition.Row < 1 || Selection.ActivePosition.Column > 2)
            {
                return;
            }
            try
            {
                parentControl.Cursor = Cursors.WaitCursor;
                int newRow = Selection.ActivePosition.Row - 1;
                int newCol = Selection.ActivePosition.Column;
                // After the swap, the focus follows the moved row to its new index in the same
                // column.
                Rows.Swap(Selection.ActivePosition.Row, Selection.ActivePosition.Row - 1);
                Selection.Focus(new Position(newRow, newCol), true);
            }
            catch (Exception exc)
            {
                ErrorHandler.Trace(exc);
            }
            finally
            {
                parentControl.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Moves current row down by one if possible.
        /// </summary>
        public void Down()
        {
            Position gridPosition = Selection.ActivePosition;
            // The last row cannot move down, and the same column limit as in Up applies.
            if (Selection.ActivePosition.Row >= RowsCount - 1 || Selection.ActivePosition.Column > 2)
            {
                return;
            }
            try 
            {
                parentControl.Cursor = Cursors.WaitCursor;
                int newRow = Selection.ActivePosition.Row + 1;
                int newCol = Selection.ActivePosition.Column;
                Rows.Swap(Selection.ActivePosition.Row, newRow);
                Selection.Focus(new Position(newRow, newCol), true);
            }
            catch(Exception exc)
            {
                ErrorHandler.Trace(exc);
            }
            finally 
            {
                parentControl.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Switches between displaying caegory/subcategory names or course names.
        /// </summary>
        /// <param name="courseNames">If true, course names will be displayed else category names.</param>
        public void ShowCourseNames(bool courseNames)
        {
            for (int i = 0; i < Rows.Count; i++) 
            {
                string categoryValue = "";
                PersonData crData = (PersonData)Rows[i].Tag;
                if (crData != null)
                {
                    if (courseNames)
                    {
                        if (crData.CourseNames != null)
                        {
                            // With several courses, each name is followed by a comma separator, so
                            // A and B give "A , B , ". A single course is shown as it is, and a
                            // row without course names shows an empty cell.
                            bool manyCourse = crData.CourseNames.Length > 1;
                            foreach (string courseName in crData.CourseNames)
                            {
                                categoryValue += courseName;
                                if (manyCourse)
                                {
                                    categoryValue += " , ";
                                }
                            }
                        }
                    }
                    else 
                    {
                        categoryValue = crData.CategoryName;                        
                    }
                }
                // The name cell itself is overwritten, so a SaveCurrentStart after this call
                // stores what is displayed.
                this[i, 0].Value = categoryValue;
            }
        }

        /// <summary>
        /// Draws grid using current design.
        /// </summary>
        /// <param name="scale">Width of a cell.</param>
        /// <returns>End time of start.</returns>
        public TimeSpan Draw(TimeSpan scale)
        {
            try
            {
                // Returns the time of the latest bar, or minus one tick when a row cannot fit into
                // one day or drawing fails. scale is the time one bar column stands for, and it is
                // kept for DrawRow and the arrow clicks.
                this.scale = scale;
                //remove previous columns
                if (Columns.Count > FIXED_COLUMNS_COUNT - 3)
                {
                    // Drops all timeline columns from a previous Draw, keeping the four columns
                    // Load created.
                    int cntToRemove = Columns.Count - (FIXED_COLUMNS_COUNT - 3);
                    Columns.RemoveRange(FIXED_COLUMNS_COUNT - 3, cntToRemove);
                }
                // The timeline always starts at the competition start time, whatever the rows' own
                // start times are.
                firstStarttime = competitionStartTime;
                endTime = new TimeSpan(0);
            
                //determine end time and first start time
                StarttimePlanningForm currentForm = (StarttimePlanningForm)parentControl.FindForm();
                for (int i = 0; i < RowsCount; i++)
                {
                    DateTime startTime = (DateTime)this[i, 1].Value;
                    DateTime interval = (DateTime)this[i, 2].Value;
                    // A row with no competitors still counts as one slot when the end time is
                    // found.
                    int timesToDraw = (int)this[i, 0].Tag;
                    if (timesToDraw == 0)
                    {
                        timesToDraw = 1;
                    }
                    TimeSpan intervalTimeSpan = Utilities.TimeSpanFromDateTime(interval);
                    TimeSpan startTimeTimeSpan = Utilities.TimeSpanFromDateTime(startTime);
                    //endtime of a category
                    TimeSpan endTimeTimeSpan = new TimeSpan(startTimeTimeSpan.Ticks + (timesToDraw - 1) * intervalTimeSpan.Ticks);
                    //handle next day
                    if (endTimeTimeSpan.Days > 0)
                    {
                        // An end past midnight is wrapped back into the same 24-hour range, so
                        // 23:50 plus 20 minutes becomes 00:10.
                        endTimeTimeSpan = endTimeTimeSpan.Subtract(day);
                    }
                    //check whether end time is valid
                    TimeSpan draw = new TimeSpan(startTimeTimeSpan.Ticks - firstStarttime.Ticks);
                    // This is the row start's offset from the timeline origin; a start earlier in
                    // the day than the competition start counts as the next day. With origin 10:00
                    // and start 09:00, the offset is 23 hours.
                    if (startTimeTimeSpan.Ticks - firstStarttime.Ticks < 0)
                    {
                        //next day
                        TimeSpan day1 = new TimeSpan(startTimeTimeSpan.Ticks + day.Ticks);
                        draw = new TimeSpan(day1.Ticks - firstStarttime.Ticks);                                                                
                    }
                    TimeSpan drawEnd = new TimeSpan(draw.Ticks + intervalTimeSpan.Ticks * (timesToDraw - 1));
                    // If the row's last bar would fall a full day or more after the origin, a
                    // warning names the row and the whole drawing is abandoned with minus one
                    // tick.
                    if (drawEnd.Days > 0)
                    {
                        String catName = (string)this[i, 0].Value;
                        string errorString = currentForm.GetString("COMPETITORS_CANNOT_BE_DRAWN.Text");
                        Utilities.OkMessageBox(String.Format(errorString, catName, competitionStartTime.ToString()), MessageBoxIcon.Warning);
                        //abort drawing everything
                        return new TimeSpan(-1);
                    }
                    // endTime keeps the latest end in timeline order: ends earlier in the day than
                    // the competition start lie after midnight, so they beat any end after the
                    // start. With start 20:00 and row ends of 22:00, 01:00 and 23:00, endTime
                    // becomes 22:00, then 01:00, and stays 01:00.
                    if (i == 0)
                    {
                        endTime = endTimeTimeSpan;
                    }
                    //if endtime is after midnight but before start, then it is smaller than compstart but need to be the greatest
                    else if (endTimeTimeSpan < competitionStartTime)
                    {
                        //if endtime is bigger then the predefined endtime than need to be greater
                        if (endTime > competitionStartTime)
                        {
                            endTime = endTimeTimeSpan;
                        }
                        else if (endTimeTimeSpan > endTime)
                        {
                            endTime = endTimeTimeSpan;
                        }
                    }
                    else if ((endTime >= competitionStartTime) && (endTimeTimeSpan > endTime))
                    {
                        endTime = endTimeTimeSpan;
                    }
                }

                //if end time is after midnight
                TimeSpan collums = new TimeSpan(0);
                // The timeline's length runs from the origin to endTime, wrapping over midnight:
                // origin 22:00 and end 01:00 give 3 hours.
                if (endTime < competitionStartTime)
                {
                    //add one day
                    collums = new TimeSpan(day.Ticks - (firstStarttime.Ticks - endTime.Ticks));
                }
                else
                {
                    collums = new TimeSpan(endTime.Ticks - firstStarttime.Ticks);
                }
                // One column per scale step plus four more, covering the arrow columns, the gap
                // column and the slot at offset zero. With origin 10:00, end 10:38 and a
                // one-minute scale, 42 columns are inserted after the first four, so the last bar
                // at 10:38 lands in column 38 + 7 = 45, the final one.
                int collumCount = Convert.ToInt32(collums.Ticks / scale.Ticks) + (FIXED_COLUMNS_COUNT - 3);
                Columns.InsertRange(FIXED_COLUMNS_COUNT - 3, collumCount);
                
                //handle every row begin
                for (int i = 0; i < RowsCount; i++)
                {
                    DateTime startTime = (DateTime)this[i, 1].Value;
                    DateTime interval = (DateTime)this[i, 2].Value;
                    TimeSpan draw = Utilities.TimeSpanFromDateTime(startTime);
                    TimeSpan intervalTimeSpan = Utilities.TimeSpanFromDateTime(interval);
                    // A zero interval is valid: the row's normal tool tip and view are restored,
                    // and its single bar is drawn.
                    if (intervalTimeSpan.Ticks == 0)
                    {
                        try
                        {
                            this[i, 0].RemoveController(toolTipErrorController);
                        }
                        catch (Exception ex)
                        {
                            ErrorHandler.Trace(ex);
                        }
                        string problemString = this[i, 2].ToolTipText;
                        if (problemString != "")
                        {
                            this[i, 0].AddController(toolTipProblemController);
                            this[i, 0].ToolTipText = problemString;
                        }
                        else
                        {
                            this[i, 0].AddController(toolTipCategoryController);
                            this[i, 0].ToolTipText = this[i, 0].Value.ToString();
                        }
                        // The view comes from the start cell's Tag, so rows with problems return
                        // to the problem view and the others to the default view.
                        this[i, 0].View = (CellView)this[i, 1].Tag;
                    }
                    else if (intervalTimeSpan.Ticks < scale.Ticks 
                        || (intervalTimeSpan.Ticks != 0 && intervalTimeSpan.Ticks % scale.Ticks != 0))
                    {
                        // An interval shorter than the scale, or not a whole number of scale
                        // steps, cannot be drawn: with a one-minute scale, 30 or 90 seconds are
                        // rejected while 2 minutes is accepted. The row is marked invalid, gets
                        // only the error tool tip, and receives no bars or arrows.
                        this[i, 0].View = invalidDataView;
                        try
                        {
                            this[i, 0].RemoveController(toolTipProblemController);
                        }
                        catch (Exception ex)
                        {
                            ErrorHandler.Trace(ex);
                        }
                        try
                        {
                            this[i, 0].RemoveController(toolTipErrorController);
                        }
                        catch (Exception ex)
                        {
                            ErrorHandler.Trace(ex);
                        }
                        try
                        {
                            this[i, 0].RemoveController(toolTipCategoryController);
                        }
                        catch (Exception ex)
                        {
                            ErrorHandler.Trace(ex);
                        }
                        this[i, 0].AddController(toolTipErrorController);
                        this[i, 0].ToolTipText = currentForm.GetString("INVALID_INTERVAL.Text");
                        continue;
                    }
                    else 
                    {
                        try
                        {
                            this[i, 0].RemoveController(toolTipErrorController);
                        }
                        catch (Exception ex)
                        {
                            ErrorHandler.Trace(ex);
                        }
                        string problemString = this[i, 2].ToolTipText;
                        if (problemString != "")
                        {
                            this[i, 0].AddController(toolTipProblemController);
                            this[i, 0].ToolTipText = problemString;
                        }
                        else
                        {
                            this[i, 0].AddController(toolTipCategoryController);
                            this[i, 0].ToolTipText = this[i, 0].Value.ToString();
                        }
                        this[i, 0].View = (CellView)this[i, 1].Tag;
                    }

                    // The start's offset from the origin in ticks, wrapped over midnight as above.
                    // It must be a whole number of scale steps: on a 10:00 origin with a
                    // one-minute scale, 10:30 is fine and 10:30:30 is not.
                    long next = draw.Ticks - firstStarttime.Ticks;
                    if (next < 0)
                    {
                        next = day.Ticks - (firstStarttime.Ticks - draw.Ticks);
                    }
                    // Same marking as for an invalid interval, but with the start time error text.
                    if (next != 0 && next % scale.Ticks != 0)
                    {
                        this[i, 0].View = invalidDataView;
                        try
                        {
                            this[i, 0].RemoveController(toolTipProblemController);
                        }
                        catch (Exception ex)
                        {
                            ErrorHandler.Trace(ex);
                        }
                        try
                        {
                            this[i, 0].RemoveController(toolTipErrorController);
                        }
                        catch (Exception ex)
                        {
                            ErrorHandler.Trace(ex);
                        }
                        try
                        {
                            this[i, 0].RemoveController(toolTipCategoryController);
                        }
                        catch (Exception ex)
                        {
                            ErrorHandler.Trace(ex);
                        }
                        this[i, 0].AddController(toolTipErrorController);
                        this[i, 0].ToolTipText = currentForm.GetString("INVALID_STARTTIME.Text");
                        continue;
                    }//if the starttime is not the multiple of the scale it cannot be drawn
                    else
                    {
                        try
                        {
                            this[i, 0].RemoveController(toolTipErrorController);
                        }
                        catch (Exception ex)
                        {
                            ErrorHandler.Trace(ex);
                        }
                        string problemString = this[i, 2].ToolTipText;
                        if (problemString != "")
                        {
                            this[i, 0].AddController(toolTipProblemController);
                            this[i, 0].ToolTipText = problemString;
                        }
                        else
                        {
                            this[i, 0].AddController(toolTipCategoryController);
                            this[i, 0].ToolTipText = this[i, 0].Value.ToString();
                        }
                        this[i, 0].View = (CellView)this[i, 1].Tag;
                    }
                    // The first six columns, data and arrows, stay in place while the timeline
                    // scrolls.
                    this.FixedColumns = FIXED_COLUMNS_COUNT - 1;
                    // No bars are drawn for a row whose Tag is 0, although it counted as one slot
                    // when the end time was found.
                    int timesToDraw = (int)this[i, 0].Tag;//how many rows need to be drawn
                    TimeSpan calculatedStartTime = new TimeSpan(draw.Ticks);
                    //set arrows
                    this[i, 4] = new SourceGrid.Cells.Button("<");
                    
                    // One button controller serves both arrows of the row; the clicked column
                    // tells CellButton_Click which way to move.
                    ObriRioButton button = new ObriRioButton(this);
                    this[i, 4].Controller.AddController(button);
                    this[i, 4].Controller.AddController(toolTipButtonController);
                    this[i, 4].ToolTipText = currentForm.GetString("TOOLTIP_MOUSE_DEC.Text");

                    this[i, 5] = new SourceGrid.Cells.Button(">");                    
                    this[i, 5].Controller.AddController(button);
                    this[i, 5].Controller.AddController(toolTipButtonController);
                    this[i, 5].ToolTipText = currentForm.GetString("TOOLTIP_MOUSE_INC.Text");

                    // First bar column and column step: a 30-minute offset on a one-minute scale
                    // puts the first bar in column 37, and a 2-minute interval places the
                    // following bars two columns apart.
                    int columStart = Convert.ToInt32(next / scale.Ticks) + FIXED_COLUMNS_COUNT;
                    int columEnd = Convert.ToInt32(intervalTimeSpan.Ticks / scale.Ticks);
                    TimeSpan calculatedEnddate = new TimeSpan(columEnd * scale.Ticks);

                    // Each bar is a cell with the planning view and a tool tip giving its start
                    // time, the row name with its place such as "A: 2. / 5", and the course names.
                    // The tool tip object is also kept in the cell Tag.
                    for (int j = 0; j < timesToDraw; j++)
                    {
                        //handle next day
                        if (calculatedStartTime.Days > 0)
                        {
                            // Bar times wrap past midnight so the tool tip shows a time of day.
                            calculatedStartTime = calculatedStartTime.Subtract(day);
                        }
                        this[i, columStart] = new Cell();
                        this[i, columStart].View = new PlanningView(this, Rows[i], columStart, currentForm.GetString("SAME_COURSE.Text"), currentForm.GetString("SAME_FIRST_CONTROL.Text"));
                        this[i, columStart].AddController(toolTipController);
                        PersonData rowData = (PersonData)Rows[i].Tag;
                        CellTooltip ct = new CellTooltip(calculatedStartTime.ToString(), ((string)this[i, 0].Value) + ": "+(j+1)+". / "+timesToDraw, rowData.CourseNames);
                        this[i, columStart].ToolTipText = ct.ToString();
                        this[i, columStart].Tag = ct;
                        calculatedStartTime += calculatedEnddate;
                        columStart += columEnd;
                    }              
                }
                // Separators are added after the bars because they only fill cells that are still
                // empty.
                AddSeparateCells(scale);
                SourceGrid.Range arrowRegion = new SourceGrid.Range(0, COLUMN_DEC - 1, RowsCount - 1, COLUMN_INC);
                // Column 3 is squeezed to one pixel before the arrow columns are autosized.
                Columns.SetWidth(COLUMN_DEC - 1, 1);
                AutoSizeCells(arrowRegion);
                SizeCells();
                // Every column from the gap column on gets the narrow bar width.
                for (int k = COLUMN_SEPARATOR; k < Columns.Count; k++)
                {
                    Columns.SetWidth(k, BAR_COLUMN_WIDTH);
                }
                CalculateColors(COLUMN_SEPARATOR, ColumnsCount);
                return endTime;
            }
            catch (Exception exc)
            {
                Load(startNumber, true);
                ErrorHandler.ReportError(95, exc);
                return new TimeSpan(-1);
            }
        }

        /// <summary>
        /// Adds separator cells for every hour.
        /// </summary>
        /// <param name="scale">Width of a single cell.</param>
        private void AddSeparateCells(TimeSpan scale)
        {
            // Walks the bar columns, each one scale step later than the last, starting from the
            // competition start. At each quarter hour with zero seconds it fills every row's empty
            // cell with a separator whose tool tip is that time; the origin column itself is
            // skipped. With 10:00 and a one-minute scale, columns 22, 37 and 52 become separators.
            TimeSpan tmpDraw = competitionStartTime;            
            for (int j = FIXED_COLUMNS_COUNT; j < ColumnsCount; j++)
            {
                if (tmpDraw.Minutes == 0 ||
                    tmpDraw.Minutes == 15 || tmpDraw.Minutes == 30 || tmpDraw.Minutes == 45)
                {
                    if (tmpDraw.Seconds == 0 && j != FIXED_COLUMNS_COUNT)
                    {
                        for (int rowNum = 0; rowNum < RowsCount; rowNum++)
                        {
                            // Cells already holding a bar are left alone.
                            if (this[rowNum, j] == null)
                            {
                                this[rowNum, j] = new Cell();
                                this[rowNum, j].AddController(toolTipController);
                                this[rowNum, j].View = separatorView;
                                this[rowNum, j].ToolTipText = tmpDraw.ToString();
                            }
                        }
                    }
                }
                tmpDraw += scale;
            }
        }

        /// <summary>
        /// Adds separator cell to the specified row for every hour.
        /// </summary>
        /// <param name="row">Number of row.</param>
        /// <param name="scale">Width of a single cell.</param>
        private void AddSeparateCellsOnRow(int row, TimeSpan scale)
        {
            // Same walk as AddSeparateCells, but for one row only; DrawRow uses it when the column
            // count did not change.
            TimeSpan tmpDraw = competitionStartTime;

            for (int j = FIXED_COLUMNS_COUNT; j < ColumnsCount; j++)
            {
                if (tmpDraw.Minutes == 0 ||
                    tmpDraw.Minutes == 15 || tmpDraw.Minutes == 30 || tmpDraw.Minutes == 45)
                {
                    if (tmpDraw.Seconds == 0 && j != FIXED_COLUMNS_COUNT)
                    {
                        if (this[row, j] == null)
                        {
                                this[row, j] = new Cell();
                                this[row, j].AddController(toolTipController);
                                this[row, j].View = separatorView;
                                this[row, j].ToolTipText = tmpDraw.ToString();
                        }
                    }
                }
                tmpDraw += scale;
            }
        }

        /// <summary>
        /// Handles arrow button event.
        /// </summary>
        /// <param name="context">Cell context.</param>
        /// <param name="leftMouseButton">True if left mouse button was pressed else false.</param>
        private void CellButton_Click(CellContext context, bool leftMouseButton)
        {
            try
            {
                parentControl.Cursor = Cursors.WaitCursor;
                int row = context.Position.Row;
                // The new start begins as the row's current start time.
                TimeSpan newDraw = Utilities.TimeSpanFromDateTime((DateTime)this[row, 1].Value);

                // Column 4 moves the row earlier and column 5 later. A left click moves one scale
                // step; a right click moves ten steps and refocuses the clicked arrow.
                if (context.Position.Column == COLUMN_DEC) 
                {
                    String val = (string)this[row, COLUMN_DEC].Value;
                    // At 00:00 a day is added first, so stepping back with a one-minute scale
                    // gives 23:59 instead of a negative time.
                    if (newDraw.Ticks == 0)
                    {
                        //make possible to move with 1 minute
                        newDraw = newDraw.Add(day);
                    }
                    if (leftMouseButton)
                    {
                        newDraw -= scale;
                    }
                    else
                    {
                        newDraw -= new TimeSpan(scale.Ticks * 10);
                        Selection.Focus(new Position(row, COLUMN_DEC), true);
                    }
                    
                    // An empty arrow text means DisableArrows has run, so the click is ignored.
                    // Otherwise the bars are redrawn first, and the start time only changes when
                    // that succeeds.
                    if (val == "" || !DrawRow(row, newDraw, false, !leftMouseButton))
                    {
                        parentControl.Cursor = Cursors.Default;
                        return;
                    }
                }
                else
                {
                    // The decrease cell's text is checked for both directions, as DisableArrows
                    // clears both arrows together.
                    String val = (string)this[row, COLUMN_DEC].Value;
                    if (leftMouseButton)
                    {
                        newDraw += scale;
                    }
                    else 
                    {
                        newDraw += new TimeSpan(scale.Ticks * 10);
                        Selection.Focus(new Position(row, COLUMN_INC), true);
                    }
                    //handle next day
                    if (newDraw.Days > 0)
                    {
                        newDraw = newDraw.Subtract(day);
                    }
                    if (val == "" || !DrawRow(row, newDraw, true, !leftMouseButton))
                    {
                        parentControl.Cursor = Cursors.Default;
                        return;
                    }
                }
                //update start time
                this[row, 1].Value = Utilities.DateTimeFromTimeSpan(newDraw);
                // The new start time is written to the cell, stored through SaveValue, and then
                // the form is asked to update its runners grid.
                SaveValue(row, 1);
                ((StarttimePlanningForm)parentControl.FindForm()).UpdateRunnersGrid();
                parentControl.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                parentControl.Cursor = Cursors.Default;
                ErrorHandler.ReportError(80, ex);
            }
        }

        /// <summary>
        /// Draws row.
        /// </summary>
        /// <param name="row">Row index.</param>
        /// <param name="startTime">New start time.</param>
        /// <param name="increase">True for increasing, false for decreasing.</param>
        /// <param name="multi">True if the row is moved by ten steps.</param>
        /// <returns>True if ok else false.</returns>
        private bool DrawRow(int row, TimeSpan startTime, bool increase, bool multi)
        {
            // Redraws one row for a start moved by one or ten scale steps without rebuilding the
            // grid. It grows or shrinks the timeline at its end and keeps endTime and the form's
            // last start time up to date. It returns false and changes nothing when a move is
            // refused.
            if (row < 0 || row >= RowsCount)
            {
                return false;                
            }
            bool needSeparateRowAdd = false;
            try
            {
                // A move earlier is refused when the row already occupies the first bar column or,
                // for a ten-step move, any of the first ten bar columns.
                if (!increase && !CanDecrease(row, multi))
                {
                    return false;
                }
                StarttimePlanningForm currentForm = (StarttimePlanningForm)parentControl.FindForm();
                //remove existing runners
                TimeSpan intervalTimeSpan = Utilities.TimeSpanFromDateTime((DateTime)this[row, 2].Value);
                int timesToDraw = (int)this[row, 0].Tag;//how many rows need to be drawn
                // Offset and first column are computed as in Draw, using the origin and scale
                // stored by the last Draw.
                TimeSpan draw = new TimeSpan(startTime.Ticks - firstStarttime.Ticks);
                if (startTime.Ticks - firstStarttime.Ticks < 0)
                {
                    //next day
                    TimeSpan day1 = new TimeSpan(startTime.Ticks + day.Ticks);
                    draw = new TimeSpan(day1.Ticks - firstStarttime.Ticks);
                }
                int columStart = Convert.ToInt32(draw.Ticks / scale.Ticks) + FIXED_COLUMNS_COUNT;
                int columEnd = Convert.ToInt32((intervalTimeSpan).Ticks / scale.Ticks);
                if (intervalTimeSpan.Ticks == 0)
                {
                    columEnd = Convert.ToInt32((scale).Ticks);
                }

                TimeSpan timestep = new TimeSpan(startTime.Ticks);
                TimeSpan calculatedEnddate = new TimeSpan(columEnd * scale.Ticks);

                if (increase)
                {
                    // A move later is refused when the last bar would fall a day or more after the
                    // origin.
                    TimeSpan enddate = new TimeSpan(draw.Ticks + calculatedEnddate.Ticks * (timesToDraw - 1));
                    if (enddate.Days > 0)
                    {                        
                        return false;
                    }
                }
                //erase previous route for better performance
                int tmpColumCount = Columns.Count;                
                // A ten-step move clears the row's whole bar area first, because the neighbour
                // clearing below only covers a one-step shift.
                if (multi)
                {
                    for (int i = FIXED_COLUMNS_COUNT; i < Columns.Count; i++)
                    {
                        SetCell(row, i, null);
                    }
                }
                // Bars are placed at their new columns, and each bar's old position is cleared on
                // the way. For a one-step move right with bars in columns 10, 12 and 14, the new
                // bars go to 11, 13 and 15, and 10, 12 and 14 are cleared.
                for (int j = 0; j < timesToDraw; j++)
                {
                    //handle next day
                    if (timestep.Days > 0)
                    {
                        timestep = timestep.Subtract(day);
                    }
                    //check whether we are out of area
                    if (columStart >= tmpColumCount)
                    {
                        // A bar beyond the last column adds columns up to it at bar width. That
                        // bar's time becomes the new end time reported to the form, and the
                        // separators of all rows are redone afterwards.
                        needSeparateRowAdd = true;
                        for (int k = tmpColumCount; k <= columStart; k++)
                        {
                            Columns.Insert(k);
                            Columns.SetWidth(k, 6);
                        }
                        tmpColumCount = Columns.Count;
                        endTime = timestep;
                        currentForm.UpdateLastStarttime(endTime);
                    }
                    //erase other panels
                    if (increase) 
                    {
                        // With bars in adjacent columns, only the cell before the first bar is
                        // freed, since every other old bar cell is covered by a new bar.
                        if (columEnd == 1) 
                        {
                            if (j == 0)
                            {
                                //erase previous one became it is very rarely cased by roaming, it would lead to performance loss
                                SetCell(row, columStart - 1, null);
                            }
                        }
                        else 
                        {
                            //erase previous one became it is very rarely cased by roaming, it would lead to performance loss
                            SetCell(row, columStart - 1, null);
                        }
                    }//decreasing arrow pressed, must erase previous panels
                    else
                    {
                        //erase next one became it is very rarely cased by roaming, it would lead to performance loss
                        SetCell(row, columStart + 1, null);//erase last
                    }
                    // The bar cell is built exactly as in Draw, with the same view, tool tip and
                    // Tag.
                    this[row, columStart] = new Cell();
                    this[row, columStart].View = new PlanningView(this, Rows[row], columStart, currentForm.GetString("SAME_COURSE.Text"), currentForm.GetString("SAME_FIRST_CONTROL.Text"));
                    this[row, columStart].AddController(toolTipController);
                    PersonData rowData = (PersonData)Rows[row].Tag;
                    CellTooltip ct = new CellTooltip(timestep.ToString(), ((string)this[row, 0].Value) + ": " + (j+1) + ". / " + timesToDraw, rowData.CourseNames);
                    this[row, columStart].ToolTipText = ct.ToString();
                    this[row, columStart].Tag = ct;

                    timestep += calculatedEnddate;

                    columStart += columEnd;
                }
                // After a move earlier the timeline may shrink, but only when the last column
                // holds nothing but separators or empty cells in every row.
                if (!increase && ColumnsCount > FIXED_COLUMNS_COUNT) 
                {
                    //decrement stepped, can be started removin the last col
                    //check whether the last column is the seprate col
                    bool isSeparatorCol = true;
                    for (int k = 0; k < RowsCount; k++)
                    {
                        if (this[k, tmpColumCount - 1] != null && this[k, tmpColumCount - 1].View != separatorView)
                        {
                            isSeparatorCol = false;
                            break;
                        }
                    }
                    //if is separatorCol remove unused columns
                    if (isSeparatorCol)
                    {
                        if (multi)
                        {
                            // A ten-step move removes trailing columns one by one, taking one
                            // scale step off endTime for each. It stops at the first column
                            // holding a bar or other non-separator cell; the end time is then
                            // wrapped to a non-negative value and reported.
                            for (int currCol = Columns.Count - 1; currCol > FIXED_COLUMNS_COUNT; currCol--)
                            {
                                bool colIsEmpty = false;
                                //check column
                                for (int rowCol = 0; rowCol < Rows.Count; rowCol++)
                                {
                                    if (this[rowCol, currCol] != null && this[rowCol, currCol].View != separatorView)
                                    {
                                        colIsEmpty = true;
                                        break;
                                    }
                                }
                                if (!colIsEmpty)
                                {
                                    endTime = endTime - scale;
                                    Columns.Remove(currCol);
                                }
                                else
                                {
                                    if (endTime.Ticks < 0)
                                    {
                                        endTime = endTime.Add(day);
                                    }
                                    currentForm.UpdateLastStarttime(endTime);
                                    needSeparateRowAdd = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // A one-step move removes just the last column, stepping endTime back
                            // by one scale step and wrapping it past midnight, so 00:00 minus one
                            // minute becomes 23:59.
                            endTime = endTime - scale;
                            if (endTime.Ticks < 0)
                            {
                                endTime = endTime.Add(day);
                            }
                            currentForm.UpdateLastStarttime(endTime);
                            Columns.Remove(tmpColumCount - 1);
                            needSeparateRowAdd = true;
                        }
                    }
                }
                // When columns were added or removed, separators are redone for all rows;
                // otherwise only this row's gaps need them.
                if (needSeparateRowAdd)
                {
                    AddSeparateCells(scale);
                }
                else
                {
                    AddSeparateCellsOnRow(row, scale);
                }
                Refresh();
                return true;
            }
            catch (Exception exc)
            {
                ErrorHandler.Trace(exc);
                try
                {
                    // On failure the whole row is emptied, the error is reported and false is
                    // returned, so the caller keeps the old start time.
                    for (int j = 0; j < ColumnsCount; j++)
                    {
                        SetCell(row, j, null);
                    }
                }
                catch (Exception exc2)
                {
                    ErrorHandler.Trace(exc2);
                }
                parentControl.Cursor = Cursors.Default;
                ErrorHandler.ReportError(79, exc);
                return false;
            }
        }

        /// <summary>
        /// Determines whether there is more conflict in grid lock else false.
        /// </summary>
        /// <param name="row">Number of row.</param>
        /// <param name="multi">If true only return true if this is the only competitor in this grid lock.</param>
        /// <returns>True if there is no more conflict in grid lock else false.</returns>
        private bool CanDecrease(int row, bool multi)
        {
            // For a ten-step move, bar columns 7 to 16 are checked; for a one-step move, only the
            // first bar column. An occupied column means the row cannot move that far earlier.
            if (multi)
            {
                for (int colCount = FIXED_COLUMNS_COUNT; colCount < 17; colCount++)
                {
                    if (this[row, colCount] != null)
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                if (this[row, FIXED_COLUMNS_COUNT] == null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Handles ctrl+upkey event.
        /// </summary>
        private void CtrlUpKeyPressed()
        {
            Up();
        }

        /// <summary>
        /// Handles ctrl+downkey event.
        /// </summary>
        private void CtrlDownKeyPressed()
        {
            Down();
        }

        /// <summary>
        /// Disables arrows - Competitors cannot be drawn for current start. 
        /// </summary>
        public void DisableArrows()
        {
            // Clearing the arrow text marks the arrows as disabled, which CellButton_Click checks.
            // They stay disabled until the next Draw recreates the buttons. A row without arrow
            // cells fails here and is only traced.
            for (int rowNum = 0; rowNum < RowsCount; rowNum++)
            {
                try
                {
                    this[rowNum, 4].Value = "";
                    this[rowNum, 4].Controller.RemoveController(toolTipButtonController);
                    this[rowNum, 5].Value = "";
                    this[rowNum, 5].Controller.RemoveController(toolTipButtonController);
                }
                catch (Exception ex)
                {
                    ErrorHandler.Trace(ex);
                }
            }
        }

        /// <summary>
        /// Saves the edited cell's value into  <code>SubCategory</code>.
        /// </summary>
        /// <param name="row">Row.</param>
        /// <param name="col">Col.</param>
        private bool SaveValue(int row, int col)
        {
            try
            {
                // Column 1 writes the sub category's first start time, and column 2 writes the
                // category's interval, which every sub category of that category shares. The whole
                // category is then stored.
                SubCategory sc = (SubCategory)this[row, 2].Tag;
                Category cat = db.GetCategoryByPrimayKey(sc.CategoryId);
                if (col == 1)
                {
                    cat.SubCategories[sc.Id].FirstStartTime = Utilities.TimeSpanFromDateTime((DateTime)this[row, col].Value);
                }
                else if (col == 2)
                {
                    cat.StartingIntervalTime = Utilities.TimeSpanFromDateTime((DateTime)this[row, col].Value);
                }
                db.ModifyCategory(cat);
                return true;
            }
            catch (Exception ex)
            {
                parentControl.Cursor = Cursors.Default;
                ErrorHandler.ReportError(81, ex);
                // Returns false after reporting the error, so the caller can restore the previous
                // value.
                return false;
            }
        }

        /// <summary>
        /// If edit is end, new value saved to property.
        /// </summary>
        /// <param name="row">Row index of cell.</param>
        /// <param name="col">Col index of cell.</param>
        /// <param name="val">Value of cell.</param>
        private void OnEditEnded(int row, int col, String val)
        {

            // Only the first start and interval cells are handled.
            if (col > COLUMN_INTERVAL)//only start time and interval can be edited
            {
                return;
            }
            // An interval changed from zero to a non-zero value needs a reload, because the bar
            // count in the category Tag was derived from the zero interval. The form is asked
            // first; if it declines, the old value is restored.
            if (col == COLUMN_INTERVAL)
            {
                DateTime cellPrevValue = Utilities.DateTimeFromString(currentValue);
                //if eddited cell is the interval cell, new value could not be 0, 
                //only if it hase been already set, because it is a special case;
                if (((DateTime)this[row, col].Value).TimeOfDay.Ticks != 0)
                {
                    if (cellPrevValue.TimeOfDay.Ticks == 0)
                    {
                        //let reoad operation before uiedit ends, because it will not run if an editor is focused
                        if (!((StarttimePlanningForm)parentControl.FindForm()).ReloadRequested())
                        {
                            this[row, col].Value = Utilities.DateTimeFromString(currentValue);
                            return;
                        }
                        else
                        {
                            SaveValue(row, col);
                            Load(startNumber, true);
                            return;
                        }
                    }
                }
            }
            // Other edits are saved only when the value differs from the one recorded at edit
            // start. On failure the cell reverts; on success the arrows are disabled until the
            // next Draw. The form refreshes in both cases.
            if (currentValue.CompareTo(val) != 0)
            {
                parentControl.Cursor = Cursors.WaitCursor;

                if (!SaveValue(row, col))
                {
                    //if error happens when draw return back to defaults
                    this[row, col].Value = Utilities.DateTimeFromString(currentValue);
                }
                else
                {
                    //disable arrows
                    DisableArrows();
                }
                ((StarttimePlanningForm)parentControl.FindForm()).DoRefresh(true);
                parentControl.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Saves the edited value.
        /// </summary>
        /// <param name="row">Row.</param>
        /// <param name="col">Col.</param>
        /// <param name="val">Value of cell.</param>
        private void OnEditStarted(int row, int col, String val)
        {
            // Recorded for OnEditEnded, which compares against this value and restores it when a
            // save is refused or fails.
            currentValue = val;
        }

        /// <summary>
        /// Gives back position pointer.
        /// </summary>
        /// <returns>Reference to position pointere.</returns>
        public Position GetFocusPosition()
        {
            // The controller locates the edited cell through this position rather than through the
            // event sender.
            return Selection.ActivePosition;
        }

        #region popup menu
        /// <summary>
        /// Popup menu class.
        /// </summary>
        public class PopupMenu : ControllerBase
        {
            private StarttimePlanningGrid grid;
            /// <summary>
            /// Each row's name cell gets its own menu, filled once when the controller is
            /// constructed.
            /// </summary>
            private ContextMenu menu = new ContextMenu();

            /// <summary>
            /// Default constructor.
            /// </summary>
            /// <param name="grid">StarttimePlanningGrid grid</param>
            /// <param name="items">Items of the popup menu.</param>
            public PopupMenu(StarttimePlanningGrid grid, String[] items)
            {
                this.grid = grid;
                if (items != null)
                {
                    foreach (String item in items) 
                    {
                        // Every item shares one handler; the item's index identifies the target
                        // group.
                        menu.MenuItems.Add(item, new EventHandler(Menu_Click));
                    }
                }
            }

            /// <summary>
            /// Mouse up handlers
            /// </summary>
            public override void OnMouseUp(CellContext sender, MouseEventArgs e)
            {
                base.OnMouseUp(sender, e);

                // Only a right button release opens the menu. The clicked cell is focused first,
                // so MoveSelectedCategoryTo acts on that row.
                if (e.Button == MouseButtons.Right)
                {
                    grid.Selection.Focus(sender.Position, true);
                    menu.Show( sender.Grid, new Point(e.X,e.Y));
                }
            }

            /// <summary>
            /// Menu has been clicked.
            /// </summary>
            private void Menu_Click(object sender, EventArgs e)
            {
                // The item's index is passed on; it matches the position in popUpStarts because
                // the items were added in that order.
                MenuItem mnu = (MenuItem)sender;
                grid.MoveSelectedCategoryTo(mnu.Index);
            }
        }
        #endregion

        #region ObriRioButton
        /// <summary>
        /// ObriRio button controller class.
        /// </summary>
        private class ObriRioButton : SourceGrid.Cells.Controllers.Button
		{
            private StarttimePlanningGrid grid;

            /// <summary>
            /// Controller.
            /// </summary>
            /// <param name="grid">Grid.</param>
			public ObriRioButton(StarttimePlanningGrid grid)
			{
                this.grid = grid;
			}

			/// <summary>
			/// A left click becomes a one-step move and a right click a ten-step move; any other
			/// button does nothing.
			/// </summary>
			public override void OnClick(CellContext sender, EventArgs e)
			{
				base.OnClick (sender, e);
                try
                {
                    // Event arguments that are not mouse arguments make the cast throw, and the
                    // empty catch swallows that, as it does any exception from the move itself.
                    MouseEventArgs mouseEvents = (MouseEventArgs)e;
                    if (mouseEvents.Button == MouseButtons.Left)
                    {
                        grid.CellButton_Click(sender, true);
                    }
                    else if (mouseEvents.Button == MouseButtons.Right)
                    {
                        grid.CellButton_Click(sender, false);
                    }
                }
                catch 
                { }				
			}
		}
        #endregion

        #region PlanningController
        /// <summary>
        /// Grid controller class.
        /// </summary>
        private class PlanningGridController : ControllerBase
		{
            private StarttimePlanningGrid parentGrid;

            /// <summary>
            /// Default constructor.
            /// </summary>
            /// <param name="parentGrid">StarttimePlanningGrid</param>
			public PlanningGridController(StarttimePlanningGrid parentGrid)
			{
                this.parentGrid = parentGrid;
            }

            /// <summary>
            /// Key pressed in the grid.
            /// </summary>
            /// <param name="sender">CellContext.</param>
            /// <param name="e">KeyEventARgs</param>
			public override void OnKeyDown(CellContext sender, KeyEventArgs e)
			{
                if (e.KeyCode == Keys.Up)
                {
                    // Control must be the only modifier held; Ctrl+Shift+Up falls through to the
                    // default handling.
                    if (Control.ModifierKeys == (Keys.Control))
                    {
                        parentGrid.CtrlUpKeyPressed();//move category edit
                        e.Handled = true;
                    }                
                    else 
                    {
                        base.OnKeyDown(sender, e);
                    }
                }
                else if (e.KeyCode == Keys.Down)
                {
                    if (Control.ModifierKeys == (Keys.Control))
                    {
                        parentGrid.CtrlDownKeyPressed();//move category edit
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
            /// An edit process has been ended in the grid.
            /// </summary>
            /// <param name="sender">CellContext.</param>
            /// <param name="e">EventArgs.</param>
			public override void OnEditEnded(CellContext sender, EventArgs e)
            {
                //with timepickers we must gei values by ourself
                String oldVal = "";
				// Values are read from the focused cell, not from the sender. With no focus, only
				// the default handling runs.
				SourceGrid.Position p = parentGrid.GetFocusPosition();
				if (p == SourceGrid.Position.Empty)
				{
                    base.OnEditEnded(sender, e);
                    return;
				}
                if(parentGrid[p.Row, p.Column].Value != null)
                {
                    oldVal = parentGrid[p.Row, p.Column].Value.ToString();
                }
				// The value read before the base call is handed on as val and compared with the
				// value recorded when editing started.
				base.OnEditEnded(sender, e);
                //call new method with old value too
				parentGrid.OnEditEnded(p.Row, p.Column, oldVal);

			}

            /// <summary>
            /// An edit process has started.
            /// </summary>
            /// <param name="sender">CellContext</param>
            /// <param name="e">CancellEventAgs</param>
			public override void OnEditStarting(CellContext sender, CancelEventArgs e)
			{
                //with timepickers we must gei values by ourself
                String oldVal = "";
				SourceGrid.Position p = parentGrid.GetFocusPosition();
				if (p == SourceGrid.Position.Empty)
				{
                    base.OnEditStarting(sender, e);
                    return;
				}
                if(parentGrid[p.Row, p.Column].Value != null)
                {
                    oldVal = parentGrid[p.Row, p.Column].Value.ToString();
                }
				base.OnEditStarting(sender, e);

				// Passes the value from before editing on as currentValue, which OnEditEnded needs
				// to compare and restore.
				parentGrid.OnEditStarted(p.Row, p.Column, oldVal);
			}
		}
        #endregion
	}
}
