using System;
using System.Collections.Generic;
using FactoryProduct.FenleLinData;

namespace CMMath
{
	/// <summary>
	/// Evaluates a parsed expression through the shared parser instance, addressing the expression,
	/// the variable and the parameters by handle.
	/// </summary>
	public class CMEqEvaluator
	{
		protected CMMathParser m_math;
		protected List<CMMHandle> m_hParams;
		protected CMMHandle m_hVar;
		protected CMMHandle m_hExpr;
		protected string m_strExpr; 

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

		public bool Evaluate(double xval, ref double yval, ref CMMResult cr)
		{
			// A negative handle means the expression has not been parsed yet; parsing happens
			// once, on first use.
			if(m_hExpr.Handle < 0)
			{
				cr = m_math.ParseExpression(m_strExpr, m_hExpr);
				if(cr.Error != 0)
				{
					return false;
				}
			}
			cr = m_math.SetVariableValue(m_hVar, xval);
			if(cr.Error != 0)
			{
				return false;
			}
			// The parser error is cleared on an evaluation failure so the shared instance can
			// serve the next call, but not on a parse or set failure.
			cr = m_math.FastEvaluate(m_hExpr, ref yval);
			if(cr.Error != 0)
			{
				m_math.ClearError();
				return false;
			}
			return true;
		}

		/// <summary>
		/// An out-of-range index returns false without touching the parser.
		/// </summary>
		public bool SetParameter(int idx, double value)
		{
			if(idx >= 0 && idx < m_hParams.Count)
			{
				CMMHandle h = m_hParams[idx];
				CMMResult cr = m_math.SetVariableValue(h, value);
				if(cr.Error == 0)
				{
					return true;
				}
			}
			return false;
		}

		public bool SetVariable(double value)
		{
			CMMResult cr = m_math.SetVariableValue(m_hVar, value);
			if(cr.Error != 0)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Negative handles are rejected; a handle already in the list is accepted without being
		/// added twice.
		/// </summary>
		public bool AddParamHandle(CMMHandle hParam)
		{
			if(hParam.Handle < 0)
			{
				return false;
			}
			if(!m_hParams.Contains(hParam))
			{
				m_hParams.Add(hParam);
			}
			return true;
		}

		/// <summary>
		/// Releases every handle on the shared parser; the parameter list is emptied, but the
		/// variable and expression handles stay in their fields.
		/// </summary>
		public virtual void ReleaseHandles()
		{
			int i;
			for(i=0;i<m_hParams.Count;i++)
			{
				m_math.ReleaseItem(m_hParams[i]);
			}
			m_hParams.Clear();
			m_math.ReleaseItem(m_hVar);
			m_math.ReleaseItem(m_hExpr);
		}

		#region "Properties"
		/// <summary>
		/// Setters ignore negative handles and keep the current one.
		/// </summary>
		public CMMHandle VarHandle
		{
			get {return m_hVar;}
			set
			{
				if(value.Handle >= 0)
				{
					m_hVar = value;
				}
			}
		}

		public CMMHandle ExprHandle
		{
			get{return m_hExpr;}
			set
			{
				if(value.Handle >= 0)
				{
					m_hExpr = value;
				}
			}
		}
		public List<CMMHandle> ParamsHandle
		{
			get {return m_hParams;}
			set{m_hParams = value;}
		}
		#endregion
	}

	// The AQS assembly also compiles the QT part's CMMath.cs (for CMMResult), which holds the same
	// class; that copy is built and this equal one stays out of the build.
#if AQS_OWN_LMEVALUATOR
	/// <summary>
	/// Base class for equations evaluated with Levenberg-Marquardt minimization
	/// </summary>
	public class CMEqLMEvaluator: CMEqEvaluator
	{
		protected List<CMMHandle> m_hDfx;

		public CMEqLMEvaluator()
		{
			m_hDfx = new List<CMMHandle>();
		}
		public CMEqLMEvaluator(string expr):base(expr)
		{
			m_hDfx = new List<CMMHandle>();
		}
		/// <summary>
		/// Derivative handles are indexed in the order AddDfx was called; an out-of-range idx
		/// throws.
		/// </summary>
		public virtual bool EvaluateDfx(int idx, double xval, ref double val, ref CMMResult cr)
		{
			cr = m_math.SetVariableValue(m_hVar, xval);
			if(cr.Error != 0)
			{
				return false;
			}
			CMMHandle hExpr = m_hDfx[idx];
			cr = m_math.FastEvaluate(hExpr, ref val);
			// A result that is not a valid double also counts as failure, even when the parser
			// reported none.
			if(cr.Error != 0 || FenleLinUtilsStatic.IsValidDouble(val) == false)
			{
				m_math.ClearError();
				return false;
			}
			return true;
		}
		public virtual bool AddDfx(CMMHandle hDfx)
		{
			if(hDfx.Handle < 0)
			{
				return false;
			}
			m_hDfx.Add(hDfx);
			return true;
		}
		public override void ReleaseHandles()
		{
			int i;
			for(i=0;i<m_hDfx.Count;i++)
			{
				m_math.ReleaseItem(m_hDfx[i]);
			}
			m_hDfx.Clear();
			base.ReleaseHandles();
		}

		#region "Properties"
		public List<CMMHandle> DfxHandles
		{
			get {return m_hDfx;}
			set {m_hDfx = value;}
		}

		#endregion
	}
#endif
}
