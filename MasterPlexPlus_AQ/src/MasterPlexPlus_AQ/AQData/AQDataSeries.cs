/*
 * Computes range limits and per-group statistics for a series whose children are
 * FenleLinSeriesElement points. GetMaxValue and GetMinValue scan the non-outlier points and return
 * one extreme of the chosen axis, or 0 when no point qualifies. CalculateCV sorts the non-outlier
 * points with SeriesElemComparer so that points with equal MLX_YVALUE become adjacent. It then
 * averages each run's background-corrected MLX_XVALUE and MLX_TREATEDCNCTRN values and writes the
 * averages and standard deviations back onto every point of that run.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using FactoryProduct;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_AQ.AQData
{
    class FenleLinDataSeries : FenleLinObjectArray
    {
        protected FenleLinDataSeries() {
        }

        public FenleLinDataSeries(int gid) : base(gid) { 
        } 

        /// <summary>
        /// Gathers one value per non-outlier child, sorts ascending and returns the last, so the
        /// result is the largest value. With 0 or only outlier children it returns 0.
        /// </summary>
        public double GetMaxValue(int kid) 
        {
            List<double> vlist = new List<double>();
            double val = (double)0;
            int size = GetSize();
            for (int i = 0; i < size; i++)
            {
                FenleLinSeriesElement elem = GetChild(i) as FenleLinSeriesElement;
                if (elem.StdOutlier)
                {
                    continue;
                }
                // The MLX_XVALUE key reads the element through GetY and MLX_YVALUE reads it
                // through GetX. For any other key nothing is read, so val (0 at first, otherwise
                // the last value read) is added.
                if (kid == MLxKeys.MLX_XVALUE)
                {
                    elem.GetY(ref val); 
                }
                else if (kid == MLxKeys.MLX_YVALUE)
                {
                    elem.GetX(ref val);
                }
                vlist.Add(val);
            }
            if (vlist.Count == 0)
            {
                return (double)0;
            }
            vlist.Sort();
            return vlist[vlist.Count-1];
        }

        /// <summary>
        /// Mirrors GetMaxValue but returns the first entry after an ascending sort, which is the
        /// smallest collected value. With nothing collected it returns 0.
        /// </summary>
        public double GetMinValue(int kid)
        {
            List<double> vlist = new List<double>();
            double val = (double)0;
            int size = GetSize();
            for (int i = 0; i < size; i++)
            {
                FenleLinSeriesElement elem = GetChild(i) as FenleLinSeriesElement;
                if (elem.StdOutlier)
                {
                    continue;
                }
                if (kid == MLxKeys.MLX_XVALUE)
                {
                    elem.GetY(ref val);
                }
                else if (kid == MLxKeys.MLX_YVALUE)
                {
                    elem.GetX(ref val);
                    // Only on the MLX_YVALUE path, a zero value is dropped, so for values 0, 2 and
                    // 5 the minimum is 2.
                    if (val == 0)
                    {
                        continue;
                    }
                }
                vlist.Add(val);
            }
            if (vlist.Count == 0)
            {
                return (double)0;
            }
            vlist.Sort();
            return vlist[0];
        }

        /// <summary>
        /// Groups replicate points by control value and stores per-group averages and standard
        /// deviations of MFI and concentration on each point. bkgval is subtracted from every MFI
        /// before it is averaged.
        /// </summary>
        public void CalculateCV(double bkgval)
        {
            List<FenleLinSeriesElement> validlist = new List<FenleLinSeriesElement>();
            for (int i = 0; i < GetSize(); i++)
            {
                FenleLinSeriesElement elem = GetChild(i) as FenleLinSeriesElement;
                if (elem == null)
                {
                    continue;
                }
                if (!elem.StdOutlier)
                {
                    validlist.Add(elem);
                }
                else
                {
                    // Outliers take no part in any group, and their four statistics are reset to 0
                    // so no earlier result lingers.
                    elem.MfiAvg = 0;
                    elem.MfiStdev = 0;
                    elem.ConAvg = 0;
                    elem.ConStdev = 0;
                }
            }

            SeriesElemComparer elemComparer = new SeriesElemComparer();
            // Sorting by MLX_YVALUE puts equal control values next to each other, which the
            // single-pass grouping below depends on.
            validlist.Sort(elemComparer);
            
            FenleLinAvgCVCalc mfiCal = null;
            FenleLinAvgCVCalc conCal = null;

            // Holds the control value of the group being filled. A change of value closes the
            // previous group and starts a new calculator pair.
            double prev_control = -1;
            List<FenleLinSeriesElement> curList = new List<FenleLinSeriesElement>();
            for (int i = 0; i < validlist.Count; i++)
            {
                FenleLinSeriesElement elem = validlist[i];

                double controlvalue = Convert.ToDouble(((Leaf)elem.GetChildByKey(MLxKeys.MLX_YVALUE)).Value);
                double mfival = Convert.ToDouble(((Leaf)elem.GetChildByKey(MLxKeys.MLX_XVALUE)).Value);
                mfival -= bkgval;
                double concval = Convert.ToDouble(((Leaf)elem.GetChildByKey(MLxKeys.MLX_TREATEDCNCTRN)).Value);

                // For control values 1, 1, 2, the element with 2 finishes the first group and
                // stores that group's statistics on both 1-elements before curList is cleared.
                if (controlvalue != prev_control)
                {
                    if (mfiCal != null && conCal != null)
                    {
                        mfiCal.Calculate();
                        conCal.Calculate();

                        foreach (FenleLinSeriesElement cur in curList)
                        {
                            cur.MfiAvg = mfiCal.Avg;
                            cur.MfiStdev = mfiCal.Stdv;
                            cur.ConAvg = conCal.Avg;
                            cur.ConStdev = conCal.Stdv;
                        }
                    }
                    prev_control = controlvalue;
                    curList.Clear();
                    mfiCal = new FenleLinAvgCVCalc();
                    conCal = new FenleLinAvgCVCalc();
                }

                curList.Add(elem);
                mfiCal.AddValues(mfival);
                conCal.AddValues(concval);
            }
            // The loop closes a group only when the next value differs, so the final group is
            // computed here. With no valid points the calculators stay null and nothing is
            // written.
            if (mfiCal != null && conCal != null)
            {
                mfiCal.Calculate();
                conCal.Calculate();

                foreach (FenleLinSeriesElement cur in curList)
                {
                    cur.MfiAvg = mfiCal.Avg;
                    cur.MfiStdev = mfiCal.Stdv;
                    cur.ConAvg = conCal.Avg;
                    cur.ConStdev = conCal.Stdv;
                }
            }
        }
    }


    /// <summary>
    /// Orders series elements by the numeric value of their MLX_YVALUE leaf, ascending, with null
    /// elements sorted before any non-null one. Equal values compare as 0.
    /// </summary>
    public class SeriesElemComparer : IComparer<FenleLinSeriesElement>
    {
        public int Compare(FenleLinSeriesElement x, FenleLinSeriesElement y)
        {
            if (x == null)
            {
                if (y == null) return 0;
                return -1;
            }
            else
            {
               
                if (y == null) return 1;
            }

            double valx = Convert.ToDouble(((Leaf)x.GetChildByKey(MLxKeys.MLX_YVALUE)).Value);
            double valy = Convert.ToDouble(((Leaf)y.GetChildByKey(MLxKeys.MLX_YVALUE)).Value);

            if (valx > valy)
            {
                return 1;
            }
            else if (valx < valy)
            {
                return -1;
            }
            return 0;
        }
    }

}
