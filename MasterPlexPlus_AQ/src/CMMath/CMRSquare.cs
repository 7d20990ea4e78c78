/*
 * Measures how well an equation fits paired x and y data. It sums squared residuals (SSE), then
 * derives R² as 1 − SSE/SST and RMSE as √(SSE / (points − parameters)). Each point is evaluated by
 * a fresh CMEqEvaluator, which parses the equation, takes symbol values and has its handles
 * released afterwards. When y is log-scaled, R² uses the log-space SSE while RMSE recomputes SSE
 * on 10^y values, so Evaluate must keep its SSE, R², RMSE order.
 */
using System;
using System.Collections.Generic;

namespace CMMath
{
    class CMRSquare
    {
        CMEquation m_equation;
        List<double> m_x;
        List<double> m_y;
        bool m_logy;

        double m_sse;
        double m_rsquare;
        double m_rmse;

        protected CMRSquare() { }
        public CMRSquare(CMEquation eq, List<double> x, List<double> y, bool logx, bool logy)
        {
            m_equation = eq;
            m_x = x;
            m_y = y;
            m_logy = logy;
        }

        public double RSquare { get { return m_rsquare; } }
        public double RMSE { get { return m_rmse; } }

        public bool Evaluate()
        {
            if (!EvaluateSSE())
                return false;
            EvaluateRSquare();
            EvaluateRMSE();
            return true;
            
        }
        private bool EvaluateRSquare()
        {
            double meanY = 0;
            foreach (double yv in m_y)
            {
                double yvalue = (double)yv;
                meanY += yvalue;
            }
            meanY = meanY / m_y.Count;
            double sst = 0;
            foreach (double yv in m_y)
            {
                double yvalue = (double)yv;
                double diff = yvalue - meanY;
                sst += diff * diff;
            }
            // All-equal y values (e.g. 3, 3, 3) or an empty y list leave SST at 0, which throws
            // here instead of dividing by zero.
            if (sst == 0)
                throw new Exception("Error occurs when calculating RSquare.");
            // Example: SSE 2 against SST 10 gives R² = 0.8.
            m_rsquare = 1 - m_sse / sst;
            return true;
        }
        private bool EvaluateRMSE()
        {
            // Replaces the log-space SSE with one on the original scale; R² is already computed by
            // then, so it keeps the log-space value.
            if (m_logy)
                EvaluateSSENoLog();
            // Example: 10 points and 4 parameters give df 6 and RMSE √(SSE/6); a df of 0 or less
            // yields 0 rather than a division.
            int df = m_x.Count - m_equation.ParameterCount;
            if (df > 0)
                m_rmse = Math.Sqrt(m_sse / df);
            else
                m_rmse = 0;
            return true;
        }

        private bool EvaluateSSE()
        {
            CMMResult res = new CMMResult();
            for (int i = 0; i < m_x.Count; i++)
            {
                double result = 0;
                CMEqEvaluator process = new CMEqEvaluator();
                try
                {
                    m_equation.ParseExpression(process);
                    m_equation.SetSymbolsValues();
                    // A nonzero engine error or any exception stops the whole pass with false; the
                    // finally block still releases that point's handles.
                    process.Evaluate(m_x[i], ref result, ref res);
                    if (res.Error != 0)
                        return false;
                    double yi = m_y[i];
                    double diff = yi - result;
                    m_sse += diff * diff;
                }
                catch (Exception)
                {
                    return false;
                }
                finally 
                {
                    process.ReleaseHandles();
                }
            }

            return true;
        }
        private bool EvaluateSSENoLog()
        {
            m_sse = 0;
            CMMResult res = new CMMResult();
            for (int i = 0; i < m_x.Count; i++)
            {
                double result = 0;
                CMEqEvaluator process = new CMEqEvaluator();
                try
                {
                    m_equation.ParseExpression(process);
                    m_equation.SetSymbolsValues();
                    process.Evaluate(m_x[i], ref result, ref res);
                    if (res.Error != 0)
                        return false;
                    // Both sides are taken back out of log10, e.g. y 2 and prediction 1.9 become
                    // 100 and about 79.4, a residual near 20.6.
                    double yi = Math.Pow(10, m_y[i]);
                    double diff = yi - Math.Pow(10, result);
                    m_sse += diff * diff;
                }
                catch (Exception)
                {
                    return false;
                }
                finally
                {
                    process.ReleaseHandles();
                }
            }

            return true;
        }
    }
}
