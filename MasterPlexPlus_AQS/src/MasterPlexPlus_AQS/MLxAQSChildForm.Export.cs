/*
 * Handles export, clipboard and chart work for the plate child form. OnBase64Image appends Base64
 * chart images for each bead's standard groups, plus optional threshold XML, to an existing XML
 * file. The paste handlers write clipboard text into m_plate and then refresh the views. The chart
 * and grid handlers let a chart point select its grid row, copy a grid on a header click and sort
 * columns numerically. The export handlers share one sequence: save dialog, a LogCommand.Log gate
 * that can cancel, the export, a DigitalSignature step for the text formats, then an offer to open
 * the file through StartProcess.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraPrinting;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_AQ;
using MasterPlexPlus_AQ.AQData;
using MasterPlexPlus_UIControls;
using Part11;
using DevExpress.XtraEditors;
using Component = FactoryProduct.Component;

namespace MasterPlexPlus_AQS
{
    public partial class MLxAQSChildForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Loads the XML file at filename, adds elements to its root and saves it back to the same
        /// path. If the file can't be loaded, the message goes to the console and the method
        /// returns with the file untouched. The layout is StdCurveImage &gt; BeadInfo(beadname)
        /// &gt; StdGroup(groupid), whose text is a Base64 BMP of chartControl1. The threshold
        /// element is appended whether or not doBase64 is set.
        /// </summary>
        private void OnBase64Image(string filename, bool doBase64)
        {
            XmlDocument originalXmlDoc = new XmlDocument();

            try
            {
                // Any load failure, such as a missing file or malformed XML, lands in the catch
                // below, and nothing is written.
                originalXmlDoc.Load(filename);
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                return;
            }
            if (doBase64)
            {
                // create a node "StdCurveImage" 
                XmlNode myStdCurveNode = originalXmlDoc.CreateNode(XmlNodeType.Element, "StdCurveImage", null);
                // The new StdCurveImage element goes after any existing children of the root
                // element.
                originalXmlDoc.DocumentElement.AppendChild(myStdCurveNode);
                // Beads are visited by index, and each one gets a BeadInfo element even if it has
                // no standard groups.
                int size = m_plate.BeadInfoArray.GetSize();
                for (int i = 0; i < size; i++)
                {
                    FenleLinBeadInfo beadinfo = m_plate.BeadInfoArray.GetChild(i) as FenleLinBeadInfo;
                    // create and append a new node "BeadInfo" under the node "StdCurveImage"
                    XmlNode newNode1 = originalXmlDoc.CreateNode(XmlNodeType.Element, "BeadInfo", null);
                    XmlAttribute newAttr1 = originalXmlDoc.CreateAttribute("beadname");
                    newAttr1.Value = beadinfo.BeadName;
                    newNode1.Attributes.Append(newAttr1);
                    myStdCurveNode.AppendChild(newNode1);
                    // Each child of the component under KstandardVE is handled as one standard
                    // group, and each group produces one StdGroup element with its own chart
                    // image.
                    Component beadPropComp = beadinfo.GetChildByKey((int)FluorescenceKeys.KstandardVE);

                    // If this component has no children, the BeadInfo element stays empty.
                    int childrenCount = beadPropComp.GetSize();
                    for (int j = 0; j < childrenCount; j++)
                    {
                        try
                        {
                            Component child = beadPropComp.GetChild(j);
                            // BuildCurves gets a dictionary holding only this one child and bead
                            // pair, and the chart is exported right after. The image therefore
                            // shows what BuildCurves drew for this single group, so the call must
                            // come before the export.
                            Dictionary<Component, FenleLinBeadInfo> CompBead = new Dictionary<Component, FenleLinBeadInfo>();
                            CompBead.Add(child, beadinfo);
                            BuildCurves(CompBead);
                            string newchartbase64string = string.Empty;
                            using (MemoryStream tempimgstream = new MemoryStream())
                            {
                                try
                                {
                                    // The chart is rendered into memory as BMP, so nothing touches
                                    // the disk here.
                                    chartControl1.ExportToImage(tempimgstream, ImageFormat.Bmp);
                                }
                                catch (Exception ex)
                                {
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
                                    // This return leaves the whole method, not just this group, so
                                    // Save is never reached and the file keeps the contents it had
                                    // when loaded.
                                    return;
                                }
                                // InsertLineBreaks wraps the Base64 text every 76 characters, so
                                // the element text spans several lines.
                                newchartbase64string = Convert.ToBase64String(tempimgstream.ToArray(), Base64FormattingOptions.InsertLineBreaks);
                            }
                            // create and append a new node "StdGroup" under the node "BeadInfo" under the node "StdCurveImage"
                            XmlNode newNode2 = originalXmlDoc.CreateNode(XmlNodeType.Element, "StdGroup", null);
                            // newAttr1 is reused for the groupid attribute. Its value is the
                            // ToString of the KstandardVEGroup leaf under this child.
                            newAttr1 = originalXmlDoc.CreateAttribute("groupid");
                            newAttr1.Value = ((Leaf)child.GetChildByKey((int)FluorescenceKeys.KstandardVEGroup)).Value.ToString();
                            newNode2.Attributes.Append(newAttr1);
                            newNode2.InnerText = newchartbase64string;
                            // If anything in this group throws apart from the export, the catch
                            // below skips the group. The BeadInfo element then simply has fewer
                            // StdGroup children, and the loop goes on.
                            newNode1.AppendChild(newNode2);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            // The threshold output is added whenever a controller exists, even when doBase64 is
            // false.
            if (m_thresholdController != null)
            {
                System.Xml.Linq.XElement threshold_xml = m_thresholdController.GetXmlOutput();
                using (System.Xml.XmlReader readerEQ = threshold_xml.CreateReader())
                {
                    // The XElement is read into its own XmlDocument and then imported, because a
                    // node from another document must be imported before it can be appended to
                    // originalXmlDoc.
                    XmlDocument xdEQ = new XmlDocument();
                    xdEQ.Load(readerEQ);
                    XmlNode nodeEQ = originalXmlDoc.ImportNode(xdEQ.DocumentElement, true);
                    originalXmlDoc.DocumentElement.AppendChild(nodeEQ);
                }
            }
            // This overwrites the input file in place.
            originalXmlDoc.Save(filename);
        }

        /// <summary>
        /// Pastes clipboard text as raw values, starting at the well under the first selected grid
        /// cell. Without a selection it shows a warning, and with no text on the clipboard it does
        /// nothing.
        /// </summary>
        private void PasteRawValues()
        {
            if (csmLxWellGrid1.WellGrid.SelectedCells.Count > 0)
            {
                DataGridViewCell startcell = FindStartingCell();
                if (Clipboard.ContainsText(TextDataFormat.Text))
                {
                    try
                    {
                        FenleLinUtils utils = new FenleLinUtils(m_plate);
                        // Grid indices start at 0 and plate components at 1, so grid row 0, column
                        // 2 becomes row 1, column 3 before ComponentsToID turns it into a well id.
                        int wellrow_start = startcell.RowIndex + 1; //0 based index from grid
                        int wellcolumn_start = startcell.ColumnIndex + 1;  //0 based index from grid
                        int wellid = utils.ComponentsToID(wellrow_start, wellcolumn_start);
                        string clipboardtext_raw = "";

                        clipboardtext_raw = Clipboard.GetText(TextDataFormat.Text);
                        CSMLxClipboard cb = new CSMLxClipboard(m_plate);
                        // CSMLxClipboard parses the text against m_plate, and a new AQSBuilder is
                        // passed with each paste.
                        cb.PasteRawValues(wellid, clipboardtext_raw, new AQSBuilder());
                        cb = null;
                    }
                    catch (System.Exception ex)
                    {
                        // After a failed paste the error is shown, and the refresh below still
                        // runs.
                        XtraMessageBox.Show(ex.Message, "Clipboard Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // The grid is rebuilt from the plate's current dimensions, the inspector, data
                    // tab and chart are refreshed, and m_dirty is set, whether or not the paste
                    // succeeded.
                    InitGrid(m_plate.RowsCount, m_plate.ColsCount);
                    UpdateInspectorBar();
                    UpdateDataTab();
                    if (m_ChartController != null) m_ChartController.ResetPlate();
                    m_dirty = true;
                }
            }
            else
            {
                string mess = "Please select a well at the destination plate to start the paste operation. ";
                XtraMessageBox.Show(mess, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Paste the copied column of standard concentrations from clipboard directely
        /// </summary>
        private void PasteStdValues()
        {
            // Without a selected cell this method does nothing and shows no warning, unlike
            // PasteRawValues.
            if (csmLxWellGrid1.WellGrid.SelectedCells.Count > 0)
            {
                DataGridViewCell startcell = FindStartingCell();
                // The target well comes from the object behind the start cell. A cell with no
                // Component behind it gets the warning below instead of a paste.
                MLxWellData wellData = startcell.Value as MLxWellData;
                Component comp = wellData.Object as Component;
                if (comp != null)
                {
                    // The well id is read from the bead info section of the well's component
                    // rather than computed from the grid position, as PasteRawValues does.
                    int wellid = Convert.ToInt32(((Leaf)comp.GetChildByKey((int)BeadKeys.Kbeadinfosection).GetChildByKey((int)BeadKeys.Kbeadinfoid)).Value);
                    if (Clipboard.ContainsText(TextDataFormat.Text))
                    {
                        try
                        {
                            string clipboardtext_raw = "";

                            clipboardtext_raw = Clipboard.GetText(TextDataFormat.Text);
                            CSMLxClipboard cb = new CSMLxClipboard(m_plate);
                            // The text is pasted at the Kstandard key, with the arguments 0 and 1
                            // passed through as they stand.
                            cb.PasteStdValues(wellid, clipboardtext_raw, 0, 1, (int)FluorescenceKeys.Kstandard);
                            cb = null;
                        }
                        catch (System.Exception ex)
                        {
                            XtraMessageBox.Show(ex.Message, "Clipboard Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        // The grid refresh, the raised calc flag and m_dirty all follow the paste
                        // even if it threw.
                        UpdateGrid();
                        SetCalcFlag(true);
                        m_dirty = true;
                    }
                }
                else
                {
                    XtraMessageBox.Show("You cannot paste independent value on empty well. Please import Response Values first and then try pasting independent values again.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Once the chart has loaded, zooming and scrolling are switched on. The cast assumes the
        /// diagram is an XYDiagram whenever one exists.
        /// </summary>
        private void chartControl1_EndLoading(object sender, EventArgs e)
        {
            if (chartControl1.Diagram != null)
            {
                ((XYDiagram)chartControl1.Diagram).EnableZooming = true;
                ((XYDiagram)chartControl1.Diagram).EnableScrolling = true;
            }
        }

        /// <summary>
        /// Shows a hand cursor while the pointer is over a series point, to signal that a click
        /// will select a grid row.
        /// </summary>
        private void chartControl1_MouseMove(object sender, MouseEventArgs e)
        {
            ChartHitInfo hitInfo = chartControl1.CalcHitInfo(e.Location);
            SeriesPoint seriespoint = hitInfo.SeriesPoint;
            if (seriespoint != null)
            {
                Cursor = System.Windows.Forms.Cursors.Hand;
            }
            else
            {
                Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        private void chartControl1_MouseClick(object sender, MouseEventArgs e)
        {
            // The selection is cleared first, so a click on empty chart space leaves no grid row
            // selected.
            gridView1.ClearSelection();
            ChartHitInfo hitInfo = chartControl1.CalcHitInfo(e.Location);
            SeriesPoint seriespoint = hitInfo.SeriesPoint;
            if (seriespoint != null)
            {
                // Rows are matched by reference to the FenleLinSeriesElement in the point's Tag. The
                // first matching row is selected and focused.
                FenleLinSeriesElement selectedSE = seriespoint.Tag as FenleLinSeriesElement;

                // Every row is scanned. Rows that are not AQGridRecord are skipped, and the loop
                // stops at the first reference match.
                for (int i = 0; i < gridView1.RowCount; i++)
                {
                    AQGridRecord record = gridView1.GetRow(i) as AQGridRecord;
                    if (record != null && record.SeriesElement == selectedSE)
                    {
                        gridView1.SelectRow(i);
                        gridView1.FocusedRowHandle = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The event handler for the best fit button which applies standard
        /// curve fitting to all beads and standards
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bestFitBarBtn_ItemClick(object sender, ItemClickEventArgs e)
        {
            // If logging the command returns false, the handler stops before any fitting or UI
            // change.
            if (!LogCommand.Log(FenleLinCmd.APPLY_CURVE_FITTING, m_plate))
            {
                return;
            }

            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            CSMLxProgressBar myProgressBar = new CSMLxProgressBar();

            string message = string.Empty;
            bool b_ret = false;
            try
            {
                myProgressBar.Show();
                List<FenleLinEquation> eqList = new List<FenleLinEquation>();
                // Every equation in the combo box is passed to the fit, not only the selected one.
                foreach (object equ in eqComBx.Properties.Items)
                {
                    eqList.Add(equ as FenleLinEquation);
                }
                // SelectedIndex 1 maps to enum value 0, and any other index, including 0, maps to
                // 1.
                FenleLinStdAvg avgMode = (FenleLinStdAvg)(stdRGrp.SelectedIndex == 1 ? 0 : 1);
                {
                    // The fit gets the plate, the averaging mode, the Down state of subBkgBarBtn,
                    // the equation list and the BestFit preferences.
                    AQBestFit aqbestFit = new AQBestFit(m_plate, avgMode, subBkgBarBtn.Down,
                        eqList, m_Prefs.BestFit);
                    // BCalculate returns the overall result that later chooses the closing
                    // message, and it gets the progress bar to report on.
                    b_ret = aqbestFit.BCalculate(myProgressBar);
                }
            }
            catch (Exception exp)
            {
                // After an exception, b_ret stays false, so the user sees this error and then the
                // poor-fitting message below.
                b_ret = false;
                message = exp.Message;
                XtraMessageBox.Show(message,
                    "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // These follow-up steps run whether the fit succeeded, reported a poor fit or threw.
            // They switch to the curve tab, tick bestFitChkEdit, clear the calc flag and mark the
            // form dirty.
            CalcAfterFitting();

            UpdateCurveTab();
            // The progress bar stays open until the curve tab has been refreshed.
            myProgressBar.Close();
            mainTabCtl.SelectedTabPage = this.curveTabPage;
            bestFitChkEdit.Checked = true;
            SetCalcFlag(false);
            m_dirty = true;

            Cursor.Current = System.Windows.Forms.Cursors.Default;
            // A false result from BCalculate or an exception gives the RSquare warning text; only
            // a true result gives the success text.
            if (b_ret)
                message = "All calculations were completed successfully. ";
            else
                message = "Some of the calculations did not result in a good fitting. (RSquare < 0.9) ";
            XtraMessageBox.Show(message, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void chartControl1_KeyDown(object sender, KeyEventArgs e)
        {
            //if CTRL+C is pressed
            if (e.Control == true && e.KeyValue == 67)
            {
                using (MemoryStream s = new MemoryStream())
                {
                    try
                    {
                        chartControl1.ExportToImage(s, ImageFormat.Bmp);
                    }
                    catch (System.Exception ex)
                    {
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
                    // The stream has to be rewound after the export, or the Bitmap constructor
                    // would read from its end.
                    s.Seek(0, SeekOrigin.Begin);
                    Bitmap bm = new Bitmap(s);
                    // The clipboard gets a Bitmap decoded from the BMP bytes, not the raw stream.
                    Clipboard.SetData(DataFormats.Bitmap, bm);
                }
            }
        }
        /// <summary>
        /// enable the user use left click to select all and copy to clipboard
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridView1_Click(object sender, EventArgs e)
        {

            // Control.MousePosition is in screen coordinates, so it is converted to the grid
            // control's client coordinates before the hit test.
            GridView gv = sender as GridView;
            Point pt = gv.GridControl.PointToClient(Control.MousePosition);
            GridHitInfo gridInfo = gv.CalcHitInfo(pt);
            // Only a click on a column header counts; clicks on cells or empty space leave the
            // selection alone.
            if (gridInfo.HitTest == GridHitTest.Column)
            {
                gridView1.SelectAll();
                gridView1.CopyToClipboard();
            }
        }
        /// <summary>
        /// Does the same for gridView2: a column header click selects every row and copies it to
        /// the clipboard.
        /// </summary>
        private void gridView2_Click(object sender, EventArgs e)
        {
            GridView gv = sender as GridView;
            Point pt = gv.GridControl.PointToClient(Control.MousePosition);
            GridHitInfo gridInfo = gv.CalcHitInfo(pt);
            if (gridInfo.HitTest == GridHitTest.Column)
            {
                gridView2.SelectAll();
                gridView2.CopyToClipboard();
            }
        }

        /// <summary>
        /// sort AQGridRecord by its well name in gridView1. 
        /// some values (measured average values) in the column may be "<0.001", ">12345"
        /// sort these number as the maximum or minumum by considering them as 0.001-1 or 12345+1
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridView1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Handled is set first so the grid always uses e.Result from this method for every
            // column.
            e.Handled = true;
            int result = 0;
            // The Well column is compared by numeric WellID instead of by the displayed text.
            if (e.Column.Caption == "Well")
            {
                // The rows are fetched from the view's DataSource by list index, which requires
                // that source to be a List<AQGridRecord>.
                AQGridRecord x = ((List<AQGridRecord>)((GridView)sender).DataSource)[e.ListSourceRowIndex1];
                AQGridRecord y = ((List<AQGridRecord>)((GridView)sender).DataSource)[e.ListSourceRowIndex2];
                int wellID1 = x.WellID;
                int wellID2 = y.WellID;
                if (wellID1 < wellID2)
                {
                    result = -1;
                }
                else if (wellID1 > wellID2)
                {
                    result = 1;
                }
            }
            else
            {
                string str1 = e.Value1.ToString();
                string str2 = e.Value2.ToString();

                double d1 = 0.0, d2 = 0.0;
                // Cells that parse in the current culture are used as is. Otherwise the < or > is
                // stripped, and the bound is pushed one unit outward. For example, "<0.001"
                // becomes 0.001 - 1 = -0.999 and ">12345" becomes 12346. Text with neither sign
                // keeps 0.0 from the failed TryParse, so an empty cell sorts as 0.
                if (!double.TryParse(str1, NumberStyles.Number, CultureInfo.CurrentCulture, out d1))
                {
                    if (str1.Contains("<"))
                    {
                        d1 = double.Parse(str1.Replace("<", ""), NumberStyles.Number) - 1;
                    }
                    else if (str1.Contains(">"))
                    {
                        d1 = double.Parse(str1.Replace(">", ""), NumberStyles.Number) + 1;
                    }
                }
                if (!double.TryParse(str2, NumberStyles.Number, CultureInfo.CurrentCulture, out d2))
                {
                    if (str2.Contains("<"))
                    {
                        d2 = double.Parse(str2.Replace("<", ""), NumberStyles.Number) - 1;
                    }
                    else if (str2.Contains(">"))
                    {
                        d2 = double.Parse(str2.Replace(">", ""), NumberStyles.Number) + 1;
                    }
                }
                if (d1 < d2)
                {
                    result = -1;
                }
                else if (d1 > d2)
                {
                    result = 1;
                }
            }
            // Equal values, and any pair that both fall back to 0, give 0, so the grid keeps their
            // relative order.
            e.Result = result;
        }
        /// <summary>
        /// sort DataTableRecord by its well name in gridView2. 
        /// some values (measured average values) in the column may be "<0.001", ">12345"
        /// sort these number as the maximum or minumum by considering them as 0.001-1 or 12345+1
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridView2_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Same rules as gridView1_CustomColumnSort, applied to AQDataTableRecord rows. The
            // Well column sorts by WellID, and bounded values such as "<0.001" become -0.999 and
            // ">12345" becomes 12346.
            e.Handled = true;
            int result = 0;
            if (e.Column.Caption == "Well")
            {
                // The DataSource must be a List<AQDataTableRecord> for this index lookup to work.
                AQDataTableRecord x = ((List<AQDataTableRecord>)((GridView)sender).DataSource)[e.ListSourceRowIndex1];
                AQDataTableRecord y = ((List<AQDataTableRecord>)((GridView)sender).DataSource)[e.ListSourceRowIndex2];
                int wellID1 = x.WellID;
                int wellID2 = y.WellID;
                if (wellID1 < wellID2)
                {
                    result = -1;
                }
                else if (wellID1 > wellID2)
                {
                    result = 1;
                }
            }
            else
            {
                string str1 = e.Value1.ToString();
                string str2 = e.Value2.ToString();

                double d1 = 0.0, d2 = 0.0;
                // A value that parses in the current culture is used directly. Only strings that
                // fail to parse and contain < or > are shifted by one. Anything else stays at 0.0.
                if (!double.TryParse(str1, NumberStyles.Number, CultureInfo.CurrentCulture, out d1))
                {
                    if (str1.Contains("<"))
                    {
                        d1 = double.Parse(str1.Replace("<", ""), NumberStyles.Number) - 1;
                    }
                    else if (str1.Contains(">"))
                    {
                        d1 = double.Parse(str1.Replace(">", ""), NumberStyles.Number) + 1;
                    }
                }
                if (!double.TryParse(str2, NumberStyles.Number, CultureInfo.CurrentCulture, out d2))
                {
                    if (str2.Contains("<"))
                    {
                        d2 = double.Parse(str2.Replace("<", ""), NumberStyles.Number) - 1;
                    }
                    else if (str2.Contains(">"))
                    {
                        d2 = double.Parse(str2.Replace(">", ""), NumberStyles.Number) + 1;
                    }
                }
                if (d1 < d2)
                {
                    result = -1;
                }
                else if (d1 > d2)
                {
                    result = 1;
                }
            }
            e.Result = result;
        }

        /// <summary>
        /// Builds the printable document before asking for a file name, then exports it as XLS
        /// through the printing system. This handler has no LogCommand gate and no DigitalSignature
        /// step.
        /// </summary>
        private void bnExportData_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The document is created even if the dialog is cancelled later.
            printableComponentLink1.CreateDocument(printingSystem1);
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "Excel file(*.xls)|*.xls";
            saveFileDialog.AddExtension = true;
            saveFileDialog.Title = "Save as Excel file";
            string saveFileExportName = "";
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                saveFileExportName = saveFileDialog.FileName;
                try
                {
                    printableComponentLink1.PrintingSystem.ExportToXls(saveFileExportName);
                }
                catch (Exception ex)
                {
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

                    // After an export failure the method returns, so the user isn't offered to
                    // open a file that may not exist.
                    return;
                }
                if (DevExpress.XtraEditors.XtraMessageBox.Show("Do you want to open it now?", "Open file", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    StartProcess(saveFileExportName);
                }
            }
        }
        /// <summary>
        /// Asks the operating system to open the file at path through Process.Start, then waits
        /// until the started process is idle for input. Any failure, including from
        /// WaitForInputIdle, is ignored, and the user gets no message.
        /// </summary>
        public void StartProcess(string path)
        {
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            try
            {
                process.StartInfo.FileName = path;
                process.Start();
                process.WaitForInputIdle();
            }
            catch
            {
            }
        }
        /// <summary>
        ///  export the image from the standard curve graph to various formats
        ///  event handler of the menu item "Export"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chartPopupExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Exports the standard curve chart in a format chosen by the filter. FilterIndex is
            // 1-based, and the default of 2 preselects PNG.
            SaveFileDialog saveFileDlg = new SaveFileDialog();
            saveFileDlg.InitialDirectory = Application.StartupPath;
            saveFileDlg.Filter = "Bitmap|*.bmp|PNG|*.png|HTML|*.HTML|PDF|*.pdf|Excel|*.xls";
            saveFileDlg.FileName = "StandardChart";
            saveFileDlg.FilterIndex = 2;
            saveFileDlg.RestoreDirectory = true;
            if (saveFileDlg.ShowDialog() == DialogResult.OK)
            {
                // The details record the file name and the full path for the audit log.
                string exportdetails = "Exported=" + Path.GetFileName(saveFileDlg.FileName) + "; Saved=" + saveFileDlg.FileName + "; ";
                // The log gate runs after the file is chosen, so a refused log entry cancels the
                // export without writing anything.
                if (!LogCommand.Log(FenleLinCmd.EXPORT_GRAPH, m_plate, exportdetails)) return;
                try
                {
                    // FilterIndex follows the order of the Filter string: 1 BMP, 2 PNG, 3 HTML, 4
                    // PDF, 5 XLS. Any other value writes nothing.
                    switch (saveFileDlg.FilterIndex)
                    {
                        case 1:
                            chartControl1.ExportToImage(saveFileDlg.FileName, ImageFormat.Bmp);
                            break;
                        case 2:
                            chartControl1.ExportToImage(saveFileDlg.FileName, ImageFormat.Png);
                            break;
                        case 3:
                            chartControl1.ExportToHtml(saveFileDlg.FileName);
                            // Only the HTML export goes through DigitalSignature.SaveTextFile. If
                            // that fails, the user is warned and the exported file is deleted.
                            if (!DigitalSignature.SaveTextFile(saveFileDlg.FileName))
                            {
                                XtraMessageBox.Show("Unable to secure file. Please try again.", "Warning!", MessageBoxButtons.OK);
                                if (File.Exists(saveFileDlg.FileName))
                                {
                                    File.Delete(saveFileDlg.FileName);
                                }
                            }
                            break;
                        case 4:
                            chartControl1.ExportToPdf(saveFileDlg.FileName);
                            break;
                        case 5:
                            chartControl1.ExportToXls(saveFileDlg.FileName);
                            break;
                    }
                }
                catch (Exception ex)
                {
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
                }
            }
        }

        /// <summary>
        /// Copy the image of the standard curve graph to clipboard. 
        /// It can also be directly pasted in Word by selecting Ctrl-Alt-V command.
        /// Event handler of the menu item "Copy"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chartPopupCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Copies the chart as a bitmap, after a log entry without export details. A refused
            // log entry copies nothing.
            if (!LogCommand.Log(FenleLinCmd.EXPORT_GRAPH, m_plate)) return;
            using (MemoryStream s = new MemoryStream())
            {
                try
                {
                    chartControl1.ExportToImage(s, ImageFormat.Bmp);
                }
                catch (Exception ex)
                {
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
                // The stream is rewound so the Bitmap is decoded from the first byte.
                s.Seek(0, SeekOrigin.Begin);
                Bitmap bm = new Bitmap(s);
                Clipboard.SetData(DataFormats.Bitmap, bm);
            }
        }

        /// <summary>
        /// Exports dataGrid to XLS after the dialog and the log gate. An export failure shows the
        /// error and returns before the open prompt.
        /// </summary>
        private void exportToExcelbtn_ItemClick(object sender, ItemClickEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = Application.StartupPath;
            saveFileDialog.Filter = "Excel (*.xls)|*.xls";
            saveFileDialog.FileName = "DataTable";
            saveFileDialog.RestoreDirectory = true;
            string saveFileExportName = "";
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string exportdetails = "Exported=Data Table; Saved=" + saveFileDialog.FileName + "; ";
                // The log is written before the export, so the entry exists even if the export
                // then fails.
                if (!LogCommand.Log(FenleLinCmd.EXPORT_DATATABLE, m_plate, exportdetails)) return;
                saveFileExportName = saveFileDialog.FileName;
                try
                {
                    dataGrid.ExportToXls(saveFileDialog.FileName);
                }
                catch (Exception ex)
                {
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
                if (DevExpress.XtraEditors.XtraMessageBox.Show("Do you want to open it now?", "Open file", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    StartProcess(saveFileExportName);
                }
            }
        }

        /// <summary>
        /// Exports the data table as CSV through printableComponentLink1, then secures the file
        /// with DigitalSignature.
        /// </summary>
        private void exportToCSVbtn_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The printable document is built before the dialog, so it is created even if the user
            // cancels.
            this.printableComponentLink1.CreateDocument(this.printingSystem1);

            SaveFileDialog saveFileDialog = new SaveFileDialog();


            saveFileDialog.InitialDirectory = Application.StartupPath;
            saveFileDialog.Filter = "CSV (comma delimited) (*.csv)|*.csv";

            saveFileDialog.FileName = "DataTable";

            saveFileDialog.RestoreDirectory = true;
            string saveFileExportName = "";
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string exportdetails = "Exported=Data Table; Saved=" + saveFileDialog.FileName + "; ";
                if (!LogCommand.Log(FenleLinCmd.EXPORT_DATATABLE, m_plate, exportdetails)) return;
                saveFileExportName = saveFileDialog.FileName;
                try
                {
                    printableComponentLink1.PrintingSystem.ExportToCsv(saveFileExportName);
                }
                catch (Exception ex)
                {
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

                // If securing fails, the user is warned and the CSV is deleted. The open prompt
                // still follows, and opening a deleted file fails silently in StartProcess.
                if (!DigitalSignature.SaveTextFile(saveFileDialog.FileName))
                {
                    XtraMessageBox.Show("Unable to secure file. Please try again.", "Warning!", MessageBoxButtons.OK);
                    if (File.Exists(saveFileDialog.FileName))
                    {
                        File.Delete(saveFileDialog.FileName);
                    }
                }

                if (DevExpress.XtraEditors.XtraMessageBox.Show("Do you want to open it now?", "Open file", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    StartProcess(saveFileExportName);
                }
            }
        }

        /// <summary>
        /// Exports dataGrid to PDF after the log gate. No DigitalSignature step follows, and the
        /// open prompt appears only if the export succeeded.
        /// </summary>
        private void exportToPDFbtn_ItemClick(object sender, ItemClickEventArgs e)
        {

            SaveFileDialog saveFileDialog = new SaveFileDialog();


            saveFileDialog.InitialDirectory = Application.StartupPath;
            saveFileDialog.Filter = "PDF (*.pdf)|*.pdf";

            saveFileDialog.FileName = "DataTable";

            saveFileDialog.RestoreDirectory = true;
            string saveFileExportName = "";
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string exportdetails = "Exported=Data Table; Saved=" + saveFileDialog.FileName + "; ";
                if (!LogCommand.Log(FenleLinCmd.EXPORT_DATATABLE, m_plate, exportdetails)) return;
                saveFileExportName = saveFileDialog.FileName;
                try
                {
                    dataGrid.ExportToPdf(saveFileDialog.FileName);
                }
                catch (Exception ex)
                {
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
                if (DevExpress.XtraEditors.XtraMessageBox.Show("Do you want to open it now?", "Open file", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    StartProcess(saveFileExportName);
                }
            }
        }

        /// <summary>
        /// Exports dataGrid to HTML, then secures the file. The filter accepts both .html and .htm.
        /// </summary>
        private void exportToHTMLbtn_ItemClick(object sender, ItemClickEventArgs e)
        {

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = Application.StartupPath;
            saveFileDialog.Filter = "HTML (*.html;*.htm)|*.html;*.htm";

            saveFileDialog.FileName = "DataTable";

            saveFileDialog.RestoreDirectory = true;
            string saveFileExportName = "";
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string exportdetails = "Exported=Data Table; Saved=" + saveFileDialog.FileName + "; ";
                if (!LogCommand.Log(FenleLinCmd.EXPORT_DATATABLE, m_plate, exportdetails)) return;
                saveFileExportName = saveFileDialog.FileName;
                try
                {
                    dataGrid.ExportToHtml(saveFileDialog.FileName);
                }
                catch (Exception ex)
                {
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

                // A failure to secure the file deletes it after a warning, and the open prompt is
                // still shown afterwards.
                if (!DigitalSignature.SaveTextFile(saveFileDialog.FileName))
                {
                    XtraMessageBox.Show("Unable to secure file. Please try again.", "Warning!", MessageBoxButtons.OK);
                    if (File.Exists(saveFileDialog.FileName))
                    {
                        File.Delete(saveFileDialog.FileName);
                    }
                }
                if (DevExpress.XtraEditors.XtraMessageBox.Show("Do you want to open it now?", "Open file", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    StartProcess(saveFileExportName);
                }
            }
        }

        /// <summary>
        /// Exports dataGrid as plain text, then secures it the same way as the CSV and HTML
        /// exports.
        /// </summary>
        private void exportToTextbtn_ItemClick(object sender, ItemClickEventArgs e)
        {

            SaveFileDialog saveFileDialog = new SaveFileDialog();


            saveFileDialog.InitialDirectory = Application.StartupPath;
            saveFileDialog.Filter = "Text (*.txt)|*.txt";

            saveFileDialog.FileName = "DataTable";

            saveFileDialog.RestoreDirectory = true;
            string saveFileExportName = "";
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string exportdetails = "Exported=Data Table; Saved=" + saveFileDialog.FileName + "; ";
                if (!LogCommand.Log(FenleLinCmd.EXPORT_DATATABLE, m_plate, exportdetails)) return;
                saveFileExportName = saveFileDialog.FileName;
                try
                {
                    dataGrid.ExportToText(saveFileDialog.FileName);
                }
                catch (Exception ex)
                {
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

                // If DigitalSignature.SaveTextFile fails, the text file is deleted after a
                // warning, and the open prompt below runs regardless.
                if (!DigitalSignature.SaveTextFile(saveFileDialog.FileName))
                {
                    XtraMessageBox.Show("Unable to secure file. Please try again.", "Warning!", MessageBoxButtons.OK);
                    if (File.Exists(saveFileDialog.FileName))
                    {
                        File.Delete(saveFileDialog.FileName);
                    }
                }

                if (DevExpress.XtraEditors.XtraMessageBox.Show("Do you want to open it now?", "Open file", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    StartProcess(saveFileExportName);
                }
            }
        }

        /// <summary>
        /// Changing the averaging choice refreshes the curve tab and raises the calc flag, so the
        /// averaging mode used by bestFitBarBtn_ItemClick is reflected.
        /// </summary>
        private void stdRGrp_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While m_init is set, changes are ignored so that initializing the control does not
            // trigger a refresh or mark a recalculation.
            if (m_init) return;
            UpdateCurveTab();
            SetCalcFlag(true);
        }

    }
}
