using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraNavBar;

using MasterPlexPlus_UIControls;
using FactoryProduct;
using FactoryProduct.FenleLinData;

using MasterPlexPlus_EX.EXApp;
using MasterPlexPlus_EX.EXPreferences;
using System.Drawing.Imaging;

namespace MasterPlexPlus_EX
{
    public partial class MLxEXChildForm : XtraForm
    {
        private FactoryProduct.Component m_plate;        
        private EXApp.ExApp mExApp;
        private EXPreferences.EXPreferencesData m_Prefs;
        public Dictionary<string, int> m_exDictionary = new Dictionary<string, int>();

        private string m_datapath = string.Empty;
        private bool m_ColumnSelectorVisible;
        private EXChartController m_ChartController;
        private CSMLxAutoFillDlg m_autofillDlg;
        private ToolTipItem topToolTip = new ToolTipItem();
        private ToolTipItem botToolTip = new ToolTipItem();

        #region components
        private IContainer components;
        private XtraTabControl xtraTabControl1;
        private XtraTabPage PlateTabPage;
        private CSMLxWellGrid csmLxWellGrid1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
        private DevExpress.XtraEditors.ComboBoxEdit gridData2CBx;
        private DevExpress.XtraEditors.CheckEdit gridData2CE;
        private DevExpress.XtraEditors.ComboBoxEdit gridData1CBx;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private System.Windows.Forms.ImageList imageList_BeadList;
        private XtraTabPage xtraTabData;
        private XtraTabPage xtraTabExport;
        private SplitContainerControl splitContainerControl1;
        private DockPanel dockPanel2;
        private ControlContainer dockPanel2_Container;
        private DockPanel dockPanel1;
        private ControlContainer dockPanel1_Container;
        private DockPanel panelContainer1;
        private TextEdit WellDataEdit_1;
        private TextEdit WellDataEdit_2;
        private DevExpress.XtraEditors.ImageListBoxControl beadListBx;
        private DevExpress.XtraBars.PopupMenu popupMenu_BeadList;
        private PopupContainerControl popupContainerControl1;
        private DevExpress.XtraBars.BarCheckItem barCheckItem1;
        private DevExpress.XtraBars.BarManager barManager_BeadList;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;        
        private DevExpress.XtraBars.BarCheckItem barCheckItem2;
        private DevExpress.XtraBars.BarCheckItem barCheckItem3;
        private DevExpress.XtraBars.BarCheckItem barCheckItem4;
        private DevExpress.XtraGrid.GridControl DataTabGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colBeadname;
        private DevExpress.XtraGrid.Columns.GridColumn colWell;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colMfi;
        private DevExpress.XtraGrid.Columns.GridColumn colCount;
        private DevExpress.XtraGrid.Columns.GridColumn colOutlier;
        private DevExpress.XtraGrid.Columns.GridColumn colGrpName;
        private DevExpress.XtraGrid.Columns.GridColumn colMfiAvg;
        private DevExpress.XtraGrid.Columns.GridColumn colMfistdev;
        private DevExpress.XtraGrid.Columns.GridColumn colMfiCv;
        private DevExpress.XtraGrid.Columns.GridColumn colMFIbkgsub;
        private DevExpress.XtraBars.BarDockControl barDockControl3;
        private DevExpress.XtraBars.BarDockControl barDockControl4;
        private DevExpress.XtraBars.BarDockControl barDockControl2;
        private DevExpress.XtraBars.BarDockControl barDockControl1;
        private DevExpress.XtraBars.BarManager barManager_Export;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControl1;
        private DevExpress.XtraBars.BarButtonItem ColumnDataButton;
        private DevExpress.XtraBars.BarLargeButtonItem PrintDataButton;
        private DevExpress.XtraPrinting.PrintingSystem printingSystem1;
        private DevExpress.XtraPrinting.PrintableComponentLink printableComponentLink1;
        private DevExpress.XtraBars.PopupMenu exportPopupMenu;
        private DevExpress.XtraBars.BarButtonItem ExportExcel_Button;
        private DevExpress.XtraBars.BarButtonItem ExportCSV_Button;
        private DevExpress.XtraBars.BarButtonItem ExportPDF_Button;
        private DevExpress.XtraBars.BarButtonItem ExportHTML_Button;
        private DevExpress.XtraBars.BarButtonItem ExportTxt_Button;
        private DevExpress.XtraBars.BarButtonItem ExportDataButton;
        private DevExpress.XtraTab.XtraTabPage chartTabPage;
        private MasterPlexPlus_Report.ExportMgr exportMgr1;
        private DevExpress.XtraGrid.Columns.GridColumn FoldChange;
        private DevExpress.XtraGrid.Columns.GridColumn Normalized;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDock_Plate;
        private DevExpress.XtraBars.BarDockControl barDockControl7;
        private DevExpress.XtraBars.BarDockControl barDockControl8;
        private DevExpress.XtraBars.BarDockControl barDockControl6;
        private DevExpress.XtraBars.BarDockControl barDockControl5;
        private DevExpress.XtraBars.BarManager barManager_Plate;
        private DevExpress.XtraBars.BarLargeButtonItem barLargeButtonItem3;
        private System.Windows.Forms.ImageList imageList_plate;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.Bar bar_Controls;
        private DevExpress.XtraBars.BarButtonItem barButt_B;
        private DevExpress.XtraBars.BarButtonItem barButt_C;
        private DevExpress.XtraBars.BarButtonItem barBut_T;
        private DevExpress.XtraBars.BarButtonItem barBut_Deselect;
        private DevExpress.XtraBars.BarButtonItem barBut_UseBKG;
        private DevExpress.XtraBars.BarEditItem barEditItem1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraBars.BarButtonItem barBut_LinkGrp;
        private DevExpress.XtraGrid.Columns.GridColumn colNormalAverage;
        private DevExpress.XtraGrid.Columns.GridColumn colNormalStdDev;
        private DevExpress.XtraGrid.Columns.GridColumn colFoldChangeAvg;
        private DevExpress.XtraGrid.Columns.GridColumn colFoldChangeStdDev;
        private DevExpress.XtraBars.BarButtonItem AutoLink_Button;
        private DevExpress.XtraBars.BarButtonItem templateBarBtn;
        private DevExpress.XtraBars.BarButtonItem Preferences_BarButton;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private XtraTabPage TabPage_Dashboard;
        private Dashboard.EXDB_View EXDB_View1;
        private DevExpress.XtraBars.BarDockControl barDockControl11;
        private DevExpress.XtraBars.BarDockControl barDockControl12;
        private DevExpress.XtraBars.BarDockControl barDockControl10;
        private DevExpress.XtraBars.BarDockControl barDockControl9;
        private DevExpress.XtraBars.PopupMenu popupMenu_WellGridRClick;
        private DevExpress.XtraBars.BarLargeButtonItem barLargeButtonItem_Aspirate;
        private DevExpress.XtraBars.BarLargeButtonItem barLargeButtonItem_Dispense;
        private DevExpress.XtraBars.BarManager barManager_WellGridRClick;
        private DevExpress.XtraBars.BarLargeButtonItem barLargeButtonItem_Clear;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit3;
        private DevExpress.XtraBars.BarButtonItem barButtonItem8;
        private DevExpress.XtraBars.BarButtonItem barButtonItem9;
        private DevExpress.XtraBars.BarButtonItem barButtonItem4;
        private DevExpress.XtraBars.BarButtonItem barButtonItem5;
        private DevExpress.XtraBars.BarButtonItem barButtonItem6;
        private DevExpress.XtraBars.BarButtonItem barButtonItem7;
        private PanelControl panelControl1;
        private MasterPlexPlus_Chart.ChartView chartView1;
        private DevExpress.XtraBars.BarSubItem barSubItem2;
        private DevExpress.XtraBars.BarSubItem barSubItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem10;
        private DevExpress.XtraBars.BarButtonItem barButtonItem11;
        private DevExpress.XtraBars.BarButtonItem barButtonItem12;
        private DevExpress.XtraBars.BarButtonItem barButtonItem13;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit4;
        private DevExpress.XtraBars.BarSubItem barSubItem3;
        private DevExpress.XtraBars.BarButtonItem barButtonItem14;
        private DevExpress.XtraBars.BarButtonItem barButtonItem15;
        private DevExpress.XtraGrid.Columns.GridColumn GroupLink;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit5;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit6;
        private DevExpress.XtraBars.BarEditItem beadNameEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit7;
        private DevExpress.XtraGrid.Columns.GridColumn colSampleAmount;
        private DevExpress.XtraBars.BarButtonItem barBut_Autofill;
        private DevExpress.XtraBars.BarButtonItem bnDataTableTmp;
        private ToolTipController toolTipController1;
        private DevExpress.XtraBars.BarButtonItem bnCopyGroupName;
        private DevExpress.XtraBars.BarButtonItem bnPasteGroupName;
        private DevExpress.XtraBars.BarButtonItem barButtonItem16;
        private DevExpress.XtraBars.BarSubItem barSubItem4;
        private DevExpress.XtraBars.BarSubItem barSubItem5;
        private DevExpress.XtraBars.BarButtonItem barButtonItem17;
        private DevExpress.XtraBars.BarButtonItem qualityBarBtn;
        private DevExpress.Utils.ImageCollection imageCollection_plate;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraBars.BarButtonItem bnMergeCells;
        private DevExpress.XtraBars.BarButtonItem iDelete;
        private DevExpress.XtraBars.BarButtonItem bnMergeOn;
        private DevExpress.XtraBars.BarButtonItem bnMergeOff;
        private DevExpress.XtraBars.PopupMenu popupMergeCells;
        private DevExpress.XtraGrid.Columns.GridColumn colQCManager;
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Creates the window's controls: the plate tab (plate toolbar, data selectors, analyte
        /// list and the well grid's place), the dashboard, the data table with its toolbar, the
        /// chart tab and the report export tab, with the pop-up menus of the analyte list and of
        /// the well grid. The well grid itself is made by InitGrid once the plate size is known.
        /// Each handler of the form is wired to the control it serves.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MLxEXChildForm));
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.PlateTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.TabPage_Dashboard = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabData = new DevExpress.XtraTab.XtraTabPage();
            this.chartTabPage = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabExport = new DevExpress.XtraTab.XtraTabPage();
            this.barManager_Plate = new DevExpress.XtraBars.BarManager(this.components);
            this.bar_Controls = new DevExpress.XtraBars.Bar();
            this.standaloneBarDock_Plate = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.barButt_B = new DevExpress.XtraBars.BarButtonItem();
            this.barButt_C = new DevExpress.XtraBars.BarButtonItem();
            this.barBut_T = new DevExpress.XtraBars.BarButtonItem();
            this.barBut_Deselect = new DevExpress.XtraBars.BarButtonItem();
            this.barBut_LinkGrp = new DevExpress.XtraBars.BarButtonItem();
            this.AutoLink_Button = new DevExpress.XtraBars.BarButtonItem();
            this.barBut_UseBKG = new DevExpress.XtraBars.BarButtonItem();
            this.templateBarBtn = new DevExpress.XtraBars.BarButtonItem();
            this.barBut_Autofill = new DevExpress.XtraBars.BarButtonItem();
            this.qualityBarBtn = new DevExpress.XtraBars.BarButtonItem();
            this.Preferences_BarButton = new DevExpress.XtraBars.BarButtonItem();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.gridData1CBx = new DevExpress.XtraEditors.ComboBoxEdit();
            this.WellDataEdit_1 = new DevExpress.XtraEditors.TextEdit();
            this.gridData2CE = new DevExpress.XtraEditors.CheckEdit();
            this.gridData2CBx = new DevExpress.XtraEditors.ComboBoxEdit();
            this.WellDataEdit_2 = new DevExpress.XtraEditors.TextEdit();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.beadListBx = new DevExpress.XtraEditors.ImageListBoxControl();
            this.imageList_BeadList = new System.Windows.Forms.ImageList(this.components);
            this.barManager_BeadList = new DevExpress.XtraBars.BarManager(this.components);
            this.popupMenu_BeadList = new DevExpress.XtraBars.PopupMenu(this.components);
            this.beadNameEdit = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemTextEdit7 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.barManager_WellGridRClick = new DevExpress.XtraBars.BarManager(this.components);
            this.popupMenu_WellGridRClick = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barLargeButtonItem_Aspirate = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barLargeButtonItem_Dispense = new DevExpress.XtraBars.BarLargeButtonItem();
            this.barLargeButtonItem_Clear = new DevExpress.XtraBars.BarLargeButtonItem();
            this.iDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem10 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem11 = new DevExpress.XtraBars.BarButtonItem();
            this.bnCopyGroupName = new DevExpress.XtraBars.BarButtonItem();
            this.bnPasteGroupName = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem12 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem13 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem14 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem15 = new DevExpress.XtraBars.BarButtonItem();
            this.EXDB_View1 = new MasterPlexPlus_EX.Dashboard.EXDB_View();
            this.barManager_Export = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.standaloneBarDockControl1 = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.ColumnDataButton = new DevExpress.XtraBars.BarButtonItem();
            this.PrintDataButton = new DevExpress.XtraBars.BarLargeButtonItem();
            this.ExportExcel_Button = new DevExpress.XtraBars.BarButtonItem();
            this.ExportCSV_Button = new DevExpress.XtraBars.BarButtonItem();
            this.ExportPDF_Button = new DevExpress.XtraBars.BarButtonItem();
            this.ExportHTML_Button = new DevExpress.XtraBars.BarButtonItem();
            this.ExportTxt_Button = new DevExpress.XtraBars.BarButtonItem();
            this.bnDataTableTmp = new DevExpress.XtraBars.BarButtonItem();
            this.bnMergeOn = new DevExpress.XtraBars.BarButtonItem();
            this.bnMergeOff = new DevExpress.XtraBars.BarButtonItem();
            this.bnMergeCells = new DevExpress.XtraBars.BarButtonItem();
            this.DataTabGridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colBeadname = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colWell = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colGrpName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.GroupLink = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMfi = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMFIbkgsub = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colOutlier = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSampleAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMfiAvg = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMfistdev = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMfiCv = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Normalized = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colNormalAverage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colNormalStdDev = new DevExpress.XtraGrid.Columns.GridColumn();
            this.FoldChange = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFoldChangeAvg = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFoldChangeStdDev = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colQCManager = new DevExpress.XtraGrid.Columns.GridColumn();
            this.printingSystem1 = new DevExpress.XtraPrinting.PrintingSystem();
            this.printableComponentLink1 = new DevExpress.XtraPrinting.PrintableComponentLink(this.printingSystem1);
            this.chartView1 = new MasterPlexPlus_Chart.ChartView();
            this.exportMgr1 = new MasterPlexPlus_Report.ExportMgr();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.PlateTabPage.SuspendLayout();
            this.TabPage_Dashboard.SuspendLayout();
            this.xtraTabData.SuspendLayout();
            this.chartTabPage.SuspendLayout();
            this.xtraTabExport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager_Plate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.beadListBx)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager_BeadList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu_BeadList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager_WellGridRClick)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu_WellGridRClick)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager_Export)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataTabGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).BeginInit();
            this.SuspendLayout();
            // 
            // xtraTabControl1
            // 
            this.xtraTabControl1.Controls.Add(this.PlateTabPage);
            this.xtraTabControl1.Controls.Add(this.TabPage_Dashboard);
            this.xtraTabControl1.Controls.Add(this.xtraTabData);
            this.xtraTabControl1.Controls.Add(this.chartTabPage);
            this.xtraTabControl1.Controls.Add(this.xtraTabExport);
            this.xtraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.PlateTabPage;
            this.xtraTabControl1.Size = new System.Drawing.Size(1000, 700);
            this.xtraTabControl1.TabIndex = 0;
            this.xtraTabControl1.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.xtraTabControl1_SelectedPageChanged);
            // 
            // PlateTabPage
            // 
            this.PlateTabPage.Controls.Add(this.splitContainerControl1);
            this.PlateTabPage.Controls.Add(this.panelControl2);
            this.PlateTabPage.Controls.Add(this.standaloneBarDock_Plate);
            this.PlateTabPage.Name = "PlateTabPage";
            this.PlateTabPage.Size = new System.Drawing.Size(992, 674);
            this.PlateTabPage.Text = "Plate";
            // 
            // barManager_Plate
            // 
            this.barManager_Plate.AllowCustomization = false;
            this.barManager_Plate.AllowQuickCustomization = false;
            this.barManager_Plate.AllowShowToolbarsPopup = false;
            this.barManager_Plate.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar_Controls});
            this.barManager_Plate.DockControls.Add(this.standaloneBarDock_Plate);
            this.barManager_Plate.Form = this;
            this.barManager_Plate.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButt_B,
            this.barButt_C,
            this.barBut_T,
            this.barBut_Deselect,
            this.barBut_LinkGrp,
            this.AutoLink_Button,
            this.barBut_UseBKG,
            this.templateBarBtn,
            this.barBut_Autofill,
            this.qualityBarBtn,
            this.Preferences_BarButton});
            this.barManager_Plate.MaxItemId = 11;
            // 
            // bar_Controls
            // 
            this.bar_Controls.BarName = "Plate";
            this.bar_Controls.DockCol = 0;
            this.bar_Controls.DockRow = 0;
            this.bar_Controls.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.bar_Controls.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButt_B),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButt_C),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBut_T),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBut_Deselect),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBut_LinkGrp),
            new DevExpress.XtraBars.LinkPersistInfo(this.AutoLink_Button),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBut_UseBKG),
            new DevExpress.XtraBars.LinkPersistInfo(this.templateBarBtn),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBut_Autofill),
            new DevExpress.XtraBars.LinkPersistInfo(this.qualityBarBtn),
            new DevExpress.XtraBars.LinkPersistInfo(this.Preferences_BarButton)});
            this.bar_Controls.OptionsBar.AllowQuickCustomization = false;
            this.bar_Controls.OptionsBar.DisableClose = true;
            this.bar_Controls.StandaloneBarDockControl = this.standaloneBarDock_Plate;
            this.bar_Controls.Text = "Plate";
            // 
            // standaloneBarDock_Plate
            // 
            this.standaloneBarDock_Plate.AutoSize = true;
            this.standaloneBarDock_Plate.Dock = System.Windows.Forms.DockStyle.Top;
            this.standaloneBarDock_Plate.Location = new System.Drawing.Point(0, 0);
            this.standaloneBarDock_Plate.Name = "standaloneBarDock_Plate";
            this.standaloneBarDock_Plate.Size = new System.Drawing.Size(992, 26);
            this.standaloneBarDock_Plate.Text = "standaloneBarDock_Plate";
            // 
            // barButt_B
            // 
            this.barButt_B.Caption = "Background";
            this.barButt_B.Id = 0;
            this.barButt_B.Name = "barButt_B";
            this.barButt_B.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButt_B_ItemClick);
            // 
            // barButt_C
            // 
            this.barButt_C.Caption = "Control";
            this.barButt_C.Id = 1;
            this.barButt_C.Name = "barButt_C";
            this.barButt_C.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButt_C_ItemClick);
            // 
            // barBut_T
            // 
            this.barBut_T.Caption = "Treatment";
            this.barBut_T.Id = 2;
            this.barBut_T.Name = "barBut_T";
            this.barBut_T.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBut_T_ItemClick);
            // 
            // barBut_Deselect
            // 
            this.barBut_Deselect.Caption = "Unmark";
            this.barBut_Deselect.Id = 3;
            this.barBut_Deselect.Name = "barBut_Deselect";
            this.barBut_Deselect.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBut_Deselect_ItemClick);
            // 
            // barBut_LinkGrp
            // 
            this.barBut_LinkGrp.Caption = "Link";
            this.barBut_LinkGrp.Id = 4;
            this.barBut_LinkGrp.Name = "barBut_LinkGrp";
            this.barBut_LinkGrp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBut_LinkGrp_ItemClick);
            // 
            // AutoLink_Button
            // 
            this.AutoLink_Button.Caption = "Auto Link";
            this.AutoLink_Button.Id = 5;
            this.AutoLink_Button.Name = "AutoLink_Button";
            this.AutoLink_Button.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.AutoLink_Button_ItemClick);
            // 
            // barBut_UseBKG
            // 
            this.barBut_UseBKG.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.barBut_UseBKG.Caption = "Use Background";
            this.barBut_UseBKG.Id = 6;
            this.barBut_UseBKG.Name = "barBut_UseBKG";
            this.barBut_UseBKG.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barBut_UseBKG_DownChanged);
            // 
            // templateBarBtn
            // 
            this.templateBarBtn.Caption = "Template";
            this.templateBarBtn.Id = 7;
            this.templateBarBtn.Name = "templateBarBtn";
            this.templateBarBtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.templateBarBtn_ItemClick);
            // 
            // barBut_Autofill
            // 
            this.barBut_Autofill.Caption = "Autofill";
            this.barBut_Autofill.Id = 8;
            this.barBut_Autofill.Name = "barBut_Autofill";
            this.barBut_Autofill.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBut_Autofill_ItemClick);
            // 
            // qualityBarBtn
            // 
            this.qualityBarBtn.Caption = "QC";
            this.qualityBarBtn.Id = 9;
            this.qualityBarBtn.Name = "qualityBarBtn";
            this.qualityBarBtn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.qualityBarBtn_ItemClick);
            // 
            // Preferences_BarButton
            // 
            this.Preferences_BarButton.Caption = "Preferences";
            this.Preferences_BarButton.Id = 10;
            this.Preferences_BarButton.Name = "Preferences_BarButton";
            this.Preferences_BarButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.Preferences_BarButton_ItemClick);
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.gridData1CBx);
            this.panelControl2.Controls.Add(this.WellDataEdit_1);
            this.panelControl2.Controls.Add(this.gridData2CE);
            this.panelControl2.Controls.Add(this.gridData2CBx);
            this.panelControl2.Controls.Add(this.WellDataEdit_2);
            this.panelControl2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl2.Location = new System.Drawing.Point(0, 26);
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Size = new System.Drawing.Size(992, 58);
            this.panelControl2.TabIndex = 1;
            // 
            // gridData1CBx
            // 
            this.gridData1CBx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.gridData1CBx.Location = new System.Drawing.Point(28, 5);
            this.gridData1CBx.Name = "gridData1CBx";
            this.gridData1CBx.Size = new System.Drawing.Size(160, 21);
            this.gridData1CBx.TabIndex = 0;
            this.gridData1CBx.SelectedIndexChanged += new System.EventHandler(this.gridData1CBx_SelectedIndexChanged);
            // 
            // WellDataEdit_1
            // 
            this.WellDataEdit_1.Location = new System.Drawing.Point(196, 5);
            this.WellDataEdit_1.Name = "WellDataEdit_1";
            this.WellDataEdit_1.Properties.ReadOnly = true;
            this.WellDataEdit_1.Size = new System.Drawing.Size(240, 21);
            this.WellDataEdit_1.TabIndex = 1;
            // 
            // gridData2CE
            // 
            this.gridData2CE.Location = new System.Drawing.Point(6, 31);
            this.gridData2CE.Name = "gridData2CE";
            this.gridData2CE.Size = new System.Drawing.Size(20, 21);
            this.gridData2CE.TabIndex = 2;
            this.gridData2CE.CheckedChanged += new System.EventHandler(this.gridData2CE_CheckedChanged);
            // 
            // gridData2CBx
            // 
            this.gridData2CBx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.gridData2CBx.Location = new System.Drawing.Point(28, 31);
            this.gridData2CBx.Name = "gridData2CBx";
            this.gridData2CBx.Size = new System.Drawing.Size(160, 21);
            this.gridData2CBx.TabIndex = 3;
            this.gridData2CBx.SelectedIndexChanged += new System.EventHandler(this.gridData2CBx_SelectedIndexChanged);
            // 
            // WellDataEdit_2
            // 
            this.WellDataEdit_2.Location = new System.Drawing.Point(196, 31);
            this.WellDataEdit_2.Name = "WellDataEdit_2";
            this.WellDataEdit_2.Properties.ReadOnly = true;
            this.WellDataEdit_2.Size = new System.Drawing.Size(240, 21);
            this.WellDataEdit_2.TabIndex = 4;
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 84);
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel1.Controls.Add(this.beadListBx);
            this.splitContainerControl1.Panel1.Text = "Analytes";
            this.splitContainerControl1.Panel2.Text = "Wells";
            this.splitContainerControl1.Size = new System.Drawing.Size(992, 590);
            this.splitContainerControl1.SplitterPosition = 180;
            this.splitContainerControl1.TabIndex = 2;
            // 
            // beadListBx
            // 
            this.beadListBx.Dock = System.Windows.Forms.DockStyle.Fill;
            this.beadListBx.ImageList = this.imageList_BeadList;
            this.beadListBx.Location = new System.Drawing.Point(0, 0);
            this.beadListBx.Name = "beadListBx";
            this.beadListBx.Size = new System.Drawing.Size(180, 590);
            this.beadListBx.TabIndex = 0;
            this.beadListBx.SelectedIndexChanged += new System.EventHandler(this.imageListBoxControl1_SelectedIndexChanged);
            this.beadListBx.MouseUp += new System.Windows.Forms.MouseEventHandler(this.imageListBoxControl1_MouseUp);
            // 
            // imageList_BeadList
            // 
            this.imageList_BeadList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_BeadList.ImageStream")));
            this.imageList_BeadList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_BeadList.Images.SetKeyName(11, "analyte.png");
            this.imageList_BeadList.Images.SetKeyName(12, "housekeeping.png");
            // 
            // barManager_BeadList
            // 
            this.barManager_BeadList.Form = this;
            this.barManager_BeadList.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.beadNameEdit});
            this.barManager_BeadList.MaxItemId = 1;
            this.barManager_BeadList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit7});
            // 
            // popupMenu_BeadList
            // 
            this.popupMenu_BeadList.Manager = this.barManager_BeadList;
            this.popupMenu_BeadList.Name = "popupMenu_BeadList";
            this.popupMenu_BeadList.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenu1_BeforePopup);
            this.popupMenu_BeadList.CloseUp += new System.EventHandler(this.popupMenu1_CloseUp);
            // 
            // beadNameEdit
            // 
            this.beadNameEdit.Caption = "Analyte Name";
            this.beadNameEdit.Edit = this.repositoryItemTextEdit7;
            this.beadNameEdit.Id = 0;
            this.beadNameEdit.Name = "beadNameEdit";
            this.beadNameEdit.EditValueChanged += new System.EventHandler(this.beadNameEdit_EditValueChanged);
            // 
            // repositoryItemTextEdit7
            // 
            this.repositoryItemTextEdit7.AutoHeight = false;
            this.repositoryItemTextEdit7.Name = "repositoryItemTextEdit7";
            // 
            // barManager_WellGridRClick
            // 
            this.barManager_WellGridRClick.Form = this;
            this.barManager_WellGridRClick.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barLargeButtonItem_Aspirate,
            this.barLargeButtonItem_Dispense,
            this.barLargeButtonItem_Clear,
            this.iDelete,
            this.barButtonItem10,
            this.barButtonItem11,
            this.bnCopyGroupName,
            this.bnPasteGroupName,
            this.barButtonItem12,
            this.barButtonItem13,
            this.barButtonItem14,
            this.barButtonItem15});
            this.barManager_WellGridRClick.MaxItemId = 12;
            // 
            // popupMenu_WellGridRClick
            // 
            this.popupMenu_WellGridRClick.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barLargeButtonItem_Aspirate),
            new DevExpress.XtraBars.LinkPersistInfo(this.barLargeButtonItem_Dispense),
            new DevExpress.XtraBars.LinkPersistInfo(this.barLargeButtonItem_Clear),
            new DevExpress.XtraBars.LinkPersistInfo(this.iDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem10),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem11),
            new DevExpress.XtraBars.LinkPersistInfo(this.bnCopyGroupName),
            new DevExpress.XtraBars.LinkPersistInfo(this.bnPasteGroupName),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem12),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem13),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem14),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem15)});
            this.popupMenu_WellGridRClick.Manager = this.barManager_WellGridRClick;
            this.popupMenu_WellGridRClick.Name = "popupMenu_WellGridRClick";
            this.popupMenu_WellGridRClick.ItemLinks[4].BeginGroup = true;
            this.popupMenu_WellGridRClick.ItemLinks[8].BeginGroup = true;
            this.popupMenu_WellGridRClick.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenu_WellGridRClick_BeforePopup);
            // 
            // barLargeButtonItem_Aspirate
            // 
            this.barLargeButtonItem_Aspirate.Caption = "Aspirate";
            this.barLargeButtonItem_Aspirate.Id = 0;
            this.barLargeButtonItem_Aspirate.Name = "barLargeButtonItem_Aspirate";
            this.barLargeButtonItem_Aspirate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barLargeButtonItem_Aspirate_ItemClick);
            // 
            // barLargeButtonItem_Dispense
            // 
            this.barLargeButtonItem_Dispense.Caption = "Dispense";
            this.barLargeButtonItem_Dispense.Id = 1;
            this.barLargeButtonItem_Dispense.Name = "barLargeButtonItem_Dispense";
            this.barLargeButtonItem_Dispense.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barLargeButtonItem_Dispense_ItemClick);
            // 
            // barLargeButtonItem_Clear
            // 
            this.barLargeButtonItem_Clear.Caption = "Clear Pipette";
            this.barLargeButtonItem_Clear.Id = 2;
            this.barLargeButtonItem_Clear.Name = "barLargeButtonItem_Clear";
            this.barLargeButtonItem_Clear.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barLargeButtonItem_Clear_ItemClick);
            // 
            // iDelete
            // 
            this.iDelete.Caption = "Delete Wells";
            this.iDelete.Id = 3;
            this.iDelete.Name = "iDelete";
            this.iDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.iDelete_ItemClick);
            // 
            // barButtonItem10
            // 
            this.barButtonItem10.Caption = "Copy Sample Names";
            this.barButtonItem10.Id = 4;
            this.barButtonItem10.Name = "barButtonItem10";
            this.barButtonItem10.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.copySampleBtn_ItemClick);
            // 
            // barButtonItem11
            // 
            this.barButtonItem11.Caption = "Paste Sample Names";
            this.barButtonItem11.Id = 5;
            this.barButtonItem11.Name = "barButtonItem11";
            this.barButtonItem11.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.pasteSampleBtn_ItemClick);
            // 
            // bnCopyGroupName
            // 
            this.bnCopyGroupName.Caption = "Copy Group Names";
            this.bnCopyGroupName.Id = 6;
            this.bnCopyGroupName.Name = "bnCopyGroupName";
            this.bnCopyGroupName.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bnCopyGroupName_ItemClick);
            // 
            // bnPasteGroupName
            // 
            this.bnPasteGroupName.Caption = "Paste Group Names";
            this.bnPasteGroupName.Id = 7;
            this.bnPasteGroupName.Name = "bnPasteGroupName";
            this.bnPasteGroupName.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bnPasteGroupName_ItemClick);
            // 
            // barButtonItem12
            // 
            this.barButtonItem12.Caption = "Set Outlier (All Analytes)";
            this.barButtonItem12.Id = 8;
            this.barButtonItem12.Name = "barButtonItem12";
            this.barButtonItem12.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bnSetOutlierAll_ItemClick);
            // 
            // barButtonItem13
            // 
            this.barButtonItem13.Caption = "Set Outlier (Current Analyte)";
            this.barButtonItem13.Id = 9;
            this.barButtonItem13.Name = "barButtonItem13";
            this.barButtonItem13.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bnSetOutlierCurrent_ItemClick);
            // 
            // barButtonItem14
            // 
            this.barButtonItem14.Caption = "Unset Outlier (All Analytes)";
            this.barButtonItem14.Id = 10;
            this.barButtonItem14.Name = "barButtonItem14";
            this.barButtonItem14.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bnUnsetOutlierAll_ItemClick);
            // 
            // barButtonItem15
            // 
            this.barButtonItem15.Caption = "Unset Outlier (Current Analyte)";
            this.barButtonItem15.Id = 11;
            this.barButtonItem15.Name = "barButtonItem15";
            this.barButtonItem15.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bnUnsetOutlierCurrent_ItemClick);
            // 
            // TabPage_Dashboard
            // 
            this.TabPage_Dashboard.Controls.Add(this.EXDB_View1);
            this.TabPage_Dashboard.Name = "TabPage_Dashboard";
            this.TabPage_Dashboard.Size = new System.Drawing.Size(992, 674);
            this.TabPage_Dashboard.Text = "Dashboard";
            // 
            // EXDB_View1
            // 
            this.EXDB_View1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EXDB_View1.Location = new System.Drawing.Point(0, 0);
            this.EXDB_View1.Name = "EXDB_View1";
            this.EXDB_View1.Size = new System.Drawing.Size(992, 674);
            this.EXDB_View1.TabIndex = 0;
            // 
            // xtraTabData
            // 
            this.xtraTabData.Controls.Add(this.DataTabGridControl);
            this.xtraTabData.Controls.Add(this.standaloneBarDockControl1);
            this.xtraTabData.Name = "xtraTabData";
            this.xtraTabData.Size = new System.Drawing.Size(992, 674);
            this.xtraTabData.Text = "Data";
            // 
            // barManager_Export
            // 
            this.barManager_Export.AllowCustomization = false;
            this.barManager_Export.AllowQuickCustomization = false;
            this.barManager_Export.AllowShowToolbarsPopup = false;
            this.barManager_Export.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager_Export.DockControls.Add(this.standaloneBarDockControl1);
            this.barManager_Export.Form = this;
            this.barManager_Export.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ColumnDataButton,
            this.PrintDataButton,
            this.ExportExcel_Button,
            this.ExportCSV_Button,
            this.ExportPDF_Button,
            this.ExportHTML_Button,
            this.ExportTxt_Button,
            this.bnDataTableTmp,
            this.bnMergeOn,
            this.bnMergeOff,
            this.bnMergeCells});
            this.barManager_Export.MaxItemId = 11;
            // 
            // bar1
            // 
            this.bar1.BarName = "Data Table";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.ColumnDataButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.PrintDataButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.ExportExcel_Button),
            new DevExpress.XtraBars.LinkPersistInfo(this.ExportCSV_Button),
            new DevExpress.XtraBars.LinkPersistInfo(this.ExportPDF_Button),
            new DevExpress.XtraBars.LinkPersistInfo(this.ExportHTML_Button),
            new DevExpress.XtraBars.LinkPersistInfo(this.ExportTxt_Button),
            new DevExpress.XtraBars.LinkPersistInfo(this.bnDataTableTmp),
            new DevExpress.XtraBars.LinkPersistInfo(this.bnMergeOn),
            new DevExpress.XtraBars.LinkPersistInfo(this.bnMergeOff)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableClose = true;
            this.bar1.StandaloneBarDockControl = this.standaloneBarDockControl1;
            this.bar1.Text = "Data Table";
            // 
            // standaloneBarDockControl1
            // 
            this.standaloneBarDockControl1.AutoSize = true;
            this.standaloneBarDockControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.standaloneBarDockControl1.Location = new System.Drawing.Point(0, 0);
            this.standaloneBarDockControl1.Name = "standaloneBarDockControl1";
            this.standaloneBarDockControl1.Size = new System.Drawing.Size(992, 26);
            this.standaloneBarDockControl1.Text = "standaloneBarDockControl1";
            // 
            // ColumnDataButton
            // 
            this.ColumnDataButton.Caption = "Show Column Selector";
            this.ColumnDataButton.Id = 0;
            this.ColumnDataButton.Name = "ColumnDataButton";
            this.ColumnDataButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ColumnDataButton_ItemClick);
            // 
            // PrintDataButton
            // 
            this.PrintDataButton.Caption = "Print Preview";
            this.PrintDataButton.Id = 1;
            this.PrintDataButton.Name = "PrintDataButton";
            this.PrintDataButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PrintDataButton_ItemClick);
            // 
            // ExportExcel_Button
            // 
            this.ExportExcel_Button.Caption = "Export Excel";
            this.ExportExcel_Button.Id = 2;
            this.ExportExcel_Button.Name = "ExportExcel_Button";
            this.ExportExcel_Button.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ExportExcel_Button_ItemClick);
            // 
            // ExportCSV_Button
            // 
            this.ExportCSV_Button.Caption = "Export CSV";
            this.ExportCSV_Button.Id = 3;
            this.ExportCSV_Button.Name = "ExportCSV_Button";
            this.ExportCSV_Button.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ExportCSV_Button_ItemClick);
            // 
            // ExportPDF_Button
            // 
            this.ExportPDF_Button.Caption = "Export PDF";
            this.ExportPDF_Button.Id = 4;
            this.ExportPDF_Button.Name = "ExportPDF_Button";
            this.ExportPDF_Button.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ExportPDF_Button_ItemClick);
            // 
            // ExportHTML_Button
            // 
            this.ExportHTML_Button.Caption = "Export HTML";
            this.ExportHTML_Button.Id = 5;
            this.ExportHTML_Button.Name = "ExportHTML_Button";
            this.ExportHTML_Button.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ExportHTML_Button_ItemClick);
            // 
            // ExportTxt_Button
            // 
            this.ExportTxt_Button.Caption = "Export Text";
            this.ExportTxt_Button.Id = 6;
            this.ExportTxt_Button.Name = "ExportTxt_Button";
            this.ExportTxt_Button.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ExportTxt_Button_ItemClick);
            // 
            // bnDataTableTmp
            // 
            this.bnDataTableTmp.Caption = "Table Template";
            this.bnDataTableTmp.Id = 7;
            this.bnDataTableTmp.Name = "bnDataTableTmp";
            this.bnDataTableTmp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bnDataTableTmp_ItemClick);
            // 
            // bnMergeOn
            // 
            this.bnMergeOn.Caption = "Merge Cells";
            this.bnMergeOn.Id = 8;
            this.bnMergeOn.Name = "bnMergeOn";
            this.bnMergeOn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bnMergeOn_ItemClick);
            // 
            // bnMergeOff
            // 
            this.bnMergeOff.Caption = "Unmerge Cells";
            this.bnMergeOff.Id = 9;
            this.bnMergeOff.Name = "bnMergeOff";
            this.bnMergeOff.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bnMergeOff_ItemClick);
            // 
            // bnMergeCells
            // 
            this.bnMergeCells.Caption = "Cell Merging";
            this.bnMergeCells.Id = 10;
            this.bnMergeCells.Name = "bnMergeCells";
            this.bnMergeCells.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bnMergeCells_ItemClick);
            // 
            // DataTabGridControl
            // 
            this.DataTabGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DataTabGridControl.Location = new System.Drawing.Point(0, 26);
            this.DataTabGridControl.MainView = this.gridView1;
            this.DataTabGridControl.Name = "DataTabGridControl";
            this.DataTabGridControl.Size = new System.Drawing.Size(992, 648);
            this.DataTabGridControl.TabIndex = 1;
            this.DataTabGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colBeadname,
            this.colWell,
            this.colName,
            this.colGrpName,
            this.GroupLink,
            this.colMfi,
            this.colMFIbkgsub,
            this.colCount,
            this.colOutlier,
            this.colSampleAmount,
            this.colMfiAvg,
            this.colMfistdev,
            this.colMfiCv,
            this.Normalized,
            this.colNormalAverage,
            this.colNormalStdDev,
            this.FoldChange,
            this.colFoldChangeAvg,
            this.colFoldChangeStdDev,
            this.colQCManager});
            this.gridView1.GridControl = this.DataTabGridControl;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.gridView1_CustomColumnSort);
            // 
            // colBeadname
            // 
            this.colBeadname.Caption = "Analyte";
            this.colBeadname.FieldName = "BeadName";
            this.colBeadname.Name = "colBeadname";
            this.colBeadname.Visible = true;
            this.colBeadname.VisibleIndex = 0;
            // 
            // colWell
            // 
            this.colWell.Caption = "Well";
            this.colWell.FieldName = "Addr";
            this.colWell.Name = "colWell";
            this.colWell.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colWell.Visible = true;
            this.colWell.VisibleIndex = 1;
            // 
            // colName
            // 
            this.colName.Caption = "Sample Name";
            this.colName.FieldName = "WellName";
            this.colName.Name = "colName";
            this.colName.Visible = true;
            this.colName.VisibleIndex = 2;
            // 
            // colGrpName
            // 
            this.colGrpName.Caption = "Group Name";
            this.colGrpName.FieldName = "GroupName";
            this.colGrpName.Name = "colGrpName";
            this.colGrpName.Visible = true;
            this.colGrpName.VisibleIndex = 3;
            // 
            // GroupLink
            // 
            this.GroupLink.Caption = "Link Group";
            this.GroupLink.FieldName = "GroupLinkName";
            this.GroupLink.Name = "GroupLink";
            this.GroupLink.Visible = true;
            this.GroupLink.VisibleIndex = 4;
            // 
            // colMfi
            // 
            this.colMfi.Caption = "MFI";
            this.colMfi.DisplayFormat.FormatString = "F2";
            this.colMfi.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colMfi.FieldName = "Mfi";
            this.colMfi.Name = "colMfi";
            this.colMfi.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colMfi.Visible = true;
            this.colMfi.VisibleIndex = 5;
            // 
            // colMFIbkgsub
            // 
            this.colMFIbkgsub.Caption = "MFI - Background";
            this.colMFIbkgsub.DisplayFormat.FormatString = "F2";
            this.colMFIbkgsub.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colMFIbkgsub.FieldName = "MfiBkgSub";
            this.colMFIbkgsub.Name = "colMFIbkgsub";
            this.colMFIbkgsub.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colMFIbkgsub.Visible = true;
            this.colMFIbkgsub.VisibleIndex = 6;
            // 
            // colCount
            // 
            this.colCount.Caption = "Count";
            this.colCount.FieldName = "Count";
            this.colCount.Name = "colCount";
            this.colCount.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colCount.Visible = true;
            this.colCount.VisibleIndex = 7;
            // 
            // colOutlier
            // 
            this.colOutlier.Caption = "Outlier";
            this.colOutlier.FieldName = "Outlier";
            this.colOutlier.Name = "colOutlier";
            this.colOutlier.Visible = true;
            this.colOutlier.VisibleIndex = 8;
            // 
            // colSampleAmount
            // 
            this.colSampleAmount.Caption = "Sample Amount";
            this.colSampleAmount.DisplayFormat.FormatString = "F2";
            this.colSampleAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colSampleAmount.FieldName = "SampleAmount";
            this.colSampleAmount.Name = "colSampleAmount";
            this.colSampleAmount.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colSampleAmount.Visible = true;
            this.colSampleAmount.VisibleIndex = 9;
            // 
            // colMfiAvg
            // 
            this.colMfiAvg.Caption = "MFI Average";
            this.colMfiAvg.DisplayFormat.FormatString = "F2";
            this.colMfiAvg.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colMfiAvg.FieldName = "MfiAvg";
            this.colMfiAvg.Name = "colMfiAvg";
            this.colMfiAvg.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colMfiAvg.Visible = true;
            this.colMfiAvg.VisibleIndex = 10;
            // 
            // colMfistdev
            // 
            this.colMfistdev.Caption = "MFI Stdev";
            this.colMfistdev.DisplayFormat.FormatString = "F2";
            this.colMfistdev.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colMfistdev.FieldName = "MfiStdDev";
            this.colMfistdev.Name = "colMfistdev";
            this.colMfistdev.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colMfistdev.Visible = true;
            this.colMfistdev.VisibleIndex = 11;
            // 
            // colMfiCv
            // 
            this.colMfiCv.Caption = "MFI %CV";
            this.colMfiCv.DisplayFormat.FormatString = "F2";
            this.colMfiCv.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colMfiCv.FieldName = "CV";
            this.colMfiCv.Name = "colMfiCv";
            this.colMfiCv.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colMfiCv.Visible = true;
            this.colMfiCv.VisibleIndex = 12;
            // 
            // Normalized
            // 
            this.Normalized.Caption = "Normalized MFI";
            this.Normalized.DisplayFormat.FormatString = "F2";
            this.Normalized.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.Normalized.FieldName = "Normalized";
            this.Normalized.Name = "Normalized";
            this.Normalized.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.Normalized.Visible = true;
            this.Normalized.VisibleIndex = 13;
            // 
            // colNormalAverage
            // 
            this.colNormalAverage.Caption = "N-MFI Average";
            this.colNormalAverage.DisplayFormat.FormatString = "F2";
            this.colNormalAverage.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colNormalAverage.FieldName = "NormalAverage";
            this.colNormalAverage.Name = "colNormalAverage";
            this.colNormalAverage.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colNormalAverage.Visible = true;
            this.colNormalAverage.VisibleIndex = 14;
            // 
            // colNormalStdDev
            // 
            this.colNormalStdDev.Caption = "N-MFI Stdev";
            this.colNormalStdDev.DisplayFormat.FormatString = "F2";
            this.colNormalStdDev.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colNormalStdDev.FieldName = "NormalStdDev";
            this.colNormalStdDev.Name = "colNormalStdDev";
            this.colNormalStdDev.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colNormalStdDev.Visible = true;
            this.colNormalStdDev.VisibleIndex = 15;
            // 
            // FoldChange
            // 
            this.FoldChange.Caption = "Fold Change";
            this.FoldChange.DisplayFormat.FormatString = "F2";
            this.FoldChange.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.FoldChange.FieldName = "FoldChange";
            this.FoldChange.Name = "FoldChange";
            this.FoldChange.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.FoldChange.Visible = true;
            this.FoldChange.VisibleIndex = 16;
            // 
            // colFoldChangeAvg
            // 
            this.colFoldChangeAvg.Caption = "Fold Change Average";
            this.colFoldChangeAvg.DisplayFormat.FormatString = "F2";
            this.colFoldChangeAvg.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colFoldChangeAvg.FieldName = "FoldChangeAverage";
            this.colFoldChangeAvg.Name = "colFoldChangeAvg";
            this.colFoldChangeAvg.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colFoldChangeAvg.Visible = true;
            this.colFoldChangeAvg.VisibleIndex = 17;
            // 
            // colFoldChangeStdDev
            // 
            this.colFoldChangeStdDev.Caption = "Fold Change Stdev";
            this.colFoldChangeStdDev.DisplayFormat.FormatString = "F2";
            this.colFoldChangeStdDev.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colFoldChangeStdDev.FieldName = "FoldChangeStdDev";
            this.colFoldChangeStdDev.Name = "colFoldChangeStdDev";
            this.colFoldChangeStdDev.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colFoldChangeStdDev.Visible = true;
            this.colFoldChangeStdDev.VisibleIndex = 18;
            // 
            // colQCManager
            // 
            this.colQCManager.Caption = "QC";
            this.colQCManager.FieldName = "QCManager";
            this.colQCManager.Name = "colQCManager";
            this.colQCManager.Visible = true;
            this.colQCManager.VisibleIndex = 19;
            // 
            // printingSystem1
            // 
            this.printingSystem1.Links.AddRange(new object[] {
            this.printableComponentLink1});
            // 
            // printableComponentLink1
            // 
            this.printableComponentLink1.Component = this.DataTabGridControl;
            this.printableComponentLink1.Landscape = true;
            this.printableComponentLink1.PrintingSystem = this.printingSystem1;
            // 
            // chartTabPage
            // 
            this.chartTabPage.Controls.Add(this.chartView1);
            this.chartTabPage.Name = "chartTabPage";
            this.chartTabPage.Size = new System.Drawing.Size(992, 674);
            this.chartTabPage.Text = "Chart";
            // 
            // chartView1
            // 
            this.chartView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartView1.Location = new System.Drawing.Point(0, 0);
            this.chartView1.Name = "chartView1";
            this.chartView1.Size = new System.Drawing.Size(992, 674);
            this.chartView1.TabIndex = 0;
            // 
            // xtraTabExport
            // 
            this.xtraTabExport.Controls.Add(this.exportMgr1);
            this.xtraTabExport.Name = "xtraTabExport";
            this.xtraTabExport.Size = new System.Drawing.Size(992, 674);
            this.xtraTabExport.Text = "Report";
            // 
            // exportMgr1
            // 
            this.exportMgr1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.exportMgr1.Location = new System.Drawing.Point(0, 0);
            this.exportMgr1.Name = "exportMgr1";
            this.exportMgr1.Size = new System.Drawing.Size(992, 674);
            this.exportMgr1.TabIndex = 0;
            // 
            // MLxEXChildForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 700);
            this.Controls.Add(this.xtraTabControl1);
            this.Name = "MLxEXChildForm";
            this.Text = "MasterPlex EX";
            this.Activated += new System.EventHandler(this.MLxEXChildForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MLxEXChildForm_FormClosing);
            this.Load += new System.EventHandler(this.MLxChildForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.PlateTabPage.ResumeLayout(false);
            this.TabPage_Dashboard.ResumeLayout(false);
            this.xtraTabData.ResumeLayout(false);
            this.chartTabPage.ResumeLayout(false);
            this.xtraTabExport.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManager_Plate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.beadListBx)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager_BeadList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu_BeadList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager_WellGridRClick)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu_WellGridRClick)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager_Export)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataTabGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region Public Functions

        public MLxEXChildForm(int row, int col)
        {
            InitializeComponent();
            
            InitializeExApp();

            string error = "";
            if (!mExApp.BuildPlate("", FenleLinPlateType.plate_cart))
            {
                error = "One or more errors have occurred when attempting to open the data file.";

                XtraMessageBox.Show(error,
                              "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                this.Close();
                return;
            }

            ExPlateAppCom appCom = (ExPlateAppCom)mExApp[typeof(ExPlateAppCom)];
            m_plate = appCom.Plate;
            appCom.PlateCML.PlateType = FenleLinPlateType.plate_cart;
            appCom.PlateCML.RowsCount = row;
            appCom.PlateCML.ColsCount = col;

            InitGrid(row, col);

            InitializeFinal();
        }

        public MLxEXChildForm(string s)
        {
            InitializeComponent();

            InitializeExApp();
            
            mExApp.FileName = s;
            string error = string.Empty;
            bool bLoadOk = true;
            try
            {
                bLoadOk = mExApp.BuildPlate(s);
            }
            catch (Exception ex)
            {
                bLoadOk = false;
                error = ex.Message;
            }
            
            if (!bLoadOk)
            {
                error = "One or more errors have occurred when attempting to open the data file." + Environment.NewLine + error;
                XtraMessageBox.Show(error,
                              "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                this.Close();
                return;
            }

            m_plate = ((ExPlateAppCom)mExApp[typeof(ExPlateAppCom)]).Plate;
            InitGrid(mExApp.CMLPlate.RowsCount, mExApp.CMLPlate.ColsCount);

            InitializeFinal();
        }

        public MLxEXChildForm(string s, int plateID)
        {
            InitializeComponent();

            InitializeExApp();

            mExApp.CurrentPlateID = plateID;
            mExApp.FileName = s;
            if (!mExApp.BuildPlate(s))
            {
                string error = "One or more errors have occurred when attempting to open the data file.";

                XtraMessageBox.Show(error,
                              "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                this.Close();
                return;
            }

            m_plate = ((ExPlateAppCom)mExApp[typeof(ExPlateAppCom)]).Plate;
            InitGrid(mExApp.CMLPlate.RowsCount, mExApp.CMLPlate.ColsCount);

            InitializeFinal();
        }
                
        #endregion

        #region Private Functions

        private void InitDictionary()
        {
            m_exDictionary.Add("MFI", 14);
            m_exDictionary.Add("Count", 16);
            m_exDictionary.Add("Sample Amount", 2097162);
            m_exDictionary.Add("Outlier", 343);
            m_exDictionary.Add("Normalized MFI", 2097155);
            m_exDictionary.Add("Fold Change", 2097156);
            m_exDictionary.Add("Sample Name", 20);
            m_exDictionary.Add("Group Name", 88);
            m_exDictionary.Add("Link Group", 91);
            m_exDictionary.Add("MFI Average", 305);
            m_exDictionary.Add("MFI Stdev", 158);
            m_exDictionary.Add("MFI %CV", 2097157);
            m_exDictionary.Add("N-MFI Average", 2097158);
            m_exDictionary.Add("N-MFI Stdev", 2097159);
            m_exDictionary.Add("Fold Change Average", 2097160);
            m_exDictionary.Add("Fold Change Stdev", 2097161);
        }

        public bool SavePlate(bool asNew)
        {
            string message = "";
            EXFactory factory = new EXFactory();
            string pFilenameExt = factory.GetFileExtension();
	        FileInfo curfileinfo;
	        string sExt;
	        if (File.Exists(((FenleLinPlate)m_plate).PlateName))
	        {
                curfileinfo = new FileInfo(((FenleLinPlate)m_plate).PlateName);
                sExt = curfileinfo.Extension.ToUpper();
                sExt.Equals(pFilenameExt.ToUpper());
	        }

	        bool bSaveResult = true;
            string pFilename = ((FenleLinPlate)m_plate).PlateName;

            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "EX v4.0 files (*" + pFilenameExt + ")|*" + pFilenameExt;

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                pFilename = saveFileDialog1.FileName;                    
            }
            else
                bSaveResult = false;

	        if(bSaveResult)
	        {
				string pUserInformation = "Tab=" + this.Text;
				if(!Part11.LogCommand.Log(Part11.FenleLinCmd.Save,factory.GetProName(),pFilename,pUserInformation))
					return false;
                
				XmlDocument pDoc = new XmlDocument();
				try
				{                    
					pDoc.AppendChild(pDoc.CreateXmlDeclaration("1.0", null, null));
					pDoc.AppendChild(pDoc.CreateComment("MasterPlex Plate Data"));
                    XmlNode elm = pDoc.CreateElement("__MLx_PlateData");
                    pDoc.AppendChild(elm);
					((FactoryProduct.Component)((FenleLinPlate)m_plate)).Save(pDoc, elm);					

                    bSaveResult = Part11.DigitalSignature.SaveXMLFile(pFilename, pDoc);
				}
				catch (Exception ex)
				{
                    message = "Failed to save '" + pFilename + "'. \r\n" ;
                    message += ex.Message;

                    XtraMessageBox.Show(message,
                        "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    bSaveResult = false;
				}
				finally
				{
					pDoc = null;
				}
	        }

	        if(bSaveResult)
	        {
		        ((FenleLinPlate)m_plate).PlateName = pFilename;

                string parentname = this.Text;
                if (parentname.Contains("("))
                {
                    this.Text = parentname.Substring(0, parentname.IndexOf('(')) + "(" + new FileInfo(pFilename).Name + ")";
                }
                else
                {
                    this.Text = parentname + " (" + new FileInfo(pFilename).Name + ")";
                }
                
                mExApp.IsDirty = false;
	        }

            return bSaveResult;
        }

        public FactoryProduct.Component GetPlate()
        {
            return m_plate;
        }

        private void InitializeExApp()
        {
            EXFactory factory = new EXFactory();
            m_datapath = Application.StartupPath + factory.GetDataPath();

            mExApp = new MasterPlexPlus_EX.EXApp.ExApp();
            mExApp.DataPath = m_datapath;
            
            EXDB_View1.Controller.ExAppManager = mExApp;
            EXDB_View1.Controller.ChartManager.mController = new MasterPlexPlus_EX.ExChart.ExChartController(mExApp);
        }

        private void InitializeFinal()
        {
            InitDictionary();

            EXFactory factory = new EXFactory();
            exportMgr1.SetPlate(m_plate, factory.GetDataPath());
            exportMgr1.HasBase64 = false;

            m_ChartController = new EXChartController(chartView1, (m_plate as FenleLinPlate));
            exportMgr1.OnBase64Image += new MasterPlexPlus_Report.ExportMgr.Base64Image(OnBase64Image);

            CMGlobals.OnUpdateExpMgr +=new UpdateDelegate(exportMgr1.PopulateFileList);
            CMGlobals.OnUpdatePrefs += new UpdateDelegate(prefDlg_OnApply);

            ExPlateAppCom appCom = (ExPlateAppCom)mExApp[typeof(ExPlateAppCom)];
            appCom.ThresholdController = new EXThresholdController((m_plate as FenleLinPlate));
            
            InitPlugins();

            csmLxWellGrid1.OnGroupsCreated += new GroupsCreated(csmLxWellGrid1_OnGroupsCreated);

            mExApp.UseBackground = barBut_UseBKG.Down;
        }

        private void InitGrid(int row, int col)
        {
            if (null == csmLxWellGrid1)
            {
                csmLxWellGrid1 = new MasterPlexPlus_UIControls.CSMLxWellGrid(row, col);
                ((ScrollableControl)this.csmLxWellGrid1).AutoScroll = true;
                this.csmLxWellGrid1.Cols = col;
                ((Control)this.csmLxWellGrid1).Name = "csmLxWellGrid1";
                this.csmLxWellGrid1.Rows = row;
                ((Control)this.csmLxWellGrid1).TabIndex = 0;
                this.csmLxWellGrid1.OnDgViewMouseUp += new MasterPlexPlus_UIControls.MouseUp(csmLxWellGrid1_OnDgViewMouseUp);
                this.csmLxWellGrid1.WellGrid.KeyDown += new KeyEventHandler(WellGrid_KeyDown);
                ((Control)(this.splitContainerControl1.Panel2)).Controls.Add((Control)this.csmLxWellGrid1);
                ((Control)(this.csmLxWellGrid1)).Dock = DockStyle.Fill;
            }

            ((ScrollableControl)this.csmLxWellGrid1).AutoScroll = false;
            //initialize grid
            for (int i = 0; i < csmLxWellGrid1.Rows; i++)
            {
                for (int j = 0; j < csmLxWellGrid1.Cols; j++)
                {
                    MLxWellData wd = (MLxWellData)csmLxWellGrid1.WellGrid.Rows[i].Cells[j].Value;
                    wd.Object = null;
                }
            }

            //now assign wells
            FactoryProduct.Component wellexcol = m_plate.GetChildByKey(8);
            for (int i = 0; i < wellexcol.GetSize(); i++)
            {
                FactoryProduct.Component curwell = wellexcol.GetChild(i);
                int rowind = (int)((Leaf)(curwell.GetChildByKey(256))).Value;
                int colind = (int)((Leaf)(curwell.GetChildByKey(257))).Value;

                MLxWellData wd = (MLxWellData)csmLxWellGrid1.WellGrid.Rows[rowind-1].Cells[colind-1].Value;
                wd.Object = curwell;
                wd.OnValueChanged += new ValueChanged(wd_OnValueChanged);
            }
        }

        private void MLxChildForm_Load(object sender, EventArgs e)
        {
            barManager_WellGridRClick.SetPopupContextMenu((Control)this.csmLxWellGrid1, popupMenu_WellGridRClick);

            mExApp.RegisterVirtualPlateDelegates(m_plate, csmLxWellGrid1,
                                         new UpdateFunction(this.UpdateInspectorBar),
                                         new InitGridFunction(this.InitGrid));
            
            try
            {
                //Preferences show initial status
                string commonpath = CMGlobals.g_CommonPath + new EXFactory().GetDataPath();
                m_Prefs = new EXPreferencesData(commonpath, m_plate);
                m_Prefs.LoadPreferences();

                mExApp.EXPreference = m_Prefs;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message,
                                  "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            UpdateInspectorBar();
            gridData1CBx.Properties.Items.AddRange(m_exDictionary.Keys);
            gridData1CBx.SelectedItem = gridData1CBx.Properties.Items[0];
            m_exDictionary.Add("Intensity", 0);
            gridData2CBx.Properties.Items.AddRange(m_exDictionary.Keys);

            gridData2CBx.Enabled = gridData2CE.Checked;
            if (gridData2CBx.Properties.Items.Count > 0)
            {
                gridData2CE.Checked = true;
                gridData2CBx.SelectedIndex = 1;
            }

            //On startup assume virtual plate as selected
            if (FenleLinPlateType.plate_cart == ((FenleLinPlate)m_plate).PlateType) // virtual
            {
                this.beadListBx.Appearance.BackColor = Color.Transparent;
                this.beadListBx.BackgroundImage = global::MasterPlexPlus_EX.Properties.Resources.virtual_plate;
            }

            WellDataEdit_1.SuperTip = new SuperToolTip();
            WellDataEdit_1.SuperTip.Items.Add(this.topToolTip);
            WellDataEdit_2.SuperTip = new SuperToolTip();
            WellDataEdit_2.SuperTip.Items.Add(this.botToolTip);

            ApplyGrpToGUI();
            UpdateBeadListImages();

            DataTabGridControl.DataSource = mExApp.getDataTableRecord();
            gridView1.ExpandAllGroups();

            gridView1.OptionsView.AllowCellMerge = false;

            gridView1.OptionsSelection.MultiSelect = true;
            gridView1.CellMerge += new CellMergeEventHandler(gridView1_CellMerge);

            UpdateDataTable();

            CheckMultiPlates();
        }

        void gridView1_CellMerge(object sender, CellMergeEventArgs e)
        {
            GridView view = sender as GridView;
            try
            {
                //check for null value
                if (view.GetRowCellValue(e.RowHandle1, e.Column) == null || view.GetRowCellValue(e.RowHandle2, e.Column) == null)
                {
                   e.Merge = false;
                   e.Handled = true;
                   return; 
                }
                
                string val1 = view.GetRowCellValue(e.RowHandle1, e.Column).ToString();
                string val2 = view.GetRowCellValue(e.RowHandle2, e.Column).ToString();

                if (val1.Equals(string.Empty) || val2.Equals(string.Empty))
                {
                    e.Merge = false;
                    e.Handled = true;
                    return;
                }
                // if it is the GroupName column, we can merge it if the two values are equal
                if (e.Column.FieldName.Equals("GroupName"))
                {
                    e.Merge = (val1 == val2);
                    e.Handled = true;
                    return;
                }

                // for these statistic columns, merge only within the same non-empty group
                string[]  merge_on = new string[] { "ConAvg", "MfiAvg", "ConCv", "ConStdev", "CV", "MfiStdDev", "MfiStdev",
                                                        "Normalized", "NormalAverage", "NormalStdDev", "FoldChangeAverage", "FoldChangeStdDev" 
                                                       };

                foreach( string s in merge_on)
                {
                    if (e.Column.FieldName.Equals(s))
                    {
                        if (view.GetRowCellValue(e.RowHandle1, colGrpName).ToString().Equals(string.Empty) || view.GetRowCellValue(e.RowHandle2, colGrpName).ToString().Equals(string.Empty))
                        {
                            e.Merge = false;
                            e.Handled = true;
                            return;
                        }

                        if (view.GetRowCellValue(e.RowHandle1, colGrpName).ToString().Equals(view.GetRowCellValue(e.RowHandle2, colGrpName).ToString()))
                        {
                            e.Merge = (val1 == val2);
                            e.Handled = true;
                            return;
                        }
                        else
                        {
                            e.Merge = false;
                            e.Handled = true;
                            return;
                        }
                    }
                }
            }
            catch (Exception){};
        }
        
        private void MLxEXChildForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            bool bResult = true;
            if (mExApp.IsDirty)
            {
                FenleLinPlate pPlate = m_plate as FenleLinPlate;

                string message = "Do you want to save the changes you made to ";
                if (File.Exists(pPlate.PlateName))
                {
                    message = message + "'" + new FileInfo(pPlate.PlateName).Name + "'? ";
                }
                else
                {
                    message = message + "'" + this.Text + "'? ";
                }                   
                
                DialogResult yesnocancel = XtraMessageBox.Show(message, "MasterPlex",
                                                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

                if (yesnocancel == DialogResult.Yes)
                {
                    bResult = SavePlate(false);
                }
                else if (yesnocancel == DialogResult.No)
                {
                    bResult = true;
                }
                else if (yesnocancel == DialogResult.Cancel)
                {
                    bResult = false;
                }
            }
            e.Cancel = !bResult;
        }

        private void UpdateGrid()
        {
            if (-1 == this.gridData1CBx.SelectedIndex)
                return;

            string str1 = this.gridData1CBx.Properties.Items[this.gridData1CBx.SelectedIndex].ToString();
            string str2 = null;
            if (this.gridData2CE.Checked && this.gridData2CBx.SelectedIndex >= 0)
            {
                str2 = this.gridData2CBx.Properties.Items[this.gridData2CBx.SelectedIndex].ToString();
            }

            ExPlateAppCom appCom = (ExPlateAppCom)mExApp[typeof(ExPlateAppCom)];
            appCom.UpdateGrid(str1, str2, beadListBx.SelectedIndex,
                              csmLxWellGrid1, m_Prefs, barBut_UseBKG.Down);

            this.csmLxWellGrid1.WellGrid.Invalidate();
            if (csmLxWellGrid1.WellGrid.SelectedCells.Count > 0)
            {
                UpdateTxtBoxes(csmLxWellGrid1.WellGrid.SelectedCells[0].Value as MLxWellData);
            }
        }
        #endregion
    }
}
