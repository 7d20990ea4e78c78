/*
 * A dashboard chart control that plots MFI, or normalized MFI, against sample amount for the wells
 * picked in a mini-plate popup. Clicking the X axis opens the popup. Picking wells there, or
 * switching display mode from the right-click menu, calls the owner's SendUpdate callback, while
 * UpdateChart takes a controller, loads plate data into the popup and asks the controller for
 * series covering the selected wells. A right click remembers the clicked chart and shows a menu
 * with Copy, Export and two display-mode check items, which are rebuilt before each opening. Copy
 * and export run only when LogCommand.Log returns true.
 */
namespace MasterPlexPlus_EX.ExChart
{
    using DevExpress.Utils;
    using DevExpress.XtraBars;
    using DevExpress.XtraCharts;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using FactoryProduct;
    using MasterPlexPlus_EX.Dashboard;
    using MasterPlexPlus_UIControls;
    using Part11;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Implements IEXChart so a dashboard can host it, dock it, wire drag handlers and push data
    /// through UpdateChart.
    /// </summary>
    public class EXChart_SampleMFI : UserControl, IEXChart
    {
        private IContainer components;
        private ChartControl chartControl1;
        private ChartControl Chart_SampleMFI;
        private PopupMenu popupMenu_Analyte;
        private BarManager barManager1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private CSMLxMiniPlatePopup csmLxMiniPlatePopup1;
        private PopupMenu popupMenu_RightClick;
        private BarButtonItem barButtonItem_Copy;
        private BarButtonItem barButtonItem_Export;
        /// <summary>
        /// Integer keys mapped to colors, passed with the plate to the popup's SetData on every
        /// UpdateChart.
        /// </summary>
        private Dictionary<int, Color> mMiniPlateColors = new Dictionary<int, Color>();
        /// <summary>
        /// Starts as MFI and is flipped by both check-item handlers; UpdateChart reads it to pick
        /// normalized or raw series and the placeholder title.
        /// </summary>
        private CorrelationOptions mCorrelationOptions = CorrelationOptions.MFI;
        /// <summary>
        /// Set on each right click before the menu appears, so Copy and Export act on the chart
        /// that was clicked.
        /// </summary>
        private ChartControl mChart_CopyHolder;
        /// <summary>
        /// True while the mini-plate popup is open; it stops a second open and is cleared by
        /// CloseUp.
        /// </summary>
        private bool bMiniPlateShowing;
        /// <summary>
        /// Set the first time the popup opens and never cleared here; until then UpdateChart draws
        /// only the "select wells" prompt.
        /// </summary>
        private bool m_bMiniPlateSet;
        private UpdateCallBack mUpdateSelf;
        private DragEventHandler pdd;
        private DragEventHandler pde;

        public EXChart_SampleMFI()
        {
            this.mMiniPlateColors.Add(2, Color.Black);
            this.mMiniPlateColors.Add(1, Color.Yellow);
            this.mMiniPlateColors.Add(4, Color.Green);
            this.mMiniPlateColors.Add(0, Color.White);
            this.InitializeComponent();
            // Empties the popup's selection so the first update starts with no wells chosen.
            this.csmLxMiniPlatePopup1.getSelected().Clear();
            this.csmLxMiniPlatePopup1.CloseUp += new EventHandler(this.csmLxMiniPlatePopup1_CloseUp);
        }

        private void barButtonItem_Copy_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Logging acts as a gate: if Log returns false, nothing reaches the clipboard.
            if (LogCommand.Log(FenleLinCmd.CHART_COPY, this.GetPlate()))
            {
                Image chartImage = EXDB_Controller.GetChartImage(this.mChart_CopyHolder, ImageFormat.Bmp);
                Clipboard.SetData(DataFormats.Bitmap, chartImage);
            }
        }

