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
        /// Calculate does nothing, so every result keeps its default of zero.
        /// </summary>
        public void Calculate(IEnumerable<double> sample1, IEnumerable<double> sample2)
        {

        }
    }
}
