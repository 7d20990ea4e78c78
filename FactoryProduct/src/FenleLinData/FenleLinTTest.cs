using System.Collections.Generic;

namespace FactoryProduct.FenleLinData
{
    public class FenleLinTTest
    {
        private double                          m_difference;
        private double                          m_tValue;
        private double                          m_se;
        private double                          m_probability;
        private int                             m_dof;
        /// <summary>
        /// Interval is a pair of doubles.
        /// </summary>
        private FactoryProduct.CMPoint<double>  m_interval = new FactoryProduct.CMPoint<double>();

        public double                   TValue                      { get { return m_tValue; } }
        /// <summary>
        /// The one-tailed probability is the stored value; the two-tailed value is always twice
        /// that.
        /// </summary>
        public double                   DifferenceOfMean            { get { return m_difference; } }      // means of mfi1 - mfi2
        public double                   StandardError               { get { return m_se; } }
        public double                   Probability_OneTailed       { get { return m_probability; } }
        public double                   Probability_TwoTailed       { get { return 2 * m_probability; } }
        public int                      DegreeOfFreedom             { get { return m_dof; } }
        public FactoryProduct.CMPoint<double> Interval              { get { return m_interval; } }

        /// <summary>
        /// Student's t-test of two independent samples with a pooled variance: the degrees of
        /// freedom are n1 + n2 - 2 and the interval is the 95% confidence interval of the
        /// difference of the means. Each sample needs two values or more.
        /// </summary>
        public void Calculate(IEnumerable<double> sample1, IEnumerable<double> sample2)
        {
            List<double> s1 = new List<double>(sample1);
            List<double> s2 = new List<double>(sample2);
            if (s1.Count < 2 || s2.Count < 2)
                throw new System.Exception("Each sample needs at least two values.");

            double m1 = Mean(s1), m2 = Mean(s2);
            m_dof = s1.Count + s2.Count - 2;
            double pooled = (SumOfSquares(s1, m1) + SumOfSquares(s2, m2)) / m_dof;
            m_difference = m1 - m2;
            m_se = System.Math.Sqrt(pooled * (1.0 / s1.Count + 1.0 / s2.Count));
            m_tValue = m_difference / m_se;
            m_probability = UpperTail(System.Math.Abs(m_tValue), m_dof);

            // The 97.5% point of t, found by halving the interval on the upper tail.
            double lo = 0, hi = 1000;
            for (int i = 0; i < 200; i++)
            {
                double mid = (lo + hi) / 2;
                if (UpperTail(mid, m_dof) > 0.025) lo = mid; else hi = mid;
            }
            m_interval = new FactoryProduct.CMPoint<double>(m_difference - lo * m_se, m_difference + lo * m_se);
        }

        private static double Mean(List<double> s)
        {
            double sum = 0;
            foreach (double v in s) sum += v;
            return sum / s.Count;
        }

        private static double SumOfSquares(List<double> s, double mean)
        {
            double sum = 0;
            foreach (double v in s) sum += (v - mean) * (v - mean);
            return sum;
        }

        /// <summary>
        /// P(T > t) for Student's t with dof degrees of freedom, t >= 0: half the regularized
        /// incomplete beta I_x(dof/2, 1/2) at x = dof / (dof + t^2).
        /// </summary>
        private static double UpperTail(double t, int dof)
        {
            return 0.5 * IncompleteBeta(dof / (dof + t * t), dof / 2.0, 0.5);
        }

        private static double IncompleteBeta(double x, double a, double b)
        {
            if (x <= 0) return 0;
            if (x >= 1) return 1;
            double front = System.Math.Exp(LogGamma(a + b) - LogGamma(a) - LogGamma(b) + a * System.Math.Log(x) + b * System.Math.Log(1 - x));
            // The continued fraction converges fast below the mean; above it the symmetry
            // I_x(a,b) = 1 - I_(1-x)(b,a) is used.
            if (x < (a + 1) / (a + b + 2))
                return front * BetaFraction(x, a, b) / a;
            return 1 - front * BetaFraction(1 - x, b, a) / b;
        }

        private static double BetaFraction(double x, double a, double b)
        {
            const double tiny = 1e-300;
            double c = 1, d = 1 - (a + b) * x / (a + 1);
            d = 1 / (System.Math.Abs(d) < tiny ? tiny : d);
            double h = d;
            for (int m = 1; m <= 300; m++)
            {
                for (int step = 0; step < 2; step++)
                {
                    double num = step == 0
                        ? m * (b - m) * x / ((a + 2 * m - 1) * (a + 2 * m))
                        : -(a + m) * (a + b + m) * x / ((a + 2 * m) * (a + 2 * m + 1));
                    d = 1 + num * d;
                    d = 1 / (System.Math.Abs(d) < tiny ? tiny : d);
                    c = 1 + num / c;
                    if (System.Math.Abs(c) < tiny) c = tiny;
                    h *= d * c;
                    if (step == 1 && System.Math.Abs(d * c - 1) < 1e-15) return h;
                }
            }
            return h;
        }

        /// <summary>
        /// Lanczos approximation of ln(Gamma(x)) for x > 0.
        /// </summary>
        private static double LogGamma(double x)
        {
            double[] g = { 76.18009172947146, -86.50532032941677, 24.01409824083091,
                           -1.231739572450155, 0.1208650973866179e-2, -0.5395239384953e-5 };
            double y = x, tmp = x + 5.5;
            tmp -= (x + 0.5) * System.Math.Log(tmp);
            double ser = 1.000000000190015;
            foreach (double c in g) ser += c / ++y;
            return -tmp + System.Math.Log(2.5066282746310005 * ser / x);
        }
    }
}
