/*
 * Models a fitted equation whose expression strings, parameters and variables are stored as keyed
 * child nodes of a Composite tree, and binds them to the math parser. ParseExpression reads
 * symbols and expression strings from that tree and registers each one with CMMathParser. It keeps
 * the handles it passed to the parser in fields and also hands them to the given evaluator. The
 * Set/Get helpers find a parameter or variable node under EQUATION_PARAMS_LIST or
 * EQUATION_VARS_LIST by its name or numeric ID, then read or write its value or name leaf.
 * SetSymbolsValues copies stored parameter values into the parser through m_hParams, so it only
 * does anything after ParseExpression has filled that list. The string and flag property getters
 * read leaves found under the EQUATION child node.
 */
using CMMath;
using FactoryProduct;
using System.Collections.Generic;

namespace MasterPlexPlus_AQ.AQData
{
	/// <summary>
	/// Each parameter node under EQUATION_PARAMS_LIST may carry name, ID, value, IS_FIXED and
	/// EQUATION_DFDX leaves, and each variable node under EQUATION_VARS_LIST carries name, ID and
	/// value leaves. The members below look these up by key and return false, -1, 0 or an empty
	/// string when a node is absent.
	/// </summary>
	class FenleLinEquation :Composite, CMEquation 
	{
		/// <summary>
		/// Passes no key to the base; m_hDfx keeps the list created by its field initializer.
		/// </summary>
		public FenleLinEquation()
		{
		}
		//-----------------------------------------------------------------------------

		public FenleLinEquation(int key) : base(key)
		{
			// Replaces the list from the field initializer with a fresh empty one.
			m_hDfx = new List<CMMHandle>();
		}
		//-----------------------------------------------------------------------------

