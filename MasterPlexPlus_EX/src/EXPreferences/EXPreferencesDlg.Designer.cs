namespace MasterPlexPlus_EX.EXPreferences
{
    partial class EXPreferencesDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates the two groups of editors (display, plate) and the dialog buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.displayGrp = new DevExpress.XtraEditors.GroupControl();
            this.formatLbl = new DevExpress.XtraEditors.LabelControl();
            this.formatCbx = new DevExpress.XtraEditors.ComboBoxEdit();
            this.splitColorLbl = new DevExpress.XtraEditors.LabelControl();
            this.splitColorEdit = new DevExpress.XtraEditors.ColorEdit();
            this.intensityLbl = new DevExpress.XtraEditors.LabelControl();
            this.intensityCbx = new DevExpress.XtraEditors.ComboBoxEdit();
            this.intensityOneEdit = new DevExpress.XtraEditors.ColorEdit();
            this.intensityTwoEdit = new DevExpress.XtraEditors.ColorEdit();
            this.plateGrp = new DevExpress.XtraEditors.GroupControl();
            this.bkgLbl = new DevExpress.XtraEditors.LabelControl();
            this.bkgCbx = new DevExpress.XtraEditors.ComboBoxEdit();
            this.showThreshChk = new DevExpress.XtraEditors.CheckEdit();
            this.threshTypeLbl = new DevExpress.XtraEditors.LabelControl();
            this.threshTypeCbx = new DevExpress.XtraEditors.ComboBoxEdit();
            this.threshOpLbl = new DevExpress.XtraEditors.LabelControl();
            this.threshOpCbx = new DevExpress.XtraEditors.ComboBoxEdit();
            this.threshValueLbl = new DevExpress.XtraEditors.LabelControl();
            this.threshValueSpin = new DevExpress.XtraEditors.SpinEdit();
            this.setOutliersChk = new DevExpress.XtraEditors.CheckEdit();
            this.clearOutliersBtn = new DevExpress.XtraEditors.SimpleButton();
            this.okBtn = new DevExpress.XtraEditors.SimpleButton();
            this.cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this.displayGrp.SuspendLayout();
            this.plateGrp.SuspendLayout();
            this.SuspendLayout();
            // 
            // displayGrp
            // 
            this.displayGrp.Controls.Add(this.formatLbl);
            this.displayGrp.Controls.Add(this.formatCbx);
            this.displayGrp.Controls.Add(this.splitColorLbl);
            this.displayGrp.Controls.Add(this.splitColorEdit);
            this.displayGrp.Controls.Add(this.intensityLbl);
            this.displayGrp.Controls.Add(this.intensityCbx);
            this.displayGrp.Controls.Add(this.intensityOneEdit);
            this.displayGrp.Controls.Add(this.intensityTwoEdit);
            this.displayGrp.Location = new System.Drawing.Point(12, 12);
            this.displayGrp.Name = "displayGrp";
            this.displayGrp.Size = new System.Drawing.Size(400, 122);
            this.displayGrp.TabIndex = 0;
            this.displayGrp.Text = "Display";
            // 
            // formatLbl
            // 
            this.formatLbl.Location = new System.Drawing.Point(12, 28);
            this.formatLbl.Name = "formatLbl";
            this.formatLbl.Text = "Number format";
            // 
            // formatCbx
            // 
            this.formatCbx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.formatCbx.Location = new System.Drawing.Point(150, 25);
            this.formatCbx.Name = "formatCbx";
            this.formatCbx.Properties.Items.AddRange(new object[] {
            "F0",
            "F1",
            "F2",
            "F3",
            "F4"});
            this.formatCbx.Size = new System.Drawing.Size(100, 21);
            this.formatCbx.TabIndex = 1;
            // 
            // splitColorLbl
            // 
            this.splitColorLbl.Location = new System.Drawing.Point(12, 58);
            this.splitColorLbl.Name = "splitColorLbl";
            this.splitColorLbl.Text = "Split cell color";
            // 
            // splitColorEdit
            // 
            this.splitColorEdit.Location = new System.Drawing.Point(150, 54);
            this.splitColorEdit.Name = "splitColorEdit";
            this.splitColorEdit.Size = new System.Drawing.Size(100, 23);
            this.splitColorEdit.TabIndex = 3;
            // 
            // intensityLbl
            // 
            this.intensityLbl.Location = new System.Drawing.Point(12, 90);
            this.intensityLbl.Name = "intensityLbl";
            this.intensityLbl.Text = "Intensity";
            // 
            // intensityCbx
            // 
            this.intensityCbx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.intensityCbx.Location = new System.Drawing.Point(150, 87);
            this.intensityCbx.Name = "intensityCbx";
            this.intensityCbx.Properties.Items.AddRange(new object[] {
            "One color",
            "Two colors"});
            this.intensityCbx.Size = new System.Drawing.Size(100, 21);
            this.intensityCbx.TabIndex = 5;
            this.intensityCbx.SelectedIndexChanged += new System.EventHandler(this.intensityCbx_SelectedIndexChanged);
            // 
            // intensityOneEdit
            // 
            this.intensityOneEdit.Location = new System.Drawing.Point(258, 86);
            this.intensityOneEdit.Name = "intensityOneEdit";
            this.intensityOneEdit.Size = new System.Drawing.Size(64, 23);
            this.intensityOneEdit.TabIndex = 6;
            // 
            // intensityTwoEdit
            // 
            this.intensityTwoEdit.Location = new System.Drawing.Point(328, 86);
            this.intensityTwoEdit.Name = "intensityTwoEdit";
            this.intensityTwoEdit.Size = new System.Drawing.Size(64, 23);
            this.intensityTwoEdit.TabIndex = 7;
            // 
            // plateGrp
            // 
            this.plateGrp.Controls.Add(this.bkgLbl);
            this.plateGrp.Controls.Add(this.bkgCbx);
            this.plateGrp.Controls.Add(this.showThreshChk);
            this.plateGrp.Controls.Add(this.threshTypeLbl);
            this.plateGrp.Controls.Add(this.threshTypeCbx);
            this.plateGrp.Controls.Add(this.threshOpLbl);
            this.plateGrp.Controls.Add(this.threshOpCbx);
            this.plateGrp.Controls.Add(this.threshValueLbl);
            this.plateGrp.Controls.Add(this.threshValueSpin);
            this.plateGrp.Controls.Add(this.setOutliersChk);
            this.plateGrp.Controls.Add(this.clearOutliersBtn);
            this.plateGrp.Location = new System.Drawing.Point(12, 142);
            this.plateGrp.Name = "plateGrp";
            this.plateGrp.Size = new System.Drawing.Size(400, 240);
            this.plateGrp.TabIndex = 1;
            this.plateGrp.Text = "Plate";
            // 
            // bkgLbl
            // 
            this.bkgLbl.Location = new System.Drawing.Point(12, 28);
            this.bkgLbl.Name = "bkgLbl";
            this.bkgLbl.Text = "Background";
            // 
            // bkgCbx
            // 
            this.bkgCbx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.bkgCbx.Location = new System.Drawing.Point(150, 25);
            this.bkgCbx.Name = "bkgCbx";
            this.bkgCbx.Properties.Items.AddRange(new object[] {
            "Average",
            "Peak",
            "Lowest"});
            this.bkgCbx.Size = new System.Drawing.Size(100, 21);
            this.bkgCbx.TabIndex = 1;
            // 
            // showThreshChk
            // 
            this.showThreshChk.Location = new System.Drawing.Point(12, 56);
            this.showThreshChk.Name = "showThreshChk";
            this.showThreshChk.Size = new System.Drawing.Size(380, 22);
            this.showThreshChk.TabIndex = 2;
            this.showThreshChk.Text = "Show the wells beyond the threshold";
            this.showThreshChk.CheckedChanged += new System.EventHandler(this.showThreshChk_CheckedChanged);
            // 
            // threshTypeLbl
            // 
            this.threshTypeLbl.Location = new System.Drawing.Point(30, 88);
            this.threshTypeLbl.Name = "threshTypeLbl";
            this.threshTypeLbl.Text = "Threshold on";
            // 
            // threshTypeCbx
            // 
            this.threshTypeCbx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.threshTypeCbx.Location = new System.Drawing.Point(150, 85);
            this.threshTypeCbx.Name = "threshTypeCbx";
            this.threshTypeCbx.Properties.Items.AddRange(new object[] {
            "MFI",
            "Normalized MFI",
            "Fold Change",
            "Count",
            "Error Range"});
            this.threshTypeCbx.Size = new System.Drawing.Size(140, 21);
            this.threshTypeCbx.TabIndex = 4;
            this.threshTypeCbx.SelectedIndexChanged += new System.EventHandler(this.threshTypeCbx_SelectedIndexChanged);
            // 
            // threshOpLbl
            // 
            this.threshOpLbl.Location = new System.Drawing.Point(30, 118);
            this.threshOpLbl.Name = "threshOpLbl";
            this.threshOpLbl.Text = "Operator";
            // 
            // threshOpCbx
            // 
            this.threshOpCbx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.threshOpCbx.Location = new System.Drawing.Point(150, 115);
            this.threshOpCbx.Name = "threshOpCbx";
            this.threshOpCbx.Size = new System.Drawing.Size(140, 21);
            this.threshOpCbx.TabIndex = 6;
            // 
            // threshValueLbl
            // 
            this.threshValueLbl.Location = new System.Drawing.Point(30, 148);
            this.threshValueLbl.Name = "threshValueLbl";
            this.threshValueLbl.Text = "Value";
            // 
            // threshValueSpin
            // 
            this.threshValueSpin.Location = new System.Drawing.Point(150, 145);
            this.threshValueSpin.Name = "threshValueSpin";
            this.threshValueSpin.Size = new System.Drawing.Size(140, 21);
            this.threshValueSpin.TabIndex = 8;
            // 
            // setOutliersChk
            // 
            this.setOutliersChk.Location = new System.Drawing.Point(12, 176);
            this.setOutliersChk.Name = "setOutliersChk";
            this.setOutliersChk.Size = new System.Drawing.Size(380, 22);
            this.setOutliersChk.TabIndex = 9;
            this.setOutliersChk.Text = "Mark the wells beyond the threshold as outliers";
            // 
            // clearOutliersBtn
            // 
            this.clearOutliersBtn.Location = new System.Drawing.Point(12, 204);
            this.clearOutliersBtn.Name = "clearOutliersBtn";
            this.clearOutliersBtn.Size = new System.Drawing.Size(140, 25);
            this.clearOutliersBtn.TabIndex = 10;
            this.clearOutliersBtn.Text = "Clear All Outliers";
            this.clearOutliersBtn.Click += new System.EventHandler(this.clearOutliersBtn_Click);
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(256, 392);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 25);
            this.okBtn.TabIndex = 2;
            this.okBtn.Text = "OK";
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Location = new System.Drawing.Point(337, 392);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 25);
            this.cancelBtn.TabIndex = 3;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // EXPreferencesDlg
            // 
            this.AcceptButton = this.okBtn;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(424, 429);
            this.Controls.Add(this.displayGrp);
            this.Controls.Add(this.plateGrp);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EXPreferencesDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Preferences";
            this.displayGrp.ResumeLayout(false);
            this.displayGrp.PerformLayout();
            this.plateGrp.ResumeLayout(false);
            this.plateGrp.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.GroupControl displayGrp;
        private DevExpress.XtraEditors.LabelControl formatLbl;
        private DevExpress.XtraEditors.ComboBoxEdit formatCbx;
        private DevExpress.XtraEditors.LabelControl splitColorLbl;
        private DevExpress.XtraEditors.ColorEdit splitColorEdit;
        private DevExpress.XtraEditors.LabelControl intensityLbl;
        private DevExpress.XtraEditors.ComboBoxEdit intensityCbx;
        private DevExpress.XtraEditors.ColorEdit intensityOneEdit;
        private DevExpress.XtraEditors.ColorEdit intensityTwoEdit;
        private DevExpress.XtraEditors.GroupControl plateGrp;
        private DevExpress.XtraEditors.LabelControl bkgLbl;
        private DevExpress.XtraEditors.ComboBoxEdit bkgCbx;
        private DevExpress.XtraEditors.CheckEdit showThreshChk;
        private DevExpress.XtraEditors.LabelControl threshTypeLbl;
        private DevExpress.XtraEditors.ComboBoxEdit threshTypeCbx;
        private DevExpress.XtraEditors.LabelControl threshOpLbl;
        private DevExpress.XtraEditors.ComboBoxEdit threshOpCbx;
        private DevExpress.XtraEditors.LabelControl threshValueLbl;
        private DevExpress.XtraEditors.SpinEdit threshValueSpin;
        private DevExpress.XtraEditors.CheckEdit setOutliersChk;
        private DevExpress.XtraEditors.SimpleButton clearOutliersBtn;
        private DevExpress.XtraEditors.SimpleButton okBtn;
        private DevExpress.XtraEditors.SimpleButton cancelBtn;
    }
}
