/*
 * Builds and refreshes what the assay child form shows: the well grid, the bead list, the toolbar
 * and standards menu, the data table and one chart image per standard. The plate is walked as a
 * tree of Component nodes fetched by integer keys, and values sit in Leaf nodes. InitGrid binds
 * each well component to its grid cell. UpdateGrid then reads the bead focused in gridView3 and
 * the two chosen data types, and fills and colours each cell from its bound well. The Load handler
 * sets up preferences, combos and grids, then clears m_init. UpdateGrid and UpdateCurveTab return
 * early while m_init is set. The closing handler offers to save while m_dirty is set.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraCharts;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_AQ.AQData;
using MasterPlexPlus_UIControls;
using MasterPlexPlus_UIControls.Threshold;
using static MasterPlexPlus_UIControls.Threshold.CSMLxThresholdController;

#endregion

namespace MasterPlexPlus_AQ {
    public partial class MLxAQChildForm : XtraForm {
        /// <summary>
        /// Resets the background value of every bead info, then zeroes four keyed leaves on each
        /// bead of each well. The casts assume each bead info child is a FenleLinBeadInfo and each
        /// keyed child is a Leaf. If not, the assignments throw NullReferenceException or
        /// InvalidCastException.
        /// </summary>
        private void ClearGridCalculations() {
            Component beadInfoArray = m_plate.BeadInfoArray;
            for (int i = 0; i < beadInfoArray.GetSize(); i++) {
                FenleLinBeadInfo beadInfo = beadInfoArray.GetChild(i) as FenleLinBeadInfo;
                beadInfo.BkgValue = 0d;
            }
            Component wellArray = m_plate.WellArray;
            for (int i = 0; i < wellArray.GetSize(); i++) {
                Component well = wellArray.GetChild(i);
                // Each well keeps its per-bead components under key 10, and each of those is reset
                // in turn.
                Component beads = well.GetChildByKey(10);
                for (int j = 0; j < beads.GetSize(); j++) {
                    Component bead = beads.GetChild(j);
                    ((Leaf)bead.GetChildByKey(305)).Value = 0d;
                    ((Leaf)bead.GetChildByKey(158)).Value = 0d;
                    ((Leaf)bead.GetChildByKey(1048582)).Value = 0d;
                    ((Leaf)bead.GetChildByKey(1048583)).Value = 0d;
                }
            }
        }

        /// <summary>
        /// The grid control is created and docked only on the first call, so row and col set its
        /// size only then. On every call, each cell's Object is cleared first, then each plate well
        /// is bound to the cell at its row and column leaves. Cells with no matching well stay
        /// unbound, and UpdateGrid leaves them blank.
        /// </summary>
        private void InitGrid(int row, int col) {
            if (csmLxWellGrid1 == null) {
                csmLxWellGrid1 = new CSMLxWellGrid(row, col);
                csmLxWellGrid1.Location = new Point(0, 0);
                csmLxWellGrid1.Name = "csmLxWellGrid1";
                splitContainerControl2.Panel2.Controls.Add(csmLxWellGrid1);
                csmLxWellGrid1.Dock = DockStyle.Fill;
                // This handler is added only inside the creation branch, so a later call does not
                // subscribe it again.
                csmLxWellGrid1.WellGrid.EditingControlShowing += WellGrid_EditingControlShowing;
            }
            for (int r = 0; r < csmLxWellGrid1.Rows; r++) {
                for (int c = 0; c < csmLxWellGrid1.Cols; c++) {
                    MLxWellData wellData = (MLxWellData)csmLxWellGrid1.WellGrid.Rows[r].Cells[c].Value;
                    wellData.Object = null;
                }
            }
            Component wells = ((Component)m_plate).GetChildByKey(8);
            for (int i = 0; i < wells.GetSize(); i++) {
                Component well = wells.GetChild(i);
                int wellRow = Convert.ToInt32(((Leaf)well.GetChildByKey(256)).Value);
                int wellCol = Convert.ToInt32(((Leaf)well.GetChildByKey(257)).Value);
                // Row and column leaves are 1-based. A well with row 1 and column 1 lands in
                // Rows[0].Cells[0]. A value of 0 or one beyond the grid size throws
                // ArgumentOutOfRangeException.
                MLxWellData wd = (MLxWellData)csmLxWellGrid1.WellGrid.Rows[wellRow - 1].Cells[wellCol - 1].Value;
                wd.Object = well;
                wd.OnValueChanged += wd_OnValueChanged;
            }
        }

        /// <summary>
        /// With no plate loaded the handler returns at once and none of the controls below are set
        /// up. A failure while loading preferences is shown in a message box, and loading goes on.
        /// </summary>
        private void MLxChildForm_Load(object sender, EventArgs e) {
            if (m_plate == null) {
                return;
            }
            try {
                string prefsPath = CMGlobals.g_CommonPath + new AQFactory().GetDataPath();
                m_Prefs = new AQPreferencesData(prefsPath, m_plate);
                m_Prefs.LoadPreferences();
            } catch (Exception ex) {
                XtraMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            UpdateInspectorBar();
            // csmLxWellGrid1 is expected to exist here already, created by InitGrid.
            barManager1.SetPopupContextMenu(csmLxWellGrid1, pptPopupMenu);
            subBkgBarBtn.Down = true;
            gridData1CBx.Properties.Items.AddRange(m_aqDictionary.Keys);
            // The first data type is preselected. Items[0] requires m_aqDictionary to hold at
            // least one key, or this line throws.
            gridData1CBx.SelectedItem = gridData1CBx.Properties.Items[0];
            gridData2CBx.Properties.Items.AddRange(m_aqDictionary.Keys);
            gridData2CE.Checked = true;
            gridData2CBx.Enabled = gridData2CE.Checked;
            chartControl1.OptionsPrint.SizeMode = DevExpress.XtraCharts.Printing.PrintSizeMode.Zoom;
            treeList1.OptionsBehavior.Editable = false;
            treeList1.OptionsSelection.MultiSelect = true;
            treeList1.OptionsSelection.InvertSelection = true;
            treeList1.OptionsBehavior.KeepSelectedOnClick = false;
            treeList1.OptionsView.ShowIndicator = false;
            gridView1.OptionsBehavior.Editable = true;
            UpdateStdTreeList();
            for (int i = 0; i < m_eqArray.GetSize(); i++) {
                FenleLinEquation equation = m_eqArray.GetChild(i).GetChildByKey(1048888) as FenleLinEquation;
                // The equation whose GUID equals this fixed string is inserted at the front and
                // selected. All others are appended in array order. If several match, the last one
                // reached ends up first and selected.
                if (equation.EquationGUID == "{EEDDEEFE-2001-4156-BF57-ABA15A361AC0}") {
                    eqComBx.Properties.Items.Insert(0, equation);
                    eqComBx.SelectedItem = equation;
                } else {
                    eqComBx.Properties.Items.Add(equation);
                }
            }
            // The picture is chosen by combo index, so imageList2 must hold one image per equation
            // in the same order as the combo items.
            if (eqComBx.SelectedIndex >= 0) {
                eqPic.Image = imageList2.Images[eqComBx.SelectedIndex];
            }
            allBeadChkEdit.Checked = true;
            xLogChkEdit.Checked = true;
            weightComBx.Enabled = weightChkEdit.Checked;
            weightComBx.SelectedIndex = 1;
            stdRGrp.SelectedIndex = 0;
            txtWellTop.SuperTip = new DevExpress.Utils.SuperToolTip();
            txtWellTop.SuperTip.Items.Add(topToolTip);
            txtWellBottom.SuperTip = new DevExpress.Utils.SuperToolTip();
            txtWellBottom.SuperTip.Items.Add(botToolTip);
            gridView2.OptionsView.AllowCellMerge = false;
            gridView2.OptionsSelection.MultiSelect = true;
            repositoryItemPictureEdit1.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Squeeze;
            gridView2.CellMerge += gridView2_CellMerge;
            UpdateDataTab();
            UpdatePlateButtons();
            // Clearing m_init here lets UpdateGrid and UpdateCurveTab run from now on. Before this
            // line they return at once, so change events raised during setup do not redraw
            // anything. ApplyGrpToGUI and CheckMultiPlates run after the flag is cleared.
            m_init = false;
            ApplyGrpToGUI();
            CheckMultiPlates();
        }

        /// <summary>
        /// Decides cell merging in the data table. A null or empty value on either side never
        /// merges. GroupName cells merge when their text matches. Statistic columns merge only
        /// between rows of the same non-empty group. StdChart compares the raw cell objects. Any
        /// other column is left to the grid's default handling.
        /// </summary>
        private void gridView2_CellMerge(object sender, CellMergeEventArgs e) {
            GridView view = sender as GridView;
            if (e.CellValue1 == null || e.CellValue2 == null) {
                e.Merge = false;
                e.Handled = true;
                return;
            }
            string value1 = e.CellValue1.ToString();
            string value2 = e.CellValue2.ToString();
            if (string.IsNullOrEmpty(value1) || string.IsNullOrEmpty(value2)) {
                e.Merge = false;
                e.Handled = true;
                return;
            }
            if (e.Column.FieldName.Equals("GroupName")) {
                e.Merge = value1 == value2;
                e.Handled = true;
                return;
            }
            if (e.Column.FieldName.Equals("ConAvg") || e.Column.FieldName.Equals("MfiAvg") || e.Column.FieldName.Equals("ConCv") ||
                e.Column.FieldName.Equals("ConStdev") || e.Column.FieldName.Equals("MfiCv") || e.Column.FieldName.Equals("MfiStdev") ||
                e.Column.FieldName.Equals("Std")) {
                // Averages and spreads repeat on every row of a group. Checking the group name
                // keeps equal numbers from two different groups in separate cells.
                string group1 = view.GetRowCellValue(e.RowHandle1, colGrpName).ToString();
                string group2 = view.GetRowCellValue(e.RowHandle2, colGrpName).ToString();
                if (string.IsNullOrEmpty(group1) || string.IsNullOrEmpty(group2)) {
                    e.Merge = false;
                    e.Handled = true;
                    return;
                }
                if (group1.Equals(group2)) {
                    e.Merge = value1 == value2;
                    e.Handled = true;
                    return;
                }
                e.Merge = false;
                e.Handled = true;
                return;
            }
            if (e.Column.FieldName.Equals("StdChart")) {
                // Compares the cell objects with Equals rather than their text, so the object
                // type's own equality decides whether two chart cells merge.
                if (view.GetRowCellValue(e.RowHandle1, e.Column).Equals(view.GetRowCellValue(e.RowHandle2, e.Column))) {
                    e.Merge = true;
                } else {
                    e.Merge = false;
                }
                e.Handled = true;
            }
        }

        private void gridView3_ShowFilterPopupListBox(object sender, FilterPopupListBoxEventArgs e) {
        }

        /// <summary>
        /// Only a dirty plate prompts. The prompt names the file when PlateName is an existing
        /// path, and uses the window title otherwise. Yes closes only if SavePlate(false) returns
        /// true. Cancel always keeps the form open, and No discards the changes.
        /// </summary>
        private void MLxAQChildForm_FormClosing(object sender, FormClosingEventArgs e) {
            bool canClose = true;
            if (m_dirty) {
                string message = "Do you want to save the changes you made to ";
                if (File.Exists(m_plate.PlateName)) {
                    message = message + "'" + new FileInfo(m_plate.PlateName).Name + "'? ";
                } else {
                    message = message + "'" + this.Text + "'? ";
                }
                DialogResult result = XtraMessageBox.Show(message, "MasterPlex", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                if (result == DialogResult.Yes) {
                    canClose = SavePlate(false);
                } else if (result == DialogResult.No) {
                    canClose = true;
                } else if (result == DialogResult.Cancel) {
                    canClose = false;
                }
            }
            e.Cancel = !canClose;
        }

        /// <summary>
        /// Returns null when no row is focused in gridView3 or the focused row is not a
        /// FenleLinBeadInfo. UpdateGrid and ShowIntensityMap then do nothing.
        /// </summary>
        public FenleLinBeadInfo CurrentSelectedBead {
            get {
                FenleLinBeadInfo beadInfo = gridView3.GetFocusedRow() as FenleLinBeadInfo;
                return beadInfo;
            }
        }

        /// <summary>
        /// Binds the bead list to the plate's bead infos in array order. A name already seen gets
        /// "-d" appended, and the new name is written back to the bead info. For example, the names
        /// A and A become A and A-d. One warning is shown after the loop if any bead was renamed.
        /// </summary>
        private void UpdateInspectorBar() {
            bool renamed = false;
            List<string> names = new List<string>();
            List<FenleLinBeadInfo> beads = new List<FenleLinBeadInfo>();
            for (int count = m_plate.BeadInfoArray.GetSize(), i = 0; i < count; i++) {
                FenleLinBeadInfo beadInfo = m_plate.BeadInfoArray.GetChild(i) as FenleLinBeadInfo;
                string name = beadInfo.BeadName;
                if (names.Contains(name)) {
                    name += "-d";
                    beadInfo.BeadName = name;
                    renamed = true;
                }
                names.Add(name);
                beads.Add(beadInfo);
            }
            beadListGrid.DataSource = beads;
            if (renamed) {
                string message = "Some analytes are renamed because duplicated names are found. ";
                XtraMessageBox.Show(message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Enables the standards-dependent buttons only when the group type under key 1048592 has
        /// children under key 85. Autofill is also enabled when the group type under key 1048594
        /// has such children. The standards popup menu is then built from the curves of the first
        /// bead info.
        /// </summary>
        private void UpdatePlateButtons() {
            Component stdGroups = m_plate.GroupTypeArray.GetChildByKey(1048592).GetChildByKey(85);
            bool hasStd = stdGroups.GetSize() > 0;
            autofillBarBtn.Enabled = hasStd;
            bestFitBarBtn.Enabled = hasStd;
            barButtonItem7.Enabled = hasStd;
            Component otherGroups = m_plate.GroupTypeArray.GetChildByKey(1048594).GetChildByKey(85);
            if (otherGroups.GetSize() > 0) {
                autofillBarBtn.Enabled = true;
            }
            // With no beads there are no curves to list, so the popup menu keeps whatever it held
            // before.
            if (m_plate.BeadInfoArray.GetSize() <= 0) {
                return;
            }
            Component curves = m_plate.BeadInfoArray.GetChild(0).GetChildByKey(1048608);
            int curveCount = curves.GetSize();
            // The menu is rebuilt only when its link count differs from the curve count plus one,
            // the one being createStdBarBtn. If a curve is renamed but the count stays the same,
            // the old captions remain.
            if (stdPopupMenu.ItemLinks.Count != curveCount + 1) {
                stdPopupMenu.ClearLinks();
                stdPopupMenu.AddItem(createStdBarBtn);
                for (int i = 0; i < curveCount; i++) {
                    Component curve = curves.GetChild(i);
                    string curveName = ((Leaf)curve.GetChildByKey(1048630)).Value.ToString();
                    int curveId = Convert.ToInt32(((Leaf)curve.GetChildByKey(1048628)).Value);
                    DevExpress.XtraBars.BarItem item = new DevExpress.XtraBars.BarButtonItem();
                    item.Caption = string.Format("Add to curve - {0}", curveName);
                    // The curve id rides in Tag, and every added item shares the createStdBarBtn
                    // click handler.
                    item.Tag = curveId;
                    item.ItemClick += createStdBarBtn_ItemClick;
                    stdPopupMenu.AddItem(item);
                }
            }
        }

        /// <summary>
        /// Redraws every cell of the well grid for the focused bead. If the second data type
        /// contains "Intensity", the intensity map is rebuilt from the first data type before
        /// anything else. The second value is shown only when its checkbox is ticked, an item is
        /// selected, and that item differs from the first. Each cell is reset to the preference
        /// colours and its displayed list is cleared first, so unbound wells end up blank.
        /// </summary>
        private void UpdateGrid() {
            if (m_init) {
                return;
            }
            if (gridData2CE.Checked && gridData2CBx.EditValue != null && gridData2CBx.EditValue.ToString().Contains("Intensity")) {
                ShowIntensityMap(gridData1CBx.SelectedItem.ToString());
            }
            FenleLinBeadInfo beadInfo = CurrentSelectedBead;
            if (beadInfo == null) {
                return;
            }
            int beadId = beadInfo.BeadId;
            int firstIndex = gridData1CBx.SelectedIndex;
            int secondIndex = gridData2CBx.SelectedIndex;
            if (firstIndex == -1) {
                return;
            }
            bool showSecond = true;
            if (!gridData2CE.Checked || secondIndex == -1) {
                showSecond = false;
            }
            // Compares the two selected items by reference. Both lists are filled from the same
            // dictionary keys, so picking the same key in both combos yields the same object.
            if (gridData1CBx.SelectedItem == gridData2CBx.SelectedItem) {
                showSecond = false;
            }
            for (int r = 0; r < csmLxWellGrid1.Rows; r++) {
                for (int c = 0; c < csmLxWellGrid1.Cols; c++) {
                    CSMLxWellGridCell cell = (CSMLxWellGridCell)csmLxWellGrid1.WellGrid.Rows[r].Cells[c];
                    cell.SetSplitColor(m_Prefs.SplitColor);
                    cell.IntensityTwo = Color.Empty;
                    cell.IntensityOne = m_Prefs.IntensityOne;
                    MLxWellData wellData = (MLxWellData)cell.Value;
                    List<MLxSimpleData> displayed = wellData.DisplayedValues;
                    displayed.Clear();
                    Component well = (Component)wellData.Object;
                    if (well != null) {
                        WellEditType firstType = WellEditType.None;
                        WellEditType secondType = WellEditType.None;
                        // RetrieveDataString returns the text and reports the edit type through
                        // the ref argument. That type then chooses the intensity or QC colouring
                        // below.
                        string firstValue = RetrieveDataString(well, beadId, gridData1CBx.SelectedItem.ToString(), ref firstType);
                        string secondValue = "";
                        if (showSecond) {
                            secondValue = RetrieveDataString(well, beadId, gridData2CBx.SelectedItem.ToString(), ref secondType);
                            if (secondType == WellEditType.Intensity) {
                                SetWellIntensityColor(cell, secondValue);
                            }
                        }
                        cell.ShowOutlier = false;
                        CSMLxThresholdValue thresholdValue;
                        // The outlier marker appears only when markers are switched on and the
                        // bead has threshold data. The QC result stored for the well's index, the
                        // key-24 leaf, must also be above zero when cast to int.
                        if (m_thresholdController != null && m_thresholdController.ThresholdData.IsShowMarker &&
                            m_thresholdController.ThresholdData.ThresholdValue.TryGetValue(beadId, out thresholdValue)) {
                            int wellIndex = Convert.ToInt32(((Leaf)well.GetChildByKey(24)).Value);
                            if (thresholdValue.QCResults.ContainsKey(wellIndex) && (int)thresholdValue.QCResults[wellIndex] > 0) {
                                cell.ShowOutlier = true;
                            }
                        }
                        if (firstType == WellEditType.QC || secondType == WellEditType.QC) {
                            SetWellQCColor(cell, well);
                        }
                        displayed.Add(new MLxSimpleData(firstType, firstValue));
                        if (showSecond) {
                            displayed.Add(new MLxSimpleData(secondType, secondValue));
                        }
                    }
                }
            }
            // Invalidate makes the grid repaint with the new values. The text boxes then follow
            // the first selected cell.
            csmLxWellGrid1.WellGrid.Invalidate();
            if (csmLxWellGrid1.WellGrid.SelectedCells.Count > 0) {
                UpdateTxtBoxes(csmLxWellGrid1.WellGrid.SelectedCells[0].Value as MLxWellData);
            }
        }

        /// <summary>
        /// Turns a numeric intensity string into the cell colour. Text that does not parse, or an
        /// invalid double, leaves the colours UpdateGrid just reset. With one intensity colour, the
        /// alpha is offset × 255 clamped to 0..255. For example, 0.5 gives Convert.ToInt32(127.5) =
        /// 128. With two colours, each channel is interpolated from IntensityTwo at offset 0 to
        /// IntensityOne at offset 1.
        /// </summary>
        private void SetWellIntensityColor(CSMLxWellGridCell cell, string strOffset) {
            double offset = 0d;
            FenleLinUtils utils = new FenleLinUtils();
            if (double.TryParse(strOffset, out offset) && utils.IsValidDouble(offset)) {
                if (m_Prefs.NumIntensity == 1) {
                    int alpha = Convert.ToInt32(offset * 255d);
                    if (alpha >= 255) {
                        alpha = 255;
                    } else if (alpha < 0) {
                        alpha = 0;
                    }
                    cell.IntensityOne = Color.FromArgb(alpha, m_Prefs.IntensityOne);
                    return;
                }
                if (m_Prefs.NumIntensity == 2) {
                    double r2 = Convert.ToDouble(m_Prefs.IntensityTwo.R);
                    double g2 = Convert.ToDouble(m_Prefs.IntensityTwo.G);
                    double b2 = Convert.ToDouble(m_Prefs.IntensityTwo.B);
                    double r1 = Convert.ToDouble(m_Prefs.IntensityOne.R);
                    double g1 = Convert.ToDouble(m_Prefs.IntensityOne.G);
                    double b1 = Convert.ToDouble(m_Prefs.IntensityOne.B);
                    byte red = m_Prefs.IntensityTwo.R;
                    byte green = m_Prefs.IntensityTwo.G;
                    byte blue = m_Prefs.IntensityTwo.B;
                    // Example: r2 = 0, r1 = 200 and offset 0.25 give red 50. A channel that is
                    // equal in both colours keeps IntensityTwo's value. There is no clamp in this
                    // branch, so a result outside 0..255 makes Convert.ToByte throw
                    // OverflowException.
                    if (r1 - r2 != 0d) {
                        red = Convert.ToByte(offset * (r1 - r2) + r2);
                    }
                    if (g1 - g2 != 0d) {
                        green = Convert.ToByte(offset * (g1 - g2) + g2);
                    }
                    if (b1 - b2 != 0d) {
                        blue = Convert.ToByte(offset * (b1 - b2) + b2);
                    }
                    cell.IntensityTwo = Color.FromArgb(red, green, blue);
                }
            }
        }

        /// <summary>
        /// Shows the selected well's first displayed value in the top box. The second value goes in
        /// the bottom box unless the second data type is an intensity, which the cell already shows
        /// as a colour. Both boxes are cleared first. The tooltips are set only when a value
        /// exists, so otherwise they keep their previous text.
        /// </summary>
        private void UpdateTxtBoxes(MLxWellData wd) {
            gridData2CBx.BackColor = m_Prefs.SplitColor;
            txtWellBottom.BackColor = m_Prefs.SplitColor;
            txtWellTop.Text = string.Empty;
            txtWellBottom.Text = string.Empty;
            List<MLxSimpleData> displayed = wd.DisplayedValues;
            if (displayed.Count > 0) {
                txtWellTop.Text = displayed[0].StrValue;
                topToolTip.Text = displayed[0].StrValue;
            }
            if (displayed.Count > 1 && !gridData2CBx.Text.Contains("Intensity")) {
                txtWellBottom.Text = displayed[1].StrValue;
                botToolTip.Text = displayed[1].StrValue;
            }
        }

        /// <summary>
        /// Collects the distinct numeric values of the given data type for the focused bead across
        /// all wells, and sorts them ascending into intensityMap. The map is replaced first, so
        /// with no focused bead it is left empty.
        /// </summary>
        private void ShowIntensityMap(string dataType) {
            intensityMap = new ArrayList();
            FenleLinBeadInfo beadInfo = CurrentSelectedBead;
            if (beadInfo == null) {
                return;
            }
            int beadId = beadInfo.BeadId;
            FenleLinUtils utils = new FenleLinUtils();
            Component wells = ((Component)m_plate).GetChildByKey(8);
            Component well;
            WellEditType editType = WellEditType.None;
            for (int i = 0; i < wells.GetSize(); i++) {
                well = wells.GetChild(i);
                string strValue = RetrieveDataString(well, beadId, dataType, ref editType);
                double value = 0d;
                // A leading < or > marks an out-of-range value. Stripping it lets "<1.5" count as
                // 1.5.
                if (strValue.StartsWith("<") || strValue.StartsWith(">")) {
                    strValue = strValue.Substring(1);
                }
                // ArrayList.Contains compares the boxed doubles with Equals, so only exactly equal
                // values are dropped as duplicates. Sort works because every element is a double.
                if (double.TryParse(strValue, out value) && utils.IsValidDouble(value) && !intensityMap.Contains(value)) {
                    intensityMap.Add(value);
                }
            }
            intensityMap.Sort();
        }

        /// <summary>
        /// Rebuilds the standards table and the curve chart from the currently selected standard
        /// nodes, but not while the form is still initialising.
        /// </summary>
        private void UpdateCurveTab() {
            if (m_init) {
                return;
            }
            BuildStdTable(m_selStdNodes);
            BuildCurves(m_selStdNodes);
        }

        /// <summary>
        /// Renders one chart per standard node. Each standard is paired with its parent bead node,
        /// drawn into chartControl1, cloned and painted to a bitmap. Images are keyed by the
        /// integer in the bead info's key-19 leaf, so two standard nodes under one bead repeat the
        /// key and Add throws ArgumentException. chartControl1 is left showing the last standard
        /// drawn.
        /// </summary>
        private Dictionary<int, Bitmap> GenerateStdChartImgs() {
            Dictionary<int, Bitmap> images = new Dictionary<int, Bitmap>();
            foreach (TreeListNode beadNode in treeList1.Nodes) {
                foreach (TreeListNode stdNode in beadNode.Nodes) {
                    Dictionary<Component, FenleLinBeadInfo> selection = new Dictionary<Component, FenleLinBeadInfo>();
                    Component std = stdNode.Tag as Component;
                    FenleLinBeadInfo beadInfo = stdNode.ParentNode.Tag as FenleLinBeadInfo;
                    selection.Add(std, beadInfo);
                    BuildCurves(selection);
                    ChartControl chart = chartControl1.Clone() as ChartControl;
                    chart.Size = chartControl1.Size;
                    Bitmap bitmap = new Bitmap(chart.Size.Width, chart.Size.Height);
                    chart.DrawToBitmap(bitmap, new Rectangle(chart.Location, chart.Size));
                    images.Add(int.Parse(((Leaf)((Component)beadInfo).GetChildByKey(19)).Value.ToString()), bitmap);
                }
            }
            return images;
        }

        /// <summary>
        /// Builds the data table with one record per bead index per well, bead by bead. Threshold
        /// QC results are looked up by the loop index b and passed as null when absent.
        /// m_thresholdController must already be set here, since it is dereferenced without a
        /// check. Afterwards, every numeric column that has a format string takes the preference
        /// format.
        /// </summary>
        private void UpdateDataTab() {
            List<AQDataTableRecord> records = new List<AQDataTableRecord>();
            int beadCount = m_plate.BeadInfoArray.GetSize();
            int wellCount = m_plate.WellArray.GetSize();
            for (int b = 0; b < beadCount; b++) {
                Dictionary<int, ThresholdMethods> qcResults = null;
                if (m_thresholdController.ThresholdData.ThresholdValue.ContainsKey(b)) {
                    qcResults = m_thresholdController.ThresholdData.ThresholdValue[b].QCResults;
                }
                for (int w = 0; w < wellCount; w++) {
                    Component well = m_plate.WellArray.GetChild(w);
                    if (well != null) {
                        AQDataTableRecord record = new AQDataTableRecord(m_plate, well, b, m_qcResults, qcResults);
                        record.m_formatStr = m_Prefs.FormatStr;
                        records.Add(record);
                    }
                }
            }
            dataGrid.DataSource = records;
            foreach (GridColumn column in gridView2.Columns) {
                if (column.DisplayFormat.FormatType == DevExpress.Utils.FormatType.Numeric && column.DisplayFormat.FormatString.Length > 0) {
                    column.DisplayFormat.FormatString = m_Prefs.FormatStr;
                }
                // Only group and statistic columns may merge. gridView2_CellMerge decides those it
                // handles. EC50 and RecAvg are not handled there, so the grid's default
                // equal-value merge applies to them.
                if (column.FieldName.Equals("GroupName") || column.FieldName.Equals("ConAvg") || column.FieldName.Equals("MfiAvg") ||
                    column.FieldName.Equals("ConCv") || column.FieldName.Equals("ConStdev") || column.FieldName.Equals("MfiCv") ||
                    column.FieldName.Equals("MfiStdev") || column.FieldName.Equals("Std") || column.FieldName.Equals("EC50") ||
                    column.FieldName.Equals("RecAvg")) {
                    column.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.True;
                } else {
                    column.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
                }
            }
            gridView2.ExpandAllGroups();
        }
    }
}
