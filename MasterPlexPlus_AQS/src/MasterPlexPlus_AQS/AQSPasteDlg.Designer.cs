namespace MasterPlexPlus_AQS
{
	partial class AQSPasteDlg
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.PanelControl panelControl1;
		private DevExpress.XtraEditors.SimpleButton bnPasteStdValues;
		private DevExpress.XtraEditors.SimpleButton bnPasteRawValues;
		private DevExpress.XtraEditors.SimpleButton bnPasteGroupNames;
		private DevExpress.XtraEditors.SimpleButton bnPasteSampleName;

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
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			this.bnPasteStdValues = new DevExpress.XtraEditors.SimpleButton();
			this.bnPasteRawValues = new DevExpress.XtraEditors.SimpleButton();
			this.bnPasteGroupNames = new DevExpress.XtraEditors.SimpleButton();
			this.bnPasteSampleName = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.panelControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelControl1
			// 
			this.panelControl1.Controls.Add(this.bnPasteStdValues);
			this.panelControl1.Controls.Add(this.bnPasteRawValues);
			this.panelControl1.Controls.Add(this.bnPasteGroupNames);
			this.panelControl1.Controls.Add(this.bnPasteSampleName);
			this.panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelControl1.Location = new System.Drawing.Point(0, 0);
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new System.Drawing.Size(244, 222);
			this.panelControl1.TabIndex = 0;
			// 
			// bnPasteStdValues
			// 
			this.bnPasteStdValues.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.bnPasteStdValues.Appearance.Options.UseFont = true;
			this.bnPasteStdValues.Location = new System.Drawing.Point(12, 63);
			this.bnPasteStdValues.Name = "bnPasteStdValues";
			this.bnPasteStdValues.Size = new System.Drawing.Size(220, 45);
			this.bnPasteStdValues.TabIndex = 3;
			this.bnPasteStdValues.Tag = "std";
			this.bnPasteStdValues.Text = "Paste Independent Values";
			this.bnPasteStdValues.Click += new System.EventHandler(this.bnPasteSampleName_Click);
			// 
			// bnPasteRawValues
			// 
			this.bnPasteRawValues.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.bnPasteRawValues.Appearance.Options.UseFont = true;
			this.bnPasteRawValues.Location = new System.Drawing.Point(12, 12);
			this.bnPasteRawValues.Name = "bnPasteRawValues";
			this.bnPasteRawValues.Size = new System.Drawing.Size(220, 45);
			this.bnPasteRawValues.TabIndex = 2;
			this.bnPasteRawValues.Tag = "raw";
			this.bnPasteRawValues.Text = "Paste Response Values";
			this.bnPasteRawValues.Click += new System.EventHandler(this.bnPasteSampleName_Click);
			// 
			// bnPasteGroupNames
			// 
			this.bnPasteGroupNames.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.bnPasteGroupNames.Appearance.Options.UseFont = true;
			this.bnPasteGroupNames.Location = new System.Drawing.Point(12, 165);
			this.bnPasteGroupNames.Name = "bnPasteGroupNames";
			this.bnPasteGroupNames.Size = new System.Drawing.Size(220, 45);
			this.bnPasteGroupNames.TabIndex = 1;
			this.bnPasteGroupNames.Tag = "group";
			this.bnPasteGroupNames.Text = "Paste Group Names";
			this.bnPasteGroupNames.Click += new System.EventHandler(this.bnPasteSampleName_Click);
			// 
			// bnPasteSampleName
			// 
			this.bnPasteSampleName.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.bnPasteSampleName.Appearance.Options.UseFont = true;
			this.bnPasteSampleName.Location = new System.Drawing.Point(12, 114);
			this.bnPasteSampleName.Name = "bnPasteSampleName";
			this.bnPasteSampleName.Size = new System.Drawing.Size(220, 45);
			this.bnPasteSampleName.TabIndex = 0;
			this.bnPasteSampleName.Tag = "sample";
			this.bnPasteSampleName.Text = "Paste Sample Names";
			this.bnPasteSampleName.Click += new System.EventHandler(this.bnPasteSampleName_Click);
			// 
			// AQSPasteDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(244, 222);
			this.Controls.Add(this.panelControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "AQSPasteDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Choose Paste Data Type";
			this.Load += new System.EventHandler(this.AQSPasteDlg_Load);
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.panelControl1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
