/*
 * Builds a B/B0 copy of a plate, replacing each well's MFI for its own analyte with a percentage
 * of the zero-concentration standard response, both measured above the bead background. GetZeroMfi
 * first averages, per bead, the y values of the first standard curve's points at x = 0. If any
 * bead lacks such a curve or point, GetBB0Plate throws before cloning and the source plate is left
 * untouched.
 */
using System;
using System.Collections.Generic;
using MasterPlexPlus_AQ.AQData;
using FactoryProduct.FenleLinData;
using FactoryProduct;
using MasterPlexPlus_AQ;
namespace MasterPlexPlus_AQS
{
    internal class AQSBindingAssay
    {
        public AQSBindingAssay()
        {
        }
        /// <summary>
        /// Binding Assay
        /// </summary>
        /// <param name="m_plate"></param>
        public static FenleLinPlate GetBB0Plate(FenleLinPlate m_plate)
        {
            // One zero-standard mean per bead, indexed like BeadInfoArray.
            List<double> lstbmfi = GetZeroMfi(m_plate);
            if (lstbmfi == null)
            {
                throw new Exception("No Standard wells are marked with independent value of zero. ");
            }
            // Works on a clone built with AQSBuilder and flags it through the Oheader's Isbb0
            // leaf.
            FenleLinPlate newp = ((Component)m_plate).Clone(new AQSBuilder()) as FenleLinPlate;
            ((Leaf)((Component)newp).GetChildByKey((int)FenleLinKeyID.Oheader).GetChildByKey((int)FenleLinKeyID.Isbb0)).Value = 1; ;
            Component wells = newp.WellArray;
            int size = wells.GetSize();
            Component beadinfos = newp.BeadInfoArray;
            for (int i = 0; i < size; i++)
            {
                Component well = wells.GetChild(i);
                int analyteid = Convert.ToInt32(((Leaf)well.GetChildByKey((int)AQKeyID.AQ_ANALYTEID)).Value);
                Component curmeasure = well.GetChildByKey((int)FenleLinKeyID.Childwellbeads).GetChild(analyteid);
                Leaf l1 = curmeasure.GetChildByKey((int)FenleLinKeyID.Mfi) as Leaf;
                double mfi = Convert.ToDouble((l1 as Leaf).Value);
                double bmfi = (beadinfos.GetChild(analyteid) as FenleLinBeadInfo).BkgValue;
                double bb0 = 0;
                // With MFI 600, background 100 and zero mean 1100, bb0 = 500·100/1000 = 50; when
                // the zero mean equals the background, bb0 stays 0.
                if (lstbmfi[analyteid] - bmfi != 0)
                    bb0 = (mfi - bmfi) * 100 / (lstbmfi[analyteid] - bmfi);
                (curmeasure.GetChildByKey((int)AQKeyID.AQ_ORIGINALMFI) as Leaf).Value = mfi;
                // The original MFI is kept in AQ_ORIGINALMFI before the Mfi leaf is overwritten.
                l1.Value = bb0;
            }
            // The name and axis labels are cleared on the new plate.
            newp.PlateName = string.Empty;
            Component oheader = ((Component)newp).GetChildByKey((int)FenleLinKeyID.Oheader);
            ((Leaf)oheader.GetChildByKey((int)FenleLinKeyID.Xaxis)).Value = string.Empty;
            ((Leaf)oheader.GetChildByKey((int)FenleLinKeyID.Yaxis)).Value = string.Empty;
            ((Leaf)oheader.GetChildByKey((int)FenleLinKeyID.Measure)).Value = string.Empty;
            return newp;
        }
        private static List<double> GetZeroMfi(FenleLinPlate m_plate)
        {
            List<double> lstbmfi = new List<double>();
            for (int i = 0, beadSize = m_plate.BeadInfoArray.GetSize(); i < beadSize; i++)
            {
                FenleLinBeadInfo beadinfo = m_plate.BeadInfoArray.GetChild(i) as FenleLinBeadInfo;
                Component curve = (beadinfo as Component).GetChildByKey((int)AQKeyID.AQ_STDDATAS).GetChild(0);
                if (curve == null)
                {
                    return null;
                }
                FenleLinAvgCVCalc avgcalc = new FenleLinAvgCVCalc();
                int zeroTotal = 0;
                FenleLinDataSeries series = curve.GetChildByKey((int)AQKeyID.AQ_DATASERIES) as FenleLinDataSeries;
                for (int j = 0, jsize = (series as Component).GetSize(); j < jsize; j++)
                {
                    double xvalue = -1;
                    double yvalue = 0;
                    FenleLinSeriesElement ele = (series as Component).GetChild(j) as FenleLinSeriesElement;
                    ele.GetX(ref xvalue);
                    // Only points whose x is exactly 0 are averaged.
                    if (xvalue == 0)
                    {
                        ele.GetY(ref yvalue);
                        zeroTotal = avgcalc.AddValues(yvalue);
                    }
                }

                // zeroTotal keeps the last value AddValues returned; if no point had x = 0 it is
                // still 0 and the whole lookup fails.
                if (zeroTotal == 0)
                {
                    return null;
                }
                avgcalc.Calculate();
                lstbmfi.Add(avgcalc.Avg);
            }
            return lstbmfi;
        }

    }
}
