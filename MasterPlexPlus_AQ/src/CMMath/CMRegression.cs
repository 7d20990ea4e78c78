/*
 * Base class for the regression fits. Subclasses supply Fit, R², coefficients and the data and
 * model properties, while the base owns an optional log writer and a weighting flag. Log opens the
 * writer once. Dispose closes it through the standard dispose pattern, and the finalizer runs the
 * same path without touching the writer.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CMMath
{
    public abstract class CMRegression:IDisposable
    {
        #region Public Methods
        /// <summary>
        /// Constructor
        /// </summary>
        public CMRegression()
        {
            m_log = false;
            m_fweighted = false;
            m_logFile = null;
        }
        /// <summary>
        /// Fit
        /// </summary>
        /// <returns></returns>
        public abstract bool Fit();
        public abstract void      SetParameters(List<double> paramlist);
        public abstract double    Rsquare();						//回归系数
        public abstract void      Init();
        #endregion

        #region Abstract Methods
        //
        //abstract method and property
        //
        public abstract CMVector Coefficients { get;}
        public abstract List<double> Responses {get;set;}
        public abstract List<double> Dependents {get;set;}       
        public abstract List<double> Stdev { get; set; }
        public abstract CMEquation Model {get;set;}
        public abstract CMEqEvaluator Evaluator { get; set; }
        #endregion

        #region Implement for IDisposable
        //
        // Implement for IDisposable
        //
        protected bool m_log;
        /// <summary>
        /// Null until Log is called, and null again after Dispose.
        /// </summary>
        protected StreamWriter m_logFile;
        public void Dispose()
        {
            Dispose(true);
            // Prevents Finalize from being called.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only an explicit Dispose (disposing true) closes the writer. The finalizer passes false
        /// because a managed writer may already have been finalized by then.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // 依赖项的显示释放
                // If disposing equals true, dispose all managed and unmanaged resources.
                if (disposing)
                {
                    // 关闭记录文件
                    if (m_logFile != null)
                    {
                        m_logFile.Close();
                        m_logFile = null;
                    }
                }
            }
            // Set on every call, so any later call does nothing.
            disposed = true;
        }
        private bool disposed = false;
        //
        //通常应该使用它来释放非托管资源
        //
        ~CMRegression()
        {
            // Do not re-create Dispose logic in destructor
            Dispose(false);
        }
        /// <summary>
        /// Only the first call opens a file; later calls, even with another path, are ignored.
        /// StreamWriter(string) overwrites an existing file, and the title header is the first line
        /// written.
        /// </summary>
        public void Log(string file, string title)
        {
            if (!m_log)
            {
                //1.创建日志文件
                m_log = true;
                m_logFile = new StreamWriter(file);
                m_logFile.WriteLine("Regression Log - {0}", title);

            }
        }
        /// <summary>
        /// The base stores this flag but never reads it.
        /// </summary>
        public bool Weighting
        {
            get { return m_fweighted; }
            set { m_fweighted = value; }
        }
        private bool m_fweighted; 
        #endregion
    }
}
