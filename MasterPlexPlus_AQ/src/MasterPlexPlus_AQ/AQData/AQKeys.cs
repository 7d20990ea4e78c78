namespace MasterPlexPlus_AQ.AQData
{
    /// <summary>
    /// Keys the group calculations use for the plate tree. Each value is the FenleLinKeyID or
    /// AQKeyID key of the same node.
    /// </summary>
    public enum FenleLinBuilderKey : int
    {
        KEY_BEAD_INFO_ARRAY = 6,          // BEADINFOARRAY
        KEY_MFI = 14,                     // MFI
        KEY_WELLTYPE = 21,                // WELLTYPE
        KEY_WELLID = 24,                  // WELLID
        KEY_AQ_TARGETCON = 26,            // WELLDILUTION: a standard well is set back to 1
        KEY_GROUPTYPE = 82,               // GRPTYPEATTR
        KEY_TYPE = 83,                    // GRPTYPEID, the well type of a group type
        KEY_GROUPARRAY = 85,              // GRPARRAY
        KEY_AQ_GC_POINTER = 87,           // GRPATTR
        KEY_GROUPNAME = 88,               // GRPNAME
        KEY_GROUPID = 89,                 // GRPID
        KEY_WELLARRAY = 90,               // WELLIDARRAY
        KEY_AQ_GC = 91,                   // LINKGRPID, the curve a group is linked to
        KEY_STDEV = 158,                  // MFISTDEV
        KEY_AVERAGE = 305,                // MFIAVG
        KEY_EXCLUDED = 343,               // OUTLIERBS
        KEY_AQ_CONCENTRATION = 1048579,   // AQ_STD, the expected concentration
        KEY_AQ_CON = 1048580,             // AQ_CON
        KEY_AQ_OUTLIER = 1048581,         // AQ_CONSTR, "" when the concentration is a number
        KEY_AQ_CONAVG = 1048582,          // AQ_CONAVG
        KEY_AQ_CONSTDEV = 1048583,        // AQ_CONSTDEV
        KEY_AQ_STDDATA_ARRAY = 1048608,   // AQ_LOCALSTDARRAY
        KEY_AQ_POINTER = 1048610,         // AQ_STDDATAATTR
        KEY_AQ_SERIESARRAY = 1048611,     // AQ_DATASERIES
        KEY_AQ_FITFLAG = 1048624,         // AQ_FITFLAG
        KEY_AQ_CURVEID = 1048628,         // AQ_CURVEID
        KEY_AQ_TYPE = 1048630,            // AQ_CURVENAME
        KEY_AQ_EQUATION = 1048888         // AQ_EQUATION
    }

    /// <summary>
    /// Keys the plate and template loaders use, by their names in the older plate files.
    /// </summary>
    public static class MLxKeys
    {
        public const int MLX_SETUPPARAMETERS = 2;        // PLATEATTR
        public const int MLX_LOCAL_STD_ARRAY = 6;        // BEADINFOARRAY
        public const int MLX_REGULARWELL_INFO = 10;      // BEADSETARRAY
        public const int MLX_XVALUE = 14;                // MFI
        public const int MLX_GATECOUNT = 343;            // OUTLIERBS
        public const int MLX_WELL_TYPE = 21;             // WELLTYPE
        public const int MLX_CONCENTRATION_NO = 24;      // WELLID
        public const int MLX_MULTIPLIER = 26;            // WELLDILUTION
        public const int MLX_STAND_DILUTION = 26;
        public const int MLX_VT = 33;                    // PLATEPREFERENCE
        public const int MLX_PASSFAIL_RATIO = 35;        // PLATETYPE
        public const int MLX_CORR_FACTOR = 41;           // LXVERSION
        public const int MLX_PLATE_GROUP1 = 42;          // LXHWSN
        public const int MLX_PLATE_GROUP2 = 134;         // IMPORTFILE
        public const int MLX_GROUPTYPE_ARRAY = 81;       // GRPTYPEARRAY
        public const int MLX_GROUPTYPE_NUMBER = 83;      // GRPTYPEID
        public const int MLX_GRP_LIST_ARRAY = 85;        // GRPARRAY
        public const int MLX_GRP_NAME = 88;              // GRPNAME
        public const int MLX_GROUP_SELECTION = 89;       // GRPID
        public const int MLX_GRP_ID_ARRAY = 90;          // WELLIDARRAY
        public const int MLX_STD_LEVEL = 91;             // LINKGRPID
        public const int MLX_ASSAY_LOW = 107;            // BKGTYPE
        public const int MLX_ASSAY_HIGH = 108;           // SHOWTHRESHOLD
        public const int MLX_ASSAY_UNITS = 109;          // THRESHOLDTYPE
        public const int MLX_ASSAY_OPERATOR = 110;       // THRESHOLDOP
        public const int MLX_ASSAY_VALUE = 111;          // THRESHOLDVAL
        public const int MLX_STDDEVIATION = 158;         // MFISTDEV
        public const int MLX_PLATEMEAN = 305;            // MFIAVG
        public const int MLX_YVALUE = 1048579;           // AQ_STD
        public const int MLX_TREATEDCNCTRN = 1048580;    // AQ_CON
        public const int MLX_CONCENTRAION = 1048580;
        public const int MLX_LOWCONC_COUNT = 1048582;    // AQ_CONAVG
        public const int MLX_MARKERCOUNT = 1048583;      // AQ_CONSTDEV
        public const int MLX_IDENTIFIERGROUP = 1048592;  // AQ_STDGRP
        public const int MLX_STD_ATTRIBUTE_ARRAY = 1048608; // AQ_LOCALSTDARRAY
        public const int MLX_STD_DATA_ATTRIBUTE = 1048610;  // AQ_STDDATAATTR
        public const int MLX_STD_GROUP_ARRAY = 1048611;  // AQ_DATASERIES
        public const int MLX_STANDARD_TYPE = 1048628;    // AQ_CURVEID
        public const int MLX_STAND_COLOR = 1048629;      // AQ_CURVECOLOR
        public const int MLX_STAND_LABEL = 1048630;      // AQ_CURVENAME
    }

    /// <summary>
    /// Keys of an equation (the AQ_EQ* keys) and the GUIDs of the equations the estimator knows.
    /// </summary>
    public static class CMMKeys
    {
        public const int EQUATION = 1048888;
        public const int EQUATION_PARAMS_LIST = 1048889;
        public const int EQUATION_VARS_LIST = 1048890;
        public const int EQUATION_PARAMETER_ID = 1048893;
        public const int EQUATION_PARAMETER_NAME = 1048894;
        public const int EQUATION_PARAMETER_IS_FIXED = 1048895;
        public const int EQUATION_VARIABLE_ID = 1048896;
        public const int EQUATION_VARIABLE_NAME = 1048897;
        public const int EQUATION_VARIABLE_VALUE = 1048898;
        public const int EQUATION_PARAMETER_VALUE = 1048899;
        public const int EQUATION_EXPRESSION = 1048900;
        public const int REG_EQUATION_NAME = 1048901;
        public const int EQUATION_GUID = 1048906;
        public const int EQUATION_INVERSE_EXPRESSION = 1048907;
        public const int EQUATION_DFDX = 1048909;
        public const int EQUATION_MIN_VALUE_EXPRESSION = 1048911;
        public const int EQUATION_MAX_VALUE_EXPRESSION = 1048912;
        public const int EQUATION_IS_WEIGHTED = 1048987;
        public const int MODEL_WEIGHT = 1048988;
        public const int EQUATION_IS_COMPETITIVE_BINDING = 1048989;

        public const string FOURPL_GUID = "{09EC7C33-7BC1-4F23-8611-52F4BEE3D721}";
        public const string FIVEPL_GUID = "{EEDDEEFE-2001-4156-BF57-ABA15A361AC0}";
        // No equation file of these two kinds ships, so no equation carries these values.
        public const string BILINEAR_GUID = null;
        public const string DR_GUID = null;
    }

    /// <summary>
    /// Kinds and keys the builder is asked for when it builds the AQ part of an empty plate.
    /// </summary>
    public static class PlateBuilderConst
    {
        public const int PC_HEADER = 2;                  // PLATEATTR
        public const int PC_OBJLIST = 3;                 // OBJECTSET
        public const int PC_OBJARRAY = 6;                // BEADINFOARRAY
        public const int PS_BEADID = 85;                 // GRPARRAY
        public const int PC_OBJECTARRAY = 1048578;       // OBJECTARRAY
    }

    /// <summary>
    /// Keys of a well's bead results the threshold check reads.
    /// </summary>
    public enum CMWellKeys : int
    {
        kWellBeadList = 10,                   // BEADSETARRAY
        kConcentration = 1048580,             // AQ_CON
        kConcentrationOutOfRangeString = 1048581  // AQ_CONSTR
    }

    /// <summary>
    /// Keys of the standards and group types the extra-standard threshold check reads.
    /// </summary>
    public enum AQIconIds : int
    {
        kStdType_ICON = 83,                   // GRPTYPEID
        kStdType_WellGroupArray_ICON = 85,    // GRPARRAY
        kStdGroup_WellIndexArray_ICON = 90,   // WELLIDARRAY
        kStdIndex_ICON = 91,                  // LINKGRPID
        kAQStandardsData = 1048608,           // AQ_LOCALSTDARRAY
        kStdConcentration_ICON = 1048611,     // AQ_DATASERIES
        kStdState_ICON = 1048624,             // AQ_FITFLAG
        kStdId_ICON = 1048628                 // AQ_CURVEID
    }

    /// <summary>
    /// A standard whose fit state is kGuideExtraState_Use gives the range of the extra-standard
    /// check.
    /// </summary>
    public enum GuideExtraState : int
    {
        kGuideExtraState_Use = (int)FenleLinFitStatus.stsFitted
    }

    /// <summary>
    /// Chart titles kept in the plate attributes.
    /// </summary>
    public enum FenleLinOptionIds : int
    {
        fenleLinAxisTitle = 1048614,          // AQ_CHARTX
        cmlYAxisTitle = 1048615,              // AQ_CHARTY
        cmlChartTitle = 1048616               // AQ_CHARTTITLE
    }

    /// <summary>
    /// Children of one standard curve (AQ_STDDATA).
    /// </summary>
    public enum FenleLinStdIds : int
    {
        cmlBeadGrpRootChild = 1048610,        // AQ_STDDATAATTR
        cmlDataSerChild = 1048611,            // AQ_DATASERIES
        cmlSelFnChild = 1048624,              // AQ_FITFLAG
        cmlRSquareChild = 1048625,            // AQ_RSQUARE
        cmlRMSEChild = 1048627,               // AQ_RMSE
        cmlStdNameChild = 1048630,            // AQ_CURVENAME
        cmlEquationChild = 1048888            // AQ_EQUATION
    }

    /// <summary>
    /// Fit state values of a curve (AQ_FITFLAG).
    /// </summary>
    public enum FenleLinSelectedFn : int
    {
        cmlSelAutoFailed = (int)FenleLinFitStatus.stsFitError
    }

    /// <summary>
    /// Keys of a series element, as FenleLinDataSeries.GetMinValue/GetMaxValue take them.
    /// </summary>
    public enum FenleLinSerElemIds : int
    {
        cmlMfiAvg = MLxKeys.MLX_XVALUE,
        cmlConValue = MLxKeys.MLX_YVALUE
    }

    /// <summary>
    /// Keys of a well's result for one bead (its bead set).
    /// </summary>
    public enum FenleLinRResultIds : int
    {
        cmlRptMFI = 14,                       // MFI
        cmlOutLier = 343,                     // OUTLIERBS
        cmlRptCon = 1048580,                  // AQ_CON
        cmlSelExcluded = 1048581              // AQ_CONSTR
    }

    /// <summary>
    /// Weighting methods in the order of the weight combo and of FenleLinWeight.
    /// </summary>
    public enum FenleLinDataWeightMethod : int
    {
        wmObservedSqr = (int)FenleLinWeight.rwtOneOverYSquare,
        wmObserved = (int)FenleLinWeight.rwtOneOverY,
        wmIndependentSqr = (int)FenleLinWeight.rwtOneOverXSquare,
        wmIndependent = (int)FenleLinWeight.rwtOneOverX
    }

    /// <summary>
    /// The curve id of a standard, matched against the curve link of the unknown groups.
    /// </summary>
    public enum FenleLinGrpIds : int
    {
        cmlGrpID = 1048628                    // AQ_CURVEID
    }

    /// <summary>
    /// Keys the best-fit search (AQBestFit) reads from the plate and from a standard curve.
    /// Partial, so that a product compiling this file can add the names its own files use.
    /// </summary>
    public static partial class Fld_AQ
    {
        public const int CMFD_StdGroup = 1048608;             // AQ_LOCALSTDARRAY
        public const int CMFD_StdGroup_Points = 1048611;      // AQ_DATASERIES
        public const int CMFD_StdModel_RSquared = 1048625;    // AQ_RSQUARE
        public const int CMFD_StdGroup_Error = 1048627;       // AQ_RMSE
        public const int CMFD_StdGroup_Con = 1048832;         // AQ_REGRESSIONARRAY
        public const int CMFD_StdGroup_EqModel = 1048888;     // AQ_EQUATION
    }

    /// <summary>
    /// Keys of the plate's group types the best-fit search reads.
    /// </summary>
    public static partial class Fld_UIC
    {
        public const int CMFD_GroupTypeArray = 81;            // GRPTYPEARRAY
        public const int CMFD_GroupListArray = 85;            // GRPARRAY
    }

    /// <summary>
    /// Keys the best-fit and threshold code reads from a bead's standard curves.
    /// </summary>
    public enum FenleLinStructKey : int
    {
        STD_CURVE = 1048608,                  // AQ_LOCALSTDARRAY
        RSQUARED = 1048625,                   // AQ_RSQUARE
        FENLELIN_KEY_STD_GROUP = 1048628,     // AQ_CURVEID
        FENLELIN_KEY_STD_NAME = 1048630       // AQ_CURVENAME
    }
}

namespace MasterPlexPlus_AQ
{
    /// <summary>
    /// Children of the plate and of a well the curve plotter reads.
    /// </summary>
    public enum FenleLinDataIds : int
    {
        cdOptionStorage = 2,                  // PLATEATTR
        cdResultRoot = 10,                    // BEADSETARRAY
        cdGroupInfo = 85                      // GRPARRAY
    }

    /// <summary>
    /// Position of the unknowns in the plate's group types (Bkg, Std, Ctl, Unk, Reg).
    /// </summary>
    public enum PlateUnknowns : int
    {
        plUnknowns = 3
    }

    /// <summary>
    /// Keys of a group: its curve link and its well ids.
    /// </summary>
    public enum FenleLinGroupIds : int
    {
        cdGrpWells = 90,                      // WELLIDARRAY
        cdGrpID = 91                          // LINKGRPID
    }
}

namespace FactoryProduct.FenleLinData
{
    /// <summary>
    /// Keys of a well and its bead sets the threshold check reads.
    /// </summary>
    public enum FenleLinIconIds : int
    {
        kRFU_Trimmed_ICON = 14,               // MFI
        kEvents_ICON = 16,                    // COUNT
        kWell_Id_ICON = 24                    // WELLID
    }
}
