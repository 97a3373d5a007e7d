namespace Solrato.Platform20.Common.Expressions
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// A stack of tokens used during expression evaluation.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    public class TokenStack
    {
        /// <summary>
        /// The tokens on the stack; the last item is the top of the stack.
        /// </summary>
        private readonly List<Token> _stack = new List<Token>();

        /// <summary>
        ///  Performs a deep clone of this object.
        /// </summary>
        /// <returns>A deep clone of this TokenStack.</returns>
        public TokenStack Clone()
        {
            TokenStack returnValue = new TokenStack();

            // Copying the capacity lets the clone grow to the source's size without reallocating.
            returnValue._stack.Capacity = this._stack.Capacity;

            foreach (Token token in this._stack)
            {
                // Each token is cloned so that popping or changing tokens on one stack leaves the
                // other untouched.
                returnValue._stack.Add(token.Clone());
            }

            return returnValue;
        }

        /// <summary>
        ///  Pushes a Token on the TokenStack as the top item.
        /// </summary>
        /// <param name="token">The object to push.</param>
        public void Push(Token token)
        {
            // A null token is accepted and will later come back from Pop or Peek as null.
            this._stack.Add(token);
        }
        
        /// <summary>
        ///  Pops the top object from the TokenStack.
        /// </summary>
        ///
        /// <returns>The object at the top of the TokenStack.</returns>
        /// <exception cref="ExpressionEvaluatorException">Thrown when the stack is empty.</exception>
        public Token Pop()
        {
            // An empty stack throws an evaluator error, PopEmptyStack, rather than an index
            // exception, so the failure reaches callers as an ExpressionEvaluatorException.
            if (this._stack.Count <= 0)
            {
                throw new ExpressionEvaluatorException(
                    ExpressionEvaluatorExceptionType.PopEmptyStack);
            }

            // The top of the stack is the end of the list, so push and pop avoid shifting the
            // other elements.
            int topOfStackIndex = this._stack.Count - 1;
            Token returnValue = this._stack[topOfStackIndex];
            this._stack.RemoveAt(topOfStackIndex);
            return returnValue;
        }

        /// <summary>
        ///  Gets the TokenType of the object at the top of the TokenStack, but does not remove it.
        /// </summary>
        ///
        /// <returns>The object at the top of the TokenStack.</returns>
        public Token Peek()
        {
            // Like Pop, an empty stack reports PeekAtEmptyStack instead of failing on a negative
            // index.
            if (this._stack.Count <= 0)
            {
                throw new ExpressionEvaluatorException(
                    ExpressionEvaluatorExceptionType.PeekAtEmptyStack);
            }

            return this._stack[this._stack.Count - 1];
        }

        /// <summary>
        ///  Adds an object to the bottom of the TokenStack.
        /// </summary>
        ///
        /// <param name="token">The token to add.</param>
        public void Put(Token token)
        {
            // Inserting at index 0 shifts every element, so Put costs time in proportion to the
            // stack depth, while Push does not.
            this._stack.Insert(0, token);
        }
    
        /// <summary>
        ///  Clears the TokenStack.
        /// </summary>
        public void Clear()
        {
            this._stack.Clear();            
        }

        /// <summary>
        ///  Indicates whether the TokenStack contains items.
        /// </summary>
        ///
        /// <returns>Returns <c>true</c> if the TokenStack is empty, otherwise returns<c>false</c>.</returns>
        public bool IsEmpty()
        {
            return this._stack.Count == 0;            
        }

        /// <summary>
        ///  Returns a String representing the TokenStack.
        /// </summary>
        ///
        /// <returns>A String representing the TokenStack.</returns>
        public String DumpString()
        {
            StringBuilder dumpStr = new StringBuilder(1024);
            int index = 0;

            foreach (Token dumpToken in this._stack)
            {
                dumpStr.Append(index.ToString(CultureInfo.InvariantCulture));
                dumpStr.Append(": ");
                dumpStr.Append(dumpToken.ToString());
                dumpStr.Append("\r\n");
                ++index;
            }

            return dumpStr.ToString();
        }    
    }
}
