using System;

namespace Solrato.Platform20.Common.Expressions
{
    /// <summary>
    /// Event arguments for the <see cref="ExpressionEvaluator.EvaluateUnknownFunction" /> event. 
    /// </summary>
    /// 
    /// <remarks>
    /// The expression evaluator allows unknown function names to occur in an expression.  
    /// This will happen when the ExpressionEvaluator can not find a built-in function named by the expression text.  
    /// In this case the expression evaluator will send a 
    /// <see cref="ExpressionEvaluator.EvaluateUnknownFunction" />
    /// event allowing the callers of the ExpressionEvaluator to determine a value for 
    /// the unknown function.
    /// </remarks>
    public class UnknownFunctionEventArgs : EventArgs
    {
        /// <summary> The name of the unknown function. </summary>
        private String _name;

        /// <summary> The parameters passed to the unknown function. </summary>
        private TokenArray _parameterArray;

        /// <summary> The return value of the unknown function. This value will be returned from the ExpressionEvaluator. </summary>
        private Token _returnValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownFunctionEventArgs"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="parameterArray">The parameters.</param>
        internal UnknownFunctionEventArgs(String name, TokenArray parameterArray)
        {
            // Neither argument is checked, so Name and ParameterArray may be null if the evaluator
            // passes null.
            this._name = name;
            this._parameterArray = parameterArray;
        }


        /// <summary>
        ///  Gets the unknown function name.
        /// </summary>
        /// 
        /// <value>The unknown function name.</value>
        public String Name
        {
            get
            {
                return this._name;
            }
        }

        /// <summary>
        ///  Gets the parameter array.  Modification of the values contained in the array is not allowed.
        /// </summary>
        /// 
        /// <value>The parameter array.</value>
        public TokenArray ParameterArray
        {
            get
            {
                // The array itself is returned, not a copy, so a handler reads the evaluator's own
                // parameters.
                return this._parameterArray; 
            }
        }


        /// <summary>
        ///  Gets or sets the unknown function return value.
        /// </summary>
        ///
        /// <value>The value that was determined by the unknown function handler.  
        /// This value is returned to the expression when it was evaluated.</value>
        public Token ReturnValue
        {
            get
            {
                return this._returnValue;
            }

            set
            {
                // Leaving this null means the function is not defined; see IsDefined.
                this._returnValue = value;
            }
        }


        /// <summary>
        ///  Indicates whether the unknown function's return value was defined.  Value is defined if 
        ///  the ReturnValue property is set to a non-null value.
        /// </summary>
        ///
        /// <returns><c>true</c> when the function's return value is defined.</returns>
        public bool IsDefined()
        {
            // Only null counts as undefined; any token, including one whose data type is None,
            // counts as a defined result.
            return this._returnValue != null;
        }
    }
}
