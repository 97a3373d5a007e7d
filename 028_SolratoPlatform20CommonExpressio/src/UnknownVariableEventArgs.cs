using System;

namespace Solrato.Platform20.Common.Expressions
{
    /// <summary>
    /// Event arguments for the <see cref="ExpressionEvaluator.EvaluateUnknownVariable" /> event.
    /// </summary>
    /// 
    /// <remarks>
    /// The expression evaluator allows unknown variables to occur in an expression.  
    /// These are variable values that the expression evaluator cannot find in the data 
    /// provided to it prior to the evaluation of the expression.  In this case, the 
    /// expression evaluator will send the 
    /// <see cref="ExpressionEvaluator.EvaluateUnknownVariable" />
    /// event allowing a callback to determine what the value of the unknown variable is.
    /// </remarks>
    public class UnknownVariableEventArgs : EventArgs
    {
        /// <summary> The name of the unknown variable. </summary>
        private readonly String _name;

        /// <summary> The return value of the unknown variable. This value will be substituted into the expression. </summary>
        private Token _returnValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownVariableEventArgs"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        internal UnknownVariableEventArgs(String name)
        {
            // The name is stored without checks and never changes afterward.
            this._name = name;
        }

        /// <summary>
        ///  Gets the unknown variable's name.
        /// </summary>
        /// 
        /// <value>The unknown variable's name.</value>
        public String Name
        {
            get
            {
                return this._name;
            }
        }

        /// <summary>
        ///  Gets or sets the unknown variable's value.
        /// </summary>
        ///
        /// <value>The value that was determined by the unknown variable handler.  This value is
        /// substituted into the expression when it is evaluated.</value>
        public Token ReturnValue
        {
            get
            {
                return this._returnValue;
            }

            set
            {
                // A handler that leaves this null reports the variable as undefined.
                this._returnValue = value;
            }
        }

        /// <summary>
        ///  Indicates whether the unknown variable's value was defined.  Value is defined 
        ///  if the ReturnValue property is set to a non-null value.
        /// </summary>
        ///
        /// <returns>true when the variable's return value is defined</returns>
        public bool IsDefined()
        {
            // Only a non-null value counts as defined, whatever the token's data type.
            return this._returnValue != null;
        }
    }
}
