/*
 * Shows a chart that plots one analyte against another, with the X axis analyte and the Y axis
 * analyte each chosen as an index into the bead name list. Clicking an axis records which slot (0
 * for X, 1 for Y) is being edited and opens a popup holding one check item per bead name; picking
 * one stores its index in that slot and invokes the SendUpdate callback supplied by the host.
 * UpdateChart takes bead names and series from an ExChartController, passing both selections and
 * the current MFI or normalized MFI option. A right-click keeps the clicked chart and opens a menu
 * to copy or export it, and both actions are first logged through Part11.LogCommand and abandoned
 * if logging fails.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using System.Drawing;

namespace MasterPlexPlus_EX.ExChart
{
    public partial class EXChart_AnalyteComparison : UserControl,IEXChart
    {
        /// <summary>
        /// Bead names from the last UpdateChart; both analyte selections are indices into this
        /// list, and the axis popup builds its items from it.
        /// </summary>
        List<string> mBeadNames;
        /// <summary>
        /// Chart captured by the last right-click; copy and export act on this chart, and it is set
        /// just before the right-click menu is shown.
        /// </summary>
        ChartControl mChart_CopyHolder;
        MasterPlexPlus_EX.Dashboard.CorrelationOptions mCorrelationOptions;
        UpdateCallBack mUpdateSelf;
        /// <summary>
        /// Which axis the analyte popup is editing: 0 for the X selection, 1 for Y. Being an int
        /// field it starts at 0 until an axis is clicked.
        /// </summary>
        int mSelectedCorrelationAnalyteSlot;

        /// <summary>
        /// Selected bead indices for the X and Y axes; -1 means nothing chosen, which shows the
        /// prompt title and is passed to GetAnalyteComparisonData unchanged.
        /// </summary>
        int m_AnalyteSelection_1;
        int m_AnalyteSelection_2;

        public EXChart_AnalyteComparison()
        {
            InitializeComponent();
            m_AnalyteSelection_1 = -1;
            m_AnalyteSelection_2 = -1;
            // New controls start in raw MFI mode; the two right-click check items switch between
            // this and normalized MFI.
            mCorrelationOptions = MasterPlexPlus_EX.Dashboard.CorrelationOptions.MFI;
            mBeadNames = new List<string>();
        }

        /// <summary>
        /// Lets hover highlighting through only for axes and axis titles, so the axes look
        /// clickable while series, points and other chart elements are never highlighted.
        /// </summary>
        private void Chart_AnalyteComparison_ObjectHotTracked(object sender, HotTrackEventArgs e)
        {
            if (e.Object is AxisTitle)
            {
                // Do nothing
            }
            else if (e.Object is Axis)
            {
                // Do nothing
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Turns a click on the X or Y axis into an analyte choice. The slot is recorded before the
        /// popup opens because popupMenu_Analyte_BeforePopup reads it to check the current item and
        /// AddAnalyteSelection writes into it.
        /// </summary>
        private void Chart_AnalyteComparison_ObjectSelected(object sender, HotTrackEventArgs e)
        {
            if (e.Object is Axis)
            {
                if (e.Object == ((XYDiagram)Chart_AnalyteComparison.Diagram).AxisX)
                {
                    mSelectedCorrelationAnalyteSlot = 0;
                    // The Opened check keeps ShowPopup from being called again while the menu is
                    // already up.
                    if (!popupMenu_Analyte.Opened)
                    { popupMenu_Analyte.ShowPopup(Control.MousePosition); }
                }
                else if (e.Object == ((XYDiagram)Chart_AnalyteComparison.Diagram).AxisY)
                {
                    mSelectedCorrelationAnalyteSlot = 1;
                    if (!popupMenu_Analyte.Opened)
                    { popupMenu_Analyte.ShowPopup(Control.MousePosition); }
                }
            }
            // Selection is cancelled for every object, axes included, so the chart keeps no
            // selected state; the click only serves to open the menu.
            e.Cancel = true;
        }

        /// <summary>
        /// Finds the plate used for logging through the parent form's Tag, returning null when the
        /// Tag is not an IFactoryProduct. The control must be on a form, since ParentForm is read
        /// directly.
        /// </summary>
        FactoryProduct.Component GetPlate()
        {
            if (this.ParentForm.Tag is FactoryProduct.IFactoryProduct)
            {
                FactoryProduct.IFactoryProduct fp = (FactoryProduct.IFactoryProduct)this.ParentForm.Tag;
                return (FactoryProduct.Component)fp.GetPlate(this.ParentForm);
            }

            return null;
        }

        // Correlation bits
        public string getCorrelationTitleX()
        {
            // Example: with bead names A, B, C and m_AnalyteSelection_1 set to 2 the X title is C;
            // with -1 it is the prompt text.
            if (m_AnalyteSelection_1 == -1)
                return "click here to select analyte";
            return mBeadNames[m_AnalyteSelection_1];
        }

        public string getCorrelationTitleY()
        {
            if (m_AnalyteSelection_2 == -1)
                return "click here to select analyte";
            return mBeadNames[m_AnalyteSelection_2];
        }

        /// <summary>
        /// Fills the analyte popup on each opening. Items are added only when the menu is empty,
        /// and popupMenu_Analyte_CloseUp clears it, so every opening rebuilds the list from the
        /// current bead names and slot.
        /// </summary>
        private void popupMenu_Analyte_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DevExpress.XtraBars.PopupMenu popupMenu = sender as DevExpress.XtraBars.PopupMenu;
            if (popupMenu.ItemLinks.Count == 0)
            {
                List<string> beads = this.mBeadNames;
                for (int i = 0; i < beads.Count; i++)
                {
                    DevExpress.XtraBars.BarCheckItem barCheckItem = new DevExpress.XtraBars.BarCheckItem();
                    barCheckItem.Caption = beads[i];
                    // Only the item whose index equals the current slot's selection starts
                    // checked; with a selection of -1 none is.
                    barCheckItem.Checked = (i == getCurrentSelectedAnalyte());
                    barCheckItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(correlationPopupMenuBarItem_CheckedChanged);
                    // The bead index is carried in Tag and read back in
                    // correlationPopupMenuBarItem_CheckedChanged.
                    barCheckItem.Tag = i;
                    popupMenu.AddItem(barCheckItem);
                }
            }
        }

        /// <summary>
        /// Stores the picked bead index in the slot being edited, then asks the host for a redraw;
        /// SendUpdate has to be set before any item is clicked, as it is invoked directly.
        /// </summary>
        private void correlationPopupMenuBarItem_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DevExpress.XtraBars.BarCheckItem item = sender as DevExpress.XtraBars.BarCheckItem;
            AddAnalyteSelection((int)item.Tag);
            SendUpdate.Invoke();
        }

        private void popupMenu_Analyte_CloseUp(object sender, EventArgs e)
        {
            DevExpress.XtraBars.PopupMenu popMenu = sender as DevExpress.XtraBars.PopupMenu;
            // Emptying the menu here is what lets the next BeforePopup rebuild it, since that
            // handler adds items only to an empty menu.
            popMenu.ItemLinks.Clear();
            popMenu.ClearLinks();
        }

        #region Helpers
        // Interface Wrapper
        public UpdateCallBack SendUpdate
        {
            set
            {
                mUpdateSelf = value;
            }
            get { return mUpdateSelf; }
        }

        /// <summary>
        /// A slot value other than 0 or 1 changes neither selection.
        /// </summary>
        void AddAnalyteSelection(int beadID)
        {
            if (mSelectedCorrelationAnalyteSlot == 0) { m_AnalyteSelection_1 = beadID; }
            if (mSelectedCorrelationAnalyteSlot == 1) { m_AnalyteSelection_2 = beadID; }
        }

        /// <summary>
        /// Returns -1 for an unset selection or for a slot other than 0 or 1.
        /// </summary>
        int getCurrentSelectedAnalyte()
        {
            if (mSelectedCorrelationAnalyteSlot == 0) { return m_AnalyteSelection_1; }
            if (mSelectedCorrelationAnalyteSlot == 1) { return m_AnalyteSelection_2; }
            return -1;
        }
        #endregion
        #region Protocol functions

        public string GetChartTitle()
        {
            return "bleh";
        }

        public string GetChartName()
        {
            return "Analyte Comparison";
        }

        public void UpdateChart(ExChartController controller)
        {
            // The bead list is replaced on every update; indices chosen earlier that no longer fit
            // the new count are reset to no selection.
            mBeadNames = controller.GetBeadNames();
            // For example, if the X selection was 7 and the new list has 5 names, it becomes -1
            // and the X title returns to the prompt.
            if (m_AnalyteSelection_1 >= mBeadNames.Count) { m_AnalyteSelection_1 = -1; }
            if (m_AnalyteSelection_2 >= mBeadNames.Count) { m_AnalyteSelection_2 = -1; }
            

            // Either index may be -1 here; the controller receives them unchanged together with
            // the MFI option.
            Series[] runningAverage = controller.GetAnalyteComparisonData(m_AnalyteSelection_1, m_AnalyteSelection_2, mCorrelationOptions);


            // Axis titles are set before the data checks below, so the prompt or the chosen names
            // appear even when no usable series come back.
            Chart_AnalyteComparison.Series.Add(new Series());
            Chart_AnalyteComparison.Legend.Visible = false;
            ((AxisTitle)((Axis2D)((XYDiagram)Chart_AnalyteComparison.Diagram).AxisX).Title).Visible = true;
            ((Title)((Axis2D)((XYDiagram)Chart_AnalyteComparison.Diagram).AxisX).Title).Text = getCorrelationTitleX();
            ((AxisTitle)((Axis2D)((XYDiagram)Chart_AnalyteComparison.Diagram).AxisX).Title).Font = new Font(FontFamily.GenericSansSerif, 9);
            ((TitleBase)((Axis2D)((XYDiagram)Chart_AnalyteComparison.Diagram).AxisX).Label).Font = new Font(FontFamily.GenericSansSerif, 8);
            ((TitleBase)((Axis2D)((XYDiagram)Chart_AnalyteComparison.Diagram).AxisX).Label).Antialiasing = true;

            ((AxisTitle)((Axis2D)((XYDiagram)Chart_AnalyteComparison.Diagram).AxisY).Title).Visible = true;
            ((Title)((Axis2D)((XYDiagram)Chart_AnalyteComparison.Diagram).AxisY).Title).Text = getCorrelationTitleY();
            ((AxisTitle)((Axis2D)((XYDiagram)Chart_AnalyteComparison.Diagram).AxisY).Title).Font = new Font(FontFamily.GenericSansSerif, 9);
            ((TitleBase)((Axis2D)((XYDiagram)Chart_AnalyteComparison.Diagram).AxisY).Label).Font = new Font(FontFamily.GenericSansSerif, 8);
            ((TitleBase)((Axis2D)((XYDiagram)Chart_AnalyteComparison.Diagram).AxisY).Label).Antialiasing = true;
            // When the data is null, empty, or either of the first two series is null, the method
            // stops here and the series already on the chart are not cleared.
            if (runningAverage == null) { return; }
            if (runningAverage.Length == 0) { return; }
            if ((runningAverage[0] == null) || (runningAverage[1] == null)) { return; }

            // The series are replaced as a set, and the Tag of the second series supplies the
            // subtitle text.
            this.Chart_AnalyteComparison.Series.Clear();
            this.Chart_AnalyteComparison.Series.AddRange(runningAverage);

            // The designer defines one title, so a second one is created on the first successful
            // update and reused afterwards.
            if (Chart_AnalyteComparison.Titles.Count == 1) { Chart_AnalyteComparison.Titles.Add(new ChartTitle()); }
            (Chart_AnalyteComparison.Titles[1] as ChartTitle).Text = runningAverage[1].Tag.ToString();
            (Chart_AnalyteComparison.Titles[1] as ChartTitle).Font = new Font(FontFamily.GenericSerif, 8);

            // Scrolling, zooming and automatic axis ranges are switched on after the new series
            // are in place.
            if (Chart_AnalyteComparison.Diagram is XYDiagram)
            {
                (((XYDiagram)Chart_AnalyteComparison.Diagram) as XYDiagram2D).EnableScrolling = true;
                (((XYDiagram)Chart_AnalyteComparison.Diagram) as XYDiagram2D).EnableZooming = true;
                ((Axis2D)((XYDiagram)Chart_AnalyteComparison.Diagram).AxisX).Range.Auto = true;
                ((Axis2D)((XYDiagram)Chart_AnalyteComparison.Diagram).AxisY).Range.Auto = true;
            }
        }
        #endregion

        /// <summary>
        /// Left empty; drag handling on the chart comes from the handlers attached through
        /// ParentDragDrop and ParentDragEnter.
        /// </summary>
        public void DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
        }

        public void DoDragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
        }
        DragEventHandler pdd;
        DragEventHandler pde;
        public DragEventHandler ParentDragDrop
        {
            get { return pdd; }
            set
            {
                // The handler replaced earlier is detached before the new one is attached, so
                // assigning again never doubles a subscription. This property hooks DragDrop and
                // ParentDragEnter hooks DragEnter.
                if (pdd != null)
                {
                    Chart_AnalyteComparison.DragDrop -= pdd;
                }
                pdd = value;
                Chart_AnalyteComparison.DragDrop += pdd;
            }
        }

        public DragEventHandler ParentDragEnter
        {
            get { return pde; }
            set
            {
                if (pde != null)
                {
                    Chart_AnalyteComparison.DragEnter -= pde;
                }
                pde = value;
                Chart_AnalyteComparison.DragEnter += pde;
            }
        }

        /// <summary>
        /// Reads and writes the WinForms Parent, so assigning it moves this control into the given
        /// container.
        /// </summary>
        public Control MyParent
        {
            get { return Parent; }
            set { Parent = value; }
        }

        public void DockFill() { Dock = DockStyle.Fill; }

        /// <summary>
        /// Only right clicks act; the clicked chart is kept for copy and export before the menu
        /// opens at the cursor.
        /// </summary>
        private void Chart_AnalyteComparison_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }
            ChartControl chart = sender as ChartControl;
            mChart_CopyHolder = chart;
            popupMenu_RightClick.ShowPopup(MousePosition);
        }

        /// <summary>
        /// Right click export item
        /// </summary>
        private void barButtonItem_Export_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.InitialDirectory = Application.StartupPath;
                dialog.Filter = "Bitmap|*.bmp|PNG|*.png|HTML|*.HTML|PDF|*.pdf|Excel|*.xls";
                dialog.FileName = "";
                // FilterIndex is 1-based, so 2 preselects PNG; the switch below uses the same
                // numbering: 1 BMP, 2 PNG, 3 HTML, 4 PDF, 5 Excel.
                dialog.FilterIndex = 2;
                dialog.RestoreDirectory = true;

                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string body = "Exported=" + System.IO.Path.GetFileName(dialog.FileName) + "; Saved=" + dialog.FileName + "; ";
                    // The export is logged first with the file name and full path; if logging
                    // fails nothing is written.
                    if (!Part11.LogCommand.Log(Part11.FenleLinCmd.ExportGraph, GetPlate(), body)) { return; }

                    try
                    {
                        switch (dialog.FilterIndex)
                        {
                            case 1:
                                mChart_CopyHolder.ExportToImage(dialog.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
                                break;
                            case 2:
                                mChart_CopyHolder.ExportToImage(dialog.FileName, System.Drawing.Imaging.ImageFormat.Png);
                                break;
                            case 3:
                                mChart_CopyHolder.ExportToHtml(dialog.FileName);
                                // HTML output is passed to DigitalSignature.SaveTextFile; if that
                                // fails the user is warned and the exported file is deleted.
                                if (!Part11.DigitalSignature.SaveTextFile(dialog.FileName))
                                {
                                    DevExpress.XtraEditors.XtraMessageBox.Show("Unable to secure file. Please try again.", "Warning!", MessageBoxButtons.OK);
                                    if (System.IO.File.Exists(dialog.FileName)) { System.IO.File.Delete(dialog.FileName); }
                                }
                                break;
                            case 4:
                                mChart_CopyHolder.ExportToPdf(dialog.FileName);
                                break;
                            case 5:
                                mChart_CopyHolder.ExportToXls(dialog.FileName);
                                break;
                        }

                    }
                    catch (Exception ex)
                    {
                        // The inner exception's message is shown in preference to the outer one
                        // when there is one.
                        if (ex != null)
                        {
                            if (ex.InnerException != null)
                            {
                                MessageBox.Show(ex.InnerException.Message);
                            }
                            else
                            {
                                MessageBox.Show(ex.Message);
                            }
                        }
                        return;
                    }
                }// if (dialog.ShowDialog() == DialogResult.OK)
            }
        }

        private void barButtonItem_Copy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Copy is logged under the same ExportGraph command as export, without a body; a
            // failed log skips the copy.
            if (!Part11.LogCommand.Log(Part11.FenleLinCmd.ExportGraph, GetPlate())) { return; }

            // The chart is rendered as a bitmap and placed on the clipboard in Bitmap format.
            Image img = MasterPlexPlus_EX.Dashboard.EXDB_Controller.GetChartImage(mChart_CopyHolder, System.Drawing.Imaging.ImageFormat.Bmp);
            Clipboard.SetData(DataFormats.Bitmap, img);
        }

        /// <summary>
        /// Rebuilds the mode toggles each time the right-click menu opens. Every BarCheckItem
        /// registered with the manager, the designer's three included, is removed first, so only
        /// the newly created pair is present at a time.
        /// </summary>
        private void popupMenu_RightClick_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Remove previous items to avoid duplicate
            List<DevExpress.XtraBars.BarItem> binList = new List<DevExpress.XtraBars.BarItem>();
            foreach (var item in popupMenu_RightClick.Manager.Items)
            {
                if (item is DevExpress.XtraBars.BarCheckItem) { binList.Add(item as DevExpress.XtraBars.BarItem); }
            }
            foreach (DevExpress.XtraBars.BarItem item in binList) { popupMenu_RightClick.Manager.Items.Remove(item); }
            
            {
                // Each toggle starts checked when it matches mCorrelationOptions, so in MFI mode
                // the first is checked and in normalized mode the second.
                DevExpress.XtraBars.BarCheckItem item = new DevExpress.XtraBars.BarCheckItem(barManager1, mCorrelationOptions == MasterPlexPlus_EX.Dashboard.CorrelationOptions.MFI);
                item.Caption = "Display MFI";
                item.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(MFICheckChanged);
                popupMenu_RightClick.AddItem(item);

                DevExpress.XtraBars.BarCheckItem item2 = new DevExpress.XtraBars.BarCheckItem(barManager1, mCorrelationOptions == MasterPlexPlus_EX.Dashboard.CorrelationOptions.NormalizedMFI);
                item2.Caption = "Display Normalized MFI";
                item2.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(NormalizedCheckChanged);
                popupMenu_RightClick.AddItem(item2);
                // Link index 2 is the first toggle after Copy and Export, so a group separator is
                // drawn above the pair.
                popupMenu_RightClick.ItemLinks[2].BeginGroup = true;
            }
        }

        /// <summary>
        /// Both check handlers flip between MFI and normalized MFI rather than setting a fixed
        /// value, so either item switches the mode before the host is asked to redraw.
        /// </summary>
        private void NormalizedCheckChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            mCorrelationOptions = (mCorrelationOptions == MasterPlexPlus_EX.Dashboard.CorrelationOptions.NormalizedMFI) ? MasterPlexPlus_EX.Dashboard.CorrelationOptions.MFI : MasterPlexPlus_EX.Dashboard.CorrelationOptions.NormalizedMFI;
            SendUpdate.Invoke();
        }

        /// <summary>
        /// Same flip as NormalizedCheckChanged: from MFI it goes to normalized MFI, and from
        /// normalized MFI back to MFI.
        /// </summary>
        private void MFICheckChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            mCorrelationOptions = (mCorrelationOptions == MasterPlexPlus_EX.Dashboard.CorrelationOptions.NormalizedMFI) ? MasterPlexPlus_EX.Dashboard.CorrelationOptions.MFI : MasterPlexPlus_EX.Dashboard.CorrelationOptions.NormalizedMFI;
            SendUpdate.Invoke();
        }
    }
}
