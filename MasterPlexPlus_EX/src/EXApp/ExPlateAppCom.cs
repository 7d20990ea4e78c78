/*
 * Loads a multiplex plate file into a component tree and then reads and edits wells, per-well bead
 * info, groups and housekeeping flags in that tree by key lookup. BuildPlate picks a loader by
 * file extension, runs it against an EXPlateBuilder and keeps the builder's root in mPlate, which
 * every later call works on through mPlate or PlateCML. UpdateGrid fills a well grid from that
 * tree: it formats the first and optional second value through RetrieveDataString, colours
 * intensity cells with SetWellIntensityColor and sets outlier markers from the ThresholdController
 * or from CheckWellThreshold. The group and bead-set helpers resolve group entries to well IDs and
 * then to well components, so parallel arrays they return line up with what the matching setters
 * expect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Xml.Xsl;
using System.Xml.XPath;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using MasterPlexPlus_EX.EXData;
using MasterPlexPlus_EX.EXPreferences;
using MasterPlexPlus_EX;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraBars;
using MasterPlexPlus_UIControls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraCharts;
using Part11;
using System.Drawing;
using MasterPlexPlus_UIControls.Threshold;

namespace MasterPlexPlus_EX.EXApp
{
    /// <summary>
    /// Registered with the base under the name "ExPlateAppComponent" and holds one plate at a time;
    /// mParentManager is used to reach sibling components such as EXIntensityAppCom and the parent
    /// application's data path and MFI calculation.
    /// </summary>
    public sealed class ExPlateAppCom : EXAppComBase
    {
        // Variables

        private Component mPlate;

        /// <summary>
        /// Optional; when it is set and its marker display is on, UpdateGrid takes outlier markers
        /// from its QC results and skips the preference-based threshold check entirely.
        /// </summary>
        public EXThresholdController ThresholdController
        {
            get;
            set;
            
        }
        public ExPlateAppCom()
            : base("ExPlateAppComponent")
        {

        }

        public FactoryProduct.Component Plate
        {
            get { return mPlate; }
            set { mPlate = value; }
        }

        /// <summary>
        /// Uses an "as" cast, so it yields null when no plate is loaded or the root is not a
        /// FenleLinPlate; members that chain off it then throw NullReferenceException.
        /// </summary>
        public FenleLinPlate PlateCML
        {
            get
            {
                return mPlate as FenleLinPlate;
            }
        }

        /// <summary>
        /// Returns false, leaving mPlate as it was, for an unknown extension, a missing .MLX
        /// stylesheet or a signed XML file that fails to open. For CSV input, plateCount is filled
        /// from the loader and currentPlate may be changed to 0 by the merge dialog, and both go
        /// back to the caller through ref; for every other format neither ref argument is touched.
        /// </summary>
        public bool BuildPlate(string fileName, FenleLinPlateType ptype,ref int currentPlate,ref int plateCount)
        {
            bool result = false;
            EXPlateBuilder builder = new EXPlateBuilder();

            // A blank plate reads no file, so fileName is ignored on this path.
            if (ptype == FenleLinPlateType.FENLELIN_BLANK_PLATE)
            {
                result = builder.BuildEmptyPlate();
                mPlate = builder.GetRoot();
                return result;
            }

            CMDLoader loader = null;
            EXFactory factory = new EXFactory();
            // The factory's own extension is compared after uppercasing both sides, at the branch
            // below and again after loading.
            String mmlxx = factory.GetFileExtension();

            FileInfo fi = new FileInfo(fileName);
            // Uppercasing makes the comparisons case-insensitive, e.g. "run.Xlsx" gives ".XLSX"
            // and takes the Excel branch.
            String fileext = fi.Extension.ToUpper();

            if (fileext == ".CSV")
            { // Csv file
                FenleLinCsvLoader csvLoader = new FenleLinCsvLoader(fileName, builder);
                // The requested plate is handed to the loader before its PlateCount is read, and
                // reassigned after the dialog because the user's answer can change currentPlate.
                csvLoader.CurrentPlateID = currentPlate;
                loader = csvLoader;
                FenleLinCsvLoader csvl = loader as FenleLinCsvLoader;
                plateCount = csvl.PlateCount;
                // Only asked while loading plate 1 of a multi-plate file; a caller stepping
                // through plates 2, 3 and so on is not asked again.
                if (currentPlate == 1 && plateCount > 1)
                {
                    string opystring = "There are " + plateCount.ToString() + " plates contained in the file. Do you want to merge them into one large plate? " +
                      "\n\nPlease click Yes to merge the plates. Click No to generate multiple plates. ";
                    DialogResult dlgrslt = XtraMessageBox.Show(opystring, "Loading Options", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dlgrslt == DialogResult.Yes)
                        currentPlate = 0;
                }
                csvl.CurrentPlateID = currentPlate;
            }
            else if (fileext == ".XLS" || fileext == ".XLSX")
            { // Excel file
                loader = new FenleLinXlsLoader(fileName, builder);
            }
            else if (fileext == ".LXD")
            { // LXD file - a zipped LX
                loader = new FenleLinLxdLoader(fileName, builder);
            }
            else if (fileext == mmlxx.ToUpper())
            {
                XmlDocument xDoc = new XmlDocument();
                // The XML is read into xDoc through DigitalSignature; on failure no loader is
                // created, so the method returns this false result.
                result = DigitalSignature.OpenXMLFile(fileName, xDoc);

                if (result)
                {
                    loader = new EXMlxLoader(xDoc, builder, 5);
                }
            }
            else if (fileext.Equals(".MLX"))
            {
                // An .MLX file is converted to the newer XML layout in memory with an XSLT
                // stylesheet under the application's data path; without that stylesheet the load
                // fails with false.
                string stylesheet = mParentManager.ParentExApp.DataPath + "styles\\mlxTOmlxe.xsl";
                if (File.Exists(stylesheet))
                {
                    XmlDocument xDoc = new XmlDocument();
                    XslCompiledTransform stylesheetOBJ = new XslCompiledTransform();
                    stylesheetOBJ.Load(stylesheet);


                    // The transform writes to the stream, leaving its position at the end, so the
                    // stream is rewound before XmlDocument.Load reads it back.
                    using (MemoryStream ms = new MemoryStream())
                    {
                        stylesheetOBJ.Transform(fileName, null, ms);
                        ms.Seek(0, SeekOrigin.Begin);
                        xDoc.Load(ms);
                    }

                    loader = new EXMlxLoader(xDoc, builder, 5);
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }

            if (loader != null)
            {
                // The builder's root replaces mPlate even when BuildObject returns false, so a
                // partly built plate can become current.
                result = loader.BuildObject();
                mPlate = builder.GetRoot();

                if (fileext.Equals(".LXD"))
                {
                    // LXD files are opened a second time as XML so that any embedded template data
                    // is applied on top of the plate just built.
                    applyKitTemplate(fileName);
                }
                if (fileext.Equals(mmlxx.ToUpper()))
                {
                    // Only plates from the factory's own extension get their name set, and the
                    // full path as passed in is used.
                    PlateCML.PlateName = fileName;                    
                }
             }

            return result;
        }

        public void SavePlate(bool asNew)
        {
        }

        /// <summary>
        /// Turns a normalised intensity (0 for one end of the scale, 1 for the other) into a cell
        /// colour; values rejected by IsValidDouble and NumIntensity settings other than 1 or 2
        /// leave the cell unchanged.
        /// </summary>
        private void SetWellIntensityColor(CSMLxWellGridCell cell, float _offset, MasterPlexPlus_EX.EXPreferences.EXPreferencesData m_Prefs)
        {
            double offset = (double)_offset;
            FenleLinUtils utils = new FenleLinUtils();

            if (utils.IsValidDouble(offset))
            {
                if (m_Prefs.NumIntensity == 1)
                {
                    // One-colour mode scales the alpha of IntensityOne: offset 0.5 gives
                    // Convert.ToInt32(127.5), which rounds to even and yields 128; values from 255
                    // upward are clamped to 255 and -1 becomes 0.
                    Int32 mintensity = Convert.ToInt32(offset * 255.0);

                    if (mintensity >= 255)
                        mintensity = 255;
                    else if (mintensity == -1)
                        mintensity = 0;

                    cell.IntensityOne = Color.FromArgb(mintensity, m_Prefs.IntensityOne);
                }
                else if (m_Prefs.NumIntensity == 2)
                {
                    // Two-colour mode blends each channel linearly from IntensityTwo at offset 0
                    // to IntensityOne at offset 1.
                    Double oneR, oneG, oneB, twoR, twoG, twoB;
                    Byte r, g, b;

                    twoR = Convert.ToDouble(m_Prefs.IntensityTwo.R);
                    twoG = Convert.ToDouble(m_Prefs.IntensityTwo.G);
                    twoB = Convert.ToDouble(m_Prefs.IntensityTwo.B);
                    oneR = Convert.ToDouble(m_Prefs.IntensityOne.R);
                    oneG = Convert.ToDouble(m_Prefs.IntensityOne.G);
                    oneB = Convert.ToDouble(m_Prefs.IntensityOne.B);
                    r = m_Prefs.IntensityTwo.R;
                    g = m_Prefs.IntensityTwo.G;
                    b = m_Prefs.IntensityTwo.B;

                    // A channel that is equal in both colours keeps IntensityTwo's value;
                    // otherwise, for example two.R 0, one.R 200 and offset 0.25, r becomes 0.25 *
                    // 200 + 0 = 50.
                    if ((oneR - twoR) != 0.0)
                        r = Convert.ToByte(offset * (oneR - twoR) + twoR);

                    if ((oneG - twoG) != 0.0)
                        g = Convert.ToByte(offset * (oneG - twoG) + twoG);

                    if (((oneB - twoB) != 0.0))
                        b = Convert.ToByte(offset * (oneB - twoB) + twoB);

                    cell.IntensityTwo = Color.FromArgb(r, g, b);
                }
            }
        }

        /// <summary>
        /// gridObj1 and gridObj2 are display names from the set handled by RetrieveDataString
        /// ("Intensity" is also accepted for the second), bdSlctIndex is the bead index for
        /// per-bead values, and each cell's displayed list is rebuilt from scratch with one entry,
        /// or two when a different second value is requested.
        /// </summary>
        public void UpdateGrid(string gridObj1, string gridObj2, int bdSlctIndex, CSMLxWellGrid wgrid, EXPreferencesData prefs, bool subBkg)
        {
            bool showSecondary = true;

            if (gridObj2 == null)
            {
                showSecondary = false;
            }

            if (gridObj2 == gridObj1)
            {
                showSecondary = false;
            }

            // With no bead selected, the grid is left exactly as it was, without the per-cell
            // reset below.
            if (bdSlctIndex == -1)
                return;

            // Intensities are computed once for the whole plate before the cell loop, keyed by the
            // first value's bead-info key, so GetIntensityValue below can read per-well results.
            if (gridObj2 == "Intensity")
            {
                ((EXIntensityAppCom)mParentManager[typeof(EXIntensityAppCom)]).CalculateIntensities(bdSlctIndex, getKeyFromRetrieveDataStringName(gridObj1), mPlate);
            }

            for (int row = 0; row < wgrid.Rows; row++)
            {
                for (int col = 0; col < wgrid.Cols; col++)
                {
                    // Every cell must be a CSMLxWellGridCell whose Value is MLxWellData; any other
                    // cell type makes these casts throw.
                    CSMLxWellGridCell cell = (CSMLxWellGridCell)wgrid.WellGrid.Rows[row].Cells[col];
                    cell.SetSplitColor(prefs.SplitColor);
                    cell.IntensityTwo = Color.Empty;
                    cell.IntensityOne = prefs.IntensityOne;

                    MLxWellData data = (MLxWellData)cell.Value;
                    List<MLxSimpleData> displayData = data.DisplayedValues;
                    // The list is cleared in place before anything else, so a cell whose well is
                    // null ends up showing no values after the colours are reset.
                    displayData.Clear();


                    Component well = (Component)data.Object;  // array building blocks
                    if (well != null)
                    {
                        WellEditType editType1 = WellEditType.Empty;
                        WellEditType editType2 = WellEditType.Empty;

                        string gridData1;
                        // In "Link Group" mode, background wells show an empty numeric entry,
                        // control wells show their own group name, and treatment and other wells
                        // show the name of the control group they link to.
                        if (gridObj1 == "Link Group")
                        {
                            EXWellType wellType = (EXWellType)((Leaf)well.GetChildByKey(21)).Value;
                            if (wellType == EXWellType.wtBackground)
                            {
                                gridData1 = "";
                                editType1 = WellEditType.Numeric;
                            }
                            else if (wellType == EXWellType.wtControl)
                            {
                                gridData1 = RetrieveDataString(well, bdSlctIndex, "Group Name", ref editType1, subBkg, prefs.FormatStr);
                            }
                            else
                            {
                                gridData1 = RetrieveDataString(well, bdSlctIndex, gridObj1, ref editType1, subBkg, prefs.FormatStr);
                            }
                        }
                        else
                        {
                            gridData1 = RetrieveDataString(well, bdSlctIndex, gridObj1, ref editType1, subBkg, prefs.FormatStr);
                        }
                        // The first entry is always added for a non-null well, even when the value
                        // string is empty and its type is still Empty.
                        displayData.Add(new MLxSimpleData(editType1, gridData1));

                        //Second row sometimes...

                        if (showSecondary)
                        {
                            // In the "Intensity" branch this stays empty; the value is shown by
                            // the cell colour and the entry is marked with the Intensity edit
                            // type.
                            String gridData2 = "";
                            if (gridObj2 == "Link Group")
                            {
                                EXWellType wellType = (EXWellType)((Leaf)well.GetChildByKey(21)).Value;
                                if (wellType == EXWellType.wtBackground)
                                {
                                    gridData2 = "";
                                    editType2 = WellEditType.Numeric;
                                }
                                else if (wellType == EXWellType.wtControl)
                                {
                                    gridData2 = RetrieveDataString(well, bdSlctIndex, "Group Name", ref editType2, subBkg, prefs.FormatStr);
                                }
                                else
                                {
                                    gridData2 = RetrieveDataString(well, bdSlctIndex, gridObj2, ref editType2, subBkg, prefs.FormatStr);
                                }
                            }
                            else if (gridObj2 == "Intensity")
                            {
                                float intensityVal = (float)((EXIntensityAppCom)mParentManager[typeof(EXIntensityAppCom)]).GetIntensityValue(bdSlctIndex, getKeyFromRetrieveDataStringName(gridObj1), well);
                                // NaN or infinite results are set to 0, so such wells get the
                                // colour for the bottom of the scale.
                                if (float.IsNaN(intensityVal) || float.IsInfinity(intensityVal))
                                    intensityVal = 0.0f;
                                SetWellIntensityColor(cell, intensityVal, prefs);
                                editType2 = WellEditType.Intensity;
                            }
                            else
                            {
                                gridData2 = RetrieveDataString(well, bdSlctIndex, gridObj2, ref editType2, subBkg, prefs.FormatStr);
                            }
                            displayData.Add(new MLxSimpleData(editType2, gridData2));
                        }

                        // Outlier marking follows a fixed priority: threshold-controller markers
                        // when enabled, otherwise the preference threshold when ShowBelowThresh is
                        // on, otherwise no marker.
                        cell.ShowOutlier = false;




                        if (ThresholdController != null && ThresholdController.ThresholdData.IsShowMarker)
                        { // Check threshold results
                            CSMLxThresholdValue thldval;
                            // Results are looked up by bead index; a bead with no entry leaves the
                            // marker off and, because of the else-if, the preference threshold is
                            // not tried instead.
                            if (ThresholdController.ThresholdData.ThresholdValue.TryGetValue(bdSlctIndex, out thldval))
                            {
                                Int32 wellID = Convert.ToInt32(((Leaf)well.GetChildByKey((int)EXKeyID.WELL_ID)).Value);
                                // QC results are keyed by the well's ID leaf, so a well missing
                                // from the dictionary is never marked, and only values above zero
                                // count.
                                if (thldval.QCResults.ContainsKey(wellID) && (int)thldval.QCResults[wellID] > 0)
                                { // non zero value means true
                                    cell.ShowOutlier = true;
                                }
                            }
                        } // Done with threshold marker
                        else if (prefs.ShowBelowThresh)
                        { // this functionality is based on the EXPreferencesData values
                            cell.ShowOutlier = CheckWellThreshold(well, bdSlctIndex, prefs);
                        }
                        else
                        {
                            cell.ShowOutlier = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// retrieves the display string without background subtraction, formatted with "F2"
        /// </summary>
        /// <param name="well"></param>
        /// <param name="beadId"></param>
        /// <param name="griddataobject"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public String RetrieveDataString(Component well, int beadId, String griddataobject, ref WellEditType type)
        {
            return RetrieveDataString(well, beadId, griddataobject, ref type, false, "F2");
        }

        /// <summary>
        /// Maps a display name to the bead-info key that EXIntensityAppCom calculates on; names
        /// without a single per-bead key (sample and group names, link group, background-subtracted
        /// MFI) and any unlisted name, including "Sample Amount", give -1.
        /// </summary>
        private int getKeyFromRetrieveDataStringName(String name)
        {
            switch (name)
            {
                case "MFI":
                    return (int)EXKeyID.CML_BIA_MEAN_FI;
                case "Count":
                    return (int)EXKeyID.CML_BIA_COUNT;
                case "Outlier":
                    return (int)EXKeyID.CML_BIA_OUTLIER;
                case "Dilution":
                    return (int)EXKeyID.CML_BIA_DILUTION;
                case "Normalized MFI":
                    return (int)EXKeyID.EX_BIA_N_MFI;
                case "Fold Change":
                    return (int)EXKeyID.EX_BIA_F_CHANGE;
                case "N-MFI Average":
                    return (int)EXKeyID.EX_BIA_GRP_MEAN_N;
                case "N-MFI Stdev":
                    return (int)EXKeyID.EX_BIA_GRP_STDEV_N;
                case "Fold Change Average":
                    return (int)EXKeyID.EX_BIA_GRP_MEAN_FC;
                case "Fold Change Stdev":
                    return (int)EXKeyID.EX_BIA_GRP_STDEV_FC;
                case "Sample Name":
                    return -1;
                case "Group Name":
                    return-1;
                case "GroupID":
                    return -1;

                case "MFI Average":
                    return (int)EXKeyID.EX_BIA_GRP_MEAN;
                case "MFI Stdev":
                    return (int)EXKeyID.EX_BIA_GRP_STDEV;
                case "MFI %CV":
                    return (int)EXKeyID.EX_BIA_MFI_CV;

                case "MFIBKGSUB":
                    return -1;
                case "Link Group":
                    return -1; // special condition that handles multiple keys

                default:
                    return -1;
            }
        }

        /// <summary>
        /// The bead-info child for beadId is fetched before the switch, so beadId must be valid
        /// even for names that read only well-level values. A null name, an unknown name or a
        /// missing group returns an empty string and leaves type unchanged, so the caller's
        /// starting value (Empty in UpdateGrid) stays in place.
        /// </summary>
        public String RetrieveDataString(Component well, int beadId, String griddataobject, ref WellEditType type, bool subBkg, String formatStr)
        {
            if (griddataobject == null)
                return "";

            String val = "";
            FenleLinPlate PlateObj = this.Plate as FenleLinPlate;
            FactoryProduct.Component bi = well.GetChildByKey(10).GetChild(beadId); // beadinfoarray

            switch (griddataobject)
            {
                case "MFI":
                    // With subtraction, the plate-level background for the same bead is taken off
                    // the well's mean, e.g. mean 1250.4 and background 50.1 give 1200.30 with
                    // "F2".
                    if (subBkg)
                    {
                        double sb = (double)((Leaf)bi.GetChildByKey((int)(EXKeyID.CML_BIA_MEAN_FI))).Value;
                        double bkg = (double)((Leaf)PlateObj.BeadInfoArray.GetChild(beadId).GetChildByKey((int)(EXKeyID.CML_BIA_BACKGROUND))).Value;
                        val = ((sb - bkg)).ToString(formatStr);
                    }
                    else
                    {
                        double mfi = (double)((Leaf)bi.GetChildByKey((int)(EXKeyID.CML_BIA_MEAN_FI))).Value;
                        val = mfi.ToString(formatStr);
                    }
                    type = WellEditType.Numeric; //1
                    break;

                case "Count":
                    // Count is shown with the leaf's default ToString, so formatStr does not
                    // apply.
                    val = ((Leaf)bi.GetChildByKey((int)(EXKeyID.CML_BIA_COUNT))).Value.ToString();
                    type = WellEditType.Numeric;  //1
                    break;

                case "Outlier":
                    // The leaf is parsed from its string form, so any boxed integer works; 1 gives
                    // "true", every other number "false", and a non-numeric value throws
                    // FormatException.
                    int outlier = int.Parse(((Leaf)bi.GetChildByKey((int)EXKeyID.CML_BIA_OUTLIER)).Value.ToString());//0 or 1
                    val = (outlier == 1) ? "true" : "false";
                    type = WellEditType.Outlier; //5
                    break;

                case "Sample Amount":
                    val = ((double)((Leaf)bi.GetChildByKey((int)EXKeyID.EX_BIA_SAMPLE_AMOUNT)).Value).ToString(formatStr);
                    type = WellEditType.DilutionFactor;//3
                    break;

                case "Normalized MFI":
                    val = ((double)((Leaf)bi.GetChildByKey((int)EXKeyID.EX_BIA_N_MFI)).Value).ToString(formatStr);
                    type = WellEditType.Numeric; //1
                    break;

                case "Fold Change":
                    val = ((double)((Leaf)bi.GetChildByKey((int)EXKeyID.EX_BIA_F_CHANGE)).Value).ToString(formatStr);
                    type = WellEditType.Numeric; //1
                    break;

                case "N-MFI Average":
                    val = ((double)((Leaf)bi.GetChildByKey((int)EXKeyID.EX_BIA_GRP_MEAN_N)).Value).ToString(formatStr);
                    type = WellEditType.Numeric; //1
                    break;

                case "N-MFI Stdev":
                    val = ((double)((Leaf)bi.GetChildByKey((int)EXKeyID.EX_BIA_GRP_STDEV_N)).Value).ToString(formatStr);
                    type = WellEditType.Numeric; //1
                    break;

                case "Fold Change Average":
                    val = ((double)((Leaf)bi.GetChildByKey((int)EXKeyID.EX_BIA_GRP_MEAN_FC)).Value).ToString(formatStr);
                    type = WellEditType.Numeric; //1
                    break;

                case "Fold Change Stdev":
                    val = ((double)((Leaf)bi.GetChildByKey((int)EXKeyID.EX_BIA_GRP_STDEV_FC)).Value).ToString(formatStr);
                    type = WellEditType.Numeric; //1
                    break;
                case "Sample Name":
                    val = ((Leaf)well.GetChildByKey((int)EXKeyID.WELL_VAR_DESC)).Value.ToString();
                    type = WellEditType.String;
                    break;
                
                case "Group Name":
                    // The group is found through the private GetWellGroup by well type and group
                    // ID; when none matches, val stays empty and type is not set.
                    Component group = GetWellGroup(well);
                    if (group == null)
                        break;
                    val = ((Leaf)group.GetChildByKey((int)EXKeyID.EX_GROUP_NAME)).Value.ToString();
                    type = WellEditType.String;
                    break;
                case "GroupID":
                    Component gi = GetWellGroup(well);
                    if (gi == null)
                        break;
                    val = ((Leaf)gi.GetChildByKey((int)EXKeyID.EX_GROUP_ID)).Value.ToString();
                    type = WellEditType.String;
                    break;

                case "MFI Average":
                    val = ((double)((Leaf)bi.GetChildByKey((int)EXKeyID.EX_BIA_GRP_MEAN)).Value).ToString(formatStr);
                    type = WellEditType.Numeric; //1
                    break;

                case "MFI Stdev":
                    val = ((double)((Leaf)bi.GetChildByKey((int)EXKeyID.EX_BIA_GRP_STDEV)).Value).ToString(formatStr);
                    type = WellEditType.Numeric; //1
                    break;

                case "MFI %CV":
                    val = ((double)((Leaf)bi.GetChildByKey((int)EXKeyID.EX_BIA_MFI_CV)).Value).ToString(formatStr);
                    type = WellEditType.Numeric; //1
                    break;

                case "MFIBKGSUB":
                    // The raw stored mean is shown with the default ToString, ignoring both subBkg
                    // and formatStr.
                    val = ((Leaf)bi.GetChildByKey((int)(EXKeyID.CML_BIA_MEAN_FI))).Value.ToString();
                    type = WellEditType.Numeric; //1
                    break;

                case "Link Group":
                    {
                        Component thegroup = GetWellGroup(well);
                        if (thegroup != null)
                        {
                            // The group's link ID is resolved to a control group name; an ID that
                            // matches no control yields the single space from
                            // getGroupNameFromLinkID.
                            val = getGroupNameFromLinkID((int)((Leaf)thegroup.GetChildByKey((int)EXKeyID.EX_GROUP_LINK_ID)).Value);
                            type = WellEditType.String;
                        }
                    }
                    break;
            }
            return val;
        }

        /// <summary>
        /// Walks the plate's bead info in index order, so name i belongs to bead-info entry i. A
        /// name already collected gets "-d" appended and is written back into the bead info, e.g.
        /// "IL6", "IL6" gives "IL6", "IL6-d" with isDuplicated true, and later calls then see the
        /// renamed entry.
        /// </summary>
        public List<String> getNamesofAnalytes(out Boolean isDuplicated)
        {
            isDuplicated = false;
            List<String> ret = new List<String>();

            Component bia = PlateCML.BeadInfoArray;
            for (int i = 0; i < bia.GetSize(); ++i)
            {
                FenleLinBeadInfo bi = bia.GetChild(i) as FenleLinBeadInfo;
                String bin = bi.BeadName;
                int bid = bi.BeadId;
                if (ret.Contains(bin))
                {
                    bin = bin + "-d";
                    bi.BeadName = bin;
                    isDuplicated = true;
                }
                ret.Add(bin);
            }
            return ret;
        }

        public int getNumberofAnalytes()
        {
            return PlateCML.BeadInfoArray.GetSize();
        }

        /// <summary>
        /// Scans the group-type entries for the one whose type value equals the well's type, then
        /// its groups for the one with the well's group ID; null when either search fails.
        /// getWellGroup below reaches the same entry by key and also returns null for empty wells.
        /// </summary>
        private Component GetWellGroup(Component well)
        {
            int grpKey = (int)((Leaf)well.GetChildByKey((int)EXKeyID.WELL_TYPE)).Value;
            int grpIdx = (int)((Leaf)well.GetChildByKey((int)EXKeyID.EX_GROUP_ID)).Value;
            Component gta = PlateCML.GroupTypeArray;

            for (int i = 0, size = gta.GetSize(); i < size; i++)
            {
                int key = (int)((Leaf)gta.GetChild(i).GetChildByKey((int)EXKeyID.EX_GROUP_TYPE)).Value;
                if (key == grpKey)
                {
                    Component gs = gta.GetChild(i).GetChildByKey((int)EXKeyID.EX_GROUP_ARRAY);
                    for (int j = 0, size2 = gs.GetSize(); j < size2; j++)
                    {
                        if (grpIdx == (int)((Leaf)gs.GetChild(j).GetChildByKey((int)EXKeyID.EX_GROUP_ID)).Value)
                            return gs.GetChild(j);
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Any flag value other than 1 becomes 1, so a toggle always ends on 0 or 1.
        /// </summary>
        public void ToggleHouseKeepingGene(int beadinfoArrayIndex)
        {
            Component BIA = PlateCML.BeadInfoArray;
            if ((int)((Leaf)BIA.GetChild(beadinfoArrayIndex).GetChildByKey((int)EXKeyID.CML_BIA_HOUSE_KEEPER)).Value == 1)
                (((Leaf)BIA.GetChild(beadinfoArrayIndex).GetChildByKey((int)EXKeyID.CML_BIA_HOUSE_KEEPER)).Value) = 0;
            else
            {
                (((Leaf)BIA.GetChild(beadinfoArrayIndex).GetChildByKey((int)EXKeyID.CML_BIA_HOUSE_KEEPER)).Value) = 1;
            }
        }
        /// <summary>
        /// Depends on getNamesofAnalytes returning one name per bead-info entry in index order;
        /// calling it also renames duplicate bead names in the plate as a side effect.
        /// </summary>
        public String[] getHouseKeeperNames()
        {
            List<String> retList = new List<string>();
            Boolean isDuplicated = false;
            List<String> allnames = getNamesofAnalytes(out isDuplicated);

            Component BIA = PlateCML.BeadInfoArray;
            for (int i = 0; i < BIA.GetSize(); i++)
            {
                if (isHouseKeepingGene(i))
                {
                    retList.Add(allnames[i]);
                }
            }
            return retList.ToArray();
        }

        /// <summary>
        /// convert from the index of the HKlist to the beadinfoarray index
        /// </summary>
        /// <param name="HKindex"></param>
        /// <returns></returns>
        public int getBeadInfoArrayIndexFromHKBIAIndex(int HKindex)
        {
            List<int> retList = new List<int>();
            Boolean isDuplicated;
            List<String> allnames = getNamesofAnalytes(out isDuplicated);

            Component bia = ((Component)mPlate.GetChildByKey(6));
            for (int i = 0; i < bia.GetSize(); i++)
            {
                if (isHouseKeepingGene(i))
                {
                    retList.Add(i);
                }
            }
            return retList[HKindex];
        }

        /// <summary>
        /// Only a flag of exactly 1 counts as a housekeeper.
        /// </summary>
        public bool isHouseKeepingGene(int beadinfoArrayIndex)
        {
            Component BIA = PlateCML.BeadInfoArray;
            if (beadinfoArrayIndex > BIA.GetSize())
            {
                throw new Exception("index out of array");
            }
            if ((int)((Leaf)BIA.GetChild(beadinfoArrayIndex).GetChildByKey((int)EXKeyID.CML_BIA_HOUSE_KEEPER)).Value == 1)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns bead-info indexes, not bead IDs, in the same order getHouseKeeperNames lists the
        /// names.
        /// </summary>
        public List<int> getAllHouseKeeperGeneIDs()
        {
            List<int> retList = new List<int>();
            Component BIA = PlateCML.BeadInfoArray;
            for (int i = 0; i < BIA.GetSize(); i++)
            {
                if ((int)((Leaf)BIA.GetChild(i).GetChildByKey((int)EXKeyID.CML_BIA_HOUSE_KEEPER)).Value == 1)
                {
                    retList.Add(i);
                }
            }
            return retList;
        }
        /// <summary>
        /// Returns null both when no plate is loaded and when the control group array has no
        /// children, never an empty array; otherwise groups come back in array order.
        /// </summary>
        public Component[] getControlGroups()
        {
            if (mPlate == null)
                return null;

            List<Component> retlist = null;
            Component cg = getGroupArrayByGrpKey((int)EXWellType.wtControl); //control group array
            for (int i = 0; i < cg.GetSize(); i++)
            {
                Component g = cg.GetChild(i);
                if (retlist == null)
                    retlist = new List<Component>();
                retlist.Add(g);
            }
            if (retlist != null)
                return retlist.ToArray();
            return null;
        }
        /// <summary>
        /// Same contract as getControlGroups, for the treatment group array.
        /// </summary>
        public Component[] getTreatmentGroups()
        {
            if (mPlate == null)
                return null;

            List<Component> retlist = null;
            Component cg = getGroupArrayByGrpKey((int)EXWellType.wtTreatment); //treatment group array
            for (int i = 0; i < cg.GetSize(); i++)
            {
                Component g = cg.GetChild(i);
                if (retlist == null)
                    retlist = new List<Component>();
                retlist.Add(g);
            }
            if (retlist != null)
                return retlist.ToArray();
            return null;
        }

        /// <summary>
        /// gets the wells of the group with the given group ID within one group type (background, control or treatment)
        /// </summary>
        /// <param name="grpKey"></param>
        /// <param name="groupID"></param>
        /// <returns></returns>
        public Component[] getWellsByGroupAndGroupID(int grpKey, int groupID)
        {
            Component cg = getGroupArrayByGrpKey(grpKey); //group array for the group type
            if (cg == null)
                return null;

            List<int> wells = new List<int>();
            List<Component> wlist = new List<Component>();
            for (int i = 0; i < cg.GetSize(); i++)
            {
                int gID = (int)((Leaf)cg.GetChild(i).GetChildByKey((int)EXKeyID.EX_GROUP_ID)).Value;
                if (gID == groupID) //find group with matching group ID
                {
                    Component wellID = cg.GetChild(i).GetChildByKey((int)EXKeyID.EX_GROUP_WELL_ID);
                    for (int j = 0; j < wellID.GetSize(); j++)
                        wells.Add((int)((Leaf)wellID.GetChild(j)).Value);
                }
            }
            return this.getWellsByWellID(wells);
        }
        
        /// <summary>
        /// Reads the group's well ID list and resolves it against the plate's wells.
        /// </summary>
        public Component[] getWellsByGrp(Component grp)
        {
            List<int> wells = new List<int>();
            Component wellID = grp.GetChildByKey((int)EXKeyID.EX_GROUP_WELL_ID);
            for (int j = 0, csize1 = wellID.GetSize(); j < csize1; j++)
                wells.Add((int)((Leaf)wellID.GetChild(j)).Value);

            return this.getWellsByWellID(wells);
        }
        

        /// <summary>
        /// The result has one slot per requested ID, filled in plate well order rather than request
        /// order, and slots beyond the number of matches stay null: IDs 5, 9, 42 with only wells 5
        /// and 9 present give w5, w9, null.
        /// </summary>
        public Component[] getWellsByWellID(List<int> wellIDs)
        {
            Component[] rw = new Component[wellIDs.Count];
            int ridx = 0;
            Component wellArray = ((Component)mPlate.GetChildByKey((int)EXKeyID.EX_ATTRIBUTE_ARRAY));
            for (int i = 0; i < wellArray.GetSize(); i++)
            {
                Leaf wellid = (Leaf)wellArray.GetChild(i).GetChildByKey((int)EXKeyID.WELL_ID);
                int wellidint = (int)wellid.Value;
                if (wellIDs.Contains(wellidint))
                {
                    rw[ridx] = wellArray.GetChild(i);
                    ridx++;
                }
            }
            return rw;
        }

        /// <summary>
        /// Unlike the list overload, each requested ID is compared separately and filling stops at
        /// the array length, so an ID listed twice, e.g. 5, 5, returns the same well twice.
        /// </summary>
        public Component[] getWellsByWellID(int[] wellIDs)
        {
            Component[] rw = new Component[wellIDs.Length];
            int ridx = 0;
            Component wellArray = ((Component)mPlate.GetChildByKey((int)EXKeyID.EX_ATTRIBUTE_ARRAY));
            for (int i = 0; i < wellArray.GetSize(); i++)
            {
                Leaf wellid = (Leaf)wellArray.GetChild(i).GetChildByKey((int)EXKeyID.WELL_ID);
                int wellidint = (int)wellid.Value;
                for (int w = 0; w < wellIDs.Length; w++)
                    if (wellIDs[w] == wellidint)
                    {
                        if (ridx < wellIDs.Length)
                        {
                            rw[ridx] = wellArray.GetChild(i);
                            ridx++;
                        }
                    }
            }
            return rw;
        }
        /// <summary>
        /// Copies the well array's children into a new array in their stored order.
        /// </summary>
        public Component[] getWells()
        {
            Component wellArray = PlateCML.WellArray;
            int s = wellArray.GetSize();
            Component[] ret = new Component[s];
            for (int i = 0; i < s; ++i)
            {
                ret[i] = wellArray.GetChild(i);
            }
            return ret;

        }

        /// <summary>
        /// collects the wells of every group of the given group type
        /// </summary>
        /// <param name="grpKey"></param>
        /// <returns></returns>
        public Component[] getWellsByGroupType(int grpKey)
        {
            Component cg = getGroupArrayByGrpKey(grpKey); //group array for the group type
            if (cg == null)
                return null;

            List<int> wells = new List<int>();
            for (int i = 0; i < cg.GetSize(); i++)
            {
                Component wellID = cg.GetChild(i).GetChildByKey((int)EXKeyID.EX_GROUP_WELL_ID);
                for (int j = 0; j < wellID.GetSize(); j++)
                    wells.Add((int)((Leaf)wellID.GetChild(j)).Value);
            }
            return this.getWellsByWellID(wells);
        }

        /// <summary>
        /// used to collect all groups of a certain type - i.e. all treatment groups rather than all treatment group wells
        /// </summary>
        /// <param name="grpKey"></param>
        /// <returns></returns>
        public Component getGroupArrayByGrpKey(int grpKey)
        {
            if (mPlate == null)
                return null;

            Component cg = PlateCML.GroupTypeArray;
            for (int i = 0, csize1 = cg.GetSize(); i < csize1; i++)
            {
                int key = (int)((Leaf)cg.GetChild(i).GetChildByKey((int)EXKeyID.EX_GROUP_TYPE)).Value;
                if (key == grpKey) //find the group type matching the key
                {
                    return cg.GetChild(i).GetChildByKey((int)EXKeyID.EX_GROUP_ARRAY);
                }
            }
            return null;
        }

        public Component[] getAllControlsByGrpID(int groupID)
        {
            return getWellsByGroupAndGroupID(1, groupID);
        }

        /// <summary>
        /// gets the MFI of every control well for the given bead set
        /// </summary>
        /// <param name="beadSetIndex"></param>
        public double[] getAllControlMFIs(int beadSetIndex)
        {
            // Assumes the control group type exists and every listed well ID is on the plate; a
            // null array or a null well from the lookup would throw here or in getBeadSetValue.
            Component[] control = getWellsByGroupType((int)EXWellType.wtControl);
            double[] ret = new double[control.Length];
            for (int i = 0; i < control.Length; ++i)
            {
                ret[i] = getBeadSetValue(control[i], beadSetIndex, (int)EXKeyID.CML_BIA_MEAN_FI);
            }
            return ret;
        }

        public double[] getAllControlNormalizedMFIs(int beadSetIndex)
        {
            // Values line up index by index with getAllControlMFIs because both walk the same
            // getWellsByGroupType result.
            Component[] control = getWellsByGroupType((int)EXWellType.wtControl);
            double[] ret = new double[control.Length];
            for (int i = 0; i < control.Length; ++i)
            {
                ret[i] = getBeadSetValue(control[i], beadSetIndex, (int)EXKeyID.EX_BIA_N_MFI);
            }
            return ret;
        }

        /// <summary>
        /// used in control normalization in the manual setting of control groups in the plate file
        /// </summary>
        /// <param name="beadSetIndex"></param>
        /// <returns></returns>
        public double[] getAllTreatmentNormalizedMFIs(int beadSetIndex)
        {
            // Treatment wells are walked in the same order as getAllTreatmentMFIs and
            // setAllTreatmentFCs, so arrays from these methods can be combined by index.
            Component[] control = getWellsByGroupType((int)EXWellType.wtTreatment);
            double[] ret = new double[control.Length];
            for (int i = 0; i < control.Length; ++i)
            {
                ret[i] = getBeadSetValue(control[i], beadSetIndex, (int)EXKeyID.EX_BIA_N_MFI);
            }
            return ret;
        }

        public double[] getAllTreatmentMFIs(int beadSetIndex)
        {
            Component[] control = getWellsByGroupType((int)EXWellType.wtTreatment);
            double[] ret = new double[control.Length];
            for (int i = 0; i < control.Length; ++i)
            {
                ret[i] = getBeadSetValue(control[i], beadSetIndex, (int)EXKeyID.CML_BIA_MEAN_FI);
            }
            return ret;
        }
        
        /// <summary>
        /// FCs[i] is stored on the i-th treatment well of getWellsByGroupType, so the array must be
        /// built in that order and its length must match, or an exception is thrown before anything
        /// is written.
        /// </summary>
        public void setAllTreatmentFCs(int beadsetIndex, double[] FCs)
        {
            Component[] control = getWellsByGroupType((int)EXWellType.wtTreatment);
            if (FCs.Length != control.Length)
            {
                throw new Exception("Incorrect number of fold change doubles!");
            }
            for (int i = 0; i < control.Length; ++i)
            {
                setBeadSetValue(control[i], beadsetIndex, (int)EXKeyID.EX_BIA_F_CHANGE, FCs[i]);
            }
        }

        /// <summary>
        /// One value per well in well-array order, across every well type, matching the indexes
        /// setAllCellNormalized writes back to.
        /// </summary>
        public double[] getAllCellMFIs(int beadSetIndex)
        {
            Component well_array = PlateCML.WellArray;
            double[] ret = new double[well_array.GetSize()];
            for (int i = 0; i < ret.Length; ++i)
            {
                ret[i] = getBeadSetValue(well_array.GetChild(i), beadSetIndex, (int)EXKeyID.CML_BIA_MEAN_FI);
            }
            return ret;
        }

        /// <summary>
        /// A length mismatch throws before any value is written, so the wells are never left
        /// half-updated by this check.
        /// </summary>
        public void setAllCellNormalized(double[] normalizedMFIs, int beadsetIndex)
        {
            Component well_array = PlateCML.WellArray;
            if (normalizedMFIs.Length != well_array.GetSize())
            {
                throw new Exception("invalid number of MFIs!");
            }
            for (int i = 0; i < normalizedMFIs.Length; ++i)
            {
                setBeadSetValue(well_array.GetChild(i), beadsetIndex, (int)EXKeyID.EX_BIA_N_MFI, normalizedMFIs[i]);
            }
        }


        /// <summary>
        /// Reads one per-bead value from the well's own bead info; the leaf must hold a boxed
        /// double or the unboxing throws InvalidCastException.
        /// </summary>
        private double getBeadSetValue(Component well, int beadsetIndex, int beadsetkey)
        {
            Component bsa = well.GetChildByKey((int)EXKeyID.EX_BEADINFO_ARRAY);
            if (beadsetIndex > bsa.GetSize())
            {
                throw new Exception("beadset index out of range!");
            }
            return (double)((Leaf)bsa.GetChild(beadsetIndex).GetChildByKey(beadsetkey)).Value;
        }

        /// <summary>
        /// Stores the value boxed as a double, which keeps it readable by getBeadSetValue's
        /// unboxing cast.
        /// </summary>
        private void setBeadSetValue(Component well, int beadsetIndex, int beadsetKey, double value)
        {
            Component bsa = well.GetChildByKey((int)EXKeyID.EX_BEADINFO_ARRAY);
            if (beadsetIndex > bsa.GetSize())
            {
                throw new Exception("beadset index out of range!");
            }
            Leaf bead = (Leaf)bsa.GetChild(beadsetIndex).GetChildByKey(beadsetKey);
            bead.Value = value;
        }

        /// <summary>
        /// Writes into the plate-level bead info array, one value per analyte, not into each well
        /// as setAllCellNormalized does.
        /// </summary>
        public void SetCellNormalizedValues(double[] values)
        {
            SetBIItem(values, (int)EXKeyID.EX_BIA_N_MFI);
        }

        /// <summary>
        /// Returns the plate-level background stored for the bead-info entry at index bid.
        /// </summary>
        public double getBackgroundValue(int bid)
        {
            return (double)((Leaf)PlateCML.BeadInfoArray.GetChild(bid).GetChildByKey((int)KeyID.CML_BIA_BACKGROUND)).Value;
        }

        /// <summary>
        /// values[i] goes to plate bead-info entry i, and the counts must match exactly or nothing
        /// is written.
        /// </summary>
        private void SetBIItem(double[] values, int keyID)
        {
            Component BIA = PlateCML.BeadInfoArray;
            if (BIA.GetSize() != values.Length)
            {
                throw new Exception("improper number of values!  Does not equal bead info array size!");
            }
            for (int i = 0; i < values.Length; i++)
            {
                Leaf iv = (Leaf)BIA.GetChild(i).GetChildByKey(keyID);
                iv.Value = values[i];
            }
        }

        public void SetCellFoldChangeValues(double[] values)
        {
            SetBIItem(values, (int)EXKeyID.EX_BIA_F_CHANGE);
        }

        /// <summary>
        /// From the selected wells, collects the distinct treatment group IDs and a single control
        /// group ID, then sets the link ID of each matching treatment group to that control;
        /// returns true when at least one group was updated.
        /// </summary>
        public bool SetLinkGrps(Component[] wells)
        {
            Component control = null;
            List<int> treatmentGrpIDList = new List<int>();
            int controlID = -1;

            foreach (Component w in wells)
            {
                // Null entries are skipped, so callers can pass arrays with unfilled slots such as
                // those from getWellsByWellID.
                if (w == null)
                    continue;

                if ((EXWellType)((Leaf)w.GetChildByKey((int)EXKeyID.WELL_TYPE)).Value == EXWellType.wtTreatment)
                {
                    int gttxt = (int)((Leaf)w.GetChildByKey((int)EXKeyID.EX_GROUP_ID)).Value;
                    if (!treatmentGrpIDList.Contains(gttxt))
                    {
                        treatmentGrpIDList.Add(gttxt);
                    }
                }
                else if ((EXWellType)((Leaf)w.GetChildByKey((int)EXKeyID.WELL_TYPE)).Value == EXWellType.wtControl)
                {
                    // Several wells from the same control group are allowed; a well from a second
                    // control group throws before any link is written.
                    if (control == null)
                    {
                        control = w;
                        controlID = (int)((Leaf)control.GetChildByKey((int)EXKeyID.EX_GROUP_ID)).Value;
                    }
                    else if ((int)((Leaf)w.GetChildByKey((int)EXKeyID.EX_GROUP_ID)).Value != controlID)
                    {
                        throw new Exception("Too many control groups, please select only one!");
                    }
                }
            }

            // Without a control well in the selection, controlID keeps its starting value of -1
            // and that is what gets written as the link.
            if (treatmentGrpIDList.Count < 1)
            {
                throw new Exception("No treatment groups selected! Please select at least one treatment group!");
            }

            FenleLinPlate PlateObj = (FenleLinPlate)this.Plate;

            Component groupTypeArray = null;

            // No break follows a match, so the last treatment-type entry in the group-type array
            // is the one used.
            for(int i = 0; i < PlateObj.GroupTypeArray.GetSize(); ++i)
            {
                if ((EXWellType)((Leaf)PlateObj.GroupTypeArray.GetChild(i).GetChildByKey((int)EXKeyID.EX_GROUP_TYPE)).Value == EXWellType.wtTreatment)
                {
                    groupTypeArray = PlateObj.GroupTypeArray.GetChild(i).GetChildByKey((int)EXKeyID.EX_GROUP_ARRAY);
                }
            }
       



            int used = 0;
            for (int i = 0; i < treatmentGrpIDList.Count; ++i)
            {
                for (int j = 0; j < groupTypeArray.GetSize(); ++j)
                {
                    Component group = groupTypeArray.GetChild(j);
                    int ggid = (int)((Leaf)group.GetChildByKey((int)EXKeyID.EX_GROUP_ID)).Value;
                    if (ggid == treatmentGrpIDList[i])
                    {
                        ((Leaf)group.GetChildByKey((int)EXKeyID.EX_GROUP_LINK_ID)).Value = controlID;
                        ++used;
                    }
                }
            }

            if (used > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null for empty wells and for any type other than background, control or
        /// treatment; otherwise finds the group with the well's group ID in the matching group-type
        /// entry.
        /// </summary>
        public Component getWellGroup(Component well)
        {
            int grpKey = (int)((Leaf)well.GetChildByKey((int)EXKeyID.WELL_TYPE)).Value;
            int grpIdx = (int)((Leaf)well.GetChildByKey((int)EXKeyID.EX_GROUP_ID)).Value;
            Component group;
            Component gs;
            int key;

            if (grpKey == (int)EXWellType.wtEmpty)
                return null;

            EXKeyID groupType;

            switch ((EXWellType)grpKey)
            {
                case EXWellType.wtBackground:
                    groupType = EXKeyID.EX_BKGGRP;
                    break;
                case EXWellType.wtControl:
                    groupType = EXKeyID.EX_CTLGRP;
                    break;
                case EXWellType.wtTreatment:
                    groupType = EXKeyID.EX_TMTGRP;
                    break;
                default:
                    return null;
            }

            gs = PlateCML.GroupTypeArray.GetChildByKey((int)groupType).GetChildByKey((int)(int)EXKeyID.EX_GROUP_ARRAY);
            int csize1 = gs.GetSize();

            for (int i = 0; i < csize1; i++)
            {
                group = gs.GetChild(i);
                key = (int)((Leaf)group.GetChildByKey((int)EXKeyID.EX_GROUP_ID)).Value;
                if (key == grpIdx)
                    return group;
            }
            return null;
        }

        /// <summary>
        /// Searches every control-type entry for a group whose ID equals linkID and returns its
        /// name; with no match it returns a single space.
        /// </summary>
        public string getGroupNameFromLinkID(int linkID)
        {
            //we need to return the name of the control
            //que up the control array

            Component cg;
            Component cm;


            FenleLinPlate PlateObj = this.Plate as FenleLinPlate;

            cm = PlateObj.GroupTypeArray;
            for (int m = 0; m < cm.GetSize(); m++)
            {
                if ((EXWellType)((Leaf)cm.GetChild(m).GetChildByKey((int)EXKeyID.EX_GROUP_TYPE)).Value == EXWellType.wtControl)
                {
                    cg = cm.GetChild(m).GetChildByKey((int)EXKeyID.EX_GROUP_ARRAY);
                    for (int i = 0, csize1 = cg.GetSize(); i < csize1; i++)
                    {
                        int gID = (int)((Leaf)cg.GetChild(i).GetChildByKey((int)EXKeyID.EX_GROUP_ID)).Value;
                        if (gID == linkID) //find control with matching group ID
                        {
                            return ((Leaf)cg.GetChild(i).GetChildByKey((int)(int)EXKeyID.EX_GROUP_NAME)).Value.ToString();
                        }
                    }
                }
            }
            return " ";
        }

        /// <summary>
        /// Reads the well's type leaf and casts it to the enum without checking its range.
        /// </summary>
        public static EXWellType getWellGroupTypeID(Component well)
        {
            return (EXWellType)((Leaf)well.GetChildByKey((int)EXKeyID.WELL_TYPE)).Value;
        }

        /// <summary>
        /// For bead index bid, background wells get a normalized MFI of 0; any other well whose
        /// normalized MFI is NaN or infinite is set to 0 and flagged as an outlier. Returns true
        /// when at least one such value was replaced.
        /// </summary>
        public bool setOutliersOnBadNormalizedValues(int bid)
        {
            bool retval = false;
            Component WellArray = (Component)mPlate.GetChildByKey((int)EXKeyID.EX_ATTRIBUTE_ARRAY);
            int len = WellArray.GetSize();
            for (int i = 0; i < len; i++)
            {// Wells
                Component wellBIA = WellArray.GetChild(i).GetChild(1); // bead info array associated with this well
                int blen = wellBIA.GetSize(); // length of the bead info array
                if ((EXWellType)((Leaf)WellArray.GetChild(i).GetChildByKey((int)EXKeyID.WELL_TYPE)).Value == EXWellType.wtBackground)
                {
                    ((Leaf)wellBIA.GetChild(bid).GetChildByKey((int)EXKeyID.EX_BIA_N_MFI)).Value = 0.0;
                }
                else
                {
                    double tryit = (double)((Leaf)wellBIA.GetChild(bid).GetChildByKey((int)EXKeyID.EX_BIA_N_MFI)).Value;
                    if (Double.IsInfinity(tryit) || Double.IsNaN(tryit))
                    {
                        retval = true; // we found some bad values
                        ((Leaf)wellBIA.GetChild(bid).GetChildByKey((int)EXKeyID.EX_BIA_N_MFI)).Value = 0.0;
                        ((Leaf)wellBIA.GetChild(bid).GetChildByKey((int)EXKeyID.CML_BIA_OUTLIER)).Value = 1;
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Reloads the file as XML with a null XmlResolver, so external references are not fetched.
        /// Only when it has "__MLx_Template" elements is it run through the extraction stylesheet,
        /// found under the startup path plus the factory data path, and the result is applied onto
        /// the existing mPlate by EXTmpltLoader with a new builder.
        /// </summary>
        private void applyKitTemplate(string filename)
        {
            XmlDocument xdoc = new XmlDocument();
            xdoc.XmlResolver = null;
            xdoc.Load(filename);
            var ntemplate = xdoc.GetElementsByTagName("__MLx_Template");
            String msg = "Stylesheet does not exist to extract template data. ";
            EXFactory factory = new EXFactory();
            String datapath = Application.StartupPath + factory.GetDataPath();
            if (ntemplate.Count > 0)
            {
                string stylesheet = datapath + "styles\\lxdTempExtract.xsl";
                if (File.Exists(stylesheet))
                {
                    XmlDocument xDoc = new XmlDocument();
                    XslCompiledTransform stylesheetOBJ = new XslCompiledTransform();
                    stylesheetOBJ.Load(stylesheet);

                    XmlWriterSettings writerSettings = new XmlWriterSettings();
                    writerSettings.Indent = true;
                    writerSettings.IndentChars = "    ";
                    
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // The transform reads the already loaded document and writes to memory,
                        // which is rewound so the result can be parsed into xDoc.
                        stylesheetOBJ.Transform(xdoc, null, ms);
                        ms.Seek(0, SeekOrigin.Begin);
                        xDoc.Load(ms);
                    }

                    EXPlateBuilder builder = new EXPlateBuilder();
                    EXTmpltLoader loader = new EXTmpltLoader(xDoc, builder, 5, mPlate);
                    loader.BuildObject();
                }
                else
                {
                    XtraMessageBox.Show(msg, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
        }

        /// <summary>
        /// Returns true when the well's value for bead bid breaks the preference threshold;
        /// ThreshType chooses the value, and for "Error Range" ThreshOp chooses it instead and the
        /// group mean and stdev define the band.
        /// </summary>
        public bool CheckWellThreshold(Component well, int bid, EXPreferencesData prefs)
        {
            bool retVal = false;

            int fluorsetting = -1;

            if (prefs.ThreshType == "MFI")
                fluorsetting = (int)EXKeyID.CML_BIA_MEAN_FI;
            else if (prefs.ThreshType == "Normalized MFI")
                fluorsetting = (int)EXKeyID.EX_BIA_N_MFI;
            else if (prefs.ThreshType == "Fold Change")
                fluorsetting = (int)EXKeyID.EX_BIA_F_CHANGE;
            else if (prefs.ThreshType == "Count")
                fluorsetting = (int)EXKeyID.CML_BIA_COUNT;
            else if (prefs.ThreshType == "Error Range")
            {
                if (prefs.ThreshOp == "MFI")
                    fluorsetting = (int)EXKeyID.CML_BIA_MEAN_FI;
                else if (prefs.ThreshOp == "Normalized MFI")
                    fluorsetting = (int)EXKeyID.EX_BIA_N_MFI;
                else if (prefs.ThreshOp == "Fold Change")
                    fluorsetting = (int)EXKeyID.EX_BIA_F_CHANGE;
            }

            double dmfi;

            // Values other than MFI are read through their string form with TryParse, so an
            // unparsable leaf counts as 0; MFI comes from the parent application's GetMFIWithBkg,
            // not from the stored leaf.
            if (fluorsetting != (int)EXKeyID.CML_BIA_MEAN_FI)
            {
                double.TryParse(((Leaf)well.GetChildByKey((int)EXKeyID.EX_BEADINFO_ARRAY).GetChild(bid).GetChildByKey(fluorsetting)).Value.ToString(), out dmfi);
            }
            else
            { //calculate it - only for MFI
                dmfi = mParentManager.ParentExApp.GetMFIWithBkg(well, bid);
            }

            // Checked again here, so a direct call with ShowBelowThresh off always returns false.
            if (prefs.ShowBelowThresh)
            {

                if (prefs.ThreshType.Equals("MFI") || prefs.ThreshType.Equals("Normalized MFI") || prefs.ThreshType.Equals("Count") || prefs.ThreshType.Equals("Fold Change"))
                {
                    double currentValue = -1.0;
                    string currentOperator = "";
                    currentValue = prefs.ThreshValue;
                    currentOperator = prefs.ThreshOp;
                    // A ThreshValue of -1 or an empty operator means no threshold is set; an
                    // operator other than "<" or ">" also leaves the result false. Example:
                    // "Count" with "<" and 50 marks a well whose count is 32.
                    if (currentValue != -1.0 && currentOperator != "")
                    {
                        switch (currentOperator)
                        {
                            case "<":
                                if (dmfi < System.Convert.ToDouble(currentValue))
                                {
                                    retVal = true; // red
                                }
                                break;
                            case ">":
                                if (dmfi > System.Convert.ToDouble(currentValue))
                                {
                                    retVal = true; // red
                                }
                                break;
                        }
                    }
                }
                
                else if (prefs.ThreshType.Equals("Error Range"))
                {
                    // If ThreshOp names none of the three values, mean and stdev stay 0 and the
                    // band collapses to 0..0.
                    double mean = 0.0;
                    double stdev = 0.0;

                    Component wellBI = well.GetChildByKey((int)EXKeyID.EX_BEADINFO_ARRAY).GetChild(bid);
                    if (prefs.ThreshOp.Equals("MFI"))
                    {
                        mean = (double)((Leaf)wellBI.GetChildByKey((int)EXKeyID.EX_BIA_GRP_MEAN)).Value;
                        stdev = (double)((Leaf)wellBI.GetChildByKey((int)EXKeyID.EX_BIA_GRP_STDEV)).Value;
                    }
                    else if (prefs.ThreshOp.Equals("Normalized MFI"))
                    {
                        mean = (double)((Leaf)wellBI.GetChildByKey((int)EXKeyID.EX_BIA_GRP_MEAN_N)).Value;
                        stdev = (double)((Leaf)wellBI.GetChildByKey((int)EXKeyID.EX_BIA_GRP_STDEV_N)).Value;
                    }
                    else if (prefs.ThreshOp.Equals("Fold Change"))
                    {
                        mean = (double)((Leaf)wellBI.GetChildByKey((int)EXKeyID.EX_BIA_GRP_MEAN_FC)).Value;
                        stdev = (double)((Leaf)wellBI.GetChildByKey((int)EXKeyID.EX_BIA_GRP_STDEV_FC)).Value;
                    }
                    // The band is mean plus or minus ThreshValue standard deviations: mean 1000,
                    // stdev 100 and ThreshValue 2 give 800..1200, so a value of 1250 is marked.
                    double lower = mean - (stdev * prefs.ThreshValue);
                    double upper = mean + (stdev * prefs.ThreshValue);
                    if (dmfi < lower || dmfi > upper)
                    {
                        retVal = true; // red
                    }
                }
            }
            return retVal;
        }
    }
}
