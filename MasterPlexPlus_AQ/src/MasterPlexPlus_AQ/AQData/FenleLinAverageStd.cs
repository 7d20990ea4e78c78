/*
 * Collapses replicate points: points that share exactly the same dependent value are merged into
 * one point, whose response, standard deviation and CV come from a FenleLinAvgCVCalc run over that
 * group's responses. The results are written back into the lists the caller passed to the
 * constructor, which therefore change in place.
 */
using System;
using System.Collections.Generic;
using FactoryProduct.FenleLinData;


namespace MasterPlexPlus_AQ.AQData
{
    class FenleLinAverageStd
    {
        /// <summary>
        /// These are the caller's own lists, and AverageStdPoints clears and refills them, so the
        /// caller sees the merged points.
        /// </summary>
        private List<double> m_responses = null;
        private List<double> m_dependents = null;
        private List<double> m_stdevs = null;
        private List<double> m_cvs = null;
        private List<double> m_tresp = null;
        private List<double> m_tdep = null;
        private List<double> m_tstdv = null;
        private List<double> m_tcv = null;

        public FenleLinAverageStd(List<double> resp, List<double> dep, List<double> stdv, List<double> cv) 
        {
            m_responses = resp;
            m_dependents = dep;
            m_stdevs = stdv;
            m_cvs = cv;
            // The copies are taken before any clearing, so the original points survive as working
            // input. AverageStdPoints consumes them, so a second call finds them empty and leaves
            // all four output lists empty.
            m_tresp = new List<double>(resp);
            m_tdep = new List<double>(dep);
            m_tstdv = new List<double>(stdv);
            m_tcv = new List<double>(cv);
        }

        public bool AverageStdPoints()
        {
            m_responses.Clear();
            m_dependents.Clear();
            m_stdevs.Clear();
            m_cvs.Clear();

            // Groups keep the order in which each dependent value first appears and match by exact
            // double equality; e.g. dep [1,2,1] with resp [10,20,30] gives dependents [1,2] with
            // response groups {10,30} and {20}.
            while (m_tdep.Count > 0) {
                FenleLinAvgCVCalc cvCalc = new FenleLinAvgCVCalc();
                double depVal = m_tdep[0];
                double respVal = m_tresp[0];
                cvCalc.AddValues(respVal);

                // The first match of depVal and respVal is index 0, so these two calls drop the
                // group's seed pair together and keep the two lists aligned.
                m_tdep.Remove(depVal);
                m_tresp.Remove(respVal);

                while (m_tdep.Contains(depVal))
                {
                    int indx = m_tdep.IndexOf(depVal);
                    
                    cvCalc.AddValues(m_tresp[indx]);
                    m_tdep.RemoveAt(indx);
                    m_tresp.RemoveAt(indx);
                }
                cvCalc.Calculate();
                double avg = cvCalc.Avg;
                double stdev = cvCalc.Stdv;
                double cv = cvCalc.CV;

                m_responses.Add(avg);
                m_dependents.Add(depVal);
                m_stdevs.Add(stdev);
                m_cvs.Add(cv);
            }
            
            return true;
        }
    }
}
