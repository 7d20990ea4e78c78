/*
 * Gives int names to FenleLinKeyID values so that plate-tree XML keys can be compared or looked up
 * as plain ints. Each constant is cast from the enum, so a renumbered enum member carries through
 * without edits here. The nested Tags class repeats some of the same values under other names, and
 * several constants share one value. The _IDX constants are child positions, not key numbers.
 */
namespace FactoryProduct
{
    /// <summary>
    /// Named XML keys of the plate tree (the numbers of FenleLinKeyID), as the loaders, the
    /// pipette and the plate accessors reach them.
    /// </summary>
    public static class FenleLinKeys
    {
        /// <summary>
        /// Plate-level keys: the plate header and the three arrays beneath it.
        /// </summary>
        public const int CML_PLATE_HEADER = (int)FenleLinKeyID.PLATEATTR;
        public const int CML_BEAD_INFO_ARRAY = (int)FenleLinKeyID.BEADINFOARRAY;
        public const int CML_WELL_ARRAY = (int)FenleLinKeyID.WELLARRAY;
        public const int CML_GROUP_TYPE_ARRAY = (int)FenleLinKeyID.GRPTYPEARRAY;

        // Child order of the plate built by FenleLinPlateBuilder.BuildEmptyPlate.
        public const int CML_WELL_ARRAY_IDX = 0;
        /// <summary>
        /// These are indexes into the plate's child list, unlike the key numbers around them, so
        /// they are not compared with the key constants.
        /// </summary>
        public const int CML_BEAD_INFO_ARRAY_IDX = 1;
        public const int CML_GROUP_TYPE_ARRAY_IDX = 2;

        /// <summary>
        /// Well keys: the well header and its fields. CML_MCOUNT and CML_PRIORITY map to FENLELIN_
        /// members whose names differ from their own.
        /// </summary>
        public const int CML_HEADER = (int)FenleLinKeyID.WELLATTR;
        public const int CML_WID = (int)FenleLinKeyID.WELLID;
        public const int CML_WELL_NAME = (int)FenleLinKeyID.WELLNAME;
        public const int CML_ADDRR = (int)FenleLinKeyID.WELLADDR;
        public const int CML_ROW = (int)FenleLinKeyID.WELLROW;
        public const int CML_COL = (int)FenleLinKeyID.WELLCOL;
        public const int CML_DSPFACT = (int)FenleLinKeyID.WELLDILUTION;
        public const int CML_MCOUNT = (int)FenleLinKeyID.FENLELIN_BEADSETSIZE;
        public const int CML_PRIORITY = (int)FenleLinKeyID.FENLELIN_REPLICAID;

        /// <summary>
        /// Beadset keys inside a well. CML_BEAD_INFO has the same value as CML_BEAD_ID below (both
        /// BEADIDX), so one switch cannot have a case for each.
        /// </summary>
        public const int CML_BEADSET_ARRAY = (int)FenleLinKeyID.BEADSETARRAY;
        public const int CML_RVAL_R = (int)FenleLinKeyID.MFI;
        public const int CML_EVT_RCOUNT = (int)FenleLinKeyID.COUNT;
        public const int CML_HIDDEN = (int)FenleLinKeyID.OUTLIERBS;
        public const int CML_BEAD_INFO = (int)FenleLinKeyID.BEADIDX;

        public const int CML_BEAD_INFO_HEADER = (int)FenleLinKeyID.BEADINFO;
        public const int CML_REGION_NAME = (int)FenleLinKeyID.BEADNAME;
        public const int CML_BEAD_ID = (int)FenleLinKeyID.BEADIDX;
        public const int CML_BACKGROUND = (int)FenleLinKeyID.BKGVALUE;
        public const int CML_SUBTRACT = (int)FenleLinKeyID.FENLELIN_SUBTRACTBKG;

        /// <summary>
        /// The same keys under the names the clipboard uses.
        /// </summary>
        public static class Tags
        {
            /// <summary>
            /// kTagCurWell equals CML_HEADER (WELLATTR). A tag and a CML_ constant cast from the
            /// same enum member are interchangeable ints.
            /// </summary>
            public const int kTagCurWell = (int)FenleLinKeyID.WELLATTR;
            public const int kTagRow = (int)FenleLinKeyID.WELLROW;
            public const int kTagCol = (int)FenleLinKeyID.WELLCOL;
            public const int kTagWellType = (int)FenleLinKeyID.WELLTYPE;
            public const int kTagGrpIDRef = (int)FenleLinKeyID.GRPID;
            public const int kTagGroup = (int)FenleLinKeyID.GRPATTR;
            public const int kTagGroupName = (int)FenleLinKeyID.GRPNAME;
            public const int kTagSampleName = (int)FenleLinKeyID.WELLNAME;
            public const int kTagAnalyte = (int)FenleLinKeyID.BEADNAME;
            public const int kTagBeadID = (int)FenleLinKeyID.BEADIDX;
            public const int kTagBeadsets = (int)FenleLinKeyID.BEADSETARRAY;
            public const int kTagMFI = (int)FenleLinKeyID.MFI;
            /// <summary>
            /// kTagID equals CML_WID, and kTagText equals CML_ADDRR, despite the different names.
            /// </summary>
            public const int kTagID = (int)FenleLinKeyID.WELLID;
            public const int kTagText = (int)FenleLinKeyID.WELLADDR;
            /// <summary>
            /// Group-type keys, which have no CML_ counterpart in this class.
            /// </summary>
            public const int kTagGroupType = (int)FenleLinKeyID.GRPTYPEATTR;
            public const int kTagGroupTypeID = (int)FenleLinKeyID.GRPTYPEID;
            public const int kTagGroupTypeGrp = (int)FenleLinKeyID.GRPARRAY;
        }
    }
}
