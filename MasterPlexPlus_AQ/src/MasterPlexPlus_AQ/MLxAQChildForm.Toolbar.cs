/*
 * Event handlers for the AQ child form's toolbar buttons, well grid, data selectors, tabs and
 * curve controls. They read and edit the plate, a tree of Component nodes whose Leaf values are
 * reached by integer keys, through m_plate and the group helper m_grpCalc. Most edits follow the
 * same order: write values into the plate tree, call SetCalcFlag(true) when results must be
 * recalculated, set m_dirty to mark unsaved changes, and finally call UpdateGrid to redraw. Well
 * marking, unmarking and calculation are delegated to MarkWells, UnMarkWells, StartCalculate and
 * AutoFill. The standard-node selection kept in m_selStdNodes feeds BuildCurves and the curve tab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraCharts;

using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_UIControls;
using MasterPlexPlus_AQ.AQData;

namespace MasterPlexPlus_AQ
{
    public partial class MLxAQChildForm : XtraForm
    {
     
        /// <summary>
        /// Links every unknown, control and background group in the current well selection to a
        /// single standard group. It writes the standard group's key-91 value into key 91 of each
        /// linked group. The selection must touch exactly one standard group. Example: standard
        /// wells whose group holds 5 under key 91, plus unknown wells in group 7, lead to Link(5,
        /// 1048593, [7]), which sets group 7's key 91 to 5.
        /// </summary>
        void LinkStdGroups()
        {
            // Holds the key-91 value of the first standard well's group; it stays -1 if no
            // standard well is in the selection.
            int stdgid = -1;
            // True until the first standard well is seen, so that only the first one sets stdgid
            // and every later one is compared against it.
            bool stdflag = true;

            // Cleared when two selected standard wells belong to groups with different key-91
            // values.
            bool bl_returnsFlag = true;

            // The three lists hold distinct group ids; the Contains checks below keep a group that
            // appears in several selected cells to a single entry.
            List<int> ugidlist = new List<int>();
            List<int> cgidlist = new List<int>();
            List<int> bgidlist = new List<int>();

            // Find the standard group and all the control and unknown groups selected.

            foreach ( DataGridViewCell cell in this.csmLxWellGrid1.WellGrid.SelectedCells)
            {
                MLxWellData wd = cell.Value as MLxWellData;
                Component obj = wd.Object as Component;

                if (obj != null)
                {
                    // Key 89 gives the well's group id and key 21 its well type; the type is cast
                    // to MLxWellType to pick which list the group joins.
                    int gid = Convert.ToInt32(((Leaf)obj.GetChildByKey(89)).Value);
                    int wtype = Convert.ToInt32(((Leaf)obj.GetChildByKey(21)).Value);

                    switch ((MLxWellType)wtype)
                    {
                        case MLxWellType.wtStandard:
                            {
                                // For standard wells the value compared is the group's key-91
                                // entry, not the group id, so wells from different groups sharing
                                // that value still pass the check.
                                Component grp = m_grpCalc.GetGrpById(1048592, gid);
                                int c_stdid = Convert.ToInt32(((Leaf)grp.GetChildByKey(91)).Value);

                                if (stdflag)
                                {
                                    stdgid = c_stdid;
                                    stdflag = false;
                                }
                                else
                                {
                                    // Make sure there is only one group selected.

                                    if (c_stdid != stdgid)
                                        bl_returnsFlag = false;
                                }
                            }
                            break;
                        case MLxWellType.wtBackground:
                            if (!bgidlist.Contains(gid))
                                bgidlist.Add(gid);
                            break;
                        case MLxWellType.wtUnknown:
                            if (!ugidlist.Contains(gid))
                                ugidlist.Add(gid);
                            break;
                        case MLxWellType.wtControl:
                            if (!cgidlist.Contains(gid))
                                cgidlist.Add(gid);
                            break;
                        // Unmarked and regression wells, and any other type, are ignored.
                        default:
                            break;
                    }
                }
            }

            string message;

            // Fails when more than one standard group was found, or when none was found, because
            // stdgid is then still -1.
            if (!bl_returnsFlag || stdgid == -1)
            {
                message = "One and only one Standard group must be selected. ";

                XtraMessageBox.Show(message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }

            try
            {
                // Each group type is linked separately; an empty list makes its Link call do
                // nothing.
                Link(stdgid, 1048593, ugidlist);
                Link(stdgid, 1048594, cgidlist);
                Link(stdgid, 1048595, bgidlist);
            }
            catch
            {
                // A failure partway through keeps whatever links were already written; the
                // calculation flag, dirty flag and grid refresh below still run.
                message = "Some errors occurred during linking. ";

                XtraMessageBox.Show(message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            this.SetCalcFlag(true);
            m_dirty = true;

            this.UpdateGrid();
            
        }

        /// <summary>
        /// Sets key 91 to stdid on every group of type grptype whose key-89 id appears in gids. The
        /// group array is found under key 85 of that type's entry in GroupTypeArray. The search is
        /// linear for each id; an id with no matching group is skipped without error, and only the
        /// first match gets the value because of the break.
        /// </summary>
        void Link(int stdid, int grptype, List<int> gids)
        {
            Component grp_arr = m_plate.GroupTypeArray.GetChildByKey(grptype).GetChildByKey(85);

            int size = grp_arr.GetSize();

            foreach (int grpid in gids)
            {
                for (int j = 0; j < size; j++)
                {
                    Component grp = grp_arr.GetChild(j);
                    int id = Convert.ToInt32(((Leaf)grp.GetChildByKey(89)).Value);

                    if (id == grpid)
                    {
                        ( grp.GetChildByKey( 91 ) as Leaf ).Value = stdid;
                        break;
                    }
                }
            }
        }

       
        /// <summary>
        /// Handles the autofill dialog's fill event. For each bead id, it finds the first channel
        /// whose key-1048630 name equals curvename exactly, using a case-sensitive comparison, and
        /// writes unit into key 1048626. A null beadlist skips the write, but the grid refresh and
        /// selector changes still happen.
        /// </summary>
        private void m_autofillDlg_OnFill(List<int> beadlist, string curvename, string unit)
        {
            if (beadlist != null)
            {
                Component bead_arr = m_plate.BeadInfoArray;

                foreach (int beadId in beadlist)
                {
                    // Find the beads channel id array.

                    Component bead_chnlarr = bead_arr.GetChild(beadId).GetChildByKey(1048608);

                    for (int j = 0; j < bead_chnlarr.GetSize(); j++)
                    {
                        Component bead_chnl = bead_chnlarr.GetChild(j);

                        // if the id matches the curve name fill units.
                        string curve_name = ((Leaf)bead_chnl.GetChildByKey(1048630)).Value.ToString();

                        if (curve_name.Equals(curvename))
                        {
                            ((Leaf)bead_chnl.GetChildByKey(1048626)).Value = unit;
                            // Only the first channel with a matching curve name gets the unit.
                            break;
                        }
                    }
                }

                // With exactly one bead filled, focus moves to that bead's row, which shows its
                // values in the grid.
                if (beadlist.Count == 1) // Select the current bead 
                    this.gridView3.FocusedRowHandle = this.gridView3.GetRowHandle(beadlist[0]);
            }

            this.UpdateGrid();

            // Turning on the second data view raises gridData2CE_CheckedChanged, which enables the
            // second selector and redraws again.
            if (gridData2CE.Checked == false) // if not checked fix it!
                gridData2CE.Checked = true;

            if (gridData2CBx.SelectedItem.ToString().Equals("Standard") == false) // switch to "Standards!"
                gridData2CBx.SelectedItem = "Standards";

        }

        /// <summary>
        /// Runs before a well cell's editor appears and preloads each text-box value with the
        /// current plate value for the data type chosen in the matching selector. Entry 0 follows
        /// gridData1CBx and every later entry follows gridData2CBx. It does nothing if no bead is
        /// selected or the cell holds no well component.
        /// </summary>
        private void WellGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Selected bead.

            if (CurrentSelectedBead == null)
                return;

            int bId = CurrentSelectedBead.BeadId;

            // Cell

            MLxWellData wellData = (MLxWellData)csmLxWellGrid1.WellGrid.CurrentCell.Value;
            Component wellComponent = (Component)wellData.Object;

            if (wellComponent == null)
                return;

            Component beadArray = wellComponent.GetChildByKey(10);
            // The selected bead's id is the index into the well's bead array under key 10.
            Component bead = beadArray.GetChild(bId);

            List<MLxSimpleData> displayedValues = wellData.DisplayedValues;

            for (int i = 0; i < displayedValues.Count; i++ )
            {
                string desiredType = string.Empty;

                if ( i == 0 )
                    desiredType = gridData1CBx.EditValue.ToString();
                else
                    desiredType = gridData2CBx.EditValue.ToString();

                MLxSimpleData sd = displayedValues[i];

                if (sd.Type == WellEditType.weTextBox)
                {
                    string value = string.Empty;

                    // Only Standards and Dilution are read from the plate; for any other data type
                    // the text box starts empty.
                    if (desiredType == "Standards")
                        value = ((Leaf)bead.GetChildByKey(1048579)).Value.ToString();
                    else if (desiredType == "Dilution")
                        value = ((Leaf)wellComponent.GetChildByKey(26)).Value.ToString();

                    sd.StrValue = value;
                }
            }
        }

        /// <summary>
        /// Applies an edit made in a well cell. index selects which data selector's type is being
        /// edited, and m_aqDictionary maps that selector text to the plate key in loc, which picks
        /// the switch case. Invalid input throws inside the try, and the message is shown in a box.
        /// An early return inside the try skips both m_dirty and the final UpdateGrid.
        /// </summary>
        void wd_OnValueChanged(object wellobj, MLxSimpleData value, int index)
        {
            // Stays -1 when index is neither 0 nor 1; no case then matches, but m_dirty is still
            // set.
            int loc = -1;

            try
            {
                // Selected bead.

                FactoryProduct.FenleLinData.FenleLinBeadInfo selBead = CurrentSelectedBead;

                if (selBead == null)
                    return;

                int bId = selBead.BeadId;
                
                // Figure out which data type the user is attempting to edit.
                if (index == 0)
                    loc = m_aqDictionary[gridData1CBx.EditValue.ToString()];
                else if (index == 1)
                    loc = m_aqDictionary[gridData2CBx.EditValue.ToString()];

                bool bl_flag = false;

                Component well = wellobj as Component;

                // Only allow certain fields for each type of plate.

                switch (loc)
                {
                    case 1048579:

                        {
                            // Make sure the EV number is within range -- otherwise the EV calculations go into an infinite loop.
                            if (Convert.ToDouble(value.StrValue) > 1.0E9)
                                value.StrValue = "1000000000.00";
                            else if (Convert.ToDouble(value.StrValue) < 0)
                                value.StrValue = "0.00";

                            double newconc = Convert.ToDouble(value.StrValue);

                            int wtype = Convert.ToInt32(((Leaf)well.GetChildByKey(21)).Value);

                            // The new value is written only for wells of type 1 or 3 that belong
                            // to a group. It is copied into the selected bead of every well listed
                            // under the group's key 90, so all wells in the group keep the same
                            // value.
                            if (wtype == 1 || wtype == 3)
                            {
                                Component grp = m_grpCalc.GetWellGroup(well);

                                if (grp != null)
                                {
                                    Component grpwellarray = grp.GetChildByKey(90);
                                    int wID = -1;

                                    for (int i = 0; i < grpwellarray.GetSize(); i++)
                                    {
                                        wID = Convert.ToInt32(((Leaf)grpwellarray.GetChild(i)).Value);

                                        Component plateWell = m_plate.GetWell(wID);

                                        Component plateBead = plateWell.GetChildByKey(10).GetChild(bId);
                                        ((Leaf)plateBead.GetChildByKey(loc)).Value = newconc;
                                    }
                                }
                            }

                            bl_flag = true;
                        }
                        break;
                    // The text is stored as a string under the well's key 27. bl_flag stays false,
                    // so this edit marks the plate dirty without asking for a recalculation.
                    case 20:
                        {
                            ((Leaf)well.GetChildByKey(27).GetChildByKey(loc)).Value = value.StrValue;
                        }
                        break;
                    case 26:
                        {
                            // Accepts values greater than 0 and up to 100000 inclusive. For
                            // example, 0 and 100000.5 are rejected, and 100000 is accepted.
                            if (Convert.ToDouble(value.StrValue) <= 0 || Convert.ToDouble(value.StrValue) > 100000)
                                throw new Exception("Only positive values less than 100000 are allowed. ");

                            ((Leaf)well.GetChildByKey(27).GetChildByKey(loc)).Value = Convert.ToDouble(value.StrValue);
                            bl_flag = true;
                        }
                        break;
                    // Renames the well's group. An unchanged or blank name returns at once, and a
                    // name already used on the plate throws.
                    case 88:
                        {
                            Component grp = m_grpCalc.GetWellGroup(well);

                            if (grp != null)
                            {
                                string grpname = ((grp.GetChildByKey(88) as Leaf).Value).ToString();

                                if (grpname.Equals(value.StrValue) == true || value.StrValue.Trim().Length <= 0)
                                    return;

                                if (FenleLinUtilsStatic.IsGrpNameUnique(m_plate, value.StrValue))
                                {
                                    (grp.GetChildByKey(88) as Leaf).Value = value.StrValue;

                                    // If the group is a standard group, you need to change the "Standards" tree etc.

                                    int c_type = Convert.ToInt32(((Leaf)well.GetChildByKey(21)).Value);

                                    // Renaming a type-1 group also rebuilds the standards tree so
                                    // that it shows the new name.
                                    if (c_type == 1)
                                    {
                                        UpdateStdTreeList();
                                    }
                                }
                                else
                                    throw new Exception("A group with the same name already exists.");
                            }
                        }
                        break;
                    case 343: // Checked.

                        {
                            Component bc2 = well.GetChildByKey(10).GetChild(bId);
                            // The comparison is case-sensitive, so only the exact text "True"
                            // stores 1; anything else stores 0.
                            if (value.StrValue.Equals("True") == true)
                                ((Leaf)bc2.GetChildByKey(343)).Value = 1;
                            else
                                ((Leaf)bc2.GetChildByKey(343)).Value = 0;

                            int wtype = Convert.ToInt32(((Leaf)well.GetChildByKey(21)).Value);

                            // For type-4 wells the background is recalculated first, so the group
                            // calculation that follows runs after it.
                            if (wtype == 4)
                                m_grpCalc.CalculateBkg(m_Prefs.BkgType);

                            m_grpCalc.CalculateGroup(subBkgBarBtn.Down);

                            bl_flag = true;
                        }
                        break;
                }

                // Update the data only if needed.

                if (bl_flag == true)
                    SetCalcFlag(true);

                // Set after any edit that reached this point, including edits that matched no
                // case; thrown errors skip it.
                m_dirty = true;

            }
            catch (Exception e)
            {
                XtraMessageBox.Show(e.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            this.UpdateGrid();

        }

        /// <summary>
        /// Refreshes the text boxes from the well under the mouse.
        /// </summary>
        void csmLxWellGrid1_OnMouseUp(object sender, MLxWellData cell)
        {
            UpdateTxtBoxes(cell);
        }

        /// <summary>
        /// Marks the wells grouped by the well grid. The dictionary maps a well type to a list of
        /// regions, and each region is a list of cells. Each region is marked separately by
        /// selecting only its cells and calling MarkWells for that type. A single warning appears
        /// if any region failed.
        /// </summary>
        void csmLxWellGrid1_OnGroupsCreated(object sender, Dictionary<int, ArrayList> groups)
        {
            ArrayList selectedWells = new ArrayList();
            MLxWellType type = MLxWellType.wtUnmarked;

            // Only the last dictionary entry is kept. An empty dictionary leaves the type unmarked
            // and the list empty, so nothing is marked.
            foreach ( KeyValuePair<int, ArrayList> pair in groups )
            {
                type = (MLxWellType)pair.Key;
                selectedWells = pair.Value;
            }

            bool bl_flag = true;

            // Loop through the list and call MarkWell for each well.

            foreach (ArrayList al in selectedWells)
            {
                // Clearing the selection first makes MarkWells see only the current region's
                // cells.
                csmLxWellGrid1.WellGrid.ClearSelection();

                foreach (DataGridViewCell cell in al)
                {
                    cell.Selected = true;
                }

                if (MarkWells(type) == false)
                {
                    bl_flag = false;
                }

                // Reset the highlights on the previous region. 
                foreach (DataGridViewCell cell in al)
                {
                    ((CSMLxWellGridCell)cell).PseudoUnselect();
                }
            }

            if (bl_flag == false)
            {
                XtraMessageBox.Show("Some wells were not marked because they were either previously marked or empty.", 
                                    "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void chartMain1_OnChartsGenerated(object sender, Dictionary<string, ChartControl> charts)
        {
            exportMgr1.SetCharts(charts);
        }

        /// <summary>
        /// Redraws the grid after the first data type changes. While the second view is on, it adds
        /// "Intensity" to the second selector only for the listed MFI, count and concentration
        /// types, and removes it for all others.
        /// </summary>
        void gridData1CBx_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (gridData2CE.Checked)
            {
                // To modify the intensity drop down.

                if (gridData1CBx.SelectedItem.Equals("MFI") || gridData1CBx.SelectedItem.Equals("Count") || gridData1CBx.SelectedItem.Equals("Concentration")
                                            || gridData1CBx.SelectedItem.Equals("Standards")
                                            || gridData1CBx.SelectedItem.Equals("MFI Average") 
                                            || gridData1CBx.SelectedItem.Equals("MFI Stdev") || gridData1CBx.SelectedItem.Equals("MFI %CV")
                                            || gridData1CBx.SelectedItem.Equals("Conc. Average") 
                                            || gridData1CBx.SelectedItem.Equals("Conc. Stdev") || gridData1CBx.SelectedItem.Equals("Conc. %CV")) // Only MFI and Concentration have intensity plots.
                {
                    if (gridData2CBx.Properties.Items.Contains("Intensity") == false)
                        gridData2CBx.Properties.Items.Add("Intensity");
                }
                else
                {
                    // If Intensity is selected when it becomes unavailable, the selection moves to
                    // the previous item before the item is removed. At index 0 the selection
                    // stays.
                    if (gridData2CBx.SelectedItem.Equals("Intensity"))
                    {
                        XtraMessageBox.Show("Intensity Map is not available for this data type");

                        if (gridData2CBx.SelectedIndex > 0)
                            gridData2CBx.SelectedIndex -= 1;
                    }
                    if (gridData2CBx.Properties.Items.Contains("Intensity") == true)
                        gridData2CBx.Properties.Items.Remove("Intensity");
                }
            }

            UpdateGrid();
        }

        /// <summary>
        /// The bottom threshold box has no use with the intensity color map, so it is disabled
        /// while Intensity is the second data type.
        /// </summary>
        void gridData2CBx_SelectedIndexChanged(object sender, EventArgs e)
        {
            // To disable the bottom threshold cutoff if intensity color map is to be drawn.

            if (gridData2CBx.EditValue.Equals("Intensity"))
                this.txtWellBottom.Enabled = false;
            else
                this.txtWellBottom.Enabled = true;



            UpdateGrid();
        }
        
        void gridView3_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            UpdateGrid();
        }

        /// <summary>
        /// Enables or disables the second data view and its threshold box. It defaults the second
        /// selector to "Count" when nothing is selected, and applies the same Intensity
        /// add-or-remove rule as gridData1CBx_SelectedIndexChanged. Unlike that handler, the rule
        /// here runs whether or not the box is checked.
        /// </summary>
        void gridData2CE_CheckedChanged(object sender, EventArgs e)
        {
            gridData2CBx.Enabled = gridData2CE.Checked;
            txtWellBottom.Enabled = gridData2CE.Checked;

            gridData2CBx.BackColor = m_Prefs.SplitColor;
            txtWellBottom.BackColor = m_Prefs.SplitColor;

            if (gridData2CE.Checked && gridData2CBx.SelectedIndex == -1)
                gridData2CBx.SelectedItem = "Count";


            // To modify the intensity drop down.

            if (gridData1CBx.SelectedItem.Equals("MFI") || gridData1CBx.SelectedItem.Equals("Count") || gridData1CBx.SelectedItem.Equals("Concentration") 
                                        || gridData1CBx.SelectedItem.Equals("Standards")
                                        || gridData1CBx.SelectedItem.Equals("MFI Average") 
                                        || gridData1CBx.SelectedItem.Equals("MFI Stdev") || gridData1CBx.SelectedItem.Equals("MFI %CV")
                                        || gridData1CBx.SelectedItem.Equals("Conc. Average") 
                                        || gridData1CBx.SelectedItem.Equals("Conc. Stdev") || gridData1CBx.SelectedItem.Equals("Conc. %CV")) // Only MFI and Concentration have intensity plots.
            {
                if (gridData2CBx.Properties.Items.Contains("Intensity") == false)
                    gridData2CBx.Properties.Items.Add("Intensity");
            }
            else
            {
                if (gridData2CBx.SelectedItem.Equals("Intensity"))
                {
                    XtraMessageBox.Show("Intensity Map is not available for this data type");

                    if (gridData2CBx.SelectedIndex > 0)
                        gridData2CBx.SelectedIndex -= 1;
                }
                if (gridData2CBx.Properties.Items.Contains("Intensity") == true)
                    gridData2CBx.Properties.Items.Remove("Intensity");
            }


            UpdateGrid();
        }
        #region Tool Strip.
        /// <summary>
        /// Each marking button applies one well type to the current selection. A false result from
        /// MarkWells means some wells were already marked or empty.
        /// </summary>
        void bkgBarBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (MarkWells(MLxWellType.wtBackground) == false)
                XtraMessageBox.Show("Some wells were not marked because they were either previously marked or empty.", "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        void stdBarBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (MarkWells(MLxWellType.wtStandard) == false)
                XtraMessageBox.Show("Some wells were not marked because they were either previously marked or empty.", "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        void unkBarBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (MarkWells(MLxWellType.wtUnknown) == false)
                XtraMessageBox.Show("Some wells were not marked because they were either previously marked or empty.", "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        void ctlBarBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (MarkWells(MLxWellType.wtControl) == false)
                XtraMessageBox.Show("Some wells were not marked because they were either previously marked or empty.", "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            
        }

        void regBarBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (MarkWells(MLxWellType.wtRegression) == false)
                XtraMessageBox.Show("Some wells were not marked because they were either previously marked or empty.", "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        void unmarkBarBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

            // The false argument separates this button's unmark from the template load, which
            // passes true after selecting all wells.
            UnMarkWells( false );
        }

        /// <summary>
        /// The image list is indexed in the same order as the equation list.
        /// </summary>
        void eqComBx_SelectedIndexChanged(object sender, EventArgs e)
        {
            eqPic.Image = imageList2.Images[eqComBx.SelectedIndex];

            // m_init suppresses the recalculation flag for changes made while the form is being
            // set up.
            if (m_init == false)
                SetCalcFlag(true);
        }

        /// <summary>
        /// Best fit chooses the model itself, so the manual equation, all-bead, weighting and fix
        /// options are disabled. The weighting list also needs weighting to be checked.
        /// </summary>
        void bestFitChkEdit_CheckedChanged(object sender, EventArgs e)
        {
            bool bflag = bestFitChkEdit.Checked;

            this.eqComBx.Enabled = !bflag;
            this.eqPic.Enabled = !bflag;
            this.allBeadChkEdit.Enabled = !bflag;
            this.weightChkEdit.Enabled = !bflag;
            this.weightComBx.Enabled = !bflag && this.weightChkEdit.Checked;
            this.fixChkEdit.Enabled = !bflag;
            
        }
        #endregion

        /// <summary>
        /// Refreshes only the tab being shown, with a wait cursor during the refresh. The column
        /// customization form is open only on the data tab.
        /// </summary>
        void mainTabCtl_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            if (mainTabCtl.SelectedTabPage == plateTabPage)
            {
                UpdateGrid();
            }
            else if (mainTabCtl.SelectedTabPage == curveTabPage)
            {
                UpdateCurveTab();
            }
            else if (mainTabCtl.SelectedTabPage == dataTabPage)
            {
                gridView2.RefreshData();
            }
            else if (mainTabCtl.SelectedTabPage == chartTabPage)
            {
                m_ChartController.UpdateChartView();
            }
            
            if (this.mainTabCtl.SelectedTabPage == dataTabPage)
                ShowColumnSelector();
            else
            {
                // m_show is saved and restored around DestroyCustomization so that leaving the tab
                // does not lose the user's show-or-hide choice if the hide handler below clears
                // it.
                bool bShow = this.m_show;
                this.gridView2.DestroyCustomization();
                this.m_show = bShow;
            }

            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }
        private void ShowColumnSelector()
        {
            ShowColumnSelector( true );
        }
        /// <summary>
        /// Keeps the button caption in line with m_show. When showForm is false, only the caption
        /// changes; the hide handler uses this because the form is already closing.
        /// </summary>
        private void ShowColumnSelector( bool showForm )
        {
            if (this.m_show)
            {
                this.bnCustCol.Caption = "Hide Columns Selector";
                if (showForm)
                    gridView2.ColumnsCustomization();
            }
            else
            {
                this.bnCustCol.Caption = "Show Columns Selector";
                if (showForm)
                    gridView2.DestroyCustomization();
            }
        }
        /// <summary>
        /// Records that the user closed the column selector, so it is not reopened on the next
        /// visit to the data tab.
        /// </summary>
        void advBandedGridView1_HideCustomizationForm(object sender, EventArgs e)
        {
            this.m_show = false;
            this.ShowColumnSelector( false );
        }
        void advBandedGridView1_ShowCustomizationForm(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs AutoFill only when at least one of the containers under keys 1048592 and 1048594
        /// has a non-empty key-85 array. Because &amp;&amp; binds tighter than ||, either array
        /// alone is enough.
        /// </summary>
        void autofillBarBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Make sure there are Control or Standard groups!
            Component pworks = (Component)m_plate;
            Component stdObj = pworks.GetChildByKey(1048592);
            Component ctlObj = pworks.GetChildByKey(1048594);
            Component stdArr = null;
            Component ctlArr = null;

            stdArr = stdObj.GetChildByKey(85);
            ctlArr = ctlObj.GetChildByKey(85);

            if (stdArr != null && stdArr.GetSize() > 0
                || ctlArr != null && ctlArr.GetSize() > 0)
            {
                AutoFill(true);
                UpdateGrid();

            }
            else
            {
                XtraMessageBox.Show("There are no Standard or Control groups available.", "Warning!");
            }
        }
        private void linkBarBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            LinkStdGroups();
        }

        /// <summary>
        /// Applies the dilution factor from the dialog to each selected well whose type is not 1.
        /// Cells without a well component are skipped. Nothing changes if the dialog is cancelled.
        /// </summary>
        private void iDilution_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CSMLxPlateDilution dlg = new CSMLxPlateDilution();

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Get the selected well cells.

                foreach (DataGridViewCell cell in this.csmLxWellGrid1.WellGrid.SelectedCells)
                {
                    MLxWellData wd = cell.Value as MLxWellData;
                    Component obj = wd.Object as Component;

                    if (obj != null)
                    {
                        int type = Convert.ToInt32(((Leaf)obj.GetChildByKey(21)).Value);

                        if (type != 1) // Not standard.
                        {
                            ((Leaf)obj.GetChildByKey(26)).Value = dlg.DilutionFactor;
                        }
                    }
                }


                // Update the grid if it is visible.

                UpdateGrid();

                this.SetCalcFlag(true);
                m_dirty = true;
            }

            dlg.Close();

        }

        /// <summary>
        /// The weighting list is usable only while weighting is on. As with the equation list,
        /// m_init prevents a recalculation flag during setup.
        /// </summary>
        private void weightChkEdit_CheckedChanged(object sender, EventArgs e)
        {
            weightComBx.Enabled = weightChkEdit.Checked;

            if (m_init == false)
                SetCalcFlag(true);
        }

        private void weightComBx_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_init == false)
                SetCalcFlag(true);
        }

        private void fixChkEdit_CheckedChanged(object sender, EventArgs e)
        {

            SetCalcFlag(true);
        }
        /// <summary>
        /// The axis-scale and unknown-display options only change how the curves are drawn, so the
        /// curves are rebuilt from the current standard selection instead of being recalculated.
        /// </summary>
        private void xLogChkEdit_CheckedChanged(object sender, EventArgs e)
        {
            BuildCurves(m_selStdNodes);
        }

        private void yLogChkEdit_CheckedChanged(object sender, EventArgs e)
        {
            BuildCurves(m_selStdNodes);
        }

        private void UnkChkEdit_CheckedChanged(object sender, EventArgs e)
        {
            BuildCurves(m_selStdNodes);
        }
        /// <summary>
        /// Toggles the outlier flag of the standard point in the focused row of gridView1.
        /// PostEditor commits the check box value to the row first, then the point is marked and a
        /// recalculation is flagged.
        /// </summary>
        private void repositoryItemCheckEdit3_CheckedChanged(object sender, EventArgs e)
        {
            CheckEdit outlierChkBox = sender as CheckEdit;

            gridView1.PostEditor();

            // Get the date from the row

            AQGridRecord data = gridView1.GetRow(gridView1.FocusedRowHandle) as AQGridRecord;
            FenleLinSeriesElement stdPnt = data.SeriesElement as FenleLinSeriesElement;

            stdPnt.StdOutlier = outlierChkBox.Checked;

            SetCalcFlag(true);
        }

        /// <summary>
        /// Rebuilds m_selStdNodes from the tree selection and redraws the curve tab. Choosing a
        /// bead node at level 0 selects all its level-1 children. Each selected child's component
        /// is mapped to its parent bead's info, and a component already present is not added again.
        /// </summary>
        private void treeList1_SelectionChanged(object sender, EventArgs e)
        {
            // Detached because selecting child nodes below would raise this event again; it is
            // reattached at the end.
            treeList1.SelectionChanged -= new EventHandler(treeList1_SelectionChanged);

            m_selStdNodes.Clear();

            // The selection is copied first because setting Selected on child nodes changes
            // treeList1.Selection while it would be enumerated.
            var list = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>();

            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in treeList1.Selection)
            {
                list.Add(node);
            }

            try
            {
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in list)
                {
                    if (node.Level == 0 && node.HasChildren)
                    {
                        for (int i = 0; i < node.Nodes.Count; i++)
                        {
                            node.Nodes[i].Selected = true;

                            Component nObj = node.Nodes[i].Tag as Component;
                            FactoryProduct.FenleLinData.FenleLinBeadInfo bInfo = node.Nodes[i].ParentNode.Tag as FactoryProduct.FenleLinData.FenleLinBeadInfo;

                            if (m_selStdNodes.ContainsKey(nObj) == false)
                                m_selStdNodes.Add(nObj, bInfo);
                        }
                    }
                    if (node.Level == 1)
                    {
                        Component nObj = node.Tag as Component;
                        FactoryProduct.FenleLinData.FenleLinBeadInfo bInfo = node.ParentNode.Tag as FactoryProduct.FenleLinData.FenleLinBeadInfo;

                        if (m_selStdNodes.ContainsKey(nObj) == false)
                            m_selStdNodes.Add(nObj, bInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only written to the console, and whatever was collected before the
                // error is still plotted.
                Console.WriteLine(ex.Message);
            }


            // Update plot.

            UpdateCurveTab();

            // Restore event processing.
            treeList1.SelectionChanged += new EventHandler(treeList1_SelectionChanged);
        }
        /// <summary>
        /// Applies a plate template chosen in the template dialog. It unmarks every well, loads the
        /// template XML and builds its groups onto m_plate. It then refreshes the GUI groups,
        /// background, standards tree and buttons, in that order. A template that does not match
        /// the plate still applies but shows a warning. With AutoCalc on, it calculates and
        /// switches to the curve tab.
        /// </summary>
        private void templateBarBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            string templatePath = FactoryProduct.CMGlobals.g_CommonPath + new AQFactory().GetDataPath();
            CSMLxTemplateMgrPlate m_TemplateMgr = new CSMLxTemplateMgrPlate(templatePath, ".mxtq", (Component)m_plate);
            CSMLxPlateTemplate dlg = new CSMLxPlateTemplate(m_TemplateMgr, m_plate);

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // First unmark all the wells.
                    this.csmLxWellGrid1.WellGrid.SelectAll(); // To select all the wells.
                    // Wells are unmarked before loading so the template's groups are applied to a
                    // plate with no marks.
                    UnMarkWells( true );

                    // Load the test file.
                    System.Xml.XmlDocument xmlDoc = m_TemplateMgr.Load( m_TemplateMgr.LoadFileName ) as System.Xml.XmlDocument;

                    AQPlateBuilder aqPlateBuilder = new AQPlateBuilder();
                    AQTmpltLoader aqtmpltLoader = new AQTmpltLoader(xmlDoc, aqPlateBuilder, 5, (Component)m_plate);

                    bool rval = aqtmpltLoader.BuildObject();
                    
                    // Apply the groups to the GUI.          

                    ApplyGrpToGUI();
                    // The background is recalculated after the groups are applied, because the
                    // template may have added background wells.
                    m_grpCalc.CalculateBkg(m_Prefs.BkgType);

                    // Update the tree views with standard groups.

                    UpdateStdTreeList();

                    // Update buttons on 
                    UpdatePlateButtons();

                    if (rval == false)
                    {
                        String message = "The selected template and the destination plate do not match.\n";
                        message += "Please reset your Standard groups. ";

                        XtraMessageBox.Show(message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    if (m_Prefs.AutoCalc == true)
                    {
                        StartCalculate(true);
                        mainTabCtl.SelectedTabPage = curveTabPage;
                    }
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }


            dlg.Dispose();
            dlg = null;
        }

        /// <summary>
        /// With best fit checked, the calculate button runs the best-fit handler instead of the
        /// normal calculation.
        /// </summary>
        private void calBtn_Click(object sender, EventArgs e)
        {
            if (bestFitChkEdit.Checked)
            {
                bestFitBarBtn_ItemClick(this, null);
                return;
            }

            this.StartCalculate(false);
        }
    }
}
