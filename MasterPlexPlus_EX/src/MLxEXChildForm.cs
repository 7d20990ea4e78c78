/*
 * Windows form logic for a plate experiment. The user selects wells on a grid and marks them as
 * background, control or treatment groups. Marking writes the group type and group id into each
 * well's component tree, attaches the wells to a group under the plate, and stores each cell's
 * group members as an "rXcY" string for display. A successful mark or unmark re-runs the group
 * calculations, redraws the grid and sets the project dirty; control changes also re-point
 * treatment groups whose control link no longer resolves. A bead list shows the plate's analytes,
 * supports renaming and housekeeping toggles from a popup menu, and its selection drives the grid
 * or the dashboard charts, while tab changes load and format the data table, and printing or Excel
 * export runs only after LogCommand.Log allows it.
 */
#region Using directives

using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using DevExpress.XtraBars;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using System.Collections.Generic;

using MasterPlexPlus_UIControls;

using DevExpress.Data;
using DevExpress.XtraCharts;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraTab;

using FactoryProduct;
using FactoryProduct.FenleLinData;

using Part11;
using MasterPlexPlus_EX.Dashboard;
using MasterPlexPlus_EX.EXApp;
using MasterPlexPlus_EX.EXData;
using MasterPlexPlus_EX.EXPreferences;
#endregion

namespace MasterPlexPlus_EX
{
    public partial class MLxEXChildForm : DevExpress.XtraEditors.XtraForm
    {
        #region Private Constants
        //key of the list of groups held by a group type
        private const int GroupListKey = 85;

        //key of the id of the controlling group
        private const int ControlGroupIdKey = 91;
        #endregion

        #region Private Methods
        /// <summary>
        /// Reapplies display settings to the data tab grid after its data source is set or
        /// refreshed. Numeric columns that already carry a format string take the preferred format
        /// from m_Prefs. Only the named fields (group name, averages, deviations and CV columns)
        /// may merge equal adjacent cells, so their values show once per run of equal rows while
        /// every other column stays unmerged.
        /// </summary>
        private void UpdateDataTable()
        {
            foreach (GridColumn col in gridView1.Columns)
            {

                if (col.DisplayFormat.FormatType == DevExpress.Utils.FormatType.Numeric)
                {
                    // Only numeric columns with a non-empty format string are changed, so a
                    // numeric column left with an empty format keeps it.
                    if (col.DisplayFormat.FormatString.Length > 0)
                        col.DisplayFormat.FormatString = m_Prefs.FormatStr;
                }

                // Every column is set explicitly to True or False, so any merge setting from the
                // designer or an earlier pass is overwritten on each call.
                if (col.FieldName.Equals("GroupName") || col.FieldName.Equals("ConAvg")
                       || col.FieldName.Equals("MfiAvg") || col.FieldName.Equals("ConCv")
                       || col.FieldName.Equals("ConStdev") || col.FieldName.Equals("MfiCv")
                       || col.FieldName.Equals("CV") || col.FieldName.Equals("MfiStdDev")
                       || col.FieldName.Equals("Normalized")
                       || col.FieldName.Equals("NormalAverage")
                       || col.FieldName.Equals("NormalStdDev")
                       || col.FieldName.Equals("FoldChangeAverage")
                       || col.FieldName.Equals("FoldChangeStdDev")
                       )
                {
                    col.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.True;
                }
                else
                {
                    col.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;

                }

            }
            gridView1.ExpandAllGroups();
        }

