/*
 * Supplies the parts behind the start-time planning grid: row data, cell tooltip content, two cell
 * comparers and the cell view that marks conflicts. Each planning row carries a PersonData in its
 * Tag, holding parallel arrays of course ids and first control codes, and each start-time cell
 * carries a CellTooltip in its Tag. PlanningView recomputes a cell's colour and problem list every
 * time its background is drawn, by comparing its row's PersonData with every other occupied cell
 * in the same column. It then writes the refreshed tooltip text back to the cell, and
 * RunnersPlanningGrid later reads those CellTooltip tags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using SourceGrid;
using SourceGrid.Cells.Views;
using SourceGrid.Cells.Controllers;


using ObriRio.UtilityClasses;


namespace ObriRio.PreRaceClient.Grids
{
    /// <summary>
    /// Cellák összehasonlítása egy megadott sorrend alapján.
    /// </summary>
    public class XmlOrderComparer : IComparer
    {
        /// <summary>
        /// Maps a cell's value text to its rank; lower ranks sort first.
        /// </summary>
        private Dictionary<string, int> orders;

        /// <summary>
        /// A null map is allowed; Compare then treats every pair as equal.
        /// </summary>
        public XmlOrderComparer(Dictionary<string, int> orders)
        {
            this.orders = orders;
        }

        /// <summary>
        /// Ranked values sort by rank, any ranked value sorts before an unranked one, and two
        /// unranked values are equal; a null or empty map makes every pair equal. For example, with
        /// {"A": 1, "B": 2}, A vs B gives -1, B vs C gives -1 and C vs D gives 0.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (this.orders == null || this.orders.Count < 1)
            {
                return 0;
            }

            SourceGrid.Cells.Cell a = (SourceGrid.Cells.Cell)x;
            SourceGrid.Cells.Cell b = (SourceGrid.Cells.Cell)y;

            string aa = a.Value.ToString();
            string bb = b.Value.ToString();

            if (this.orders.ContainsKey(aa) && this.orders.ContainsKey(bb))
            {
                int aaa = this.orders[aa];
                int bbb = this.orders[bb];

                if (aaa < bbb)
                {
                    return -1;
                }
                else if (aaa > bbb)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            else if (this.orders.ContainsKey(aa) && !this.orders.ContainsKey(bb))
            {
                return -1;
            }
            else if (!this.orders.ContainsKey(aa) && this.orders.ContainsKey(bb))
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Kategóriaoszlop comparerek.
    /// </summary>
    public class CategoryCellComparer : IComparer
    {
        private StarttimePlanningGrid grid;

        public CategoryCellComparer(StarttimePlanningGrid grid)
        {
            this.grid = grid;
        }

        /// <summary>
        /// Orders cells by the PersonData in their rows' Tag: rows with data before rows without,
        /// known courses before a null CourseId, and single-course rows before rows with more than
        /// one course. Single-course rows are ordered by their first course id; for example, [5] vs
        /// [3] gives 1, [5] vs [3, 4] gives -1, and [3, 4] vs [6, 7] gives 0.
        /// </summary>
        public int Compare(object x, object y)
        {
            SourceGrid.Cells.Cell a = (SourceGrid.Cells.Cell)x;
            SourceGrid.Cells.Cell b = (SourceGrid.Cells.Cell)y;

            PersonData giver1 = null;
            // A row with no Tag leaves its giver null, which the checks below sort after rows that
            // have one.
            if (a.Grid.Rows[a.Row].Tag != null)
            {
                giver1 = (PersonData)a.Grid.Rows[a.Row].Tag;
            }

            PersonData giver2 = null;
            if (b.Grid.Rows[b.Row].Tag != null)
            {
                giver2 = (PersonData)b.Grid.Rows[b.Row].Tag;
            }

            //Megnézzük, hogy a sorok Tag-ei üresek-e, ha igen, akkor azonosak
            //Ha a sorokhoz tartozó Tag-ek nem üresek, akkor megnézzük, hogy
            //Az objektumok UserData-ja üres-e, akkor azonosak, ha nem üres,
            //akkor megnézzük, hogy üres-e a pálya id
            if (giver1 == null && giver2 == null)
            {
                return 0;
            }
            else if (giver1 == null && giver2 != null)
            {
                return 1;
            }
            else if (giver1 != null && giver2 == null)
            {
                return -1;
            }
            else if (giver1.CourseId == null && giver2.CourseId == null)
            {
                return 0;
            }
            else if (giver1.CourseId == null && giver2.CourseId != null)
            {
                return 1;
            }
            else if (giver1.CourseId != null && giver2.CourseId == null)
            {
                return -1;
            }
            else if ((giver1.CourseId.Length > 1) && (giver2.CourseId.Length > 1))
            {
                return 0;
            }
            else if ((giver1.CourseId.Length > 1) && (giver2.CourseId.Length < 2))
            {
                return 1;
            }
            else if ((giver1.CourseId.Length < 2) && (giver2.CourseId.Length > 1))
            {
                return -1;
            }
            //Megnézzük a primary ID-kat
            else if (giver1.CourseId[0] < giver2.CourseId[0])
            {
                return -1;
            }
            else if (giver1.CourseId[0] > giver2.CourseId[0])
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Tooltip sett tartalom.
    /// </summary>
    public class CellTooltip
    {
        /// <summary>
        /// Starttimeja.
        /// </summary>
        private string startTime;

        /// <summary>
        /// Oszlopdarab.
        /// </summary>
        private string runnerCount;

        /// <summary>
        /// Kategóriák.
        /// </summary>
        private string[] courseNames;

        /// <summary>
        /// Problémák.
        /// </summary>
        private List<string> problems;

        /// <summary>
        /// Lekérdezi a starttimeot.
        /// </summary>
        public string Starttime
        {
            get
            {
                return this.startTime;
            }
        }

        /// <summary>
        /// Lekérdezi az oszlopdarabot.
        /// </summary>
        public string RunnerCount
        {
            get
            {
                return this.runnerCount;
            }
        }

        /// <summary>
        /// Replaceable as well as mutable; PlanningView clears it before each recomputation.
        /// </summary>
        public List<string> Problems
        {
            get
            {
                return this.problems;
            }
            set
            {
                this.problems = value;
            }
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="startTime">starttime</param>
        /// <param name="runnerCount">resultszám</param>
        /// <param name="courseNames">kategóriák</param>
        public CellTooltip(string startTime, string runnerCount, string[] courseNames)
        {
            // RunnerCount is kept as the text given. RunnersPlanningGrid reads it and Starttime
            // back to build its column tooltips.
            this.startTime = startTime;
            this.runnerCount = runnerCount;
            this.courseNames = courseNames;
            this.problems = new List<string>();
        }

        /// <summary>
        /// Hozzáad egy problémát.
        /// </summary>
        /// <param name="problem">a problema</param>
        public void AddProblem(string problem)
        {
            this.problems.Add(problem);
        }

        /// <summary>
        /// ToString felüldefiniálása.
        /// </summary>
        /// <returns>tartalom</returns>
        public override string ToString()
        {
            // Builds one line each for the start time, the RunnerCount text, every course name
            // (skipped when courseNames is null) and every problem, each ended by
            // Utilities.NewLine(). PlanningView puts this text in the cell's tooltip.
            string s = "";

            s = this.startTime + Utilities.NewLine();
            s += this.runnerCount + Utilities.NewLine();
            if (this.courseNames != null)
            {
                foreach (string element in this.courseNames)
                {
                    s += element + Utilities.NewLine();
                }
            }

            if (this.problems.Count > 0)
            {
                foreach (string temp in this.problems)
                {
                    s = s + temp + Utilities.NewLine();
                }
            }

            return s;
        }
    }

    /// <summary>
    /// A starlist gridben lévő starttimecellák tartalma.
    /// </summary>
    public class PersonData
    {
        /// <summary>
        /// első kódok
        /// </summary>
        private string[] firstControlcode;

        /// <summary>
        /// pályák
        /// </summary>
        private int[] course;

        private string[] courseNames;

        /// <summary>
        /// kategória neve
        /// </summary>
        private string categoryName;

        /// <summary>
        /// pályák lekérdezése
        /// </summary>
        public int[] CourseId
        {
            get
            {
                return this.course;
            }
        }

        /// <summary>
        /// PlanningView pairs index k of this array with index k of CourseId, so both arrays are
        /// read with matching length and order.
        /// </summary>
        public string[] FirstControlCode
        {
            get
            {
                return this.firstControlcode;
            }
        }

        public string[] CourseNames
        {
            get
            {
                return this.courseNames;
            }
        }

        /// <summary>
        /// a kategória lekérdezése
        /// </summary>
        public string CategoryName
        {
            get
            {
                return this.categoryName;
            }
        }

        /// <summary>
        /// konstruktor
        /// </summary>
        /// <param name="firstControlcode">első kódok</param>
        /// <param name="courseId">pályák</param>
        /// <param name="courseNames">pályanevek</param>
        /// <param name="categoryName">kategória neve</param>
        public PersonData(string[] firstControlcode, int[] courseId, string[] courseNames, string categoryName)
        {
            // Holds the course ids, first control codes, course names and category name of one
            // planning row; PlanningView and CategoryCellComparer read it from the row's Tag.
            this.firstControlcode = firstControlcode;
            this.course = courseId;
            this.courseNames = courseNames;
            this.categoryName = categoryName;
        }
    }

    /// <summary>
    /// A starttime gridhez tartozó nézet.
    /// </summary>
    public class PlanningView : Cell
    {
        /// <summary>
        /// oszlop
        /// </summary>
        private int col;

        /// <summary>
        /// sor
        /// </summary>
        private RowInfo row;

        /// <summary>
        /// grid
        /// </summary>
        private StarttimePlanningGrid parentGrid;

        /// <summary>
        /// Labels put before the other row's column-0 value in each problem line.
        /// </summary>
        private string sameCourseText = "";

        private string sameFirstControlText = "";

        /// <summary>
        /// Gold marks a shared first control; a shared course uses red, which takes precedence.
        /// </summary>
        private System.Drawing.Color colorSameFirstControl = System.Drawing.Color.Gold;

        /// <summary>
        /// konstruktor
        /// </summary>
        /// <param name="parentGrid">grid</param>
        /// <param name="row">sor</param>
        /// <param name="col">oszlop</param>
        public PlanningView(StarttimePlanningGrid parentGrid, RowInfo row, int col, string sameCourseText, string sameFirstControlText)
        {
            // The RowInfo is kept rather than an index, so each draw looks the row up through
            // row.Index.
            this.col = col;
            this.row = row;
            this.parentGrid = parentGrid;
            this.sameCourseText = sameCourseText;
            this.sameFirstControlText = sameFirstControlText;
        }

        /// <summary>
        /// OnDraw override-olása
        /// </summary>
        /// <param name="graphics">graf</param>
        /// <param name="area">terület</param>
        protected override void OnDrawBackground(DevAge.Drawing.GraphicsCache graphics, System.Drawing.RectangleF area)
        {
            // Black is the no-conflict colour. Each paint starts from it and from an empty problem
            // list, so a resolved conflict disappears on the next redraw.
            this.BackColor = System.Drawing.Color.Black;

            // The cell's Tag must be a CellTooltip and the row's Tag a PersonData; both casts rely
            // on that.
            CellTooltip tooltip = (CellTooltip)this.parentGrid[row.Index, this.col].Tag;
            tooltip.Problems.Clear();

            PersonData giver1 = (PersonData)this.parentGrid.Rows[row.Index].Tag;

            // A row with no course ids is painted blue and gets no conflict check.
            if (giver1.CourseId == null)
            {
                this.BackColor = System.Drawing.Color.Blue;
                this.parentGrid[row.Index, this.col].Tag = tooltip;
                this.parentGrid[row.Index, this.col].ToolTipText = tooltip.ToString();
            }
            else
            {
                //A felállás megtalálásának részeredménye
                bool isEmit = false;

                //A sorok megtalálásával ellenőrizzük, hogy van-e másik olyan, amely a
                //Kiindulási objektummal indul ugyanabban az időben
                for (int r = 0; r < this.parentGrid.RowsCount; r++)
                {
                    //ellenőrizzük a megtalált objektum sorszámát, hogy nem ugyanazt találtuk-e,
                    //mint a kiindulási, valamint a cella van-e kitöltve
                    if ((r == row.Index) || this.parentGrid[r, col] == null || this.parentGrid[r, col].View == null || this.parentGrid[r, col].View.GetType() != typeof(PlanningView))
                    {
                        // Skips the cell itself and any row whose cell in this column is empty or
                        // has another view, such as a separator, so only occupied slots at the
                        // same start time are compared.
                        continue;
                    }

                    //Az adott sornak a tagjai
                    PersonData giver2 = (PersonData)this.parentGrid.Rows[r].Tag;
                    
                    // Rows without course ids take no part in conflicts.
                    if (giver2.CourseId == null)
                    {
                        continue;
                    }

                    // The four branches cover multi/multi, multi/single, single/multi and
                    // single/single course lists, and each compares course ids first and then
                    // first control codes at the same index. A shared course id turns the cell
                    // red, adds a same-course problem and ends the whole row scan through the
                    // break after the branch. A shared first control turns the cell gold, adds a
                    // problem and ends only the comparison with that row.
                    if ((giver2.CourseId.Length > 1) && (giver1.CourseId.Length > 1))
                    {
                        for (int i = 0; i < giver1.CourseId.Length; i++)
                        {
                            for (int k = 0; k < giver2.CourseId.Length; k++)
                            {
                                if (giver2.CourseId[k] == giver1.CourseId[i])
                                {
                                    //ha beléptünk az elágazásba, akkor felállás volt
                                    isEmit = true;

                                    this.BackColor = System.Drawing.Color.Red;

                                    tooltip.AddProblem(this.sameCourseText + ": " + this.parentGrid[r, 0].Value);

                                    //Kiléptünk, mivel nem tudunk még jobban belépni
                                    break;
                                }
                                else if (giver2.FirstControlCode[k] == giver1.FirstControlCode[i])
                                {
                                    // isEmit keeps gold from overwriting red; since red ends the
                                    // scan, gold is set only while no same-course conflict has
                                    // been found.
                                    if (!isEmit)
                                    {
                                        this.BackColor = this.colorSameFirstControl;
                                    }

                                    tooltip.AddProblem(this.sameFirstControlText + ": " + this.parentGrid[r, 0].Value);
                                }

                                // Once the cell is red or gold, the inner loops stop comparing
                                // further pairs with this row.
                                if ((this.BackColor == System.Drawing.Color.Red) || (this.BackColor == colorSameFirstControl))
                                {
                                    break;
                                }
                            }

                            if ((this.BackColor == System.Drawing.Color.Red) || (this.BackColor == colorSameFirstControl))
                            {
                                break;
                            }
                        }

                        // Red stops scanning further rows; gold lets the scan go on to find more
                        // first-control conflicts or a later same-course match.
                        if (this.BackColor == System.Drawing.Color.Red)
                        {
                            break;
                        }
                    }
                    else if ((giver2.CourseId.Length > 1) && (giver1.CourseId.Length == 1))
                    {
                        // Checks this row's single course id and first control code against each
                        // entry of the other row's lists.
                        for (int i = 0; i < giver2.CourseId.Length; i++)
                        {
                            if (giver2.CourseId[i] == giver1.CourseId[0])
                            {
                                //ha beléptünk az elágazásba, akkor felállás volt
                                isEmit = true;

                                this.BackColor = System.Drawing.Color.Red;

                                tooltip.AddProblem(this.sameCourseText + ": " + this.parentGrid[r, 0].Value);

                                //Kiléptünk, mivel nem tudunk még jobban belépni
                                break;
                            }
                            else if (giver2.FirstControlCode[i] == giver1.FirstControlCode[0])
                            {
                                if (!isEmit)
                                {
                                    this.BackColor = this.colorSameFirstControl;
                                }

                                tooltip.AddProblem(this.sameFirstControlText + ": " + this.parentGrid[r, 0].Value);
                            }

                            if ((this.BackColor == System.Drawing.Color.Red) || (this.BackColor == colorSameFirstControl))
                            {
                                break;
                            }
                        }

                        if (this.BackColor == System.Drawing.Color.Red)
                        {
                            break;
                        }
                    }
                    else if ((giver1.CourseId.Length > 1) && (giver2.CourseId.Length == 1))
                    {
                        // Mirrors the previous branch: checks the other row's single course id and
                        // first control code against each entry of this row's lists.
                        for (int i = 0; i < giver1.CourseId.Length; i++)
                        {
                            if (giver2.CourseId[0] == giver1.CourseId[i])
                            {
                                //ha beléptünk az elágazásba, akkor felállás volt
                                isEmit = true;

                                this.BackColor = System.Drawing.Color.Red;

                                tooltip.AddProblem(this.sameCourseText + ": " + this.parentGrid[r, 0].Value);

                                //Kiléptünk, mivel nem tudunk még jobban belépni
                                break;
                            }
                            else if (giver2.FirstControlCode[0] == giver1.FirstControlCode[i])
                            {
                                if (!isEmit)
                                {
                                    this.BackColor = colorSameFirstControl;
                                }
                                tooltip.AddProblem(this.sameFirstControlText + ": " + this.parentGrid[r, 0].Value);
                            }

                            if ((this.BackColor == System.Drawing.Color.Red) || (this.BackColor == colorSameFirstControl))
                            {
                                break;
                            }
                        }

                        if (this.BackColor == System.Drawing.Color.Red)
                        {
                            break;
                        }
                    }
                    else
                    {
                        //Ha [x][y] alakúak:
                        if (giver2.CourseId[0] == giver1.CourseId[0])
                        {
                            //ha beléptünk az elágazásba, akkor felállás volt
                            isEmit = true;
                            this.BackColor = System.Drawing.Color.Red;

                            tooltip.AddProblem(this.sameCourseText + ": " + this.parentGrid[r, 0].Value);

                            //Kiléptünk, mivel nem tudunk még jobban belépni
                            break;
                        }
                        else if (giver2.FirstControlCode[0] == giver1.FirstControlCode[0])
                        {
                            // For single-course rows only index 0 is compared. For example, take
                            // this row [3] with first control "101": a row [4] with "101" makes
                            // the cell gold, and a later row [3] makes it red and ends the scan,
                            // leaving both problems in the tooltip.
                            if (!isEmit)
                            {
                                this.BackColor = this.colorSameFirstControl;
                            }
                            tooltip.AddProblem(this.sameFirstControlText + ": " + this.parentGrid[r, 0].Value);
                        }
                    }
                }

                // Writing the tooltip back and refreshing ToolTipText makes hovering show the
                // problems found by this paint.
                this.parentGrid[row.Index, this.col].Tag = tooltip;
                this.parentGrid[row.Index, this.col].ToolTipText = tooltip.ToString();
            }
            
            // The base class then paints the background with the BackColor chosen above.
            base.OnDrawBackground(graphics, area);
        }
    }
}
