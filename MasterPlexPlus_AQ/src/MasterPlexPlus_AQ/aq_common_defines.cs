namespace MasterPlexPlus_AQ
{
    // gui action delegate
    public delegate void Set(object sender, bool set);
    /// <summary>
    /// success reports whether the filling action completed.
    /// </summary>
    public delegate void Fill(object sender, bool success);

    /// <summary>
    /// Each value is a key for GetChildByKey. A value must name the same child wherever it is
    /// written and read, so changing one breaks lookups of data built with the old number.
    /// </summary>
    internal enum AQKeyID : int
    {
        AQ_ATTRIBUTES = 1048578,  // key value for AQ if attach to plate

        // aq results
        AQ_STD = 1048579,
        /// <summary>
        /// AQ_CON holds a well bead's numeric concentration, and AQ_CONSTR holds its "&lt;" or
        /// "&gt;" out-of-range mark.
        /// </summary>
        AQ_CON = 1048580,
        AQ_CONSTR = 1048581,
        AQ_CONAVG = 1048582,
        AQ_CONSTDEV = 1048583,
        AQ_RAW = 1048584,

        //  standard and well-group attributes
        AQ_STDGRP = 1048592,              // groups
        AQ_UNKGRP = 1048593,
        AQ_CTLGRP = 1048594,
        AQ_BKGGRP = 1048595,
        AQ_REGGRP = 1048596,

        AQ_LOCALSTDARRAY = 1048608,       // local storage for standard fitting results

        AQ_STDDATA = 1048609,             // standard StandardData structure
        AQ_STDDATAATTR = 1048610,         // group attributes
        AQ_DATASERIES = 1048611,          // data series

        AQ_SERIESELEMENT = 1048613,       // data series element

        // add curves at the end of dataseries 
        AQ_CHARTX = 1048614,
        AQ_CHARTY = 1048615,
        AQ_CHARTTITLE = 1048616,
        AQ_ISBB0 = 1048617,

        /// <summary>
        /// Holds a FenleLinFitStatus value.
        /// </summary>
        AQ_FITFLAG = 1048624,
        AQ_RSQUARE = 1048625,
        AQ_STDUNIT = 1048626,
        AQ_RMSE = 1048627,

        /// <summary>
        /// Matched against a group's link id to choose the standard curve.
        /// </summary>
        AQ_CURVEID = 1048628,
        AQ_CURVECOLOR = 1048629,
        AQ_CURVENAME = 1048630,

        AQ_SINGLEBID = 1048640,

        AQ_BEADCOLOR = 1048641,

        AQ_REGRESSIONARRAY = 1048832,

        // equation  
        AQ_EQATTR = 1048834,
        AQ_EQUATION = 1048888,
        AQ_PARAMARRAY = 1048889,
        AQ_VARIABLEARRAY = 1048890,
        AQ_EQPARAMETER = 1048891,
        AQ_EQVARIABLE = 1048892,

        AQ_EQPARAMID = 1048893,
        AQ_EQPARAMNAME = 1048894,
        AQ_EQFIXEDPARAM = 1048895,
        AQ_EQVARID = 1048896,
        AQ_EQVARNAME = 1048897,
        AQ_EQVARVAL = 1048898,
        AQ_EQPARAMVAL = 1048899,
        AQ_EQEXPRESSION = 1048900,
        AQ_EQNAME = 1048901,
        AQ_EQEXPRHANDLE = 1048902,

        AQ_EQINFOARRAY = 1048903,
        AQ_EQINFO = 1048904,
        AQ_EQINFOID = 1048905,
        AQ_EQGUID = 1048906,

        AQ_EQINVEXPRESSION = 1048907,
        AQ_EQINVEXPRHANDLE = 1048908,

        AQ_EQPARAMDFEXPR = 1048909,
        AQ_EQPDFEXPRHANDLE = 1048910,

        AQ_MINRANGEEXPR = 1048911,
        AQ_MAXRANGEEXPR = 1048912,

        AQ_USEWEIGHT = 1048987,
        AQ_WEIGHTMETHOD = 1048988,

        AQ_COMPETITIVECURVE = 1048989,

        // Names the form and the builder use for keys of the plate tree (FenleLinKeyID) and for
        // the keys above.

        // well
        AQ_WELLINFO = 27,                 // well attributes (WELLATTR)
        AQ_WELL_ASSAYRESULTS = 27,
        AQ_BEADSETARRAY = 10,             // one bead set per analyte (BEADSETARRAY)
        AQ_WELL_BEAD_RESULTS = 10,
        AQ_WELL_NAME = 20,
        AQ_WELL_TYPE = 21,
        AQ_WELL_ID = 24,
        AQ_SAMPLE_DILUTION = 26,          // dilution of a sample (WELLDILUTION)
        AQ_WELL_ROW = 256,
        AQ_WELL_COL = 257,

        // bead set of a well; a series element shares these leaves with its well
        AQ_FL = 14,                       // MFI
        AQ_RSLT_MFI = 14,
        AQ_RSLT_CNT_ASSAY = 16,           // bead count
        AQ_BEADFRAME = 305,               // MFI average of the replicates
        AQ_RSLT_MFI_AVE = 305,
        AQ_EU = 158,                      // MFI stdev of the replicates
        AQ_RSLT_MFI_STDEV = 158,
        AQ_OUTLIER = 343,                 // outlier flag (OUTLIERBS)
        AQ_RSLT_STDOUTLIER = 343,
        AQ_RSLT_STANDARD = 1048579,       // = AQ_STD
        AQ_SAMPLE_ALPHA = 1048579,
        AQ_RSLT_CONC = 1048580,           // = AQ_CON
        AQ_RSLT_CONC_SAMPLE_CONC = 1048581, // = AQ_CONSTR
        AQ_RSLT_CONC_AVE = 1048582,
        AQ_RSLT_CONC_STDEV = 1048583,

        // bead info
        AQ_INFO_BACKVALUE = 43,           // background value (BKGVALUE)
        AQ_INFO_RUNDATA = 1048608,        // = AQ_LOCALSTDARRAY
        AQ_ASSAY_PROTOINFO = 1048610,     // = AQ_STDDATAATTR
        AQ_ASSAYPROTOINFO_STDTYPE = 1048628, // = AQ_CURVEID
        AQ_STD_COLOR = 1048629,           // = AQ_CURVECOLOR
        AQ_STD_GROUPNAME = 1048630,       // = AQ_CURVENAME

        // groups
        AQ_GROUP = 85,                    // groups of a group type (GRPARRAY)
        AQ_GROUP_NAME = 88,
        AQ_GROUP_ID = 89,
        AQ_GROUP_INDICES = 90,            // well ids of a group (WELLIDARRAY)
        AQ_GROUP_SID = 91,                // curve a group is linked to (LINKGRPID)

        // equation list of the form: an array of items, each holding one loaded .eqt and its
        // index
        AQ_EQS = 1048578,                 // built as an object array (OBJECTARRAY)
        AQ_EQ = 1048903,                  // = AQ_EQINFOARRAY
        AQ_EQ_ITEM = 1048904,             // = AQ_EQINFO
        AQ_EQ_INDEX = 1048905,            // = AQ_EQINFOID
        AQ_EQ_DATA = 1048834              // root of an .eqt file, = AQ_EQATTR
    }

    /// <summary>
    /// Outlier flag values written to a bead set (OUTLIERBS); the grid reads 1 as an outlier.
    /// </summary>
    internal static class TriState
    {
        public const int False = 0;
        public const int True = 1;
    }
}
