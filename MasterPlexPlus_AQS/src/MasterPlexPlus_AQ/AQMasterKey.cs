namespace MasterPlexPlus_AQ
{
    /// <summary>
    /// Keys for components in the plate tree. Values are stored with plate data, so changing one
    /// breaks reading saved plates.
    /// </summary>
    internal enum AQKeyID
    {
        AQ_ATTRIBUTES = 1048578,
        AQ_STD = 1048579,
        AQ_CON = 1048580,
        AQ_CONSTR = 1048581,
        AQ_CONAVG = 1048582,
        AQ_CONSTDEV = 1048583,
        AQ_RAW = 1048584,

        /// <summary>
        /// Group-type keys; CreateAGroup maps each well type to one of these.
        /// </summary>
        AQ_STDGRP = 1048592,
        AQ_UNKGRP = 1048593,
        AQ_CTLGRP = 1048594,
        AQ_BKGGRP = 1048595,
        AQ_REGGRP = 1048596,

	// standard data array, which is used for each specific fitting


        // for AQ_STDDATA
        // in this child will be stored all data in chart element
        // each is a chart with all informations
        AQ_LOCALSTDARRAY = 1048608,
        AQ_STDDATA = 1048609,

        // this will only store all parameters info, each STDDATA will have this
        AQ_STDDATAATTR = 1048610,

        AQ_DATASERIES = 1048611,
        AQ_SERIESELEMENT = 1048613,
        AQ_CHARTX = 1048614,
        AQ_CHARTY = 1048615,
        AQ_CHARTTITLE = 1048616,
        AQ_ISBB0 = 1048617,
        AQ_FITFLAG = 1048624,
        AQ_RSQUARE = 1048625,
        AQ_STDUNIT = 1048626,
        AQ_RMSE = 1048627,
        AQ_CURVEID = 1048628,
        AQ_CURVECOLOR = 1048629,
        AQ_CURVENAME = 1048630,

        /// <summary>
        /// Key of the analyte id inside a well's fitting data; GetSingleBid reads it.
        /// </summary>
        AQ_SINGLEBID = 1048640,
        AQ_BEADCOLOR = 1048641,

        AQ_REGRESSIONARRAY = 1048832,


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

        // Names the AQS window and the shared QT files use for keys of the plate tree
        // (FenleLinKeyID) and for the keys above.
        AQ_BEADSETARRAY = 10,             // BEADSETARRAY, one bead set per analyte
        AQ_FL = 14,                       // MFI
        AQ_WELLTYPE = 21,                 // WELLTYPE
        AQ_WELLINFO = 27,                 // WELLATTR
        AQ_BEAD = 27,
        AQ_GRPARR = 85,                   // GRPARRAY
        AQ_GRPID = 89,                    // GRPID, a group's id and the group of a well
        AQ_WELL_LIST = 90,                // WELLIDARRAY
        AQ_REG = 91,                      // LINKGRPID, the curve a group is linked to
        AQ_EU = 158,                      // MFISTDEV
        AQ_BEADFRAME = 305,               // MFIAVG
        AQ_OUTLIER = 343,                 // OUTLIERBS
        AQ_EXCLUSION = 343,               // a bead set of another analyte is left out
        AQ_ORIGINALMFI = 1048584,         // = AQ_RAW, the MFI kept by the B/B0 % plate
        AQ_BKG = 1048595,                 // = AQ_BKGGRP
        AQ_STDDATAS = 1048608,            // = AQ_LOCALSTDARRAY
        AQ_PARAMS = 1048610,              // = AQ_STDDATAATTR
        AQ_ANALYTEID = 1048640,           // = AQ_SINGLEBID
        /// <summary>
        /// The analyte's index in the import is written only where a bead info has this leaf;
        /// no builder adds one.
        /// </summary>
        AQ_ANALYTEIDX = 1048642
    }
    /// <summary>
    /// Same shape as the Set delegate in MasterPlexPlus_AQS but a separate type.
    /// </summary>
    public delegate void Set(object sender, bool set);
}
