/*
 * A small modal dialog that asks for one positive number and hands it back through DilutionFactor
 * once the user confirms with OK; Cancel or Escape closes it with DialogResult.Cancel and leaves
 * the value as it was.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace MasterPlexPlus_UIControls
{
    /// <summary>
    /// Asks for the dilution factor of the selected wells. On OK, DilutionFactor holds the typed
    /// number; the caller writes it into the wells.
    /// </summary>
    public class CSMLxPlateDilution : XtraForm
    {
        /// <summary>
        /// Starts at 1.0, which is also what DilutionFactor returns if the dialog is cancelled.
        /// </summary>
        private double m_dilution = 1.0;

        private LabelControl dilutionLbl;
        private TextEdit dilutionEdit;
        private SimpleButton okBtn;
        private SimpleButton cancelBtn;

        public CSMLxPlateDilution()
        {
            InitializeComponent();
            // Prefills the box with the default, so pressing OK without typing gives 1.
            dilutionEdit.Text = m_dilution.ToString();
        }

        public double DilutionFactor
        {
            get { return m_dilution; }
        }

        /// <summary>
        /// The factor must be a number greater than 0; otherwise the dialog stays open.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            double value;
            if (!double.TryParse(dilutionEdit.Text, out value) || value <= 0)
            {
                XtraMessageBox.Show("The dilution factor must be a number greater than 0.", "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Stored only after the check above, so a rejected entry never reaches DilutionFactor.
            m_dilution = value;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.dilutionLbl = new LabelControl();
            this.dilutionEdit = new TextEdit();
            this.okBtn = new SimpleButton();
            this.cancelBtn = new SimpleButton();
            this.SuspendLayout();
            this.dilutionLbl.Location = new Point(12, 15);
            this.dilutionLbl.Name = "dilutionLbl";
            this.dilutionLbl.Text = "Dilution factor:";
            this.dilutionEdit.Location = new Point(110, 12);
            this.dilutionEdit.Name = "dilutionEdit";
            this.dilutionEdit.Size = new Size(120, 20);
            this.okBtn.Location = new Point(40, 48);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new Size(80, 25);
            this.okBtn.Text = "OK";
            this.okBtn.Click += new EventHandler(this.okBtn_Click);
            this.cancelBtn.DialogResult = DialogResult.Cancel;
            this.cancelBtn.Location = new Point(130, 48);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new Size(80, 25);
            this.cancelBtn.Text = "Cancel";
            this.AcceptButton = this.okBtn;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new Size(244, 85);
            this.Controls.Add(this.dilutionLbl);
            this.Controls.Add(this.dilutionEdit);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CSMLxPlateDilution";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Dilution Factor";
            this.ResumeLayout(false);
        }
    }
}
