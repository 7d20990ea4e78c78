/*
 * Wraps one uCalc engine in a lazily created, process-wide singleton and reports engine calls as
 * CMMResult values. Expressions and variables are registered once and their engine handles kept in
 * CMMHandle objects. Values are then set, and parsed expressions evaluated, by handle. Evaluate,
 * DefineVariable, SetVariableValue, FastEvaluate, ParseExpression and ReleaseItem all finish by
 * calling CheckError, which reads the engine's current error code.
 */
using System;
using uCalcNET;

namespace CMMath
{
    public class CMMathParser
    {
        public uCalcNET.uCalcNET.ucErrCallback d_MyErrorHandler = new uCalcNET.uCalcNET.ucErrCallback(MyErrorHandler);

        /// <summary>
        /// Volatile so that the unlocked first check in Instance cannot see a reference to a partly
        /// constructed parser.
        /// </summary>
        private static volatile CMMathParser m_instance;
        private static object m_syncRoot = new Object();

        private uCalcClass uc;

        public static CMMathParser Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the parser exists,
                // and the inner test stops two threads that both passed the outer test from
                // building two engines.
                if (m_instance == null)
                {
                    lock (m_syncRoot)
                    {
                        if (m_instance == null)
                        {
                            m_instance = new CMMathParser();
                        }
                    }
                }
                return m_instance;
            }
        }
        private CMMathParser()
        {
            uc = new uCalcClass();

            // These setup calls run once, in the private constructor, so they apply to the single
            // shared engine before any evaluation.
            uc.uCalc(79, "", 1);
            uc.uCalc(79, "", 2);
            uc.uCalc(79, "", 4);
            uc.uCalc(79, "", 8);
            uc.uCalc(79, "", 16);
            // Adds a base-10 logarithm built from Log, e.g. Log10(1000) = Log(1000)/Log(10) = 3.
            uc.ucDefineFunction("Log10(x) = Log(x) / Log(10)");
        }

        private static int MyErrorHandler(int t)
        {
            return 0;
        }

        public CMMResult Evaluate(string expr, ref double result)
        {
            // result is assigned even when the engine reports an error, so callers must check the
            // returned code before using it.
            result = uc.ucEval(expr);
            return CheckError();
        }
        public CMMResult DefineVariable(string varname, CMMHandle hVar)
        {
            // The handle stored here is the one SetVariableValue writes through.
            hVar.Handle = uc.ucDefineVariable(varname);
            return CheckError();
        }
        public CMMResult SetVariableValue(CMMHandle hVar, double value)
        {
            uCalcNET.uCalcNET.ucSetValueDbl(hVar.Handle, value);
            return CheckError();
        }
        public CMMResult FastEvaluate(CMMHandle hExpr, ref double result)
        {
            try
            {
                // If the engine throws, the exception becomes result code 99 carrying its message,
                // and result keeps its previous value.
                result = uCalcNET.uCalcNET.ucEvaluate(hExpr.Handle);
            }
            catch (Exception e)
            {
                string error = "Calculation error from uCalc: " + e.Message;
                return new CMMResult(99, error);
            }
            return CheckError();
        }
        public CMMResult ParseExpression(string expression, CMMHandle hExpr)
        {
            hExpr.Handle = uc.ucParse(expression);
            return CheckError();
        }
        public string GetExError(int id)
        {
            return uCalcNET.uCalcNET.ucGetExpr(id);
        }
        public CMMResult ReleaseItem(CMMHandle hVar)
        {
            // Negative handles are skipped, but any pending engine error code is still returned.
            if (hVar.Handle >= 0)
            {
                uCalcNET.uCalcNET.ucReleaseItem(hVar.Handle);
            }
            return CheckError();
        }
        public CMMResult ClearError()
        {
            uCalcNET.uCalcNET.uCalc(85);
            return new CMMResult(0, "");
        }
        public CMMResult CheckError()
        {
            int errorCode = uc.ucError();
            if (errorCode != 0)
            {
                // The message is fixed and carries no engine error text; the code is the only
                // detail returned.
                string error = "Calculation error from uCalc ";
                return new CMMResult(errorCode, error);
            }
            return new CMMResult(0, "");
        }
    }
}
