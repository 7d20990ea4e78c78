/*
 * Wraps one shared uCalc engine behind a lazily created singleton, and turns each engine call into
 * a CMMResult by reading the engine's error state right after the call. Expressions can be
 * evaluated straight from text. They can also be parsed once into a handle and run many times with
 * FastEvaluate, after variables have been defined and set through their own handles. Handles from
 * DefineVariable and ParseExpression are kept in CMMHandle objects and can be passed back through
 * ReleaseItem.
 */
using System;
using uCalcNET;


namespace CMMath
{
    public class CMMathParser
    { 
        /// <summary>
        /// Marked volatile so that a thread seeing a non-null instance outside the lock in the
        /// getter below also sees it fully constructed.
        /// </summary>
        private static volatile CMMathParser m_instance;
        private static object m_syncRoot = new Object();

        private uCalcClass uc;

        public static CMMathParser Instance
        {
            get
            {
                if (m_instance == null)
                {
                    lock (m_syncRoot)
                    {
                        // Checked again inside the lock because another thread may have created
                        // the instance while this one waited.
                        if (m_instance == null)
                            m_instance = new CMMathParser();
                    }
                }

                return m_instance;
            }
        }

        /// <summary>
        /// Kept as a field so the delegate object stays reachable as long as the parser does;
        /// MyErrorHandler ignores the code it receives and returns 0.
        /// </summary>
        public uCalcNET.uCalcNET.ucErrCallback d_MyErrorHandler = new uCalcNET.uCalcNET.ucErrCallback(MyErrorHandler);

        private CMMathParser()
        {
            uc = new uCalcClass();
            // The standard-expression setup call is made once for each of the values 1, 2, 4, 8
            // and 16, before any expression is handled.
            uc.uCalc((int)ucCallbacks.ucStdExpr, "", 1);
            uc.uCalc((int)ucCallbacks.ucStdExpr, "", 2);
            uc.uCalc((int)ucCallbacks.ucStdExpr, "", 4);
            uc.uCalc((int)ucCallbacks.ucStdExpr, "", 8);
            uc.uCalc((int)ucCallbacks.ucStdExpr, "", 16);

            // Adds a base-10 logarithm built from the engine's Log: Log10(100) = Log(100)/Log(10),
            // which is 2 whatever base Log uses.
            uc.ucDefineFunction("Log10(x) = Log(x) / Log(10)");
        }

        static int MyErrorHandler(int t)
        {
            return 0;
        }

        public CMMResult Evaluate(String expr, ref double result)
        {
            // The result is assigned even when the engine reports an error, so callers must check
            // the returned CMMResult before using it.
            result = uc.ucEval(expr);

            return CheckError();
        }
        public CMMResult DefineVariable(String varname, CMMHandle hVar)
        {
            hVar.Handle = uc.ucDefineVariable(varname);
            return CheckError();
        }
        public CMMResult SetVariableValue(CMMHandle hVar, Double value)
        {
            uCalcNET.uCalcNET.ucSetValueDbl(hVar.Handle, value);
            return CheckError();
        }
        /// <summary>
        /// Runs an expression already compiled by ParseExpression; an exception from the engine
        /// becomes code 99 with its message, and failures that do not throw are picked up by
        /// CheckError.
        /// </summary>
        public CMMResult FastEvaluate(CMMHandle hExpr,  ref double result)
        {
            try
            {
                result = uCalcNET.uCalcNET.ucEvaluate(hExpr.Handle);
            }
            catch (Exception ex)
            {
                String s = "Calculation error from uCalc: " + ex.Message;
                return new CMMResult(99, s);
            }

            return CheckError();
        }


        public CMMResult ParseExpression(string expression, CMMHandle hExpr)
        {
            hExpr.Handle = uc.ucParse(expression);
                         
            return CheckError();
        }

        public String GetExError(int id)
        {
            return uCalcNET.uCalcNET.ucGetExpr(id);
        }

        public CMMResult ReleaseItem(CMMHandle hVar)
        {
            // Negative handles are skipped, so an item that was never defined or parsed can be
            // passed without calling the engine; the engine error state is still checked.
            if (hVar.Handle >= 0)
            {
                uCalcNET.uCalcNET.ucReleaseItem(hVar.Handle);
            }
            return CheckError();
        }

        public CMMResult ClearError()
        {
            // Clears the engine's pending error so a later CheckError does not report a fault from
            // an earlier call; the method always returns success.
            uCalcNET.uCalcNET.uCalc((int)ucCallbacks.ucFlushErr);

            return new CMMResult(0, "");
        }

        public CMMResult CheckError()
        {
            // Any non-zero engine code is passed through unchanged with a generic message; 0 means
            // success.
            int err = uc.ucError();
            if (err != 0)
            {
                return new CMMResult(err, "Calculation error from uCalc ");
            }

            return new CMMResult(0, "");
        }
    }
}