		public bool ParseExpression(CMEqEvaluator eval)
		{
			string sexpr = Expression;
			CMMResult cmmresult = new CMMResult();
			// An empty expression skips all parsing and still returns true, leaving the
			// evaluator's handles as they were.
			if (sexpr != "")
			{
				// Either cast can yield null: the EQUATION_DFDX expressions are parsed only for a
				// CMEqLMEvaluator, and the inverse and range expressions only for a
				// CMEqInvEvaluator.
				CMEqLMEvaluator ceval = eval as CMEqLMEvaluator;
				CMEqInvEvaluator iceval = eval as CMEqInvEvaluator;
				// A missing list makes these counts -1, so the matching loop below runs zero times
				// rather than failing.
				int nparam = ParameterCount;
				int nvar = VariableCount;
				// Parameters are fetched by their ID leaf, 0 to nparam-1, not by list position. If
				// the IDs are not exactly 0..n-1 (for example 1, 2, 3), GetParamSymbol(0) fails
				// and the method returns false.
				for (int i = 0; i < nparam; ++i)
				{
					string sparam = "";				   
					CMMHandle hparam = new CMMHandle();
					if(GetParamSymbol(i,ref sparam))
					{
						string svar = sparam;
						// hparam is passed to the parser and then appended to m_hParams in ID
						// order; SetSymbolsValues relies on m_hParams[j] belonging to parameter ID
						// j.
						cmmresult = m_math.DefineVariable(svar, hparam);
						if (cmmresult.Error != (int)ERROR_ENUM.NOERROR)
						{
							return false;
						}
						else
						{
							m_hParams.Add(hparam);
						}
					}
					else
					{
						return false;
					}
				}
				// The evaluator receives the same list object as m_hParams, not a copy, so later
				// additions to one show in the other.
				eval.ParamsHandle = m_hParams;
				for (int i = 0; i < nvar; ++i)
				{
					string svar = "";				   
					CMMHandle hvar = new CMMHandle();
					if (GetVariableSymbol(i, ref svar))
					{
						string xvar = svar;
						cmmresult = m_math.DefineVariable(xvar, hvar);
						if (cmmresult.Error != (int)ERROR_ENUM.NOERROR)
						{
							return false;
						}
						else
						{
							// Every variable is registered, but m_hVar and eval.VarHandle end up
							// holding only the handle of the highest ID.
							m_hVar = hvar;
							eval.VarHandle = hvar;
						}
					}
					else
					{
						return false;
					}
				}              
				if (ceval != null)
				{
					// A CMEqLMEvaluator with no parameter list makes the whole parse fail here,
					// even though parameters and variables were already registered.
					Component cptr = GetChildByKey(CMMKeys.EQUATION_PARAMS_LIST);
					if (cptr == null)
					{
						return false;
					}
					int ndfx = cptr.GetSize();
					// EQUATION_DFDX expressions are taken in list position order. A node without
					// that leaf is skipped, so m_hDfx can hold fewer entries than there are
					// parameters, and its indices need not match parameter IDs.
					for (int i = 0; i < ndfx; ++i)
					{
						string sdfx = "";			  
						CMMHandle hlmdfx = new CMMHandle();
						Component sdfxcptr = cptr.GetChild(i).GetChildByKey(CMMKeys.EQUATION_DFDX);
						if (sdfxcptr != null)
						{
							sdfx = ((Leaf)sdfxcptr).Value.ToString();
							cmmresult = m_math.ParseExpression(sdfx, hlmdfx);
							if (cmmresult.Error != (int)ERROR_ENUM.NOERROR)
							{
								return false;
							}
							else
							{
								m_hDfx.Add(hlmdfx);
							}
						}
					}	 
					// Assigned once, after the loop, as the same list object as m_hDfx.
					ceval.DfxHandles = m_hDfx;
				}
				// The main expression is parsed only after all parameter and variable symbols are
				// defined. A failure here returns false with those symbols already registered and
				// handed to the evaluator.
				CMMHandle hexpr = new CMMHandle();
				cmmresult = m_math.ParseExpression(sexpr, hexpr);
				if (cmmresult.Error != (int)ERROR_ENUM.NOERROR)
				{
					return false;
				}
				else
				{
					m_hExpr = hexpr;
					eval.ExprHandle = hexpr;

				}
				if (iceval != null)
				{
					// The inverse, minimum-range and maximum-range strings come from getters that
					// return an empty string when their leaf is absent.
					CMMHandle hinvexpr = new CMMHandle();
					string sinv = InverseExpression;
					CMMHandle hminexpr  = new CMMHandle();
					string smin = MinRangeExpression;
					CMMHandle hmaxexpr = new CMMHandle();
					string smax = MaxRangeExpression;
					cmmresult = m_math.ParseExpression(sinv, hinvexpr);
					if (cmmresult.Error != (int)ERROR_ENUM.NOERROR)
					{
						return false;
					}
					cmmresult = m_math.ParseExpression(smin, hminexpr);
					cmmresult = m_math.ParseExpression(smax, hmaxexpr);
					// The three handles are stored both in this object's fields and on the inverse
					// evaluator.
					m_hInvExpr = hinvexpr;
					m_hMinExpr = hminexpr;
					m_hMaxExpr = hmaxexpr;
					iceval.InvExprHandle = hinvexpr;
					iceval.MinExprHandle = hminexpr;
					iceval.MaxExprHandle = hmaxexpr;
				} 
			}
			return true;
		}

		//-----------------------------------------------------------------------------