        /// <summary>
        /// Fills the two well value boxes from a well's displayed values. The first value goes to
        /// the top box and its tooltip, and the second to the bottom box and its tooltip. Both
        /// boxes are cleared first, so a well with fewer values shows blanks, but the tooltips are
        /// only written when a value exists and otherwise keep their earlier text.
        /// </summary>
        private void UpdateTxtBoxes(MLxWellData wd)
        {
            // The second box and its selector take the split color from preferences on every call,
            // so a changed preference shows on the next well displayed.
            gridData2CBx.BackColor = m_Prefs.SplitColor;
            WellDataEdit_2.BackColor = m_Prefs.SplitColor;

            WellDataEdit_1.Text = string.Empty;
            WellDataEdit_2.Text = string.Empty;

            List<MLxSimpleData> displayedvalues
                = wd.DisplayedValues;

            if (displayedvalues.Count > 0)
            {

                WellDataEdit_1.Text = displayedvalues[0].StrValue;
                topToolTip.Text = displayedvalues[0].StrValue;
            }
            // The second value is not shown while the second selector's text contains "Intensity",
            // even when the well has one.
            if (displayedvalues.Count > 1 && !gridData2CBx.Text.Contains("Intensity"))
            {
                WellDataEdit_2.Text = displayedvalues[1].StrValue;
                botToolTip.Text = displayedvalues[1].StrValue;
            }

        }
        /// <summary>
        /// Marks the selected wells as one new group of the given type and returns whether anything
        /// was marked. All checks run before any change. With no selection, or when any selected
        /// well's group-type leaf does not parse to 0, it returns false and leaves the plate and
        /// grid untouched.
        /// </summary>
        private bool MarkWells(EXWellType wtype)
        {
            if (csmLxWellGrid1.WellGrid.SelectedCells.Count == 0)
                return false;

            ArrayList welllist = new ArrayList();
            List<DataGridViewCell> gridcellList =
            new List<DataGridViewCell>();

            // Cells whose value object is not a Component are skipped, so a selection made only of
            // such cells ends in the empty-list return below.
            foreach (DataGridViewCell cell in
                csmLxWellGrid1.WellGrid.SelectedCells)
            {
                MLxWellData wellDt = cell.Value as MLxWellData;
                Component well = wellDt.Object as Component;

                if (well != null)
                {
                    int gpId = int.Parse(((Leaf)well.GetChildByKey(
                        wellfield.grptype)).Value.ToString());

                    // A single already-typed well rejects the whole selection rather than marking
                    // only the rest, so no selected well is moved from one group to another.
                    if (gpId != 0)
                    {
                        return false;
                    }

                    else
                    {
                        welllist.Add(well);
                        gridcellList.Add(cell);
                    }
                }
            }

            if (welllist.Count == 0)
            {
                return false;
            }

            // CreateAGroup must run before MarkWellsGUI. It attaches the wells to the group's well
            // list, and the background branch of MarkWellsGUI paints cells by walking that list,
            // so new background wells are only painted once they are in it.
            FactoryProduct.Component component =
                CreateAGroup(welllist, wtype);

            welllist.Clear();
            welllist = null;
            // Passing the collected cells makes MarkWellsGUI skip its own rebuild from the
            // selection, so only the accepted cells are painted.
            MarkWellsGUI(wtype, gridcellList);
            // Group statistics are recomputed according to the pressed state of the barBut_UseBKG
            // button.
            mExApp.DoGroupCalculations(barBut_UseBKG.Down);
            UpdateGrid();
            csmLxWellGrid1.MarkAutoGroup();

            EXDB_View1.UpdateINFSpecificUI();

            //force a recalc
            mExApp.SetCalcFlag(true);
            mExApp.IsDirty = true;

            return true;
        }
        /// <summary>
        /// Paints the grid cells of a newly marked group and stores the group's member list in each
        /// cell. With a null list, the cells are taken from the current selection, keeping only
        /// those backed by a Component. Member strings are space-separated "r{row}c{col}" tokens
        /// built from zero-based grid indexes; for example, cells at row 0 column 2 and row 1
        /// column 3 give "r0c2 r1c3".
        /// </summary>
        private void MarkWellsGUI(EXWellType wtype, List<DataGridViewCell> gridcellList)
        {
            // Black is kept for any type outside the three handled cases.
            Color selectColor = Color.FromArgb(0, 0, 0);

            switch (wtype)
            {
                case EXWellType.wtTreatment:
                    selectColor = Color.FromArgb(67, 233, 137);
                    break;
                case EXWellType.wtBackground:
                    selectColor = Color.FromArgb(216, 81, 35);
                    break;
                case EXWellType.wtControl:
                    selectColor = Color.FromArgb(251, 221, 49);
                    break;
                default:
                    break;
            }

            if (gridcellList == null)
            {
                gridcellList =
                new List<DataGridViewCell>();

                foreach (DataGridViewCell cell in
                    csmLxWellGrid1.WellGrid.SelectedCells)
                {
                    MLxWellData wellDt = cell.Value as MLxWellData;
                    Component well = wellDt.Object as Component;

                    if (well != null)
                    {
                        gridcellList.Add(cell);
                    }
                }
            }

            string cellsInGrp = "";

            //build the cell grp list
            foreach (DataGridViewCell cell in
                        gridcellList)
            {
                MLxWellData wellDt = cell.Value as MLxWellData;
                Component well = wellDt.Object as Component;

                if (well != null)
                {
                    cellsInGrp +=
                        "r" + cell.RowIndex.ToString() +
                        "c" + cell.ColumnIndex.ToString() + " ";
                }
            }

            // Trim removes the trailing space left by the token loop.
            cellsInGrp = cellsInGrp.Trim(new char[] { ' ' });
            //end build the cell grp list

            //for background set the same cells in grp
            //in all wells where background group is attached
            if (wtype == EXWellType.wtBackground)
            {
                // Background wells share one group, the first in the background group list, so
                // that whole list is repainted and every member cell gets the same member string.
                Component bakGrp =
                    m_plate.GetChildByKey(plateatt.background).
                    GetChildByKey(GroupListKey);
                Component bkgrpList = bakGrp.GetChild(0).
                                            GetChildByKey(grouping.welllist);

                int numBkWells = bkgrpList.GetSize();

                for (int i = 0; i < numBkWells; i++)
                {
                    int bkWellid = System.Convert.ToInt32(
                                    ((Leaf)bkgrpList.GetChild(i)).Value);

                    // The well's stored row and column are one-based, and subtracting 1 turns them
                    // into grid indexes. Each well is looked up by id twice, once for the row and
                    // once for the column.
                    int rowindex = System.Convert.ToInt32(((Leaf)(mExApp[
                            typeof(ExPlateAppCom)]
                            as ExPlateAppCom).getWellsByWellID(new[]{bkWellid})
                            [0].GetChildByKey(wellfield.row)).Value) - 1;

                    int colindex = System.Convert.ToInt32(((Leaf)(mExApp[
                        typeof(ExPlateAppCom)]
                        as ExPlateAppCom).getWellsByWellID(new[]{bkWellid})
                        [0].GetChildByKey(wellfield.col)).Value) - 1;

                    CSMLxWellGridCell cell =
                    csmLxWellGrid1.WellGrid.Rows[rowindex].Cells[colindex]
                    as CSMLxWellGridCell;

                    // Only the first listed background cell contributes its existing member
                    // string, which is placed in front of the new tokens. For example, if that
                    // cell held "r0c0 r0c1" and the new cell is "r2c0", every background cell ends
                    // with "r0c0 r0c1 r2c0".
                    if (i == 0)
                    {
                        cellsInGrp = cell.CellsInGrp + " " + cellsInGrp;
                    }

                    cell.CellsInGrp = cellsInGrp;
                    cell.Style.BackColor = selectColor;
                }

            }
            else
            {
                // For control and treatment, each marking has its own group, so only the new cells
                // get the member string and the numeric group type; the background branch above
                // does not set GroupType.
                foreach (DataGridViewCell cell in
                   gridcellList)
                {
                    CSMLxWellGridCell mycell =
                      cell as CSMLxWellGridCell;
                    mycell.CellsInGrp = cellsInGrp;
                    mycell.GroupType = (int)wtype;
                    cell.Style.BackColor = selectColor;
                }
            }

            // The final pass paints the new cells again and writes the well type into each well's
            // group-type leaf, the same leaf that MarkWells checks against 0.
            foreach (DataGridViewCell cell in
                gridcellList)
            {
                MLxWellData wellDt = cell.Value as MLxWellData;
                Component well = wellDt.Object as Component;

                if (well != null)
                {
                    cell.Style.BackColor = selectColor;
                    Leaf gpType = (Leaf)well.GetChildByKey(
                        wellfield.grptype);
                    gpType.Value = wtype;
                }
            }
        }

