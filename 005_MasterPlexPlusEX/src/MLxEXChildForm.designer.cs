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
        private bool m_ColumnSelectorVisisble;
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
                                                        "Normalized", "NormalAverage", "NormalStdDev", "FoldChangeAvg", "FoldChangeStdDev" 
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
