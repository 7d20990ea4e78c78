/*
 * Fills values into chosen wells in grid order. The constructor lists the plate's analytes and
 * starts in concentration mode. A caller then picks the mode and curves with Reset and gives the
 * wells with SetSelectedWells, which builds m_groups and one grid row per well in the same
 * flattened order. fillBtn_Click and okBtn_Click both walk m_groups while counting grid rows, so
 * rows and wells stay matched only while the rows come from the latest SetSelectedWells. OK writes
 * the typed values into the plate's leaves and then raises OnFill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FactoryProduct;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_UIControls
{
    /// <summary>
    /// Manual fill of the selected wells: one row per well, in group order, with a value the user
    /// types or fills as a series (start value, then divided by the factor for each next group of
    /// a concentration series, multiplied by it for a dilution series). On OK, concentrations go
    /// under the key given to the constructor in the bead sets of the checked analytes, dilutions
    /// under the grid-type key of the well; then OnFill reports the analytes, the curve and the
    /// unit.
    /// </summary>
    public class CSMLxAutoFillDlg : XtraForm
    {
        public event AutoFill OnFill;

        private FenleLinPlate m_plate;
        /// <summary>
        /// Key of the leaf written in each bead set; used only for a concentration fill.
        /// </summary>
        private int m_key;
        /// <summary>
        /// Key of the well's own leaf written in a dilution fill; -1 until Reset supplies one.
        /// </summary>
        private int m_gridType = -1;
        private bool m_conc = true;
        private Dictionary<string, int> m_curves = new Dictionary<string, int>();
        /// <summary>
        /// Wells in group order; every well in a group gets the same series value.
        /// </summary>
        private List<List<Component>> m_groups = new List<List<Component>>();

        private DataGridView valueGrid;
        private LabelControl startLbl;
        private TextEdit startEdit;
        private LabelControl factorLbl;
        private TextEdit factorEdit;
        private SimpleButton fillBtn;
        private LabelControl analyteLbl;
        private CheckedListBox analyteList;
        private LabelControl curveLbl;
        private ComboBoxEdit curveCombo;
        private LabelControl unitLbl;
        private TextEdit unitEdit;
        private SimpleButton okBtn;
        private SimpleButton cancelBtn;

        public CSMLxAutoFillDlg(Component plate, int key)
        {
            InitializeComponent();
            m_plate = plate as FenleLinPlate;
            m_key = key;
            // Every analyte starts checked, so OK writes every bead set unless the user unchecks
            // some.
            for (int i = 0; i < m_plate.BeadInfoArray.GetSize(); i++)
                analyteList.Items.Add(m_plate.BeadInfoArray.GetChild(i), true);
            // No curves yet, so the curve and unit fields start hidden.
            Reset(-1, true, new Dictionary<string, int>());
        }

        /// <summary>
        /// conc true: a concentration series for the checked analytes, on the curves named in the
        /// dictionary. conc false: a dilution series written under gridType on each well.
        /// </summary>
        public void Reset(int gridType, bool conc, Dictionary<string, int> curves)
        {
            m_gridType = gridType;
            m_conc = conc;
            m_curves = curves;
            valueGrid.Columns[1].HeaderText = conc ? "Concentration" : "Dilution";
            analyteLbl.Visible = analyteList.Visible = conc;
            curveCombo.Properties.Items.Clear();
            foreach (string name in curves.Keys)
                curveCombo.Properties.Items.Add(name);
            // When hidden, okBtn_Click passes "" as the curve and unit.
            curveLbl.Visible = curveCombo.Visible = unitLbl.Visible = unitEdit.Visible = conc && curves.Count > 0;
            if (curveCombo.Properties.Items.Count > 0)
                curveCombo.SelectedIndex = 0;
        }

        /// <summary>
        /// The wells by their labels ("A1"); labels of missing wells are left out.
        /// </summary>
        public void SetSelectedWells(ArrayList labels)
        {
            FenleLinUtils utils = new FenleLinUtils(m_plate);
            List<Component> wells = new List<Component>();
            foreach (object label in labels)
            {
                Component well = m_plate.GetWell(utils.TranslateToNumber(label.ToString()));
                if (well != null)
                    wells.Add(well);
            }
            // Rebuilding the rows keeps the grid aligned with m_groups; values typed before are
            // dropped.
            m_groups = CSMLxFillStandardDlg.OrderByGroup(wells);
            valueGrid.Rows.Clear();
            foreach (List<Component> group in m_groups)
                foreach (Component well in group)
                    valueGrid.Rows.Add(((Leaf)well.GetChildByKey(27).GetChildByKey(25)).Value, "");
        }

        /// <summary>
        /// Chooses the curve whose number is given, when the list has it.
        /// </summary>
        public void SetStdSelection(int id)
        {
            // index follows the dictionary's order, the same order Reset added names to the combo.
            // An id not found leaves the selection unchanged.
            int index = 0;
            foreach (KeyValuePair<string, int> curve in m_curves)
            {
                if (curve.Value == id)
                {
                    curveCombo.SelectedIndex = index;
                    break;
                }
                index++;
            }
        }

        private void fillBtn_Click(object sender, EventArgs e)
        {
            // ReadPositive gives NaN for rejected input, and the fill then stops without touching
            // the grid.
            double value = CSMLxFillStandardDlg.ReadPositive(startEdit, "start value");
            if (double.IsNaN(value))
                return;
            double factor = CSMLxFillStandardDlg.ReadPositive(factorEdit, "dilution factor");
            if (double.IsNaN(factor))
                return;
            int row = 0;
            foreach (List<Component> group in m_groups)
            {
                for (int i = 0; i < group.Count; i++)
                    valueGrid.Rows[row++].Cells[1].Value = value.ToString();
                // Example: start 100 and factor 2 over three groups give 100, 50 and 25 for a
                // concentration series, and 100, 200 and 400 for a dilution series.
                value = m_conc ? value / factor : value * factor;
            }
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // Commits a cell still being edited, so its typed value is read below.
            valueGrid.EndEdit();
            List<int> beads = new List<int>();
            // The checked items are gathered even in dilution mode, where the list is hidden, and
            // they are still passed to OnFill.
            foreach (FenleLinBeadInfo bead in analyteList.CheckedItems)
                beads.Add(bead.BeadId);

            int row = 0;
            foreach (List<Component> group in m_groups)
            {
                foreach (Component well in group)
                {
                    object cell = valueGrid.Rows[row++].Cells[1].Value;
                    double value;
                    // An empty row leaves its well as it is.
                    if (cell == null || !double.TryParse(cell.ToString(), out value))
                        continue;
                    if (m_conc)
                    {
                        // Each checked bead's set is looked up by its id. A missing bead set, or a
                        // child under m_key that is not a Leaf, is skipped.
                        Component beadsets = well.GetChildByKey(10);
                        foreach (int bid in beads)
                        {
                            Component beadset = beadsets.GetChild(bid);
                            Leaf leaf = (beadset == null) ? null : beadset.GetChildByKey(m_key) as Leaf;
                            if (leaf != null)
                                leaf.Value = value;
                        }
                    }
                    else
                    {
                        // Nothing is written when the child under m_gridType is not a Leaf.
                        Leaf leaf = well.GetChildByKey(m_gridType) as Leaf;
                        if (leaf != null)
                            leaf.Value = value;
                    }
                }
            }

            if (OnFill != null)
                OnFill(beads, curveCombo.Visible ? curveCombo.Text : "", unitEdit.Visible ? unitEdit.Text : "");
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.valueGrid = new DataGridView();
            this.startLbl = new LabelControl();
            this.startEdit = new TextEdit();
            this.factorLbl = new LabelControl();
            this.factorEdit = new TextEdit();
            this.fillBtn = new SimpleButton();
            this.analyteLbl = new LabelControl();
            this.analyteList = new CheckedListBox();
            this.curveLbl = new LabelControl();
            this.curveCombo = new ComboBoxEdit();
            this.unitLbl = new LabelControl();
            this.unitEdit = new TextEdit();
            this.okBtn = new SimpleButton();
            this.cancelBtn = new SimpleButton();
            this.SuspendLayout();
            // 
            // valueGrid
            // 
            this.valueGrid.AllowUserToAddRows = false;
            this.valueGrid.AllowUserToDeleteRows = false;
            this.valueGrid.RowHeadersVisible = false;
            this.valueGrid.Columns.Add("well", "Well");
            this.valueGrid.Columns.Add("value", "Concentration");
            this.valueGrid.Columns[0].ReadOnly = true;
            this.valueGrid.Columns[0].Width = 60;
            this.valueGrid.Columns[1].Width = 110;
            this.valueGrid.Location = new Point(12, 12);
            this.valueGrid.Name = "valueGrid";
            this.valueGrid.Size = new Size(190, 260);
            // 
            // series
            // 
            this.startLbl.Location = new Point(215, 15);
            this.startLbl.Name = "startLbl";
            this.startLbl.Text = "Start value:";
            this.startEdit.Location = new Point(310, 12);
            this.startEdit.Name = "startEdit";
            this.startEdit.Size = new Size(100, 20);
            this.factorLbl.Location = new Point(215, 41);
            this.factorLbl.Name = "factorLbl";
            this.factorLbl.Text = "Dilution factor:";
            this.factorEdit.Location = new Point(310, 38);
            this.factorEdit.Name = "factorEdit";
            this.factorEdit.Size = new Size(100, 20);
            this.factorEdit.Text = "1";
            this.fillBtn.Location = new Point(310, 64);
            this.fillBtn.Name = "fillBtn";
            this.fillBtn.Size = new Size(100, 23);
            this.fillBtn.Text = "Fill";
            this.fillBtn.Click += new EventHandler(this.fillBtn_Click);
            // 
            // analytes, curve and unit
            // 
            this.analyteLbl.Location = new Point(215, 97);
            this.analyteLbl.Name = "analyteLbl";
            this.analyteLbl.Text = "Analytes:";
            this.analyteList.CheckOnClick = true;
            this.analyteList.Location = new Point(215, 115);
            this.analyteList.Name = "analyteList";
            this.analyteList.Size = new Size(195, 95);
            this.curveLbl.Location = new Point(215, 222);
            this.curveLbl.Name = "curveLbl";
            this.curveLbl.Text = "Curve:";
            this.curveCombo.Location = new Point(310, 219);
            this.curveCombo.Name = "curveCombo";
            this.curveCombo.Size = new Size(100, 20);
            this.unitLbl.Location = new Point(215, 248);
            this.unitLbl.Name = "unitLbl";
            this.unitLbl.Text = "Unit:";
            this.unitEdit.Location = new Point(310, 245);
            this.unitEdit.Name = "unitEdit";
            this.unitEdit.Size = new Size(100, 20);
            // 
            // buttons
            // 
            this.okBtn.Location = new Point(230, 284);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new Size(85, 25);
            this.okBtn.Text = "OK";
            this.okBtn.Click += new EventHandler(this.okBtn_Click);
            this.cancelBtn.DialogResult = DialogResult.Cancel;
            this.cancelBtn.Location = new Point(325, 284);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new Size(85, 25);
            this.cancelBtn.Text = "Cancel";
            // 
            // CSMLxAutoFillDlg
            // 
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new Size(422, 321);
            this.Controls.Add(this.valueGrid);
            this.Controls.Add(this.startLbl);
            this.Controls.Add(this.startEdit);
            this.Controls.Add(this.factorLbl);
            this.Controls.Add(this.factorEdit);
            this.Controls.Add(this.fillBtn);
            this.Controls.Add(this.analyteLbl);
            this.Controls.Add(this.analyteList);
            this.Controls.Add(this.curveLbl);
            this.Controls.Add(this.curveCombo);
            this.Controls.Add(this.unitLbl);
            this.Controls.Add(this.unitEdit);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CSMLxAutoFillDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "AutoFill";
            this.ResumeLayout(false);
        }
    }
}
