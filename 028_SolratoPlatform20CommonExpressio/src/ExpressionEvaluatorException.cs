using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

namespace Solrato.Platform20.Common.Expressions
{      

    /// <summary>
    /// Exception used by the "ExpressionEvaluator" (standard .NET Runtime Exception handling). A type is 
    /// provided to identify the reason for the exception.
    /// 
    /// see also the "FunctionException" class.
    /// </summary>
    public class ExpressionEvaluatorException : Exception
    {    
        /// <summary>
        /// Type of the exeption to define the reason for the exception.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
        public ExpressionEvaluatorExceptionType Type
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Starts at -1, which means no position is known; GetExpressionWithOffendingCharMarked
        /// then puts an empty "{}" in front of the whole expression.
        /// </summary>
        private Int32 _offendingExpressionCharIndex = -1;
        /// <summary>
        /// Provides access to the index of the char in the input which led to the exception.
        /// </summary>
        public Int32 OffendingExpressionCharIndex
        {
            get
            {
                return (_offendingExpressionCharIndex);
            }
            set
            {
                _offendingExpressionCharIndex = value;
            }
        }

        /// <summary>
        /// Starts as an empty string, so marking needs no null check unless the setter or a
        /// constructor stores null.
        /// </summary>
        private String _expressionText = "";
        /// <summary>
        /// Provides accesss to the expression string
        /// </summary>
        public String ExpressionText
        {
            get
            {
                return (_expressionText);
            }
            set
            {
                _expressionText = value;
            }
        }
            
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">Type of the exception</param>
        public ExpressionEvaluatorException(ExpressionEvaluatorExceptionType type) : base(type.ToString())
        {
            Type = type;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">Type of the exception</param>
        /// <param name="exception">Inner exception to be carried with it</param>
        public ExpressionEvaluatorException(ExpressionEvaluatorExceptionType type, Exception exception) : base(type.ToString(), exception)
        {
            Type = type;
        }

       
        /// <summary>
        /// Constructor for ExpressionEvaluatorExceptions
        /// </summary>
        /// <param name="type">Type of exception</param>
        /// <param name="expressionParser">Parser used (to provide cahracter index)</param>
        public ExpressionEvaluatorException(ExpressionEvaluatorExceptionType type, StringParser expressionParser) : base(type.ToString())
        {
            if (expressionParser == null) 
            {
                // Checked before anything else, so a null parser never yields an exception that
                // has no index.
                throw new ArgumentNullException("expressionParser");
            }
            Type = type;
            // The position is taken when the exception is built, so it is the parser's current
            // character at the moment of failure.
            _offendingExpressionCharIndex = expressionParser.CurrentCharIndex;
            _expressionText = expressionParser.StringToBeParsed;
        }
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">Type of the exceptions</param>
        /// <param name="expressionText">Expression text</param>
        /// <param name="charIndex">Index of char in expression leading to the exception</param>
        protected ExpressionEvaluatorException(ExpressionEvaluatorExceptionType type, String expressionText, Int32 charIndex) : base(string.Format(CultureInfo.InvariantCulture, "{0}:@{1}>{2}", type, charIndex, expressionText))
        {
            Type                      = type;
            _expressionText           = expressionText;
            _offendingExpressionCharIndex = charIndex;
        }

        /// <summary>
        /// for internal use only.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="infixExpression"></param>
        /// <param name="offendingToken"></param>
        internal ExpressionEvaluatorException(ExpressionEvaluatorExceptionType type, String infixExpression, Token offendingToken) : base(type.ToString())
        {
            Type                      = type;
            _expressionText           = infixExpression;
            // The position recorded is where the token starts, not the character that failed
            // inside it.
            _offendingExpressionCharIndex = offendingToken.TokenStartCharIndex;
        }

        /// <summary>
        /// provides a string with the char marked which caused the exception
        /// (the char is enclosed in "{}")
        /// </summary>
        /// <returns>Message incluiding the String where the character which caused the exception is enclosed in curly brackets ({})</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public String GetExpressionWithOffendingCharMarked()
        {
            // An empty expression gives an empty string, with no braces, even when an index is
            // set.
            if (_expressionText.Length == 0)
            {
                return "";
            }
            String leadingText;
            String marked;
            String followingText;
            
            if (_offendingExpressionCharIndex < 0)
            {
                leadingText = "";
                marked = "";
                followingText = _expressionText;
            }
            else
            {
                // An index of 0 has no leading text. Substring(0, 0) would also return "", so this
                // branch only keeps the two cases apart.
                if (_offendingExpressionCharIndex == 0)
                {
                    leadingText = "";
                }
                else
                {
                    leadingText = _expressionText.Substring(0, _offendingExpressionCharIndex);
                }
                // An index at the end of the expression marks an empty "{}" after the whole text.
                marked = _offendingExpressionCharIndex < _expressionText.Length ? _expressionText.Substring(_offendingExpressionCharIndex, 1) : "";
                // When the last character is marked there is nothing after it. For "1+x" with
                // index 2 the result is "1+{x}".
                if (_offendingExpressionCharIndex >= _expressionText.Length - 1)
                {
                    followingText = "";
                }
                else
                {
                    followingText = _expressionText.Substring(_offendingExpressionCharIndex + 1);
                }
            }

            // The capacity is the text length plus 3: the two braces and one character of spare
            // room.
            StringBuilder builder = new StringBuilder(leadingText, _expressionText.Length + 3);
            builder.Append('{');
            builder.Append(marked);
            builder.Append('}');
            builder.Append(followingText);
            return builder.ToString();        
        }
    }
}
