/*
 * Marks selected plate wells as standards, controls, backgrounds, unknowns or regression wells,
 * undoes that marking, and formats per-well values as text. MarkWells and UnMarkWells change the
 * plate data in m_plate (well type, group id, group index lists) and the grid cells' CellsInGrp
 * strings, colors and group types. They then recompute background and group statistics through
 * m_grpCalc and refresh the grid, the standard tree and the plate buttons. CellsInGrp links the
 * cells of one group as space-separated "r<row>c<col>" tokens of zero-based grid indices.
 * RetrieveDataString turns a well, a bead index and a data-type name into display text plus an
 * edit type. LoadEquations fills m_eqArray from equation files, and AutoFill opens a fill dialog
 * for a selection that is all standards or all controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Text;
using System.Xml;

using uCalcNET;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using Part11;

using MasterPlexPlus_AQ.AQData;
using MasterPlexPlus_UIControls;
using MasterPlexPlus_Chart;
using MasterPlexPlus_Report;
using DevExpress.XtraNavBar;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.Export;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace MasterPlexPlus_AQ
{
    public partial class MLxAQChildForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Takes the child at index beadId of the well's bead results and formats the value named
        /// by datatype with m_Prefs.FormatStr. Most branches assign the ref type only when they
        /// produce a value, so when the bead result is null or a branch's condition fails, the
        /// string comes back empty and the caller's type is unchanged. An unrecognised datatype
        /// also returns an empty string with type unchanged.
        /// </summary>
        private string RetrieveDataString(FactoryProduct.Component well, int beadId, string datatype, ref WellEditType type)
        {
            string strFormat = m_Prefs.FormatStr;
            string str = "";
            double dblValue = 0;

            FactoryProduct.Component rptRsltArr = well.GetChildByKey((int)AQKeyID.AQ_WELL_BEAD_RESULTS);
            // beadrslt can be null; the bead-based cases test it and return an empty string when
            // it is.
            FactoryProduct.Component beadrslt = rptRsltArr.GetChild(beadId);
            switch (datatype)
            {
                case "MFI":
                    if (beadrslt != null)
                    {
                        dblValue = double.Parse(((FactoryProduct.Leaf)beadrslt.GetChildByKey((int)AQKeyID.AQ_RSLT_MFI)).Value.ToString());
                        // With the background-subtraction toggle down, the plate's stored
                        // background for this bead is subtracted before formatting, e.g. MFI 1250
                        // and BkgValue 50 give 1200.
                        if (subBkgBarBtn.Down)
                        {
                            FenleLinBeadInfo mfiBead = m_plate.BeadInfoArray.GetChild(beadId) as FenleLinBeadInfo;
                            dblValue -= mfiBead.BkgValue;
                        }
                        str = dblValue.ToString(strFormat);
                        type = WellEditType.BKGMFI;
                    }
                    break;
                // Raw MFI, never background-subtracted, whatever the toggle's state.
                case "MFIn":
                    if (beadrslt != null)
                    {
                        dblValue = double.Parse(((FactoryProduct.Leaf)beadrslt.GetChildByKey((int)AQKeyID.AQ_RSLT_MFI)).Value.ToString());
                        str = dblValue.ToString(strFormat);
                        type = WellEditType.BKGMFI;
                    }
                    break;
                // Always subtracts the bead's background, independent of the toggle.
                case "MFI-Bkg":
                    if (beadrslt != null)
                    {
                        dblValue = double.Parse(((FactoryProduct.Leaf)beadrslt.GetChildByKey((int)AQKeyID.AQ_RSLT_MFI)).Value.ToString());
                        FenleLinBeadInfo bkgbead = m_plate.BeadInfoArray.GetChild(beadId) as FenleLinBeadInfo;
                        dblValue -= bkgbead.BkgValue;
                        str = dblValue.ToString(strFormat);
                        type = WellEditType.BKGMFI;
                    }
                    break;
                case "Count":
                    if (beadrslt != null)
                    {
                        str = ((FactoryProduct.Leaf)beadrslt.GetChildByKey((int)AQKeyID.AQ_RSLT_CNT_ASSAY)).Value.ToString();
                        type = WellEditType.BKGMFI;
                    }
                    break;
                case "Outlier":
                    if (beadrslt != null)
                    {
                        // The outlier flag is stored as an integer; only 1 maps to "true", any
                        // other value to "false", with a boolean edit type.
                        int val = int.Parse(((FactoryProduct.Leaf)beadrslt.GetChildByKey((int)AQKeyID.AQ_RSLT_STDOUTLIER)).Value.ToString());
                        str = (val == 1) ? "true" : "false";
                        type = WellEditType.BKGBOOL;
                    }
                    break;
                case "Standards":
                    if (beadrslt != null)
                    {
                        int wellType = int.Parse(((FactoryProduct.Leaf)well.GetChildByKey((int)AQKeyID.AQ_WELL_TYPE)).Value.ToString());
                        // Only wells whose type code is 1 or 3 show a standard value; other wells
                        // get an empty string and the type stays as passed in.
                        if (wellType == 1 || wellType == 3)
                        {
                            dblValue = double.Parse(((FactoryProduct.Leaf)beadrslt.GetChildByKey((int)AQKeyID.AQ_RSLT_STANDARD)).Value.ToString());
                            str = dblValue.ToString(strFormat);
                            type = WellEditType.BKGSTDS;
                        }
                    }
                    break;
                case "Concentration":
                    if (beadrslt != null)
                    {
                        string strConc = ((FactoryProduct.Leaf)beadrslt.GetChildByKey((int)AQKeyID.AQ_RSLT_CONC_SAMPLE_CONC)).Value.ToString();
                        // A non-empty sample concentration string is shown as is; only when it is
                        // empty is the numeric concentration parsed and formatted.
                        if (strConc == "")
                        {
                            dblValue = double.Parse(((FactoryProduct.Leaf)beadrslt.GetChildByKey((int)AQKeyID.AQ_RSLT_CONC)).Value.ToString());
                            str = dblValue.ToString(strFormat);
                        }
                        else
                        {
                            str = strConc;
                        }
                        type = WellEditType.BKGMFI;
                    }
                    break;
                case "Sample Name":
                    str = ((FactoryProduct.Leaf)well.GetChildByKey((int)AQKeyID.AQ_WELL_NAME)).Value.ToString();
                    type = WellEditType.BKGSTRING;
                    break;
                case "Group Name":
                    FactoryProduct.Component group = m_grpCalc.GetWellGroup(well);
                    if (group != null)
                    {
                        str = ((FactoryProduct.Leaf)group.GetChildByKey((int)AQKeyID.AQ_GROUP_NAME)).Value.ToString();
                        type = WellEditType.BKGSTRING;
                    }
                    break;
                case "Background":
                    // Reads from the plate's bead info, not from the well, so it does not depend
                    // on beadrslt. The format string is spliced into a composite format, e.g.
                    // FormatStr "F2" gives "{0:F2}".
                    FactoryProduct.Component backVal = m_plate.BeadInfoArray.GetChild(beadId).GetChildByKey((int)AQKeyID.AQ_INFO_BACKVALUE);
                    str = string.Format("{0:" + m_Prefs.FormatStr + "}", ((FactoryProduct.Leaf)backVal).Value);
                    type = WellEditType.BKGMFI;
                    break;
                case "Dilution":
                    if (beadrslt != null)
                    {
                        int wt = int.Parse(((FactoryProduct.Leaf)well.GetChildByKey((int)AQKeyID.AQ_WELL_TYPE)).Value.ToString());
                        // Standard wells have no dilution: empty text and the NA edit type.
                        if (wt == (int)MLxWellType.wtStandard)
                        {
                            str = "";
                            type = WellEditType.NA;
                        }
                        else
                        {
                            FactoryProduct.Component asy = well.GetChildByKey((int)AQKeyID.AQ_WELL_ASSAYRESULTS);
                            // The dilution entry sits in the well's assay results, not the bead
                            // results, and its key comes from the m_aqDictionary lookup rather
                            // than an AQKeyID constant.
                            double dilVal = Convert.ToDouble(((FactoryProduct.Leaf)asy.GetChildByKey(m_aqDictionary["Dilution"])).Value.ToString());
                            str = dilVal.ToString(strFormat);
                            type = WellEditType.BKGSTDS;
                        }
                    }
                    break;
                case "Intensity":
                    // The value to map is whatever the first grid-data combo selects, fetched by
                    // calling this method again with that name; the edit type it returns is then
                    // replaced by INTENSITY.
                    str = RetrieveDataString(well, beadId, gridData1CBx.SelectedItem.ToString(), ref type);
                    type = WellEditType.INTENSITY;
                    // Empty results become "NaN" so the mapping step has text to work on.
                    if (str == null || str == "")
                        str = "NaN";
                    // at this point we have the elected value, time to map it to the intensity scale
                    if (intensityMap.Count > 0)
                    {
                        // Mapping only happens when intensityMap has entries; otherwise the
                        // unmapped text, or "NaN", is returned. The first and last entries are
                        // taken as the scale's minimum and maximum.
                        double min = (double)intensityMap[0];
                        double max = (double)intensityMap[intensityMap.Count - 1];
                        double mapped = 0;
                        // A leading '<' or '>' qualifier is stripped so the numeric part can be
                        // parsed.
                        if (str.StartsWith("<") || str.StartsWith(">"))
                            str = str.Substring(1);
                        double real = 0;


                        // If parsing fails, IsValidDouble returns false, or the scale has zero
                        // width, mapped stays 0.
                        if (Double.TryParse(str, out real))
                        {

                            FenleLinUtils utils = new FenleLinUtils();
                            if (utils.IsValidDouble(real) && max != min)
                            {
                                // Linear rescale: with min 100, max 1100 and a value of 600, (600
                                // - 100) / 1000 gives 0.5. Values outside the range land below 0
                                // or above 1, since nothing clamps them.
                                mapped = (real - min) * (1.0 / (max - min));
                            }
                        }
                        str = mapped.ToString();
                    }
                    break;
                case "MFI Average":
                    if (beadrslt != null)
                    {
                        dblValue = Convert.ToDouble(((FactoryProduct.Leaf)beadrslt.GetChildByKey((int)AQKeyID.AQ_RSLT_MFI_AVE)).Value);
                        str = dblValue.ToString(strFormat);
                        type = WellEditType.BKGMFI;
                    }
                    break;
                case "MFI Stdev":
                    if (beadrslt != null)
                    {
                        dblValue = Convert.ToDouble(((FactoryProduct.Leaf)beadrslt.GetChildByKey((int)AQKeyID.AQ_RSLT_MFI_STDEV)).Value);
                        str = dblValue.ToString(strFormat);
                        type = WellEditType.BKGMFI;
                    }
                    break;
                case "MFI %CV":
                    if (beadrslt != null)
                    {
                        double Av = Convert.ToDouble(((FactoryProduct.Leaf)beadrslt.GetChildByKey((int)AQKeyID.AQ_RSLT_MFI_AVE)).Value);
                        double Sd = Convert.ToDouble(((FactoryProduct.Leaf)beadrslt.GetChildByKey((int)AQKeyID.AQ_RSLT_MFI_STDEV)).Value);
                        // %CV is 100 * Sd / Av, e.g. Av 200 and Sd 10 give 5; a zero average
                        // yields 0 instead of a division by zero.
                        if (Av == 0.0)
                            dblValue = 0.0;
                        else
                            dblValue = 100.0 * Sd / Av;
                        str = dblValue.ToString(strFormat);
                        type = WellEditType.BKGMFI;
                    }
                    break;
                case "Conc. Average":
                    if (beadrslt != null)
                    {
                        dblValue = Convert.ToDouble(((FactoryProduct.Leaf)beadrslt.GetChildByKey((int)AQKeyID.AQ_RSLT_CONC_AVE)).Value);
                        str = dblValue.ToString(strFormat);
                        type = WellEditType.BKGMFI;
                    }
                    break;
                case "Conc. Stdev":
                    if (beadrslt != null)
                    {
                        dblValue = Convert.ToDouble(((FactoryProduct.Leaf)beadrslt.GetChildByKey((int)AQKeyID.AQ_RSLT_CONC_STDEV)).Value);
                        str = dblValue.ToString(strFormat);
                        type = WellEditType.BKGMFI;
                    }
                    break;
                case "Conc. %CV":
                    if (beadrslt != null)
                    {
                        double av = Convert.ToDouble(((FactoryProduct.Leaf)beadrslt.GetChildByKey((int)AQKeyID.AQ_RSLT_CONC_AVE)).Value);
                        double sd = Convert.ToDouble(((FactoryProduct.Leaf)beadrslt.GetChildByKey((int)AQKeyID.AQ_RSLT_CONC_STDEV)).Value);
                        // Same %CV rule for concentrations: 100 * sd / av, and 0 when the average
                        // is zero.
                        if (av == 0.0)
                            dblValue = 0.0;
                        else
                            dblValue = 100.0 * sd / av;
                        str = dblValue.ToString(strFormat);
                        type = WellEditType.BKGMFI;
                    }
                    break;
                case "Standard Links":
                    {
                        FactoryProduct.Component wellGroup = m_grpCalc.GetWellGroup(well);
                        if (wellGroup != null)
                        {
                            int srsIndex = Convert.ToInt32(((FactoryProduct.Leaf)wellGroup.GetChildByKey((int)AQKeyID.AQ_GROUP_SID)).Value);
                            // srsIndex == -1 means it is background
                            if (srsIndex != -1)
                            {
                                // Other groups show the name of the standard series linked to this
                                // bead. If no standard data is found, or the well has no group,
                                // str stays empty.
                                FactoryProduct.Component stdData = m_grpCalc.GetStdDataById(beadId, srsIndex);
                                if (stdData != null)
                                {
                                    str = ((FactoryProduct.Leaf)stdData.GetChildByKey((int)AQKeyID.AQ_STD_GROUPNAME)).Value.ToString();
                                }

                            }
                            else
                                str = "";

                        }
                        // The edit type is set here even when the well has no group.
                        type = WellEditType.BKGMFI;
                    }
                    break;
                case "AssayCheX":
                    // Wells whose assay-results id appears in m_qcResults show "Failed". With no
                    // QC results the text is empty, and the type is STRING in both cases.
                    if (m_qcResults != null)
                    {
                        FactoryProduct.Component assay = well.GetChildByKey((int)AQKeyID.AQ_WELL_ASSAYRESULTS);
                        int uid = Convert.ToInt32(((FactoryProduct.Leaf)assay.GetChildByKey((int)AQKeyID.AQ_WELL_ID)).Value);
                        str = (m_qcResults.Contains(uid)) ? "Failed" : "";
                    }
                    type = WellEditType.STRING;
                    break;
            }

            return str;
        }

        /// <summary>
        /// Marks every selected well as wtype in one new group. Returns false with nothing changed
        /// when no cell is selected, or when any selected well object is null or already has a
        /// nonzero type. Standards are added to a series before the group is created. A new
        /// background group is recomputed before the group statistics, and MarkWellsGUI runs after
        /// CalculateGroup but before UpdateGrid.
        /// </summary>
        private bool MarkWells(MLxWellType wtype)
        {
            // don't mark a well more than once...
            if (csmLxWellGrid1.WellGrid.SelectedCells.Count == 0) return false;
            // This first pass only validates, so a rejected selection leaves both the plate data
            // and the grid untouched.
            foreach (DataGridViewCell dgvc in csmLxWellGrid1.WellGrid.SelectedCells)
            {
                MLxWellData wd = dgvc.Value as MLxWellData;
                FactoryProduct.Component obj = wd.Object as FactoryProduct.Component;
                if (obj == null) return false;
                int wellType = int.Parse(((FactoryProduct.Leaf)obj.GetChildByKey((int)AQKeyID.AQ_WELL_TYPE)).Value.ToString());
                if (wellType != 0) return false;
            }

            // Creates a list of selected cell wells in Plate Builder
            ArrayList selectWells = new ArrayList();
            // Second pass gathers the plate well components; cells without one are skipped.
            foreach (DataGridViewCell dgvc in csmLxWellGrid1.WellGrid.SelectedCells)
            {
                MLxWellData wd = dgvc.Value as MLxWellData;
                FactoryProduct.Component wellObj = wd.Object as FactoryProduct.Component;
                if (wellObj != null)
                    selectWells.Add(wellObj);
            }

            // Creates standards using the selected wells
            AQPlateBuilder aqBuilder = new AQPlateBuilder();
            if (wtype == MLxWellType.wtStandard)
            {
                // taking the assay from the combo box right here because eqComBx is now visible on the form!
                FenleLinEquation aq = null;
                // Only the first equation in eqComBx is used; when the combo is empty, null is
                // passed to AddSeriesElements.
                if (eqComBx.Properties.Items.Count > 0)
                    aq = eqComBx.Properties.Items[0] as FenleLinEquation;
                if (m_grpCalc.AddSeriesElements(selectWells, aq, aqBuilder))
                {
                    // if we didn't do anything, then don't refresh the std grid...
                    UpdateStdTreeList();
                }
            }
            // The same builder instance used for the series is passed on here; grp is tested below
            // so the background is only recalculated when a group was created.
            FactoryProduct.Component grp = m_grpCalc.CreateAGroup(selectWells, wtype, aqBuilder);
            UpdatePlateButtons();
            selectWells.Clear();
            selectWells = null;
            if (wtype == MLxWellType.wtBackground && grp != null)
            {
                m_grpCalc.CalculateBkg(m_Prefs.BkgType);
            }
            // Group statistics are recomputed with the current background-subtraction toggle
            // state.
            m_grpCalc.CalculateGroup(subBkgBarBtn.Down);

            // redo the highlighting and information tabs
            MarkWellsGUI(wtype);
            UpdateGrid();
            csmLxWellGrid1.MarkAutoGroup();
            // Standard and control groups open the fill dialog straight away when ShowAutoFill is
            // set; AutoFill(false) shows the standard fill dialog, not the manual one.
            if (wtype == MLxWellType.wtStandard || wtype == MLxWellType.wtControl)
            {
                if (m_Prefs.ShowAutoFill)
                {
                    AutoFill(false);
                }
            }
            // Flags results for recalculation and the document as modified.
            SetCalcFlag(true);
            m_dirty = true;

            return true;
        }

        /// <summary>
        /// Colors and links the grid cells of a freshly marked group. Each type has a fixed color,
        /// except standards, whose color comes from the standard series of the first selected
        /// cell's group, read at bead 0. The selected cells are written as tokens into CellsInGrp.
        /// For background, every member of the plate's background group is restyled instead of only
        /// the selection.
        /// </summary>
        private void MarkWellsGUI(MLxWellType wtype)
        {
            Color thisColor = Color.FromArgb(0, 0, 0);
            // create the border color based on the well type
            switch (wtype)
            {
                case MLxWellType.wtStandard:
                    thisColor = Color.FromArgb(45, 150, 255);
                    if (csmLxWellGrid1.WellGrid.SelectedCells.Count > 0)
                    {
                        CSMLxWellGridCell wgCell = csmLxWellGrid1.WellGrid.SelectedCells[0] as CSMLxWellGridCell;
                        // Expects the well to be in a group already, since MarkWells calls this
                        // only after CreateAGroup.
                        FactoryProduct.Component well = (wgCell.Value as MLxWellData).Object as FactoryProduct.Component;

                        FactoryProduct.Component group = m_grpCalc.GetWellGroup(well);
                        int seriesId = Convert.ToInt32(((FactoryProduct.Leaf)group.GetChildByKey((int)AQKeyID.AQ_GROUP_SID)).Value);
                        FactoryProduct.Component stdElement = m_grpCalc.GetStdDataById(0, seriesId);
                        int thisRGB = Convert.ToInt32(((FactoryProduct.Leaf)stdElement.GetChildByKey((int)AQKeyID.AQ_STD_COLOR)).Value);
                        // The stored color is a packed ARGB integer, turned back into a Color by
                        // Color.FromArgb(int).
                        thisColor = Color.FromArgb(thisRGB);
                    }
                    break;
                case MLxWellType.wtUnknown:
                    thisColor = Color.FromArgb(67, 233, 137);
                    break;
                case MLxWellType.wtBackground:
                    thisColor = Color.FromArgb(170, 173, 126);
                    break;
                case MLxWellType.wtControl:
                    thisColor = Color.FromArgb(251, 221, 49);
                    break;
                case MLxWellType.wtRegression:
                    thisColor = Color.FromArgb(232, 158, 85);
                    break;
            }
            // fill the corresponding indices with the new info
            StringBuilder sb = new StringBuilder();
            foreach (DataGridViewCell dgvc in csmLxWellGrid1.WellGrid.SelectedCells)
            {
                // Tokens use zero-based DataGridView indices, e.g. cells at rows 0 and 1 of column
                // 2 give the tokens r0c2 and r1c2, separated by a space.
                sb.Append("r");
                sb.Append(dgvc.RowIndex.ToString());
                sb.Append("c");
                sb.Append(dgvc.ColumnIndex.ToString());
                sb.Append(" ");
            }
            string strCells = sb.ToString().Trim();

            if (wtype == MLxWellType.wtBackground)
            {
                // The first group under the background type holds the background wells; all of its
                // members are restyled, not just the current selection.
                FactoryProduct.Component grpTypeArray = m_plate.GetChildByKey((int)AQKeyID.AQ_BKGGRP).GetChildByKey((int)AQKeyID.AQ_GROUP);
                FactoryProduct.Component bkgGrp = grpTypeArray.GetChild(0).GetChildByKey((int)AQKeyID.AQ_GROUP_INDICES);
                int numCells = bkgGrp.GetSize();
                for (int i = 0; i < numCells; i++)
                {
                    int wellID = Convert.ToInt32(((FactoryProduct.Leaf)bkgGrp.GetChild(i)).Value);
                    // Well row and column values are one-based, hence the -1 when indexing the
                    // grid.
                    int row = Convert.ToInt32(((FactoryProduct.Leaf)m_plate.GetWell(wellID).GetChildByKey((int)AQKeyID.AQ_WELL_ROW)).Value);
                    int col = Convert.ToInt32(((FactoryProduct.Leaf)m_plate.GetWell(wellID).GetChildByKey((int)AQKeyID.AQ_WELL_COL)).Value);
                    CSMLxWellGridCell wgCell = csmLxWellGrid1.WellGrid.Rows[row - 1].Cells[col - 1] as CSMLxWellGridCell;
                    // The first member's existing CellsInGrp is prepended to the new tokens once,
                    // and that combined string is then given to every member, so old and new
                    // background cells share one list.
                    if (i == 0)
                        strCells = wgCell.CellsInGrp + " " + strCells;
                    wgCell.CellsInGrp = strCells;
                    wgCell.Style.BackColor = thisColor;
                }
            }
            else
            {
                // now add and color the cells                
                foreach (DataGridViewCell dgvc in csmLxWellGrid1.WellGrid.SelectedCells)
                {
                    (dgvc as CSMLxWellGridCell).CellsInGrp = strCells;
                    (dgvc as CSMLxWellGridCell).GroupType = (int)wtype;
                    dgvc.Style.BackColor = thisColor;
                }
            }
        }

        /// <summary>
        /// Returns each selected cell to the unmarked state, in the grid and in the plate data,
        /// then recomputes background and group statistics and refreshes the views. fromTemplate is
        /// only forwarded to RemoveSeriesElement and RemoveGrp. The method always returns true.
        /// </summary>
        private bool UnMarkWells(bool fromTemplate)
        {
            bool bequation = false;
            bool bbkg = false;

            foreach (DataGridViewCell dgvc in csmLxWellGrid1.WellGrid.SelectedCells)
            {
                CSMLxWellGridCell wgdvc = dgvc as CSMLxWellGridCell;
                // This cell's own token, in the same "r<row>c<col>" form MarkWellsGUI writes.
                string str = "r" + wgdvc.RowIndex.ToString() + "c" + wgdvc.ColumnIndex.ToString();
                string tmpStr = null;
                if (wgdvc.CellsInGrp != null)
                {
                    tmpStr = wgdvc.CellsInGrp;
                    // Tokens other than this cell's are kept; e.g. "r0c2 r1c2 r2c2" for cell r1c2
                    // becomes "r0c2 r2c2".
                    string[] tmp_indices = tmpStr.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    StringBuilder sb = new StringBuilder();
                    foreach (string s in tmp_indices)
                    {
                        if (s.Length > 0 && !s.Equals(str))
                        {
                            sb.Append(s);
                            sb.Append(" ");
                        }
                    }
                    string newStr = sb.ToString().Trim();

                    //after removing the deleted ones we should apply the changes on 
                    //csmLxWellGrid1 again 
                    foreach (string s in tmp_indices)
                    {
                        // The reduced list is written to every cell named in the old list,
                        // including this one, which is cleared right after.
                        if (s.Length <= 1) continue;

                        // Each token is split at 'c': "r12c3" gives "r12" and "c3", and dropping
                        // the first character of each leaves row 12 and column 3.
                        string rowStr = s.Substring(0, s.IndexOf("c"));
                        string colStr = s.Substring(s.IndexOf("c"));

                        int rrows = Convert.ToInt32(rowStr.Substring(1));
                        int rcols = Convert.ToInt32(colStr.Substring(1));

                        CSMLxWellGridCell cell = (CSMLxWellGridCell)csmLxWellGrid1.WellGrid.Rows[rrows].Cells[rcols];
                        cell.CellsInGrp = newStr;
                    }

                    //... and that's it...
                    wgdvc.CellsInGrp = null;
                    wgdvc.Average = 0.0;
                    wgdvc.StandardDeviation = 0.0;
                    wgdvc.CV = 0.0;
                }

                // CellsInGrp is null by this point for every cell, grouped or not, so GroupType is
                // reset to -1.
                if (wgdvc.CellsInGrp == null || !wgdvc.CellsInGrp.Contains(str))
                {
                    wgdvc.CellsInGrp = null;
                    wgdvc.GroupType = -1;
                }

                // !!! make sure the XML is modified as well, now...
                MLxWellData mwd = dgvc.Value as MLxWellData;
                FactoryProduct.Component wellobj = mwd.Object as FactoryProduct.Component;
                if (wellobj != null)
                {
                    // find the group type 
                    FactoryProduct.Leaf wgtype = (FactoryProduct.Leaf)wellobj.GetChildByKey((int)AQKeyID.AQ_WELL_TYPE);
                    FactoryProduct.Leaf wgid = (FactoryProduct.Leaf)wellobj.GetChildByKey((int)AQKeyID.AQ_GROUP_ID);
                    int wellID = Convert.ToInt32(((FactoryProduct.Leaf)wellobj.GetChildByKey((int)AQKeyID.AQ_WELL_ID)).Value);
                    int wgkey = int.Parse(wgtype.Value.ToString());
                    int grpid = int.Parse(wgid.Value.ToString());

                    // Standards are taken out of their series first; bequation holds the result of
                    // the latest such call and decides whether the curve warning is shown after
                    // the loop.
                    if (wgkey == (int)MLxWellType.wtStandard)
                    {
                        bequation = m_grpCalc.RemoveSeriesElement(wellobj, fromTemplate);
                    }

                    // Already unmarked wells have no group entry to remove; continue also skips
                    // the color reset at the end of the loop body.
                    if (wgkey == 0)
                        continue;
                    // Maps the well type to the plate's group-type key; AQ_ATTRIBUTES remains only
                    // if the type matches none of the listed cases.
                    AQKeyID keyid = AQKeyID.AQ_ATTRIBUTES;
                    switch ((MLxWellType)wgkey)
                    {
                        case MLxWellType.wtBackground:
                            keyid = AQKeyID.AQ_BKGGRP;
                            bbkg = true;
                            break;
                        case MLxWellType.wtControl:
                            keyid = AQKeyID.AQ_CTLGRP;
                            break;
                        case MLxWellType.wtRegression:
                            keyid = AQKeyID.AQ_REGGRP;
                            break;
                        case MLxWellType.wtStandard:
                            keyid = AQKeyID.AQ_STDGRP;
                            break;
                        case MLxWellType.wtUnknown:
                            keyid = AQKeyID.AQ_UNKGRP;
                            break;
                    }

                    // Searches this type's groups for the one whose id equals the well's group id,
                    // then removes the first index entry equal to the well's id.
                    FactoryProduct.Component grpTypeArray = m_plate.GroupTypeArray.GetChildByKey((int)keyid).GetChildByKey((int)AQKeyID.AQ_GROUP);
                    // Get the 85 group...
                    for (int iter = 0; iter < grpTypeArray.GetSize(); iter++)
                    {
                        FactoryProduct.Component group_85 = grpTypeArray.GetChild(iter);
                        FactoryProduct.Component group_90 = group_85.GetChildByKey((int)AQKeyID.AQ_GROUP_INDICES);
                        int groupid = int.Parse(((FactoryProduct.Leaf)group_85.GetChildByKey((int)AQKeyID.AQ_GROUP_ID)).Value.ToString());
                        if (groupid == grpid)
                        {
                            for (int iter2 = 0; iter2 < group_90.GetSize(); iter2++)
                            {
                                FactoryProduct.Component packedWellID_89 = group_90.GetChild(iter2);
                                int thisID = Convert.ToInt32(((FactoryProduct.Leaf)packedWellID_89).Value);
                                if (thisID == wellID)
                                {
                                    group_90.RemoveChild(packedWellID_89);
                                    break;
                                }
                            }
                            // A group left with no wells is removed from the type's group array
                            // through m_grpCalc.
                            if (group_90.GetSize() == 0)
                            {
                                // then this field is empty, so we need to delete it!
                                m_grpCalc.RemoveGrp(grpTypeArray, group_85, (MLxWellType)wgkey, fromTemplate);
                            }
                            break;
                        }
                    }
                    // The well itself is reset to the unmarked type and group id -1.
                    wgtype.Value = MLxWellType.wtUnmarked;
                    wgid.Value = -1;
                    double dblNA = 0.0;
                    FactoryProduct.Component beadInfo = wellobj.GetChildByKey((int)AQKeyID.AQ_WELL_BEAD_RESULTS);
                    // Group statistics are zeroed for one result per bead in the plate's bead
                    // info, so the well's bead results must have at least that many children.
                    for (int iter = m_plate.BeadInfoArray.GetSize(), iter2 = 0; iter2 < iter; iter2++)
                    {
                        FactoryProduct.Component child = beadInfo.GetChild(iter2);
                        ((FactoryProduct.Leaf)child.GetChildByKey((int)AQKeyID.AQ_RSLT_MFI_AVE)).Value = dblNA;
                        ((FactoryProduct.Leaf)child.GetChildByKey((int)AQKeyID.AQ_RSLT_MFI_STDEV)).Value = dblNA;
                        ((FactoryProduct.Leaf)child.GetChildByKey((int)AQKeyID.AQ_RSLT_CONC_AVE)).Value = dblNA;
                        ((FactoryProduct.Leaf)child.GetChildByKey((int)AQKeyID.AQ_RSLT_CONC_STDEV)).Value = dblNA;
                    }
                }
                // stock gridcolor...
                wgdvc.Style.BackColor = csmLxWellGrid1.WellGrid.DefaultCellStyle.BackColor;
            }
            // Shown once after all cells are processed, not once per removed standard.
            if (bequation)
            {
                string msg = "A standard curve is removed. Please redo group linking.";
                XtraMessageBox.Show(msg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Runs before CalculateGroup whenever any background well was unmarked.
            if (bbkg)
            {
                // we nixed our background...
                m_grpCalc.CalculateBkg(m_Prefs.BkgType);
            }
            // when unselecting, we need to recalculate the group values
            m_grpCalc.CalculateGroup(subBkgBarBtn.Down);
            UpdateGrid();
            UpdateStdTreeList();
            // Selection is cleared after the refreshes, so the plate-button update that follows
            // sees no selected cells.
            csmLxWellGrid1.WellGrid.ClearSelection();
            UpdatePlateButtons();

            SetCalcFlag(true);
            m_dirty = true;
            return true;
        }

        /// <summary>
        /// Rebuilds m_eqArray from the *.eqt files in the equations folder under m_datapath. When
        /// the folder does not exist, it returns early and m_eqArray keeps its previous contents.
        /// Each file that DigitalSignature.OpenXMLFile opens is built into an equation component
        /// and attached as an item together with its load index. Files that fail to open are
        /// skipped, and so are files whose build throws.
        /// </summary>
        private void LoadEquations()
        {
            string eqpath = m_datapath + "equations";
            if (!System.IO.Directory.Exists(eqpath))
                return;
            AQPlateBuilder aqBuilder = new AQPlateBuilder();
            // A new equation array is built, and any children it already has are cleared, so
            // loading starts from an empty array.
            m_eqArray = aqBuilder.Build((int)AQKeyID.AQ_EQS, (int)AQKeyID.AQ_EQ, null, null);
            if (m_eqArray.GetSize() > 0)
                m_eqArray.Clear();
            // Counts only files that were built and attached, so indices run 0, 1, 2 without gaps:
            // with three files where the second throws, the others get indices 0 and 1.
            int equation_counter = 0;
            string[] files = System.IO.Directory.GetFiles(eqpath, "*.eqt");
            foreach (string eq in files)
            {
                // fill the doc with xml
                XmlDocument doc = new System.Xml.XmlDocument();
                if (DigitalSignature.OpenXMLFile(eq, doc))
                {
                    FenleLinXmlLoader loader = new FenleLinXmlLoader(doc, aqBuilder, (int)AQKeyID.AQ_EQ_DATA);
                    // a loaded equation is attached to the equation array together with its index
                    try
                    {
                        loader.BuildObject();
                        // The loader builds into aqBuilder, so its root is the equation just
                        // loaded; the same builder is used for every file.
                        FactoryProduct.Component cAQ = aqBuilder.GetRoot();
                        FactoryProduct.Component eqs = aqBuilder.Build(3, (int)AQKeyID.AQ_EQ_ITEM, m_eqArray, null);
                        // this is an equation
                        aqBuilder.AttachComponent(eqs, cAQ);
                        // ..and its index
                        aqBuilder.AttachComponent(eqs, aqBuilder.BuildComponent((int)AQKeyID.AQ_EQ_INDEX, equation_counter));
                    }
                    // one of the EQT files is empty or not well-formed. stay with what you can load, it's better than nothing!
                    catch (Exception)
                    {
                        // continue skips the counter increment below, keeping indices contiguous.
                        continue;
                    }
                    equation_counter++;
                }
                // otherwise ignore this one
            }
        }

        /// <summary>
        /// Opens a fill dialog for the selected wells, which must all be standards or all controls.
        /// With ismanual false it shows CSMLxFillStandardDlg and then calls m_autofillDlg_OnFill
        /// directly. With true it opens the reusable manual CSMLxAutoFillDlg, configured for the
        /// well type. Only an OK result flags the plate for recalculation and as modified.
        /// </summary>
        private void AutoFill(bool ismanual)
        {
            int stdGroupSelection = -1;
            int prevType = -1;
            List<FactoryProduct.Component> selectedWells = new List<FactoryProduct.Component>();
            ArrayList selectedWellLabels = new ArrayList();
            Dictionary<string, int> stdGrps = new Dictionary<string, int>();
            // we are verifying that the selection is valid. this includes standard or control groups only!
            foreach (DataGridViewCell dgvc in csmLxWellGrid1.WellGrid.SelectedCells)
            {
                MLxWellData wd = dgvc.Value as MLxWellData;
                FactoryProduct.Component well = wd.Object as FactoryProduct.Component;
                if (well != null)
                {
                    
                    int wellType = Convert.ToInt32((well.GetChildByKey((int)AQKeyID.AQ_WELL_TYPE) as FactoryProduct.Leaf).Value);
                    // if it is a standard or control, it's good
                    if (wellType == (int)MLxWellType.wtStandard || wellType == (int)MLxWellType.wtControl) // standard or control groups
                    {
                        // The first valid well fixes the type; a later well of the other type
                        // aborts with an error, and any well that is neither standard nor control
                        // aborts too.
                        if (prevType == wellType || prevType == -1)
                        {
                            // stdGroupSelection ends up as the group id of the last accepted well.
                            stdGroupSelection = Convert.ToInt32((well.GetChildByKey((int)AQKeyID.AQ_GROUP_ID) as FactoryProduct.Leaf).Value);
                            prevType = wellType;
                            string line = "";
                            // The label is the row header value followed by the column header
                            // text, e.g. "A" and "3" give "A3".
                            line += dgvc.OwningRow.HeaderCell.Value;
                            line += dgvc.OwningColumn.HeaderText;
                            selectedWellLabels.Add(line);
                            selectedWells.Add(well);
                        }
                        else
                        {
                            string valErr = "Selected wells are not of the same type";
                            XtraMessageBox.Show(valErr, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;	// no valid selections were made
                        }
                    }
                    else
                    {
                        string valErr = "Some invalid wells have been selected for AutoFill. Please change your selection and try again.\n\n Note: only Standard or Control groups can be selected for Autofill";
                        XtraMessageBox.Show(valErr, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;	// no valid selections were made
                    }
                }
            }
            // Reached with no labels when no selected cell carried a well object.
            if (selectedWellLabels.Count <= 0)
            {
                string valErr = "No valid wells have been selected for AutoFill. Please change your selection and try again.";
                XtraMessageBox.Show(valErr, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;	// no valid selections were made
            }

            DialogResult dr = DialogResult.Cancel;
            if (!ismanual)
            {
                CSMLxFillStandardDlg stdFill = new CSMLxFillStandardDlg(selectedWells, (int)AQKeyID.AQ_RSLT_STANDARD);
                dr = stdFill.ShowDialog();
                // m_autofillDlg_OnFill is invoked with empty arguments whatever the dialog
                // returned.
                m_autofillDlg_OnFill(null, "", "");
            }
            else
            {
                // opens the manual AutoFill Window
                int grid_type = -1;
                bool bconc = true; // whether edit box next to grid should contain concentration or dilution

                // load the combobox with the alpha IDs 
                if (prevType == (int)MLxWellType.wtStandard)
                {
                    // need to construct the combobox contents on the fly (from alpha IDs)
                    grid_type = (int)AQKeyID.AQ_SAMPLE_ALPHA;
                    bconc = true;
                    // Standard groups for the combo come from bead 0's run data: each distinct
                    // standard type code is added once, keyed by its group name.
                    FactoryProduct.Component beadInfo = m_plate.BeadInfoArray.GetChild(0).GetChildByKey((int)AQKeyID.AQ_INFO_RUNDATA);
                    for (int i = 0; i < beadInfo.GetSize(); i++)
                    {
                        FactoryProduct.Component child = beadInfo.GetChild(i);                        
                        int alpha = Convert.ToInt32(((FactoryProduct.Leaf)child.GetChildByKey((int)AQKeyID.AQ_ASSAY_PROTOINFO).GetChildByKey((int)AQKeyID.AQ_ASSAYPROTOINFO_STDTYPE)).Value);
                        string strAlpha = ((FactoryProduct.Leaf)child.GetChildByKey((int)AQKeyID.AQ_ASSAY_PROTOINFO).GetChildByKey((int)AQKeyID.AQ_STD_GROUPNAME)).Value.ToString();
                        // Deduplication is by code value, so the first name seen for a code wins.
                        if (!stdGrps.ContainsValue(alpha))
                        {
                            stdGrps.Add(strAlpha, alpha);
                        }
                    }
                }
                if (prevType == (int)MLxWellType.wtControl)
                {
                    grid_type = (int)AQKeyID.AQ_SAMPLE_DILUTION;
                    bconc = false;

                }

                // The manual dialog is created once and kept in m_autofillDlg, so OnFill is
                // subscribed only once; Reset reconfigures it on every call.
                if (m_autofillDlg == null)
                {
                    m_autofillDlg = new CSMLxAutoFillDlg(m_plate, (int)AQKeyID.AQ_RSLT_STANDARD);
                    m_autofillDlg.OnFill += new MasterPlexPlus_UIControls.AutoFill(m_autofillDlg_OnFill);
                }

                // Configured afresh each time with the grid type, the concentration-or-dilution
                // flag and the standard groups, then given the selected labels and group id.
                m_autofillDlg.Reset(grid_type, bconc, stdGrps);
                m_autofillDlg.SetSelectedWells(selectedWellLabels);
                m_autofillDlg.SetStdSelection(stdGroupSelection);
                dr = m_autofillDlg.ShowDialog();
            }

            // Cancel, the starting value, leaves both flags untouched.
            if (dr == System.Windows.Forms.DialogResult.OK)
            {
                SetCalcFlag(true);
                m_dirty = true;
            }

        }
    }
}
