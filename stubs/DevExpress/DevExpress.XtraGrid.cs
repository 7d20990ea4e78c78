// Stand-in for the DevExpress.XtraGrid namespace (DevExpress WinForms), built on
// System.Windows.Forms: GridControl is a UserControl hosting a DataGridView that its main view
// (GridView or LayoutView) fills in virtual mode from the bound list. Exports write real files:
// text, HTML, XLS (through NPOI) and PDF (through PDFsharp). Only the members the program calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace DevExpress.XtraGrid
{
    public class GridControl : UserControl, ISupportInitialize
    {
        internal readonly DataGridView grid;
        internal int initCount;
        private object dataSource;
        private BaseView mainView;

        public GridControl()
        {
            grid = new GridHost(this);
            grid.Dock = DockStyle.Fill;
            grid.VirtualMode = true;
            grid.AutoGenerateColumns = false;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeRows = false;
            grid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            grid.BackgroundColor = SystemColors.Window;
            grid.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            grid.CellValueNeeded += (s, e) => { if (mainView != null) mainView.GridCellValueNeeded(e); };
            grid.CellValuePushed += (s, e) => { if (mainView != null) mainView.GridCellValuePushed(e); };
            grid.CurrentCellChanged += (s, e) => { if (mainView != null) mainView.GridCurrentCellChanged(); };
            grid.SelectionChanged += (s, e) => { if (mainView != null) mainView.GridSelectionChanged(); };
            grid.ColumnHeaderMouseClick += (s, e) => { if (mainView != null) mainView.GridHeaderClicked(e); };
            grid.ColumnWidthChanged += (s, e) => { if (mainView != null) mainView.GridColumnWidthChanged(e); };
            grid.ColumnDisplayIndexChanged += (s, e) => { if (mainView != null) mainView.GridColumnMoved(); };
            grid.Click += (s, e) => { if (mainView != null) mainView.GridClick(e); };
            grid.MouseUp += (s, e) => { if (mainView != null) mainView.GridMouseUp(e); };
            grid.CurrentCellDirtyStateChanged += (s, e) =>
            {
                // A check box takes effect at once, not when the cell is left.
                if (grid.IsCurrentCellDirty && grid.CurrentCell is DataGridViewCheckBoxCell)
                    grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            };
            grid.CellContentClick += (s, e) =>
            {
                // A click on a check box has toggled it (Mono toggles without marking the cell
                // dirty): the new state is committed and reported.
                if (grid.CurrentCell is DataGridViewCheckBoxCell && grid.CurrentCell.RowIndex == e.RowIndex && grid.CurrentCell.ColumnIndex == e.ColumnIndex)
                {
                    grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    if (mainView != null) mainView.GridCheckBoxToggled(grid.CurrentCell);
                }
            };
            grid.DataError += (s, e) => { e.ThrowException = false; };
            Controls.Add(grid);

            ViewCollection = new List<BaseView>();
            RepositoryItems = new List<RepositoryItem>();
            LevelTree = new GridLevelNode();
            // This is a plain empty Control that is never added to the grid's controls, so no
            // navigator shows. In DevExpress, EmbeddedNavigator is a record navigator drawn inside
            // the grid.
            EmbeddedNavigator = new Control();
            MainView = new GridView(this);
        }

        /// <summary>The bound list (List&lt;T&gt;, DataTable, IBindingList); handed back as the same instance.</summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                if (mainView != null) mainView.DataSourceChanged();
            }
        }

        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                if (mainView == value) return;
                mainView = value;
                if (mainView != null)
                {
                    mainView.gridControl = this;
                    mainView.DataSourceChanged();
                }
            }
        }

        /// <summary>The view that shows the data (the main view).</summary>
        public BaseView DefaultView
        {
            // In this stub it is always the main view. In DevExpress it is the view shown at the
            // top level, which is a detail view while one is zoomed.
            get { return mainView; }
        }

        public List<BaseView> ViewCollection { get; private set; }
        public List<RepositoryItem> RepositoryItems { get; private set; }
        public GridLevelNode LevelTree { get; private set; }
        public Control EmbeddedNavigator { get; private set; }
        /// <summary>
        /// The value is only stored and no context menus come from it here. In DevExpress the menu
        /// manager supplies the grid's popup menus.
        /// </summary>
        public object MenuManager { get; set; }

        /// <summary>Re-reads the bound list.</summary>
        public void RefreshDataSource()
        {
            if (mainView != null) mainView.RefreshRows(true);
        }

        public void BeginInit()
        {
            initCount++;
        }

        public void EndInit()
        {
            if (initCount > 0) initCount--;
            if (initCount == 0 && mainView != null) mainView.FlushDeferred();
        }

        #region Export

        /// <summary>
        /// The grid as text, as shown: the first row holds the captions of the visible columns,
        /// each further row one record in view order with the columns' display formats applied.
        /// </summary>
        internal List<string[]> ExportTable()
        {
            var table = new List<string[]>();
            if (mainView == null) return table;
            List<GridColumn> shown = mainView.VisibleColumns();
            var head = new string[shown.Count];
            for (int i = 0; i < shown.Count; i++) head[i] = shown[i].DisplayCaption;
            table.Add(head);
            foreach (int r in mainView.rows)
            {
                var cells = new string[shown.Count];
                for (int i = 0; i < shown.Count; i++) cells[i] = mainView.DisplayText(r, shown[i]);
                table.Add(cells);
            }
            return table;
        }

        /// <summary>Widths in pixels of the visible columns, left to right.</summary>
        internal int[] ExportWidths()
        {
            if (mainView == null) return new int[0];
            List<GridColumn> shown = mainView.VisibleColumns();
            var widths = new int[shown.Count];
            for (int i = 0; i < shown.Count; i++)
            {
                int w = shown[i].Width;
                if (i < grid.ColumnCount && grid.Columns[i].Tag == shown[i]) w = grid.Columns[i].Width;
                widths[i] = Math.Max(w, 20);
            }
            return widths;
        }

        /// <summary>Tab-separated text, one line per row, captions first.</summary>
        public void ExportToText(string fileName)
        {
            using (var w = new StreamWriter(fileName, false, new UTF8Encoding(false)))
            {
                foreach (string[] row in ExportTable())
                    w.WriteLine(string.Join("\t", row));
            }
        }

        public void ExportToHtml(string fileName)
        {
            List<string[]> table = ExportTable();
            using (var w = new StreamWriter(fileName, false, new UTF8Encoding(false)))
            {
                w.WriteLine("<html>");
                w.WriteLine("<head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"><title>" + WebUtility.HtmlEncode(Name) + "</title></head>");
                w.WriteLine("<body>");
                w.WriteLine("<table border=\"1\" cellspacing=\"0\" cellpadding=\"2\" style=\"border-collapse:collapse;font-family:Tahoma,Arial;font-size:9pt\">");
                for (int r = 0; r < table.Count; r++)
                {
                    string tag = r == 0 ? "th" : "td";
                    var sb = new StringBuilder("<tr>");
                    foreach (string cell in table[r])
                        sb.Append('<').Append(tag).Append('>').Append(cell.Length == 0 ? "&nbsp;" : WebUtility.HtmlEncode(cell)).Append("</").Append(tag).Append('>');
                    sb.Append("</tr>");
                    w.WriteLine(sb.ToString());
                }
                w.WriteLine("</table>");
                w.WriteLine("</body>");
                w.WriteLine("</html>");
            }
        }

        /// <summary>An Excel 97-2003 workbook: captions in bold, numbers as numbers in the column's format.</summary>
        public void ExportToXls(string fileName)
        {
            var book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet("Sheet1");
            IFont bold = book.CreateFont();
            bold.IsBold = true;
            ICellStyle headStyle = book.CreateCellStyle();
            headStyle.SetFont(bold);
            IDataFormat formats = book.CreateDataFormat();
            var numberStyles = new Dictionary<string, ICellStyle>();

            List<GridColumn> shown = mainView != null ? mainView.VisibleColumns() : new List<GridColumn>();
            int[] widths = ExportWidths();
            IRow head = sheet.CreateRow(0);
            for (int i = 0; i < shown.Count; i++)
            {
                ICell cell = head.CreateCell(i);
                cell.SetCellValue(shown[i].DisplayCaption);
                cell.CellStyle = headStyle;
                sheet.SetColumnWidth(i, Math.Min(255 * 256, Math.Max(8, widths[i] / 7) * 256));
            }
            int rowIndex = 1;
            if (mainView != null)
            {
                foreach (int r in mainView.rows)
                {
                    if (rowIndex > 65535) break;
                    IRow row = sheet.CreateRow(rowIndex++);
                    for (int i = 0; i < shown.Count; i++)
                    {
                        object v = mainView.ValueAt(r, shown[i]);
                        ICell cell = row.CreateCell(i);
                        if (BaseView.IsNumber(v))
                        {
                            double d = Convert.ToDouble(v, System.Globalization.CultureInfo.InvariantCulture);
                            if (double.IsNaN(d) || double.IsInfinity(d))
                            {
                                cell.SetCellValue(mainView.DisplayText(r, shown[i]));
                                continue;
                            }
                            cell.SetCellValue(d);
                            string excel = ExcelFormat(shown[i].DisplayFormat.FormatString);
                            if (excel != null)
                            {
                                ICellStyle style;
                                if (!numberStyles.TryGetValue(excel, out style))
                                {
                                    style = book.CreateCellStyle();
                                    style.DataFormat = formats.GetFormat(excel);
                                    numberStyles[excel] = style;
                                }
                                cell.CellStyle = style;
                            }
                        }
                        else if (v is DateTime)
                        {
                            cell.SetCellValue(mainView.DisplayText(r, shown[i]));
                        }
                        else if (v is bool)
                        {
                            cell.SetCellValue((bool)v);
                        }
                        else
                        {
                            cell.SetCellValue(mainView.DisplayText(r, shown[i]));
                        }
                    }
                }
            }
            using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                book.Write(fs);
            }
        }

        /// <summary>The Excel number format for a .NET numeric format such as F2, N3 or 0.00; null if none fits.</summary>
        private static string ExcelFormat(string fmt)
        {
            if (string.IsNullOrEmpty(fmt)) return null;
            char k = char.ToUpperInvariant(fmt[0]);
            int digits;
            if ((k == 'F' || k == 'N') && (fmt.Length == 1 || int.TryParse(fmt.Substring(1), out digits)))
            {
                digits = fmt.Length == 1 ? 2 : int.Parse(fmt.Substring(1));
                string frac = digits > 0 ? "." + new string('0', Math.Min(digits, 15)) : "";
                return (k == 'N' ? "#,##0" : "0") + frac;
            }
            foreach (char c in fmt)
                if ("0#.,%E+-".IndexOf(c) < 0) return null;
            return fmt;
        }

        /// <summary>The grid as a table on A4 pages (landscape when wide), captions repeated on every page.</summary>
        public void ExportToPdf(string fileName)
        {
            PdfExportFonts.Install();
            List<string[]> table = ExportTable();
            int[] widths = ExportWidths();

            var doc = new PdfDocument();
            // PDFsharp's deflate streams come out with a bad checksum under Mono; write them plain.
            doc.Options.NoCompression = true;
            doc.Options.CompressContentStreams = false;
            var font = new XFont(PdfExportFonts.Family, 8, XFontStyleEx.Regular);
            var headFont = new XFont(PdfExportFonts.Family, 8, XFontStyleEx.Bold);
            const double margin = 36, rowHeight = 14;

            // A column is as wide as in the grid, or as its longest text at 8 pt where that is wider.
            double[] need = new double[widths.Length];
            double total = 0;
            using (XGraphics m = XGraphics.CreateMeasureContext(new XSize(842, 842), XGraphicsUnit.Point, XPageDirection.Downwards))
            {
                for (int i = 0; i < need.Length; i++)
                {
                    need[i] = widths[i];
                    for (int r = 0; r < table.Count; r++)
                        need[i] = Math.Max(need[i], m.MeasureString(table[r][i], r == 0 ? headFont : font).Width + 4);
                    total += need[i];
                }
            }
            bool landscape = total > 700;
            int next = 1;
            do
            {
                PdfPage page = doc.AddPage();
                page.Size = PdfSharp.PageSize.A4;
                page.Orientation = landscape ? PdfSharp.PageOrientation.Landscape : PdfSharp.PageOrientation.Portrait;
                using (XGraphics g = XGraphics.FromPdfPage(page))
                {
                    // A table wider than the page is drawn smaller, text and all, so every text stays whole.
                    double usable = page.Width.Point - 2 * margin;
                    double scale = total > 0 ? Math.Min(1.0, usable / total) : 1.0;
                    XFont cellFont = scale < 1 ? new XFont(PdfExportFonts.Family, 8 * scale, XFontStyleEx.Regular) : font;
                    XFont cellHeadFont = scale < 1 ? new XFont(PdfExportFonts.Family, 8 * scale, XFontStyleEx.Bold) : headFont;
                    double y = margin;
                    if (table.Count > 0) DrawPdfRow(g, table[0], need, scale, margin, y, rowHeight, cellHeadFont, true);
                    y += rowHeight;
                    while (next < table.Count && y + rowHeight <= page.Height.Point - margin)
                    {
                        DrawPdfRow(g, table[next++], need, scale, margin, y, rowHeight, cellFont, false);
                        y += rowHeight;
                    }
                }
            }
            while (next < table.Count);
            doc.Save(fileName);
        }

        private static void DrawPdfRow(XGraphics g, string[] cells, double[] widths, double scale, double x, double y, double h, XFont font, bool head)
        {
            for (int i = 0; i < cells.Length; i++)
            {
                double w = widths[i] * scale;
                var rect = new XRect(x, y, w, h);
                if (head) g.DrawRectangle(XBrushes.LightGray, rect);
                g.DrawRectangle(XPens.Gray, rect);
                g.DrawString(cells[i], font, XBrushes.Black, new XRect(x + 2 * scale, y, Math.Max(1, w - 4 * scale), h), XStringFormats.CenterLeft);
                x += w;
            }
        }

        #endregion
    }

    /// <summary>
    /// The hosted DataGridView. When its window is made or it joins a form it moves to its first
    /// cell by itself; the view's focused row and selection are put back afterwards.
    /// </summary>
    internal class GridHost : DataGridView
    {
        private readonly GridControl owner;

        internal GridHost(GridControl owner)
        {
            this.owner = owner;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            Keep(() => base.OnHandleCreated(e));
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            Keep(() => base.OnBindingContextChanged(e));
        }

        private void Keep(Action baseCall)
        {
            BaseView view = owner.MainView;
            if (view != null) view.syncing++;
            try
            {
                baseCall();
            }
            finally
            {
                if (view != null) view.syncing--;
            }
            if (view != null) view.PushFocusAndSelection();
        }
    }

    /// <summary>A level of the grid's detail tree.</summary>
    public class GridLevelNode
    {
        /// <summary>
        /// The level tree here is only kept as data: no detail views are ever made or shown for its
        /// nodes. In DevExpress, a level tree drives master-detail display by relation name.
        /// </summary>
        public GridLevelNode()
        {
            Nodes = new List<GridLevelNode>();
        }

        public string RelationName { get; set; }
        public List<GridLevelNode> Nodes { get; private set; }
    }

    /// <summary>Gives PDFsharp the fonts of this machine (it finds none by itself off Windows).</summary>
    internal class PdfExportFonts : IFontResolver
    {
        internal const string Family = "Arial";
        private static readonly object sync = new object();
        private readonly string regular;
        private readonly string bold;

        private PdfExportFonts(string regular, string bold)
        {
            this.regular = regular;
            this.bold = bold;
        }

        internal static void Install()
        {
            lock (sync)
            {
                if (GlobalFontSettings.FontResolver != null) return;
                string regular = Find(new[] { "arial.ttf", "DejaVuSans.ttf", "LiberationSans-Regular.ttf", "FreeSans.ttf", "NotoSans-Regular.ttf" });
                string bold = Find(new[] { "arialbd.ttf", "DejaVuSans-Bold.ttf", "LiberationSans-Bold.ttf", "FreeSansBold.ttf", "NotoSans-Bold.ttf" }) ?? regular;
                if (regular == null) throw new InvalidOperationException("No TrueType font found to write the PDF with.");
                GlobalFontSettings.FontResolver = new PdfExportFonts(regular, bold);
            }
        }

        private static string Find(string[] names)
        {
            var dirs = new List<string>();
            string windows = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            if (!string.IsNullOrEmpty(windows)) dirs.Add(windows);
            dirs.AddRange(new[] { "/usr/share/fonts", "/usr/local/share/fonts", "/Library/Fonts" });
            foreach (string name in names)
            {
                foreach (string dir in dirs)
                {
                    if (!Directory.Exists(dir)) continue;
                    try
                    {
                        string[] found = Directory.GetFiles(dir, name, SearchOption.AllDirectories);
                        if (found.Length > 0) return found[0];
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return null;
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            return new FontResolverInfo(isBold ? "grid-bold" : "grid-regular");
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(faceName == "grid-bold" ? bold : regular);
        }
    }

    /// <summary>How a column's rows are ordered when it is sorted.</summary>
    public enum ColumnSortMode
    {
        Default,
        Value,
        DisplayText,
        Custom
    }
}
