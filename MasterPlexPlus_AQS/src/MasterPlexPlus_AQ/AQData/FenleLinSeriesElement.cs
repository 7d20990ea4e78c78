/*
 * Gives typed access to one point of a data series, whose values are stored as keyed Leaf children
 * of the underlying object set. The Get methods look up a child by its field key and convert its
 * Value to double. They report through the return value whether the child exists, and leave the
 * ref argument untouched when it does not. The properties fall back to -1 for the well id and to 0
 * for averages and deviations when the child is missing. Their setters then do nothing, so a value
 * is stored only where the child already exists.
 */
using System;

using FactoryProduct;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_AQ.AQData
{
    public class FenleLinSeriesElement : FenleLinObjectSet
    {
        protected FenleLinSeriesElement()
            : base()
        {
        }

        public FenleLinSeriesElement(Int32 gid)
            : base(gid)
        {
        }

        /// <summary>
        /// Reads the selector Y field; AQBestFit uses it as the y value of a standard fit.
        /// </summary>
        public bool GetY(ref double dbl)
        {
            Component y = GetChildByKey(Fld_UIC.CMFD_Selector_Y);
            if (y == null) return false;

            dbl = System.Convert.ToDouble(((Leaf)y).Value);
            return true;
        }
        /// <summary>
        /// Reads the concentration value; AQBestFit uses it both for regression fits and for the
        /// recovery score.
        /// </summary>
        public bool GetYCon(ref double dbl)
        {
            Component y = GetChildByKey(Fld_AQ.CMFD_Conc_Value);
            if (y == null) return false;

            dbl = System.Convert.ToDouble(((Leaf)y).Value);
            return true;
        }

        /// <summary>
        /// Reads the x value; the callers in AQBestFit set the ref argument to 0 first, so a
        /// missing child yields 0.
        /// </summary>
        public bool GetX(ref double dbl)
        {
            Component x = GetChildByKey(Fld_AQ.CMFD_X_Value);
            if (x == null) return false;

            dbl = System.Convert.ToDouble(((Leaf)x).Value);
            return true;
        }

        public bool StdOutlier
        {
            get
            {
                // Any stored value whose text is not "0", such as 1 or 2, counts as an outlier; a
                // missing child means not an outlier.
                Component _stdout = GetChildByKey(Fld_AQ.CMFD_Std_Outlier);
                if (_stdout == null) return false;

                bool isout = ((_stdout as Leaf).Value.ToString() == "0" ? false : true);
                return isout;
            }
            set
            {
                Component _stdout = GetChildByKey(Fld_AQ.CMFD_Std_Outlier);
                if (_stdout != null)
                {
                    // Stored as 1 or 0, matching the "0" test in the getter.
                    int outint = (value ? 1 : 0);
                    (_stdout as Leaf).Value = outint;
                }
            }
        }

        public int WellID
        {
            get
            {
                Component _wid = GetChildByKey(Fld_CM.CMFD_WT_WellID);
                // -1 marks a point with no well id child.
                if (_wid == null) return -1;
                Int32 wid = System.Convert.ToInt32(((Leaf)_wid).Value);
                return wid;
            }
        }

        public double MfiAvg
        {
            get
            {
                // A missing child reads as 0, which cannot be told apart from a stored 0.
                Component _cf = GetChildByKey(Fld_AQ.SEl_YCalc_Instrument_YAve);
                if (_cf == null) return 0;
                double cv = Convert.ToDouble(((Leaf)_cf).Value);
                return cv;
            }
            set
            {
                Component _cf = GetChildByKey(Fld_AQ.SEl_YCalc_Instrument_YAve);
                if (_cf != null)
                {
                    ((Leaf)_cf).Value = value;
                }
            }
        }

        public double MfiStdev
        {
            get
            {
                Component _cf = GetChildByKey(Fld_AQ.SEl_YCalc_Instrument_YStdev);
                if (_cf == null) return 0;
                double cv = Convert.ToDouble(((Leaf)_cf).Value);
                return cv;
            }
            set
            {
                Component _cf = GetChildByKey(Fld_AQ.SEl_YCalc_Instrument_YStdev);
                if (_cf != null)
                {
                    ((Leaf)_cf).Value = value;
                }
            }
        }
        
        // Concentration
        public double ConAvg
        {
            get
            {
                // Same pattern as the MFI fields: a missing child reads as 0, and a write to it is
                // dropped.
                Component _cf = GetChildByKey(Fld_AQ.SEl_FINCalc_ProductFINAvg);
                if (_cf == null) return 0;
                double cv = Convert.ToDouble(((Leaf)_cf).Value);
                return cv;
            }
            set
            {
                Component _cf = GetChildByKey(Fld_AQ.SEl_FINCalc_ProductFINAvg);
                if (_cf != null)
                {
                    ((Leaf)_cf).Value = value;
                }
            }
        }

        public double ConStdev
        {
            get
            {
                Component _cf = GetChildByKey(Fld_AQ.SEl_FINCalc_ProductFINStdev);
                if (_cf == null) return 0;
                double cv = Convert.ToDouble(((Leaf)_cf).Value);
                return cv;
            }
            set
            {
                Component _cf = GetChildByKey(Fld_AQ.SEl_FINCalc_ProductFINStdev);
                if (_cf != null)
                {
                    ((Leaf)_cf).Value = value;
                }
            }
        }
    }
}
