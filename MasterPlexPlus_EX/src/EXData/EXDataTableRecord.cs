/*
 * Presents one bead set of one well on a plate as a read-only table row, reading every value from
 * the plate's tree of Component and Leaf nodes. The constructor only stores the plate, the well
 * node, the bead index and an optional threshold map, so nothing in the tree is read until a
 * property is first asked for. Most properties find their Leaf once, through well attributes, the
 * well's bead sets or the plate's bead info, and keep that reference; later reads return the
 * Leaf's current Value without searching again. Group names are not cached and are worked out on
 * each read through a group calculator built over the same plate.
 */
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_UIControls.Threshold;
using System;
using System.Collections.Generic;

namespace MasterPlexPlus_EX.EXData
{
    public class EXDataTableRecord
    {
        private FenleLinPlate m_Plate;
        private Component m_Well;
        /// <summary>
        /// Child index used both in the well's bead sets and in the plate's bead info array, so the
        /// same index must pick matching entries in both.
        /// </summary>
        private int m_Bid;        
        private FenleLinGroupCalc m_GrpCalc;

        /// <summary>
        /// Keyed by well ID; may be null, in which case QCManager returns an empty string.
        /// </summary>
        private Dictionary<int, CSMLxThresholdController.ThresholdMethods> m_qcManager;

        /// <summary>
        /// Each Leaf field below caches the node found on the first read of its property; null
        /// means not looked up yet.
        /// </summary>
        private Leaf mBeadName;
        private Leaf mAddr;
        private Leaf mWellName;
        private Leaf mGrpID;
        private Leaf mMfi;   
             
        private Leaf mBkg;
        private Leaf mMfiAvg;
        private Leaf mMfiStdDev;
        private Leaf mNormalized;
        private Leaf mNormalAvg;
        private Leaf mNormalStdDev;
        private Leaf mFoldChange;
        private Leaf mFoldChangeAvg;
        private Leaf mFoldChangeStdDev;
        private Leaf mCV;
        private Leaf mOutlier;
        private Leaf mCount;
        private Leaf mWellID;
        private Leaf mSampleAmount; 


        public EXDataTableRecord(FenleLinPlate _plate, Component _well, int _bid, Dictionary<int, CSMLxThresholdController.ThresholdMethods> _qcManager ) 
        {
            m_Plate = _plate;
            m_Well = _well;
            m_Bid = _bid; 

            // Built once per record; GroupName and GroupLinkName query it on every read.
            m_GrpCalc = new FenleLinGroupCalc(_plate);
            m_qcManager = _qcManager;
        }

        #region Private Functions
        /// <summary>
        /// Takes the well's attributes child, then the child under the given key; a child that is
        /// not a Leaf comes back as null from the as-cast.
        /// </summary>
        private Leaf GetWellAttrLink(int wellAttrKey)
        {            
            Component wellAttribs = m_Well.GetChildByKey((int)FenleLinDescriptors.kFenleLinWellAttributes);
            return wellAttribs.GetChildByKey(wellAttrKey) as Leaf;
        }
        
        /// <summary>
        /// Goes from the well to its bead sets node, picks child m_Bid, then the keyed child; every
        /// per-bead measurement property reads through here.
        /// </summary>
        private Leaf GetBeadSetLink(int beadsetKey)
        {            
            Component beadSet = m_Well.GetChildByKey((int)FenleLinDescriptors.kFenleLinBeadSets).GetChild(m_Bid);
            return beadSet.GetChildByKey(beadsetKey) as Leaf;
        }
        
        /// <summary>
        /// Reads from the plate-wide bead info array rather than the well, so bead name and
        /// background are the same for every well at this bead index.
        /// </summary>
        private Leaf GetBeadInfoLink(int beadIDkey)
        {            
            Component beadInfo = m_Plate.BeadInfoArray.GetChild(m_Bid);
            return beadInfo.GetChildByKey(beadIDkey) as Leaf;
        }        

        /// <summary>
        /// Maps a well type to the descriptor key of its group list, e.g. wtControl gives
        /// kFenleLinWellControlGroup; wtUnmarked gives -1, which callers test as "no group", and
        /// any other value throws.
        /// </summary>
        private int WellTypeToKeyID(EXWellType welltype )
        {
            switch (welltype)
            {
                case EXWellType.wtBackground:
                    return (int)FenleLinDescriptors.kFenleLinWellBackgroundGroup;
                
                case EXWellType.wtControl:
                    return (int)FenleLinDescriptors.kFenleLinWellControlGroup;

                case EXWellType.wtTreatment:
                    return (int)FenleLinDescriptors.kFenleLinWellTreatmentGroup;     

                case EXWellType.wtUnmarked:
                    return -1;
                      

                default:
                    throw new Exception("Bad WellType: " + welltype.ToString());

            }
        }
        #endregion



