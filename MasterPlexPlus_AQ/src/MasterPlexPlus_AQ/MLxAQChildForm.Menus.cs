/*
 * Handles menu, toolbar, chart and grid events for the child form, working on state the form
 * holds: the plate in m_plate, the group calculator in m_grpCalc, the axis and title settings in
 * m_plotter, and the m_dirty and m_recalc flags. Edits such as deleting wells, changing axis
 * labels or accepting outlier thresholds set m_dirty or recalculate groups, then refresh the
 * grids. m_recalc is reported outward through CMGlobals.OnStatusUpdate. The chart tooltip maps a
 * hovered point back to its well and group, either through the grid rows or through the plate's
 * component tree. Dispose detaches the static CMGlobals handlers before releasing the child
 * controls.
 */
using System.Resources;
using System.Windows.Forms;
using MasterPlexPlus_UIControls;
using FactoryProduct;
using DevExpress.XtraCharts;
using FactoryProduct.FenleLinData;
using System;
using DevExpress.XtraPrinting;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Layout;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraCharts.Wizard;
using FenleLinData = FactoryProduct.FenleLinData;
using DevExpress.Utils;

namespace MasterPlexPlus_AQ
{
    public partial class MLxAQChildForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Builds the hover tooltip from what the mouse is over. Off any series, the hint is
        /// hidden. On a curve line with no point, the values are read at the cursor position. On a
        /// series whose view text contains "Stock", it returns and leaves any current hint as it
        /// is. On a point, it also shows the well and group when they can be found.
        /// </summary>
        private void chartControl1_ObjectHotTracked(object sender, HotTrackEventArgs e)
        {
            if (!e.HitInfo.InSeries)
            {
                toolTipController1.HideHint();
                return;
            }

            string strX, strY;

            if (e.HitInfo.SeriesPoint == null) //Hovered over curve line
            {
                XYDiagram diagram = (XYDiagram)chartControl1.Diagram;
                // PointToDiagram turns the pixel hit point into axis values, so the line readout
                // is taken at the cursor rather than from a stored point.
                DiagramCoordinates pointDiagram = (diagram as XYDiagram2D).PointToDiagram(e.HitInfo.HitPoint);
                // Values go through ToString and double.Parse only to format them to two decimals;
                // for example, 12.3456 is shown as 12.35.
                strY = string.Format("{0:0.00}", double.Parse(pointDiagram.NumericalValue.ToString()));
                strX = string.Format("{0:0.00}", double.Parse(pointDiagram.NumericalArgument.ToString()));
                toolTipController1.ShowHint("MFI: " + strY + "\nConc.: " + strX, Control.MousePosition);
                return;
            }

            if (e.HitInfo.Series.View.ToString().Contains("Stock"))
                return;

            strY = string.Format("{0:0.00}", double.Parse(e.HitInfo.SeriesPoint.Values[0].ToString()));
            // The point's Argument is a string, so it is parsed before formatting; Values[0] is
            // the Y value shown as MFI.
            strX = string.Format("{0:0.00}", double.Parse(e.HitInfo.SeriesPoint.Argument));

            // Retrieve point
            string well = "";
            string group = "";
            bool error = false;
            // A point's Tag is either a FenleLinSeriesElement, matched against grid rows by
            // reference, or a numeric well id that is looked up on the plate.
            AQData.FenleLinSeriesElement el = e.HitInfo.SeriesPoint.Tag as AQData.FenleLinSeriesElement;
            if (el != null)
            {
                // This is a linear scan in which the first row holding the same element instance
                // wins. If no row matches, well and group stay empty and error stays false, so the
                // hint still shows "Well:" and "Group:" lines with blank values.
                for (int i = 0; i < gridView1.RowCount; i++)
                {
                    AQGridRecord rec = gridView1.GetRow(i) as AQGridRecord;
                    if (rec != null && rec.SeriesElement == el)
                    {
                        well = rec.Addr;
                        group = rec.StdName;
                        break;
                    }
                }
            }
            else
            {
                // Convert.ToInt32 turns a null Tag into 0, which then goes to GetWell like any
                // other id.
                int id = Convert.ToInt32(e.HitInfo.SeriesPoint.Tag);
                FactoryProduct.Component w = m_plate.GetWell(id);
                if (w != null)
                {
                    well = ((FactoryProduct.Leaf)w.GetChildByKey(27).GetChildByKey(25)).Value.ToString();
                    // The group name comes from the group that m_grpCalc assigns to this well, not
                    // from the well's own subtree.
                    FactoryProduct.Component wg = m_grpCalc.GetWellGroup(w);
                    group = ((FactoryProduct.Leaf)wg.GetChildByKey(87).GetChildByKey(88)).Value.ToString();
                }
                else
                {
                    // An unknown well id drops only the well and group lines; MFI and
                    // concentration are still shown.
                    error = true;
                }
            }

            if (!error)
            {
                this.toolTipController1.ShowHint("Well: " + well + "\nGroup: " + group + "\nMFI: " + strY + "\nConc.: " + strX, Control.MousePosition);
            }
            else
            {
                this.toolTipController1.ShowHint("MFI: " + strY + "\nConc.: " + strX, Control.MousePosition);
            }
        }

