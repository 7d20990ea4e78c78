namespace MasterPlexPlus_UIControls.Toolbox
{
    partial class CSMLxToolboxDlg
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CSMLxToolboxDlg));
            this.cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this.TabControl = new DevExpress.XtraTab.XtraTabControl();
            this.ecTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.ecMemo = new DevExpress.XtraEditors.MemoEdit();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.ecRBtn = new DevExpress.XtraEditors.RadioGroup();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.ecListBx = new DevExpress.XtraEditors.ImageListBoxControl();
            this.removeBtn = new DevExpress.XtraEditors.SimpleButton();
            this.printECBtn = new DevExpress.XtraEditors.SimpleButton();
            this.addECBtn = new DevExpress.XtraEditors.SimpleButton();
            this.ecEdit = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.ecGrid = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.ttestTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.beadCmbx = new DevExpress.XtraEditors.ComboBoxEdit();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.varianceRGrp = new DevExpress.XtraEditors.RadioGroup();
            this.tailedRGrp = new DevExpress.XtraEditors.RadioGroup();
            this.sample2Btn = new DevExpress.XtraEditors.DropDownButton();
            this.csmLxMiniPlatePopup2 = new CSMLxMiniPlatePopup();
            this.sample1Btn = new DevExpress.XtraEditors.DropDownButton();
            this.csmLxMiniPlatePopup1 = new CSMLxMiniPlatePopup();
            this.resultsMemo = new DevExpress.XtraEditors.MemoEdit();
            this.calculateBtn = new DevExpress.XtraEditors.SimpleButton();
            this.sample2Memo = new DevExpress.XtraEditors.MemoEdit();
            this.sample1Memo = new DevExpress.XtraEditors.MemoEdit();
            this.printingSystem1 = new DevExpress.XtraPrinting.PrintingSystem();
            this.printableComponentLink1 = new DevExpress.XtraPrinting.PrintableComponentLink();
            ((System.ComponentModel.ISupportInitialize)(this.TabControl)).BeginInit();
            this.TabControl.SuspendLayout();
            this.ecTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ecMemo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ecRBtn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ecListBx)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ecEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ecGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.ttestTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.beadCmbx.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.varianceRGrp.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tailedRGrp.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.csmLxMiniPlatePopup2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.csmLxMiniPlatePopup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.resultsMemo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sample2Memo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sample1Memo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).BeginInit();
            this.SuspendLayout();
            // 
            // cancelBtn
            // 
            this.cancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(548, 435);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(95, 23);
            this.cancelBtn.TabIndex = 1;
            this.cancelBtn.Text = "Close";
            // 
            // TabControl
            // 
            this.TabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TabControl.Location = new System.Drawing.Point(12, 12);
            this.TabControl.Name = "TabControl";
            this.TabControl.SelectedTabPage = this.ecTabPage;
            this.TabControl.Size = new System.Drawing.Size(643, 409);
            this.TabControl.TabIndex = 2;
            this.TabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.ecTabPage,
            this.ttestTabPage});
            // 
            // ecTabPage
            // 
            this.ecTabPage.Controls.Add(this.ecMemo);
            this.ecTabPage.Controls.Add(this.panelControl1);
            this.ecTabPage.Controls.Add(this.ecGrid);
            this.ecTabPage.Name = "ecTabPage";
            this.ecTabPage.PageVisible = false;
            this.ecTabPage.Size = new System.Drawing.Size(636, 380);
            this.ecTabPage.Text = "EC or IC(Anything)";
            // 
            // ecMemo
            // 
            this.ecMemo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ecMemo.Location = new System.Drawing.Point(425, 13);
            this.ecMemo.Name = "ecMemo";
            this.ecMemo.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.ecMemo.Properties.Appearance.Options.UseBackColor = true;
            this.ecMemo.Properties.ReadOnly = true;
            this.ecMemo.Size = new System.Drawing.Size(199, 153);
            this.ecMemo.TabIndex = 2;
            // 
            // panelControl1
            // 
            this.panelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.panelControl1.Controls.Add(this.ecRBtn);
            this.panelControl1.Controls.Add(this.labelControl2);
            this.panelControl1.Controls.Add(this.ecListBx);
            this.panelControl1.Controls.Add(this.removeBtn);
            this.panelControl1.Controls.Add(this.printECBtn);
            this.panelControl1.Controls.Add(this.addECBtn);
            this.panelControl1.Controls.Add(this.ecEdit);
            this.panelControl1.Controls.Add(this.labelControl1);
            this.panelControl1.Location = new System.Drawing.Point(425, 172);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(199, 196);
            this.panelControl1.TabIndex = 1;
            // 
            // ecRBtn
            // 
            this.ecRBtn.Location = new System.Drawing.Point(12, 9);
            this.ecRBtn.Name = "ecRBtn";
            this.ecRBtn.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "ECxx"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "ICxx")});
            this.ecRBtn.Size = new System.Drawing.Size(178, 27);
            this.ecRBtn.TabIndex = 7;
            this.ecRBtn.MouseCaptureChanged += new System.EventHandler(this.ecRBtn_MouseCaptureChanged);
            // 
            // labelControl2
            // 
            this.labelControl2.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.labelControl2.Location = new System.Drawing.Point(15, 47);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(60, 13);
            this.labelControl2.TabIndex = 6;
            this.labelControl2.Text = "Percentages";
            // 
            // ecListBx
            // 
            this.ecListBx.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.ecListBx.Appearance.Options.UseTextOptions = true;
            this.ecListBx.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.ecListBx.Location = new System.Drawing.Point(12, 66);
            this.ecListBx.Name = "ecListBx";
            this.ecListBx.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ecListBx.Size = new System.Drawing.Size(73, 122);
            this.ecListBx.TabIndex = 5;
            // 
            // removeBtn
            // 
            this.removeBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.removeBtn.Location = new System.Drawing.Point(99, 125);
            this.removeBtn.Name = "removeBtn";
            this.removeBtn.Size = new System.Drawing.Size(91, 28);
            this.removeBtn.TabIndex = 4;
            this.removeBtn.Text = "Remove";
            this.removeBtn.Click += new System.EventHandler(this.removeBtn_Click);
            // 
            // printECBtn
            // 
            this.printECBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.printECBtn.Image = ((System.Drawing.Image)(resources.GetObject("printECBtn.Image")));
            this.printECBtn.Location = new System.Drawing.Point(99, 159);
            this.printECBtn.Name = "printECBtn";
            this.printECBtn.Size = new System.Drawing.Size(91, 28);
            this.printECBtn.TabIndex = 3;
            this.printECBtn.Text = "Print / Export";
            this.printECBtn.Click += new System.EventHandler(this.printECBtn_Click);
            // 
            // addECBtn
            // 
            this.addECBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.addECBtn.Location = new System.Drawing.Point(99, 91);
            this.addECBtn.Name = "addECBtn";
            this.addECBtn.Size = new System.Drawing.Size(91, 28);
            this.addECBtn.TabIndex = 2;
            this.addECBtn.Text = "Add";
            this.addECBtn.Click += new System.EventHandler(this.addECBtn_Click);
            // 
            // ecEdit
            // 
            this.ecEdit.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.ecEdit.Location = new System.Drawing.Point(142, 65);
            this.ecEdit.Name = "ecEdit";
            this.ecEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.ecEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.ecEdit.Properties.Mask.EditMask = "f";
            this.ecEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.ecEdit.Size = new System.Drawing.Size(42, 20);
            this.ecEdit.TabIndex = 1;
            // 
            // labelControl1
            // 
            this.labelControl1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.labelControl1.Location = new System.Drawing.Point(100, 47);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(82, 13);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "EC (0 < x < 100)";
            // 
            // ecGrid
            // 
            this.ecGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ecGrid.Location = new System.Drawing.Point(12, 13);
            this.ecGrid.MainView = this.gridView1;
            this.ecGrid.Name = "ecGrid";
            this.ecGrid.Size = new System.Drawing.Size(407, 355);
            this.ecGrid.TabIndex = 0;
            this.ecGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.ecGrid;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // ttestTabPage
            // 
            this.ttestTabPage.Controls.Add(this.beadCmbx);
            this.ttestTabPage.Controls.Add(this.labelControl3);
            this.ttestTabPage.Controls.Add(this.varianceRGrp);
            this.ttestTabPage.Controls.Add(this.tailedRGrp);
            this.ttestTabPage.Controls.Add(this.sample2Btn);
            this.ttestTabPage.Controls.Add(this.sample1Btn);
            this.ttestTabPage.Controls.Add(this.resultsMemo);
            this.ttestTabPage.Controls.Add(this.calculateBtn);
            this.ttestTabPage.Controls.Add(this.sample2Memo);
            this.ttestTabPage.Controls.Add(this.sample1Memo);
            this.ttestTabPage.Name = "ttestTabPage";
            this.ttestTabPage.PageVisible = false;
            this.ttestTabPage.Size = new System.Drawing.Size(636, 380);
            this.ttestTabPage.Text = "Student's T-Test";
            // 
            // beadCmbx
            // 
            this.beadCmbx.Location = new System.Drawing.Point(187, 19);
            this.beadCmbx.MenuManager = this.barManager1;
            this.beadCmbx.Name = "beadCmbx";
            this.beadCmbx.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.beadCmbx.Size = new System.Drawing.Size(112, 20);
            this.beadCmbx.TabIndex = 14;
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.MaxItemId = 0;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(667, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 471);
            this.barDockControlBottom.Size = new System.Drawing.Size(667, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 471);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(667, 0);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 471);
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(316, 13);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(63, 13);
            this.labelControl3.TabIndex = 13;
            this.labelControl3.Text = "Test Results:";
            // 
            // varianceRGrp
            // 
            this.varianceRGrp.Location = new System.Drawing.Point(187, 127);
            this.varianceRGrp.MenuManager = this.barManager1;
            this.varianceRGrp.Name = "varianceRGrp";
            this.varianceRGrp.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Equal variance"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Unequal variance"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Paired")});
            this.varianceRGrp.Size = new System.Drawing.Size(112, 99);
            this.varianceRGrp.TabIndex = 12;
            // 
            // tailedRGrp
            // 
            this.tailedRGrp.Location = new System.Drawing.Point(187, 53);
            this.tailedRGrp.MenuManager = this.barManager1;
            this.tailedRGrp.Name = "tailedRGrp";
            this.tailedRGrp.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "One tailed"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Two tailed")});
            this.tailedRGrp.Size = new System.Drawing.Size(112, 68);
            this.tailedRGrp.TabIndex = 11;
            // 
            // sample2Btn
            // 
            this.sample2Btn.DropDownControl = this.csmLxMiniPlatePopup2;
            this.sample2Btn.Location = new System.Drawing.Point(102, 13);
            this.sample2Btn.MenuManager = this.barManager1;
            this.sample2Btn.Name = "sample2Btn";
            this.sample2Btn.Size = new System.Drawing.Size(78, 26);
            this.sample2Btn.TabIndex = 10;
            this.sample2Btn.Text = "Sample 2";
            this.sample2Btn.Click += new System.EventHandler(this.sampleBtn_Click);
            // 
            // csmLxMiniPlatePopup2
            // 
            this.csmLxMiniPlatePopup2.AutoSize = true;
            this.csmLxMiniPlatePopup2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.csmLxMiniPlatePopup2.GridFont = new System.Drawing.Font("Microsoft Sans Serif", 6.5F);
            this.csmLxMiniPlatePopup2.Location = new System.Drawing.Point(0, 0);
            this.csmLxMiniPlatePopup2.MaximumSize = new System.Drawing.Size(640, 480);
            this.csmLxMiniPlatePopup2.Name = "csmLxMiniPlatePopup2";
            this.csmLxMiniPlatePopup2.Size = new System.Drawing.Size(400, 200);
            this.csmLxMiniPlatePopup2.TabIndex = 0;
            this.csmLxMiniPlatePopup2.Visible = false;
            this.csmLxMiniPlatePopup2.OnCSMLxMiniPlateSelection += new CSMLxMiniPlatePopup.OnCSMLxMiniPlateSelectionHandler(this.csmLxMiniPlatePopup2_OnCSMLxMiniPlateSelection);
            // 
            // sample1Btn
            // 
            this.sample1Btn.DropDownControl = this.csmLxMiniPlatePopup1;
            this.sample1Btn.Location = new System.Drawing.Point(18, 13);
            this.sample1Btn.MenuManager = this.barManager1;
            this.sample1Btn.Name = "sample1Btn";
            this.sample1Btn.Size = new System.Drawing.Size(78, 26);
            this.sample1Btn.TabIndex = 9;
            this.sample1Btn.Text = "Sample 1";
            this.sample1Btn.Click += new System.EventHandler(this.sampleBtn_Click);
            // 
            // csmLxMiniPlatePopup1
            // 
            this.csmLxMiniPlatePopup1.AutoSize = true;
            this.csmLxMiniPlatePopup1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.csmLxMiniPlatePopup1.GridFont = new System.Drawing.Font("Microsoft Sans Serif", 6.5F);
            this.csmLxMiniPlatePopup1.Location = new System.Drawing.Point(0, 0);
            this.csmLxMiniPlatePopup1.MaximumSize = new System.Drawing.Size(640, 480);
            this.csmLxMiniPlatePopup1.Name = "csmLxMiniPlatePopup1";
            this.csmLxMiniPlatePopup1.Size = new System.Drawing.Size(400, 200);
            this.csmLxMiniPlatePopup1.TabIndex = 0;
            this.csmLxMiniPlatePopup1.Visible = false;
            this.csmLxMiniPlatePopup1.OnCSMLxMiniPlateSelection += new CSMLxMiniPlatePopup.OnCSMLxMiniPlateSelectionHandler(this.csmLxMiniPlatePopup1_OnCSMLxMiniPlateSelection);
            // 
            // resultsMemo
            // 
            this.resultsMemo.Location = new System.Drawing.Point(316, 32);
            this.resultsMemo.Name = "resultsMemo";
            this.resultsMemo.Size = new System.Drawing.Size(301, 333);
            this.resultsMemo.TabIndex = 8;
            // 
            // calculateBtn
            // 
            this.calculateBtn.Location = new System.Drawing.Point(187, 242);
            this.calculateBtn.Name = "calculateBtn";
            this.calculateBtn.Size = new System.Drawing.Size(112, 23);
            this.calculateBtn.TabIndex = 7;
            this.calculateBtn.Text = "Calculate";
            this.calculateBtn.Click += new System.EventHandler(this.calculateBtn_Click);
            // 
            // sample2Memo
            // 
            this.sample2Memo.Location = new System.Drawing.Point(102, 51);
            this.sample2Memo.Name = "sample2Memo";
            this.sample2Memo.Properties.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.sample2Memo.Properties.WordWrap = false;
            this.sample2Memo.Size = new System.Drawing.Size(78, 314);
            this.sample2Memo.TabIndex = 6;
            // 
            // sample1Memo
            // 
            this.sample1Memo.Location = new System.Drawing.Point(18, 51);
            this.sample1Memo.Name = "sample1Memo";
            this.sample1Memo.Properties.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.sample1Memo.Properties.WordWrap = false;
            this.sample1Memo.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.sample1Memo.Size = new System.Drawing.Size(78, 314);
            this.sample1Memo.TabIndex = 5;
            // 
            // printingSystem1
            // 
            this.printingSystem1.Links.AddRange(new object[] {
            this.printableComponentLink1});
            // 
            // printableComponentLink1
            // 
            this.printableComponentLink1.Component = this.ecGrid;
            this.printableComponentLink1.ImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("printableComponentLink1.ImageCollection.ImageStream")));
            this.printableComponentLink1.PrintingSystem = this.printingSystem1;
            this.printableComponentLink1.PrintingSystemBase = this.printingSystem1;
            // 
            // CSMLxToolboxDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(667, 471);
            this.Controls.Add(this.TabControl);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CSMLxToolboxDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Statistic Toolbox";
            this.Load += new System.EventHandler(this.CSMLxToolBoxDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.TabControl)).EndInit();
            this.TabControl.ResumeLayout(false);
            this.ecTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ecMemo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ecRBtn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ecListBx)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ecEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ecGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.ttestTabPage.ResumeLayout(false);
            this.ttestTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.beadCmbx.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.varianceRGrp.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tailedRGrp.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.csmLxMiniPlatePopup2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.csmLxMiniPlatePopup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.resultsMemo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sample2Memo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sample1Memo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton cancelBtn;
        private DevExpress.XtraTab.XtraTabControl TabControl;
        private DevExpress.XtraTab.XtraTabPage ecTabPage;
        private DevExpress.XtraTab.XtraTabPage ttestTabPage;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton printECBtn;
        private DevExpress.XtraEditors.SimpleButton addECBtn;
        private DevExpress.XtraEditors.TextEdit ecEdit;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraGrid.GridControl ecGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraEditors.MemoEdit ecMemo;
        private DevExpress.XtraEditors.ImageListBoxControl ecListBx;
        private DevExpress.XtraEditors.SimpleButton removeBtn;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraPrinting.PrintingSystem printingSystem1;
        private DevExpress.XtraPrinting.PrintableComponentLink printableComponentLink1;
        private DevExpress.XtraEditors.RadioGroup ecRBtn;
        private DevExpress.XtraEditors.MemoEdit resultsMemo;
        private DevExpress.XtraEditors.SimpleButton calculateBtn;
        private DevExpress.XtraEditors.MemoEdit sample2Memo;
        private DevExpress.XtraEditors.MemoEdit sample1Memo;
        private DevExpress.XtraEditors.DropDownButton sample2Btn;
        private DevExpress.XtraEditors.DropDownButton sample1Btn;
        private CSMLxMiniPlatePopup csmLxMiniPlatePopup1;
        private CSMLxMiniPlatePopup csmLxMiniPlatePopup2;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.RadioGroup varianceRGrp;
        private DevExpress.XtraEditors.RadioGroup tailedRGrp;
        private DevExpress.XtraEditors.ComboBoxEdit beadCmbx;
    }
}
