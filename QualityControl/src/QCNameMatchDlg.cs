/*
 * Collects how control bead names are matched: a match kind from the radio group and the
 * characters to look for, which the caller reads through Method and Characters after OK. Method
 * turns the selected radio position into a name from METHODS, so that array and the radio items
 * must keep the same order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace QualityControl
{
    /// <summary>
    /// Asks how the control bead names are recognised: the characters they start with, end with or
    /// contain. The wizard's "Auto" button moves every matching bead to the control list.
    /// </summary>
    public class QCNameMatchDlg : XtraForm
    {
        // Item order of radioMatch; the wizard compares Method with these names.
        static readonly String[] METHODS = { "Prefix", "Suffix", "Anywhere" };

        private IContainer components;
        private LabelControl labelControl1;
        private LabelControl labelControl2;
        private RadioGroup radioMatch;
        private TextEdit txtCharacters;
        private SimpleButton bnOK;
        private SimpleButton bnCancel;

        public QCNameMatchDlg()
        {
            InitializeComponent();
            // Starts on the first item, so Method reads "Prefix" unless the user picks another.
            radioMatch.SelectedIndex = 0;
        }

        /// <summary>
        /// "Prefix", "Suffix" or "Anywhere".
        /// </summary>
        public String Method
        {
            get
            {
                // SelectedIndex is -1 when no item is chosen; Method then returns an empty string.
                int idx = radioMatch.SelectedIndex;
                return (idx < 0) ? "" : METHODS[idx];
            }
        }

        public String Characters
        {
            get { return txtCharacters.Text; }
        }

        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.radioMatch = new DevExpress.XtraEditors.RadioGroup();
            this.txtCharacters = new DevExpress.XtraEditors.TextEdit();
            this.bnOK = new DevExpress.XtraEditors.SimpleButton();
            this.bnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            //
            // labelControl1
            //
            this.labelControl1.Location = new System.Drawing.Point(12, 12);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(260, 13);
            this.labelControl1.Text = "Match the Process Control microsphere names by:";
            //
            // radioMatch
            //
            this.radioMatch.Location = new System.Drawing.Point(12, 31);
            this.radioMatch.Name = "radioMatch";
            this.radioMatch.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Prefix"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Suffix"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Anywhere")});
            this.radioMatch.Size = new System.Drawing.Size(260, 75);
            this.radioMatch.TabIndex = 0;
            //
            // labelControl2
            //
            this.labelControl2.Location = new System.Drawing.Point(12, 116);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(60, 13);
            this.labelControl2.Text = "Characters:";
            //
            // txtCharacters
            //
            this.txtCharacters.Location = new System.Drawing.Point(80, 113);
            this.txtCharacters.Name = "txtCharacters";
            this.txtCharacters.Size = new System.Drawing.Size(192, 20);
            this.txtCharacters.TabIndex = 1;
            this.txtCharacters.Text = "AssayCheX";
            //
            // bnOK
            //
            this.bnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bnOK.Location = new System.Drawing.Point(116, 148);
            this.bnOK.Name = "bnOK";
            this.bnOK.Size = new System.Drawing.Size(75, 23);
            this.bnOK.TabIndex = 2;
            this.bnOK.Text = "OK";
            //
            // bnCancel
            //
            this.bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bnCancel.Location = new System.Drawing.Point(197, 148);
            this.bnCancel.Name = "bnCancel";
            this.bnCancel.Size = new System.Drawing.Size(75, 23);
            this.bnCancel.TabIndex = 3;
            this.bnCancel.Text = "Cancel";
            //
            // QCNameMatchDlg
            //
            this.AcceptButton = this.bnOK;
            this.CancelButton = this.bnCancel;
            this.ClientSize = new System.Drawing.Size(284, 183);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.radioMatch);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.txtCharacters);
            this.Controls.Add(this.bnOK);
            this.Controls.Add(this.bnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QCNameMatchDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Auto Select";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
