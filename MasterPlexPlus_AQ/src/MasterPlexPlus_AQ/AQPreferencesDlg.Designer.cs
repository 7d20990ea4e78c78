namespace MasterPlexPlus_AQ
{
	partial class AQPreferencesDlg
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraTab.XtraTabControl mainTabCtl;
		private DevExpress.XtraTab.XtraTabPage settingsTabPage;
		private DevExpress.XtraTab.XtraTabPage thresholdTabPage;
		private DevExpress.XtraEditors.LabelControl bkgTypeLbl;
		private DevExpress.XtraEditors.ComboBoxEdit bkgTypeCBx;
		private DevExpress.XtraEditors.LabelControl formatLbl;
		private DevExpress.XtraEditors.ComboBoxEdit formatCBx;
		private DevExpress.XtraEditors.LabelControl splitColorLbl;
		private DevExpress.XtraEditors.ColorEdit splitColorEdit;
		private DevExpress.XtraEditors.LabelControl intensityLbl;
		private DevExpress.XtraEditors.RadioGroup intensityRGrp;
		private DevExpress.XtraEditors.ColorEdit intensityOneEdit;
		private DevExpress.XtraEditors.ColorEdit intensityTwoEdit;
		private DevExpress.XtraEditors.CheckEdit autoFillChkEdit;
		private DevExpress.XtraEditors.CheckEdit autoCalcChkEdit;
		private DevExpress.XtraEditors.LabelControl bestFitLbl;
		private DevExpress.XtraEditors.ComboBoxEdit bestFitCBx;
		private DevExpress.XtraEditors.LabelControl ecListLbl;
		private DevExpress.XtraEditors.TextEdit ecListEdit;
		private DevExpress.XtraEditors.CheckEdit showThreshChkEdit;
		private DevExpress.XtraEditors.LabelControl threshTypeLbl;
		private DevExpress.XtraEditors.ComboBoxEdit threshTypeCBx;
		private DevExpress.XtraEditors.LabelControl threshOpLbl;
		private DevExpress.XtraEditors.ComboBoxEdit threshOpCBx;
		private DevExpress.XtraEditors.LabelControl threshValueLbl;
		private DevExpress.XtraEditors.TextEdit threshValueEdit;
		private DevExpress.XtraEditors.SimpleButton setOutliersBtn;
		private DevExpress.XtraEditors.SimpleButton clearOutliersBtn;
		private DevExpress.XtraEditors.SimpleButton okBtn;
		private DevExpress.XtraEditors.SimpleButton applyBtn;
		private DevExpress.XtraEditors.SimpleButton cancelBtn;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.mainTabCtl = new DevExpress.XtraTab.XtraTabControl();
			this.settingsTabPage = new DevExpress.XtraTab.XtraTabPage();
			this.thresholdTabPage = new DevExpress.XtraTab.XtraTabPage();
			this.bkgTypeLbl = new DevExpress.XtraEditors.LabelControl();
			this.bkgTypeCBx = new DevExpress.XtraEditors.ComboBoxEdit();
			this.formatLbl = new DevExpress.XtraEditors.LabelControl();
			this.formatCBx = new DevExpress.XtraEditors.ComboBoxEdit();
			this.splitColorLbl = new DevExpress.XtraEditors.LabelControl();
			this.splitColorEdit = new DevExpress.XtraEditors.ColorEdit();
			this.intensityLbl = new DevExpress.XtraEditors.LabelControl();
			this.intensityRGrp = new DevExpress.XtraEditors.RadioGroup();
			this.intensityOneEdit = new DevExpress.XtraEditors.ColorEdit();
			this.intensityTwoEdit = new DevExpress.XtraEditors.ColorEdit();
			this.autoFillChkEdit = new DevExpress.XtraEditors.CheckEdit();
			this.autoCalcChkEdit = new DevExpress.XtraEditors.CheckEdit();
			this.bestFitLbl = new DevExpress.XtraEditors.LabelControl();
			this.bestFitCBx = new DevExpress.XtraEditors.ComboBoxEdit();
			this.ecListLbl = new DevExpress.XtraEditors.LabelControl();
			this.ecListEdit = new DevExpress.XtraEditors.TextEdit();
			this.showThreshChkEdit = new DevExpress.XtraEditors.CheckEdit();
			this.threshTypeLbl = new DevExpress.XtraEditors.LabelControl();
			this.threshTypeCBx = new DevExpress.XtraEditors.ComboBoxEdit();
			this.threshOpLbl = new DevExpress.XtraEditors.LabelControl();
			this.threshOpCBx = new DevExpress.XtraEditors.ComboBoxEdit();
			this.threshValueLbl = new DevExpress.XtraEditors.LabelControl();
			this.threshValueEdit = new DevExpress.XtraEditors.TextEdit();
			this.setOutliersBtn = new DevExpress.XtraEditors.SimpleButton();
			this.clearOutliersBtn = new DevExpress.XtraEditors.SimpleButton();
			this.okBtn = new DevExpress.XtraEditors.SimpleButton();
			this.applyBtn = new DevExpress.XtraEditors.SimpleButton();
			this.cancelBtn = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.mainTabCtl)).BeginInit();
			this.mainTabCtl.SuspendLayout();
			this.settingsTabPage.SuspendLayout();
			this.thresholdTabPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainTabCtl
			// 
			this.mainTabCtl.Controls.Add(this.settingsTabPage);
			this.mainTabCtl.Controls.Add(this.thresholdTabPage);
			this.mainTabCtl.Location = new System.Drawing.Point(8, 8);
			this.mainTabCtl.Name = "mainTabCtl";
			this.mainTabCtl.Size = new System.Drawing.Size(388, 292);
			this.mainTabCtl.TabIndex = 0;
			// 
			// settingsTabPage
			// 
			this.settingsTabPage.Controls.Add(this.bkgTypeLbl);
			this.settingsTabPage.Controls.Add(this.bkgTypeCBx);
			this.settingsTabPage.Controls.Add(this.formatLbl);
			this.settingsTabPage.Controls.Add(this.formatCBx);
			this.settingsTabPage.Controls.Add(this.splitColorLbl);
			this.settingsTabPage.Controls.Add(this.splitColorEdit);
			this.settingsTabPage.Controls.Add(this.intensityLbl);
			this.settingsTabPage.Controls.Add(this.intensityRGrp);
			this.settingsTabPage.Controls.Add(this.intensityOneEdit);
			this.settingsTabPage.Controls.Add(this.intensityTwoEdit);
			this.settingsTabPage.Controls.Add(this.autoFillChkEdit);
			this.settingsTabPage.Controls.Add(this.autoCalcChkEdit);
			this.settingsTabPage.Controls.Add(this.bestFitLbl);
			this.settingsTabPage.Controls.Add(this.bestFitCBx);
			this.settingsTabPage.Controls.Add(this.ecListLbl);
			this.settingsTabPage.Controls.Add(this.ecListEdit);
			this.settingsTabPage.Name = "settingsTabPage";
			this.settingsTabPage.Text = "Settings";
			// 
			// thresholdTabPage
			// 
			this.thresholdTabPage.Controls.Add(this.showThreshChkEdit);
			this.thresholdTabPage.Controls.Add(this.threshTypeLbl);
			this.thresholdTabPage.Controls.Add(this.threshTypeCBx);
			this.thresholdTabPage.Controls.Add(this.threshOpLbl);
			this.thresholdTabPage.Controls.Add(this.threshOpCBx);
			this.thresholdTabPage.Controls.Add(this.threshValueLbl);
			this.thresholdTabPage.Controls.Add(this.threshValueEdit);
			this.thresholdTabPage.Controls.Add(this.setOutliersBtn);
			this.thresholdTabPage.Controls.Add(this.clearOutliersBtn);
			this.thresholdTabPage.Name = "thresholdTabPage";
			this.thresholdTabPage.Text = "Threshold";
			// 
			// bkgTypeLbl
			// 
			this.bkgTypeLbl.Location = new System.Drawing.Point(12, 15);
			this.bkgTypeLbl.Name = "bkgTypeLbl";
			this.bkgTypeLbl.Text = "Background:";
			// 
			// bkgTypeCBx
			// 
			this.bkgTypeCBx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.bkgTypeCBx.Location = new System.Drawing.Point(150, 12);
			this.bkgTypeCBx.Name = "bkgTypeCBx";
			this.bkgTypeCBx.Size = new System.Drawing.Size(200, 20);
			this.bkgTypeCBx.TabIndex = 0;
			// 
			// formatLbl
			// 
			this.formatLbl.Location = new System.Drawing.Point(12, 43);
			this.formatLbl.Name = "formatLbl";
			this.formatLbl.Text = "Number format:";
			// 
			// formatCBx
			// 
			this.formatCBx.Location = new System.Drawing.Point(150, 40);
			this.formatCBx.Name = "formatCBx";
			this.formatCBx.Size = new System.Drawing.Size(200, 20);
			this.formatCBx.TabIndex = 1;
			// 
			// splitColorLbl
			// 
			this.splitColorLbl.Location = new System.Drawing.Point(12, 71);
			this.splitColorLbl.Name = "splitColorLbl";
			this.splitColorLbl.Text = "Second value colour:";
			// 
			// splitColorEdit
			// 
			this.splitColorEdit.Location = new System.Drawing.Point(150, 68);
			this.splitColorEdit.Name = "splitColorEdit";
			this.splitColorEdit.Size = new System.Drawing.Size(200, 22);
			this.splitColorEdit.TabIndex = 2;
			// 
			// intensityLbl
			// 
			this.intensityLbl.Location = new System.Drawing.Point(12, 101);
			this.intensityLbl.Name = "intensityLbl";
			this.intensityLbl.Text = "Intensity map:";
			// 
			// intensityRGrp
			// 
			this.intensityRGrp.Location = new System.Drawing.Point(150, 98);
			this.intensityRGrp.Name = "intensityRGrp";
			this.intensityRGrp.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
				new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "One colour"),
				new DevExpress.XtraEditors.Controls.RadioGroupItem(2, "Two colours")});
			this.intensityRGrp.Size = new System.Drawing.Size(200, 24);
			this.intensityRGrp.TabIndex = 3;
			this.intensityRGrp.SelectedIndexChanged += new System.EventHandler(this.intensityRGrp_SelectedIndexChanged);
			// 
			// intensityOneEdit
			// 
			this.intensityOneEdit.Location = new System.Drawing.Point(150, 128);
			this.intensityOneEdit.Name = "intensityOneEdit";
			this.intensityOneEdit.Size = new System.Drawing.Size(97, 22);
			this.intensityOneEdit.TabIndex = 4;
			// 
			// intensityTwoEdit
			// 
			this.intensityTwoEdit.Location = new System.Drawing.Point(253, 128);
			this.intensityTwoEdit.Name = "intensityTwoEdit";
			this.intensityTwoEdit.Size = new System.Drawing.Size(97, 22);
			this.intensityTwoEdit.TabIndex = 5;
			// 
			// autoFillChkEdit
			// 
			this.autoFillChkEdit.Location = new System.Drawing.Point(12, 158);
			this.autoFillChkEdit.Name = "autoFillChkEdit";
			this.autoFillChkEdit.Size = new System.Drawing.Size(338, 19);
			this.autoFillChkEdit.TabIndex = 6;
			this.autoFillChkEdit.Text = "Offer to fill the values after marking standards or controls";
			// 
			// autoCalcChkEdit
			// 
			this.autoCalcChkEdit.Location = new System.Drawing.Point(12, 181);
			this.autoCalcChkEdit.Name = "autoCalcChkEdit";
			this.autoCalcChkEdit.Size = new System.Drawing.Size(338, 19);
			this.autoCalcChkEdit.TabIndex = 7;
			this.autoCalcChkEdit.Text = "Calculate after a plate template is applied";
			// 
			// bestFitLbl
			// 
			this.bestFitLbl.Location = new System.Drawing.Point(12, 211);
			this.bestFitLbl.Name = "bestFitLbl";
			this.bestFitLbl.Text = "Best fit chooses by:";
			// 
			// bestFitCBx
			// 
			this.bestFitCBx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.bestFitCBx.Location = new System.Drawing.Point(150, 208);
			this.bestFitCBx.Name = "bestFitCBx";
			this.bestFitCBx.Size = new System.Drawing.Size(200, 20);
			this.bestFitCBx.TabIndex = 8;
			// 
			// ecListLbl
			// 
			this.ecListLbl.Location = new System.Drawing.Point(12, 239);
			this.ecListLbl.Name = "ecListLbl";
			this.ecListLbl.Text = "EC values (%):";
			// 
			// ecListEdit
			// 
			this.ecListEdit.Location = new System.Drawing.Point(150, 236);
			this.ecListEdit.Name = "ecListEdit";
			this.ecListEdit.Size = new System.Drawing.Size(200, 20);
			this.ecListEdit.TabIndex = 9;
			// 
			// showThreshChkEdit
			// 
			this.showThreshChkEdit.Location = new System.Drawing.Point(12, 12);
			this.showThreshChkEdit.Name = "showThreshChkEdit";
			this.showThreshChkEdit.Size = new System.Drawing.Size(338, 19);
			this.showThreshChkEdit.TabIndex = 0;
			this.showThreshChkEdit.Text = "Flag the wells outside the threshold";
			this.showThreshChkEdit.CheckedChanged += new System.EventHandler(this.showThreshChkEdit_CheckedChanged);
			// 
			// threshTypeLbl
			// 
			this.threshTypeLbl.Location = new System.Drawing.Point(12, 43);
			this.threshTypeLbl.Name = "threshTypeLbl";
			this.threshTypeLbl.Text = "Data type:";
			// 
			// threshTypeCBx
			// 
			this.threshTypeCBx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.threshTypeCBx.Location = new System.Drawing.Point(150, 40);
			this.threshTypeCBx.Name = "threshTypeCBx";
			this.threshTypeCBx.Size = new System.Drawing.Size(200, 20);
			this.threshTypeCBx.TabIndex = 1;
			this.threshTypeCBx.SelectedIndexChanged += new System.EventHandler(this.threshTypeCBx_SelectedIndexChanged);
			// 
			// threshOpLbl
			// 
			this.threshOpLbl.Location = new System.Drawing.Point(12, 71);
			this.threshOpLbl.Name = "threshOpLbl";
			this.threshOpLbl.Text = "Compare:";
			// 
			// threshOpCBx
			// 
			this.threshOpCBx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.threshOpCBx.Location = new System.Drawing.Point(150, 68);
			this.threshOpCBx.Name = "threshOpCBx";
			this.threshOpCBx.Size = new System.Drawing.Size(200, 20);
			this.threshOpCBx.TabIndex = 2;
			// 
			// threshValueLbl
			// 
			this.threshValueLbl.Location = new System.Drawing.Point(12, 99);
			this.threshValueLbl.Name = "threshValueLbl";
			this.threshValueLbl.Text = "Threshold value:";
			// 
			// threshValueEdit
			// 
			this.threshValueEdit.Location = new System.Drawing.Point(150, 96);
			this.threshValueEdit.Name = "threshValueEdit";
			this.threshValueEdit.Size = new System.Drawing.Size(200, 20);
			this.threshValueEdit.TabIndex = 3;
			// 
			// setOutliersBtn
			// 
			this.setOutliersBtn.Location = new System.Drawing.Point(150, 132);
			this.setOutliersBtn.Name = "setOutliersBtn";
			this.setOutliersBtn.Size = new System.Drawing.Size(97, 25);
			this.setOutliersBtn.TabIndex = 4;
			this.setOutliersBtn.Text = "Set Outliers";
			this.setOutliersBtn.Click += new System.EventHandler(this.setOutliersBtn_Click);
			// 
			// clearOutliersBtn
			// 
			this.clearOutliersBtn.Location = new System.Drawing.Point(253, 132);
			this.clearOutliersBtn.Name = "clearOutliersBtn";
			this.clearOutliersBtn.Size = new System.Drawing.Size(97, 25);
			this.clearOutliersBtn.TabIndex = 5;
			this.clearOutliersBtn.Text = "Clear Outliers";
			this.clearOutliersBtn.Click += new System.EventHandler(this.clearOutliersBtn_Click);
			// 
			// okBtn
			// 
			this.okBtn.Location = new System.Drawing.Point(150, 308);
			this.okBtn.Name = "okBtn";
			this.okBtn.Size = new System.Drawing.Size(78, 25);
			this.okBtn.TabIndex = 1;
			this.okBtn.Text = "OK";
			this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
			// 
			// applyBtn
			// 
			this.applyBtn.Location = new System.Drawing.Point(234, 308);
			this.applyBtn.Name = "applyBtn";
			this.applyBtn.Size = new System.Drawing.Size(78, 25);
			this.applyBtn.TabIndex = 2;
			this.applyBtn.Text = "Apply";
			this.applyBtn.Click += new System.EventHandler(this.applyBtn_Click);
			// 
			// cancelBtn
			// 
			this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelBtn.Location = new System.Drawing.Point(318, 308);
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.Size = new System.Drawing.Size(78, 25);
			this.cancelBtn.TabIndex = 3;
			this.cancelBtn.Text = "Cancel";
			// 
			// AQPreferencesDlg
			// 
			this.AcceptButton = this.okBtn;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelBtn;
			this.ClientSize = new System.Drawing.Size(404, 341);
			this.Controls.Add(this.mainTabCtl);
			this.Controls.Add(this.okBtn);
			this.Controls.Add(this.applyBtn);
			this.Controls.Add(this.cancelBtn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AQPreferencesDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Preferences";
			((System.ComponentModel.ISupportInitialize)(this.mainTabCtl)).EndInit();
			this.mainTabCtl.ResumeLayout(false);
			this.settingsTabPage.ResumeLayout(false);
			this.settingsTabPage.PerformLayout();
			this.thresholdTabPage.ResumeLayout(false);
			this.thresholdTabPage.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
