namespace MasterPlexPlus_EX.Dashboard
{
    partial class EXDB_View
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EXDB_View));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            this.beadListContainer = new DevExpress.XtraEditors.PanelControl();
            this.navBarControl1 = new DevExpress.XtraNavBar.NavBarControl();
            this.navBarGroup3 = new DevExpress.XtraNavBar.NavBarGroup();
            this.navBarGroupControlContainer4 = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
            this.comboBoxEdit_Normalization = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ComboBox_INFSelection = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEdit_HKSelection = new DevExpress.XtraEditors.ComboBoxEdit();
            this.textEdit_NormHKLeastCV = new DevExpress.XtraEditors.TextEdit();
            this.spinEdit_NormConstant = new DevExpress.XtraEditors.SpinEdit();
            this.navBarGroupControlContainer6 = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
            this.panelControl4 = new DevExpress.XtraEditors.PanelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.standaloneBarDockControl1 = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.navBarGroupControlContainer5 = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
            this.Check_AllAnalytes = new DevExpress.XtraEditors.CheckEdit();
            this.button_Calculate = new DevExpress.XtraEditors.SimpleButton();
            this.navBarGroupControlContainer1 = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
            this.imageListBoxControl1 = new DevExpress.XtraEditors.ImageListBoxControl();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.navBarGroupControlContainer2 = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
            this.toolboxBtn = new DevExpress.XtraEditors.SimpleButton();
            this.navBarGroup5 = new DevExpress.XtraNavBar.NavBarGroup();
            this.navBarGroup4 = new DevExpress.XtraNavBar.NavBarGroup();
            this.navBarGroup6 = new DevExpress.XtraNavBar.NavBarGroup();
            this.navBarGroup1 = new DevExpress.XtraNavBar.NavBarGroup();
            this.navBarItem1 = new DevExpress.XtraNavBar.NavBarItem();
            this.navBarItem2 = new DevExpress.XtraNavBar.NavBarItem();
            this.ViewToolBarManager = new DevExpress.XtraBars.BarManager(this.components);
            this.viewcontrolBar = new DevExpress.XtraBars.Bar();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.ViewToolBarController = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.dashboard_ButtonImages = new System.Windows.Forms.ImageList(this.components);
            this.Chart_CopyBarButton = new DevExpress.XtraBars.BarButtonItem();
            this.Chart_ExportBarButton = new DevExpress.XtraBars.BarButtonItem();
            this.splitterControl1 = new DevExpress.XtraEditors.SplitterControl();
            this.splitterControl2 = new DevExpress.XtraEditors.SplitterControl();
            this.splitContainerControl_2chart = new DevExpress.XtraEditors.SplitContainerControl();
            this.splitContainerControl_3chart = new DevExpress.XtraEditors.SplitContainerControl();
            this.control_chart1 = new DevExpress.XtraEditors.PanelControl();
            this.control_chart2 = new DevExpress.XtraEditors.PanelControl();
            this.control_chart3 = new DevExpress.XtraEditors.PanelControl();
            this.ChartControl_1 = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.beadListContainer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.navBarControl1)).BeginInit();
            this.navBarControl1.SuspendLayout();
            this.navBarGroupControlContainer4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Normalization.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ComboBox_INFSelection.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_HKSelection.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_NormHKLeastCV.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_NormConstant.Properties)).BeginInit();
            this.navBarGroupControlContainer6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).BeginInit();
            this.panelControl4.SuspendLayout();
            this.navBarGroupControlContainer5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Check_AllAnalytes.Properties)).BeginInit();
            this.navBarGroupControlContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageListBoxControl1)).BeginInit();
            this.navBarGroupControlContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ViewToolBarManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ViewToolBarController)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl_2chart)).BeginInit();
            this.splitContainerControl_2chart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl_3chart)).BeginInit();
            this.splitContainerControl_3chart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.control_chart1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.control_chart2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.control_chart3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ChartControl_1)).BeginInit();
            this.ChartControl_1.SuspendLayout();
            this.SuspendLayout();
            // 
            // beadListContainer
            // 
            this.beadListContainer.Dock = System.Windows.Forms.DockStyle.Left;
            this.beadListContainer.Location = new System.Drawing.Point(0, 0);
            this.beadListContainer.Name = "beadListContainer";
            this.beadListContainer.Size = new System.Drawing.Size(108, 606);
            this.beadListContainer.TabIndex = 1;
            // 
            // navBarControl1
            // 
            this.navBarControl1.ActiveGroup = this.navBarGroup3;
            this.navBarControl1.ContentButtonHint = null;
            this.navBarControl1.Controls.Add(this.navBarGroupControlContainer6);
            this.navBarControl1.Controls.Add(this.navBarGroupControlContainer4);
            this.navBarControl1.Controls.Add(this.navBarGroupControlContainer5);
            this.navBarControl1.Controls.Add(this.navBarGroupControlContainer1);
            this.navBarControl1.Controls.Add(this.navBarGroupControlContainer2);
            this.navBarControl1.Dock = System.Windows.Forms.DockStyle.Right;
            this.navBarControl1.Groups.AddRange(new DevExpress.XtraNavBar.NavBarGroup[] {
            this.navBarGroup3,
            this.navBarGroup5,
            this.navBarGroup4,
            this.navBarGroup6,
            this.navBarGroup1});
            this.navBarControl1.Items.AddRange(new DevExpress.XtraNavBar.NavBarItem[] {
            this.navBarItem1,
            this.navBarItem2});
            this.navBarControl1.Location = new System.Drawing.Point(655, 0);
            this.navBarControl1.Name = "navBarControl1";
            this.navBarControl1.OptionsNavPane.ExpandedWidth = 182;
            this.navBarControl1.Size = new System.Drawing.Size(161, 606);
            this.navBarControl1.TabIndex = 0;
            this.navBarControl1.Text = "navBarControl1";
            // 
            // navBarGroup3
            // 
            this.navBarGroup3.Caption = "Normalization Options";
            this.navBarGroup3.ControlContainer = this.navBarGroupControlContainer4;
            this.navBarGroup3.Expanded = true;
            this.navBarGroup3.GroupClientHeight = 63;
            this.navBarGroup3.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            this.navBarGroup3.Name = "navBarGroup3";
            // 
            // navBarGroupControlContainer4
            // 
            this.navBarGroupControlContainer4.Controls.Add(this.comboBoxEdit_Normalization);
            this.navBarGroupControlContainer4.Controls.Add(this.ComboBox_INFSelection);
            this.navBarGroupControlContainer4.Controls.Add(this.comboBoxEdit_HKSelection);
            this.navBarGroupControlContainer4.Controls.Add(this.textEdit_NormHKLeastCV);
            this.navBarGroupControlContainer4.Controls.Add(this.spinEdit_NormConstant);
            this.navBarGroupControlContainer4.Name = "navBarGroupControlContainer4";
            this.navBarGroupControlContainer4.Size = new System.Drawing.Size(157, 61);
            this.navBarGroupControlContainer4.TabIndex = 3;
            // 
            // comboBoxEdit_Normalization
            // 
            this.comboBoxEdit_Normalization.Location = new System.Drawing.Point(15, 9);
            this.comboBoxEdit_Normalization.Name = "comboBoxEdit_Normalization";
            this.comboBoxEdit_Normalization.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_Normalization.Properties.ImmediatePopup = true;
            this.comboBoxEdit_Normalization.Properties.Items.AddRange(new object[] {
            "None",
            "Geometric Mean",
            "HK Gene",
            "HK With Least <CV%",
            "Constant",
            "Inter-Sample Factor"});
            this.comboBoxEdit_Normalization.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxEdit_Normalization.Size = new System.Drawing.Size(126, 20);
            this.comboBoxEdit_Normalization.TabIndex = 6;
            this.comboBoxEdit_Normalization.SelectedIndexChanged += new System.EventHandler(this.dropDownList_Normalization_SelectedIndexChanged);
            // 
            // ComboBox_INFSelection
            // 
            this.ComboBox_INFSelection.Enabled = false;
            this.ComboBox_INFSelection.Location = new System.Drawing.Point(24, 34);
            this.ComboBox_INFSelection.Name = "ComboBox_INFSelection";
            this.ComboBox_INFSelection.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ComboBox_INFSelection.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.ComboBox_INFSelection.Size = new System.Drawing.Size(117, 20);
            this.ComboBox_INFSelection.TabIndex = 5;
            // 
            // comboBoxEdit_HKSelection
            // 
            this.comboBoxEdit_HKSelection.Enabled = false;
            this.comboBoxEdit_HKSelection.Location = new System.Drawing.Point(24, 34);
            this.comboBoxEdit_HKSelection.Name = "comboBoxEdit_HKSelection";
            this.comboBoxEdit_HKSelection.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_HKSelection.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxEdit_HKSelection.Size = new System.Drawing.Size(117, 20);
            this.comboBoxEdit_HKSelection.TabIndex = 4;
            this.comboBoxEdit_HKSelection.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.comboBoxEdit_HKSelection_QueryPopUp);
            // 
            // textEdit_NormHKLeastCV
            // 
            this.textEdit_NormHKLeastCV.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textEdit_NormHKLeastCV.Enabled = false;
            this.textEdit_NormHKLeastCV.Location = new System.Drawing.Point(25, 34);
            this.textEdit_NormHKLeastCV.Name = "textEdit_NormHKLeastCV";
            this.textEdit_NormHKLeastCV.Properties.ReadOnly = true;
            this.textEdit_NormHKLeastCV.Size = new System.Drawing.Size(116, 20);
            this.textEdit_NormHKLeastCV.TabIndex = 3;
            // 
            // spinEdit_NormConstant
            // 
            this.spinEdit_NormConstant.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.spinEdit_NormConstant.EditValue = new decimal(new int[] {
            100,
            0,
            0,
            131072});
            this.spinEdit_NormConstant.Enabled = false;
            this.spinEdit_NormConstant.Location = new System.Drawing.Point(24, 34);
            this.spinEdit_NormConstant.Name = "spinEdit_NormConstant";
            this.spinEdit_NormConstant.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEdit_NormConstant.Properties.Mask.EditMask = "n";
            this.spinEdit_NormConstant.Size = new System.Drawing.Size(117, 20);
            this.spinEdit_NormConstant.TabIndex = 1;
            // 
            // navBarGroupControlContainer6
            // 
            this.navBarGroupControlContainer6.Controls.Add(this.panelControl4);
            this.navBarGroupControlContainer6.Name = "navBarGroupControlContainer6";
            this.navBarGroupControlContainer6.Size = new System.Drawing.Size(157, 94);
            this.navBarGroupControlContainer6.TabIndex = 5;
            // 
            // panelControl4
            // 
            this.panelControl4.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl4.Controls.Add(this.labelControl2);
            this.panelControl4.Controls.Add(this.standaloneBarDockControl1);
            this.panelControl4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl4.Location = new System.Drawing.Point(0, 0);
            this.panelControl4.Name = "panelControl4";
            this.panelControl4.Size = new System.Drawing.Size(157, 94);
            this.panelControl4.TabIndex = 1;
            // 
            // labelControl2
            // 
            this.labelControl2.AllowHtmlString = true;
            this.labelControl2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl2.LineLocation = DevExpress.XtraEditors.LineLocation.None;
            this.labelControl2.Location = new System.Drawing.Point(6, 51);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(142, 46);
            this.labelControl2.TabIndex = 8;
            this.labelControl2.Text = "<b>Zoom In:</b>  SHIFT + Left Click <br><br><b>Zoom Out:</b>  ALT + Left Click";
            // 
            // standaloneBarDockControl1
            // 
            this.standaloneBarDockControl1.AutoSize = true;
            this.standaloneBarDockControl1.Location = new System.Drawing.Point(14, 2);
            this.standaloneBarDockControl1.Name = "standaloneBarDockControl1";
            this.standaloneBarDockControl1.Size = new System.Drawing.Size(148, 42);
            this.standaloneBarDockControl1.Text = "standaloneBarDockControl1";
            // 
            // navBarGroupControlContainer5
            // 
            this.navBarGroupControlContainer5.Controls.Add(this.Check_AllAnalytes);
            this.navBarGroupControlContainer5.Controls.Add(this.button_Calculate);
            this.navBarGroupControlContainer5.Name = "navBarGroupControlContainer5";
            this.navBarGroupControlContainer5.Size = new System.Drawing.Size(157, 64);
            this.navBarGroupControlContainer5.TabIndex = 4;
            // 
            // Check_AllAnalytes
            // 
            this.Check_AllAnalytes.EditValue = true;
            this.Check_AllAnalytes.Location = new System.Drawing.Point(4, 3);
            this.Check_AllAnalytes.Name = "Check_AllAnalytes";
            this.Check_AllAnalytes.Properties.Caption = "All Analytes";
            this.Check_AllAnalytes.Size = new System.Drawing.Size(83, 19);
            this.Check_AllAnalytes.TabIndex = 0;
            // 
            // button_Calculate
            // 
            this.button_Calculate.Image = ((System.Drawing.Image)(resources.GetObject("button_Calculate.Image")));
            this.button_Calculate.Location = new System.Drawing.Point(30, 27);
            this.button_Calculate.Name = "button_Calculate";
            this.button_Calculate.Size = new System.Drawing.Size(103, 30);
            this.button_Calculate.TabIndex = 0;
            this.button_Calculate.Text = "Calculate";
            this.button_Calculate.Click += new System.EventHandler(this.button_Calculate_Click);
            // 
            // navBarGroupControlContainer1
            // 
            this.navBarGroupControlContainer1.Controls.Add(this.imageListBoxControl1);
            this.navBarGroupControlContainer1.Name = "navBarGroupControlContainer1";
            this.navBarGroupControlContainer1.Size = new System.Drawing.Size(157, 134);
            this.navBarGroupControlContainer1.TabIndex = 6;
            // 
            // imageListBoxControl1
            // 
            this.imageListBoxControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.imageListBoxControl1.ImageList = this.imageList1;
            this.imageListBoxControl1.Location = new System.Drawing.Point(0, 0);
            this.imageListBoxControl1.Name = "imageListBoxControl1";
            this.imageListBoxControl1.Size = new System.Drawing.Size(157, 134);
            this.imageListBoxControl1.TabIndex = 1;
            this.imageListBoxControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.imagelistView_Charts_MouseDown);
            this.imageListBoxControl1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.imagelistView_Charts_MouseMove);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "line.png");
            // 
            // navBarGroupControlContainer2
            // 
            this.navBarGroupControlContainer2.Controls.Add(this.toolboxBtn);
            this.navBarGroupControlContainer2.Name = "navBarGroupControlContainer2";
            this.navBarGroupControlContainer2.Size = new System.Drawing.Size(157, 58);
            this.navBarGroupControlContainer2.TabIndex = 7;
            // 
            // toolboxBtn
            // 
            this.toolboxBtn.Location = new System.Drawing.Point(27, 14);
            this.toolboxBtn.Name = "toolboxBtn";
            this.toolboxBtn.Size = new System.Drawing.Size(103, 30);
            this.toolboxBtn.TabIndex = 0;
            this.toolboxBtn.Text = "Statistics Toolbox";
            this.toolboxBtn.Visible = false;
            this.toolboxBtn.Click += new System.EventHandler(this.toolboxBtn_Click);
            // 
            // navBarGroup5
            // 
            this.navBarGroup5.Caption = "Commands";
            this.navBarGroup5.ControlContainer = this.navBarGroupControlContainer5;
            this.navBarGroup5.Expanded = true;
            this.navBarGroup5.GroupClientHeight = 66;
            this.navBarGroup5.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            this.navBarGroup5.Name = "navBarGroup5";
            // 
            // navBarGroup4
            // 
            this.navBarGroup4.Caption = "Views";
            this.navBarGroup4.ControlContainer = this.navBarGroupControlContainer6;
            this.navBarGroup4.Expanded = true;
            this.navBarGroup4.GroupClientHeight = 96;
            this.navBarGroup4.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            this.navBarGroup4.Name = "navBarGroup4";
            // 
            // navBarGroup6
            // 
            this.navBarGroup6.Caption = "Drag Drop Charts";
            this.navBarGroup6.ControlContainer = this.navBarGroupControlContainer1;
            this.navBarGroup6.Expanded = true;
            this.navBarGroup6.GroupClientHeight = 136;
            this.navBarGroup6.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            this.navBarGroup6.Name = "navBarGroup6";
            // 
            // navBarGroup1
            // 
            this.navBarGroup1.Caption = "Advanced Tools";
            this.navBarGroup1.ControlContainer = this.navBarGroupControlContainer2;
            this.navBarGroup1.GroupClientHeight = 60;
            this.navBarGroup1.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            this.navBarGroup1.Name = "navBarGroup1";
            // 
            // navBarItem1
            // 
            this.navBarItem1.Caption = "Calculation";
            this.navBarItem1.Name = "navBarItem1";
            // 
            // navBarItem2
            // 
            this.navBarItem2.Caption = "View Options";
            this.navBarItem2.Name = "navBarItem2";
            // 
            // ViewToolBarManager
            // 
            this.ViewToolBarManager.AllowCustomization = false;
            this.ViewToolBarManager.AllowMoveBarOnToolbar = false;
            this.ViewToolBarManager.AllowQuickCustomization = false;
            this.ViewToolBarManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.viewcontrolBar});
            this.ViewToolBarManager.Controller = this.ViewToolBarController;
            this.ViewToolBarManager.DockControls.Add(this.barDockControlTop);
            this.ViewToolBarManager.DockControls.Add(this.barDockControlBottom);
            this.ViewToolBarManager.DockControls.Add(this.barDockControlLeft);
            this.ViewToolBarManager.DockControls.Add(this.barDockControlRight);
            this.ViewToolBarManager.DockControls.Add(this.standaloneBarDockControl1);
            this.ViewToolBarManager.Form = this;
            this.ViewToolBarManager.Images = this.dashboard_ButtonImages;
            this.ViewToolBarManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem1,
            this.barButtonItem2,
            this.barButtonItem3,
            this.Chart_CopyBarButton,
            this.Chart_ExportBarButton});
            this.ViewToolBarManager.MaxItemId = 13;
            // 
            // viewcontrolBar
            // 
            this.viewcontrolBar.BarName = "Custom1";
            this.viewcontrolBar.DockCol = 0;
            this.viewcontrolBar.DockRow = 0;
            this.viewcontrolBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.viewcontrolBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3)});
            this.viewcontrolBar.OptionsBar.AllowQuickCustomization = false;
            this.viewcontrolBar.OptionsBar.AllowRename = true;
            this.viewcontrolBar.OptionsBar.DisableClose = true;
            this.viewcontrolBar.OptionsBar.DisableCustomization = true;
            this.viewcontrolBar.OptionsBar.DrawDragBorder = false;
            this.viewcontrolBar.OptionsBar.Hidden = true;
            this.viewcontrolBar.OptionsBar.MultiLine = true;
            this.viewcontrolBar.OptionsBar.RotateWhenVertical = false;
            this.viewcontrolBar.StandaloneBarDockControl = this.standaloneBarDockControl1;
            this.viewcontrolBar.Text = "ViewChangeButtons";
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItem1.Caption = "1";
            this.barButtonItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("barButtonItem1.Glyph")));
            this.barButtonItem1.Id = 0;
            this.barButtonItem1.ImageIndex = 0;
            this.barButtonItem1.Name = "barButtonItem1";
            toolTipTitleItem1.Text = "Single Chart";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Display single chart(left upper chart).";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.barButtonItem1.SuperTip = superToolTip1;
            this.barButtonItem1.Tag = 1;
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ViewButton_ItemClick1);
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItem2.Caption = "2";
            this.barButtonItem2.Glyph = ((System.Drawing.Image)(resources.GetObject("barButtonItem2.Glyph")));
            this.barButtonItem2.Id = 1;
            this.barButtonItem2.ImageIndex = 1;
            this.barButtonItem2.Name = "barButtonItem2";
            toolTipTitleItem2.Text = "Double chart";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "Display two charts, one is upper side, and the other is lower side.";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.barButtonItem2.SuperTip = superToolTip2;
            this.barButtonItem2.Tag = 2;
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ViewButton_ItemClick2);
            // 
            // barButtonItem3
            // 
            this.barButtonItem3.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItem3.Caption = "     3    ";
            this.barButtonItem3.Down = true;
            this.barButtonItem3.Glyph = ((System.Drawing.Image)(resources.GetObject("barButtonItem3.Glyph")));
            this.barButtonItem3.Id = 2;
            this.barButtonItem3.Name = "barButtonItem3";
            toolTipTitleItem3.Text = "Tripple chart";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "Display tripple charts.";
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.barButtonItem3.SuperTip = superToolTip3;
            this.barButtonItem3.Tag = 3;
            this.barButtonItem3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ViewButton_ItemClick3);
            // 
            // ViewToolBarController
            // 
            this.ViewToolBarController.PropertiesBar.AllowLinkLighting = false;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(816, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 606);
            this.barDockControlBottom.Size = new System.Drawing.Size(816, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 606);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(816, 0);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 606);
            // 
            // dashboard_ButtonImages
            // 
            this.dashboard_ButtonImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("dashboard_ButtonImages.ImageStream")));
            this.dashboard_ButtonImages.TransparentColor = System.Drawing.Color.Transparent;
            this.dashboard_ButtonImages.Images.SetKeyName(0, "singlescreen.png");
            this.dashboard_ButtonImages.Images.SetKeyName(1, "twoscreen.png");
            // 
            // Chart_CopyBarButton
            // 
            this.Chart_CopyBarButton.Caption = "Copy";
            this.Chart_CopyBarButton.Glyph = ((System.Drawing.Image)(resources.GetObject("Chart_CopyBarButton.Glyph")));
            this.Chart_CopyBarButton.Id = 11;
            this.Chart_CopyBarButton.Name = "Chart_CopyBarButton";
            // 
            // Chart_ExportBarButton
            // 
            this.Chart_ExportBarButton.Caption = "Export";
            this.Chart_ExportBarButton.Glyph = ((System.Drawing.Image)(resources.GetObject("Chart_ExportBarButton.Glyph")));
            this.Chart_ExportBarButton.Id = 12;
            this.Chart_ExportBarButton.Name = "Chart_ExportBarButton";
            // 
            // splitterControl1
            // 
            this.splitterControl1.Location = new System.Drawing.Point(108, 0);
            this.splitterControl1.Name = "splitterControl1";
            this.splitterControl1.Size = new System.Drawing.Size(6, 606);
            this.splitterControl1.TabIndex = 4;
            this.splitterControl1.TabStop = false;
            // 
            // splitterControl2
            // 
            this.splitterControl2.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitterControl2.Location = new System.Drawing.Point(649, 0);
            this.splitterControl2.Name = "splitterControl2";
            this.splitterControl2.Size = new System.Drawing.Size(6, 606);
            this.splitterControl2.TabIndex = 7;
            this.splitterControl2.TabStop = false;
            // 
            // splitContainerControl_2chart
            // 
            this.splitContainerControl_2chart.AllowDrop = true;
            this.splitContainerControl_2chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl_2chart.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.None;
            this.splitContainerControl_2chart.Horizontal = false;
            this.splitContainerControl_2chart.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl_2chart.Name = "splitContainerControl_2chart";
            this.splitContainerControl_2chart.Panel1.Controls.Add(this.splitContainerControl_3chart);
            this.splitContainerControl_2chart.Panel1.Text = "Panel1";
            this.splitContainerControl_2chart.Panel2.Controls.Add(this.control_chart3);
            this.splitContainerControl_2chart.Panel2.Text = "Panel2";
            this.splitContainerControl_2chart.Size = new System.Drawing.Size(535, 606);
            this.splitContainerControl_2chart.SplitterPosition = 307;
            this.splitContainerControl_2chart.TabIndex = 8;
            this.splitContainerControl_2chart.Text = "splitContainerControl1";
            // 
            // splitContainerControl_3chart
            // 
            this.splitContainerControl_3chart.AllowDrop = true;
            this.splitContainerControl_3chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl_3chart.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.None;
            this.splitContainerControl_3chart.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl_3chart.Name = "splitContainerControl_3chart";
            this.splitContainerControl_3chart.Panel1.Controls.Add(this.control_chart1);
            this.splitContainerControl_3chart.Panel1.Text = "Panel1";
            this.splitContainerControl_3chart.Panel2.Controls.Add(this.control_chart2);
            this.splitContainerControl_3chart.Panel2.Text = "Panel2";
            this.splitContainerControl_3chart.Size = new System.Drawing.Size(535, 307);
            this.splitContainerControl_3chart.SplitterPosition = 267;
            this.splitContainerControl_3chart.TabIndex = 0;
            this.splitContainerControl_3chart.Text = "splitContainerControl2";
            // 
            // control_chart1
            // 
            this.control_chart1.AllowDrop = true;
            this.control_chart1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.control_chart1.Location = new System.Drawing.Point(0, 0);
            this.control_chart1.Name = "control_chart1";
            this.control_chart1.Size = new System.Drawing.Size(267, 307);
            this.control_chart1.TabIndex = 1;
            this.control_chart1.DragDrop += new System.Windows.Forms.DragEventHandler(this.View1_DragDrop);
            this.control_chart1.DragEnter += new System.Windows.Forms.DragEventHandler(this.EXDB_View_DragEnter);
            // 
            // control_chart2
            // 
            this.control_chart2.AllowDrop = true;
            this.control_chart2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.control_chart2.Location = new System.Drawing.Point(0, 0);
            this.control_chart2.Name = "control_chart2";
            this.control_chart2.Size = new System.Drawing.Size(262, 307);
            this.control_chart2.TabIndex = 0;
            this.control_chart2.DragDrop += new System.Windows.Forms.DragEventHandler(this.View2_DragDrop);
            this.control_chart2.DragEnter += new System.Windows.Forms.DragEventHandler(this.EXDB_View_DragEnter);
            // 
            // control_chart3
            // 
            this.control_chart3.AllowDrop = true;
            this.control_chart3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.control_chart3.Location = new System.Drawing.Point(0, 0);
            this.control_chart3.Name = "control_chart3";
            this.control_chart3.Size = new System.Drawing.Size(535, 293);
            this.control_chart3.TabIndex = 1;
            this.control_chart3.DragDrop += new System.Windows.Forms.DragEventHandler(this.View3_DragDrop);
            this.control_chart3.DragEnter += new System.Windows.Forms.DragEventHandler(this.EXDB_View_DragEnter);
            // 
            // ChartControl_1
            // 
            this.ChartControl_1.AllowDrop = true;
            this.ChartControl_1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.ChartControl_1.Controls.Add(this.splitContainerControl_2chart);
            this.ChartControl_1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ChartControl_1.Location = new System.Drawing.Point(114, 0);
            this.ChartControl_1.Name = "ChartControl_1";
            this.ChartControl_1.Size = new System.Drawing.Size(535, 606);
            this.ChartControl_1.TabIndex = 9;
            this.ChartControl_1.DragEnter += new System.Windows.Forms.DragEventHandler(this.EXDB_View_DragEnter);
            this.ChartControl_1.DragOver += new System.Windows.Forms.DragEventHandler(this.EXDB_View_DragEnter);
            // 
            // EXDB_View
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ChartControl_1);
            this.Controls.Add(this.splitterControl2);
            this.Controls.Add(this.navBarControl1);
            this.Controls.Add(this.splitterControl1);
            this.Controls.Add(this.beadListContainer);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "EXDB_View";
            this.Size = new System.Drawing.Size(816, 606);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.EXDB_View_DragEnter);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.EXDB_View_DragEnter);
            ((System.ComponentModel.ISupportInitialize)(this.beadListContainer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.navBarControl1)).EndInit();
            this.navBarControl1.ResumeLayout(false);
            this.navBarGroupControlContainer4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Normalization.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ComboBox_INFSelection.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_HKSelection.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_NormHKLeastCV.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_NormConstant.Properties)).EndInit();
            this.navBarGroupControlContainer6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).EndInit();
            this.panelControl4.ResumeLayout(false);
            this.panelControl4.PerformLayout();
            this.navBarGroupControlContainer5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Check_AllAnalytes.Properties)).EndInit();
            this.navBarGroupControlContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imageListBoxControl1)).EndInit();
            this.navBarGroupControlContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ViewToolBarManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ViewToolBarController)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl_2chart)).EndInit();
            this.splitContainerControl_2chart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl_3chart)).EndInit();
            this.splitContainerControl_3chart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.control_chart1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.control_chart2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.control_chart3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ChartControl_1)).EndInit();
            this.ChartControl_1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.PanelControl beadListContainer;
        private DevExpress.XtraNavBar.NavBarControl navBarControl1;
        private DevExpress.XtraNavBar.NavBarGroup navBarGroup3;
        private DevExpress.XtraNavBar.NavBarItem navBarItem1;
        private DevExpress.XtraNavBar.NavBarItem navBarItem2;
        private DevExpress.XtraEditors.CheckEdit Check_AllAnalytes;
        private DevExpress.XtraNavBar.NavBarGroup navBarGroup5;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainer4;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainer5;
        private DevExpress.XtraEditors.PanelControl panelControl4;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControl1;
        private DevExpress.XtraBars.BarManager ViewToolBarManager;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private System.Windows.Forms.ImageList dashboard_ButtonImages;
        private DevExpress.XtraEditors.SplitterControl splitterControl1;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainer6;
        private DevExpress.XtraNavBar.NavBarGroup navBarGroup4;
        private DevExpress.XtraEditors.SplitterControl splitterControl2;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl_3chart;
        private DevExpress.XtraEditors.SimpleButton button_Calculate;
        private DevExpress.XtraEditors.SpinEdit spinEdit_NormConstant;
        private DevExpress.XtraEditors.TextEdit textEdit_NormHKLeastCV;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_HKSelection;
        private DevExpress.XtraBars.BarAndDockingController ViewToolBarController;
        private DevExpress.XtraBars.Bar viewcontrolBar;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl_2chart;
        private DevExpress.XtraEditors.PanelControl ChartControl_1;
        private DevExpress.XtraBars.BarButtonItem Chart_CopyBarButton;
        private DevExpress.XtraBars.BarButtonItem Chart_ExportBarButton;
        private DevExpress.XtraEditors.ComboBoxEdit ComboBox_INFSelection;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainer1;
        private DevExpress.XtraNavBar.NavBarGroup navBarGroup6;
        private DevExpress.XtraEditors.PanelControl control_chart1;
        private DevExpress.XtraEditors.PanelControl control_chart3;
        private DevExpress.XtraEditors.PanelControl control_chart2;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_Normalization;
        private DevExpress.XtraEditors.ImageListBoxControl imageListBoxControl1;
        private System.Windows.Forms.ImageList imageList1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainer2;
        private DevExpress.XtraEditors.SimpleButton toolboxBtn;
        private DevExpress.XtraNavBar.NavBarGroup navBarGroup1;
    }
}
