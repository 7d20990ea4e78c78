using System;
using System.Collections.Generic;
using FactoryProduct;
using FactoryProduct.FenleLinData;
using CMMath;

namespace MasterPlexPlus_AQ.AQData
{
    /// <summary>
    /// Fits one standard curve: it reads the curve's points, feeds them to the chosen strategy
    /// and writes the fit state (AQ_FITFLAG), R-squared (AQ_RSQUARE) and RMSE (AQ_RMSE) into the
    /// curve. The fitted parameters end up in the curve's equation.
    /// </summary>
    class FenleLinRegressionCalc
    {
        private FenleLinRegCalType m_calcType;
        private Component m_stddata;
        private FenleLinEquation m_model;
        private List<double> m_rparams;
        private CMRegression m_strategy;
        private double m_bkg;
        private FenleLinStdAvg m_stdoption;

        // The log-log equation is fitted, like it is plotted, on log10 of both axes.
        private const string LogLogGUID = "{BFFF5CCB-E182-4FB0-90EC-C12BDFE7E89E}";

        private FenleLinRegressionCalc()
        {
        }

        public FenleLinRegressionCalc(FenleLinRegCalType type)
        {
            m_calcType = type;
            m_bkg = 0;
            m_stdoption = FenleLinStdAvg.stdDiscrete;
        }

        /// <summary>
        /// Steps: the non-outlier points of the data series (x = expected concentration, y = MFI
        /// less the background for a standard curve, or the concentration for a regression
        /// curve); replicates averaged when StdOption is stdAverage; the strategy fitted; then
        /// R-squared and RMSE through CMRSquare. Returns true and sets the flag to stsFitted only
        /// when every step worked and the parameters are numbers. Otherwise the flag is
        /// stsFitError, R-squared 0 and RMSE +Infinity, so a failed curve is never the best by
        /// either measure.
        /// </summary>
        public bool Fit()
        {
            bool done = false;
            double rsquare = 0;
            double rmse = 0;
            try
            {
                done = FitCurve(ref rsquare, ref rmse);
            }
            catch (Exception)
            {
                done = false;
            }
            if (done == false)
            {
                rsquare = 0;
                rmse = Double.PositiveInfinity;
            }
            WriteResults(done, rsquare, rmse);
            return done;
        }

