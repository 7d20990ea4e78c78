namespace MasterPlexPlus
{
    partial class MLxHelpWizard
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MLxHelpWizard));
            this.wizardControl1 = new DevExpress.XtraWizard.WizardControl();
            this.autoChkEdit = new DevExpress.XtraEditors.CheckEdit();
            this.welcomeWizardPage1 = new DevExpress.XtraWizard.WelcomeWizardPage();
            this.WarningLbl = new DevExpress.XtraEditors.LabelControl();
            this.completionWizardPage1 = new DevExpress.XtraWizard.CompletionWizardPage();
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).BeginInit();
            this.wizardControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.autoChkEdit.Properties)).BeginInit();
            this.welcomeWizardPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizardControl1
            // 
            this.wizardControl1.Controls.Add(this.autoChkEdit);
            this.wizardControl1.Controls.Add(this.welcomeWizardPage1);
            this.wizardControl1.Controls.Add(this.completionWizardPage1);
            this.wizardControl1.Name = "wizardControl1";
            this.wizardControl1.Pages.AddRange(new DevExpress.XtraWizard.BaseWizardPage[] {
            this.welcomeWizardPage1,
            this.completionWizardPage1});
            this.wizardControl1.SelectedPageChanging += new DevExpress.XtraWizard.WizardPageChangingEventHandler(this.wizardControl1_SelectedPageChanging);
            this.wizardControl1.SelectedPageChanged += new DevExpress.XtraWizard.WizardPageChangedEventHandler(this.wizardControl1_SelectedPageChanged);
            this.wizardControl1.FinishClick += new System.ComponentModel.CancelEventHandler(this.wizardControl1_FinishClick);
            this.wizardControl1.CancelClick += new System.ComponentModel.CancelEventHandler(this.wizardControl1_CancelClick);
            // 
            // autoChkEdit
            // 
            this.autoChkEdit.Location = new System.Drawing.Point(13, 516);
            this.autoChkEdit.Name = "autoChkEdit";
            this.autoChkEdit.Properties.Caption = "Auto launch the tutorial when opening a file";
            this.autoChkEdit.Size = new System.Drawing.Size(255, 19);
            this.autoChkEdit.TabIndex = 17;
            this.autoChkEdit.CheckedChanged += new System.EventHandler(this.autoChkEdit_CheckedChanged);
            // 
            // welcomeWizardPage1
            // 
            this.welcomeWizardPage1.Controls.Add(this.WarningLbl);
            this.welcomeWizardPage1.IntroductionText = "This step by step tutorial gives you a general idea of how to analyze your data set in MasterPlex.";
            this.welcomeWizardPage1.Name = "welcomeWizardPage1";
            this.welcomeWizardPage1.Size = new System.Drawing.Size(435, 415);
            this.welcomeWizardPage1.Text = "MasterPlex step by step tutorial";
            // 
            // WarningLbl
            // 
            this.WarningLbl.Appearance.ForeColor = System.Drawing.Color.Red;
            this.WarningLbl.Appearance.Options.UseForeColor = true;
            this.WarningLbl.Appearance.Options.UseTextOptions = true;
            this.WarningLbl.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.WarningLbl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.WarningLbl.Location = new System.Drawing.Point(4, 153);
            this.WarningLbl.Name = "WarningLbl";
            this.WarningLbl.Size = new System.Drawing.Size(428, 87);
            this.WarningLbl.TabIndex = 0;
            // 
            // completionWizardPage1
            // 
            this.completionWizardPage1.FinishText = "You have successfully completed the step by step tutorial";
            this.completionWizardPage1.Name = "completionWizardPage1";
            this.completionWizardPage1.ProceedText = "To close this tutorial, click Finish";
            this.completionWizardPage1.Size = new System.Drawing.Size(435, 415);
            this.completionWizardPage1.Text = "Completing the tutorial";
            // 
            // MLxHelpWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(652, 548);
            this.Controls.Add(this.wizardControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MLxHelpWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Tutorial";
            this.Load += new System.EventHandler(this.MLxHelpWizard_Load);
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).EndInit();
            this.wizardControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.autoChkEdit.Properties)).EndInit();
            this.welcomeWizardPage1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraWizard.WizardControl wizardControl1;
        private DevExpress.XtraWizard.WelcomeWizardPage welcomeWizardPage1;
        private DevExpress.XtraWizard.CompletionWizardPage completionWizardPage1;
        private DevExpress.XtraEditors.CheckEdit autoChkEdit;
        private DevExpress.XtraEditors.LabelControl WarningLbl;
    }
}
