/*
 * Declares the contract for a fitted equation: an expression parsed by an evaluator, parameters
 * and variables read and written by name or by index, their symbols, a valid range, weighting and
 * a competitive-binding flag.
 */
namespace CMMath
{
	public interface CMEquation
	{

        #region properities

        string Expression { get; set; }
        double SingleVariable { get; set; }
        int VariableCount { get; }

        int ParameterCount { get; }
        string EquationName { get; set; }
        string MinRangeExpression { get; set; }
        string MaxRangeExpression { get; set; }
        int WeightMethod { get; set; }
        bool UseWeight { get; set; }
        bool CompetitiveBinding { get; set; }
        #endregion

        #region methods of the class

        bool ParseExpression(CMEqEvaluator eval);

        bool SetParameter(string pname, double value);

        /// <summary>
        /// Each getter reports success as its return value and hands back the value through the ref
        /// argument, so that argument is meaningful only when true is returned.
        /// </summary>
        bool GetParameter(string pname, ref double value);

        bool SetParameter(int id, double value);

        bool GetParameter(int id, ref double value);

        bool SetVariable(string vname, double value);

        bool GetVariable(string vname, ref double value);

        bool SetVariable(int id, double value);

        bool GetVariable(int id, ref double value);

        bool SetVariableSymbol(int id, string sym);

        bool GetVariableSymbol(int id, ref string sym);

        bool SetParamSymbol(int id, string sym);

        bool GetParamSymbol(int id, ref string sym);

        bool SetSymbolsValues();

        int GetNonFixedParamCount(CMVector vec);
        #endregion

    }
}
