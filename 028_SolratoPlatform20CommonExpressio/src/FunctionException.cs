using System;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Common.Expressions
{
    /// <summary>
    /// Exception used by the "ExpressionEvaluator", if a function inside the expression could not be processed
    /// properly.
    /// 
    /// A type is provided to identify the reason for the exception.
    /// </summary>
    public class FunctionException : ExpressionEvaluatorException
    {      
        /// <summary>
        /// Type of the exeption to define the reason for the exception.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
        public new FunctionExceptionType Type
        {
            // This hides the base Type. Code that holds a reference typed as the base class sees
            // ExpressionEvaluatorExceptionType.FunctionException, not this value.
            get;
            private set;
        }

        /// <summary>
        /// Constructor for function exceptions. The position of the function in the expression text
        /// is stored with the exception
        /// </summary>
        /// <param name="type">Exception type</param>
        /// <param name="tokenArray">tokenArray which caused the exception</param>
        public FunctionException(FunctionExceptionType type, TokenArray tokenArray) : base(ExpressionEvaluatorExceptionType.FunctionException, "", tokenArray == null ? 0 : tokenArray.FunctionAtInfixCharIndex)
        {
            Type = type;
        }
            
        /// <summary>
        /// Constructor for function exceptions. The position of the function in the expression text
        /// is stored with the exception
        /// </summary>
        /// <param name="type">ExceptionType</param>
        /// <param name="offendingToken">Token with a function which caused the exception</param>
        public FunctionException(FunctionExceptionType type, Token offendingToken) : base(ExpressionEvaluatorExceptionType.FunctionException, offendingToken == null ? "null" : offendingToken.GetString(null), offendingToken == null ? 0 : offendingToken.TokenStartCharIndex)
        {
            Type = type;
        }
    }
}
