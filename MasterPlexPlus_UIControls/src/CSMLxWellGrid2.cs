/*
 * A WinForms/DevExpress user control that shows a plate of wells as a DataGridView, one cell per
 * well. It lets the user mark selected wells as a group and can repeat a rectangular group across
 * the plate by dragging. A group is a list of well IDs; every cell in the group holds the same
 * list object, along with a group type and a back colour. Well IDs are converted to and from grid
 * positions through FenleLinUtils. After a mouse-up, if the selection is exactly one rectangular
 * group, a small black box is drawn at one of its corners and the group's size is stored in
 * mPatternDimensionX/Y. Pressing that box starts auto-grouping: mouse moves choose a mode and
 * build the copies, Paint outlines them, and mouse-up passes their well ID lists to
 * OnGroupsCreatedN.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_UIControls
{
    public class CSMLxWellGrid2 : XtraUserControl
    {
        /// <summary>
        /// Invalid until the drag leaves the source pattern. ColumnSelect places copies further
        /// down, wrapping into the next block of columns. RowSelect tiles copies in a rectangle to
        /// the right of and below the source.
        /// </summary>
        private enum AutoGroupSelectMode { Invalid, ColumnSelect, RowSelect };


        private int CSMLxWellGrid_columns;
        private int CSMLxWellGrid_rows;
        private FactoryProduct.FenleLinData.FenleLinUtils mUtil;
        /// <summary>
        /// Width (X) and height (Y) of the source pattern in cells. They are set only by
        /// isSelectedRectangular and read by the drag code.
        /// </summary>
        private int mPatternDimensionX;
        private int mPatternDimensionY;
        /// <summary>
        /// Zero-based column (X) and row (Y) of the top-left cell of the source pattern, set when a
        /// drag starts on the corner box.
        /// </summary>
        private Point mStartPatternIndex;
        /// <summary>
        /// True while the pointer is inside the source pattern. While it is true, the next exit
        /// picks the selection mode.
        /// </summary>
        private bool mbMouseStartDrag = false;
        /// <summary>
        /// Pixel outlines of the repeated patterns that Paint draws in red.
        /// </summary>
        private List<Rectangle> mAutoGroupSelectionRectangles = new List<Rectangle>();
        /// <summary>
        /// One list of well IDs per repeated pattern; this is what OnGroupsCreatedN receives.
        /// </summary>
        private List<List<int>> mAutoGroupWellIDs = new List<List<int>>();
        private int mPatternCount;
        /// <summary>
        /// -1 never equals a real count, so resetting to -1 makes the next mouse move rebuild the
        /// copies.
        /// </summary>
        private int mPrevPatternCount = -1;
        /// <summary>
        /// Pixel rectangle from the source pattern's top-left cell to the hovered cell, drawn
        /// during the drag.
        /// </summary>
        private Rectangle mMouseSelectionMarquee;
        private AutoGroupSelectMode mAutoGroupMode = AutoGroupSelectMode.Invalid;
        private List<List<int>> mWellIDGlobalList;
        private Dictionary<int, List<int>> mWellTypeSingleGroupList;

        /// <summary>
        /// One MLxWellData per cell, in row-major order, used as the cell values by InitiateGrid.
        /// </summary>
        List<MLxWellData> wells = new List<MLxWellData>();

        //Added code for autogrouping

        bool mDrawAutoGroupCornerBox = false;

        /// <summary>
        /// The rectanagle that is drawn on the selection
        /// </summary>
        Rectangle mAutoGroupCornerBox = new Rectangle();
        /// <summary>
        /// True from a mouse-down on the corner box until the next left mouse-up.
        /// </summary>
        private bool mbAutoGrouping;

        private System.ComponentModel.IContainer components = null;
        private DataGridView dataGridView1;

        public CSMLxWellGrid2() : this(8, 12)
        {
        }

        /// <summary>
        /// The row and column fields must be set before InitiateGrid, because it reads them through
        /// Rows and Cols. mUtil is created afterwards, which is why InitiateGrid makes its own
        /// FenleLinUtils.
        /// </summary>
        public CSMLxWellGrid2(int row, int col)
        {
            InitializeComponent();

            CSMLxWellGrid_rows = row;
            CSMLxWellGrid_columns = col;
            InitiateGrid();
            mUtil = new FenleLinUtils(row, col); 
        }

        public event GroupsCreatedN OnGroupsCreatedN;
        public event MouseUp OnDgViewMouseUp;

        private void CSMLxWellGrid_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Fills the wells list and assigns its items to the cells in row-major order, so cell (r,
        /// c) gets wells[r * Cols + c]. It then fixes the cell sizes and sizes the control to fit
        /// the grid exactly.
        /// </summary>
        private void InitiateGrid()
        {
            dataGridView1.Columns.Clear();

            for (int i = 0; i < Rows * Cols; i++)
            {
                List<MLxSimpleData> mWellDataLst = new List<MLxSimpleData>();
                mWellDataLst.Add(new MLxSimpleData(  WellEditType.None, ""));
                wells.Add(new MLxWellData(null, mWellDataLst));
            }

            for (int i = 0; i < Cols; i++)
            {
                CSMLxWellGridColumn2 col = new CSMLxWellGridColumn2();
                col.HeaderCell.Value = (i + 1).ToString();
                dataGridView1.Columns.Add(col);
            }

            int m = 0;
            dataGridView1.RowCount = Rows;
            FenleLinUtils fenleLinUtils = new FenleLinUtils();
            for (int r = 0; r < Rows; r++)
            {
                for (int c = 0; c < Cols; c++)
                {
                    dataGridView1.Rows[r].Cells[c].Value = wells[m];
                    m++;
                }
                // Row headers come from DecimalToAlpha on the 1-based row number; column headers
                // are plain 1-based numbers.
                dataGridView1.Rows[r].HeaderCell.Value = fenleLinUtils.DecimalToAlpha(r + 1);
            }
            foreach (DataGridViewColumn c in dataGridView1.Columns)
            {
                c.Width = 61;
            }
            foreach (DataGridViewRow r in dataGridView1.Rows)
            {
                r.Height = 51;
            }
            dataGridView1.RowHeadersWidth = 55;

            int cellWidth = dataGridView1.Rows[0].Cells[0].Size.Width;
            int cellHeight = dataGridView1.Rows[0].Cells[0].Size.Height;
            // With the default 12 columns, 61-pixel columns and a 55-pixel header, the width is 12
            // * 61 + 55 = 787. The control adds 2 pixels, giving 789.
            int gridWidth = (cellWidth * Cols) + dataGridView1.RowHeadersWidth;
            int gridHeight = (cellHeight * Rows) + dataGridView1.ColumnHeadersHeight;

            this.Size = new System.Drawing.Size(gridWidth + 2, gridHeight + 2);
        }

        /// <summary>
        /// True if any selected cell already belongs to a group.
        /// </summary>
        public bool IsSelectionMarked()
        {
            foreach (CSMLxWellGridCell2 c in dataGridView1.SelectedCells)
            {
                if (c.CellsInGrp != null && c.CellsInGrp.Count > 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True only when every selected cell holds the same group list and the selection count
        /// equals that list's length. An empty selection returns true.
        /// </summary>
        public bool AllOfGroupSelected()
        {
            List<int> lsChk = null;
            foreach (CSMLxWellGridCell2 c in dataGridView1.SelectedCells)
            {
                if (c.CellsInGrp == null)
                    return false;

                if (lsChk == null)
                {
                    lsChk = c.CellsInGrp;
                    if (dataGridView1.SelectedCells.Count != lsChk.Count)
                        return false;
                }

                // This compares list references, not contents. It works because the grouping
                // methods give every member cell the same list instance.
                if (lsChk != c.CellsInGrp)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// mUtil splits the ID into 1-based components. The first one is used as the column index
        /// and the second as the row index of the DataGridView indexer.
        /// </summary>
        public DataGridViewCell getCellFromWellID(int wellID)
        {
            int xIdx = 0;
            int yIdx = 0;
            mUtil.IDToComponents(wellID, ref xIdx, ref yIdx);

            //Because of indexing from 0
            return dataGridView1[xIdx - 1, yIdx - 1];
        }

        /// <summary>
        /// Applies a known group to the grid. All IDs are checked before any cell changes, so an
        /// exception leaves no partial marking. Empty or null input does nothing.
        /// </summary>
        public void DoGroupingFromID(Color wellColor, int welltype, List<int> groupWells)
        {
            if (groupWells == null)
                return;
            if (groupWells.Count == 0)
                return;

            FenleLinUtils util = new FenleLinUtils(CSMLxWellGrid_rows,CSMLxWellGrid_columns);
            foreach (int wellID in groupWells)
            {
                CSMLxWellGridCell2 c = getCellFromWellID(wellID) as CSMLxWellGridCell2;
                if (c.CellsInGrp != null)
                {
                    throw new Exception("Tried to mark wells that are already marked!");
                }
            }

            foreach (int wellID in groupWells)
            {
                CSMLxWellGridCell2 c = getCellFromWellID(wellID) as CSMLxWellGridCell2;
                // Each member cell keeps a reference to the caller's list, so AllOfGroupSelected
                // can recognise the whole group.
                c.CellsInGrp = groupWells;
                c.GroupType = welltype;
                c.Style.BackColor = wellColor;
            }
        }

        /// <summary>
        /// Groups the current mouse selection. It throws if nothing is selected or any selected
        /// cell is already grouped; those checks happen before any cell is changed.
        /// </summary>
        public List<int> DoGrouping(Color wellColor, int welltype)
        {
            //consider wells only selected by the mouse
            if (dataGridView1.SelectedCells.Count == 0)
            {
                throw new Exception("Invalid Cell Selection!");
            }


            FenleLinUtils util = new FenleLinUtils(CSMLxWellGrid_rows,CSMLxWellGrid_columns);

            //make markings
            List<int> ar = new List<int>();

            foreach (CSMLxWellGridCell2 c in dataGridView1.SelectedCells)
            {
                if (c.CellsInGrp != null)
                {
                    throw new Exception("Tried to mark wells that are already marked!");
                }
            }

            foreach (DataGridViewCell c in dataGridView1.SelectedCells)
            {
                // IDs are built from 1-based row and column indices.
                ar.Add(util.ComponentsToID(c.RowIndex + 1, c.ColumnIndex + 1));
                CSMLxWellGridCell2 cell = c as CSMLxWellGridCell2;
                // Every cell gets the same list while it is still being filled, so all members end
                // up sharing the complete ID list that is returned.
                cell.CellsInGrp = ar;
                cell.GroupType = welltype;

                cell.Style.BackColor = wellColor;
            }
            return ar;
        }

        /// <summary>
        /// The back colour and the group list are reset. The loop stops at the first selected cell
        /// that has no group, so the cells after it keep their colour.
        /// </summary>
        public void UnGroupWells()
        {

            FenleLinUtils util = new FenleLinUtils(CSMLxWellGrid_rows,CSMLxWellGrid_columns);
            foreach (DataGridViewCell c in dataGridView1.SelectedCells)
            {
                CSMLxWellGridCell2 gcell = c as CSMLxWellGridCell2;
                List<int> ar = gcell.CellsInGrp;
                if (ar == null)
                {
                    return;
                }
                gcell.Style.BackColor = this.WellGrid.DefaultCellStyle.BackColor;
                gcell.CellsInGrp = null;
            }
        }
        
        // Properties 

        public int Rows
        {
            // Setting Rows or Cols changes only the field; the grid and mUtil are not rebuilt.
            get { return CSMLxWellGrid_rows; }
            set { CSMLxWellGrid_rows = value; }
        }

        public int Cols
        {
            get { return CSMLxWellGrid_columns; }
            set { CSMLxWellGrid_columns = value; }
        }

        public DataGridView WellGrid
        {
            get { return dataGridView1; }
        }

        /// <summary>
        /// During auto-grouping, moves choose the mode, update the marquee, and rebuild the copies
        /// when their count changes. Otherwise, moves only switch the cursor when it is near a
        /// flagged cell border. The corner box check at the end overrides either cursor.
        /// </summary>
        private void dataGridView1_MouseMove(object sender, MouseEventArgs e)
        {

            DataGridView.HitTestInfo hti = dataGridView1.HitTest(e.X, e.Y);
            // Row and column headers return -1 and are ignored.
            if (hti.ColumnIndex == -1 || hti.RowIndex == -1)
                return;

            // Every pixel calculation below uses the size of cell (0, 0) and the header offsets,
            // so it assumes uniform cells and an unscrolled grid.
            int cellWidth = dataGridView1.Rows[0].Cells[0].Size.Width;
            int cellHeight = dataGridView1.Rows[0].Cells[0].Size.Height;

            int xOffset = dataGridView1.RowHeadersWidth;
            int yOffset = dataGridView1.ColumnHeadersHeight;

            if (mbAutoGrouping)
            {
                this.Cursor = Cursors.Cross;

                // The hovered cell lies inside the source pattern, which allows the mode to be
                // chosen again on the next exit.
                if (hti.ColumnIndex >= mStartPatternIndex.X - 1 && hti.ColumnIndex <= mStartPatternIndex.X + mPatternDimensionX - 1 &&
                     hti.RowIndex >= mStartPatternIndex.Y - 1 && hti.RowIndex <= mStartPatternIndex.Y + mPatternDimensionY - 1)
                {
                    mbMouseStartDrag = true;
                }

                if (mbMouseStartDrag)
                {
                    // The row test comes first, so leaving diagonally past the bottom-right corner
                    // chooses ColumnSelect.
                    if (hti.RowIndex > mStartPatternIndex.Y + mPatternDimensionY - 1)
                    {
                        mAutoGroupMode = AutoGroupSelectMode.ColumnSelect;
                        mbMouseStartDrag = false;
                        mPrevPatternCount = -1;
                    }
                    else if (hti.ColumnIndex > mStartPatternIndex.X + mPatternDimensionX - 1)
                    {
                        mbMouseStartDrag = false;
                        mAutoGroupMode = AutoGroupSelectMode.RowSelect;
                        mPrevPatternCount = -1;
                    }
                }

                Rectangle prevMouseMarquee = mMouseSelectionMarquee;
                // Width and height count cells from the pattern's top-left cell through the
                // hovered cell inclusive.
                mMouseSelectionMarquee = new Rectangle(mStartPatternIndex.X * cellWidth + xOffset, mStartPatternIndex.Y * cellHeight + yOffset,
                    cellWidth * (hti.ColumnIndex - mStartPatternIndex.X + 1), cellHeight * (hti.RowIndex - mStartPatternIndex.Y + 1));

                if (prevMouseMarquee != mMouseSelectionMarquee)
                    dataGridView1.Invalidate();

                switch (mAutoGroupMode)
                {
                    case AutoGroupSelectMode.ColumnSelect:
                        // Positions are flattened column-major. For example, with 8 rows, start
                        // (0,0), a 1x2 pattern and the pointer at column 0, row 5: startIndex = 0,
                        // currpos = 5, total = 5, so the count is 5 / 2 = 2.
                        int startIndex = mStartPatternIndex.X * CSMLxWellGrid_rows + mStartPatternIndex.Y;
                        int currpos = ((hti.ColumnIndex - mStartPatternIndex.X) / mPatternDimensionX + mStartPatternIndex.X) 
                            * CSMLxWellGrid_rows + hti.RowIndex;
                        int total = currpos - startIndex;

                        mPatternCount = total / mPatternDimensionY;

                        if (mPatternCount == mPrevPatternCount)
                            break;

                        mPrevPatternCount = mPatternCount;

                        mAutoGroupSelectionRectangles.Clear();
                        mAutoGroupWellIDs.Clear();
                        for (int p = 0; p < mPatternCount; p++)
                        {
                            // Copy p starts (p + 1) pattern heights below the source and wraps
                            // into the next block of columns. In the example above, copy 0 is at
                            // rows 2-3 and copy 1 at rows 4-5. Copy 3 gives (0 + 8) / 8 = 1, so it
                            // is at column 1, row 0.
                            int pcol = (mStartPatternIndex.Y + (p + 1) * mPatternDimensionY) / CSMLxWellGrid_rows * mPatternDimensionX + mStartPatternIndex.X;
                            int prow = (mStartPatternIndex.Y + (p + 1) * mPatternDimensionY) % CSMLxWellGrid_rows;

                            Rectangle rect = new Rectangle(
                                pcol * cellWidth + xOffset,
                                prow * cellHeight + yOffset,
                                cellWidth * mPatternDimensionX,
                                cellHeight * mPatternDimensionY);

                            mAutoGroupSelectionRectangles.Add(rect);

                            // A copy that runs past the last row gets a second outline for the
                            // overflow, at the top of the next column block. For example, with 8
                            // rows, a 3-row pattern and prow 6, the outline's height is 3 - (8 -
                            // 6) = 1 cell.
                            if (rect.Bottom > CSMLxWellGrid_rows * cellHeight + yOffset)
                            {
                                Rectangle rect1 = new Rectangle(
                                (pcol + mPatternDimensionX) * cellWidth + xOffset,
                                yOffset,
                                cellWidth * mPatternDimensionX,
                                cellHeight * mPatternDimensionY - (CSMLxWellGrid_rows - prow) * cellHeight);

                                mAutoGroupSelectionRectangles.Add(rect1);
                            }
                            //Get all wells
                            List<int> ar = new List<int>();
                            for (int i = 0; i < mPatternDimensionX; i++)
                            {
                                for (int j = 0; j < mPatternDimensionY; j++)
                                {
                                    // IDs are built from 1-based components, walking down each
                                    // column of the copy.
                                    ar.Add(mUtil.ComponentsToID(pcol + i + 1, prow + j + 1));
                                }
                            }
                            mAutoGroupWellIDs.Add(ar);
                        }
                        dataGridView1.Invalidate();
                        break;

                    case AutoGroupSelectMode.RowSelect:

                        // Each span is rounded up to whole patterns. For example, with start
                        // (0,0), a 2x1 pattern and the pointer at column 3, row 0: totalCol = (3 +
                        // 2) / 2 * 2 = 4 and totalRow = 1, so the count is 4 * 1 / 2 = 2.
                        int totalCol = ((hti.ColumnIndex - mStartPatternIndex.X + mPatternDimensionX) / mPatternDimensionX) * mPatternDimensionX;
                        int totalRow = ((hti.RowIndex - mStartPatternIndex.Y + mPatternDimensionY) / mPatternDimensionY) * mPatternDimensionY;

                        mPatternCount = totalCol * totalRow / (mPatternDimensionY * mPatternDimensionX);

                        if (mPatternCount == mPrevPatternCount)
                            break;

                        mPrevPatternCount = mPatternCount;

                        mAutoGroupSelectionRectangles.Clear();
                        mAutoGroupWellIDs.Clear();

                        // pc = 0 and pr = 0 is the source pattern itself, so RowSelect's output
                        // includes it. In the example above, the tiles are columns 0-1 and 2-3 of
                        // row 0.
                        for (int pc = 0; pc < totalCol / mPatternDimensionX; pc++)
                        {
                            for (int pr = 0; pr < totalRow / mPatternDimensionY; pr++)
                            {
                                int aCol = pc * mPatternDimensionX + mStartPatternIndex.X;
                                int aRow = pr * mPatternDimensionY + mStartPatternIndex.Y;

                                Rectangle rect = new Rectangle(
                                    aCol * cellWidth + xOffset,
                                    aRow * cellHeight + yOffset,
                                    cellWidth * mPatternDimensionX,
                                    cellHeight * mPatternDimensionY);

                                mAutoGroupSelectionRectangles.Add(rect);
                                //Get all wells
                                List<int> ar = new List<int>();
                                for (int i = 0; i < mPatternDimensionX; i++)
                                {
                                    for (int j = 0; j < mPatternDimensionY; j++)
                                    {
                                        ar.Add(mUtil.ComponentsToID(aCol + i + 1, aRow + j + 1));
                                    }
                                }
                                mAutoGroupWellIDs.Add(ar);
                            }
                        }
                        dataGridView1.Invalidate();

                        break;
                }

            }
            else
            {
                try
                {
                    // The cast or the cell lookup can throw; the catch block writes the error to
                    // the console.
                    CSMLxWellGridCell2 cell = (CSMLxWellGridCell2)dataGridView1.Rows[hti.RowIndex].Cells[hti.ColumnIndex];

                    // Gets the bounding rectangle for the current cell.
                    Rectangle cellRect = dataGridView1.GetCellDisplayRectangle(
                        cell.ColumnIndex, cell.RowIndex, false);

                    // Creates a rectangle that represents the top border
                    // of the current cell.
                    Rectangle topRect = new Rectangle(cellRect.Location,
                        new Size(cellRect.Width, 6));

                    // Creates a rectangle that represents the bottom border
                    // of the current cell.
                    Rectangle bottomRect = new Rectangle(
                        new Point(cellRect.X, cellRect.Y + cellRect.Height - 6), topRect.Size);

                    // Creates a rectangle that represents the left border
                    // of the current cell.
                    Rectangle leftRect = new Rectangle(
                        cellRect.Location, new Size(6, cellRect.Height));

                    // Creates a rectangle that represents the right border
                    // of the current cell.
                    Rectangle rightRect = new Rectangle(
                        new Point(cellRect.X + cellRect.Width - 6, cellRect.Y), leftRect.Size);

                    // Each edge zone is 6 pixels deep. The hand cursor appears only when the
                    // pointer is in the zone of an edge that is flagged on the cell.
                    if (cell.BorderTop && topRect.Contains(e.Location))
                    {
                        this.Cursor = Cursors.Hand;
                    }
                    else if (cell.BorderBottom && bottomRect.Contains(e.Location))
                    {
                        this.Cursor = Cursors.Hand;
                    }
                    else if (cell.BorderLeft && leftRect.Contains(e.Location))
                    {
                        this.Cursor = Cursors.Hand;
                    }
                    else if (cell.BorderRight && rightRect.Contains(e.Location))
                    {
                        this.Cursor = Cursors.Hand;
                    }
                    else
                    {
                        this.Cursor = Cursors.Arrow;
                    }

                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("Error in dgView_MouseMove " + ex.Message);
                }
            }

            //Check for Grid Auto group
            if (mAutoGroupCornerBox.Contains(e.Location))
            {
                // The corner box is checked last, so it wins over the border cursors.
                this.Cursor = Cursors.Cross;
            }
        }

        /// <summary>
        /// A left press on the visible corner box starts auto-grouping. MultiSelect is turned off
        /// so the drag does not change the selection.
        /// </summary>
        private void dataGridView1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return;

            if (mAutoGroupCornerBox.Contains(e.Location) & mDrawAutoGroupCornerBox)
            {

                DataGridView.HitTestInfo hti = dataGridView1.HitTest(e.X, e.Y);
                if (hti.ColumnIndex == -1 && hti.RowIndex == -1)
                    return;

                mbAutoGrouping = true;
                mbMouseStartDrag = true;
                dataGridView1.MultiSelect = false;

                // The press lands on the bottom-right cell of the pattern, so the pattern's size
                // is subtracted. For example, a hit at column 5, row 4 with a 2x3 pattern gives a
                // start of (4, 2).
                mStartPatternIndex.X = hti.ColumnIndex;
                mStartPatternIndex.Y = hti.RowIndex;
                mStartPatternIndex.X -= mPatternDimensionX - 1;
                mStartPatternIndex.Y -= mPatternDimensionY - 1;

                return;
            }
        }

        /// <summary>
        /// Ends a drag by reporting the copies and resetting the drag state. Every left release,
        /// drag or not, restores the cursor and multi-select and then works out again whether to
        /// show the corner box.
        /// </summary>
        private void dataGridView1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return;

            if (mbAutoGrouping)
            {
                FinishAutoGrouping();
                mAutoGroupSelectionRectangles.Clear();
                // A new list is assigned instead of calling Clear, so the list already passed to
                // OnGroupsCreatedN keeps its contents.
                mAutoGroupWellIDs = new List<List<int>>();
                mAutoGroupMode = AutoGroupSelectMode.Invalid;
                mPrevPatternCount = -1;
            }

            this.Cursor = Cursors.Arrow;
            dataGridView1.MultiSelect = true;

            //show marker for grouping
            mDrawAutoGroupCornerBox = false;
            // This can turn the box back on and refreshes mPatternDimensionX/Y for the next drag.
            ShowAutoGroupRectangle();


            mbAutoGrouping = false;
            mbMouseStartDrag = false;
            dataGridView1.Invalidate();
        }

        /// <summary>
        /// Raises OnGroupsCreatedN with the group type of the first selected cell and the collected
        /// well ID lists. Nothing happens when no cell is selected.
        /// </summary>
        public void FinishAutoGrouping()
        {
            if (dataGridView1.SelectedCells.Count < 1)
                return;

            CSMLxWellGridCell2 c = dataGridView1.SelectedCells[0] as CSMLxWellGridCell2;
            if (OnGroupsCreatedN != null)
                OnGroupsCreatedN(this, c.GroupType, mAutoGroupWellIDs);
        }

        /// <summary>
        /// Shows the corner box only when the selection is one whole group and that group is a
        /// filled rectangle. The rectangle check also stores the pattern's size.
        /// </summary>
        public void ShowAutoGroupRectangle()
        {
            if (dataGridView1.SelectedCells.Count < 1)
                return;

            if (AllOfGroupSelected())
            {
                CSMLxWellGridCell2 c = dataGridView1.SelectedCells[0] as CSMLxWellGridCell2;
                List<int> selectedWellIDs = c.CellsInGrp;
                if (selectedWellIDs == null)
                    return;

                if (isSelectedRectangular(selectedWellIDs))
                {

                    // Sort works on the group's shared list in place, so every member cell sees
                    // the new order.
                    selectedWellIDs.Sort();
                    int minCol = 0;
                    int minRow = 0;
                    mUtil.IDToComponents(selectedWellIDs[selectedWellIDs.Count - 1], ref minRow, ref minCol);

                    Rectangle prev = dataGridView1.GetCellDisplayRectangle(minCol - 1, minRow - 1, false);
                    // An 8x8 square in the lower-right corner of the display rectangle of the cell
                    // for the highest ID.
                    mAutoGroupCornerBox = new Rectangle(new Point(prev.X + prev.Width - 8, prev.Y + prev.Height - 8), new Size(8, 8));
                    mDrawAutoGroupCornerBox = true;
                }
            }
        }

        /// <summary>
        /// Passes the first selected cell's MLxWellData (the value InitiateGrid assigned) to
        /// OnDgViewMouseUp, then repaints.
        /// </summary>
        public void MarkAutoGroup()
        {
            if (dataGridView1.SelectedCells.Count > 0 && OnDgViewMouseUp != null)
            {
                MLxWellData hgn = (MLxWellData)dataGridView1.SelectedCells[0].Value;
                OnDgViewMouseUp(this, hgn);
            }

            dataGridView1.Invalidate();
        }

        /// <summary>
        /// Hides the corner box; the next Paint no longer draws it.
        /// </summary>
        public void UnMarkWells()
        {
            mDrawAutoGroupCornerBox = false;
            dataGridView1.Invalidate();
        }

        /// <summary>
        /// Takes the components of the lowest ID (minRow1/minCol1) and the highest ID
        /// (minRow/minCol) as bounds. The list passes if its length reaches the bounded area and
        /// every ID lies inside the bounds. On success it stores the width and height as the
        /// pattern's size; a single well is 1x1.
        /// </summary>
        private bool isSelectedRectangular(List<int> selectedWellIDs)
        {
            if (selectedWellIDs.Count == 0)
                return false;

            if (selectedWellIDs.Count == 1)
            {
                mPatternDimensionX = 1;
                mPatternDimensionY = 1;
                return true;
            }

            selectedWellIDs.Sort();

            int minCol1 = 0;
            int minRow1 = 0;

            mUtil.IDToComponents(selectedWellIDs[0], ref minRow1, ref minCol1);

            int minCol = 0;
            int minRow = 0;
            mUtil.IDToComponents(selectedWellIDs[selectedWellIDs.Count - 1], ref minRow, ref minCol);

            // For example, bounds (1,1) and (2,3) give (3 - 0) * (2 - 0) = 6, so fewer than 6
            // wells fails.
            if (selectedWellIDs.Count < (minCol - (minCol1 - 1)) * (minRow - (minRow1 - 1)))
            {
                return false;
            }

            int iCol = 0;
            int iRow = 0;

            foreach (int i in selectedWellIDs)
            {
                mUtil.IDToComponents(i, ref iRow, ref iCol);

                if (iRow > minRow || iRow < minRow1)
                {
                    return false;
                }

                if (iCol > minCol || iCol < minCol1)
                {
                    return false;
                }
            }
            mPatternDimensionX = minCol - (minCol1 - 1);
            mPatternDimensionY = minRow - (minRow1 - 1);
            return true;
        }

        /// <summary>
        /// Draws, in order: the black corner box, the red outlines of the copies, and during a drag
        /// the marquee in the colour of the current mode.
        /// </summary>
        private void dataGridView1_Paint(object sender, PaintEventArgs e)
        {
            if (mDrawAutoGroupCornerBox)
                e.Graphics.FillRectangle(new SolidBrush(Color.Black), mAutoGroupCornerBox);    

            if (mAutoGroupSelectionRectangles.Count > 0)
            {
                Pen p = new Pen(Color.Red, 3);
                e.Graphics.DrawRectangles(p, mAutoGroupSelectionRectangles.ToArray());
            }

            if (mbAutoGrouping)
            {
                Pen p;
                if (mAutoGroupMode == AutoGroupSelectMode.ColumnSelect)
                {
                    p = new Pen(Color.Violet, 2);
                }
                else if (mAutoGroupMode == AutoGroupSelectMode.RowSelect)
                {
                    p = new Pen(Color.Turquoise, 2);
                }
                else
                    p = new Pen(Color.Black, 2);

                e.Graphics.DrawRectangle(p, mMouseSelectionMarquee);
            }
        }

        private void dataGridView1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        /// <summary>
        /// Disposes the designer component container, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid: no user add, delete or resize; single-cell selection; 51-pixel row
        /// template; centred header styles. It also wires the mouse and paint handlers that drive
        /// grouping.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
            this.dataGridView1 = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.BorderStyle = BorderStyle.None;
            columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            columnHeadersStyle.BackColor = SystemColors.Control;
            columnHeadersStyle.Font = new Font("Tahoma", 8.25F);
            columnHeadersStyle.ForeColor = SystemColors.WindowText;
            columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.Location = new Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            rowHeadersStyle.BackColor = SystemColors.Control;
            rowHeadersStyle.Font = new Font("Tahoma", 8.25F);
            rowHeadersStyle.ForeColor = SystemColors.WindowText;
            rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = rowHeadersStyle;
            this.dataGridView1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridView1.RowTemplate.Height = 51;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.dataGridView1.Size = new Size(861, 432);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.MouseDown += new MouseEventHandler(this.dataGridView1_MouseDown);
            this.dataGridView1.CellMouseClick += new DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseClick);
            this.dataGridView1.MouseMove += new MouseEventHandler(this.dataGridView1_MouseMove);
            this.dataGridView1.MouseUp += new MouseEventHandler(this.dataGridView1_MouseUp);
            this.dataGridView1.Paint += new PaintEventHandler(this.dataGridView1_Paint);
            // 
            // CSMLxWellGrid2
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView1);
            this.Name = "CSMLxWellGrid";
            this.Size = new Size(861, 432);
            this.Load += new EventHandler(this.CSMLxWellGrid_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
