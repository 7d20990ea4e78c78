/*
 * Collects a template name and notes in a modal dialog. txtName_TextChanged keeps OK enabled only
 * while the trimmed name is non-empty, and bnOK_Click copies the entries into the public fields
 * before it sets DialogResult, so the fields hold the entries by the time the dialog closes with
 * OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MasterPlexPlus_Report
{
    /// <summary>
    /// Asks for the name and notes of a report template before the designer saves it. OK stores
    /// the entries in fileName and notes and closes with DialogResult.OK; Cancel closes with
    /// DialogResult.Cancel. OK is enabled only while a name is entered.
    /// </summary>
    public class TemplateSaveDlg : DevExpress.XtraEditors.XtraForm
    {
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.LabelControl labelName;
        private DevExpress.XtraEditors.TextEdit txtName;
        private DevExpress.XtraEditors.LabelControl labelNotes;
        private DevExpress.XtraEditors.MemoEdit txtNotes;
        private DevExpress.XtraEditors.SimpleButton bnOK;
        private DevExpress.XtraEditors.SimpleButton bnCancel;

        /// <summary>
        /// The template name entered, read by the designer after OK.
        /// </summary>
        public string fileName = "";
        /// <summary>
        /// The notes entered, read by the designer after OK.
        /// </summary>
        public string notes = "";

        public TemplateSaveDlg()
        {
            InitializeComponent();
            // With no name yet, OK starts disabled; TextChanged only enables it once the user
            // types.
            bnOK.Enabled = false;
        }

        /// <summary>
        /// Starts with the name and notes of the template being edited.
        /// </summary>
        public TemplateSaveDlg(string name, string notes)
        {
            InitializeComponent();
            txtName.Text = name;
            txtNotes.Text = notes;
            // The state is set here too, whether or not TextChanged ran; a name of only spaces
            // such as "  " leaves OK disabled.
            bnOK.Enabled = txtName.Text.Trim().Length > 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelName = new DevExpress.XtraEditors.LabelControl();
            this.txtName = new DevExpress.XtraEditors.TextEdit();
            this.labelNotes = new DevExpress.XtraEditors.LabelControl();
            this.txtNotes = new DevExpress.XtraEditors.MemoEdit();
            this.bnOK = new DevExpress.XtraEditors.SimpleButton();
            this.bnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // labelName
            // 
            this.labelName.Location = new Point(12, 15);
            this.labelName.Name = "labelName";
            this.labelName.Size = new Size(80, 13);
            this.labelName.TabIndex = 0;
            this.labelName.Text = "Template name:";
            // 
            // txtName
            // 
            this.txtName.Location = new Point(100, 12);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(260, 20);
            this.txtName.TabIndex = 1;
            this.txtName.TextChanged += new EventHandler(this.txtName_TextChanged);
            // 
            // labelNotes
            // 
            this.labelNotes.Location = new Point(12, 44);
            this.labelNotes.Name = "labelNotes";
            this.labelNotes.Size = new Size(32, 13);
            this.labelNotes.TabIndex = 2;
            this.labelNotes.Text = "Notes:";
            // 
            // txtNotes
            // 
            this.txtNotes.Location = new Point(100, 41);
            this.txtNotes.Name = "txtNotes";
            this.txtNotes.Size = new Size(260, 80);
            this.txtNotes.TabIndex = 3;
            // 
            // bnOK
            // 
            this.bnOK.Location = new Point(204, 132);
            this.bnOK.Name = "bnOK";
            this.bnOK.Size = new Size(75, 23);
            this.bnOK.TabIndex = 4;
            this.bnOK.Text = "OK";
            this.bnOK.Click += new EventHandler(this.bnOK_Click);
            // 
            // bnCancel
            // 
            this.bnCancel.DialogResult = DialogResult.Cancel;
            this.bnCancel.Location = new Point(285, 132);
            this.bnCancel.Name = "bnCancel";
            this.bnCancel.Size = new Size(75, 23);
            this.bnCancel.TabIndex = 5;
            this.bnCancel.Text = "Cancel";
            // 
            // TemplateSaveDlg
            // 
            this.AcceptButton = this.bnOK;
            this.CancelButton = this.bnCancel;
            this.ClientSize = new Size(374, 167);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.labelNotes);
            this.Controls.Add(this.txtNotes);
            this.Controls.Add(this.bnOK);
            this.Controls.Add(this.bnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TemplateSaveDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Save Report Template";
            this.ResumeLayout(false);
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            // Whitespace counts as empty, so a name of only spaces cannot be saved.
            bnOK.Enabled = txtName.Text.Trim().Length > 0;
        }

        private void bnOK_Click(object sender, EventArgs e)
        {
            // The name is trimmed, so " Plate A " is stored as "Plate A"; the notes are kept
            // exactly as typed.
            fileName = txtName.Text.Trim();
            notes = txtNotes.Text;
            // On a modal form, setting DialogResult closes it, so no Close call is needed.
            this.DialogResult = DialogResult.OK;
        }
    }
}
