/*
 * Shows a Rows × Cols plate of wells in a DataGridView, with an MLxWellData in each cell, and lets
 * the user copy a stored group of wells by dragging a small handle. A plain left-button release
 * highlights in red the group named by the first selected cell's CellsInGrp string. When the
 * selection is exactly that group, it becomes the source pattern m_pattern, and Paint draws the
 * handle at the pattern's bottom-right corner into cornerBox. Pressing in cornerBox starts
 * auto-grouping: MouseMove tiles copies of the pattern toward the pointer into selectedGrps and
 * marks their borders, and MouseUp passes the copies to OnGroupsCreated keyed by grpType. Group
 * membership travels as space-separated "r<row>c<col>" tokens with zero-based grid indexes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Linq;
using FactoryProduct.FenleLinData;
using DevExpress.XtraEditors;

namespace MasterPlexPlus_UIControls
{
    public partial class CSMLxWellGrid : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// One MLxWellData per well, appended in row-major order by InitiateGrid, so cell (i, j)
        /// holds wells[i * Cols + j].
        /// </summary>
        List<MLxWellData> wells = new List<MLxWellData>();
        int CSMLxWellGrid_columns;
        int CSMLxWellGrid_rows;
        /// <summary>
        /// The grid is built from Rows and Cols in the constructor. Setting them later only changes
        /// the numbers ColumnWidthChanged uses to size the control, not the grid's actual rows or
        /// columns.
        /// </summary>
        public int Rows { get { return CSMLxWellGrid_rows; } set { CSMLxWellGrid_rows = value; } }
        public int Cols { get { return CSMLxWellGrid_columns; } set { CSMLxWellGrid_columns = value; } }
        /// <summary>
        /// Pixel width given to every column; a width change on any column overwrites it and copies
        /// it to all columns.
        /// </summary>
        int iColWidth = 61;
        /// <summary>
        /// Pixel height set on every row, the same value as RowTemplate.Height in the designer.
        /// </summary>
        int iRowHeight = 51;
        
        /// <summary>
        /// Candidate groups built while the handle is dragged. Index 0 is the tile lying on the
        /// pattern's own position and later entries are the copies. Cleared after every left-button
        /// release.
        /// </summary>
        List<List<CSMLxWellGridCell>> selectedGrps = new List<List<CSMLxWellGridCell>>();
        /// <summary>
        /// Source pattern in cell-index units, not pixels. X and Y are the leftmost column and top
        /// row; Width and Height are the counts of distinct columns and rows of the selected group.
        /// Empty means no handle is shown.
        /// </summary>
        Rectangle m_pattern = new Rectangle();
        /// <summary>
        /// Pixel rectangle, in grid coordinates, of the 8×8 handle last drawn by Paint; MouseDown
        /// and MouseMove hit-test against it.
        /// </summary>
        Rectangle cornerBox = new Rectangle();
        /// <summary>
        /// Drag direction. -1 until the pointer leaves the pattern; 0 when it left to the right
        /// (tiles laid out as a block); 1 when it left below (copies stacked down the column,
        /// wrapping into the next band of columns).
        /// </summary>
        int direction = -1;
        /// <summary>
        /// GroupType of the group that became the pattern; used as the key of the dictionary passed
        /// to OnGroupsCreated.
        /// </summary>
        int grpType = -1;

        /// <summary>
        /// True between a left press on the handle and the next left release.
        /// </summary>
        bool bAutoGrouping = false;

        /// <summary>
        /// Number of groups produced by the last downward recount; reset to -1 when a drag ends.
        /// </summary>
        int m_patternCount = -1;

        public CSMLxWellGrid(int row, int col)
        {
            // Designer setup must run first so that dataGridView1 exists before InitiateGrid fills
            // it.
            InitializeComponent();
            Rows = row;
            Cols = col;

            InitiateGrid();
            
        }

        /// <summary>
        /// Defaults to 8 rows by 12 columns.
        /// </summary>
        public CSMLxWellGrid() : this(8, 12)
        {
        }

        /// <summary>
        /// Exposes the inner grid itself, so callers can read or change its cells and selection
        /// directly.
        /// </summary>
        public System.Windows.Forms.DataGridView WellGrid
        {
            get
            {
                return dataGridView1;
            }
        }

        private void CSMLxWellGrid_Load(object sender, EventArgs e)
        {
            
            
        }


        /// <summary>
        /// Builds the columns, rows, well objects and header labels. It then sizes the control so
        /// every cell shows without scrolling, and turns on multi-selection and the width-change
        /// handler.
        /// </summary>
        private void InitiateGrid()
        {

            this.dataGridView1.Columns.Clear();

            // Every well starts with a single MLxSimpleData of WellEditType.None with an empty
            // string, and a null first argument.
            for (int i = 0; i < this.Rows * this.Cols; i++)
            {
                List<MLxSimpleData> temp = new List<MLxSimpleData>();
                temp.Add(new MLxSimpleData(WellEditType.None, ""));
                wells.Add(new MLxWellData(null, temp));
            }

            // Column headers are 1-based numbers. CSMLxWellGridColumn supplies the cell type that
            // the handlers below cast every cell to.
            for (int i = 0; i < this.Cols; i++)
            {
                CSMLxWellGridColumn column = new CSMLxWellGridColumn();
                column.HeaderCell.Value = (i + 1).ToString();

                this.dataGridView1.Columns.Add(column);
            }

            FenleLinUtils utils = new FenleLinUtils();

            int counter = 0;
            // Setting RowCount after the columns exist creates the rows that are filled below.
            this.dataGridView1.RowCount = this.Rows;

            for (int i = 0; i < this.Rows; i++)
            {
                for (int j = 0; j < this.Cols; j++)
                {
                    // counter walks wells row by row, so on an 8×12 grid row 1, column 0 gets
                    // wells[12].
                    this.dataGridView1.Rows[i].Cells[j].Value = wells[counter];
                    counter++;
                }

                // Row header text comes from DecimalToAlpha of the 1-based row number.
                this.dataGridView1.Rows[i].HeaderCell.Value = utils.DecimalToAlpha(i + 1);
            }



            foreach (DataGridViewColumn col in dataGridView1.Columns)
            {
                col.Width = iColWidth;
            }

            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                row.Height = iRowHeight;
            }

            // Fixed header width; the size calculation below adds it to the total column width.
            this.dataGridView1.RowHeadersWidth = 55;


            {
                {
                    {
                        {
                            // Sizes the control to fit exactly the cells plus headers, measured
                            // from cell 0,0 after the widths and heights above are applied. With
                            // the defaults the width is 61 × 12 + 55 = 787, plus 2; the height is
                            // 51 × 8 plus the column header height, plus 2.
                            int wdth, hgt, totalWth, totalHgth;
                            wdth = dataGridView1.Rows[0].Cells[0].Size.Width;
                            hgt = dataGridView1.Rows[0].Cells[0].Size.Height;


                            totalWth = (wdth * Cols) + dataGridView1.RowHeadersWidth;
                            totalHgth = (hgt * Rows) + dataGridView1.ColumnHeadersHeight;


                            base.Size = new Size(totalWth + 2, totalHgth + 2);


                            this.dataGridView1.ScrollBars = ScrollBars.Both;
                            this.dataGridView1.AllowUserToResizeColumns = true;

                            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

                            this.dataGridView1.MultiSelect = true;
                            // Subscribed only after the column widths are set, so the width loop
                            // above does not fire it.
                            this.dataGridView1.ColumnWidthChanged += new DataGridViewColumnEventHandler(dataGridView1_ColumnWidthChanged);
                            dataGridView1.DoubleBuffered(true);

                        }
                    }
                }
            }
        }

        // Events

        public event GroupsCreated OnGroupsCreated;

        /// <summary>
        /// Raised with the MLxWellData of the first selected cell, on a plain left-button release
        /// and from MarkAutoGroup; it is not raised when a drag ends.
        /// </summary>
        public event MouseUp OnDgViewMouseUp;

        /// <summary>
        /// Parses a group string of space-separated "r&lt;row&gt;c&lt;col&gt;" tokens and marks
        /// each named cell selected. Tokens of one character or less, such as the empty ones that
        /// doubled spaces produce, are skipped. Any parse or index failure, including a null
        /// string, is caught and logged, and the cells selected before it stay selected.
        /// </summary>
        private void SelectEntireGroup(string cells)
        {
            try
            {
                string[] cells_info = cells.Split(' ');
                foreach (string material in cells_info)
                {
                    if (material.Length > 1)
                    {
                        // For "r2c11", rows becomes "r2" and cols becomes "c11", giving row 2 and
                        // column 11 as zero-based grid indexes.
                        string rows = material.Substring(0, material.IndexOf("c"));
                        string cols = material.Substring(material.IndexOf("c"));
                        int row = int.Parse(rows.Substring(1));
                        int col = int.Parse(cols.Substring(1));

                        ((CSMLxWellGridCell)(dataGridView1.Rows[row].Cells[col])).Selected = true;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error in SelectEntireGroup " + ex.Message);
            }
        }

        /// <summary>
        /// Reacts only while the left button is held. During auto-grouping it fixes the drag
        /// direction and rebuilds the copied groups when the pointer leaves the last one; otherwise
        /// it only chooses the cursor.
        /// </summary>
        private void dataGridView1_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & System.Windows.Forms.MouseButtons.Left) != System.Windows.Forms.MouseButtons.Left) return;

            if (bAutoGrouping)
            {

                this.Cursor = Cursors.Cross;

                DataGridView.HitTestInfo hit = dataGridView1.HitTest(e.X, e.Y);
                int col = hit.ColumnIndex;
                int row = hit.RowIndex;

                // The first move out of the pattern fixes the direction. A column at or past
                // m_pattern.Right wins over a row at or past m_pattern.Bottom; staying inside,
                // above or to the left does nothing yet.
                if (direction == -1)
                {
                    if (col >= m_pattern.Right)
                    {
                        direction = 0;
                    }
                    else if (row >= m_pattern.Bottom)
                    {
                        direction = 1;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // Moving back into the pattern resets the direction, so the next move out can
                    // choose again.
                    if (col >= m_pattern.Left && col < m_pattern.Right && row >= m_pattern.Top && row < m_pattern.Bottom)
                        direction = -1;
                }

                bool recount = false;

                // HitTest gives -1 over headers or empty space, so no recount happens there.
                if (col < 0 || row < 0)
                {
                    recount = false;
                }
                else if (selectedGrps.Count > 0)
                {
                    // Recounts only when the pointer passes the column and row limits CountCells
                    // reports for the last group, so moves within it do not rebuild everything.
                    // Indexes 4 to 7 are maxCol, maxRow, minCol and minRow.
                    ArrayList cells = CountCells(selectedGrps[selectedGrps.Count-1]);
                    int col_max = (int)cells[4];
                    int row_max = (int)cells[5];
                    int col_min = (int)cells[6];
                    int row_min = (int)cells[7];



                    if (col > col_max || row > row_max || col < col_min || row < row_min)
                    {
                        recount = true;
                    }
                }
                else
                {
                    // No groups exist yet, so the first move always builds them.
                    recount = true;
                }

                if (recount)
                {
                    CountAndSelectGrps(col, row);
                    dataGridView1.Invalidate();
                }
            }
            else
            {
                try
                {
                    // Outside auto-grouping the cursor is reset, then becomes a cross over the
                    // handle or a hand over a drawn group edge.
                    this.Cursor = Cursors.Default;
                    DataGridView.HitTestInfo hit = dataGridView1.HitTest(e.X, e.Y);
                    if (hit.ColumnIndex != -1 && hit.RowIndex != -1)
                    {
                        if (!m_pattern.IsEmpty && cornerBox.Contains(e.Location))
                        {
                            this.Cursor = Cursors.Cross;
                        }
                        else
                        {
                            CSMLxWellGridCell cell = (CSMLxWellGridCell)dataGridView1.Rows[hit.RowIndex].Cells[hit.ColumnIndex];
                            // e.Location is in grid coordinates, so the edge bands are built from
                            // the cell's display rectangle, each 6 pixels deep. CellMouseClick
                            // uses the same bands to select a whole group.
                            Rectangle cellRect = dataGridView1.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false);

                            Rectangle borderN = new Rectangle(cellRect.Location, new Size(cellRect.Width, 6));
                            Rectangle borderS = new Rectangle(new Point(cellRect.X, cellRect.Y + cellRect.Height - 6), borderN.Size);
                            Rectangle borderW = new Rectangle(cellRect.Location, new Size(6, cellRect.Height));
                            Rectangle borderE = new Rectangle(new Point(cellRect.X + cellRect.Width - 6, cellRect.Y), borderW.Size);

                            if (cell.BorderTop && borderN.Contains(e.Location))
                            {
                                this.Cursor = Cursors.Hand;
                            }
                            else if (cell.BorderBottom && borderS.Contains(e.Location))
                            {
                                this.Cursor = Cursors.Hand;
                            }
                            else if (cell.BorderLeft && borderW.Contains(e.Location))
                            {
                                this.Cursor = Cursors.Hand;
                            }
                            else if (cell.BorderRight && borderE.Contains(e.Location))
                            {
                                this.Cursor = Cursors.Hand;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("Error in dgView_MouseMove " + ex.Message);
                }
            }
        }

        private void dataGridView1_MouseDown(object sender, MouseEventArgs e)
        {
            if(e.Button != System.Windows.Forms.MouseButtons.Left)
                return;

            // A left press on the handle, while a pattern exists, starts auto-grouping with the
            // direction still undecided.
            if (!m_pattern.IsEmpty && cornerBox.Contains(e.Location))
            {
                bAutoGrouping = true;
                direction = -1;
            }
        }

        /// <summary>
        /// A left release either ends a drag by reporting the copies, or handles a normal click: it
        /// reports the first selected well, recolours group borders, and sets or clears the
        /// pattern. In both cases the candidate groups are cleared at the end.
        /// </summary>
        private void dataGridView1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return;

            this.Cursor = Cursors.Default;
            bool unsetPattern = true;

            if (bAutoGrouping)
            {
                Dictionary<int, ArrayList> grps = new Dictionary<int, ArrayList>();

                ArrayList arrGrp = new ArrayList();
                ArrayList arrSelected = new ArrayList();
                // Starts at 1 because selectedGrps[0] is the tile laid on the pattern itself, so
                // only the copies are reported. Each group becomes an ArrayList of its cells.
                for (int j = 1; j < selectedGrps.Count; j++)
                {
                    arrSelected = new ArrayList();
                    foreach (CSMLxWellGridCell cell in selectedGrps[j])
                    {
                        arrSelected.Add(cell);
                    }
                    arrGrp.Add(arrSelected);
                }

                // Raised only when at least one copy exists; the dictionary then has a single
                // entry, keyed by grpType.
                if (arrGrp.Count > 0)
                {
                    grps.Add(grpType, arrGrp);
                    if (OnGroupsCreated != null)
                    {
                        OnGroupsCreated(this, grps);
                        dataGridView1.Invalidate();
                    }
                }

                // m_pattern is left set here, so the handle can still be drawn after the drag.
                bAutoGrouping = false;
                m_patternCount = -1;
            }
            else
            {
                if (this.dataGridView1.SelectedCells.Count > 0)
                {
                    // The first selected cell's value is the MLxWellData that InitiateGrid placed
                    // there.
                    MLxWellData mlxCell = (MLxWellData)this.dataGridView1.SelectedCells[0].Value;

                    if (OnDgViewMouseUp != null)
                    {
                        OnDgViewMouseUp(this, mlxCell);
                    }
                }


                bool refresh = false;

                // The previously highlighted group goes back to black borders before any new group
                // is painted red.
                if (previousGrp != null)
                {
                    string[] cells = previousGrp.Split(' ');
                    foreach (string material in cells)
                    {
                        if (material.Length > 1)
                        {
                            string rows = material.Substring(0, material.IndexOf("c"));
                            string cols = material.Substring(material.IndexOf("c"));
                            int row = int.Parse(rows.Substring(1));
                            int col = int.Parse(cols.Substring(1));

                            ((CSMLxWellGridCell)(dataGridView1.Rows[row].Cells[col])).BorderColor = Color.Black;
                        }
                    }
                    refresh = true;
                }

                // If the first selected cell belongs to a group, that whole group is highlighted
                // in red and remembered in previousGrp for the next click.
                if (dataGridView1.SelectedCells.Count > 0 && ((CSMLxWellGridCell)(dataGridView1.SelectedCells[0])).CellsInGrp != null)
                {
                    string cellsinGrpStr = ((CSMLxWellGridCell)(dataGridView1.SelectedCells[0])).CellsInGrp;
                    previousGrp = cellsinGrpStr;
                    string[] cellsinGrpArr = cellsinGrpStr.Split(' ');

                    foreach (string material in cellsinGrpArr)
                    {
                        if (material.Length > 1)
                        {
                            string rows = material.Substring(0, material.IndexOf("c"));
                            string cols = material.Substring(material.IndexOf("c"));
                            int row = int.Parse(rows.Substring(1));
                            int col = int.Parse(cols.Substring(1));

                            ((CSMLxWellGridCell)(dataGridView1.Rows[row].Cells[col])).BorderColor = Color.Red;
                        }
                    }
                    refresh = true;

                    // The pattern is kept only if the selection has as many cells as the group
                    // string has tokens and the check below passes. flag is overwritten on each
                    // pass, so it ends up describing the last cell enumerated.
                    if (dataGridView1.SelectedCells.Count == cellsinGrpArr.Length)
                    {
                        bool flag = false;
                        foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
                        {
                            if (((CSMLxWellGridCell)(cell)).CellsInGrp == null)
                            {
                                flag = false;
                            }
                            else if (((CSMLxWellGridCell)(cell)).CellsInGrp.Equals(cellsinGrpStr))
                            {
                                flag = true;
                            }
                            else
                            {
                                flag = false;
                            }
                        }

                        if (flag)
                        {
                            // Keeping the pattern lets Paint draw the handle; grpType is taken
                            // from the first selected cell.
                            unsetPattern = false;
                            grpType = ((CSMLxWellGridCell)(dataGridView1.SelectedCells[0])).GroupType;
                        }
                    }
                }
                else
                {
                    // No grouped cell is selected, so next time there is no group to un-highlight.
                    previousGrp = null;
                }

                // Clears m_pattern unless a whole group was selected, in which case it is
                // recomputed from the selection.
                UpdateOrigPattern(unsetPattern);

                // The grid is redrawn only when some border colour changed.
                if (refresh) dataGridView1.Invalidate();
            }

            ClearSelectedGrps();
        }

        /// <summary>
        /// With zero true it empties the pattern. Otherwise it reads the current selection through
        /// CountCells, taking X and Y from minCol and minRow and the size from the distinct column
        /// and row counts. Selecting rows 1–2 of columns 2–3 gives X 2, Y 1, Width 2, Height 2, so
        /// Right is 4 and Bottom is 3.
        /// </summary>
        private void UpdateOrigPattern(bool zero)
        {
            if (zero)
            {
                m_pattern = Rectangle.Empty;
                return;
            }

            ArrayList cells = CountCells(dataGridView1.SelectedCells);
            m_pattern.X = (int)cells[6];
            m_pattern.Y = (int)cells[7];
            m_pattern.Width = (int)cells[0];
            m_pattern.Height = (int)cells[1];
        }

        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Starts from the first selected cell and moves to any later cell whose column and row are
        /// both at least the kept ones. Returns (-1, -1) when nothing is selected.
        /// </summary>
        private Point FindEndPt()
        {
            int col = -1, row = -1;

            DataGridViewCell cell;

            for (int i = 0; i < dataGridView1.SelectedCells.Count; i++)
            {
                cell = dataGridView1.SelectedCells[i];
                if (i == 0)
                {
                    col = cell.ColumnIndex;
                    row = cell.RowIndex;
                }
                else if (cell.ColumnIndex >= col && cell.RowIndex >= row)
                {
                    col = cell.ColumnIndex;
                    row = cell.RowIndex;
                }
            }



            return new Point(col, row);
        }


        /// <summary>
        /// Group string last painted red, in the same "r&lt;row&gt;c&lt;col&gt;" form as
        /// CellsInGrp; null when no group is highlighted.
        /// </summary>
        string previousGrp = null;

        /// <summary>
        /// Runs the click handling of MouseUp on demand. It raises OnDgViewMouseUp, moves the red
        /// highlight to the first selected cell's group, and sets the pattern and grpType when the
        /// selection is exactly that group. Unlike MouseUp, it never clears m_pattern and never
        /// invalidates the grid, so the new borders appear on the next repaint.
        /// </summary>
        public void MarkAutoGroup()
        {
            if (dataGridView1.SelectedCells.Count > 0)
            {
                MLxWellData mlxCell = (MLxWellData)this.dataGridView1.SelectedCells[0].Value;

                if (OnDgViewMouseUp != null)
                {
                    OnDgViewMouseUp(this, mlxCell);
                }
            }

            if (previousGrp != null)
            {
                string[] cells = previousGrp.Split(' ');
                foreach (string material in cells)
                {
                    if (material.Length > 1)
                    {
                        string rows = material.Substring(0, material.IndexOf("c"));
                        string cols = material.Substring(material.IndexOf("c"));
                        int row = int.Parse(rows.Substring(1));
                        int col = int.Parse(cols.Substring(1));

                        ((CSMLxWellGridCell)(dataGridView1.Rows[row].Cells[col])).BorderColor = Color.Black;
                    }
                }
            }

            if (dataGridView1.SelectedCells.Count > 0)
            {
                if (((CSMLxWellGridCell)(dataGridView1.SelectedCells[0])).CellsInGrp != null)
                {
                    string cellsinGrp = ((CSMLxWellGridCell)(dataGridView1.SelectedCells[0])).CellsInGrp;
                    previousGrp = cellsinGrp;

                    string[] cells = cellsinGrp.Split(' ');

                    foreach (string material in cells)
                    {
                        if (material.Length > 1)
                        {
                            string rows = material.Substring(0, material.IndexOf("c"));
                            string cols = material.Substring(material.IndexOf("c"));
                            int row = int.Parse(rows.Substring(1));
                            int col = int.Parse(cols.Substring(1));

                            ((CSMLxWellGridCell)(dataGridView1.Rows[row].Cells[col])).BorderColor = Color.Red;
                        }
                    }

                    // Same cell-count test and last-cell check as in MouseUp.
                    if (dataGridView1.SelectedCells.Count == cells.Length)
                    {
                        bool flag = false;
                        foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
                        {
                            if (((CSMLxWellGridCell)(cell)).CellsInGrp == null)
                            {
                                flag = false;
                            }
                            else if (((CSMLxWellGridCell)(cell)).CellsInGrp.Equals(cellsinGrp))
                            {
                                flag = true;
                            }
                            else
                            {
                                flag = false;
                            }
                        }

                        if (flag)
                        {
                            UpdateOrigPattern(false);
                            grpType = ((CSMLxWellGridCell)(dataGridView1.SelectedCells[0])).GroupType;
                            return;
                        }
                    }
                }
                else
                {
                    previousGrp = null;
                }
            }
            else
            {
                previousGrp = null;
            }
        }

        /// <summary>
        /// Keeps only strings that contain an "r&lt;digits&gt;c&lt;digits&gt;" run and groups them
        /// by the text before the first such run. It refills WellsToSort in prefix order
        /// (SortedDictionary order), ascending by number within each prefix. Strings without the
        /// run are dropped. If a step throws before WellsToSort is cleared, the list comes back
        /// unchanged.
        /// </summary>
        private ArrayList SortWells(ArrayList WellsToSort)
        {
            try
            {

                //create dict with key: exp
                //add well to dict of above exp
                //sort by comparing # in groups

                SortedDictionary<String, ArrayList> dict_sorted = new SortedDictionary<String, ArrayList>();
                ArrayList arr_key = new ArrayList();
                Match check;
                string unGrpdPattern, key;

                foreach (String s in WellsToSort)
                {
                    check = Regex.Match(s, @"r(\d+)c(\d+)");
                    if (check.Success)
                    {
                        // The prefix is everything before the match, so "Ar0c2" has the prefix
                        // "A".
                        unGrpdPattern = s.Substring(0, s.IndexOf(check.Value));

                        key = unGrpdPattern;


                        if (!arr_key.Contains(key))
                        {
                            arr_key.Add(key);
                            dict_sorted.Add(key, new ArrayList());
                        }

                        dict_sorted[key].Add(s);
                    }
                    check = null;
                }



                ArrayList temp;
                SortedDictionary<string, ArrayList> dict_sorted_tmp = new SortedDictionary<string, System.Collections.ArrayList>();
                foreach (KeyValuePair<String, ArrayList> key_value in dict_sorted)
                {
                    temp = new ArrayList(key_value.Value.Count);
                    foreach (string str in key_value.Value)
                    {
                        temp.Add(str);
                    }

                    int max = temp.Count;
                    string temp2;

                    for (int i = 0; i < temp.Count; i++)
                    {
                        string str = temp[i].ToString();
                        check = Regex.Match(str, @"r(\d+)c(\d+)");

                        if (check.Success)
                        {
                            // Selection sort: max_idx tracks the smallest key from position i
                            // onward, and that entry is then swapped into position i.
                            int max_idx = i;
                            for (int j = i + 1; j < max; j++)
                            {
                                // The sort key joins the whole string's first two digit runs as
                                // text and parses the result, so "r1c10" gives 110 and "r2c3"
                                // gives 23. Digits in the prefix take part as well, and a key too
                                // long for Int32 throws into the catch.
                                Match check_1 = Regex.Match(temp[j].ToString(), @"\d+");
                                Match check_2 = Regex.Match(temp[max_idx].ToString(), @"\d+");
                                string check_1_row = check_1.Value.ToString() + check_1.NextMatch().Value.ToString();
                                string check_2_row = check_2.Value.ToString() + check_2.NextMatch().Value.ToString();

                                int num1 = Int32.Parse(check_1_row);
                                int num2 = Int32.Parse(check_2_row);

                                if (num1 < num2)
                                {
                                    max_idx = j;
                                }

                                check_1 = null;
                                check_2 = null;

                            }


                            temp2 = temp[i].ToString();
                            temp[i] = temp[max_idx];
                            temp[max_idx] = temp2;

                        }

                        check = null;
                    }


                    dict_sorted_tmp.Add(key_value.Key, temp);
                }

                WellsToSort.Clear();
                foreach (KeyValuePair<String, ArrayList> key_value in dict_sorted_tmp)
                {
                    foreach (String s in key_value.Value)
                    {
                        WellsToSort.Add(s);
                    }
                }


            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return WellsToSort;
        }

        /// <summary>
        /// Adapts the grid's selected-cell collection to the list overload; entries that are not a
        /// CSMLxWellGridCell become null.
        /// </summary>
        private ArrayList CountCells(DataGridViewSelectedCellCollection CSMLxSelectedCells)
        {
            List<CSMLxWellGridCell> selected = new List<CSMLxWellGridCell>();
            foreach (object o in CSMLxSelectedCells)
            {
                selected.Add(o as CSMLxWellGridCell);
            }

            return CountCells(selected);
        }

        /// <summary>
        /// Returns an ArrayList of eight ints: distinct column count, distinct row count, smallest
        /// display X, a display Y, maxCol, maxRow, minCol, minRow. maxCol and minCol are true
        /// extremes, and maxRow is the largest row among cells in the rightmost column. minRow
        /// drops only for a cell at or left of the running leftmost column, and minY only for one
        /// at or left of the running smallest X, so both can depend on list order. An empty list
        /// gives 0, 0 and six -1 values.
        /// </summary>
        private ArrayList CountCells(List<CSMLxWellGridCell> CSMLxSelectedCells)
        {
            ArrayList cells = new ArrayList();
            ArrayList cols = new ArrayList();
            ArrayList rows = new ArrayList();
            CSMLxWellGridCell well;

            int minX = -1, minY = -1, maxCol = -1, maxRow = -1, minCol = -1, minRow = -1;
            for (int i = 0; i < CSMLxSelectedCells.Count; i++)
            {
                well = CSMLxSelectedCells[i];

                // The pixel rectangle feeds only minX and minY.
                Rectangle cellRect = dataGridView1.GetCellDisplayRectangle(well.ColumnIndex, well.RowIndex, false);

                if (i == 0)
                {
                    cols.Add(well.ColumnIndex);
                    rows.Add(well.RowIndex);
                    minX = cellRect.X;
                    minY = cellRect.Y;
                    maxCol = well.ColumnIndex;
                    maxRow = well.RowIndex;
                    minCol = well.ColumnIndex;
                    minRow = well.RowIndex;
                }
                else
                {
                    if (!cols.Contains(well.ColumnIndex))
                    {
                        cols.Add(well.ColumnIndex);
                    }

                    if (!rows.Contains(well.RowIndex))
                    {
                        rows.Add(well.RowIndex);
                    }

                    if (cellRect.X < minX)
                    {
                        minX = cellRect.X;
                    }

                    if (cellRect.Y < minY && cellRect.X <= minX) minY = cellRect.Y;

                    if ((well.RowIndex < maxRow && well.ColumnIndex > maxCol) || (well.RowIndex > maxRow && well.ColumnIndex >= maxCol)) maxRow = well.RowIndex;

                    if (well.ColumnIndex > maxCol) maxCol = well.ColumnIndex;

                    if (well.ColumnIndex < minCol) minCol = well.ColumnIndex;

                    if (well.RowIndex < minRow && well.ColumnIndex <= minCol) minRow = well.RowIndex;

                }
            }
            cells = new ArrayList() { cols.Count, rows.Count, minX, minY, maxCol, maxRow, minCol, minRow };

            return cells;
        }

        /// <summary>
        /// Converts a 1-based column x and row y to a 1-based column-major index; with 8 rows,
        /// column 2, row 3 gives 8 × 1 + 3 = 11.
        /// </summary>
        int CompToIdByCol(int x, int y)
        {
            return ((dataGridView1.RowCount * (x - 1)) + y);
        }

        /// <summary>
        /// Pseudo-unselects every candidate cell and forgets the groups. Called before each recount
        /// and at the end of every left release.
        /// </summary>
        void ClearSelectedGrps()
        {
            foreach (List<CSMLxWellGridCell> list in this.selectedGrps)
            {
                foreach (CSMLxWellGridCell cell in list)
                {
                    cell.PseudoUnselect();
                }
            }

            this.selectedGrps.Clear();
        }

        /// <summary>
        /// Rebuilds selectedGrps for a pointer at zero-based col and row by tiling copies of
        /// m_pattern in the current direction, then marks their borders. Pattern and pointer
        /// positions are shifted to 1-based here. With direction -1 neither branch runs, so only
        /// the clearing takes effect.
        /// </summary>
        void CountAndSelectGrps(int col, int row)
        {
            {
                this.ClearSelectedGrps();

                List<CSMLxWellGridCell> selectedCells = null;

                //compute patterns
                int patternX = m_pattern.Left + 1;
                int patternY = m_pattern.Top + 1;
                ++col;
                ++row;
                int patWidth = m_pattern.Width;
                int patHeight = m_pattern.Height;

                if (direction == 1)
                {
                    // Downward copies continue down the column and wrap into the next band of
                    // patWidth columns. The pointer's column is reduced to a band number, so
                    // toHere and origin are positions in that banded column-major order. Example:
                    // 8 rows, a pattern 1 wide and 2 high at column 0, rows 0–1, and the pointer
                    // at row 4 of column 0 give toHere 5 and origin 1.
                    int toHere = CompToIdByCol((int)((col - patternX) / (patWidth) + patternX), row);
                    int origin = CompToIdByCol(patternX, patternY);
                    int dist = 0;

                    // dist is the cell count from origin to the pointer, rounded up to whole
                    // pattern heights; in the example 5 cells become 6, so m_patternCount is 3.
                    if ((toHere - origin + 1) % patHeight != 0)
                    {
                        dist = (((toHere - origin + 1) / patHeight) + 1) * patHeight;
                    }
                    else
                    {
                        dist = toHere - origin + 1;
                    }

                    m_patternCount = (dist / patHeight);

                    int idRow = dataGridView1.RowCount;

                    selectedCells = new List<CSMLxWellGridCell>();

                    for (int i = 0; i < dist; i++)
                    {
                        // A new group starts every patHeight steps.
                        if (i % patHeight == 0 && selectedCells.Count > 0)
                        {
                            this.selectedGrps.Add(selectedCells);
                            selectedCells = new List<CSMLxWellGridCell>();
                        }

                        for (int j = 0; j < patWidth; j++)
                        {
                            int row_tmp, col_tmp;
                            // Maps step i to a grid cell. A patternY + i past the last row wraps
                            // to row 1 of the next band, patWidth columns to the right. An exact
                            // multiple of RowCount is the last row of the earlier band: with 8
                            // rows, 8 gives row 8 in the same band and 9 gives row 1 one band
                            // over.
                            if ((patternY + i) % idRow == 0)
                            {
                                row_tmp = idRow;
                                col_tmp = ((patternY + i - 1) / idRow) * patWidth + patternX + j;
                            }
                            else
                            {
                                row_tmp = (patternY + i) % idRow;
                                col_tmp = ((patternY + i) / idRow) * patWidth + patternX + j;

                            }

                            // Cells past the grid's right or bottom edge are skipped, so groups at
                            // the edge can come out short.
                            if (row_tmp <= this.dataGridView1.Rows.Count && col_tmp <= this.dataGridView1.Columns.Count)
                            {
                                selectedCells.Add((CSMLxWellGridCell)dataGridView1.Rows[row_tmp - 1].Cells[col_tmp - 1]);
                            }
                        }
                        // When the walk ends, the last group, possibly partial, is stored.
                        if (i + 1 == dist && selectedCells.Count > 0)
                        {
                            this.selectedGrps.Add(selectedCells);
                        }
                    }
                }
                else if (direction == 0)
                {
                    // Rightward tiling lays a block of whole pattern-sized tiles from the
                    // pattern's top-left corner to the pointer, rounding each count up. A pattern
                    // 2 wide and 1 high at column 0, row 0, with the pointer at column 4, row 0,
                    // spans 5 columns: 3 tiles across and 1 down, covering columns 0–1, 2–3 and
                    // 4–5.
                    int GrpsPerCol = 0, GrpsPerRow = 0, GrpsInThis = 0;

                    if ((col - patternX + 1) % patWidth != 0)
                    {
                        GrpsPerCol = (col - patternX + 1) / patWidth + 1;
                    }
                    else
                    {
                        GrpsPerCol = (col - patternX + 1) / patWidth;
                    }

                    if ((row - patternY + 1) % patHeight != 0)
                    {
                        GrpsPerRow = (row - patternY + 1) / patHeight + 1;
                    }
                    else
                    {
                        GrpsPerRow = (row - patternY + 1) / patHeight;
                    }

                    m_patternCount = (GrpsInThis / (patWidth * patHeight));

                    // Tiles are added one column of tiles at a time, and the first tile is the
                    // pattern itself. Cells outside the grid are left out.
                    for (int i = 0; i < GrpsPerCol; i++)
                    {
                        for (int j = 0; j < GrpsPerRow; j++)
                        {
                            selectedCells = new List<CSMLxWellGridCell>();
                            this.selectedGrps.Add(selectedCells);
                            int startCol = m_pattern.Left + i * patWidth;
                            int startRow = m_pattern.Top + j * patHeight;
                            for (int q = 0; q < patWidth; q++)
                            {
                                for (int p = 0; p < patHeight; p++)
                                {
                                    if (startCol + q < this.dataGridView1.ColumnCount && startRow + p < this.dataGridView1.RowCount)
                                    {
                                        selectedCells.Add(this.dataGridView1[startCol + q, startRow + p] as CSMLxWellGridCell);
                                    }
                                }
                            }
                        }
                    }
                }

                this.UpdateCellAutoGrpBorders();
            }
        }

        /// <summary>
        /// For each candidate group, pseudo-selects its cells and sets the border flags that
        /// outline it; this method only ever sets those flags to true.
        /// </summary>
        void UpdateCellAutoGrpBorders()
        {
            int pattWidth = m_pattern.Width;
            int pattHeight = m_pattern.Height;

            ArrayList vals;
            int total, rowCount, maxRow, maxCol, minRow, minCol;

            CSMLxWellGridCell cell;

            foreach (List<CSMLxWellGridCell> list in this.selectedGrps)
            {
                vals = this.CountCells(list);

                total = (int)vals[0];
                rowCount = (int)vals[1];
                maxCol = (int)vals[4];
                maxRow = (int)vals[5];
                minCol = (int)vals[6];
                minRow = (int)vals[7];

                foreach (CSMLxWellGridCell cell2 in list)
                {
                    cell = dataGridView1.Rows[cell2.RowIndex].Cells[cell2.ColumnIndex] as CSMLxWellGridCell;

                    cell.PseudoSelect();

                    // minRow greater than maxRow means a downward group that wrapped: it starts
                    // low in one band and ends near the top of the next. The outline covers the
                    // tail of the first band (top edge at minRow, left and right edges from minRow
                    // down). It also covers the head of the next band (bottom edge at maxRow, left
                    // edge on its first column from row 0 to maxRow).
                    if (minRow > maxRow)
                    {
                        if (cell.RowIndex == minRow && cell.ColumnIndex >= minCol && cell.ColumnIndex <= minCol + pattWidth - 1)
                            cell.BorderTop = true;

                        if (cell.RowIndex == maxRow && cell.ColumnIndex >= minCol + pattWidth && cell.ColumnIndex <= maxCol)
                            cell.BorderBottom = true;


                        if (cell.ColumnIndex == minCol && cell.RowIndex >= minRow) cell.BorderLeft = true;

                        if (cell.ColumnIndex == minCol + pattWidth && cell.RowIndex >= 0 && cell.RowIndex <= maxRow) cell.BorderLeft = true;

                        if (cell.ColumnIndex == minCol + (pattWidth - 1) &&
                            cell.RowIndex >= minRow)
                            cell.BorderRight = true;

                        // The head's right edge is added only when the group's distinct column
                        // count is a whole multiple of the pattern width.
                        if (m_pattern.Width <= total && total % m_pattern.Width == 0 &&
                            cell.ColumnIndex == maxCol && cell.RowIndex <= maxRow && cell.RowIndex >= 0)
                            cell.BorderRight = true;
                    }
                    else
                    {
                        // An unwrapped group is outlined by its bounding box. The bottom edge is
                        // drawn for rightward tiles or when the group has the full pattern height.
                        // The right edge is drawn only when the column count is at least, and a
                        // whole multiple of, the pattern width.
                        if (cell.RowIndex == minRow && cell.ColumnIndex <= maxCol && cell.ColumnIndex >= minCol)
                            cell.BorderTop = true;

                        if (direction == 0 || rowCount == pattHeight)
                        {
                            if (cell.RowIndex == maxRow && cell.ColumnIndex <= maxCol && cell.ColumnIndex >= minCol)
                                cell.BorderBottom = true;
                        }

                        if (cell.ColumnIndex == minCol && cell.RowIndex >= minRow && cell.RowIndex <= maxRow)
                            cell.BorderLeft = true;

                        if (m_pattern.Width <= total && total % m_pattern.Width == 0 &&
                            cell.ColumnIndex == maxCol && cell.RowIndex >= minRow && cell.RowIndex <= maxRow)
                            cell.BorderRight = true;
                    }
                }
            }
        }

        /// <summary>
        /// Draws the drag handle as an 8-pixel black square inside the bottom-right corner of the
        /// pattern's last cell and stores it in cornerBox. It is drawn only while some cell is
        /// selected and that corner lies inside the grid; with nothing selected, the pattern is
        /// cleared instead. While the corner is scrolled out of view, cornerBox keeps its old
        /// rectangle.
        /// </summary>
        private void dataGridView1_Paint(object sender, PaintEventArgs e)
        {
            if (!m_pattern.IsEmpty)
            {
                if (dataGridView1.SelectedCells.Count > 0)
                {
                    //fill cornerBox
                    Rectangle endCell = dataGridView1.GetCellDisplayRectangle((int)(m_pattern.Right - 1), (int)(m_pattern.Bottom - 1), false);
                    if (endCell.Right > 0 && endCell.Right < dataGridView1.Right && endCell.Bottom > 0 && endCell.Bottom < dataGridView1.Bottom)
                    {
                        cornerBox = new Rectangle(endCell.Right - 8, endCell.Bottom - 8, 8, 8);
                        e.Graphics.FillRectangle(new SolidBrush(Color.Black), cornerBox);
                    }
                }
                else
                {
                    UpdateOrigPattern(true);
                }
            }
        }

        /// <summary>
        /// A click within 6 pixels of a drawn group edge selects every cell of that group, using
        /// the same bands that MouseMove shows as a hand cursor.
        /// </summary>
        private void dataGridView1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {

                if (e.Button != System.Windows.Forms.MouseButtons.Left) return;

                if (e.ColumnIndex == -1 || e.RowIndex == -1) return;

                try
                {
                    CSMLxWellGridCell cell = (CSMLxWellGridCell)dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex];

                    // Here e.Location is relative to the cell, so the bands are built from a
                    // rectangle at 0,0 with the cell's size. A flagged edge whose cell has a null
                    // CellsInGrp ends in SelectEntireGroup's own catch.
                    Rectangle cellRect = new Rectangle(new Point(0, 0), cell.Size);

                    Rectangle borderN = new Rectangle(cellRect.Location, new Size(cellRect.Width, 6));
                    Rectangle borderS = new Rectangle(new Point(cellRect.X, cellRect.Y + cellRect.Height - 6), borderN.Size);
                    Rectangle borderW = new Rectangle(cellRect.Location, new Size(6, cellRect.Height));
                    Rectangle borderE = new Rectangle(new Point(cellRect.X + cellRect.Width - 6, cellRect.Y), borderW.Size);

                    if (cell.BorderTop && borderN.Contains(e.Location)) SelectEntireGroup(cell.CellsInGrp);
                    else if (cell.BorderBottom && borderS.Contains(e.Location)) SelectEntireGroup(cell.CellsInGrp);
                    else if (cell.BorderLeft && borderW.Contains(e.Location)) SelectEntireGroup(cell.CellsInGrp);
                    else if (cell.BorderRight && borderE.Contains(e.Location)) SelectEntireGroup(cell.CellsInGrp);
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("Error in dgView_CellMouseClick " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Set while ColumnWidthChanged copies a width to all columns, so the width changes it
        /// makes do not re-enter it.
        /// </summary>
        bool bSuppress = false;
        /// <summary>
        /// Resizing any column gives every column that width, then resizes the control to fit using
        /// the same sum as InitiateGrid. An open editor is first sent
        /// PrepareEditingControlForEdit(false); the cast requires it to be a
        /// CSMLxWellGridCellControl.
        /// </summary>
        private void dataGridView1_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (bSuppress) return;

            if (dataGridView1.EditingControl != null)
                ((CSMLxWellGridCellControl)dataGridView1.EditingControl).PrepareEditingControlForEdit(false);

            int ColWidth = e.Column.Width;

            iColWidth = ColWidth;

            bSuppress = true;

            for (int intCol = 0; intCol < dataGridView1.Columns.Count; ++intCol)
            {
                this.dataGridView1.Columns[intCol].Width = iColWidth;
            }


            bSuppress = false;
            // Example: widening one column to 70 on the 8×12 grid makes the control 70 × 12 + 55 +
            // 2 = 897 pixels wide.
            int wdth, hgt, totalWth, totalHgth;
            wdth = dataGridView1.Rows[0].Cells[0].Size.Width;
            hgt = dataGridView1.Rows[0].Cells[0].Size.Height;


            totalWth = (wdth * Cols) + dataGridView1.RowHeadersWidth;
            totalHgth = (hgt * Rows) + dataGridView1.ColumnHeadersHeight;


            base.Size = new Size(totalWth + 2, totalHgth + 2);
        }

        private void dataGridView1_ColumnDividerDoubleClick(object sender, DataGridViewColumnDividerDoubleClickEventArgs e)
        {
            // Marking the event handled stops DataGridView's default fit-to-content resize on a
            // divider double-click, so widths change only by dragging.
            e.Handled = true;
        }
    }

}
