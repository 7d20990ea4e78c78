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
    }
}
