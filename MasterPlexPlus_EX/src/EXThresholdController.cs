/*
 * Adapts the shared threshold controller to expression data. It limits the offered tabs, reads
 * configurations from the EXFactory data path and builds per-bead threshold data over four
 * metrics. It implements manual thresholding and leaves the standards check empty. ThresholdData
 * is built on first access and then cached. CalculateManual reads each bead's ManualData ranges
 * from it and writes flags into that bead's QCResults map, keyed by well id.
 */
using System;
using System.Collections.Generic;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using DevExpress.XtraEditors;
using MasterPlexPlus_UIControls.Threshold;

namespace MasterPlexPlus_EX {
    /// <summary>
    /// This object is derived from CSMLxThresholdController and contains the methods 
    /// for calculation of different thresholding methods and whether a well has any outliers.
    /// </summary>
    public class EXThresholdController : CSMLxThresholdController {
        /// <summary>
        /// Constructor of EXThresholdController
        /// </summary>
        /// <param name="_plate">plate</param>
        public EXThresholdController(FenleLinPlate _plate)
            : base(_plate) {
            // Only these threshold tabs are offered. Std is the %CV tab, which the base CalculateCV
            // serves; the extrapolated-standards check (CalculateSTD) is not offered here.
            this.m_tabs = ThresholdMethods.Std | ThresholdMethods.NC | ThresholdMethods.Manual | ThresholdMethods.Hll;
        }

        #region Supported Methods

        /// <summary>
        /// Get the path for saving and reading threshold configurations
        /// </summary>
        public override string DataPath {
            // A new EXFactory is created on every read, so the path is not cached.
            get {
                return (new EXFactory()).GetDataPath();
            }
        }

        /// <summary>
        /// This is the reference to thresholded data. It is initialized here only.
        /// </summary>
        public override CSMLxThresholdData ThresholdData {
            // The bead list is read only on the first access; beads added later get no
            // ThresholdValue entry, and indexing ThresholdValue with their id throws
            // KeyNotFoundException.
            get {
                if (this.m_thresholdData == null) {
                    // These names must match the case labels in CalculateManual; a manual range
                    // under any other name is tested against a value of 0.
                    List<string> names = new List<string>();
                    names.Add("Raw MFI");
                    names.Add("Count");
                    names.Add("Norm. MFI");
                    names.Add("Fold Change");

                    this.m_thresholdData = new CSMLxThresholdData();
                    this.m_thresholdData.LLODWellList = new List<int>();
                    this.m_thresholdData.HLODWellList = new List<int>();
                    this.m_thresholdData.ThresholdValue = new Dictionary<int, CSMLxThresholdValue>();
                    foreach (FenleLinBeadInfo beadinfo in this.BeadList) {
                        this.m_thresholdData.ThresholdValue.Add(beadinfo.BeadId, new CSMLxThresholdValue(names));
                    }
                }
                return this.m_thresholdData;
            }
        }

        /// <summary>
        /// To calculate the outliers by manual thresholding.
        /// </summary>
        protected override void CalculateManual() {
            int bid;
            Dictionary<int, ThresholdMethods> pTab;
            Dictionary<string, CMPoint<double>> manualData;
            int wellCount, wellIndex;
            Component well;
            int wellId;
            Component target;
            Boolean anomalousFound;
            double dataValue;

            foreach (FenleLinBeadInfo beadinfo in this.BeadList) {
                bid = beadinfo.BeadId;
                pTab = this.ThresholdData.ThresholdValue[bid].QCResults;

                // Beads without a manual selection are skipped, and this method never removes
                // Manual flags already in their QCResults.
                if (this.ThresholdData.ThresholdValue[bid].ManualSelected) {
                    manualData = this.ThresholdData.ThresholdValue[bid].ManualData;

                    wellCount = this.m_plate.WellArray.GetSize();
                    for (wellIndex = 0; wellIndex < wellCount; wellIndex++) {
                        well = this.m_plate.WellArray.GetChild(wellIndex);
                        wellId = Convert.ToInt32(((Leaf)well.GetChildByKey(FenleLinKeyID.CML_WELLID)).Value);
                        target = well.GetChildByKey(FenleLinKeyID.CML_TARGETARRAY).GetChild(bid);
                        anomalousFound = false;
                        foreach (KeyValuePair<string, CMPoint<double>> data in manualData) {
                            CMPoint<double> region = data.Value;
                            dataValue = 0;
                            switch (data.Key) {
                                case "Raw MFI":
                                    dataValue = Convert.ToDouble(((Leaf)target.GetChildByKey(FenleLinKeyID.CML_MFI)).Value);
                                    break;
                                case "Count":
                                    dataValue = Convert.ToDouble(((Leaf)target.GetChildByKey(FenleLinKeyID.CML_SAMPLECOUNT)).Value);
                                    break;
                                case "Norm. MFI":
                                    dataValue = Convert.ToDouble(((Leaf)target.GetChildByKey(FenleLinKeyID.EX_NORMALIZED)).Value);
                                    break;
                                case "Fold Change":
                                    dataValue = Convert.ToDouble(((Leaf)target.GetChildByKey(FenleLinKeyID.EX_FC)).Value);
                                    break;
                            }
                            // Each range is inclusive, with X as the lower and Y as the upper
                            // bound; the first metric outside its range marks the well and stops
                            // the checks. For example, a Raw MFI range of (100, 5000) flags a well
                            // with MFI 6000 but not one with MFI 5000.
                            if (dataValue < region.X ||
                                dataValue > region.Y) {
                                anomalousFound = true;
                                break;
                            }
                        }
                        if (anomalousFound) {
                            // A well flagged for the first time starts from the empty flag set,
                            // and Manual is OR-ed in so that flags set by other methods remain.
                            if (!pTab.ContainsKey(wellId)) {
                                pTab.Add(wellId, default(ThresholdMethods));
                            }
                            pTab[wellId] = pTab[wellId] | ThresholdMethods.Manual;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// In this class, this operation will not be supported.
        /// </summary>
        protected override void CalculateSTD() {
        }

        #endregion
    }
}
