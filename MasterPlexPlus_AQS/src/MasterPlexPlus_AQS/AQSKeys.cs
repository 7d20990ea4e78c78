namespace MasterPlexPlus_AQS
{
    /// <summary>
    /// Keys for GetChildByKey under the names the AQS window and its helpers use. Each value is
    /// the FenleLinKeyID or AQKeyID key of the same node (named in the comment), so data built by
    /// the plate builders is found under either name.
    /// </summary>
    internal enum PlateChild : int
    {
        ExperimentInfo = 2,               // PLATEATTR
        BeadInfoArray = 6,                // BEADINFOARRAY
        Array_of_Wells = 8                // WELLARRAY
    }

    /// <summary>
    /// Leaves of the plate header (PLATEATTR).
    /// </summary>
    internal enum ExperimentInfo : int
    {
        Product_Name = 28,                // PRONAME
        Simultaneous_Analysis = 1048617   // AQ_ISBB0, set on a binding-assay (B/B0 %) plate
    }

    /// <summary>
    /// Leaves of a well's result for one analyte (its bead set) and of its group; the display
    /// choices of the grid map to these, and the grid edit handler switches on them.
    /// </summary>
    internal enum StandardData : int
    {
        MfiRegression = 14,               // MFI
        MfiStdev = 158,                   // MFISTDEV
        MfiAverage = 305,                 // MFIAVG
        Outlier = 343,                    // OUTLIERBS
        GroupName = 88,                   // GRPNAME
        WellLinks = 91,                   // LINKGRPID, the curve a group is linked to
        Concentration = 1048579,          // AQ_STD, the independent (x) value of a standard
        ConcentrationString = 1048581,    // AQ_CONSTR, "<" / ">" mark of a concentration
        ConAverage = 1048582,             // AQ_CONAVG
        ConStdev = 1048583,               // AQ_CONSTDEV
        Raw = 1048584                     // AQ_RAW, the MFI before the B/B0 % conversion
    }

    /// <summary>
    /// Leaves of a well's attributes (WELLATTR).
    /// </summary>
    internal enum WellData : int
    {
        WellName = 20,                    // WELLNAME
        Dilution = 26,                    // WELLDILUTION
        Row = 256,                        // WELLROW
        Col = 257                         // WELLCOL
    }

    internal enum BeadInfo : int
    {
        Bead_Name = 18                    // BEADNAME
    }

    internal enum PlateSubChild : int
    {
        AnalyteAnalysis = 10              // BEADSETARRAY
    }

    internal enum WellGroupType : int
    {
        WELL_GROUP_TYPE_ENUM = 83,        // GRPTYPEID, the MLxWellType of a group type
        ARRAY_OF_WELL_GROUP_SECTION_INFO = 85 // GRPARRAY
    }

    internal enum WellGroupSecInfo : int
    {
        ARRAY_OF_WELL_NUMBER = 90         // WELLIDARRAY
    }

    internal enum EquationData : int
    {
        FENLELIN_Equation = 1048888       // AQ_EQUATION
    }

    internal enum MLxPlate : int
    {
        STANDARD_ARRAY = 1048592,         // AQ_STDGRP
        CONTROL_ARRAY = 1048594           // AQ_CTLGRP
    }

    internal enum MLxGroup : int
    {
        DATA_ARRAY = 27                   // WELLATTR
    }

    internal enum MLxWell : int
    {
        TYPE = 21,                        // WELLTYPE
        DILUTION = 26                     // WELLDILUTION
    }

    internal enum MLxUnknown : int
    {
        BEAD_ID = 1048640,                // AQ_SINGLEBID, the analyte of a single-plex well
        BEAD_CONCENTRATION = 1048579      // AQ_STD
    }

    internal enum ComponentKeyID : int
    {
        CMPNT_BEAD_DATA = 10,             // BEADSETARRAY
        CMPNT_ID = 24,                    // WELLID
        CMPNT_WELL_DIL_FACTOR = 26,       // WELLDILUTION
        CMPNT_WELL_SALVTN1 = 256,         // WELLROW
        CMPNT_WELL_SALVTN2 = 257,         // WELLCOL
        CMPNT_DQ_SEQUENCE = 1048579       // AQ_STD
    }

    /// <summary>
    /// Kinds and keys the builder and the fill dialogs are given: the equation list of the window
    /// (an object array of items, each an .eqt root and its index), the key the standard values
    /// are filled under and the grid type of the dilution fill.
    /// </summary>
    internal enum CompType : int
    {
        Arr_AQSEquations = 1048578,       // OBJECTARRAY
        Cls_AQSEquationsArr = 1048903,    // AQ_EQINFOARRAY
        Cls_AQSEquationsArr_NAME = 1048905, // AQ_EQINFOID
        Cls_AQSEquations = 1048834,       // AQ_EQATTR, root of an .eqt file
        Cmpnt_AQSReport = 1048579,        // AQ_STD
        Cls_AQCoreCmpnt = 1048579,        // AQ_STD
        Cls_AQReport = 26                 // WELLDILUTION
    }

    /// <summary>
    /// Standard curves of a bead info and the key standard values are pasted under.
    /// </summary>
    internal enum FluorescenceKeys : int
    {
        KstandardVE = 1048608,            // AQ_LOCALSTDARRAY
        KstandardVEGroup = 1048628,       // AQ_CURVEID
        Kstandard = 1048579               // AQ_STD
    }

    internal enum BeadKeys : int
    {
        Kbeadinfosection = 27,            // WELLATTR
        Kbeadinfoid = 24                  // WELLID
    }

    /// <summary>
    /// Keys of wells and groups the group calculation reads and writes.
    /// </summary>
    internal enum SubComponent : int
    {
        THREEMASKARRAY = 10,              // BEADSETARRAY
        REDMEDIAN = 14,                   // MFI
        WELLTYPE = 21,                    // WELLTYPE
        WELLLINK = 24,                    // WELLID, a well as listed in a group
        WELLCONC = 26,                    // WELLDILUTION, set back to 1 on a standard
        WELLFITTING = 27,                 // WELLATTR
        GROUPARRAY = 85,                  // GRPARRAY
        GROUPATTRIBUTES = 87,             // GRPATTR
        GROUPNAME = 88,                   // GRPNAME
        WELLINDEX = 89,                   // GRPID, a group's id and the group of a well
        WELLARRAY_FenleLin = 90,          // WELLIDARRAY
        GROUPLINKED = 91,                 // LINKGRPID
        COMPAT_ISOUTLIER = 343            // OUTLIERBS
    }
}

