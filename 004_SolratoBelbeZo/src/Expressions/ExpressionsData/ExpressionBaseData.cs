using System.Collections.Generic;

namespace Solrato.BelbeZo.Expressions.ExpressionsData
{
    /// <summary>
    /// The base class to serialize expressions regardsless of training or not.
    /// </summary>
    public abstract class ExpressionBaseData
    {
        /// <summary>
        /// Holds the expression text together with its variable name and parameters; fitted results
        /// live in the derived data classes.
        /// </summary>
        private string _Expression;

        private string _Variable;
        /// <summary>
        /// The expression of the object to serialize.
        /// </summary>
        public string Expression
        {
            get
            {
                return _Expression;
            }
            set
            {
                _Expression = value;
            }
        }

        /// <summary>
        /// The variable to serialize.
        /// </summary>
        public string Variable
        {
            get
            {
                return _Variable;
            }
            set
            {
                _Variable = value;
            }
        }
        /// <summary>
        /// May be null until a copy routine fills it; readers of a loaded object should not assume
        /// a list is present.
        /// </summary>
        private List<ExpressionParameterData> _Parameters;
        /// <summary>
        /// It contains all the <see cref="ExpressionParameterData"/> for the expression.
        /// </summary>
        public List<ExpressionParameterData> Parameters
        {
            get
            {
                return _Parameters;
            }
            set
            {
                _Parameters = value;
            }
        }
    }
}
