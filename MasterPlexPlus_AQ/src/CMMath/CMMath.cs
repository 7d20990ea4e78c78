/*
 * Holds error results and evaluates derivative expressions for an equation. CMMResult pairs an
 * integer error code with a message, and the evaluator treats any non-zero code as failure.
 * CMEqLMEvaluator extends CMEqEvaluator with a list of derivative handles, added through AddDfx.
 * EvaluateDfx sets the shared variable handle to x and evaluates one chosen handle. ReleaseHandles
 * frees these handles and then the base ones.
 */
namespace CMMath
{
    /////////////////////////////////////////////////////////////////////////////////
    public class CMMResult
    {
        /// <summary>
        /// The default result has code 0 and an empty message, which EvaluateDfx reads as success.
        /// </summary>
        public CMMResult() 
        {
            m_error = 0;
            m_errmsg = "";
        }
       
        public CMMResult(int er, string msg) 
        {
            m_error = er;
            m_errmsg = msg;
        }
        
        public int Error
        {
            get
            {
                return m_error;
            }
           
        }
        
        public string ErrorMsg
        {
            get
            {
                return m_errmsg;
            }
          
        }
           
        private int m_error;                                  		// error code;
        private string m_errmsg;                                  	// erroe msg;
        
    }  //END CMMResult
    
    #region CMEqLMEvaluator
   
    public class CMEqLMEvaluator:CMEqEvaluator
    {
        protected System.Collections.Generic.List<CMMHandle> m_hDfx;

        #region Constructors
        public CMEqLMEvaluator() : base()
        {
              m_hDfx = new System.Collections.Generic.List<CMMHandle>();
        }

        public CMEqLMEvaluator(string expr):base(expr)
        {
            m_hDfx = new System.Collections.Generic.List<CMMHandle>();
        }

     
        #endregion

        #region DERIVATVIE PATTERN

        public virtual bool EvaluateDfx(int idx, double xval, ref double val, ref CMMResult cr)
        {
            // The variable must be set first because FastEvaluate reads its current value. If
            // setting it fails, the method returns without calling ClearError.
            cr = m_math.SetVariableValue(m_hVar, xval);

            if (cr.Error != 0)
            {
                return false;
            }

            // idx must lie within the list, from 0 to Count - 1, or the indexer throws.
            CMMHandle h = m_hDfx[idx];
            cr = m_math.FastEvaluate(h, ref val);

            // A zero error code alone is not enough: the value must also pass IsValidDouble before
            // true is returned.
            if (cr.Error != 0 || 
                !FactoryProduct.FenleLinData.FenleLinUtilsStatic.IsValidDouble(val))
            {
                m_math.ClearError();
                return false;
            }

            return true;
        }

        public virtual bool AddDfx(CMMHandle hDfx)
        {
            // A negative handle is rejected and nothing is added.
            if (hDfx.Handle < 0)
            {
                return false;
            }

            m_hDfx.Add(hDfx);
            return true;
        }

        public override void ReleaseHandles()
        {
            for (int i = 0; i < m_hDfx.Count; i++)
            {
                m_math.ReleaseItem(m_hDfx[i]);
            }

            // Each handle is released before the list is emptied. The base release runs last.
            m_hDfx.Clear();
            base.ReleaseHandles();
        }

     
        public System.Collections.Generic.List<CMMHandle> DfxHandles
        {
            get { return m_hDfx; }
            // The setter swaps the whole list, and later ReleaseHandles calls act on the new one.
            set { m_hDfx = value; }
        }

        #endregion
    }
    #endregion
}
