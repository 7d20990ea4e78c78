/*
 * Event handlers for the AQS child form's well grid, toolbar buttons, curve tab and calculation
 * flow. An edit in a well cell arrives in wd_OnValueChanged. It maps the chosen display field to a
 * key, checks the value against that key's rules and writes it into the well's Component tree. It
 * then sets m_dirty, may raise the recalculation flag through SetCalcFlag, and redraws the grid.
 * The marking buttons and the group-creation event all act on the current grid selection through
 * MarkWells. The curve tab keeps m_selStdNodes, a map from selected standard groups to their bead
 * info, which BuildCurves and Calculate read. A calculation runs StartCalculate, then Calculate
 * (fitting, then concentrations), then CalcAfterFitting, and finally clears the calculation flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraTab;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using MasterPlexPlus_AQ;
using MasterPlexPlus_AQ.AQData;
using MasterPlexPlus_UIControls;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;


namespace MasterPlexPlus_AQS
{
    public partial class MLxAQSChildForm : XtraForm
    {
        /// <summary>
        /// Handles a value edited in a well cell. index says which display field was edited (0 for
        /// gridData1CBx, 1 for gridData2CBx), and that combo's text is looked up in m_aqDictionary
        /// to get the key the switch acts on. Any exception is shown as an error box, whether it
        /// comes from a rule below, a failed number conversion or a missing dictionary key.
        /// </summary>
        void wd_OnValueChanged(object wellobj, MLxSimpleData value, int index)
        {
            // Stays -1 for any index other than 0 or 1. That matches no case, so the edit only
            // sets m_dirty and redraws the grid.
            int selectedIndex = -1;
            try
            {
                if (index == 0)
                {
                    selectedIndex = m_aqDictionary[gridData1CBx.EditValue.ToString()];
                }
                else if (index == 1)
                {
                    selectedIndex = m_aqDictionary[gridData2CBx.EditValue.ToString()];
                }

                // prepare to calculate when something has been changed.
                bool bSetFlag = false;

                // The edited cell's well object. Every case reads or writes its children by
                // integer key.
                Component well = wellobj as Component;
                double newVal;  // new value for std concentrations
                int statsGrp;

                switch (selectedIndex)
                {
                    case 88:    // group name
                        // A well that belongs to no group cannot be renamed. The break still lets
                        // m_dirty be set and the grid be redrawn.
                        Component grp = m_grpCalc.GetWellGroup(well);
                        if (grp == null)
                        {
                            break;
                        }

                        string currGrpName = ((Leaf)grp.GetChildByKey(88)).Value.ToString();
                        // Equals is case-sensitive, so changing only the letter case counts as a
                        // new name. Returning here skips both m_dirty and UpdateGrid.
                        if (currGrpName.Equals(value.StrValue))   //Group name hasn't changed; no action required.
                        {
                            return;
                        }
                        // if new group name is an empty string, make it not accessible and return.
                        if (value.StrValue.Trim().Length <= 0)
                        {
                            // Whitespace-only names also end here because of Trim, again without
                            // setting m_dirty or calling UpdateGrid.
                            return;
                        }

                        // it must be a unique name for a given plate object, too.
                        if (FenleLinUtilsStatic.IsGrpNameUnique(m_plate, value.StrValue)) //new group name is unique; continue.
                        {
                            // set the group name
                            ((Leaf)grp.GetChildByKey(88)).Value = value.StrValue;
                            // if it is a standard, the name will need to be reset in the standard treelist.
                            int tpInt = Convert.ToInt32(((Leaf)well.GetChildByKey(21)).Value);
                            // The value under key 21 of the well is compared with
                            // MLxWellType.wtStandard. Wells of any other type skip the tree
                            // refresh.
                            if (tpInt == (int)MLxWellType.wtStandard)
                            {
                                UpdateStdTreeList();
                            }
                        }
                        else // new group name not unique
                        {
                            // Caught below and shown to the user. The group keeps its old name.
                            throw new Exception("A group with the same name already exists.");
                        }
                        break;
                    // Stores the text as a string under key 20 of the well's key-27 child. There
                    // is no validation and no recalculation flag.
                    case 20:
                        ((Leaf)well.GetChildByKey(27).GetChildByKey(selectedIndex)).Value = value.StrValue;
                        break;
                    case 26:
                        if (Convert.ToDouble(value.StrValue) <= 0 || Convert.ToDouble(value.StrValue) > 100000)
                        {
                            throw new Exception("Only positive values less than 100000 are allowed. ");
                        }
                        else
                        {
                            ((Leaf)well.GetChildByKey(27).GetChildByKey(selectedIndex)).Value =
                                Convert.ToDouble(value.StrValue);
                        }

                        // Marks results as needing recalculation, which case 20 does not do.
                        bSetFlag = true;
                        break;
                    case 343:
                        // The data object is the child of the well's key-10 array at the index
                        // that GetSingleBid returns for this well.
                        Component dataObj = well.GetChildByKey(10).GetChild(m_grpCalc.GetSingleBid(well));
                        // Only the exact text "True" stores 1. Any other text, including "true",
                        // stores 0.
                        if (value.StrValue.Equals("True"))
                        {
                            ((Leaf)dataObj.GetChildByKey(343)).Value = 1;
                        }
                        else
                        {
                            ((Leaf)dataObj.GetChildByKey(343)).Value = 0;
                        }

                        statsGrp = Convert.ToInt32(((Leaf)well.GetChildByKey(21)).Value);
                        // When the well's key-21 value is 4, CalculateBkg runs with the preferred
                        // background type. It runs before CalculateGroup, which is called for
                        // every well type.
                        if (statsGrp == 4)
                        {
                            m_grpCalc.CalculateBkg(m_Prefs.BkgType);
                        }

                        // Passes whether the subBkgBarBtn toggle is pressed, the same argument
                        // CalcAfterFitting uses.
                        m_grpCalc.CalculateGroup(subBkgBarBtn.Down);
                        bSetFlag = true;
                        break;
                    case (int)MLxUnknown.BEAD_CONCENTRATION:    // need to NOT allow to set concentration values < 0;
                        well.GetChildByKey(10).GetChild(m_grpCalc.GetSingleBid(well));
                        // Out-of-range input is clamped rather than rejected: "2e9" becomes
                        // "1000000000.00" and "-5" becomes "0.00". The clamped text is written
                        // back into value.StrValue, so the caller's object holds it too.
                        if (Convert.ToDouble(value.StrValue) > 1e+09)
                        {
                            value.StrValue = "1000000000.00";
                        }
                        else if (Convert.ToDouble(value.StrValue) < 0)
                        {
                            value.StrValue = "0.00";
                        }
                        newVal = Convert.ToDouble(value.StrValue);

                        int wellType = Convert.ToInt32(((Leaf)well.GetChildByKey(21)).Value);
                        if (wellType == 1 || wellType == 3)   // standard or QC
                        {
                            // For these well types, every well listed in the group's key-90 array
                            // gets the same concentration, so editing one well of the group
                            // updates all of them. A well with no group gets no write here.
                            Component aGrp = m_grpCalc.GetWellGroup(well);
                            if (aGrp != null)
                            {
                                Component wellArray = aGrp.GetChildByKey(90);
                                int tpBid = -1;
                                for (int i = 0; i < wellArray.GetSize(); i++)
                                {
                                    // Each key-90 entry is a well id passed to m_plate.GetWell.
                                    // The data object is then found through that well's own
                                    // GetSingleBid.
                                    tpBid = Convert.ToInt32(((Leaf)wellArray.GetChild(i)).Value);
                                    Component tpWell = m_plate.GetWell(tpBid);
                                    Component tpDataObj = tpWell.GetChildByKey(10).GetChild(m_grpCalc.GetSingleBid(tpWell));
                                    ((Leaf)tpDataObj.GetChildByKey(selectedIndex)).Value = newVal;
                                }
                            }
                        }

                        bSetFlag = true;
                        break;
                    case 18:    // analyte name
                        // Scans every bead in the plate's bead info array. A clash counts only
                        // when the name matches a bead with a different id, so re-entering a
                        // bead's current name passes.
                        bool nameExist = false;
                        // bid is read from the BEAD_ID leaf of the well's DATA_ARRAY child.
                        int bid = Convert.ToInt32(((Leaf)well.GetChildByKey((int)MLxGroup.DATA_ARRAY).GetChildByKey((int)MLxUnknown.BEAD_ID)).Value);
                        for (int i = 0; i < m_plate.BeadInfoArray.GetSize(); i++)
                        {
                            FenleLinBeadInfo beadInfo = m_plate.BeadInfoArray.GetChild(i) as FenleLinBeadInfo;
                            if (value.StrValue.Equals(beadInfo.BeadName) && bid != beadInfo.BeadId)
                            {
                                nameExist = true;
                                break;
                            }
                        }
                        if (nameExist == true)
                        {
                            throw new Exception("An analyte with the same name already exists!");
                        }
                        // Checked after the duplicate search. Whitespace-only text fails here
                        // because of Trim.
                        if (value.StrValue.Trim().Equals(""))
                        {
                            throw new Exception("You must enter a valid name for the analyte.");
                        }

                        // The bead to rename is fetched from BeadInfoArray, using the GetSingleBid
                        // result as the child index.
                        int curBid = m_grpCalc.GetSingleBid(well);
                        FenleLinBeadInfo cBeadInfo = m_plate.BeadInfoArray.GetChild(curBid) as FenleLinBeadInfo;
                        cBeadInfo.BeadName = value.StrValue;

                        // Refreshes the inspector bar, the standard tree list and the plate charts
                        // after the rename. A name change raises no recalculation flag.
                        UpdateInspectorBar();
                        UpdateStdTreeList();
                        m_ChartController.ResetPlate();
                        break;
                }

                // Only case 26, case 343 and BEAD_CONCENTRATION set bSetFlag.
                if (bSetFlag)
                {
                    SetCalcFlag(true);
                }

                // Reached for every case that completes, including a key that matches no case. It
                // is not reached after an early return or an exception.
                m_dirty = true;
            }
            catch (Exception wde)
            {
                XtraMessageBox.Show(wde.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Runs after both the success and the error path, so the grid is redrawn from stored
            // data. Only the two early returns in the group-name case skip it.
            UpdateGrid();
        }

        /// <summary>
        /// On mouse-up in the well grid, refreshes the text boxes from the clicked cell's data.
        /// </summary>
        void csmLxWellGrid1_OnMouseUp(object sender, MLxWellData cell)
        {
            UpdateTxtBoxes(cell);
        }

        /// <summary>
        /// groups maps a well type to a list of cell groups. Each cell group is marked separately
        /// by selecting only its cells and calling MarkWells, which acts on the current selection.
        /// </summary>
        void csmLxWellGrid1_OnGroupsCreated(object sender, Dictionary<int, ArrayList> groups)
        {
            ArrayList tmpList = new ArrayList();
            MLxWellType temp = MLxWellType.wtUnmarked;
            // After the loop, temp and tmpList hold the key and value of the last entry
            // enumerated. With an empty dictionary they stay wtUnmarked and an empty list, and
            // nothing is marked.
            foreach (KeyValuePair<int, ArrayList> element in groups)
            {
                temp = (MLxWellType)element.Key;
                tmpList = element.Value;
            }

            bool success = true;
            foreach (ArrayList group in tmpList)
            {
                // Clearing the selection before each group keeps cells of the previous group out
                // of what MarkWells sees.
                csmLxWellGrid1.WellGrid.ClearSelection();
                foreach (DataGridViewCell cell in group)
                {
                    cell.Selected = true;
                }
                // A failure in one group does not stop the others. A single warning is shown after
                // all groups are done.
                if (!MarkWells(temp))
                {
                    success = false;
                }
            }
            if (!success)
            {
                XtraMessageBox.Show("Some wells were not marked because they were either previously marked or empty.",
                    "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        void chartMain1_OnChartsGenerated(object sender, Dictionary<string, ChartControl> charts)
        {
            exportMgr1.SetCharts(charts);
        }

        #region Startup Window Functions

        /// <summary>
        /// updates the type of Drop Down menu to be either Intensity or something
        /// Intensity Map is not available for nothing.
        /// </summary>
        private void UpdateDropdownIntensity()
        {

            // Only applies while the second display field is turned on through gridData2CE.
            if (gridData2CE.Checked)
            {
                string stringForWhat = gridData1CBx.SelectedItem.ToString();
                // Intensity is offered when the top field's text contains the MFI label for the
                // current m_isBB0 setting, "Response", "Calculated" or the Standards label.
                // Matching is by substring and is case-sensitive.
                if (stringForWhat.Contains(AQSStrings.GetMFI(m_isBB0))
                    || stringForWhat.Contains("Response")
                    || stringForWhat.Contains("Calculated")
                    || stringForWhat.Contains(AQSStrings.Standards))
                {
                    // The Contains check stops the item from being added twice on repeated calls.
                    if (!gridData2CBx.Properties.Items.Contains("Intensity"))
                    {
                        gridData2CBx.Properties.Items.Add("Intensity");
                    }
                }
                else
                {
                    // If Intensity is selected, the selection steps back one item before the item
                    // is removed. At index 0 the selection is left unchanged.
                    if (gridData2CBx.SelectedItem.Equals("Intensity"))
                    {
                        XtraMessageBox.Show("Intensity Map is not available for this data type");
                        if (gridData2CBx.SelectedIndex > 0)
                        {
                            gridData2CBx.SelectedIndex--;
                        }
                    }

                    if (gridData2CBx.Properties.Items.Contains("Intensity"))
                    {
                        gridData2CBx.Properties.Items.Remove("Intensity");
                    }
                }
            }
        }

        private void gridData2CE_CheckedChanged(object sender, EventArgs e)
        {
            // Both the second combo and txtWellBottom follow the checkbox. Both take the split
            // colour from preferences whether they are enabled or not.
            gridData2CBx.Enabled = gridData2CE.Checked;
            txtWellBottom.Enabled = gridData2CE.Checked;
            gridData2CBx.BackColor = m_Prefs.SplitColor;
            txtWellBottom.BackColor = m_Prefs.SplitColor;

            // Gives the bottom field the analyte name as its default the first time it is turned
            // on with nothing selected.
            if (gridData2CE.Checked && gridData2CBx.SelectedIndex == -1)
            {
                gridData2CBx.SelectedItem = AQSStrings.AnalyteName;
            }

            // UpdateDropdownIntensity runs before UpdateGrid, so the grid is drawn with the final
            // bottom-field choice.
            UpdateDropdownIntensity();
            UpdateGrid();
        }

        private void gridData1CBx_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same order for the top field: a new data type may remove Intensity from the bottom
            // combo before the redraw.
            UpdateDropdownIntensity();
            UpdateGrid();
        }

        private void gridData2CBx_SelectedIndexChanged(object sender, EventArgs e)
        {
            // txtWellBottom is disabled while Intensity is selected and enabled for any other
            // choice.
            if (gridData2CBx.EditValue.Equals(
                "Intensity"))
            {
                txtWellBottom.Enabled = false;
            }
            else
            {
                txtWellBottom.Enabled = true;
            }
            UpdateGrid();
        }
        /// <summary>
        /// Redraws first. Then, if a bead is chosen, replaces the grid selection with every well
        /// whose bead id equals that bead's id.
        /// </summary>
        private void beadListBx_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateGrid();
            FenleLinBeadInfo bead = beadListBx.SelectedValue as FenleLinBeadInfo;
            // If no bead is chosen (null or not a FenleLinBeadInfo), the redraw still happens but
            // the selection is left as it was.
            if (bead == null)
            {
                return;
            }
            else
            {
                // Select all the wells containing the chosen bead.
                int curBeadId = bead.BeadId;
                csmLxWellGrid1.WellGrid.ClearSelection();
                for (int i = 0; i < csmLxWellGrid1.Rows; i++)
                {
                    for (int j = 0; j < csmLxWellGrid1.Cols; j++)
                    {
                        CSMLxWellGridCell cell = (CSMLxWellGridCell)csmLxWellGrid1.WellGrid.Rows[i].Cells[j];
                        MLxWellData wd = (MLxWellData)cell.Value;
                        // Empty cells carry no well object and are skipped.
                        Component well = (Component)wd.Object;

                        if (null != well)
                        {
                            int wellBid
                                = Convert.ToInt32(((Leaf)well.GetChildByKey((int)MLxGroup.DATA_ARRAY).GetChildByKey((int)MLxUnknown.BEAD_ID)).Value);
                            if (wellBid == curBeadId)
                            {
                                cell.Selected = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// MarkWells works on the current grid selection and returns false when any selected well
        /// could not be marked. The warning lists the possible reasons without saying which one
        /// applied.
        /// </summary>
        private void bkgBarBtn_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!MarkWells(MLxWellType.wtBackground))
            {
                string msg = "Some wells were not marked due to one/more of following reasons: \r\n";
                msg += "   - wells were previously marked \r\n";
                msg += "   - wells are empty \r\n";
                msg += "   - wells do not belong to the same analyte \r\n";
                XtraMessageBox.Show(msg, "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Unlike the other marking buttons, this one catches an InvalidOperationException from
        /// MarkWells and shows its message in place of the generic reasons. Other exception types
        /// are not caught.
        /// </summary>
        private void stdBarBtn_ItemClick(object sender, ItemClickEventArgs e)
        {
            string msg = "Some wells were not marked due to one/more of following reasons: \r\n";
            msg += "   - wells were previously marked \r\n";
            msg += "   - wells are empty \r\n";
            msg += "   - wells do not belong to the same analyte \r\n";
            bool success = true;
            try
            {
                success = MarkWells(MLxWellType.wtStandard);
            }
            catch (InvalidOperationException ioe)
            {
                success = false;        // if there is a InvalidOperationException, success is false.
                msg = ioe.Message + Environment.NewLine
                    + "Please either select a valid standard curve within the same analyte, or create a new standard curve. ";
            }
            if (!success)
            {
                XtraMessageBox.Show(msg, "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Same pattern as the background button, marking the selection as unknowns.
        /// </summary>
        private void unkBarBtn_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!MarkWells(MLxWellType.wtUnknown))
            {
                string msg = "Some wells were not marked due to one/more of following reasons: \r\n";
                msg += "   - wells were previously marked \r\n";
                msg += "   - wells are empty \r\n";
                msg += "   - wells do not belong to the same analyte \r\n";
                XtraMessageBox.Show(msg, "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Same pattern, marking the selection as controls.
        /// </summary>
        private void ctlBarBtn_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!MarkWells(MLxWellType.wtControl))
            {
                string msg = "Some wells were not marked due to one/more of following reasons: \r\n";
                msg += "   - wells were previously marked \r\n";
                msg += "   - wells are empty \r\n";
                msg += "   - wells do not belong to the same analyte \r\n";
                XtraMessageBox.Show(msg, "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Same pattern, marking the selection as regression wells.
        /// </summary>
        private void regBarBtn_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!MarkWells(MLxWellType.wtRegression))
            {
                string msg = "Some wells were not marked due to one/more of following reasons: \r\n";
                msg += "   - wells were previously marked \r\n";
                msg += "   - wells are empty \r\n";
                msg += "   - wells do not belong to the same analyte \r\n";
                XtraMessageBox.Show(msg, "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Passes false, whereas the template loader passes true to skip the confirmation question.
        /// </summary>
        private void unmarkBarBtn_ItemClick(object sender, ItemClickEventArgs e)
        {
            UnMarkWells(false);
        }

        #endregion

        #region Curves Tab Functions

        private void eqComBx_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo index is used directly as the image index, so imageList2 needs one image
            // per equation entry, in the same order.
            eqPic.Image = imageList2.Images[eqComBx.SelectedIndex];

            // While m_init is true the picture still changes, but no recalculation flag is raised.
            if (!m_init)
            {
                SetCalcFlag(true);
            }
        }

        private void bestFitChkEdit_CheckedChanged(object sender, EventArgs e)
        {
            bool check = bestFitChkEdit.Checked;

            // Checking best fit disables the manual model controls and raises no recalculation
            // flag. weightComBx is enabled only when best fit is off and weighting is on, matching
            // weightChkEdit_CheckedChanged.
            eqComBx.Enabled = !check;
            eqPic.Enabled = !check;
            allBeadChkEdit.Enabled = !check;
            weightChkEdit.Enabled = !check;
            weightComBx.Enabled = !check && weightChkEdit.Checked;
            fixChkEdit.Enabled = !check;
        }

        private void mainTabCtl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            // The wait cursor covers the refresh of the newly shown tab. Each tab refreshes only
            // its own view.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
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

            //create column controles for advancd banded grid
                if (mainTabCtl.SelectedTabPage == dataTabPage)
                {
                        ShowColumnSelector();
                }
                else
                {
                    // m_show is saved and restored around DestroyCustomization, so closing the
                    // selector on a tab change keeps the user's choice.
                    // advBandedGridView1_HideCustomizationForm sets m_show to false when it runs,
                    // and the restore brings the value back for the next visit to the data tab.
                    bool b = m_show;
                    gridView2.DestroyCustomization();
                    m_show = b;
                }
            
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// shows the advanced banded grid column selector
        /// </summary>
        private void ShowColumnSelector()
        {
            ShowColumnSelector(true);
        }

        /// <summary>
        /// display the  advanced banded grid column selector
        /// </summary>
        /// <param name="showForm">show grid</param>
        private void ShowColumnSelector(bool showForm)
        {
            // m_show decides the state. With showForm false only the button caption changes, which
            // is how the hide handler calls it.
            if (m_show)
            {
                bnCustCol.Caption = "Hide Columns Selector";
                if (showForm)
                    gridView2.ColumnsCustomization();
            }
            else
            {
                bnCustCol.Caption = "Show Columns Selector";
                if (showForm)
                    gridView2.DestroyCustomization();
            }
        }

        private void advBandedGridView1_HideCustomizationForm(object sender, EventArgs e)
        {
            // Records that the selector is closed and updates only the caption, without calling
            // DestroyCustomization again.
            m_show = false;
            ShowColumnSelector(false);
        }

        private void advBandedGridView1_ShowCustomizationForm(object sender, EventArgs e)
        {
        }

        private void autofillBarBtn_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Autofill needs a non-empty key-85 child under the plate's standard array or its
            // control array. Otherwise only a warning is shown.
            Component grpStandard = ((Component)m_plate).GetChildByKey((int)MLxPlate.STANDARD_ARRAY);
            Component grpControl = ((Component)m_plate).GetChildByKey((int)MLxPlate.CONTROL_ARRAY);
            Component beadStandard = null;
            Component beadControl = null;

            beadStandard = grpStandard.GetChildByKey(85);
            beadControl = grpControl.GetChildByKey(85);
            if ((null != beadStandard && beadStandard.GetSize() > 0)
                || (null != beadControl && beadControl.GetSize() > 0)
            )
            {
                AutoFill(true);
                UpdateGrid();
            }
            else
            {
                XtraMessageBox.Show("There are no Standard or Control groups available.", "Warning!");
            }
        }

        private void linkBarBtn_ItemClick(object sender, ItemClickEventArgs e)
        {
            List<Component> stds = new List<Component>();
            // Collects the well objects of all selected cells, skipping empty ones. LinkStdGroups
            // receives them in the order SelectedCells enumerates them.
            foreach (DataGridViewCell cell in csmLxWellGrid1.WellGrid.SelectedCells)
            {
                MLxWellData wd = cell.Value as MLxWellData;
                Component std = wd.Object as Component;
                if (std != null)
                {
                    stds.Add(std);
                }
            }

            try
            {
                // If LinkStdGroups throws, its message is shown and none of the redraw, flag or
                // dirty steps run.
                m_grpCalc.LinkStdGroups(stds);
                UpdateGrid();
                SetCalcFlag(true);
                m_dirty = true;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void iDilution_ItemClick(object sender, ItemClickEventArgs e)
        {
            CSMLxPlateDilution df = new CSMLxPlateDilution();
            if (df.ShowDialog() == DialogResult.OK)
            {
                // Applies the dialog's dilution factor to every selected non-empty well except
                // standards, whose dilution is left as it is.
                foreach (DataGridViewCell cell in csmLxWellGrid1.WellGrid.SelectedCells)
                {
                    MLxWellData wd = cell.Value as MLxWellData;
                    Component well = wd.Object as Component;
                    if (null != well)
                    {
                        int tpType = Convert.ToInt32(((Leaf)well.GetChildByKey((int)MLxWell.TYPE)).Value);
                        if (tpType != (int)MLxWellType.wtStandard)
                        {
                            ((Leaf)well.GetChildByKey((int)MLxWell.DILUTION)).Value = df.DilutionFactor;
                        }
                    }
                }
                UpdateGrid();
                SetCalcFlag(true);
                m_dirty = true;
            }
            // Close runs whether the dialog was accepted or cancelled.
            df.Close();
        }

        private void weightChkEdit_CheckedChanged(object sender, EventArgs e)
        {
            // weightComBx is enabled only while weighting is checked.
            weightComBx.Enabled = weightChkEdit.Checked;

            if (!m_init)
            {
                SetCalcFlag(true);
            }
        }

        private void weightComBx_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_init)
            {
                SetCalcFlag(true);
            }
        }

        private void fixChkEdit_CheckedChanged(object sender, EventArgs e)
        {
            // Raises the recalculation flag even while m_init is true, unlike the equation and
            // weighting handlers.
            SetCalcFlag(true);
        }

        /// <summary>
        /// Redraws the curves for the standard groups in m_selStdNodes without raising the
        /// recalculation flag.
        /// </summary>
        private void xLogChkEdit_CheckedChanged(object sender, EventArgs e)
        {
            // this invokes the BuildCurves function
            // need to intialize (remove) the xlog and ylog each time
            // the svcCtl object is recreated
            BuildCurves(m_selStdNodes);
        }

        /// <summary>
        /// Same redraw as the x-axis log option.
        /// </summary>
        private void yLogChkEdit_CheckedChanged(object sender, EventArgs e)
        {
            // this invokes the BuildCurves function
            // need to intialize (remove) the xlog and ylog each time
            // the svcCtl object is recreated
            BuildCurves(m_selStdNodes);
        }

        /// <summary>
        /// Redraws the curves for the current selection, again without a recalculation flag.
        /// </summary>
        private void unkChkEdit_CheckedChanged(object sender, EventArgs e)
        {
            BuildCurves(m_selStdNodes);
        }

        private void repositoryItemCheckEdit3_CheckedChanged(object sender, EventArgs e)
        {
            CheckEdit edit = sender as CheckEdit;
            // PostEditor commits the in-place check editor's value to the row before it is read,
            // so the focused record reflects the click.
            gridView1.PostEditor();
            // The focused row's record holds the series element whose StdOutlier is set from the
            // checkbox. Changing it marks the results as needing recalculation.
            AQGridRecord record = gridView1.GetRow(gridView1.FocusedRowHandle) as AQGridRecord;
            FenleLinSeriesElement se = record.SeriesElement as FenleLinSeriesElement;
            se.StdOutlier = edit.Checked;
            SetCalcFlag(true);
        }

        /// <summary>
        /// Rebuilds m_selStdNodes from the tree selection. Selecting a top-level analyte node also
        /// selects and records every child group. A selected group node is recorded directly.
        /// </summary>
        private void treeList1_SelectionChanged(object sender, EventArgs e)
        {
            // The handler unsubscribes itself because selecting child nodes below raises
            // SelectionChanged again. The finally block subscribes it again even if something
            // throws.
            treeList1.SelectionChanged -= new EventHandler(treeList1_SelectionChanged);
            m_selStdNodes.Clear();

            // The selection is copied first, because selecting children changes
            // treeList1.Selection during the loop.
            List<TreeListNode> tpNodes = new List<TreeListNode>();
            foreach (TreeListNode grp in treeList1.Selection)
            {
                tpNodes.Add(grp);
            }

            try
            {
                foreach (TreeListNode grp in tpNodes)
                {
                    if (grp.Level == 0)   //analyte/bead
                    {
                        if (grp.HasChildren)
                        {
                            for (int i = 0; i < grp.Nodes.Count; i++)
                            {
                                grp.Nodes[i].Selected = true;

                                Component o = grp.Nodes[i].Tag as Component;
                                FenleLinBeadInfo bid = grp.Nodes[i].ParentNode.Tag as FenleLinBeadInfo;
                                // Each key is a standard group component mapped to its parent
                                // node's bead info. ContainsKey stops a group chosen both directly
                                // and through its analyte from being added twice, which would make
                                // Add throw.
                                if (!m_selStdNodes.ContainsKey(o))
                                    m_selStdNodes.Add(o, bid);
                            }
                        }
                    }

                    if (grp.Level == 1)  
                    {
                        Component o = grp.Tag as Component;
                        FenleLinBeadInfo bid = grp.ParentNode.Tag as FenleLinBeadInfo;

                        if (!m_selStdNodes.ContainsKey(o))
                            m_selStdNodes.Add(o, bid);
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // Errors are only written to the console. The curve tab still updates with
                // whatever was recorded before the failure.
                Console.WriteLine(ex.Message);
            }
            finally
            {
                UpdateCurveTab();
                treeList1.SelectionChanged += new EventHandler(treeList1_SelectionChanged);
            }
        }
        #endregion

        #region Load and calculate data
        /// <summary>
        /// Loads a plate template. All wells are selected and unmarked without confirmation, the
        /// XML template rebuilds the groups on m_plate, and then the GUI, the standard tree and the
        /// plate buttons are refreshed.
        /// </summary>
        private void templateBarBtn_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Templates are looked up under the common path plus the factory's data path, using
            // the .mxtq extension.
            string path = CMGlobals.g_CommonPath + new AQSFactory().GetDataPath();

            CSMLxTemplateMgrPlate loader = new CSMLxTemplateMgrPlate(path, ".mxtq", m_plate);
            CSMLxPlateTemplate f = new CSMLxPlateTemplate(loader, m_plate);

            if (f.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    csmLxWellGrid1.WellGrid.SelectAll();
                    UnMarkWells(true);  // do not ask if we want to clear marked wells.
                    XmlDocument tmpDoc = loader.Load(loader.LoadFileName) as XmlDocument;
                    AQSBuilder builder = new AQSBuilder();
                    AQTmpltLoader ld = new AQTmpltLoader(tmpDoc, builder, 5, m_plate);
                    // A false result from BuildObject means the template and the plate do not
                    // match. The groups are still applied to the GUI before the warning is shown.
                    bool match = ld.BuildObject();
                    
                    ApplyGrpToGUI();
                    UpdateStdTreeList();
                    UpdatePlateButtons();

                    if (!match)
                    {
                        string msg = "The selected template and the destination plate do not match.\n";
                        msg += "Please reset your Standard groups. ";
                        XtraMessageBox.Show(msg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    // With auto-calculate on, StartCalculate(true) runs over every standard group
                    // in the tree, and the curve tab is shown afterwards.
                    if (m_Prefs.AutoCalc)
                    {
                        StartCalculate(true);
                        //after auto-calucation, the curve tab shows
                        mainTabCtl.SelectedTabPage = curveTabPage;
                    }
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // Dispose runs whether the dialog was accepted, cancelled, or loading failed.
            f.Dispose();
            f = null;
        }


        private void calBtn_Click(object sender, EventArgs e)
        {
            // In best-fit mode the best-fit toolbar handler runs instead, with this form as sender
            // and no event args.
            if (bestFitChkEdit.Checked)
            {
                bestFitBarBtn_ItemClick(this, null);
            }
            else
            {
                StartCalculate(false);
            }
        }

        /// <summary>
        /// The Part11 audit log entry must succeed first. If Log returns false, nothing is
        /// calculated and no message is shown.
        /// </summary>
        private void StartCalculate(bool template)
        {
            //add audit trail
            bool valid = Part11.LogCommand.Log(Part11.FenleLinCmd.cmCalculate, m_plate);
            if (!valid) return;

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            string error = string.Empty;
            bool success = false;
            try
            {
                // An exception from Calculate is shown as an error but does not stop the steps
                // below.
                success = Calculate(template);
            }
            catch (Exception ex)
            {
                success = false;
                error = ex.Message;
                XtraMessageBox.Show(error, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // CalcAfterFitting, the curve tab refresh, clearing the calculation flag and setting
            // m_dirty all run after both success and failure. After an exception the user sees the
            // error box and then the "Some of the calculations failed" notice.
            CalcAfterFitting();

            UpdateCurveTab();
            SetCalcFlag(false);
            m_dirty = true;

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            if (success)
            {
                error = "All calculations were completed successfully. ";
            }
            else
            {
                error = "Some of the calculations failed. ";
            }
            XtraMessageBox.Show(error, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Returns true only when both curve fitting and concentration calculation succeed. For
        /// example, Fit returning true with concCalc.Calculate returning false yields false.
        /// </summary>
        private bool Calculate(bool template)
        {
            List<Component> stdsBids = null;

            // For a template run, or when allBeadChkEdit is checked, every level-1 node under each
            // top-level tree node is used. Otherwise the keys of m_selStdNodes are used.
            if (allBeadChkEdit.Checked || template)
            {
                stdsBids = new List<Component>();
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode grp in treeList1.Nodes)
                {
                    foreach (DevExpress.XtraTreeList.Nodes.TreeListNode bid in grp.Nodes)
                    {
                        if (bid.Level == 1)
                        {
                            stdsBids.Add(bid.Tag as Component);
                        }
                    }

                }
            }
            else
            {
                stdsBids = new List<Component>(m_selStdNodes.Keys);

            }

            // Template runs skip SetEquation. Otherwise a false result aborts with an exception
            // before any fitting, and StartCalculate catches it.
            if (!template && !SetEquation(stdsBids))
            {
                string tmp = "The calculation failed.\n There were errors in assigning the model equation. ";
                throw new Exception(tmp);
            }

            FenleLinRegCalType calType = FenleLinRegCalType.rctStandard;
            // The same parameter list and background-subtraction setting go to both Fit and
            // FenleLinConCalc.
            List<double> regPara = BuildRegresParameters();
            bool bAftLinearFit = subBkgBarBtn.Down;
            bool success = false;
            try
            {
                success = Fit(stdsBids, calType, regPara, bAftLinearFit);
            }
            catch (Exception e)
            {
                throw e;
            }

            FenleLinConCalc concCalc = new FenleLinConCalc(calType, regPara, m_plate, bAftLinearFit);
            // success keeps the Fit result unless the concentration step returns false, which
            // forces it to false. Concentrations are still calculated for m_plate when fitting
            // failed.
            success = concCalc.Calculate() == false ? false : success;
            concCalc = null;

            return success;
        }

        private void CalcAfterFitting()
        {
            // The threshold calculation runs only when a threshold controller exists and its extra
            // option is selected. Group results are recomputed afterwards in either case.
            if (m_thresholdController != null && m_thresholdController.ThresholdData.ExtraSelected)
            {
                m_thresholdController.Calculate();
            }

            m_grpCalc.CalculateGroup(subBkgBarBtn.Down);
        }

        #region Temp
        /// <summary>
        /// Builds a new list on each call, with ten values whose meaning is given by their
        /// position. Fit and FenleLinConCalc both receive it, so moving or inserting an entry
        /// shifts the meaning of every later index.
        /// </summary>
        public List<double> BuildRegresParameters()
        {
            List<double> regPara = new List<double>();

            regPara.Add(1000);     // maximum iteration number. added defult value into the parameter list
            regPara.Add(0.0001);   // convergence criterion (convergence is achieved when the return value of Excel Solver (Solver_return) is less than this convergence criterion. added defult value into the parameter list
            regPara.Add(100);      // initial value of C parameter for five-parameter models(set to 100).
            regPara.Add(0.01);     // starting value for search increment of C parameter for five-parameter models.
            regPara.Add(120);      // maximum value of the C parameter for five-parameter models (set to 120).
            regPara.Add(1);        // minimum value of the C parameter for five-parameter models (set to 1).
            regPara.Add(1000);     // maximum value of the D parameter for five-parameter models (set to 1000).
            regPara.Add(0.001);    // starting value for search increment of D parameter for five-parameter models.
            regPara.Add(0);        // minimum value of the D parameter for five-parameter models (set to 0).
            regPara.Add(1);        // discrimination factor for five-parameter models

            return regPara;
        }
        #endregion
        #endregion
    }
}
