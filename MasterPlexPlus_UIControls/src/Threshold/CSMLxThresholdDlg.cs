/*
 * Edits the quality-control threshold settings held in the controller's ThresholdData and writes
 * them back. The constructor builds the controls and runs Init, which labels up to four manual
 * rows from the first bead's ManualData keys, sets input masks and binds the bead grid to
 * Controller.BeadList; the Load handler then shows the pages whose flags are set and fills both
 * plate popups. Focusing a bead copies its bounds into the rows, and Apply validates them and
 * writes them to every selected bead. update_QCvalues copies the other controls into ThresholdData
 * before OK closes or a template is saved, and ApplyQCtoGUI copies ThresholdData back into the
 * controls after a template is loaded. The LLOD and ULOD results buttons push their inputs to the
 * controller and fill one shared results grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using FactoryProduct;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Data;
using System.Xml.Linq;

namespace MasterPlexPlus_UIControls.Threshold
{
    /// <summary>
    /// Quality-control dialog. Settings are read from and written back to Controller.ThresholdData;
    /// only the tabs whose flags are passed in are shown.
    /// </summary>
    internal class CSMLxThresholdDlg : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Bitmask of ThresholdMethods passed to the constructor. It is read only by the Load
        /// handler to decide which pages become visible.
        /// </summary>
        private CSMLxThresholdController.ThresholdMethods m_tabs;
        /// <summary>
        /// The three lists are parallel: index i in each one belongs to the same manual row. Init
        /// fills them in row order, and mfiChk_CheckedChanged uses the check box's index to find
        /// that row's edits.
        /// </summary>
        private List<DevExpress.XtraEditors.CheckEdit> m_manualChecks = new List<DevExpress.XtraEditors.CheckEdit>();
        private List<DevExpress.XtraEditors.TextEdit> m_manualLowers = new List<DevExpress.XtraEditors.TextEdit>();
        private List<DevExpress.XtraEditors.TextEdit> m_manualUppers = new List<DevExpress.XtraEditors.TextEdit>();
        /// <summary>
        /// Number of manual bound rows on the Manual tab. Each of the lists below holds exactly
        /// this many controls, in row order.
        /// </summary>
        private const int M_COUNT = 4;//qc要包含多少个manualvalue，目前是4个
        /// <summary>
        /// Set once in the constructor before Init runs. All threshold data is read and written
        /// through this object, so the dialog keeps no copy of its own.
        /// </summary>
        private CSMLxThresholdController Controller { get; set; }

     
        /// <summary>
        /// Holds the XML of the last template loaded through the Template button. The plate-type
        /// check in TemplateBtn_Click reads it. It is public, so code outside the dialog can read
        /// it after the dialog closes.
        /// </summary>
        public XElement qcsetting;


        /// <summary>
        /// The constructor order matters: the controls must exist and Controller must be set before
        /// Init reads ThresholdData and binds the grid. All of this happens before the Load event
        /// fires.
        /// </summary>
        public CSMLxThresholdDlg(CSMLxThresholdController _controller, CSMLxThresholdController.ThresholdMethods _tabs)
        {
            // Creates every designer control. Init dereferences these controls, so this call has
            // to come first.
            InitializeComponent();
            Controller = _controller;
            m_tabs = _tabs;
            // Init reads Controller.ThresholdData and Controller.BeadList, so Controller must be
            // assigned before this call.
            Init();
        }

        /// <summary>
        /// Wired to the form's Load event in InitializeComponent. It runs after the constructor, so
        /// Init has already filled the manual rows and bound the grid.
        /// </summary>
        private void AQThresholdDlg_Load(object sender, EventArgs e)
        {
            // Every page starts hidden in the designer, so only pages whose flag is set in m_tabs
            // become visible. Each test is a bitmask check, so several pages can be on at once.
            if ((m_tabs & CSMLxThresholdController.ThresholdMethods.Manual) == CSMLxThresholdController.ThresholdMethods.Manual)
            {
                manualPage.PageVisible = true;
            }

            if ((m_tabs & CSMLxThresholdController.ThresholdMethods.LLOD) == CSMLxThresholdController.ThresholdMethods.LLOD)
            {
                llodPage.PageVisible = true;
            }

            if ((m_tabs & CSMLxThresholdController.ThresholdMethods.ULOD) == CSMLxThresholdController.ThresholdMethods.ULOD)
            {
                hlodPage.PageVisible = true;
            }

            if ((m_tabs & CSMLxThresholdController.ThresholdMethods.CV) == CSMLxThresholdController.ThresholdMethods.CV)
            {
                cvPage.PageVisible = true;
            }

            if ((m_tabs & CSMLxThresholdController.ThresholdMethods.Extrapolated) == CSMLxThresholdController.ThresholdMethods.Extrapolated)
            {
                stdPage.PageVisible = true;
            }

             // Both plate popups are filled here, on load, so the LLOD and ULOD well pickers show
             // the plate before the user opens them.
             Controller.SetDataMiniPlate(miniPlatePopup);
             // The LLOD and ULOD pickers are separate popups. Each is filled from the same
             // controller data, so their well selections can differ.
             Controller.SetDataMiniPlate(hlodMiniPlatePopup);
        }

        /// <summary>
        /// Init member variable
        /// </summary>
        private void Init()
        {
            //intialize manual list
            m_manualChecks.Add(checkEdit1);
            m_manualChecks.Add(checkEdit2);
            m_manualChecks.Add(checkEdit3);
            m_manualChecks.Add(checkEdit4);

            m_manualLowers.Add(lower1);
            m_manualLowers.Add(lower2);
            m_manualLowers.Add(lower3);
            m_manualLowers.Add(lower4);

            m_manualUppers.Add(upper1);
            m_manualUppers.Add(upper2);
            m_manualUppers.Add(upper3);
            m_manualUppers.Add(upper4);

            //load some data
            if(Controller.ThresholdData.ThresholdValue.Count > 0 )
            {
                // The manual keys of the first bead become the captions of the check boxes. Later
                // lookups use those captions as keys into every bead's ManualData, so all beads
                // are expected to share these keys.
                Dictionary<string, CMPoint<double>> d = Controller.ThresholdData.ThresholdValue[0].ManualData;

                // If there are fewer keys than M_COUNT, the remaining rows stay hidden as set in
                // the designer. Keys beyond M_COUNT get no row.
                for (int i = 0; i < M_COUNT; i++)
                {
                    if (i < d.Count)
                    {
                        // Row i takes the i-th key in the dictionary's enumeration order. Later
                        // lookups use the caption text rather than the position, so other beads'
                        // dictionaries only need to contain the same keys, in any order.
                        string key = d.Keys.ElementAt(i);

                        m_manualChecks[i].Text = key;
                        // The chained assignment makes all three controls of the row visible. The
                        // two edits stay disabled, as set in the designer, until the row's check
                        // box is checked.
                        m_manualChecks[i].Visible =
                        m_manualLowers[i].Visible =
                        m_manualUppers[i].Visible = true;
                    }
                }
            }

            // The Manual page is the designer's selected page, so this is the first text shown. It
            // is the same text that xtraTabControl1_SelectedPageChanged sets for the Manual page.
            memoEdit1.Text = ("This tool helps you flag and optionally set as an outlier any well whose value is outside of the range defined" +
                              " by the thresholds. Thresholds can be assigned using the Manual method for: \r\n\r\n- A single selected analyte "
                              + "\r\n- Multiple selected analytes \r\n- All analytes \r\n\r\nAfter each change please click the Apply button "
                              + "to Save. Flagged wells will be included in calculations. Wells marked as outliers will be excluded from calculations.");

            //add handle about grid
            gridView1.OptionsBehavior.Editable = false;
            // The bead grid is display-only and cannot be regrouped or reordered. Its rows are
            // used only to choose which beads Apply writes to.
            gridView1.OptionsCustomization.AllowColumnMoving = false;
            gridView1.OptionsCustomization.AllowGroup = false;
            gridView1.OptionsMenu.EnableGroupPanelMenu = false;

            // Multi-select lets Apply work on several beads at once, because Apply reads
            // gridView1.GetSelectedRows.
            gridView1.OptionsSelection.MultiSelect = true;
            gridView1.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CellSelect ;
            gridView1.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CellSelect;  
            gridView1.OptionsView.ShowGroupPanel = false;
            gridView1.OptionsView.ShowHorzLines = false;
            gridView1.OptionsView.ShowIndicator = false;
            gridView1.OptionsView.ShowVertLines = false;

            // The handler is wired before the grid is bound below, so any focus change raised by
            // binding or by SelectRow already reaches it.
            gridView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(gridView1_FocusedRowChanged);

            //Initialize controls
            for (int i = 0; i < M_COUNT; i++)
            {
                // These settings override the masks set in the designer for each of the eight
                // manual edits, so every manual row ends up with the same numeric pattern.
                m_manualLowers[i].Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
                m_manualLowers[i].Properties.Mask.ShowPlaceHolders = false;
                m_manualLowers[i].Properties.Mask.UseMaskAsDisplayFormat = true;
                // This mask replaces the designer masks. It allows an optional leading digit or
                // minus sign, then digits, an optional dot and more digits, so "-2.5", "12" and
                // "3." are accepted.
                m_manualLowers[i].Properties.Mask.EditMask = @"(\d|-)?\d*\.?\d*";

                m_manualUppers[i].Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
                m_manualUppers[i].Properties.Mask.ShowPlaceHolders = false;
                m_manualUppers[i].Properties.Mask.UseMaskAsDisplayFormat = true;
                m_manualUppers[i].Properties.Mask.EditMask = @"(\d|-)?\d*\.?\d*";
            }

            // cvEdit has no mask in the designer. It gets the same pattern as the manual edits
            // here.
            cvEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            cvEdit.Properties.Mask.ShowPlaceHolders = false;
            cvEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
            cvEdit.Properties.Mask.EditMask = @"(\d|-)?\d*\.?\d*";

            // The two standard-deviation combos get the same pattern, so typed values such as
            // "-2.5" are accepted alongside the 3, 2 and 1 list items.
            llodCmBx.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            llodCmBx.Properties.Mask.ShowPlaceHolders = false;
            llodCmBx.Properties.Mask.UseMaskAsDisplayFormat = true;
            llodCmBx.Properties.Mask.EditMask = @"(\d|-)?\d*\.?\d*";

            hlodCombo.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            hlodCombo.Properties.Mask.ShowPlaceHolders = false;
            hlodCombo.Properties.Mask.UseMaskAsDisplayFormat = true;
            hlodCombo.Properties.Mask.EditMask = @"(\d|-)?\d*\.?\d*";

            // Bind the grid first so that row 0 exists to be selected.
            beadGrid.DataSource = Controller.BeadList;

            // Guards SelectRow(0). With an empty bead list, nothing is selected and the manual
            // rows keep their designer state.
            if (Controller.BeadList.Count > 0)
            {
                this.gridView1.SelectRow(0);
            }
            // When the stored value is true, this raises allChkEdit_CheckedChanged, which locks
            // the grid and selects every bead before the dialog is shown.
            allChkEdit.Checked = Controller.ThresholdData.IsAllBeads;
            showChkEdit.Checked = Controller.ThresholdData.IsShowMarker;
            setOutlierChkEdit.Checked = Controller.ThresholdData.IsSetOutlier;

            // Both exclude options start checked. They are enabled only while the matching
            // Calculate box is checked; the same rule is kept in llodChk_CheckedChanged and
            // hlodchk_CheckedChanged.
            chkllodExcludeSelected.CheckState = CheckState.Checked;
            chkhlodExcludeSelected.CheckState = CheckState.Checked;
            if (llodChk.Checked)
            {
                chkllodExcludeSelected.Enabled = true;
            }
            else
            {
                chkllodExcludeSelected.Enabled = false;
            }
            if (hlodchk.Checked)
            {
                chkhlodExcludeSelected.Enabled = true;
            }
            else
            {
                chkhlodExcludeSelected.Enabled = false;
            }

        }

        /// <summary>
        /// Raised on every change of All analytes, whether by the user or by code: Init,
        /// ApplyQCtoGUI and the tab-change handler all set it.
        /// </summary>
        private void allChkEdit_CheckedChanged(object sender, EventArgs e)
        {
            // When All analytes is on, the grid is locked and every row is selected. Apply then
            // works on every bead because it reads the selected rows.
            beadGrid.Enabled = !allChkEdit.Checked;

            if (allChkEdit.Checked)
            {
                this.gridView1.SelectAll();
            }
            else
            {
                // Unchecking does not clear the selection. Any rows selected by SelectAll stay
                // selected until the user changes them.
                this.gridView1.Focus();
            }
        }
        /// <summary>
        /// Wired in the designer to all four manual check boxes, so sender is always one of the
        /// controls in m_manualChecks.
        /// </summary>
        private void mfiChk_CheckedChanged(object sender, EventArgs e)
        {
            // One handler serves all four check boxes. The sender's position in m_manualChecks
            // picks the matching lower and upper edits.
            int idx = m_manualChecks.IndexOf((DevExpress.XtraEditors.CheckEdit)sender);
            // Unchecking a row only disables its edits and keeps their text. ApplyBeadValue
            // ignores that text and stores NaN for unchecked rows.
            m_manualLowers[idx].Enabled = 
                m_manualUppers[idx].Enabled = m_manualChecks[idx].Checked;
        }

        /// <summary>
        /// Copies the focused bead's manual bounds into the four rows. A NaN bound is shown as an
        /// empty box.
        /// </summary>
        private void gridView1_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            //find and change manual value
            object row = this.gridView1.GetFocusedRow();

            if (row != null)
            {
                // Maps the bound grid row object to its threshold value. The result may be null,
                // and the ?. on the next line covers that case.
                CSMLxThresholdValue val = Controller.GetBeadValue(row);

                #region manual
                Dictionary<string, CMPoint<double>> d = val?.ManualData;

                // Rows are matched by the check-box caption, not by position in the dictionary.
                if (d != null)
                {
                    // The loop is bounded by this bead's key count as well as M_COUNT. For
                    // example, with d.Count of 2, only rows 0 and 1 are refreshed and rows 2 and 3
                    // are left as they were.
                    for (int i = 0; i < d.Count && i < M_COUNT; i++)
                    {
                        string s = m_manualChecks[i].Text;
                        // The Dictionary indexer throws KeyNotFoundException if this bead has no
                        // key matching the caption set in Init.
                        Double low = d[s].X;
                        Double hi = d[s].Y;

                        // double.Equals treats NaN as equal to NaN, unlike ==, so this test
                        // detects a missing bound.
                        m_manualLowers[i].EditValue = low.Equals(double.NaN) ? String.Empty : low.ToString();
                        // ToString here and TryParse in ApplyBeadValue both use the current
                        // culture, so a shown value parses back to the same number.
                        m_manualUppers[i].EditValue = hi.Equals(double.NaN) ? String.Empty : hi.ToString();

                        // A row is checked unless both of its bounds are NaN. A single open bound
                        // still counts as set.
                        m_manualChecks[i].Checked = Double.Equals(low, double.NaN) && Double.Equals(hi, double.NaN) ? false : true;
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Rejects only checked rows where both boxes parse and lower is greater than upper. Empty
        /// or unparsable boxes pass here and are stored as NaN by ApplyBeadValue. Equal bounds are
        /// allowed.
        /// </summary>
        private bool ValidateManual()
        {
            // Stays true unless a checked row fails the lower-not-above-upper test.
            bool success = true;

            for (int i = 0; i < M_COUNT; i++)
            {
                double lo;
                double hi;

                // The && chain skips unchecked rows before any parsing happens. For example, a
                // checked row with lower "5" and upper "3" fails the test, while lower "5" and
                // upper "" passes because the second parse fails.
                if (m_manualChecks[i].Checked && double.TryParse(m_manualLowers[i].EditValue.ToString(), out lo) &&
                    double.TryParse(m_manualUppers[i].EditValue.ToString(), out hi) && lo > hi)
                {
                    success = false;
                    // Stops at the first bad row, so only one message is shown even when several
                    // rows are wrong.
                    break;
                }
            }
            if (!success)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("Please make sure your lower bound values are less than your upper bound values.",
        "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return success;
        }


        /// <summary>
        /// Writes the manual rows to every selected bead. Beads with no threshold value are
        /// skipped.
        /// </summary>
        private void Apply()
        {
            // Returns row handles, not beads. GetRow turns each handle back into the bound object.
            // When All analytes is checked, this is every row.
            int[] rows = gridView1.GetSelectedRows();

            foreach (int i in rows)
            {
                CSMLxThresholdValue val = Controller.GetBeadValue(gridView1.GetRow(i));

                if (val != null)
                {
                    // Only the manual bounds and ManualSelected of this value are changed. The
                    // general settings are written separately by update_QCvalues.
                    ApplyBeadValue(val);
                }
            }
        }

        /// <summary>
        /// Unchecked rows are cleared to NaN on both bounds. In checked rows, a box that does not
        /// parse also becomes NaN, which leaves that side open. For example, a checked row with
        /// lower "10" and upper "" stores (10, NaN).
        /// </summary>
        private void ApplyBeadValue(CSMLxThresholdValue val)
        {
            bool isChecked = false;

            #region manual
            for (int i = 0; i < val.ManualData.Count && i < M_COUNT; i++)
            {
                // The bound pair is fetched by the row's caption, using the same row-to-key
                // mapping as gridView1_FocusedRowChanged.
                CMPoint<double> p = val.ManualData[m_manualChecks[i].Text];

                if (m_manualChecks[i].Checked)
                {
                    isChecked = true;

                    double x;
                    p.X = double.TryParse(m_manualLowers[i].EditValue.ToString(), out x) ? x : double.NaN;
                    double y;
                    p.Y = double.TryParse(m_manualUppers[i].EditValue.ToString(), out y) ? y : double.NaN;
                }
                else
                {
                    p.X = p.Y = double.NaN; //clear
                }
            }
            #endregion

            // ManualSelected is true if at least one row was checked for this bead.
            val.ManualSelected = isChecked;
        }

        /// <summary>
        /// Validates before writing. If validation fails, no bead is changed.
        /// </summary>
        private void applyBtn_Click(object sender, EventArgs e)
        {
            if (!ValidateManual())
            {
                return;
            }
            Apply();
        }

        /// <summary>
        /// OK does not call Apply. Manual rows reach the beads only through the Apply button.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            if (!ValidateManual())
            {
                return;
            }

            // The controller is updated before the outlier warning. Choosing Cancel in the warning
            // still leaves these values written, but the dialog stays open.
            update_QCvalues();

            // The warning is shown only when Mark as outlier is checked. Otherwise the dialog
            // closes with OK right away.
            if (setOutlierChkEdit.Checked)
            {
                String sMessage = "You chose to automatically set outliers on the wells whose values are outside of the threshold. " + 
                             "\n\nThis will initiate the re-calculation of group average and standard deviation. " +
                             "\nBackground values may also change if any background well is set as outlier. \n";

                if (DevExpress.XtraEditors.XtraMessageBox.Show(sMessage,
                    "Automatic Outliers", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning)
                    == DialogResult.Cancel)
                {
                    return;
                }
            }
            // The caller reads the result from DialogResult. Cancel is wired through CancelButton
            // instead.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Opens the LLOD well picker on a plain click as well as on the arrow.
        /// </summary>
        private void selectWellBtn_Click_1(object sender, EventArgs e)
        {
            selectWellBtn.ShowDropDown();
        }

        private void llodChk_CheckedChanged(object sender, EventArgs e)
        {
            // A single chained assignment enables or disables the picker, the Stdev combo and the
            // results button together.
            selectWellBtn.Enabled = llodCmBx.Enabled = llodResultsBtn.Enabled = llodChk.Checked;
            if (llodChk.Checked)
            {
                chkllodExcludeSelected.Enabled = true;
            }
            else
            {
                chkllodExcludeSelected.Enabled = false;
            }
        }

        private void cvChk_CheckedChanged(object sender, EventArgs e)
        {
            // cvEdit starts disabled in the designer, so it can be edited only while the %CV box
            // is checked.
            cvEdit.Enabled = cvChk.Checked;
        }

        /// <summary>
        /// Only the Manual tab supports per-analyte selection. Every other tab forces All analytes
        /// on and locks it, which also selects every grid row through allChkEdit_CheckedChanged.
        /// </summary>
        private void xtraTabControl1_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            // Leaving the Manual page turns All analytes on and disables it. Returning to the
            // Manual page turns it off and unlocks the grid, but keeps the rows that SelectAll
            // selected.
            if (xtraTabControl1.SelectedTabPage == manualPage)
            {
                allChkEdit.Checked = false;
                allChkEdit.Enabled = true;
                memoEdit1.Text = ("This tool helps you flag and optionally set as an outlier any well whose value is outside of the range defined" +
                              " by the thresholds. Thresholds can be assigned using the Manual method for: \r\n\r\n- A single selected analyte "
                              + "\r\n- Multiple selected analytes \r\n- All analytes \r\n\r\nAfter each change please click the Apply button " 
                              + "to Save. Flagged wells will be included in calculations. Wells marked as outliers will be excluded from calculations.");
            }
            else
            {
                allChkEdit.Checked = true;
                allChkEdit.Enabled = false;
            }

            // These tests are independent. Only the test for the selected page matches, and it
            // replaces the help text.
            if (xtraTabControl1.SelectedTabPage == llodPage)
            {
                memoEdit1.Text = ("The Lower Limit of Detection or LLOD is defined as the lowest quantity of a substance that can be distinguished from the"
                    +" absence of that substance or a blank value within a stated confidence limit. Although the most accepted method of LLOD determination is" 
                    +" 3 standard deviations above the average background value, you can type any numeric value (e.g., -2.5) in the 'Stdev' textbox. \r\n\r\nThis tool" 
                    +" helps you flag and optionally set as an outlier any well whose value is below the LLOD. The LLOD calculation is performed for all"
                    +" analytes on a per analyte basis as defined by the criteria below. \r\n\r\nFlagged wells will be included in calculations."
                    +" Wells marked as outliers will be excluded from calculations.");
            }
            if (xtraTabControl1.SelectedTabPage == hlodPage)
            {
                memoEdit1.Text = ("The Upper Limit of Detection or ULOD is defined as the highest quantity of a substance within a stated confidence limit.\r\n\r\nThis tool helps you flag and" +
                " optionally set as an outlier any well whose value is above the ULOD. The ULOD calculation is performed for all analytes on a per analyte basis as defined by" +
                " the criteria below. The ULOD can be defined as any number of standard deviations  (e.g., -2.5) above the average high standard or control value(s). \r\n\r\nFlagged wells" +
                " will be included in calculations. Wells marked as outliers will be excluded from calculations.");
            }
            if (xtraTabControl1.SelectedTabPage == cvPage)
            {
                memoEdit1.Text = ("This tool helps you flag and optionally set as an outlier any replicate whose MFI %CV is outside of the range defined below. " +
                                  "\r\n\r\nFlagged wells will be included in calculations. Wells marked as outliers will be excluded from calculations.");
            }

            if (xtraTabControl1.SelectedTabPage == stdPage)
            {
                memoEdit1.Text = ("This tool helps you flag and optionally set as an outlier any well with an extrapolated concentration. Note: You must calculate concentrations" +
                                  " before you can use this feature." + "\r\n\r\nExtrapolation occurs when you are inferring or estimating concentrations for points that are within calculable limits but are" +
                                  " outside of the range of the standard curve. " + "\r\n\r\nFlagged wells will be included in calculations. Wells marked as outliers will be excluded from calculations.");
            }
        }

        /// <summary>
        /// Once a box holds 21 or more characters, every key except Backspace is suppressed. That
        /// includes Delete and the arrow keys.
        /// </summary>
        private void mfiLowEdit_KeyDown(object sender, KeyEventArgs e)
        {
            // Backspace is exempt so that the user can still shorten an over-long entry. For
            // example, with 21 characters already in the box, typing "5" is blocked but Backspace
            // deletes.
            if (e.KeyCode != Keys.Back)
            {
                if (((DevExpress.XtraEditors.TextEdit)sender).Text.Length >= 21)
                {
                    e.SuppressKeyPress = true;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Same as selectWellBtn_Click_1, but for the ULOD well picker.
        /// </summary>
        private void hlodDropDown_Click(object sender, EventArgs e)
        {
            hlodDropDown.ShowDropDown();
        }

        private void hlodchk_CheckedChanged(object sender, EventArgs e)
        {
            // Enables or disables the ULOD picker, combo and results button together, mirroring
            // llodChk_CheckedChanged.
            hlodDropDown.Enabled = hlodCombo.Enabled =  hlodResultsBtn.Enabled  = hlodchk.Checked;
            if (hlodchk.Checked)
            {
                chkhlodExcludeSelected.Enabled = true;
            }
            else
            {
                chkhlodExcludeSelected.Enabled = false;
            }

        }

        /// <summary>
        /// The flow is: validate, copy the controls into the controller, export its XML to the
        /// template dialog, then optionally load a chosen template back into the controller and the
        /// controls.
        /// </summary>
        private void TemplateBtn_Click(object sender, EventArgs e)
        {
            if (!ValidateManual())
            {
                return;
            }
            // The controller is refreshed from the controls first, so the XML passed to the
            // template manager reflects what is on screen.
            update_QCvalues();
            bool success = true;
            string errormsg = "";
            //打开下载界面来填写XML文件，进行按照已经写过的QCsetting来进行处理就可以了！
            XElement qc = Controller.GetXmlOutput();
            // The two parts are concatenated as they are. No separator is added between them here.
            string path = CMGlobals.g_CommonPath + Controller.DataPath;
            // The manager works on ".mxqc" files in that folder and is given the current settings
            // XML.
            CSMLxTemplateMgrQC qcmgr = new CSMLxTemplateMgrQC(path, ".mxqc", qc);
            // The template dialog is given the manager and the controller's current plate.
            CSMLxPlateTemplate tva = new CSMLxPlateTemplate(qcmgr, Controller.m_plate);
            try
            {
                if (tva.ShowDialog() == DialogResult.OK)
                {   
                     // The template is loaded from the file chosen in the template dialog.
                     qcsetting = (XElement)qcmgr.Load(qcmgr.LoadFileName);

                    //正确的type 向下进行
                    if((string)qcsetting.Element("QCManager").Element("globalSetting").Attribute("PlateType")== Controller.platetype)
                    {
                        // Only a template for the current plate type is applied. The controller
                        // loads it first, and then the controls are refreshed from the controller.
                        Controller.LoadQCSettings();

                        ApplyQCtoGUI();
                    }
                    else
                    {
                    
                        // On a mismatch, qcsetting still holds the rejected template, but neither
                        // the controller nor the controls are changed.
                        DevExpress.XtraEditors.XtraMessageBox.Show("The template "+(string)qcsetting.Element("Header").Attribute("Name")+
                            " does not match the current plate type.\n Please choose the appropriate template for the current plate.\n " +
                            "\n Suggestion: Please delete this template from the template list to avoid incorrect selection",
                    "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                // Records the failure so that the message is shown after the dialog has been
                // disposed.
                success = false;
                errormsg = ex.Message;
            }
            finally
            {
                // The template dialog is disposed on every path, including after an exception.
                // Exceptions are shown as a message after cleanup.
                tva.Dispose();
                tva = null;
            }

            if (!success)
            {
                    DevExpress.XtraEditors.XtraMessageBox.Show(errormsg,
                    "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        private void llodResultsBtn_Click(object sender, EventArgs e)
        {
            // A plain click does not raise the arrow handler, so it is called here first to fill
            // the grid before the drop-down opens.
            llodResultsBtn_ArrowClick(llodResultsBtn, null);
            llodResultsBtn.ShowDropDown();
        }

        /// <summary>
        /// Pushes the current LLOD inputs to the controller and rebuilds the shared results grid
        /// for LLOD. Text that does not parse as a number becomes NaN.
        /// </summary>
        private void llodResultsBtn_ArrowClick(object sender, EventArgs e)
        {
            Controller.ThresholdData.LLODSelected = llodChk.Checked;
            Controller.ThresholdData.LLODExcludeSelected = chkllodExcludeSelected.Checked;
            // Text that does not parse becomes NaN. With the designer default "3", the stored
            // value is 3; with an empty box, it is NaN.
            Controller.ThresholdData.LLODNumSD = double.TryParse(llodCmBx.Text, out var double0) ? double0 : double.NaN;
            // Stores the wells currently picked in the LLOD popup.
            Controller.ThresholdData.LLODWellList = miniPlatePopup.getSelected();
            CSMLxThresholdController.ThresholdMethods method = CSMLxThresholdController.ThresholdMethods.LLOD;
            // The controller builds a table for the LLOD method from the values stored just above.
            System.Data.DataTable dt = Controller.updateResultGrid(method);
            gridControl1.DataSource = dt;
            // Rebuilds the columns from the new table, because the LLOD and ULOD handlers bind
            // different tables to this same grid.
            gridControl1.DefaultView.PopulateColumns();
            // The height fits all rows plus a header row, with 20 pixels of padding. With
            // RowHeight 20 and 5 rows, 20*6+20 = 140. ResultsContainer's MaximumSize caps the
            // height at 300.
            ResultsContainer.Size = new System.Drawing.Size(gridControl1.Width, gridView2.RowHeight * (dt.Rows.Count + 1) + 20);
        }

        private void hlodResultsBtn_Click(object sender, EventArgs e)
        {
            // Fills the grid before opening the drop-down, as in llodResultsBtn_Click.
            hlodResultsBtn_ArrowClick(hlodResultsBtn, null);
            hlodResultsBtn.ShowDropDown();
        }

        /// <summary>
        /// Same as the LLOD handler, but for ULOD. It uses hlodMiniPlatePopup and fills the same
        /// results grid.
        /// </summary>
        private void hlodResultsBtn_ArrowClick(object sender, EventArgs e)
        {
            Controller.ThresholdData.HLODSelected = hlodchk.Checked;
            Controller.ThresholdData.HLODExcludeSelected = chkhlodExcludeSelected.Checked;
            Controller.ThresholdData.HLODNumSD = double.TryParse(hlodCombo.Text, out var double0) ? double0 : double.NaN;
            Controller.ThresholdData.HLODWellList = hlodMiniPlatePopup.getSelected();
            CSMLxThresholdController.ThresholdMethods method = CSMLxThresholdController.ThresholdMethods.ULOD;
            System.Data.DataTable dt = Controller.updateResultGrid(method);
            gridControl1.DataSource = dt;
            gridControl1.DefaultView.PopulateColumns();
            // Same sizing as for LLOD. For example, 10 rows give 20*11+20 = 240.
            ResultsContainer.Size = new System.Drawing.Size(gridControl1.Width, gridView2.RowHeight * (dt.Rows.Count + 1) + 20);
        }

        /// <summary>
        /// ==================准备提取从界面来的Qc setting的函数：
        /// </summary>
        private void update_QCvalues()
        {
            // Manual bounds are not touched here; they are written only by Apply. This method is
            // called by OK and by Template before the controller's data is used.
            Controller.ThresholdData.IsAllBeads = allChkEdit.Checked;
            Controller.ThresholdData.IsShowMarker = showChkEdit.Checked;
            Controller.ThresholdData.IsSetOutlier = setOutlierChkEdit.Checked;
            Controller.ThresholdData.LLODExcludeSelected = chkllodExcludeSelected.Checked;
            Controller.ThresholdData.HLODExcludeSelected = chkhlodExcludeSelected.Checked;
            Controller.ThresholdData.LLODSelected = llodChk.Checked;
            Controller.ThresholdData.HLODSelected = hlodchk.Checked;
            // An unparsable or empty Stdev becomes NaN. ApplyQCtoGUI shows NaN as an empty box, so
            // "" round-trips to "".
            Controller.ThresholdData.LLODNumSD = double.TryParse(llodCmBx.Text, out var double0) ? double0 : double.NaN;
            Controller.ThresholdData.HLODNumSD = double.TryParse(hlodCombo.Text, out var double1) ? double1 : double.NaN;
            Controller.ThresholdData.LLODWellList = miniPlatePopup.getSelected();
            Controller.ThresholdData.HLODWellList = hlodMiniPlatePopup.getSelected();

            Controller.ThresholdData.CvSelected = cvChk.Checked;
            Controller.ThresholdData.CvValue = double.TryParse(cvEdit.Text, out var double2) ? double2 : double.NaN;

            // Extrapolated values carry only an on/off flag and no number.
            Controller.ThresholdData.ExtraSelected = stdChk.Checked;
        }



        /// <summary>
        /// Reverse of update_QCvalues: pushes ThresholdData into the controls. NaN numbers are
        /// shown as empty text.
        /// </summary>
        private void ApplyQCtoGUI()
        {
            // Setting these check boxes raises their CheckedChanged handlers where a value
            // changes. For All analytes, that re-locks the grid and selects every row.
            allChkEdit.Checked = Controller.ThresholdData.IsAllBeads;
            showChkEdit.Checked = Controller.ThresholdData.IsShowMarker;
            setOutlierChkEdit.Checked = Controller.ThresholdData.IsSetOutlier;
            // The handler never reads its arguments, so null is passed. This reloads the manual
            // rows for the focused bead from the loaded settings.
            gridView1_FocusedRowChanged(this, null);

            //选定相应的LLOD的值

            llodChk.Checked = Controller.ThresholdData.LLODSelected;
            chkllodExcludeSelected.Checked = Controller.ThresholdData.LLODExcludeSelected;
            llodCmBx.Text = (Controller.ThresholdData.LLODNumSD.Equals(double.NaN) ? String.Empty : Controller.ThresholdData.LLODNumSD.ToString());

            // Restores the popup's well selection from the stored list, the reverse of
            // getSelected.
            miniPlatePopup.SelectWells(Controller.ThresholdData.LLODWellList);


            //选定相应的HLOD的值
            hlodchk.Checked = Controller.ThresholdData.HLODSelected;  
            chkhlodExcludeSelected.Checked = Controller.ThresholdData.HLODExcludeSelected;
            hlodCombo.Text = (Controller.ThresholdData.HLODNumSD.Equals(double.NaN) ? String.Empty : Controller.ThresholdData.HLODNumSD.ToString());

            hlodMiniPlatePopup.SelectWells(Controller.ThresholdData.HLODWellList);



            //选定CV值，以及相应的比较值

            cvChk.Checked = Controller.ThresholdData.CvSelected;
            // NaN is shown as an empty box, matching how update_QCvalues turns an empty box into
            // NaN.
            cvEdit.Text = (Controller.ThresholdData.CvValue.Equals(double.NaN) ? String.Empty : Controller.ThresholdData.CvValue.ToString());


            stdChk.Checked = Controller.ThresholdData.ExtraSelected;
        }

        /// <summary>
        /// components owns the items created with it, among them barManager1 and ResultsContainer.
        /// The rest are disposed as child controls by the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds all controls. Every tab page starts hidden, and every manual row starts hidden
        /// and disabled. lower1, upper1, lower3, upper3, cvEdit and both Stdev combos use the
        /// length-limiting KeyDown handler. Both results buttons drop down the same
        /// ResultsContainer. cancelBtn returns Cancel through CancelButton. Both Stdev combos
        /// default to "3" with the choices 3, 2 and 1. Init later replaces the masks set here on
        /// the manual edits.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.setOutlierChkEdit = new DevExpress.XtraEditors.CheckEdit();
            this.showChkEdit = new DevExpress.XtraEditors.CheckEdit();
            this.allChkEdit = new DevExpress.XtraEditors.CheckEdit();
            this.beadGrid = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.applyBtn = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.upper2 = new DevExpress.XtraEditors.TextEdit();
            this.lower2 = new DevExpress.XtraEditors.TextEdit();
            this.upper3 = new DevExpress.XtraEditors.TextEdit();
            this.lower3 = new DevExpress.XtraEditors.TextEdit();
            this.lower1 = new DevExpress.XtraEditors.TextEdit();
            this.checkEdit2 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit3 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit1 = new DevExpress.XtraEditors.CheckEdit();
            this.okBtn = new DevExpress.XtraEditors.SimpleButton();
            this.cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.memoEdit1 = new DevExpress.XtraEditors.MemoEdit();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.manualPage = new DevExpress.XtraTab.XtraTabPage();
            this.checkEdit4 = new DevExpress.XtraEditors.CheckEdit();
            this.lower4 = new DevExpress.XtraEditors.TextEdit();
            this.upper4 = new DevExpress.XtraEditors.TextEdit();
            this.upper1 = new DevExpress.XtraEditors.TextEdit();
            this.llodPage = new DevExpress.XtraTab.XtraTabPage();
            this.llodResultsBtn = new DevExpress.XtraEditors.DropDownButton();
            this.ResultsContainer = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.chkllodExcludeSelected = new DevExpress.XtraEditors.CheckEdit();
            this.llodChk = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.selectWellBtn = new DevExpress.XtraEditors.DropDownButton();
            this.miniPlatePopup = new CSMLxMiniPlatePopup();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.llodCmBx = new DevExpress.XtraEditors.ComboBoxEdit();
            this.hlodPage = new DevExpress.XtraTab.XtraTabPage();
            this.hlodResultsBtn = new DevExpress.XtraEditors.DropDownButton();
            this.chkhlodExcludeSelected = new DevExpress.XtraEditors.CheckEdit();
            this.hlodchk = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.hlodDropDown = new DevExpress.XtraEditors.DropDownButton();
            this.hlodMiniPlatePopup = new CSMLxMiniPlatePopup();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.hlodCombo = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cvPage = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.cvEdit = new DevExpress.XtraEditors.TextEdit();
            this.cvChk = new DevExpress.XtraEditors.CheckEdit();
            this.stdPage = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.stdChk = new DevExpress.XtraEditors.CheckEdit();
            this.TemplateBtn = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.setOutlierChkEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.showChkEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.allChkEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beadGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upper2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lower2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upper3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lower3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lower1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.manualPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit4.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lower4.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upper4.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upper1.Properties)).BeginInit();
            this.llodPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ResultsContainer)).BeginInit();
            this.ResultsContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkllodExcludeSelected.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.llodChk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.miniPlatePopup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.llodCmBx.Properties)).BeginInit();
            this.hlodPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkhlodExcludeSelected.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hlodchk.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hlodMiniPlatePopup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hlodCombo.Properties)).BeginInit();
            this.cvPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cvEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cvChk.Properties)).BeginInit();
            this.stdPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.stdChk.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.setOutlierChkEdit);
            this.groupControl1.Controls.Add(this.showChkEdit);
            this.groupControl1.Location = new System.Drawing.Point(145, 146);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(377, 75);
            this.groupControl1.TabIndex = 0;
            this.groupControl1.Text = "Settings";
            // 
            // setOutlierChkEdit
            // 
            this.setOutlierChkEdit.Location = new System.Drawing.Point(219, 37);
            this.setOutlierChkEdit.Name = "setOutlierChkEdit";
            this.setOutlierChkEdit.Properties.Caption = "Mark as outlier";
            this.setOutlierChkEdit.Size = new System.Drawing.Size(103, 19);
            this.setOutlierChkEdit.TabIndex = 1;
            // 
            // showChkEdit
            // 
            this.showChkEdit.Location = new System.Drawing.Point(34, 37);
            this.showChkEdit.Name = "showChkEdit";
            this.showChkEdit.Properties.Caption = "Flag wells outside range";
            this.showChkEdit.Size = new System.Drawing.Size(138, 19);
            this.showChkEdit.TabIndex = 0;
            // 
            // allChkEdit
            // 
            this.allChkEdit.Location = new System.Drawing.Point(5, 5);
            this.allChkEdit.Name = "allChkEdit";
            this.allChkEdit.Properties.Caption = "All analytes";
            this.allChkEdit.Size = new System.Drawing.Size(98, 19);
            this.allChkEdit.TabIndex = 3;
            this.allChkEdit.CheckedChanged += new System.EventHandler(this.allChkEdit_CheckedChanged);
            // 
            // beadGrid
            // 
            this.beadGrid.Dock = System.Windows.Forms.DockStyle.Bottom;
            gridLevelNode1.RelationName = "Level1";
            this.beadGrid.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.beadGrid.Location = new System.Drawing.Point(2, 30);
            this.beadGrid.MainView = this.gridView1;
            this.beadGrid.Name = "beadGrid";
            this.beadGrid.Size = new System.Drawing.Size(125, 371);
            this.beadGrid.TabIndex = 2;
            this.beadGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1});
            this.gridView1.GridControl = this.beadGrid;
            this.gridView1.Name = "gridView1";
            // 
            // gridColumn1
            // 
            this.gridColumn1.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn1.Caption = "Analyte";
            this.gridColumn1.FieldName = "BeadName";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 0;
            // 
            // applyBtn
            // 
            this.applyBtn.Location = new System.Drawing.Point(259, 130);
            this.applyBtn.Name = "applyBtn";
            this.applyBtn.Size = new System.Drawing.Size(79, 23);
            this.applyBtn.TabIndex = 9;
            this.applyBtn.Text = "Apply";
            this.applyBtn.Click += new System.EventHandler(this.applyBtn_Click);
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(284, 7);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(29, 13);
            this.labelControl5.TabIndex = 19;
            this.labelControl5.Text = "Upper";
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(169, 7);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(29, 13);
            this.labelControl4.TabIndex = 18;
            this.labelControl4.Text = "Lower";
            // 
            // upper2
            // 
            this.upper2.Enabled = false;
            this.upper2.Location = new System.Drawing.Point(248, 50);
            this.upper2.Name = "upper2";
            this.upper2.Properties.Appearance.Options.UseTextOptions = true;
            this.upper2.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.upper2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.upper2.Properties.Mask.EditMask = "##########";
            this.upper2.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.upper2.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.upper2.Size = new System.Drawing.Size(90, 20);
            this.upper2.TabIndex = 5;
            this.upper2.Visible = false;
            // 
            // lower2
            // 
            this.lower2.Enabled = false;
            this.lower2.Location = new System.Drawing.Point(140, 50);
            this.lower2.Name = "lower2";
            this.lower2.Properties.Appearance.Options.UseTextOptions = true;
            this.lower2.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lower2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.lower2.Properties.Mask.EditMask = "##########";
            this.lower2.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.lower2.Properties.Mask.ShowPlaceHolders = false;
            this.lower2.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.lower2.Size = new System.Drawing.Size(90, 20);
            this.lower2.TabIndex = 4;
            this.lower2.Visible = false;
            // 
            // upper3
            // 
            this.upper3.Enabled = false;
            this.upper3.Location = new System.Drawing.Point(248, 74);
            this.upper3.Name = "upper3";
            this.upper3.Properties.Appearance.Options.UseTextOptions = true;
            this.upper3.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.upper3.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.upper3.Properties.Mask.EditMask = "((\\d{1,10})\\.(\\d{2}))";
            this.upper3.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.upper3.Properties.Mask.ShowPlaceHolders = false;
            this.upper3.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.upper3.Size = new System.Drawing.Size(90, 20);
            this.upper3.TabIndex = 8;
            this.upper3.Visible = false;
            this.upper3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mfiLowEdit_KeyDown);
            // 
            // lower3
            // 
            this.lower3.Enabled = false;
            this.lower3.Location = new System.Drawing.Point(140, 74);
            this.lower3.Name = "lower3";
            this.lower3.Properties.Appearance.Options.UseTextOptions = true;
            this.lower3.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lower3.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.lower3.Properties.Mask.EditMask = "((\\d{1,10})\\.(\\d{2}))";
            this.lower3.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.lower3.Properties.Mask.ShowPlaceHolders = false;
            this.lower3.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.lower3.Size = new System.Drawing.Size(90, 20);
            this.lower3.TabIndex = 7;
            this.lower3.Visible = false;
            this.lower3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mfiLowEdit_KeyDown);
            // 
            // lower1
            // 
            this.lower1.Enabled = false;
            this.lower1.Location = new System.Drawing.Point(140, 26);
            this.lower1.Name = "lower1";
            this.lower1.Properties.Appearance.Options.UseTextOptions = true;
            this.lower1.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lower1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.lower1.Properties.Mask.EditMask = "(\\d|-)?\\d*\\.?\\d*";
            this.lower1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.lower1.Properties.Mask.ShowPlaceHolders = false;
            this.lower1.Properties.MaxLength = 12;
            this.lower1.Size = new System.Drawing.Size(90, 20);
            this.lower1.TabIndex = 1;
            this.lower1.Visible = false;
            this.lower1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mfiLowEdit_KeyDown);
            // 
            // checkEdit2
            // 
            this.checkEdit2.Location = new System.Drawing.Point(31, 51);
            this.checkEdit2.Name = "checkEdit2";
            this.checkEdit2.Properties.Caption = "";
            this.checkEdit2.Size = new System.Drawing.Size(103, 19);
            this.checkEdit2.TabIndex = 3;
            this.checkEdit2.Visible = false;
            this.checkEdit2.CheckedChanged += new System.EventHandler(this.mfiChk_CheckedChanged);
            // 
            // checkEdit3
            // 
            this.checkEdit3.Location = new System.Drawing.Point(31, 75);
            this.checkEdit3.Name = "checkEdit3";
            this.checkEdit3.Properties.Caption = "";
            this.checkEdit3.Size = new System.Drawing.Size(103, 19);
            this.checkEdit3.TabIndex = 6;
            this.checkEdit3.Visible = false;
            this.checkEdit3.CheckedChanged += new System.EventHandler(this.mfiChk_CheckedChanged);
            // 
            // checkEdit1
            // 
            this.checkEdit1.Location = new System.Drawing.Point(31, 27);
            this.checkEdit1.Name = "checkEdit1";
            this.checkEdit1.Properties.Caption = "";
            this.checkEdit1.Size = new System.Drawing.Size(103, 19);
            this.checkEdit1.TabIndex = 0;
            this.checkEdit1.Visible = false;
            this.checkEdit1.CheckedChanged += new System.EventHandler(this.mfiChk_CheckedChanged);
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(366, 429);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 3;
            this.okBtn.Text = "OK";
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(447, 429);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 4;
            this.cancelBtn.Text = "Close";
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.allChkEdit);
            this.panelControl1.Controls.Add(this.beadGrid);
            this.panelControl1.Location = new System.Drawing.Point(12, 12);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(129, 403);
            this.panelControl1.TabIndex = 5;
            // 
            // memoEdit1
            // 
            this.memoEdit1.EditValue = "This is a test";
            this.memoEdit1.Location = new System.Drawing.Point(145, 13);
            this.memoEdit1.Name = "memoEdit1";
            this.memoEdit1.Properties.AllowFocused = false;
            this.memoEdit1.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.memoEdit1.Properties.Appearance.ForeColor = System.Drawing.Color.Black;
            this.memoEdit1.Properties.Appearance.Options.UseBackColor = true;
            this.memoEdit1.Properties.Appearance.Options.UseForeColor = true;
            this.memoEdit1.Properties.ReadOnly = true;
            this.memoEdit1.Size = new System.Drawing.Size(377, 128);
            this.memoEdit1.TabIndex = 6;
            // 
            // xtraTabControl1
            // 
            this.xtraTabControl1.Location = new System.Drawing.Point(145, 227);
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.manualPage;
            this.xtraTabControl1.Size = new System.Drawing.Size(378, 188);
            this.xtraTabControl1.TabIndex = 7;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.manualPage,
            this.llodPage,
            this.hlodPage,
            this.cvPage,
            this.stdPage});
            this.xtraTabControl1.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.xtraTabControl1_SelectedPageChanged);
            // 
            // manualPage
            // 
            this.manualPage.Controls.Add(this.checkEdit4);
            this.manualPage.Controls.Add(this.lower4);
            this.manualPage.Controls.Add(this.upper4);
            this.manualPage.Controls.Add(this.upper1);
            this.manualPage.Controls.Add(this.applyBtn);
            this.manualPage.Controls.Add(this.checkEdit1);
            this.manualPage.Controls.Add(this.checkEdit3);
            this.manualPage.Controls.Add(this.checkEdit2);
            this.manualPage.Controls.Add(this.lower1);
            this.manualPage.Controls.Add(this.labelControl5);
            this.manualPage.Controls.Add(this.labelControl4);
            this.manualPage.Controls.Add(this.lower3);
            this.manualPage.Controls.Add(this.upper2);
            this.manualPage.Controls.Add(this.upper3);
            this.manualPage.Controls.Add(this.lower2);
            this.manualPage.Name = "manualPage";
            this.manualPage.PageVisible = false;
            this.manualPage.Size = new System.Drawing.Size(371, 159);
            this.manualPage.Text = "Manual";
            // 
            // checkEdit4
            // 
            this.checkEdit4.Location = new System.Drawing.Point(31, 99);
            this.checkEdit4.Name = "checkEdit4";
            this.checkEdit4.Properties.Caption = "";
            this.checkEdit4.Size = new System.Drawing.Size(103, 19);
            this.checkEdit4.TabIndex = 23;
            this.checkEdit4.Visible = false;
            this.checkEdit4.CheckedChanged += new System.EventHandler(this.mfiChk_CheckedChanged);
            // 
            // lower4
            // 
            this.lower4.Enabled = false;
            this.lower4.Location = new System.Drawing.Point(140, 98);
            this.lower4.Name = "lower4";
            this.lower4.Properties.Appearance.Options.UseTextOptions = true;
            this.lower4.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lower4.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.lower4.Properties.Mask.EditMask = "((\\d{1,10})\\.(\\d{2}))";
            this.lower4.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.lower4.Properties.Mask.ShowPlaceHolders = false;
            this.lower4.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.lower4.Size = new System.Drawing.Size(90, 20);
            this.lower4.TabIndex = 24;
            this.lower4.Visible = false;
            // 
            // upper4
            // 
            this.upper4.Enabled = false;
            this.upper4.Location = new System.Drawing.Point(248, 98);
            this.upper4.Name = "upper4";
            this.upper4.Properties.Appearance.Options.UseTextOptions = true;
            this.upper4.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.upper4.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.upper4.Properties.Mask.EditMask = "((\\d{1,10})\\.(\\d{2}))";
            this.upper4.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.upper4.Properties.Mask.ShowPlaceHolders = false;
            this.upper4.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.upper4.Size = new System.Drawing.Size(90, 20);
            this.upper4.TabIndex = 25;
            this.upper4.Visible = false;
            // 
            // upper1
            // 
            this.upper1.Enabled = false;
            this.upper1.Location = new System.Drawing.Point(248, 26);
            this.upper1.Name = "upper1";
            this.upper1.Properties.Appearance.Options.UseTextOptions = true;
            this.upper1.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.upper1.Properties.Mask.EditMask = "((\\d{1,10})*\\.(\\d{0,2}))";
            this.upper1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.upper1.Size = new System.Drawing.Size(90, 20);
            this.upper1.TabIndex = 2;
            this.upper1.Visible = false;
            this.upper1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mfiLowEdit_KeyDown);
            // 
            // llodPage
            // 
            this.llodPage.Controls.Add(this.llodResultsBtn);
            this.llodPage.Controls.Add(this.chkllodExcludeSelected);
            this.llodPage.Controls.Add(this.llodChk);
            this.llodPage.Controls.Add(this.labelControl11);
            this.llodPage.Controls.Add(this.selectWellBtn);
            this.llodPage.Controls.Add(this.labelControl7);
            this.llodPage.Controls.Add(this.labelControl6);
            this.llodPage.Controls.Add(this.llodCmBx);
            this.llodPage.Name = "llodPage";
            this.llodPage.PageVisible = false;
            this.llodPage.Size = new System.Drawing.Size(371, 159);
            this.llodPage.Text = "LLOD";
            // 
            // llodResultsBtn
            // 
            this.llodResultsBtn.DropDownControl = this.ResultsContainer;
            this.llodResultsBtn.Enabled = false;
            this.llodResultsBtn.Location = new System.Drawing.Point(135, 123);
            this.llodResultsBtn.MenuManager = this.barManager1;
            this.llodResultsBtn.Name = "llodResultsBtn";
            this.llodResultsBtn.Size = new System.Drawing.Size(100, 23);
            this.llodResultsBtn.TabIndex = 8;
            this.llodResultsBtn.Text = "LLOD Values";
            this.llodResultsBtn.ArrowButtonClick += new System.EventHandler(this.llodResultsBtn_ArrowClick);
            this.llodResultsBtn.Click += new System.EventHandler(this.llodResultsBtn_Click);
            // 
            // ResultsContainer
            // 
            this.ResultsContainer.AutoSize = true;
            this.ResultsContainer.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.ResultsContainer.Controls.Add(this.gridControl1);
            this.ResultsContainer.Location = new System.Drawing.Point(79, 421);
            this.ResultsContainer.Manager = this.barManager1;
            this.ResultsContainer.MaximumSize = new System.Drawing.Size(200, 300);
            this.ResultsContainer.MinimumSize = new System.Drawing.Size(200, 25);
            this.ResultsContainer.Name = "ResultsContainer";
            this.ResultsContainer.Size = new System.Drawing.Size(200, 215);
            this.ResultsContainer.TabIndex = 15;
            this.ResultsContainer.Visible = false;
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.MainView = this.gridView2;
            this.gridControl1.MenuManager = this.barManager1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(200, 215);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView2});
            // 
            // gridView2
            // 
            this.gridView2.GridControl = this.gridControl1;
            this.gridView2.Name = "gridView2";
            this.gridView2.OptionsBehavior.Editable = false;
            this.gridView2.OptionsBehavior.ReadOnly = true;
            this.gridView2.OptionsCustomization.AllowColumnMoving = false;
            this.gridView2.OptionsCustomization.AllowFilter = false;
            this.gridView2.OptionsCustomization.AllowGroup = false;
            this.gridView2.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridView2.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView2.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView2.OptionsSelection.MultiSelect = true;
            this.gridView2.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            this.gridView2.OptionsView.ShowDetailButtons = false;
            this.gridView2.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView2.OptionsView.ShowGroupExpandCollapseButtons = false;
            this.gridView2.OptionsView.ShowGroupPanel = false;
            this.gridView2.OptionsView.ShowIndicator = false;
            this.gridView2.OptionsView.ShowPreviewLines = false;
            this.gridView2.RowHeight = 20;
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.MaxItemId = 0;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(535, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 462);
            this.barDockControlBottom.Size = new System.Drawing.Size(535, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 462);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(535, 0);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 462);
            // 
            // chkllodExcludeSelected
            // 
            this.chkllodExcludeSelected.Location = new System.Drawing.Point(136, 32);
            this.chkllodExcludeSelected.MenuManager = this.barManager1;
            this.chkllodExcludeSelected.Name = "chkllodExcludeSelected";
            this.chkllodExcludeSelected.Properties.Caption = "Exclude selected wells from outlier marking";
            this.chkllodExcludeSelected.Size = new System.Drawing.Size(232, 19);
            this.chkllodExcludeSelected.TabIndex = 7;
            // 
            // llodChk
            // 
            this.llodChk.Location = new System.Drawing.Point(19, 32);
            this.llodChk.Name = "llodChk";
            this.llodChk.Properties.Caption = "Calculate LLOD";
            this.llodChk.Size = new System.Drawing.Size(110, 19);
            this.llodChk.TabIndex = 6;
            this.llodChk.CheckedChanged += new System.EventHandler(this.llodChk_CheckedChanged);
            // 
            // labelControl11
            // 
            this.labelControl11.Location = new System.Drawing.Point(21, 13);
            this.labelControl11.Name = "labelControl11";
            this.labelControl11.Size = new System.Drawing.Size(77, 13);
            this.labelControl11.TabIndex = 5;
            this.labelControl11.Text = "For all analytes:";
            // 
            // selectWellBtn
            // 
            this.selectWellBtn.DropDownControl = this.miniPlatePopup;
            this.selectWellBtn.Enabled = false;
            this.selectWellBtn.Location = new System.Drawing.Point(61, 57);
            this.selectWellBtn.MenuManager = this.barManager1;
            this.selectWellBtn.Name = "selectWellBtn";
            this.selectWellBtn.Size = new System.Drawing.Size(249, 26);
            this.selectWellBtn.TabIndex = 4;
            this.selectWellBtn.Text = "Select wells to be used in LLOD calculation";
            this.selectWellBtn.Click += new System.EventHandler(this.selectWellBtn_Click_1);
            // 
            // miniPlatePopup
            // 
            this.miniPlatePopup.AutoSize = true;
            this.miniPlatePopup.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.miniPlatePopup.GridFont = new System.Drawing.Font("Microsoft Sans Serif", 6.5F);
            this.miniPlatePopup.Location = new System.Drawing.Point(0, 0);
            this.miniPlatePopup.MaximumSize = new System.Drawing.Size(640, 480);
            this.miniPlatePopup.Name = "miniPlatePopup";
            this.miniPlatePopup.Size = new System.Drawing.Size(400, 200);
            this.miniPlatePopup.TabIndex = 0;
            this.miniPlatePopup.Visible = false;
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(271, 100);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(40, 13);
            this.labelControl7.TabIndex = 2;
            this.labelControl7.Text = " * Stdev";
            // 
            // labelControl6
            // 
            this.labelControl6.Location = new System.Drawing.Point(21, 100);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(182, 13);
            this.labelControl6.TabIndex = 1;
            this.labelControl6.Text = "LLOD = Mean MFI of selected wells + ";
            // 
            // llodCmBx
            // 
            this.llodCmBx.EditValue = "3";
            this.llodCmBx.Enabled = false;
            this.llodCmBx.Location = new System.Drawing.Point(209, 97);
            this.llodCmBx.Name = "llodCmBx";
            this.llodCmBx.Properties.Appearance.Options.UseTextOptions = true;
            this.llodCmBx.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.llodCmBx.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.llodCmBx.Properties.Items.AddRange(new object[] {
            "3",
            "2",
            "1"});
            this.llodCmBx.Size = new System.Drawing.Size(56, 20);
            this.llodCmBx.TabIndex = 0;
            this.llodCmBx.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mfiLowEdit_KeyDown);
            // 
            // hlodPage
            // 
            this.hlodPage.Controls.Add(this.hlodResultsBtn);
            this.hlodPage.Controls.Add(this.chkhlodExcludeSelected);
            this.hlodPage.Controls.Add(this.hlodchk);
            this.hlodPage.Controls.Add(this.labelControl9);
            this.hlodPage.Controls.Add(this.hlodDropDown);
            this.hlodPage.Controls.Add(this.labelControl12);
            this.hlodPage.Controls.Add(this.labelControl13);
            this.hlodPage.Controls.Add(this.hlodCombo);
            this.hlodPage.Name = "hlodPage";
            this.hlodPage.PageVisible = false;
            this.hlodPage.Size = new System.Drawing.Size(371, 159);
            this.hlodPage.Text = "ULOD";
            // 
            // hlodResultsBtn
            // 
            this.hlodResultsBtn.DropDownControl = this.ResultsContainer;
            this.hlodResultsBtn.Enabled = false;
            this.hlodResultsBtn.Location = new System.Drawing.Point(135, 123);
            this.hlodResultsBtn.MenuManager = this.barManager1;
            this.hlodResultsBtn.Name = "hlodResultsBtn";
            this.hlodResultsBtn.Size = new System.Drawing.Size(100, 23);
            this.hlodResultsBtn.TabIndex = 14;
            this.hlodResultsBtn.Text = "ULOD Values";
            this.hlodResultsBtn.ArrowButtonClick += new System.EventHandler(this.hlodResultsBtn_ArrowClick);
            this.hlodResultsBtn.Click += new System.EventHandler(this.hlodResultsBtn_Click);
            // 
            // chkhlodExcludeSelected
            // 
            this.chkhlodExcludeSelected.Location = new System.Drawing.Point(136, 32);
            this.chkhlodExcludeSelected.MenuManager = this.barManager1;
            this.chkhlodExcludeSelected.Name = "chkhlodExcludeSelected";
            this.chkhlodExcludeSelected.Properties.Caption = "Exclude selected wells from outlier marking";
            this.chkhlodExcludeSelected.Size = new System.Drawing.Size(232, 19);
            this.chkhlodExcludeSelected.TabIndex = 13;
            // 
            // hlodchk
            // 
            this.hlodchk.Location = new System.Drawing.Point(19, 32);
            this.hlodchk.Name = "hlodchk";
            this.hlodchk.Properties.Caption = "Calculate ULOD";
            this.hlodchk.Size = new System.Drawing.Size(113, 19);
            this.hlodchk.TabIndex = 12;
            this.hlodchk.CheckedChanged += new System.EventHandler(this.hlodchk_CheckedChanged);
            // 
            // labelControl9
            // 
            this.labelControl9.Location = new System.Drawing.Point(21, 13);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new System.Drawing.Size(77, 13);
            this.labelControl9.TabIndex = 11;
            this.labelControl9.Text = "For all analytes:";
            // 
            // hlodDropDown
            // 
            this.hlodDropDown.DropDownControl = this.hlodMiniPlatePopup;
            this.hlodDropDown.Enabled = false;
            this.hlodDropDown.Location = new System.Drawing.Point(61, 57);
            this.hlodDropDown.MenuManager = this.barManager1;
            this.hlodDropDown.Name = "hlodDropDown";
            this.hlodDropDown.Size = new System.Drawing.Size(249, 26);
            this.hlodDropDown.TabIndex = 10;
            this.hlodDropDown.Text = "Select wells to be used in ULOD calculation";
            this.hlodDropDown.Click += new System.EventHandler(this.hlodDropDown_Click);
            // 
            // hlodMiniPlatePopup
            // 
            this.hlodMiniPlatePopup.AutoSize = true;
            this.hlodMiniPlatePopup.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.hlodMiniPlatePopup.GridFont = new System.Drawing.Font("Microsoft Sans Serif", 6.5F);
            this.hlodMiniPlatePopup.Location = new System.Drawing.Point(0, 0);
            this.hlodMiniPlatePopup.MaximumSize = new System.Drawing.Size(640, 480);
            this.hlodMiniPlatePopup.Name = "miniPlatePopup";
            this.hlodMiniPlatePopup.Size = new System.Drawing.Size(400, 200);
            this.hlodMiniPlatePopup.TabIndex = 0;
            this.hlodMiniPlatePopup.Visible = false;
            // 
            // labelControl12
            // 
            this.labelControl12.Location = new System.Drawing.Point(271, 100);
            this.labelControl12.Name = "labelControl12";
            this.labelControl12.Size = new System.Drawing.Size(40, 13);
            this.labelControl12.TabIndex = 9;
            this.labelControl12.Text = " * Stdev";
            // 
            // labelControl13
            // 
            this.labelControl13.Location = new System.Drawing.Point(21, 100);
            this.labelControl13.Name = "labelControl13";
            this.labelControl13.Size = new System.Drawing.Size(184, 13);
            this.labelControl13.TabIndex = 8;
            this.labelControl13.Text = "ULOD = Mean MFI of selected wells + ";
            // 
            // hlodCombo
            // 
            this.hlodCombo.EditValue = "3";
            this.hlodCombo.Enabled = false;
            this.hlodCombo.Location = new System.Drawing.Point(209, 97);
            this.hlodCombo.Name = "hlodCombo";
            this.hlodCombo.Properties.Appearance.Options.UseTextOptions = true;
            this.hlodCombo.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.hlodCombo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.hlodCombo.Properties.Items.AddRange(new object[] {
            "3",
            "2",
            "1"});
            this.hlodCombo.Size = new System.Drawing.Size(56, 20);
            this.hlodCombo.TabIndex = 7;
            this.hlodCombo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mfiLowEdit_KeyDown);
            // 
            // cvPage
            // 
            this.cvPage.Controls.Add(this.labelControl8);
            this.cvPage.Controls.Add(this.cvEdit);
            this.cvPage.Controls.Add(this.cvChk);
            this.cvPage.Name = "cvPage";
            this.cvPage.PageVisible = false;
            this.cvPage.Size = new System.Drawing.Size(371, 159);
            this.cvPage.Text = "%CV";
            // 
            // labelControl8
            // 
            this.labelControl8.Location = new System.Drawing.Point(40, 46);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(77, 13);
            this.labelControl8.TabIndex = 2;
            this.labelControl8.Text = "For all analytes:";
            // 
            // cvEdit
            // 
            this.cvEdit.Enabled = false;
            this.cvEdit.Location = new System.Drawing.Point(237, 77);
            this.cvEdit.Name = "cvEdit";
            this.cvEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.cvEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.cvEdit.Size = new System.Drawing.Size(90, 20);
            this.cvEdit.TabIndex = 1;
            this.cvEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mfiLowEdit_KeyDown);
            // 
            // cvChk
            // 
            this.cvChk.Location = new System.Drawing.Point(38, 77);
            this.cvChk.Name = "cvChk";
            this.cvChk.Properties.Caption = "Set %CV threshold as greater than";
            this.cvChk.Size = new System.Drawing.Size(217, 19);
            this.cvChk.TabIndex = 0;
            this.cvChk.CheckedChanged += new System.EventHandler(this.cvChk_CheckedChanged);
            // 
            // stdPage
            // 
            this.stdPage.Controls.Add(this.labelControl10);
            this.stdPage.Controls.Add(this.stdChk);
            this.stdPage.Name = "stdPage";
            this.stdPage.PageVisible = false;
            this.stdPage.Size = new System.Drawing.Size(371, 159);
            this.stdPage.Text = "Extrapolated Values";
            // 
            // labelControl10
            // 
            this.labelControl10.Location = new System.Drawing.Point(40, 46);
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Size = new System.Drawing.Size(77, 13);
            this.labelControl10.TabIndex = 3;
            this.labelControl10.Text = "For all analytes:";
            // 
            // stdChk
            // 
            this.stdChk.Location = new System.Drawing.Point(38, 77);
            this.stdChk.Name = "stdChk";
            this.stdChk.Properties.Caption = "Enable Extrapolated Values identification";
            this.stdChk.Size = new System.Drawing.Size(283, 19);
            this.stdChk.TabIndex = 0;
            // 
            // TemplateBtn
            // 
            this.TemplateBtn.Location = new System.Drawing.Point(285, 429);
            this.TemplateBtn.Name = "TemplateBtn";
            this.TemplateBtn.Size = new System.Drawing.Size(75, 23);
            this.TemplateBtn.TabIndex = 12;
            this.TemplateBtn.Text = "Template";
            this.TemplateBtn.Click += new System.EventHandler(this.TemplateBtn_Click);
            // 
            // CSMLxThresholdDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(535, 462);
            this.Controls.Add(this.ResultsContainer);
            this.Controls.Add(this.TemplateBtn);
            this.Controls.Add(this.xtraTabControl1);
            this.Controls.Add(this.memoEdit1);
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.groupControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CSMLxThresholdDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Quality Control Manager";
            this.Load += new System.EventHandler(this.AQThresholdDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.setOutlierChkEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.showChkEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.allChkEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beadGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upper2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lower2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upper3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lower3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lower1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.manualPage.ResumeLayout(false);
            this.manualPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit4.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lower4.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upper4.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upper1.Properties)).EndInit();
            this.llodPage.ResumeLayout(false);
            this.llodPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ResultsContainer)).EndInit();
            this.ResultsContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkllodExcludeSelected.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.llodChk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.miniPlatePopup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.llodCmBx.Properties)).EndInit();
            this.hlodPage.ResumeLayout(false);
            this.hlodPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkhlodExcludeSelected.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hlodchk.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hlodMiniPlatePopup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hlodCombo.Properties)).EndInit();
            this.cvPage.ResumeLayout(false);
            this.cvPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cvEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cvChk.Properties)).EndInit();
            this.stdPage.ResumeLayout(false);
            this.stdPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.stdChk.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region Member variable
        /// <summary>
        /// Holds the components created with it, which Dispose releases.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.CheckEdit showChkEdit;
        /// <summary>
        /// Bound to Controller.BeadList and shows its BeadName field. Its selection decides which
        /// beads Apply writes to.
        /// </summary>
        private DevExpress.XtraGrid.GridControl beadGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraEditors.CheckEdit allChkEdit;
        private DevExpress.XtraEditors.CheckEdit checkEdit2;
        private DevExpress.XtraEditors.CheckEdit checkEdit3;
        private DevExpress.XtraEditors.CheckEdit checkEdit1;

        private DevExpress.XtraEditors.TextEdit lower1;
        private DevExpress.XtraEditors.TextEdit upper2;
        private DevExpress.XtraEditors.TextEdit lower2;
        private DevExpress.XtraEditors.TextEdit upper3;
        private DevExpress.XtraEditors.TextEdit lower3;

        private DevExpress.XtraEditors.CheckEdit setOutlierChkEdit;
        private DevExpress.XtraEditors.SimpleButton okBtn;
        private DevExpress.XtraEditors.SimpleButton cancelBtn;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl4;

        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton applyBtn;
        /// <summary>
        /// Read-only help text, replaced by the tab-change handler for each page.
        /// </summary>
        private DevExpress.XtraEditors.MemoEdit memoEdit1;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage manualPage;
        private DevExpress.XtraTab.XtraTabPage llodPage;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        /// <summary>
        /// LLOD standard-deviation multiplier, parsed to a double whenever it is stored.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit llodCmBx;
        /// <summary>
        /// Well picker for LLOD. The ULOD picker below is a separate instance with its own
        /// selection.
        /// </summary>
        private CSMLxMiniPlatePopup miniPlatePopup;
        private DevExpress.XtraEditors.DropDownButton selectWellBtn;
        private DevExpress.XtraTab.XtraTabPage cvPage;
        private DevExpress.XtraEditors.CheckEdit cvChk;
        private DevExpress.XtraTab.XtraTabPage stdPage;
        private DevExpress.XtraEditors.CheckEdit stdChk;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.TextEdit cvEdit;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.CheckEdit llodChk;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.TextEdit upper1;
        private DevExpress.XtraTab.XtraTabPage hlodPage;
        private DevExpress.XtraEditors.CheckEdit hlodchk;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.DropDownButton hlodDropDown;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.LabelControl labelControl13;
        private DevExpress.XtraEditors.ComboBoxEdit hlodCombo;
        private CSMLxMiniPlatePopup hlodMiniPlatePopup;
        private DevExpress.XtraEditors.CheckEdit chkllodExcludeSelected;
        private DevExpress.XtraEditors.CheckEdit chkhlodExcludeSelected;
        private DevExpress.XtraEditors.CheckEdit checkEdit4;
        private DevExpress.XtraEditors.TextEdit lower4;
        private DevExpress.XtraEditors.TextEdit upper4;
        private DevExpress.XtraEditors.SimpleButton TemplateBtn;
        private DevExpress.XtraEditors.DropDownButton llodResultsBtn;
        /// <summary>
        /// Drop-down shared by both results buttons. It is resized after each fill and held between
        /// 25 and 300 pixels high.
        /// </summary>
        private DevExpress.XtraBars.PopupControlContainer ResultsContainer;
        private DevExpress.XtraEditors.DropDownButton hlodResultsBtn;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        /// <summary>
        /// Results grid shown in ResultsContainer. The LLOD and ULOD handlers each rebind it to a
        /// new DataTable.
        /// </summary>
        public DevExpress.XtraGrid.GridControl gridControl1;

        #endregion
    }
}
