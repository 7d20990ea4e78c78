/*
 * Dialog that lets a user pick any file and reports, in green or red, whether it passes
 * DigitalSignature.CheckFile.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Part11
{
    public class ValidityChecker : XtraForm
    {
        private System.ComponentModel.IContainer components = null;
        private PanelControl panelControl1;
        private LabelControl labelControl1;
        private ButtonEdit buttonEdit1;
        private SimpleButton bnClose;
        private SimpleButton bnCheck;
        private LabelControl labelStatus;
        private LabelControl labelControl2;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a fixed tool window with the path box, the Check and Close buttons and a hidden
        /// result label; Close is the CancelButton, so Esc also closes the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelControl1 = new PanelControl();
            this.labelControl2 = new LabelControl();
            this.labelStatus = new LabelControl();
            this.bnClose = new SimpleButton();
            this.bnCheck = new SimpleButton();
            this.labelControl1 = new LabelControl();
            this.buttonEdit1 = new ButtonEdit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEdit1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.labelControl2);
            this.panelControl1.Controls.Add(this.labelStatus);
            this.panelControl1.Controls.Add(this.bnClose);
            this.panelControl1.Controls.Add(this.bnCheck);
            this.panelControl1.Controls.Add(this.labelControl1);
            this.panelControl1.Controls.Add(this.buttonEdit1);
            this.panelControl1.Dock = DockStyle.Fill;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(372, 111);
            this.panelControl1.TabIndex = 0;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(88, 58);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(34, 13);
            this.labelControl2.TabIndex = 5;
            this.labelControl2.Text = "Result:";
            // 
            // labelStatus
            // 
            this.labelStatus.Appearance.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStatus.Appearance.ForeColor = System.Drawing.Color.Red;
            this.labelStatus.Appearance.Options.UseFont = true;
            this.labelStatus.Appearance.Options.UseForeColor = true;
            this.labelStatus.AutoSizeMode = LabelAutoSizeMode.None;
            this.labelStatus.Location = new System.Drawing.Point(128, 52);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(121, 23);
            this.labelStatus.TabIndex = 4;
            this.labelStatus.Text = "File is invalid";
            this.labelStatus.Visible = false;
            // 
            // bnClose
            // 
            this.bnClose.DialogResult = DialogResult.Cancel;
            this.bnClose.Location = new System.Drawing.Point(278, 78);
            this.bnClose.Name = "bnClose";
            this.bnClose.Size = new System.Drawing.Size(75, 25);
            this.bnClose.TabIndex = 3;
            this.bnClose.Text = "Close";
            // 
            // bnCheck
            // 
            this.bnCheck.Location = new System.Drawing.Point(191, 78);
            this.bnCheck.Name = "bnCheck";
            this.bnCheck.Size = new System.Drawing.Size(75, 25);
            this.bnCheck.TabIndex = 2;
            this.bnCheck.Text = "Check";
            this.bnCheck.Click += new System.EventHandler(this.bnCheck_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(12, 29);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(110, 13);
            this.labelControl1.TabIndex = 1;
            this.labelControl1.Text = "Choose a file to verify:";
            // 
            // buttonEdit1
            // 
            this.buttonEdit1.Location = new System.Drawing.Point(128, 26);
            this.buttonEdit1.Name = "buttonEdit1";
            this.buttonEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEdit1.Size = new System.Drawing.Size(225, 20);
            this.buttonEdit1.TabIndex = 0;
            this.buttonEdit1.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEdit1_ButtonClick);
            // 
            // ValidityChecker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.bnClose;
            this.ClientSize = new System.Drawing.Size(372, 111);
            this.Controls.Add(this.panelControl1);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "ValidityChecker";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Validity Checker";
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEdit1.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #region Constructor
        public ValidityChecker()
        {
            InitializeComponent();
        }
        #endregion

        #region Event handler
        /// <summary>
        /// Hides any earlier result before a new file is picked; cancelling the picker keeps the
        /// old path.
        /// </summary>
        private void buttonEdit1_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (labelStatus.Visible)
                labelStatus.Visible = false;
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "All files (*.*)|*.*";
            ofd.Multiselect = false;
            ofd.RestoreDirectory = true;
            if (ofd.ShowDialog() == DialogResult.OK)
                buttonEdit1.Text = ofd.FileName;
        }

        /// <summary>
        /// An empty path does nothing. The result follows CheckFile, so with the plugin off every
        /// existing file shows as valid.
        /// </summary>
        private void bnCheck_Click(object sender, EventArgs e)
        {
            if (buttonEdit1.Text.Length > 0)
            {
                if (IsValid(buttonEdit1.Text))
                {
                    labelStatus.Text = "File is valid";
                    labelStatus.ForeColor = System.Drawing.Color.Green;
                    labelStatus.Visible = true;
                }
                else
                {
                    labelStatus.Text = "File is invalid";
                    labelStatus.ForeColor = System.Drawing.Color.Red;
                    labelStatus.Visible = true;
                }
            }
        }
        #endregion

        #region Auxilary function
        /// <summary>
        /// Returns false for a missing path before CheckFile is called.
        /// </summary>
        private bool IsValid(string path)
        {
            if (!System.IO.File.Exists(path))
                return false;
            return (DigitalSignature.CheckFile(path));
        }
        #endregion
    }
}
