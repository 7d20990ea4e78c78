/*
 * Declares the equation contract: parsing its expression into an evaluator, reading and writing
 * parameters and variables by name or index, symbols, range expressions, weighting settings and
 * the competitive-binding flag. The Boolean methods report success through their return value and
 * pass results out by ref. FenleLinConCalc calls ParseExpression and then SetSymbolsValues, and
 * reads CompetitiveBinding.
 */
using System;

using FactoryProduct;

namespace CMMath
{
    public interface CMEquation  
    {
        #region mathematical interfaces

        Boolean ParseExpression(CMEqEvaluator eval);

        // parameter accessing
        Boolean SetParameter(string pname, double value);
        Boolean GetParameter(string pname, ref double value);

        Boolean SetParameter(int id, double value);
        Boolean GetParameter(int id, ref double value);

        // variable accessing
        Boolean SetVariable(string vname, double value);
        Boolean GetVariable(string vname, ref double value);

        Boolean SetVariable(int id, double value);
        Boolean GetVariable(int id, ref double value);

        // symbols
        Boolean SetVariableSymbol(int id, string sym);
        Boolean GetVariableSymbol(int id, ref string sym);
        Boolean SetParamSymbol(int id, string sym);
        Boolean GetParamSymbol(int id, ref string sym);

        // set symbol values in expression in inverse expression
        Boolean SetSymbolsValues();

        // get fixed params
        int GetNonFixedParamCount(CMVector vec);

        int VariableCount { get;}
        int ParameterCount { get;}

        string Expression { get; set;}
        double SingleVariable { get; set;}
        string EquationName { get; set;}

        string MinRangeExpression { get; set;}
        string MaxRangeExpression { get; set;}

        #endregion mathematical interfaces

        #region weighting

        Int32 WeightMethod { get; set; }
        Boolean UseWeight { get; set; }

        #endregion weighting
        
        #region competitive curve indicator

        /// <summary>
        /// When true, FenleLinConCalc reverses which side a failed range check marks: a minimum
        /// failure gives '&gt;' with the top standard concentration.
        /// </summary>
        Boolean CompetitiveBinding { get; set; }

        #endregion competitive curve indicator
        
    }
}