        /// <summary>
        /// Adds the wells to a group under the plate attribute matching the type and returns that
        /// group; any other type throws. Background wells join the first existing background group,
        /// which is given id 0 without reading it, and a new group is built only when none exists.
        /// Control and treatment calls always build a new group and read its id from the grpid
        /// leaf.
        /// </summary>
        private Component CreateAGroup(ArrayList welllist, EXWellType wtype)
        {
            int grptype = -1;

            switch (wtype)
            {
                case EXWellType.wtBackground:
                    {
                        grptype = plateatt.background;
                        break;
                    }
                case EXWellType.wtControl:
                    {
                        grptype = plateatt.control;
                        break;
                    }
                case EXWellType.wtTreatment:
                    {
                        grptype = plateatt.treatment;
                        break;
                    }
                default:
                    {
                        throw new Exception("Unhandled FenleLinWellType!");
                    }
            }

            //Let's create a new group
            EXPlateBuilder platebuilder = new EXPlateBuilder();

            //first buiild the grouping
            Component gptype = m_plate.GetChildByKey(grptype);
            Component gp = gptype.GetChildByKey(GroupListKey);

            Component grp = null;
            int groupId = -1;

            if (grptype == plateatt.background && gp.GetSize() > 0)
            {
                grp = gp.GetChild(0);
                groupId = 0;
            }
            else
            {
                grp = platebuilder.BuildAGroup(
                    m_plate as FenleLinPlate,
                    grptype);
                groupId = int.Parse(((Leaf)grp.GetChildByKey(grouping.grpid)).Value.ToString());
            }
            //end building the grouping


            Component plate_welllist = grp.GetChildByKey(
                                       grouping.welllist);

            // Each well gets its type and group id written, and its well id attached to the
            // group's well list, before the background delta or link check below runs.
            foreach (Component well in welllist)
            {
                ((Leaf)well.GetChildByKey(wellfield.grptype)).Value = wtype;
                ((Leaf)well.GetChildByKey(grouping.grpid)).Value = groupId;

                Component wellid = well.GetChildByKey(
                                   wellfield.wellid);

                platebuilder.AttachComponent(
                    plate_welllist,
                    wellid);
            }

            //if background create the delta bk and
            // group calculation
            if (grptype == plateatt.background && grp != null)
            {
                // The background delta is recalculated as soon as background membership changes,
                // before MarkWells repaints or runs the group calculations.
                mExApp.CalculateBackgroundDelta(m_Prefs);
            }

            //if control check any group linked to it
            if (grptype == plateatt.control && grp != null)
            {
                // Once this control group exists, treatment groups whose link is -1 or names no
                // existing control group are re-pointed.
                CheckGrpLinked();
            }

            platebuilder = null;
            return grp;
        }