        private void barButtonItem_Export_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.InitialDirectory = Application.StartupPath;
                // The five filters get FilterIndex values 1 to 5 in this order, so FilterIndex = 2
                // preselects PNG and the switch below must follow the same order.
                dialog.Filter = "Bitmap|*.bmp|PNG|*.png|HTML|*.HTML|PDF|*.pdf|Excel|*.xls";
                dialog.FileName = "";
                dialog.FilterIndex = 2;
                dialog.RestoreDirectory = true;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // For a save to C:\out\a.png, arg becomes "Exported=a.png; Saved=C:\out\a.png;
                    // ".
                    string arg = string.Concat(new object[] { "Exported=", Path.GetFileName(dialog.FileName), "; Saved=", dialog.FileName, "; " });
                    if (LogCommand.Log(FenleLinCmd.CHART_COPY, this.GetPlate(), arg))
                    {
                        try
                        {
                            switch (dialog.FilterIndex)
                            {
                                case 1:
                                    this.mChart_CopyHolder.ExportToImage(dialog.FileName, ImageFormat.Bmp);
                                    break;

                                case 2:
                                    this.mChart_CopyHolder.ExportToImage(dialog.FileName, ImageFormat.Png);
                                    break;

                                case 3:
                                    this.mChart_CopyHolder.ExportToHtml(dialog.FileName);
                                    // Only the HTML export goes through
                                    // DigitalSignature.SaveTextFile; when that returns false the
                                    // user is warned and the exported file is deleted, so no
                                    // unsecured copy is left.
                                    if (!DigitalSignature.SaveTextFile(dialog.FileName))
                                    {
                                        XtraMessageBox.Show("Unable to secure file. Please try again.", "Warning!", MessageBoxButtons.OK);
                                        if (File.Exists(dialog.FileName))
                                        {
                                            File.Delete(dialog.FileName);
                                        }
                                    }
                                    break;

                                case 4:
                                    this.mChart_CopyHolder.ExportToPdf(dialog.FileName);
                                    break;

                                case 5:
                                    this.mChart_CopyHolder.ExportToXls(dialog.FileName);
                                    break;
                            }
                        }
                        catch (Exception exception)
                        {
                            // Any export failure is shown to the user, preferring the inner
                            // exception's message.
                            if (exception != null)
                            {
                                if (exception.InnerException != null)
                                {
                                    MessageBox.Show(exception.InnerException.Message);
                                }
                                else
                                {
                                    MessageBox.Show(exception.Message);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void Chart_SampleMFI_ObjectHotTracked(object sender, HotTrackEventArgs e)
        {
            // Cancels hot tracking for everything except axis titles and the X axis, so only those
            // highlight under the mouse.
            if (!(e.Object is AxisTitle) && !(e.Object is AxisX))
            {
                e.Cancel = true;
            }
        }

        private void Chart_SampleMFI_ObjectSelected(object sender, HotTrackEventArgs e)
        {
            if (!this.bMiniPlateShowing)
            {
                // Only the main diagram's X axis opens the popup. Every selection made while the
                // popup is closed is cancelled, so nothing stays selected on the chart.
                if ((e.Object is Axis) && ReferenceEquals(e.Object, ((XYDiagram)this.Chart_SampleMFI.Diagram).AxisX))
                {
                    this.csmLxMiniPlatePopup1.ShowPopup(MousePosition);
                    this.m_bMiniPlateSet = true;
                    this.bMiniPlateShowing = true;
                }
                e.Cancel = true;
            }
        }

        private void Chart_Wells_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The cast relies on only chart controls sending this event; here Chart_SampleMFI
                // is the only subscriber.
                ChartControl control = sender as ChartControl;
                this.mChart_CopyHolder = control;
                this.popupMenu_RightClick.ShowPopup(MousePosition);
            }
        }

        private void csmLxMiniPlatePopup1_CloseUp(object sender, EventArgs e)
        {
            this.bMiniPlateShowing = false;
        }

        /// <summary>
        /// The selected list itself is ignored; the owner re-reads the selection through
        /// getSelected when it calls UpdateChart.
        /// </summary>
        private void csmLxMiniPlatePopup1_OnCSMLxMiniPlateSelection(List<int> selected)
        {
            if (this.SendUpdate != null)
            {
                this.SendUpdate();
            }
        }

        public void DockFill()
        {
            this.Dock = DockStyle.Fill;
        }

        public void DoDragDrop(object sender, DragEventArgs e)
        {
        }

        public void DragEnter(object sender, DragEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The 0x1bf by 0x191 sizes are 447 by 401 pixels, and the four
        /// zero-thickness dock controls frame that area for the bar manager.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            SideBySideBarSeriesLabel label = new SideBySideBarSeriesLabel();
            SideBySideBarSeriesLabel label2 = new SideBySideBarSeriesLabel();
            ChartTitle title = new ChartTitle();
            this.chartControl1 = new ChartControl();
            this.Chart_SampleMFI = new ChartControl();
            this.popupMenu_Analyte = new PopupMenu(this.components);
            this.barManager1 = new BarManager(this.components);
            this.barDockControlTop = new BarDockControl();
            this.barDockControlBottom = new BarDockControl();
            this.barDockControlLeft = new BarDockControl();
            this.barDockControlRight = new BarDockControl();
            this.barButtonItem_Copy = new BarButtonItem();
            this.barButtonItem_Export = new BarButtonItem();
            this.csmLxMiniPlatePopup1 = new CSMLxMiniPlatePopup();
            this.popupMenu_RightClick = new PopupMenu(this.components);
            this.chartControl1.BeginInit();
            label.BeginInit();
            this.Chart_SampleMFI.BeginInit();
            label2.BeginInit();
            this.popupMenu_Analyte.BeginInit();
            this.barManager1.BeginInit();
            this.csmLxMiniPlatePopup1.BeginInit();
            this.popupMenu_RightClick.BeginInit();
            base.SuspendLayout();
            this.chartControl1.Location = new Point(0, 0);
            this.chartControl1.Name = "chartControl1";
            this.chartControl1.SeriesSerializable = new Series[0];
            label.LineVisible = true;
            this.chartControl1.SeriesTemplate.Label = label;
            this.chartControl1.Size = new Size(300, 200);
            this.chartControl1.TabIndex = 0;
            this.Chart_SampleMFI.Dock = DockStyle.Fill;
            this.Chart_SampleMFI.Location = new Point(0, 0);
            this.Chart_SampleMFI.Name = "Chart_SampleMFI";
            this.Chart_SampleMFI.RuntimeSelection = true;
            this.Chart_SampleMFI.SeriesSerializable = new Series[0];
            label2.LineVisible = true;
            this.Chart_SampleMFI.SeriesTemplate.Label = label2;
            this.Chart_SampleMFI.Size = new Size(0x1bf, 0x191);
            this.Chart_SampleMFI.TabIndex = 0;
            title.Font = new Font("Tahoma", 12f);
            title.Text = "MFI / Sample Amount Correlation";
            this.Chart_SampleMFI.Titles.AddRange(new ChartTitle[] { title });
            this.Chart_SampleMFI.MouseClick += new MouseEventHandler(this.Chart_Wells_MouseClick);
            this.Chart_SampleMFI.ObjectSelected += new HotTrackEventHandler(this.Chart_SampleMFI_ObjectSelected);
            this.Chart_SampleMFI.ObjectHotTracked += new HotTrackEventHandler(this.Chart_SampleMFI_ObjectHotTracked);
            this.popupMenu_Analyte.Manager = this.barManager1;
            this.popupMenu_Analyte.Name = "popupMenu_Analyte";
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new BarItem[] { this.barButtonItem_Copy, this.barButtonItem_Export });
            this.barManager1.MaxItemId = 6;
            this.barDockControlTop.Dock = DockStyle.Top;
            this.barDockControlTop.Location = new Point(0, 0);
            this.barDockControlTop.Size = new Size(0x1bf, 0);
            this.barDockControlBottom.Dock = DockStyle.Bottom;
            this.barDockControlBottom.Location = new Point(0, 0x191);
            this.barDockControlBottom.Size = new Size(0x1bf, 0);
            this.barDockControlLeft.Dock = DockStyle.Left;
            this.barDockControlLeft.Location = new Point(0, 0);
            this.barDockControlLeft.Size = new Size(0, 0x191);
            this.barDockControlRight.Dock = DockStyle.Right;
            this.barDockControlRight.Location = new Point(0x1bf, 0);
            this.barDockControlRight.Size = new Size(0, 0x191);
            this.barButtonItem_Copy.Caption = "Copy";
            this.barButtonItem_Copy.Id = 0;
            this.barButtonItem_Copy.Name = "barButtonItem_Copy";
            this.barButtonItem_Copy.ItemClick += new ItemClickEventHandler(this.barButtonItem_Copy_ItemClick);
            this.barButtonItem_Export.Caption = "Export";
            this.barButtonItem_Export.Id = 1;
            this.barButtonItem_Export.Name = "barButtonItem_Export";
            this.barButtonItem_Export.ItemClick += new ItemClickEventHandler(this.barButtonItem_Export_ItemClick);
            this.csmLxMiniPlatePopup1.AutoSize = true;
            this.csmLxMiniPlatePopup1.BorderStyle = BorderStyles.NoBorder;
            this.csmLxMiniPlatePopup1.GridFont = new Font("Microsoft Sans Serif", 6.5f);
            this.csmLxMiniPlatePopup1.Location = new Point(0, 0);
            this.csmLxMiniPlatePopup1.Manager = this.barManager1;
            this.csmLxMiniPlatePopup1.MaximumSize = new Size(640, 480);
            this.csmLxMiniPlatePopup1.Name = "csmLxMiniPlatePopup1";
            this.csmLxMiniPlatePopup1.Size = new Size(400, 200);
            this.csmLxMiniPlatePopup1.TabIndex = 0;
            this.csmLxMiniPlatePopup1.Visible = false;
            this.csmLxMiniPlatePopup1.OnCSMLxMiniPlateSelection += new CSMLxMiniPlatePopup.OnCSMLxMiniPlateSelectionHandler(this.csmLxMiniPlatePopup1_OnCSMLxMiniPlateSelection);
            this.popupMenu_RightClick.LinksPersistInfo.AddRange(new LinkPersistInfo[] { new LinkPersistInfo(this.barButtonItem_Copy), new LinkPersistInfo(this.barButtonItem_Export) });
            this.popupMenu_RightClick.Manager = this.barManager1;
            this.popupMenu_RightClick.MenuDrawMode = MenuDrawMode.SmallImagesText;
            this.popupMenu_RightClick.Name = "popupMenu_RightClick";
            this.popupMenu_RightClick.BeforePopup += new CancelEventHandler(this.popupMenu_RightClick_BeforePopup);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.Chart_SampleMFI);
            base.Controls.Add(this.barDockControlLeft);
            base.Controls.Add(this.barDockControlRight);
            base.Controls.Add(this.barDockControlBottom);
            base.Controls.Add(this.barDockControlTop);
            base.Name = "EXChart_SampleMFI";
            base.Size = new Size(0x1bf, 0x191);
            label.EndInit();
            this.chartControl1.EndInit();
            label2.EndInit();
            this.Chart_SampleMFI.EndInit();
            this.popupMenu_Analyte.EndInit();
            this.barManager1.EndInit();
            this.csmLxMiniPlatePopup1.EndInit();
            this.popupMenu_RightClick.EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Both handlers do the same toggle, so ticking either check item switches to the other
        /// mode and then asks the owner to redraw.
        /// </summary>
        private void MFICheckChanged(object sender, ItemClickEventArgs e)
        {
            this.mCorrelationOptions = (this.mCorrelationOptions == CorrelationOptions.NormalizedMFI) ? CorrelationOptions.MFI : CorrelationOptions.NormalizedMFI;
            this.SendUpdate();
        }

        private void NormalizedCheckChanged(object sender, ItemClickEventArgs e)
        {
            this.mCorrelationOptions = (this.mCorrelationOptions == CorrelationOptions.NormalizedMFI) ? CorrelationOptions.MFI : CorrelationOptions.NormalizedMFI;
            this.SendUpdate();
        }

        /// <summary>
        /// Before each opening, every BarCheckItem the manager holds is removed and a fresh pair is
        /// added, each built with its checked state taken from the current mCorrelationOptions.
        /// </summary>
        private void popupMenu_RightClick_BeforePopup(object sender, CancelEventArgs e)
        {
            List<BarItem> list = new List<BarItem>();
            foreach (BarItem item in this.popupMenu_RightClick.Manager.Items)
            {
                if (item is BarCheckItem)
                {
                    list.Add(item);
                }
            }
            foreach (BarItem item2 in list)
            {
                this.popupMenu_RightClick.Manager.Items.Remove(item2);
            }
            BarCheckItem item3 = new BarCheckItem(this.barManager1, this.mCorrelationOptions == CorrelationOptions.MFI) {
                Caption = "Display MFI"
            };
            item3.CheckedChanged += new ItemClickEventHandler(this.MFICheckChanged);
            this.popupMenu_RightClick.AddItem(item3);
            item3 = new BarCheckItem(this.barManager1, this.mCorrelationOptions == CorrelationOptions.NormalizedMFI) {
                Caption = "Display Normalized MFI"
            };
            item3.CheckedChanged += new ItemClickEventHandler(this.NormalizedCheckChanged);
            this.popupMenu_RightClick.AddItem(item3);
            // Index 2 is the first added check item, after the Copy and Export links, so a group
            // separator is drawn above the pair.
            this.popupMenu_RightClick.ItemLinks[2].BeginGroup = true;
        }

        public string GetChartName()
        {
            // A fixed display name, the same whatever the current data.
            return "Sample MFI Comparison";
        }

        public string GetChartTitle()
        {
            return "bleh";
        }

        /// <summary>
        /// Finds the plate through the parent form's Tag when it implements IFactoryProduct,
        /// otherwise returns null; the result is passed to LogCommand.Log.
        /// </summary>
        private FactoryProduct.Component GetPlate()
        {
            IFactoryProduct parentForm = this.ParentForm.Tag as IFactoryProduct;
            if (parentForm != null)
            {
                return parentForm.GetPlate(this.ParentForm);
            }
            return null;
        }

        /// <summary>
        /// Falls back to a prompt when the controller returns no series, the chart has no diagram,
        /// or the popup has never been opened. Otherwise it styles both axes and replaces the
        /// chart's series with the controller's.
        /// </summary>
        public void UpdateChart(ExChartController controller)
        {
            this.csmLxMiniPlatePopup1.SetData(controller.CMLPlate, this.mMiniPlateColors);
            Series[] sampleVsMfi = controller.GetSampleVsMfi(this.csmLxMiniPlatePopup1.getSelected(), this.mCorrelationOptions == CorrelationOptions.NormalizedMFI);
            if ((sampleVsMfi == null) || (this.Chart_SampleMFI.Diagram == null) || !this.m_bMiniPlateSet)
            {
                // For example, in NormalizedMFI mode the title becomes "Normalized / Sample
                // Chart".
                this.Chart_SampleMFI.Titles[0].Text = ((this.mCorrelationOptions == CorrelationOptions.MFI) ? "MFI" : "Normalized") + " / Sample Chart";
                this.Chart_SampleMFI.Series.Add(new Series());
                ((XYDiagram) this.Chart_SampleMFI.Diagram).AxisX.Title.Text = "Click here to select wells";
                ((XYDiagram) this.Chart_SampleMFI.Diagram).AxisX.Title.Visible = true;
            }
            else
            {
                this.Chart_SampleMFI.Series.Add(new Series());
                this.Chart_SampleMFI.Legend.Visible = false;
                ((XYDiagram) this.Chart_SampleMFI.Diagram).AxisX.Title.Visible = true;
                ((XYDiagram) this.Chart_SampleMFI.Diagram).AxisX.Title.Text = "Sample Amount";
                ((XYDiagram) this.Chart_SampleMFI.Diagram).AxisX.Title.Font = new Font(FontFamily.GenericSansSerif, 9f);
                ((XYDiagram) this.Chart_SampleMFI.Diagram).AxisX.Label.Font = new Font(FontFamily.GenericSansSerif, 8f);
                ((XYDiagram) this.Chart_SampleMFI.Diagram).AxisX.Label.Antialiasing = true;
                ((XYDiagram) this.Chart_SampleMFI.Diagram).AxisY.Title.Visible = true;
                ((XYDiagram) this.Chart_SampleMFI.Diagram).AxisY.Title.Text = "MFI";
                ((XYDiagram) this.Chart_SampleMFI.Diagram).AxisY.Title.Font = new Font(FontFamily.GenericSansSerif, 9f);
                ((XYDiagram) this.Chart_SampleMFI.Diagram).AxisY.Label.Font = new Font(FontFamily.GenericSansSerif, 8f);
                ((XYDiagram) this.Chart_SampleMFI.Diagram).AxisY.Label.Antialiasing = true;
                // Clears everything added before, including the empty series just added, so only
                // the controller's series remain.
                this.Chart_SampleMFI.Series.Clear();
                this.Chart_SampleMFI.Series.AddRange(sampleVsMfi);
                // The subtitle is created once and reused on later updates.
                if (this.Chart_SampleMFI.Titles.Count == 1)
                {
                    this.Chart_SampleMFI.Titles.Add(new ChartTitle());
                }
                // Reads the subtitle from the Tag of the second series, so this branch needs at
                // least two series with a non-null Tag there.
                this.Chart_SampleMFI.Titles[1].Text = sampleVsMfi[1].Tag.ToString();
                this.Chart_SampleMFI.Titles[1].Font = new Font(FontFamily.GenericSerif, 8f);
                // Turns range auto back on on every update so the axes fit the new data even after
                // the user has zoomed or scrolled.
                if (this.Chart_SampleMFI.Diagram is XYDiagram)
                {
                    ((XYDiagram) this.Chart_SampleMFI.Diagram).EnableScrolling = true;
                    ((XYDiagram) this.Chart_SampleMFI.Diagram).EnableZooming = true;
                    ((XYDiagram) this.Chart_SampleMFI.Diagram).AxisX.Range.Auto = true;
                    ((XYDiagram) this.Chart_SampleMFI.Diagram).AxisY.Range.Auto = true;
                }
            }
        }

        /// <summary>
        /// Owner-supplied redraw callback, called on well selection and on each mode toggle.
        /// </summary>
        public UpdateCallBack SendUpdate
        {
            get
            {
                return this.mUpdateSelf;
            }
            set
            {
                this.mUpdateSelf = value;
            }
        }

        /// <summary>
        /// The setter unhooks the previous handler before hooking the new one, so assigning it
        /// again does not attach the handler twice.
        /// </summary>
        public DragEventHandler ParentDragDrop
        {
            get
            {
                return this.pdd;
            }
            set
            {
                if (this.pdd != null)
                {
                    this.Chart_SampleMFI.DragDrop -= this.pdd;
                }
                this.pdd = value;
                this.Chart_SampleMFI.DragDrop += this.pdd;
            }
        }

        /// <summary>
        /// Same replace-then-attach pattern as ParentDragDrop, for DragEnter on the chart.
        /// </summary>
        public DragEventHandler ParentDragEnter
        {
            get
            {
                return this.pde;
            }
            set
            {
                if (this.pde != null)
                {
                    this.Chart_SampleMFI.DragEnter -= this.pde;
                }
                this.pde = value;
                this.Chart_SampleMFI.DragEnter += this.pde;
            }
        }

        /// <summary>
        /// Reads and writes the control's own Parent, letting the host re-parent it through the
        /// interface.
        /// </summary>
        public Control MyParent
        {
            get
            {
                return base.Parent;
            }
            set
            {
                base.Parent = value;
            }
        }
    }
}
