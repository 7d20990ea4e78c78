/*
 * Computes starting parameter values for a curve fit from x/y data and writes them into a
 * FenleLinEquation by parameter ID. The constructor decides competitive binding from the original
 * x/y pairing, then sorts both lists in place. Estimate subtracts a background, picks a routine by
 * the equation's GUID, and each routine derives floor, ceiling, midpoint x and slope from the
 * sorted data. XValueAtMidY must run before SlopeAtMidY, because it sets the bracket indices m_low
 * and m_high that the slope uses.
 */
using System;

using FactoryProduct;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Design;
using DevExpress.XtraEditors.Controls;

namespace MasterPlexPlus_AQ.AQData
{
	class FenleLinIniEstimator       
	{
		public FenleLinIniEstimator(List<double> x, List<double> y, FenleLinEquation eqptr)
		{
			// The lists are stored by reference, so the Sort calls and SubtractBkg change the
			// caller's own lists.
			m_xvec = x;
			m_yvec = y;
			m_equation = eqptr;
			// Must run before sorting, because it compares y values at the smallest and largest x
			// in the original pairing.
			m_equation.CompetitiveBinding = IsCompetitiveBinding();
			// x and y are sorted independently, so afterwards index k pairs the k-th smallest x
			// with the k-th smallest y.
			m_xvec.Sort();
			m_yvec.Sort();
		}

		//-----------------------------------------------------------------------------

		private bool IsCompetitiveBinding()
		{
			bool bcomp = false;
			// For example, x = 1, 10, 100 with y = 900, 500, 100 compares 900 with 100 and gives
			// true; equal y values give false. IndexOf takes the first occurrence of a repeated
			// extreme.
			if (m_xvec.Count > 0 && m_yvec.Count > 0)
			{
				List<double>temp = new List<double>(m_xvec);	
				temp.Sort();
				int nlwr = m_xvec.IndexOf(temp[0]);
				int nupr = m_xvec.IndexOf(temp[temp.Count-1]);
				if (m_yvec[nlwr] > m_yvec[nupr])
				{
					bcomp = true;
				}
			}
			return bcomp;
		}

		//-----------------------------------------------------------------------------

		private double MaximumY()
		{
			// m_yvec sorted in ascending order
			if (m_yvec.Count > 0)
			{
				return m_yvec[m_yvec.Count - 1];
			}
			return 0;
		}

		//-----------------------------------------------------------------------------

		private double MinimumY()
		{
			// m_yvec sorted in ascending order
			if (m_yvec.Count > 0)
			{
				return m_yvec[0];
			}
			return 0;
		}
		
		//-----------------------------------------------------------------------------

		private double XValueAtMidY()
		{
			double maxY = MaximumY();
			double minY = MinimumY();
			// yhalf is half the y span and is not offset by the minimum: y from 100 to 900 gives
			// 400.
			double yhalf = System.Math.Abs((maxY - minY) / 2);
			m_low = 0;
			m_high = m_yvec.Count - 1;
			// FindBracket narrows m_low and m_high around yhalf. xhalf is then the midpoint of the
			// x values at those indices, and the indices stay in the fields for SlopeAtMidY.
			FindBracket(ref m_low, ref m_high, m_yvec, yhalf);
			// find x value half way between nlow and nhigh
			double xhalf = System.Math.Abs((double)(m_xvec[m_high] - m_xvec[m_low]) / 2) + m_xvec[m_low];
			return xhalf;
		}

		//-----------------------------------------------------------------------------

		private void FindBracket(ref int low, ref int high, List<double> range, double value)
		{
			// For example, range 0, 100, 300, 600, 900 with value 400 moves low to 2, then high to
			// 3, and stops because (3-2)/2 is 0. A value equal to range[mid] takes the first
			// branch. A value outside range[low]..range[high] matches neither branch and leaves
			// the bracket as it was.
			int diff = System.Math.Abs((high - low) / 2);
			if (diff == 0)
			{
				return;		   // unable to find better direction
			}
			// not at min bracket yet                        
			int mid = diff + low;
			if (value >= range[low] && value <= range[mid])
			{
				high = mid;
				FindBracket(ref low, ref high, range, value);
				return;
			}
			else if (value >= range[mid] && value <= range[high])
			{
				low = mid;
				FindBracket(ref low, ref high, range, value);
				return;
			}
		}

		//-----------------------------------------------------------------------------

		private double SlopeAtMidY(int low, int high)
		{
			double slope;
			// Both differences are absolute, so the slope is never negative. It is capped at 2,
			// and 1 is used when the two x values coincide; for example, y 300 to 600 over x 10 to
			// 100 gives 3.33, which is capped to 2.
			double dY = System.Math.Abs(m_yvec[low] - m_yvec[high]);
			double dX = System.Math.Abs(m_xvec[low] - m_xvec[high]);
			if (dX != 0)
			{
				slope = dY / dX;
				if (slope < -2)
				{
					slope = -2;
				}
				else if (slope > 2)
				{
					slope = 2;
				}
			}
			else
			{
				slope = 1;
			}
			return slope;
		}

		//-----------------------------------------------------------------------------

