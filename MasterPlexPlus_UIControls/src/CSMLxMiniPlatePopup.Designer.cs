using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Text;
using FactoryProduct.FenleLinData;
using DevExpress.XtraBars;

namespace MasterPlexPlus_UIControls
{
    ///<summary>
    ///Represents a popup miniplate that is accessable from a baritem control 
    ///</summary>
    [ToolboxBitmap(typeof(CSMLxMiniPlatePopup), "Bitmaps256.PopupControlContainer.bmp"),
     Designer("MasterPlexPlus_EX.MiniPlate.CSMLxMiniPlatePopup.Designer"),
     Description("Represents a popup miniplate that is accessable from a baritem control")]
    public class CSMLxMiniPlatePopup : PopupControlContainer
    {
        private System.ComponentModel.IContainer components = null;
        public delegate void OnCSMLxMiniPlateSelectionHandler(List<int> SelectedWellIndexes);
        OnCSMLxMiniPlateSelectionHandler mSelectionHandler;

        [Browsable(true),
         EditorBrowsable(EditorBrowsableState.Always)]
        public event OnCSMLxMiniPlateSelectionHandler OnCSMLxMiniPlateSelection
        {
            add
            {
                OnCSMLxMiniPlateSelectionHandler oldHandler, newHandler;
                do
                {
                    oldHandler = mSelectionHandler;
                    newHandler = (OnCSMLxMiniPlateSelectionHandler)System.Delegate.Combine(oldHandler, value);
                } while (System.Threading.Interlocked.CompareExchange(ref mSelectionHandler, newHandler, oldHandler) != oldHandler);
            }
            remove
            {
                OnCSMLxMiniPlateSelectionHandler oldHandler, newHandler;
                do
                {
                    oldHandler = mSelectionHandler;
                    newHandler = (OnCSMLxMiniPlateSelectionHandler)System.Delegate.Remove(oldHandler, value);
                } while (System.Threading.Interlocked.CompareExchange(ref mSelectionHandler, newHandler, oldHandler) != oldHandler);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // PopupControl
            // 
            this.AutoSize = true;
            this.MaximumSize = new System.Drawing.Size(640, 480);
            this.Size = new System.Drawing.Size(400, 200);

            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);


        }

        List<int> mSelectedList = null;

        public System.Drawing.Font GridFont
        {
            get { return mDGView.Font; }
            set { mDGView.Font = value; }
        }


        public CSMLxMiniPlatePopup()
        {
            InitializeComponent();

            mDGView = new DataGridView();
            this.Controls.Add(mDGView);
            mDGView.RowHeadersWidth = 50;
            mDGView.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5f);
            mDGView.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            mDGView.Parent = this;
            mDGView.Dock = DockStyle.Fill;

            mDGView.DefaultCellStyle.SelectionBackColor = Color.FromArgb(120, 120, 120);
            mDGView.AllowUserToAddRows = false;
            mDGView.AllowUserToDeleteRows = false;
            mDGView.AllowUserToResizeColumns = false;
            mDGView.AllowUserToResizeRows = false;
            mDGView.CellBorderStyle = DataGridViewCellBorderStyle.Raised;
            mDGView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            mDGView.Location = new System.Drawing.Point(0, 0);
            mDGView.Name = "dataGridView1";
            mDGView.ReadOnly = true;
            mDGView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            mDGView.RowTemplate.Resizable = DataGridViewTriState.False;
            mDGView.SelectionMode = DataGridViewSelectionMode.CellSelect;
            mDGView.ShowCellErrors = false;
            mDGView.ShowCellToolTips = false;
            mDGView.ShowEditingIcon = false;
            mDGView.ShowRowErrors = false;
            mDGView.TabIndex = 2;

            mDGView.ShowCellToolTips = false;
            mDGView.MouseUp += new MouseEventHandler(DGView_MouseUp);

            //Create tooltip
            mCellToolTip = new ToolTip();
            mCellToolTip.AutomaticDelay = 1;
            mCellToolTip.OwnerDraw = true;
            mCellToolTip.ShowAlways = false;
            mCellToolTip.UseAnimation = false;
            mCellToolTip.UseFading = false;
            mCellToolTip.Draw += new DrawToolTipEventHandler(CellToolTipTimer_Draw);
            ttGridColIndex = -1;
            ttGridRowIndex = -1;
            mCellToolTipTimer = new System.Windows.Forms.Timer();
            mCellToolTipTimer.Enabled = false;
            mCellToolTipTimer.Tick += new EventHandler(CellToolTipTimer_Tick);
            mDGView.CellMouseEnter += new DataGridViewCellEventHandler(DGView_CellMouseEnter);
            mDGView.CellMouseLeave += new DataGridViewCellEventHandler(mDGView_CellMouseLeave);

