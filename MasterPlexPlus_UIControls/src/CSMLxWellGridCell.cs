using System;
using System.Windows.Forms;
using System.Drawing;
using FactoryProduct;
using System.Drawing.Drawing2D;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_UIControls
{
    public class CSMLxWellGridCell : DataGridViewTextBoxCell
    {
        // Margin used by the DataGridViewRadioButtonCell type.
        private const byte DATAGRIDVIEWRADIOBUTTONCELL_margin = 3;
        // Value used when calling GetPreferredSize (kept only for backward compatibility).
        internal const int DATAGRIDVIEWRADIOBUTTONCELL_defaultMaxDisplayedItems = 2;

        private System.Drawing.Color m_BorderColor = Color.Black;
        private System.Drawing.Color m_SplitColor;

        private System.Drawing.Color m_IntensityOne = Color.FromArgb(255, 14, 14);
        private System.Drawing.Color m_IntensityTwo = Color.Empty;

        private System.Drawing.Color m_SelectionColor = Color.Empty;

        private int focusedItemIndex;

        private bool top;
        private bool bottom;
        private bool left;
        private bool right;

        private bool m_PseudoSelect = false;
        private System.Drawing.Color m_PseudoSelectColor = Color.FromArgb(100, 200, 200, 200);

        private string m_CellsInGrp;
        private int m_groupType = -1;

        private double m_Avg;
        private double m_StdDev;
        private double m_CV;
        private bool m_ShowOutlier = false;
        private double m_ConcAvg;
        private double m_ConcStdDev;
        private double m_ConcCV;

        /// <summary>
        /// Initializes a new instance of the CSMLxWellGridCell class.
        /// </summary>
        public CSMLxWellGridCell()
            : base()
        {
            focusedItemIndex = -1;
        }

        /// <summary>
        /// Sets border color value
        /// </summary>
        public System.Drawing.Color BorderColor
        {
            get { return m_BorderColor; }
            set { m_BorderColor = value; }
        }

        /// <summary>
        /// Sets color when DataPoint intensity minimum
        /// </summary>
        public System.Drawing.Color IntensityOne
        {
            get { return m_IntensityOne; }
            set { m_IntensityOne = value; }
        }

        /// <summary>
        /// Sets color when DataPoint intensity maximum
        /// </summary>
        public System.Drawing.Color IntensityTwo
        {
            get { return m_IntensityTwo; }
            set { m_IntensityTwo = value; }
        }

        /// <summary>
        /// Sets whether or not to draw border around top of grid cell
        /// </summary>
        public bool BorderTop
        {
            set { top = value; }
            get { return top; }
        }

        /// <summary>
        /// Sets whether or not to draw border around bottom of grid cell
        /// </summary>
        public bool BorderBottom
        {
            set { bottom = value; }
            get { return bottom; }
        }

        /// <summary>
        /// Sets whether or not to draw border around left of grid cell
        /// </summary>
        public bool BorderLeft
        {
            set { left = value; }
            get { return left; }
        }

        /// <summary>
        /// Sets whether or not to draw border around right of grid cell
        /// </summary>
        public bool BorderRight
        {
            set { right = value; }
            get { return right; }
        }

        /// <summary>
        /// Sets cells grouped into this cell
        /// </summary>
        public string CellsInGrp
        {
            set { m_CellsInGrp = value; }
            get { return m_CellsInGrp; }
        }

        /// <summary>
        /// Sets type of cell grouping
        /// </summary>
        public int GroupType
        {
            set { m_groupType = value; }
            get { return m_groupType; }
        }

        /// <summary>
        /// Sets datapoints average in cell
        /// </summary>
        public double Average
        {
            set { m_Avg = value; }
            get { return m_Avg; }
        }

        /// <summary>
        /// Sets standard deviation of datapoints in cell
        /// </summary>
        public double StandardDeviation
        {
            set { m_StdDev = value; }
            get { return m_StdDev; }
        }

        /// <summary>
        /// Sets coefficient of variance of datapoints in cell
        /// </summary>
        public double CV
        {
            set { m_CV = value; }
            get { return m_CV; }
        }

        /// <summary>
        /// Sets whether or not to flag cell as containing an outlier
        /// </summary>
        public bool ShowOutlier
        {
            set { m_ShowOutlier = value; }
            get { return m_ShowOutlier; }
        }

        /// <summary>
        /// Sets concentration average in cell
        /// </summary>
        public double ConcAvg
        {
            set { m_ConcAvg = value; }
            get { return m_ConcAvg; }
        }

        /// <summary>
        /// Sets standard deviation of concentration in cell
        /// </summary>
        public double ConcStdDev
        {
            set { m_ConcStdDev = value; }
            get { return m_ConcStdDev; }
        }

        /// <summary>
        /// Sets coefficient of variance of concentration in cell
        /// </summary>
        public double ConcCV
        {
            set { m_ConcCV = value; }
            get { return m_ConcCV; }
        }

        /// <summary>
        /// Sets cell to appear as selected
        /// </summary>
        public void PseudoSelect()
        {
            m_PseudoSelect = true;
        }

        /// <summary>
        /// Sets cell to no longer appear as selected
        /// </summary>
        public void PseudoUnselect()
        {
            m_PseudoSelect = false;
        }

        // This method is a slightly simplified version of the method with the same
        // name in DataGridViewButtonCell.  Look at DataGridViewButtonCell.cs for more info.
        /// <summary> 
        /// Paints the specified grid cell parts.
        /// </summary>
        /// <param name="graphics">A <see cref="Graphics"/> that represents the graphics drawing surface.</param>
        /// <param name="clipBounds">A <see cref="Rectangle"/> that represents the area of the data grid view that needs to be repainted.</param>
        /// <param name="cellBounds">The bounds of the cell that is being painted.</param>
        /// <param name="rowIndex">The row index of the cell that is being painted.</param>
        /// <param name="cellState">A bitwise combination of <see cref="DataGridViewElementStates"/> values, that specifies the state of the cell.</param>
        /// <param name="value">The data of the cell that is being painted.</param>
        /// <param name="formattedValue">The formatted data of the cell that is being painted.</param>
        /// <param name="errorText">An error message that is associated with the cell.</param>
        /// <param name="cellStyle">A <see cref="DataGridViewCellStyle"/> that represents the cell style of the cell that is being painted.</param>
        /// <param name="paintParts">A bitwise combination of <see cref="DataGridViewPaintParts"/> values, that specifies which parts of the cell need to be painted.</param>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue,
                        errorText, cellStyle, advancedBorderStyle, paintParts);
            bool cellSelected = false;

            if (PartPainted(paintParts, DataGridViewPaintParts.Border))
            {
                // Assumes value is always an MLxWellData; a null or other type throws here before
                // any content is drawn.
                Component well = ((MLxWellData)value).Object as Component;
                SetBorderStyle(well, graphics, ref advancedBorderStyle, cellBounds);
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            }

            // The return value is discarded, so this call has no effect on the value bounds; the
            // border flags below do that work instead.
            BorderWidths(advancedBorderStyle);

            // The shrinks below are applied in order and only ever reduce valBounds, so a cell
            // with every border flag set loses 4 pixels of width and height beyond the 1-pixel
            // gap; a 40x30 cell leaves a 35x25 value area before the later 3-pixel inset.
            Rectangle valBounds = cellBounds;

            valBounds.Width--; // reduce the width by 1 so that an empty white vertical line exists between each cell. 
            valBounds.Height--;

            //subtract extra borders for top and bottom sides of group cells
            if (top)
            {
                valBounds.Y += 2;
                valBounds.Height -= 2;
            }

            if (bottom)
                valBounds.Height -= 2;

            //subtract extra borders for left and right sides of group cells
            if (left)
            {
                valBounds.X += 2;
                valBounds.Width -= 2;
            }

            if (right)
                valBounds.Width -= 2;

            System.Drawing.SolidBrush backBrush = null;

            try
            {
                System.Drawing.Point cp = DataGridView.CurrentCellAddress;
                bool cellCurrent = cp.X == ColumnIndex && cp.Y == rowIndex;

                cellSelected = (cellState & DataGridViewElementStates.Selected) != 0;
                bool mouseOverCell = cellBounds.Contains(DataGridView.PointToClient(Control.MousePosition));

                // Both branches use cellStyle.BackColor, so selection does not change the
                // background; selection is shown by the overlay at the end of Paint.
                if (PartPainted(paintParts, DataGridViewPaintParts.SelectionBackground) && cellSelected != false)
                    backBrush = new System.Drawing.SolidBrush(cellStyle.BackColor);
                else
                    backBrush = new System.Drawing.SolidBrush(cellStyle.BackColor);

                if (PartPainted(paintParts, DataGridViewPaintParts.Background))
                {
                    // Only an opaque back colour is filled, so a translucent style colour leaves
                    // the underlying surface showing.
                    if (backBrush.Color.A == 255)
                    {
                        Rectangle rect = valBounds;
                        rect.Intersect(clipBounds);
                        graphics.FillRectangle(backBrush, rect);
                    }
                }

                Rectangle oldValBounds = valBounds;

                // Draws the border and background around the valuebounds.
                valBounds.Inflate(-3, -3);

                // After the 3-pixel inset a very small cell can have no area left, and then no
                // items, outline or stacked values are drawn.
                if (valBounds.Width > 0 && valBounds.Height > 0)
                {
                    int fontHeight = cellStyle.Font.Height;
                    int y1 = 0;
                    Rectangle rect = valBounds; //which wells are included on this line
                    Rectangle graphRect = valBounds; //what region will eventually be painted

                    // The value area is cleared to white on every paint, so the style back colour
                    // only shows in the 3-pixel margin around it.
                    graphics.FillRectangle(new SolidBrush(Color.White), graphRect);

                    // Equalize border for intensity types.
                    rect.Width -= 1;
                    rect.Height -= 1;

                    MLxWellData well = value as MLxWellData;

                    // Draw the array entries 2 for each cell. Stop when there is no more room in the cell
                    while (y1 < well.Count && rect.Height > 0)
                    {
                        if (PartPainted(paintParts, DataGridViewPaintParts.ContentBackground))
                        {
                            Rectangle valueRect = rect;
                            valueRect.Intersect(clipBounds);

                            if (!valueRect.IsEmpty)
                            {
                                bool itemReadOnly = !((cellState & DataGridViewElementStates.ReadOnly) == 0);
                                bool itemSelected = false;

                                // Any non-null formatted value marks the item as selected.
                                if (formattedValue != null)
                                    itemSelected = true;

                                // Paint a split bar between the two different data types
                                if (y1 != 0)
                                {
                                    Pen pen = new Pen(Color.FromArgb(128, 128, 128));
                                    pen.DashStyle = DashStyle.Dot;
                                    pen.Width = 2f;
                                    Rectangle temp = new Rectangle();
                                    temp.Location = new Point(rect.Location.X, rect.Location.Y);
                                    temp.Size = new Size(rect.Size.Width, rect.Size.Height + 1);

                                    if (well.GetOrderedType(y1) != WellEditType.Intensity)
                                    {
                                        graphics.DrawLine(pen, rect.X, rect.Y, rect.X + temp.Width, rect.Y);
                                        graphics.FillRectangle(new SolidBrush(m_SplitColor), temp);
                                    }
                                }

                                // Focus is painted only on the current cell, only for the item
                                // whose index matches focusedItemIndex, and only when the Focus
                                // part is requested.
                                PaintItem(graphics, rect, rowIndex, y1, cellStyle, itemReadOnly, itemSelected, mouseOverCell,
                                            cellCurrent && focusedItemIndex == y1 && PartPainted(paintParts, DataGridViewPaintParts.Focus),
                                            value);
                            }
                        }

                        y1++;

                        rect.Y += (rect.Height / 2);
                        rect.Height = rect.Height / 2;
                    }
                }

                // Paint a red outline from inside to highlight outliers
                if (m_ShowOutlier)
                {
                    Pen pen = new Pen(new SolidBrush(Color.Red));
                    int x = valBounds.X + 1;
                    int y = valBounds.Y + 1;
                    int width = valBounds.Width - 3;
                    int height = valBounds.Height - 3;
                    graphics.DrawLine(pen, new Point(x, y), new Point(x + width, y));
                    graphics.DrawLine(pen, new Point(x + width, y), new Point(x + width, y + height));
                    graphics.DrawLine(pen, new Point(x + width, y + height), new Point(x, y + height));
                    graphics.DrawLine(pen, new Point(x, y), new Point(x, y + height));
                }

                // The error icon uses the value bounds from before the 3-pixel inset, so it is
                // placed against the outer value area.
                if (PartPainted(paintParts, DataGridViewPaintParts.ErrorIcon))
                {
                    if (!cellCurrent || !DataGridView.IsCurrentCellInEditMode)
                    {
                        if (DataGridView.ShowCellErrors)
                        {
                            PaintErrorIcon(graphics, clipBounds, oldValBounds, errorText);
                        }
                    }
                }

            }
            finally
            {
                if (backBrush != null)
                    backBrush.Dispose();
            }

            // Paints a translucent overlay over the cell region to indicate that it's selected
            if (m_PseudoSelect || cellSelected)
                graphics.FillRectangle(new SolidBrush(m_PseudoSelectColor), cellBounds);
        }

        /// <summary>
        /// Paints the items (arrays) that are in the cell. Called by Paint.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="valBounds"></param>
        /// <param name="rowIndex"></param>
        /// <param name="itemIndex"></param>
        /// <param name="cellStyle"></param>
        /// <param name="itemReadOnly"></param>
        /// <param name="itemSelected"></param>
        /// <param name="mouseOverCell"></param>
        /// <param name="paintFocus"></param>
        /// <param name="value"></param>
        private void PaintItem(Graphics graphics, Rectangle valBounds, int rowIndex, int itemIndex, DataGridViewCellStyle cellStyle, bool itemReadOnly, bool itemSelected, bool mouseOverCell, bool paintFocus, object value)
        {
            MLxWellData thisValue = value as MLxWellData;
            string val = thisValue.GetOrderedValue(itemIndex);
            WellEditType type = thisValue.GetOrderedType(itemIndex);

            // Text sits 3 pixels below the item top and is one line high, so an item shorter than
            // that clips its text.
            Rectangle textBounds = new Rectangle(valBounds.Left, valBounds.Top + 3, valBounds.Width, cellStyle.Font.Height + 1);

            switch (type)
            {
                case WellEditType.TextBoxRead:
                case WellEditType.TextBoxStringWrite:
                    using (StringFormat strformat = new StringFormat())
                    {
                        strformat.Alignment = StringAlignment.Far;
                        graphics.DrawString(val, cellStyle.Font, new SolidBrush(cellStyle.ForeColor), textBounds, strformat);
                    }

                    break;
                case WellEditType.TextBoxNumericWrite:
                    using (StringFormat strformat = new StringFormat())
                    {
                        strformat.Alignment = StringAlignment.Far;
                        graphics.DrawString(val, cellStyle.Font, new SolidBrush(cellStyle.ForeColor), textBounds, strformat);
                    }
                    break;
                case WellEditType.CheckBoxRead:
                case WellEditType.CheckBoxWrite:
                    Point pt = new Point(textBounds.X +
                    ((textBounds.Width - System.Windows.Forms.CheckBoxRenderer.GetGlyphSize(graphics, System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal).Width) / 2),
                    textBounds.Y);

                    // bool.Parse throws on any value other than "True" or "False" (in any letter
                    // case), so checkbox items must hold a boolean string. Both states use the
                    // disabled look, so the box is only shown, never toggled, here.
                    System.Windows.Forms.VisualStyles.CheckBoxState cbstate = (bool.Parse(val) == true) ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedDisabled : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedDisabled;
                    System.Windows.Forms.CheckBoxRenderer.DrawCheckBox(graphics, pt, cbstate);
                    break;
                case WellEditType.ColorTextWrite:
                case WellEditType.ColorTextRead:
                    using (StringFormat strformat = new StringFormat())
                    {
                        strformat.Alignment = StringAlignment.Far;
                        // Colour text uses IntensityOne rather than the style fore colour.
                        graphics.DrawString(val, cellStyle.Font, new SolidBrush(IntensityOne), textBounds, strformat);
                    }
                    break;
                case WellEditType.Intensity:
                    FenleLinUtils utils = new FenleLinUtils();
                    Rectangle temp = new Rectangle();
                    temp.Location = new Point(valBounds.Location.X, valBounds.Location.Y);
                    // The fill grows by 2 and 3 pixels to cover the one-pixel trims made in Paint
                    // and reach the edge of the white area.
                    temp.Size = new Size(valBounds.Size.Width + 2, valBounds.Size.Height + 3);
                    // IntensityTwo wins whenever it is set; IntensityOne is the fallback while
                    // IntensityTwo is Color.Empty.
                    if (IntensityTwo.IsEmpty)
                        graphics.FillRectangle(new SolidBrush(IntensityOne), temp);
                    else
                        graphics.FillRectangle(new SolidBrush(IntensityTwo), temp);
                    break;
            }
        }

        // Method borrowed from Windows Forms source code (DataGridViewCell.cs)
        private static bool PartPainted(DataGridViewPaintParts paintParts, DataGridViewPaintParts paintPart)
        {
            return (paintParts & paintPart) != 0;
        }

        //borrowed from DataGridViewCell.cs
        protected override void OnMouseEnter(int rowIndex)
        {
        }

        //borrowed from DataGridViewCell.cs
        protected override void OnMouseLeave(int rowIndex)
        {
        }

        //again from DvGridVCell.cs
        protected override Rectangle GetContentBounds(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex)
        {
            return base.GetContentBounds(graphics, cellStyle, rowIndex);
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // Set the value of the editing control to the current cell value. Mono's text-box cell
            // would put its own text box in place of this cell's editor, so the base runs only on
            // .NET, where it sets up the editor that is already there.
            if (Type.GetType("Mono.Runtime") == null)
                base.InitializeEditingControl(rowIndex, initialFormattedValue,
                    dataGridViewCellStyle);
            CSMLxWellGridCellControl ctl =
                DataGridView.EditingControl as CSMLxWellGridCellControl;

            // Hands the editing control the same MLxWellData object, not a copy made here; the
            // control is assumed to be CSMLxWellGridCellControl as EditType states.
            ctl.Value = this.Value as MLxWellData;
        }

        /// <summary>
        /// Sets the color of the split bar painted between data types
        /// </summary>
        /// <param name="c"></param>
        public void SetSplitColor(System.Drawing.Color c)
        {
            m_SplitColor = c;
        }

        /// <summary>
        /// Sets border drawing properties relative to surrounding grid cells
        /// </summary>
        /// <param name="well">Well component</param>
        /// <param name="graphics">Grid graphics</param>
        /// <param name="borderstyle">Reference to grid cell's border style properties</param>
        /// <param name="bounds">Grid cell bound dimensions</param>
        private void SetBorderStyle(Component well, Graphics graphics, ref DataGridViewAdvancedBorderStyle borderstyle, Rectangle bounds)
        {
            //set selected type border highlight
            if (this.m_PseudoSelect == true)
            {
                Pen selectborder = new Pen(Color.Red, 2f);
                if (top == true)
                    graphics.DrawLine(selectborder, new Point(bounds.X, bounds.Y), new Point(bounds.X + bounds.Width - 2, bounds.Y)); //top of cell
                if (bottom == true)
                    graphics.DrawLine(selectborder, new Point(bounds.X, bounds.Y + bounds.Height - 2), new Point(bounds.X + bounds.Width - 2, bounds.Y + bounds.Height - 2)); //bottom of cell

                if (left == true)
                    graphics.DrawLine(selectborder, new Point(bounds.X, bounds.Y), new Point(bounds.X, bounds.Y + bounds.Height - 2)); // left side of cell
                if (right == true)
                    graphics.DrawLine(selectborder, new Point(bounds.X + bounds.Width - 2, bounds.Y), new Point(bounds.X + bounds.Width - 2, bounds.Y + bounds.Height - 2)); //right side of cell
                return;
            }

            //default setting
            borderstyle.All = DataGridViewAdvancedCellBorderStyle.None;
            this.top = false;
            this.bottom = false;
            this.right = false;
            this.left = false;

            if (well == null)
                return;

            Component importantStuff = well.GetChildByKey(27);
            // Row and column read from the well are 1-based; the grid lookups below subtract 1
            // (and 2 for the neighbour above or to the left).
            int row = int.Parse(((Leaf)importantStuff.GetChildByKey(256)).Value.ToString());  //plate component row of well
            int col = int.Parse(((Leaf)importantStuff.GetChildByKey(257)).Value.ToString());  //plate component column of well
            int oldID = int.Parse(((Leaf)importantStuff.GetChildByKey(21)).Value.ToString());  //plate component parent type key
            int type = int.Parse(((Leaf)importantStuff.GetChildByKey(89)).Value.ToString());  //plate component type key

            int leftOldType;
            int rightOldType;
            int bottomOldType;
            int topOldType;

            int leftType;
            int rightType;
            int bottomType;
            int topType;

            leftType = rightType = bottomType = topType = -1;
            leftOldType = rightOldType = bottomOldType = topOldType = -1;

            // A negative type means the well is in no group, so no group borders are drawn.
            if (type >= 0)  //if not a non group type (-1)
            {
                Component temporaryCell; //gets type of each surrounding cell for comparison to determine if borders need to be drawn

                if (row > 1)  //if not on top row
                {
                    temporaryCell = ((MLxWellData)DataGridView.Rows[row - 2].Cells[col - 1].Value).Object as Component;
                    if (temporaryCell != null)
                    {
                        topOldType = int.Parse(((Leaf)temporaryCell.GetChildByKey(21)).Value.ToString());
                        topType = int.Parse(((Leaf)temporaryCell.GetChildByKey(89)).Value.ToString());
                    }
                }
                // Neighbours are only read inside the grid; outside it the -1 defaults differ from
                // any grouped well, so an edge cell always gets that border.
                if (row < DataGridView.RowCount) //if not on bottom row
                {
                    temporaryCell = ((MLxWellData)DataGridView.Rows[row].Cells[col - 1].Value).Object as Component;
                    if (temporaryCell != null)
                    {
                        bottomOldType = int.Parse(((Leaf)temporaryCell.GetChildByKey(21)).Value.ToString());
                        bottomType = int.Parse(((Leaf)temporaryCell.GetChildByKey(89)).Value.ToString());
                    }
                }
                if (col > 1) //if not on left column
                {
                    temporaryCell = ((MLxWellData)DataGridView.Rows[row - 1].Cells[col - 2].Value).Object as Component;
                    if (temporaryCell != null)
                    {
                        leftOldType = int.Parse(((Leaf)temporaryCell.GetChildByKey(21)).Value.ToString());
                        leftType = int.Parse(((Leaf)temporaryCell.GetChildByKey(89)).Value.ToString());
                    }
                }
                if (col < DataGridView.ColumnCount) //if not on right column
                {
                    temporaryCell = ((MLxWellData)DataGridView.Rows[row - 1].Cells[col].Value).Object as Component;
                    if (temporaryCell != null)
                    {
                        rightOldType = int.Parse(((Leaf)temporaryCell.GetChildByKey(21)).Value.ToString());
                        rightType = int.Parse(((Leaf)temporaryCell.GetChildByKey(89)).Value.ToString());
                    }
                }

                Pen pen = new Pen(m_BorderColor, 2f);

                // A border is drawn where the neighbour differs in either the type or the parent
                // key, so two adjacent groups of the same type still get a line between them.
                if (type != bottomType || oldID != bottomOldType)
                {
                    bottom = true;
                    graphics.DrawLine(pen, new Point(bounds.X, bounds.Y + bounds.Height - 2), new Point(bounds.X + bounds.Width - 2, bounds.Y + bounds.Height - 2));
                }
                if (type != topType || oldID != topOldType) //paint top border
                {
                    top = true;
                    graphics.DrawLine(pen, new Point(bounds.X, bounds.Y), new Point(bounds.X + bounds.Width - 2, bounds.Y));
                }
                if (type != leftType || oldID != leftOldType) //paint left border
                {
                    left = true;
                    graphics.DrawLine(pen, new Point(bounds.X, bounds.Y), new Point(bounds.X, bounds.Y + bounds.Height - 2));
                }
                if (type != rightType || oldID != rightOldType) //paint right border
                {
                    right = true;
                    graphics.DrawLine(pen, new Point(bounds.X + bounds.Width - 2, bounds.Y), new Point(bounds.X + bounds.Width - 2, bounds.Y + bounds.Height - 2));
                }
                // bounds is a copy passed by value, so these changes do not reach the caller.
                bounds.Width -= 1;
                bounds.Height -= 1;
            }
        }

        /// <summary>
        /// Gets a value indicating the Type of the hosted cell editing control.
        /// </summary>
        public override System.Type EditType
        {
            get
            {
                return typeof(CSMLxWellGridCellControl);
            }
        }

        /// <summary>
        /// Gets the data type of the values in the cell.
        /// </summary>
        public override Type ValueType
        {
            get
            {
                return typeof(MLxWellData);
            }
        }

        /// <summary>
        /// Gets the data type of the cell's underlying formatted value.
        /// </summary>
        public override Type FormattedValueType
        {
            get
            {
                return typeof(MLxWellData);
            }
        }
    }
}