        #region Public Properties

        public string BeadName 
        { 
            get
            {
                if( mBeadName == null )
                {                    
                    mBeadName = GetBeadInfoLink((int)FenleLinDescriptors.kFenleLinBeadInfoBeadName);
                }
                // The as-cast yields null rather than throwing if the stored value is not a
                // string.
                return mBeadName.Value as string; 
            }
        }

        public string Addr
        {
            get
            {
                if (mAddr == null)
                {                                        
                    mAddr = GetWellAttrLink((int)FenleLinDescriptors.kFenleLinWellAddress);
                }
                return mAddr.Value.ToString();
            }
        }

        public string WellName
        {
            get
            {               
                if (mWellName == null)
                {
                    mWellName = GetWellAttrLink((int)FenleLinDescriptors.kFenleLinWellName);
                    
                }
                return mWellName.Value.ToString();
            }
        }

        int GroupID
        {
            get
            {
                if (mGrpID == null)
                {                    
                    mGrpID = GetWellAttrLink((int)FenleLinDescriptors.kFenleLinTreatmentCommonGrpID); 
                }
                // The explicit cast unboxes, so the Leaf must hold a boxed int.
                return (int) mGrpID.Value;
                
            }
        }

        public string GroupName
        {
            get
            {
                // Read fresh each time, so a changed sample type shows up on the next read.
                EXWellType welltype = (EXWellType)((Leaf)m_Well.GetChildByKey((int)FenleLinDescriptors.kFenleLinWellSampleType)).Value;
                int keyid = WellTypeToKeyID(welltype);
                // Unmarked wells belong to no group list and show an empty name.
                if (keyid == -1)
                {
                    return "";
                }
                // Asks the group calculator which group in that list holds this well and returns
                // that group's block name.
                return ((Leaf)m_GrpCalc.GetWellGroup(m_Well, keyid).GetChildByKey((int)FenleLinDescriptors.kFenleLinSpecimenBlckGrpName)).Value.ToString();     
            }
        }
       
        public double Mfi
        {
            get
            {
                if (mMfi == null)
                {
                    mMfi = GetBeadSetLink((int)FenleLinDescriptors.kFenleLinBeadSetMfi);
                }
                // Unboxing cast: the Leaf must hold a boxed double or this throws.
                return (double) mMfi.Value;
            }                                                
        }

        double Bkg
        {
            get
            {
                if (mBkg == null)
                {
                    // Background comes from bead info, so it is per bead, not per well.
                    mBkg = GetBeadInfoLink((int)FenleLinDescriptors.kFenleLinBeadInfoBackground);                    
                }
                return (double) mBkg.Value;
            }
        }
      
        /// <summary>
        /// Recomputed on each read; e.g. Mfi 1200 and Bkg 150 give 1050, and the result is negative
        /// when Bkg exceeds Mfi.
        /// </summary>
        public double MfiBkgSub { get { return (Mfi - Bkg); } }

        public double MfiAvg
        { 
            get
            {
                if( mMfiAvg == null )
                {
                    // Returns the stored value as is; nothing is computed in this class.
                    mMfiAvg = GetBeadSetLink( (int )FenleLinDescriptors.kFenleLinBeadSetMfiAverage);
                }
                return (double )mMfiAvg.Value;
            }
        }

        public double MfiStdDev
        {
            get
            {
                if (mMfiStdDev == null )
                {
                    mMfiStdDev = GetBeadSetLink((int)FenleLinDescriptors.kFenleLinBeadSetMfiStdDev);
                }
                return (double)mMfiStdDev.Value;
            }
        }

        public double Normalized
        {
            get
            {
                if (mNormalized == null)
                {
                    mNormalized = GetBeadSetLink((int)FenleLinDescriptors.kFenleLinBeadSetNormalized);
                }
                return (double)mNormalized.Value;
            }
        }

        public double NormalAverage
        {
            get
            {
                if (mNormalAvg == null)
                {
                    mNormalAvg = GetBeadSetLink((int)FenleLinDescriptors.kFenleLinBeadSetAverageNorm);
                }
                return (double)mNormalAvg.Value;
            }
        }

        public double NormalStdDev
        {
            get
            {
                if (mNormalStdDev == null)
                {
                    mNormalStdDev = GetBeadSetLink((int)FenleLinDescriptors.kFenleLinBeadSetStdDevNorm);
                }
                return (double)mNormalStdDev.Value;
            }
        }

