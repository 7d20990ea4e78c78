// Stand-in for the DevExpress.XtraPrinting.Preview namespace (DevExpress print preview), which is not
// to be had here. Written from the callers in this repository: PrintPreviewFormEx shows the pages of
// its PrintingSystem and offers printing and export (PDF, XLS, CSV) from its bars. PrintBarManager.Bars
// are the form's strips: [0] the menu, [1] the toolbar, [2] the status bar; the callers hide bar 0.
// (WinForms' PrintPreviewControl renders no page under Mono without a printer, so the pages are drawn
// by a small viewer of its own.)
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting.Preview
{
    public class PrintBarManager
    {
        internal PrintBarManager() { Bars = new List<ToolStrip>(); }

        /// <summary>
        /// Bars holds WinForms ToolStrips in this stub, while DevExpress's PrintBarManager.Bars
        /// holds its own Bar objects. Indexes 0 to 2 come only from the order in which the form's
        /// constructor adds them.
        /// </summary>
        public List<ToolStrip> Bars { get; private set; }
    }

    public class PrintPreviewFormEx : Form
    {
        private readonly PageViewer viewer;
        private readonly ToolStripLabel pageLabel;
        private readonly ToolStripLabel zoomLabel;
        private readonly ToolStripStatusLabel statusLabel;
        private PrintingSystem printingSystem;

        public PrintPreviewFormEx()
        {
            Text = "Print Preview";
            Size = new Size(900, 720);
            StartPosition = FormStartPosition.CenterScreen;
            PrintBarManager = new PrintBarManager();

            viewer = new PageViewer { Dock = DockStyle.Fill };
            viewer.PageChanged += (s, e) => UpdateLabels();

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add("&Print...", null, (s, e) => DoPrint());
            ToolStripMenuItem export = new ToolStripMenuItem("&Export To");
            export.DropDownItems.Add("PDF File...", null, (s, e) => DoExport("PDF file (*.pdf)|*.pdf", f => printingSystem.ExportToPdf(f)));
            export.DropDownItems.Add("XLS File...", null, (s, e) => DoExport("Excel file (*.xls)|*.xls", f => printingSystem.ExportToXls(f)));
            export.DropDownItems.Add("CSV File...", null, (s, e) => DoExport("CSV file (*.csv)|*.csv", f => printingSystem.ExportToCsv(f)));
            file.DropDownItems.Add(export);
            file.DropDownItems.Add(new ToolStripSeparator());
            file.DropDownItems.Add("&Close", null, (s, e) => Close());
            ToolStripMenuItem view = new ToolStripMenuItem("&View");
            view.DropDownItems.Add("Zoom &In", null, (s, e) => Zoom(1.25f));
            view.DropDownItems.Add("Zoom &Out", null, (s, e) => Zoom(0.8f));
            menu.Items.Add(file);
            menu.Items.Add(view);

            ToolStrip tools = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
            tools.Items.Add(new ToolStripButton("Print...", null, (s, e) => DoPrint()));
            tools.Items.Add(new ToolStripSeparator());
            tools.Items.Add(new ToolStripButton("Export PDF", null, (s, e) => DoExport("PDF file (*.pdf)|*.pdf", f => printingSystem.ExportToPdf(f))));
            tools.Items.Add(new ToolStripButton("Export XLS", null, (s, e) => DoExport("Excel file (*.xls)|*.xls", f => printingSystem.ExportToXls(f))));
            tools.Items.Add(new ToolStripButton("Export CSV", null, (s, e) => DoExport("CSV file (*.csv)|*.csv", f => printingSystem.ExportToCsv(f))));
            tools.Items.Add(new ToolStripSeparator());
            tools.Items.Add(new ToolStripButton("Zoom Out", null, (s, e) => Zoom(0.8f)));
            zoomLabel = new ToolStripLabel("100%");
            tools.Items.Add(zoomLabel);
            tools.Items.Add(new ToolStripButton("Zoom In", null, (s, e) => Zoom(1.25f)));
            tools.Items.Add(new ToolStripSeparator());
            tools.Items.Add(new ToolStripButton("< Previous", null, (s, e) => viewer.ShowPage(viewer.CurrentPage - 1)));
            pageLabel = new ToolStripLabel("");
            tools.Items.Add(pageLabel);
            tools.Items.Add(new ToolStripButton("Next >", null, (s, e) => viewer.ShowPage(viewer.CurrentPage + 1)));

            StatusStrip status = new StatusStrip();
            statusLabel = new ToolStripStatusLabel("");
            status.Items.Add(statusLabel);

            Controls.Add(viewer);
            Controls.Add(status);
            Controls.Add(tools);
            Controls.Add(menu);
            MainMenuStrip = menu;

            PrintBarManager.Bars.Add(menu);
            PrintBarManager.Bars.Add(tools);
            PrintBarManager.Bars.Add(status);
        }

        public PrintBarManager PrintBarManager { get; private set; }

        /// <summary>The document shown; its pages are redrawn when it is rebuilt.</summary>
        public PrintingSystem PrintingSystem
        {
            get { return printingSystem; }
            set
            {
                if (printingSystem != null) printingSystem.DocumentChanged -= OnDocumentChanged;
                printingSystem = value;
                if (printingSystem != null) printingSystem.DocumentChanged += OnDocumentChanged;
                viewer.PrintingSystem = value;
                UpdateLabels();
            }
        }

        private void OnDocumentChanged(object sender, EventArgs e)
        {
            if (IsDisposed) return;
            if (InvokeRequired) { BeginInvoke(new MethodInvoker(() => OnDocumentChanged(sender, e))); return; }
            viewer.PrintingSystem = printingSystem;
            UpdateLabels();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (printingSystem != null) printingSystem.DocumentChanged -= OnDocumentChanged;
            viewer.ClearCache();
            base.OnFormClosed(e);
        }

        private void Zoom(float factor)
        {
            viewer.Zoom = Math.Max(0.2f, Math.Min(4f, viewer.Zoom * factor));
            UpdateLabels();
        }

        private void UpdateLabels()
        {
            int count = printingSystem == null ? 0 : printingSystem.Pages.Count;
            pageLabel.Text = count == 0 ? "" : (viewer.CurrentPage + 1) + " / " + count;
            zoomLabel.Text = (int)Math.Round(viewer.Zoom * 100) + "%";
            statusLabel.Text = count == 0 ? "No pages" : "Page " + (viewer.CurrentPage + 1) + " of " + count;
        }

        private void DoPrint()
        {
            if (printingSystem == null) return;
            try
            {
                printingSystem.Print(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Unable to print: " + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void DoExport(string filter, Action<string> export)
        {
            if (printingSystem == null) return;
            using (SaveFileDialog dlg = new SaveFileDialog { Filter = filter, AddExtension = true, RestoreDirectory = true })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                try
                {
                    Cursor = Cursors.WaitCursor;
                    export(dlg.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "Unable to export: " + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }
        }
    }

    /// <summary>Shows the pages one under the other, drawn at the zoom into cached pictures.</summary>
    internal sealed class PageViewer : Panel
    {
        private const int Gap = 12;
        private PrintingSystem ps;
        private float zoom = 1f;
        private readonly Dictionary<int, Bitmap> cache = new Dictionary<int, Bitmap>();
        private readonly List<int> cacheOrder = new List<int>();

        public PageViewer()
        {
            AutoScroll = true;
            DoubleBuffered = true;
            BackColor = Color.DimGray;
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public event EventHandler PageChanged;

        public int CurrentPage { get; private set; }

        public PrintingSystem PrintingSystem
        {
            get { return ps; }
            set
            {
                ps = value;
                ClearCache();
                CurrentPage = 0;
                UpdateExtent();
                AutoScrollPosition = Point.Empty;
                Invalidate();
                if (PageChanged != null) PageChanged(this, EventArgs.Empty);
            }
        }

        public float Zoom
        {
            get { return zoom; }
            set
            {
                zoom = value;
                ClearCache();
                UpdateExtent();
                ShowPage(CurrentPage);
                Invalidate();
            }
        }

        private Size PagePixels
        {
            get
            {
                SizeF s = ps == null ? new SizeF(850, 1100) : ps.PageSize;
                return new Size((int)(s.Width * 0.96f * zoom), (int)(s.Height * 0.96f * zoom));
            }
        }

        private int PageCount { get { return ps == null ? 0 : ps.Pages.Count; } }

        private void UpdateExtent()
        {
            Size p = PagePixels;
            AutoScrollMinSize = new Size(p.Width + 2 * Gap, PageCount * (p.Height + Gap) + Gap);
        }

        public void ShowPage(int index)
        {
            if (PageCount == 0) return;
            index = Math.Max(0, Math.Min(PageCount - 1, index));
            CurrentPage = index;
            AutoScrollPosition = new Point(-AutoScrollPosition.X, index * (PagePixels.Height + Gap));
            Invalidate();
            if (PageChanged != null) PageChanged(this, EventArgs.Empty);
        }

        public void ClearCache()
        {
            foreach (Bitmap b in cache.Values) b.Dispose();
            cache.Clear();
            cacheOrder.Clear();
        }

        private Bitmap PageBitmap(int index)
        {
            Bitmap bmp;
            if (cache.TryGetValue(index, out bmp)) return bmp;
            bmp = ps.RenderPage(index, 96f * zoom);
            cache[index] = bmp;
            cacheOrder.Add(index);
            if (cacheOrder.Count > 8)
            {
                int old = cacheOrder[0];
                cacheOrder.RemoveAt(0);
                cache[old].Dispose();
                cache.Remove(old);
            }
            return bmp;
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            int page = (-AutoScrollPosition.Y + ClientSize.Height / 3) / Math.Max(1, PagePixels.Height + Gap);
            page = Math.Max(0, Math.Min(PageCount - 1, page));
            if (page != CurrentPage)
            {
                CurrentPage = page;
                if (PageChanged != null) PageChanged(this, EventArgs.Empty);
            }
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            OnScroll(new ScrollEventArgs(ScrollEventType.ThumbPosition, 0));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (PageCount == 0) return;
            Size p = PagePixels;
            int x = Math.Max(Gap, (ClientSize.Width - p.Width) / 2) + AutoScrollPosition.X;
            for (int i = 0; i < PageCount; i++)
            {
                int y = Gap + i * (p.Height + Gap) + AutoScrollPosition.Y;
                Rectangle r = new Rectangle(x, y, p.Width, p.Height);
                if (r.Bottom < e.ClipRectangle.Top || r.Top > e.ClipRectangle.Bottom) continue;
                e.Graphics.FillRectangle(Brushes.Black, new Rectangle(r.X + 3, r.Y + 3, r.Width, r.Height));
                e.Graphics.DrawImage(PageBitmap(i), r);
                e.Graphics.DrawRectangle(Pens.Black, r);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) ClearCache();
            base.Dispose(disposing);
        }
    }
}
