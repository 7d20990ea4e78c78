namespace MasterPlexPlus_Report
{
    partial class ReportMainForm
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.bnClose = new DevExpress.XtraEditors.SimpleButton();
            this.bnPreview = new DevExpress.XtraEditors.SimpleButton();
            this.bnSaveAsTemplate = new DevExpress.XtraEditors.SimpleButton();
            this.navBarControl1 = new DevExpress.XtraNavBar.NavBarControl();
            this.groupHeader = new DevExpress.XtraNavBar.NavBarGroup();
            this.navBarGroupControlContainer1 = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.chkAnalystName = new DevExpress.XtraEditors.CheckEdit();
            this.chkReportDate = new DevExpress.XtraEditors.CheckEdit();
            this.chkReportTime = new DevExpress.XtraEditors.CheckEdit();
            this.chkInstrumentSN = new DevExpress.XtraEditors.CheckEdit();
            this.chkMasterPlexVer = new DevExpress.XtraEditors.CheckEdit();
            this.chkRunTime = new DevExpress.XtraEditors.CheckEdit();
            this.chkFileName = new DevExpress.XtraEditors.CheckEdit();
            this.chkRunDate = new DevExpress.XtraEditors.CheckEdit();
            this.chkAnalysisDate = new DevExpress.XtraEditors.CheckEdit();
            this.chkAnalysisTime = new DevExpress.XtraEditors.CheckEdit();
            this.chkPlateName = new DevExpress.XtraEditors.CheckEdit();
            this.chkOperator = new DevExpress.XtraEditors.CheckEdit();
            this.chkHeader = new DevExpress.XtraEditors.CheckButton();
            this.navBarGroupControlContainer4 = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
            this.chkCreateCharts = new DevExpress.XtraEditors.CheckButton();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.bnRemovefrmReport = new DevExpress.XtraEditors.SimpleButton();
            this.bnAddToReport = new DevExpress.XtraEditors.SimpleButton();
            this.navBarGroupControlContainer5 = new DevExpress.XtraNavBar.NavBarGroupControlContainer();
            this.bnAddThreshold = new DevExpress.XtraEditors.SimpleButton();
            this.chkCreatetable = new DevExpress.XtraEditors.CheckButton();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.comboEqOp = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboEqLeft = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboEqRight = new DevExpress.XtraEditors.ComboBoxEdit();
            this.txtEqRight = new DevExpress.XtraEditors.TextEdit();
            this.txtEquation = new DevExpress.XtraEditors.TextEdit();
            this.chkSimpleCalc = new DevExpress.XtraEditors.CheckEdit();
            this.grpTable = new DevExpress.XtraNavBar.NavBarGroup();
            this.groupChart = new DevExpress.XtraNavBar.NavBarGroup();
            this.xtraScrollableControl1 = new DevExpress.XtraEditors.XtraScrollableControl();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.zoomTrackBar = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemZoomTrackBar3 = new DevExpress.XtraEditors.Repository.RepositoryItemZoomTrackBar();
            this.labelFont = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemFontEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemFontEdit();
            this.labelColor = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemColorEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            this.grpFont = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemFontEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemFontEdit();
            this.grpColor = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemColorEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            this.repositoryItemFontEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemFontEdit();
            this.repositoryItemColorEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.grpPopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.navBarControl1)).BeginInit();
            this.navBarControl1.SuspendLayout();
            this.navBarGroupControlContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkAnalystName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkReportDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkReportTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkInstrumentSN.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkMasterPlexVer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRunTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFileName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRunDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAnalysisDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAnalysisTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPlateName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOperator.Properties)).BeginInit();
            this.navBarGroupControlContainer4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            this.navBarGroupControlContainer5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboEqOp.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboEqLeft.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboEqRight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEqRight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEquation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSimpleCalc.Properties)).BeginInit();
            this.xtraScrollableControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemZoomTrackBar3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemFontEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemFontEdit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemFontEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpPopupMenu)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl1.Name = "splitContainerControl1";
            // 
            // splitContainerControl1.Panel1
            // 
            this.splitContainerControl1.Panel1.Controls.Add(this.bnClose);
            this.splitContainerControl1.Panel1.Controls.Add(this.bnPreview);
            this.splitContainerControl1.Panel1.Controls.Add(this.bnSaveAsTemplate);
            this.splitContainerControl1.Panel1.Controls.Add(this.navBarControl1);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            // 
            // splitContainerControl1.Panel2
            // 
            this.splitContainerControl1.Panel2.Appearance.BackColor = System.Drawing.SystemColors.ControlDark;
            this.splitContainerControl1.Panel2.Appearance.Options.UseBackColor = true;
            this.splitContainerControl1.Panel2.Controls.Add(this.xtraScrollableControl1);
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size(784, 714);
            this.splitContainerControl1.SplitterPosition = 215;
            this.toolTipController1.SetSuperTip(this.splitContainerControl1, null);
            this.splitContainerControl1.TabIndex = 0;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // bnClose
            // 
            this.bnClose.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.bnClose.Location = new System.Drawing.Point(23, 677);
            this.bnClose.Name = "bnClose";
            this.bnClose.Size = new System.Drawing.Size(158, 23);
            this.bnClose.TabIndex = 3;
            this.bnClose.Text = "Close";
            this.bnClose.Click += new System.EventHandler(this.bnClose_ItemClick);
            // 
            // bnPreview
            // 
            this.bnPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.bnPreview.Location = new System.Drawing.Point(23, 647);
            this.bnPreview.Name = "bnPreview";
            this.bnPreview.Size = new System.Drawing.Size(158, 23);
            this.bnPreview.TabIndex = 2;
            this.bnPreview.Text = "Preview";
            this.bnPreview.Click += new System.EventHandler(this.bnPreview_ItemClick);
            // 
            // bnSaveAsTemplate
            // 
            this.bnSaveAsTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.bnSaveAsTemplate.Location = new System.Drawing.Point(23, 618);
            this.bnSaveAsTemplate.Name = "bnSaveAsTemplate";
            this.bnSaveAsTemplate.Size = new System.Drawing.Size(158, 23);
            this.bnSaveAsTemplate.TabIndex = 1;
            this.bnSaveAsTemplate.Text = "Save as Template";
            this.bnSaveAsTemplate.Click += new System.EventHandler(this.bnSaveAsTemplate_ItemClick);
            // 
            // navBarControl1
            // 
            this.navBarControl1.ActiveGroup = this.groupHeader;
            this.navBarControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.navBarControl1.ContentButtonHint = null;
            this.navBarControl1.Controls.Add(this.navBarGroupControlContainer1);
            this.navBarControl1.Controls.Add(this.navBarGroupControlContainer4);
            this.navBarControl1.Controls.Add(this.navBarGroupControlContainer5);
            this.navBarControl1.Groups.AddRange(new DevExpress.XtraNavBar.NavBarGroup[] {
            this.groupHeader,
            this.grpTable,
            this.groupChart});
            this.navBarControl1.Location = new System.Drawing.Point(0, 0);
            this.navBarControl1.Name = "navBarControl1";
            this.navBarControl1.OptionsNavPane.ExpandedWidth = 192;
            this.navBarControl1.Size = new System.Drawing.Size(211, 612);
            this.navBarControl1.TabIndex = 0;
            this.navBarControl1.Text = "navBarControl1";
            // 
            // groupHeader
            // 
            this.groupHeader.Caption = "Header Items";
            this.groupHeader.ControlContainer = this.navBarGroupControlContainer1;
            this.groupHeader.Expanded = true;
            this.groupHeader.GroupClientHeight = 182;
            this.groupHeader.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            this.groupHeader.Name = "groupHeader";
            // 
            // navBarGroupControlContainer1
            // 
            this.navBarGroupControlContainer1.Controls.Add(this.panelControl1);
            this.navBarGroupControlContainer1.Controls.Add(this.chkHeader);
            this.navBarGroupControlContainer1.Name = "navBarGroupControlContainer1";
            this.navBarGroupControlContainer1.Size = new System.Drawing.Size(207, 180);
            this.toolTipController1.SetSuperTip(this.navBarGroupControlContainer1, null);
            this.navBarGroupControlContainer1.TabIndex = 0;
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.chkAnalystName);
            this.panelControl1.Controls.Add(this.chkReportDate);
            this.panelControl1.Controls.Add(this.chkReportTime);
            this.panelControl1.Controls.Add(this.chkInstrumentSN);
            this.panelControl1.Controls.Add(this.chkMasterPlexVer);
            this.panelControl1.Controls.Add(this.chkRunTime);
            this.panelControl1.Controls.Add(this.chkFileName);
            this.panelControl1.Controls.Add(this.chkRunDate);
            this.panelControl1.Controls.Add(this.chkAnalysisDate);
            this.panelControl1.Controls.Add(this.chkAnalysisTime);
            this.panelControl1.Controls.Add(this.chkPlateName);
            this.panelControl1.Controls.Add(this.chkOperator);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl1.Location = new System.Drawing.Point(0, 23);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(207, 157);
            this.toolTipController1.SetSuperTip(this.panelControl1, null);
            this.panelControl1.TabIndex = 49;
            // 
            // chkAnalystName
            // 
            this.chkAnalystName.EditValue = true;
            this.chkAnalystName.Location = new System.Drawing.Point(102, 81);
            this.chkAnalystName.Name = "chkAnalystName";
            this.chkAnalystName.Properties.Caption = "Analyst name";
            this.chkAnalystName.Size = new System.Drawing.Size(93, 19);
            this.chkAnalystName.TabIndex = 47;
            this.chkAnalystName.CheckedChanged += new System.EventHandler(this.headerLabel_CheckedChanged);
            // 
            // chkReportDate
            // 
            this.chkReportDate.EditValue = true;
            this.chkReportDate.Location = new System.Drawing.Point(3, 6);
            this.chkReportDate.Name = "chkReportDate";
            this.chkReportDate.Properties.Caption = "Report date";
            this.chkReportDate.Size = new System.Drawing.Size(93, 19);
            this.chkReportDate.TabIndex = 43;
            this.chkReportDate.CheckedChanged += new System.EventHandler(this.headerLabel_CheckedChanged);
            // 
            // chkReportTime
            // 
            this.chkReportTime.EditValue = true;
            this.chkReportTime.Location = new System.Drawing.Point(3, 31);
            this.chkReportTime.Name = "chkReportTime";
            this.chkReportTime.Properties.Caption = "Report time";
            this.chkReportTime.Size = new System.Drawing.Size(93, 19);
            this.chkReportTime.TabIndex = 44;
            this.chkReportTime.CheckedChanged += new System.EventHandler(this.headerLabel_CheckedChanged);
            // 
            // chkInstrumentSN
            // 
            this.chkInstrumentSN.EditValue = true;
            this.chkInstrumentSN.Location = new System.Drawing.Point(102, 31);
            this.chkInstrumentSN.Name = "chkInstrumentSN";
            this.chkInstrumentSN.Properties.Caption = "Instrument SN";
            this.chkInstrumentSN.Size = new System.Drawing.Size(93, 19);
            this.chkInstrumentSN.TabIndex = 45;
            this.chkInstrumentSN.CheckedChanged += new System.EventHandler(this.headerLabel_CheckedChanged);
            // 
            // chkMasterPlexVer
            // 
            this.chkMasterPlexVer.EditValue = true;
            this.chkMasterPlexVer.Location = new System.Drawing.Point(102, 56);
            this.chkMasterPlexVer.Name = "chkMasterPlexVer";
            this.chkMasterPlexVer.Properties.Caption = "Software Ver.";
            this.chkMasterPlexVer.Size = new System.Drawing.Size(112, 19);
            this.chkMasterPlexVer.TabIndex = 46;
            this.chkMasterPlexVer.CheckedChanged += new System.EventHandler(this.headerLabel_CheckedChanged);
            // 
            // chkRunTime
            // 
            this.chkRunTime.EditValue = true;
            this.chkRunTime.Location = new System.Drawing.Point(102, 6);
            this.chkRunTime.Name = "chkRunTime";
            this.chkRunTime.Properties.Caption = "Run time";
            this.chkRunTime.Size = new System.Drawing.Size(93, 19);
            this.chkRunTime.TabIndex = 42;
            this.chkRunTime.CheckedChanged += new System.EventHandler(this.headerLabel_CheckedChanged);
            // 
            // chkFileName
            // 
            this.chkFileName.EditValue = true;
            this.chkFileName.Location = new System.Drawing.Point(3, 56);
            this.chkFileName.Name = "chkFileName";
            this.chkFileName.Properties.Caption = "File name";
            this.chkFileName.Size = new System.Drawing.Size(93, 19);
            this.chkFileName.TabIndex = 36;
            this.chkFileName.CheckedChanged += new System.EventHandler(this.headerLabel_CheckedChanged);
            // 
            // chkRunDate
            // 
            this.chkRunDate.EditValue = true;
            this.chkRunDate.Location = new System.Drawing.Point(3, 131);
            this.chkRunDate.Name = "chkRunDate";
            this.chkRunDate.Properties.Caption = "Run date";
            this.chkRunDate.Size = new System.Drawing.Size(93, 19);
            this.chkRunDate.TabIndex = 41;
            this.chkRunDate.CheckedChanged += new System.EventHandler(this.headerLabel_CheckedChanged);
            // 
            // chkAnalysisDate
            // 
            this.chkAnalysisDate.EditValue = true;
            this.chkAnalysisDate.Location = new System.Drawing.Point(102, 106);
            this.chkAnalysisDate.Name = "chkAnalysisDate";
            this.chkAnalysisDate.Properties.Caption = "Analysis date";
            this.chkAnalysisDate.Size = new System.Drawing.Size(93, 19);
            this.chkAnalysisDate.TabIndex = 38;
            this.chkAnalysisDate.CheckedChanged += new System.EventHandler(this.headerLabel_CheckedChanged);
            // 
            // chkAnalysisTime
            // 
            this.chkAnalysisTime.EditValue = true;
            this.chkAnalysisTime.Location = new System.Drawing.Point(102, 131);
            this.chkAnalysisTime.Name = "chkAnalysisTime";
            this.chkAnalysisTime.Properties.Caption = "Analysis time";
            this.chkAnalysisTime.Size = new System.Drawing.Size(93, 19);
            this.chkAnalysisTime.TabIndex = 39;
            this.chkAnalysisTime.CheckedChanged += new System.EventHandler(this.headerLabel_CheckedChanged);
            // 
            // chkPlateName
            // 
            this.chkPlateName.EditValue = true;
            this.chkPlateName.Location = new System.Drawing.Point(3, 81);
            this.chkPlateName.Name = "chkPlateName";
            this.chkPlateName.Properties.Caption = "Plate name";
            this.chkPlateName.Size = new System.Drawing.Size(93, 19);
            this.chkPlateName.TabIndex = 37;
            this.chkPlateName.CheckedChanged += new System.EventHandler(this.headerLabel_CheckedChanged);
            // 
            // chkOperator
            // 
            this.chkOperator.EditValue = true;
            this.chkOperator.Location = new System.Drawing.Point(3, 106);
            this.chkOperator.Name = "chkOperator";
            this.chkOperator.Properties.Caption = "Operator";
            this.chkOperator.Size = new System.Drawing.Size(93, 19);
            this.chkOperator.TabIndex = 40;
            this.chkOperator.CheckedChanged += new System.EventHandler(this.headerLabel_CheckedChanged);
            // 
            // chkHeader
            // 
            this.chkHeader.Checked = true;
            this.chkHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.chkHeader.Location = new System.Drawing.Point(0, 0);
            this.chkHeader.Name = "chkHeader";
            this.chkHeader.Size = new System.Drawing.Size(207, 23);
            this.chkHeader.TabIndex = 48;
            this.chkHeader.Text = "Header Off";
            this.chkHeader.CheckedChanged += new System.EventHandler(this.chkHeader_CheckedChanged);
            // 
            // navBarGroupControlContainer4
            // 
            this.navBarGroupControlContainer4.Controls.Add(this.chkCreateCharts);
            this.navBarGroupControlContainer4.Controls.Add(this.treeList1);
            this.navBarGroupControlContainer4.Controls.Add(this.bnRemovefrmReport);
            this.navBarGroupControlContainer4.Controls.Add(this.bnAddToReport);
            this.navBarGroupControlContainer4.Name = "navBarGroupControlContainer4";
            this.navBarGroupControlContainer4.Size = new System.Drawing.Size(207, 195);
            this.toolTipController1.SetSuperTip(this.navBarGroupControlContainer4, null);
            this.navBarGroupControlContainer4.TabIndex = 3;
            // 
            // chkCreateCharts
            // 
            this.chkCreateCharts.Location = new System.Drawing.Point(9, 3);
            this.chkCreateCharts.Name = "chkCreateCharts";
            this.chkCreateCharts.Size = new System.Drawing.Size(190, 23);
            this.chkCreateCharts.TabIndex = 11;
            this.chkCreateCharts.Text = "Charts On";
            this.chkCreateCharts.CheckedChanged += new System.EventHandler(this.chkCreateCharts_CheckedChanged);
            // 
            // treeList1
            // 
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1});
            this.treeList1.Enabled = false;
            this.treeList1.Location = new System.Drawing.Point(9, 30);
            this.treeList1.Name = "treeList1";
            this.treeList1.Size = new System.Drawing.Size(190, 104);
            this.treeList1.TabIndex = 10;
            // 
            // treeListColumn1
            // 
            this.treeListColumn1.Caption = "Available Charts:";
            this.treeListColumn1.FieldName = "Window 1";
            this.treeListColumn1.MinWidth = 38;
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn1.OptionsColumn.AllowEdit = false;
            this.treeListColumn1.Visible = true;
            this.treeListColumn1.VisibleIndex = 0;
            this.treeListColumn1.Width = 183;
            // 
            // bnRemovefrmReport
            // 
            this.bnRemovefrmReport.Enabled = false;
            this.bnRemovefrmReport.Location = new System.Drawing.Point(9, 169);
            this.bnRemovefrmReport.Name = "bnRemovefrmReport";
            this.bnRemovefrmReport.Size = new System.Drawing.Size(190, 23);
            this.bnRemovefrmReport.TabIndex = 9;
            this.bnRemovefrmReport.Text = "Remove from Report";
            this.bnRemovefrmReport.Click += new System.EventHandler(this.bnRemovefrmReport_Click);
            // 
            // bnAddToReport
            // 
            this.bnAddToReport.Enabled = false;
            this.bnAddToReport.Location = new System.Drawing.Point(9, 140);
            this.bnAddToReport.Name = "bnAddToReport";
            this.bnAddToReport.Size = new System.Drawing.Size(190, 23);
            this.bnAddToReport.TabIndex = 8;
            this.bnAddToReport.Text = "Add to Report";
            this.bnAddToReport.Click += new System.EventHandler(this.bnAddToReport_Click);
            // 
            // navBarGroupControlContainer5
            // 
            this.navBarGroupControlContainer5.Controls.Add(this.bnAddThreshold);
            this.navBarGroupControlContainer5.Controls.Add(this.chkCreatetable);
            this.navBarGroupControlContainer5.Controls.Add(this.panelControl2);
            this.navBarGroupControlContainer5.Controls.Add(this.chkSimpleCalc);
            this.navBarGroupControlContainer5.Name = "navBarGroupControlContainer5";
            this.navBarGroupControlContainer5.Size = new System.Drawing.Size(207, 60);
            this.toolTipController1.SetSuperTip(this.navBarGroupControlContainer5, null);
            this.navBarGroupControlContainer5.TabIndex = 4;
            // 
            // bnAddThreshold
            // 
            this.bnAddThreshold.Location = new System.Drawing.Point(9, 33);
            this.bnAddThreshold.Name = "bnAddThreshold";
            this.bnAddThreshold.Size = new System.Drawing.Size(190, 23);
            this.bnAddThreshold.TabIndex = 8;
            this.bnAddThreshold.Text = "Add threshold marker";
            this.bnAddThreshold.Click += new System.EventHandler(this.bnAddThreshold_Click);
            // 
            // chkCreatetable
            // 
            this.chkCreatetable.Checked = true;
            this.chkCreatetable.Location = new System.Drawing.Point(9, 4);
            this.chkCreatetable.Name = "chkCreatetable";
            this.chkCreatetable.Size = new System.Drawing.Size(190, 23);
            this.chkCreatetable.TabIndex = 0;
            this.chkCreatetable.Text = "Table Off";
            this.chkCreatetable.CheckedChanged += new System.EventHandler(this.chkCreatetable_CheckedChanged);
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.comboEqOp);
            this.panelControl2.Controls.Add(this.comboEqLeft);
            this.panelControl2.Controls.Add(this.comboEqRight);
            this.panelControl2.Controls.Add(this.txtEqRight);
            this.panelControl2.Controls.Add(this.txtEquation);
            this.panelControl2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControl2.Enabled = false;
            this.panelControl2.Location = new System.Drawing.Point(0, -1);
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Size = new System.Drawing.Size(207, 61);
            this.toolTipController1.SetSuperTip(this.panelControl2, null);
            this.panelControl2.TabIndex = 12;
            this.panelControl2.Visible = false;
            // 
            // comboEqOp
            // 
            this.comboEqOp.Location = new System.Drawing.Point(74, 31);
            this.comboEqOp.Name = "comboEqOp";
            this.comboEqOp.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboEqOp.Properties.Items.AddRange(new object[] {"+",
            "-",
            "x",
            "/"});
            this.comboEqOp.Size = new System.Drawing.Size(42, 20);
            this.comboEqOp.TabIndex = 5;
            this.comboEqOp.SelectedIndexChanged += new System.EventHandler(this.comboEqOp_SelectedIndexChanged);
            // 
            // comboEqLeft
            // 
            this.comboEqLeft.Location = new System.Drawing.Point(5, 31);
            this.comboEqLeft.Name = "comboEqLeft";
            this.comboEqLeft.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboEqLeft.Properties.Items.AddRange(new object[] {"MFI",
            "Concentration",
            "Dilution",
            "Standard value",
            "Average",
            "SD",
            "%CV"});
            this.comboEqLeft.Size = new System.Drawing.Size(63, 20);
            this.comboEqLeft.TabIndex = 4;
            this.comboEqLeft.SelectedIndexChanged += new System.EventHandler(this.comboEqLeft_SelectedIndexChanged);
            // 
            // comboEqRight
            // 
            this.comboEqRight.Location = new System.Drawing.Point(123, 31);
            this.comboEqRight.Name = "comboEqRight";
            this.comboEqRight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboEqRight.Properties.Items.AddRange(new object[] {"MFI",
            "Concentration",
            "Dilution",
            "Standard value",
            "Average",
            "SD",
            "%CV",
            "Numeric value"});
            this.comboEqRight.Size = new System.Drawing.Size(78, 20);
            this.comboEqRight.TabIndex = 10;
            this.comboEqRight.SelectedIndexChanged += new System.EventHandler(this.comboEqRight_SelectedIndexChanged);
            // 
            // txtEqRight
            // 
            this.txtEqRight.Location = new System.Drawing.Point(122, 31);
            this.txtEqRight.Name = "txtEqRight";
            this.txtEqRight.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtEqRight.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtEqRight.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtEqRight.Properties.MaxLength = 6;
            this.txtEqRight.Size = new System.Drawing.Size(63, 20);
            this.txtEqRight.TabIndex = 9;
            this.txtEqRight.Visible = false;
            this.txtEqRight.EditValueChanged += new System.EventHandler(this.txtEqRight_EditValueChanged);
            // 
            // txtEquation
            // 
            this.txtEquation.EditValue = "";
            this.txtEquation.Location = new System.Drawing.Point(5, 5);
            this.txtEquation.Name = "txtEquation";
            this.txtEquation.Properties.Appearance.Options.UseTextOptions = true;
            this.txtEquation.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.txtEquation.Properties.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.txtEquation.Properties.ReadOnly = true;
            this.txtEquation.Size = new System.Drawing.Size(180, 20);
            this.txtEquation.TabIndex = 7;
            // 
            // chkSimpleCalc
            // 
            this.chkSimpleCalc.Location = new System.Drawing.Point(27, 62);
            this.chkSimpleCalc.Name = "chkSimpleCalc";
            this.chkSimpleCalc.Properties.Caption = "Create Lambda Function";
            this.chkSimpleCalc.Size = new System.Drawing.Size(158, 19);
            this.chkSimpleCalc.TabIndex = 11;
            this.chkSimpleCalc.Visible = false;
            this.chkSimpleCalc.CheckedChanged += new System.EventHandler(this.chkSimpleCalc_CheckedChanged);
            // 
            // grpTable
            // 
            this.grpTable.Caption = "Table";
            this.grpTable.ControlContainer = this.navBarGroupControlContainer5;
            this.grpTable.Expanded = true;
            this.grpTable.GroupClientHeight = 62;
            this.grpTable.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            this.grpTable.Name = "grpTable";
            // 
            // groupChart
            // 
            this.groupChart.Caption = "Chart";
            this.groupChart.ControlContainer = this.navBarGroupControlContainer4;
            this.groupChart.Expanded = true;
            this.groupChart.GroupClientHeight = 197;
            this.groupChart.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            this.groupChart.Name = "groupChart";
            // 
            // xtraScrollableControl1
            // 
            this.xtraScrollableControl1.Appearance.BackColor = System.Drawing.SystemColors.ControlDark;
            this.xtraScrollableControl1.Appearance.Options.UseBackColor = true;
            this.xtraScrollableControl1.Controls.Add(this.pictureBox1);
            this.xtraScrollableControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraScrollableControl1.FireScrollEventOnMouseWheel = true;
            this.xtraScrollableControl1.Location = new System.Drawing.Point(0, 0);
            this.xtraScrollableControl1.Name = "xtraScrollableControl1";
            this.xtraScrollableControl1.Size = new System.Drawing.Size(559, 710);
            this.toolTipController1.SetSuperTip(this.xtraScrollableControl1, null);
            this.xtraScrollableControl1.TabIndex = 0;
            this.xtraScrollableControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.xtraScrollableControl1_Paint);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.White;
            this.pictureBox1.Location = new System.Drawing.Point(80, 169);
            this.pictureBox1.MaximumSize = new System.Drawing.Size(850, 1100);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(241, 264);
            this.toolTipController1.SetSuperTip(this.pictureBox1, null);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
            this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
            this.pictureBox1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseClick);
            this.pictureBox1.MouseHover += new System.EventHandler(this.pictureBox1_MouseHover);
            this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowMoveBarOnToolbar = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.AllowShowToolbarsPopup = false;
            this.barManager1.DockingEnabled = false;
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem3,
            this.barButtonItem1,
            this.barButtonItem2,
            this.zoomTrackBar,
            this.labelFont,
            this.labelColor,
            this.grpFont,
            this.grpColor});
            this.barManager1.MaxItemId = 21;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemFontEdit1,
            this.repositoryItemColorEdit1,
            this.repositoryItemZoomTrackBar3,
            this.repositoryItemFontEdit2,
            this.repositoryItemColorEdit2,
            this.repositoryItemFontEdit3,
            this.repositoryItemColorEdit3});
            // 
            // barButtonItem3
            // 
            this.barButtonItem3.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.barButtonItem3.Caption = "Close";
            this.barButtonItem3.Id = 3;
            this.barButtonItem3.Name = "barButtonItem3";
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "Bold";
            this.barButtonItem1.Id = 14;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Id = 15;
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // zoomTrackBar
            // 
            this.zoomTrackBar.Caption = "zoomTrackBar";
            this.zoomTrackBar.Edit = this.repositoryItemZoomTrackBar3;
            this.zoomTrackBar.Id = 16;
            this.zoomTrackBar.Name = "zoomTrackBar";
            // 
            // repositoryItemZoomTrackBar3
            // 
            this.repositoryItemZoomTrackBar3.Name = "repositoryItemZoomTrackBar3";
            this.repositoryItemZoomTrackBar3.ScrollThumbStyle = DevExpress.XtraEditors.Repository.ScrollThumbStyle.ArrowDownRight;
            // 
            // labelFont
            // 
            this.labelFont.Caption = "Font";
            this.labelFont.Edit = this.repositoryItemFontEdit2;
            this.labelFont.Id = 17;
            this.labelFont.Name = "labelFont";
            this.labelFont.EditValueChanged += new System.EventHandler(this.labelFont_EditValueChanged);
            // 
            // repositoryItemFontEdit2
            // 
            this.repositoryItemFontEdit2.AutoHeight = false;
            this.repositoryItemFontEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemFontEdit2.Name = "repositoryItemFontEdit2";
            // 
            // labelColor
            // 
            this.labelColor.Caption = "Color";
            this.labelColor.Edit = this.repositoryItemColorEdit2;
            this.labelColor.Id = 18;
            this.labelColor.Name = "labelColor";
            this.labelColor.EditValueChanged += new System.EventHandler(this.labelColor_EditValueChanged);
            // 
            // repositoryItemColorEdit2
            // 
            this.repositoryItemColorEdit2.AutoHeight = false;
            this.repositoryItemColorEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemColorEdit2.Name = "repositoryItemColorEdit2";
            // 
            // grpFont
            // 
            this.grpFont.Caption = "Font";
            this.grpFont.Edit = this.repositoryItemFontEdit3;
            this.grpFont.Id = 19;
            this.grpFont.Name = "grpFont";
            this.grpFont.EditValueChanged += new System.EventHandler(this.grpFont_EditValueChanged);
            // 
            // repositoryItemFontEdit3
            // 
            this.repositoryItemFontEdit3.AutoHeight = false;
            this.repositoryItemFontEdit3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemFontEdit3.Name = "repositoryItemFontEdit3";
            // 
            // grpColor
            // 
            this.grpColor.Caption = "Color";
            this.grpColor.Edit = this.repositoryItemColorEdit3;
            this.grpColor.Id = 20;
            this.grpColor.Name = "grpColor";
            this.grpColor.EditValueChanged += new System.EventHandler(this.grpColor_EditValueChanged);
            // 
            // repositoryItemColorEdit3
            // 
            this.repositoryItemColorEdit3.AutoHeight = false;
            this.repositoryItemColorEdit3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemColorEdit3.Name = "repositoryItemColorEdit3";
            // 
            // repositoryItemFontEdit1
            // 
            this.repositoryItemFontEdit1.AutoHeight = false;
            this.repositoryItemFontEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemFontEdit1.Name = "repositoryItemFontEdit1";
            // 
            // repositoryItemColorEdit1
            // 
            this.repositoryItemColorEdit1.AutoHeight = false;
            this.repositoryItemColorEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemColorEdit1.Name = "repositoryItemColorEdit1";
            // 
            // popupMenu1
            // 
            this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.labelFont, "", false, true, true, 105),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.labelColor, "", false, true, true, 86)});
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            // 
            // grpPopupMenu
            // 
            this.grpPopupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.grpFont, "", false, true, true, 107),
            new DevExpress.XtraBars.LinkPersistInfo(this.grpColor)});
            this.grpPopupMenu.Manager = this.barManager1;
            this.grpPopupMenu.Name = "grpPopupMenu";
            // 
            // ReportMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 714);
            this.Controls.Add(this.splitContainerControl1);
            this.Name = "ReportMainForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.toolTipController1.SetSuperTip(this, null);
            this.Text = "Report";
            this.ResizeBegin += new System.EventHandler(this.ReportMainForm_ResizeBegin);
            this.SizeChanged += new System.EventHandler(this.ReportMainForm_SizeChanged);
            this.ResizeEnd += new System.EventHandler(this.ReportMainForm_ResizeEnd);
            this.Load += new System.EventHandler(this.ReportMainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.navBarControl1)).EndInit();
            this.navBarControl1.ResumeLayout(false);
            this.navBarGroupControlContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkAnalystName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkReportDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkReportTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkInstrumentSN.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkMasterPlexVer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRunTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFileName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRunDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAnalysisDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAnalysisTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPlateName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOperator.Properties)).EndInit();
            this.navBarGroupControlContainer4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            this.navBarGroupControlContainer5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboEqOp.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboEqLeft.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboEqRight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEqRight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEquation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSimpleCalc.Properties)).EndInit();
            this.xtraScrollableControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemZoomTrackBar3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemFontEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemFontEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemFontEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpPopupMenu)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.XtraNavBar.NavBarControl navBarControl1;
        private DevExpress.XtraNavBar.NavBarGroup groupHeader;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraEditors.XtraScrollableControl xtraScrollableControl1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainer1;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainer4;
        private DevExpress.XtraNavBar.NavBarGroup groupChart;
        private DevExpress.XtraEditors.CheckEdit chkAnalystName;
        private DevExpress.XtraEditors.CheckEdit chkMasterPlexVer;
        private DevExpress.XtraEditors.CheckEdit chkAnalysisDate;
        private DevExpress.XtraEditors.CheckEdit chkReportDate;
        private DevExpress.XtraEditors.CheckEdit chkAnalysisTime;
        private DevExpress.XtraEditors.CheckEdit chkReportTime;
        private DevExpress.XtraEditors.CheckEdit chkInstrumentSN;
        private DevExpress.XtraEditors.CheckEdit chkRunTime;
        private DevExpress.XtraEditors.CheckEdit chkRunDate;
        private DevExpress.XtraEditors.CheckEdit chkOperator;
        private DevExpress.XtraEditors.CheckEdit chkPlateName;
        private DevExpress.XtraEditors.CheckEdit chkFileName;
        private DevExpress.XtraEditors.CheckButton chkHeader;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraEditors.SimpleButton bnRemovefrmReport;
        private DevExpress.XtraEditors.SimpleButton bnAddToReport;
        private DevExpress.Utils.ToolTipController toolTipController1;
        private DevExpress.XtraEditors.Repository.RepositoryItemFontEdit repositoryItemFontEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarEditItem zoomTrackBar;
        private DevExpress.XtraEditors.Repository.RepositoryItemZoomTrackBar repositoryItemZoomTrackBar3;
        private DevExpress.XtraEditors.SimpleButton bnClose;
        private DevExpress.XtraEditors.SimpleButton bnPreview;
        private DevExpress.XtraEditors.SimpleButton bnSaveAsTemplate;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainer5;
        private DevExpress.XtraNavBar.NavBarGroup grpTable;
        private DevExpress.XtraEditors.TextEdit txtEquation;
        private DevExpress.XtraEditors.ComboBoxEdit comboEqOp;
        private DevExpress.XtraEditors.ComboBoxEdit comboEqLeft;
        private DevExpress.XtraEditors.CheckButton chkCreatetable;
        private DevExpress.XtraEditors.SimpleButton bnAddThreshold;
        private DevExpress.XtraEditors.TextEdit textEdit1;
        private DevExpress.XtraEditors.TextEdit txtEqRight;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.ComboBoxEdit comboEqRight;
        private DevExpress.XtraEditors.CheckEdit chkSimpleCalc;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraEditors.CheckButton chkCreateCharts;
        private DevExpress.XtraBars.BarEditItem labelFont;
        private DevExpress.XtraEditors.Repository.RepositoryItemFontEdit repositoryItemFontEdit2;
        private DevExpress.XtraBars.BarEditItem labelColor;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit2;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarEditItem grpFont;
        private DevExpress.XtraEditors.Repository.RepositoryItemFontEdit repositoryItemFontEdit3;
        private DevExpress.XtraBars.BarEditItem grpColor;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit3;
        private DevExpress.XtraBars.PopupMenu grpPopupMenu;
    }
}
