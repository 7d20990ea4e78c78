/*
 * A user control that charts correlation series supplied by an ExChartController and lets the user
 * switch between MFI and normalized MFI from a right-click menu. UpdateChart pulls series for the
 * current option. The menu's two check items are rebuilt before each popup, and toggling either
 * one flips the option and invokes the SendUpdate callback, so that callback must be assigned
 * first. Copy and Export act on the chart that was last right-clicked. Both record an EXPORT_DATA
 * entry through LogCommand and produce no output when that call returns false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using MasterPlexPlus_EX.Dashboard;
using Part11;

namespace MasterPlexPlus_EX.ExChart
{
    public partial class EXChart_Correlation : UserControl, IEXChart
    {
        private bool mUseNormalized;
        /// <summary>
        /// Selects which MFI variant UpdateChart requests. It starts as MFI and is flipped by
        /// either menu check item.
        /// </summary>
        private CorrelationOptions mCorrelationOptions;
        /// <summary>
        /// Holds the right-clicked chart. It is set just before the popup opens, so Copy and Export
        /// always have a target.
        /// </summary>
        private ChartControl mChart_CopyHolder;

        public EXChart_Correlation()
        {
            InitializeComponent();
            mCorrelationOptions = CorrelationOptions.MFI;
        }

        #region Implementation of IEXChart
        public void UpdateChart(ExChartController controller)
        {
            // Passes true only when the option is NormalizedMFI. An empty result returns early and
            // leaves the existing series and styling in place.
            Series[] seriesarray = controller.getChartSeries_Correlation(mCorrelationOptions == CorrelationOptions.NormalizedMFI);

            if (seriesarray.Length== 0) 
                return;

            Chart_Correlation.Legend.Font = new Font(FontFamily.GenericSansSerif, 7);
            Chart_Correlation.Legend.Antialiasing = true;
            Chart_Correlation.Legend.MarkerSize = new Size(10, 10);

            // Clearing first replaces the previous series instead of appending to them on every
            // update.
            Chart_Correlation.Series.Clear();
            Chart_Correlation.Series.AddRange(seriesarray);    

            ((XYDiagram) Chart_Correlation.Diagram).AxisX.Label.Font = new Font(FontFamily.GenericSansSerif, 8);
            ((XYDiagram) Chart_Correlation.Diagram).AxisX.Label.Antialiasing = true;
            ((XYDiagram) Chart_Correlation.Diagram).AxisY.Label.Font = new Font(FontFamily.GenericSansSerif, 8);
            ((XYDiagram) Chart_Correlation.Diagram).AxisY.Label.Antialiasing = true;

            // Turns on scrolling and zooming and resets both axes to automatic ranges so they
            // refit the newly added series.
            if (Chart_Correlation.Diagram is XYDiagram)
            {
                ((XYDiagram2D) ((XYDiagram) Chart_Correlation.Diagram)).EnableScrolling = true;
                ((XYDiagram2D) ((XYDiagram) Chart_Correlation.Diagram)).EnableZooming = true;
                ((XYDiagram) Chart_Correlation.Diagram).AxisX.Range.Auto = true;
                ((XYDiagram) Chart_Correlation.Diagram).AxisY.Range.Auto = true;
            }
        }

        public string GetChartTitle()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public string GetChartName()
        {
            return "Control Treatment Chart";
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
            Dock = DockStyle.Fill;
        }

        private DragEventHandler pdd;

        /// <summary>
        /// The setter detaches the previous handler before attaching the new one, so reassigning
        /// never leaves two handlers on the chart's DragDrop.
        /// </summary>
        public DragEventHandler ParentDragDrop
        {
            get { return pdd; }
            set
            {
                if (pdd != null)
                    Chart_Correlation.DragDrop -= pdd;
                pdd = value;
                Chart_Correlation.DragDrop += pdd;
            }
        }

        private DragEventHandler pde;

        /// <summary>
        /// Same swap rule as ParentDragDrop, applied to the chart's DragEnter event.
        /// </summary>
        public DragEventHandler ParentDragEnter
        {
            get { return pde; }
            set
            {
                if (pde != null)
                    Chart_Correlation.DragEnter -= pde;
                pde = value;
                Chart_Correlation.DragEnter += pde;
            }
        }

        public Control MyParent
        {
            get { return Parent; }
            set { Parent = value; }
        }

        private UpdateCallBack mUpdate;

        /// <summary>
        /// Invoked directly by both option handlers after they change mCorrelationOptions.
        /// </summary>
        public UpdateCallBack SendUpdate
        {
            get { return mUpdate; }
            set { mUpdate = value; }
        }
        #endregion

        /// <summary>
        /// Only a right click opens the menu. The popup is placed at the screen-coordinate mouse
        /// position.
        /// </summary>
        private void Chart_Correlation_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right) return;
            ChartControl chart = sender as ChartControl;
            mChart_CopyHolder = chart;
            popupMenu_RightClick.ShowPopup(MousePosition);
        }

        private void barButtonItem_Copy_ItemClick(object sender, ItemClickEventArgs e)
        {
            // If the audit log call fails, nothing is placed on the clipboard.
            if (!LogCommand.Log(FenleLinCmd.EXPORT_DATA, GetPlate())) return;

            // The chart is rendered as a BMP image and stored under the Bitmap clipboard format.
            var img = EXDB_Controller.GetChartImage(mChart_CopyHolder, System.Drawing.Imaging.ImageFormat.Bmp);
            Clipboard.SetData(DataFormats.Bitmap, img);
        }

        private void barButtonItem_Export_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.InitialDirectory = Application.StartupPath;
                // The order of the filter entries defines FilterIndex, which is 1-based. Bitmap is
                // 1, PNG 2, HTML 3, PDF 4 and Excel 5, so FilterIndex 2 preselects PNG.
                sfd.Filter = "Bitmap|*.bmp|PNG|*.png|HTML|*.HTML|PDF|*.pdf|Excel|*.xls";
                sfd.FileName = "";
                sfd.FilterIndex = 2;
                sfd.RestoreDirectory = true;

                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // For a file named chart.png this gives "Exported=chart.png; Saved=" followed
                    // by the full path.
                    var comment = "Exported=" + System.IO.Path.GetFileName(sfd.FileName) + "; Saved=" + sfd.FileName + "; ";

                    // The log entry is written before any file, so a failed log leaves nothing on
                    // disk.
                    if (!LogCommand.Log(FenleLinCmd.EXPORT_DATA, GetPlate(), comment)) return;

                    try
                    {
                        switch (sfd.FilterIndex)
                        {
                            case 1:
                                mChart_CopyHolder.ExportToImage(sfd.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
                                break;
                            case 2:
                                mChart_CopyHolder.ExportToImage(sfd.FileName, System.Drawing.Imaging.ImageFormat.Png);
                                break;
                            case 3:
                                mChart_CopyHolder.ExportToHtml(sfd.FileName);

                                // Only HTML output is passed to DigitalSignature. If securing it
                                // fails, the user is warned and the exported file is deleted so no
                                // unsecured copy remains.
                                if (!DigitalSignature.SaveTextFile(sfd.FileName))
                                {
                                    XtraMessageBox.Show("Unable to secure file. Please try again.", "Warning!", MessageBoxButtons.OK);
                                    if (System.IO.File.Exists(sfd.FileName))
                                        System.IO.File.Delete(sfd.FileName);
                                }
                                break;
                            case 4:
                                mChart_CopyHolder.ExportToPdf(sfd.FileName);
                                break;
                            case 5:
                                mChart_CopyHolder.ExportToXls(sfd.FileName);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        if (ex != null)
                        {
                            // The inner exception's message is shown when one exists, since it
                            // usually carries the underlying cause.
                            if (ex.InnerException != null)
                                MessageBox.Show(ex.InnerException.Message);
                            else
                                MessageBox.Show(ex.Message);
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the parent form's Tag is not an IFactoryProduct. That null is then
        /// passed on to LogCommand.Log.
        /// </summary>
        private FactoryProduct.Component GetPlate()
        {
            FactoryProduct.IFactoryProduct fp = ParentForm.Tag as FactoryProduct.IFactoryProduct;

            if (fp != null)
                return fp.GetPlate(ParentForm);

            return null;
        }

        private void popupMenu_RightClick_BeforePopup(object sender, CancelEventArgs e)
        {
            // Check items from earlier popups are collected first and removed afterwards, because
            // removing them while enumerating Items would modify the collection mid-loop.
            var list = new List<BarItem>();

            foreach (var barItem in popupMenu_RightClick.Manager.Items)
            {
                if (barItem is BarCheckItem)
                    list.Add((BarItem)barItem);
            }

            foreach (var barItem in list)
            {
                popupMenu_RightClick.Manager.Items.Remove(barItem);
            }

            // Each item's checked state mirrors the current option, so exactly one of the two
            // appears checked.
            BarCheckItem barCheckItem = new BarCheckItem(barManager1, mCorrelationOptions == CorrelationOptions.MFI);
            barCheckItem.Caption = "Display MFI";
            barCheckItem.CheckedChanged += MFICheckChanged;
            popupMenu_RightClick.AddItem(barCheckItem); 
            
            barCheckItem = new BarCheckItem(barManager1, mCorrelationOptions == CorrelationOptions.NormalizedMFI);
            barCheckItem.Caption = "Display Normalized MFI";
            barCheckItem.CheckedChanged += NormalizedCheckChanged;
            popupMenu_RightClick.AddItem(barCheckItem); 

            // Copy and Export come from the designer as links 0 and 1, so link 2 is "Display MFI"
            // and a separator is drawn above it.
            popupMenu_RightClick.ItemLinks[2].BeginGroup = true; 
        }

        void NormalizedCheckChanged(object sender, ItemClickEventArgs e)
        {
            // This flips the option rather than setting it. For example, from MFI, checking
            // "Display Normalized MFI" gives NormalizedMFI, and unchecking "Display MFI" from MFI
            // also gives NormalizedMFI.
            mCorrelationOptions = mCorrelationOptions == CorrelationOptions.NormalizedMFI ? CorrelationOptions.MFI : CorrelationOptions.NormalizedMFI;
            SendUpdate();
        }

        void MFICheckChanged(object sender, ItemClickEventArgs e)
        {
            // Uses the same flip as NormalizedCheckChanged, so either item toggles between the two
            // options before the update is requested.
            mCorrelationOptions = mCorrelationOptions == CorrelationOptions.NormalizedMFI ? CorrelationOptions.MFI : CorrelationOptions.NormalizedMFI;
            SendUpdate();
        }
    }
}
