namespace MasterPlexPlus_UIControls {
 partial class CSMLxAnalyteFilterDlg {
  /// <summary>
  /// Required designer variable.
  /// </summary>
  private System.ComponentModel.IContainer components = null;

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
  protected override void Dispose(bool disposing) {
   if (disposing && (components != null)) {
    components.Dispose();
   }
   base.Dispose(disposing);
  }

  #region Windows Form Designer generated code

  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent() {
   this.components = new System.ComponentModel.Container();
   System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CSMLxAnalyteFilterDlg));
   this.beadInfoGrid = new DevExpress.XtraGrid.GridControl();
   this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
   this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
   this.rptChkEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
   this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
   this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
   this.rptCmbBx = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
   this.imageList1 = new System.Windows.Forms.ImageList(this.components);
   this.okBtn = new DevExpress.XtraEditors.SimpleButton();
   this.cancelBtn = new DevExpress.XtraEditors.SimpleButton();
   this.addAllNewChkEdit = new DevExpress.XtraEditors.CheckEdit();
   this.checkAllChkEdit = new DevExpress.XtraEditors.CheckEdit();
   ((System.ComponentModel.ISupportInitialize)(this.beadInfoGrid)).BeginInit();
   ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
   ((System.ComponentModel.ISupportInitialize)(this.rptChkEdit)).BeginInit();
   ((System.ComponentModel.ISupportInitialize)(this.rptCmbBx)).BeginInit();
   ((System.ComponentModel.ISupportInitialize)(this.addAllNewChkEdit.Properties)).BeginInit();
   ((System.ComponentModel.ISupportInitialize)(this.checkAllChkEdit.Properties)).BeginInit();
   this.SuspendLayout();
   // 
   // beadInfoGrid
   // 
   this.beadInfoGrid.Dock = System.Windows.Forms.DockStyle.Top;
   this.beadInfoGrid.EmbeddedNavigator.Name = "";
   this.beadInfoGrid.Location = new System.Drawing.Point(0, 0);
   this.beadInfoGrid.MainView = this.gridView1;
   this.beadInfoGrid.Name = "beadInfoGrid";
   this.beadInfoGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.rptChkEdit,
            this.rptCmbBx});
   this.beadInfoGrid.Size = new System.Drawing.Size(372, 316);
   this.beadInfoGrid.TabIndex = 0;
   this.beadInfoGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
   // 
   // gridView1
   // 
   this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumn2,
            this.gridColumn3});
   this.gridView1.GridControl = this.beadInfoGrid;
   this.gridView1.Images = this.imageList1;
   this.gridView1.Name = "gridView1";
   this.gridView1.OptionsCustomization.AllowColumnMoving = false;
   this.gridView1.OptionsCustomization.AllowFilter = false;
   this.gridView1.OptionsCustomization.AllowGroup = false;
   this.gridView1.OptionsView.EnableAppearanceEvenRow = true;
   this.gridView1.OptionsView.ShowGroupPanel = false;
   // 
   // gridColumn1
   // 
   this.gridColumn1.ColumnEdit = this.rptChkEdit;
   this.gridColumn1.FieldName = "Check";
   this.gridColumn1.Name = "gridColumn1";
   this.gridColumn1.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
   this.gridColumn1.Visible = true;
   this.gridColumn1.VisibleIndex = 0;
   this.gridColumn1.Width = 35;
   // 
   // rptChkEdit
   // 
   this.rptChkEdit.AutoHeight = false;
   this.rptChkEdit.Name = "rptChkEdit";
   // 
   // gridColumn2
   // 
   this.gridColumn2.AppearanceHeader.Options.UseTextOptions = true;
   this.gridColumn2.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
   this.gridColumn2.Caption = "New Analytes";
   this.gridColumn2.FieldName = "BeadName";
   this.gridColumn2.Name = "gridColumn2";
   this.gridColumn2.Visible = true;
   this.gridColumn2.VisibleIndex = 1;
   this.gridColumn2.Width = 163;
   // 
   // gridColumn3
   // 
   this.gridColumn3.AppearanceHeader.Options.UseTextOptions = true;
   this.gridColumn3.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
   this.gridColumn3.Caption = "Assign Aliases";
   this.gridColumn3.ColumnEdit = this.rptCmbBx;
   this.gridColumn3.FieldName = "Alias";
   this.gridColumn3.Name = "gridColumn3";
   this.gridColumn3.Visible = true;
   this.gridColumn3.VisibleIndex = 2;
   this.gridColumn3.Width = 185;
   // 
   // rptCmbBx
   // 
   this.rptCmbBx.AutoHeight = false;
   this.rptCmbBx.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
   this.rptCmbBx.DropDownRows = 10;
   this.rptCmbBx.Name = "rptCmbBx";
   this.rptCmbBx.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
   // 
   // imageList1
   // 
   this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
   this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
   this.imageList1.Images.SetKeyName(0, "beadset.bmp");
   // 
   // okBtn
   // 
   this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
   this.okBtn.Location = new System.Drawing.Point(70, 363);
   this.okBtn.Name = "okBtn";
   this.okBtn.Size = new System.Drawing.Size(101, 30);
   this.okBtn.TabIndex = 1;
   this.okBtn.Text = "OK";
   this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
   // 
   // cancelBtn
   // 
   this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
   this.cancelBtn.Location = new System.Drawing.Point(207, 363);
   this.cancelBtn.Name = "cancelBtn";
   this.cancelBtn.Size = new System.Drawing.Size(108, 30);
   this.cancelBtn.TabIndex = 2;
   this.cancelBtn.Text = "Cancel";
   // 
   // addAllNewChkEdit
   // 
   this.addAllNewChkEdit.Location = new System.Drawing.Point(224, 331);
   this.addAllNewChkEdit.Name = "addAllNewChkEdit";
   this.addAllNewChkEdit.Properties.Caption = "Add all as new";
   this.addAllNewChkEdit.Size = new System.Drawing.Size(104, 18);
   this.addAllNewChkEdit.TabIndex = 3;
   this.addAllNewChkEdit.CheckedChanged += new System.EventHandler(this.addAllNewChkEdit_CheckedChanged);
   // 
   // checkAllChkEdit
   // 
   this.checkAllChkEdit.Location = new System.Drawing.Point(55, 331);
   this.checkAllChkEdit.Name = "checkAllChkEdit";
   this.checkAllChkEdit.Properties.Caption = "Check all analytes";
   this.checkAllChkEdit.Size = new System.Drawing.Size(116, 18);
   this.checkAllChkEdit.TabIndex = 4;
   this.checkAllChkEdit.CheckedChanged += new System.EventHandler(this.checkAllChkEdit_CheckedChanged);
   // 
   // AQAnalyteFilterDlg
   // 
   this.AcceptButton = this.okBtn;
   this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
   this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
   this.CancelButton = this.cancelBtn;
   this.ClientSize = new System.Drawing.Size(372, 405);
   this.Controls.Add(this.checkAllChkEdit);
   this.Controls.Add(this.addAllNewChkEdit);
   this.Controls.Add(this.cancelBtn);
   this.Controls.Add(this.okBtn);
   this.Controls.Add(this.beadInfoGrid);
   this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
   this.MaximizeBox = false;
   this.MinimizeBox = false;
   this.Name = "AQAnalyteFilterDlg";
   this.ShowIcon = false;
   this.ShowInTaskbar = false;
   this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
   this.Text = "Virtual Analyte Filter";
   ((System.ComponentModel.ISupportInitialize)(this.beadInfoGrid)).EndInit();
   ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
   ((System.ComponentModel.ISupportInitialize)(this.rptChkEdit)).EndInit();
   ((System.ComponentModel.ISupportInitialize)(this.rptCmbBx)).EndInit();
   ((System.ComponentModel.ISupportInitialize)(this.addAllNewChkEdit.Properties)).EndInit();
   ((System.ComponentModel.ISupportInitialize)(this.checkAllChkEdit.Properties)).EndInit();
   this.ResumeLayout(false);

  }

  #endregion

  private DevExpress.XtraGrid.GridControl beadInfoGrid;
  private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
  private DevExpress.XtraEditors.SimpleButton okBtn;
  private DevExpress.XtraEditors.SimpleButton cancelBtn;
  private DevExpress.XtraEditors.CheckEdit addAllNewChkEdit;
  private DevExpress.XtraEditors.CheckEdit checkAllChkEdit;
  private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
  private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit rptChkEdit;
  private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
  private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
  private DevExpress.XtraEditors.Repository.RepositoryItemComboBox rptCmbBx;
  private System.Windows.Forms.ImageList imageList1;
 }
}
