/*
 * Menu and grid event handlers for the plate child form. Most of them read the well grid's
 * selected cells, turn each cell's MLxWellData into its Component node in the plate tree, and act
 * on that node. Outlier edits and well deletion change the component tree, then rerun calculations
 * or rebuild the grid and set mExApp.IsDirty. Copy and paste of sample and group names go through
 * CSMLxClipboard, and each paste is anchored at the top-left selected cell found by
 * FindStartingCell. Other handlers switch the data table between merged and multi-select views,
 * sort its columns numerically, add threshold XML to a saved file, open forms for extra plates,
 * and unhook global events on dispose.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FactoryProduct;
using FenleLinData = FactoryProduct.FenleLinData;
using System.Xml;
using System.Xml.Xsl;
using System.Globalization;
using System.Xml.Linq;
using MasterPlexPlus_UIControls;


namespace MasterPlexPlus_EX
{
    public partial class MLxEXChildForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Writes value into the key-343 leaf of the bio rep sets under key 10 of every selected
        /// well. A bID of -1 changes every set; any other bID changes only the first set whose
        /// key-19 leaf equals it.
        /// </summary>
        private void ModifyOutlierSelection(int value, int bID)
        {
            foreach (DataGridViewCell cell in csmLxWellGrid1.WellGrid.SelectedCells)
            {
                MLxWellData datax = cell.Value as MLxWellData;
                Component compo = datax.Object as Component;
                // Cells whose Object is not a Component are skipped, so empty wells in the
                // selection are left alone.
                if (compo != null)
                {
                    Component wellgroupgrp = compo.GetChildByKey(10);

                    if (bID == -1)//all bio reps
                    {
                        for (int l = 0; l < wellgroupgrp.GetSize(); l++)
                        {
                            Component bioRepSetgrp = wellgroupgrp.GetChild(l);
                            ((Leaf)bioRepSetgrp.GetChildByKey(343)).Value = value;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < wellgroupgrp.GetSize(); j++)
                        {
                            Component bioRepSetgrp = wellgroupgrp.GetChild(j);
                            // The key-19 leaf is compared as an integer, and the break below stops
                            // at the first match, so later sets with the same ID keep their old
                            // value.
                            if (Convert.ToInt32(((Leaf)bioRepSetgrp.GetChildByKey(19)).Value) == bID)
                            {
                                ((Leaf)bioRepSetgrp.GetChildByKey(343)).Value = value;
                                break;
                            }
                        }
                    }
                }
            }
            // Recalculation runs once, after every selected well has been edited, and not once per
            // cell. Group calculations use the current state of the UseBKG toggle.
            mExApp.CalculateBackgroundDelta(m_Prefs);
            mExApp.DoGroupCalculations(barBut_UseBKG.Down);
            UpdateGrid();
            mExApp.SetCalcFlag(true);
            mExApp.IsDirty = true;
        }

        /// <summary>
        /// Turns each selected cell into a 1-based row/column pair; for example, grid row 0, column
        /// 3 becomes X=1, Y=4. CSMLxClipboard turns the pairs into text for the system clipboard.
        /// </summary>
        private void copySampleBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            List<CMPoint<int>> rcPairList = new List<CMPoint<int>>();
            foreach (DataGridViewCell cell in csmLxWellGrid1.WellGrid.SelectedCells)
            {
                CMPoint<int> pair = new CMPoint<int>();
                pair.X = cell.RowIndex + 1;
                pair.Y = cell.ColumnIndex + 1;
                rcPairList.Add(pair);
            }
            CSMLxClipboard clipBoard = new CSMLxClipboard(m_plate as FenleLinData.FenleLinPlate);
            string clipText = clipBoard.CopySampleNames(rcPairList);
            // A null result means there is nothing to copy, so the clipboard keeps its current
            // contents.
            if (clipText == null)
            {
                return;
            }
            // Clipboard failures are shown in a message box and not rethrown, so the handler
            // always returns normally.
            try
            {
                Clipboard.Clear();
                Clipboard.SetText(clipText, TextDataFormat.Text);
            }
            catch (System.Exception exception)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(exception.Message, "Clipboard Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            rcPairList.Clear();
            rcPairList = null;
            clipBoard = null;
        }

        /// <summary>
        /// Returns the selected cell with the smallest row index and, within that row, the smallest
        /// column index. It reads SelectedCells[0] first, so callers must check that the selection
        /// is not empty.
        /// </summary>
        private DataGridViewCell FindStartingCell()
        {
            DataGridViewCell cellStart = csmLxWellGrid1.WellGrid.SelectedCells[0];
            for (int j = 0; j < csmLxWellGrid1.WellGrid.SelectedCells.Count; j++)
            {
                DataGridViewCell cell = csmLxWellGrid1.WellGrid.SelectedCells[j];
                // A cell on the same or a higher row becomes the candidate even if its column is
                // larger. The inner loop then moves it to the leftmost selected cell of that row.
                // Trace for the order (2,3),(1,5),(1,2): the candidate becomes (1,5), the inner
                // loop moves it to (1,2), and (1,2) is returned.
                if (cell.RowIndex <= cellStart.RowIndex)
                {
                    cellStart = cell;//row index decreasing

                    foreach (DataGridViewCell cell2 in csmLxWellGrid1.WellGrid.SelectedCells)
                    {
                        if (cell2.RowIndex == cellStart.RowIndex)
                        {
                            if (cell2.ColumnIndex <= cellStart.ColumnIndex)//col index decreasing
                                cellStart = cell2;
                            // Column 0 cannot be beaten, so the row scan stops early.
                            if (cellStart.ColumnIndex == 0)
                                break;
                        }
                    }
                }
            }
            return cellStart;
        }

        /// <summary>
        /// Pastes clipboard text as sample names, starting from the well in the top-left selected
        /// cell. If nothing is selected or the clipboard holds no text, nothing happens.
        /// </summary>
        private void pasteSampleBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (csmLxWellGrid1.WellGrid.SelectedCells.Count > 0)
            {
                DataGridViewCell cellStart = FindStartingCell();
                MLxWellData datax = cellStart.Value as MLxWellData;
                Component compo = datax.Object as Component;
                if (compo != null)
                {
                    // The row passed to the paste comes from the anchor well's key 27 then key 24
                    // leaf, not from the grid's row index.
                    int wellrow = Convert.ToInt32(((Leaf)compo.GetChildByKey(27).GetChildByKey(24)).Value);

                    if (Clipboard.ContainsText(TextDataFormat.Text))
                    {
                        try
                        {
                            string inputs = "";
                            inputs = Clipboard.GetText(TextDataFormat.Text);

                            CSMLxClipboard clipBoard = new CSMLxClipboard(m_plate as FenleLinData.FenleLinPlate);
                            clipBoard.PasteSampleNames(wellrow, inputs);

                            clipBoard = null;

                        }
                        catch (System.Exception exception)
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show(exception.Message, "Clipboard Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        }

                        // The grid refresh and dirty flag come after the catch, so they run even
                        // when the paste threw part way.
                        UpdateGrid();
                        mExApp.IsDirty = true;
                    }
                }
                else
                {
                    // Shown when the anchor cell has no Component, even if other selected cells
                    // do.
                    DevExpress.XtraEditors.XtraMessageBox.Show("You cannot paste sample name on empty well.", "Warning",
                                 MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }


        /// <summary>
        /// Opens the plate template dialog over a template manager rooted at the common path plus
        /// the factory data path and bound to gridView1. On OK, the manager loads the file chosen
        /// in the dialog.
        /// </summary>
        private void bnDataTableTmp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            bool b_OK = true;
            string errorMsg = "";
            string dataPath = CMGlobals.g_CommonPath + new EXFactory().GetDataPath();
            CSMLxTemplateMgrDataGrid tmpMgr = new CSMLxTemplateMgrDataGrid(dataPath,gridView1);
            CSMLxPlateTemplate tempid = new CSMLxPlateTemplate(tmpMgr,m_plate as FenleLinData.FenleLinPlate);
            try
            {
                if (tempid.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    tmpMgr.Load(tmpMgr.LoadFileName);
            }
            catch (System.Exception exception)
            {
                // The error is kept and shown only after the finally block has disposed the
                // dialog, so the dialog is not left open behind the message.
                b_OK = false;
                errorMsg = exception.Message;
            }
            finally
            {
                tempid.Dispose();
                tempid = null;
            }
            if (!b_OK)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(errorMsg, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Same flow as the sample-name copy, but produces group names for the selected cells.
        /// </summary>
        private void bnCopyGroupName_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            List<CMPoint<int>> rcPairList = new List<CMPoint<int>>();
            foreach (DataGridViewCell cell in csmLxWellGrid1.WellGrid.SelectedCells)
            {
                CMPoint<int> pair = new CMPoint<int>();
                pair.X = cell.RowIndex + 1;
                pair.Y = cell.ColumnIndex + 1;
                rcPairList.Add(pair);
            }
            CSMLxClipboard clipBoard = new CSMLxClipboard(m_plate as FenleLinData.FenleLinPlate);
            string clipText = clipBoard.CopyGroupNames(rcPairList);
            if (clipText == null)
            {
                return;
            }
            try
            {
                Clipboard.Clear();
                Clipboard.SetText(clipText, TextDataFormat.Text);
            }
            catch (System.Exception exception)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(exception.Message, "Clipboard Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            rcPairList.Clear();
            rcPairList = null;
            clipBoard = null;
        }

        /// <summary>
        /// Same flow as the sample-name paste, but writes group names starting from the anchor
        /// well's row.
        /// </summary>
        private void bnPasteGroupName_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (csmLxWellGrid1.WellGrid.SelectedCells.Count > 0)
            {
                DataGridViewCell cellStart = FindStartingCell();
                MLxWellData datax = cellStart.Value as MLxWellData;
                Component compo = datax.Object as Component;
                if (compo != null)
                {
                    int wellrow = Convert.ToInt32(((Leaf)compo.GetChildByKey(27).GetChildByKey(24)).Value);

                    if (Clipboard.ContainsText(TextDataFormat.Text))
                    {
                        try
                        {
                            string inputs = "";
                            inputs = Clipboard.GetText(TextDataFormat.Text);

                            CSMLxClipboard clipBoard = new CSMLxClipboard(m_plate as FenleLinData.FenleLinPlate);
                            clipBoard.PasteGroupNames(wellrow, inputs);

                            clipBoard = null;

                        }
                        catch (System.Exception exception)
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show(exception.Message, "Clipboard Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        }

                        // Runs after the catch, so the grid is refreshed and the form marked dirty
                        // even if the paste failed.
                        UpdateGrid();
                        mExApp.IsDirty = true;
                    }
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("You cannot paste group name on empty well.", "Warning",
                                 MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// When the file holds more than one plate and this form shows plate 1, opens one form per
        /// remaining plate on the same file, under the same MDI parent. For example, PlateCount 3
        /// opens plates 2 and 3 with the titles "&lt;title&gt; 2" and "&lt;title&gt; 3". A form
        /// showing any plate other than 1 opens nothing.
        /// </summary>
        private void CheckMultiPlates()
        {
            if (mExApp.PlateCount > 1 && mExApp.CurrentPlateID == 1)
            {
                for (int n = 2; n <= mExApp.PlateCount; n++)
                {
                    MLxEXChildForm f = new MLxEXChildForm(mExApp.FileName, n);
                    f.Text = this.Text + " " + n.ToString();
                    f.Tag = this.Tag;
                    f.MdiParent = this.MdiParent;
                    f.Show();
                }
            }
        }

        /// <summary>
        /// Gets the shared ExPlateAppCom by type and passes the number format to its threshold
        /// controller before showing the dialog. If the dialog is accepted, group calculations
        /// rerun only when outliers are set, but the grid is always refreshed.
        /// </summary>
        private void qualityBarBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            MasterPlexPlus_EX.EXApp.ExPlateAppCom expc =
                (MasterPlexPlus_EX.EXApp.ExPlateAppCom)mExApp[typeof(MasterPlexPlus_EX.EXApp.ExPlateAppCom)];

            expc.ThresholdController.FormatStr = m_Prefs.FormatStr;
            if (expc.ThresholdController.ShowDlg())
            {
                if (expc.ThresholdController.ThresholdData.IsSetOutlier)
                {
                    mExApp.DoGroupCalculations(barBut_UseBKG.Down);
                    mExApp.SetCalcFlag(true);
                }
                UpdateGrid();
            }
        }

        #region Preferences event handlers.
        private void InitPlugins()
        {
        }

        private void bnMergeCells_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// The Delete key takes the same path as the menu item, so the plate-type check and the
        /// confirmation apply here too.
        /// </summary>
        private void WellGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode.Equals(Keys.Delete))
            {
                //Call the delete menu handler
                DeleteItem();
            }
        }

        private void iDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DeleteItem();
        }

        /// <summary>
        /// Removes the selected wells from the plate's WellArray. It works only on CM_96 plates and
        /// returns without a message for any other plate type.
        /// </summary>
        private void DeleteItem()
        {
            if (((FenleLinData.FenleLinPlate)m_plate).PlateType != FenleLinData.FenleLinPlateType.CM_96)
                return;

            string caption = "Are you sure you want to delete the selected wells? ";
            if (DevExpress.XtraEditors.XtraMessageBox.Show(caption, "Delete Wells", MessageBoxButtons.OKCancel, 
                MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                return;

            // Components are gathered from the grid before anything is removed, so the removal
            // loop walks this list and not grid cells whose wells are being taken out.
            List<Component> compList = new List<Component>();
            foreach (DataGridViewCell cell in csmLxWellGrid1.WellGrid.SelectedCells)
            {
                MLxWellData datax = cell.Value as MLxWellData;
                Component compo = datax.Object as Component;
                if (compo != null)
                {
                    compList.Add(compo);
                }
            }

            // Marks are cleared and the grid redrawn while the removed wells are still in the
            // tree.
            UnMarkWells();
            csmLxWellGrid1.WellGrid.Refresh();

            FenleLinData.FenleLinPlate lPlate = m_plate as FenleLinData.FenleLinPlate;
            Component wells = lPlate.WellArray;
            foreach (Component c in compList)
                wells.RemoveChild(c);

            //This needs to happen each time stuff is removed
            InitGrid(lPlate.RowsCount, lPlate.ColsCount);
            UpdateGrid();
            UpdateDataTable();
            
            // The chart controller may not exist yet; when it does, it is reset so it drops the
            // removed wells.
            if (m_ChartController != null)
                m_ChartController.ResetPlate();

            mExApp.SetCalcFlag(true);
            mExApp.IsDirty = true;
        }
        #endregion

        #region Data table merge grid view event handlers.
        /// <summary>
        /// Turns on cell merging in the data table and allows single selection only. All sort
        /// orders are cleared, then rows are sorted by group name and then by well, so rows of the
        /// same group sit next to each other and can be merged.
        /// </summary>
        private void bnMergeOn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // data table - cell merging
            gridView1.OptionsView.AllowCellMerge = true;
            gridView1.OptionsSelection.MultiSelect = false;
            foreach (DevExpress.XtraGrid.Columns.GridColumn col in gridView1.Columns)
            {
                col.SortIndex = -1;
            }
            // A hidden column is made visible before it gets a sort index, so the group/well order
            // can be seen.
            if (!colGrpName.Visible)
                colGrpName.Visible = true;
            colGrpName.SortIndex = 0;
            colGrpName.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
            if (!colWell.Visible)
                colWell.Visible = true;
            colWell.SortIndex = 1;
            colWell.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
            UpdateDataTable();
        }

        /// <summary>
        /// Restores multi-select but keeps the group/well sort set by the merge-on handler.
        /// </summary>
        private void bnMergeOff_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            gridView1.OptionsView.AllowCellMerge = false;
            gridView1.OptionsSelection.MultiSelect = true;
        }
        #endregion

        #region Data table sort event handler.
        /// <summary>
        /// Sets its own order for every column. The "Well" column is ordered by numeric WellID,
        /// which requires the view's DataSource to be a List&lt;EXData.EXDataTableRecord&gt;. Other
        /// columns are ordered as numbers.
        /// </summary>
        private void gridView1_CustomColumnSort(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnSortEventArgs e)
        {
            e.Handled = true;
            int result = 0;
            if (e.Column.Caption == "Well")
            {
                int wellId1 = ((List<EXData.EXDataTableRecord>)((DevExpress.XtraGrid.Views.Grid.GridView)sender).DataSource)[e.ListSourceRowIndex1].WellID;
                int wellId2 = ((List<EXData.EXDataTableRecord>)((DevExpress.XtraGrid.Views.Grid.GridView)sender).DataSource)[e.ListSourceRowIndex2].WellID;
                if (wellId1 < wellId2)
                    result = -1;
                else if (wellId1 > wellId2)
                    result = 1;
            }
            else
            {
                string value1 = e.Value1.ToString();
                string value2 = e.Value2.ToString();
                double dValue1 = 0, dValue2 = 0;
                // Text that is not a plain number but carries a "<" or ">" marker sorts just
                // outside its bound: "<5" is ranked as 4 and ">5" as 6, so they fall on either
                // side of a plain 5.
                if (!Double.TryParse(value1, NumberStyles.Number, CultureInfo.CurrentCulture, out dValue1))
                {
                    if (value1.Contains("<"))
                    {
                        dValue1 = Double.Parse(value1.Replace("<", ""), NumberStyles.Number) - 1;
                    }
                    else if (value1.Contains(">"))
                    {
                        dValue1 = Double.Parse(value1.Replace(">", ""), NumberStyles.Number) + 1;
                    }
                }
                // Text that does not parse and has no marker keeps the value 0, so it sorts
                // together with zero.
                if (!Double.TryParse(value2, NumberStyles.Number, CultureInfo.CurrentCulture, out dValue2))
                {
                    if (value2.Contains("<"))
                    {
                        dValue2 = Double.Parse(value2.Replace("<", ""), NumberStyles.Number) - 1;
                    }
                    else if (value2.Contains(">"))
                    {
                        dValue2 = Double.Parse(value2.Replace(">", ""), NumberStyles.Number) + 1;
                    }
                }
                if (dValue1 < dValue2)
                    result = -1;
                else if (dValue1 > dValue2)
                    result = 1;
            }
            // Equal values return 0, which leaves their relative order to the grid.
            e.Result = result;
        }
        #endregion

        #region Prefs event handler.
        /// <summary>
        /// Loads the XML file, adds the threshold controller's XML output as a new last child of
        /// its root element, and saves the file back under the same name. If loading fails, the
        /// message is written to the console and the file is not changed.
        /// </summary>
        private void OnBase64Image(string filename, bool doBase64)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(filename);
            }
            catch (System.Exception exception)
            {
                System.Console.WriteLine(exception.Message);
                return;
            }
            //chart
            MasterPlexPlus_EX.EXApp.ExPlateAppCom expc =
                    (MasterPlexPlus_EX.EXApp.ExPlateAppCom)mExApp[typeof(MasterPlexPlus_EX.EXApp.ExPlateAppCom)];
            // With no threshold controller, the file is still saved unchanged.
            if (expc.ThresholdController != null)
            {
                XElement xchartoutput = expc.ThresholdController.GetXmlOutput();
                using (XmlReader xreader = xchartoutput.CreateReader())
                {
                    XmlDocument docTC = new XmlDocument();
                    docTC.Load(xreader);
                    // The node has to be imported into doc before it can be appended, because an
                    // XmlNode cannot be added to a different XmlDocument than the one that owns
                    // it.
                    XmlNode impNode = doc.ImportNode(docTC.DocumentElement, true);
                    doc.DocumentElement.AppendChild(impNode);
                }
            }
            doc.Save(filename);
        }
        #endregion

        #region Status bar functionality.
        /// <summary>
        /// Refreshes the shared status bar each time this child form becomes the active one.
        /// </summary>
        private void MLxEXChildForm_Activated(object sender, EventArgs e)
        {
            mExApp.UpdateStatusBar();
        }
        #endregion

        #region Cleanup.
        /// <summary>
        /// Unsubscribes from the static CMGlobals events only when disposing. Without this, the
        /// static events would keep this form alive and could call handlers on a disposed form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CMGlobals.OnUpdateExpMgr -= exportMgr1.PopulateFileList;
                CMGlobals.OnUpdatePrefs -= prefDlg_OnApply;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
