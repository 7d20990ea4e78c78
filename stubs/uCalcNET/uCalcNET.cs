// Stand-in for the uCalc expression evaluator (uCalcNET), which is not to be had here. It holds
// the members CMMathParser calls (MasterPlexPlus_AQ and MasterPlexPlus_AQS src/CMMath/CMMathParser.cs): one process-wide table
// of variables, user functions and parsed expressions addressed by integer handles, a
// recursive-descent parser and an evaluator. Expressions know + - * /, ^ (power,
// right-associative), unary minus, parentheses, the comparisons < > <= >= = <> (1 or 0), and the
// functions Log (natural), Exp, Sqrt, Abs and Sgn; names are case-insensitive.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace uCalcNET
{
    /// <summary>
    /// Command codes passed to uCalc(): ucStdExpr loads the standard operators and functions,
    /// ucFlushErr clears the pending error.
    /// </summary>
    public enum ucCallbacks
    {
        ucStdExpr = 79,
        ucFlushErr = 85
    }

    /// <summary>
    /// The evaluator instance. Every instance works on the one table kept by uCalcNET, so handles
    /// from one instance are valid in the static calls.
    /// </summary>
    public class uCalcClass
    {
        /// <summary>
        /// Runs a command. ucStdExpr with a set flag (1, 2, 4, 8, 16) loads the standard
        /// definitions; ucFlushErr clears the error. Any other command is an error.
        /// </summary>
        public void uCalc(int command, string text, int flags)
        {
            uCalcNET.Command(command, flags);
        }

        /// <summary>
        /// Defines a function from "Name(p1, p2) = body"; the newest definition of a name is the
        /// one later parses use. Returns its handle, or -1 on error.
        /// </summary>
        public int ucDefineFunction(string definition)
        {
            return uCalcNET.DefineFunction(definition);
        }

        /// <summary>
        /// Parses and evaluates the expression once. The error code tells whether it worked.
        /// </summary>
        public double ucEval(string expression)
        {
            return uCalcNET.Eval(expression);
        }

        /// <summary>
        /// Defines a variable (value 0) and returns its handle. A later definition of the same
        /// name hides this one from expressions parsed after it, until it is released.
        /// </summary>
        public int ucDefineVariable(string name)
        {
            return uCalcNET.DefineVariable(name);
        }

        /// <summary>
        /// Parses the expression once, binding each name to its newest definition, and returns a
        /// handle for ucEvaluate, or -1 on error.
        /// </summary>
        public int ucParse(string expression)
        {
            return uCalcNET.Parse(expression);
        }

        /// <summary>
        /// The error code of the last call, 0 when it worked.
        /// </summary>
        public int ucError()
        {
            return uCalcNET.Error;
        }
    }

    /// <summary>
    /// The static calls and the shared table. A released handle number is given out again by the
    /// next definition (lowest free number first), so a caller that releases and redefines the
    /// same names in the same order gets the same handle numbers back.
    /// </summary>
    public static class uCalcNET
    {
        /// <summary>
        /// Error callback signature.
        /// </summary>
        public delegate int ucErrCallback(int t);

        // Error codes reported by ucError.
        private const int ErrNone = 0;
        private const int ErrSyntax = 1;
        private const int ErrUndefined = 2;
        private const int ErrArguments = 3;
        private const int ErrFloat = 4;
        private const int ErrHandle = 5;
        private const int ErrCommand = 6;

        private static readonly object m_lock = new object();
        private static readonly Dictionary<int, Item> m_items = new Dictionary<int, Item>();
        private static readonly SortedSet<int> m_free = new SortedSet<int>();
        private static int m_next = 1;
        // Definitions in the order they were made; the last one of a name is the visible one.
        private static readonly List<Variable> m_variables = new List<Variable>();
        private static readonly List<Function> m_functions = new List<Function>();
        private static int m_stdSets;
        private static int m_error;

        internal static int Error
        {
            get { lock (m_lock) { return m_error; } }
        }

        public static void ucSetValueDbl(int handle, double value)
        {
            lock (m_lock)
            {
                Item item;
                m_items.TryGetValue(handle, out item);
                Variable v = item as Variable;
                if (v == null)
                {
                    m_error = ErrHandle;
                    return;
                }
                v.Value = value;
                m_error = ErrNone;
            }
        }

        /// <summary>
        /// Evaluates a parsed expression with the current variable values. A result that is not
        /// a finite number (log of a negative, 0/0, ...) sets the floating-point error.
        /// </summary>
        public static double ucEvaluate(int handle)
        {
            lock (m_lock)
            {
                Item item;
                m_items.TryGetValue(handle, out item);
                Expression e = item as Expression;
                if (e == null)
                {
                    m_error = ErrHandle;
                    return 0;
                }
                return Run(e.Body);
            }
        }

        /// <summary>
        /// The text the handle was made from (expression, variable name or function definition),
        /// or "" for a free handle.
        /// </summary>
        public static string ucGetExpr(int handle)
        {
            lock (m_lock)
            {
                Item item;
                return m_items.TryGetValue(handle, out item) ? item.Text : "";
            }
        }

        /// <summary>
        /// Frees the handle; a released variable or function no longer hides older definitions of
        /// its name. Releasing a free handle does nothing.
        /// </summary>
        public static void ucReleaseItem(int handle)
        {
            lock (m_lock)
            {
                Item item;
                if (m_items.TryGetValue(handle, out item))
                {
                    m_items.Remove(handle);
                    m_free.Add(handle);
                    if (item is Variable)
                        m_variables.Remove((Variable)item);
                    else if (item is Function)
                        m_functions.Remove((Function)item);
                }
                m_error = ErrNone;
            }
        }

        /// <summary>
        /// Runs a command without text; ucFlushErr clears the pending error.
        /// </summary>
        public static void uCalc(int command)
        {
            Command(command, 0);
        }

        internal static void Command(int command, int flags)
        {
            lock (m_lock)
            {
                if (command == (int)ucCallbacks.ucStdExpr)
                {
                    m_stdSets |= flags;
                    m_error = ErrNone;
                }
                else if (command == (int)ucCallbacks.ucFlushErr)
                {
                    m_error = ErrNone;
                }
                else
                {
                    m_error = ErrCommand;
                }
            }
        }

        internal static int DefineVariable(string name)
        {
            lock (m_lock)
            {
                string n = (name ?? "").Trim();
                if (!IsName(n))
                {
                    m_error = ErrSyntax;
                    return -1;
                }
                Variable v = new Variable(n);
                m_variables.Add(v);
                m_error = ErrNone;
                return Store(v);
            }
        }

        internal static int DefineFunction(string definition)
        {
            lock (m_lock)
            {
                try
                {
                    string text = definition ?? "";
                    int eq = text.IndexOf('=');
                    int open = text.IndexOf('(');
                    int close = text.IndexOf(')');
                    if (eq < 0 || open < 0 || close < open || close > eq)
                        throw new ParseException(ErrSyntax);
                    string name = text.Substring(0, open).Trim();
                    if (!IsName(name))
                        throw new ParseException(ErrSyntax);
                    List<Variable> args = new List<Variable>();
                    string list = text.Substring(open + 1, close - open - 1);
                    if (list.Trim().Length > 0)
                    {
                        foreach (string a in list.Split(','))
                        {
                            string an = a.Trim();
                            if (!IsName(an))
                                throw new ParseException(ErrSyntax);
                            args.Add(new Variable(an));
                        }
                    }
                    Function f = new Function(name, args.ToArray(), text);
                    // The body sees the arguments first, then the global names.
                    f.Body = new Parser(text.Substring(eq + 1), args).ParseAll();
                    m_functions.Add(f);
                    m_error = ErrNone;
                    return Store(f);
                }
                catch (ParseException ex)
                {
                    m_error = ex.Code;
                    return -1;
                }
            }
        }

        internal static int Parse(string expression)
        {
            lock (m_lock)
            {
                try
                {
                    Node body = new Parser(expression ?? "", null).ParseAll();
                    m_error = ErrNone;
                    return Store(new Expression(expression, body));
                }
                catch (ParseException ex)
                {
                    m_error = ex.Code;
                    return -1;
                }
            }
        }

        internal static double Eval(string expression)
        {
            lock (m_lock)
            {
                try
                {
                    Node body = new Parser(expression ?? "", null).ParseAll();
                    return Run(body);
                }
                catch (ParseException ex)
                {
                    m_error = ex.Code;
                    return 0;
                }
            }
        }

        private static double Run(Node body)
        {
            double r;
            try
            {
                r = body();
            }
            catch (ArithmeticException)
            {
                r = double.NaN;
            }
            m_error = (double.IsNaN(r) || double.IsInfinity(r)) ? ErrFloat : ErrNone;
            return r;
        }

        private static int Store(Item item)
        {
            int h;
            if (m_free.Count > 0)
            {
                h = m_free.Min;
                m_free.Remove(h);
            }
            else
            {
                h = m_next++;
            }
            m_items[h] = item;
            return h;
        }

        private static bool IsName(string s)
        {
            if (string.IsNullOrEmpty(s) || !(char.IsLetter(s[0]) || s[0] == '_'))
                return false;
            foreach (char c in s)
            {
                if (!(char.IsLetterOrDigit(c) || c == '_'))
                    return false;
            }
            return true;
        }

        private static Variable FindVariable(string name)
        {
            for (int i = m_variables.Count - 1; i >= 0; i--)
            {
                if (string.Equals(m_variables[i].Name, name, StringComparison.OrdinalIgnoreCase))
                    return m_variables[i];
            }
            return null;
        }

        private static Function FindFunction(string name)
        {
            for (int i = m_functions.Count - 1; i >= 0; i--)
            {
                if (string.Equals(m_functions[i].Name, name, StringComparison.OrdinalIgnoreCase))
                    return m_functions[i];
            }
            return null;
        }

        private static Func<double, double> FindStandardFunction(string name)
        {
            if (m_stdSets == 0)
                return null;
            switch (name.ToUpperInvariant())
            {
                case "LOG": return Math.Log;
                case "EXP": return Math.Exp;
                case "SQRT": return Math.Sqrt;
                case "ABS": return Math.Abs;
                case "SGN": return x => Math.Sign(x);
                default: return null;
            }
        }

        private delegate double Node();

        private abstract class Item
        {
            public string Text;
        }

        private sealed class Variable : Item
        {
            public readonly string Name;
            public double Value;
            public Variable(string name) { Name = name; Text = name; }
        }

        private sealed class Function : Item
        {
            public readonly string Name;
            public readonly Variable[] Args;
            public Node Body;
            public Function(string name, Variable[] args, string text) { Name = name; Args = args; Text = text; }

            public double Call(double[] values)
            {
                // The argument slots are saved and restored so a nested call of the same function
                // does not disturb the outer one.
                double[] saved = new double[Args.Length];
                for (int i = 0; i < Args.Length; i++)
                {
                    saved[i] = Args[i].Value;
                    Args[i].Value = values[i];
                }
                try
                {
                    return Body();
                }
                finally
                {
                    for (int i = 0; i < Args.Length; i++)
                        Args[i].Value = saved[i];
                }
            }
        }

        private sealed class Expression : Item
        {
            public readonly Node Body;
            public Expression(string text, Node body) { Text = text; Body = body; }
        }

        private sealed class ParseException : Exception
        {
            public readonly int Code;
            public ParseException(int code) { Code = code; }
        }

        /// <summary>
        /// Recursive descent, lowest precedence first: comparison, + -, * /, unary sign, ^, then
        /// numbers, names, calls and parentheses. Each rule returns a closure.
        /// </summary>
        private sealed class Parser
        {
            private readonly string m_s;
            private readonly List<Variable> m_locals;
            private int m_pos;

            public Parser(string s, List<Variable> locals)
            {
                m_s = s;
                m_locals = locals;
            }

            public Node ParseAll()
            {
                if (m_stdSets == 0)
                    throw new ParseException(ErrUndefined);
                Node n = Comparison();
                SkipSpace();
                if (m_pos != m_s.Length)
                    throw new ParseException(ErrSyntax);
                return n;
            }

            private Node Comparison()
            {
                Node left = Sum();
                while (true)
                {
                    SkipSpace();
                    string op = null;
                    foreach (string o in new string[] { "<=", ">=", "<>", "<", ">", "=" })
                    {
                        if (string.CompareOrdinal(m_s, m_pos, o, 0, o.Length) == 0)
                        {
                            op = o;
                            break;
                        }
                    }
                    if (op == null)
                        return left;
                    m_pos += op.Length;
                    Node l = left, r = Sum();
                    switch (op)
                    {
                        case "<=": left = () => l() <= r() ? 1 : 0; break;
                        case ">=": left = () => l() >= r() ? 1 : 0; break;
                        case "<>": left = () => l() != r() ? 1 : 0; break;
                        case "<": left = () => l() < r() ? 1 : 0; break;
                        case ">": left = () => l() > r() ? 1 : 0; break;
                        default: left = () => l() == r() ? 1 : 0; break;
                    }
                }
            }

            private Node Sum()
            {
                Node left = Product();
                while (true)
                {
                    SkipSpace();
                    if (Peek() == '+')
                    {
                        m_pos++;
                        Node l = left, r = Product();
                        left = () => l() + r();
                    }
                    else if (Peek() == '-')
                    {
                        m_pos++;
                        Node l = left, r = Product();
                        left = () => l() - r();
                    }
                    else
                    {
                        return left;
                    }
                }
            }

            private Node Product()
            {
                Node left = Unary();
                while (true)
                {
                    SkipSpace();
                    if (Peek() == '*')
                    {
                        m_pos++;
                        Node l = left, r = Unary();
                        left = () => l() * r();
                    }
                    else if (Peek() == '/')
                    {
                        m_pos++;
                        Node l = left, r = Unary();
                        left = () => l() / r();
                    }
                    else
                    {
                        return left;
                    }
                }
            }

            // A sign binds looser than ^, so -x^2 is -(x^2).
            private Node Unary()
            {
                SkipSpace();
                if (Peek() == '-')
                {
                    m_pos++;
                    Node n = Unary();
                    return () => -n();
                }
                if (Peek() == '+')
                {
                    m_pos++;
                    return Unary();
                }
                return Power();
            }

            // Right-associative: 2^3^2 is 2^(3^2); the exponent may carry a sign (2^-1).
            private Node Power()
            {
                Node b = Primary();
                SkipSpace();
                if (Peek() == '^')
                {
                    m_pos++;
                    Node e = Unary();
                    return () => Math.Pow(b(), e());
                }
                return b;
            }

            private Node Primary()
            {
                SkipSpace();
                char c = Peek();
                if (c == '(')
                {
                    m_pos++;
                    Node n = Comparison();
                    Expect(')');
                    return n;
                }
                if (char.IsDigit(c) || c == '.')
                    return Number();
                if (char.IsLetter(c) || c == '_')
                {
                    int start = m_pos;
                    while (m_pos < m_s.Length && (char.IsLetterOrDigit(m_s[m_pos]) || m_s[m_pos] == '_'))
                        m_pos++;
                    string name = m_s.Substring(start, m_pos - start);
                    SkipSpace();
                    if (Peek() == '(')
                        return Call(name);
                    return Name(name);
                }
                throw new ParseException(ErrSyntax);
            }

            private Node Number()
            {
                int start = m_pos;
                while (m_pos < m_s.Length && (char.IsDigit(m_s[m_pos]) || m_s[m_pos] == '.'))
                    m_pos++;
                if (m_pos < m_s.Length && (m_s[m_pos] == 'e' || m_s[m_pos] == 'E'))
                {
                    int mark = m_pos;
                    m_pos++;
                    if (m_pos < m_s.Length && (m_s[m_pos] == '+' || m_s[m_pos] == '-'))
                        m_pos++;
                    if (m_pos < m_s.Length && char.IsDigit(m_s[m_pos]))
                    {
                        while (m_pos < m_s.Length && char.IsDigit(m_s[m_pos]))
                            m_pos++;
                    }
                    else
                    {
                        m_pos = mark;
                    }
                }
                double v;
                if (!double.TryParse(m_s.Substring(start, m_pos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                    throw new ParseException(ErrSyntax);
                return () => v;
            }

            private Node Name(string name)
            {
                Variable v = null;
                if (m_locals != null)
                {
                    foreach (Variable a in m_locals)
                    {
                        if (string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase))
                            v = a;
                    }
                }
                if (v == null)
                    v = FindVariable(name);
                if (v == null)
                    throw new ParseException(ErrUndefined);
                return () => v.Value;
            }

            private Node Call(string name)
            {
                Expect('(');
                List<Node> args = new List<Node>();
                SkipSpace();
                if (Peek() != ')')
                {
                    args.Add(Comparison());
                    SkipSpace();
                    while (Peek() == ',')
                    {
                        m_pos++;
                        args.Add(Comparison());
                        SkipSpace();
                    }
                }
                Expect(')');
                Node[] a = args.ToArray();
                Function f = FindFunction(name);
                if (f != null)
                {
                    if (a.Length != f.Args.Length)
                        throw new ParseException(ErrArguments);
                    return () =>
                    {
                        double[] values = new double[a.Length];
                        for (int i = 0; i < a.Length; i++)
                            values[i] = a[i]();
                        return f.Call(values);
                    };
                }
                Func<double, double> std = FindStandardFunction(name);
                if (std == null)
                    throw new ParseException(ErrUndefined);
                if (a.Length != 1)
                    throw new ParseException(ErrArguments);
                Node arg = a[0];
                return () => std(arg());
            }

            private void Expect(char c)
            {
                SkipSpace();
                if (Peek() != c)
                    throw new ParseException(ErrSyntax);
                m_pos++;
            }

            private char Peek()
            {
                return m_pos < m_s.Length ? m_s[m_pos] : '\0';
            }

            private void SkipSpace()
            {
                while (m_pos < m_s.Length && char.IsWhiteSpace(m_s[m_pos]))
                    m_pos++;
            }
        }
    }
}