		public bool SetParameter(string pname, double value)
		{
			//  Find the parameter by GUID_PARAMETER_NAME for setting value 
			//  This method for internal use only
			Component tptr = GetChildByKey(CMMKeys.EQUATION_PARAMS_LIST);	  // Parameters is set in the equation object
			if (tptr == null)
			{
				return false;
			}
			// The scan runs in list order and stops at the first node whose name leaf equals pname
			// by exact, case-sensitive string comparison. A matching node without a value leaf
			// does not stop the scan, so a later node with the same name can still be set.
			int n = tptr.GetSize();		 
			for (int i = 0; i < n; ++i)  
			{
				Component cptr = tptr.GetChild(i);	
				Component pname_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_PARAMETER_NAME);
				if (pname_cptr != null)
				{
					if (((pname_cptr as Leaf).Value.ToString() == pname))
					{
						Component pval_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_PARAMETER_VALUE);
						if (pval_cptr != null)
						{					
							(pval_cptr as Leaf).Value = value;
							return true;	 
						}
					} 
				}
			}
			return false;
		}

		//-----------------------------------------------------------------------------

		public bool GetParameter(string pname,ref double value)
		{
			//  Find the parameter by GUID_PARAMETER_NAME for getting value 
			//  This method for internal use only
			Component tptr = GetChildByKey(CMMKeys.EQUATION_PARAMS_LIST);
			if (tptr == null)
			{
				return false;
			}
			int n = tptr.GetSize();		 
			for (int i = 0; i < n; ++i)  
			{
				Component cptr = tptr.GetChild(i);	
				Component pname_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_PARAMETER_NAME);
				if (pname_cptr != null)
				{
					if (((pname_cptr as Leaf).Value.ToString() == pname))
					{
						Component pval_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_PARAMETER_VALUE);
						if (pval_cptr != null)
						{
							// double.Parse uses the current culture and throws on text that is not
							// a number, rather than returning false.
							value = double.Parse((pval_cptr as Leaf).Value.ToString());
							return true;	 
						}
					} 
				}
			}
			return false;
		}

		//-----------------------------------------------------------------------------

		public bool GetParameterPtr(string pname, ref Component tptr)
		{
			//  Find the parameter by GUID_PARAMETER_NAME and return its node 
			//  This method for internal use only
			Component ltptr = GetChildByKey(CMMKeys.EQUATION_PARAMS_LIST);
			if (ltptr == null)
			{
				return false;
			}
			int n = ltptr.GetSize();		 
			for (int i = 0; i < n; ++i)  
			{
				Component cptr = ltptr.GetChild(i);	
				Component pname_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_PARAMETER_NAME);
				if (pname_cptr != null)
				{
					if (((pname_cptr as Leaf).Value.ToString() == pname))
					{
						// Returns the whole parameter node rather than its value leaf, so callers
						// can read other leaves such as IS_FIXED. tptr is left unchanged when
						// nothing matches.
						tptr = cptr;
						return true;
					}
				}
			}
			return false;
		}

		//-----------------------------------------------------------------------------

		public bool SetParameter(int id, double value)
		{
			//  Find the parameter by GUID_PARAMETER_ID for setting value 
			Component tptr = GetChildByKey(CMMKeys.EQUATION_PARAMS_LIST);	  // Parameters is set in the equation object
			if (tptr == null)
			{
				return false;
			}
			int n = tptr.GetSize();		 
			for (int i = 0; i < n; ++i)  
			{
				Component cptr = tptr.GetChild(i);	
				Component pid_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_PARAMETER_ID);
				if (pid_cptr != null)
				{
					// int.Parse throws if any ID leaf it reaches does not hold an integer string,
					// so one malformed node before the match aborts the lookup with an exception.
					if (int.Parse((pid_cptr as Leaf).Value.ToString()) == id)
					{
						Component pval_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_PARAMETER_VALUE);
						if (pval_cptr != null)
						{
							
							(pval_cptr as Leaf).Value = value;
							 return true;	 
						}
					} 
				}
			}
			return false;
		}

		//-----------------------------------------------------------------------------

		public bool GetParameter(int id, ref double value)
		{
			//	Find the value by ID
			Component tptr = GetChildByKey(CMMKeys.EQUATION_PARAMS_LIST);	  // Parameters is set in the equation object
			if (tptr == null)
			{
				return false;
			}
			int n = tptr.GetSize();
			for (int i = 0; i < n; ++i)
			{
				Component cptr = tptr.GetChild(i);
				Component pid_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_PARAMETER_ID);
				if (pid_cptr != null)
				{
					if (int.Parse((pid_cptr as Leaf).Value.ToString()) == id)
					{
						Component pval_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_PARAMETER_VALUE);
						if (pval_cptr != null)
						{
							// The value is stored as an object and round-tripped through ToString
							// and double.Parse; for example, a stored 0.5 reads back as 0.5.
							value = double.Parse((pval_cptr as Leaf).Value.ToString());
							return true;
						}
					}
				}
			}
			return false;
		}

		//-----------------------------------------------------------------------------

		public bool SetVariable(string vname, double value)
		{
			//	 Find the Variable by GUID_VARIABLE_NAME for setting  
			Component ctptr = GetChildByKey(CMMKeys.EQUATION_VARS_LIST);	 // Variables is set in the equation object
			// Variable lookups mirror the parameter ones, but search EQUATION_VARS_LIST with the
			// VARIABLE_ leaf keys.
			if (ctptr == null)
			{
				return false;
			}
			int n = ctptr.GetSize();		 
			for (int i = 0; i < n; ++i)  
			{
				Component cptr = ctptr.GetChild(i);									
				Component pname_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_VARIABLE_NAME);
				if (pname_cptr != null)
				{
					// Name matching is exact and case-sensitive; the first matching node that has
					// a value leaf is the one written.
					if (((pname_cptr as Leaf).Value.ToString() == vname))
					{
						Component pval_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_VARIABLE_VALUE);
						if (pval_cptr != null)
						{					
							(pval_cptr as Leaf).Value = value;
							return true;	 
						}
					} 
				}
			}
			return false;
		}

		//-----------------------------------------------------------------------------

		public bool GetVariable(string vname, ref double value)
		{
			//	Find the variable by GUID_VARIABLE_NAME for getting value 
			Component ctptr = GetChildByKey(CMMKeys.EQUATION_VARS_LIST);	 // Variables is set in the equation object
			if (ctptr == null)
			{
				return false;
			}
			int n = ctptr.GetSize();		 
			for (int i = 0; i < n; ++i)  
			{
				Component cptr = ctptr.GetChild(i);				
				Component pname_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_VARIABLE_NAME);
				if (pname_cptr != null)
				{
					if (((pname_cptr as Leaf).Value.ToString() == vname))
					{
						Component pval_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_VARIABLE_VALUE);
						if (pval_cptr != null)
						{
							// On failure value keeps whatever the caller passed in, which is why
							// SingleVariable starts from 0.
							value = double.Parse((pval_cptr as Leaf).Value.ToString());
							return true;	 
						}
					} 
				}
			}
			return false;
		}

		//-----------------------------------------------------------------------------

		public bool SetVariable(int id, double value)
		{  
			//  Find the variable by GUID_VARIABLE_ID for setting value 
			Component ctptr = GetChildByKey(CMMKeys.EQUATION_VARS_LIST);	 // Variables is set in the equation object
			if (ctptr == null)
			{
				return false;
			}
			int n = ctptr.GetSize();		 
			for (int i = 0; i < n; ++i)  
			{
				Component cptr = ctptr.GetChild(i);										
				// pname_cptr holds the ID leaf here, not the name leaf.
				Component pname_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_VARIABLE_ID);
				if (pname_cptr != null)
				{
					if (int.Parse((pname_cptr as Leaf).Value.ToString()) == id)
					{
						Component pval_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_VARIABLE_VALUE);
						if (pval_cptr != null)
						{					
							(pval_cptr as Leaf).Value = value;
							return true;	 
						}
					} 
				}
			}
			return false;
		}

		//-----------------------------------------------------------------------------

		public bool GetVariable(int id, ref double value)
		{
			//	Find the variable by ID for getting value 
			Component ctptr = GetChildByKey(CMMKeys.EQUATION_VARS_LIST);	 // Variables is set in the equation object
			if (ctptr == null)
			{
				return false;
			}
			int n = ctptr.GetSize();		 
			for (int i = 0; i < n; ++i)  
			{
				Component cptr = ctptr.GetChild(i);										
				Component pname_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_VARIABLE_ID);
				if (pname_cptr != null)
				{
					if (int.Parse((pname_cptr as Leaf).Value.ToString()) == id)
					{
						Component pval_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_VARIABLE_VALUE);
						if (pval_cptr != null)
						{
							// SingleVariable calls this with ID 0.
							value = double.Parse((pval_cptr as Leaf).Value.ToString());
							return true;	 
						}
					} 
				}
			}
			return false;
		}

		//-----------------------------------------------------------------------------

		public bool SetVariableSymbol(int id, string sym)
		{
			//  Find the variable name by ID
			Component ctptr = GetChildByKey(CMMKeys.EQUATION_VARS_LIST);	 // Variables is set in the equation object
			if (ctptr == null)
			{
				return false;
			}
			int n = ctptr.GetSize();		 
			for (int i = 0; i < n; ++i)  
			{
				Component cptr = ctptr.GetChild(i);										
				Component pname_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_VARIABLE_ID);
				if (pname_cptr != null)
				{
					// Only the name leaf changes; the parser is not touched. ParseExpression is
					// what reads names, through GetVariableSymbol, and defines them.
					if (int.Parse((pname_cptr as Leaf).Value.ToString()) == id)
					{
						Component pval_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_VARIABLE_NAME);
						if (pval_cptr != null)
						{					
							(pval_cptr as Leaf).Value = sym;
							return true;	 
						}
					} 
				}
			}
			return false;
		}

		//-----------------------------------------------------------------------------

		public bool GetVariableSymbol(int id, ref string sym)
		{
			//  Find the name by ID
			Component ctptr = GetChildByKey(CMMKeys.EQUATION_VARS_LIST);	 // Variables is set in the equation object
			if (ctptr == null)
			{
				return false;
			}
			int n = ctptr.GetSize();		 
			for (int i = 0; i < n; ++i)  
			{
				Component cptr = ctptr.GetChild(i);				
				Component pname_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_VARIABLE_ID);
				if (pname_cptr != null)
				{
					if (int.Parse((pname_cptr as Leaf).Value.ToString()) == id)
					{
						Component pval_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_VARIABLE_NAME);
						if (pval_cptr != null)
						{
							 // ParseExpression calls this for IDs 0..VariableCount-1; sym is left
							 // unchanged when the lookup fails.
							 sym = (pval_cptr as Leaf).Value.ToString();
							return true;	 
						}
					} 
				}
			}
			return false;
		}

		//-----------------------------------------------------------------------------

		public bool SetParamSymbol(int id, string sym)
		{
			//  Find the parameter symbol by parameter id
			Component tptr = GetChildByKey(CMMKeys.EQUATION_PARAMS_LIST);	  // Parameters is set in the equation object
			if (tptr == null)
			{
				return false;
			}
			int n = tptr.GetSize();		 
			for (int i = 0; i < n; ++i)  
			{
				Component cptr = tptr.GetChild(i);	
				Component pid_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_PARAMETER_ID);
				if (pid_cptr != null)
				{
					// Renames the parameter in the tree only; the parser symbol registered by
					// ParseExpression is not changed.
					if (int.Parse((pid_cptr as Leaf).Value.ToString()) == id)
					{
						Component pval_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_PARAMETER_NAME);
						if (pval_cptr != null)
						{					
							(pval_cptr as Leaf).Value = sym;
							 return true;	 
						}
					} 
				}
			}
			return false;
		}

		//-----------------------------------------------------------------------------
		public bool GetParamSymbol(int id, ref string sym)
		{
			//	Find the parameter with ID
			Component tptr = GetChildByKey(CMMKeys.EQUATION_PARAMS_LIST);	  // Parameters is set in the equation object
			if (tptr == null)
			{
				return false;
			}
			int n = tptr.GetSize();
			for (int i = 0; i < n; ++i)
			{
				Component cptr = tptr.GetChild(i);
				Component pid_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_PARAMETER_ID);
				if (pid_cptr != null)
				{
					if (int.Parse((pid_cptr as Leaf).Value.ToString()) == id)
					{
						Component pval_cptr = cptr.GetChildByKey(CMMKeys.EQUATION_PARAMETER_NAME);
						if (pval_cptr != null)
						{
							// ParseExpression depends on this succeeding for every ID from 0 to
							// ParameterCount-1.
							sym = (pval_cptr as Leaf).Value.ToString();
							return true;
						}
					}
				}
			}
			return false;
		}

		//-----------------------------------------------------------------------------

		public bool SetSymbolsValues()
		{
			// i is used as a parameter ID and j as the index into m_hParams; they advance
			// together, so the loop runs min(ParameterCount, m_hParams.Count) times. For example,
			// with 4 parameters but ParseExpression never called, it runs zero times and returns
			// true having set nothing.
			for (int i = 0, j = 0; i < ParameterCount && j < m_hParams.Count; ++i, ++j)
			{
				double dtmpval = 0;
				if (GetParameter(i, ref dtmpval) == false)	   // assume i = the parameter LMid
				{
					return false;
				}				
				// The stored value goes to the parser symbol registered for the parameter with ID
				// j.
				CMMResult cmmresult = m_math.SetVariableValue(m_hParams[j], dtmpval);
				if (cmmresult.Error != (int)ERROR_ENUM.NOERROR)
				{
					return false;
				}
			}
			return true;
		}

		//-----------------------------------------------------------------------------

		/*  
		 * 	General purpose method for Equation class.
		 *  counts and returns the number of nonfixed parameters
		 *	sets CMVector vec components to either 1 or 0 depending on whether the parameter is nonfixed or fixed.
		 *  
		*/
		public int GetNonFixedParamCount(CMVector vec)
		{
			Component tptr = GetChildByKey(CMMKeys.EQUATION_PARAMS_LIST);	  // Parameters is set in the equation object
			// Returns -1, not 0, when the parameter list node is absent.
			if (tptr == null)
			{
				return -1;
			}
			int n = tptr.GetSize();
			int nnonfixed = 0;
			for (int i = 0 ; i < n ; ++i)
			{
				// vec is indexed by list position i, not parameter ID. Nodes without an IS_FIXED
				// leaf are neither written nor counted. Only the value 1 means fixed, and any
				// other integer counts as free; for example, flags 1, 0, 0 set vec to 0, 1, 1 and
				// return 2.
				Component cptr = tptr.GetChild(i).GetChildByKey(CMMKeys.EQUATION_PARAMETER_IS_FIXED);
				if (cptr != null)
				{
					if (int.Parse((cptr as Leaf).Value.ToString()) == 1)
					{
						if (vec != null)
						{
							vec.SetAt(i, 0);
						}
					}
					else
					{
						if (vec != null)
						{
							vec.SetAt(i, 1);
						}
						nnonfixed = nnonfixed + 1;
					}
				}
			}
			return nnonfixed;
		}

		//-----------------------------------------------------------------------------

		public override string ToString()
		{
			// Gives the name found under EQUATION then REG_EQUATION_NAME, or an empty string when
			// either node is missing.
			return EquationName;
		}

		//-----------------------------------------------------------------------------

		public int VariableCount
		{get
			{
				Component cptr = GetChildByKey(CMMKeys.EQUATION_VARS_LIST);
				// -1 marks a missing list, while 0 means the list exists but is empty.
				if (cptr == null)
				{
					return -1;
				}
				else
				{
					return cptr.GetSize();
				}
			}
		}

		//-----------------------------------------------------------------------------

		public int ParameterCount
		{get
			{
				Component cptr = GetChildByKey(CMMKeys.EQUATION_PARAMS_LIST);
				if (cptr == null)
				{
					return -1;
				}
				else
				{
					return cptr.GetSize();
				}
			}
		}

		//-----------------------------------------------------------------------------

		public string Expression
		{get
			{
				// Reads EQUATION then EQUATION_EXPRESSION; an empty result makes ParseExpression
				// return true without parsing.
				Component eqn_cptr = GetChildByKey(CMMKeys.EQUATION);
				if (eqn_cptr == null)
				{
					return "";
				}
				Component cptr = eqn_cptr.GetChildByKey(CMMKeys.EQUATION_EXPRESSION);
				return cptr == null ? "" : (cptr as Leaf).Value.ToString();
			}
			set
			{
				// The setter looks up EQUATION_EXPRESSION among this node's own children and does
				// nothing when none is found.
				Component cptr = GetChildByKey(CMMKeys.EQUATION_EXPRESSION);
				if (cptr != null)
				{
 	                (cptr as Leaf).Value = value;
				}
			}
		}

		//-----------------------------------------------------------------------------

		public double SingleVariable
		{
			get
			{
				// Reads and writes the variable with ID 0. When it is absent, the getter returns 0
				// and the setter does nothing.
				double val = 0;
				GetVariable(0, ref val);
				return val;
			}
			set
			{
				SetVariable(0, value);
			}
		}

		//-----------------------------------------------------------------------------

		public string EquationName
		{get
			{
				Component eqn_cptr = GetChildByKey(CMMKeys.EQUATION);
				if (eqn_cptr == null)
				{
					return "";
				}
				Component cptr = eqn_cptr.GetChildByKey(CMMKeys.REG_EQUATION_NAME);
				return cptr == null ? "" : (cptr as Leaf).Value.ToString();

			}
			set
			{
				Component cptr = GetChildByKey(CMMKeys.REG_EQUATION_NAME);
				if (cptr != null)
				{
 	                (cptr as Leaf).Value = value;
				}
			}
		}

		//-----------------------------------------------------------------------------

		public string MinRangeExpression
		{
			get
			{
				Component eqn_cptr = GetChildByKey(CMMKeys.EQUATION);
				if (eqn_cptr == null)
				{
					return "";
				}
				Component cptr = eqn_cptr.GetChildByKey(CMMKeys.EQUATION_MIN_VALUE_EXPRESSION);
				return cptr == null ? "" : (cptr as Leaf).Value.ToString();
			}
			set
			{
				Component cptr = GetChildByKey(CMMKeys.EQUATION_MIN_VALUE_EXPRESSION);
				if (cptr != null)
				{
 	                (cptr as Leaf).Value = value;
				}
			}
		}

		//-----------------------------------------------------------------------------

		public string MaxRangeExpression
		{
			get
			{
				Component eqn_cptr = GetChildByKey(CMMKeys.EQUATION);
				if (eqn_cptr == null)
				{
					return "";
				}
				Component cptr = eqn_cptr.GetChildByKey(CMMKeys.EQUATION_MAX_VALUE_EXPRESSION);
				return cptr == null ? "" : (cptr as Leaf).Value.ToString();
			}
			set
			{
				Component cptr = GetChildByKey(CMMKeys.EQUATION_MAX_VALUE_EXPRESSION);
				if (cptr != null)
				{
 	                (cptr as Leaf).Value = value;
				}
			}
		}

		//-----------------------------------------------------------------------------

		public int WeightMethod
		{
			get
			{
				Component eqn_cptr = GetChildByKey(CMMKeys.EQUATION);
				if (eqn_cptr == null)
				{
					return -1;
				}
				Component cptr = eqn_cptr.GetChildByKey(CMMKeys.MODEL_WEIGHT);
				if (cptr == null)
				{
					return -1;
				}
				// A missing EQUATION or MODEL_WEIGHT node yields -1; a leaf that is not an integer
				// makes int.Parse throw.
				return int.Parse((cptr as Leaf).Value.ToString());
			}
			set
			{
				Component cptr = GetChildByKey(CMMKeys.MODEL_WEIGHT);
				if (cptr != null)
				{
 	                (cptr as Leaf).Value = value;
				}
			}
		}

		//-----------------------------------------------------------------------------

		public bool UseWeight
		{
			get
			{	
				Component eqn_cptr = GetChildByKey(CMMKeys.EQUATION);
				if (eqn_cptr == null)
				{
					return false;
				}
				Component cptr = eqn_cptr.GetChildByKey(CMMKeys.EQUATION_IS_WEIGHTED);
				if (cptr == null)
				{
					return false;
				}
				// Any nonzero integer reads as true; the setter writes 1 or 0.
				bool b = (int.Parse((cptr as Leaf).Value.ToString()) != 0);
				return b;
			}
			set
			{
				Component cptr = GetChildByKey(CMMKeys.EQUATION_IS_WEIGHTED);
				if (cptr != null)
				{
 	                (cptr as Leaf).Value = value ? 1 : 0;
				} 
			}
		}

		//-----------------------------------------------------------------------------

		public bool CompetitiveBinding
		{
			get
			{	
				Component eqn_cptr = GetChildByKey(CMMKeys.EQUATION);
				if (eqn_cptr == null)
				{
					return false;
				}
				Component cptr = eqn_cptr.GetChildByKey(CMMKeys.EQUATION_IS_COMPETITIVE_BINDING);
				if (cptr == null)
				{
					return false;
				}
				// Uses the same 1/0 encoding. FenleLinIniEstimator sets this from the data in its
				// constructor and reads it back to choose the slope sign.
				bool b = (int.Parse((cptr as Leaf).Value.ToString()) != 0);
				return b;
			}
			set
			{
				Component cptr = GetChildByKey(CMMKeys.EQUATION_IS_COMPETITIVE_BINDING);
				if (cptr != null)
				{
 	                (cptr as Leaf).Value = value ? 1 : 0;
				} 
			}
		}

		//-----------------------------------------------------------------------------

		public string InverseExpression
		{
			get
			{
				Component eqn_cptr = GetChildByKey(CMMKeys.EQUATION);
				if (eqn_cptr == null)
				{
					return "";
				}
				Component cptr = eqn_cptr.GetChildByKey(CMMKeys.EQUATION_INVERSE_EXPRESSION);
				// ParseExpression parses this string only for a CMEqInvEvaluator.
				return cptr == null ? "" : (cptr as Leaf).Value.ToString();
			}
			set
			{
				Component cptr = GetChildByKey(CMMKeys.EQUATION_INVERSE_EXPRESSION);
				if (cptr != null)
				{
 	                (cptr as Leaf).Value = value;
				}
			}
		}

		//-----------------------------------------------------------------------------

		public string EquationGUID
		{
			get
			{
				Component eqn_cptr = GetChildByKey(CMMKeys.EQUATION);
				if (eqn_cptr == null)
				{
					// An empty GUID makes FenleLinIniEstimator.Estimate return false.
					return "";
				}
				// FenleLinIniEstimator.Estimate compares this string with the model GUID constants
				// in CMMKeys to pick an estimation routine.
				Component cptr = eqn_cptr.GetChildByKey(CMMKeys.EQUATION_GUID);
				return cptr == null ? "" : (cptr as Leaf).Value.ToString();
			}
		}

		//-----------------------------------------------------------------------------

		private CMMathParser  m_math = CMMathParser.Instance;
		/// <summary>
		/// Parameter handles in ID order, appended by ParseExpression and read by SetSymbolsValues.
		/// </summary>
		private List<CMMHandle> m_hParams = new List<CMMHandle>();
		/// <summary>
		/// Handles for the EQUATION_DFDX expressions, filled only when the evaluator is a
		/// CMEqLMEvaluator.
		/// </summary>
		private List<CMMHandle> m_hDfx = new List<CMMHandle>();
		/// <summary>
		/// Ends up holding the handle of the highest-ID variable that was registered.
		/// </summary>
		private CMMHandle m_hVar = new CMMHandle();
		/// <summary>
		/// Each starts as a default CMMHandle and is replaced by the handle passed to the parser in
		/// ParseExpression.
		/// </summary>
		private CMMHandle m_hExpr = new CMMHandle();
		/// <summary>
		/// This field and the two below are set only when the evaluator is a CMEqInvEvaluator.
		/// </summary>
		private CMMHandle m_hInvExpr = new CMMHandle();
		private CMMHandle m_hMinExpr = new CMMHandle();
		private CMMHandle m_hMaxExpr = new CMMHandle();

	}
}
