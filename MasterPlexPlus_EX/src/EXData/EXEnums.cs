namespace MasterPlexPlus_EX.EXData
{
    /// <summary>
    /// Calculation types
    /// </summary>
    public enum EXCalcType
    {
        FCNorm = 0,
        FCNoNorm = 1,
        Norm = 2,
    }

    /// <summary>
    /// Keys of the EX data components
    /// </summary>
    internal enum EXKeyID
    {
        /// <summary>
        /// Every value is 2097152 plus a small offset, which keeps EX keys in their own range away
        /// from the base FenleLin keys.
        /// </summary>
        EX_ATTRIBUTES = 2097154,
        EX_NORMALIZED = 2097155,
        EX_FC = 2097156,
        EX_CV = 2097157,
        EX_NORMALAVG = 2097158,
        EX_NORMALSTDDEV = 2097159,
        EX_FCAVG = 2097160,
        EX_FCSTDDEV = 2097161,
        EX_CONCDIL = 2097162,
        EX_BKGGRP = 2097168,
        EX_TMTGRP = 2097169,
        EX_CTLGRP = 2097170,
        EX_BEADCOLOR = 2097184,
        EX_HKGENE = 2097185,
        EX_CALCTYPE = 2097186,
        EX_NORMTYPE = 2097187,
        EX_ISNORMED = 2097188,
        EX_HKBID = 2097189,
        EX_CONSTVAL = 2097190,
        EX_SINGLEBID = 2097200,

        // The same EX keys under the names the plate application code reads them by.
        EX_BIA_N_MFI = EX_NORMALIZED,
        EX_BIA_F_CHANGE = EX_FC,
        EX_BIA_MFI_CV = EX_CV,
        EX_BIA_GRP_MEAN_N = EX_NORMALAVG,
        EX_BIA_GRP_STDEV_N = EX_NORMALSTDDEV,
        EX_BIA_GRP_MEAN_FC = EX_FCAVG,
        EX_BIA_GRP_STDEV_FC = EX_FCSTDDEV,
        EX_BIA_SAMPLE_AMOUNT = EX_CONCDIL,
        CML_BIA_HOUSE_KEEPER = EX_HKGENE,

        // Base FenleLin keys the plate application code reads under EX names. They lie below
        // 2097152, so EXPlateBuilder.BuildComponent leaves them to the base builder.
        EX_ATTRIBUTE_ARRAY = 8,         // WELLARRAY
        EX_BEADINFO_ARRAY = 10,         // BEADSETARRAY of a well
        CML_BIA_MEAN_FI = 14,           // MFI
        CML_BIA_COUNT = 16,             // COUNT
        WELL_VAR_DESC = 20,             // WELLNAME, the sample name
        WELL_TYPE = 21,                 // WELLTYPE
        WELL_ID = 24,                   // WELLID
        CML_BIA_DILUTION = 26,          // WELLDILUTION
        CML_BIA_BACKGROUND = 43,        // BKGVALUE
        EX_GROUP_TYPE = 83,             // GRPTYPEID
        EX_GROUP_ARRAY = 85,            // GRPARRAY
        EX_GROUP_NAME = 88,             // GRPNAME
        EX_GROUP_ID = 89,               // GRPID
        EX_GROUP_WELL_ID = 90,          // WELLIDARRAY
        EX_GROUP_LINK_ID = 91,          // LINKGRPID
        EX_BIA_GRP_STDEV = 158,         // MFISTDEV
        EX_BIA_GRP_MEAN = 305,          // MFIAVG
        CML_BIA_OUTLIER = 343,          // OUTLIERBS
    }

    /// <summary>
    /// Normalization types
    /// </summary>
    public enum EXNormType
    {
        ByGrp = 0,
        ByPart = 1,
        ByConst = 2,
    }

    /// <summary>
    /// Well types
    /// </summary>
    public enum EXWellType
    {
        wtUnmarked = 0,
        /// <summary>
        /// Well type values are 1, 2 and 4, one bit each, so they can be combined as flags.
        /// </summary>
        wtControl = 1,
        wtBackground = 2,
        wtTreatment = 4,
        // A well in no group, as the group look-up names it.
        wtEmpty = wtUnmarked,
    }
}
