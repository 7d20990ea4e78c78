/*
 * Marks and unmarks the selected wells of the plate grid as standard, unknown, background, control
 * or regression groups, keeping the grid cells' colors and membership strings in step with the
 * group components held by m_grpCalc and m_plate. MarkWells checks the selection, builds the
 * group, recalculates background and group values and then calls MarkWellsGUI to paint cells and
 * write "rRcC" membership strings. UnMarkWells reverses this by editing those strings, removing
 * each well from its group array and zeroing its bead values. Both end by setting the calc flag
 * and m_dirty so results are recalculated. The rest loads equation files into m_eqArray, drives
 * the two auto-fill dialogs, prints the standards link and fills text shown while a grid cell is
 * edited.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Xml;
using System.Data.SqlClient;

using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraCharts;
using DevExpress.XtraPrinting;

using FactoryProduct;
using MasterPlexPlus_UIControls;
using MasterPlexPlus_AQ;
using MasterPlexPlus_AQ.AQData;
using MasterPlexPlus_Chart;
using Component = FactoryProduct.Component;
using FenleLinData = FactoryProduct.FenleLinData;

using Part11;

namespace MasterPlexPlus_AQS
{
    public partial class MLxAQSChildForm : XtraForm
    {
        #region Mark Wells
        /// <summary>
        /// Returns false and changes nothing when no cell is selected, when a selected well has no
        /// Component, when any well already has a type other than wtUnmarked, or when the wells
        /// differ in the analyte id under AQ_BEAD. Otherwise it creates the group and returns true.
        /// Example: two unmarked wells with analyte ids 3 and 3 pass; with ids 3 and 4 the second
        /// well fails the check.
        /// </summary>
        private bool MarkWells(MLxWellType wtype)
        {
            //test wells selected, same experiement
            if (csmLxWellGrid1.WellGrid.SelectedCells.Count == 0)
                return false;

            // isSameActual stays true only until the first well's analyte id is stored in expType;
            // every later well is then compared with expType.
            bool isSameActual = true;
            int expType = -1;
            foreach (DataGridViewCell cell in csmLxWellGrid1.WellGrid.SelectedCells)
            {
                MLxWellData wd = cell.Value as MLxWellData;
                Component ote = wd.Object as Component;
                if (ote == null)
                    return false;

                // The type is kept as a leaf value and parsed from its string form; wells must be
                // unmarked before they can be marked again.
                int wt = int.Parse(((Leaf)ote.GetChildByKey((int)AQKeyID.AQ_WELLTYPE)).Value.ToString());
                if (wt != (int)MLxWellType.wtUnmarked)
                    return false;

                int actualtype = Convert.ToInt32(((Leaf)ote.GetChildByKey((int)AQKeyID.AQ_BEAD).GetChildByKey((int)AQKeyID.AQ_ANALYTEID)).Value);
                if (isSameActual == true)
                {
                    expType = actualtype;
                    isSameActual = false;
                }
                else
                {
                    if (actualtype != expType)
                        return false;
                }
            }

            //if no well marked yet, add user group to auto group list
            ArrayList plist = new ArrayList();
            // Second pass over the same selection; the check above already returned false for any
            // cell without a Component.
            foreach (DataGridViewCell dcell in csmLxWellGrid1.WellGrid.SelectedCells)
            {
                MLxWellData mdata = dcell.Value as MLxWellData;
                Component comp = mdata.Object as Component;
                if (comp != null)
                    plist.Add(comp);
            }
            // One builder is shared by AddSeriesElements and CreateAGroup for the components both
            // of them create.
            AQSBuilder builder = new AQSBuilder();
            //if standard curve well, add the series elements with the first equation
            if (wtype == MLxWellType.wtStandard)
            {
                // Standards take the first equation in the combo box; if the box is empty, eq
                // stays null and null is passed on.
                FenleLinEquation eq = null;
                if (eqComBx.Properties.Items.Count > 0)
                {
                    eq = eqComBx.Properties.Items[0] as FenleLinEquation;
                }
                // The standard tree list is refreshed only when AddSeriesElements reports true.
                if (m_grpCalc.AddSeriesElements(plist, eq, builder))
                {
                    //need to update tree ui
                    UpdateStdTreeList();
                }
            }
            
            // The group is created after the series elements; a null result for a background group
            // skips the background recalculation below.
            Component wellgroup = m_grpCalc.CreateAGroup(plist, wtype, builder);

            UpdatePlateButtons();

            plist.Clear();
            plist = null;

            // Background values are recalculated before CalculateGroup, so the groups are computed
            // with the new background; subBkgBarBtn's pressed state is what decides subtraction.
            if (wtype == MLxWellType.wtBackground && wellgroup != null)
            {
                m_grpCalc.CalculateBkg(m_Prefs.BkgType);
            }

            m_grpCalc.CalculateGroup(subBkgBarBtn.Down);

            // MarkWellsGUI reads the group created above (through GetWellGroup for standards), so
            // it must run after CreateAGroup.
            MarkWellsGUI(wtype);

            UpdateGrid();

            csmLxWellGrid1.MarkAutoGroup();

            //prompt autofill ui
            if (wtype == MLxWellType.wtStandard || wtype == MLxWellType.wtControl)
            {
                // The auto-fill prompt opens only for standard and control groups and only when
                // the ShowAutoFill preference is set; false selects the non-manual dialog path in
                // AutoFill.
                if (m_Prefs.ShowAutoFill)
                {
                    this.AutoFill(false);
                }
            }

            //data changed, need to recalculate results
            this.SetCalcFlag(true);
            m_dirty = true;
            return true;
        }

        /// <summary>
        /// Picks a fixed color for each well type, black for any type the switch doesn't list,
        /// except standards, which take the color stored on their standard data component. It then
        /// writes one space-separated membership string into every cell of the new group.
        /// </summary>
        private void MarkWellsGUI(MLxWellType wtype)
        {
            // color for the different marker
            Color color = Color.FromArgb(0, 0, 0);
            switch (wtype)
            {
                case MLxWellType.wtStandard:
                    color = Color.FromArgb(45, 150, 255);
                    // The standard color follows the first selected cell: its bid from
                    // GetSingleBid, the analyte id from the AQ_REG leaf of its group, then
                    // GetStdDataById; the leaf read there holds an int passed to Color.FromArgb.
                    if (csmLxWellGrid1.WellGrid.SelectedCells.Count > 0)
                    {
                        //hack: the first selected cell is the largest sample dilution
                        CSMLxWellGridCell fcell = csmLxWellGrid1.WellGrid.SelectedCells[0] as CSMLxWellGridCell;
                        Component well = ((MLxWellData)fcell.Value).Object as Component;
                        int bid = m_grpCalc.GetSingleBid(well);
                        Component agrp = m_grpCalc.GetWellGroup(well);
                        int analyteid = Convert.ToInt32(((Leaf)agrp.GetChildByKey((int)AQKeyID.AQ_REG)).Value);
                        Component bdata = m_grpCalc.GetStdDataById(bid, analyteid);
                        int masterclr = Convert.ToInt32(((Leaf)bdata.GetChildByKey(1048629)).Value);
                        color = Color.FromArgb(masterclr);
                    }
                    break;

                case MLxWellType.wtUnknown:
                    color = Color.FromArgb(67, 233, 137);
                    break;

                case MLxWellType.wtBackground:
                    color = Color.FromArgb(170, 173, 126);
                    break;

                case MLxWellType.wtControl:
                    color = Color.FromArgb(251, 221, 49);
                    break;

                case MLxWellType.wtRegression:
                    color = Color.FromArgb(232, 158, 85);
                    break;
            }

            //output group index string
            StringBuilder sb = new StringBuilder();
            // Each selected cell becomes "r" + row index + "c" + column index with zero-based grid
            // indices, so cells at row 0 and row 1 of column 2 give "r0c2 r1c2"; UnMarkWells
            // parses this same format.
            foreach (DataGridViewCell wcell in csmLxWellGrid1.WellGrid.SelectedCells)
            {
                sb.Append("r");
                sb.Append(wcell.RowIndex.ToString());
                sb.Append("c");
                sb.Append(wcell.ColumnIndex.ToString());
                sb.Append(" ");
            }
            string markstr = sb.ToString().Trim();

            //bkg hack, need to update other bkg wells
            if (wtype == MLxWellType.wtBackground)
            {
                // All background wells of the bead share one group, so the whole well list of that
                // group is repainted, not only the selected cells.
                MLxWellData wdata = (csmLxWellGrid1.WellGrid.SelectedCells[0].Value as MLxWellData);
                Component well = wdata.Object as Component;
                Component agrp = m_grpCalc.GetAGrpForAnalyte((int)AQKeyID.AQ_BKG, m_grpCalc.GetSingleBid(well));
                Component wlist = agrp.GetChildByKey((int)AQKeyID.AQ_WELL_LIST);
                int bgSize = wlist.GetSize();
                for (int cIndex = 0; cIndex < bgSize; cIndex++)
                {
                    // Each list entry is a leaf holding a well id; the plate's two well leaves
                    // give its row and column, which the code treats as one-based, hence the -1
                    // when indexing the grid.
                    int wellid = Convert.ToInt32(((Leaf)wlist.GetChild(cIndex)).Value);

                    int rowid = Convert.ToInt32(((Leaf)m_plate.GetWell(wellid).GetChildByKey((int)ComponentKeyID.CMPNT_WELL_SALVTN1)).Value);
                    int colid = Convert.ToInt32(((Leaf)m_plate.GetWell(wellid).GetChildByKey((int)ComponentKeyID.CMPNT_WELL_SALVTN2)).Value);

                    CSMLxWellGridCell targetCell = csmLxWellGrid1.WellGrid.Rows[rowid - 1].Cells[colid - 1] as CSMLxWellGridCell;
                    // Only the first listed well's old membership string is put in front, so wells
                    // marked earlier stay listed; the combined string then goes to every
                    // background well. Example: old "r0c0" plus new "r1c0" gives "r0c0 r1c0" in
                    // each.
                    if (cIndex == 0)
                    {
                        markstr = targetCell.CellsInGrp + " " + markstr;
                    }
                    targetCell.CellsInGrp = markstr;
                    targetCell.Style.BackColor = color;
                }
            }
            else
            {
                // apply to each cell (show color and put their group index)
                foreach (DataGridViewCell cell in csmLxWellGrid1.WellGrid.SelectedCells)
                {
                    // Cells are cast with "as", so the grid's cells are expected to be
                    // CSMLxWellGridCell.
                    CSMLxWellGridCell myCell = cell as CSMLxWellGridCell;
                    myCell.CellsInGrp = markstr;
                    myCell.GroupType = (int)wtype;
                    cell.Style.BackColor = color;
                }
            }
        }

        /// <summary>
        /// For each selected cell, removes its token from the membership string of its group and
        /// writes the shorter string to every cell named in the old one, then takes the well out of
        /// its group in m_plate, deletes a group left empty, resets type and group id and zeros its
        /// bead values. fromTemplate is passed to RemoveSeriesElement and RemoveGrp. It always
        /// returns true.
        /// </summary>
        private bool UnMarkWells(bool fromTemplate)
        {
            bool hasDeletedStd = false;
            bool hasDeletedBkg = false;
            foreach (DataGridViewCell cell in csmLxWellGrid1.WellGrid.SelectedCells)
            {
                CSMLxWellGridCell myCell = cell as CSMLxWellGridCell;
                // Built with zero-based indices to match the tokens MarkWellsGUI writes.
                string markindex = "r" + myCell.RowIndex.ToString() + "c" + myCell.ColumnIndex.ToString();

                //remove the cell from group index, reduce the rest
                string oldstr = null;
                string[] oldIndex = null;
                if (myCell.CellsInGrp != null)
                {
                    oldstr = myCell.CellsInGrp;
                    // RemoveEmptyEntries drops empty parts left by doubled or leading spaces.
                    oldIndex = oldstr.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                    StringBuilder sb = new StringBuilder();
                    foreach (string marked in oldIndex)
                    {
                        if (marked.Length > 0 && !marked.Equals(markindex))
                        {
                            sb.Append(marked);
                            sb.Append(" ");
                        }
                    }
                    string newstr = sb.ToString().Trim();
                    // Each token is split at "c": "r3c11" gives "r3" and "c11", so row 3 and
                    // column 11, used directly as zero-based grid indices. The cell being unmarked
                    // gets newstr too, but is cleared just below.
                    foreach (string marked in oldIndex)
                    {
                        //get the index of the well
                        if (marked.Length > 1)
                        {
                            string strRow = marked.Substring(0, marked.IndexOf("c"));
                            string strCol = marked.Substring(marked.IndexOf("c"));
                            int rowid = Convert.ToInt32(strRow.Substring(1));
                            int colid = Convert.ToInt32(strCol.Substring(1));
                            CSMLxWellGridCell targetCell = (CSMLxWellGridCell)csmLxWellGrid1.WellGrid.Rows[rowid].Cells[colid];
                            targetCell.CellsInGrp = newstr;
                        }
                    }

                    //update unknown data
                    myCell.CellsInGrp = null;
                    // The group statistics shown in the cell no longer apply once it leaves its
                    // group.
                    myCell.Average = 0.0;
                    myCell.StandardDeviation = 0.0;
                    myCell.CV = 0.0;
                }

                //reset cell group index and type
                if (myCell.CellsInGrp == null || !myCell.CellsInGrp.Contains(markindex))
                {
                    myCell.CellsInGrp = null;
                    myCell.GroupType = -1;
                }

                //update data flags
                MLxWellData wdata = cell.Value as MLxWellData;
                Component well = wdata.Object as Component;
                if (well != null)
                {
                    Leaf valueflag = (Leaf)well.GetChildByKey((int)AQKeyID.AQ_WELLTYPE);
                    Leaf valueaid = (Leaf)well.GetChildByKey((int)AQKeyID.AQ_GRPID);
                    int wellid = Convert.ToInt32(((Leaf)well.GetChildByKey((int)ComponentKeyID.CMPNT_ID)).Value);
                    // Type and group id are parsed from the string form of their leaves.
                    int aflag = int.Parse(valueflag.Value.ToString());
                    int bid = int.Parse(valueaid.Value.ToString());
                    //remove standard
                    if (aflag == (int)MLxWellType.wtStandard)
                    {
                        // Standards are taken out of their series before the group list is edited;
                        // the result decides whether the warning below is shown.
                        hasDeletedStd = this.m_grpCalc.RemoveSeriesElement(well, fromTemplate);
                    }

                    // Unmarked wells skip the group removal, the value resets and also the color
                    // reset at the end of the loop.
                    if (aflag == (int)MLxWellType.wtUnmarked)
                        continue;

                    // Maps the well type to its group-type key; AQ_ATTRIBUTES stays for any type
                    // the switch doesn't list.
                    AQKeyID atag = AQKeyID.AQ_ATTRIBUTES;
                    switch ((MLxWellType)aflag)
                    {
                        case MLxWellType.wtBackground:
                            atag = AQKeyID.AQ_BKGGRP;
                            hasDeletedBkg = true;
                            break;
                        case MLxWellType.wtControl:
                            atag = AQKeyID.AQ_CTLGRP;
                            break;
                        case MLxWellType.wtRegression:
                            atag = AQKeyID.AQ_REGGRP;
                            break;
                        case MLxWellType.wtStandard:
                            atag = AQKeyID.AQ_STDGRP;
                            break;
                        case MLxWellType.wtUnknown:
                            atag = AQKeyID.AQ_UNKGRP;
                            break;
                    }
                    // The groups of that type are held in the AQ_GRPARR child of
                    // m_plate.GroupTypeArray.
                    Component grouparray = m_plate.GroupTypeArray.GetChildByKey((int)atag).GetChildByKey((int)AQKeyID.AQ_GRPARR);

                    //find the group
                    for (int i = 0; i < grouparray.GetSize(); i++)
                    {
                        Component wellgrp = grouparray.GetChild(i);
                        Component grplist = wellgrp.GetChildByKey((int)AQKeyID.AQ_WELL_LIST);
                        int agrpid = int.Parse(((Leaf)wellgrp.GetChildByKey((int)AQKeyID.AQ_GRPID)).Value.ToString());
                        // Groups are matched by the group id stored on the well; only the first
                        // match is handled before the loop breaks.
                        if (agrpid == bid)
                        {
                            // Removes only the first list entry holding this well id.
                            for (int k = 0; k < grplist.GetSize(); k++)
                            {
                                Component wellcp = grplist.GetChild(k);
                                int tpid = Convert.ToInt32(((Leaf)wellcp).Value);
                                if (tpid == wellid)
                                {
                                    grplist.RemoveChild(wellcp);
                                    break;
                                }
                            }

                            //if group list is empty
                            if (grplist.GetSize() == 0)
                            {
                                m_grpCalc.RemoveGrp(grouparray, wellgrp, (MLxWellType)aflag, fromTemplate);
                            }
                            break;
                        }
                    }

                    ((Leaf)well.GetChildByKey((int)AQKeyID.AQ_WELLTYPE)).Value = MLxWellType.wtUnmarked;
                    ((Leaf)well.GetChildByKey((int)AQKeyID.AQ_GRPID)).Value = -1; //stored group id

                    //reset calculated bead values
                    double dValue = 0.0;
                    // The loop bound comes from the plate's BeadInfoArray size, so the well's bead
                    // data is expected to have at least as many children; four values are zeroed
                    // for each bead.
                    Component beadInfoArray = well.GetChildByKey((int)ComponentKeyID.CMPNT_BEAD_DATA);
                    int beadTotalCount = m_plate.BeadInfoArray.GetSize();
                    for (int beadCounter = 0; beadCounter < beadTotalCount; beadCounter++)
                    {                                 
                        Component beadInfo = beadInfoArray.GetChild(beadCounter);
                        ((Leaf)beadInfo.GetChildByKey(305)).Value = dValue;
                        ((Leaf)beadInfo.GetChildByKey(158)).Value = dValue;
                        ((Leaf)beadInfo.GetChildByKey(1048582)).Value = dValue;
                        ((Leaf)beadInfo.GetChildByKey(1048583)).Value = dValue;
                    }
                }

                //reset color
                myCell.Style.BackColor = csmLxWellGrid1.WellGrid.DefaultCellStyle.BackColor;
            }

            //Test std warning here
            if (hasDeletedStd)
            {
                // Shown once after the loop, however many standard wells were removed.
                string warningmsg = "A standard curve is removed. Please redo group linking.";
                XtraMessageBox.Show(warningmsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            if (hasDeletedBkg)
            {
                // As in MarkWells, background values are recalculated before CalculateGroup.
                m_grpCalc.CalculateBkg(m_Prefs.BkgType);
            }
            m_grpCalc.CalculateGroup(subBkgBarBtn.Down);
            
            UpdateGrid();
            this.UpdateStdTreeList();
            // The selection is cleared after the grid is refreshed.
            csmLxWellGrid1.WellGrid.ClearSelection();

            this.UpdatePlateButtons();

            //data changed, need to recalculate results
            this.SetCalcFlag(true);
            m_dirty = true;
            return true;
        }
        #endregion

        #region Equation handling
        /// <summary>
        /// Reads every *.eqt file in the "equations" folder; m_datapath is joined by plain
        /// concatenation, so it must end with a separator. If the folder is missing, m_eqArray is
        /// left as it was. Each file is opened through DigitalSignature.OpenXMLFile, and only files
        /// it returns true for are loaded.
        /// </summary>
        private void LoadEquations()
        {
            string eqisDir = m_datapath + "equations";
            if (Directory.Exists(eqisDir))
            {
                AQSBuilder ptrBuilder = new AQSBuilder();
                // m_eqArray is built anew from the builder and cleared if it already holds
                // entries.
                m_eqArray = ptrBuilder.Build((int)CompType.Arr_AQSEquations, (int)CompType.Cls_AQSEquationsArr, null, null);
                if (m_eqArray.GetSize() > 0)
                {
                    m_eqArray.Clear();    //in case load more than 1 time
                }

                // index counts only equations that loaded, so the name components are numbered
                // without gaps: of three files where the second throws, the first gets 0 and the
                // third gets 1.
                int index = 0;
                string[] eqisFileList = Directory.GetFiles(eqisDir, "*.eqt");
                foreach (string eqisFile in eqisFileList)
                {
                    XmlDocument loadingeq = new XmlDocument();
                    if (DigitalSignature.OpenXMLFile(eqisFile, loadingeq))
                    {
                        FenleLinData.FenleLinXmlLoader loadedeq = new FenleLinData.FenleLinXmlLoader(loadingeq, ptrBuilder, (int)CompType.Cls_AQSEquations);
                        try
                        {
                            loadedeq.BuildObject();
                            //if this happens, will need to do a name migration
                            Component oldarray = ptrBuilder.GetRoot();
                            Component ptrEq = ptrBuilder.Build(3, 1048904, m_eqArray, null);
                            ptrBuilder.AttachComponent(ptrEq, oldarray);
                            ptrBuilder.AttachComponent(ptrEq, ptrBuilder.BuildComponent((int)CompType.Cls_AQSEquationsArr_NAME, index));

                        }
                        catch (Exception)
                        {
                            // Any exception skips the file without raising index; the finally
                            // block still runs.
                            continue;
                        }
                        finally
                        {
                            loadedeq = null;
                        }

                        index++;
                    }
                }//foreach file read
            }
        }
        #endregion

        #region Auto Fill
        /// <summary>
        /// All selected wells that have a component must be standard or control wells of one type;
        /// any other type or a mixed selection shows an error and returns. false shows
        /// CSMLxFillStandardDlg, true shows the reused m_autofillDlg. An OK result marks the data
        /// for recalculation.
        /// </summary>
        private void AutoFill(bool ismanual)
        {
            // video holds the well type of the first accepted well; type is overwritten by each
            // accepted well's group id, so it ends with the last one.
            int type = -1;
            int video = -1;
            List<Component> selectedStd = new List<Component>();
            ArrayList selectedWells = new ArrayList();
            Dictionary<string, int> curves = new Dictionary<string, int>();
            foreach (DataGridViewCell cell in csmLxWellGrid1.WellGrid.SelectedCells)
            {
                MLxWellData wd = cell.Value as MLxWellData;
                Component ote = wd.Object as Component;
                if (ote != null)
                {
                    int wt = Convert.ToInt32(((Leaf)ote.GetChildByKey((int)AQKeyID.AQ_WELLTYPE)).Value);
                    if (wt == (int)MLxWellType.wtStandard || wt == (int)MLxWellType.wtControl)
                    {
                        if (video == wt || video == -1)
                        {
                            //get the type and video
                            type = Convert.ToInt32(((Leaf)ote.GetChildByKey((int)AQKeyID.AQ_GRPID)).Value);
                            video = wt;
                        }
                        else
                        {
                            string strmessage = "Selected wells are not of the same type";
                            XtraMessageBox.Show(strmessage, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                            return ;
                        }
                    }
                    else
                    {
                        string warningmsg = "Some invalid wells have been selected for AutoFill. Please change your selection and try again.\n\n Note: only Standard or Control groups can be selected for Autofill";
                        XtraMessageBox.Show(warningmsg, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return;
                    }
                    
                    // Well label is the row header value followed by the column header text, for
                    // example "A" and "1" give "A1".
                    string selected = "";
                    selected += cell.OwningRow.HeaderCell.Value; // add the row name to the string
                    selected += cell.OwningColumn.HeaderText; // add the column name to the string

                    selectedWells.Add(selected);
                    selectedStd.Add(ote);
                }
            }

            // Also reached when every selected cell has no component, since those are skipped.
            if (selectedWells.Count <= 0)
            {
                string warningmsg = "No valid wells have been selected for AutoFill. Please change your selection and try again.";
                XtraMessageBox.Show(warningmsg, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            DialogResult rt = DialogResult.Cancel;
            if (!ismanual)
            {
                CSMLxFillStandardDlg dlg = new CSMLxFillStandardDlg(selectedStd, (int)CompType.Cmpnt_AQSReport);
                rt = dlg.ShowDialog();
                // After the standard fill dialog closes, the handler runs with a null bead list,
                // so only the grid refresh and the X-axis display switch happen.
                m_autofillDlg_OnFill(null, "", "");
            }//auto reg
            else
            {
                int cardType = -1;
                bool showBeadSelection = true;
                if (video == (int)MLxWellType.wtStandard)
                {
                    cardType = (int)CompType.Cls_AQCoreCmpnt;
                    showBeadSelection = true;

                    // find sample dilution
                    Component beadInfoArray = this.m_plate.BeadInfoArray;
                    Component beadGrp;
                    // Collects one curve per distinct analyte id across all beads, keyed by
                    // analyte name; ContainsValue skips repeated ids, and Dictionary.Add throws if
                    // two different ids share one name.
                    for (int index = 0; index < beadInfoArray.GetSize(); index++)
                    {
                        // Get seriesDataParent
                        beadGrp = (Component)beadInfoArray.GetChild(index).GetChildByKey(1048608);
                        for (int j = 0; j < beadGrp.GetSize(); j++)
                        {
                            // Look for analytegroup
                            Component seriesData = beadGrp.GetChild(j);
                            int analyteID = Convert.ToInt32(((Leaf)seriesData.GetChildByKey(1048610).GetChildByKey(1048628)).Value);
                            string analyteName = ((Leaf)seriesData.GetChildByKey(1048610).GetChildByKey(1048630)).Value.ToString();
                            if (curves.ContainsValue(analyteID) == false)
                            {
                                curves.Add(analyteName, analyteID);
                            }
                        }//beadId
                    }//index
                }
                else if (video == (int)MLxWellType.wtControl)
                {
                    cardType = (int)CompType.Cls_AQReport;
                    showBeadSelection = false;
                }

                // The dialog is created once and reused; OnFill is attached only at creation so
                // the handler is not subscribed twice, and Reset runs before every showing.
                if (m_autofillDlg == null)
                {
                    m_autofillDlg = new CSMLxAutoFillDlg(m_plate, (int)CompType.Cmpnt_AQSReport);
                    m_autofillDlg.OnFill += new MasterPlexPlus_UIControls.AutoFill(m_autofillDlg_OnFill);
                }
                m_autofillDlg.Reset(cardType, showBeadSelection, curves);
                m_autofillDlg.SetSelectedWells(selectedWells);
                m_autofillDlg.SetStdSelection(type);
                rt = m_autofillDlg.ShowDialog();
            }

            if (rt == DialogResult.OK)
            {
                //re-test data
                this.SetCalcFlag(true);
                m_dirty = true;
            }
        }
        /// <summary>
        /// Each id in beadlist indexes BeadInfoArray; under each bead the first series entry whose
        /// name equals curvename gets unit. Then the grid is refreshed and the second display line
        /// is set to show the standards X-axis value. A null list skips straight to the refresh.
        /// </summary>
        private void m_autofillDlg_OnFill(List<int> beadlist, string curvename, string unit)
        {
            if (beadlist != null)
            {
                //update marked wells display lable
                Component beadInfoArray = this.m_plate.BeadInfoArray;
                Component beadGrp;
                foreach (int beadId in beadlist)
                {
                    // Get seriesDataParent
                    beadGrp = beadInfoArray.GetChild(beadId).GetChildByKey(1048608);
                    for (int j = 0; j < beadGrp.GetSize(); j++)
                    {
                        // Look for analytegroup
                        Component seriesData = beadGrp.GetChild(j);
                        string name = ((Leaf)seriesData.GetChildByKey(1048630)).Value.ToString();
                        if (name.Equals(curvename))
                        {
                            ((Leaf)seriesData.GetChildByKey(1048626)).Value = unit;
                            break;
                        }
                    }//analyte serachg
                }//beadId

                if (beadlist.Count == 1)
                {
                    // The bead id is used directly as the list box index, so ids are expected to
                    // match list positions.
                    beadListBx.SelectedIndex = beadlist[0];
                }
            }

            UpdateGrid();
            if (!gridData2CE.Checked)
            {
                gridData2CE.Checked = true;
            }
            if (!gridData2CBx.SelectedItem.ToString().Equals(AQSStrings.StandardsXaxis))
            {
                gridData2CBx.SelectedItem = AQSStrings.StandardsXaxis;
            }
        }
        #endregion

        #region Report Print

        private void StdPrint()
        {
            // Landscape is set before CreateDocument so the document is built in that orientation.
            this.stdCompositeLink.Landscape = true;
            this.stdCompositeLink.CreateDocument(printingSystem1);
        }
        #endregion
        //this function control the displayed values in the cell itself
        void WellGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Fills the text entries of the current cell's displayed values for the bead selected
            // in beadListBx; with no bead or no well component nothing is changed.
            FenleLinData.FenleLinBeadInfo beadInfo = (((ImageListBoxControl)beadListBx).SelectedValue as FenleLinData.FenleLinBeadInfo);

            if (beadInfo == null)
                return;

            int beadID = beadInfo.BeadId;
            MLxWellData wellData = (MLxWellData)csmLxWellGrid1.WellGrid.CurrentCell.Value;
            Component well = (Component)wellData.Object;

            if (well == null)
                return;

            // The well's bead data is indexed by bead id.
            Component beadData = well.GetChildByKey((int)ComponentKeyID.CMPNT_BEAD_DATA).GetChild(beadID);   //associating beads to correct wells

            List<MLxSimpleData> displayList = wellData.DisplayedValues;

            // Entry 0 follows the first display combo box and every later entry the second.
            for (int i = 0; i < displayList.Count; i++)
            {
                string edittype = string.Empty;
                if (i == 0)
                {
                    edittype = gridData1CBx.EditValue.ToString();
                }
                else
                {
                    edittype = gridData2CBx.EditValue.ToString();
                }

                MLxSimpleData tempSData = displayList[i];
                if (tempSData.Type == WellEditType.Text)
                {
                    string displayedText = string.Empty;
                    // The X-axis choice shows the bead's CMPNT_DQ_SEQUENCE value and the dilution
                    // choice the well's dilution factor; any other choice writes an empty string.
                    if (edittype == AQSStrings.StandardsXaxis)
                    {
                        displayedText = ((Leaf)beadData.GetChildByKey((int)ComponentKeyID.CMPNT_DQ_SEQUENCE)).Value.ToString();
                    }
                    else if (edittype == AQSStrings.Dilution)
                    {
                        displayedText = ((Leaf)well.GetChildByKey((int)ComponentKeyID.CMPNT_WELL_DIL_FACTOR)).Value.ToString();
                    }


                    tempSData.StrValue = displayedText; //update Cell Value
                }
            }
        }
    }
}
