/*
 * A list of tokens whose indexer returns an error token instead of throwing on a bad index, placed
 * at FunctionAtInfixCharIndex, so that evaluation can carry the error forward; Dequeue and
 * GetTooManyParametersToken both read through that indexer.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Expressions
{
    /// <summary>
    /// A convenient array of tokens
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    public class TokenArray : List<Token>
    {
        public int FunctionAtInfixCharIndex
        {
            get
            {
                return _functionAtInfixCharIndex;
            }
            set
            {
                _functionAtInfixCharIndex = value;
            }
        }

        /// <summary>
        /// Stays -1 until set; a negative start index makes MarkPositionInExpression mark no
        /// character.
        /// </summary>
        private int _functionAtInfixCharIndex = -1;

        /// <summary>
        /// Hides the List indexer only when called through a TokenArray reference, and has no
        /// setter.
        /// </summary>
        public new Token this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                {
                    // For index 3 on a two-token array, the message reads "...index 3 adressed.
                    // Max is 2".
                    Token token = new Token(ExpressionEvaluatorExceptionType.InvalidParameterIndexAddressed, "Invalid parameter index " + index.ToString() + " adressed. Max is " + Count.ToString())
                                      {
                                          TokenStartCharIndex = FunctionAtInfixCharIndex
                                      };
                    return token;
                }
                else
                {
                    return base[index];
                }
            }
        }

        /// <summary>
        /// Removes and returns the first token in the array
        /// </summary>
        public Token Dequeue()
        {
            // Call only when not empty: this[0] would return the error token, but RemoveAt(0)
            // would then throw.
            Token result = this[0];
            RemoveAt(0);
            return result;
        }

        /// <summary>
        /// Indicates whether the array is empty
        /// </summary>
        public bool IsEmpty()
        {
            return Count == 0;
        }

        public Token GetTooManyParametersToken(int expectedParameters)
        {
            // For expectedParameters 2 and Count 3, the third token (index 2) is cloned and
            // marked, leaving the stored parameter unchanged.
            Token token = this[expectedParameters].Clone();
            token.MarkError(ExpressionEvaluatorExceptionType.TooManyFunctionParameters, 
                "Too many function parameters, expected: " + expectedParameters.ToString() + 
                " but found: " + Count.ToString() + ". Parameter " + expectedParameters.ToString() + " marked.");
            return token.GetErrorToken();
        }
    }
}
