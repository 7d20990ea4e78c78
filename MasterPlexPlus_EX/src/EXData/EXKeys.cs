namespace MasterPlexPlus_EX.EXData
{
    /// <summary>
    /// Keys the data table record reads from a well, its bead sets and the plate's bead infos.
    /// Each value is the FenleLinKeyID or EXKeyID key of the same node.
    /// </summary>
    public enum FenleLinDescriptors : int
    {
        kFenleLinWellAttributes = 27,             // WELLATTR
        kFenleLinBeadSets = 10,                   // BEADSETARRAY
        kFenleLinBeadInfoBeadName = 18,           // BEADNAME
        kFenleLinBeadInfoBackground = 43,         // BKGVALUE
        kFenleLinWellAddress = 25,                // WELLADDR
        kFenleLinWellName = 20,                   // WELLNAME
        kFenleLinWellID = 24,                     // WELLID
        kFenleLinWellSampleType = 21,             // WELLTYPE, the EXWellType of the well
        kFenleLinTreatmentCommonGrpID = 89,       // GRPID, the id of the well's group
        kFenleLinSpecimenBlckGrpName = 88,        // GRPNAME
        kFenleLinSpecimenCommonGrpID = 91,        // LINKGRPID, the control group a group is linked to
        kFenleLinBeadSetMfi = 14,                 // MFI
        kFenleLinBeadSetCount = 16,               // COUNT
        KCMLxBeadSetOutlier = 343,                // OUTLIERBS
        kFenleLinBeadSetMfiAverage = 305,         // MFIAVG
        kFenleLinBeadSetMfiStdDev = 158,          // MFISTDEV
        kFenleLinBeadSetCV = 2097157,             // EX_CV
        kFenleLinBeadSetNormalized = 2097155,     // EX_NORMALIZED
        kFenleLinBeadSetAverageNorm = 2097158,    // EX_NORMALAVG
        kFenleLinBeadSetStdDevNorm = 2097159,     // EX_NORMALSTDDEV
        kFenleLinBeadSetFoldChgNorm = 2097156,    // EX_FC
        kFenleLinBeadSetAverageFolc = 2097160,    // EX_FCAVG
        kFenleLinBeadSetStdDevFolc = 2097161,     // EX_FCSTDDEV
        kFenleLinBeadSetSampleAmount = 2097162,   // EX_CONCDIL, the sample amount
        kFenleLinWellBackgroundGroup = 2097168,   // EX_BKGGRP
        kFenleLinWellTreatmentGroup = 2097169,    // EX_TMTGRP
        kFenleLinWellControlGroup = 2097170       // EX_CTLGRP
    }

    /// <summary>
    /// Key of a bead info the background look-up reads.
    /// </summary>
    public enum KeyID : int
    {
        CML_BIA_BACKGROUND = 43                   // BKGVALUE
    }

    /// <summary>
    /// The plate's group types (children of the group type array), by well type.
    /// </summary>
    public static class plateatt
    {
        public const int background = 2097168;    // EX_BKGGRP
        public const int treatment = 2097169;     // EX_TMTGRP
        public const int control = 2097170;       // EX_CTLGRP
    }

    /// <summary>
    /// Keys of a well's attributes.
    /// </summary>
    public static class wellfield
    {
        public const int grptype = 21;            // WELLTYPE, the EXWellType of the well
        public const int wellid = 24;             // WELLID
        public const int row = 256;               // WELLROW, counted from 1
        public const int col = 257;               // WELLCOL, counted from 1
    }

    /// <summary>
    /// Keys of a group: its id and the ids of its wells.
    /// </summary>
    public static class grouping
    {
        public const int grpid = 89;              // GRPID
        public const int welllist = 90;           // WELLIDARRAY
    }

    /// <summary>
    /// The attribute set of a group, which holds its id, name and the control group it is linked
    /// to.
    /// </summary>
    public static class Grouping
    {
        public const int groupiscontrolby = 87;   // GRPATTR
    }

    /// <summary>
    /// The plate's list of analytes.
    /// </summary>
    public static class treatment
    {
        public const int beadInfoList = 6;        // BEADINFOARRAY
    }
}

namespace MasterPlexPlus_EX
{
    /// <summary>
    /// Keys of the plate tree under the names the EX code gives them. Inside the EX namespaces
    /// this class stands before the global FenleLinKeyID enumeration, and its members are plain
    /// numbers, as the calls that take a key expect.
    /// </summary>
    public static class FenleLinKeyID
    {
        public const int CML_WELLARRAY = 8;                 // WELLARRAY
        public const int CML_TARGETARRAY = 10;              // BEADSETARRAY
        public const int CML_MFI = 14;                      // MFI
        public const int CML_SAMPLECOUNT = 16;              // COUNT
        public const int CML_SAMPLEID = 20;                 // WELLNAME
        public const int CML_POSITIONTYPE = 21;             // WELLTYPE
        public const int CML_WELLID = 24;                   // WELLID
        public const int ATTRIBUTES = 27;                   // WELLATTR
        public const int CML_BKGMFI = 43;                   // BKGVALUE
        public const int CML_TYPE_TYPE = 83;                // GRPTYPEID
        public const int CML_GROUPLIST = 85;                // GRPARRAY
        public const int CML_TITLE = 88;                    // GRPNAME
        public const int NAME = 88;                         // GRPNAME
        public const int CML_GROUP_ID = 89;                 // GRPID
        public const int CML_LINK = 91;                     // LINKGRPID
        public const int CML_ROW = 256;                     // WELLROW
        public const int CML_COL = 257;                     // WELLCOL
        public const int CML_GROUP_MFIAVG = 305;            // MFIAVG
        public const int EX_IGNORE = 343;                   // OUTLIERBS
        public const int EX_NORMALIZED = 2097155;           // EX_NORMALIZED
        public const int EX_FC = 2097156;                   // EX_FC
        public const int EX_NORMALAVG = 2097158;            // EX_NORMALAVG
        public const int EX_SAMPLEAMOUNT = 2097162;         // EX_CONCDIL
    }

    /// <summary>
    /// Keys of the plate tree under the names of the earlier data model, as the EX plate builder,
    /// the data table and the dashboard ask for them.
    /// </summary>
    public static class MLxCMLBase
    {
        public enum FenleLinKeyID : int
        {
            PRODUCT = 28,                   // PRONAME, in the plate attributes
            GROUPTYPE = 81,                 // GRPTYPEARRAY
            OBJECTSET = 3,                  // OBJECTSET: Build keys the new set by its second key
            ATTRIBUTES = 1048578,           // OBJECTARRAY: Build(ATTRIBUTES, OB_COUNTS) makes a group type's group list
            OB_COUNTS = 85,                 // GRPARRAY, the group list of a group type
            OBJECTS = 3,                    // OBJECTSET: Build(OBJECTS, OBJECT) makes a group type's attribute set
            OBJECT = 82,                    // GRPTYPEATTR
            TYPEKEY = 83,                   // GRPTYPEID, the well type of a group type
            NAME = 84,                      // GRPTYPENAME, the stem of the names of its groups
            BEADINFO = 6,                   // BEADINFOARRAY
            RESULTS = 10                    // BEADSETARRAY
        }
    }
}