        private void qualityBarBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The format string is copied before the dialog opens so the dialog formats numbers
            // with the current preference.
            m_thresholdController.FormatStr = m_Prefs.FormatStr;
            if (m_thresholdController.ShowDlg())
            {
                // Groups are recalculated only when outliers were set. The background-subtraction
                // state passed in is the toggle's Down flag. The grid is refreshed on any accepted
                // dialog.
                if (m_thresholdController.ThresholdData.IsSetOutlier)
                {
                    m_grpCalc.CalculateGroup(subBkgBarBtn.Down);
                    SetCalcFlag(true);
                }
                
                UpdateGrid();
            }
        }

        private void bnFilterEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The filter and sort buttons act only on the first column of gridView3. The count
            // check skips a grid that has no columns.
            if (this.gridView3.Columns.Count > 0 && this.gridView3.Columns[0] != null)
            {
                this.gridView3.ShowFilterEditor(this.gridView3.Columns[0]);
            }
        }

        private void bnSortAscending_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (this.gridView3.Columns.Count > 0 && this.gridView3.Columns[0] != null)
            {
                this.gridView3.Columns[0].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
            }
        }

        private void bnSortDescending_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (this.gridView3.Columns.Count > 0 && this.gridView3.Columns[0] != null)
            {
                this.gridView3.Columns[0].SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
            }
        }

        private void bnSortNone_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (this.gridView3.Columns.Count > 0 && this.gridView3.Columns[0] != null)
            {
                this.gridView3.Columns[0].SortOrder = DevExpress.Data.ColumnSortOrder.None;
            }
        }


        private void subBkgBarBtn_DownChanged(object sender, ItemClickEventArgs e)
        {
            // The toggle's image list entry changes to mirror its Down state; the same Down flag
            // is what the quality handler passes to CalculateGroup.
            if (subBkgBarBtn.Down)
            {
                this.subBkgBarBtn.ImageIndex = 6;
            }
            else
            {
                this.subBkgBarBtn.ImageIndex = 15;
            }
        }

        private void gridView3_ColumnFilterChanged(object sender, EventArgs e)
        {
            // Any filter change on gridView3 rebuilds the grid contents through UpdateGrid.
            UpdateGrid();
        }

        private void bnMergeCells_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void WellGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // The Delete key takes the same path as the delete menu item, including the
            // confirmation prompt.
            if (e.KeyCode.Equals(Keys.Delete))
                DeleteItem();
        }
        private void bnStdChartProperties_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The wizard is bound to chartControl1 and stripped down: the construction group and
            // the listed presentation pages are removed, and five axis tabs are hidden, leaving
            // only the remaining axis settings to edit.
            ChartWizard wizard = new ChartWizard(chartControl1);
            wizard.UnregisterGroup(wizard.ConstructionGroup);
            wizard.PresentationGroup.UnregisterPage(wizard.ChartPage);
            wizard.PresentationGroup.UnregisterPage(wizard.DiagramPage);
            wizard.PresentationGroup.UnregisterPage(wizard.PanePage);
            wizard.PresentationGroup.UnregisterPage(wizard.SeriesViewPage);
            wizard.PresentationGroup.UnregisterPage(wizard.SeriesLabelsPage);
            wizard.PresentationGroup.UnregisterPage(wizard.LegendPage);
            WizardAxisPage axisPage = wizard.AxisPage;
            axisPage.HiddenPageTabs.Add(AxisPageTab.AxisLabels);
            axisPage.HiddenPageTabs.Add(AxisPageTab.ConstantLines);
            axisPage.HiddenPageTabs.Add(AxisPageTab.GridLines);
            axisPage.HiddenPageTabs.Add(AxisPageTab.Numeric);
            axisPage.HiddenPageTabs.Add(AxisPageTab.Strips);

            // Show it.
            if (wizard.ShowDialog() == DialogResult.OK)
            {
                // Assign axes.
                XYDiagram diagram = (XYDiagram)chartControl1.Diagram;
                Axis yAxis = diagram.AxisY;
                Axis xAxis = diagram.AxisX;
            }
        }

        private void editXAxis_EditValueChanged(object sender, EventArgs e)
        {
            // One handler serves three editors, told apart by sender. An empty or whitespace axis
            // label is rejected with a message, is not stored, and leaves m_dirty unchanged. The
            // optional title is stored even when empty.
            bool valid = true;
            string s = string.Empty;
            if (sender == xAxisEdit)
            {
                s = this.xAxisEdit.EditValue.ToString();
                if (string.IsNullOrEmpty(s.Trim())) valid = false;
                else m_plotter.XAxisLabel = s;
            }
            else if (sender == yAxisEdit)
            {
                s = this.yAxisEdit.EditValue.ToString();
                if (string.IsNullOrEmpty(s.Trim())) valid = false;
                else m_plotter.YAxisLabel = s;
            }
            else if (sender == optTitleEdit)
            {
                m_plotter.OptTitle = this.optTitleEdit.EditValue.ToString();
            }
            if (!valid)
            {
                XtraMessageBox.Show("Axis label cannot be empty or white space! ", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            m_dirty = true;
        }

        private void chartPopupMenu_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The handler is detached while the editors are loaded from m_plotter, so loading does
            // not fire editXAxis_EditValueChanged. That would mark the form dirty, or show the
            // empty-label error if a stored label were empty. The handler is reattached
            // afterwards.
            this.xAxisEdit.EditValueChanged -= new EventHandler(this.editXAxis_EditValueChanged);
            this.yAxisEdit.EditValueChanged -= new EventHandler(this.editXAxis_EditValueChanged);
            this.optTitleEdit.EditValueChanged -= new EventHandler(this.editXAxis_EditValueChanged);
            this.xAxisEdit.EditValue = m_plotter.XAxisLabel;
            this.yAxisEdit.EditValue = m_plotter.YAxisLabel;
            this.optTitleEdit.EditValue = m_plotter.OptTitle;
            this.xAxisEdit.EditValueChanged += new EventHandler(this.editXAxis_EditValueChanged);
            this.yAxisEdit.EditValueChanged += new EventHandler(this.editXAxis_EditValueChanged);
            this.optTitleEdit.EditValueChanged += new EventHandler(this.editXAxis_EditValueChanged);
            // Copying equation parameters is enabled only when exactly one standard node is
            // selected.
            this.bnCopyEqParams.Enabled = m_selStdNodes.Count == 1 ? true : false;
        }

        private void iDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            DeleteItem();
        }

        /// <summary>
        /// Deletes all bead data of selected wells
        /// </summary>
        private void DeleteItem()
        {
            // Only standard plates allow deletion. Other plate types return silently, without a
            // prompt.
            if (m_plate.PlateType != FenleLinData.FenleLinPlateType.Standard)
            {
                return;
            }

            string msg = "Are you sure you want to delete the selected wells? ";
            if (XtraMessageBox.Show(msg, "Delete Wells", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                return;

            // Selected cells are collected into a list before UnMarkWells and the refresh run and
            // before anything is removed. Cells whose MLxWellData object is not a Component are
            // skipped.
            List<FactoryProduct.Component> wells = new List<FactoryProduct.Component>();
            // update the wells
            foreach (DataGridViewCell c in this.csmLxWellGrid1.WellGrid.SelectedCells)
            {
                MLxWellData data = c.Value as MLxWellData;
                FactoryProduct.Component node = data.Object as FactoryProduct.Component;
                if (node != null)
                {
                    wells.Add(node);
                }
            }

            UnMarkWells(false);
            this.csmLxWellGrid1.WellGrid.Refresh();

            FactoryProduct.Component topNode = m_plate.WellArray;
            foreach (FactoryProduct.Component child in wells)
            {
                // Each collected well is removed as a child of the plate's WellArray node.
                topNode.RemoveChild(child);
            }
            // The well grid is rebuilt from the plate's row and column counts after removal. The
            // data views and the chart's plate are then reset, and m_dirty is set.
            InitGrid(m_plate.RowsCount, m_plate.ColsCount);

            // update the grids and plate states
            UpdateGrid();
            UpdateDataTab();
            if (m_ChartController != null)
            {
                m_ChartController.ResetPlate();
            }

            m_dirty = true;
        }

        private void toolboxBtn_Click(object sender, EventArgs e)
        {
            // Each click builds a new toolbox controller over the current plate and preferences.
            AQToolboxController controller = new AQToolboxController(m_plate, m_Prefs);
            controller.FormatStr = m_Prefs.FormatStr;
            controller.ShowToolbox();
        }


        private void navBarGroupControlContainer3_Click(object sender, EventArgs e)
        {

        }
        private void bnMergeOn_ItemClick(object sender, ItemClickEventArgs args)
        {
            // Merge mode turns on cell merging and single selection. It clears every column's sort
            // index, then sorts by group name ascending, standard descending and well ascending,
            // so equal neighbouring values sit together and merge.
            gridView2.OptionsView.AllowCellMerge = true;
            gridView2.OptionsSelection.MultiSelect = false;

            foreach (GridColumn col in gridView2.Columns)
            {
                col.SortIndex = -1;
            }

            if (!this.colGrpName.Visible)
                this.colGrpName.Visible = true;
            this.colGrpName.SortIndex = 0;
            this.colGrpName.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;

            // The standard column is moved next to the group column only when it was hidden; if it
            // is already visible, it keeps its position.
            if (!this.colStd.Visible)
            {
                this.colStd.Visible = true;
                this.colStd.VisibleIndex = this.colGrpName.VisibleIndex + 1;
            }
            this.colStd.SortIndex = 1;
            this.colStd.SortOrder = DevExpress.Data.ColumnSortOrder.Descending;

            if (!this.colWell.Visible)
                this.colWell.Visible = true;
            this.colWell.SortIndex = 2;
            this.colWell.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;

            UpdateDataTab();
        }

        private void bnMergeOff_ItemClick(object sender, ItemClickEventArgs args)
        {
            // Turning merge off restores multi-select, but the sort set by merge mode stays in
            // place.
            gridView2.OptionsView.AllowCellMerge = false;
            gridView2.OptionsSelection.MultiSelect = true;
        }


        #region General Form Code Collection
        private void MLxAQChildForm_Activated(object sender, EventArgs e)
        {
            UpdateStatusBar();
        }

        private void SetCalcFlag(bool ReCalc)
        {
            // The status bar is updated only when the flag actually changes, so repeated calls
            // with the same value do nothing.
            if (m_recalc != ReCalc)
            {
                m_recalc = ReCalc;
                UpdateStatusBar();
            }
        }

        private void UpdateStatusBar()
        {
            // The status is NeedsReCalc while m_recalc is set and Good otherwise. It is sent only
            // if something has subscribed to OnStatusUpdate.
            StatusBarMsg state = StatusBarMsg.Good;
            if (m_recalc)
            {
                state = StatusBarMsg.NeedsReCalc;
            }
            if (CMGlobals.OnStatusUpdate != null)
            {
                CMGlobals.OnStatusUpdate(this, new MessageEventArgs(state));
            }
        }

        private void createStdBarBtn_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Menu items carry the curve id in their Tag, and items without a Tag are ignored. The
            // id is set on m_grpCalc first, then the standard button handler runs with null sender
            // and arguments.
            if (e.Item.Tag != null)
            {
                m_grpCalc.CurrentCurveID = Convert.ToInt32(e.Item.Tag);
                stdBarBtn_ItemClick(null, null);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // These handlers are detached from the static CMGlobals events. Otherwise those
                // delegates would keep a reference to this form and its export manager after it
                // closes. The export manager is gone on a second Dispose (Mono disposes a closed
                // MDI child twice), and its handler with it.
                if (this.exportMgr1 != null)
                    CMGlobals.OnUpdateExpMgr -= new UpdateDelegate(exportMgr1.PopulateFileList);
                CMGlobals.OnUpdatePrefs -= new UpdateDelegate(prefDlg_OnApply);

                
                // Each control is disposed and its field set to null, so a later Dispose call
                // finds null and skips it.
                if (this.chartView1 != null) { this.chartView1.Dispose(); this.chartView1 = null; }
                if (this.exportMgr1 != null) { this.exportMgr1.Dispose(); this.exportMgr1 = null; }
                if (this.gridView1 != null) { this.gridView1.Dispose(); this.gridView1 = null; }
                if (this.gridView2 != null) { this.gridView2.Dispose(); this.gridView2 = null; }
                if (this.gridView3 != null) { this.gridView3.Dispose(); this.gridView3 = null; }
                if (this.curveGridCtl != null) { this.curveGridCtl.Dispose(); this.curveGridCtl = null; } 
                if (this.dataGrid != null) { this.dataGrid.Dispose(); this.dataGrid = null; } 
                if (this.chartControl1 != null) { this.chartControl1.Dispose(); this.chartControl1 = null; } 
                if (this.csmLxWellGrid1 != null) { this.csmLxWellGrid1.Dispose(); this.csmLxWellGrid1 = null; }
                

                // m_plate is cleared only when m_grpCalc is non-null.
                if (this.m_grpCalc != null)
                {
                    m_grpCalc = null;
                    m_plate = null;
                }       
            }
            // The designer components container is disposed before the base form releases its own
            // resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
