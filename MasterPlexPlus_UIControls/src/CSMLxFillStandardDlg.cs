using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FactoryProduct;

namespace MasterPlexPlus_UIControls
{
    /// <summary>
    /// Fills the standard values of the given wells as a serial dilution: the first level gets the
    /// highest value, and each next level that value divided by the dilution factor once more.
    /// Replicates (wells of one level) share a value. The value is written under the given key in
    /// every bead set of each well.
    /// </summary>
    public class CSMLxFillStandardDlg : XtraForm
    {
        private List<Component> m_wells;
        private int m_key;

        private LabelControl topLbl;
        private TextEdit topEdit;
        private LabelControl factorLbl;
        private TextEdit factorEdit;
        private SimpleButton okBtn;
        private SimpleButton cancelBtn;

        public CSMLxFillStandardDlg(List<Component> wells, int key)
        {
            InitializeComponent();
            m_wells = wells;
            m_key = key;
        }

        /// <summary>
        /// Wells in fill order, one list per standard level: the wells of one group that carry one
        /// name (Std1, Std2 …), so a block marked in one selection is filled level by level. Wells
        /// of no group (group id -1) stand alone. Levels come in the order of their first well id,
        /// so A1/A2 comes before B1/B2 and a column A1..H1 runs top down.
        /// </summary>
        internal static List<List<Component>> OrderByGroup(IEnumerable<Component> wells)
        {
            Dictionary<string, List<Component>> groups = new Dictionary<string, List<Component>>();
            List<List<Component>> order = new List<List<Component>>();
            foreach (Component well in wells)
            {
                int group = Convert.ToInt32(((Leaf)well.GetChildByKey(27).GetChildByKey(89)).Value);
                string level = group + "/" + ((Leaf)well.GetChildByKey(27).GetChildByKey(20)).Value;
                List<Component> list;
                if (group < 0 || !groups.TryGetValue(level, out list))
                {
                    list = new List<Component>();
                    if (group >= 0)
                        groups.Add(level, list);
                    order.Add(list);
                }
                list.Add(well);
            }
            foreach (List<Component> list in order)
                list.Sort(delegate(Component a, Component b) { return WellId(a).CompareTo(WellId(b)); });
            order.Sort(delegate(List<Component> a, List<Component> b) { return WellId(a[0]).CompareTo(WellId(b[0])); });
            return order;
        }

        private static int WellId(Component well)
        {
            return Convert.ToInt32(((Leaf)well.GetChildByKey(27).GetChildByKey(24)).Value);
        }

        /// <summary>
        /// Reads a number greater than 0 from an edit box, or shows an error and gives NaN.
        /// </summary>
        internal static double ReadPositive(TextEdit edit, string name)
        {
            double value;
            if (double.TryParse(edit.Text, out value) && value > 0)
                return value;
            XtraMessageBox.Show("The " + name + " must be a number greater than 0.", "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return double.NaN;
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            double top = ReadPositive(topEdit, "highest value");
            if (double.IsNaN(top))
                return;
            double factor = ReadPositive(factorEdit, "dilution factor");
            if (double.IsNaN(factor))
                return;

            double value = top;
            foreach (List<Component> group in OrderByGroup(m_wells))
            {
                foreach (Component well in group)
                {
                    Component beadsets = well.GetChildByKey(10);
                    for (int b = 0; b < beadsets.GetSize(); b++)
                    {
                        Leaf leaf = beadsets.GetChild(b).GetChildByKey(m_key) as Leaf;
                        if (leaf != null)
                            leaf.Value = value;
                    }
                }
                value /= factor;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.topLbl = new LabelControl();
            this.topEdit = new TextEdit();
            this.factorLbl = new LabelControl();
            this.factorEdit = new TextEdit();
            this.okBtn = new SimpleButton();
            this.cancelBtn = new SimpleButton();
            this.SuspendLayout();
            this.topLbl.Location = new Point(12, 15);
            this.topLbl.Name = "topLbl";
            this.topLbl.Text = "Highest value:";
            this.topEdit.Location = new Point(120, 12);
            this.topEdit.Name = "topEdit";
            this.topEdit.Size = new Size(120, 20);
            this.factorLbl.Location = new Point(12, 41);
            this.factorLbl.Name = "factorLbl";
            this.factorLbl.Text = "Dilution factor:";
            this.factorEdit.Location = new Point(120, 38);
            this.factorEdit.Name = "factorEdit";
            this.factorEdit.Size = new Size(120, 20);
            this.factorEdit.Text = "2";
            this.okBtn.Location = new Point(44, 74);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new Size(80, 25);
            this.okBtn.Text = "OK";
            this.okBtn.Click += new EventHandler(this.okBtn_Click);
            this.cancelBtn.DialogResult = DialogResult.Cancel;
            this.cancelBtn.Location = new Point(134, 74);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new Size(80, 25);
            this.cancelBtn.Text = "Cancel";
            this.AcceptButton = this.okBtn;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new Size(254, 111);
            this.Controls.Add(this.topLbl);
            this.Controls.Add(this.topEdit);
            this.Controls.Add(this.factorLbl);
            this.Controls.Add(this.factorEdit);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CSMLxFillStandardDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Fill Standards";
            this.ResumeLayout(false);
        }
    }
}
