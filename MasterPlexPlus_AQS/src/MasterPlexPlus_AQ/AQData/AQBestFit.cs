/*
 * For every standard curve of every bead on a plate, picks the equation and weighting that fit
 * best, then recalculates concentrations with the chosen models. BCalculate builds a flat list of
 * (equation, weight method, weighted or not) combinations. It tries each one on a standard by
 * swapping the standard's equation-model child and calling BFit, then scores it by fit error,
 * R-squared or the recovery score from GetCoverageSD, depending on the criterion. BFit gathers the
 * standard's points, seeds initial estimates and runs the regression with the strategy
 * ChooseStrategy picks for the equation id. The winning combination is fitted once more so it
 * stays on the standard, and FenleLinConCalc.Calculate runs last over the whole plate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using FactoryProduct;
using FactoryProduct.FenleLinData;

namespace MasterPlexPlus_AQ.AQData
{
    class AQBestFit
    {
        FenleLinPlate m_plate;

        private bool m_subbkg;
        private List<FenleLinEquation> m_eqlist;
        /// <summary>
        /// 0 keeps the smallest fit error, 1 the largest R-squared and 2 the smallest GetCoverageSD
        /// score; any other value tries every combination but keeps the first.
        /// </summary>
        private int m_fitCriteria;

        private FenleLinStdAvg m_stdtype = FenleLinStdAvg.stdDiscrete;

        public AQBestFit(FenleLinPlate plate, FenleLinStdAvg stdtype, bool subbkg, List<FenleLinEquation> eqlist, int fitcriteria)
        {
            m_plate = plate;
            m_stdtype = stdtype;
            m_subbkg = subbkg;
            m_eqlist = eqlist;
            m_fitCriteria = fitcriteria;
        }

        public bool BCalculate( MasterPlexPlus_UIControls.CSMLxProgressBar pb)
        {
            Component beads = m_plate.BeadInfoArray;
            int bsz = beads.GetSize();
            int gsz = m_plate.GetChildByKey(Fld_UIC.CMFD_GroupTypeArray).GetChildByKey(Fld_UIC.CMFD_GroupListArray).GetSize();
            // With no beads or no groups there is nothing to fit, and the progress bar is left
            // untouched.
            if (bsz == 0 || gsz == 0)
            {
                return false;
            }

            int seqsz = m_eqlist.Count;
            int weightsz = Enum.GetValues(typeof(FenleLinWeight)).Length;
            // Each equation gets one weighted entry per weight method plus one unweighted entry
            // for weight method 1, hence weightsz + 1 slots.
            int tsz = seqsz * (weightsz + 1);

            int[] eqidxs = new int[tsz];
            int[] weightidxs = new int[tsz];
            bool[] isweights = new bool[tsz];

            //eqid, Weight(eqWCount), NonWeight
            int idx = 0;
            // Fills the combination tables in order. With 2 equations and 3 weight methods tsz is
            // 8: equation 0 gets (w0, weighted), (w1, weighted), (w1, unweighted), (w2, weighted),
            // and equation 1 repeats the pattern.
            for (int i = 0; i < seqsz; i++)
            {
                for (int k = 0; k < weightsz; k++)
                {
                    eqidxs[idx] = i;
                    weightidxs[idx] = k;
                    isweights[idx] = true;

                    if (k == 1)
                    {
                        idx++;
                        eqidxs[idx] = i;
                        weightidxs[idx] = k;
                        isweights[idx] = false;
                    }
                    idx++;
                }
            }

            pb.Minimum = 1;
            // One step per bead, group and combination, plus one; the positions set after each
            // standard and each bead keep the bar in line even when a search stops early.
            pb.Maximum = (bsz * gsz * tsz) + 1;
            pb.Step = 1;
            pb.Caption = "Calculating best fits... ";

            bool ret = true;

            FenleLinRegCalType rctype = FenleLinRegCalType.rctStandard;

            // The same parameter list is shared by the concentration calculator and by every BFit
            // call below.
            List<double> param = BuildRegresParameters();

            AQPlateBuilder builder = new AQPlateBuilder();

            FenleLinConCalc calc = new FenleLinConCalc(rctype, param, m_plate, m_subbkg);
            for (int i = 0; i < bsz; i++)
            {
                FenleLinBeadInfo beadinfo = beads.GetChild(i) as FenleLinBeadInfo;
                double bkgvalue = 0;
                if (m_subbkg)
                {
                    bkgvalue = beadinfo.BkgValue;
                }

                Int32 key = rctype == FenleLinRegCalType.rctStandard ?  (Int32)Fld_AQ.CMFD_StdGroup : (Int32)Fld_AQ.CMFD_StdGroup_Con;
                Component stdgroup = beadinfo.GetChildByKey(key);
                int stdsz = stdgroup.GetSize();
                // A bead without standards stops the whole run with an exception rather than
                // returning false.
                if (stdsz == 0)
                {
                    throw new Exception("No Standard group!");
                }
                for (int j = 0; j < stdsz; j++)
                {
                    Component tstd = stdgroup.GetChild(j);
                    double eqerror = 0;

                    // These defaults equal combination 0 (equation 0, weight 0, weighted), so if
                    // the first try is never beaten it is the one kept.
                    int bestegidx = 0;
                    int bestweigh = 0;
                    bool isbestweigh = true;

                    // R-squared level that triggers the early stop under criterion 1.
                    double eqfitparam = 0.99;
                    int preeqguisel_idx = 0;

                    Component oldcomp;
                    for (int k = 0; k < tsz; k++)
                    {
                        FenleLinEquation eq = m_eqlist[eqidxs[k]];
                        if (eq == null)
                        {
                            return false;
                        }

                        FenleLinEquation neweq = eq.Clone(builder) as FenleLinEquation;
                        neweq.UseWeight = isweights[k];
                        neweq.WeightMethod = weightidxs[k];

                        // The previous model is removed before the clone is added, so the standard
                        // holds exactly one equation model when BFit looks it up.
                        oldcomp = tstd.GetChildByKey(Fld_AQ.CMFD_StdGroup_EqModel);
                        if (oldcomp != null)
                        {
                            tstd.RemoveChild(oldcomp);
                        }
                        tstd.AddChild(neweq);

                        // The fit's return value is not used; the score is read from what the fit
                        // left in the standard.
                        BFit(tstd, rctype, param, bkgvalue);

                        if (m_fitCriteria == 0)
                        {
                            double error = System.Convert.ToDouble(((Leaf)tstd.GetChildByKey(Fld_AQ.CMFD_StdGroup_Error)).Value);

                            // The first combination only seeds the best score; later ones replace
                            // it only when strictly better, so a tie keeps the earlier
                            // combination.
                            if (k == 0)
                            {
                                eqerror = error;
                            }
                            else
                            {
                                if (error < eqerror)
                                {
                                    bestegidx = eqidxs[k];
                                    bestweigh = weightidxs[k];
                                    isbestweigh = isweights[k];

                                    eqerror = error;
                                }
                            }
                        }
                        else if (m_fitCriteria == 1)
                        {
                            double fitvalue = Convert.ToDouble(((Leaf)tstd.GetChildByKey(Fld_AQ.CMFD_StdGroup_EqModel).GetChildByKey(Fld_AQ.CMFD_StdModel_RSquared)).Value);

                            if (k == 0)
                            {
                                eqerror = fitvalue;
                            }
                            else
                            {
                                if (fitvalue > eqerror)
                                {
                                    bestegidx = eqidxs[k];
                                    bestweigh = weightidxs[k];
                                    isbestweigh = isweights[k];

                                    eqerror = fitvalue;
                                }
                            }

                            // Checked only at the first combination of each new equation, and
                            // never for equation 0 because preeqguisel_idx starts at 0. If that
                            // combination reaches 0.99, setting k to tsz ends the search; with 4
                            // combinations per equation the check happens at k = 4, 8 and so on.
                            if (eqidxs[k] != preeqguisel_idx)
                            {
                                preeqguisel_idx = eqidxs[k];
                                if (fitvalue >= eqfitparam)
                                {
                                    k = tsz;
                                }
                            }
                        }
                        else if (m_fitCriteria == 2)
                        {
                            // Concentrations must be recalculated with the model just fitted
                            // before the recovery score can be read from the standard's points.
                            calc.CalculateStdConc();
                            double cv = GetCoverageSD(tstd);
                            // A score of exactly 0 is ignored. A NaN score, which GetCoverageSD
                            // returns when no point is usable, is not 0 and goes through; the NaN
                            // test then lets any later score replace a NaN best.
                            if (cv != 0)
                            {
                                if (k == 0)
                                {
                                    eqerror = cv;
                                }
                                else
                                {
                                    if (cv < eqerror || double.IsNaN(eqerror) || double.IsInfinity(eqerror))
                                    {
                                        bestegidx = eqidxs[k];
                                        bestweigh = weightidxs[k];
                                        isbestweigh = isweights[k];

                                        eqerror = cv;
                                    }
                                }

                                if (eqidxs[k] != preeqguisel_idx)
                                {
                                    preeqguisel_idx = eqidxs[k];
                                    // At the first combination of a new equation, a score worse
                                    // than the best so far stops the search.
                                    if (cv > eqerror)
                                    {
                                        k = tsz;
                                    }
                                }
                            }
                        }
                        // Runs for the exiting iteration too, because changing k does not skip the
                        // rest of the loop body.
                        pb.PerformStep();
                    }

                    // The loop left the last tried combination on the standard, so the winner is
                    // rebuilt and fitted again to leave it in place.
                    FenleLinEquation eq1 = m_eqlist[bestegidx];
                    if (eq1 == null)
                    {
                        return false;
                    }

                    FenleLinEquation neweq1 = eq1.Clone(builder) as FenleLinEquation;
                    neweq1.UseWeight = isbestweigh;
                    neweq1.WeightMethod = bestweigh;

                    oldcomp = tstd.GetChildByKey(Fld_AQ.CMFD_StdGroup_EqModel);
                    if (oldcomp != null)
                    {
                        tstd.RemoveChild(oldcomp);
                    }
                    tstd.AddChild(neweq1);

                    BFit(tstd, rctype, param, bkgvalue);

                    // Moves the bar to the end of this standard's block, covering any steps an
                    // early stop skipped.
                    pb.Position = ((i * gsz + j + 1) * tsz);
                }
                pb.Position = (i + 1) * gsz * tsz;
            }

            // Concentrations for the whole plate are computed once, after every standard has its
            // final model; a failure here makes the method return false.
            ret = calc.Calculate() ? ret : false;
            calc = null;
            pb.Position = pb.Maximum;
            return ret;
        }

        /// <summary>
        /// Fits the equation model currently attached to a standard; returns false when there is no
        /// model or no point list, or when the fit fails or throws.
        /// </summary>
        private bool BFit(Component tstd, FenleLinRegCalType rctype, List<double> param, double bkgvalue)
        {

            FenleLinEquation eqi = tstd.GetChildByKey(Fld_AQ.CMFD_StdGroup_EqModel) as FenleLinEquation;
            if (eqi == null) return false;

            CMMath.CMRegression strategy = this.ChooseStrategy(eqi.EquationGUID);

            bool ret = false;

            Component wVALUES = tstd.GetChildByKey(Fld_AQ.CMFD_StdGroup_Points);
            if (wVALUES != null)
            {
                List<double> x = new List<double>();
                List<double> y = new List<double>();

                int sz = wVALUES.GetSize();
                for (int k = 0; k < sz; k++)
                {
                    FenleLinSeriesElement el = wVALUES.GetChild(k) as FenleLinSeriesElement;
                    double dblx = 0;
                    double dblMFI = 0;
                    el.GetX(ref dblx);
                    // With rctStandard the y values come from GetY and with rctRegression from
                    // GetYCon; any other type leaves y at 0.
                    if (rctype == FenleLinRegCalType.rctStandard)
                    {
                        el.GetY(ref dblMFI);
                    }
                    else if (rctype == FenleLinRegCalType.rctRegression)
                    {
                        el.GetYCon(ref dblMFI);
                    }
                    x.Add(dblx);
                    y.Add(dblMFI);
                }

                // Initial estimates are made from the same x and y lists and the background value
                // before the regression starts.
                FenleLinIniEstimator ini = new FenleLinIniEstimator(x, y, eqi);
                ini.BkgValue = bkgvalue;
                ini.Estimate();

                FenleLinRegressionCalc bc = new FenleLinRegressionCalc(rctype);
                bc.StdData = tstd;
                bc.Model = eqi;
                bc.RegresParams = param;
                bc.Strategy = strategy;
                bc.BkgValue = bkgvalue;
                bc.StdOption = m_stdtype;

                // An exception from the fit becomes false, so one failing combination does not
                // stop the best-fit search.
                try
                {
                    ret = bc.Fit();
                }
                catch (Exception)
                {
                    ret = false;
                }
            }
            // ChooseStrategy returns null for an equation id it does not list.
            if (strategy != null)
            {
                strategy.Dispose();
            }

            return ret;
        }

        /// <summary>
        /// Five equation ids map to FenleLinLM, two to CMLeastSquare, and any other id yields null;
        /// the caller owns the returned object and disposes it.
        /// </summary>
        private CMMath.CMRegression ChooseStrategy(string eqid)
        {
            if (eqid == "{09EC7C33-7BC1-4F23-8611-52F4BEE3D721}" ||
                eqid == "{EEDDEEFE-2001-4156-BF57-ABA15A361AC0}" ||
                eqid == "{90318DF6-A642-4886-8869-72D186DC3D00}" ||
                eqid == "{39487069-0333-42D0-B76B-036A06F0DFBE}" ||
                eqid == "{EA36BEA1-5FA3-4B55-97CF-A9C836AA7E1F}")
            {        
                return new CMMath.FenleLinLM();
            }
            if (eqid == "{C8A09BF6-CFEB-4EE0-8CA9-F5B3CB6F2FD7}" ||
                eqid == "{BFFF5CCB-E182-4FB0-90EC-C12BDFE7E89E}")
            {                
                return new CMMath.CMLeastSquare();
            }

            return null;
        }

        /// <summary>
        /// Returns a new list of ten fixed values, in a fixed order, on each call.
        /// </summary>
        private List<double> BuildRegresParameters()
        {
            List<double> param = new List<double>();

            param.Add(1000);
            param.Add(0.0001);
            param.Add(100);
            param.Add(0.01);
            param.Add(120);
            param.Add(1);
            param.Add(1000);
            param.Add(0.001);
            param.Add(1);
            param.Add(1);

            return param;
        }


        /// <summary>
        /// Scores how far each point's concentration lies from its x value, as a percentage; lower
        /// is better.
        /// </summary>
        private double GetCoverageSD(Component stddata)
        {
            FenleLinAvgCVCalc ipv = new FenleLinAvgCVCalc();

            Component wVALUES = stddata.GetChildByKey(Fld_AQ.CMFD_StdGroup_Points);
            int sz = wVALUES.GetSize();
            int count = 0;
            double cvvalue = 0;
            double sumval = 0;
            double pp = 0;

            List<double> pplist = new List<double>();
            for (int k = 0; k < sz; k++)
            {
                FenleLinSeriesElement el = wVALUES.GetChild(k) as FenleLinSeriesElement;
                if (!el.StdOutlier)
                {
                    double dblx = 0;
                    double dblconc = 0;
                    el.GetX(ref dblx);
                    el.GetYCon(ref dblconc);
                    // Outliers, values IsValidDouble rejects, and x = 0 are left out; x = 0 would
                    // divide by zero below.
                    if (FenleLinUtilsStatic.IsValidDouble(dblx) && FenleLinUtilsStatic.IsValidDouble(dblconc) && dblx != 0)
                    {
                        // Recovery in percent, then its squared distance from 100: a concentration
                        // of 45 at x 50 gives 90, and then 100.
                        pp = 100 * dblconc / dblx;
                        ipv.AddValues(pp);

                        count++;
                        pp = Math.Pow((100 - pp), 2);
                        pplist.Add(pp);
                        sumval = sumval + pp;

                    }
                }


            }

            // With no usable point, count is 0, so this is 0/0 and the score becomes NaN.
            double vv = sumval / count;
            double pwr = 0;
            double pwrdd = 0;
            double sdvv = 0;

            foreach (double d in pplist)
            {

                pwr = ((double)d);
                pwr = pwr - (vv);
                pwr = Math.Pow(pwr, 2);

                pwrdd = pwrdd + pwr;

            }
            sdvv = Math.Sqrt(pwrdd / count);
            // Combines the mean and spread of the squared deviations and scales by the squared
            // sum. For example, recoveries 90 and 110 give squared deviations 100 and 100: mean
            // 100, spread 0, sum 200, so the score is (0 + 100) * 200^2 = 4,000,000.
            cvvalue = (sdvv + vv) * (Math.Pow(sumval, 2));

            // Each point left out multiplies the score by 10, so one skipped point turns 4,000,000
            // into 40,000,000.
            return cvvalue * (Math.Pow(10, sz - pplist.Count));
        }
    }
}
