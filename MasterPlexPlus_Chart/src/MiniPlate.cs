/*
 * A WinForms control that draws a plate as a grid of square cells with a heading row and column.
 * Each well is filled with its group colour, marked wells get a dot, and picked wells get an
 * overlay. SetPlate replaces the plate data with copies of the given dictionaries and prunes the
 * selection. Clicks and the public Toggle share m_Selected, and Toggle repaints before raising
 * SelectionChanged. Well ids run from 1 row by row (id = row * columns + column + 1), and the
 * drawing, hit test, click and tooltip code all use that numbering and CellSize.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MasterPlexPlus_Chart
{
    /// <summary>
    /// The well picker of the chart view: the plate's rows x columns with the wells coloured by
    /// group. A click on a well picks or drops it, a click on a row or column heading picks or
    /// drops the whole line, and the corner does the same for all wells.
    /// </summary>
    internal class MiniPlate : Control
    {
        private int m_Rows = 8;
        private int m_Cols = 12;
        private Dictionary<int, string> m_Wells = new Dictionary<int, string>();
        private Dictionary<int, Color> m_Groups = new Dictionary<int, Color>();
        private Dictionary<int, Color> m_Marks = new Dictionary<int, Color>();
        private List<int> m_Selected = new List<int>();
        private ToolTip m_ToolTip = new ToolTip();
        /// <summary>
        /// Starts at -2, which a hover never produces (it gives -1 or a positive id), so the first
        /// mouse move always sets the tooltip.
        /// </summary>
        private int m_ToolTipCell = -2;

        /// <summary>
        /// The picked wells changed through a click.
        /// </summary>
        public event EventHandler SelectionChanged;

        public MiniPlate()
        {
            DoubleBuffered = true;
            // CellSize follows the client size, so a resize must repaint the whole grid.
            ResizeRedraw = true;
        }

        /// <summary>
        /// Sets the plate; picked wells that are still on it stay picked.
        /// </summary>
        public void SetPlate(int rows, int cols, Dictionary<int, string> wells, Dictionary<int, Color> groups, Dictionary<int, Color> marks)
        {
            // A zero or negative count is raised to 1.
            m_Rows = Math.Max(rows, 1);
            m_Cols = Math.Max(cols, 1);
            m_Wells = new Dictionary<int, string>(wells);
            m_Groups = new Dictionary<int, Color>(groups);
            m_Marks = new Dictionary<int, Color>(marks);
            // Drops picked ids that the new plate does not name or that lie beyond rows * columns;
            // going from 8x12 to 4x6, for example, drops every id above 24.
            m_Selected.RemoveAll(delegate(int wid) { return !m_Wells.ContainsKey(wid) || wid > m_Rows * m_Cols; });
            Invalidate();
        }

        /// <summary>
        /// The picked wells, well id to name, in well id order.
        /// </summary>
        public Dictionary<int, string> SelectedWells
        {
            get
            {
                // Sorts a copy so m_Selected keeps its pick order; the m_Wells look-up cannot
                // miss, because every id entered m_Selected through Toggle's check against m_Wells
                // and SetPlate prunes the rest.
                List<int> ids = new List<int>(m_Selected);
                ids.Sort();
                Dictionary<int, string> wells = new Dictionary<int, string>();
                foreach (int wid in ids)
                    wells.Add(wid, m_Wells[wid]);
                return wells;
            }
        }

        /// <summary>
        /// Picks or drops wells by id, as a click would.
        /// </summary>
        public void Toggle(List<int> wids)
        {
            // Ids not in m_Wells or beyond the grid are ignored; if none remain, nothing repaints
            // and no event fires.
            List<int> onPlate = wids.FindAll(delegate(int wid) { return m_Wells.ContainsKey(wid) && wid <= m_Rows * m_Cols; });
            if (onPlate.Count == 0)
                return;

            // A line with any well not yet picked is picked whole; a fully picked line is dropped.
            bool all = onPlate.TrueForAll(delegate(int wid) { return m_Selected.Contains(wid); });
            foreach (int wid in onPlate)
            {
                if (all)
                    m_Selected.Remove(wid);
                else if (!m_Selected.Contains(wid))
                    m_Selected.Add(wid);
            }
            Invalidate();

            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }

        #region Drawing
        private float CellSize
        {
            // One extra column and row hold the headings, and the minus 1 leaves room for the last
            // grid line; a 261x181 client with 12x8 wells gives min(260/13, 180/9) = 20, never
            // under 4.
            get { return Math.Max(4f, Math.Min((ClientSize.Width - 1) / (float)(m_Cols + 1), (ClientSize.Height - 1) / (float)(m_Rows + 1))); }
        }

        private static string RowName(int row)
        {
            string name = "";
            // Letters count in base 26 with no zero digit: row 0 is A, row 25 is Z, and row 26
            // gives r = 27, then 'A', then r = 1, then 'A', so "AA".
            for (int r = row + 1; r > 0; r = (r - 1) / 26)
                name = (char)('A' + (r - 1) % 26) + name;
            return name;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            float size = CellSize;
            Color textColor = Enabled ? ForeColor : SystemColors.GrayText;

            // The font is 45% of the cell, held between 4 and 8 points.
            using (Font font = new Font(Font.FontFamily, Math.Max(4f, Math.Min(8f, size * 0.45f))))
            using (Brush textBrush = new SolidBrush(textColor))
            using (Pen gridPen = new Pen(Color.Gray))
            using (Pen selPen = new Pen(Color.Black, 2f))
            using (Brush selBrush = new SolidBrush(Color.FromArgb(110, 0, 0, 128)))
            using (StringFormat center = new StringFormat())
            {
                center.Alignment = StringAlignment.Center;
                center.LineAlignment = StringAlignment.Center;

                for (int c = 0; c < m_Cols; c++)
                    g.DrawString((c + 1).ToString(), font, textBrush, new RectangleF((c + 1) * size, 0, size, size), center);
                for (int r = 0; r < m_Rows; r++)
                    g.DrawString(RowName(r), font, textBrush, new RectangleF(0, (r + 1) * size, size, size), center);

                for (int r = 0; r < m_Rows; r++)
                {
                    for (int c = 0; c < m_Cols; c++)
                    {
                        // With 12 columns, r = 1 and c = 2 give id 15, which the tooltip shows as
                        // B3.
                        int wid = r * m_Cols + c + 1;
                        RectangleF cell = new RectangleF((c + 1) * size, (r + 1) * size, size, size);
                        // Cells with no well keep the control colour; wells are white unless their
                        // group colour is non-empty.
                        Color fill = SystemColors.Control;
                        if (m_Wells.ContainsKey(wid))
                        {
                            fill = Color.White;
                            if (m_Groups.ContainsKey(wid) && !m_Groups[wid].IsEmpty)
                                fill = m_Groups[wid];
                        }
                        using (Brush b = new SolidBrush(fill))
                            g.FillRectangle(b, cell);

                        if (m_Marks.ContainsKey(wid) && !m_Marks[wid].IsEmpty)
                        {
                            using (Brush b = new SolidBrush(m_Marks[wid]))
                                g.FillEllipse(b, cell.X + size * 0.3f, cell.Y + size * 0.3f, size * 0.4f, size * 0.4f);
                        }

                        g.DrawRectangle(gridPen, cell.X, cell.Y, cell.Width, cell.Height);

                        // The selection is drawn after the grid line so its frame sits on top.
                        if (m_Selected.Contains(wid))
                        {
                            g.FillRectangle(selBrush, cell);
                            g.DrawRectangle(selPen, cell.X + 1, cell.Y + 1, cell.Width - 2, cell.Height - 2);
                        }
                    }
                }
            }
        }
        #endregion

        #region Mouse
        /// <summary>
        /// Row and column (from 0) under a point; -1 stands for the heading.
        /// </summary>
        private bool HitCell(Point p, out int row, out int col)
        {
            float size = CellSize;
            // Floor minus 1 maps the heading strip to -1; with size 20, the point (45, 30) gives
            // column 1 and row 0, which is well A2. Points past the last row or column return
            // false.
            row = (int)Math.Floor(p.Y / size) - 1;
            col = (int)Math.Floor(p.X / size) - 1;
            return p.X >= 0 && p.Y >= 0 && row < m_Rows && col < m_Cols;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int row, col;
            if (e.Button != MouseButtons.Left || !HitCell(e.Location, out row, out col))
                return;

            List<int> wids = new List<int>();
            for (int r = 0; r < m_Rows; r++)
            {
                for (int c = 0; c < m_Cols; c++)
                {
                    // -1 matches every index, so a heading collects its whole line and the corner
                    // collects every id; Toggle then drops those not on the plate.
                    if ((row == -1 || row == r) && (col == -1 || col == c))
                        wids.Add(r * m_Cols + c + 1);
                }
            }
            Toggle(wids);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int row, col;
            int wid = -1;
            if (HitCell(e.Location, out row, out col) && row >= 0 && col >= 0)
                wid = row * m_Cols + col + 1;
            // Leaves the tooltip alone while the pointer stays in the same cell.
            if (wid == m_ToolTipCell)
                return;

            m_ToolTipCell = wid;
            string text = "";
            // Over a heading or outside the grid, wid is -1 and the empty text clears the tip.
            if (wid > 0)
            {
                text = RowName(row) + (col + 1).ToString();
                if (m_Wells.ContainsKey(wid))
                    text += " " + m_Wells[wid];
            }
            m_ToolTip.SetToolTip(this, text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_ToolTip.Dispose();
            base.Dispose(disposing);
        }
        #endregion
    }
}
