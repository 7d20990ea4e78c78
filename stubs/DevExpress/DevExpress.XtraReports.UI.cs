// Stand-in for the DevExpress.XtraReports.UI namespace (DevExpress reports), which is not to be had
// here. Written from its one caller, MasterPlexPlus_Report/src/CustomReport.cs (a report built in
// code) and its preview window CustomReportFrm: CreateDocument lays the bands (report header, group
// header repeated on every page, detail, report footer) and their controls (labels, panels, nested
// tables, charts, page breaks) out into pages of the report's PrintingSystem, which a
// PrintPreviewFormEx shows, prints and exports (PDF, XLS, CSV).
// Units are 1/100 inch; the page is Letter (850 x 1100).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    /// <summary>
    /// Lays a report built in code out as positioned document items. CreateDocument sorts the bands
    /// by kind and places report headers, group headers, detail and footers in that order.
    /// ReportLayout.BandSection turns each band into one section whose items sit in band
    /// coordinates, with nested controls offset by their parent's Location. Labels at the same Y
    /// within a band share a row id, and a table becomes one item per row so pages break only
    /// between rows. A repeating group header is attached as the header of the first visible detail
    /// section, and CreateDocument sets ReportLayout.ContentWidth, which default table widths read.
    /// </summary>
    public class StyleUsing
    {
        internal StyleUsing() { UseForeColor = true; }

        /// <summary>
        /// UseForeColor is only stored, since nothing in this stub reads it; in DevExpress it
        /// decides whether the control takes its ForeColor from its parent's style.
        /// </summary>
        public bool UseForeColor { get; set; }
    }

    public abstract class XRControl
    {
        internal const int DefaultHeight = 25;
        private int? width;
        private int? height;

        internal XRControl()
        {
            Controls = new List<XRControl>();
            Text = "";
            BorderWidth = 1;
            BorderColor = Color.Black;
            ForeColor = Color.Black;
            BackColor = Color.Transparent;
        }

        public string Name { get; set; }
        public object Tag { get; set; }
        public string Text { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public BorderSide Borders { get; set; }
        public float BorderWidth { get; set; }
        public Color BorderColor { get; set; }
        public Point Location { get; set; }
        public List<XRControl> Controls { get; private set; }

        public virtual int Width { get { return width ?? DefaultWidth; } set { width = value; } }
        public virtual int Height { get { return height ?? DefaultHeight; } set { height = value; } }

        public Size Size
        {
            get { return new Size(Width, Height); }
            set { Width = value.Width; Height = value.Height; }
        }

        internal virtual int DefaultWidth { get { return 100; } }
        internal bool WidthSet { get { return width.HasValue; } }
        internal bool HeightSet { get { return height.HasValue; } }
        internal int? RawHeight { get { return height; } }

        internal Font EffectiveFont { get { return Font ?? ReportLayout.DefaultFont; } }
    }

    public class XRLabel : XRControl
    {
        public XRLabel()
        {
            ParentStyleUsing = new StyleUsing();
            WordWrap = true;
        }

        public bool WordWrap { get; set; }
        public StyleUsing ParentStyleUsing { get; private set; }

        /// <summary>Raised for each label as the document is created.</summary>
        public event PrintEventHandler BeforePrint;

        internal void RaiseBeforePrint()
        {
            // Only labels raise BeforePrint here, and the Cancel flag of the event arguments is
            // ignored; in DevExpress every control raises it, and setting Cancel keeps that
            // control out of the document.
            if (BeforePrint != null) BeforePrint(this, new PrintEventArgs());
        }
    }

    public class XRPanel : XRControl
    {
        public XRPanel() { }
    }

    public class XRPageBreak : XRControl
    {
        public XRPageBreak() { Height = 0; }
    }

    public class XRTableCell : XRControl
    {
        internal TextAlignment? alignment;

        public XRTableCell() { }

        public TextAlignment TextAlignment { get { return alignment ?? TextAlignment.MiddleCenter; } set { alignment = value; } }
    }

    public class XRTableRow : XRControl
    {
        public XRTableRow() { Cells = new List<XRTableCell>(); }

        public List<XRTableCell> Cells { get; private set; }
        public PaddingInfo Padding { get; set; }
    }

    /// <summary>A table of rows of cells; a cell may hold further tables. Its height follows its rows.</summary>
    public class XRTable : XRControl
    {
        public XRTable() { Rows = new List<XRTableRow>(); }

        public List<XRTableRow> Rows { get; private set; }

        public override int Height
        {
            get { return RawHeight ?? (int)Math.Ceiling(ReportLayout.TableHeight(this, Width)); }
            set { base.Height = value; }
        }

        internal override int DefaultWidth { get { return ReportLayout.ContentWidth; } }
    }

    /// <summary>A chart in a report: a copy of a ChartControl's chart (through IChartContainer), drawn as a picture.</summary>
    public class XRChart : XRControl, IChartContainer
    {
        private readonly Chart chart = new Chart();

        public XRChart() { Width = 300; Height = 200; }

        Chart IChartContainer.Chart { get { return chart; } }

        internal Chart Chart { get { return chart; } }
    }

    public abstract class Band
    {
        internal Band()
        {
            Controls = new List<XRControl>();
            Visible = true;
            Height = 100;
        }

        public string Name { get; set; }
        public int Height { get; set; }
        public bool Visible { get; set; }
        public List<XRControl> Controls { get; private set; }
    }

    public class DetailBand : Band
    {
        public DetailBand() { }
    }

    public class ReportHeaderBand : Band
    {
        public ReportHeaderBand() { }
    }

    public class ReportFooterBand : Band
    {
        public ReportFooterBand() { }
    }

    public class GroupHeaderBand : Band
    {
        public GroupHeaderBand() { }

        /// <summary>The band is printed again at the top of every page of the detail band.</summary>
        public bool RepeatEveryPage { get; set; }
    }

    public class XtraReport : Component, ISupportInitialize
    {
        private PrintingSystem printingSystem;

        public XtraReport()
        {
            Bands = new List<Band>();
            Margins = new Margins(100, 100, 100, 100);
        }

        public List<Band> Bands { get; private set; }
        public Margins Margins { get; private set; }
        /// <summary>
        /// PageWidth and PageHeight are fixed and read-only in this stub, always Letter portrait;
        /// in DevExpress they can be set and follow the paper kind and orientation.
        /// </summary>
        public int PageWidth { get { return 850; } }
        public int PageHeight { get { return 1100; } }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        /// <summary>The document the report is laid out into by CreateDocument.</summary>
        public PrintingSystem PrintingSystem
        {
            get
            {
                if (printingSystem == null) printingSystem = new PrintingSystem();
                return printingSystem;
            }
        }

        /// <summary>Lays the bands out into the pages of PrintingSystem.</summary>
        public void CreateDocument()
        {
            Margins m = new Margins(Margins.Left, Margins.Right, Margins.Top, Margins.Bottom);
            SizeF page = new SizeF(PageWidth, PageHeight);
            ReportLayout.ContentWidth = PageWidth - m.Left - m.Right;
            DocLayout layout = new DocLayout(page, m);

            List<Band> headers = Bands.FindAll(b => b is ReportHeaderBand);
            List<Band> groups = Bands.FindAll(b => b is GroupHeaderBand);
            List<Band> details = Bands.FindAll(b => b is DetailBand);
            List<Band> footers = Bands.FindAll(b => b is ReportFooterBand);

            foreach (Band b in headers)
                if (b.Visible) layout.Place(ReportLayout.BandSection(b));

            DocSection repeat = null;
            foreach (Band b in groups)
            {
                if (!b.Visible) continue;
                GroupHeaderBand gh = (GroupHeaderBand)b;
                DocSection s = ReportLayout.BandSection(b);
                // Only the first visible group header with RepeatEveryPage is repeated here, and
                // any later one is placed once like an ordinary header, whereas DevExpress repeats
                // every such header on each page.
                if (gh.RepeatEveryPage && repeat == null) repeat = s;
                else layout.Place(s);
            }
            bool placedRepeat = false;
            foreach (Band b in details)
            {
                if (!b.Visible) continue;
                DocSection s = ReportLayout.BandSection(b);
                if (repeat != null && !placedRepeat)
                {
                    s.Header.AddRange(repeat.Items);
                    placedRepeat = true;
                }
                layout.Place(s);
            }
            if (repeat != null && !placedRepeat) layout.Place(repeat);
            foreach (Band b in footers)
                if (b.Visible) layout.Place(ReportLayout.BandSection(b));

            PrintingSystem.SetPages(layout.Finish(), page, m);
        }
    }

    /// <summary>Turns bands and their controls into document items (band coordinates).</summary>
    internal static class ReportLayout
    {
        internal static readonly Font DefaultFont = new Font("Times New Roman", 9.75f);
        internal static int ContentWidth = 650;

        public static DocSection BandSection(Band band)
        {
            DocSection section = new DocSection();
            Dictionary<float, int> rows = new Dictionary<float, int>();
            foreach (XRControl c in band.Controls) Emit(c, 0, 0, section.Items, rows);
            // The band keeps at least its height (when it has content at all).
            if (section.Items.Count > 0 && band.Height > 0)
                section.Items.Add(new DocItem { Rect = new RectangleF(0, band.Height, 0, 0), IsSpacer = true });
            return section;
        }

        private static int RowAt(Dictionary<float, int> rows, float y)
        {
            int id;
            if (!rows.TryGetValue(y, out id)) rows[y] = id = DocItem.NewRowId();
            return id;
        }

        private static void Emit(XRControl c, float ox, float oy, List<DocItem> items, Dictionary<float, int> rows)
        {
            float x = ox + c.Location.X, y = oy + c.Location.Y;
            if (c is XRPageBreak)
            {
                items.Add(new DocItem { Rect = new RectangleF(0, y, 0, 0), IsPageBreak = true });
                return;
            }
            XRTable table = c as XRTable;
            if (table != null)
            {
                EmitTable(table, x, y, table.Width, items);
                return;
            }
            XRChart chart = c as XRChart;
            if (chart != null)
            {
                Chart model = chart.Chart;
                BorderSide sides = chart.Borders;
                Color borderColor = chart.BorderColor;
                float borderWidth = chart.BorderWidth;
                Size px = new Size(Math.Max(1, (int)(chart.Width * 0.96f)), Math.Max(1, (int)(chart.Height * 0.96f)));
                Bitmap image = model.RenderBitmap(px, 2f);
                items.Add(new DocItem
                {
                    Rect = new RectangleF(x, y, chart.Width, chart.Height),
                    Draw = (g, r) =>
                    {
                        g.DrawImage(image, r);
                        DocDraw.Borders(g, sides, borderColor, borderWidth, r);
                    }
                });
                return;
            }
            XRLabel label = c as XRLabel;
            if (label != null)
            {
                label.RaiseBeforePrint();
                string text = label.Text ?? "";
                Font font = label.EffectiveFont;
                Color fore = label.ForeColor, back = label.BackColor, borderColor = label.BorderColor;
                BorderSide sides = label.Borders;
                float borderWidth = label.BorderWidth;
                bool wrap = label.WordWrap;
                items.Add(new DocItem
                {
                    Rect = new RectangleF(x, y, label.Width, label.Height),
                    Text = text,
                    Row = RowAt(rows, y),
                    Draw = (g, r) =>
                    {
                        DocDraw.Fill(g, back, r);
                        DocDraw.Borders(g, sides, borderColor, borderWidth, r);
                        DocDraw.Text(g, text, font, fore, r, StringAlignment.Near, wrap ? StringAlignment.Near : StringAlignment.Center, wrap, 2f);
                    }
                });
                return;
            }
            // A panel (or any other container): its own box, then its controls inside it.
            Color panelBack = c.BackColor, panelBorder = c.BorderColor;
            BorderSide panelSides = c.Borders;
            float panelWidth = c.BorderWidth;
            if (!(panelBack.IsEmpty || panelBack.A == 0) || panelSides != BorderSide.None)
                items.Add(new DocItem
                {
                    Rect = new RectangleF(x, y, c.Width, c.Height),
                    Draw = (g, r) =>
                    {
                        DocDraw.Fill(g, panelBack, r);
                        DocDraw.Borders(g, panelSides, panelBorder, panelWidth, r);
                    }
                });
            foreach (XRControl child in c.Controls) Emit(child, x, y, items, rows);
        }

        // ---------------------------------------------------------------- tables

        private static float[] CellWidths(XRTableRow row, float width)
        {
            int n = row.Cells.Count;
            float[] w = new float[n];
            if (n == 0) return w;
            float set = 0;
            int unset = 0;
            for (int i = 0; i < n; i++)
            {
                if (row.Cells[i].WidthSet) { w[i] = row.Cells[i].Width; set += w[i]; }
                else unset++;
            }
            if (unset == 0)
            {
                float k = set > 0 ? width / set : 1f;
                for (int i = 0; i < n; i++) w[i] *= k;
                return w;
            }
            if (set > width)
            {
                float k = width / set;
                for (int i = 0; i < n; i++) w[i] *= k;
                set = width;
            }
            float each = (width - set) / unset;
            for (int i = 0; i < n; i++) if (!row.Cells[i].WidthSet) w[i] = each;
            return w;
        }

        private static float CellHeight(XRTableCell cell, float width)
        {
            float h = cell.HeightSet ? cell.Height : XRControl.DefaultHeight;
            bool nested = false;
            float content = 0;
            foreach (XRControl c in cell.Controls)
            {
                nested = true;
                XRTable t = c as XRTable;
                float ch = t != null ? (t.HeightSet ? t.Height : TableHeight(t, t.WidthSet ? t.Width : width)) : c.Height;
                content = Math.Max(content, c.Location.Y + ch);
            }
            return nested && string.IsNullOrEmpty(cell.Text) && !cell.HeightSet ? content : Math.Max(h, content);
        }

        private static float RowHeight(XRTableRow row, float[] widths)
        {
            float h = row.Cells.Count == 0 ? XRControl.DefaultHeight : 0;
            for (int i = 0; i < row.Cells.Count; i++) h = Math.Max(h, CellHeight(row.Cells[i], widths[i]));
            return h;
        }

        internal static float TableHeight(XRTable table, float width)
        {
            float h = 0;
            foreach (XRTableRow row in table.Rows) h += RowHeight(row, CellWidths(row, width));
            return h;
        }

        private static bool IsContainerCell(XRTableCell cell)
        {
            if (!string.IsNullOrEmpty(cell.Text) || cell.Controls.Count == 0) return false;
            foreach (XRControl c in cell.Controls) if (!(c is XRTable)) return false;
            return true;
        }

        /// <summary>Rows become items at their own heights (so pages break between rows); a row that
        /// only holds nested tables is replaced by those tables' rows.</summary>
        private static void EmitTable(XRTable table, float x, float y, float width, List<DocItem> items)
        {
            float cy = y;
            foreach (XRTableRow row in table.Rows)
            {
                float[] widths = CellWidths(row, width);
                float rh = RowHeight(row, widths);
                if (row.Cells.Count == 1 && IsContainerCell(row.Cells[0]))
                {
                    foreach (XRControl c in row.Cells[0].Controls)
                    {
                        XRTable nested = (XRTable)c;
                        EmitTable(nested, x + nested.Location.X, cy + nested.Location.Y, nested.WidthSet ? nested.Width : widths[0], items);
                    }
                    cy += rh;
                    continue;
                }
                int rowId = DocItem.NewRowId();
                float cx = x;
                for (int i = 0; i < row.Cells.Count; i++)
                {
                    XRTableCell cell = row.Cells[i];
                    items.Add(CellItem(cell, row.Padding, new RectangleF(cx, cy, widths[i], rh), rowId));
                    cx += widths[i];
                }
                cy += rh;
            }
        }

        private static DocItem CellItem(XRTableCell cell, PaddingInfo padding, RectangleF rect, int rowId)
        {
            string text = cell.Text ?? "";
            Font font = cell.EffectiveFont;
            Color back = cell.BackColor, fore = cell.ForeColor, borderColor = cell.BorderColor;
            BorderSide sides = cell.Borders;
            float borderWidth = cell.BorderWidth;
            // Text placement here depends only on whether an alignment was set. An unset alignment
            // draws left even though the getter reports MiddleCenter, MiddleRight draws right, and
            // any other set value draws centred horizontally, always vertically centred.
            // DevExpress honours the full TextAlignment value.
            StringAlignment h = !cell.alignment.HasValue ? StringAlignment.Near
                : cell.alignment.Value == TextAlignment.MiddleRight ? StringAlignment.Far : StringAlignment.Center;
            float padL = padding != null ? padding.Left : 2f, padR = padding != null ? padding.Right : 2f;
            List<XRTable> nested = new List<XRTable>();
            foreach (XRControl c in cell.Controls) if (c is XRTable) nested.Add((XRTable)c);
            return new DocItem
            {
                Rect = rect,
                Text = text,
                Row = rowId,
                Draw = (g, r) =>
                {
                    DocDraw.Fill(g, back, r);
                    DocDraw.Text(g, text, font, fore, new RectangleF(r.X + padL, r.Y, Math.Max(1, r.Width - padL - padR), r.Height), h, StringAlignment.Center, false, 0f);
                    foreach (XRTable t in nested) DrawTable(g, t, r.X + t.Location.X, r.Y + t.Location.Y, t.WidthSet ? t.Width : r.Width);
                    DocDraw.Borders(g, sides, borderColor, borderWidth, r);
                }
            };
        }

        /// <summary>Draws a table in one piece (used for tables nested beside text in a cell).</summary>
        private static void DrawTable(Graphics g, XRTable table, float x, float y, float width)
        {
            List<DocItem> items = new List<DocItem>();
            EmitTable(table, x, y, width, items);
            foreach (DocItem it in items) if (it.Draw != null) it.Draw(g, it.Rect);
        }
    }
}
