/*
 * A user control that charts per-well series and lets the user pick wells from a mini-plate popup,
 * which opens when the X axis is clicked. UpdateChart asks the controller for paired series, built
 * from the popup's current selection and the line/area option. It shows the even-indexed series as
 * MFI on the primary Y axis and the odd-indexed series as normalized MFI on a secondary Y axis,
 * each gated by its display flag. A right-click menu flips those flags and the graph option; each
 * flip then calls SendUpdate. Copy and Export act on the chart captured at right-click, and they
 * go ahead only if LogCommand.Log succeeds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraCharts;
using MasterPlexPlus_UIControls;
using System.Drawing;
using DevExpress.XtraCharts.Native;
using MasterPlexPlus_EX.Dashboard;
using System.Drawing.Imaging;
using FactoryProduct;
using System.IO;
using DevExpress.XtraBars;
using Part11;
using DevExpress.XtraEditors;


namespace MasterPlexPlus_EX.ExChart
{
    public partial class EXChart_WellChart : DevExpress.XtraEditors.XtraUserControl, IEXChart
    {
        public EXChart_WellChart()
        {
            // Both views start enabled, so a first build shows MFI and normalized series together.
            m_bDisplayMFI = true;
            m_bDisplayNormalized = true;
            // Colour map handed to the mini-plate popup on every UpdateChart; the int keys are
            // passed through as the popup expects them.
            mMiniPlateColors = new Dictionary<int, Color>();
            mMiniPlateColors.Add(2, Color.Black);
            mMiniPlateColors.Add(1, Color.Yellow);
            mMiniPlateColors.Add(4, Color.Green);
            mMiniPlateColors.Add(0, Color.White);
            InitializeComponent();
            // Clearing the popup's selection here means no wells are selected until the user picks
            // some.
            this.csmLxMiniPlatePopup1.getSelected().Clear();
            this.csmLxMiniPlatePopup1.CloseUp += new EventHandler(csmLxMiniPlatePopup1_CloseUp);
        }

        /// <summary>
        /// Resetting the flag on close-up lets the next X-axis click open the popup again.
        /// </summary>
        void csmLxMiniPlatePopup1_CloseUp(object sender, EventArgs e)
        {
            this.bMiniPlateShowing = false;
        }
        
        Dictionary<int, Color> mMiniPlateColors;

        public void UpdateChart(ExChartController controller)
        {
            csmLxMiniPlatePopup1.SetData(controller.CMLPlate, mMiniPlateColors);
            Series[] wellSeries = controller.getChartSeries_Wells(csmLxMiniPlatePopup1.getSelected(), mChartOption);
            // Until the popup has been opened once, or when there is no series data or diagram,
            // only the axis caption prompting a well pick is shown. The diagram is left otherwise
            // untouched.
            if (wellSeries == null || this.Chart_Wells.Diagram == null || !this.m_bMiniPlateSet)
            {
                this.Chart_Wells.Series.Add(new Series());
                ((XYDiagram)this.Chart_Wells.Diagram).AxisX.Title.Text = "Click here to select wells";
                ((XYDiagram)this.Chart_Wells.Diagram).AxisX.Title.Visible = true;
                return;
            }

            ((XYDiagram)this.Chart_Wells.Diagram).AxisX.Title.Text = "Samples (Well Position)";
            ((XYDiagram)this.Chart_Wells.Diagram).AxisX.Title.Visible = true;

            // Drops the previous build's series so each call redraws from the controller's current
            // output.
            this.Chart_Wells.Series.Clear();
            // The title is created once and reused; later calls only refresh its text and look.
            if (this.Chart_Wells.Titles.Count == 0)
            {
                this.Chart_Wells.Titles.Add(new ChartTitle());
                this.Chart_Wells.Titles[0].Font = new Font(FontFamily.GenericSerif, 11);
            }
            this.Chart_Wells.Titles[0].Visible = true;
            this.Chart_Wells.Titles[0].Text = controller.getWellChartTitle();
            this.Chart_Wells.Titles[0].Antialiasing = true;
            this.Chart_Wells.Legend.Font = new Font("Tahoma", 7);
            this.Chart_Wells.Legend.Antialiasing = true;
            this.Chart_Wells.Legend.MarkerSize = new Size(5, 1);

            // An empty series goes in ahead of the well series, so the well series start at index
            // 1 in Chart_Wells.Series.
            this.Chart_Wells.Series.Add(new Series());
            ((XYDiagram)this.Chart_Wells.Diagram).AxisX.Label.Angle = 90;
            ((XYDiagram)this.Chart_Wells.Diagram).AxisX.Label.Font =
                new Font(FontFamily.GenericSansSerif, 6);
            ((XYDiagram)this.Chart_Wells.Diagram).AxisX.Label.Antialiasing = true;
            // Axis titling and the secondary axis are set up only inside this Capacity test. When
            // it is skipped, the axes keep the titles and fonts from the earlier build.
            if (((XYDiagram)this.Chart_Wells.Diagram).SecondaryAxesY.Capacity < 1)
            {
                if (this.m_bDisplayNormalized)
                {
                    XYDiagram diagram = (XYDiagram)Chart_Wells.Diagram;
                    // The axis is named "Normalization Ratio", but its visible title is set to the
                    // separate text below.
                    SecondaryAxisY normAxis = new SecondaryAxisY("Normalization Ratio");
                    diagram.SecondaryAxesY.Add(normAxis);
                    ((XYDiagram)this.Chart_Wells.Diagram).SecondaryAxesY[0].Title.Text =
                        "Normalilzed MFI";
                    ((XYDiagram)this.Chart_Wells.Diagram).SecondaryAxesY[0].Title.Font =
                        new Font(FontFamily.GenericSansSerif, 10);
                    ((XYDiagram)this.Chart_Wells.Diagram).SecondaryAxesY[0].Title.Antialiasing = true;
                    ((XYDiagram)this.Chart_Wells.Diagram).SecondaryAxesY[0].Label.Font =
                        new Font(FontFamily.GenericSansSerif, 8);
                    ((XYDiagram)this.Chart_Wells.Diagram).SecondaryAxesY[0].Label.Antialiasing = true;
                    ((XYDiagram)this.Chart_Wells.Diagram).SecondaryAxesY[0].Title.Visible = true;
                }
                if (this.m_bDisplayMFI)
                {
                    ((XYDiagram)this.Chart_Wells.Diagram).AxisY.Title.Text =
                    "MFI";
                ((XYDiagram)this.Chart_Wells.Diagram).AxisY.Title.Font =
                    new Font(FontFamily.GenericSansSerif, 10);
                ((XYDiagram)this.Chart_Wells.Diagram).AxisY.Title.Antialiasing = true;
                ((XYDiagram)this.Chart_Wells.Diagram).AxisY.Title.Visible = true;
                ((XYDiagram)this.Chart_Wells.Diagram).AxisY.Label.Font =
                    new Font(FontFamily.GenericSansSerif, 8);
                ((XYDiagram)this.Chart_Wells.Diagram).AxisY.Label.Antialiasing = true;
                }
            }

            // With sorting off, series keep the order they are added in: all MFI series first,
            // then all normalized ones.
            Chart_Wells.SeriesSorting = SortingMode.None;
            // Walks the series in pairs. With four series, i=1 thins series 0 and moves series 1
            // to the secondary axis, and i=3 does the same for series 2 and 3. With five series,
            // series 4 is never thinned here.
            for (int i = 1; i < wellSeries.Length; i += 2)
            {
                ((LineSeriesView)wellSeries[i - 1].View).LineStyle.Thickness = 1;
                if (((XYDiagram)Chart_Wells.Diagram).SecondaryAxesY.Count > 0)
                    ((LineSeriesView)wellSeries[i].View).AxisY = ((XYDiagram)Chart_Wells.Diagram).SecondaryAxesY[0];
            }
            // Even indexes 0, 2, 4 and so on are the MFI member of each pair.
            if (this.m_bDisplayMFI)
            {
                for (int i = 0; i < wellSeries.Length; i += 2)
                {
                    Chart_Wells.Series.Add(wellSeries[i]);
                }
            }

            // Odd indexes 1, 3 and so on are the normalized member, already bound to the secondary
            // axis above when one exists.
            if (this.m_bDisplayNormalized)
            {
                for (int i = 1; i < wellSeries.Length; i += 2)
                {
                    Chart_Wells.Series.Add(wellSeries[i]);
                }
            }
            // Auto ranges let the axes refit to whichever subset of series was just added.
            if (Chart_Wells.Diagram is XYDiagram)
            {
                ((XYDiagram)Chart_Wells.Diagram).EnableScrolling = true;
                ((XYDiagram)Chart_Wells.Diagram).EnableZooming = true;
                ((XYDiagram)Chart_Wells.Diagram).AxisX.Range.Auto = true;
                ((XYDiagram)Chart_Wells.Diagram).AxisY.Range.Auto = true;
            }
            
        }

        #region IEXChart Members

        public string GetChartTitle()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public string GetChartName()
        {
            return "Well Chart";
        }

        public void DragEnter(object sender, DragEventArgs e)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void DoDragDrop(object sender, DragEventArgs e)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void DockFill()
        {
            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Handler the host supplies for drops on the chart surface.
        /// </summary>
        DragEventHandler pdd;
        public DragEventHandler ParentDragDrop
        {
            set
            {
                // Unhooks the previous handler before hooking the new one, so reassigning does not
                // leave two handlers attached. Assigning null simply detaches the old one.
                if (this.pdd != null)
                    this.Chart_Wells.DragDrop -= this.pdd;
                this.pdd = value;
                this.Chart_Wells.DragDrop += this.pdd;
            }
            get
            {
                return this.pdd;
            }
        }

        DragEventHandler pde;
        public DragEventHandler ParentDragEnter
        {
            set
            {
                if (this.pde != null)
                    this.Chart_Wells.DragEnter -= this.pde;
                this.pde = value;
                this.Chart_Wells.DragEnter += this.pde;
            }
            get
            {
                return this.pde;
            }
        }

        /// <summary>
        /// Passes straight through to the control's Parent.
        /// </summary>
        public Control MyParent
        {
            get
            {
                return this.Parent;
            }
            set
            {
                this.Parent = value;
            }
        }

        /// <summary>
        /// Callback invoked after a well selection or a menu toggle. What it does is decided by
        /// whoever sets it.
        /// </summary>
        UpdateCallBack mUpdate;
        public UpdateCallBack SendUpdate
        {
            set { this.mUpdate = value; }
            get { return this.mUpdate; }
        }
        #endregion


        /// <summary>
        /// Hot tracking is cancelled for everything except axis titles and the X axis, so only
        /// those react to the mouse.
        /// </summary>
        private void Chart_Wells_ObjectHotTracked(object sender, HotTrackEventArgs e)
        {
            if (!(e.Object is AxisTitle) && !(e.Object is AxisX))
            {
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Stays false until the popup has been opened once; UpdateChart shows only the placeholder
        /// while it is false.
        /// </summary>
        bool m_bMiniPlateSet;
        bool m_bDisplayNormalized;
        bool m_bDisplayMFI;
        /// <summary>
        /// True while the popup is open; set when it is shown and cleared by CloseUp.
        /// </summary>
        bool bMiniPlateShowing;
        /// <summary>
        /// Opens the mini-plate popup at the cursor only when the X axis itself is selected and the
        /// popup is not already open. Cancelling every selection keeps the chart from holding a
        /// selected element.
        /// </summary>
        private void Chart_Wells_ObjectSelected(object sender, HotTrackEventArgs e)
        {
            if (this.bMiniPlateShowing)
                return;
            if (e.Object is Axis && e.Object == ((XYDiagram)Chart_Wells.Diagram).AxisX)
            {
                csmLxMiniPlatePopup1.ShowPopup(Control.MousePosition);
                this.m_bMiniPlateSet = true;
                this.bMiniPlateShowing = true;
            }
            e.Cancel = true;
        }

        /// <summary>
        /// Gets the plate from the IFactoryProduct stored in the parent form's Tag. It returns null
        /// when the Tag holds something else, and that null is what the log calls receive.
        /// </summary>
        private Component GetPlate()
        {
            IFactoryProduct p = this.ParentForm.Tag as IFactoryProduct;
            if (p != null)
                return p.GetPlate(this.ParentForm);
            return null;
        }

        /// <summary>
        /// The selected list is not used here; UpdateChart reads the selection straight from the
        /// popup.
        /// </summary>
        private void csmLxMiniPlatePopup1_OnCSMLxMiniPlateSelection(List<int> selected)
        {
            if(this.SendUpdate != null)
                this.SendUpdate();
        }

        /// <summary>
        /// Only right clicks are handled. The clicked chart is stored so Copy and Export act on the
        /// same chart the menu was opened over.
        /// </summary>
        private void Chart_Wells_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Right)
                return;
            ChartControl c = sender as ChartControl;
            this.mChart_CopyHolder = c;
            popupMenu_RightClick.ShowPopup(Control.MousePosition);
        }

        ChartControl mChart_CopyHolder;
        private ChartOptions mChartOption;
        /// <summary>
        /// Rebuilds the four check items on every opening so their checked states match the current
        /// flags. Check items from earlier openings are first removed from the manager. The group
        /// breaks on links 2 and 4 assume the order Copy, Export, MFI, Normalized, Line, Area.
        /// </summary>
        private void popupMenu_RightClick_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            List<BarItem> barItemRemove = new List<BarItem>();
            foreach (BarItem b in this.popupMenu_RightClick.Manager.Items)
                if (b is BarCheckItem)
                    barItemRemove.Add(b);
            foreach (BarItem b in barItemRemove)
                this.popupMenu_RightClick.Manager.Items.Remove(b);
            BarCheckItem barItemMFI = new BarCheckItem(this.barManager1, m_bDisplayMFI);
            barItemMFI.Caption = "Display MFI";
            barItemMFI.CheckedChanged += this.MFICheckChanged;
            this.popupMenu_RightClick.AddItem(barItemMFI);
            barItemMFI = new BarCheckItem(this.barManager1, m_bDisplayNormalized);
            barItemMFI.Caption = "Display Normalized MFI";
            barItemMFI.CheckedChanged += this.NormalizedCheckChanged;
            this.popupMenu_RightClick.AddItem(barItemMFI);


            // Line and Area share one handler; each is checked only when the current option equals
            // it.
            barItemMFI = new BarCheckItem(this.barManager1, mChartOption == ChartOptions.LineGraph);
            barItemMFI.Caption = "Line Graph";
            barItemMFI.CheckedChanged += this.ChartOptionCheckChanged;
            this.popupMenu_RightClick.AddItem(barItemMFI);
            barItemMFI = new BarCheckItem(this.barManager1, mChartOption == ChartOptions.AreaGraph);
            barItemMFI.Caption = "Area Graph";
            barItemMFI.CheckedChanged += this.ChartOptionCheckChanged;
            this.popupMenu_RightClick.AddItem(barItemMFI);


            this.popupMenu_RightClick.ItemLinks[2].BeginGroup = true;
            this.popupMenu_RightClick.ItemLinks[4].BeginGroup = true;

            

        }

        /// <summary>
        /// Flips the stored flag rather than reading the item's checked state, then asks the host
        /// to redraw.
        /// </summary>
        private void NormalizedCheckChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.m_bDisplayNormalized = !this.m_bDisplayNormalized;
            this.SendUpdate();
        }
        private void MFICheckChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.m_bDisplayMFI = !this.m_bDisplayMFI;
            this.SendUpdate();
        }
        /// <summary>
        /// Either graph item swaps the option: AreaGraph becomes LineGraph, and any other value
        /// becomes AreaGraph.
        /// </summary>
        private void ChartOptionCheckChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.mChartOption == ChartOptions.AreaGraph)
                this.mChartOption = ChartOptions.LineGraph;
            else
                this.mChartOption = ChartOptions.AreaGraph;
            this.SendUpdate();
        }
        /// <summary>
        /// Nothing is copied unless the log call succeeds. The chart captured on right-click is
        /// rendered as a bitmap and placed on the clipboard.
        /// </summary>
        private void barButtonItem_Copy_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!LogCommand.Log(FenleLinCmd.D_CHART_COPY, this.GetPlate()))
                return;
            Image chartImage = EXDB_Controller.GetChartImage(this.mChart_CopyHolder, System.Drawing.Imaging.ImageFormat.Bmp);
            Clipboard.SetData(System.Windows.Forms.DataFormats.Bitmap, chartImage);
        }

        private void barButtonItem_Export_ItemClick(object sender, ItemClickEventArgs e)
        {
            // FilterIndex is 1-based and follows the filter string's order, so the default 2
            // selects PNG and the switch below maps 1 to 5 onto BMP, PNG, HTML, PDF and XLS.
            using (SaveFileDialog SFD = new SaveFileDialog())
            {
                SFD.InitialDirectory = Application.StartupPath;
                SFD.Filter = "Bitmap|*.bmp|PNG|*.png|HTML|*.HTML|PDF|*.pdf|Excel|*.xls";
                SFD.FileName = "";
                SFD.FilterIndex = 2;
                SFD.RestoreDirectory = true;
                if (SFD.ShowDialog() == DialogResult.OK)
                {
                    // The log text records the chosen file name, then its full path. Export is
                    // abandoned if logging fails.
                    string Log = "Exported=" + Path.GetFileName(SFD.FileName) + "; Saved=" + SFD.FileName + "; ";
                    if (!LogCommand.Log(FenleLinCmd.D_CHART_COPY, GetPlate(), Log))
                        return;
                    try
                    {
                        switch (SFD.FilterIndex)
                        {
                            case 1:
                                this.mChart_CopyHolder.ExportToImage(SFD.FileName, ImageFormat.Bmp);
                                break;
                            case 2:
                                this.mChart_CopyHolder.ExportToImage(SFD.FileName, ImageFormat.Png);
                                break;
                            case 3:
                                this.mChart_CopyHolder.ExportToHtml(SFD.FileName);
                                // HTML output is passed to DigitalSignature.SaveTextFile. When
                                // that returns false, the user is warned and the exported file is
                                // deleted so it does not remain on disk.
                                if (!DigitalSignature.SaveTextFile(SFD.FileName))
                                {
                                    XtraMessageBox.Show("Unable to secure file. Please try again.", "Warning!", System.Windows.Forms.MessageBoxButtons.OK);
                                    if (File.Exists(SFD.FileName))
                                        File.Delete(SFD.FileName);
                                }
                                break;
                            case 4:
                                this.mChart_CopyHolder.ExportToPdf(SFD.FileName);
                                break;
                            case 5:
                                this.mChart_CopyHolder.ExportToXls(SFD.FileName);
                                break;
                        }
                    }
                    catch (Exception E_X)
                    {
                        if (E_X != null)
                            if (E_X.InnerException != null)
                                MessageBox.Show(E_X.InnerException.Message);
                            else MessageBox.Show(E_X.Message);
                        return;
                    }
                }
            }
        }
    }
}
