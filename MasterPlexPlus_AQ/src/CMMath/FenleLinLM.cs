using System;
using System.Collections.Generic;

namespace CMMath
{
    /// <summary>
    /// Levenberg-Marquardt fit of a nonlinear model y = f(x; p). The model's expression and its
    /// parameter derivatives (the DFDX expression of each parameter, in parameter id order) are
    /// parsed into a CMEqLMEvaluator. The start values are the model's current parameter values
    /// (the initial estimator writes them), fixed parameters keep their values, and the fitted
    /// values are written back to the model only when the fit converges.
    /// </summary>
    public class FenleLinLM : CMRegression
    {
        #region Data
        private List<double> m_x;
        private List<double> m_y;
        private List<double> m_stdev;
        private CMEquation m_equation;
        private CMEqLMEvaluator m_lmeval;

        // settings, see SetParameters
        private int m_maxIterations;
        private double m_tolerance;
        private int m_maxRejected;
        private double m_lambdaStart;

        // results
        private CMVector m_cof;
        private double m_rsquare;
        private double m_chisquare;
        private int m_iterations;

        // Weighting methods in the order the equation stores them (the weight combo box):
        // 1/Y^2, 1/Y, 1/X^2, 1/X.
        private const int WeightObservedSqr = 0;
        private const int WeightObserved = 1;
        private const int WeightIndependentSqr = 2;
        private const int WeightIndependent = 3;
        #endregion

        #region public methods for CMRegression
        public FenleLinLM()
        {
            Init();
        }
        public override void Init()
        {
            m_cof = new CMVector(0);
            m_rsquare = 0;
            m_chisquare = 0;
            m_iterations = 0;

            m_maxIterations = 1000;
            m_tolerance = 1e-4;
            m_maxRejected = 100;
            m_lambdaStart = 0.01;
        }

        /// <summary>
        /// Reads the form's regression list (BuildRegresParameters): [0] the iteration limit,
        /// [1] the relative tolerance on the weighted sum of squares, [2] the number of rejected
        /// steps in a row after which the sum is taken as minimal, [3] the starting damping
        /// factor. The other entries are not fit settings ([9] is the dilution switch of the
        /// concentration calculation). A missing or non-positive entry keeps its default.
        /// </summary>
        public override void SetParameters(List<double> paramlist)
        {
            if (paramlist == null)
            {
                return;
            }
            if (paramlist.Count > 0 && paramlist[0] >= 1)
            {
                m_maxIterations = (int)paramlist[0];
            }
            if (paramlist.Count > 1 && paramlist[1] > 0)
            {
                m_tolerance = paramlist[1];
            }
            if (paramlist.Count > 2 && paramlist[2] >= 1)
            {
                m_maxRejected = (int)paramlist[2];
            }
            if (paramlist.Count > 3 && paramlist[3] > 0)
            {
                m_lambdaStart = paramlist[3];
            }
        }

