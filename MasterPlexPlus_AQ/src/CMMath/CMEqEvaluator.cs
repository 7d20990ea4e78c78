/*
 * Wraps one expression string for repeated evaluation through the CMMathParser.Instance object.
 * The expression is parsed on the first Evaluate call. On each call, the single variable handle is
 * set to the given x and the parsed expression is evaluated. Extra parameter handles are collected
 * with AddParamHandle and then set by position with SetParameter. ReleaseHandles hands every
 * handle back to the parser.
 */
using System;
using System.Collections.Generic;

namespace CMMath
{
    public class CMEqEvaluator
    {
        /// <summary>
        /// Starts with an empty expression string. Both constructors create fresh handles and an
        /// empty parameter list.
        /// </summary>
        public CMEqEvaluator()
        {
            m_math = CMMathParser.Instance;
            m_hParams = new List<CMMHandle>();
            m_hVar = new CMMHandle();
            m_hExpr = new CMMHandle();

            m_strExpr = "";
        }

        public CMEqEvaluator(string expr)
        {
            m_math = CMMathParser.Instance;
            m_hParams = new List<CMMHandle>();
            m_hVar = new CMMHandle();
            m_hExpr = new CMMHandle();

            m_strExpr = expr;
        }
        /// <summary>
        /// Returns true only when every step succeeds; on failure, cr holds the result of the
        /// failing step. yval is written only by FastEvaluate. A negative expression handle is
        /// taken to mean not parsed yet, so parsing is skipped on later calls once the handle is
        /// non-negative.
        /// </summary>
        public bool Evaluate(double xval, ref double yval, ref CMMResult cr)
        {
            // Parse the equation if it isn't already parsed
            if (m_hExpr.Handle < 0)
            {
                cr = m_math.ParseExpression(m_strExpr, m_hExpr);
                if (cr.Error != CMMErrorCodes.CME_SUCCESS)
                {
                    return false;
                }
            }

            // Set the value of x in our evaluation engine to the value specified above
            cr = m_math.SetVariableValue(m_hVar, xval);
            // Parse and variable failures return without ClearError; only an evaluation failure
            // below clears the parser's error.
            if (cr.Error != CMMErrorCodes.CME_SUCCESS)
            {

                return false;
            }

            cr = m_math.FastEvaluate(m_hExpr, ref yval);
            if (cr.Error != CMMErrorCodes.CME_SUCCESS)
            {
                // Clear the error on the error stack -- this may be due to things that
                // can't be evaluated at this point, but may evaluate later.
                m_math.ClearError();
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// idx is a position in the order handles were added through AddParamHandle, or in a list
        /// given through ParamsHandle. An index outside 0..Count-1 returns false without touching
        /// the parser.
        /// </summary>
        public bool SetParameter(int idx, double value)
        {
            if (idx >= 0 && idx < m_hParams.Count)
            {
                CMMHandle p = m_hParams[idx];
                CMMResult cr = m_math.SetVariableValue(p, value);
                if (cr.Error == CMMErrorCodes.CME_SUCCESS)
                {
                    return true;
                }
            }
            return false;
        }
        public bool SetVariable(double value)
        {
            CMMResult cr = m_math.SetVariableValue(m_hVar, value);
            if (cr.Error != CMMErrorCodes.CME_SUCCESS)
            {

                return false;
            }
            return true;
        }
        /// <summary>
        /// Rejects negative handles. A handle already found by List.Contains is not added again,
        /// yet the call still returns true, so true means the handle is held, not that it was new.
        /// </summary>
        public bool AddParamHandle(CMMHandle hParam)
        {
            // check it is not error handle
            if (hParam.Handle < 0)
                return false;
            // check if the handle is not added
            if (m_hParams.Contains(hParam) == false)
                m_hParams.Add(hParam);
            return true;
        }

        /// <summary>
        /// Releases all parameter, variable and expression handles held by the evaluator.
        /// </summary>
        public virtual void ReleaseHandles()
        {

            // Release equation handles.
            for (int i = 0; i < m_hParams.Count; i++)
            {
                m_math.ReleaseItem(m_hParams[i]);
            }
            // The parameter list is emptied after release, while m_hVar and m_hExpr keep their
            // handle objects after being released.
            m_hParams.Clear();
            m_math.ReleaseItem(m_hVar);
            m_math.ReleaseItem(m_hExpr);

        }


        

        public CMMHandle VarHandle
        {
            get
            {
                return m_hVar;
            }
            set
            {
                // A negative handle is ignored silently, so the previous handle stays in use; the
                // ExprHandle setter follows the same rule.
                if (value.Handle >= 0)
                {
                    m_hVar = value;
                }
            }
        }

        public CMMHandle ExprHandle
        {
            get
            {
                return m_hExpr;
            }
            set
            {
                if (value.Handle >= 0)
                {
                    m_hExpr = value;
                }
            }
        }
        public List<CMMHandle> ParamsHandle
        {
            get
            {
                return m_hParams;
            }
            // Unlike the other setters, this one does no check and replaces the list itself, so
            // later AddParamHandle calls and SetParameter indices work on the caller's list.
            set
            {
                m_hParams = value;
            }
        }

        /// <summary>
        /// Every parser call goes through m_math. m_hVar is the x variable set by Evaluate and
        /// SetVariable.
        /// </summary>
        protected CMMathParser m_math;
        protected List<CMMHandle> m_hParams;
        protected CMMHandle m_hVar;
        protected CMMHandle m_hExpr;
        protected String m_strExpr;

    }

}
