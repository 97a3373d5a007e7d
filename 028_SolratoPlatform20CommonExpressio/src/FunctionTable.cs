/*
 * Keeps a name-to-function registry for an expression evaluator. A static table is filled once
 * with built-in math, statistics, formatting, text and error-handling functions, and each instance
 * starts with its own copy of it. Names are stored upper-cased with the invariant culture, so
 * every add and lookup ignores case. Callers check a name with ContainsFunction to learn its
 * parameter count and flags, then call Evaluate, which finds the FunctionBase and runs it with the
 * caller and the argument tokens. Changes made through AddOrOverrideFunction or Clear touch only
 * that instance's table, never the shared one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Common.Logging;
using Microsoft.VisualBasic;

namespace Solrato.Platform20.Common.Expressions
{
    /// <summary>
    /// Wraps its own Hashtable that maps upper-cased names to FunctionBase values. Enumerating it
    /// yields DictionaryEntry pairs of that key and function, in no fixed order, since Hashtable
    /// order is unspecified.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    public class FunctionTable : ICloneable, IEnumerable<DictionaryEntry> 
    {
        /// <summary>
        /// Shared template written only by AddSharedFunction, which only the static constructor
        /// calls. Instances never change it; they copy it in the public constructor.
        /// </summary>
        private static readonly Hashtable FunctionHashtableSt = new Hashtable();
        /// <summary>
        /// Per-instance table. The private constructor takes the Hashtable it is given as is, so
        /// Clone hands it a fresh copy rather than this instance's table.
        /// </summary>
        private readonly Hashtable _functionHashtable;
        /// <summary>
        /// Logger named after the declaring type, found by reflection when the type initializes.
        /// Evaluate uses it for Info-level tracing.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Get the number of entries in the table.
        /// </summary>
        public int Count { get { return _functionHashtable.Count; } }

        /// <summary>
        /// Static field initializers run before this body, so FunctionHashtableSt already exists
        /// when the registrations below execute. AddSharedFunction uses Hashtable.Add, which throws
        /// on an existing key, so every name here, aliases included, must be unique after
        /// upper-casing, or the type fails to initialize.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static FunctionTable()
        {
            // Single-argument numeric functions wrap System.Math methods directly. sqr and sqrt
            // are two names for Math.Sqrt, ln is Math.Log (natural) and log is Math.Log10.
            AddSharedFunction(new FunctionDelegate("exp",
                new FunctionDelegate.OneDoubleParameterDoubleReturnFunction(Math.Exp)));
            AddSharedFunction(new FunctionDelegate("ln",
                new FunctionDelegate.OneDoubleParameterDoubleReturnFunction(Math.Log)));
            AddSharedFunction(new FunctionDelegate("log",
                new FunctionDelegate.OneDoubleParameterDoubleReturnFunction(Math.Log10)));
            AddSharedFunction(new FunctionDelegate("sqr",
                new FunctionDelegate.OneDoubleParameterDoubleReturnFunction(Math.Sqrt)));
            AddSharedFunction(new FunctionDelegate("sqrt",
                new FunctionDelegate.OneDoubleParameterDoubleReturnFunction(Math.Sqrt)));
            AddSharedFunction(new FunctionDelegate("abs",
                new FunctionDelegate.OneDoubleParameterDoubleReturnFunction(Math.Abs)));
            AddSharedFunction(new FunctionDelegate("sin",
                new FunctionDelegate.OneDoubleParameterDoubleReturnFunction(Math.Sin)));
            AddSharedFunction(new FunctionDelegate("cos",
                new FunctionDelegate.OneDoubleParameterDoubleReturnFunction(Math.Cos)));
            AddSharedFunction(new FunctionDelegate("tan",
                new FunctionDelegate.OneDoubleParameterDoubleReturnFunction(Math.Tan)));
            AddSharedFunction(new FunctionDelegate("asin",
                new FunctionDelegate.OneDoubleParameterDoubleReturnFunction(Math.Asin)));
            AddSharedFunction(new FunctionDelegate("acos",
                new FunctionDelegate.OneDoubleParameterDoubleReturnFunction(Math.Acos)));
            AddSharedFunction(new FunctionDelegate("atan",
                new FunctionDelegate.OneDoubleParameterDoubleReturnFunction(Math.Atan)));
            AddSharedFunction(new FunctionDelegate("sinh",
                new FunctionDelegate.OneDoubleParameterDoubleReturnFunction(Math.Sinh)));
            AddSharedFunction(new FunctionDelegate("cosh",
                new FunctionDelegate.OneDoubleParameterDoubleReturnFunction(Math.Cosh)));
            AddSharedFunction(new FunctionDelegate("tanh",
                new FunctionDelegate.OneDoubleParameterDoubleReturnFunction(Math.Tanh)));
            // Conversion.Fix truncates toward zero, so int(-2.7) gives -2, whereas floor(-2.7)
            // gives -3.
            AddSharedFunction(new FunctionDelegate("int",
                new FunctionDelegate.OneDoubleParameterDoubleReturnFunction(Conversion.Fix)));
            AddSharedFunction(new FunctionDelegate("floor",
                new FunctionDelegate.OneDoubleParameterDoubleReturnFunction(Math.Floor)));
            AddSharedFunction(new FunctionDelegate("ceil",
                new FunctionDelegate.OneDoubleParameterDoubleReturnFunction(Math.Ceiling)));
            // Math.Sign returns an int, hence the integer-returning delegate type instead of the
            // double one used above.
            AddSharedFunction(new FunctionDelegate("sign",
                new FunctionDelegate.OneDoubleParameterIntegerReturnFunction(Math.Sign)));

            // These functions receive the calling ExpressionEvaluator and the argument tokens. The
            // number and booleans after the delegate are passed through to FunctionDelegate.
            // Several methods are registered a second time under a short alias such as Avg,
            // FmtEng, Ftoa, Fcvt, Icpt, Med or Sd.
            AddSharedFunction(new FunctionDelegate("Average", new FunctionDelegate.ExpressionEvaluatorFunction(
                Functions.Average), 1, true));
            AddSharedFunction(new FunctionDelegate("Avg", new FunctionDelegate.ExpressionEvaluatorFunction(
                Functions.Average), 1, true));
            AddSharedFunction(new FunctionDelegate("Concat", new FunctionDelegate.ExpressionEvaluatorFunction(
                Functions.Concat), 2, true));
            AddSharedFunction(new FunctionDelegate("DecToHex", new FunctionDelegate.ExpressionEvaluatorFunction(
                Functions.DecToHex), 1, true));
            AddSharedFunction(new FunctionDelegate("ExtractItem", new FunctionDelegate.ExpressionEvaluatorFunction(
                Functions.ExtractItem), 3, true));
            AddSharedFunction(new FunctionDelegate("FormatToEngineeringFormat", new FunctionDelegate.ExpressionEvaluatorFunction(
                Functions.FormatToEngineeringFormat), 3, true));
            AddSharedFunction(new FunctionDelegate("FmtEng", new FunctionDelegate.ExpressionEvaluatorFunction(
                Functions.FormatToEngineeringFormat), 3, true));
            AddSharedFunction(new FunctionDelegate("FormatToMaxDigits", new FunctionDelegate.ExpressionEvaluatorFunction(
                Functions.FormatToMaxDigits), 2, true));
            AddSharedFunction(new FunctionDelegate("Ftoa", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.FormatToMaxDigits), 2, true));
            AddSharedFunction(new FunctionDelegate("FormatToSignificantDigits", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.FormatToSignificantDigits), 2, true));
            AddSharedFunction(new FunctionDelegate("Fcvt", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.FormatToSignificantDigits), 2, true));
            AddSharedFunction(new FunctionDelegate("HexToDec", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.HexToDec), 1, false));
            // If, IsError, IsErr, IsNA, IsDefined, ErrorValue and ErrorDefault are the only
            // registrations that pass a fifth constructor argument, always true.
            AddSharedFunction(new FunctionDelegate("If", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.IfThen), 3, false, true));
            AddSharedFunction(new FunctionDelegate("Intercept", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.Intercept), 4, true));
            AddSharedFunction(new FunctionDelegate("Icpt", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.Intercept), 4, true));
            AddSharedFunction(new FunctionDelegate("IsError", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.IsError), 1, false, true));
            AddSharedFunction(new FunctionDelegate("IsErr", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.IsError), 1, false, true));
            AddSharedFunction(new FunctionDelegate("IsNA", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.IsNa), 1, false, true));
            AddSharedFunction(new FunctionDelegate("IsDefined", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.IsDefined), 1, false, true));
            AddSharedFunction(new FunctionDelegate("ErrorValue", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.ErrorValue), 2, false, true));
            AddSharedFunction(new FunctionDelegate("ErrorDefault", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.ErrorValue), 2, false, true));
            AddSharedFunction(new FunctionDelegate("Max", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.Max), 2, true));
            AddSharedFunction(new FunctionDelegate("Min", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.Min), 2, true));
            AddSharedFunction(new FunctionDelegate("Median", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.Median), 2, true));
            AddSharedFunction(new FunctionDelegate("Med", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.Median), 2, true));
            AddSharedFunction(new FunctionDelegate("Not", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.NotFunction), 1, false));
            AddSharedFunction(new FunctionDelegate("Round", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.Round), 2, true));
            AddSharedFunction(new FunctionDelegate("Slope", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.Slope), 4, true));
            AddSharedFunction(new FunctionDelegate("Stdev", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.StDev), 2, true));
            AddSharedFunction(new FunctionDelegate("Sd", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.StDev), 2, true));
            AddSharedFunction(new FunctionDelegate("StDevP", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.StDevP), 2, true));
            AddSharedFunction(new FunctionDelegate("Sum", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.Sum), 1, true));
            AddSharedFunction(new FunctionDelegate("LCase", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.LCase), 1, false));
            AddSharedFunction(new FunctionDelegate("UCase", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.UCase), 1, false));
            AddSharedFunction(new FunctionDelegate("PCase", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.PCase), 1, false));
            AddSharedFunction(new FunctionDelegate("Trim", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.Trim), 1, true));
            AddSharedFunction(new FunctionDelegate("LTrim", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.LTrim), 1, true));
            AddSharedFunction(new FunctionDelegate("RTrim", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.RTrim), 1, true));
            AddSharedFunction(new FunctionDelegate("InStr", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.InStr), 2, true));
            AddSharedFunction(new FunctionDelegate("InStrR", new FunctionDelegate.ExpressionEvaluatorFunction(
                    Functions.InStrR), 2, true));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionTable"/> class.
        /// cloned from the internal shared instance.
        /// </summary>
        public FunctionTable() 
        {
            // Hashtable.Clone makes a shallow copy. The new instance gets its own key set, so
            // adding, replacing or clearing entries leaves the shared table alone, but the
            // FunctionBase objects themselves are shared.
            _functionHashtable = (Hashtable)FunctionHashtableSt.Clone();
        }

        /// <summary>
        /// Used only by Clone, which passes a table already copied for the new instance.
        /// </summary>
        private FunctionTable(Hashtable functionHashtable)
        {
            _functionHashtable = functionHashtable;
        }

        /// <summary>
        /// Create a new instance and copies all items to the new one.
        /// </summary>
        /// <returns></returns>
        public FunctionTable Clone() 
        {
            // Copies this instance's current entries, including any overrides or removals, rather
            // than the shared built-ins. Later changes to either table do not affect the other.
            FunctionTable clonedObject =
                    new FunctionTable((Hashtable)_functionHashtable.Clone());
            return clonedObject;
        }

        /// <summary>
        /// Clears the table completely. Use with caution!
        /// </summary>
        public void Clear() 
        {
            // Removes the built-ins too, but only from this instance. A new FunctionTable still
            // starts with the full shared set.
            _functionHashtable.Clear();
        }

        /// <summary>
        /// Adds a function, replacing any existing function with the same name.
        /// </summary>
        /// <param name="functionItem"></param>
        public void AddOrOverrideFunction(FunctionBase functionItem) 
        {
            // Indexer assignment inserts or replaces, unlike Hashtable.Add. A function named "Sum"
            // or "sum" therefore replaces the built-in SUM entry in this instance only.
            _functionHashtable[functionItem.Name.ToUpperInvariant()] = functionItem;
        }

        /// <summary>
        /// Checks if a function is defined
        /// </summary>
        /// <param name="functionName"></param>
        /// <returns> true if exist, otherwise false.</returns>
        public bool ContainsFunction(string functionName) 
        {
            // Upper-casing the query matches the stored key form, so "sqrt", "Sqrt" and "SQRT" all
            // find the same entry.
            return _functionHashtable.Contains(functionName.ToUpperInvariant());
        }

        /// <summary>
        /// Check if the functions exists and returns the number of parameters defined for that
        /// function.
        /// </summary>
        /// <param name="functionName">Function to check if exists</param>
        /// <param name="numberOfParameters">Function parameters</param>
        /// <param name="variableNumberOfParameters">
        /// Specifies if the method is a function with variable number of parameters.
        /// </param>
        /// <returns>True if the functions exists, otherwise False.</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#")]
        public bool ContainsFunction(
                string functionName, ref int numberOfParameters, out bool variableNumberOfParameters)
        {
            // When the name is not found, numberOfParameters keeps whatever value the caller
            // passed in, because it is a ref parameter. Only the out flag is reset to false.
            functionName = functionName.ToUpperInvariant();
            if (_functionHashtable.Contains(functionName)) 
            {
                FunctionBase functionItem = (FunctionBase)_functionHashtable[functionName.ToUpperInvariant()];
                numberOfParameters = functionItem.NumberOfParameters;
                variableNumberOfParameters = functionItem.VariableNumberOfParameters;
                return true;
            }
            variableNumberOfParameters = false;
            return false;
        }

        /// <summary>
        /// Check if the functions exists and returns the number of parameters defined for that function.
        /// </summary>
        /// <param name="functionName">Function to check if exists</param>
        /// <param name="numberOfParameters">Function parameters</param>
        /// <param name="variableNumberOfParameters">Specifies if the method is a function with variable number of parameters.</param>
        /// <param name="isErrorHandler"></param>
        /// <returns>True if the functions exists, otherwise False.</returns>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "3#")]
        public bool ContainsFunction(
                string functionName, out int numberOfParameters, out bool variableNumberOfParameters,
                out bool isErrorHandler) 
        {
            // Unlike the other overloads, this one rejects a null name explicitly with
            // ArgumentNullException.
            if (functionName == null) throw new ArgumentNullException("functionName");
            
            functionName = functionName.ToUpperInvariant();
            if (_functionHashtable.Contains(functionName)) 
            {
                FunctionBase functionItem = (FunctionBase)_functionHashtable[functionName.ToUpperInvariant()];
                numberOfParameters = functionItem.NumberOfParameters;
                variableNumberOfParameters = functionItem.VariableNumberOfParameters;
                isErrorHandler = functionItem.IsErrorHandler;
                return true;
            }
            // Out parameters must be assigned on every path, so a missing function reports zero
            // parameters and both flags false.
            numberOfParameters = 0;
            variableNumberOfParameters = false;
            isErrorHandler = false;
            return false;
        }

        /// <summary>
        /// Evaluate the function.
        /// </summary>
        /// <param name="functionName">To function to execute.</param>
        /// <param name="caller">The object calling.</param>
        /// <param name="parameterArray">List of parameters.</param>
        /// <returns>The result of the function.</returns>
        public Token Evaluate(
                string functionName, ExpressionEvaluator caller, TokenArray parameterArray) 
        {
            // Precondition: the name must be registered in this instance, because Hashtable's
            // indexer yields null for an unknown key.
            FunctionBase functionItem =
                    (FunctionBase)_functionHashtable[functionName.ToUpperInvariant()];
            // The IsInfoEnabled guard skips building the log strings when Info logging is off. The
            // result's ToString is called only when the guard passes.
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("Evaluate " + functionName);
            }
            
            // The FunctionBase does the actual work. This method adds only the lookup and the
            // tracing, and passes the caller and the parameter tokens through unchanged.
            var result = functionItem.Evaluate(caller, parameterArray);
            
            if (Logger.IsInfoEnabled)
            {
                Logger.Info("  Result: " + result.ToString());
            }
            return result;
        }

        /// <summary>
        /// Non-generic enumeration yields the Hashtable's own DictionaryEntry items, with
        /// upper-cased keys.
        /// </summary>
        public IEnumerator GetEnumerator() 
        {
            return _functionHashtable.GetEnumerator();
        }

        IEnumerator<DictionaryEntry> IEnumerable<DictionaryEntry>.GetEnumerator()
        {
            // Cast unboxes each DictionaryEntry from the Hashtable enumerator into the generic
            // sequence the interface requires.
            return _functionHashtable.Cast<DictionaryEntry>().GetEnumerator();
        }

        private static void AddSharedFunction(FunctionBase functionItem)
        {
            // Add throws on a duplicate key, so a repeated name in the static registrations fails
            // instead of overwriting the earlier entry.
            FunctionHashtableSt.Add(functionItem.Name.ToUpperInvariant(), functionItem);
        }

        /// <summary>
        /// The explicit ICloneable implementation goes through CloneObject to the typed Clone, so
        /// both return a FunctionTable with its own copy of the table.
        /// </summary>
        object ICloneable.Clone()
        {
            return CloneObject();
        }

        private object CloneObject() 
        {
            return Clone();
        }
    }
}