        public double FoldChange
        {
            get
            {
                if (mFoldChange == null)
                {
                    mFoldChange = GetBeadSetLink((int)FenleLinDescriptors.kFenleLinBeadSetFoldChgNorm);
                }
                return (double)mFoldChange.Value;
            }
        }

        public double FoldChangeAverage
        {
            get
            {
                if (mFoldChangeAvg == null)
                {
                    mFoldChangeAvg = GetBeadSetLink((int)FenleLinDescriptors.kFenleLinBeadSetAverageFolc);
                }
                return (double)mFoldChangeAvg.Value;
            }
        }

        public double FoldChangeStdDev
        {
            get
            {
                if (mFoldChangeStdDev == null)
                {
                    mFoldChangeStdDev = GetBeadSetLink((int)FenleLinDescriptors.kFenleLinBeadSetStdDevFolc);
                }
                return (double)mFoldChangeStdDev.Value;
            }
        }

        public double CV
        {
            get
            {
                if (mCV == null)
                {
                    mCV = GetBeadSetLink((int)FenleLinDescriptors.kFenleLinBeadSetCV);
                }
                return (double)mCV.Value;
            }
        }

        public bool Outlier
        {
            get
            {
                if (mOutlier == null)
                {
                    mOutlier = GetBeadSetLink((int)FenleLinDescriptors.KCMLxBeadSetOutlier);
                }
                // Only a stored value of exactly 1 counts as an outlier; 0, 2 or any other int
                // reads as false.
                if ((int)mOutlier.Value != 1)
                {
                    return false;
                }
                return true;
            }
        }

        public int Count
        {
            get
            {
                if (mCount == null)
                {
                    mCount = GetBeadSetLink((int)FenleLinDescriptors.kFenleLinBeadSetCount);
                }
                // Unboxed as int, unlike the double-valued bead set fields above.
                return (int)mCount.Value;
            }
        }

        public int WellID
        {
            get
            {
                if (mWellID == null)
                {
                    // Also serves as the lookup key into m_qcManager.
                    mWellID = GetWellAttrLink((int)FenleLinDescriptors.kFenleLinWellID);
                }
                return (int)mWellID.Value;
            }
        }

        public double SampleAmount
        {
            get
            {
            if (mSampleAmount == null)
            {
                // Read from the well's bead set, so it can differ per bead as well as per well.
                mSampleAmount = GetBeadSetLink((int)FenleLinDescriptors.kFenleLinBeadSetSampleAmount);
            }
            return (double)mSampleAmount.Value;
            }
        }


        public string GroupLinkName
        { 
            get
            {
                EXWellType wellType = (EXWellType)((Leaf)m_Well.GetChildByKey((int)FenleLinDescriptors.kFenleLinWellSampleType)).Value;

                // well is control, no need to go find control group
                if (wellType == EXWellType.wtControl)
                {
                    return GroupName;
                }

                // background well returns an empty string
                if (wellType == EXWellType.wtBackground)
                {
                    return "";
                }

                // Only treatment and unmarked wells get here; unmarked gives -1 and an empty name.
                int keyid = WellTypeToKeyID(wellType);
                if (keyid == -1)
                {
                    return "";
                }

                // Finds the treatment group holding this well, whose common group ID points at a
                // control group.
                Component grpComp = m_GrpCalc.GetWellGroup(m_Well, keyid);
                int grpID = (int)((Leaf)grpComp.GetChildByKey((int)FenleLinDescriptors.kFenleLinSpecimenCommonGrpID)).Value;

                // -1 marks a treatment group that is not linked to any control group.
                if (grpID == -1)
                {
                    return "";
                }
                
                // Looks the ID up among control groups; e.g. a treatment group with common ID 3
                // returns the name of the control group whose ID is 3, or an empty string if there
                // is none.
                Component ctrlComp = m_GrpCalc.GetGrpById(WellTypeToKeyID(EXWellType.wtControl), grpID);
                if(ctrlComp != null)
                {
                    return ((Leaf)ctrlComp.GetChildByKey((int)FenleLinDescriptors.kFenleLinSpecimenBlckGrpName)).Value.ToString();
                }
                return "";
            }
        }

        public string QCManager
        {
            get
            {                
                // Both checks are needed: the map may be absent, and a well may have no entry;
                // WellID is cached, so reading it twice does one lookup.
                if( m_qcManager != null &&
                    m_qcManager.ContainsKey(WellID))
                {
                    // Shows the threshold method's enum member name as text.
                    return m_qcManager[WellID].ToString();
                }
                return "";
            }
        }
        #endregion
    }
}
