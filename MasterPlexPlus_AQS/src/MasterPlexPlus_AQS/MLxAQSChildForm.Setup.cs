/*
 * Sets up a child form that shows one plate of well data. One constructor builds an empty virtual
 * plate of a given row and column size; the other loads a real plate from a file, either a signed
 * XML project or, through an import wizard, any other file. Both close the form when no plate
 * results, and otherwise call Init. Init wires the well grid, export manager, chart, plotter and
 * threshold controller to the shared m_plate. The Load handler then fills the controls, applies
 * stored well groups and recalculates. SavePlate writes the plate back as XML, and FormClosing
 * calls it when m_dirty shows unsaved changes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraCharts;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_AQ;
using MasterPlexPlus_UIControls;
using MasterPlexPlus_AQ.AQData;
using Part11;
using DevExpress.XtraCharts.Native;
using MasterPlexPlus_Chart;


namespace MasterPlexPlus_AQS
{
    public partial class MLxAQSChildForm : DevExpress.XtraEditors.XtraForm
    {

        #region
        /// <summary>
        /// Application startup folder joined with the factory's data path. Both constructors set it
        /// before building the plate, because BuildPlate passes it to the import wizard and Load
        /// passes it to the user guide.
        /// </summary>
        private string m_datapath = string.Empty;
        /// <summary>
        /// Maps the labels offered in the two grid-data combo boxes to child keys of a well or
        /// result. The CV entries map to -1 because no stored key backs them.
        /// </summary>
        Dictionary<string, int> m_aqDictionary = new Dictionary<string, int>();
        Dictionary<Component, FenleLinBeadInfo> m_selStdNodes = new Dictionary<Component, FenleLinBeadInfo>();
        ArrayList intensityMap = new ArrayList();
        /// <summary>
        /// The tooltip items for the top and bottom well text boxes; Load attaches them to their
        /// SuperTips.
        /// </summary>
        private ToolTipItem topToolTip = new ToolTipItem();
        private ToolTipItem botToolTip = new ToolTipItem();
        /// <summary>
        /// Stays true until Load has set up the data tab, and turns false just before the first
        /// ApplyGrpToGUI call.
        /// </summary>
        private bool m_init = true;
        #endregion
        /// <summary>
        /// Builds an empty virtual plate sized row by col.
        /// </summary>
        public MLxAQSChildForm(int row, int col)
        {
            InitializeComponent();
            AQSFactory f = new AQSFactory();
            m_datapath = Application.StartupPath + f.GetDataPath();

            FenleLinPlateType type = FenleLinPlateType.Virtual;
            // BuildVirtualPlate also assigns m_plate itself; the cast result here overwrites it
            // with the same object or null.
            m_plate = BuildVirtualPlate(row, col, type) as FenleLinPlate;
            if (m_plate == null)
            {
                // Closing from the constructor leaves m_plate null, and the Load handler returns
                // early in that case.
                Close();
                return;
            }

            // PlateType is set here rather than by the builders, so both constructors mark the
            // type only after a plate exists.
            m_plate.PlateType = type;
            Init();
        }
        /// <summary>
        /// Builds a real plate from the file at path s. It may show the import wizard or an error
        /// box before the form appears.
        /// </summary>
        public MLxAQSChildForm(string s)
        {
            InitializeComponent();
            AQSFactory f = new AQSFactory();
            m_datapath = Application.StartupPath + f.GetDataPath();

            FenleLinPlateType type = FenleLinPlateType.Real;
            m_plate = BuildPlate(s, type) as FenleLinPlate;
            if (m_plate == null)
            {
                Close();
                return;
            }

            m_plate.PlateType = type;
            Init();
        }
        private void Init()
        {
            // The group calculator is bound to this plate instance, so it must be created after
            // m_plate is final.
            m_grpCalc = new AQSGroupCalc(m_plate);
            AQSFactory aqsFac = new AQSFactory();
            Leaf leaf = (m_plate.GetChildByKey((int)PlateChild.ExperimentInfo).GetChildByKey((int)ExperimentInfo.Product_Name) as Leaf);
            // Stamps the factory's product name into the plate. BuildPlate compares this leaf on
            // reopen and rejects files whose name differs.
            leaf.Value = aqsFac.GetProName();

            // InitDictionary sets m_isBB0, which the MFI labels and the plotter below depend on,
            // so it must run before them.
            InitDictionary();
            InitGrid(m_plate.RowsCount, m_plate.ColsCount);
            LoadEquations();

            csmLxWellGrid1.WellGrid.KeyDown += new KeyEventHandler(WellGrid_KeyDown);

            csmLxWellGrid1.OnGroupsCreated += new GroupsCreated(csmLxWellGrid1_OnGroupsCreated);
            csmLxWellGrid1.OnDgViewMouseUp += new MouseUp(csmLxWellGrid1_OnMouseUp);

            // These are global static events, so preference changes and export-list updates raised
            // elsewhere reach this form's export manager and prefDlg_OnApply.
            CMGlobals.OnUpdateExpMgr += new UpdateDelegate(exportMgr1.PopulateFileList);
            CMGlobals.OnUpdatePrefs += new UpdateDelegate(prefDlg_OnApply);
            exportMgr1.OnBase64Image += new MasterPlexPlus_Report.ExportMgr.Base64Image(OnBase64Image);
            // The export manager gets the factory's relative data path, without the startup folder
            // prefix used for m_datapath.
            exportMgr1.SetPlate(m_plate, aqsFac.GetDataPath());
            exportMgr1.HasBase64 = true;


            // m_SingleAnalytes is assigned only on the wizard import path of BuildPlate; other
            // plates pass whatever value it already holds.
            m_ChartController = new AQSChartController(chartView1, m_plate, m_SingleAnalytes);
            m_plotter = new AQCurvePlotter(m_plate, chartControl1, AQSStrings.Standards, AQSStrings.GetMFI(m_isBB0));
            m_thresholdController = new AQSThresholdController(m_plate);
            InitPlugins();

        }

        /// <summary>
        /// Rebuilds the label-to-key map from the plate's Simultaneous_Analysis flag, which also
        /// picks the MFI label variants.
        /// </summary>
        private void InitDictionary()
        {
            m_isBB0 = Convert.ToBoolean((m_plate.GetChildByKey((int)PlateChild.ExperimentInfo).GetChildByKey((int)ExperimentInfo.Simultaneous_Analysis) as Leaf).Value);
            // Dictionary.Add throws on a repeated key, so clearing first lets this run again, and
            // every label added must be distinct.
            m_aqDictionary.Clear();
            m_aqDictionary.Add(AQSStrings.GetMFIYaxis(m_isBB0), (int)StandardData.MfiRegression);
            m_aqDictionary.Add(AQSStrings.GetMFIAverage(m_isBB0), (int)StandardData.MfiAverage);
            m_aqDictionary.Add(AQSStrings.GetMFIStdev(m_isBB0), (int)StandardData.MfiStdev);
            m_aqDictionary.Add(AQSStrings.GetMFICV(m_isBB0), -1);
            // The raw-values entry exists only when the flag is true; this matches the extra Raw
            // column that Load adds to gridView2.
            if (m_isBB0)
                m_aqDictionary.Add(AQSStrings.Raws, (int)StandardData.Raw);

            m_aqDictionary.Add(AQSStrings.StandardsXaxis, (int)StandardData.Concentration);
            m_aqDictionary.Add(AQSStrings.Concentration, (int)StandardData.ConcentrationString);
            m_aqDictionary.Add(AQSStrings.ConAverage, (int)StandardData.ConAverage);
            m_aqDictionary.Add(AQSStrings.ConStdev, (int)StandardData.ConStdev);
            m_aqDictionary.Add(AQSStrings.ConCV, -1);

            m_aqDictionary.Add(AQSStrings.SampleName, (int)WellData.WellName);

            m_aqDictionary.Add(AQSStrings.GroupName, (int)StandardData.GroupName);
            m_aqDictionary.Add(AQSStrings.Outlier, (int)StandardData.Outlier);
            m_aqDictionary.Add(AQSStrings.Dilution, (int)WellData.Dilution);

            m_aqDictionary.Add(AQSStrings.AnalyteName, (int)BeadInfo.Bead_Name);

            m_aqDictionary.Add(AQSStrings.StandardLinks, (int)StandardData.WellLinks);

        }
        /// <summary>
        /// Chooses one of three paths: the virtual type builds an empty plate; a file whose
        /// lower-cased extension equals the factory's extension, dot included, is opened as a
        /// signed XML project; any other file goes through the import wizard. Every failure on the
        /// real-file paths ends in a single error box and a null return, which the constructor
        /// treats as a reason to close.
        /// </summary>
        private Component BuildPlate(string filename, FenleLinPlateType ptype)
        {
            bool success = false;
            AQSBuilder b = new AQSBuilder();
            if (ptype == FenleLinPlateType.Virtual)
            {
                success = b.BuildEmptyPlate();
            }
            else
            {
                string err = string.Empty;
                CMDLoader c = null;
                FileInfo tf = new FileInfo(filename);
                string ext = tf.Extension.ToLower();
                AQSFactory factory = new AQSFactory();
                string fileExt = factory.GetFileExtension();
                if (ext.Equals(fileExt))
                {
                    //mlx xml
                    XmlDocument doc = new XmlDocument();
                    // OpenXMLFile fills doc and reports success; the loader runs only if it
                    // succeeds.
                    success = DigitalSignature.OpenXMLFile(filename, doc);
                    if (success)
                    {
                        c = new AQMlxLoader(doc, b, 5);
                        success = c.BuildObject();
                        // m_plate is assigned here as well as returned, so the product-name check
                        // below can read it.
                        m_plate = b.GetRoot() as FenleLinPlate;
                        m_plate.PlateName = filename;

                        string pro_name = ((m_plate.GetChildByKey((int)PlateChild.ExperimentInfo).GetChildByKey((int)ExperimentInfo.Product_Name) as Leaf).Value).ToString();
                        // A project saved for another product is refused. Clearing m_plate and
                        // success makes the error box below show the reason with the common
                        // prefix.
                        if (factory.GetProName() != pro_name)
                        {
                            err = "It is not a project file for " + factory.GetProName() + ". ";
                            success = false;
                            m_plate = null;
                        }
                        factory = null;
                    }
                }
                else
                {
                    CSMLxSinglePlexWizard dlg = null;
                    try
                    {
                        // The wizard gets the data folder and the chosen file. Only an OK result
                        // leads to building, and Cancel leaves success false.
                        dlg = new CSMLxSinglePlexWizard(m_datapath, filename);
                        DialogResult dlgResult = dlg.ShowDialog();
                        if (dlgResult == DialogResult.OK)
                        {
                            c = new FenleLinCsvLoader(dlg.MCsvFile, (FenleLinPlateBuilder)b);
                            success = c.BuildObject();
                            if (success)
                            {
                                m_SingleAnalytes = dlg.Analytes;
                                m_plate = b.GetRoot() as FenleLinPlate;
                                // After the import file loads, the plate is rebuilt into
                                // single-plex form from the analytes and wells the user picked in
                                // the wizard.
                                success = b.BuildSinglePlex(m_plate, dlg.Analytes, dlg.Wells);
                            }
                        }
                    }
                    catch (System.Exception eee)
                    {
                        success = false;
                        err = eee.Message;
                    }
                    finally
                    {
                        if (dlg != null)
                        {
                            dlg.Dispose();
                            dlg = null;
                            // Once the wizard has been created, the plate is marked unsaved
                            // whatever the outcome, because imported data has no project file yet.
                            m_dirty = true;
                        }
                    }
                }
                if (!success)
                {
                    err = "One or more errors have occurred when attempting to open the data file. \r\n" + err;
                    DevExpress.XtraEditors.XtraMessageBox.Show(err, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
            }
            // For the virtual path the builder root is returned directly; success is not checked
            // on that path.
            return b.GetRoot();
        }
        /// <summary>
        /// Builds an empty plate and replaces its default size with the requested rows and columns,
        /// which InitGrid then uses to size the grid.
        /// </summary>
        private Component BuildVirtualPlate(int row, int col, FenleLinPlateType ptype)
        {
            bool success = false;
            AQSBuilder b = new AQSBuilder();
            success = b.BuildEmptyPlate();
            if (success)
            {
                m_plate = b.GetRoot() as FenleLinPlate;
                m_plate.RowsCount = row;
                m_plate.ColsCount = col;
            }
            return m_plate;
        }
        /// <summary>
        /// Writes the plate as XML. A file dialog is shown when asNew is set, when PlateName is not
        /// an existing file, or when that file has a different extension, such as a plate imported
        /// from another format. Returns false when the dialog is cancelled, the save log call
        /// fails, or writing fails, so FormClosing can keep the form open.
        /// </summary>
        public bool SavePlate(bool asNew)
        {
            string err = "";
            AQSFactory factory = new AQSFactory();
            string fileExt = factory.GetFileExtension();
            bool isNew = asNew;

            if (File.Exists(m_plate.PlateName))
            {
                FileInfo fi = new FileInfo(m_plate.PlateName);
                string ext = fi.Extension.ToLower();
                if (!ext.Equals(fileExt))
                {
                    isNew = true;
                }
            }
            else
            {
                //new doc
                isNew = true;
            }
            string _fileName = m_plate.PlateName;
            bool ret = true;
            if (isNew)
            {
                SaveFileDialog sfd = new SaveFileDialog();
                // The filter shows only files with the factory's extension.
                sfd.Filter = "ReaderFit files (*" + fileExt + ")|" + "*" + fileExt;
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    _fileName = sfd.FileName;
                }
                else
                {
                    ret = false;
                }
            }
            if (ret)
            {
                String param = "Tab=" + Text;
                // The save command is logged before anything is written; if logging refuses,
                // nothing is written and the method returns false.
                if (!LogCommand.Log(FenleLinCmd.Save, factory.GetProName(), _fileName, param))
                {
                    return false;
                }

                XmlDocument xml_Doc = new XmlDocument();
                try
                {
                    // The file holds an XML declaration, a comment and one root element, and the
                    // plate serializes itself under that root.
                    xml_Doc.AppendChild(xml_Doc.CreateXmlDeclaration("1.0", null, null));
                    XmlComment cmt = xml_Doc.CreateComment("MasterPlex Plate Data");
                    xml_Doc.AppendChild(cmt);

                    XmlNode mlx_root = xml_Doc.CreateElement("__MLx_PlateData");
                    xml_Doc.AppendChild(mlx_root);
                    m_plate.Save(xml_Doc, mlx_root);
                    // SaveXMLFile's result decides success, so a refused write leaves PlateName
                    // and the title unchanged.
                    ret = DigitalSignature.SaveXMLFile(_fileName, xml_Doc);
                }
                catch (System.Exception ee)
                {
                    err = "Failed to save '" + _fileName + "'. \r\n";
                    err += ee.Message;
                    DevExpress.XtraEditors.XtraMessageBox.Show(err, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ret = false;
                }
                finally
                {
                    xml_Doc = null;
                }
            }
            if (ret)
            {
                // On success the title keeps its text up to the first '(' and shows the new file
                // name in parentheses, e.g. "Plate 1 (a.xml)" saved as b.xml becomes "Plate 1
                // (b.xml)".
                m_plate.PlateName = _fileName;
                string titleStr = this.Text;
                this.Text = titleStr.Substring(0, titleStr.IndexOf('(')) + "(" + new System.IO.FileInfo(_fileName).Name + ")";
                m_dirty = false;

            }
            return ret;
        }

        public Component GetPlate()
        {
            return m_plate;
        }
        /// <summary>
        /// Replays the plate's stored well groups onto the grid, then recalculates. For each group
        /// type it reads the well type, and for each group section it selects that section's wells
        /// and calls MarkWellsGUI with the type. If no type has any group, the stored averages are
        /// zeroed first. It always ends with background and group recalculation and a grid update.
        /// </summary>
        private void ApplyGrpToGUI()
        {
            bool hasGroup = false;
            Component gtArr = m_plate.GroupTypeArray;
            for (int type = 0; type < gtArr.GetSize(); type++)
            {
                Component groupType = gtArr.GetChild(type);
                MLxWellType gt = (MLxWellType)Convert.ToInt32((groupType.GetChildByKey(
                    (int)WellGroupType.WELL_GROUP_TYPE_ENUM) as Leaf).Value);
                Component groups = groupType.GetChildByKey((int)WellGroupType.ARRAY_OF_WELL_GROUP_SECTION_INFO);
                // hasGroup becomes true once any type has a group and never turns back to false.
                hasGroup = (groups.GetSize() == 0) ? hasGroup : true;

                for (int s = 0; s < groups.GetSize(); s++)
                {
                    // Clearing the selection before each section means only that section's wells
                    // are selected when MarkWellsGUI runs.
                    csmLxWellGrid1.WellGrid.ClearSelection();
                    Component wells = groups.GetChild(s).GetChildByKey((int)WellGroupSecInfo.ARRAY_OF_WELL_NUMBER);
                    for (int w = 0; w < wells.GetSize(); w++)
                    {
                        int wn = Convert.ToInt32((wells.GetChild(w) as Leaf).Value);
                        int r = Convert.ToInt32(
                            (m_plate.GetWell(wn).GetChildByKey((int)WellData.Row) as Leaf).Value);
                        int c = Convert.ToInt32(
                            (m_plate.GetWell(wn).GetChildByKey((int)WellData.Col) as Leaf).Value);
                        // Plate rows and columns are 1-based and grid indices are 0-based, e.g.
                        // well row 2, column 3 selects Rows[1].Cells[2].
                        csmLxWellGrid1.WellGrid.Rows[r - 1].Cells[c - 1].Selected = true;
                    }
                    MarkWellsGUI(gt);
                }
            }
            if (!hasGroup)
            {
                ClearGridCalculations();
            }

            // The background type comes from the preferences loaded in Load. Background
            // subtraction follows the toggle button that Load turns on.
            m_grpCalc.CalculateBkg(m_Prefs.BkgType);
            m_grpCalc.CalculateGroup(subBkgBarBtn.Down);
            UpdateGrid();
        }

        /// <summary>
        /// Zeroes derived values: each bead's background, and the MFI and concentration averages
        /// and standard deviations in every well's analyte results. Raw readings are left
        /// untouched.
        /// </summary>
        private void ClearGridCalculations()
        {
            Component beadInfo = m_plate.BeadInfoArray;
            for (int b = 0; b < beadInfo.GetSize(); b++)
            {
                FenleLinBeadInfo bi = beadInfo.GetChild(b) as FenleLinBeadInfo;
                bi.BkgValue = 0;
            }
            Component wells = m_plate.WellArray;
            for (int w = 0; w < wells.GetSize(); w++)
            {
                Component well = wells.GetChild(w);
                Component aqResults = well.GetChildByKey((int)PlateSubChild.AnalyteAnalysis);
                for (int r = 0; r < aqResults.GetSize(); r++)
                {
                    Component res = aqResults.GetChild(r);
                    (res.GetChildByKey((int)StandardData.MfiAverage) as Leaf).Value = 0.0;
                    (res.GetChildByKey((int)StandardData.MfiStdev) as Leaf).Value = 0.0;
                    (res.GetChildByKey((int)StandardData.ConAverage) as Leaf).Value = 0.0;
                    (res.GetChildByKey((int)StandardData.ConStdev) as Leaf).Value = 0.0;
                }
            }
        }
        /// <summary>
        /// Creates the well grid only when it does not exist yet; row and col matter only then. It
        /// then detaches every cell and binds each plate well to the cell at its 1-based row and
        /// column, so cells with no matching well keep a null Object.
        /// </summary>
        private void InitGrid(int row, int col)
        {
            if (csmLxWellGrid1 == null)
            {
                csmLxWellGrid1 = new CSMLxWellGrid(row, col);
                csmLxWellGrid1.Location = new System.Drawing.Point(0, 0);
                csmLxWellGrid1.Name = "csmLxWellGrid1";
                splitContainerControl2.Panel2.Controls.Add(csmLxWellGrid1);
                csmLxWellGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
                csmLxWellGrid1.WellGrid.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(WellGrid_EditingControlShowing);
            }

            // The loop uses the grid's own size, so every existing cell is cleared even if the
            // plate reports a different size.
            for (int r = 0; r < csmLxWellGrid1.Rows; r++)
            {
                for (int c = 0; c < csmLxWellGrid1.Cols; c++)
                {
                    MLxWellData wd = (MLxWellData)csmLxWellGrid1.WellGrid.Rows[r].Cells[c].Value;
                    wd.Object = null;
                }
            }
            Component wells = m_plate.GetChildByKey((int)PlateChild.Array_of_Wells);
            for (int x = 0; x < wells.GetSize(); x++)
            {
                Component well = wells.GetChild(x);
                int wr = Convert.ToInt32((well.GetChildByKey((int)WellData.Row) as Leaf).Value);
                int wc = Convert.ToInt32((well.GetChildByKey((int)WellData.Col) as Leaf).Value);
                MLxWellData wd = (MLxWellData)csmLxWellGrid1.WellGrid.Rows[wr - 1].Cells[wc - 1].Value;
                wd.Object = well;
                // Each bound cell reports edits through wd_OnValueChanged, and the handler is
                // added once per InitGrid call.
                wd.OnValueChanged += new ValueChanged(wd_OnValueChanged);
            }
            csmLxWellGrid1.WellGrid.Refresh();
        }
        /// <summary>
        /// Fills the controls once the form loads. Preference load errors are shown but do not stop
        /// the rest of the setup. It then applies stored groups and adds the user guide.
        /// </summary>
        private void MLxChildForm_Load(object sender, EventArgs e)
        {

            // The constructors close the form without a plate; this guard keeps the setup below
            // from reading a null plate.
            if (m_plate == null)
                return;

            try
            {
                string strPrefPath = CMGlobals.g_CommonPath;
                AQSFactory f = new AQSFactory();
                strPrefPath += f.GetDataPath();
                m_Prefs = new AQPreferencesData(strPrefPath, m_plate);
                m_Prefs.LoadPreferences();
            }
            catch (System.Exception ee)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ee.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            UpdateInspectorBar();
            barManager1.SetPopupContextMenu(csmLxWellGrid1, pptPopupMenu);
            // Background subtraction starts switched on before ApplyGrpToGUI reads this button.
            subBkgBarBtn.Down = true;
            // Deleting is enabled only for virtual plates.
            iDelete.Enabled = (m_plate.PlateType == FenleLinPlateType.Virtual) ? true : false ;
            UpdatePlateButtons();
            // Both grid-data combo boxes list the dictionary labels, and the first one starts
            // selected.
            gridData1CBx.Properties.Items.AddRange(m_aqDictionary.Keys);
            gridData1CBx.SelectedItem = gridData1CBx.Properties.Items[0];
            gridData2CBx.Properties.Items.AddRange(m_aqDictionary.Keys);
            gridData2CBx.Enabled = gridData2CE.Checked;
            gridData2CE.Checked = true;
            txtWellTop.SuperTip = new SuperToolTip();
            txtWellTop.SuperTip.Items.Add(topToolTip);
            txtWellBottom.SuperTip = new SuperToolTip();
            txtWellBottom.SuperTip.Items.Add(botToolTip);
            if (m_plate.PlateType == FenleLinPlateType.Virtual)
            {
                beadListBx.Appearance.BackColor = Color.Transparent;
                beadListBx.BackgroundImage = MasterPlexPlus_AQS.Properties.Resources.virtual_plate;
            }
            chartControl1.OptionsPrint.SizeMode = DevExpress.XtraCharts.Printing.PrintSizeMode.Zoom;
            treeList1.OptionsBehavior.Editable = false;
            treeList1.OptionsSelection.MultiSelect = true;
            treeList1.OptionsSelection.InvertSelection = true;
            treeList1.OptionsBehavior.KeepSelectedOnClick = false;
            treeList1.OptionsView.ShowIndicator = false;
            UpdateStdTreeList();

            // The equation whose GUID equals the fixed string is moved to the front and selected;
            // all others are appended in array order.
            for (int x = 0; x < m_eqArray.GetSize(); x++)
            {
                FenleLinEquation eq = (m_eqArray.GetChild(x).GetChildByKey(
                    (int)EquationData.FENLELIN_Equation) as FenleLinEquation);
                if (eq.EquationGUID == "{EEDDEEFE-2001-4156-BF57-ABA15A361AC0}")
                {
                    eqComBx.Properties.Items.Insert(0, eq);
                    eqComBx.SelectedItem = eq;
                }
                else
                    eqComBx.Properties.Items.Add(eq);
            }
            // The equation picture is indexed by combo position, so imageList2 must follow the
            // same order as the combo items.
            if (eqComBx.SelectedIndex >= 0)
                eqPic.Image = imageList2.Images[eqComBx.SelectedIndex];

            allBeadChkEdit.Checked = true;
            xLogChkEdit.Checked = true;
            weightComBx.Enabled = weightChkEdit.Checked;
            weightComBx.SelectedIndex = 1;
            stdRGrp.SelectedIndex = 0;

            gridView1.OptionsBehavior.Editable = true;
            mfiCol.Caption = mfiCol.ToolTip = AQSStrings.GetMFI(m_isBB0);
            mfiBkgCol.Caption = AQSStrings.GetMFI(m_isBB0) + " - Background";
            mfiAvgCol.Caption = AQSStrings.GetMFIAverage(m_isBB0);
            mfiStdevCol.Caption = AQSStrings.GetMFIStdev(m_isBB0);
            mfiCvCol.Caption = AQSStrings.GetMFICV(m_isBB0);

            colMfi.Caption = AQSStrings.GetMFI(m_isBB0);
            colMfiAvg.Caption = AQSStrings.GetMFIAverage(m_isBB0);
            colMfistdev.Caption = AQSStrings.GetMFIStdev(m_isBB0);
            colMfiCv.Caption = AQSStrings.GetMFICV(m_isBB0);
            colMFIbkgsub.Caption = AQSStrings.GetMFI(m_isBB0) + " - Background";
            // The Raw column exists only for the simultaneous-analysis case, matching the extra
            // dictionary entry, and is placed at visible index 8.
            if (m_isBB0)
            {
                DevExpress.XtraGrid.Columns.GridColumn colRaw = new DevExpress.XtraGrid.Columns.GridColumn();
                gridView2.Columns.Add(colRaw);

                colRaw.AppearanceCell.Options.UseTextOptions = true;
                colRaw.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                colRaw.AppearanceHeader.Options.UseTextOptions = true;
                colRaw.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                colRaw.Caption = AQSStrings.Raws;
                colRaw.FieldName = "Raw";
                colRaw.Name = "colRaw";
                colRaw.Visible = true;
                colRaw.VisibleIndex = 8;
                colRaw.Width = 110;
                colRaw.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
                colRaw.OptionsColumn.ReadOnly = true;
            }
            gridView2.OptionsView.AllowCellMerge = false;
            gridView2.OptionsSelection.MultiSelect = true;
            repositoryItemPictureEdit1.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Squeeze;

            gridView2.CellMerge += new DevExpress.XtraGrid.Views.Grid.CellMergeEventHandler(gridView2_CellMerge);
            UpdateDataTab();
            // m_init turns false only after UpdateDataTab has run during setup.
            m_init = false;

            ApplyGrpToGUI();

            CSMLxUserGuide userGuide = new CSMLxUserGuide(m_plate.PlateType, m_datapath, barManager1);
            UserguidegrpContainer.Controls.Add(userGuide);
            userGuide.Dock = DockStyle.Fill;
            userGuide.LinkRunning += new EventHandler(userGuide_LinkRunning);
        }
        /// <summary>
        /// Only the print-preview link changes the tab; other user-guide links leave it as it is.
        /// </summary>
        private void userGuide_LinkRunning(object sender, EventArgs e)
        {
            // Print Preview prints the results from the Data tab.
            if (sender == bnPrintPreview)
                mainTabCtl.SelectedTabPage = dataTabPage;
        }
        /// <summary>
        /// Decides cell merging in gridView2. A null or empty value never merges. GroupName merges
        /// equal text. The statistic columns merge only inside one group with equal text. StdChart
        /// compares the raw values. Other columns are left to the grid's default rule, since
        /// Handled stays false.
        /// </summary>
        private void gridView2_CellMerge(object sender, DevExpress.XtraGrid.Views.Grid.CellMergeEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            if (e.CellValue1 == null || e.CellValue2 == null)
            {
                e.Merge = false;
                e.Handled = true;
                return;
            }

            string cellVal1 = e.CellValue1.ToString();
            string cellVal2 = e.CellValue2.ToString();
            if (string.IsNullOrEmpty(cellVal1) || string.IsNullOrEmpty(cellVal2))
            {
                e.Merge = false;
                e.Handled = true;
                return;
            }
            if (e.Column.FieldName.Equals("GroupName"))
            {
                e.Merge = (cellVal1 == cellVal2);
                e.Handled = true;
                return;
            }
            // Statistics repeat for every row of a group, so equal text merges only within that
            // group, e.g. ConAvg "12.5" merges for two rows of group S1 but not between rows of S1
            // and S2.
            if (e.Column.FieldName.Equals("ConAvg") ||
                e.Column.FieldName.Equals("MfiAvg") ||
                e.Column.FieldName.Equals("ConCv") ||
                e.Column.FieldName.Equals("ConStdev") ||
                e.Column.FieldName.Equals("MfiCv") ||
                e.Column.FieldName.Equals("MfiStdev") ||
                e.Column.FieldName.Equals("Std"))
            {

                string grpName1 = view.GetRowCellValue(e.RowHandle1, colGrpName).ToString();
                string grpName2 = view.GetRowCellValue(e.RowHandle2, colGrpName).ToString();
                if (string.IsNullOrEmpty(grpName1) || string.IsNullOrEmpty(grpName2))
                {
                    e.Merge = false;
                    e.Handled = true;
                    return;
                }
                if (grpName1.Equals(grpName2))
                {
                    e.Merge = (cellVal1 == cellVal2);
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
            if (e.Column.FieldName.Equals("StdChart"))
            {
                // StdChart cells are compared with Equals on the cell objects, not on their text.
                if (view.GetRowCellValue(e.RowHandle1, e.Column).Equals(view.GetRowCellValue(e.RowHandle2, e.Column)))
                {
                    e.Merge = true;
                }
                else
                {
                    e.Merge = false;
                }
                e.Handled = true;
            }
        }
        /// <summary>
        /// Asks about unsaved changes before closing. Yes closes only if SavePlate succeeds, so a
        /// cancelled dialog or a failed write keeps the form open; No closes; Cancel keeps it open.
        /// </summary>
        private void MLxAQChildForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            bool proceed = true;
            if (m_dirty)
            {
                string promptStr = "Do you want to save the changes you made to ";
                // The prompt names the file when the plate has one on disk, and otherwise uses the
                // window title.
                if (System.IO.File.Exists(m_plate.PlateName))
                {
                    promptStr += "'" + new System.IO.FileInfo(m_plate.PlateName).Name + "'? ";
                }
                else
                {
                    promptStr += "'" + this.Text + "'? ";
                }
                DialogResult r = DevExpress.XtraEditors.XtraMessageBox.Show(promptStr, "MasterPlex", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (r == DialogResult.Yes)
                {
                    proceed = SavePlate(false);
                }
                else if (r == DialogResult.No)
                {
                    proceed = true;
                }
                else if (r == DialogResult.Cancel)
                {
                    proceed = false;
                }
            }
            e.Cancel = !proceed;
        }
        /// <summary>
        /// Rebuilds the analyte list from the plate's bead info. A name already seen gets "-d"
        /// appended, and the new name is written back into the bead info, e.g. two analytes named
        /// IL-6 become IL-6 and IL-6-d. One warning is shown if any rename happened.
        /// </summary>
        private void UpdateInspectorBar()
        {
            beadListBx.Items.Clear();
            bool discrepantNamesFound = false;
            List<string> analytes = new List<string>();
            Component beadInfoArray = m_plate.GetChildByKey((int)PlateChild.BeadInfoArray);
            for (int i = 0; i < beadInfoArray.GetSize(); i++)
            {
                FenleLinBeadInfo bi = beadInfoArray.GetChild(i) as FenleLinBeadInfo;
                string s = bi.BeadName;
                int beadId = bi.BeadId;
                
                if (analytes.Contains(s))
                {
                    s += "-d";
                    // disambiguate for the data rows in MFI grid view
                    bi.BeadName = s;
                    discrepantNamesFound = true;
                }
                analytes.Add(s);
                beadListBx.Items.Add(bi, 0);
            }
            if (discrepantNamesFound)
            {
                string msg = "Some analytes are renamed because duplicated names are found. ";
                DevExpress.XtraEditors.XtraMessageBox.Show(msg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
