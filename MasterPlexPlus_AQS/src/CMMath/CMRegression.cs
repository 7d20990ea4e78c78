/*
 * Defines CMVector, a bounds-checked list of doubles, and CMRegression, the abstract base that
 * fitters such as the least-squares line derive from. The base holds a weighting flag and an
 * optional log StreamWriter, which Log opens once and Dispose closes. Derived classes supply the
 * data lists, model equation, evaluator, Fit, Init and Rsquare.
 */
using CMMath;

using System;
using System.IO;
using System.Collections.Generic;

namespace CMMath
{
    public class CMVector
    {
        private List<double> m_vector;

        private CMVector()
        {
        }

        /// <summary>
        /// Fills the list with n zeros so GetAt and SetAt can address indexes 0 to n−1 at once; n =
        /// 0 gives an empty vector.
        /// </summary>
        public CMVector(int n)
        {
            this.m_vector = new List<double>(n);
            for (int i = 0; i < n; i++) this.m_vector.Add(0.0);
        }

        /// <summary>
        /// Uses the private constructor and copies the list, so changes to the clone do not reach
        /// the original.
        /// </summary>
        public CMVector Clone()
        {
            CMVector v = new CMVector();
            v.m_vector = new List<double>(this.m_vector);
            return v;
        }

        public double GetAt(int idx)
        {
            // Checks both ends so that a bad index throws IndexOutOfRangeException and not the
            // ArgumentOutOfRangeException from List.
            if (idx >= 0 && idx < m_vector.Count)
                return m_vector[idx];
            else
                throw new IndexOutOfRangeException("Index is out of range of CMVector");
            
        }

        public void SetAt(int idx, double val)
        {
            if (idx >= 0 && idx < m_vector.Count)
                m_vector[idx] = val;
            else
                throw new IndexOutOfRangeException("Index is out of range of CMVector");
        }

        /// <summary>
        /// Compares lengths first, then each element with exact floating-point equality; a null
        /// argument throws.
        /// </summary>
        public bool Compare(CMVector rVec)
        {
            if (m_vector.Count != rVec.m_vector.Count) return false;
            for (int i = 0; i < m_vector.Count; i++)
            {
                if (m_vector[i] != rVec.m_vector[i])
                    return false;
            }
            return true;
        }

        public bool IsEmpty()
        {
            if (m_vector.Count != 0) return false;
            return true;
        }

        public void AddElement(double val)
        {
            m_vector.Add(val);
        }

        public int Count { get { return m_vector.Count; } }

    };
}

namespace CMMath
{

    public abstract class CMRegression : IDisposable
    {
        protected bool m_log;
        protected StreamWriter m_logFile;
        public CMRegression()
        {
            this.m_log = false;
            this.m_fweighted = false;
            this.m_logFile = null;
        }

        private bool m_fweighted;
        private bool disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only an explicit Dispose closes the log writer; the finalizer passes false and leaves
        /// managed objects alone. The flag is set either way, so repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (m_logFile != null)
                    {
                        m_logFile.Close();
                        m_logFile = null;
                    }
                }
            }
            disposed = true;
        }

        ~CMRegression()
        {
            Dispose(false);
        }

        public abstract bool Fit();

        public abstract void SetParameters(List<double> paramlist);

        public abstract double Rsquare();

        /// <summary>
        /// Opens the log only on the first call; later calls, even with another file, are ignored
        /// while m_log stays true.
        /// </summary>
        public void Log(String file, String title)
        {
            if (!m_log)
            {
                m_log = true;
                m_logFile = new StreamWriter(file);
                m_logFile.WriteLine("Regression Log - {0}", title);
            }
        }

        public abstract void Init();



        public bool Weighting { get { return m_fweighted; } set { m_fweighted = value; } }

        public abstract CMVector Coefficients { get; }
        public abstract List<double> Responses { get; set; }
        public abstract List<double> Dependents { get; set; }
        public abstract List<double> Stdev { get; set; }
        public abstract CMEquation Model { get; set; }
        public abstract CMEqEvaluator Evaluator { get; set; }

    }
}
