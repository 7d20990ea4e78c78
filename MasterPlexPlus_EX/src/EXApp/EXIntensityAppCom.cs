/*
 * Rescales one numeric result of a chosen bead set across a plate to a common 0-to-1 scale.
 * CalculateIntensities scans every well once and keeps the minimum and maximum in mMin and mMax.
 * GetIntensityValue then maps a single well's value against that stored range, so it must follow a
 * CalculateIntensities call made with the same bead index and key.
 */
using System;
using FactoryProduct;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_EX.EXApp
{
    /// <summary>
    /// Maps MasterPlex Intensity values to a common scaling
    /// </summary>
    internal sealed class EXIntensityAppCom : EXAppComBase
    {

        #region Members
        /// <summary>
        /// Range from the last CalculateIntensities scan; it is stored as float, so doubles are
        /// rounded on the way in.
        /// </summary>
        float mMax;
        float mMin;
        #endregion

        #region Methods
        public EXIntensityAppCom()
            :base("EXIntensityAppCom")
        {

        }


        public double GetIntensityValue(int bid, int keyID, Component well)
        {
            // A key of -1 yields 0 without reading the well.
            if (keyID == -1)
            {
                return 0;
            }
            // Child key 10 is the well's bead-set array (EX_BEADINFO_ARRAY in EXKeyID); the leaf
            // type decides the unboxing, and anything that is not a double is unboxed as int.
            object val = ((Leaf)((Object)well.GetChildByKey(10).GetChild(bid).GetChildByKey(keyID))).Value;
            double dvalue;
            bool isdouble=false;
            if (val is double)
            {
                isdouble = true;
            }
            if (isdouble)
            {
                dvalue = (double)((Leaf)((Object)well.GetChildByKey(10).GetChild(bid).GetChildByKey(keyID))).Value;
            }
            else
            {
                dvalue = (int)((Leaf)((Object)well.GetChildByKey(10).GetChild(bid).GetChildByKey(keyID))).Value;
            }
            // Linear map of the stored range: with min 100 and max 500, a value of 300 gives
            // (1/400)*200 = 0.5; values outside the range land below 0 or above 1.
            return (1 / (this.mMax - this.mMin)) * (dvalue - this.mMin);
        }


        public void CalculateIntensities(int bid, int keyID, Component plate)
        {
            if (keyID == -1)
            {
                return;
            }
            var curplate = plate as FenleLinPlate;

            var wells = curplate.WellArray;
            int wellsize = wells.GetSize();
            double dvalue;

            // Only well 0's leaf type is checked, and that cast is then used for every well.
            object val = ((Leaf)((Object)wells.GetChild(0).GetChildByKey(10).GetChild(bid).GetChildByKey(keyID))).Value;
            bool isdouble = false;

            if (val is double)
            {
                isdouble = true;
            }
            else if (val is int)
            {
                isdouble = false;
            }
            else
            {
                return; //incorrect value attached to key, can not know if it is double or int.
            }
            this.mMin = float.MaxValue;
            this.mMax = float.MinValue;



            for (int i = 0; i < wellsize; i++)
            {
                if (isdouble)
                {
                    dvalue = (double)((Leaf)((Object)wells.GetChild(i).GetChildByKey(10).GetChild(bid).GetChildByKey(keyID))).Value;
                }
                else
                {
                    dvalue = (int)((Leaf)((Object)wells.GetChild(i).GetChildByKey(10).GetChild(bid).GetChildByKey(keyID))).Value;
                }


                // Infinite or NaN values count as 0 in the range.
                if (double.IsInfinity(dvalue) ||double.IsNaN(dvalue))
                {
                    dvalue = 0;
                }
                if (dvalue > this.mMax)
                {
                    this.mMax = (float)dvalue;
                }
                if (dvalue < this.mMin)
                {
                    this.mMin = (float)dvalue;
                }
            }
        }
        #endregion

    }
}
