/*
 * Supplies the assay-specific parts of the threshold QC controller: the methods offered, where
 * data is stored, the per-bead threshold data, and two checks that flag wells. ThresholdData is
 * created on first use, with one entry per bead labelled with the MFI and concentration column
 * names. CalculateManual flags wells whose MFI or concentration falls outside user-entered ranges.
 * CalculateSTD flags wells whose concentration lies outside the x range of the standard their
 * group refers to. Both checks add their bit to a per-bead map from well id to flags and keep bits
 * set by other checks.
 */
using System;
using System.Collections.Generic;

using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_AQ.AQData;
using MasterPlexPlus_AQS;
using MasterPlexPlus_UIControls.Threshold;

namespace MasterPlexPlus_AQ
{
    class AQSThresholdController : CSMLxThresholdController
    {
        public AQSThresholdController(FenleLinPlate _plate)
            : base(_plate)
        {
            // The methods offered are ThresholdMethodsAll with the ThresholdCV value subtracted.
            m_tabs = (ThresholdMethods)(ThresholdMethods.ThresholdMethodsAll- ThresholdMethods.ThresholdCV);
        }

        public override string DataPath
        {
            get
            {
               // A new factory is created on each read just to get its data path.
               return ((AQSFactory)(new AQSFactory())).GetDataPath(); 
            }
           
        }

        public override MasterPlexPlus_UIControls.Threshold.CSMLxThresholdData ThresholdData
        {
            get
            {
                // Built once and cached; this getter does not rebuild it when the bead list or the
                // BB0 setting changes later.
                if (m_thresholdData == null)
                {
                    bool isBB0 = Convert.ToBoolean(((Leaf)m_plate.GetChildByKey(Fld_CM.CMFD_ExpType).GetChildByKey(Fld_CM.CMFD_ExpTypeMFIBB0)).Value);
                    List<string> strLst = new List<string>();
                    // CalculateManual recognises exactly these two label strings as keys, so it
                    // must read the BB0 flag the same way.
                    strLst.Add(AQSStrings.GetMFI(isBB0));
                    strLst.Add(AQSStrings.Concentration);

                    m_thresholdData = new CSMLxThresholdData();

                    m_thresholdData.LLODWellList = new List<int>();
                    m_thresholdData.HLODWellList = new List<int>();

                    m_thresholdData.ThresholdValue = new Dictionary<int, CSMLxThresholdValue>();

                    foreach (FenleLinBeadInfo item in BeadList)
                    {
                        // Dictionary.Add throws if two beads share a bead id.
                        m_thresholdData.ThresholdValue.Add(item.BeadId, new CSMLxThresholdValue(strLst));
                    }
                }
                return m_thresholdData;
            }
        }

        protected override void CalculateManual()
        {
            bool isBB0 = Convert.ToBoolean(((Leaf)m_plate.GetChildByKey(Fld_CM.CMFD_ExpType).GetChildByKey(Fld_CM.CMFD_ExpTypeMFIBB0)).Value);

            int bid;
            Dictionary<int, ThresholdMethods> qcresults;
            Dictionary<string, CMPoint<double>> manualdata;
            int wsz;
            int wid;
            Component well;
            int wbid;
            Component cidx;
            bool selected;
            double val;
            string strConc;

            foreach (FenleLinBeadInfo item in BeadList)
            {
                bid = item.BeadId;

                qcresults = ThresholdData.ThresholdValue[bid].QCResults;

                // Beads without a manual selection are skipped, and their results stay unchanged.
                if (ThresholdData.ThresholdValue[bid].ManualSelected)
                {
                    manualdata = ThresholdData.ThresholdValue[bid].ManualData;

                    wsz = m_plate.WellArray.GetSize();
                    for (int i = 0; i < wsz; i++)
                    {
                        well = m_plate.WellArray.GetChild(i);

                        wbid = System.Convert.ToInt32(((Leaf)well.GetChildByKey(Fld_CM.CMFD_WellType).GetChildByKey(Fld_CM.CMFD_WT_BeadID)).Value);
                        // Only wells whose well type names this bead are checked.
                        if (wbid != bid) continue;

                        wid = System.Convert.ToInt32(((Leaf)well.GetChildByKey(Fld_CM.CMFD_WT_WellID)).Value);
                        // The well data child is fetched by using the bead id as its index.
                        cidx = well.GetChildByKey(Fld_CM.CMFD_WellDataArray).GetChild(bid);

                        selected = false;
                        // Each entry holds a label and a range, with X as the lower and Y as the
                        // upper bound; the first range a well falls outside is enough to flag it.
                        foreach (var kv in manualdata)
                        {
                            CMPoint<double> pt = kv.Value;

                            val = 0;
                            if (kv.Key == AQSStrings.GetMFI(isBB0))
                            {
                                val = System.Convert.ToDouble(((Leaf)cidx.GetChildByKey(Fld_AQ.CMFD_Y_Value)).Value);
                            }
                            else if (kv.Key == AQSStrings.Concentration)
                            {
                                strConc = ((Leaf)cidx.GetChildByKey(Fld_AQ.CMFD_Conc_Formula)).Value.ToString();
                                if (strConc == "")
                                {
                                    val = System.Convert.ToDouble(((Leaf)cidx.GetChildByKey(Fld_AQ.CMFD_Conc_Value)).Value);
                                }
                                else if (strConc.StartsWith("<") || strConc.StartsWith(">"))
                                {
                                    strConc = strConc.Substring(1);
                                    double.TryParse(strConc, out val);
                                }
                            }
                            // Any other formula text, or a key that is neither label, leaves val
                            // at 0, and that 0 is still compared with the range.
                            if (val < pt.X || val > pt.Y)
                            {
                                selected = true;
                                break;
                            }
                        }
                        if (selected)
                        {
                            // The entry is created with no flags first, so the manual bit is ORed
                            // onto existing bits instead of replacing them.
                            if (!qcresults.ContainsKey(wid))
                            {
                                qcresults.Add(wid, ThresholdMethods.ThresholdNone);
                            }
                            qcresults[wid] |= ThresholdMethods.ThresholdManual;
                        }
                    }
                }
            }
        }

