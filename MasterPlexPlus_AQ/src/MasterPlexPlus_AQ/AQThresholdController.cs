/*
 * Applies threshold QC for one FenleLinPlate on top of CSMLxThresholdController. For each bead,
 * wells are flagged when a manually chosen range for raw MFI, count or concentration is exceeded.
 * Wells are also flagged when their concentration falls outside the concentration span of the
 * extra standard their well group is tied to. Results go into each bead's QCResults dictionary,
 * keyed by well index, with flags OR-ed so several methods can mark the same well. Both
 * calculations reach the per-bead data through the lazily built ThresholdData property, indexed by
 * bead id.
 */
using System;
using System.Collections.Generic;
using MasterPlexPlus_UIControls.Threshold;
using FactoryProduct.FenleLinData;
using FactoryProduct;
using MasterPlexPlus_AQ.AQData;

namespace MasterPlexPlus_AQ
{
    class AQThresholdController : CSMLxThresholdController
    {
        public AQThresholdController(FenleLinPlate _plate) : base(_plate) 
        {
            // Enables only the threshold settings, manual and extra standards tabs for this
            // controller.
            m_tabs = ThresholdMethods.ThresholdSettings | ThresholdMethods.Manual | 
                ThresholdMethods.ExtraStds;
        }

        public override String DataPath
        {
            get
            {
                // A new AQFactory is created on every read.
                return (new AQFactory()).GetDataPath();
            }
        }        

        public override CSMLxThresholdData ThresholdData
        {
            get
            {
                // Built once and cached: each bead in BeadList at first access gets an entry keyed
                // by BeadId, holding the three value keys the manual check switches on. Beads
                // added to BeadList later get no entry, and indexing them in the Calculate methods
                // throws KeyNotFoundException. A duplicate BeadId makes Dictionary.Add throw.
                if (m_thresholdData == null)
                {
                    List<String> valKeys = new List<String>();
                    valKeys.Add("Raw MFI");
                    valKeys.Add("Count");
                    valKeys.Add("Concentration");
                    m_thresholdData = new CSMLxThresholdData();
                    m_thresholdData.LLODWellList = new List<int>();
                    m_thresholdData.HLODWellList = new List<int>();
                    m_thresholdData.ThresholdValue = new Dictionary<int, CSMLxThresholdValue>();
                    
                    foreach (FenleLinBeadInfo beadInfo in BeadList)
                    {
                        m_thresholdData.ThresholdValue.Add(beadInfo.BeadId, new CSMLxThresholdValue(valKeys));
                    }
                }
                
                return m_thresholdData;
            }
        }

