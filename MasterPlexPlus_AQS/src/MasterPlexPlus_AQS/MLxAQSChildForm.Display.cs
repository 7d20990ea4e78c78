/*
 * Fills the child form's display from the plate data in m_plate, using the display preferences in
 * m_Prefs. UpdatePlateButtons enables toolbar items and rebuilds the standard-curve popup menu
 * from the beads' peak tables. UpdateGrid writes one or two display strings and a colour into
 * every well-grid cell and then refreshes the text boxes. UpdateDataTab builds the data-tab
 * records, and UpdateCurveTab rebuilds the standard table and curves. RetrieveDataString is the
 * shared lookup that turns a well, a bead and a data-type name into a formatted string and a
 * WellEditType. Its "Intensity" case reads the sorted intensityMap, which ShowIntensityMap must
 * rebuild first; UpdateGrid does this at its start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraCharts;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraNavBar;
using DevExpress.XtraPrinting;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.BandedGrid;

using MasterPlexPlus_UIControls;
using MasterPlexPlus_UIControls.Threshold;
using MasterPlexPlus_AQ;
using MasterPlexPlus_Chart;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_Report;

namespace MasterPlexPlus_AQS
{
    public partial class MLxAQSChildForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Sets which plate-editing toolbar items are enabled, then makes sure the standard popup
        /// menu has the create item plus one "Add to curve" entry per distinct peak index.
        /// </summary>
        void UpdatePlateButtons()
        {
            // In m_isBB0 mode the background-subtraction toggle is released, so RetrieveDataString
            // stops subtracting background from MFI values, and the marking, linking and fill
            // items are disabled.
            if (m_isBB0)
            {
                subBkgBarBtn.Down = false;
                subBkgBarBtn.Enabled = false;
                bkgBarBtn.Enabled = false;
                stdBarBtn.Enabled = false;
                unkBarBtn.Enabled = false;
                ctlBarBtn.Enabled = false;
                unmarkBarBtn.Enabled = false;
                linkBarBtn.Enabled = false;

                templateBarBtn.Enabled = false;
                autofillBarBtn.Enabled = false;
                bestFitBarBtn.Enabled = false;
                bindingBarBtn.Enabled = false;
                iPaste.Enabled = false;
                barSubItem2.Enabled = false;
                barButtonItem6.Enabled = false;
                barButtonItem7.Enabled = false;

                // Best fit is disabled in the list above and re-enabled here, so it is the only
                // item in this group left usable in m_isBB0 mode.
                bestFitBarBtn.Enabled = true;
            }
            else
            {
                // Autofill, best fit and barButtonItem7 are enabled only when the entry keyed 85
                // under group type 1048592 has children.
                Component dilNode = (Component)m_plate.GroupTypeArray.GetChildByKey(1048592).GetChildByKey(85);
                bool newBoolean = (dilNode.GetSize() > 0);

                autofillBarBtn.Enabled = newBoolean;
                bestFitBarBtn.Enabled = newBoolean;
                barButtonItem7.Enabled = newBoolean;

                // The matching entry under group type 1048594 can also enable autofill, even when
                // the first entry is empty.
                Component repNode = (Component)m_plate.GroupTypeArray.GetChildByKey(1048594).GetChildByKey(85);
                if (repNode.GetSize() > 0)
                {
                    autofillBarBtn.Enabled = true;
                }
            }

            //Build the standard curve menu from the peak tables
            int beadSize = m_plate.BeadInfoArray.GetSize();
            // With no beads there are no peak tables, so the existing popup menu is left
            // unchanged.
            if (beadSize <= 0) return;

            // Maps each peak index to its label across all beads; the first bead that uses an
            // index supplies its label, and later duplicates are skipped.
            Dictionary<int, string> stdPeakMap = new Dictionary<int, string>();
            Component beadArray = m_plate.BeadInfoArray;
            for (int i = 0; i < beadSize; i++)
            {
                Component bead = beadArray.GetChild(i);
                Component peakTable = bead.GetChildByKey(1048608);
                for (int p = 0; p < peakTable.GetSize(); p++)
                {
                    int idx = Convert.ToInt32(((Leaf)(peakTable.GetChild(p).GetChildByKey(1048610).GetChildByKey(1048628))).Value);
                    string label = ((Leaf)(peakTable.GetChild(p).GetChildByKey(1048610).GetChildByKey(1048630))).Value.ToString();

                    if (!stdPeakMap.ContainsKey(idx))
                    {
                        stdPeakMap.Add(idx, label);
                    }
                }
            }

            // The menu is rebuilt only when its link count differs from one create item plus one
            // item per distinct index. For example, 3 distinct peaks need 4 links. If the count
            // already matches, the existing items are kept even if their labels differ.
            if (stdPopupMenu.ItemLinks.Count != stdPeakMap.Keys.Count + 1)
            {
                stdPopupMenu.ClearLinks();
                stdPopupMenu.AddItem(createStdBarBtn);

                foreach (KeyValuePair<int, string> pair in stdPeakMap)
                {
                    BarItem btn = new BarButtonItem();
                    btn.Caption = string.Format("Add to curve - {0}", pair.Value);
                    // The peak index goes in Tag so that the shared createStdBarBtn_ItemClick
                    // handler can tell which curve the clicked item adds to.
                    btn.Tag = pair.Key;
                    btn.ItemClick += new ItemClickEventHandler(createStdBarBtn_ItemClick);
                    stdPopupMenu.AddItem(btn);
                }
            }
        }

        #region UpdateGrid
        //Function to fill the wellgrid
        void UpdateGrid()
        {
            // m_init guards against refreshing while the form is still being set up.
            if (m_init) return;

            ///refresh the intensity map
            if ((gridData2CE.Checked) && (gridData2CBx.EditValue != null) && (gridData2CBx.EditValue.ToString().Contains("Intensity")))
            {
                // The intensity map must be rebuilt from the first data type before any cell asks
                // RetrieveDataString for "Intensity", because that case scales values against the
                // map's minimum and maximum.
                ShowIntensityMap(gridData1CBx.SelectedItem.ToString());
            }

            // With no bead selected, or no first data type chosen, the grid keeps its previous
            // contents.
            FenleLinBeadInfo bd = beadListBx.SelectedValue as FenleLinBeadInfo;
            if (bd == null) return;

            int bid = bd.BeadId;
            int tb1 = gridData1CBx.SelectedIndex;
            int tb2 = gridData2CBx.SelectedIndex;
            if (tb1 == -1) return;

            // A second value is shown only when the second selector is enabled, has a selection
            // and differs from the first. Otherwise each cell carries a single value.
            bool isValid = true;
            if (!gridData2CE.Checked || tb2 == -1)
            {
                isValid = false;
            }
            if (gridData1CBx.SelectedItem == gridData2CBx.SelectedItem)
            {
                isValid = false;
            }

            //Used to track what types we have seen already in the grid
            List<string> typeFilter = new List<string>();

            //Array for Grid data
            for (int i = 0; i < csmLxWellGrid1.Rows; i++)
            {
                for (int j = 0; j < csmLxWellGrid1.Cols; j++)
                {
                    // Each cell's value is an MLxWellData whose Object is the well component.
                    // Cells without a well keep an empty value list.
                    CSMLxWellGridCell tCell = (CSMLxWellGridCell)csmLxWellGrid1.WellGrid.Rows[i].Cells[j];

                    // Colours are reset on every pass, so a cell does not keep an intensity or
                    // analyte colour from an earlier selection.
                    tCell.SetSplitColor(m_Prefs.SplitColor);
                    tCell.IntensityTwo = Color.Empty;
                    tCell.IntensityOne = m_Prefs.IntensityOne;

                    MLxWellData wld = (MLxWellData)tCell.Value;
                    List<MLxSimpleData> datr = wld.DisplayedValues;
                    // DisplayedValues is cleared and refilled in place. Index 0 holds the first
                    // data type and index 1 the second, which UpdateTxtBoxes relies on.
                    datr.Clear();

                    Component well = (Component)wld.Object;
                    if (well != null)
                    {
                        WellEditType temp = WellEditType.Normal;
                        WellEditType temp1 = WellEditType.Normal;
                        // The first value's WellEditType comes back through temp. An analyte-name
                        // type replaces IntensityOne with the analyte's stored colour.
                        string strvalue = RetrieveDataString(well, bid, gridData1CBx.SelectedItem.ToString(), ref temp);
		            
                        //Apply the type filter
                        if (typeFilter.Contains(gridData1CBx.SelectedItem.ToString()))
                        {
                            int type = int.Parse(((Leaf)well.GetChildByKey(21)).Value.ToString());
                            if (type == 1)//only blanks
                            {
                                strvalue = "";
                            }
                        }

                        if (temp == WellEditType.AnalyteName)
                        {
                            SetAnalyteIntensityColor(tCell, well);
                        }

                        string strOffset = "";
                        if (isValid)
                        {
                            // When the second value is "Intensity", the returned string is a 0–1
                            // fraction that SetWellIntensityColor turns into a colour. When it is
                            // an analyte name, the analyte colour is applied instead.
                            strOffset = RetrieveDataString(well, bid, gridData2CBx.SelectedItem.ToString(), ref temp1);

                            //Apply the type filter
                            if (typeFilter.Contains(gridData2CBx.SelectedItem.ToString()))
                            {
                                int type = int.Parse(((Leaf)well.GetChildByKey(21)).Value.ToString());
                                if (type == 1)//only blanks
                                {
                                    strOffset = "";
                                }
                            }

                            if (temp1 == WellEditType.Intensity)
                            {
                                SetWellIntensityColor(tCell, strOffset);
                            }
                            else if (temp1 == WellEditType.AnalyteName)
                            {
                                SetAnalyteIntensityColor(tCell, well);
                            }
                        }

                        ///apply the status of the outlier
                        tCell.ShowOutlier = false;
                        // The outlier marker is shown only when markers are switched on and the
                        // selected bead has threshold results. The well's leaf keyed 24 gives the
                        // QC key, and any result above zero marks the cell.
                        if (m_thresholdController != null)
                        {
                            if ((m_thresholdController.ThresholdData.IsShowMarker))
                            {
                                CSMLxThresholdValue tdt;
                                if (m_thresholdController.ThresholdData.ThresholdValue.TryGetValue(bid, out tdt))
                                {
                                    int cid = Convert.ToInt32(((Leaf)well.GetChildByKey(24)).Value);
                                    if (tdt.QCResults.ContainsKey(cid) == true)
                                    {
                                        if (tdt.QCResults[cid] > 0) tCell.ShowOutlier = true;
                                    }
                                }
                            }
                        }
                        // The WellEditType is stored with each string so that the grid can decide
                        // how to render or edit that value.
                        datr.Add(new MLxSimpleData(temp, strvalue));
                        if (isValid)
                        {
                            datr.Add(new MLxSimpleData(temp1, strOffset));
                        }
                    }
                }
            }

            // Invalidate repaints the grid with the new values and colours. The first selected
            // cell's values are then copied into the text boxes.
            csmLxWellGrid1.WellGrid.Invalidate();

            if (csmLxWellGrid1.WellGrid.SelectedCells.Count > 0)
            {
                UpdateTxtBoxes(csmLxWellGrid1.WellGrid.SelectedCells[0].Value as MLxWellData);
            }
        }

        /// <summary>
        /// Turns a 0–1 fraction into a cell colour. Strings that don't parse, or that IsValidDouble
        /// rejects, leave the colours that UpdateGrid reset.
        /// </summary>
        void SetWellIntensityColor(CSMLxWellGridCell cell, string strOffset)
        {
            double offset = 0;
            FenleLinUtils util = new FenleLinUtils();
            if (double.TryParse(strOffset, out offset) && util.IsValidDouble(offset))
            {
                #region one trend
                // With one intensity colour, the fraction sets the alpha of IntensityOne. For
                // example, 0.5 gives Convert.ToInt32(127.5), which is 128 because of
                // round-half-to-even.
                if (m_Prefs.NumIntensity == 1)
                {
                    int A = Convert.ToInt32(offset * 255);
                    // Values at or above 1 are clamped to fully opaque. This matters when the
                    // intensity map was empty and the raw value was passed through unscaled.
                    if (A >= 255) A = 255;
                    else if (A == -1) A = 0;
                    cell.IntensityOne = Color.FromArgb(A, m_Prefs.IntensityOne);
                }
                #endregion
                #region two trend
                else if (m_Prefs.NumIntensity == 2)
                {
                    // With two intensity colours, each channel is interpolated from IntensityTwo
                    // at 0 to IntensityOne at 1. For example, red 0 and red 200 at 0.25 give 50.
                    double red1 = Convert.ToDouble(m_Prefs.IntensityTwo.R);
                    double green1 = Convert.ToDouble(m_Prefs.IntensityTwo.G);
                    double blue1 = Convert.ToDouble(m_Prefs.IntensityTwo.B);
                    double red2 = Convert.ToDouble(m_Prefs.IntensityOne.R);
                    double green2 = Convert.ToDouble(m_Prefs.IntensityOne.G);
                    double blue2 = Convert.ToDouble(m_Prefs.IntensityOne.B);

                    byte red = m_Prefs.IntensityTwo.R;
                    byte green = m_Prefs.IntensityTwo.G;
                    byte blue = m_Prefs.IntensityTwo.B;
                    // A channel that is equal in both colours keeps the IntensityTwo byte, so no
                    // arithmetic is done on it.
                    if ((red2 - red1) != 0)
                    {
                        red = Convert.ToByte(offset * (red2 - red1) + red1);
                    }
                    if ((green2 - green1) != 0)
                    {
                        green = Convert.ToByte(offset * (green2 - green1) + green1);
                    }
                    if ((blue2 - blue1) != 0)
                    {
                        blue = Convert.ToByte(offset * (blue2 - blue1) + blue1);
                    }
                    // The blended colour goes into IntensityTwo, while IntensityOne keeps the
                    // reset value from UpdateGrid.
                    cell.IntensityTwo = Color.FromArgb((int)red, (int)green, (int)blue);
                }
                #endregion
            }
        }

        /// <summary>
        /// Colours a cell with the colour stored on the well's own bead, found by the bead index
        /// under the well's child 27.
        /// </summary>
        void SetAnalyteIntensityColor(CSMLxWellGridCell cell, Component well)
        {
            Color intensityColor = Color.Empty;
            // The bead index comes from the well, not from the bead selected in the list, so each
            // well shows its own analyte's colour.
            int bIndex = Convert.ToInt32(((Leaf)well.GetChildByKey(27).GetChildByKey(1048640)).Value);
            FenleLinBeadInfo b = (m_plate.BeadInfoArray.GetChild(bIndex) as FenleLinBeadInfo);
            int rgbColor = Convert.ToInt32(((Leaf)((Component)b).GetChildByKey(1048641)).Value);
            intensityColor = Color.FromArgb(rgbColor);
            // An empty colour is not applied, so the cell keeps its current IntensityOne.
            if (!intensityColor.IsEmpty)
                cell.IntensityOne = intensityColor;
        }

        //Updates the text box with the SimpleData contents fo the WellData
        void UpdateTxtBoxes(MLxWellData wd)
        {
            // Both text boxes are cleared first, so a well with fewer values does not show stale
            // text.
            gridData2CBx.BackColor = m_Prefs.SplitColor;
            txtWellBottom.BackColor = m_Prefs.SplitColor;
            txtWellTop.Text = string.Empty;
            txtWellBottom.Text = string.Empty;
            List<MLxSimpleData> data = wd.DisplayedValues;
            if (data.Count > 0)
            {
                // Entry 0 of DisplayedValues fills the top box and its tooltip.
                txtWellTop.Text = data[0].StrValue;
                topToolTip.Text = data[0].StrValue;
            }
            // The bottom box stays empty when the second type is an intensity, because that value
            // is only a 0–1 colour fraction.
            if (data.Count > 1 && !gridData2CBx.Text.Contains("Intensity"))
            {
                txtWellBottom.Text = data[1].StrValue;
                botToolTip.Text = data[1].StrValue;
            }
        }

        //Returns true if the well if below the threshold
        bool CheckWellThreshold(Component well, int bid)
        {
            // Every check is skipped unless ShowBelowThresh is on, and in that case the method
            // returns false.
            bool ret = false;
            if (m_Prefs.ShowBelowThresh == true) //Only check if it is set
            {
                // MFI, concentration and count are compared against a single value. A ThreshValue
                // of -1 or an empty ThreshOp means no threshold is set.
                if (m_Prefs.ThreshType.Equals(AQSStrings.GetMFI(m_isBB0)) || m_Prefs.ThreshType.Equals(AQSStrings.Concentration) || m_Prefs.ThreshType.Equals("Count"))
                {
                    double threshValue = -1;
                    string threshOp = ""; //This will be "<" or ">"
                    threshValue = m_Prefs.ThreshValue;
                    threshOp = m_Prefs.ThreshOp;

                    if (threshValue != -1 && threshOp != "")
                    {
                        WellEditType temp = WellEditType.Normal;
                        string strOffset = RetrieveDataString(well, bid, m_Prefs.ThreshType, ref temp);
                        double fOffset = 0;
                        // A leading "<" or ">" on the value is dropped before parsing, so "<12.5"
                        // is compared as 12.5. Text that doesn't parse compares as 0.
                        if (strOffset.StartsWith("<") || strOffset.StartsWith(">"))
                        {
                            strOffset = strOffset.Substring(1);
                        }
                        double.TryParse(strOffset, out fOffset);
                        // Only "<" and ">" are recognised. Any other operator leaves the result
                        // false.
                        switch (threshOp)
                        {
                            case "<":
                                if (fOffset < Convert.ToDouble(threshValue)) ret = true;
                                break;
                            case ">":
                                if (fOffset > Convert.ToDouble(threshValue)) ret = true;
                                break;
                            default:
                                break;
                        }
                    }

                }
                else if (m_Prefs.ThreshType.Equals("Error Range"))
                {
                    // In "Error Range" mode, ThreshOp names the value to test and ThreshValue is a
                    // multiple of the standard deviation.
                    WellEditType temp = WellEditType.Normal;
                    string strError = RetrieveDataString(well, bid, m_Prefs.ThreshOp, ref temp);
                    double fError = 0;
                    if (strError.StartsWith("<") || strError.StartsWith(">"))
                    {
                        strError = strError.Substring(1);
                    }
                    double.TryParse(strError, out fError);

                    // Mean and SD stay 0 for any ThreshOp other than the two named kinds, so the
                    // range shrinks to the single point 0.
                    double mean = 0, std = 0;
                    if (m_Prefs.ThreshOp.Equals("Response Values"))
                    {
                        mean = Convert.ToDouble(RetrieveDataString(well, bid, "Response Mean", ref temp));
                        std = Convert.ToDouble(RetrieveDataString(well, bid, "Response SD", ref temp));
                    }
                    else if (m_Prefs.ThreshOp.Equals("Calculated Values"))
                    {
                        mean = Convert.ToDouble(RetrieveDataString(well, bid, "Calculated Mean", ref temp));
                        std = Convert.ToDouble(RetrieveDataString(well, bid, "Calculated SD", ref temp));
                    }
                    // For example, mean 100, SD 5 and ThreshValue 2 give the range 90 to 110. A
                    // value of 115 lies outside it, so the well is flagged.
                    double low = mean - (std * m_Prefs.ThreshValue);
                    double high = mean + (std * m_Prefs.ThreshValue);

                    if (fError < low || fError > high)
                    {
                        ret = true; //Mark for below threshold
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Collects the distinct valid numeric values of dataType across every well for the
        /// selected bead, sorted ascending, so the first and last entries are the minimum and
        /// maximum.
        /// </summary>
        void ShowIntensityMap(string dataType)
        {
            // The map is replaced even when no bead is selected, so it is empty in that case. The
            // "Intensity" case then skips scaling.
            intensityMap = new ArrayList();

            FenleLinBeadInfo bd = beadListBx.SelectedValue as FenleLinBeadInfo;
            if (bd == null) return;
            int bid = bd.BeadId;
            FenleLinUtils util = new FenleLinUtils();
            Component wells = ((Component)m_plate).GetChildByKey(8);
            Component well;
            // The loop walks the plate's child keyed 8 rather than the grid, so the range covers
            // every well of the plate.
            for (int i = 0; i < wells.GetSize(); i++)
            {
                WellEditType temp = WellEditType.Normal;
                well = wells.GetChild(i);

                string strvalue = RetrieveDataString(well, bid, dataType, ref temp);
                double fOffset = 0;
                if (strvalue.StartsWith("<") || strvalue.StartsWith(">"))
                {
                    strvalue = strvalue.Substring(1);
                }
                // Strings that don't parse, values that IsValidDouble rejects, and duplicates are
                // left out. ArrayList.Sort then orders the boxed doubles ascending.
                if (double.TryParse(strvalue, out fOffset) && util.IsValidDouble(fOffset) && !intensityMap.Contains(fOffset))
                {
                    intensityMap.Add(fOffset);
                }
            }
            intensityMap.Sort();
        }
        #endregion

        #region UpdateCurveTab
        /// <summary>
        /// Rebuilds the standard table and then the curves from the same selected standard nodes,
        /// and skips both during initialisation.
        /// </summary>
        void UpdateCurveTab()
        {
            if (m_init) return;
            BuildStdTable(m_selStdNodes);
            BuildCurves(m_selStdNodes);
        }
        #endregion

        #region UpdateDataTab
        /// <summary>
        /// Builds one AQDataTableRecord for each well and bead pair where the well's single bead id
        /// equals the bead index, then binds the list to the data grid.
        /// </summary>
        void UpdateDataTab()
        {
            List<AQDataTableRecord> li = new List<AQDataTableRecord>();
            int bsize = m_plate.BeadInfoArray.GetSize();
            int wsize = m_plate.WellArray.GetSize();

            for (int i = 0; i < bsize; i++)
            {
                // The QC results are looked up once per bead index and shared by all of that
                // bead's records. A bead without threshold data gets a null map.
                Dictionary<int, CSMLxThresholdController.ThresholdMethods> outlierMap = null;
                if (m_thresholdController.ThresholdData.ThresholdValue.ContainsKey(i))
                {
                    outlierMap = m_thresholdController.ThresholdData.ThresholdValue[i].QCResults;
                }
                for (int j = 0; j < wsize; j++)
                {
                    Component well = m_plate.WellArray.GetChild(j);
                    // Each well joins only the bead that m_grpCalc reports as its single bead id,
                    // so a well appears at most once in the list.
                    if (well != null && m_grpCalc.GetSingleBid(well) == i)
                    {
                        AQDataTableRecord rec = new AQDataTableRecord (m_plate, well, i, null, outlierMap);

                        // set the formating to workspace setting

                        rec.m_formatStr = m_Prefs.FormatStr;
                        // Each record gets the workspace format string, so its numbers match the
                        // format used on the plate grid.
                        li.Add(rec);
                    }
                }
            }

            // Binding replaces the previous list, so the table is rebuilt from scratch each time
            // rather than updated.
            dataGrid.DataSource = li;
         
            // format the datagridview columns
            foreach (GridColumn col in gridView2.Columns)
            {
                // Only numeric columns that already have a format string are switched to the
                // workspace format. Unformatted columns are left alone.
                if (col.DisplayFormat.FormatType == DevExpress.Utils.FormatType.Numeric && col.DisplayFormat.FormatString.Length > 0)
                    col.DisplayFormat.FormatString = m_Prefs.FormatStr;

                // these are group columns, allow merge for these columns
                if (col.FieldName.Equals("GroupName") ||
                    col.FieldName.Equals("ConAvg") ||
                    col.FieldName.Equals("MfiAvg") ||
                    col.FieldName.Equals("ConCv") ||
                    col.FieldName.Equals("ConStdev") ||
                    col.FieldName.Equals("MfiCv") ||
                    col.FieldName.Equals("MfiStdev") ||
                    col.FieldName.Equals("Std") ||
                     col.FieldName.Equals("EC50"))
                {
                    // These columns hold values shared by a whole group, so equal adjacent cells
                    // are merged. All other columns have merging turned off.
                    col.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.True;
                }
                else
                {
                    col.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
                }


            }
            // Groups are expanded after binding so that every record is visible.
            gridView2.ExpandAllGroups();
        }
        #endregion

        /// <summary>
        /// Returns the display string for one well and data-type name and sets type to its
        /// WellEditType. An unknown name, or a missing bead entry, returns "" and leaves type
        /// unchanged.
        /// </summary>
        string RetrieveDataString(Component well, int beadId, string datatype, ref WellEditType type)
        {
            string formatStr = m_Prefs.FormatStr;
            string strvalue = "";
            double value = 0;

            // The beadId argument is overwritten by the bead index stored under the well's child
            // 27. That index then selects the well's entry under child 10 and the plate's bead
            // info.
            beadId = Convert.ToInt32(((Leaf)well.GetChildByKey(27).GetChildByKey(1048640)).Value);
            Component bead = well.GetChildByKey(10).GetChild(beadId);
            // The plain MFI names subtract the bead's BkgValue only while the subtraction toggle
            // is pressed. "MFIn" never subtracts and "MFI-Bkg" always does.
            if (datatype == AQSStrings.GetMFI(m_isBB0) || datatype == AQSStrings.GetMFIYaxis(m_isBB0))
            {
                if (bead != null)
                {
                    value = Double.Parse(((Leaf)bead.GetChildByKey(14)).Value.ToString());
                    if (subBkgBarBtn.Down == true)//Subtraction version
                    {
                        FenleLinBeadInfo bi = m_plate.BeadInfoArray.GetChild(beadId) as FenleLinBeadInfo;
                        value = value - bi.BkgValue;
                    }
                    strvalue = value.ToString(formatStr);
                    type = WellEditType.Value;
                }
            }
            else if (datatype == AQSStrings.Raws)
            {
                if (bead != null)
                {
                    value = Double.Parse(((Leaf)bead.GetChildByKey(1048584)).Value.ToString());
                    strvalue = value.ToString(formatStr);
                    type = WellEditType.Value;
                }
            }
            else if (datatype == "MFIn")
            {
                if (bead != null)
                {
                    value = Double.Parse(((Leaf)bead.GetChildByKey(14)).Value.ToString());
                    strvalue = value.ToString(formatStr);
                    type = WellEditType.Value;
                }
            }
            else if (datatype == "MFI-Bkg")
            {
                if (bead != null)
                {
                    value = Double.Parse(((Leaf)bead.GetChildByKey(14)).Value.ToString());
                    FenleLinBeadInfo bi = m_plate.BeadInfoArray.GetChild(beadId) as FenleLinBeadInfo;
                    value = value - bi.BkgValue;
                    strvalue = value.ToString(formatStr);
                    type = WellEditType.Value;
                }
            }
            else if (datatype == "Count")
            {
                if (bead != null)
                {
                    strvalue = ((Leaf)bead.GetChildByKey(16)).Value.ToString();
                    type = WellEditType.Value;
                }
            }
            else if (datatype == AQSStrings.Outlier)
            {
                if (bead != null)
                {
                    // The outlier leaf is shown as "true" only when it equals 1, and the
                    // ToogleValue type lets the cell act as a toggle.
                    int a = int.Parse(((Leaf)bead.GetChildByKey(343)).Value.ToString());
                    strvalue = (a == 1) ? "true" : "false";
                    type = WellEditType.ToogleValue;
                }
            }
            else if (datatype == AQSStrings.Standards || datatype == AQSStrings.StandardsXaxis)
            {
                if (bead != null)
                {
                    // The standard value is shown and editable only for wells whose type leaf
                    // keyed 21 is 1 or 3. Other wells return "".
                    int a = int.Parse(((Leaf)well.GetChildByKey(21)).Value.ToString());
                    if (a == 1 || a == 3)
                    {
                        value = Double.Parse(((Leaf)bead.GetChildByKey(1048579)).Value.ToString());
                        strvalue = value.ToString(formatStr);
                        type = WellEditType.Edit;
                    }
                }
            }
            else if (datatype == AQSStrings.Concentration)
            {
                if (bead != null)
                {
                    // A non-empty text entry takes priority and is returned as-is, for example a
                    // value prefixed with "<" or ">". Callers strip that prefix before parsing.
                    // Otherwise the numeric entry is formatted.
                    string a = ((Leaf)bead.GetChildByKey(1048581)).Value.ToString();
                    if (a == "")
                    {
                        value = Double.Parse(((Leaf)bead.GetChildByKey(1048580)).Value.ToString());
                        strvalue = value.ToString(formatStr);
                    }
                    else
                    {
                        strvalue = a;
                    }
                    type = WellEditType.Value;
                }
            }
            else if (datatype == AQSStrings.SampleName)
            {
                strvalue = ((Leaf)well.GetChildByKey(20)).Value.ToString();
                type = WellEditType.Name;
            }
            else if (datatype == AQSStrings.GroupName)
            {
                Component g;
                g = m_grpCalc.GetWellGroup(well);

                if (g != null)
                {
                    strvalue = ((Leaf)g.GetChildByKey(88)).Value.ToString();
                    type = WellEditType.Name;
                }
            }
            else if (datatype == "Background")
            {
                // The background value comes from the bead info, not from the well. It is
                // formatted with a composite format, for example "{0:0.00}".
                Component bi = m_plate.BeadInfoArray.GetChild(beadId).GetChildByKey(43);
                strvalue = string.Format("{0:"+m_Prefs.FormatStr+"}",((Leaf)bi).Value);
                type = WellEditType.Value;
            }
            else if (datatype == AQSStrings.Dilution)
            {
                if (bead != null)
                {
                    // Wells with type 1 have no dilution and return an empty, non-editable string.
                    // Other wells return an editable formatted factor.
                    int a = int.Parse(((Leaf)well.GetChildByKey(21)).Value.ToString());
                    if (a == 1)
                    {
                        strvalue = "";
                        type = WellEditType.Normal;
                    }
                    else
                    {
                        Component wellProp = well.GetChildByKey(27);
                        strvalue = Convert.ToDouble(((Leaf)wellProp.GetChildByKey(26)).Value.ToString()).ToString(formatStr);
                        type = WellEditType.Edit;
                    }
                }
            }
            else if (datatype == AQSStrings.AnalyteName)
            {
                // The type is set before the lookup, so an analyte-name request always reports
                // AnalyteName and triggers the analyte colouring in UpdateGrid.
                type = WellEditType.AnalyteName;
                FenleLinBeadInfo bi = m_plate.BeadInfoArray.GetChild(beadId) as FenleLinBeadInfo;
                strvalue = bi.BeadName;
            }
            else if (datatype == "Intensity")
            {
                // The raw value is read with the first grid data type and then scaled. For
                // example, map min 100, max 500 and value 300 give (1/400) × 200 = 0.5.
                strvalue = RetrieveDataString(well, beadId, gridData1CBx.SelectedItem.ToString(), ref type);
                type = WellEditType.Intensity;

                // An empty raw value becomes "NaN". It fails the validity check, so it scales to 0
                // when a map exists.
                if (strvalue == null || strvalue == "") strvalue = "NaN";

                // With an empty map the raw string is returned unscaled. A parsed value that is
                // invalid, or a map where the minimum equals the maximum, gives 0.
                if (intensityMap.Count > 0)
                {
                    double min = (double)intensityMap[0];
                    double max = (double)intensityMap[intensityMap.Count - 1];
                    double converted = 0;
                    if (strvalue.StartsWith("<") || strvalue.StartsWith(">"))
                    {
                        strvalue = strvalue.Substring(1);
                    }

                    double dValue = 0;
                    if (double.TryParse(strvalue, out dValue))
                    {
                        FenleLinUtils util = new FenleLinUtils();
                        if (util.IsValidDouble(dValue) && max != min)
                        {
                            converted = (1 / (max - min)) * (dValue - min) + 0;
                        }
                    }
                    strvalue = converted.ToString();
                }
            }
            else if (datatype == AQSStrings.GetMFIAverage(m_isBB0))
            {
                if (bead != null)
                {
                    value = Convert.ToDouble(((Leaf)bead.GetChildByKey(305)).Value);
                    strvalue = value.ToString(formatStr);
                    type = WellEditType.Value;
                }
            }
            else if (datatype == AQSStrings.GetMFIStdev(m_isBB0))
            {
                if (bead != null)
                {
                    value = Convert.ToDouble(((Leaf)bead.GetChildByKey(158)).Value);
                    strvalue = value.ToString(formatStr);
                    type = WellEditType.Value;
                }
            }
            else if (datatype == AQSStrings.GetMFICV(m_isBB0))
            {
                if (bead != null)
                {
                    double mean = Convert.ToDouble(((Leaf)bead.GetChildByKey(305)).Value);
                    double std = Convert.ToDouble(((Leaf)bead.GetChildByKey(158)).Value);
                    // The CV is the SD as a percentage of the mean. For example, SD 10 and mean
                    // 200 give 5. A zero mean gives 0 instead of dividing by zero.
                    if (mean == 0)
                    {
                        value = 0;
                    }
                    else
                    {
                        value = 100 * (std / mean);
                    }
                    strvalue = value.ToString(formatStr);
                    type = WellEditType.Value;
                }
            }
            else if (datatype == AQSStrings.ConAverage)
            {
                if (bead != null)
                {
                    value = Convert.ToDouble(((Leaf)bead.GetChildByKey(1048582)).Value);
                    strvalue = value.ToString(formatStr);
                    type = WellEditType.Value;
                }
            }
            else if (datatype == AQSStrings.ConStdev)
            {
                if (bead != null)
                {
                    value = Convert.ToDouble(((Leaf)bead.GetChildByKey(1048583)).Value);
                    strvalue = value.ToString(formatStr);
                    type = WellEditType.Value;
                }
            }
            else if (datatype == AQSStrings.ConCV)
            {
                if (bead != null)
                {
                    double mean = Convert.ToDouble(((Leaf)bead.GetChildByKey(1048582)).Value);
                    double std = Convert.ToDouble(((Leaf)bead.GetChildByKey(1048583)).Value);
                    if (mean == 0)
                    {
                        value = 0;
                    }
                    else
                    {
                        value = 100 * (std / mean);
                    }
                    strvalue = value.ToString(formatStr);
                    type = WellEditType.Value;
                }
            }
            else if (datatype == AQSStrings.StandardLinks)
            {
                Component g = m_grpCalc.GetWellGroup(well) ;
                if (g != null)
                {
                    // The group's link id -1 means no standard link and gives "". A linked id
                    // whose standard data is not found also leaves the string empty.
                    int sId = Convert.ToInt32(((Leaf)g.GetChildByKey(91)).Value);
                    if (sId != -1)
                    {
                        Component stdWells = m_grpCalc.GetStdDataById(beadId, sId);
                        if (stdWells != null)
                        {
                            strvalue = ((Leaf)stdWells.GetChildByKey(1048630)).Value.ToString();
                        }
                    }
                    else
                    {
                        strvalue = "";
                    }
                }
                // Every branch that reaches this point sets type to Value, even when the well has
                // no group and the string is empty.
                type = WellEditType.Value;
            }
            return strvalue;
        }
    }
}