        protected override void CalculateSTD()
        {
            // Unless the extra-standard check is on, nothing is done and earlier flags stay.
            if (!ThresholdData.ExtraSelected) return;

            int bid;
            Dictionary<int, ThresholdMethods> qcresults;
            Component stdgroup;
            Dictionary<int, CMPoint<double>> stdminmax;
            int sz;
            double min;
            double max;
            Component group;
            int stdid;
            FenleLinDataSeries dchild;
            Component gtgroup;
            int gtsz;
            Component gt;
            Component ggroup;
            Component gitem;
            int gsz;
            int c;
            int gid;
            Component well;
            CMPoint<double> pt;
            double mmi;
            double mma;
            Component wells;
            int wsz;
            int w;
            string s2;
            double val2;

            foreach (FenleLinBeadInfo item in BeadList)
            {
                bid = item.BeadId;

                qcresults = ThresholdData.ThresholdValue[bid].QCResults;
                stdgroup = item.GetChildByKey(Fld_AQ.CMFD_StdGroup);
                stdminmax = ThresholdData.ThresholdValue[bid].ExtraStdMinMax;

                // Rebuilt from scratch on every run, so removed or changed standards leave no
                // stale ranges.
                stdminmax.Clear();

                sz = stdgroup.GetSize();
                for (int i = 0; i < sz; i++)
                {
                    // Standards of any type other than 2 keep NaN bounds; every comparison with
                    // NaN is false, so their wells are never flagged.
                    min = double.NaN;
                    max = double.NaN;

                    group = stdgroup.GetChild(i);
                    stdid = System.Convert.ToInt32(((Leaf)group.GetChildByKey(Fld_AQ.CMFD_StdGroup_ID)).Value);
                    int stype = Convert.ToInt32(((Leaf)group.GetChildByKey(Fld_AQ.CMFD_StdGroup_StdType)).Value);
                    if (stype == 2)
                    {
                        dchild = group.GetChildByKey(Fld_AQ.CMFD_StdGroup_Points) as FenleLinDataSeries;
                        // The range runs from the smallest to the largest x value among the
                        // standard's points.
                        max = dchild.GetMaxValue(Fld_AQ.CMFD_X_Value);
                        min = dchild.GetMinValue(Fld_AQ.CMFD_X_Value);
                    }
                    stdminmax.Add(stdid, new CMPoint<double>(min, max));
                }

                gtgroup = m_plate.GroupTypeArray;
                gtsz = gtgroup.GetSize();
                for (int j = 0; j < gtsz; j++)
                {
                    gt = gtgroup.GetChild(j);
                    c = System.Convert.ToInt32(((Leaf)gt.GetChildByKey(Fld_UIC.CMFD_GroupTypeColor)).Value);

                    ggroup = gt.GetChildByKey(Fld_UIC.CMFD_GroupList);
                    gsz = ggroup.GetSize();
                    for (int k = 0; k < gsz; k++)
                    {
                        gitem = ggroup.GetChild(k);
                        gid = 0;
                        gid = System.Convert.ToInt32(((Leaf)gitem.GetChildByKey(Fld_UIC.CMFD_GroupID)).Value);
                        // Negative group ids are skipped; any other id must be a standard id
                        // collected above, or the dictionary lookup throws KeyNotFoundException.
                        if (gid < 0) continue;

                        pt = stdminmax[gid];
                        mmi = pt.X;
                        mma = pt.Y;

                        wells = gitem.GetChildByKey(Fld_UIC.CMFD_WellMembers);
                        wsz = wells.GetSize();
                        for (int h = 0; h < wsz; h++)
                        {
                            // Each member entry holds a well number, used both to fetch the well
                            // and as the key in the results.
                            w = System.Convert.ToInt32(((Leaf)wells.GetChild(h)).Value);

                            well = m_plate.GetWell(w).GetChildByKey(Fld_CM.CMFD_WellDataArray).GetChild(bid);
                            s2 = ((Leaf)well.GetChildByKey(Fld_AQ.CMFD_Conc_Formula)).Value.ToString();
                            // Only wells with an empty formula are compared against the range;
                            // wells with any formula text, such as a "<" or ">" bound, are skipped
                            // here.
                            if (s2 == "")
                            {
                                val2 = Convert.ToDouble(((Leaf)well.GetChildByKey(Fld_AQ.CMFD_Conc_Value)).Value);
                                // For example, with standards spanning 1.2 to 800, a concentration
                                // of 950 is flagged and 500 is not.
                                if (val2 < mmi || val2 > mma)
                                {
                                    if (!qcresults.ContainsKey(w))
                                    {
                                        qcresults.Add(w, ThresholdMethods.ThresholdNone);
                                    }
                                    qcresults[w] |= ThresholdMethods.ThresholdExtraStd;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