        /// <summary>
        /// Walks every treatment group and reads the control group id stored under its
        /// groupiscontrolby child. A link counts as valid only when it is not -1 and equals the
        /// grpid of some group in the control group list. Otherwise the treatment group gets a new
        /// id, read from the first control group's groupiscontrolby child under the grouping.grpid
        /// key, or -1 if that first group comes back null. An unlinked treatment group (-1) is
        /// therefore relinked whenever this runs and a first control group exists.
        /// </summary>
        private void CheckGrpLinked()
        {
            int grptp = plateatt.treatment;
            Component gptype = m_plate.GetChildByKey(grptp);
            Component gp = gptype.GetChildByKey(GroupListKey);

            Component grp = null;
            int groupLinkedTo = -1;
            bool isLinkOk = false;

            for (int i = 0; i < gp.GetSize(); i++)
            {
                // The flag is reset for each treatment group so one group's result does not carry
                // over to the next.
                isLinkOk = false;

                grp = gp.GetChild(i);

                if (grp != null)
                {
                    groupLinkedTo = int.Parse(((Leaf)grp.GetChildByKey
                        (Grouping.groupiscontrolby).GetChildByKey(
                            ControlGroupIdKey)).Value.ToString());

                    if (groupLinkedTo != -1)
                    {
                        Component grpctl = ((FenleLinPlate)m_plate).GroupTypeArray.GetChildByKey(
                            (int)(plateatt.control)).GetChildByKey(
                            GroupListKey);

                        if (grpctl != null)
                        {
                            Component grp2 = null;

                            int grpid = -1;

                            for (int j = 0; j < grpctl.GetSize(); j++)
                            {
                                grp2 = grpctl.GetChild(j);
                                grpid = Convert.ToInt32(((Leaf)
                                    grp2.GetChildByKey(grouping.grpid)).Value);


                                // The first matching control group ends the inner search.
                                if (grpid == groupLinkedTo)
                                {
                                    isLinkOk = true;
                                    break;
                                }
                            }
                        }
                    }

                    else
                        isLinkOk = false;
                }

                if (isLinkOk == false)
                {
                    int firstGrpId = -1;
                    Component firstGrp = ((FenleLinPlate)m_plate).
                        GroupTypeArray.GetChildByKey((int)plateatt.control).
                        GetChildByKey(GroupListKey).GetChild(0);

                    if (firstGrp != null)
                    {
                        firstGrpId = Convert.ToInt32(((Leaf)firstGrp.GetChildByKey(
                            Grouping.groupiscontrolby).GetChildByKey(
                            grouping.grpid)).Value);
                    }

                    ((Leaf)grp.GetChildByKey(Grouping.groupiscontrolby).
                        GetChildByKey(ControlGroupIdKey)).Value = firstGrpId;
                }
            }
        }