            mSelectedList = new List<int>();
            this.mDGView.DoubleBuffered(true);

        }

        public void SetData(FenleLinPlate plate, Dictionary<int, Color> colorWellTypes)
        {
            FenleLinUtils util = new FenleLinUtils();

            int RowsCount = plate.RowsCount;
            int ColsCount = plate.ColsCount;

            if (mDGView.ColumnCount != ColsCount || mDGView.RowCount != RowsCount)
            {
                mDGView.Rows.Clear();
                mDGView.Columns.Clear();

                //add column headers
                for (int i = 0; i < ColsCount; i++)
                {
                    DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                    col.SortMode = DataGridViewColumnSortMode.NotSortable;
                    int num = i + 1;
                    col.HeaderCell.Value = num.ToString();
                    col.Width = 35;
                    mDGView.Columns.Add(col);
                }


                //add row headers
                for (int j = 0; j < RowsCount; j++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    row.HeaderCell.Value = util.DecimalToAlpha(j + 1).ToString();
                    row.Height = 17;
                    row.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    mDGView.Rows.Add(row);
                }
            }


            //fill in the data
            FactoryProduct.Component wellarray = plate.WellArray;

            for (int i = 0; i < wellarray.GetSize(); i++)
            {


                int bgcolor = (int)((FactoryProduct.Leaf)wellarray.GetChild(i).GetChildByKey(21)).Value;
                int wellid = (int)((FactoryProduct.Leaf)wellarray.GetChild(i).GetChildByKey(24)).Value;
                string display = ((FactoryProduct.Leaf)wellarray.GetChild(i).GetChildByKey(20)).Value.ToString();

                Point point = getCellPosition(wellid, ColsCount);
                DataGridViewCell cell = mDGView.Rows[point.X - 1].Cells[point.Y - 1];
                cell.Style.BackColor = colorWellTypes[bgcolor];
                cell.Value = display;
                cell.Tag = wellid;

            }


            //set popup  
            int height = RowsCount * 17;
            height += mDGView.ColumnHeadersHeight;
            int width = ColsCount * 35;
            width += mDGView.RowHeadersWidth;

            this.Size = new Size(width + 2, height + 2);

            this.InitializeFirstSelected();

        }

        public void SetData(List<CSMLxMiniPlateWell> wellData, int rows, int cols)
        {
            FenleLinUtils util = new FenleLinUtils();


            if (mDGView.ColumnCount != cols || mDGView.RowCount != rows)
            {
                mDGView.Rows.Clear();
                mDGView.Columns.Clear();

                //add column headers
                for (int i = 0; i < cols; i++)
                {
                    DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                    col.SortMode = DataGridViewColumnSortMode.NotSortable;
                    int num = i + 1;
                    col.HeaderCell.Value = num.ToString();
                    col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    col.Width = 35;
                    mDGView.Columns.Add(col);
                }

                //add row headers
                for (int j = 0; j < rows; j++)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    row.HeaderCell.Value = util.DecimalToAlpha(j + 1).ToString();
                    row.Height = 17;
                    row.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    mDGView.Rows.Add(row);
                }


            }


