/*
============================================================
file   : CMEqInvEvaluator.cs
date   : 1/21/2007
purpose: concentration inverse calculator evaluator
============================================================
 */
using System;

namespace CMMath
{
    /// <summary>
    /// Evaluator that also holds handles for an inverse expression and for minimum and maximum
    /// range expressions, all evaluated against the single variable m_hVar inherited from
    /// CMEqEvaluator.
    /// </summary>
    class CMEqInvEvaluator : CMEqEvaluator
    {
        /// <summary>
        /// Each handle starts as a fresh CMMHandle and is replaced only through its property
        /// setter.
        /// </summary>
        protected CMMHandle m_hInvExpr;
        protected CMMHandle m_hMinExpr;
        protected CMMHandle m_hMaxExpr;

        public CMEqInvEvaluator() : 
            base()
        {
            m_hInvExpr = new CMMHandle();
            m_hMinExpr = new CMMHandle();
            m_hMaxExpr = new CMMHandle();
        }

        /// <summary>
        /// Puts yval into the shared variable and evaluates the inverse expression into xval;
        /// returns false on either error, but clears the math error state only when the evaluation
        /// itself failed.
        /// </summary>
        public virtual Boolean EvaluateInverse(double yval, ref double xval, ref CMMResult cr)
        {
            cr = m_math.SetVariableValue(m_hVar, yval);
            if (cr.Error != 0)
                return false;

            cr = m_math.FastEvaluate(m_hInvExpr, ref xval);
            if (cr.Error != 0)
            {
                m_math.ClearError();
                return false;
            }

            return true;
        }

        public virtual Boolean EvaluateMin(double xval, ref Boolean res, ref CMMResult cr)
        {
            // rs starts at -1, so if the evaluation leaves it untouched, res reads true.
            double rs = -1;
            cr = m_math.SetVariableValue(m_hVar, xval);
            if (cr.Error != 0)
                return false;

            cr = m_math.FastEvaluate(m_hMinExpr, ref rs);
            // Any nonzero result counts as true; res is assigned before the error check, so it is
            // set even when false is returned.
            res = (rs == 0) ? false : true;

            if (cr.Error != 0)
            {
                m_math.ClearError();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same steps as EvaluateMin, on the maximum-range expression.
        /// </summary>
        public virtual Boolean EvaluateMax(double xval, ref Boolean res, ref CMMResult cr)
        {
            double rs = -1;
            cr = m_math.SetVariableValue(m_hVar, xval);
            if (cr.Error != 0)
                return false;

            cr = m_math.FastEvaluate(m_hMaxExpr, ref rs);
            res = (rs == 0) ? false : true;
            if (cr.Error != 0)
            {
                m_math.ClearError();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Frees the three expression handles before the base class frees its own; FenleLinConCalc
        /// calls this in a finally block after each bead.
        /// </summary>
        public override void ReleaseHandles()
        {
            m_math.ReleaseItem(m_hInvExpr);
            m_math.ReleaseItem(m_hMinExpr);
            m_math.ReleaseItem(m_hMaxExpr);

            base.ReleaseHandles();
        }

        public virtual CMMHandle InvExprHandle
        {
            get
            {
                return m_hInvExpr;
            }
            set
            {
                // A handle whose Handle is negative is ignored and the current one kept;
                // MinExprHandle and MaxExprHandle follow the same rule.
                if (value.Handle >= 0)
                {
                    m_hInvExpr = value;
                }
            }
        }

        public virtual CMMHandle MinExprHandle
        {
            get
            {
                return m_hMinExpr;
            }
            set
            {
                if (value.Handle >= 0)
                {
                    m_hMinExpr = value;
                }
            }
        }

        public virtual CMMHandle MaxExprHandle
        {
            get
            {
                return m_hMaxExpr;
            }
            set
            {
                if (value.Handle >= 0)
                {
                    m_hMaxExpr = value;
                }
            }
        }

    }
}
