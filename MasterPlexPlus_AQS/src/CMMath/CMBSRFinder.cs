/*
 * Solves a*x^2 + b*x + c = yval for x, with a, b and c read from Equation. A near-zero a takes a
 * linear path; otherwise Evaluator compares values at the min and max bounds to pick one quadratic
 * root, so both properties must be set before Find.
 */
using System;
using FactoryProduct.FenleLinData;

namespace CMMath
{
	/// <summary>
	/// Finder class solves the unknown x value given y value of a second order equation
	/// </summary>
	public class CMBSRFinder
	{
		private double m_tolerance;
		double m_min;
		double m_max;
		int m_maxiter;
		CMEquation m_equation;
		private CMEqEvaluator m_eqeval;

		public CMBSRFinder(double tol, double min, double max, int maxiter)
		{
			m_tolerance = tol;
			m_min = min;
			m_max = max;
			m_maxiter = maxiter;
		}

		public bool Find(double yval, ref double xval)
		{
			#region Shortcut for a linear equation
			double a=0, b=0, c=0;
			Equation.GetParameter("a", ref a);
			Equation.GetParameter("b", ref b);
			Equation.GetParameter("c", ref c);
			// With a near zero the equation is b*x + c; when b is 0 there is no single x, so NaN
			// is returned while Find still reports true.
			if(FenleLinUtilsStatic.IsAlmostEqual(a, 0))
			{
				if(b != 0)
				{
					xval = (yval - c)/b;
				}
				else
				{
					xval = double.NaN;
				}
				return true;
			}
			#endregion

			try
			{
				bool decreasing =false;
				double ymin=0;
				double ymax=0;
				CMMResult cr = new CMMResult();
				Evaluator.Evaluate(m_min, ref ymin, ref cr);
				Evaluator.Evaluate(m_max, ref ymax, ref cr);
				// Only direction matters: a higher value at min than at max marks the curve as
				// decreasing.
				if(ymin > ymax)
				{
					decreasing = true;
				}

				// A negative discriminant gives NaN from Math.Sqrt rather than an exception.
				// Example: a=1, b=0, c=0, yval=4 gives 4, so xl=-2 and xh=2.
				double x1x2 = Math.Sqrt((b*b - 4*a*(c-yval)));
				double xl, xh;
				xl = (-b - x1x2)/(2*a);
				xh = (-b + x1x2)/(2*a);

				if(decreasing)
				{
					xval = xl;
				}
				else
				{
					xval = xh;
				}
			}
			catch(Exception)
			{
				throw new Exception("Calculation error in CMBSRFinder.");
			}

			return true;
		}

		#region "Properties"
		public CMEquation Equation
		{
			get {return m_equation;}
			set {m_equation = value;}
		}

		public CMEqEvaluator Evaluator
		{
			get {return m_eqeval;}
			set {m_eqeval = value;}
		}
		#endregion
	}
}
