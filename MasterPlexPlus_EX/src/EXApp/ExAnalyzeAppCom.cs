/*
 * Computes per-bead background values and normalizes every well's MFI for one bead, by a constant,
 * by one or several housekeeper genes, or by intersample factors. It also offers summary
 * statistics and linear correlation. Plate data is reached through the ExPlateAppCom held by
 * mParentManager, so the parent manager must be set before any plate method runs. Normalize is the
 * entry point: it records the chosen option and its parameters on the bead info entry, then hands
 * off to one private routine. That routine reads MFIs, optionally subtracts background, divides,
 * and writes the results back through setAllCellNormalized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using MasterPlexPlus_EX.Dashboard;
using MasterPlexPlus_EX.EXData;


namespace MasterPlexPlus_EX.EXApp
{
    public sealed class ExAnalyzeAppCom : EXAppComBase
    {
        /// <summary>
        /// getBkgCalcTypeNames lists these names, so renaming or reordering members changes that
        /// list and the integers that BkgCalculationType maps to.
        /// </summary>
        private enum BkgCalculationTypes{Average,Peak,Lowest}
        

        private BkgCalculationTypes BkgCalculateType;
        private double BkgCalc;

        public ExAnalyzeAppCom() : base("ExAnalyzeAppComponent")
        {
            
        }

        /// <summary>
        /// Exposes the stored enum as an int. The setter casts without a range check, so numbers
        /// outside the three members are kept as they are.
        /// </summary>
        public int BkgCalculationType
        {
            get
            {
                return (int)BkgCalculateType;
            }
            set
            {
                BkgCalculateType = (BkgCalculationTypes)value;
            }
        }
        public double BackgroundCalc
        {
            get
            {
                return BkgCalc;
            }
        }

        /// <summary>
        /// Holds the shared intersample data that NormalizeByINF reads. It is created once per
        /// component and reset only through its Clear method.
        /// </summary>
        public AnalyzeNormalizationData mAnalyzeNormalizationData = new AnalyzeNormalizationData();

        /// <summary>
        /// For each bead, gathers the value under key 14 from every well listed in the group found
        /// under key 2097168 and reduces them to one background value on that bead's info entry.
        /// Only wells whose key 343 value is 0 contribute. With values 3, 5 and 10, kAverage gives
        /// 6, kPeak gives 10 and kLowest gives 3. A bead with no contributing well gets 0.
        /// </summary>
        public void CalculateBkg(BackgroundType bkgtype)
        {
            FenleLinPlate plate = (FenleLinPlate)((ExPlateAppCom)mParentManager.GetCom(typeof(ExPlateAppCom))).Plate;
            Component bi = plate.BeadInfoArray;
            int bisize = bi.GetSize();

            // Takes the first group under key 2097168. When it is null, rgsize stays 0, the well
            // loop is skipped and every bead's background becomes 0.
            Component rg = plate.GroupTypeArray.GetChildByKey(2097168).GetChildByKey(85).GetChild(0);
            int rgsize = 0;
            Component rgw = null;
            if (rg != null)
            {
                rgw = rg.GetChildByKey(90);
                rgsize = rgw.GetSize();
            }

            for (int bindex = 0; bindex < bisize; bindex++)
            {
                FenleLinBeadInfo binfo = bi.GetChild(bindex) as FenleLinBeadInfo;
                List<double> tvalues = new List<double>();
                double tvalue = 0;
                for (int windex = 0; windex < rgsize; windex++)
                {
                    // Each group entry holds a well index. Wells the plate cannot return are
                    // skipped rather than counted.
                    int wellindex = (int)((Leaf)rgw.GetChild(windex)).Value;
                    Component well = plate.GetWell(wellindex);
                    if (well != null)
                    {
                        // bindex addresses the same bead position in each well's bead data, so
                        // that order must match BeadInfoArray.
                        Component wdata = well.GetChildByKey(10).GetChild(bindex);
                        if ((int)((Leaf)wdata.GetChildByKey(343)).Value == 0)
                        {
                            double out_value = (double)((Leaf)wdata.GetChildByKey(14)).Value;
                            tvalue += out_value;
                            tvalues.Add(out_value);
                        }
                    }
                }

                if (tvalues.Count > 0)
                {
                    if (bkgtype == BackgroundType.kAverage)
                    {
                        binfo.BkgValue = tvalue / tvalues.Count;
                    }
                    else if (bkgtype == BackgroundType.kPeak)
                    {
                        // Sorting ascending puts the maximum last and the minimum first.
                        tvalues.Sort();
                        binfo.BkgValue = tvalues[tvalues.Count - 1];
                    }
                    else if (bkgtype == BackgroundType.kLowest)
                    {
                        tvalues.Sort();
                        binfo.BkgValue = tvalues[0];
                    }
                    else
                    {
                        // This throw only runs for a bead that had at least one value. A bead with
                        // none is set to 0 before the type is ever checked.
                        throw new Exception("invalid bkgtype passed");
                    }
                }
                else
                {
                    binfo.BkgValue = 0;
                }
            }
        }

        /// <summary>
        /// Ratio of a well MFI to a control MFI; for example 200 and 50 give 4. A zero control
        /// returns 0 instead of dividing.
        /// </summary>
        public double CalculateFoldChange(double wellMFI, double contrMFI)
        {
            if (contrMFI == 0)
                return 0;

            return wellMFI / contrMFI;
        }

        /// <summary>
        /// A zero divisor yields 0 rather than infinity.
        /// </summary>
        private double normalizeWellMFI(double wellmfi, double divisor)
        {
            if (divisor == 0)
            {
                return 0;
            }

            double out_value = wellmfi / divisor;

            return out_value;
        }

        /// <summary>
        /// Returns the NormalizationOptions names. Normalize takes the option as an int and casts
        /// it back to this enum.
        /// </summary>
        public string[] getNormalizationTypeNames()
        {
            return Enum.GetNames(typeof(NormalizationOptions));
        }

        public string[] getBkgCalcTypeNames()
        {
            return Enum.GetNames(typeof(BkgCalculationTypes));
        }

        /// <summary>
        /// Mean that ignores NaN and infinite entries, so [2, NaN, 4] gives 3. An empty array, or
        /// one holding only such entries, gives 0.
        /// </summary>
        public double getAverage(double[] values)
        {
            double tmean = 0;
            int brokencount = 0;
            if(values.Length == 0)
                return 0;

            for (int i = 0; i < values.Length; i++)
            {
                if (Double.IsNaN(values[i]) || Double.IsInfinity(values[i]))
                {
                    brokencount++;
                    continue;
                }
                tmean += values[i];
            }

            if (values.Length-brokencount > 0)
                return tmean / (values.Length - brokencount);
            else
                return 0;
        }

        /// <summary>
        /// Population standard deviation, dividing by the count rather than count minus one. For
        /// [2, 4] the mean is 3, the squared deviations are 1 and 1, their mean is 1, and the
        /// result is 1. The squared deviations are written back into values, so the caller's array
        /// no longer holds its inputs afterwards. An empty array divides 0 by 0 and returns NaN.
        /// </summary>
        public double getStdDeviation(double[] values)
        {
            double result = 0;
            double fin = 0;
            for(int i=0; i<values.Length; i++)
            {
                result += values[i];
            }
            result /= values.Length;

            for(int i=0; i<values.Length; i++)
            {
                values[i] = values[i] - result;
                values[i] = Math.Pow(values[i],2);
                fin += values[i];
            }
            fin /= values.Length;
            return Math.Pow(fin,0.5); 
        }

        /// <summary>
        /// Sets the bead's key 2097188 value to 1 before anything else, so the flag stays set even
        /// if a later check throws. It then stores the option under key 2097187 and its parameter
        /// under 2097190 (constant) or 2097189 (housekeeper id), and runs the matching routine. An
        /// int that matches no case only sets the flag.
        /// </summary>
        public void Normalize(int normalizetype, Component plate, int bid, int HKGeneID, double constant, Component INFGroup, bool useBkg)
        {
            NormalizationOptions type = (NormalizationOptions)normalizetype;
            FenleLinPlate cplate = plate as FenleLinPlate;
            ((Leaf)cplate.BeadInfoArray.GetChild(bid).GetChildByKey(2097188)).Value = 1;
                        
            switch(type)
            {  
                case NormalizationOptions.Constant:
                    ((Leaf)cplate.BeadInfoArray.GetChild(bid).GetChildByKey(2097187)).Value = NormalizationOptions.Constant;
                    ((Leaf)cplate.BeadInfoArray.GetChild(bid).GetChildByKey(2097190)).Value = constant;
                    NormalizeByConstant(plate, bid, constant, useBkg);
                    break;
                case NormalizationOptions.GeometricMean:
                    // Every marked housekeeper gene takes part, and HKGeneID is ignored on this
                    // path.
                    int[] hkgeneIDs = ((ExPlateAppCom)mParentManager[typeof(ExPlateAppCom)]).getAllHouseKeeperGeneIDs().ToArray();
                    // ToArray never returns null, so the length test is what catches an empty
                    // housekeeper list.
                    if (hkgeneIDs == null || hkgeneIDs.Length == 0)
                        throw new Exception("Must have at least one house keeper gene marked in order to normalize by geometric mean.");
                    ((Leaf)cplate.BeadInfoArray.GetChild(bid).GetChildByKey(2097187)).Value = NormalizationOptions.GeometricMean;
                    NormalizeByMean(plate, bid, hkgeneIDs, useBkg);
                    break;
                case NormalizationOptions.HKGene:
                    // -1 means no housekeeper was chosen. Checking it here keeps it out of both
                    // the stored id and the routine.
                    if (HKGeneID == -1)
                        throw new Exception("No house keeper gene selected for house keeper gene normalization!");
                    ((Leaf)cplate.BeadInfoArray.GetChild(bid).GetChildByKey(2097187)).Value = NormalizationOptions.HKGene;
                    ((Leaf)cplate.BeadInfoArray.GetChild(bid).GetChildByKey(2097189)).Value = HKGeneID;
                    NormalizeByHKGene(plate, bid, HKGeneID, useBkg);
                    break;
                // Runs the same single-gene division as HKGene with the id the caller supplies;
                // only the stored option differs.
                case NormalizationOptions.HKLeastCV:
                    if (HKGeneID == -1)
                        throw new Exception("No house keeper genes marked for normalization by house keeper with CV");
                    ((Leaf)cplate.BeadInfoArray.GetChild(bid).GetChildByKey(2097187)).Value = NormalizationOptions.HKLeastCV;
                    ((Leaf)cplate.BeadInfoArray.GetChild(bid).GetChildByKey(2097189)).Value = HKGeneID;
                    NormalizeByHKGene(plate, bid, HKGeneID, useBkg);
                    break;
                // Dividing by 1 still writes normalized values. With useBkg they equal the
                // background-subtracted MFIs, and without it the raw MFIs.
                case NormalizationOptions.None:
                    ((Leaf)cplate.BeadInfoArray.GetChild(bid).GetChildByKey(2097187)).Value = NormalizationOptions.None;
                    ((Leaf)cplate.BeadInfoArray.GetChild(bid).GetChildByKey(2097190)).Value = (double)1;
                    NormalizeByConstant(plate, bid, 1, useBkg);
                    break;
                case NormalizationOptions.IntersampleNormalizationFactor:
                    int[] allHKs = ((ExPlateAppCom)mParentManager[typeof(ExPlateAppCom)]).getAllHouseKeeperGeneIDs().ToArray();
                    if (allHKs == null || allHKs.Length == 0)
                        throw new Exception("Must have at least one house keeper gene marked to normalize by intersample normalization factor");
                    // The option is recorded only after NormalizeByINF returns, so a failure there
                    // leaves the previously stored option in place.
                    NormalizeByINF(plate, bid, allHKs, INFGroup, useBkg);
                    ((Leaf)cplate.BeadInfoArray.GetChild(bid).GetChildByKey(2097187)).Value = NormalizationOptions.IntersampleNormalizationFactor;
                    break;
            }
        }

        /// <summary>
        /// Each well's MFI, minus the bead background when useBkg is set, is divided by constant.
        /// For example, MFI 500 with background 100 and constant 2 gives 200. A constant of 0
        /// produces infinities or NaN through plain double division.
        /// </summary>
        private void NormalizeByConstant(Component plate, int bid, double constant, bool useBkg)
        {
            double[] MFIs = ((ExPlateAppCom)mParentManager[typeof(ExPlateAppCom)]).getAllCellMFIs(bid);

            if (useBkg)
            {
                double bgv = ((ExPlateAppCom)mParentManager[typeof(ExPlateAppCom)]).getBackgroundValue(bid);
                for (int i = 0; i < MFIs.Length; i++)
                {
                    MFIs[i] -= bgv;
                }
            }
            
            double[] normalized = new double[MFIs.Length];
            for (int i = 0; i < normalized.Length; i++)
            {
                double normvalue = MFIs[i] / constant;
                normalized[i] = normvalue;
            }

			((ExPlateAppCom)mParentManager[typeof(ExPlateAppCom)]).setAllCellNormalized(normalized, bid);
        }

        /// <summary>
        /// Computes, per well, the ratio of this bead's MFI to the housekeeper's MFI at the same
        /// index, each optionally background-subtracted; 400 over 200 gives 2. The housekeeper
        /// array is reused to hold the ratios before they are saved. The loop runs over the
        /// housekeeper array and indexes the bead array with it, so both must have the same length.
        /// </summary>
        private void NormalizeByHKGene(Component plate, int bid, int hkGeneID, bool useBkg)
        {
            // A -1 id returns without writing anything, leaving earlier normalized values in
            // place.
            if (hkGeneID == -1)
            {
                return;
            }

            double[] MFIs = ((ExPlateAppCom)mParentManager[typeof(ExPlateAppCom)]).getAllCellMFIs(bid);

			if(useBkg)
			{
				double bgv = ((ExPlateAppCom)mParentManager[typeof(ExPlateAppCom)]).getBackgroundValue(bid);
				for (int i = 0; i < MFIs.Length; i++)
				{
					MFIs[i] -= bgv;
				}
			}

            double[] HKMFIs = ((ExPlateAppCom)mParentManager[typeof(ExPlateAppCom)]).getAllCellMFIs(hkGeneID);

			if(useBkg)
			{
				double bgvHK = ((ExPlateAppCom)mParentManager[typeof(ExPlateAppCom)]).getBackgroundValue(hkGeneID);
				for (int i = 0; i < HKMFIs.Length; i++)
				{
					HKMFIs[i] -= bgvHK;
				}
			}

            for(int i=0; i<HKMFIs.Length; i++)
            {
                double divisor = MFIs[i]/HKMFIs[i];
                HKMFIs[i] = divisor;
            }
			
			((ExPlateAppCom)mParentManager[typeof(ExPlateAppCom)]).setAllCellNormalized(HKMFIs, bid);
        }

        /////
        //
        //  Normalizes by geometric mean, and arithmetic mean if you pass only one HK gene
        //
        /////
        private void NormalizeByMean(Component plate, int bid, int[] hkGeneIDs, bool useBkg)
        {
            double[] MFIs = ((ExPlateAppCom)mParentManager[typeof(ExPlateAppCom)]).getAllCellMFIs(bid);

			if(useBkg)
			{
				double bgv = ((ExPlateAppCom)mParentManager[typeof(ExPlateAppCom)]).getBackgroundValue(bid);
				for (int i = 0; i < MFIs.Length; i++)
				{
					MFIs[i] -= bgv;
				}
			}

            // Rows are housekeeper genes and columns are wells, so column w gathers every
            // housekeeper's value for well w.
            double[,] geomeanvalues = new double[hkGeneIDs.Length, MFIs.Length];
            double[] HKMFIs = null;
            for (int i = 0; i < hkGeneIDs.Length; i++)
            {
                HKMFIs = ((ExPlateAppCom)mParentManager[typeof(ExPlateAppCom)]).getAllCellMFIs(hkGeneIDs[i]);

				if(useBkg)
				{
					double bgvHK = ((ExPlateAppCom)mParentManager[typeof(ExPlateAppCom)]).getBackgroundValue(hkGeneIDs[i]);
					for (int k = 0; k < HKMFIs.Length; k++)
					{
						HKMFIs[k] -= bgvHK;
					}
				}

                for (int j = 0; j < HKMFIs.Length; j++)
                {
                    geomeanvalues[i, j] = HKMFIs[j];
                }
            }

            // HKMFIs is still null only when no housekeeper ids were passed. Otherwise the last
            // gene's array is reused as the output buffer.
            if (HKMFIs == null)
            {
                HKMFIs = new double[MFIs.Length];
            }

            // Each well's geometric mean is the product of its column raised to 1 over the row
            // count. For example, 4 and 16 give the square root of 64, which is 8, and a target
            // MFI of 40 then becomes 5. A negative product, possible after background subtraction,
            // makes Math.Pow return NaN when the exponent is fractional.
            for (int w = 0; w < geomeanvalues.GetLength(1); w++)
            {
                double geomean = 1;
                int k = 0;
                for (k = 0; k < geomeanvalues.GetLength(0); k++)
                {
                    geomean *= geomeanvalues[k, w];
                }

                geomean = Math.Pow(geomean, (double)1 / k);

                double divisor = MFIs[w] / geomean;
                HKMFIs[w] = divisor;
            }

			((ExPlateAppCom)mParentManager[typeof(ExPlateAppCom)]).setAllCellNormalized(HKMFIs, bid);
        }

        #region ======= INF ======
        /// <summary>
        /// NormData must hold an ExNormalizationData_INF, which DoSharedNormalizationCalculation
        /// creates for the IntersampleNormalizationFactor option. CalculateINFs fills its
        /// per-treatment factors from INFGroup. Every well whose type is not the enum default then
        /// gets its GetMFIWithBkg value multiplied by its treatment's factor, stored under key
        /// 2097155 of that bead's data.
        /// </summary>
        private void NormalizeByINF(Component plate, int bid, int[] HKGeneIDs, Component INFGroup, bool useBkg)
        {
            ExNormalizationData_INF normData = mAnalyzeNormalizationData.NormData as ExNormalizationData_INF;
            normData.CalculateINFs(INFGroup,(ExPlateAppCom)mParentManager[typeof(ExPlateAppCom)],mParentManager.ParentExApp);

            FenleLinPlate cplate = plate as FenleLinPlate;
            Component ws = cplate.WellArray;
            int ss = ws.GetSize();
            for (int i = 0; i < ss; i++)
            {
                Component well = ws.GetChild(i);
                EXWellType cur_wtype = (EXWellType)((Leaf)well.GetChildByKey(21)).Value;
                if(cur_wtype == default(EXWellType))
                    continue;
                // The treatment value indexes treatmentNormalizationFactors directly, so it must
                // fall inside that collection.
                int cur_trt = (int)((Leaf)well.GetChildByKey(24)).Value;
                double cur_mfi = mParentManager.ParentExApp.GetMFIWithBkg(well, bid);
                ((Leaf)well.GetChildByKey(10).GetChild(bid).GetChildByKey(2097155)).Value = cur_mfi * normData.treatmentNormalizationFactors[cur_trt];
            }
        }

        #endregion

        /// <summary>
        /// Builds a display label from the option stored on the bead entry reached through plate
        /// key 6. A constant of 2 gives "Constant value: 2". Both housekeeper options append the
        /// key 18 value of the housekeeper's own entry to "House Keeper Gene ". An option matching
        /// no case returns null.
        /// </summary>
        public string getNormalizeName(Component plate, int bID)
        {
            NormalizationOptions type = (NormalizationOptions)((Leaf)plate.GetChildByKey(6).GetChild(bID).GetChildByKey(2097187)).Value;

            switch (type)
            {
                case NormalizationOptions.Constant:
                    return Enum.GetName(typeof(NormalizationOptions), type) + " value: " + ((Leaf)plate.GetChildByKey(6).GetChild(bID).GetChildByKey(2097190)).Value.ToString();
                case NormalizationOptions.GeometricMean:
                    return "Geometric Mean";
                case NormalizationOptions.HKGene:
                    int hkgId = (int)((Leaf)plate.GetChildByKey(6).GetChild(bID).GetChildByKey(2097189)).Value;
                    return "House Keeper Gene " + ((Leaf)plate.GetChildByKey(6).GetChild(hkgId).GetChildByKey(18)).Value.ToString();
                case NormalizationOptions.HKLeastCV:
                    int hkLeastCVID = (int)((Leaf)plate.GetChildByKey(6).GetChild(bID).GetChildByKey(2097189)).Value;
                    return "House Keeper Gene " + ((Leaf)plate.GetChildByKey(6).GetChild(hkLeastCVID).GetChildByKey(18)).Value.ToString();
                case NormalizationOptions.None:
                    return "None";
                case NormalizationOptions.IntersampleNormalizationFactor:
                    return "Intersample Normalization Factor";
            }
            return null;
        }

        #region ===== Correlation Analysis =====

        /// <summary>
        /// Returns [Pearson r, slope, intercept] of the least-squares line, or null when the lists
        /// are empty or differ in length. For x 1, 2, 3 and y 2, 4, 6: the sums are 6 and 12, the
        /// xy sum is 28, and the squared sums are 14 and 56. The shared numerator is then 12, so r
        /// = 12/sqrt(6·24) = 1, slope = 12/6 = 2 and intercept = 0. Constant x values make the
        /// denominators zero, giving infinity or NaN.
        /// </summary>
        public List<double> CalculateCorrelation(List<double> xlist, List<double> ylist)
        {
            int count = xlist.Count;

            if (count == 0 || count != ylist.Count)
                return null;

            List<double> result = new List<double>();
            //generate values used to calculate correlation coefficient and regression line
            double rvalue = 1;
            double slope = 1;
            double intercept = 0;
            double xsum = 0;
            double ysum = 0;
            double xysum = 0;
            double xsumsquared = 0;
            double ysumsquared = 0;

            for (int i = 0; i < count; i++)
            {
                xsum += xlist[i];
                ysum += ylist[i];
                xysum += xlist[i] * ylist[i];
                xsumsquared += xlist[i] * xlist[i];
                ysumsquared += ylist[i] * ylist[i];
            }

            rvalue = (count * xysum - xsum * ysum) / Math.Sqrt((count * xsumsquared - xsum * xsum) * (count * ysumsquared - ysum * ysum));
            slope = (count * xysum - xsum * ysum) / (count * xsumsquared - xsum * xsum);
            intercept = (ysum - slope * xsum) / count;

            result.Add(rvalue);
            result.Add(slope);
            result.Add(intercept);

            return result;
        }

        /// <summary>
        /// Same formulas and result layout as the list overload, taking arrays instead.
        /// </summary>
        public List<double> CalculateCorrelation(double[] xlist, double[] ylist)
        {
            int count = xlist.Length;

            if (count == 0 || count != ylist.Length)
                return null;

            List<double> result = new List<double>();
            //generate values used to calculate correlation coefficient and regression line
            double rvalue = 1;
            double slope = 1;
            double intercept = 0;
            double xsum = 0;
            double ysum = 0;
            double xysum = 0;
            double xsumsquared = 0;
            double ysumsquared = 0;

            for (int i = 0; i < count; i++)
            {
                xsum += xlist[i];
                ysum += ylist[i];
                xysum += xlist[i] * ylist[i];
                xsumsquared += xlist[i] * xlist[i];
                ysumsquared += ylist[i] * ylist[i];
            }

            rvalue = (count * xysum - xsum * ysum) / Math.Sqrt((count * xsumsquared - xsum * xsum) * (count * ysumsquared - ysum * ysum));
            slope = (count * xysum - xsum * ysum) / (count * xsumsquared - xsum * xsum);
            intercept = (ysum - slope * xsum) / count;

            result.Add(rvalue);
            result.Add(slope);
            result.Add(intercept);

            return result;
        }


        #endregion
       

        #region ===== Normalization Data =====
        /// <summary>
        /// Holds normalization data shared across beads. IsSet keeps the INF instance, created on
        /// the first IntersampleNormalizationFactor request, until Clear resets both fields.
        /// </summary>
        public class AnalyzeNormalizationData
        {
            public ExNormalizationData NormData;
            public bool IsSet = false;

            public void DoSharedNormalizationCalculation(NormalizationOptions norm, Component plate)
            {
                // Other options leave NormData untouched, so an earlier INF instance survives
                // their calls.
                if (norm == NormalizationOptions.IntersampleNormalizationFactor && !IsSet)
                {
                    NormData = new ExNormalizationData_INF();
                    IsSet = true;
                }
            }

            public void Clear()
            {
                NormData = null;
                IsSet = false;
            }
        }
        #endregion
    }
}