        /// <summary>
        /// Removes the selected wells from their groups. The application layer updates the group
        /// data and restores the wells' values. Each selected cell is then dropped from its group
        /// members' strings, uncolored and given group type -1. After that, treatment links, the
        /// background delta and the group calculations are recomputed, the selection is cleared and
        /// the project is set dirty; the return value is whatever mExApp.UnMarkWells reported.
        /// </summary>
        private bool UnMarkWells()
        {
            Component[] wells = new Component[
                csmLxWellGrid1.WellGrid.SelectedCells.Count];

            for (int i = 0; i < wells.Length; i++)
            {
                wells[i] = (Component)((MLxWellData)
                    (csmLxWellGrid1.WellGrid.SelectedCells[i].Value)).Object;
            }

            //take care of cell grp display for back and control
            bool retVal = mExApp.UnMarkWells(wells);

            //take care of resetting the well values to their original
            mExApp.ResetWellValues(wells);

            foreach (DataGridViewCell cell in
               csmLxWellGrid1.WellGrid.SelectedCells)
            {
                CSMLxWellGridCell wellGridCell =
                    cell as CSMLxWellGridCell;

                // This cell's own token, in the same "r{row}c{col}" form that MarkWellsGUI writes,
                // is what gets removed from the member strings.
                string selectedCell = "r" +
                    wellGridCell.RowIndex.ToString() +
                    "c" + wellGridCell.ColumnIndex.ToString();

                string[] cellsInGrp = null;

                //Take care of the cells in grp of wells
                //in case of backgronud and control
                if (wellGridCell.CellsInGrp != null)
                {
                    string cellsGrpedWith = wellGridCell.CellsInGrp;
                    cellsInGrp = cellsGrpedWith.Split(new char[] { ' ' },
                                                      StringSplitOptions.RemoveEmptyEntries);

                    //remove this well from any well cellsInGrp
                    StringBuilder sb = new StringBuilder();

                    // The reduced string is written to every cell named in the old one, including
                    // this cell, which is then set to null. For example, unmarking r0c1 from "r0c0
                    // r0c1 r2c0" leaves "r0c0 r2c0" on r0c0 and r2c0. With several cells selected,
                    // each later pass starts from the already reduced string, so unmarking both
                    // r0c0 and r0c1 leaves only "r2c0".
                    foreach (string grpedCell in cellsInGrp)
                    {
                        //Added this to prevent a crash in special cases
                        if ((grpedCell.Length > 0)
                            && (!grpedCell.Equals(selectedCell)))
                        {
                            sb.Append(grpedCell);
                            sb.Append(" ");


                        }
                    }

                    string newstr = sb.ToString().Trim();

                    foreach (String cell3 in cellsInGrp)
                    {
                        if (cell3.Length > 1)
                        {
                            // Tokens are split at the first 'c', so "r12c3" gives "r12" and "c3",
                            // and Substring(1) drops the letter to give row 12, column 3. Tokens
                            // of one character are skipped.
                            string crow = cell3.Substring(0,
                                cell3.IndexOf("c"));

                            string ccol = cell3.Substring(
                                cell3.IndexOf("c"));

                            int rowindex = Convert.ToInt32(crow.Substring(1));
                            int cellindex = Convert.ToInt32(ccol.Substring(1));

                            CSMLxWellGridCell wellgc =
                                (CSMLxWellGridCell)csmLxWellGrid1.WellGrid.Rows[rowindex].Cells[cellindex];

                            wellgc.CellsInGrp = newstr;
                        }
                    }
                    wellGridCell.CellsInGrp = null;
                }

                // CellsInGrp was set to null just above when it existed, so the cell's group type
                // is reset as well.
                if (wellGridCell.CellsInGrp == null ||
                    (!wellGridCell.CellsInGrp.Contains(selectedCell)))
                {
                    wellGridCell.CellsInGrp = null;
                    wellGridCell.GroupType = -1;
                }

                // The cell goes back to the grid's default background color.
                wellGridCell.Style.BackColor =
                    csmLxWellGrid1.WellGrid.DefaultCellStyle.BackColor;
            }

            //check if a control group was unmarked
            //if so check if any treatment was linked to it
            //existing link
            CheckGrpLinked();

            //take care of delta bk calc
            mExApp.CalculateBackgroundDelta(m_Prefs);

            // Group calculations run after the background delta, the same order as the mark path,
            // where CreateAGroup computes the delta before DoGroupCalculations.
            mExApp.DoGroupCalculations(barBut_UseBKG.Down);
            UpdateGrid();

            // Clearing the selection means the next mark or unmark starts from an empty selection.
            csmLxWellGrid1.WellGrid.ClearSelection();
            csmLxWellGrid1.WellGrid.Invalidate();

            //dirty the project
            mExApp.IsDirty = true;
            return retVal;
        }

        /// <summary>
        /// Rebuilds the bead list from the plate's bead info list, giving every item image 11. A
        /// name already seen gets "-d" appended, and the new name is written back into the bead
        /// info object held by the plate. The check runs once per bead, so three beads named A
        /// become A, A-d, A-d. One warning box is shown if any rename happened.
        /// </summary>
        private void UpdateInspectorBar()
        {
            beadListBx.Items.Clear();
            bool duplicate = false;
            List<string> allAnalyteNames = new List<string>();

            Component beadlist = m_plate.GetChildByKey(
                treatment.beadInfoList);

            for (int i = 0; i < beadlist.GetSize(); i++)
            {
                FenleLinBeadInfo info = beadlist.GetChild(i) as
                                       FenleLinBeadInfo;
                string beadName = info.BeadName;
                int beadId = info.BeadId;

                if (allAnalyteNames.Contains(beadName))
                {
                    beadName += "-d";
                    info.BeadName = beadName;
                    duplicate = true;
                }
                allAnalyteNames.Add(beadName);
                // Image 11 is set on every item here, so housekeeping icons have to be restored
                // afterwards with UpdateBeadListImages.
                beadListBx.Items.Add(info, 11);
            }

            if (duplicate == true)
            {
                string message =
@"Some analytes are renamed because duplicated names are found. ";

                XtraMessageBox.Show(message,
                        "Warning",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #endregion


        #region UI Related Methods and handlers
        private void gridData1CBx_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateGrid();
        }

        private void gridData2CBx_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateGrid();
        }

        private void gridData2CE_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking disables the second data selector, and the grid is redrawn either way.
            gridData2CBx.Enabled = gridData2CE.Checked;
            UpdateGrid();
        }