        /// <summary>
        /// Returns true only when the iteration converged: two accepted steps in a row lowered the
        /// weighted sum of squares by less than the tolerance (relative), or no step however
        /// short lowered it any more. Too few points, a value that is not a number, a model
        /// that cannot be evaluated at the start values, or the iteration limit give false, and
        /// the model's parameters are then left as they were.
        /// </summary>
        public override bool Fit()
        {
            m_rsquare = 0;
            m_chisquare = 0;
            m_iterations = 0;
            if (m_equation == null || m_x == null || m_y == null || m_x.Count != m_y.Count)
            {
                return false;
            }
            int npts = m_x.Count;
            int nparam = m_equation.ParameterCount;
            if (nparam <= 0)
            {
                return false;
            }
            //
            // 1. free parameters, in parameter id order
            //
            CMVector freevec = new CMVector(nparam);
            int nfree = m_equation.GetNonFixedParamCount(freevec);
            if (nfree <= 0 || npts < nfree)
            {
                return false;
            }
            List<int> freeidx = new List<int>();
            for (int k = 0; k < nparam; k++)
            {
                if (freevec.GetAt(k) != 0)
                {
                    freeidx.Add(k);
                }
            }
            for (int i = 0; i < npts; i++)
            {
                if (!IsValid(m_x[i]) || !IsValid(m_y[i]))
                {
                    return false;
                }
            }
            double[] weights = BuildWeights(nfree);
            if (weights == null)
            {
                return false;
            }
            //
            // 2. start values
            //
            double[] p = new double[nparam];
            for (int k = 0; k < nparam; k++)
            {
                if (!m_equation.GetParameter(k, ref p[k]) || !IsValid(p[k]))
                {
                    return false;
                }
            }

            m_lmeval = new CMEqLMEvaluator();
            try
            {
                if (!m_equation.ParseExpression(m_lmeval))
                {
                    return false;
                }
                // Each parameter needs its derivative, at the index of its id.
                if (m_lmeval.ParamsHandle.Count != nparam || m_lmeval.DfxHandles.Count != nparam)
                {
                    return false;
                }

                double chisq = 0;
                if (!ChiSquare(p, weights, ref chisq))
                {
                    return false;
                }
                WriteLog("Start", p, chisq, m_lambdaStart);

                //
                // 3. iterate
                //
                double lambda = m_lambdaStart;
                int rejected = 0;
                int smallsteps = 0;
                bool converged = (chisq == 0);
                double[,] alpha = new double[nfree, nfree];
                double[] beta = new double[nfree];
                bool current = false;
                while (!converged && m_iterations < m_maxIterations)
                {
                    m_iterations++;
                    // The normal equations change only when a step is accepted.
                    if (!current)
                    {
                        if (!NormalEquations(p, weights, freeidx, alpha, beta))
                        {
                            return false;
                        }
                        current = true;
                    }
                    double[] dp = SolveStep(alpha, beta, lambda);
                    double[] ptry = (double[])p.Clone();
                    double chitry = 0;
                    bool better = false;
                    if (dp != null)
                    {
                        for (int j = 0; j < nfree; j++)
                        {
                            ptry[freeidx[j]] += dp[j];
                        }
                        // A step to parameters where the model cannot be evaluated counts as
                        // worse.
                        better = ChiSquare(ptry, weights, ref chitry) && chitry < chisq;
                    }
                    if (better)
                    {
                        double decrease = chisq - chitry;
                        p = ptry;
                        chisq = chitry;
                        lambda /= 10;
                        rejected = 0;
                        current = false;
                        if (decrease <= m_tolerance * chisq)
                        {
                            smallsteps++;
                        }
                        else
                        {
                            smallsteps = 0;
                        }
                        converged = (smallsteps >= 2 || chisq == 0);
                        WriteLog(string.Format("Iteration {0}", m_iterations), p, chisq, lambda);
                    }
                    else
                    {
                        lambda *= 10;
                        rejected++;
                        // No step, however short, lowers the sum: p is at its minimum to the
                        // precision of the evaluation.
                        if (rejected >= m_maxRejected)
                        {
                            converged = true;
                        }
                    }
                }
                if (!converged)
                {
                    WriteLog("Not converged", p, chisq, lambda);
                    return false;
                }

                //
                // 4. results
                //
                for (int j = 0; j < nfree; j++)
                {
                    m_equation.SetParameter(freeidx[j], p[freeidx[j]]);
                }
                m_cof = new CMVector(nparam);
                for (int k = 0; k < nparam; k++)
                {
                    m_cof.SetAt(k, p[k]);
                }
                m_chisquare = chisq;
                m_rsquare = RSquare(p);
                WriteLog("Converged", p, chisq, lambda);
                return true;
            }
            finally
            {
                m_lmeval.ReleaseHandles();
            }
        }

        /// <summary>
        /// 1 - SSres/SStot of the last converged fit, unweighted.
        /// </summary>
        public override double Rsquare()
        {
            return m_rsquare;
        }