		private void EstimateFourPL()
		{
			// floor stays true when "a" has no IS_FIXED leaf. When "a" is fixed (nonzero),
			// parameter ID 0 is left as it is.
			bool floor = true;
			Component bptr = null;
			string speqn = "a";
			m_equation.GetParameterPtr(speqn, ref bptr);
			Component cptr = bptr.GetChildByKey(CMMKeys.EQUATION_PARAMETER_IS_FIXED);
			if (cptr != null)
			{
				Leaf bleaf = (Leaf)cptr;
				floor = Convert.ToInt32(bleaf.Value) != 0;     
			}
			bool bcomp = m_equation.CompetitiveBinding;
			double floorY = 0;
			if (!floor)
			{
				floorY = MinimumY();      // y-value of floor in units
			}
			double ceilY = MaximumY();                // y-value of ceiling in units
			double xhalf = XValueAtMidY();
			double slope;	 	//  convert slope to negative for competitive binding
			if (bcomp)
			{
				slope = -SlopeAtMidY(m_low, m_high);  //  set the initial slope
			}
			else
			{				 
				slope = SlopeAtMidY(m_low, m_high);   //  set the initial slope
			}
			if (!floor)
			{
				// Parameters are addressed by ID: 0 gets floorY, 3 ceilY, 2 xhalf and 1 slope.
				// SetParameter's result is ignored, so a missing ID is skipped without error.
				m_equation.SetParameter(0, floorY);
			}
			m_equation.SetParameter(3, ceilY);
			m_equation.SetParameter(2, xhalf); 
			m_equation.SetParameter(1, slope);
		}

		//-----------------------------------------------------------------------------

		private void EstimateFivePL()
		{
			bool floor = true;
			Component bptr = null;
			string speqn = "a";
			m_equation.GetParameterPtr(speqn, ref bptr);
			Component cptr = bptr.GetChildByKey(CMMKeys.EQUATION_PARAMETER_IS_FIXED);
			if (cptr != null)
			{
				Leaf bleaf = (Leaf)cptr;
				floor = Convert.ToInt32(bleaf.Value) != 0;     
			}
			bool bcomp = m_equation.CompetitiveBinding;
			double floorY = 0;
			if (!floor)
			{
				floorY = MinimumY();      // y-value of floor in units
			}
			double ceilY = MaximumY();                // y-value of ceiling in units
			double xhalf = XValueAtMidY();
			double asym = 1;
			double slope;
			// Unlike EstimateFourPL, the slope is positive for competitive binding and negative
			// otherwise.
			if (bcomp)
			{		  
				slope = SlopeAtMidY(m_low, m_high);   //  set the initial slope
			}
			else
			{
				slope = -SlopeAtMidY(m_low,m_high);  //  set the initial slope
			}
			if (!floor)
			{
				m_equation.SetParameter(0, floorY);
			}
			m_equation.SetParameter(3, ceilY);
			m_equation.SetParameter(2,xhalf); 
			m_equation.SetParameter(1, slope);
			// ID 4 is always started at 1.
			m_equation.SetParameter(4, asym);
		}

		//-----------------------------------------------------------------------------

		private void EstimateDoseResponse()
		{
			Component bptr = null;
			string speqn = "a";
			m_equation.GetParameterPtr(speqn, ref bptr);
			Component cptr = bptr.GetChildByKey(CMMKeys.EQUATION_PARAMETER_IS_FIXED);
			if (cptr != null)
			{
				Leaf bleaf = (Leaf)cptr;
				bool floor = Convert.ToInt32(bleaf.Value) != 0;     
			}
			bool bcomp = m_equation.CompetitiveBinding;
			// Here the floor is always written, whether or not "a" is fixed.
			double floorY = MinimumY();      // y-value of floor in units
			double ceilY = MaximumY();                // y-value of ceiling in units
			double xhalf = XValueAtMidY();
			double slope;	 	//  convert slope to negative for competitive binding
			if (bcomp)
			{
				slope = -SlopeAtMidY(m_low, m_high);  //  set the initial slope
			}
			else
			{				 
				slope = System.Math.Abs(SlopeAtMidY(m_low, m_high));   //  set the initial slope
			}
			m_equation.SetParameter(0, floorY);
			m_equation.SetParameter(3, ceilY);
			// ID 2 takes log10 of xhalf, so 100 gives 2; a non-positive xhalf gives 0, because its
			// logarithm is undefined.
			if (xhalf <= 0)
			{
				m_equation.SetParameter(2, 0);
			}
			else
			{
				m_equation.SetParameter(2, System.Math.Log10(xhalf)); 
			}
			m_equation.SetParameter(1, slope);

		}

		//-----------------------------------------------------------------------------

		private void SubtractBkg()
		{
			// Changes the stored y values in place, so each Estimate call subtracts m_bkg again.
			for (int i = 0; i < m_yvec.Count; ++i)
			{
				m_yvec[i] = m_yvec[i] - m_bkg;
			}
		}

		//-----------------------------------------------------------------------------

		public bool Estimate()
		{
			// The background is removed before any routine reads min or max y, and also when the
			// GUID turns out to be unrecognised.
			SubtractBkg();
			string guid = m_equation.EquationGUID;
			if (guid == CMMKeys.FOURPL_GUID)
			{
				EstimateFourPL();
			}
			else if (guid == CMMKeys.FIVEPL_GUID)
			{
				EstimateFivePL();
			}
			else if (guid == CMMKeys.BILINEAR_GUID)
			{
				// BILINEAR_GUID reuses the four-parameter estimate.
				EstimateFourPL();
			}
			else if (guid == CMMKeys.DR_GUID)
			{
				EstimateDoseResponse();
			}   
			else
			{
				return false;
			}
			return true;
		}

		//-----------------------------------------------------------------------------

		public double BkgValue { get { return m_bkg; } set { m_bkg = value; } }

		//-----------------------------------------------------------------------------

		private FenleLinIniEstimator() { }
		/// <summary>
		/// The caller's lists, sorted in place by the constructor.
		/// </summary>
		private List<double> m_xvec;
		private List<double>  m_yvec;
		private FenleLinEquation m_equation;
		private int m_low;              // for intermediate use
		private int m_high;             //
		/// <summary>
		/// Defaults to 0, so Estimate leaves y unchanged unless BkgValue was set first.
		/// </summary>
		private double m_bkg;

	}
}