        private void toolStripButton4_Click(object sender, EventArgs e)
        {
            UnMarkWells();
        }

        private void bkgBtn_Click(object sender, EventArgs e)
        {
            // Background marking is followed by one more UpdateGrid, also when MarkWells returned
            // false, while the treatment and control buttons rely on the redraw inside MarkWells.
            MarkWells(EXWellType.wtBackground);
            UpdateGrid();
        }

        private void tmtBtn_Click(object sender, EventArgs e)
        {
            MarkWells(EXWellType.wtTreatment);
        }

        private void ctlBtn_Click(object sender, EventArgs e)
        {

            MarkWells(EXWellType.wtControl);
        }

        private void imageListBoxControl1_MouseUp(object sender, MouseEventArgs e)
        {
            // The popup opens only on a right click while a bead is selected;
            // popupMenu1_BeforePopup then chooses the item under the mouse.
            if (e.Button == MouseButtons.Right && beadListBx.SelectedIndex >= 0)
            {
                popupMenu_BeadList.ShowPopup(System.Windows.Forms.Control.MousePosition);
            }
        }

        /// <summary>
        /// Renames the bead whose index the popup stored in the edit's Tag. Blank input is ignored,
        /// names over 100 characters are refused with a warning, and a name equal to any current
        /// bead name changes nothing. After a rename, the list is rebuilt, the chart controller is
        /// reset and the housekeeping icons are restored.
        /// </summary>
        private void beadNameEdit_EditValueChanged(object sender, EventArgs e)
        {
            BarEditItem item = sender as BarEditItem;
            if (item.EditValue.ToString().Trim().Length <= 0)
            {
                return;
            }

            if (item.EditValue.ToString().Length > 100)
            {
                XtraMessageBox.Show("Please make sure the analyte name is less than 100 characters long.", "Warning!", MessageBoxButtons.OK);
                popupMenu_BeadList.HidePopup();
                return;
            }

            bool match = false;
            string theTypedInName = item.EditValue.ToString();
            foreach (DevExpress.XtraEditors.Controls.ImageListBoxItem beadItem in beadListBx.Items)
            {
                FenleLinBeadInfo info = beadItem.Value as FenleLinBeadInfo;
                if (info.BeadName.Equals(theTypedInName))
                {
                    match = true;
                    break;
                }
            }

            int analyteArrayIndex;
            FenleLinBeadInfo info1;
            try
            {
                // Tag holds the index stored by popupMenu1_BeforePopup; after a rename it is set
                // to -1, so further value changes are ignored until the popup opens again.
                analyteArrayIndex = Convert.ToInt32(item.Tag);
                if (analyteArrayIndex < 0) return;
                if (!match)
                {
                    info1 = beadListBx.Items[analyteArrayIndex].Value as FenleLinBeadInfo;
                    info1.BeadName = theTypedInName;
                    beadListBx.Items[analyteArrayIndex].Value = info1;
                    // UpdateInspectorBar resets every icon to 11, so UpdateBeadListImages has to
                    // follow it.
                    UpdateInspectorBar();

                    m_ChartController.ResetPlate();
                    item.Tag = -1;

                    UpdateBeadListImages();
                }
            }
            catch (Exception exc)
            {
                // A failure is only written to the console, and the Tag is still cleared so the
                // stored index is not reused.
                Console.WriteLine(exc.Message);


                item.Tag = -1;
                return;
            }

        }

        /// <summary>
        /// Sets each bead item's icon from its list position: 12 when the application reports that
        /// index as a housekeeping gene, and 11 otherwise. The list index is passed as the analyte
        /// index, which matches while the list is built in bead info order, as UpdateInspectorBar
        /// does.
        /// </summary>
        private void UpdateBeadListImages()
        {

            for (int k = 0; k < beadListBx.ItemCount; k++)
            {
                //if beadId attached to HK_Gene,set imageGlyph as Housekeeping icon
                if (mExApp.isHouseKeepingGene(k))
                {
                    beadListBx.Items[k].ImageIndex = 12;
                }
                else
                {
                    //else set as important
                    beadListBx.Items[k].ImageIndex = 11;
                }
            }
        }

        private void barCheckItem1_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The Tag holds the bead index stored when the popup was filled. The flag is toggled
            // first, and then only that one item's icon is set to match the new state.
            int itemArrayIndex = (int)((BarCheckItem)sender).Tag;

            if (itemArrayIndex == -1) return;

            ToggleHouseKeepingGene(itemArrayIndex);