        /// <summary>
        /// Parameter values of the last converged fit, by parameter id.
        /// </summary>
        public override CMVector Coefficients
        {
            get { return m_cof; }
        }
        /// <summary>
        /// Y
        /// </summary>
        public override List<double> Responses
        {
            get { return m_y; }
            set { m_y = value; }
        }
        /// <summary>
        /// X
        /// </summary>
        public override List<double> Dependents
        {
            get { return m_x; }
            set { m_x = value; }
        }
        /// <summary>
        /// Standard deviations of averaged points; they are kept, not used. The points are
        /// weighted by the model's weighting method.
        /// </summary>
        public override List<double> Stdev
        {
            get { return m_stdev; }
            set { m_stdev = value; }
        }
        public override CMEquation Model
        {
            get { return m_equation; }
            set { m_equation = value; }
        }
        /// <summary>
        /// Fit parses the model into a new evaluator each time and releases it afterwards.
        /// </summary>
        public override CMEqEvaluator Evaluator
        {
            get { return m_lmeval; }
            set { m_lmeval = (value as CMEqLMEvaluator); }
        }

        #endregion

        #region Levenberg-Marquardt steps

        /// <summary>
        /// Weights are 1 unless Weighting is on; then they follow the model's weighting method.
        /// A point whose weight cannot be formed (Y or X of 0) gets weight 0 and drops out.
        /// Returns null when fewer weighted points than free parameters remain.
        /// </summary>
        private double[] BuildWeights(int nfree)
        {
            int npts = m_x.Count;
            double[] w = new double[npts];
            int method = m_equation.WeightMethod;
            int nused = 0;
            for (int i = 0; i < npts; i++)
            {
                double wi = 1;
                if (Weighting)
                {
                    switch (method)
                    {
                        case WeightObservedSqr:
                            wi = 1 / (m_y[i] * m_y[i]);
                            break;
                        case WeightObserved:
                            wi = 1 / Math.Abs(m_y[i]);
                            break;
                        case WeightIndependentSqr:
                            wi = 1 / (m_x[i] * m_x[i]);
                            break;
                        case WeightIndependent:
                            wi = 1 / Math.Abs(m_x[i]);
                            break;
                    }
                }
                if (!IsValid(wi))
                {
                    wi = 0;
                }
                if (wi > 0)
                {
                    nused++;
                }
                w[i] = wi;
            }
            if (nused < nfree)
            {
                return null;
            }
            return w;
        }