        /// <summary>
        /// Only beads with ManualSelected are checked. For each well, every manual key is read from
        /// that well's bead entry and compared against range X as minimum and Y as maximum, both
        /// inclusive. The first value outside its range marks the well and ends the key loop. Wells
        /// inside every range keep whatever flags they already had.
        /// </summary>
        protected override void CalculateManual()
        {
            
            foreach (FenleLinBeadInfo beadInfo in BeadList)
            {
                int beadID = beadInfo.BeadId;
                Dictionary<int, ThresholdMethods> qcResult = ThresholdData.ThresholdValue[beadID].QCResults;
                
                if (ThresholdData.ThresholdValue[beadID].ManualSelected)
                {
                    Dictionary<String, CMPoint<double>> manualData = ThresholdData.ThresholdValue[beadID].ManualData;
                    int wellCount = m_plate.WellArray.GetSize();
                    
                    for (int i = 0; i < wellCount; i++)
                    {
                        Component wellInfo = m_plate.WellArray.GetChild(i);
                        int wellIndex = Convert.ToInt32(((Leaf)wellInfo.GetChildByKey((int)FactoryProduct.FenleLinData.FenleLinIconIds.kWell_Id_ICON)).Value);

                        Component beadList = wellInfo.GetChildByKey((int)CMWellKeys.kWellBeadList);

                        // Relies on the child at position beadID in the well's bead list being
                        // this bead.
                        Component thisBeadInfo = beadList.GetChild(beadID);
                        Boolean outRange = false;
                        
                        foreach(KeyValuePair<String, CMPoint<double>> kvp in manualData)
                        {
                            CMPoint<double> range = kvp.Value;
                            // Keys not handled by the switch leave value at 0, so they are checked
                            // as 0 against their range.
                            double value = 0;
                            switch(kvp.Key)
                            {
                                case "Raw MFI":
                                    value = Convert.ToDouble(((Leaf)thisBeadInfo.GetChildByKey((int)FactoryProduct.FenleLinData.FenleLinIconIds.kRFU_Trimmed_ICON)).Value);
                                    break;
                                case "Count":
                                    value = Convert.ToDouble(((Leaf)thisBeadInfo.GetChildByKey((int)FactoryProduct.FenleLinData.FenleLinIconIds.kEvents_ICON)).Value);
                                    break;
                                case "Concentration":
                                    String concentration = ((Leaf)thisBeadInfo.GetChildByKey((int)CMWellKeys.kConcentrationOutOfRangeString)).Value.ToString();
                                    // An empty out-of-range string means a numeric concentration
                                    // is stored. A marker such as ">1200" has its first character
                                    // stripped, and 1200 is compared. If parsing fails, TryParse
                                    // leaves 0, and any other string also leaves value at 0.
                                    if (concentration == "") 
                                    {                                        
                                        value = Convert.ToDouble(((Leaf)thisBeadInfo.GetChildByKey((int)CMWellKeys.kConcentration)).Value);
                                    }
                                    else if (concentration.StartsWith("<") || concentration.StartsWith(">"))
                                    {
                                        concentration = concentration.Substring(1);
                                        
                                        Double.TryParse(concentration, out value);
                                    } 
                                    else
                                    {
                                        break;
                                    }
                                    break;
                                default:
                                    break;
                            }
                            if (value < range.X || value > range.Y) 
                            {
                                outRange = true;
                                break;
                            } 
                        }

                        if (outRange)
                        {
                            // A missing entry starts at None so the OR below keeps flags set
                            // earlier by other methods.
                            if (!qcResult.ContainsKey(wellIndex)) 
                            {
                                qcResult.Add(wellIndex, ThresholdMethods.None);
                            }
                            qcResult[wellIndex] |= ThresholdMethods.Manual;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs only when ExtraSelected is set. For each bead, it rebuilds ExtraStdMinMax from the
        /// bead's standards. It then walks every well group of every group type and flags wells
        /// whose concentration lies outside the span of the group's standard.
        /// </summary>
        protected override void CalculateSTD()
        {
            if (!ThresholdData.ExtraSelected) return;

            foreach (FenleLinBeadInfo beadInfo in BeadList)
            {
                int beadID = beadInfo.BeadId;
                Dictionary<int, ThresholdMethods> qcResult = ThresholdData.ThresholdValue[beadID].QCResults;
                Component extraStd = ((Component)beadInfo).GetChildByKey((int)AQIconIds.kAQStandardsData);

                Dictionary<int, CMPoint<double>> extraBoundaries = ThresholdData.ThresholdValue[beadID].ExtraStdMinMax;
                // Cleared first so a rerun does not hit duplicate keys in the Add below; a
                // standard id repeated within one bead still throws.
                extraBoundaries.Clear();

                for(int i=0; i<extraStd.GetSize(); i++)
                {
                    // Bounds stay NaN for standards not in the Use state. Since any comparison
                    // with NaN is false, wells tied to such standards are never flagged below.
                    double minconcen = Double.NaN;
                    double maxconcen = Double.NaN;

                    Component stdinfo = extraStd.GetChild(i);

                    int extraid = Convert.ToInt32(((Leaf)stdinfo.GetChildByKey((int)AQIconIds.kStdId_ICON)).Value);
                    int state = Convert.ToInt32(((Leaf)stdinfo.GetChildByKey((int)AQIconIds.kStdState_ICON)).Value);
                    if (state == (int)GuideExtraState.kGuideExtraState_Use)
                    {
                        AQData.FenleLinDataSeries concendata = stdinfo.GetChildByKey((int)AQIconIds.kStdConcentration_ICON) as AQData.FenleLinDataSeries;
                        // The span runs from the smallest to the largest value in the standard's
                        // concentration series and is treated as inclusive.
                        maxconcen = concendata.GetMaxValue(1048579);
                        minconcen = concendata.GetMinValue(1048579);
                    }
                    extraBoundaries.Add(extraid, new CMPoint<double>(minconcen, maxconcen));
                }

                Component typeArray = m_plate.GroupTypeArray;
                for (int s = 0; s < typeArray.GetSize(); s++)
                {
                    Component type = typeArray.GetChild(s);

                    int state = Convert.ToInt32(((Leaf)type.GetChildByKey((int)AQIconIds.kStdType_ICON)).Value);

                    Component wellGroupArray = type.GetChildByKey((int)AQIconIds.kStdType_WellGroupArray_ICON);
                    
                    for (int i=0; i<wellGroupArray.GetSize(); i++)
                    {
                        Component wellgroup = wellGroupArray.GetChild(i);

                        int stdid = 0;
                            stdid = Convert.ToInt32(((Leaf)wellgroup.GetChildByKey((int)AQIconIds.kStdIndex_ICON)).Value);
                        
                        // A negative standard index means the group has no standard. A
                        // non-negative index with no entry in extraBoundaries throws
                        // KeyNotFoundException.
                        if (stdid >= 0)
                        {
                            CMPoint<double> boundaries = extraBoundaries[stdid];
                            double mincon = boundaries.X;
                            double maxcon = boundaries.Y;
                            Component wells = wellgroup.GetChildByKey((int)AQIconIds.kStdGroup_WellIndexArray_ICON);
                            for (int j=0; j<wells.GetSize(); j++)
                            {
                                int wellIndex = Convert.ToInt32(((Leaf)wells.GetChild(j)).Value);
                                Component wellBeadInfo = m_plate.GetWell(wellIndex).GetChildByKey((int)CMWellKeys.kWellBeadList).GetChild(beadID);
                                String concenTooLower = ((Leaf)wellBeadInfo.GetChildByKey((int)CMWellKeys.kConcentrationOutOfRangeString)).Value.ToString();
                                // Only wells with a plain numeric concentration are checked;
                                // values marked by an out-of-range string are skipped here, unlike
                                // CalculateManual, which parses them. Example: bounds (2, 500)
                                // with concentration 650 sets ExtraStds for that well.
                                if (concenTooLower == "")
                                {
                                    double concentration = Convert.ToDouble(((Leaf)wellBeadInfo.GetChildByKey((int)CMWellKeys.kConcentration)).Value);
                                    if (concentration < mincon || concentration > maxcon)
                                    {
                                        if (!qcResult.ContainsKey(wellIndex))
                                        {
                                            qcResult.Add(wellIndex, ThresholdMethods.None);
                                        }
                                        qcResult[wellIndex] |= ThresholdMethods.ExtraStds;
                                    } 
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
