/*
 * Fits a straight line y = slope·x + intercept to paired lists by ordinary least squares, once
 * callers have assigned Dependents (x), Responses (y) and Model. Fit finds the slope and intercept
 * from centred sums, then R², standard-error values scaled by the residual error, and a normalised
 * covariance term. It writes slope and intercept into the model equation as parameters 0 and 1 and
 * into the Coefficients vector.
 */
using System;
using System.Collections.Generic;

namespace CMMath
{
    public class CMLeastSquare : CMRegression
    {
        List<double> m_x;
        List<double> m_y;

        CMEquation m_equation;
        CMEqLMEvaluator m_lmeval;
        CMVector m_cof;
        double m_sigmaS;
        double m_sigmaI;
        double m_rsquare;
        double m_covar;

        public CMLeastSquare() { Init(); }

        public override void Init()
        {
            // Starts with a one-element zero vector so Coefficients is not null before Fit
            // replaces it.
            m_cof = new CMVector(1);
        }
        public override void SetParameters(List<double> paramlist)
        {
        }
        /// <summary>
        /// Needs m_x, m_y and m_equation set first, or a NullReferenceException follows. Example:
        /// x={1,2,3}, y={2,4,6} gives sums 6 and 12, Sxx=2, slope 4/2=2, intercept (12−6·2)/3=0 and
        /// R²=1.
        /// </summary>
        public override bool Fit()
        {
            double r2 = 0.0;
            double a = 0.0;
            double b = 0.0;
            double Sxx = 0.0;
            double Nx = 0.0;
            double Nxx = 0.0;
            double Nxy = 0.0;
            double N = 0.0;
            double AVex = 0.0;
            double AVey = 0.0;
            double TT;
            // Nx sums x and Nxy sums y over pairs up to the shorter list, while N below is the x
            // count.
            for (int i = 0, j = 0; i < m_x.Count && j < m_y.Count; i++, j++)
            {
                Nx = Nx + m_x[i];
                Nxy = Nxy + m_y[j];
            }

            N = m_x.Count;
            AVey = Nxy / N;

            for (int i = 0, j = 0; i < m_x.Count && j < m_y.Count; i++, j++)
            {
                // Centres x on its mean, so Sxx is the sum of squared deviations and Nxx the
                // centred cross product, which divided by Sxx gives the slope.
                TT = m_x[i] - Nx / N;
                Sxx = Sxx + TT * TT;
                Nxx = Nxx + TT * m_y[j];
            }

            Nxx = Nxx / Sxx;
            AVex = (Nxy - Nx * Nxx) / N;

            // These are sqrt(1/N + mean(x)²/Sxx) and sqrt(1/Sxx), both scaled by RMSE below.
            m_sigmaS = Math.Sqrt((1 + Nx * Nx / (N * Sxx)) / N);
            m_sigmaI = Math.Sqrt(1.0 / Sxx);

            double SSt;
            double Syy = 0.0;
            for (int i = 0, j = 0; i < m_x.Count && j < m_y.Count; i++, j++)
            {
                // Residual of each point from the fitted line; Syy collects the residual sum of
                // squares.
                double TTT = m_y[j] - AVex - Nxx * m_x[i];
                Syy = Syy + TTT * TTT;
            }
            SSt = Syy;
            {
                double Sxy = 0.0;
                for (int i = 0, j = 0; i < m_x.Count && j < m_y.Count; i++, j++)
                {
                    double TTT = m_y[j] - AVey;
                    Sxy = Sxy + TTT * TTT;
                }
                r2 = 1.0 - SSt / Sxy;
                m_rsquare = r2;
            }
            // Divides by n−2 degrees of freedom, so with two points the divisor is zero.
            double RMSE = Math.Sqrt(Syy / (m_x.Count - 2));

            m_sigmaS = m_sigmaS * RMSE;
            m_sigmaI = m_sigmaI * RMSE;
            {
                double fvalue;
                fvalue = FindCoVariance(Nx, N, Sxx);

                m_covar = fvalue / (m_sigmaS * m_sigmaI);
            }
            m_equation.SetParameter(0, Nxx);
            m_equation.SetParameter(1, AVex);
            m_cof = new CMVector(2);
            m_cof.SetAt(0, Nxx);
            m_cof.SetAt(1, AVex);

            return true;
        }

        double FindCoVariance(double Sx, double S, double Stt)
        {
            return -Sx / (S * Stt);
        }

        public override double Rsquare()
        {
            return m_rsquare;
        }

        #region Interface Properties
        public override CMVector Coefficients
        {
            get { return m_cof; }
        }

        public override List<double> Responses
        {
            get { return m_y; }
            set { m_y = value; }
        }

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
            // The as cast stores null for an evaluator that is not a CMEqLMEvaluator.
            set { m_lmeval = value as CMEqLMEvaluator; }
        }

        public override List<double> Stdev
        {
            get { return null; }
            set { }
        }
        #endregion Interface Properties
    }
}