            //if beadId attached to HK_Gene,set imageGlyph as Housekeeping icon
            if (mExApp.isHouseKeepingGene(itemArrayIndex))
            {
                beadListBx.Items[itemArrayIndex].ImageIndex = 12;
            }
            else
            {
                //else set as important
                beadListBx.Items[itemArrayIndex].ImageIndex = 11;
            }
        }

        /// <summary>
        /// Fills the bead popup just before it opens, for the item under the mouse rather than the
        /// selected one. It adds a new housekeeping check item tagged with that index, and the
        /// shared name editor loaded with the bead's name and tagged with the same index. When no
        /// item is under the mouse, nothing is added. Items are added on every opening, so
        /// popupMenu1_CloseUp must clear them.
        /// </summary>
        private void popupMenu1_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {

            PopupMenu popup = sender as PopupMenu;
            if (popup != null)
            {
                //check the mouse selected point
                int selectedindex = beadListBx.IndexFromPoint(beadListBx.PointToClient(System.Windows.Forms.Control.MousePosition));
                if (selectedindex < 0) return;

                BarCheckItem item1 = new DevExpress.XtraBars.BarCheckItem();
                item1.Caption = "House Keeping Gene";
                item1.Checked = this.isHouseKeepingGene(selectedindex);
                item1.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(barCheckItem1_CheckedChanged);
                item1.Tag = selectedindex;
                popup.AddItem(item1);

                //put this in a tag, such that i can later use it to do bead edit

                beadNameEdit.BeginUpdate();
                // The current name is set before the Tag is updated; if that assignment raises a
                // change, the name matches an existing bead and nothing is renamed.
                beadNameEdit.EditValue=((FenleLinBeadInfo)beadListBx.Items[selectedindex].Value).BeadName;
                beadNameEdit.Tag = selectedindex;
                beadNameEdit.EndUpdate();
                popup.AddItem(beadNameEdit);
            }

        }

        private void popupMenu1_CloseUp(object sender, EventArgs e)
        {
            PopupMenu popup = sender as PopupMenu;
            if (popup != null)
            {
                // Removing all links here keeps the items added in popupMenu1_BeforePopup from
                // piling up on later openings.
                popup.ClearLinks();//remove all the links from the popup menu

                // update dbView housekeeping gene specific UI
                // this will change the cond names 
                EXDB_View1.UpdateHKSpecificUI();
            }
        }
        #endregion


        #region Managed GridView Layout and Datatable
        /// <summary>
        /// Both methods pass the bead list index to mExApp unchanged.
        /// </summary>
        public bool isHouseKeepingGene(int itemArrayIndex)
        {
            return mExApp.isHouseKeepingGene(itemArrayIndex);
        }
        public void ToggleHouseKeepingGene(int itemArrayIndex)
        {
            mExApp.ToggleHouseKeepingGene(itemArrayIndex);
        }
        #endregion


        #region Whole Project Impl Interface

