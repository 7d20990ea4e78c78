/*
 * Loads a plate of well data from a file, or builds an empty one, and shows it in a document
 * window with grid, chart, curve and export views; it can also save the plate back as signed XML.
 * Each constructor runs the designer setup, resolves the data path and calls BuildPlate. Only when
 * BuildPlate returns a plate does it go on to Init, which passes that same plate instance to the
 * group calculator, export manager, chart controller, curve plotter and threshold controller, and
 * subscribes to grid and global events. SavePlate writes the plate under one root element and
 * decides whether to save in place or prompt for a new name. ApplyGrpToGUI replays the stored
 * group definitions onto the well grid by selecting and marking wells, then recalculates the
 * groups and refreshes the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraTab;
using FactoryProduct;
using FenleLinData = FactoryProduct.FenleLinData;
using MasterPlexPlus_AQ.AQData;
using MasterPlexPlus_AQ.Properties;
using MasterPlexPlus_Chart;
using MasterPlexPlus_Report;
using MasterPlexPlus_UIControls;
using Part11;
using Component = FactoryProduct.Component;
using DialogResult = System.Windows.Forms.DialogResult;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace MasterPlexPlus_AQ
{
    public partial class MLxAQChildForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Root of the plate tree that the whole form works on. Init hands this exact instance to
        /// the group calculator, export manager, chart controller, plotter and threshold
        /// controller, so replacing the field after Init leaves those helpers holding the earlier
        /// object.
        /// </summary>
        private FenleLinData.FenleLinPlate m_plate;
        private AQChartController m_ChartController;
        private Component m_eqArray;
        private CSMLxAutoFillDlg m_autofillDlg;
        private bool m_show;
        /// <summary>
        /// Set to false after a successful SavePlate, so it records whether there are edits that
        /// have not been written yet.
        /// </summary>
        private bool m_dirty;
        private bool m_recalc;
        private bool m_log;
        private AQGroupCalc m_grpCalc;
        private AQPreferencesData m_Prefs;
        /// <summary>
        /// Maps the column labels shown to the user to the integer keys filled in by
        /// InitDictionary. Two of the labels map to -1, not to a positive key.
        /// </summary>
        private readonly Dictionary<string, int> m_aqDictionary = new Dictionary<string, int>();

        private readonly Dictionary<Component, FenleLinData.FenleLinBeadInfo> m_selStdNodes =
            new Dictionary<Component, FenleLinData.FenleLinBeadInfo>();

        /// <summary>
        /// Full path of the application's data folder, made from the startup folder plus the
        /// factory's data path. BuildPlate reads it to find the stylesheet for ".MLX" files, so
        /// every constructor sets it before calling BuildPlate.
        /// </summary>
        private string m_datapath = string.Empty;
        private ArrayList intensityMap = new ArrayList();
        private ToolTipItem topToolTip = new ToolTipItem();
        private ToolTipItem botToolTip = new ToolTipItem();
        /// <summary>
        /// Which plate of a multi-plate CSV file to load. It starts at 1, the two-argument
        /// constructor can override it, and SetLoadMode changes it to 0 when the user chooses to
        /// merge all plates into one.
        /// </summary>
        private int m_currentPlateID = 1;
        /// <summary>
        /// Number of plates reported by the CSV loader in SetLoadMode. It stays 1 for other file
        /// types.
        /// </summary>
        private int m_plateCount = 1;
        /// <summary>
        /// Path passed to the file-opening constructors. The empty-plate constructor leaves it
        /// empty.
        /// </summary>
        private string m_filename = String.Empty;
        private CSMLxWellGrid csmLxWellGrid1;
        private bool m_init = true;
        private IPlugin m_assayChexPlugin;
        private AQCurvePlotter m_plotter;
        private DevExpress.XtraGrid.Columns.GridColumn colQCResult;
        private AQThresholdController m_thresholdController;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.Docking.DockManager dockManager1;
        private DevExpress.XtraBars.Docking.DockPanel dockPanel2;
        private DevExpress.XtraBars.Docking.ControlContainer dockPanel2_Container;
        private DevExpress.XtraTab.XtraTabControl mainTabCtl;
        private DevExpress.XtraTab.XtraTabPage plateTabPage;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
        private DevExpress.XtraEditors.ComboBoxEdit gridData2CBx;
        private DevExpress.XtraEditors.CheckEdit gridData2CE;
        private DevExpress.XtraEditors.ComboBoxEdit gridData1CBx;
        private System.Windows.Forms.ImageList imageList1;
        private DevExpress.XtraTab.XtraTabPage curveTabPage;
        private DevExpress.XtraTab.XtraTabPage dataTabPage;
        private DevExpress.XtraTab.XtraTabPage chartTabPage;
        private DevExpress.XtraTab.XtraTabPage reportTabPage;
        private DevExpress.XtraEditors.PanelControl curveSidePanel;
        private DevExpress.XtraNavBar.NavBarControl navBarControl1;
        private DevExpress.XtraNavBar.NavBarGroup optionNavGrp;
        private DevExpress.XtraNavBar.NavBarGroup optimalNavGrp;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainer2;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainer3;
        private DevExpress.XtraEditors.CheckEdit weightChkEdit;
        private DevExpress.XtraEditors.ComboBoxEdit weightComBx;
        private DevExpress.XtraEditors.CheckEdit fixChkEdit;
        private DevExpress.XtraEditors.SimpleButton calBtn;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.XtraGrid.GridControl curveGridCtl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraCharts.ChartControl chartControl1;
        private DevExpress.XtraEditors.CheckEdit yLogChkEdit;
        private DevExpress.XtraEditors.CheckEdit xLogChkEdit;
        private System.Windows.Forms.ImageList imageList2;
        private DevExpress.XtraGrid.GridControl dataGrid;
        private DevExpress.XtraGrid.Columns.GridColumn wellCol;
        private DevExpress.XtraGrid.Columns.GridColumn sampleCol;
        private DevExpress.XtraGrid.Columns.GridColumn outliersCol;
        private DevExpress.XtraGrid.Columns.GridColumn mfiCol;
        private DevExpress.XtraGrid.Columns.GridColumn calCol;
        private DevExpress.XtraGrid.Columns.GridColumn ExpCol;
        private DevExpress.XtraGrid.Columns.GridColumn resCol;
        private DevExpress.XtraGrid.Columns.GridColumn RecCol;
        private DevExpress.XtraGrid.Columns.GridColumn bkgCol;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControl1;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar grpToolBar;
        private DevExpress.XtraBars.BarButtonItem bkgBarBtn;
        private DevExpress.XtraBars.BarButtonItem stdBarBtn;
        private DevExpress.XtraBars.BarButtonItem unkBarBtn;
        private DevExpress.XtraBars.BarButtonItem ctlBarBtn;
        private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
        private DevExpress.XtraBars.BarButtonItem regBarBtn;
        private System.Windows.Forms.ImageList imageList3;
        private DevExpress.XtraBars.BarButtonItem autofillBarBtn;
        private DevExpress.XtraBars.BarButtonItem unmarkBarBtn;
        private DevExpress.XtraBars.BarButtonItem linkBarBtn;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit2;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox3;
        private DevExpress.XtraGrid.Columns.GridColumn stdCol;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl2;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraEditors.SplitterControl splitterControl1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn beadCol;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit3;
        private DevExpress.XtraBars.BarButtonItem iAspirate;
        private DevExpress.XtraBars.PopupMenu pptPopupMenu;
        private DevExpress.XtraBars.BarButtonItem iDispense;
        private DevExpress.XtraBars.BarButtonItem iClear;
        private System.Windows.Forms.ImageList imageList4;
        private DevExpress.XtraEditors.TextEdit txtWellBottom;
        private DevExpress.XtraEditors.TextEdit txtWellTop;
        private DevExpress.XtraBars.BarButtonItem templateBarBtn;
        private DevExpress.XtraBars.BarButtonItem prefsBarBtn;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarButtonItem barButtonItem4;
        private DevExpress.XtraBars.BarButtonItem barButtonItem5;
        private DevExpress.XtraBars.BarButtonItem barButtonItem6;
        private DevExpress.XtraBars.BarButtonItem barButtonItem7;
        private DevExpress.XtraEditors.RadioGroup stdRGrp;
        private DevExpress.XtraPrinting.PrintingSystem printingSystem1;
        private DevExpress.XtraPrinting.PrintableComponentLink printableComponentLink1;
        private DevExpress.XtraBars.BarButtonItem subBkgBarBtn;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem bnCustCol;
        private DevExpress.XtraBars.BarButtonItem bnPrintPreview;
        private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockControl2;
        private DevExpress.XtraEditors.SimpleButton printStdBtn;
        private DevExpress.XtraPrinting.PrintableComponentLink curveGridLink;
        private DevExpress.XtraPrinting.PrintableComponentLink stdChartLink;
        private DevExpress.XtraPrintingLinks.CompositeLink stdCompositeLink;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private DevExpress.XtraGrid.Columns.GridColumn colBeadname;
        private DevExpress.XtraGrid.Columns.GridColumn colWell;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colMfi;
        private DevExpress.XtraGrid.Columns.GridColumn colCount;
        private DevExpress.XtraGrid.Columns.GridColumn colCon;
        private DevExpress.XtraGrid.Columns.GridColumn colOutlier;
        private DevExpress.XtraGrid.Columns.GridColumn colGrpName;
        private DevExpress.XtraGrid.Columns.GridColumn colStd;
        private DevExpress.XtraGrid.Columns.GridColumn colResidual;
        private DevExpress.XtraGrid.Columns.GridColumn colRecovery;
        private DevExpress.XtraGrid.Columns.GridColumn colMfiAvg;
        private DevExpress.XtraGrid.Columns.GridColumn colMfistdev;
        private DevExpress.XtraGrid.Columns.GridColumn colMfiCv;
        private DevExpress.XtraBars.BarButtonItem bestFitBarBtn;
        private DevExpress.Utils.ImageCollection imageCollection1;
        private DevExpress.XtraBars.BarButtonItem iDilution;
        private DevExpress.XtraBars.BarButtonItem bnExportData;
        private DevExpress.XtraBars.BarButtonItem chartPopupCopy;
        private DevExpress.XtraBars.PopupMenu chartPopupMenu;
        private DevExpress.XtraBars.BarButtonItem chartPopupExport;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;
        private DevExpress.XtraBars.PopupMenu exportPopupMenu;
        private DevExpress.XtraBars.BarButtonItem exportToExcelbtn;
        private DevExpress.XtraBars.BarButtonItem exportToHTMLbtn;
        private DevExpress.XtraBars.BarButtonItem exportToPDFbtn;
        private DevExpress.XtraBars.BarButtonItem barButtonItem13;
        private DevExpress.XtraGrid.Columns.GridColumn mfiAvgCol;
        private DevExpress.XtraGrid.Columns.GridColumn mfiStdevCol;
        private DevExpress.XtraGrid.Columns.GridColumn mfiCvCol;
        private DevExpress.XtraGrid.Columns.GridColumn conAvgCol;
        private DevExpress.XtraGrid.Columns.GridColumn conStdevCol;
        private DevExpress.XtraGrid.Columns.GridColumn conCvCol;
        private DevExpress.XtraBars.BarSubItem barSubItem1;
        private DevExpress.XtraBars.BarListItem barListItem1;
        private DevExpress.XtraBars.BarButtonItem exportToCSVbtn;
        private DevExpress.XtraBars.BarButtonItem exportToTextbtn;
        private DevExpress.XtraGrid.Columns.GridColumn colConAvg;
        private DevExpress.XtraGrid.Columns.GridColumn colConStdev;
        private DevExpress.XtraGrid.Columns.GridColumn colConCv;
        private MasterPlexPlus_Report.ExportMgr exportMgr1;
        private DevExpress.XtraGrid.Columns.GridColumn colDilution;
        private DevExpress.XtraGrid.Columns.GridColumn colMFIbkgsub;
        private DevExpress.XtraGrid.Columns.GridColumn mfiBkgCol;
        private DevExpress.XtraEditors.ComboBoxEdit eqComBx;
        private DevExpress.XtraEditors.CheckEdit allBeadChkEdit;
        private DevExpress.XtraEditors.PictureEdit eqPic;
        private DevExpress.XtraEditors.CheckEdit bestFitChkEdit;
        private DevExpress.XtraBars.BarButtonItem QCBarBtn;
        private MasterPlexPlus_Chart.ChartView chartView1;
        private DevExpress.XtraBars.BarButtonItem bnCopyEqParams;
        private DevExpress.XtraBars.BarButtonItem copySampleBtn;
        private DevExpress.XtraBars.BarButtonItem pasteSampleBtn;
        private DevExpress.XtraBars.BarSubItem barSubItem2;
        private DevExpress.XtraBars.BarButtonItem bnSetOutlierAll;
        private DevExpress.XtraBars.BarButtonItem bnSetOutlierCurrent;
        private DevExpress.XtraBars.BarButtonItem bnUnsetOutlierAll;
        private DevExpress.XtraBars.BarButtonItem bnUnsetOutlierCurrent;
        private DevExpress.XtraEditors.CheckEdit UnkChkEdit;
        private DevExpress.XtraBars.BarSubItem barSubItem3;
        private DevExpress.XtraBars.PopupMenu beadListBxPopupMenu;
        private DevExpress.XtraBars.BarEditItem beadNameEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraBars.BarButtonItem bnDataTableTmp;
        private DevExpress.Utils.ToolTipController toolTipController1;
        private DevExpress.XtraBars.BarButtonItem bnPasteGroupName;
        private DevExpress.XtraBars.BarButtonItem bnCopyGroupName;
        private DevExpress.XtraGrid.GridControl beadListGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraBars.BarSubItem barSubItem4;
        private DevExpress.XtraBars.BarSubItem barSubItem5;
        private DevExpress.XtraBars.BarButtonItem qualityBarBtn;
        private DevExpress.Utils.ImageCollection imageCollection2;
        private DevExpress.XtraBars.BarButtonItem bnFilterEdit;
        private DevExpress.XtraBars.BarButtonItem bnSortAscending;
        private DevExpress.XtraBars.BarButtonItem bnSortDescending;
        private DevExpress.XtraBars.BarButtonItem bnSortNone;
        private DevExpress.XtraBars.BarSubItem barSubItem6;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.Utils.ImageCollection imageCollectionSize24;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit4;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.GroupControl groupControl4;
        private DevExpress.XtraEditors.GroupControl groupControl3;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit1;
        private DevExpress.XtraBars.BarButtonItem bnMergeCells;
        private DevExpress.XtraBars.BarButtonItem bnStdChartProperties;
        private DevExpress.XtraEditors.Repository.RepositoryItemRichTextEdit repositoryItemRichTextEdit1;
        private DevExpress.XtraBars.BarStaticItem barStaticItem1;
        private DevExpress.XtraEditors.Repository.RepositoryItemRichTextEdit repositoryItemRichTextEdit2;
        private DevExpress.XtraBars.BarEditItem editOptional;
        private DevExpress.XtraEditors.Repository.RepositoryItemRichTextEdit repositoryItemRichTextEdit3;
        private DevExpress.XtraBars.BarEditItem xAxisEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private DevExpress.XtraBars.BarEditItem yAxisEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit3;
        private DevExpress.XtraBars.BarEditItem optTitleEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit4;
        private DevExpress.XtraBars.BarButtonItem iDelete;
        private DevExpress.XtraGrid.Columns.GridColumn colEC50;
        private DevExpress.XtraEditors.SimpleButton toolboxBtn;
        private DevExpress.XtraNavBar.NavBarGroupControlContainer navBarGroupControlContainer1;
        private DevExpress.XtraNavBar.NavBarGroup navBarGroup1;
        private DevExpress.XtraBars.BarButtonItem bnMergeOn;
        private DevExpress.XtraBars.BarButtonItem bnMergeOff;
        private DevExpress.XtraBars.PopupMenu popupMergeCells;
        private DevExpress.XtraGrid.Columns.GridColumn colQCManager;
        private DevExpress.XtraBars.PopupMenu stdPopupMenu;
        private DevExpress.XtraBars.BarButtonItem createStdBarBtn;
        private DevExpress.XtraBars.BarSubItem barSubItem7;
        private DevExpress.XtraGrid.Columns.GridColumn colRecAvg;
        private DevExpress.XtraGrid.Columns.GridColumn recAvgCol;

        private List<int> m_qcResults = new List<int>();

        /// <summary>
        /// Creates a form over a new empty plate with the given number of rows and columns.
        /// InitializeComponent must run first because Init attaches handlers to designer-created
        /// controls such as csmLxWellGrid1 and exportMgr1.
        /// </summary>
        public MLxAQChildForm(int row, int col)
        {
            InitializeComponent();

            this.m_datapath = Application.StartupPath + (new AQFactory()).GetDataPath();

            FenleLinData.FenleLinPlateType pType = FenleLinData.FenleLinPlateType.EMPTY;
            // The EMPTY path of BuildPlate never shows the error box. The result is still checked,
            // because the cast gives null if the root is not a FenleLinPlate.
            this.m_plate = this.BuildPlate("", pType) as FenleLinData.FenleLinPlate;
            if (this.m_plate == null)
            {
                // Without a plate, Init cannot run: every helper it creates needs m_plate. So the
                // form is closed here and the constructor returns early.
                this.Close();
                return;
            }

            // Type and size are set on the built plate before Init, because Init calls InitGrid
            // with RowsCount and ColsCount.
            this.m_plate.PlateType = pType;
            this.m_plate.RowsCount = row;
            this.m_plate.ColsCount = col;

            this.Init();
        }

        /// <summary>
        /// Opens the data file at path s. The file extension decides which loader BuildPlate uses.
        /// A multi-plate CSV file prompts the user, because m_currentPlateID is still 1 here.
        /// </summary>
        public MLxAQChildForm(string s)
        {
            InitializeComponent();

            this.m_datapath = Application.StartupPath + (new AQFactory()).GetDataPath();
            this.m_filename = s;

            FenleLinData.FenleLinPlateType pType = FenleLinData.FenleLinPlateType.FILE;
            this.m_plate = this.BuildPlate(s, pType) as FenleLinData.FenleLinPlate;
            if (this.m_plate == null)
            {
                this.Close();
                return;
            }

            // Unlike the empty-plate constructor, this one keeps whatever row and column counts
            // the loader put on the plate.
            this.m_plate.PlateType = pType;

            this.Init();
        }

        /// <summary>
        /// Opens path s and asks for the plate with ID plateID. The field is assigned before
        /// BuildPlate so that SetLoadMode passes this ID to the CSV loader. SetLoadMode only shows
        /// the merge prompt when the ID is 1, so any other ID loads that plate directly.
        /// </summary>
        public MLxAQChildForm(string s, int plateID)
        {
            this.m_currentPlateID = plateID;
            InitializeComponent();

            this.m_datapath = Application.StartupPath + (new AQFactory()).GetDataPath();
            this.m_filename = s;

            FenleLinData.FenleLinPlateType pType = FenleLinData.FenleLinPlateType.FILE;
            this.m_plate = this.BuildPlate(s, pType) as FenleLinData.FenleLinPlate;
            if (this.m_plate == null)
            {
                this.Close();
                return;
            }

            this.m_plate.PlateType = pType;

            this.Init();
        }

        /// <summary>
        /// Connects the loaded plate to the form. The order matters: the group calculator and the
        /// dictionary are set up before the grid is initialised, and the event handlers are
        /// attached only after the grid and export manager exist. Init must run only once per form,
        /// since InitDictionary uses Add and would throw on labels it has already added.
        /// </summary>
        private void Init()
        {
            this.m_grpCalc = new AQGroupCalc(this.m_plate);

            AQFactory factory = new AQFactory();
            // Walks the plate tree by child keys 2 and then 28 to reach a leaf, and stores the
            // factory's program name in it. The cast assumes that node is a Leaf.
            Leaf pn = (Leaf) this.m_plate.GetChildByKey(2).GetChildByKey(28);
            pn.Value = factory.GetProName();

            this.InitDictionary();
            this.InitGrid(this.m_plate.RowsCount, this.m_plate.ColsCount);
            this.LoadEquations();

            this.csmLxWellGrid1.WellGrid.KeyDown += this.WellGrid_KeyDown;
            this.csmLxWellGrid1.OnGroupsCreated += this.csmLxWellGrid1_OnGroupsCreated;
            this.csmLxWellGrid1.OnDgViewMouseUp += this.csmLxWellGrid1_OnMouseUp;

            // These are events on the CMGlobals type itself, not on an instance. Changes raised
            // anywhere in the application reach this form's export file list and preferences
            // handler through them.
            CMGlobals.OnUpdateExpMgr += this.exportMgr1.PopulateFileList;
            CMGlobals.OnUpdatePrefs += this.prefDlg_OnApply;

            this.exportMgr1.OnBase64Image += this.OnBase64Image;
            // The export manager gets the factory's data path as returned, without the
            // startup-folder prefix that m_datapath carries.
            this.exportMgr1.SetPlate(this.m_plate, factory.GetDataPath());
            this.exportMgr1.HasBase64 = true;

            this.m_ChartController = new AQChartController(this.chartView1, this.m_plate);
            // The two strings are the axis titles for the curve chart: concentration on X and
            // median fluorescent intensity on Y.
            this.m_plotter = new AQCurvePlotter(this.m_plate, this.chartControl1, "Concentrations", "Median Fluorescent Intensity");
            this.m_thresholdController = new AQThresholdController(this.m_plate);
            this.InitPlugins();
        }

        /// <summary>
        /// Fills m_aqDictionary with the column labels and their keys. Dictionary.Add throws on a
        /// repeated label, so this must run once per form, which Init ensures.
        /// </summary>
        private void InitDictionary()
        {
            m_aqDictionary.Add("MFI", 14);
            m_aqDictionary.Add("Count", 16);
            m_aqDictionary.Add("Concentration", 1048580);
            m_aqDictionary.Add("Standards", 1048579);
            m_aqDictionary.Add("Standard Links", 91); //StdLinks
            m_aqDictionary.Add("Outlier", 343);
            m_aqDictionary.Add("Sample Name", 20);
            m_aqDictionary.Add("Group Name", 88);
            m_aqDictionary.Add("Dilution", 26);
            m_aqDictionary.Add("MFI Average", 305);
            m_aqDictionary.Add("MFI Stdev", 158);
            // The two %CV labels map to -1. They are the only entries here without a positive key.
            m_aqDictionary.Add("MFI %CV", -1);
            m_aqDictionary.Add("Conc. Average", 1048582);
            m_aqDictionary.Add("Conc. Stdev", 1048583);
            m_aqDictionary.Add("Conc. %CV", -1);
        }

        /// <summary>
        /// Builds the plate tree with an AQPlateBuilder and returns the builder's root, or null
        /// after showing an error. EMPTY builds directly and never reports failure. For all other
        /// types, the loader is chosen by the file's extension, upper-cased, so ".csv" and ".CSV"
        /// take the same branch. An extension that matches no branch leaves bSuccess false, which
        /// gives the generic error message.
        /// </summary>
        private Component BuildPlate(string filename, FenleLinData.FenleLinPlateType ptype)
        {
            bool bSuccess = false;
            var builder = new AQPlateBuilder();

            if (ptype == FenleLinData.FenleLinPlateType.EMPTY)
            {
                bSuccess = builder.BuildEmptyPlate();
            }
            else
            {
                string errmessage = string.Empty;
                try
                {
                    AQFactory factory = new AQFactory();
                    // This is the application's own file extension. It is compared after the CSV,
                    // XLS/XLSX and LXD checks but before ".MLX", so if it matched one of those,
                    // the earlier branch would win.
                    string s = factory.GetFileExtension();

                    CMDLoader loader = null;
                    FileInfo fi = new FileInfo(filename);
                    string sExt = fi.Extension.ToUpper();
                    if (sExt.Equals(".CSV"))
                    {
                        loader = new FenleLinData.FenleLinCsvLoader(filename, builder);
                        // Only the CSV branch calls SetLoadMode. It has to run before BuildObject
                        // so that the loader already knows which plate ID to read, or 0 to merge
                        // all plates.
                        this.SetLoadMode(loader);
                        bSuccess = loader.BuildObject();
                    }
                    else if (sExt.Equals(".XLS") || sExt.Equals(".XLSX"))
                    {
                        loader = new FenleLinData.FenleLinXlsLoader(filename, builder);
                        bSuccess = loader.BuildObject();
                    }
                    else if (sExt.Equals(".LXD"))
                    {
                        loader = new FenleLinData.FenleLinLxdLoader(filename, builder);
                        bSuccess = loader.BuildObject();
                        // The field is set from the builder here, so it already holds the new
                        // plate when applyKitTemplate is called. The constructor later overwrites
                        // it with the same root returned by this method.
                        this.m_plate = builder.GetRoot() as FenleLinData.FenleLinPlate;

                        applyKitTemplate(filename);
                    }
                    else if (sExt.Equals(s.ToUpper()))
                    {
                        XmlDocument content = new XmlDocument();
                        // OpenXMLFile fills content and reports whether the file opened. The
                        // loader only parses the document when this returns true; otherwise
                        // bSuccess stays false and the error box is shown.
                        bSuccess = DigitalSignature.OpenXMLFile(filename, content);
                        if (bSuccess)
                        {
                            loader = new AQMlxLoader(content, builder, 5);
                            bSuccess = loader.BuildObject();
                            m_plate = builder.GetRoot() as FenleLinData.FenleLinPlate;
                            // Only this branch stores the file path as PlateName. SavePlate uses
                            // PlateName as the default save target and checks its extension.
                            m_plate.PlateName = filename;
                        }
                    }
                    else if (sExt.Equals(".MLX"))
                    {
                        // for backward compatibility
                        string stylesheet = m_datapath + @"styles\mlxTOmlxq.xsl";
                        // Older ".MLX" files are first converted by an XSLT stylesheet from the
                        // data folder, and the converted document is then read by the same
                        // AQMlxLoader. If the stylesheet is missing, the error text below becomes
                        // part of the message the user sees.
                        if (File.Exists(stylesheet))
                        {
                            // std xml
                            XmlDocument xmlDocument = new XmlDocument();
                            xmlDocument.XmlResolver = null;
                            //Create the XslCompiledTransform and load the stylesheet.
                            var objXsl = new XslCompiledTransform();
                            objXsl.Load(stylesheet);

                            //Perform the transform. 
                            using (MemoryStream ms = new MemoryStream())
                            {
                                // The transform writes into the memory stream and leaves the
                                // position at the end. The Seek back to the start is needed, or
                                // Load would find nothing to read.
                                objXsl.Transform(filename, null, ms);
                                ms.Seek(0, SeekOrigin.Begin);
                                xmlDocument.Load(ms);
                            }

                            loader = new AQMlxLoader(xmlDocument, builder, 5);
                            bSuccess = loader.BuildObject();
                        }
                        else
                        {
                            errmessage = "Stylesheet does not exist to transform mlx file. ";
                            bSuccess = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from a loader, the transform or file access is turned into a
                    // failed load, with its message appended after the generic heading below.
                    errmessage = ex.Message;
                    bSuccess = false;
                }
                if (!bSuccess)
                {
                    errmessage = "One or more errors have occurred when attempting to open the data file." +
                                 Environment.NewLine + errmessage;
                    XtraMessageBox.Show(errmessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
            }

            // For EMPTY this returns the root whatever BuildEmptyPlate reported. For files it is
            // reached only when bSuccess is true.
            return builder.GetRoot();
        }

        /// <summary>
        /// Saves the plate as signed XML and returns true only when the file was written. It
        /// returns false if the user cancels the dialog, if LogCommand.Log refuses the save, or if
        /// writing fails; only the last case shows a message. A name dialog appears when asNew is
        /// set, when PlateName is not an existing file, or when that file's extension differs from
        /// the application's own. For example, a plate opened from "run.csv" always asks for a name
        /// on its first save.
        /// </summary>
        public bool SavePlate(bool asNew)
        {
            string e = "";
            AQFactory factory = new AQFactory();

            string ext = factory.GetFileExtension();

            bool bSaveAs = asNew;
            if (File.Exists(this.m_plate.PlateName))
            {
                FileInfo fi = new FileInfo(this.m_plate.PlateName);
                string sExt = fi.Extension.ToUpper();

                if (!sExt.Equals(ext.ToUpper()))
                {
                    bSaveAs = true;
                }
            }
            else
            {
                bSaveAs = true;
            }

            string filename = this.m_plate.PlateName;

            bool bSuccess = true;
            if (bSaveAs)
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = "QT files (*" + ext + ")|*" + ext;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    filename = dlg.FileName;
                }
                else
                {
                    bSuccess = false;
                }
            }

            if (bSuccess)
            {
                // The record passed to LogCommand.Log includes the window title as "Tab=<title>".
                // If logging fails, the method returns before anything is written.
                string param = "Tab=" + this.Text;
                if (!LogCommand.Log(FenleLinCmd.FenleLinSave,
                                    factory.GetProName(),
                                    filename,
                                    param))
                {
                    return false;
                }

                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.AppendChild(doc.CreateXmlDeclaration("1.0", null, null));
                    doc.AppendChild(doc.CreateComment("MasterPlex Plate Data"));
                    // The file holds an XML declaration, a comment and one root element,
                    // "__MLx_PlateData", under which the plate writes its own nodes.
                    XmlNode root = doc.CreateElement("__MLx_PlateData");
                    doc.AppendChild(root);
                    this.m_plate.Save(doc, root);
                    // The return value of SaveXMLFile decides success, so a failed signed write
                    // leaves PlateName, the title and m_dirty unchanged.
                    bSuccess = DigitalSignature.SaveXMLFile(filename, doc);
                }
                catch (Exception ex)
                {
                    e = "Failed to save '" + filename + "'. \r\n";
                    e += ex.Message;
                    XtraMessageBox.Show(e, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    bSuccess = false;
                }
                finally
                {
                    doc = null;
                }
            }

            if (bSuccess)
            {
                m_plate.PlateName = filename;
                string s = this.Text;
                // Keeps the title text up to the first '(' and puts the new file name in brackets
                // after it. For example, "Plate 1 (run.csv)" saved as "C:\data\run2.x" becomes
                // "Plate 1 (run2.x)".
                this.Text = s.Substring(0, s.IndexOf('(')) + "(" + new FileInfo(filename).Name + ")";
                m_dirty = false;
            }

            return bSuccess;
        }

        /// <summary>
        /// Only works with a FenleLinCsvLoader: the cast result is used without a check, and only
        /// the CSV branch of BuildPlate calls this. It reads the plate count from the loader and
        /// then sets the plate ID the loader should build.
        /// </summary>
        private void SetLoadMode(CMDLoader loader)
        {
            FenleLinData.FenleLinCsvLoader l = loader as FenleLinData.FenleLinCsvLoader;

            m_plateCount = l.PlateCount;
            // The user is only asked when the default ID of 1 is in use and the file holds more
            // than one plate. For example, a 3-plate file opened with the one-argument constructor
            // shows the prompt; answering Yes sets ID 0 to merge, and answering No keeps ID 1.
            if ((m_currentPlateID == 1) && (m_plateCount > 1))
            {
                string s = "There are " + m_plateCount.ToString() +
                           " plates contained in the file. " +
                           "Do you want to merge them into one large plate? " + "\n\nPlease click Yes to merge " +
                           "the plates. Click No to generate multiple plates. ";
                if (XtraMessageBox.Show(s, "Loading Options",
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    m_currentPlateID = 0;
                }
            }
            l.CurrentPlateID = m_currentPlateID;
        }

        /// <summary>
        /// Returns the field itself, so changes the caller makes to the tree show up in this form.
        /// </summary>
        public Component GetPlate()
        {
            return m_plate;
        }

        /// <summary>
        /// Rebuilds the well-grid markings from the groups stored on the plate, then recalculates
        /// and refreshes the grid. For each group type, the well type is read from key 83 and the
        /// groups from key 85. For each group, the selection is cleared, the wells listed under key
        /// 90 are selected, and MarkWellsGUI is called with that well type.
        /// </summary>
        private void ApplyGrpToGUI()
        {
            bool bApplied = false;
            Component a = this.m_plate.GroupTypeArray;
            for (int i = 0; i < a.GetSize(); ++i)
            {
                Component c = a.GetChild(i);
                MLxWellType wellType = (MLxWellType) Convert.ToInt32(((Leaf) c.GetChildByKey(83)).Value);
                Component b = c.GetChildByKey(85);
                // This equals "this type has groups, or an earlier one did", so once it is true it
                // stays true. For example, with sizes 0, 2, 0 it goes false, true, true. It ends
                // false only when every group type is empty, which clears the grid calculations
                // below.
                bApplied = !((b.GetSize() == 0) && !bApplied);

                for (int j = 0; j < b.GetSize(); ++j)
                {
                    // Clearing the selection for each group means MarkWellsGUI only sees the wells
                    // of that one group, not wells left selected by the previous group.
                    this.csmLxWellGrid1.WellGrid.ClearSelection();

                    Component wellIndices = b.GetChild(j).GetChildByKey(90);
                    for (int k= 0; k < wellIndices.GetSize(); ++k)
                    {
                        int ind = Convert.ToInt32(((Leaf) wellIndices.GetChild(k)).Value);
                        // The well's row and column are read from keys 256 and 257 and are
                        // 1-based. For example, a well at row 2, column 5 selects
                        // Rows[1].Cells[4].
                        int myrow = Convert.ToInt32(((Leaf) this.m_plate.GetWell(ind).GetChildByKey(256)).Value);
                        int mycol = Convert.ToInt32(((Leaf) this.m_plate.GetWell(ind).GetChildByKey(257)).Value);
                        this.csmLxWellGrid1.WellGrid.Rows[myrow - 1].Cells[(mycol - 1) ].Selected = true;
                    }
                    this.MarkWellsGUI(wellType);
                }
            }
            if (!bApplied)
            {
                this.ClearGridCalculations();
            }

            // The group calculation runs after the markings are applied. It gets the pressed state
            // of subBkgBarBtn, and UpdateGrid then shows the results.
            this.m_grpCalc.CalculateGroup(subBkgBarBtn.Down);
            this.UpdateGrid();
        }
    }
}
