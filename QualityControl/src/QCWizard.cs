/*
 * Runs a step-by-step quality check over one plate and returns the ids of the wells it marks as
 * failed. The Load handler sizes three grids to the plate and loads a saved template. It then
 * opens the bead selection page or, on quick launch, computes everything and jumps straight to the
 * results page. Each Next click runs one step: ValidateControlBeads syncs m_Beads with the control
 * list, UpdateWellSelection computes mean and stdev from the chosen wells, and CalculateQC gathers
 * failing well ids into m_qcResults and m_finalResults, which the results grid paints. Right-click
 * toggles change only m_finalResults, and Finish copies that set to the caller's list, writes
 * outlier flags into the wells and can build a report.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraWizard;
using FactoryProduct.FenleLinData;
using FactoryProduct;

using MasterPlexPlus_UIControls;
using DevExpress.XtraPrinting.Preview;

using Component = FactoryProduct.Component;

namespace QualityControl
{
    /// <summary>
    /// Wizard over one plate: pick the control bead regions, pick reference wells, set acceptance
    /// and failure limits per region, review failed wells, then write outlier flags back to the
    /// plate and optionally build a report.
    /// </summary>
    public class QCWizard : XtraForm
    {
        #region Private members
        /// <summary>
        /// Designer container that owns components such as the popup container and bar manager;
        /// Dispose releases it.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Every step reads this plate: its row and column counts size the grids, and its wells
        /// supply the values that are checked and receive the outlier flags.
        /// </summary>
        private FenleLinPlate m_plate;
        /// <summary>
        /// Saved defaults: the control bead records and the quick-launch flag. The Load handler
        /// reads them, Save as Default writes them, and Finish writes them only when the flag
        /// changed.
        /// </summary>
        private QCTemplate m_template;

        /// <summary>
        /// Hosts the pages in the order welcome, bead selection, well selection, criteria, results,
        /// report, completion. NextClick dispatches on the Name of the page being left.
        /// </summary>
        private WizardControl wizardControl1;
        private WelcomeWizardPage welcomeWizardPage1;
        private WizardPage wizardPage1;
        private WizardPage wizardPage2;
        private WizardPage wizardPage3;
        private WizardPage wizardPage4;
        private WizardPage wizardPageSelectWells;
        private CompletionWizardPage completionWizardPage1;
        /// <summary>
        /// Right-hand list of beads chosen as controls. ValidateControlBeads copies its contents
        /// into m_Beads.
        /// </summary>
        private ListBoxControl listBoxControl;
        /// <summary>
        /// Left-hand list of beads not used as controls. Beads moved here are dropped from m_Beads
        /// on the next Next click.
        /// </summary>
        private ListBoxControl listBoxRegular;
        /// <summary>
        /// The "Auto" button, which moves assay beads to the control list by matching their names.
        /// </summary>
        private SimpleButton bnSettings;
        private SimpleButton bnAllLeft;
        private SimpleButton bnOneLeft;
        private SimpleButton bnOneRight;
        private SimpleButton bnAllRight;
        private LabelControl labelControl3;
        private LabelControl labelControl2;
        private LabelControl labelControl1;
        /// <summary>
        /// Results grid with one cell per well position, laid out in the same rows and columns as
        /// the plate.
        /// </summary>
        private DataGridView dataGridView2;
        private GroupControl groupControl1;
        private GroupControl groupControl2;
        /// <summary>
        /// Holds two items, Stdev at index 0 and Cut off at index 1. Its index decides both the
        /// method SaveMethod stores and which editors UpdatePage2Controls enables.
        /// </summary>
        private RadioGroup radioMethod;
        /// <summary>
        /// Single "Manual" item. Selecting it clears radioMethod, which is how the Manual method is
        /// chosen.
        /// </summary>
        private RadioGroup radioManual;
        private LabelControl labelControl4;
        /// <summary>
        /// Results-page list of control beads; the selected bead is the one whose failing wells are
        /// painted red.
        /// </summary>
        private ListBoxControl listBoxControl1;
        private LabelControl labelControl5;
        private LabelControl labelControl7;
        private LabelControl labelControl6;
        private LabelControl labelControl10;
        private LabelControl labelControl9;
        private LabelControl labelControl8;
        private TextEdit txtFileName;
        private TextEdit txtLot;
        private TextEdit txtUser;
        private TextEdit txtKit;
        private CheckEdit chkOpenReport;
        /// <summary>
        /// Report notes, capped at 350 characters by MaxLength and at 9 lines by the KeyDown
        /// handler.
        /// </summary>
        private MemoEdit memoEdit3;
        private LabelControl labelControl11;
        private LabelControl labelControl12;
        /// <summary>
        /// Percentage for the Cut off method, 80 by default in the designer.
        /// </summary>
        private SpinEdit spinCutOff;
        private TextEdit txtUpper;
        private TextEdit txtLower;
        private LabelControl labelControl14;
        private LabelControl labelControl15;
        private LabelControl labelControl13;
        /// <summary>
        /// Failure threshold value, parsed by SaveMethod and compared by CalculateQCPerBead using
        /// the sign in failSignCombo.
        /// </summary>
        private TextEdit failValEdit;
        private ComboBoxEdit failSignCombo;
        private LabelControl labelControl17;
        private LabelControl labelControl16;
        private TextEdit txtStdev;
        private TextEdit txtMean;
        /// <summary>
        /// Well selection grid; its selected cells choose the wells that feed the mean and stdev.
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridView3;
        /// <summary>
        /// Checked by default. When it is unchecked, Finish writes 0 to every well, so no well ends
        /// up flagged.
        /// </summary>
        private CheckEdit chkAutoOutlier;
        private PanelControl panelControl2;
        private LabelControl labelControl18;
        private LabelControl labelControl19;
        /// <summary>
        /// Mirrors the template's quick-launch flag; Finish saves the template when the two differ.
        /// </summary>
        private CheckEdit quickChkEdit;
        private SimpleButton bnDefault;
        /// <summary>
        /// Popup grid with one row per control bead for the right-clicked well.
        /// </summary>
        private DataGridView dataGridView1;
        /// <summary>
        /// Popup check box. Its Tag carries the well id between CellMouseUp and CloseUp.
        /// </summary>
        private CheckEdit chkSetFailed;
        /// <summary>
        /// Items are the strings "3", "2" and "1", used as the stdev multiplier.
        /// </summary>
        private ComboBoxEdit comboStdDev;
        private SimpleButton bnApply;
        private LabelControl failLbl;
        private LabelControl acceptLbl;
        /// <summary>
        /// Criteria grid; LoadPage2 binds it to m_Beads on the first visit.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        /// <summary>
        /// Popup that shows dataGridView1 and chkSetFailed for one well.
        /// </summary>
        private PopupControlContainer popupControlContainer1;
        private DateEdit dateEdit1;
        private TimeEdit timeEdit1;

        /// <summary>
        /// Computed failed set: every well id that fails on at least one control bead, each listed
        /// once. UpdateResultGrid paints these pink.
        /// </summary>
        private List<int> m_qcResults;
        /// <summary>
        /// Final failed set: starts as a copy of m_qcResults, then takes manual toggles. It drives
        /// the "X" marks, the outlier flags, the report and the caller's list.
        /// </summary>
        private List<int> m_finalResults;
        /// <summary>
        /// The caller's list, written only in Finish.
        /// </summary>
        private List<int> m_retResults;
        /// <summary>
        /// Null until Finish builds a report; FinishClick opens a preview only when it is set.
        /// </summary>
        private QCReport m_report;

        /// <summary>
        /// Working control bead records. The criteria grid binds to them, and the calculations,
        /// popup, report and template save all read them.
        /// </summary>
        private ControlBeadRecords m_Beads;
        /// <summary>
        /// Handle of the criteria row last focused or selected, -1 until LoadPage2 or a focus
        /// change sets it.
        /// </summary>
        private int selectedRowHandle;

        #endregion

        #region Constructors

        /// <summary>
        /// Only stores its inputs and creates empty working state. All plate-dependent setup waits
        /// for the Load event.
        /// </summary>
        public QCWizard(Component plate, List<int> qcresults)
        {
            InitializeComponent();

            // The "as" cast gives null for any other component type, and the Load handler then
            // fails on its first use of m_plate.
            m_plate = plate as FenleLinPlate;
            m_qcResults = new List<int>();
            m_finalResults = new List<int>();
            // The caller's list is kept, not copied. It is only filled in Finish, so a cancelled
            // wizard leaves it as it was.
            m_retResults = qcresults;

            m_template = new QCTemplate();
            m_Beads = new ControlBeadRecords();
            // -1 means no criteria row has been chosen yet.
            selectedRowHandle = -1;
        }
        #endregion

        #region Events handling
        /// <summary>
        /// Builds the grids, sets the page texts, loads the template and chooses the starting page.
        /// It runs before the form is first shown.
        /// </summary>
        private void QCWizard_Load(object sender, EventArgs e)
        {
            // Turns 1-based row numbers into the letters shown on the row headers.
            FenleLinUtils utils = new FenleLinUtils(m_plate);

            // create table layout for plate wells
            // setup well selector grid
            dataGridView3.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            // The header sizes are fixed so the cell-size division below works from known values.
            dataGridView3.RowHeadersWidth = 43;
            dataGridView3.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridView3.ColumnHeadersHeight = 25;

            // Integer division, so leftover pixels go unused. Example: a 252 px high grid with a
            // 25 px header and 8 rows gives 28 px rows and 3 px spare. A plate with zero rows or
            // columns would throw here.
            int rowHeight = (dataGridView3.Height - dataGridView3.ColumnHeadersHeight) / m_plate.RowsCount;
            // Example: the 549 px wide selector grid, less its 43 px row header, over 12 columns
            // gives 506 / 12 = 42 px columns.
            int colWidth = (dataGridView3.Width - dataGridView3.RowHeadersWidth) / m_plate.ColsCount;

            // Column headers count from 1, matching the 1-based column index that ComponentsToID
            // takes.
            for (int col = 1; col <= m_plate.ColsCount; col++)
            {
                DataGridViewTextBoxColumn cell = new DataGridViewTextBoxColumn();
                cell.HeaderText = col.ToString();
                cell.SortMode = DataGridViewColumnSortMode.NotSortable;
                cell.Width = colWidth;

                dataGridView3.Columns.Add(cell);
            }

            // Row labels come from DecimalToAlpha(row + 1), so the first row gets the label for 1.
            for (int row = 0; row < m_plate.RowsCount; row++)
            {
                DataGridViewRow dataRow = new DataGridViewRow();
                dataRow.HeaderCell.Value = utils.DecimalToAlpha(row + 1);
                dataRow.Height = rowHeight;

                dataGridView3.Rows.Add(dataRow);
            }

            // Every well starts selected, so the mean and stdev come from the whole plate unless
            // the user narrows the selection.
            dataGridView3.SelectAll();

            // setup result grid
            dataGridView2.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            // The results grid uses its own header sizes but the same layout as the selector grid,
            // so one cell index maps to the same well id in both.
            dataGridView2.RowHeadersWidth = 50;
            dataGridView2.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridView2.ColumnHeadersHeight = 27;

            // Example for an 8 by 12 plate: (229 - 27) / 8 = 25 px rows and (400 - 50) / 12 = 29
            // px columns, the remainder again left unused.
            rowHeight = (dataGridView2.Height - dataGridView2.ColumnHeadersHeight) / m_plate.RowsCount;
            colWidth = (dataGridView2.Width - dataGridView2.RowHeadersWidth) / m_plate.ColsCount;

            for (int col = 1; col <= m_plate.ColsCount; col++)
            {
                DataGridViewTextBoxColumn cell = new DataGridViewTextBoxColumn();
                cell.HeaderText = col.ToString();
                cell.SortMode = DataGridViewColumnSortMode.NotSortable;
                cell.Width = colWidth;

                dataGridView2.Columns.Add(cell);
            }

            // One grid row per plate row, labelled the same way as the selector grid.
            for (int row = 0; row < m_plate.RowsCount; row++)
            {
                DataGridViewRow dataRow = new DataGridViewRow();
                dataRow.HeaderCell.Value = utils.DecimalToAlpha(row + 1);
                dataRow.Height = rowHeight;

                dataGridView2.Rows.Add(dataRow);
            }

            // setup popup grid
            DataGridViewTextBoxColumn column;
            // Popup grid columns. Their order must match the values passed to Rows.Add in
            // dataGridView2_CellMouseUp.
            column = new DataGridViewTextBoxColumn();
            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            column.HeaderText = "Bead";
            dataGridView1.Columns.Add(column);
            
            column = new DataGridViewTextBoxColumn();
            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            column.HeaderText = "Result";
            dataGridView1.Columns.Add(column);
            
            column = new DataGridViewTextBoxColumn();
            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            column.HeaderText = "MFI";
            dataGridView1.Columns.Add(column);

            column = new DataGridViewTextBoxColumn();
            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            column.HeaderText = "Acceptance";
            dataGridView1.Columns.Add(column);

            column = new DataGridViewTextBoxColumn();
            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            column.HeaderText = "Fail Threshold";
            dataGridView1.Columns.Add(column);
            
            // do the wizard initialization
            welcomeWizardPage1.Text = "Welcome to the AssayCheX™ Process Control Panel Wizard";
            // The welcome text is set here in code, replacing what the designer left empty.
            labelControl19.Text = "This wizard will guide you through the steps required to use the AssayCheX™ Process Control panel results "
                + "to confidently validate each well and disregard or fail any individual well that may have invalid data due to operator or instrument error. ";
            // These page titles and descriptions replace the ones set in the designer.
            wizardPage1.Text = "Process Control Microsphere Selection";
            wizardPage1.DescriptionText = "Specify the Process Control microsphere regions. ";
            wizardPageSelectWells.Text = "Well Selection";
            wizardPageSelectWells.DescriptionText = "Select the wells for mean calculation. ";
            wizardPage2.Text = "Acceptance Criteria";
            wizardPage2.DescriptionText = "Define the Failure Threshold and Acceptance Criteria for each Process Control microsphere region. ";
            wizardPage3.Text = "Results";
            wizardPage3.DescriptionText = "Right click on any well to see detailed results of the AssayCheX™ Process Control panel. You can also manually toggle the 'Failed' status of each well. ";
            wizardPage4.Text = "Report";
            wizardPage4.DescriptionText = "Set the header parameters for the report. ";

            // load the saved info
            String diagnosis = "";
            // Load reports success as a bool. On failure the checkbox is left as it was, and the
            // warning starts with the load error.
            bool succeeded = m_template.Load();
            
            if (succeeded)
            {
                // update the display according to the quick-launch flag
                quickChkEdit.Checked = m_template.QuickLaunch;
            }
            else
            {
                // diagnosis collects one line per problem, ending each with a newline, and is
                // shown once at the end.
                diagnosis = "Error occurred when loading the AssahCheX™ template. \n";
            }

            // Quick launch runs the page steps in wizard order. ValidateControlBeads must fill
            // m_Beads before LoadPage2 binds the grid and CalculateQC reads the records. Mean and
            // stdev come from the template because the well selection step is skipped.
            if (m_template.QuickLaunch)
            {
                // A mismatch only raises the warning. Template names not found on the plate stay
                // out of the control list, and the run goes on with the rest.
                if (!CheckTemplateMatch(m_template.ControlBeads))
                {
                    // succeeded now means "no warning needed", so a template mismatch triggers the
                    // same message box as a load failure.
                    succeeded = false;
                    diagnosis += "Some bead names from the template are not matched with the current plate. \n";
                }

                // Loading page 1 with the template copies each template record's settings into the
                // matching plate bead.
                LoadPage1(m_template.ControlBeads);

                ValidateControlBeads();
                LoadPage2();
                CalculateQC();
                LoadPage3();

                // The wizard opens on the results page with the results already painted.
                wizardControl1.SelectedPage = wizardPage3;
                // Clears the cell selection so no well looks highlighted when the page appears.
                dataGridView2.ClearSelection();
            }
            else
            {
                // Without a template, every bead starts on the assay side.
                LoadPage1(null);
            }

            if (!succeeded)
            {
                // The warning does not stop the wizard; the user continues with whatever was
                // loaded.
                XtraMessageBox.Show(diagnosis, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Fills both lists from the plate's bead info, one new record per bead. Beads named in
        /// templist go to the control list with the template's settings; with null, every bead
        /// stays on the assay side.
        /// </summary>
        private void LoadPage1(List<ControlBeadRecord> templist)
        {
            // Both lists are cleared first, so calling this again does not duplicate entries.
            listBoxRegular.Items.Clear();
            listBoxControl.Items.Clear();

            int num = m_plate.WellArray.GetSize();
            
            // Records follow the plate's bead order, so the assay list is in that order too.
            for (int j = 0; j < m_plate.BeadInfoArray.GetSize(); j++)
            {
                FenleLinBeadInfo beadInfo = m_plate.BeadInfoArray.GetChild(j) as FenleLinBeadInfo;
                // Each record is created with the shared m_Beads collection and the bead's name
                // and id.
                ControlBeadRecord rec = new ControlBeadRecord(m_Beads, beadInfo.BeadName, beadInfo.BeadId);

                // Every record goes into the assay list first and moves out only when a template
                // name matches.
                this.listBoxRegular.Items.Add(rec);

                // find out whether the bead name exists in the template list, if so, remove it
                // from regular list box and add it into control list box
                if (templist != null)
                {
                    foreach (ControlBeadRecord tmprec in templist)
                    {
                        // Names are compared with Equals, so matching is case-sensitive, and only
                        // the first template record with the name is used.
                        if (tmprec.Name.Equals(rec.Name))
                        {
                            rec.Assign(tmprec);

                            listBoxRegular.Items.Remove(rec);
                            listBoxControl.Items.Add(rec);

                            break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Binds the criteria grid to m_Beads and shows the chosen record in the editors. It runs
        /// on Next from well selection and on quick launch, so means computed just before are on
        /// show.
        /// </summary>
        private void LoadPage2()
        {
            // The grid is bound and its columns and focus handler are set up only on the first
            // visit. Later visits therefore do not add the handler twice.
            if (gridView1.DataSource == null)
            {
                // setup advance grid on page 2
                gridControl1.DataSource = m_Beads;

                // Clears the automatically generated columns so only the four fields added below
                // appear.
                gridView1.Columns.Clear();
                gridView1.FocusedRowChanged += new FocusedRowChangedEventHandler(gridView1_FocusedRowChanged);

                GridColumn column;
                // Every column is read-only; values change only through the editors and the Apply
                // button.
                column = gridView1.Columns.AddField("Name");
                column.Visible = true;
                column.VisibleIndex = 0;
                column.OptionsColumn.AllowEdit = false;

                // Values are shown with two decimals; the records keep full precision.
                column = gridView1.Columns.AddField("Mean");
                column.Visible = true;
                column.VisibleIndex = 2;
                column.OptionsColumn.AllowEdit = false;
                column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                column.DisplayFormat.FormatString = "F2";

                column = gridView1.Columns.AddField("Lower");
                column.Visible = true;
                column.VisibleIndex = 3;
                column.OptionsColumn.AllowEdit = false;
                column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                column.DisplayFormat.FormatString = "F2";

                column = gridView1.Columns.AddField("Upper");
                column.Visible = true;
                column.VisibleIndex = 4;
                column.OptionsColumn.AllowEdit = false;
                column.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                column.DisplayFormat.FormatString = "F2";

                // Index -1 stands for the Manual method; see SaveMethod and UpdatePage2Controls.
                radioMethod.SelectedIndex = -1;
            }

            // With no control beads, the editors keep whatever they last showed.
            if (m_Beads.Count > 0)
            {
                int handle = 0;

                // A row already selected from an earlier visit is kept. Otherwise the first row is
                // selected so the editors show a record.
                if (gridView1.GetSelectedRows().Length <= 0)
                {
                    handle = gridView1.GetRowHandle(0);
                    gridView1.SelectRow(handle);
                }
                else
                {
                    handle = gridView1.GetSelectedRows()[0];
                }

                // Kept so Apply and the row refresh calls use the same row that is on show.
                selectedRowHandle = handle;
                LoadMethod((ControlBeadRecord)gridView1.GetRow(handle));
            }
            // Refreshes the grid so it shows the means and bounds that UpdateWellSelection just
            // wrote.
            gridView1.RefreshData();
        }

        /// <summary>
        /// Lists the control beads on the results page and repaints the grid. The list is cleared
        /// first so repeated visits do not add a bead twice.
        /// </summary>
        private void LoadPage3()
        {
            // setup list box in page 3
            listBoxControl1.Items.Clear();
            // Until an item here is selected, UpdateResultGrid has no bead to paint red, so wells
            // show only pink or white.
            foreach (ControlBeadRecord rec in m_Beads)
            {
                listBoxControl1.Items.Add(rec);
            }

            UpdateResultGrid();

        }

        /// <summary>
        /// Presets the report header date and time each time the results page is left.
        /// </summary>
        private void LoadPage4()
        {
            // The date editor gets today's date, and the time editor gets the current time.
            dateEdit1.DateTime = DateTime.Now.Date;
            timeEdit1.Time = DateTime.Now.ToLocalTime();
        }

        private void LoadPage5()
        {
        }

        /// <summary>
        /// Builds the union of well ids that fail on any control bead, each id listed once.
        /// m_finalResults is reset to this set, so manual toggles made earlier on the results page
        /// are dropped whenever Next is pressed on page 2.
        /// </summary>
        private void CalculateQC()
        {
            // Cleared first, so each run starts from scratch and beads removed since the last run
            // leave no ids behind.
            m_qcResults.Clear();

            // One scratch list is reused for every bead.
            List<int> list = new List<int>();
            // calculate QC
            foreach (ControlBeadRecord rec in m_Beads)
            {
                // The shared list is cleared inside each call, so its ids must be merged before
                // the next bead is processed.
                CalculateQCPerBead(rec, list);
                foreach (int val in list)
                {
                    // Merging skips ids already present. Example: bead A fails wells 3 and 5 and
                    // bead B fails wells 5 and 7, so the result is 3, 5, 7.
                    if (!m_qcResults.Contains(val))
                        m_qcResults.Add(val);
                }
            }

            // The final set is rebuilt as a copy, so later manual toggles change m_finalResults
            // but not m_qcResults.
            m_finalResults.Clear();
            m_finalResults.AddRange(m_qcResults);
        }

        /// <summary>
        /// Collects into qclist the ids of the wells that fail for one bead. A null list makes this
        /// a no-op.
        /// </summary>
        private void CalculateQCPerBead(ControlBeadRecord rec, List<int> qclist)
        {
            if (qclist == null)
                return;

            // Cleared first, so the caller can pass the same list for several beads.
            qclist.Clear();

            // BeadID is used directly as the child index into each well's bead collection.
            int beadid = rec.BeadID;

            // Every well on the plate is checked, not only the wells chosen on the well selection
            // page.
            int wellnum = m_plate.WellArray.GetSize() ;
            for (int ii = 0; ii < wellnum; ii++ )
            {
                Component well = m_plate.WellArray.GetChild(ii);

                // This is the id that the grids compare against through ComponentsToID and
                // GetWell.
                int id = Convert.ToInt32(((Leaf)well.GetChildByKey(24)).Value);
                Component bead = well.GetChildByKey(10).GetChild(beadid);
                double val = Convert.ToInt32(((Leaf)bead.GetChildByKey(14)).Value);

                // A well fails when it trips the threshold or falls outside the range. Example:
                // with sign "<" and value 100, a reading of 90 fails even when 90 lies inside the
                // acceptance range.
                bool fail = false;
                // Any sign other than "<" or ">" disables the failure threshold, and then only the
                // acceptance range applies.
                if (rec.FailSign == "<")
                    fail = (val < rec.FailValue);
                else if (rec.FailSign == ">")
                    fail = (val > rec.FailValue);
                
                // The acceptance bounds are inclusive. With Lower 850 and Upper 1150, a value of
                // 850 passes and 849 fails.
                if (fail || (val < rec.Lower) || (val > rec.Upper))
                    qclist.Add(id);
            }

        }

        /// <summary>
        /// Redraws the results grid. Red marks wells failing for the bead selected in the list,
        /// pink marks wells failing only on another bead, and white marks passing wells. "X" marks
        /// the final failed set, including manual toggles.
        /// </summary>
        private void UpdateResultGrid()
        {
            // Maps grid positions to well ids in the same way as every other grid loop in this
            // class.
            FenleLinUtils utils = new FenleLinUtils(m_plate);

            // Stays empty when no bead is selected, so no cell is painted red.
            List<int> list = new List<int>();

            ControlBeadRecord selrec = listBoxControl1.SelectedItem as ControlBeadRecord;
            if (selrec != null)
            {
                CalculateQCPerBead(selrec, list);
            }

            // read bead result
            for (int rowIdx = 0; rowIdx < dataGridView2.Rows.Count; rowIdx++)
            {
                for (int colIdx = 0; colIdx < dataGridView2.ColumnCount; colIdx++)
                {                    
                    DataGridViewCell cell = dataGridView2.Rows[rowIdx].Cells[colIdx];
                    // Grid indexes are 0-based and ComponentsToID takes 1-based row and column,
                    // hence the +1 on each.
                    int id = utils.ComponentsToID(rowIdx + 1, colIdx + 1);
                    Component well = m_plate.GetWell(id);
                    // Positions without a well keep their default look and get no value.
                    if (well != null)
                    {
                        if (list.Contains(id))
                            cell.Style.BackColor = Color.Red;
                        else if (m_qcResults.Contains(id))
                            cell.Style.BackColor = Color.Pink;
                        else
                            cell.Style.BackColor = Color.White;

                        if (m_finalResults.Contains(id))
                        {
                            cell.Value = "X";
                        }
                        else
                        {
                            cell.Value = null;
                        }
                    }
                }
            }

            // Clears the selection so its highlight does not hide a cell's color.
            dataGridView2.ClearSelection();
            dataGridView2.Refresh();
        }

        /// <summary>
        /// Shows the selected bead's range and failure rule above the grid, for example
        /// "Acceptance: (850.00, 1150.00)" and "Failure threshold: &lt;100.00". With nothing
        /// selected, the labels keep their last text.
        /// </summary>
        private void UpdateThresholdLbls()
        {
            // update threshold labels
            ControlBeadRecord rec = listBoxControl1.SelectedItem as ControlBeadRecord;
            if (rec != null)
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("Acceptance: (");
                builder.Append(rec.Lower.ToString("F2"));
                builder.Append(", ");
                builder.Append(rec.Upper.ToString("F2"));
                builder.Append(")");
                acceptLbl.Text = builder.ToString();
                
                builder = new StringBuilder();
                builder.Append("Failure threshold: ");
                builder.Append(rec.FailSign);
                builder.Append(rec.FailValue.ToString("F2"));
                failLbl.Text = builder.ToString();
            }
        }

        /// <summary>
        /// Syncs m_Beads with the control list box: beads moved back to the assay list are removed,
        /// and new ones are added. Returns true only when nothing had to change.
        /// </summary>
        private bool ValidateControlBeads()
        {
            // Stays true only when both loops find nothing to change.
            bool ret = true;

            // Any bead now on the assay side leaves m_Beads.
            foreach (ControlBeadRecord rec in listBoxRegular.Items)
            {
                if (m_Beads.Find(rec) >= 0)
                {
                    m_Beads.Remove(rec);
                    ret = false;
                }
            }

            // Records already in m_Beads are not added again, so their page 2 settings survive a
            // Back and Next.
            foreach (ControlBeadRecord rec in listBoxControl.Items)
            {
                if (m_Beads.Find(rec) < 0)
                {
                    m_Beads.Add(rec);
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// Shows a record's method and values in the page 2 editors.
        /// </summary>
        private void LoadMethod(ControlBeadRecord rec)
        {
            // Mean and stdev are shown for every method, including Manual, where they are
            // read-only.
            txtMean.Text = rec.Mean.ToString("F2");
            txtStdev.Text = rec.Stdev.ToString("F2");
            
            // Setting radioMethod raises its change handler, which enables the editors that match
            // the method.
            switch (rec.Method)
            {
                case Method.StdDev:
                    radioMethod.SelectedIndex = 0;
                    // Only multipliers 3, 2 and 1 map to combo entries. Any other value leaves the
                    // combo as it was.
                    if ((double)rec.MethodValue == 3)
                        comboStdDev.SelectedIndex = 0;
                    else if ((double)rec.MethodValue == 2)
                        comboStdDev.SelectedIndex = 1;
                    else if ((double)rec.MethodValue == 1)
                        comboStdDev.SelectedIndex = 2;
                    break;
                case Method.CutOff:
                    radioMethod.SelectedIndex = 1;
                    // The spin editor takes a decimal, so the double is cast.
                    spinCutOff.Value = (decimal)rec.MethodValue;
                    break;
                case Method.Manual:
                    // Manual is shown as no selection in radioMethod. UpdatePage2Controls then
                    // selects the Manual radio.
                    radioMethod.SelectedIndex = -1;
                    // Only the Manual case loads the bounds into their editors. For the other
                    // methods, txtLower and txtUpper keep whatever they last showed.
                    txtLower.Text = rec.Lower.ToString("F2");
                    txtUpper.Text = rec.Upper.ToString("F2");
                    break;
            }
            
            // update Fail threshold
            failSignCombo.Text = rec.FailSign;
            // Shown unformatted, unlike the F2 values above.
            failValEdit.Text = rec.FailValue.ToString();
        }

        private void SaveMethod(ControlBeadRecord rec)
        {
            // In Manual mode these editors are read-only, so they write back the values LoadMethod
            // showed.
            rec.Mean = Convert.ToDouble(txtMean.Text);
            rec.Stdev = Convert.ToDouble(txtStdev.Text);
            
            // Radio index mapping: 0 is StdDev, 1 is CutOff, and -1 is Manual.
            switch (radioMethod.SelectedIndex)
            {
                case 0:
                    rec.Method = Method.StdDev;
                    // Combo items are the strings "3", "2" and "1", parsed to numbers.
                    rec.MethodValue = Convert.ToDouble(comboStdDev.SelectedItem);
                    break;
                case 1:
                    rec.Method = Method.CutOff;
                    // The spin value is a decimal, so it is cast to double.
                    rec.MethodValue = (double)spinCutOff.Value;
                    break;
                case -1:
                    rec.Method = Method.Manual;
                    // Only Manual reads the bound editors. For the other methods, CalculateBounds
                    // below overwrites Lower and Upper.
                    rec.Lower = Convert.ToDouble(txtLower.Text);
                    rec.Upper = Convert.ToDouble(txtUpper.Text);
                    break;
            }
            
            // save fail threshold
            rec.FailSign = failSignCombo.Text;
            // The fail value is saved for every method, along with the sign.
            rec.FailValue = Convert.ToDouble(failValEdit.Text);
            
            
            // Runs last so the bounds use the mean, stdev and method value just saved.
            CalculateBounds(rec);
        }
        
        /// <summary>
        /// Derives Lower and Upper from the mean. Manual records keep the bounds typed in by the
        /// user.
        /// </summary>
        private void CalculateBounds(ControlBeadRecord rec)
        {
            int beadID = rec.BeadID;

            // A MethodValue above 100 under Cut off gives a negative lower bound. Example: mean
            // 1000 and 120 give the range -200 to 2200.
            switch (rec.Method)
            {
                case Method.StdDev:
                    // Example: mean 1000, stdev 50, multiplier 3 gives the range 850 to 1150.
                    rec.Lower = rec.Mean - rec.MethodValue * rec.Stdev;
                    // Another example: mean 500, stdev 20 and multiplier 2 give the range 460 to
                    // 540.
                    rec.Upper = rec.Mean + rec.MethodValue * rec.Stdev;
                    break;
                case Method.CutOff:
                    // MethodValue is a percentage of the mean. Example: mean 1000 with the default
                    // 80 gives the range 200 to 1800.
                    rec.Lower = rec.Mean * (1 - rec.MethodValue / 100);
                    rec.Upper = rec.Mean * (1 + rec.MethodValue / 100);
                    break;
                // Manual leaves Lower and Upper as they are.
                case Method.Manual:
                    break;
            }
        }

        /// <summary>
        /// Returns false at the first template name that no plate bead has. An empty template list
        /// returns true.
        /// </summary>
        private bool CheckTemplateMatch(List<ControlBeadRecord> templist)
        {
            // Each template name is searched for linearly across the plate's bead info, with a
            // case-sensitive Equals.
            foreach(ControlBeadRecord rec in templist)
            {
                int num = m_plate.BeadInfoArray.GetSize();
                int j = 0;
                for(; j<num; j++)
                {
                    FenleLinBeadInfo beadInfo = m_plate.BeadInfoArray.GetChild(j) as FenleLinBeadInfo;
                    if (beadInfo.BeadName.Equals(rec.Name))
                        break;
                }

                // j reaching num means the inner loop finished without a break, so no plate bead
                // had this name.
                if (j == num)
                    return false;
            }

            return true;
        }

        #endregion

        #region Page 2 Events handling
        /// <summary>
        /// In Manual mode the bounds are editable and mean and stdev are read-only. For the other
        /// methods it is the reverse, because the bounds are then derived.
        /// </summary>
        private void UpdatePage2Controls()
        {
            // Index -1 stands for Manual.
            switch (radioMethod.SelectedIndex)
            {
                case 0:
                    // Clearing radioManual raises its handler, but that handler ignores -1, so the
                    // two radio groups do not keep changing each other.
                    radioManual.SelectedIndex = -1;
                    comboStdDev.Enabled = true;
                    spinCutOff.Enabled = false;
                    txtLower.Properties.ReadOnly = true;
                    txtUpper.Properties.ReadOnly = true;
                    txtMean.Properties.ReadOnly = false;
                    txtStdev.Properties.ReadOnly = false;
                    break;
                case 1:
                    radioManual.SelectedIndex = -1;
                    comboStdDev.Enabled = false;
                    spinCutOff.Enabled = true;
                    txtLower.Properties.ReadOnly = true;
                    txtUpper.Properties.ReadOnly = true;
                    txtMean.Properties.ReadOnly = false;
                    txtStdev.Properties.ReadOnly = false;
                    break;
                case -1:
                    // Selecting Manual raises its handler, which sets radioMethod to -1 again. It
                    // is already -1, so the change stops there.
                    radioManual.SelectedIndex = 0;
                    comboStdDev.Enabled = false;
                    spinCutOff.Enabled = false;
                    txtLower.Properties.ReadOnly = false;
                    txtUpper.Properties.ReadOnly = false;
                    txtMean.Properties.ReadOnly = true;
                    txtStdev.Properties.ReadOnly = true;
                    break;
            }
        }
        #endregion

        #region Page 3 - Results
        /// <summary>
        /// Recomputes mean and stdev for each control bead from the wells selected on the well
        /// selection page, then rederives the bounds. Selected cells with no well are skipped.
        /// </summary>
        private void UpdateWellSelection()
        {
            // Runs on Next from the well selection page, so the means are refreshed whenever that
            // page is left.
            FenleLinUtils utils = new FenleLinUtils(m_plate);
            List<Component> wellList = new List<Component>();

            // SelectedCells lists the cells in no set order. Only the set of wells matters,
            // because they are only averaged.
            foreach (DataGridViewCell cell in dataGridView3.SelectedCells)
            {
                int id = utils.ComponentsToID(cell.RowIndex + 1, cell.ColumnIndex + 1);
                Component well = m_plate.GetWell(id);
                if (well != null)
                    wellList.Add(well);
            }

            foreach (ControlBeadRecord rec in m_Beads)
            {
                // A new calculator for each bead keeps one bead's values out of another bead's
                // mean.
                FenleLinAvgCVCalc avgCVCalc = new FenleLinAvgCVCalc();

                foreach (Component well in wellList)
                {
                    Component bead = well.GetChildByKey(10).GetChild(rec.BeadID);
                    double value = Convert.ToDouble(((Leaf)bead.GetChildByKey(14)).Value);

                    avgCVCalc.AddValues(value);
                }

                avgCVCalc.Calculate();
                // This overwrites any mean or stdev typed on page 2 earlier. Manual bounds
                // survive, because CalculateBounds leaves Manual records alone.
                rec.Mean = avgCVCalc.Avg;
                rec.Stdev = avgCVCalc.Stdv;
                CalculateBounds(rec);
            }
        }

        /// <summary>
        /// Copies the final failed set to the caller's list, then writes an outlier flag to every
        /// region of every well. Wells that passed, or every well when auto outlier is unchecked,
        /// get 0, so flags from earlier runs are cleared.
        /// </summary>
        private void Finish()
        {
            // Cleared before filling, so the caller gets exactly the final set, including manual
            // toggles.
            m_retResults.Clear();
            m_retResults.AddRange(m_finalResults);

            FenleLinUtils utils = new FenleLinUtils(m_plate);
            
            // The results grid has the plate's row and column counts, so these loops visit every
            // plate position.
            for (int rowIdx = 0; rowIdx < dataGridView2.RowCount; rowIdx++)
            {
                for (int colIdx = 0; colIdx < dataGridView2.ColumnCount; colIdx++)
                {                    
                    int id = utils.ComponentsToID(rowIdx + 1, colIdx + 1);
                    Component well = m_plate.GetWell(id);
                    if (well != null)
                    {
                        // 0 is the default, so wells that passed and wells on a run without auto
                        // outlier both get their flags cleared.
                        int outflag = 0;

                        if (chkAutoOutlier.Checked && m_finalResults.Contains(id))
                            outflag = 1;

                        // The flag goes into every child of the well's bead collection, not only
                        // the control beads.
                        Component bead = well.GetChildByKey(10);
                        
                        int size = bead.GetSize();
                        for (int ii = 0; ii < size; ii++ )
                        {
                            Component reg = bead.GetChild(ii);
                            ((Leaf)reg.GetChildByKey(343)).Value = outflag;
                        }
                    }
                }
            }

            // The template is saved only when the quick launch flag changed.
            if (m_template.QuickLaunch != quickChkEdit.Checked)
            {
                m_template.QuickLaunch = quickChkEdit.Checked;
                // The template is saved with its current bead list; only the flag was changed
                // here.
                m_template.Save();
            }

            if (chkOpenReport.Checked)
            {
                // A new report is built on every Finish run.
                m_report = new QCReport();

                Dictionary<String, String> paramsdic = new Dictionary<String, String>();

                // Header values are passed as the text shown in each editor.
                paramsdic.Add("date", dateEdit1.Text);
                paramsdic.Add("time", timeEdit1.Text);
                paramsdic.Add("operator", txtUser.Text);
                paramsdic.Add("kit", txtKit.Text);
                paramsdic.Add("lot", txtLot.Text);
                paramsdic.Add("filename", txtFileName.Text);
                // Appending "" turns the value into a string, and a null value into an empty one.
                paramsdic.Add("serial", ((Leaf)m_plate.GetChildByKey(42)).Value + "");
                paramsdic.Add("notes", memoEdit3.Text);
                
                // Parameters and data are set before CreateDocument builds the document from them.
                m_report.SetParams(paramsdic);
                m_report.SetData(m_finalResults, m_plate, m_Beads);

                m_report.CreateDocument();
            }

        }
        #endregion

        #region Page 2
        /// <summary>
        /// Shows the newly focused record in the editors. Edits to the previous record are not
        /// saved, so Apply must be pressed before switching rows.
        /// </summary>
        void gridView1_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // Only non-negative handles are loaded as records.
            if (e.FocusedRowHandle >= 0)
            {
                // Kept in step with the focused row so bnApply_Click refreshes the right row.
                selectedRowHandle = e.FocusedRowHandle;
                ControlBeadRecord rec = (ControlBeadRecord)gridView1.GetRow(e.FocusedRowHandle);
                LoadMethod(rec);

                gridView1.RefreshRow(selectedRowHandle);
                gridView1.RefreshData();
            }
        }
        #endregion

        private void wizardControl1_CancelClick(object sender, CancelEventArgs e)
        {
            // Only the working set is cleared. The caller's list is untouched on cancel.
            m_qcResults.Clear();
            // The wizard's DialogResult tells the caller that the run was cancelled.
            this.DialogResult = DialogResult.Cancel;
        }

        private void wizardControl1_FinishClick(object sender, CancelEventArgs e)
        {
            // Finish runs as the progress bar's work. The preview opens only when the bar returns
            // OK and a report was built.
            CSMLxProgressBar bar = new CSMLxProgressBar(CSMLxProgressType.MLCProgressBar);
            // Finish is the delegate the progress bar calls for its work.
            bar.OnProgress += new ProgressDelegate(Finish);

            // ShowDialog blocks until the progress dialog closes, so m_report is set or still null
            // when checked below.
            DialogResult rt = bar.ShowDialog();
            // The progress dialog is released right away; only its result is needed.
            bar.Dispose(); 
            bar = null;

            if (rt == DialogResult.OK && m_report != null)
            {
                // The preview opens modeless with Show, so it can stay open after the wizard
                // closes.
                PrintPreviewFormEx preview = new PrintPreviewFormEx();
                // Hides the preview's first bar.
                preview.PrintBarManager.Bars[0].Visible = false;
                preview.PrintingSystem = m_report.PrintingSystem;
                preview.Show();
            }
            
            // The wizard reports OK whatever the progress dialog returned.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The case labels must match the pages' Name strings set in the designer.
        /// </summary>
        private void wizardControl1_NextClick(object sender, WizardCommandButtonClickEventArgs e)
        {
            // e.Page is the page being left, so each case prepares the page that comes next.
            switch (e.Page.Name)
            {
                case ("wizardPage1"):
                    // Runs before the well selection page, so UpdateWellSelection works on the
                    // current control beads.
                    ValidateControlBeads();
                    break;
                case ("wizardPageSelectWells"):
                    // The means must be computed before LoadPage2 shows them.
                    UpdateWellSelection();
                    LoadPage2();
                    break;
                case ("wizardPage2"):
                    // The failed sets are rebuilt from the saved criteria before LoadPage3 paints
                    // the grid.
                    CalculateQC();
                    LoadPage3();
                    break;
                case ("wizardPage3"):
                    LoadPage4();
                    break;
                case ("wizardPage4"):
                    LoadPage5();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Moves assay beads whose text matches the dialog's rule into the control list.
        /// </summary>
        private void bnSettings_Click(object sender, EventArgs e)
        {
            String method = "";
            String chars = "";

            // The dialog supplies the match method ("Prefix", "Suffix" or "Anywhere") and the
            // characters to look for.
            QCNameMatchDlg dlg = new QCNameMatchDlg();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                method = dlg.Method;
                chars = dlg.Characters;
            }

            // Disposed right after its two values are read.
            dlg.Dispose();
            dlg = null;

            List<object> objs = new List<object>();

            // If the dialog is cancelled, method stays empty, so no branch matches and nothing
            // moves. Matching uses each record's ToString text.
            if (method.Equals("Prefix"))
            {
                foreach (object obj in listBoxRegular.Items)
                {
                    // StartsWith with a single string argument compares case-sensitively under the
                    // current culture.
                    if (obj.ToString().StartsWith(chars))
                    {
                        objs.Add(obj);
                    }
                }
            }
            else if (method.Equals("Suffix"))
            {
                foreach (object obj in listBoxRegular.Items)
                {
                    if (obj.ToString().EndsWith(chars))
                    {
                        objs.Add(obj);
                    }
                }
            }
            else if (method.Equals("Anywhere"))
            {
                foreach (object obj in listBoxRegular.Items)
                {
                    if (obj.ToString().Contains(chars))
                    {
                        objs.Add(obj);
                    }
                }
            }

            // Items are collected first and moved afterwards, because changing Items inside its
            // own foreach would throw.
            foreach (object obj in objs)
            {
                listBoxControl.Items.Add(obj);
                listBoxRegular.Items.Remove(obj);
            }
            
        }

        private void bnAllRight_Click(object sender, EventArgs e)
        {
            // Copies every item before the clear below.
            foreach (object obj in listBoxRegular.Items)
            {
                listBoxControl.Items.Add(obj);
            }
            // Everything was added to the control list above, so clearing leaves no duplicates.
            listBoxRegular.Items.Clear();
        }

        /// <summary>
        /// Moves the selected assay bead to the control list; nothing happens when no item is
        /// selected.
        /// </summary>
        private void bnOneRight_Click(object sender, EventArgs e)
        {
            if (listBoxRegular.SelectedIndex != -1)
            {
                // Add comes before Remove because removing the item first would change
                // SelectedItem.
                listBoxControl.Items.Add(listBoxRegular.SelectedItem);
                listBoxRegular.Items.Remove(listBoxRegular.SelectedItem);
            }
        }

        private void bnOneLeft_Click(object sender, EventArgs e)
        {
            if (listBoxControl.SelectedIndex != -1)
            {
                // Same order as in bnOneRight_Click: SelectedItem is read before the item is
                // removed.
                listBoxRegular.Items.Add(listBoxControl.SelectedItem);
                listBoxControl.Items.Remove(listBoxControl.SelectedItem);
            }
        }

        /// <summary>
        /// Moves every control bead back to the assay side; ValidateControlBeads then drops them
        /// all from m_Beads.
        /// </summary>
        private void bnAllLeft_Click(object sender, EventArgs e)
        {
            foreach (object obj in listBoxControl.Items)
            {
                listBoxRegular.Items.Add(obj);
            }
            listBoxControl.Items.Clear();
        }

        /// <summary>
        /// Every change of method, whether by the user or by LoadMethod, updates which editors can
        /// be used.
        /// </summary>
        private void radioMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdatePage2Controls();

        }

        private void comboStdDev_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void spinCutOff_EditValueChanged(object sender, EventArgs e)
        {

        }

        private void txtLower_EditValueChanged(object sender, EventArgs e)
        {

        }

        private void txtUpper_EditValueChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Refreshes the updated row and the whole view so the bound values show their new state.
        /// </summary>
        private void gridView1_RowUpdated(object sender, RowObjectEventArgs e)
        {
            gridView1.RefreshRow(e.RowHandle);
            gridView1.RefreshData();
        }


        /// <summary>
        /// Choosing a bead on the results page repaints the red cells and updates the threshold
        /// labels.
        /// </summary>
        private void listBoxControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateResultGrid();
            UpdateThresholdLbls();
        }

        private void dataGridView2_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only the right mouse button opens the detail popup; other clicks do nothing here.
            if (e.Button == MouseButtons.Right)
            {
                FenleLinUtils utils = new FenleLinUtils(m_plate);

                // Grid indexes are 0-based, while the well id helpers take 1-based row and column.
                int id = utils.ComponentsToID(e.RowIndex + 1, e.ColumnIndex + 1);

                // Positions with no well open no popup.
                Component well = m_plate.GetWell(id);
                if (well != null)
                {
                    // The well id is kept in Tag so the popup's CloseUp handler knows which well
                    // to update.
                    chkSetFailed.Tag = id;

                    // The check box starts from the well's current final status, including earlier
                    // manual toggles.
                    if (m_finalResults.Contains(id))
                        chkSetFailed.Checked = true;
                    else
                        chkSetFailed.Checked = false;

                    List<int> list;

                    // Rows from the previously clicked well are cleared first.
                    dataGridView1.Rows.Clear();

                    Component beadmap = well.GetChildByKey(10);

                    int rownum;
                    // One popup row per control bead, in m_Beads order.
                    foreach (ControlBeadRecord rec in m_Beads)
                    {
                        // BeadID is again used as the child index into the well's bead collection.
                        double datum = Convert.ToDouble(((Leaf)beadmap.GetChild(rec.BeadID).GetChildByKey(14)).Value);
                        string data = string.Format("{0:F2}", datum);

                        StringBuilder builder = new StringBuilder();
                        builder.Append("(");
                        builder.Append(string.Format("{0:F2}",rec.Lower));
                        builder.Append(", ");
                        builder.Append(string.Format("{0:F2}", rec.Upper));
                        builder.Append(")");

                        string lowerAndUpperThreshold = builder.ToString();
                        // For example, "< 100.00".
                        string failThreshold = rec.FailSign + " " + string.Format("{0:F2}", rec.FailValue);

                        // Each bead's failures are computed on their own, so the "Warning" result
                        // reflects only this bead.
                        list = new List<int>();
                        // The whole plate is evaluated for this bead, but only this well's id is
                        // looked up in the result.
                        CalculateQCPerBead(rec, list);

                        bool passed = true;
                        string msg = "Passed";
                        if (list.Contains(id))
                        {
                            msg = "Warning";
                            passed = false;
                        }

                        // The cell order must match the popup columns: Bead, Result, MFI,
                        // Acceptance, Fail Threshold.
                        rownum = this.dataGridView1.Rows.Add(rec.Name, msg, data, lowerAndUpperThreshold, failThreshold);
                        if (!passed)
                        {
                            // Cells[1] is the Result column, shown in red when the bead fails this
                            // well.
                            dataGridView1.Rows[rownum].Cells[1].Style.ForeColor = Color.Red;
                        }
                    }

                    dataGridView1.Refresh();

                    // show the window
                    int width = 0;
                    // AllCells auto-sizing has already set each column's width, so the sum fits
                    // the content.
                    foreach (DataGridViewColumn column in dataGridView1.Columns)
                    {
                        width += column.Width;
                    }
                    // The popup is sized to the sum of the column widths, plus 4 px for the edges.
                    popupControlContainer1.Width = width + 4;

                    // Opens at the mouse position, with barManager1 as the manager the popup
                    // needs.
                    popupControlContainer1.ShowPopup(barManager1, Control.MousePosition);
                }
            }
        }

        /// <summary>
        /// Applies the "Set as failed" check box to the well that was right-clicked. Adding is
        /// guarded against duplicates, and Remove does nothing when the id is absent.
        /// </summary>
        void popupControlContainer1_CloseUp(object sender, EventArgs e)
        {
            // record the well status
            int id = (int)chkSetFailed.Tag;
            // A checked box adds the well to the final set and an unchecked box removes it,
            // whatever the computation said.
            if (chkSetFailed.Checked == true)
            {
                if (!m_finalResults.Contains(id))
                    m_finalResults.Add(id);
            }
            else
            {
                m_finalResults.Remove(id);
            }

            // Repaints so the "X" marks follow the toggle at once.
            UpdateResultGrid();
        }

        /// <summary>
        /// Saves the editors into the focused criteria record and refreshes its row.
        /// </summary>
        private void bnApply_Click(object sender, EventArgs e)
        {
            // Only the focused record is saved. The other beads keep their values until each is
            // applied.
            if (gridView1.FocusedRowHandle >= 0)
            {
                // The record comes from the focused row, while the refresh below uses
                // selectedRowHandle; FocusedRowChanged keeps the two equal.
                ControlBeadRecord rec = (ControlBeadRecord)gridView1.GetRow(gridView1.FocusedRowHandle);
                SaveMethod(rec);

                gridView1.RefreshRow(selectedRowHandle);
                gridView1.RefreshData();
            }
        }
        /// <summary>
        /// Replaces the template's bead list with the current control beads and ticks quick launch
        /// so the next run starts from them.
        /// </summary>
        private void bnDefault_Click(object sender, EventArgs e)
        {
            // save the current settings to template
            m_template.ControlBeads.Clear();
            // The template list receives the same record objects as m_Beads.
            foreach (ControlBeadRecord rec in m_Beads)
            {
                m_template.ControlBeads.Add(rec);
            }

            // The checkbox is ticked too, so Finish does not treat the flag as changed.
            quickChkEdit.Checked = true;
            m_template.QuickLaunch = true;
            
            String msg = "";
            // Save reports success as a bool, and the message shown depends on it.
            if (!m_template.Save())
            {
                msg = "Some errors occurred when saving the defaults. ";
            }
            else
            {
                msg = "The defaults were saved successfully. Quick launch will be triggered with these defaults on the next run. ";
            }

            XtraMessageBox.Show(msg, "Save the defaults", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void radioManual_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index -1 comes from UpdatePage2Controls clearing this group and is ignored. Only a
            // real selection switches to Manual.
            if (radioManual.SelectedIndex != -1)
            {
                radioMethod.SelectedIndex = -1;
            }

        }

        private void memoEdit3_KeyDown(object sender, KeyEventArgs e)
        {
            // At 9 lines Enter is swallowed, so the notes stay at most 9 lines. MaxLength
            // separately caps them at 350 characters.
            if (memoEdit3.Lines.Length == 9 && e.KeyCode == Keys.Return)
            {
                // SuppressKeyPress keeps the newline from reaching the editor.
                e.SuppressKeyPress = true;
                e.Handled = true;
            }

        }

        #region Designer
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QCWizard));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.wizardControl1 = new DevExpress.XtraWizard.WizardControl();
            this.quickChkEdit = new DevExpress.XtraEditors.CheckEdit();
            this.welcomeWizardPage1 = new DevExpress.XtraWizard.WelcomeWizardPage();
            this.labelControl19 = new DevExpress.XtraEditors.LabelControl();
            this.wizardPage1 = new DevExpress.XtraWizard.WizardPage();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.bnSettings = new DevExpress.XtraEditors.SimpleButton();
            this.bnAllLeft = new DevExpress.XtraEditors.SimpleButton();
            this.bnOneLeft = new DevExpress.XtraEditors.SimpleButton();
            this.bnOneRight = new DevExpress.XtraEditors.SimpleButton();
            this.bnAllRight = new DevExpress.XtraEditors.SimpleButton();
            this.listBoxControl = new DevExpress.XtraEditors.ListBoxControl();
            this.listBoxRegular = new DevExpress.XtraEditors.ListBoxControl();
            this.completionWizardPage1 = new DevExpress.XtraWizard.CompletionWizardPage();
            this.chkAutoOutlier = new DevExpress.XtraEditors.CheckEdit();
            this.wizardPage2 = new DevExpress.XtraWizard.WizardPage();
            this.bnDefault = new DevExpress.XtraEditors.SimpleButton();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.txtUpper = new DevExpress.XtraEditors.TextEdit();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.txtLower = new DevExpress.XtraEditors.TextEdit();
            this.radioManual = new DevExpress.XtraEditors.RadioGroup();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.labelControl17 = new DevExpress.XtraEditors.LabelControl();
            this.txtStdev = new DevExpress.XtraEditors.TextEdit();
            this.labelControl16 = new DevExpress.XtraEditors.LabelControl();
            this.txtMean = new DevExpress.XtraEditors.TextEdit();
            this.labelControl15 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl18 = new DevExpress.XtraEditors.LabelControl();
            this.comboStdDev = new DevExpress.XtraEditors.ComboBoxEdit();
            this.spinCutOff = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.radioMethod = new DevExpress.XtraEditors.RadioGroup();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.failValEdit = new DevExpress.XtraEditors.TextEdit();
            this.failSignCombo = new DevExpress.XtraEditors.ComboBoxEdit();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.bnApply = new DevExpress.XtraEditors.SimpleButton();
            this.wizardPage3 = new DevExpress.XtraWizard.WizardPage();
            this.failLbl = new DevExpress.XtraEditors.LabelControl();
            this.acceptLbl = new DevExpress.XtraEditors.LabelControl();
            this.popupControlContainer1 = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.chkSetFailed = new DevExpress.XtraEditors.CheckEdit();
            this.dataGridView2 = new System.Windows.Forms.DataGridView();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.listBoxControl1 = new DevExpress.XtraEditors.ListBoxControl();
            this.wizardPage4 = new DevExpress.XtraWizard.WizardPage();
            this.dateEdit1 = new DevExpress.XtraEditors.DateEdit();
            this.timeEdit1 = new DevExpress.XtraEditors.TimeEdit();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.chkOpenReport = new DevExpress.XtraEditors.CheckEdit();
            this.memoEdit3 = new DevExpress.XtraEditors.MemoEdit();
            this.txtUser = new DevExpress.XtraEditors.TextEdit();
            this.txtKit = new DevExpress.XtraEditors.TextEdit();
            this.txtLot = new DevExpress.XtraEditors.TextEdit();
            this.txtFileName = new DevExpress.XtraEditors.TextEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.wizardPageSelectWells = new DevExpress.XtraWizard.WizardPage();
            this.dataGridView3 = new System.Windows.Forms.DataGridView();
            this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.setOutlierBarItem = new DevExpress.XtraBars.BarCheckItem();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).BeginInit();
            this.wizardControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.quickChkEdit.Properties)).BeginInit();
            this.welcomeWizardPage1.SuspendLayout();
            this.wizardPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxRegular)).BeginInit();
            this.completionWizardPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoOutlier.Properties)).BeginInit();
            this.wizardPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtUpper.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLower.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioManual.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtStdev.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMean.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboStdDev.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinCutOff.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioMethod.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.failValEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.failSignCombo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.wizardPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainer1)).BeginInit();
            this.popupControlContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSetFailed.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControl1)).BeginInit();
            this.wizardPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dateEdit1.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOpenReport.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtKit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLot.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFileName.Properties)).BeginInit();
            this.wizardPageSelectWells.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // wizardControl1
            // 
            this.wizardControl1.Controls.Add(this.quickChkEdit);
            this.wizardControl1.Controls.Add(this.welcomeWizardPage1);
            this.wizardControl1.Controls.Add(this.wizardPage1);
            this.wizardControl1.Controls.Add(this.completionWizardPage1);
            this.wizardControl1.Controls.Add(this.wizardPage2);
            this.wizardControl1.Controls.Add(this.wizardPage3);
            this.wizardControl1.Controls.Add(this.wizardPage4);
            this.wizardControl1.Controls.Add(this.wizardPageSelectWells);
            this.wizardControl1.HeaderImage = ((System.Drawing.Image)(resources.GetObject("wizardControl1.HeaderImage")));
            this.wizardControl1.Image = ((System.Drawing.Image)(resources.GetObject("wizardControl1.Image")));
            this.wizardControl1.ImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.wizardControl1.Name = "wizardControl1";
            this.wizardControl1.Pages.AddRange(new DevExpress.XtraWizard.BaseWizardPage[] {
            this.welcomeWizardPage1,
            this.wizardPage1,
            this.wizardPageSelectWells,
            this.wizardPage2,
            this.wizardPage3,
            this.wizardPage4,
            this.completionWizardPage1});
            this.wizardControl1.Text = "Quality Control Wizard";
            this.wizardControl1.FinishClick += new System.ComponentModel.CancelEventHandler(this.wizardControl1_FinishClick);
            this.wizardControl1.NextClick += new DevExpress.XtraWizard.WizardCommandButtonClickEventHandler(this.wizardControl1_NextClick);
            this.wizardControl1.CancelClick += new System.ComponentModel.CancelEventHandler(this.wizardControl1_CancelClick);
            // 
            // quickChkEdit
            // 
            this.quickChkEdit.Location = new System.Drawing.Point(10, 369);
            this.quickChkEdit.Name = "quickChkEdit";
            this.quickChkEdit.Properties.Caption = "Quick launch next time using default";
            this.quickChkEdit.Size = new System.Drawing.Size(197, 19);
            this.quickChkEdit.TabIndex = 27;
            // 
            // welcomeWizardPage1
            // 
            this.welcomeWizardPage1.Controls.Add(this.labelControl19);
            this.welcomeWizardPage1.IntroductionText = "";
            this.welcomeWizardPage1.Name = "welcomeWizardPage1";
            this.welcomeWizardPage1.Size = new System.Drawing.Size(367, 244);
            this.welcomeWizardPage1.Text = "Welcome to the AssayCheX™ plugin Wizard";
            // 
            // labelControl19
            // 
            this.labelControl19.Appearance.Font = new System.Drawing.Font("Tahoma", 13F);
            this.labelControl19.Appearance.Options.UseFont = true;
            this.labelControl19.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl19.Location = new System.Drawing.Point(2, 1);
            this.labelControl19.Name = "labelControl19";
            this.labelControl19.Size = new System.Drawing.Size(362, 0);
            this.labelControl19.TabIndex = 0;
            // 
            // wizardPage1
            // 
            this.wizardPage1.Controls.Add(this.labelControl2);
            this.wizardPage1.Controls.Add(this.labelControl1);
            this.wizardPage1.Controls.Add(this.bnSettings);
            this.wizardPage1.Controls.Add(this.bnAllLeft);
            this.wizardPage1.Controls.Add(this.bnOneLeft);
            this.wizardPage1.Controls.Add(this.bnOneRight);
            this.wizardPage1.Controls.Add(this.bnAllRight);
            this.wizardPage1.Controls.Add(this.listBoxControl);
            this.wizardPage1.Controls.Add(this.listBoxRegular);
            this.wizardPage1.DescriptionText = "Specify the process control panels";
            this.wizardPage1.Name = "wizardPage1";
            this.wizardPage1.Size = new System.Drawing.Size(552, 255);
            this.wizardPage1.Text = "Control panel Specification";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(346, 14);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(104, 13);
            this.labelControl2.TabIndex = 9;
            this.labelControl2.Text = "Process Control Panel";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(3, 14);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(58, 13);
            this.labelControl1.TabIndex = 8;
            this.labelControl1.Text = "Assay Panel";
            // 
            // bnSettings
            // 
            this.bnSettings.Location = new System.Drawing.Point(239, 116);
            this.bnSettings.Name = "bnSettings";
            this.bnSettings.Size = new System.Drawing.Size(74, 22);
            this.bnSettings.TabIndex = 3;
            this.bnSettings.Text = "Auto";
            this.bnSettings.Click += new System.EventHandler(this.bnSettings_Click);
            // 
            // bnAllLeft
            // 
            this.bnAllLeft.Location = new System.Drawing.Point(239, 168);
            this.bnAllLeft.Name = "bnAllLeft";
            this.bnAllLeft.Size = new System.Drawing.Size(74, 22);
            this.bnAllLeft.TabIndex = 5;
            this.bnAllLeft.Text = "<<";
            this.bnAllLeft.Click += new System.EventHandler(this.bnAllLeft_Click);
            // 
            // bnOneLeft
            // 
            this.bnOneLeft.Location = new System.Drawing.Point(239, 142);
            this.bnOneLeft.Name = "bnOneLeft";
            this.bnOneLeft.Size = new System.Drawing.Size(74, 22);
            this.bnOneLeft.TabIndex = 4;
            this.bnOneLeft.Text = "<";
            this.bnOneLeft.Click += new System.EventHandler(this.bnOneLeft_Click);
            // 
            // bnOneRight
            // 
            this.bnOneRight.Location = new System.Drawing.Point(239, 90);
            this.bnOneRight.Name = "bnOneRight";
            this.bnOneRight.Size = new System.Drawing.Size(74, 22);
            this.bnOneRight.TabIndex = 2;
            this.bnOneRight.Text = ">";
            this.bnOneRight.Click += new System.EventHandler(this.bnOneRight_Click);
            // 
            // bnAllRight
            // 
            this.bnAllRight.Location = new System.Drawing.Point(239, 64);
            this.bnAllRight.Name = "bnAllRight";
            this.bnAllRight.Size = new System.Drawing.Size(74, 22);
            this.bnAllRight.TabIndex = 1;
            this.bnAllRight.Text = ">>";
            this.bnAllRight.Click += new System.EventHandler(this.bnAllRight_Click);
            // 
            // listBoxControl
            // 
            this.listBoxControl.Location = new System.Drawing.Point(342, 37);
            this.listBoxControl.Name = "listBoxControl";
            this.listBoxControl.Size = new System.Drawing.Size(200, 215);
            this.listBoxControl.TabIndex = 6;
            // 
            // listBoxRegular
            // 
            this.listBoxRegular.Location = new System.Drawing.Point(0, 37);
            this.listBoxRegular.Name = "listBoxRegular";
            this.listBoxRegular.Size = new System.Drawing.Size(200, 215);
            this.listBoxRegular.TabIndex = 0;
            // 
            // completionWizardPage1
            // 
            this.completionWizardPage1.Controls.Add(this.chkAutoOutlier);
            this.completionWizardPage1.Name = "completionWizardPage1";
            this.completionWizardPage1.Size = new System.Drawing.Size(367, 267);
            this.completionWizardPage1.Text = "Finished";
            // 
            // chkAutoOutlier
            // 
            this.chkAutoOutlier.EditValue = true;
            this.chkAutoOutlier.Location = new System.Drawing.Point(3, 40);
            this.chkAutoOutlier.Name = "chkAutoOutlier";
            this.chkAutoOutlier.Properties.Caption = "Automatically set failed wells as outliers";
            this.chkAutoOutlier.Size = new System.Drawing.Size(236, 19);
            this.chkAutoOutlier.TabIndex = 13;
            // 
            // wizardPage2
            // 
            this.wizardPage2.Controls.Add(this.bnDefault);
            this.wizardPage2.Controls.Add(this.groupControl1);
            this.wizardPage2.Controls.Add(this.groupControl2);
            this.wizardPage2.Controls.Add(this.gridControl1);
            this.wizardPage2.Controls.Add(this.bnApply);
            this.wizardPage2.DescriptionText = "Define the Failure threshold and the Acceptance Criteria for each control panel";
            this.wizardPage2.Name = "wizardPage2";
            this.wizardPage2.Size = new System.Drawing.Size(552, 255);
            this.wizardPage2.Text = "Acceptance Criteria";
            // 
            // bnDefault
            // 
            this.bnDefault.Location = new System.Drawing.Point(431, 232);
            this.bnDefault.Name = "bnDefault";
            this.bnDefault.Size = new System.Drawing.Size(101, 23);
            this.bnDefault.TabIndex = 13;
            this.bnDefault.Text = "Save as Default";
            this.bnDefault.Click += new System.EventHandler(this.bnDefault_Click);
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.labelControl12);
            this.groupControl1.Controls.Add(this.txtUpper);
            this.groupControl1.Controls.Add(this.labelControl11);
            this.groupControl1.Controls.Add(this.txtLower);
            this.groupControl1.Controls.Add(this.radioManual);
            this.groupControl1.Controls.Add(this.panelControl2);
            this.groupControl1.Location = new System.Drawing.Point(320, 56);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(232, 168);
            this.groupControl1.TabIndex = 1;
            this.groupControl1.Text = "Acceptance Range";
            // 
            // labelControl12
            // 
            this.labelControl12.Location = new System.Drawing.Point(72, 123);
            this.labelControl12.Name = "labelControl12";
            this.labelControl12.Size = new System.Drawing.Size(33, 13);
            this.labelControl12.TabIndex = 7;
            this.labelControl12.Text = "Upper:";
            // 
            // txtUpper
            // 
            this.txtUpper.EditValue = "1000";
            this.txtUpper.Location = new System.Drawing.Point(121, 120);
            this.txtUpper.Name = "txtUpper";
            this.txtUpper.Properties.Appearance.Options.UseTextOptions = true;
            this.txtUpper.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtUpper.Properties.Mask.EditMask = "n2";
            this.txtUpper.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtUpper.Size = new System.Drawing.Size(62, 20);
            this.txtUpper.TabIndex = 9;
            this.txtUpper.EditValueChanged += new System.EventHandler(this.txtUpper_EditValueChanged);
            // 
            // labelControl11
            // 
            this.labelControl11.Location = new System.Drawing.Point(72, 145);
            this.labelControl11.Name = "labelControl11";
            this.labelControl11.Size = new System.Drawing.Size(33, 13);
            this.labelControl11.TabIndex = 4;
            this.labelControl11.Text = "Lower:";
            // 
            // txtLower
            // 
            this.txtLower.EditValue = "0";
            this.txtLower.Location = new System.Drawing.Point(121, 142);
            this.txtLower.Name = "txtLower";
            this.txtLower.Properties.Appearance.Options.UseTextOptions = true;
            this.txtLower.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtLower.Properties.Mask.EditMask = "n2";
            this.txtLower.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtLower.Size = new System.Drawing.Size(62, 20);
            this.txtLower.TabIndex = 11;
            this.txtLower.EditValueChanged += new System.EventHandler(this.txtLower_EditValueChanged);
            // 
            // radioManual
            // 
            this.radioManual.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radioManual.Location = new System.Drawing.Point(2, 114);
            this.radioManual.Name = "radioManual";
            this.radioManual.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.radioManual.Properties.Appearance.Options.UseBackColor = true;
            this.radioManual.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Manual")});
            this.radioManual.Size = new System.Drawing.Size(228, 52);
            this.radioManual.TabIndex = 8;
            this.radioManual.SelectedIndexChanged += new System.EventHandler(this.radioManual_SelectedIndexChanged);
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.labelControl17);
            this.panelControl2.Controls.Add(this.txtStdev);
            this.panelControl2.Controls.Add(this.labelControl16);
            this.panelControl2.Controls.Add(this.txtMean);
            this.panelControl2.Controls.Add(this.labelControl15);
            this.panelControl2.Controls.Add(this.labelControl18);
            this.panelControl2.Controls.Add(this.comboStdDev);
            this.panelControl2.Controls.Add(this.spinCutOff);
            this.panelControl2.Controls.Add(this.labelControl14);
            this.panelControl2.Controls.Add(this.labelControl10);
            this.panelControl2.Controls.Add(this.radioMethod);
            this.panelControl2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl2.Location = new System.Drawing.Point(2, 20);
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Size = new System.Drawing.Size(228, 94);
            this.panelControl2.TabIndex = 13;
            // 
            // labelControl17
            // 
            this.labelControl17.Location = new System.Drawing.Point(192, 48);
            this.labelControl17.Name = "labelControl17";
            this.labelControl17.Size = new System.Drawing.Size(28, 13);
            this.labelControl17.TabIndex = 11;
            this.labelControl17.Text = "Stdev";
            // 
            // txtStdev
            // 
            this.txtStdev.EditValue = "0";
            this.txtStdev.Location = new System.Drawing.Point(119, 19);
            this.txtStdev.Name = "txtStdev";
            this.txtStdev.Properties.Appearance.Options.UseTextOptions = true;
            this.txtStdev.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtStdev.Properties.Mask.EditMask = "n2";
            this.txtStdev.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtStdev.Size = new System.Drawing.Size(62, 20);
            this.txtStdev.TabIndex = 4;
            // 
            // labelControl16
            // 
            this.labelControl16.Location = new System.Drawing.Point(70, 49);
            this.labelControl16.Name = "labelControl16";
            this.labelControl16.Size = new System.Drawing.Size(45, 13);
            this.labelControl16.TabIndex = 10;
            this.labelControl16.Text = "Mean +/-";
            // 
            // txtMean
            // 
            this.txtMean.EditValue = "0";
            this.txtMean.Location = new System.Drawing.Point(47, 19);
            this.txtMean.Name = "txtMean";
            this.txtMean.Properties.Appearance.Options.UseTextOptions = true;
            this.txtMean.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtMean.Properties.Mask.EditMask = "n2";
            this.txtMean.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtMean.Size = new System.Drawing.Size(62, 20);
            this.txtMean.TabIndex = 3;
            // 
            // labelControl15
            // 
            this.labelControl15.Location = new System.Drawing.Point(70, 71);
            this.labelControl15.Name = "labelControl15";
            this.labelControl15.Size = new System.Drawing.Size(45, 13);
            this.labelControl15.TabIndex = 9;
            this.labelControl15.Text = "Mean +/-";
            // 
            // labelControl18
            // 
            this.labelControl18.Location = new System.Drawing.Point(119, 5);
            this.labelControl18.Name = "labelControl18";
            this.labelControl18.Size = new System.Drawing.Size(35, 13);
            this.labelControl18.TabIndex = 13;
            this.labelControl18.Text = "StdDev";
            // 
            // comboStdDev
            // 
            this.comboStdDev.EditValue = "3";
            this.comboStdDev.Location = new System.Drawing.Point(119, 45);
            this.comboStdDev.Name = "comboStdDev";
            this.comboStdDev.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboStdDev.Properties.Items.AddRange(new object[] {
            "3",
            "2",
            "1"});
            this.comboStdDev.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboStdDev.Size = new System.Drawing.Size(62, 20);
            this.comboStdDev.TabIndex = 6;
            this.comboStdDev.SelectedIndexChanged += new System.EventHandler(this.comboStdDev_SelectedIndexChanged);
            // 
            // spinCutOff
            // 
            this.spinCutOff.EditValue = new decimal(new int[] {
            80,
            0,
            0,
            0});
            this.spinCutOff.Location = new System.Drawing.Point(119, 68);
            this.spinCutOff.Name = "spinCutOff";
            this.spinCutOff.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinCutOff.Size = new System.Drawing.Size(62, 20);
            this.spinCutOff.TabIndex = 7;
            this.spinCutOff.EditValueChanged += new System.EventHandler(this.spinCutOff_EditValueChanged);
            // 
            // labelControl14
            // 
            this.labelControl14.Location = new System.Drawing.Point(47, 5);
            this.labelControl14.Name = "labelControl14";
            this.labelControl14.Size = new System.Drawing.Size(26, 13);
            this.labelControl14.TabIndex = 12;
            this.labelControl14.Text = "Mean";
            // 
            // labelControl10
            // 
            this.labelControl10.Location = new System.Drawing.Point(192, 71);
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Size = new System.Drawing.Size(11, 13);
            this.labelControl10.TabIndex = 3;
            this.labelControl10.Text = "%";
            // 
            // radioMethod
            // 
            this.radioMethod.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.radioMethod.Location = new System.Drawing.Point(2, 40);
            this.radioMethod.Name = "radioMethod";
            this.radioMethod.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.radioMethod.Properties.Appearance.Options.UseBackColor = true;
            this.radioMethod.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioMethod.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Stdev"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Cut off")});
            this.radioMethod.Size = new System.Drawing.Size(224, 52);
            this.radioMethod.TabIndex = 5;
            this.radioMethod.SelectedIndexChanged += new System.EventHandler(this.radioMethod_SelectedIndexChanged);
            // 
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this.failValEdit);
            this.groupControl2.Controls.Add(this.failSignCombo);
            this.groupControl2.Location = new System.Drawing.Point(320, 0);
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.Size = new System.Drawing.Size(232, 50);
            this.groupControl2.TabIndex = 3;
            this.groupControl2.Text = "Plate Failure Threshold";
            // 
            // failValEdit
            // 
            this.failValEdit.EditValue = "0";
            this.failValEdit.Location = new System.Drawing.Point(119, 23);
            this.failValEdit.Name = "failValEdit";
            this.failValEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.failValEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.failValEdit.Properties.Mask.EditMask = "n2";
            this.failValEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.failValEdit.Size = new System.Drawing.Size(62, 20);
            this.failValEdit.TabIndex = 2;
            // 
            // failSignCombo
            // 
            this.failSignCombo.EditValue = "<";
            this.failSignCombo.Location = new System.Drawing.Point(73, 23);
            this.failSignCombo.Name = "failSignCombo";
            this.failSignCombo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.failSignCombo.Properties.Items.AddRange(new object[] {
            "<",
            ">"});
            this.failSignCombo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.failSignCombo.Size = new System.Drawing.Size(38, 20);
            this.failSignCombo.TabIndex = 1;
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Left;
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(314, 255);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.RowUpdated += new DevExpress.XtraGrid.Views.Base.RowObjectEventHandler(this.gridView1_RowUpdated);
            // 
            // bnApply
            // 
            this.bnApply.Location = new System.Drawing.Point(337, 232);
            this.bnApply.Name = "bnApply";
            this.bnApply.Size = new System.Drawing.Size(75, 23);
            this.bnApply.TabIndex = 12;
            this.bnApply.Text = "Apply";
            this.bnApply.Click += new System.EventHandler(this.bnApply_Click);
            // 
            // wizardPage3
            // 
            this.wizardPage3.Controls.Add(this.failLbl);
            this.wizardPage3.Controls.Add(this.acceptLbl);
            this.wizardPage3.Controls.Add(this.popupControlContainer1);
            this.wizardPage3.Controls.Add(this.dataGridView2);
            this.wizardPage3.Controls.Add(this.labelControl3);
            this.wizardPage3.Controls.Add(this.listBoxControl1);
            this.wizardPage3.DescriptionText = "Well quality assessment results. Please right-click on the well for the detailed" +
                " information from the popup window. You can also manually set on/off \"Failed\" f" +
                "or each well.";
            this.wizardPage3.Name = "wizardPage3";
            this.wizardPage3.Size = new System.Drawing.Size(552, 255);
            this.wizardPage3.Text = "Results";
            // 
            // failLbl
            // 
            this.failLbl.Location = new System.Drawing.Point(363, 4);
            this.failLbl.Name = "failLbl";
            this.failLbl.Size = new System.Drawing.Size(87, 13);
            this.failLbl.TabIndex = 15;
            this.failLbl.Text = "Failure threshold: ";
            // 
            // acceptLbl
            // 
            this.acceptLbl.Location = new System.Drawing.Point(149, 4);
            this.acceptLbl.Name = "acceptLbl";
            this.acceptLbl.Size = new System.Drawing.Size(63, 13);
            this.acceptLbl.TabIndex = 14;
            this.acceptLbl.Text = "Acceptance: ";
            // 
            // popupControlContainer1
            // 
            this.popupControlContainer1.AutoSize = true;
            this.popupControlContainer1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.popupControlContainer1.Controls.Add(this.dataGridView1);
            this.popupControlContainer1.Controls.Add(this.chkSetFailed);
            this.popupControlContainer1.Location = new System.Drawing.Point(222, 25);
            this.popupControlContainer1.MinimumSize = new System.Drawing.Size(120, 0);
            this.popupControlContainer1.Name = "popupControlContainer1";
            this.popupControlContainer1.Size = new System.Drawing.Size(230, 129);
            this.popupControlContainer1.TabIndex = 13;
            this.popupControlContainer1.Visible = false;
            this.popupControlContainer1.CloseUp += new System.EventHandler(this.popupControlContainer1_CloseUp);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridView1.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCellsExceptHeaders;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dataGridView1.Location = new System.Drawing.Point(0, 23);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView1.ShowEditingIcon = false;
            this.dataGridView1.Size = new System.Drawing.Size(230, 106);
            this.dataGridView1.TabIndex = 2;
            // 
            // chkSetFailed
            // 
            this.chkSetFailed.Location = new System.Drawing.Point(3, 3);
            this.chkSetFailed.Name = "chkSetFailed";
            this.chkSetFailed.Properties.Caption = "Set as failed";
            this.chkSetFailed.Size = new System.Drawing.Size(121, 19);
            this.chkSetFailed.TabIndex = 1;
            // 
            // dataGridView2
            // 
            this.dataGridView2.AllowUserToAddRows = false;
            this.dataGridView2.AllowUserToDeleteRows = false;
            this.dataGridView2.AllowUserToResizeColumns = false;
            this.dataGridView2.AllowUserToResizeRows = false;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView2.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 8.25F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.GrayText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView2.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView2.Location = new System.Drawing.Point(149, 23);
            this.dataGridView2.MultiSelect = false;
            this.dataGridView2.Name = "dataGridView2";
            this.dataGridView2.ReadOnly = true;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Tahoma", 8.25F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView2.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridView2.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dataGridView2.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView2.Size = new System.Drawing.Size(400, 229);
            this.dataGridView2.TabIndex = 11;
            this.dataGridView2.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView2_CellMouseUp);
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(4, 4);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(99, 13);
            this.labelControl3.TabIndex = 10;
            this.labelControl3.Text = "Proces Control Panel";
            // 
            // listBoxControl1
            // 
            this.listBoxControl1.Location = new System.Drawing.Point(0, 23);
            this.listBoxControl1.Name = "listBoxControl1";
            this.listBoxControl1.Size = new System.Drawing.Size(131, 229);
            this.listBoxControl1.TabIndex = 9;
            this.listBoxControl1.SelectedIndexChanged += new System.EventHandler(this.listBoxControl1_SelectedIndexChanged);
            // 
            // wizardPage4
            // 
            this.wizardPage4.Controls.Add(this.dateEdit1);
            this.wizardPage4.Controls.Add(this.timeEdit1);
            this.wizardPage4.Controls.Add(this.labelControl13);
            this.wizardPage4.Controls.Add(this.chkOpenReport);
            this.wizardPage4.Controls.Add(this.memoEdit3);
            this.wizardPage4.Controls.Add(this.txtUser);
            this.wizardPage4.Controls.Add(this.txtKit);
            this.wizardPage4.Controls.Add(this.txtLot);
            this.wizardPage4.Controls.Add(this.txtFileName);
            this.wizardPage4.Controls.Add(this.labelControl8);
            this.wizardPage4.Controls.Add(this.labelControl9);
            this.wizardPage4.Controls.Add(this.labelControl6);
            this.wizardPage4.Controls.Add(this.labelControl7);
            this.wizardPage4.Controls.Add(this.labelControl5);
            this.wizardPage4.Controls.Add(this.labelControl4);
            this.wizardPage4.DescriptionText = "Set the header parameters for the report.";
            this.wizardPage4.Name = "wizardPage4";
            this.wizardPage4.Size = new System.Drawing.Size(552, 255);
            this.wizardPage4.Text = "Report";
            // 
            // dateEdit1
            // 
            this.dateEdit1.EditValue = null;
            this.dateEdit1.Location = new System.Drawing.Point(114, 25);
            this.dateEdit1.Name = "dateEdit1";
            this.dateEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dateEdit1.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dateEdit1.Size = new System.Drawing.Size(100, 20);
            this.dateEdit1.TabIndex = 0;
            // 
            // timeEdit1
            // 
            this.timeEdit1.EditValue = new System.DateTime(2009, 3, 18, 0, 0, 0, 0);
            this.timeEdit1.Location = new System.Drawing.Point(114, 54);
            this.timeEdit1.Name = "timeEdit1";
            this.timeEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.timeEdit1.Size = new System.Drawing.Size(100, 20);
            this.timeEdit1.TabIndex = 1;
            // 
            // labelControl13
            // 
            this.labelControl13.Location = new System.Drawing.Point(251, 7);
            this.labelControl13.Name = "labelControl13";
            this.labelControl13.Size = new System.Drawing.Size(28, 13);
            this.labelControl13.TabIndex = 14;
            this.labelControl13.Text = "Notes";
            // 
            // chkOpenReport
            // 
            this.chkOpenReport.EditValue = true;
            this.chkOpenReport.Location = new System.Drawing.Point(249, 154);
            this.chkOpenReport.Name = "chkOpenReport";
            this.chkOpenReport.Properties.Caption = "Open report when finished";
            this.chkOpenReport.Size = new System.Drawing.Size(198, 19);
            this.chkOpenReport.TabIndex = 7;
            // 
            // memoEdit3
            // 
            this.memoEdit3.EditValue = "";
            this.memoEdit3.Location = new System.Drawing.Point(251, 26);
            this.memoEdit3.Name = "memoEdit3";
            this.memoEdit3.Properties.MaxLength = 350;
            this.memoEdit3.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.memoEdit3.Size = new System.Drawing.Size(274, 122);
            this.memoEdit3.TabIndex = 6;
            this.memoEdit3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.memoEdit3_KeyDown);
            // 
            // txtUser
            // 
            this.txtUser.Location = new System.Drawing.Point(114, 83);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(100, 20);
            this.txtUser.TabIndex = 2;
            // 
            // txtKit
            // 
            this.txtKit.Location = new System.Drawing.Point(114, 112);
            this.txtKit.Name = "txtKit";
            this.txtKit.Size = new System.Drawing.Size(100, 20);
            this.txtKit.TabIndex = 3;
            // 
            // txtLot
            // 
            this.txtLot.Location = new System.Drawing.Point(114, 141);
            this.txtLot.Name = "txtLot";
            this.txtLot.Size = new System.Drawing.Size(100, 20);
            this.txtLot.TabIndex = 4;
            // 
            // txtFileName
            // 
            this.txtFileName.Location = new System.Drawing.Point(114, 169);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(100, 20);
            this.txtFileName.TabIndex = 5;
            // 
            // labelControl8
            // 
            this.labelControl8.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl8.Location = new System.Drawing.Point(8, 170);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(100, 20);
            this.labelControl8.TabIndex = 5;
            this.labelControl8.Text = "Report Filename:";
            // 
            // labelControl9
            // 
            this.labelControl9.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl9.Location = new System.Drawing.Point(8, 141);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new System.Drawing.Size(100, 20);
            this.labelControl9.TabIndex = 4;
            this.labelControl9.Text = "Lot #:";
            // 
            // labelControl6
            // 
            this.labelControl6.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl6.Location = new System.Drawing.Point(8, 112);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(100, 20);
            this.labelControl6.TabIndex = 3;
            this.labelControl6.Text = "Kit Name:";
            // 
            // labelControl7
            // 
            this.labelControl7.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl7.Location = new System.Drawing.Point(8, 83);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(100, 20);
            this.labelControl7.TabIndex = 2;
            this.labelControl7.Text = "User:";
            // 
            // labelControl5
            // 
            this.labelControl5.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl5.Location = new System.Drawing.Point(8, 54);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(100, 20);
            this.labelControl5.TabIndex = 1;
            this.labelControl5.Text = "Time";
            // 
            // labelControl4
            // 
            this.labelControl4.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl4.Location = new System.Drawing.Point(8, 25);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(100, 20);
            this.labelControl4.TabIndex = 0;
            this.labelControl4.Text = "Date: ";
            // 
            // wizardPageSelectWells
            // 
            this.wizardPageSelectWells.Controls.Add(this.dataGridView3);
            this.wizardPageSelectWells.DescriptionText = "Select the wells for mean calculation. ";
            this.wizardPageSelectWells.Name = "wizardPageSelectWells";
            this.wizardPageSelectWells.Size = new System.Drawing.Size(552, 255);
            this.wizardPageSelectWells.Text = "Well Selection";
            // 
            // dataGridView3
            // 
            this.dataGridView3.AllowUserToAddRows = false;
            this.dataGridView3.AllowUserToDeleteRows = false;
            this.dataGridView3.AllowUserToResizeColumns = false;
            this.dataGridView3.AllowUserToResizeRows = false;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Tahoma", 8.25F);
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView3.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridView3.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView3.Location = new System.Drawing.Point(0, 0);
            this.dataGridView3.Name = "dataGridView3";
            this.dataGridView3.ReadOnly = true;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Tahoma", 8.25F);
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView3.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridView3.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dataGridView3.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView3.Size = new System.Drawing.Size(549, 252);
            this.dataGridView3.TabIndex = 0;
            // 
            // setOutlierBarItem
            // 
            this.setOutlierBarItem.Caption = "Set outlier";
            this.setOutlierBarItem.Id = 0;
            this.setOutlierBarItem.Name = "setOutlierBarItem";
            // 
            // barManager1
            // 
            this.barManager1.Controller = this.barAndDockingController1;
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.setOutlierBarItem});
            this.barManager1.MaxItemId = 1;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(584, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 400);
            this.barDockControlBottom.Size = new System.Drawing.Size(584, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 400);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(584, 0);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 400);
            // 
            // QCWizard
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(584, 400);
            this.Controls.Add(this.wizardControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QCWizard";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "AssayCheX™ Process Control Panel Wizard";
            this.Load += new System.EventHandler(this.QCWizard_Load);
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).EndInit();
            this.wizardControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.quickChkEdit.Properties)).EndInit();
            this.welcomeWizardPage1.ResumeLayout(false);
            this.wizardPage1.ResumeLayout(false);
            this.wizardPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxRegular)).EndInit();
            this.completionWizardPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoOutlier.Properties)).EndInit();
            this.wizardPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtUpper.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLower.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioManual.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            this.panelControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtStdev.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMean.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboStdDev.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinCutOff.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioMethod.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.failValEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.failSignCombo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.wizardPage3.ResumeLayout(false);
            this.wizardPage3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainer1)).EndInit();
            this.popupControlContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSetFailed.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControl1)).EndInit();
            this.wizardPage4.ResumeLayout(false);
            this.wizardPage4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dateEdit1.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOpenReport.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtKit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLot.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFileName.Properties)).EndInit();
            this.wizardPageSelectWells.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
        /// <summary>
        /// Passed to ShowPopup in dataGridView2_CellMouseUp.
        /// </summary>
        private BarManager barManager1;
        private BarCheckItem setOutlierBarItem;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        #endregion
    }
}
