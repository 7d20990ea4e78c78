/*
 * Hosts two optional tool tabs, chosen by the flags passed in, over a shared controller that does
 * the computing. The EC tab keeps a list of percentages, seeded from the controller. Each add,
 * remove or EC/IC toggle asks the controller for a fresh table, rebinds the grid and renames the
 * EC/IC labels. The t-test tab fills two sample lists from well selections on two mini-plate
 * popups for the chosen bead, then appends the controller's t-test text to a results memo.
 * Printing first asks the controller to log, builds the document under a progress dialog, and then
 * previews it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_UIControls.Toolbox
{
    public partial class CSMLxToolboxDlg : DevExpress.XtraEditors.XtraForm
    {
        CSMLxToolboxController m_controller;
        CSMLxToolboxController.ToolboxTabs m_tabs;
        
        /// <summary>
        /// Percentages in the EC list. The list box binds to this same instance, so it must be
        /// changed in place and then passed to UpdateECValues.
        /// </summary>
        List<double> m_eclist = new List<double>();
        List<double> m_sample1 = new List<double>();
        List<double> m_sample2 = new List<double>();

        public CSMLxToolboxDlg(CSMLxToolboxController _controller,
            CSMLxToolboxController.ToolboxTabs _tabs)
        {
            InitializeComponent();

            m_controller = _controller;
            m_tabs = _tabs;
        }

        private void CSMLxToolBoxDlg_Load(object sender, EventArgs e)
        {
            // The tabs value is a flag set, so both tabs can be shown at once. Each tab starts
            // hidden in the designer and is revealed only when its flag is set.
            if ((m_tabs & CSMLxToolboxController.ToolboxTabs.EC) ==
                CSMLxToolboxController.ToolboxTabs.EC)
            {
                ecTabPage.PageVisible = true;
                ecMemo.Text = "To calculate any EC or IC value: " +
                    Environment.NewLine + Environment.NewLine +
                    "- Type a percentage value (e.g., 90) in the textbox below" +
                    Environment.NewLine +
                     "- Click the 'Add' button" + Environment.NewLine + Environment.NewLine +
                     "The new EC or IC values will appear in the table on the left-hand side. ";
                
                // Starts in EC mode before the first table is built, so columns and label read
                // "EC" from the outset.
                ecRBtn.SelectedIndex = 0;
                
                gridView1.OptionsBehavior.Editable = false;
                m_eclist = m_controller.GetEClist();
                UpdateECValues(m_eclist);
            }

            if ((m_tabs & CSMLxToolboxController.ToolboxTabs.TTest) ==
                CSMLxToolboxController.ToolboxTabs.TTest)
            {
                ttestTabPage.PageVisible = true;
                m_controller.SetDataMiniPlate(this.csmLxMiniPlatePopup1);
                m_controller.SetDataMiniPlate(this.csmLxMiniPlatePopup2);
                beadCmbx.Properties.Items.AddRange(m_controller.GetBeadList());
                // Stays at -1 when the controller returns no beads. The selection handlers then
                // ignore plate picks, because they need a selected bead.
                if (beadCmbx.Properties.Items.Count > 0)
                {
                    beadCmbx.SelectedIndex = 0;
                }
                

            }

        }
        /// <summary>
        /// Renaming moves toward the chosen radio item. With index 0 (ECxx), toEC and toIC are
        /// swapped, so a column "IC50" becomes "EC50". With index 1, "EC50" becomes "IC50". Names
        /// already in the chosen form are left alone.
        /// </summary>
        private void UpdateECValues(List<double> eclist)
        {
            string toEC = "EC";
            string toIC = "IC";
            if (ecRBtn.SelectedIndex == 0)
            {
                var temp = toEC;
                toEC = toIC;
                toIC = temp;
            }
            
            DataTable dt = m_controller.GetECTable(eclist);
            foreach (DataColumn dc in dt.Columns)
            {
                string colname = dc.ColumnName;
                if (colname.Contains(toEC))
                {
                    dc.ColumnName = colname.Replace(toEC, toIC);
                }
            }
            // Old columns are cleared so PopulateColumns rebuilds them from the new table, with
            // its new names and count.
            gridView1.Columns.Clear();
            ecGrid.DataSource = dt;
            ecGrid.DefaultView.PopulateColumns();

            // update percentage list
            ecListBx.DataSource = m_eclist;
            ecListBx.Refresh();
            // update label
            string text = labelControl1.Text;
            // The label is edited in place, not rebuilt. "EC (0 < x < 100)" turns to "IC (0 < x <
            // 100)" in IC mode and back again in EC mode.
            if (text.Contains(toEC))
            {
                labelControl1.Text = text.Replace(toEC, toIC);
            }

        }
        private void addECBtn_Click(object sender, EventArgs e)
        {
            // only allow adding in 50 pts
            if (m_eclist.Count >= 50)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(
                    "You may only add a maximum of 50 items into this list",
                    "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            string errstr = "";
            bool success = true;
            double ecvalue = Convert.ToDouble(ecEdit.EditValue);
            // Both ends are excluded: 0 and 100 fail, while 0.5 and 99.5 pass.
            if ((ecvalue <= 0) || (ecvalue >= 100))
            {
                errstr = "The percentage value must be between 0 and 100. ";
                success = false;
            }
            else if (m_eclist.Contains(ecvalue))
            {
                errstr = "The percentage value already exists in the list. ";
                success = false;
            }
            if (!success)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(errstr,
                    "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // add the value
            m_eclist.Add(ecvalue);
            UpdateECValues(m_eclist);
        }
        private void removeBtn_Click(object sender, EventArgs e)
        {
            // With nothing selected this converts to 0. Zero can never be in the list, since add
            // rejects it, so the click does nothing.
            double selectedList = Convert.ToDouble(ecListBx.SelectedValue);
            if (m_eclist.Contains(selectedList))
            {
                m_eclist.Remove(selectedList);
                UpdateECValues(m_eclist);
            }
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }
        private void Print()
        {
            printableComponentLink1.CreateDocument(printingSystem1);
        }
        private void printECBtn_Click(object sender, EventArgs e)
        {
            // check if log is valid
            if (!m_controller.LogECPrint())
            {
                // user deemed that logging is invalid,
                // stop log & print process
                return;
            }
            // start marquee progress
            CSMLxProgressBar progress = new CSMLxProgressBar(CSMLxProgressType.Marquee);
            // Print runs as the progress dialog's work step and builds the grid document before
            // the preview reads it.
            progress.OnProgress += Print;
            DialogResult dr = progress.ShowDialog();
            progress.Dispose(); progress = null;

            // Only an OK result from the progress dialog leads to the preview. Any other result
            // drops the built document unshown.
            if (DialogResult.OK == dr)
            {
                // Squeezes the grid onto one page width in landscape, because the grid can have
                // many columns.
                printingSystem1.Document.AutoFitToPagesWidth = 1;
                printingSystem1.PageSettings.Landscape = true;
                DevExpress.XtraPrinting.Preview.PrintPreviewFormEx previewForm = new DevExpress.XtraPrinting.Preview.PrintPreviewFormEx();
                // remove unnecessary toolbar buttons
                previewForm.PrintBarManager.Bars[0].Visible = false;
                previewForm.PrintingSystem = printingSystem1;
                previewForm.Show();
            }
        }
        /// <summary>
        /// Fires as the mouse is released on the radio group, so a switch between ECxx and ICxx
        /// rebuilds the table and label.
        /// </summary>
        private void ecRBtn_MouseCaptureChanged(object sender, EventArgs e)
        {
            UpdateECValues(m_eclist);
        }

        #region ttest
        /// <summary>
        /// Returns the live list, not a copy, so the controller's UpdateSample and CalculateTTest
        /// work on the same data shown in the memo.
        /// </summary>
        public List<double> Sample1
        {
            get
            {
                return m_sample1;
            }
        }
        public List<double> Sample2
        {
            get
            {
                return m_sample2;
            }
        }
        private void sampleBtn_Click(object sender, EventArgs e)
        {
            // Both sample buttons share this handler. The sender tells them apart, and its own
            // popup is opened.
            DevExpress.XtraEditors.DropDownButton ddBtn = sender as DevExpress.XtraEditors.DropDownButton;
            if (ddBtn != null)
            {
                ddBtn.ShowDropDown();
            }
        }
        private void csmLxMiniPlatePopup1_OnCSMLxMiniPlateSelection(List<int> SelectedWellIndexes)
        {
            // update sample
            if (beadCmbx.SelectedIndex >= 0)
            {
                // The combo items come from the controller's bead list and are cast back here to
                // read the bead id.
                int beadid = ((FenleLinBeadInfo)beadCmbx.SelectedItem).BeadId;
                m_controller.UpdateSample(Sample1, beadid, SelectedWellIndexes);
                // The memo lines are rebuilt from the whole list after the controller update,
                // formatted with the controller's format string.
                string[] lines = new string[Sample1.Count];
                Sample1.ConvertAll<string>(T => T.ToString(m_controller.FormatStr)).CopyTo(lines);
                sample1Memo.Lines = lines;
            }
        }
        private void csmLxMiniPlatePopup2_OnCSMLxMiniPlateSelection(List<int> SelectedWellIndexes)
        {
            // update sample
            if (beadCmbx.SelectedIndex >= 0)
            {
                int beadid = ((FenleLinBeadInfo)beadCmbx.SelectedItem).BeadId;
                m_controller.UpdateSample(Sample2, beadid, SelectedWellIndexes);
                string[] lines = new string[Sample2.Count];
                Sample2.ConvertAll<string>(T => T.ToString(m_controller.FormatStr)).CopyTo(lines);
                sample2Memo.Lines = lines;
            }
        }

        private void calculateBtn_Click(object sender, EventArgs e)
        {
            // get tailed option
            bool onetailed = tailedRGrp.SelectedIndex == 0 ? true : false;

            // issue the command
            try
            {
                // Appended rather than replaced, so each run adds to the earlier results in the
                // memo.
                resultsMemo.Text += m_controller.CalculateTTest(Sample1, Sample2, onetailed);
            }
            catch (Exception ex)
            {
                // A failed calculation shows its message and leaves the results memo as it was.
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message,
                    "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
        #endregion
        #region "Dispose"
        protected override void Dispose(bool disposing)
        {
            // Disposes designer-owned components such as the bar manager, then the form itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
