/*
 * Implements the form's menu, toolbar, popup and key handlers for a plate-analysis child form.
 * Most handlers read the current selection from the well grid, tree list or chart, act on the
 * shared m_plate model through helper objects, and then refresh views with UpdateGrid,
 * UpdateStdTreeList, UpdateDataTab or the chart controller. Any handler that changes plate data
 * sets m_dirty. Pasting is reached from Ctrl+V or the paste menu item through PlatePaste, which
 * chooses the sample, group, raw or standard paste path. The recalculation flag reaches the status
 * bar only through SetCalcFlag and UpdateStatusBar, which raise the global
 * CMGlobals.OnStatusUpdate event.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Wizard;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;

using uCalcNET;

using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_UIControls;

using MasterPlexPlus_Report;
using MasterPlexPlus_AQ;
using MasterPlexPlus_AQ.AQData;
using Part11;
using MasterPlexPlus_Chart;

namespace MasterPlexPlus_AQS
{
    public partial class MLxAQSChildForm : DevExpress.XtraEditors.XtraForm
    {
        #region Private

        /// <summary>
        /// AQ Kit Template applier
        /// </summary>
        /// <param name="filename"></param>
        private void applyKitTemplate(string filename)
        {
            // Loads the kit file and applies a template only if it contains at least one
            // __MLx_Template element; otherwise the method returns without a message.
            XmlDocument aqDoc = new XmlDocument();
            // With a null resolver, Load does not fetch external resources that the file refers
            // to.
            aqDoc.XmlResolver = null;
            aqDoc.Load(filename);
            XmlNodeList tmpltNodes = aqDoc.GetElementsByTagName("__MLx_Template");
            string msgStr = "Stylesheet does not exist to extract template data. ";

            if (tmpltNodes.Count > 0)
            {
                //Transform aqDoc to the new structure based on Template Rules
                string xslt = m_datapath + @"styles\lxdTempExtract.xsl";
                // The stylesheet path is m_datapath plus a relative folder, so m_datapath must
                // already end with a path separator.
                if (File.Exists(xslt))
                {
                    XmlDocument tmpDoc = new XmlDocument();
                    XslCompiledTransform myXslTransform = new XslCompiledTransform();
                    myXslTransform.Load(xslt);

                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Indent = true;
                    settings.IndentChars = ("    ");

                    // The transform writes into a memory stream, which must be rewound to position
                    // 0 before tmpDoc can parse it.
                    using (MemoryStream ms = new MemoryStream())
                    {
                        myXslTransform.Transform(aqDoc, null, ms);
                        ms.Seek(0, SeekOrigin.Begin);
                        tmpDoc.Load(ms);
                    }
                    
                    // The loader builds plate objects into m_plate from the reshaped document. It
                    // receives a builder, the literal 5 and the plate.
                    AQSBuilder bldr = new AQSBuilder();
                    AQTmpltLoader loader = new AQTmpltLoader(tmpDoc, bldr,
												5,
												m_plate);
                    loader.BuildObject();
                }
                else
                {
                    // Only reached when the file holds a template but the stylesheet file cannot
                    // be found.
                    XtraMessageBox.Show(msgStr, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        #region Code to specifically deal with tooltip defect in DevExpress

        //07-11-2008: Handles the problem of ToopTip showing off-region on list boxes
        private void barManager1_HighlightedLinkChanged(object sender, DevExpress.XtraBars.HighlightedLinkChangedEventArgs e)
        {
            // Reads the bar manager's non-public selectionInfo field through reflection, so this
            // depends on that field name existing in the library's type. The tooltip timer
            // interval is set again to 800 on every highlight change.
            System.Reflection.FieldInfo fieldInfo = barManager1.GetType().GetField("selectionInfo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            DevExpress.XtraBars.ViewInfo.BarSelectionInfo selectionInfo = fieldInfo.GetValue(barManager1) as DevExpress.XtraBars.ViewInfo.BarSelectionInfo;
            selectionInfo.ToolTipTimer.Interval = 800;
        }

        #endregion

        private void treeList1_NodeCellStyle(object sender, DevExpress.XtraTreeList.GetCustomNodeCellStyleEventArgs e)
        {
            // Only second-level nodes (Level 1, where roots are Level 0) are styled; every other
            // node keeps its default appearance.
            if (e.Node.Level != 1)
                return;
            Component comp = e.Node.Tag as Component;
            // The node's Tag is expected to be a Component. Its leaf value is converted to an int,
            // and only a value of exactly 1 turns the text red.
            int flag = Convert.ToInt32(((Leaf)comp.GetChildByKey(1048624)).Value);
            if (flag == 1)
            {
                e.Appearance.ForeColor = Color.Red;
            }
        }

        private void copySampleBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Selected grid cells become 1-based points: X is the row and Y is the column. For
            // example, the cell at row index 0 and column index 2 becomes (1, 3).
            List<CMPoint<int>> ptlist = new List<CMPoint<int>>();
            foreach (DataGridViewCell cell in csmLxWellGrid1.WellGrid.SelectedCells)
            {
                CMPoint<int> pt = new CMPoint<int>();
                pt.X = cell.RowIndex + 1;
                pt.Y = cell.ColumnIndex + 1;
                ptlist.Add(pt);
            }

            CSMLxClipboard clipboard = new CSMLxClipboard(m_plate);
            string info = clipboard.CopySampleNames(ptlist);
            // A null result leaves the clipboard untouched, so whatever the user copied earlier is
            // kept.
            if (info == null)
                return;
            try
            {
                // The clipboard is cleared first so that only the plain-text copy remains.
                // Clipboard access can throw when another process holds it, and that error is
                // shown to the user instead of being raised.
                Clipboard.Clear();
                Clipboard.SetText(info, TextDataFormat.Text);
            }
            catch (Exception error)
            {
                XtraMessageBox.Show(error.Message, "Clipboard Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            ptlist.Clear();
            ptlist = null;
            clipboard = null;
        }

        /// <summary>
        /// Find the upper left coner cell that starts data paste
        /// </summary>
        /// <returns></returns>
        private DataGridViewCell FindStartingCell()
        {
            // Returns the top-left selected cell: the smallest row index and, within that row, the
            // smallest column index. Returns null when nothing is selected.
            DataGridViewCell sCell;
            DataGridViewCell retCell = null;
            for (int i = 0; i < csmLxWellGrid1.WellGrid.SelectedCells.Count; i++)
            {
                sCell = csmLxWellGrid1.WellGrid.SelectedCells[i];
                // The first selected cell is the starting candidate. Any later cell in the same
                // row or a higher row replaces it, and then that row is scanned for its leftmost
                // selected cell.
                if (i == 0)
                {
                    retCell = sCell;
                }
                else if (sCell.RowIndex <= retCell.RowIndex)
                {
                    retCell = sCell;
                    // Example: the selection is (row 2, col 3), (row 1, col 4), (row 1, col 1).
                    // The candidate starts at (2,3), moves to (1,4), and the row scan settles on
                    // (1,1). The last cell keeps (1,1).
                    foreach (DataGridViewCell cell in csmLxWellGrid1.WellGrid.SelectedCells)
                    {
                        if (cell.RowIndex == retCell.RowIndex)
                        {
                            if (cell.ColumnIndex <= retCell.ColumnIndex)
                            {
                                retCell = cell;
                            }
                            // Column 0 cannot be beaten, so the scan stops early.
                            if (retCell.ColumnIndex == 0)
                                break;
                        }
                    }
                }
            }

            return retCell;
        }

        private void pasteSampleBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Paste starts at the top-left selected cell; nothing happens when no cell is
            // selected.
            if (csmLxWellGrid1.WellGrid.SelectedCells.Count > 0)
            {
                //get the current selected well
                MLxWellData Well = FindStartingCell().Value as MLxWellData;

                Component comp = Well.Object as Component;
                if (comp != null)
                {
                    // The number read from the well component tells PasteSampleNames where the
                    // pasted names begin.
                    int number = Convert.ToInt32(((Leaf)comp.GetChildByKey(27).GetChildByKey(24)).Value);
                    if (Clipboard.ContainsText(TextDataFormat.Text))
                    {
                        try
                        {
                            // Clipboard text is split into sample names by CSMLxClipboard. Any
                            // exception from reading or pasting is shown in a message box.
                            string info = "";
                            info = Clipboard.GetText(TextDataFormat.Text);
                            CSMLxClipboard clipboard = new CSMLxClipboard(m_plate);
                            clipboard.PasteSampleNames(number, info);
                            clipboard = null;
                        }
                        catch (Exception error)
                        {
                            XtraMessageBox.Show(error.Message, "Clipboard Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        // Runs whether or not the paste threw, because the catch only reports the
                        // error; the grid is redrawn and the document is marked as changed.
                        UpdateGrid();
                        m_dirty = true;
                    }
                }
                else
                {
                    // Reached when the top-left cell's well has no Component, meaning no data has
                    // been loaded for it yet.
                    string msg = "You cannot paste sample name on empty well. " +
                                 "Please import Response Values first and then try pasting sample names again.";
                    XtraMessageBox.Show(msg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        private void copyEqBarBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Copies only when exactly one standard node is selected and the chart has at least
            // two titles. The text copied is that of the last title.
            if (m_selStdNodes.Count == 1)
            {
                if (chartControl1.Titles != null && chartControl1.Titles.Count >= 2)
                {
                    Clipboard.SetData(DataFormats.Text, chartControl1.Titles[chartControl1.Titles.Count - 1].Text);
                }
            }
        }

        private void bnDataTableTmp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            bool isSuccess = true;
            string infoStr = "";

            AQSFactory factory = new AQSFactory();
            // The template library folder is the common path joined with the data path reported by
            // the factory.
            string tmpPath = CMGlobals.g_CommonPath + factory.GetDataPath();

            //Initialize a template Library
            CSMLxTemplateMgrDataGrid library = new CSMLxTemplateMgrDataGrid(tmpPath, gridView2);
            CSMLxPlateTemplate tmpdlg = new CSMLxPlateTemplate(library, m_plate);
            try
            {
                // The library reloads the file the dialog chose only when the dialog closes with
                // OK.
                if (tmpdlg.ShowDialog() == DialogResult.OK)
                {
                    library.Load(library.LoadFileName);
                }
            }
            catch (Exception error)
            {
                // Errors are recorded, and the message is shown only after the finally block has
                // disposed the dialog.
                isSuccess = false;
                infoStr = error.Message;
            }
            finally
            {
                tmpdlg.Dispose();
                tmpdlg = null;
            }

            if (isSuccess == false)
            {
                XtraMessageBox.Show(infoStr, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void bnCopyGroupName_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Same selection-to-point conversion as the sample copy: 1-based row in X and 1-based
            // column in Y.
            List<CMPoint<int>> ptlist = new List<CMPoint<int>>();
            foreach (DataGridViewCell cell in csmLxWellGrid1.WellGrid.SelectedCells)
            {
                CMPoint<int> pt = new CMPoint<int>();
                pt.X = cell.RowIndex + 1;
                pt.Y = cell.ColumnIndex + 1;
                ptlist.Add(pt);
            }

            CSMLxClipboard clipboard = new CSMLxClipboard(m_plate);
            // Group names are read for the chosen points. A null result returns early and leaves
            // the clipboard unchanged.
            string info = clipboard.CopyGroupNames(ptlist);
            if (info == null)
                return;
            try
            {
                Clipboard.Clear();
                Clipboard.SetText(info, TextDataFormat.Text);
            }
            catch (Exception error)
            {
                XtraMessageBox.Show(error.Message, "Clipboard Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            ptlist.Clear();
            ptlist = null;
            clipboard = null;
        }

        private void bnPasteGroupName_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Mirrors the sample-name paste, but writes group names and also refreshes the
            // standards tree, since grouping changes which wells belong to each standard.
            if (csmLxWellGrid1.WellGrid.SelectedCells.Count > 0)
            {
                //get the current selected well
                MLxWellData well = FindStartingCell().Value as MLxWellData;

                Component comp = well.Object as Component;
                if (comp != null)
                {
                    // The same value as in the sample paste sets where PasteGroupNames starts
                    // filling.
                    int number = Convert.ToInt32(((Leaf)comp.GetChildByKey(27).GetChildByKey(24)).Value);
                    if (Clipboard.ContainsText(TextDataFormat.Text))
                    {
                        try
                        {
                            string info = "";
                            info = Clipboard.GetText(TextDataFormat.Text);
                            CSMLxClipboard clipboard = new CSMLxClipboard(m_plate);
                            clipboard.PasteGroupNames(number, info);
                            clipboard = null;
                        }
                        catch (Exception error)
                        {
                            XtraMessageBox.Show(error.Message, "Clipboard Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        // Runs even if the paste threw, so the views and the dirty flag update
                        // either way.
                        UpdateGrid();
                        UpdateStdTreeList();
                        m_dirty = true;
                    }
                }
                else
                {
                    string msg = "You cannot paste group name on empty well. " +
                                 "Please import Response Values first and then try pasting group names again.";
                    XtraMessageBox.Show(msg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        //
        //display Tooltip inside of chart
        //
        private void chartControl1_ObjectHotTracked(object sender, HotTrackEventArgs e)
        {
            // Any hover outside a series hides the hint, so no stale tooltip stays on screen.
            if (e.HitInfo.InSeries == false)
            {
                toolTipController1.HideHint();
                return;
            }
            // The hover is on a series but not on a data point, for example between points on a
            // line. The mouse position is converted to diagram values instead.
            if (e.HitInfo.SeriesPoint == null)
            {
                XYDiagram diag = (XYDiagram)chartControl1.Diagram;
                DiagramCoordinates dp = diag.PointToDiagram(e.HitInfo.HitPoint);

                // Values are converted to text and parsed back to double so they can be formatted
                // to two decimals; for example 3.14159 shows as "3.14".
                string ystr = string.Format("{0:0.00}", double.Parse(dp.NumericalValue.ToString()));
                string xstr = string.Format("{0:0.00}", double.Parse(dp.NumericalArgument.ToString()));

                toolTipController1.ShowHint("Y-Value: " + ystr + "\n" +
                                            "X-Value: " + xstr,
                                            Control.MousePosition);

                return;
            }

            //added for skip stock line
            string lableName = e.HitInfo.Series.View.ToString();
            // Series whose view type name contains "Stock" get no tooltip, and any hint already
            // showing stays as it is.
            if (lableName.Contains("Stock"))
                return;

            string yValue = string.Format("{0:0.00}", double.Parse(e.HitInfo.SeriesPoint.Values[0].ToString()));
            string xValue = string.Format("{0:0.00}", double.Parse(e.HitInfo.SeriesPoint.Argument));
            string wellno = "";
            string grpName = "";

            //retrieve well info (name, index, values)
            bool bCalced = false;
            // A point's Tag is either a series element, which is matched by reference against the
            // rows of gridView1, or an integer well index into m_plate.
            FenleLinSeriesElement pSerie = e.HitInfo.SeriesPoint.Tag as FenleLinSeriesElement;
            if (pSerie != null)
            {
                int g_count = gridView1.RowCount;
                // Linear search through every grid row. If nothing matches, the well and group
                // stay empty strings but still appear in the hint.
                for (int i = 0; i < g_count; i++)
                {
                    AQGridRecord selRow = gridView1.GetRow(i) as AQGridRecord;
                    if (selRow != null && selRow.SeriesElement == pSerie)
                    {
                        wellno = selRow.Addr;
                        grpName = selRow.StdName;
                        break;
                    }
                }
            }
            else
            {
                int index = Convert.ToInt32(e.HitInfo.SeriesPoint.Tag);
                // A tag index with no matching well marks the point as calculated, so only its X
                // and Y values are shown.
                Component well = m_plate.GetWell(index);
                if (well != null)
                {
                    wellno = (((Leaf)well.GetChildByKey(27).GetChildByKey(25)).Value).ToString();
                    // The group comes from m_grpCalc, so its name reflects the current grouping.
                    Component group = m_grpCalc.GetWellGroup(well);
                    grpName = (((Leaf)group.GetChildByKey(87).GetChildByKey(88)).Value).ToString();
                }
                else
                {
                    bCalced = true;
                }
            }

            if (bCalced == false)
            {
                toolTipController1.ShowHint("Well: " + wellno + "\n" +
                                            "Group: " + grpName + "\n" +
                                            "Y-Value: " + yValue + "\n" +
                                            "X-Value: " + xValue,
                                            Control.MousePosition);
            }
            else
            {
                toolTipController1.ShowHint("Y-Value: " + yValue + "\n" +
                                            "X-Value: " + xValue,
                                            Control.MousePosition);
            }
        }

        private void qualityBarBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The threshold dialog formats numbers with the user's preferred format string.
            m_thresholdController.FormatStr = m_Prefs.FormatStr;
            if (m_thresholdController.ShowDlg())
            {
                // Did User Set Outlier?
                if (m_thresholdController.ThresholdData.IsSetOutlier)
                {
                    // Group statistics are recalculated only when outliers were set, using the
                    // background-subtraction toggle state. The status bar is then flagged as
                    // needing recalculation.
                    m_grpCalc.CalculateGroup(subBkgBarBtn.Down);
                    SetCalcFlag(true);
                }
                // The grid refreshes after any OK from the dialog, even when no outlier was set.
                UpdateGrid();
            }
        }

        private void InitPlugins()
        {
        }

        private void subBkgBarBtn_DownChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The button's image tracks its toggle state: index 6 when pressed and 14 when
            // released.
            if (subBkgBarBtn.Down)
            {
                subBkgBarBtn.ImageIndex = 6;
            }
            else
            {
                subBkgBarBtn.ImageIndex = 14;
            }
        }

        private void beadNameEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Fires on every edit. Blank or whitespace-only text is ignored without a message.
            if (beadNameEdit.EditValue.ToString().Trim().Length <= 0)
                return;
            // The length check uses the untrimmed text: up to 100 characters is accepted and 101
            // is rejected.
            if (beadNameEdit.EditValue.ToString().Length > 100)
            {
                XtraMessageBox.Show("Please make sure the analyte name is less than 100 characters long.", "Warning!", MessageBoxButtons.OK);
                beadListPopupMenu.HidePopup();
                return;
            }
            bool found = false;
            string newName = beadNameEdit.EditValue.ToString();
            int numBeads = m_plate.BeadInfoArray.GetSize();
            // Bead names must be unique. Comparison is exact and case-sensitive, and a duplicate
            // name is dropped without any message.
            for (int i = 0; i < numBeads; i++)
            {
                FenleLinBeadInfo tmpBeadInfo = m_plate.BeadInfoArray.GetChild(i) as FenleLinBeadInfo;
                if (tmpBeadInfo.BeadName.Equals(newName))
                {
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                FenleLinBeadInfo selectedBeadInfo = beadListBx.SelectedValue as FenleLinBeadInfo;
                if (selectedBeadInfo != null)
                {
                    // Renaming the selected bead changes the plate model directly, so the
                    // standards tree and the chart are rebuilt from it.
                    selectedBeadInfo.BeadName = newName;
                    UpdateStdTreeList();
                    m_ChartController.ResetPlate();
                }
            }
        }

        private void beadListBx_MouseUp(object sender, MouseEventArgs e)
        {
            // A right-click on a bead fills the name editor with that bead's current name, then
            // opens the rename popup at the cursor. Nothing opens when no bead is selected.
            if (e.Button == MouseButtons.Right)
            {
                FenleLinBeadInfo info = beadListBx.SelectedValue as FenleLinBeadInfo;
                if (info != null)
                {
                    beadNameEdit.BeginUpdate();
                    beadNameEdit.EditValue = info.BeadName;
                    beadNameEdit.EndUpdate();
                    beadListPopupMenu.ShowPopup(Control.MousePosition);
                }
            }
        }

        private void bnMergeCells_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void WellGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+V and Delete are checked separately, and each goes through the same path as its
            // menu item.
            if (e.Control && e.KeyCode.Equals(Keys.V))
            {
                PlatePaste();
            }
            if (e.KeyCode.Equals(Keys.Delete))
            {
                DeleteItem();
            }
        }

        private void iPaste_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            PlatePaste();
        }

        private void PlatePaste()
        {
            // Paste needs plain text on the clipboard and is blocked when m_isBB0 is set.
            if (!Clipboard.ContainsText(TextDataFormat.Text)) 
                return;

            if (m_isBB0)
                return;

            AQSPasteDlg pasteDlg = new AQSPasteDlg();
            // The dialog receives the plate type, and the options it offers can depend on it.
            pasteDlg.PlateType = m_plate.PlateType;
            if (pasteDlg.ShowDialog() == DialogResult.OK)
            {
                // The paste kind is a string from the dialog. Unknown values do nothing. Handlers
                // are called with null event arguments because they never read them.
                switch (pasteDlg.PasteType)
                {
                    case "sample": pasteSampleBtn_ItemClick(this, null); break;
                    case "group": bnPasteGroupName_ItemClick(this, null); break;
                    case "raw": PasteRawValues(); break;
                    case "std": PasteStdValues(); break;
                    default: break;
                }
            }
        }

        private void iDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DeleteItem();
        }

        /// <summary>
        /// Deletion only applies to protein array plates; on other plate types the Delete key and
        /// menu item do nothing.
        /// </summary>
        private void DeleteItem()
        {
            //only protein plate is able to delete well
            if (m_plate.PlateType != FenleLinPlateType.PROTEIN_ARRAY)
                return;

            string msgStr = "Are you sure you want to delete the selected wells? ";
            DialogResult result = XtraMessageBox.Show(msgStr, "Delete Wells", MessageBoxButtons.OKCancel,
                                                     MessageBoxIcon.Warning);
            if (result == DialogResult.Cancel)
                return;

            // Components are gathered from the selection first. Cells without a Component are
            // skipped, and the removal loop does not touch the grid cells, which InitGrid rebuilds
            // afterwards.
            List<Component> deletedComps = new List<Component>();
            foreach (DataGridViewCell cell in csmLxWellGrid1.WellGrid.SelectedCells)
            {
                MLxWellData data = cell.Value as MLxWellData;
                Component comp = data.Object as Component;
                if (comp != null)
                {
                    deletedComps.Add(comp);
                }
            }
            // Wells are unmarked and the grid repainted while the components are still in the
            // plate.
            UnMarkWells(false);
            csmLxWellGrid1.WellGrid.Refresh();
            Component tmpWellArr = m_plate.WellArray;
            foreach (Component comp in deletedComps)
            {
                tmpWellArr.RemoveChild(comp);
            }

            // The grid is rebuilt from the plate's row and column counts after removal. The data
            // tab and chart (if present) are refreshed to match.
            InitGrid(m_plate.RowsCount, m_plate.ColsCount);
            UpdateGrid();
            UpdateDataTab();
            if (m_ChartController != null)
            {
                m_ChartController.ResetPlate();
            }
            m_dirty = true;
        }

        private void txtXAxis_EditValueChanged(object sender, EventArgs e)
        {
            // One handler serves the X-axis, Y-axis and optional-title editors, and sender
            // identifies which one changed.
            bool isSuccess = true;
            string addStr = string.Empty;
            if (sender == txtXAxis)
            {
                addStr = txtXAxis.EditValue.ToString();
                // Axis labels cannot be blank; the optional title accepts any text, including an
                // empty one.
                if (string.IsNullOrEmpty(addStr.Trim()))
                {
                    isSuccess = false;
                }
                else
                {
                    m_plotter.XAxisLabel = addStr;
                }
            }
            else if (sender == txtYAxis)
            {
                addStr = txtYAxis.EditValue.ToString();
                if (string.IsNullOrEmpty(addStr.Trim()))
                {
                    isSuccess = false;
                }
                else
                {
                    m_plotter.YAxisLabel = addStr;
                }
            }
            else if (sender == txtOptional)
            {
                m_plotter.OptTitle = txtOptional.EditValue.ToString();
            }

            // A rejected label leaves the plotter unchanged and does not set m_dirty.
            if (isSuccess == false)
            {
                XtraMessageBox.Show("Axis label cannot be empty or white space! ", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            m_dirty = true;

        }

        private void chartPopupMenu_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The handler is detached while the editors are loaded from the plotter, so these
            // programmatic changes don't mark the form dirty or raise the empty-label error.
            txtXAxis.EditValueChanged -= new EventHandler(txtXAxis_EditValueChanged);
            txtYAxis.EditValueChanged -= new EventHandler(txtXAxis_EditValueChanged);
            txtOptional.EditValueChanged -= new EventHandler(txtXAxis_EditValueChanged);

            txtXAxis.EditValue = m_plotter.XAxisLabel;
            txtYAxis.EditValue = m_plotter.YAxisLabel;
            txtOptional.EditValue = m_plotter.OptTitle;

            // Removing before adding keeps a single subscription each time the popup opens.
            txtXAxis.EditValueChanged += new EventHandler(txtXAxis_EditValueChanged);
            txtYAxis.EditValueChanged += new EventHandler(txtXAxis_EditValueChanged);
            txtOptional.EditValueChanged += new EventHandler(txtXAxis_EditValueChanged);
            // Copying is only offered when exactly one standard is selected, matching the check in
            // copyEqBarBtn_ItemClick.
            copyEqBarBtn.Enabled = (m_selStdNodes.Count == 1);
        }

        private void bnChartProperties_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ChartWizard wiz = new ChartWizard(this.chartControl1);  
            // The wizard opens without its construction group. The listed presentation pages are
            // removed, so the remaining pages, including the axis page, stay available.
            wiz.UnregisterGroup(wiz.ConstructionGroup);
        
            wiz.PresentationGroup.UnregisterPage(wiz.ChartPage);
            wiz.PresentationGroup.UnregisterPage(wiz.DiagramPage);
            wiz.PresentationGroup.UnregisterPage(wiz.PanePage);
            wiz.PresentationGroup.UnregisterPage(wiz.SeriesViewPage);
            wiz.PresentationGroup.UnregisterPage(wiz.SeriesLabelsPage);
            wiz.PresentationGroup.UnregisterPage(wiz.LegendPage);

            WizardAxisPage axisPage = wiz.AxisPage;

            // The axis page keeps only the tabs not hidden here.
            axisPage.HiddenPageTabs.Add(AxisPageTab.Option);
            axisPage.HiddenPageTabs.Add(AxisPageTab.Strips);
            axisPage.HiddenPageTabs.Add(AxisPageTab.General);
            axisPage.HiddenPageTabs.Add(AxisPageTab.Constant_Lines);
            axisPage.HiddenPageTabs.Add(AxisPageTab.Scale_Break);

            if (wiz.ShowDialog() == DialogResult.OK)
            {
                XYDiagram diag = (XYDiagram)chartControl1.Diagram;
                Axis2D axisY = diag.AxisY;
                Axis2D axisX = diag.AxisX;
            }
        }

        private void toolboxBtn_Click(object sender, EventArgs e)
        {
            // A new toolbox controller is created on each click from the current plate and
            // preferences.
            AQToolboxController tbc = new AQToolboxController(m_plate,m_Prefs);
            tbc.FormatStr = m_Prefs.FormatStr;
            tbc.ShowToolbox();
        }

        private void bnMergeOn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Merging collapses equal adjacent values only, so the view is re-sorted to bring
            // equal group and standard values together.
            gridView2.OptionsView.AllowCellMerge = true;
            gridView2.OptionsSelection.MultiSelect = false;

            // All existing sorting is cleared first so that only the three sort keys below apply.
            foreach (GridColumn aColumn in gridView2.Columns)
            {
                aColumn.SortIndex = -1;
            }

            if (!colGrpName.Visible)
            {
                colGrpName.Visible = true;
            }
            colGrpName.SortIndex = 0;
            colGrpName.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;

            if (!colStd.Visible)
            {
                colStd.Visible = true;
                // Only a column that was hidden is moved to sit just after the group column; a
                // visible one keeps its position.
                colStd.VisibleIndex = colGrpName.VisibleIndex + 1;
            }
            colStd.SortIndex = 1;
            // Sort order: group name ascending, then standard descending, then well ascending.
            colStd.SortOrder = DevExpress.Data.ColumnSortOrder.Descending;

            if (!colWell.Visible)
            {
                colWell.Visible = true;
            }
            colWell.SortIndex = 2;
            colWell.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;

            UpdateDataTab();

        }

        private void bnMergeOff_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Turning merging off restores multi-row selection but leaves the column sorting as it
            // is.
            gridView2.OptionsView.AllowCellMerge = false;

            gridView2.OptionsSelection.MultiSelect = true; //added for multi-select in data tab

        }

        private void bindingBarBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Builds a derived plate from the current one. Any failure, including one from
                // this call, ends in the warning that suggests marking a standard well with an
                // independent value of zero.
                FenleLinPlate bb0plate = AQSBindingAssay.GetBB0Plate(m_plate);

                AQSFactory factory = new AQSFactory();

                string ext = factory.GetFileExtension();
                // The temporary file has a fixed name in the system temp folder with the factory's
                // plate file extension.
                string tmpfile = Path.GetTempPath() + "temp" + ext;

                // The document is built as a declaration, a comment, and a __MLx_PlateData root
                // into which the derived plate saves itself.
                XmlDocument outDoc = new XmlDocument();
                XmlDeclaration decl = outDoc.CreateXmlDeclaration("1.0", null, null);
                outDoc.AppendChild(decl);
                XmlComment comment = outDoc.CreateComment("MasterPlex Plate Data");
                outDoc.AppendChild(comment);
                XmlNode pltDataNode = outDoc.CreateElement("__MLx_PlateData");
                outDoc.AppendChild(pltDataNode);

                bb0plate.Save(outDoc, pltDataNode);

                DigitalSignature.SaveXMLFile(tmpfile, outDoc);

                // A new child form opens on the temporary file in the same MDI parent, with this
                // form's title plus " BB0%" and the same Tag.
                MLxAQSChildForm tmpchild = new MLxAQSChildForm(tmpfile);
                tmpchild.Text = this.Text + " BB0%";
                tmpchild.Tag = this.Tag;
                tmpchild.MdiParent = this.MdiParent;
                tmpchild.Show();

                // The temporary file is deleted after the new form has been constructed from it
                // and shown.
                File.Delete(tmpfile);
            }
            catch (Exception error)
            {
                string msgStr = error.Message + Environment.NewLine + Environment.NewLine +
                                "To start binding assay, please make sure at least one Standard well has been marked with an independent value of zero";
                XtraMessageBox.Show(msgStr, "Binding Assay Failed!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #region "Public"
        private void MLxAQSChildForm_Activated(object sender, EventArgs e)
        {
            // When this form becomes active, the status bar is updated to show its recalculation
            // state.
            UpdateStatusBar();
        }
        //Update status bar
        private void SetCalcFlag(bool ReCalc)
        {
            // Do Not Set recalc too often
            if (m_recalc != ReCalc)
            {
                // The status bar is updated only when the flag actually changes, so repeated calls
                // with the same value do nothing.
                m_recalc = ReCalc;
                UpdateStatusBar();
            }
        }

        private void UpdateStatusBar()
        {
            // Reports RECALC_NEEDED when m_recalc is set and VALIDATED otherwise. The status is
            // sent only when a handler is attached to the global event.
            StatusBarMsg status = StatusBarMsg.VALIDATED;
            //Update the statusbar
            if (m_recalc == true)
            {
                status = StatusBarMsg.RECALC_NEEDED;
            }

            if (CMGlobals.OnStatusUpdate != null)
            {
                CMGlobals.OnStatusUpdate(this, new MessageEventArgs(status));
            }

        }
        #endregion "Public"

        private void createStdBarBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (e.Item.Tag != null)
            {
                //Sets the current curve id from the menu item's tag
                //and opens the grouping dialog for it.
                m_grpCalc.CurrentCurveID = Convert.ToInt32(e.Item.Tag);
                // Null arguments are passed because the grouping handler is invoked directly
                // rather than through a menu click.
                stdBarBtn_ItemClick(null, null);
            }
        }

        private void navBarControl2_GroupCollapsed(object sender, NavBarGroupEventArgs e)
        {

            // On collapse, the bead list container is sized to the nav bar height minus 45.
            beadlistgrpContainer.Height = navBarControl2.Height - 45;
        }

        private void navBarControl2_GroupExpanded(object sender, NavBarGroupEventArgs e)
        {
            // When the user guide group is expanded, its container height is also subtracted from
            // the bead list container. SizeChanged uses the same rule.
            if (navBarControl2.Groups["Userguidegrp"].Expanded == true)
            {
                beadlistgrpContainer.Height = navBarControl2.Height - UserguidegrpContainer.Height - 45;
            }
            else
            {
                beadlistgrpContainer.Height = navBarControl2.Height - 45;
            }
        }

        private void navBarControl2_SizeChanged(object sender, EventArgs e)
        {
            if (navBarControl2.Groups["Userguidegrp"].Expanded == true)
            {
                beadlistgrpContainer.Height = navBarControl2.Height - UserguidegrpContainer.Height - 45;
            }
            else
            {
                beadlistgrpContainer.Height = navBarControl2.Height - 45;
            }
        }

        #endregion "Private"
    }
}
