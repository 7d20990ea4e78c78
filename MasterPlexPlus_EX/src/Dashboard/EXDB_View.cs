/*
 * Builds a dashboard user control that shows up to three chart panels, a normalization picker and
 * a calculate command, and hands all data work to an EXDB_Controller that it creates and links
 * back to itself. The constructor fills chart slots 0 to 2 and lists every chart name for
 * dragging; dropping a name on a panel swaps the chart in that slot. The layout buttons move the
 * three panel controls between nested split containers and tell the controller which layout is
 * active. The normalization combo picks which one of four stacked editors is shown, and the
 * Calculate button checks that choice before passing beads and options to DoCalculations.
 * AttachBeadList must run before Calculate, because the bead selection is read from the list it
 * stores.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FactoryProduct;
using Part11;
using MasterPlexPlus_EX.ExChart;
using MasterPlexPlus_EX.EXPreferences;

namespace MasterPlexPlus_EX.Dashboard
{
    public partial class EXDB_View : UserControl
    {
        public EXDB_Controller Controller
        {
            get { return mController; }
        }

        /// <summary>
        /// Created in the constructor, which also sets its View back to this control, so the
        /// controller and the view refer to each other for their whole lifetime.
        /// </summary>
        private EXDB_Controller mController;
        /// <summary>
        /// Stays null until AttachBeadList runs. button_Calculate_Click reads its Items and
        /// SelectedIndices without a null check.
        /// </summary>
        private DevExpress.XtraEditors.ImageListBoxControl mBeadSelectList;
        /// <summary>
        /// Holds the chart name picked by MouseDown until a panel drop uses it and sets it back to
        /// null. A click on empty list space leaves an earlier pick in place.
        /// </summary>
        private ListViewItem mNewItem;

        public EXDB_View()
        {
            InitializeComponent();

            // The controller must exist before SelectedIndex is set below, because that change
            // raises the normalization handler, which calls into mController.
            mController = new EXDB_Controller();
            mController.View = this;
            //init chart which will be shown.
            mController.ChartManager.setChart(0, "Control Treatment Chart", View1_DragDrop);
            // Each slot gets the drop handler of its own panel, so a chart in slot 1 passes drops
            // on to View2_DragDrop.
            mController.ChartManager.setChart(1, "Sample MFI Comparison", View2_DragDrop);
            mController.ChartManager.setChart(2, "Well Chart", View3_DragDrop);

            //add chartlist to the listview.
            List<string> mChannellist = mController.ChartManager.getChartNames();
            // Each name gets image index 0, the single line.png entry in imageList1, so every
            // chart shows the same icon in the drag list.
            foreach (string str in mChannellist)
            {
                this.imageListBoxControl1.Items.Add(str, 0);
            }

            //init button state to show 3 chart.
            ViewButton_ResetViews(CurrentChartView.charts_3);

            //init normalization fact. default is geometricmean
            comboBoxEdit_Normalization.SelectedIndex = 1;

            //init chart layout.
            ChangeChartLayout(CurrentChartView.charts_3);

            // Runs after the normalization handler has fired for index 1. Geometric Mean shows no
            // editor, so the control starts with all four stacked editors hidden.
            DisableAllEditBoxes();
        }
        public void AttachBeadList(DevExpress.XtraEditors.ImageListBoxControl beadlist)
        {
            // Reparents the list supplied by the caller into the left-hand container instead of
            // copying it. MultiExtended lets the user pick several beads for a calculation with
            // Shift or Ctrl.
            beadlist.Parent = this.beadListContainer;
            beadlist.SelectionMode = SelectionMode.MultiExtended;
            this.mBeadSelectList = beadlist;
            //housekeeper info ui
            this.textEdit_NormHKLeastCV.Text = this.mController.getLeastCVHouseKeeperName();
            //inf ui
            this.UpdateINFSpecificUI();
        }
        /// <summary>
        /// Refreshes the house-keeper and INF controls after the controller's data changes, then
        /// replays the normalization handler so that only the editor for the current option is
        /// visible.
        /// </summary>
        public void UpdateHKSpecificUI()
        {
            // Only these two options read a house-keeper combo selection here. The others clear
            // both selections, so the calculate step then receives -1 for the bead and null for
            // the group.
            if (NormalizationOption == NormalizationOptions.HKGene || NormalizationOption == NormalizationOptions.IntersampleNormalizationFactor)
            {
                //select house keeper gene
                this.comboBoxEdit_HKSelection.Properties.Items.Clear();
                this.comboBoxEdit_HKSelection.Properties.Items.AddRange(this.mController.getHouseKeeperSelectionItems());
                // Falls back to the first house keeper when nothing is selected, so HKGene does
                // not fail its null check in button_Calculate_Click.
                if (this.comboBoxEdit_HKSelection.SelectedIndex < 0) this.comboBoxEdit_HKSelection.SelectedIndex = 0;
                //inf selection ui
                this.UpdateINFSpecificUI();                
            }
            else
            {
                comboBoxEdit_HKSelection.SelectedIndex = -1;
                ComboBox_INFSelection.SelectedIndex = -1;
            }
            this.textEdit_NormHKLeastCV.Text = this.mController.getLeastCVHouseKeeperName();
             //disable normalization if necessary
            dropDownList_Normalization_SelectedIndexChanged(null, EventArgs.Empty);
        }
        public void UpdateINFSpecificUI()
        {
            // When the controller disallows INF selection, the else branch empties the list.
            // Otherwise the old position is kept only if the refreshed list is still long enough.
            if (this.mController.NormalizeOptions_allowINFSelectBox())
            {
                //summon from list
                int selected_index = 0;
                // A missing selection counts as position 0, so the first group is picked by
                // default when the list is filled.
                if (this.ComboBox_INFSelection.SelectedIndex != -1) selected_index = this.ComboBox_INFSelection.SelectedIndex;
                this.ComboBox_INFSelection.Properties.Items.Clear();
                // Example: position 2 was selected and the new list has 2 items, so 2 <= 2 drops
                // the selection to -1. An empty list with the default 0 also gives -1.
                this.ComboBox_INFSelection.Properties.Items.AddRange(this.mController.getINFControlGroupSelectionItems());
                //determine if we have lost selection
                if (ComboBox_INFSelection.Properties.Items.Count <= selected_index) selected_index = -1;
                //now done
                this.ComboBox_INFSelection.SelectedIndex = selected_index;
            }
            else
            {
                this.ComboBox_INFSelection.Properties.Items.Clear();
                this.ComboBox_INFSelection.SelectedIndex = -1;
            }
        }

        #region ViewButton Event Handler
        /*
        * When click this button, this will only display the chart_1.
        */
        private void ViewButton_ItemClick1(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            //reset button state.
            barButtonItem1.Down = true;
            // Check-style buttons are forced to act like a radio group: exactly one of the three
            // stays pressed.
            barButtonItem2.Down = false;
            barButtonItem3.Down = false;

            // The one-chart layout has no splitter to re-center, so this handler skips
            // ViewButton_ResetViews.
            mController.ChangeViews(CurrentChartView.charts_1);

            ChangeChartLayout(CurrentChartView.charts_1);
        }

        /*
         * When click this button, this will display the chart_1 and chart_2. Also, they will split the screen into two equal parts.
         */
        private void ViewButton_ItemClick2(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            //reset button state
            barButtonItem1.Down = false;
            barButtonItem2.Down = true;
            barButtonItem3.Down = false;


            // The current view is read before ChangeViews. Clicking the button of the layout
            // already showing re-centers the splitter, while a switch from another layout keeps
            // the splitter where the user left it.
            if (mController.getCurrentChartView() == CurrentChartView.charts_2)
            {
                ViewButton_ResetViews(CurrentChartView.charts_2);
            }

            mController.ChangeViews(CurrentChartView.charts_2);

            ChangeChartLayout(CurrentChartView.charts_2);
        }
        /*
        * When click this button, this will display the chart_1, chart_2 and chart_3.
        */
        private void ViewButton_ItemClick3(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            //reset button state
            barButtonItem1.Down = false;
            barButtonItem2.Down = false;
            barButtonItem3.Down = true;

            // Same rule as for two charts: only a repeated click on the active three-chart button
            // resets both splitters.
            if (mController.getCurrentChartView() == CurrentChartView.charts_3)
            {
                ViewButton_ResetViews(CurrentChartView.charts_3);
            }


            mController.ChangeViews(CurrentChartView.charts_3);

            //set view to 3.
            ChangeChartLayout(CurrentChartView.charts_3);
        }
        private void ViewButton_ResetViews(CurrentChartView curChartView)
        {
            if (curChartView == CurrentChartView.charts_3)
            {
                // The outer container splits top from bottom (Horizontal is false), so it uses
                // height. The inner one splits left from right, so it uses width. Example: a
                // height of 606 puts the outer splitter at 303.
                splitContainerControl_2chart.SplitterPosition = this.splitContainerControl_2chart.Size.Height / 2;
                splitContainerControl_3chart.SplitterPosition = this.splitContainerControl_3chart.Size.Width / 2;
            }
            else if (curChartView == CurrentChartView.charts_2)
            {
                // Only the outer top/bottom split is visible in this layout, so the inner one is
                // left as it is.
                this.splitContainerControl_2chart.SplitterPosition = this.splitContainerControl_2chart.Size.Height / 2;
            }
        }
        #endregion

        #region change chart parents
        /// <summary>
        /// Reparents the fixed panel controls for the chosen layout and then points each active
        /// chart slot at its panel. Charts in slots that are not shown keep their old MyParent.
        /// </summary>
        private void ChangeChartLayout(CurrentChartView chartviewtype)
        {
            switch (chartviewtype)
            {
                case CurrentChartView.charts_1:  //display 1 chart.
                    splitContainerControl_2chart.Visible = false;
                    splitContainerControl_3chart.Visible = false;

                    // With both split containers hidden, panel 1 is moved up into their parent,
                    // ChartControl_1, so it fills the whole chart area alone.
                    control_chart1.Parent = splitContainerControl_2chart.Parent;
                    control_chart1.Dock = DockStyle.Fill;

                    mController.ChartManager.getChart(0).MyParent = control_chart1;
                    mController.ChartManager.getChart(0).DockFill();
                    break;
                case CurrentChartView.charts_2: //display 2 chart.
                    splitContainerControl_2chart.Visible = true;
                    // The inner container is hidden while panel 1 moves out of it into the outer
                    // top half, so only two panels show.
                    splitContainerControl_3chart.Visible = false;

                    control_chart1.Parent = splitContainerControl_2chart.Panel1;
                    control_chart2.Parent = splitContainerControl_2chart.Panel2;
                    // Detaches panel 3 from the control tree; the three-chart case adds it back to
                    // the outer bottom half.
                    control_chart3.Parent = null;

                    control_chart1.Dock = DockStyle.Fill;
                    control_chart2.Dock = DockStyle.Fill;

                    mController.ChartManager.getChart(0).MyParent = control_chart1;
                    mController.ChartManager.getChart(1).MyParent = control_chart2;

                    mController.ChartManager.getChart(0).DockFill();
                    mController.ChartManager.getChart(1).DockFill();
                    break;
                case CurrentChartView.charts_3: //display 3 chart.
                    splitContainerControl_2chart.Visible = true;
                    splitContainerControl_3chart.Visible = true;

                    control_chart1.Parent = splitContainerControl_3chart.Panel1;
                    control_chart2.Parent = splitContainerControl_3chart.Panel2;
                    control_chart3.Parent = splitContainerControl_2chart.Panel2;

                    control_chart1.Dock = DockStyle.Fill;
                    control_chart2.Dock = DockStyle.Fill;
                    control_chart3.Dock = DockStyle.Fill;

                    mController.ChartManager.getChart(0).MyParent = control_chart1;
                    mController.ChartManager.getChart(1).MyParent = control_chart2;
                    mController.ChartManager.getChart(2).MyParent = control_chart3;

                    mController.ChartManager.getChart(0).DockFill();
                    mController.ChartManager.getChart(1).DockFill();
                    mController.ChartManager.getChart(2).DockFill();
                    break;
                default: //do nothing.
                    break;
            }
        }

        #endregion

        #region UI Control for Normalization(dropDownList_Normalization) option
        /// <summary>
        /// All four editors share one spot in the Normalization group, so hiding every one first
        /// makes sure at most one is visible after an option is chosen.
        /// </summary>
        private void DisableAllEditBoxes()
        {
            spinEdit_NormConstant.Enabled = false;
            spinEdit_NormConstant.Visible = false;

            ComboBox_INFSelection.Enabled = false;
            ComboBox_INFSelection.Visible = false;

            comboBoxEdit_HKSelection.Enabled = false;
            comboBoxEdit_HKSelection.Visible = false;

            textEdit_NormHKLeastCV.Enabled = false;
            textEdit_NormHKLeastCV.Visible = false;
        }

        private void dropDownList_Normalization_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // Index -1 happens when code clears the selection; the handler then returns and leaves
            // the editors as they are.
            if (comboBoxEdit_Normalization.SelectedIndex == -1) return;
            DisableAllEditBoxes();
            // The cast assumes the enum values follow the combo item order: None, Geometric Mean,
            // HK Gene, HK With Least CV, Constant, Inter-Sample Factor.
            NormalizationOptions option_selected = (NormalizationOptions)comboBoxEdit_Normalization.SelectedIndex;
            try
            {
                switch (option_selected)
                {
                    case NormalizationOptions.Constant:
                        this.spinEdit_NormConstant.Enabled = true;
                        this.spinEdit_NormConstant.Visible = true;
                        break;
                    case NormalizationOptions.HKGene:
                        // The house-keeper list is rebuilt from the controller on every switch to
                        // this option, so it reflects genes marked since the last switch.
                        this.comboBoxEdit_HKSelection.Properties.Items.Clear();
                        this.comboBoxEdit_HKSelection.Properties.Items.AddRange(this.mController.getHouseKeeperSelectionItems());
                        if (comboBoxEdit_HKSelection.SelectedIndex < 0)
                            this.comboBoxEdit_HKSelection.SelectedIndex = 0;
                        this.comboBoxEdit_HKSelection.Enabled = true;
                        this.comboBoxEdit_HKSelection.Visible = true;
                        break;
                    case NormalizationOptions.HKLeastCV:
                        this.textEdit_NormHKLeastCV.Text = this.mController.getLeastCVHouseKeeperName();
                        this.textEdit_NormHKLeastCV.Visible = true;
                        this.textEdit_NormHKLeastCV.Enabled = true;
                        break;
                    case NormalizationOptions.IntersampleNormalizationFactor:
                        this.ComboBox_INFSelection.Enabled = true;
                        this.ComboBox_INFSelection.Visible = true;
                        break;
                    case NormalizationOptions.None:
                    case NormalizationOptions.GeometricMean:
                    default:
                        break;
                }

                // Every successful option change raises the calculation flag in the app manager
                // when one is attached.
                if (this.mController.ExAppManager != null) this.mController.ExAppManager.SetCalcFlag(true);
            }
            catch (Exception ex)
            {
                // Falls back to None. This raises the handler again, and that run shows no editor.
                comboBoxEdit_Normalization.SelectedIndex = 0;
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
        #region Recalculate
        /// <summary>
        /// Validates the chosen normalization, collects bead indices, and passes the HK bead,
        /// constant and INF group to DoCalculations. Every failure is shown in a message box and is
        /// not thrown further.
        /// </summary>
        private void button_Calculate_Click(object sender, EventArgs e)
        {
            //Part11:console message
            if (LogCommand.Log(FenleLinCmd.AccessRecalc, this.mController.CMLPlate) == false)
                return;

            // Each check throws, so the shared catch can show the message and stop before any
            // calculation starts.
            NormalizationOptions option_selected = (NormalizationOptions)comboBoxEdit_Normalization.SelectedIndex;
            try
            {
                switch (option_selected)
                {
                    case NormalizationOptions.GeometricMean:
                        // Geometric mean, least-CV and INF all depend on the controller allowing
                        // the house-keeper select box, which the messages treat as having at least
                        // one house keeper marked.
                        if (!this.mController.NormalizeOptions_allowHouseKeeperSelectBox()) throw new Exception("Cannot do geometric-mean normalization without a house keeper gene marked!");
                        break;
                    case NormalizationOptions.HKGene:
                        if (comboBoxEdit_HKSelection.SelectedItem == null) throw new Exception("Cannot do house keeper normalization without a house keeper gene marked!");
                        break;
                    case NormalizationOptions.HKLeastCV:
                        if (!this.mController.NormalizeOptions_allowHouseKeeperSelectBox()) throw new Exception("Cannot do by-least-CV normalization without a house keeper gene marked!");
                        break;
                    case NormalizationOptions.IntersampleNormalizationFactor:
                        if (!this.mController.NormalizeOptions_allowHouseKeeperSelectBox()) throw new Exception("Cannot do INF normalization, without at least one house keeper gene marked!");
                        if (this.ComboBox_INFSelection.SelectedIndex < 0) throw new Exception("Cannot do INF normalization, without at least one group!");
                        break;
                    case NormalizationOptions.Constant:
                    case NormalizationOptions.None:
                    default:
                        break;
                }
            }
            catch(Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            List<int> beadSelectList = new List<int>(); //contain all beads you want to calculate.       
            //collect beadnumber you want to calc.
            if (this.Check_AllAnalytes.Checked == true)      //All Analytes Button is lit.
            {
                // With All Analytes checked, the selection is ignored and every position is sent.
                // Example: a list of 5 beads gives 0, 1, 2, 3, 4.
                for (int i = 0; i < this.mBeadSelectList.Items.Count; i++)
                {
                    beadSelectList.Add(i);
                }
            }
            else             //Check the beads manually.
            {
                // Sends list positions, not bead numbers. No selection with the box unchecked
                // sends an empty array.
                for (int i = 0; i < this.mBeadSelectList.SelectedIndices.Count; i++)
                {
                    beadSelectList.Add (this.mBeadSelectList.SelectedIndices[i]);
                }
            }
            int hk_bead_number = -1;
            // Read for every option, not just HKGene. -1 means no house keeper is selected.
            if(comboBoxEdit_HKSelection.SelectedItem != null) hk_bead_number = 
                (comboBoxEdit_HKSelection.SelectedItem as HKSelectionItem).Index;
            try
            {
                // The spin value and INF group are passed whatever the option is. The `as` cast
                // gives null when no group is selected.
                this.mController.DoCalculations(beadSelectList.ToArray(), hk_bead_number, (double)this.spinEdit_NormConstant.Value, this.ComboBox_INFSelection.SelectedItem as INFControlGroupItem);
                DevExpress.XtraEditors.XtraMessageBox.Show("All calculations completed!", "Status", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Normalization Calculation

        /// <summary>
        /// Casts the raw combo index, so it gives (NormalizationOptions)(-1) when nothing is
        /// selected.
        /// </summary>
        public NormalizationOptions NormalizationOption
        {
            get
            {
                int selected_index = comboBoxEdit_Normalization.SelectedIndex;
                return (NormalizationOptions)selected_index;
            }
        }

        public double NormalizationValue
        {
            get
            {
                // Returns the spin value only for combo index 0 and NaN for every other index.
                if (comboBoxEdit_Normalization.SelectedIndex == 0)
                {
                    return (double)spinEdit_NormConstant.Value;
                }
                else
                {
                    return double.NaN;
                }
            }
        }
        #endregion

        private void imagelistView_Charts_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only after MouseDown has picked an item, and only while the left
            // button is held.
            if (mNewItem == null)
                return; // Do nothing if there is no marked/dragged item
            
            // Begin drag-and-drop from the ListView control
            if(e.Button == MouseButtons.Left)
                imageListBoxControl1.DoDragDrop(mNewItem, DragDropEffects.Copy);
        }

        private void imagelistView_Charts_MouseDown(object sender, MouseEventArgs e)
        {
            int index = imageListBoxControl1.IndexFromPoint(e.Location);
            if (index != -1)
            {                               
                // Wraps the item text in a ListViewItem. The drop handlers read only its Text,
                // which is passed to setChart as the chart name.
                mNewItem = new ListViewItem(((DevExpress.XtraEditors.BaseListBoxControl)imageListBoxControl1).GetItem(index).ToString());
            }
        }

        private void View1_DragDrop(Object sender, DragEventArgs e)
        {
            // A drop with no picked item still ends in UpdateCharts, so the existing charts are
            // redrawn.
            if (mNewItem != null)
            {
                IEXChart icht = mController.ChartManager.getChart(0);
                if (icht != null)
                {
                    // Detaches the outgoing chart from the panel and its drop callback before the
                    // slot is replaced, so the old chart stops sitting in control_chart1.
                    icht.MyParent = null;
                    icht.ParentDragDrop = null;
                }
                // The new chart gets this same handler, so it accepts the next drop onto slot 0
                // too.
                mController.ChartManager.setChart(0, mNewItem.Text, View1_DragDrop);
                mController.ChartManager.getChart(0).MyParent = control_chart1;
                mController.ChartManager.getChart(0).DockFill();
                mNewItem = null;
            }
            this.mController.UpdateCharts();
        }

        private void View2_DragDrop( Object sender, DragEventArgs e)
        {
            if (mNewItem != null)
            {
                IEXChart icht = mController.ChartManager.getChart(1);
                if (icht != null)
                {
                    icht.MyParent = null;
                    icht.ParentDragDrop = null;
                }
                mController.ChartManager.setChart(1, mNewItem.Text, View2_DragDrop);
                mController.ChartManager.getChart(1).MyParent = control_chart2;
                mController.ChartManager.getChart(1).DockFill();
                mNewItem = null;
            }
            this.mController.UpdateCharts();
        }

        void View3_DragDrop( Object sender, DragEventArgs e)
        {
            if (mNewItem != null)
            {
                IEXChart icht = mController.ChartManager.getChart(2);
                if (icht != null)
                {
                    icht.MyParent = null;
                    icht.ParentDragDrop = null;
                }
                mController.ChartManager.setChart(2, mNewItem.Text, View3_DragDrop);
                mController.ChartManager.getChart(2).MyParent = this.control_chart3;
                mController.ChartManager.getChart(2).DockFill();
                mNewItem = null;
            }
            this.mController.UpdateCharts();
        }
        #region change chart position drag-n-drop
        /// <summary>
        /// Wired to DragEnter and DragOver of the whole view and of ChartControl_1, and to
        /// DragEnter of each panel. Copy is always allowed, but only the three panels have DragDrop
        /// handlers.
        /// </summary>
        private void EXDB_View_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }
        #endregion       
        private void comboBoxEdit_HKSelection_QueryPopUp(object sender, CancelEventArgs e)
        {
            // Reloads the house-keeper items each time the popup opens, so the list matches the
            // controller at that moment.
            this.comboBoxEdit_HKSelection.Properties.Items.Clear();
            this.comboBoxEdit_HKSelection.Properties.Items.AddRange(this.mController.getHouseKeeperSelectionItems());
            // Leaving Cancel false lets the popup open after the refresh.
            e.Cancel = false;
        }

        private void toolboxBtn_Click(object sender, EventArgs e)
        {
            // Relies on Controller.ExAppManager being set. A new toolbox controller is built on
            // each click from the current plate and preferences.
            EXPreferencesData preferences = Controller.ExAppManager.EXPreference;
            EXToolboxController toolBoxController = new EXToolboxController(Controller.CMLPlate, preferences);
            toolBoxController.FormatStr = preferences.FormatStr;
            toolBoxController.ShowToolbox();
        }
        
    }
}