namespace MasterPlexPlus_AQ.AQData
{
    /// <summary>
    /// Keys the AQS threshold check reads from the plate and from a well.
    /// </summary>
    internal static class Fld_CM
    {
        public const int CMFD_ExpType = 2;                  // PLATEATTR
        public const int CMFD_ExpTypeMFIBB0 = 1048617;      // AQ_ISBB0
        public const int CMFD_WellType = 27;                // WELLATTR
        public const int CMFD_WT_BeadID = 1048640;          // AQ_SINGLEBID
        public const int CMFD_WT_WellID = 24;               // WELLID
        public const int CMFD_WellDataArray = 10;           // BEADSETARRAY
    }

    /// <summary>
    /// The AQS threshold check's names for a bead's standard curves and a well's results.
    /// </summary>
    static partial class Fld_AQ
    {
        public const int CMFD_Y_Value = 14;                 // MFI
        public const int CMFD_X_Value = 1048579;            // AQ_STD
        public const int CMFD_Conc_Value = 1048580;         // AQ_CON
        public const int CMFD_Conc_Formula = 1048581;       // AQ_CONSTR
        public const int CMFD_StdGroup_StdType = 1048624;   // AQ_FITFLAG, 2 = fitted
        public const int CMFD_StdGroup_ID = 1048628;        // AQ_CURVEID
    }

    /// <summary>
    /// The AQS threshold check's names for the plate's group types and groups.
    /// </summary>
    static partial class Fld_UIC
    {
        public const int CMFD_GroupTypeColor = 83;          // GRPTYPEID
        public const int CMFD_GroupList = 85;               // GRPARRAY
        public const int CMFD_WellMembers = 90;             // WELLIDARRAY
        public const int CMFD_GroupID = 91;                 // LINKGRPID
    }
}
