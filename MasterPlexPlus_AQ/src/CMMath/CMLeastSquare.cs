/*
 * Fits a straight line y = slope·x + intercept to paired Dependents (x) and Responses (y) by
 * ordinary least squares. Callers set Dependents, Responses and Model, then call Fit. Fit makes
 * four passes over the data: sums, centred products, residuals and spread about the y mean. It
 * writes slope and intercept into the Model as parameters 0 and 1 and into Coefficients, and keeps
 * R² and two scaled error factors in fields.
 */
using System;
using System.Collections.Generic;

namespace CMMath
{
    /// <summary>
    /// Unweighted straight-line fit; the Weighting flag inherited from the base is not read here.
    /// </summary>
    public class CMLeastSquare : CMRegression
    {
        #region Data
        private List<double> m_x;
        private List<double> m_y;
        private CMEquation m_equation;
        private CMEqLMEvaluator m_lmeval;

        //返回值
        private CMVector m_cof;
        private double m_sigmaS;
        private double m_sigmaI;
        private double m_rsquare;
        private double m_covar; 
        #endregion

        #region public methods for CMRegression
        public CMLeastSquare()
        {
            Init();
        }
        public override void Init()
        {
            // Before the first Fit, Coefficients returns this one-element vector, not the slope
            // and intercept pair.
            m_cof = new CMVector(1);
        }
        /// <summary>
        /// The list is ignored.
        /// </summary>
        public override void SetParameters(List<double> paramlist)
        {
        }

        /// <summary>
        /// Model must be set before calling, since its SetParameter is called unconditionally. If
        /// all x are equal, Stt is zero and the slope is not finite, and fewer than three points
        /// leaves the divisor m_x.Count - 2 at zero or below. Example: x = {1,2,3}, y = {2,4,6}
        /// gives x1 = 6, y1 = 12, mean x 2, Stt = 2, slope (−2+0+6)/2 = 2, intercept (12 − 6·2)/3 =
        /// 0, residuals 0, so R² = 1.
        /// </summary>
        public override bool Fit()
        {
            double rsquare = 0;
            double S1 = 0;
            double a1, b1;
            double x1 = 0;
            double y1 = 0;
            double SSres = 0;
            double SSy = 0;
            double sx = 0;
            double S = 0;
            double Stt = 0;

            //
            // 1. 求 Sx Sy
            //
            for (int i = 0, j=0; i < m_x.Count && j< m_y.Count; i++,j++)
            {
                x1 += m_x[i];
                y1 += m_y[j];
            }
            S = m_x.Count;

            //
            //  avy是Y的平均值 2004/3/16
            //
            b1 = y1 / S;


            for (int i = 0, j = 0; i < m_x.Count && j < m_y.Count; i++,j++)
            {
                // Centred x: summing its square gives Stt, and its product with y gives the slope
                // numerator.
                a1 = m_x[i] - x1 / S;

                Stt += a1 * a1;

                S1 += a1 * m_y[j];
            }

            // Slope = Σ(x−x̄)y / Σ(x−x̄)²; a1 is then reused for the intercept ȳ − slope·x̄.
            S1 /= Stt;

            //
            // 计算直线的截距
            // y = bx + a，此处得到的a
            //
            a1 = (y1 - x1 * S1) / S;

            // Sigm
            //
            m_sigmaS = Math.Sqrt((1 + x1 * x1 / (S * Stt)) / S);
            // The two factors, sqrt(1/n + x̄²/Stt) above and sqrt(1/Stt) here, are multiplied by
            // the residual standard error further down.
            m_sigmaI = Math.Sqrt(1 / Stt);

            //
            // 求残差平方和
            //
            for (int i = 0, j = 0; i < m_x.Count && j < m_y.Count; i++,j++)
            {
                // Residual of each point from the fitted line; b1 no longer holds the y mean.
                b1 = m_y[j] - a1 - S1 * m_x[i];
                SSres += b1 * b1;
            }

            SSy = SSres;
            double sq = 0;
            //
            // compute total sum squared
            //
            for (int i = 0, j = 0; i < m_x.Count && j < m_y.Count; i++,j++)
            {
                // Get square of (point - mean)
                b1 = m_y[j] - y1 / S;
                sq += b1 * b1;
            }

            // r square = (1 - SSres/SStot)
            rsquare = 1 - SSy / sq;
            m_rsquare = rsquare;

            // Residual standard error sqrt(SSres/(n−2)), used to scale both factors.
            b1 = Math.Sqrt(SSres / (m_x.Count - 2));

            //
            // S is estimation variance
            //
            m_sigmaS *= b1;
            m_sigmaI *= b1;

            //
            // 求协方差
            //
            sx = FindCoVariance(x1, S, Stt);

            // 求相关系数
            double covar = sx / ((m_sigmaS * m_sigmaI));

            // Parameter 0 receives the slope and parameter 1 the intercept; Coefficients uses the
            // same order.
            m_equation.SetParameter(0, S1);
            m_equation.SetParameter(1, a1);
            m_cof = new CMVector(2);
            m_cof.SetAt(0, S1);
            m_cof.SetAt(1, a1);

            return true;
        }

        // 计算协方差
        private double FindCoVariance(double Sx, double S, double Stt)
        {
            return -Sx / (S * Stt);
        }

        public override double Rsquare()
        {
            // Zero until Fit has run.
            return m_rsquare;
        }

        /// <summary>
        /// 斜率和截距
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
        /// X,对一元方程是X坐标，对相关因子回归是结果相关向量
        /// </summary>
        public override List<double> Dependents
        {
            get { return m_x; }
            set { m_x = value; }
        }
        public override CMEquation Model
        {
            get { return m_equation; }
            set { m_equation = value; }
        }
        public override CMEqEvaluator Evaluator
        {
            get { return m_lmeval; }
            // The as-cast stores null for any evaluator that is not a CMEqLMEvaluator.
            set { m_lmeval = (value as CMEqLMEvaluator); }
        }


        /// <summary>
        /// 对于这个类中，将无标准偏差
        /// </summary>
        public override List<double> Stdev
        {
            // Always null, and the setter discards its value.
            get { return null; }
            set { }
        }

        #endregion
    }
}