        /// <summary>
        /// The application's selected-bead list is cleared and refilled from the list's selected
        /// indices before the active view is redrawn: the dashboard charts when that tab is
        /// showing, otherwise the plate grid.
        /// </summary>
        private void imageListBoxControl1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            mExApp.CurrentSelectedBeads.Clear();
            foreach (int index in beadListBx.SelectedIndices)
            {
                mExApp.CurrentSelectedBeads.Add(index);
            }
            if (xtraTabControl1.SelectedTabPage == TabPage_Dashboard)
            {
                EXDB_View1.Controller.UpdateCharts();
            }
            else
            {
                UpdateGrid();
            }
        }

        private void xtraTabControl1_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            // On the data tab, the table is fetched from the application on first display or when
            // ReloadDataGrid is set, and the flag is then cleared; otherwise the bound table is
            // only refreshed. Column settings are reapplied in both cases.
            if (xtraTabControl1.SelectedTabPage == xtraTabData)
            {
                if (DataTabGridControl.DataSource == null || mExApp.ReloadDataGrid)
                {
                    DataTabGridControl.DataSource = mExApp.getDataTableRecord();
                    gridView1.ExpandAllGroups();
                    mExApp.ReloadDataGrid = false;
                }
                else
                {
                    DataTabGridControl.RefreshDataSource();
                }
                UpdateDataTable();
            }
            else if (xtraTabControl1.SelectedTabPage == PlateTabPage)
            {
                // The bead list is put back in the plate tab's panel and limited to a single
                // selection; the dashboard receives the same control through AttachBeadList.
                beadListBx.Parent = splitContainerControl1.Panel1;
                beadListBx.SelectionMode = SelectionMode.One;
                int index = beadListBx.SelectedIndex;
                beadListBx.SelectedIndex = index;
                UpdateGrid();
            }
            else if (xtraTabControl1.SelectedTabPage == this.TabPage_Dashboard)
            {
                EXDB_View1.AttachBeadList(this.beadListBx);
                EXDB_View1.Controller.UpdateCharts();
            }
            else if (xtraTabControl1.SelectedTabPage == chartTabPage)
            {
                m_ChartController.UpdateChartView();
            }

            //Data grid columns editor is not really supposed to be visible outside of data grid tab page
            if ((xtraTabControl1.SelectedTabPage != xtraTabData) && (gridView1.CustomizationForm != null))
                gridView1.CustomizationForm.Close();
        }
        #endregion

        #region Print

        /// <summary>
        /// Builds the print document from the component link into printingSystem1; it runs as the
        /// progress window's callback, so the window is shown while the report is generated.
        /// </summary>
        private void DataPrint()
        {
            this.printableComponentLink1.CreateDocument(this.printingSystem1);
        }

        /// <summary>
        /// Prints the data only after LogCommand.Log accepts the export command. The document is
        /// built under a progress dialog, and the preview opens only if that dialog ends with OK,
        /// scaled to fit one page wide.
        /// </summary>
        private void PrintDataButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!LogCommand.Log(FenleLinCmd.ExportData, m_plate))
                return;

            //Display the progress bar for creating the report
            CSMLxProgressBar progressWindow = new CSMLxProgressBar(CSMLxProgressType.ReportGeneration);

            progressWindow.OnProgress += new ProgressDelegate(DataPrint);

            System.Windows.Forms.DialogResult dr = progressWindow.ShowDialog();

            progressWindow.Dispose();
            progressWindow = null;

            if (dr == System.Windows.Forms.DialogResult.OK)
            {
                printingSystem1.Document.AutoFitToPagesWidth = 1;

                PrintPreviewFormEx mainForm = new PrintPreviewFormEx();
                mainForm.PrintBarManager.Bars[0].Visible = false; //Print preview doesn't need this bar
                mainForm.PrintingSystem = printingSystem1;
                mainForm.Show();
            }
        }
        #endregion

        #region ColumnsSelection
        /// <summary>
        /// Show and Hide Column Selector
        /// </summary>
        private void ColumnDataButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            // m_ColumnSelectorVisible tracks whether the customization form is open. The
            // FormClosed handler is attached each time a new form is created, so closing it with
            // the X also resets the caption and the flag.
            if (!m_ColumnSelectorVisible)
            {
                ColumnDataButton.Caption = "Hide Column Selector";

                gridView1.ColumnsCustomization();

                gridView1.CustomizationForm.FormClosed += new FormClosedEventHandler(CustomizationForm_FormClosed);
                m_ColumnSelectorVisible = true;
            }
            else
            {
                ColumnDataButton.Caption = "Show Column Selector";

                gridView1.DestroyCustomization();
                m_ColumnSelectorVisible = false;
            }

        }

        /// <summary>
        /// Every time the Column Selector is closed by hitting the X, this handler is called
        /// so the button can have the correct caption.
        /// </summary>
        private void CustomizationForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            ColumnDataButton.Caption = "Show Column Selector";
            m_ColumnSelectorVisible = false;
        }
        #endregion

        /// <summary>
        /// Exports the data grid to an .xls file chosen by the user. The export is logged with the
        /// target file name first and is skipped if logging is refused. An export error shows the
        /// inner exception's message when there is one, otherwise its own message, and ends the
        /// method; on success the user may open the file through StartProcess.
        /// </summary>
        private void ExportExcel_Button_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Creates a save file dialog instance.
            SaveFileDialog dialog = new SaveFileDialog();

            // Gets or sets the initial directory displayed by file dialog
            dialog.InitialDirectory = System.Windows.Forms.Application.StartupPath;

            // Gets or sets the current file name filter string, which determines the choices 
            // that appear in the "Save as file type" or "Files of type" box in the dialog box.
            dialog.Filter = "Excel (*.xls)|*.xls";

            // Gets or sets the file name selected in the file dialog box.
            dialog.FileName = "DataTable";
            dialog.RestoreDirectory = true;
            string exportfilename = "";
            // Shows file dialog and checks the result.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string logCmdStr = "Exported=" + "Data Table" + "; " +
                                             "Saved=" + dialog.FileName + "; ";
                if (!LogCommand.Log(FenleLinCmd.ExportData, m_plate, logCmdStr))
                    return;
                exportfilename = dialog.FileName;
                try
                {
                    DataTabGridControl.ExportToXls(dialog.FileName);
                }
                catch (Exception exc)
                {
                    if (exc != null)
                    {
                        if (exc.InnerException != null)
                            System.Windows.Forms.MessageBox.Show(exc.InnerException.Message);
                        else
                            System.Windows.Forms.MessageBox.Show(exc.Message);
                    }
                    return;
                }

                if (XtraMessageBox.Show("Do you want to open it now?", "Open file", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    StartProcess(exportfilename);
                }

            }
        }
    };
}
