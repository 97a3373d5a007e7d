/*
 * Base for functions that an expression calls by name; it holds the name, the parameter count,
 * whether that count may vary, and whether the function handles errors. All of these are set at
 * construction and cannot change afterwards. Subclasses implement Evaluate to turn parameter
 * tokens into a result token.
 */
namespace Solrato.Platform20.Common.Expressions
{
    public abstract class FunctionBase
    {
        private readonly string _name;
        public string Name
        {
            get
            {
                return _name;
            }
        }

        private readonly bool _variableNumberOfParameters;
        public bool VariableNumberOfParameters
        {
            get
            {
                return _variableNumberOfParameters;
            }
        }

        private readonly int _numberOfParameters;
        public int NumberOfParameters
        {
            get
            {
                return _numberOfParameters;
            }
        }

        private readonly bool _isErrorHandler;
        public bool IsErrorHandler
        {
            get
            {
                return _isErrorHandler;
            }
        }
        
        protected FunctionBase(string name, int numberOfParameters, bool hasVariableNumberOfParameters)
        {
            _name                    = name;
            _numberOfParameters      = numberOfParameters;
            _variableNumberOfParameters = hasVariableNumberOfParameters;
        }        

        /// <summary>
        /// Chains to the three-argument constructor with a fixed parameter count, so
        /// VariableNumberOfParameters is false.
        /// </summary>
        protected FunctionBase(string name, int numberOfParameters) : this(name, numberOfParameters, false)
        {
        }

        /// <summary>
        /// Only this constructor sets the error-handler flag; the other constructors leave it at
        /// the bool default, false.
        /// </summary>
        protected FunctionBase(string name, int numberOfParameters, bool hasVariableNumberOfParameters, bool isErrorHandler) : this(name, numberOfParameters, hasVariableNumberOfParameters)
        {
            _isErrorHandler = isErrorHandler;
        }

        /// <summary>
        /// Receives the calling evaluator and the parameter tokens, and returns the result as a
        /// Token.
        /// </summary>
        public abstract Token Evaluate(ExpressionEvaluator caller, TokenArray parameterArray);     
    }
}