            //set cell as not filled
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    mDGView.Rows[i].Cells[j].Style.BackColor = Color.Empty;
                    mDGView.Rows[i].Cells[j].Value = null;
                    mDGView.Rows[i].Cells[j].Tag = null;
                }
            }



            foreach (CSMLxMiniPlateWell well in wellData)
            {
                Point point = getCellPosition(well.wellID, cols);

                DataGridViewCell cell = mDGView.Rows[point.X - 1].Cells[point.Y - 1];
                cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                cell.Style.BackColor = well.color;
                cell.Value = well.value;
                cell.Tag = well.wellID;
            }


            //set popup  
            int height = rows * 17;
            height += mDGView.ColumnHeadersHeight;
            int width = cols * 35;
            width += mDGView.RowHeadersWidth;

            this.Size = new Size(width + 2, height + 2);

            this.InitializeFirstSelected();

        }

        private DataGridView mDGView;

        private void InitializeFirstSelected()
        {
            mSelectedList.Clear();
            foreach (DataGridViewCell cell in mDGView.SelectedCells)
            {
                if (cell.Tag != null)
                {
                    mSelectedList.Add((int)cell.Tag);
                }
            }
            mSelectedList.Reverse();
        }

        private Point getCellPosition(int wellID, int colcount)
        {
            Point p = new Point();
            int num2 = wellID - 1;
            p.X = num2 / colcount + 1;
            p.Y = num2 % colcount + 1;

            return p;
        }


        private void DGView_MouseUp(object sender, MouseEventArgs mea)
        {

            if (mDGView != null && mDGView.SelectedCells.Count > 0)
            {

                mSelectedList.Clear();
                foreach (DataGridViewCell cell in mDGView.SelectedCells)
                {

                    if (cell.Tag != null)
                    {
                        mSelectedList.Add((int)cell.Tag);
                    }

                }
                mSelectedList.Reverse();

                if (mSelectionHandler != null)
                {
                    mSelectionHandler(mSelectedList);
                }
            }
        }

        public List<int> getSelected()
        {
            return mSelectedList;
        }

        public void SelectAll()
        {
            mDGView.SelectAll();
        }
        public void SelectWells(List<int> widlist)
        {

            mDGView.ClearSelection();
            int colcount = mDGView.Columns.Count;
            int rowcount = mDGView.Rows.Count;
            foreach (int wid in widlist)
            {
                Point point = getCellPosition(wid, colcount);
                // ( X=row, Y=col)
                if (point.X > 0 && point.X <= rowcount && point.Y > 0 && point.Y <= colcount)
                {
                    mDGView.Rows[point.X - 1].Cells[point.Y - 1].Selected = true;

                }
            }
            this.InitializeFirstSelected();
        }


        //MOUSE ENTER - Show tooltip
        #region Mouse Enter
        void mDGView_CellMouseLeave(object sender, DataGridViewCellEventArgs mea)
        {
            ttGridColIndex = -1;
            ttGridRowIndex = -1;
            mCellToolTipTimer.Stop();

            mCellToolTip.Hide(mDGView);

        }

        void DGView_CellMouseEnter(object sender, DataGridViewCellEventArgs mea)
        {
            if (!mCellToolTipTimer.Enabled)
            {
                ttGridColIndex = mea.ColumnIndex;
                ttGridRowIndex = mea.RowIndex;
                mCellToolTipTimer.Interval = 500;
                mCellToolTipTimer.Start();
                mCellToolTipTimer.Enabled = true;
            }
        }

        int ttGridColIndex = -1;
        int ttGridRowIndex = -1;

        private void CellToolTipTimer_Tick(object sender, EventArgs e)
        {
            var timer = sender as Timer;

            if (timer != null)
            {
                if (ttGridRowIndex != -1 && ttGridColIndex != -1)
                {
                    if (timer.Enabled == true)
                    {
                        timer.Enabled = false;
                        timer.Stop();

                        Point tempCoords = this.PointToClient(
                            System.Windows.Forms.Cursor.Position);

                        //double hovered cell
                        DataGridView.HitTestInfo hit =
                            this.mDGView.HitTest(tempCoords.X, tempCoords.Y);

                        if (ttGridRowIndex == hit.RowIndex && ttGridColIndex == hit.ColumnIndex)
                        {

                            if (mDGView[ttGridColIndex, ttGridRowIndex].Value != null)
                            {
                                string ss = mDGView[ttGridColIndex, ttGridRowIndex].Value.ToString();
                                mCellToolTip.Show(ss, mDGView, tempCoords);
                                ttGridRowIndex = -1;
                                ttGridColIndex = -1;
                            }

                        }


                    }

                }

            }

        }

        private void CellToolTipTimer_Draw(object sender, DrawToolTipEventArgs e)
        {
            e.Graphics.FillRectangle(Brushes.AliceBlue, e.Bounds);

            e.Graphics.DrawRectangle(System.Drawing.Pens.Chocolate,
                    new Rectangle(0, 0, e.Bounds.Width - 1, e.Bounds.Height - 1));

            e.Graphics.DrawString(
                      mCellToolTip.ToolTipTitle + e.ToolTipText,
                      e.Font,
                      Brushes.Red, e.Bounds);
        }

        private System.Windows.Forms.ToolTip mCellToolTip;
        private System.Windows.Forms.Timer mCellToolTipTimer;
        #endregion
    }
}