        private bool FitCurve(ref double rsquare, ref double rmse)
        {
            if (m_stddata == null || m_model == null || m_strategy == null)
            {
                return false;
            }
            FenleLinDataSeries series = m_stddata.GetChildByKey((int)AQKeyID.AQ_DATASERIES) as FenleLinDataSeries;
            if (series == null)
            {
                return false;
            }

            //
            // 1. points: outliers and points without numbers are left out
            //
            List<double> xlist = new List<double>();
            List<double> ylist = new List<double>();
            for (int i = 0; i < series.GetSize(); i++)
            {
                FenleLinSeriesElement elem = series.GetChild(i) as FenleLinSeriesElement;
                if (elem == null || elem.StdOutlier)
                {
                    continue;
                }
                double x = 0, y = 0;
                if (!elem.GetX(ref x))
                {
                    continue;
                }
                if (m_calcType == FenleLinRegCalType.rctStandard)
                {
                    if (!elem.GetY(ref y))
                    {
                        continue;
                    }
                    y -= m_bkg;
                }
                else
                {
                    if (!elem.GetYCon(ref y))
                    {
                        continue;
                    }
                }
                if (!FenleLinUtilsStatic.IsValidDouble(x) || !FenleLinUtilsStatic.IsValidDouble(y))
                {
                    continue;
                }
                xlist.Add(x);
                ylist.Add(y);
            }

            //
            // 2. replicates: one averaged point per concentration
            //
            List<double> stdvlist = null;
            if (m_stdoption == FenleLinStdAvg.stdAverage)
            {
                stdvlist = new List<double>();
                List<double> cvlist = new List<double>();
                FenleLinAverageStd avg = new FenleLinAverageStd(ylist, xlist, stdvlist, cvlist);
                avg.AverageStdPoints();
            }

            //
            // 3. log-log: both axes in log10; a point that is not positive has no log
            //
            bool loglog = (m_model.EquationGUID == LogLogGUID);
            if (loglog)
            {
                List<double> lx = new List<double>();
                List<double> ly = new List<double>();
                List<double> ls = stdvlist == null ? null : new List<double>();
                for (int i = 0; i < xlist.Count; i++)
                {
                    if (xlist[i] <= 0 || ylist[i] <= 0)
                    {
                        continue;
                    }
                    lx.Add(Math.Log10(xlist[i]));
                    ly.Add(Math.Log10(ylist[i]));
                    if (ls != null)
                    {
                        ls.Add(stdvlist[i]);
                    }
                }
                xlist = lx;
                ylist = ly;
                stdvlist = ls;
            }

            //
            // 4. enough points for the free parameters, and at least two
            //
            int nparam = m_model.ParameterCount;
            if (nparam <= 0)
            {
                return false;
            }
            int nfree = m_model.GetNonFixedParamCount(new CMVector(nparam));
            if (xlist.Count < Math.Max(nfree, 2))
            {
                return false;
            }

            //
            // 5. fit
            //
            m_strategy.Model = m_model;
            m_strategy.Dependents = xlist;
            m_strategy.Responses = ylist;
            m_strategy.Stdev = stdvlist;
            m_strategy.SetParameters(m_rparams);
            m_strategy.Weighting = m_model.UseWeight;
            if (!m_strategy.Fit())
            {
                return false;
            }
            for (int k = 0; k < nparam; k++)
            {
                double val = 0;
                if (!m_model.GetParameter(k, ref val) || !FenleLinUtilsStatic.IsValidDouble(val))
                {
                    return false;
                }
            }

            //
            // 6. goodness of fit on the fitted points (for log-log, RMSE in linear units)
            //
            CMRSquare rs = new CMRSquare(m_model, xlist, ylist, loglog, loglog);
            if (!rs.Evaluate())
            {
                return false;
            }
            rsquare = rs.RSquare;
            rmse = rs.RMSE;
            if (!FenleLinUtilsStatic.IsValidDouble(rsquare) || !FenleLinUtilsStatic.IsValidDouble(rmse))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The curve's own leaves take all three values. R-squared is also kept in the equation,
        /// where the best-fit search reads it; the leaf is added there on the first fit.
        /// </summary>
        private void WriteResults(bool done, double rsquare, double rmse)
        {
            if (m_stddata != null)
            {
                Leaf flag = m_stddata.GetChildByKey((int)AQKeyID.AQ_FITFLAG) as Leaf;
                if (flag != null)
                {
                    flag.Value = (int)(done ? FenleLinFitStatus.stsFitted : FenleLinFitStatus.stsFitError);
                }
                Leaf rsleaf = m_stddata.GetChildByKey((int)AQKeyID.AQ_RSQUARE) as Leaf;
                if (rsleaf != null)
                {
                    rsleaf.Value = rsquare;
                }
                Leaf rmseleaf = m_stddata.GetChildByKey((int)AQKeyID.AQ_RMSE) as Leaf;
                if (rmseleaf != null)
                {
                    rmseleaf.Value = rmse;
                }
            }
            if (m_model != null)
            {
                Leaf eqrs = m_model.GetChildByKey((int)AQKeyID.AQ_RSQUARE) as Leaf;
                if (eqrs == null)
                {
                    eqrs = new FenleLinDouble(rsquare, (int)AQKeyID.AQ_RSQUARE);
                    m_model.AddChild(eqrs);
                }
                eqrs.Value = rsquare;
            }
        }

        #region properties
        /// <summary>
        /// The standard curve (AQ_STDDATA): its data series, fit flag, R-squared and RMSE.
        /// </summary>
        public Component StdData
        {
            get { return m_stddata; }
            set { m_stddata = value; }
        }
        public FenleLinEquation Model
        {
            get { return m_model; }
            set { m_model = value; }
        }
        /// <summary>
        /// The form's regression list, passed to the strategy's SetParameters.
        /// </summary>
        public List<double> RegresParams
        {
            get { return m_rparams; }
            set { m_rparams = value; }
        }
        public CMRegression Strategy
        {
            get { return m_strategy; }
            set { m_strategy = value; }
        }
        /// <summary>
        /// Subtracted from each MFI of a standard curve; 0 when background subtraction is off.
        /// </summary>
        public double BkgValue
        {
            get { return m_bkg; }
            set { m_bkg = value; }
        }
        public FenleLinStdAvg StdOption
        {
            get { return m_stdoption; }
            set { m_stdoption = value; }
        }
        #endregion
    }
}
