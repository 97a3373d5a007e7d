using System;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Common.Expressions
{
    /// <summary>
    /// The "FunctionDelegate" is used by the "ExpressionEvaluator" to evaluate a function call.
    ///<br/>
    /// It supports three types of functions:<br/>
    ///- ExpressionEvaluatorFunction<br/>
    ///- OneDoubleParameterDoubleReturnFunction<br/> 
    ///- OneDoubleParameterIntegerReturnFunction<br/>
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    public class FunctionDelegate : FunctionBase
    {
        /// <summary>
        /// Only the one delegate that matches _functionDelegateType is set; the other two stay
        /// null.
        /// </summary>
        private readonly ExpressionEvaluatorFunction _expressionEvaluatorFunction;
        private readonly OneDoubleParameterDoubleReturnFunction _oneDoubleParameterDoubleReturnFunction;
	    /// <summary>
	    /// The field name is kept as it stands; renaming it means changing it wherever it is used.
	    /// </summary>
	    private readonly OneDoubleParameterIntegerReturnFunction _oneDoubleParameterItegerReturnFunction;
        private readonly FunctionDelegateType _functionDelegateType;
    
        /// <summary>
        /// FunctionDelegate with ExpressionEvaluator as base and number of parameters
		/// see also Constructors with 'variableNumberOfParameters' and 'isErrorHandler'
        /// </summary>
        /// <param name="name">Name of the function which the ExpressionEvaluator identifies it with, e.g."+"</param>
        /// <param name="expressionEvaluatorFunction">The Expression (provided by the caller)</param>
        /// <param name="numberOfParameter">The numbers of parameter (may be zero) of the functions</param>
        /// <param name="variableNumberOfParameters">true if a variable number of parameters can be handled</param>
	    public FunctionDelegate(string name, ExpressionEvaluatorFunction expressionEvaluatorFunction, int numberOfParameter, bool variableNumberOfParameters) : base(name, numberOfParameter, variableNumberOfParameters)
        {
            _expressionEvaluatorFunction = expressionEvaluatorFunction;
            _functionDelegateType = FunctionDelegateType.ExpressionEvaluator;
        }

        public FunctionDelegate(string name, ExpressionEvaluatorFunction expressionEvaluatorFunction, int numberOfParameter) : this(name, expressionEvaluatorFunction, numberOfParameter, false)
        {
        }

		/// <summary>
		/// FunctionDelegate with ExpressionEvaluator as base and number of parameters
		/// which may be marked as a function handling errors.
		/// </summary>
		/// <param name="name">Name of the function which the ExpressionEvaluator identifies it with, e.g."+"</param>
		/// <param name="expressionEvaluatorFunction">The Expression (provided by the caller)</param>
		/// <param name="numberOfParameter">The numbers of parameter (may be zero) of the functions</param>
		/// <param name="variableNumberOfParameters">true if a variablenumber od aprameter can be handled</param>
		/// <param name="isErrorHandler">This is a function which handles errors in the evaluation of an expression</param>
		public FunctionDelegate(string name, ExpressionEvaluatorFunction expressionEvaluatorFunction, int numberOfParameter, bool variableNumberOfParameters, bool isErrorHandler) : base(name, numberOfParameter, variableNumberOfParameters, isErrorHandler)
		{
			_expressionEvaluatorFunction = expressionEvaluatorFunction;
			_functionDelegateType = FunctionDelegateType.ExpressionEvaluator;
        }

        /// <summary>
        /// FunctionDelegate for functions with one parameter and one return type
        /// </summary>
        /// <param name="name">Name of the function</param>
        /// <param name="oneDoubleParameterDoubleReturn">double function(double parameter) </param>
	    public FunctionDelegate(string name, OneDoubleParameterDoubleReturnFunction oneDoubleParameterDoubleReturn) : base(name, 1)
        {
            _oneDoubleParameterDoubleReturnFunction = oneDoubleParameterDoubleReturn;
            _functionDelegateType = FunctionDelegateType.OneDoubleParameterDoubleReturn;
        }

        /// <summary>
        /// Named factory, so callers need no cast to choose between the two one-parameter
        /// constructors when they pass a method group or lambda.
        /// </summary>
        public static FunctionDelegate DoubleParameterAndReturn(string name, OneDoubleParameterDoubleReturnFunction oneDoubleParameterDoubleReturn)
        {
            return new FunctionDelegate(name, oneDoubleParameterDoubleReturn);
        }

        /// <summary>
        /// FunctionDelegate for functions with one parameter and one return type (integer)
        /// </summary>
        /// <param name="name">Name of the function</param>
        /// <param name="oneDoubleParameterIntegerReturn">Int32 function(double parameter) </param>
        public FunctionDelegate(string name, OneDoubleParameterIntegerReturnFunction oneDoubleParameterIntegerReturn) : base(name, 1)
        {
            _oneDoubleParameterItegerReturnFunction = oneDoubleParameterIntegerReturn;
            _functionDelegateType = FunctionDelegateType.OneDoubleParameterIntegerReturn;
        }

        /// <summary>
        /// Named factory for the integer-returning one-parameter form, so callers need no cast to
        /// pick this overload.
        /// </summary>
        public static FunctionDelegate DoubleParameterAndIntegerReturn(string name, OneDoubleParameterIntegerReturnFunction oneDoubleParameterIntegerReturn)
        {
            return new FunctionDelegate(name, oneDoubleParameterIntegerReturn);
        }
        
        /// <summary>
        /// Delegate implementation, which takes the "ExpressionEvaluator" itself to retrieve variable
        /// values or to evaluate sub-expressions.
        /// </summary>
        /// <param name="caller">Calling "ExpressionEvaluator"</param>
        /// <param name="parameterArray">Parameters (values) with which the function is to be invoked.</param>
        /// <returns>"Token" object with the return value</returns>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public delegate Token ExpressionEvaluatorFunction(ExpressionEvaluator caller, TokenArray parameterArray);
        
        /// <summary>
        /// Reflects the type of c# function
        /// </summary>
        private enum FunctionDelegateType
        {
            OneDoubleParameterDoubleReturn,
            OneDoubleParameterIntegerReturn,
            ExpressionEvaluator
        }

        /// <summary>
        /// Function without ExpressionEvaluator with on parameter which is returning a double
        /// </summary>
        /// <param name="parameter">parameter with wich the function will be called</param>
        /// <returns>return value of the function</returns>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public delegate double OneDoubleParameterDoubleReturnFunction(double parameter);

        /// <summary>
        /// Function without ExpressionEvaluator with on parameter which is returning a Int32
        /// </summary>
        /// <param name="parameter">parameter with which the function will be called</param>
        /// <returns>return value of the function</returns>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public delegate int OneDoubleParameterIntegerReturnFunction(double parameter);

        /// <summary>
        /// Method gets invoked by the "ExpressionEvaluator" using a function using its name.
        /// 
        /// It provides access to the "ExpressionEvaluator" by the caller, so that values can be retrieved and
        /// sub expressions can be evaluated.
        /// </summary>
        /// <param name="caller">Reference to calling ExpressionEvaluator</param>
        /// <param name="parameterArray">Array of the parameters. The size was set by the caller before.</param>
        /// <returns>Return is either a check error or the return value of the function</returns>
        public override Token Evaluate(ExpressionEvaluator caller, TokenArray parameterArray)
        {
            // Both arguments are checked even for the ExpressionEvaluator form, so a null argument
            // never reaches the delegate.
            if (caller == null) 
            {
                throw new ArgumentNullException("caller");
            }
            if (parameterArray == null)
            {
                throw new ArgumentNullException("parameterArray");
            }

		    double parameter;
		    Token  parameterValue;

            switch (_functionDelegateType) 
            {
                case FunctionDelegateType.ExpressionEvaluator:
                    // The delegate receives the whole array and does its own checking and
                    // conversion, including any error tokens.
                    return _expressionEvaluatorFunction(caller, parameterArray);
                case FunctionDelegateType.OneDoubleParameterDoubleReturn:
                    parameterValue = parameterArray[0];
                    // The number is read with the caller's NumberFormat, so a string parameter is
                    // parsed using the evaluator's format.
                    if (parameterValue.TryGetNumber(out parameter, caller.NumberFormat)) 
                    {
                        double returnValue = _oneDoubleParameterDoubleReturnFunction(parameter);
                        return new Token(returnValue);
                    }
                    // When the parameter is not a number, the delegate is never called and the
                    // parameter's error token is returned instead.
                    return (parameterValue.GetErrorToken());
                case FunctionDelegateType.OneDoubleParameterIntegerReturn:
                    parameterValue = parameterArray[0];
                    if (parameterValue.TryGetNumber(out parameter, caller.NumberFormat))
                    {
                        int returnValue = _oneDoubleParameterItegerReturnFunction(parameter);
                        // The int result is widened to double, because the result token is built
                        // from a double here.
                        return new Token(returnValue);
                    }
                    return (parameterValue.GetErrorToken());
                default:
                    // Reached only if the enum gets a new member that has no case above.
                    throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.InternalErrorInvalidFunctionType);
            }
        }    
    }
}