        private bool SetParams(double[] p)
        {
            for (int k = 0; k < p.Length; k++)
            {
                if (!m_lmeval.SetParameter(k, p[k]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Weighted sum of squared residuals at p; false when the model fails at any point.
        /// </summary>
        private bool ChiSquare(double[] p, double[] w, ref double chisq)
        {
            if (!SetParams(p))
            {
                return false;
            }
            CMMResult cr = new CMMResult();
            double sum = 0;
            for (int i = 0; i < m_x.Count; i++)
            {
                double yval = 0;
                if (!m_lmeval.Evaluate(m_x[i], ref yval, ref cr) || !IsValid(yval))
                {
                    return false;
                }
                double r = m_y[i] - yval;
                sum += w[i] * r * r;
            }
            if (!IsValid(sum))
            {
                return false;
            }
            chisq = sum;
            return true;
        }

        /// <summary>
        /// alpha = J'WJ and beta = J'W(y - f) over the free parameters at p. A derivative that
        /// cannot be evaluated at a point (e.g. Log(x / c) at x = 0) counts as 0 there.
        /// </summary>
        private bool NormalEquations(double[] p, double[] w, List<int> freeidx, double[,] alpha, double[] beta)
        {
            int nfree = freeidx.Count;
            for (int j = 0; j < nfree; j++)
            {
                beta[j] = 0;
                for (int k = 0; k < nfree; k++)
                {
                    alpha[j, k] = 0;
                }
            }
            if (!SetParams(p))
            {
                return false;
            }
            CMMResult cr = new CMMResult();
            double[] dfdp = new double[nfree];
            for (int i = 0; i < m_x.Count; i++)
            {
                if (w[i] == 0)
                {
                    continue;
                }
                double yval = 0;
                if (!m_lmeval.Evaluate(m_x[i], ref yval, ref cr) || !IsValid(yval))
                {
                    return false;
                }
                double r = m_y[i] - yval;
                for (int j = 0; j < nfree; j++)
                {
                    double d = 0;
                    if (!m_lmeval.EvaluateDfx(freeidx[j], m_x[i], ref d, ref cr))
                    {
                        d = 0;
                    }
                    dfdp[j] = d;
                }
                for (int j = 0; j < nfree; j++)
                {
                    beta[j] += w[i] * r * dfdp[j];
                    for (int k = 0; k <= j; k++)
                    {
                        alpha[j, k] += w[i] * dfdp[j] * dfdp[k];
                    }
                }
            }
            for (int j = 0; j < nfree; j++)
            {
                for (int k = j + 1; k < nfree; k++)
                {
                    alpha[j, k] = alpha[k, j];
                }
            }
            return true;
        }

        /// <summary>
        /// Solves (alpha + lambda * diag(alpha)) dp = beta by Gaussian elimination with partial
        /// pivoting. A zero diagonal element is damped by lambda alone. Returns null when the
        /// system is singular or the step is not a number.
        /// </summary>
        private double[] SolveStep(double[,] alpha, double[] beta, double lambda)
        {
            int n = beta.Length;
            double[,] a = new double[n, n + 1];
            for (int j = 0; j < n; j++)
            {
                for (int k = 0; k < n; k++)
                {
                    a[j, k] = alpha[j, k];
                }
                a[j, j] = alpha[j, j] > 0 ? alpha[j, j] * (1 + lambda) : lambda;
                a[j, n] = beta[j];
            }
            for (int col = 0; col < n; col++)
            {
                int piv = col;
                for (int row = col + 1; row < n; row++)
                {
                    if (Math.Abs(a[row, col]) > Math.Abs(a[piv, col]))
                    {
                        piv = row;
                    }
                }
                if (a[piv, col] == 0 || !IsValid(a[piv, col]))
                {
                    return null;
                }
                if (piv != col)
                {
                    for (int k = col; k <= n; k++)
                    {
                        double t = a[col, k];
                        a[col, k] = a[piv, k];
                        a[piv, k] = t;
                    }
                }
                for (int row = col + 1; row < n; row++)
                {
                    double f = a[row, col] / a[col, col];
                    for (int k = col; k <= n; k++)
                    {
                        a[row, k] -= f * a[col, k];
                    }
                }
            }
            double[] dp = new double[n];
            for (int row = n - 1; row >= 0; row--)
            {
                double s = a[row, n];
                for (int k = row + 1; k < n; k++)
                {
                    s -= a[row, k] * dp[k];
                }
                dp[row] = s / a[row, row];
                if (!IsValid(dp[row]))
                {
                    return null;
                }
            }
            return dp;
        }

        /// <summary>
        /// Unweighted 1 - SSres/SStot at p; NaN when the responses do not vary.
        /// </summary>
        private double RSquare(double[] p)
        {
            double sse = 0;
            double mean = 0;
            double sst = 0;
            if (!SetParams(p))
            {
                return double.NaN;
            }
            CMMResult cr = new CMMResult();
            for (int i = 0; i < m_y.Count; i++)
            {
                mean += m_y[i];
            }
            mean /= m_y.Count;
            for (int i = 0; i < m_x.Count; i++)
            {
                double yval = 0;
                if (!m_lmeval.Evaluate(m_x[i], ref yval, ref cr))
                {
                    return double.NaN;
                }
                sse += (m_y[i] - yval) * (m_y[i] - yval);
                sst += (m_y[i] - mean) * (m_y[i] - mean);
            }
            if (sst == 0)
            {
                return double.NaN;
            }
            return 1 - sse / sst;
        }

        private void WriteLog(string title, double[] p, double chisq, double lambda)
        {
            if (m_logFile == null)
            {
                return;
            }
            string line = string.Format("{0}: chi-square = {1}, lambda = {2}, parameters =", title, chisq, lambda);
            for (int k = 0; k < p.Length; k++)
            {
                line += " " + p[k].ToString();
            }
            m_logFile.WriteLine(line);
        }

        private static bool IsValid(double val)
        {
            return !(Double.IsNaN(val) || Double.IsInfinity(val));
        }

        #endregion
    }
}
