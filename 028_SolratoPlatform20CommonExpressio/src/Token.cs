using System;
using System.Globalization;
using System.Text;

namespace Solrato.Platform20.Common.Expressions
{
    /// <summary>
    /// Data structure for an expression token
    /// </summary>
    public class Token : ICloneable
    {
        public int TokenStartCharIndex { get; set; }

        private TokenTypes _myTokenType;
        /// <summary>
        /// The type of the token
        /// </summary>
        public TokenTypes TokenType
        {
            get { return _myTokenType; }
            set
            {
                _myTokenType = value;
                // Clearing the cached priority forces the next Priority read to look up the
                // operator table again for the new type.
                _myPriority = -1;
            }
        }

        /// <summary>
        /// The type of the data represented from the token data
        /// </summary>
        public TokenDataTypes DataType
        {
            get;
            private set;
        }


        /// <summary>
        /// The type of the exception when parsing the token
        /// </summary>
        public ExpressionEvaluatorExceptionType ExceptionType
        {
            get;
            private set;
        } = ExpressionEvaluatorExceptionType.None;

        /// <summary>
        /// The message of the exception when parsing the token
        /// </summary>
        public string ExceptionMessage
        {
            get;
            private set;
        } = "";

        /// <summary>
        /// Used when this token represents a language operator. Each language
        /// operator has a priority, as defined in the OperatorTable. The
        /// order of evaluation is the highest priopity operator encountered
        /// in the expression (from left to right). A token with a priority
        /// of -1 represents an operand, not an operator.
        /// </summary>
        public int Priority
        {
            get
            {
                // Set the priority if it has not already been set
                if (_myPriority != -1)
                {
                    // A cached value is returned even after the token has become an operand,
                    // because SetValue does not reset _myPriority; only the TokenType setter and
                    // SetTokenType do.
                    return _myPriority;
                }

                // Default priority of -1 for operands
                if (_myTokenType == TokenTypes.Operand)
                {
                    return -1;
                }

                // Get the priority from the operator table
                _myPriority = OperatorTable.GetOperatorPriority(_myData);
                return _myPriority;
            }
        }

        /// <summary>
        /// If this token represents a function (i.e., has TokenType = FunctionOperator)
        /// then this property represents how many parameters the function has.
        /// </summary>
        public int NumberOfFunctionParameters
        {
            get
            {
                // Non-function tokens always report -1, whatever was stored, so
                // AreFunctionParametersValid is false for them.
                if (_myTokenType != TokenTypes.FunctionOperator)
                {
                    return -1;
                }

                return _myNumberOfFunctionParameters;
            }
            set
            {
                _myNumberOfFunctionParameters = value;
            }
        }

        /// <summary>
        /// If this token represents a function (i.e., has TokenType = FunctionOperator)
        /// then this property indiciates whether the function can have a variable number of
        /// parameters. For example, in Microsoft Excel, the SUM function has an unlimited
        /// number of parameters. To indicate multiple parameters for a variable parameter
        /// function, pass a ','. To indicate that you are at the end of the function, pass a ')'.
        /// </summary>
        public bool VariableNumberOfFunctionParameters
        {
            get;
            set;
        }

        /// <summary>
        /// When tokenizing an expression, this flag indicates whether a
        /// token represents a variable name which was found in the variable
        /// table.
        /// <note>
        /// This flag is NOT set if the token is evaluated.
        /// </note>
        /// </summary>
        public bool Unknown
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates that this is an error handling function such as IsError
        /// or IfError. The evaluator only evaluates the arguments to this type
        /// of function if an exception is encountered. Otherwise, no evaluation
        /// is performed on the arguments.
        /// </summary>
        public bool IsErrorHandlingFunction
        {
            get;
            set;
        }

        /// <summary>
        /// The expression this token belongs to. A null value is stored as an empty string.
        /// </summary>
        public string ParentExpression
        {
            get
            {
                return _myParentExpression;
            }
            set
            {
                // Null is normalised to an empty string so that later string operations on
                // ParentExpression never see null.
                if (value == null)
                {
                    value = string.Empty;
                }
                _myParentExpression = value;
            }
        }

        private string _myData = "";
        private double _myNumericData;
        private bool _myBooleanData;
        private object _myObjectData;

        /// <summary>
        /// -1 means "not yet looked up"; the TokenType setter and SetTokenType reset it so that a
        /// changed operator string is looked up again in OperatorTable.
        /// </summary>
        private int _myPriority = -1;
        private int _myNumberOfFunctionParameters = -1;
        private string _myParentExpression = "";

        /// <summary>
        /// Default token constructor.
        /// </summary>
        public Token()
        {
        }

        /// <summary>
        /// Construct a token with string operand data.
        /// </summary>
        public Token(string data)
        {
            SetValue(data);
        }

        /// <summary>
        /// Construct a token with double operand data.
        /// </summary>
        public Token(double value)
        {
            SetValue(value);
        }

        /// <summary>
        /// Construct a token with boolean operand data.
        /// </summary>
        public Token(bool value)
        {
            SetValue(value);
        }

        /// <summary>
        /// Construct a token with object operand data.
        /// </summary>
        public Token(object value)
        {
            SetValue(value);
        }

        /// <summary>
        /// Construct a token where the operand already exists.
        /// </summary>
        public Token(TokenTypes type, string data)
        {
            SetTokenType(type, data);
        }

        /// <summary>
        /// Construct a token where the value was determined by evaluating another token.
        /// WARNING: This is an expert level constructor. Use it only if you are extending the token data
        /// structure and evaluator.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="data"></param>
        /// <param name="associateWithToken"></param>
        public Token(TokenTypes type, string data, Token associateWithToken)
        {
            SetTokenType(type, data);
            // The associated token is kept in the object slot without changing DataType, which
            // stays None after SetTokenType; GetAssociatedToken reads it back by casting.
            _myObjectData = associateWithToken;
        }

        /// <summary>
        /// Construct a token where the operand encountered an exception.
        /// </summary>
        public Token(Exception ex)
        {
            SetValue(ex);
        }

        /// <summary>
        /// Construct a token around an error
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        public Token(ExpressionEvaluatorExceptionType type, string message)
        {
            SetError(type, message);
        }

        /// <summary>
        /// Create a #NA marked token with the specified variable name
        /// </summary>
        /// <param name="variableName"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public static Token CreateNA(string variableName = "#NA")
        {
            Token token = new Token();
            token.SetNA(variableName);
            return token;
        }

        public static Token GetFirstErrorToken(params Token[] tokens)
        {
            if (tokens == null)
            {
                // Each element is dereferenced, so a null entry inside the array also throws, as a
                // NullReferenceException.
                throw new ArgumentNullException(nameof(tokens));
            }

            foreach (Token token in tokens)
            {
                // HasMarkedError is true for non-operands and for None data too, so an operator or
                // #NA token in the list is returned as the first error.
                if (token.HasMarkedError())
                {
                    return token.GetErrorToken();
                }
            }

            // Reaching here means no token carried an error; callers must only call this after one
            // of the tokens has been seen to fail.
            throw new ArgumentException("Must specify a list of tokens which contains at least one marked token or error token");
        }

        /// <summary>
        /// Duplicates a token.
        /// <note timestamp="1/5/2005 10:10:13 PM">
        /// It may be likely that a token contains a reference to
        /// other tokens as object data. This duplication is shallow, and
        /// will only copy the reference to the object data.
        /// </note>
        /// </summary>
        public Token Clone()
        {
            // The copy is shallow: _myObjectData is shared, so an associated token or exception is
            // the same instance in both. ParentExpression is not copied and starts as an empty
            // string.
            Token newToken = new Token
            {
                TokenStartCharIndex = TokenStartCharIndex,
                _myTokenType = _myTokenType,
                DataType = DataType,
                _myData = _myData,
                _myNumericData = _myNumericData,
                _myBooleanData = _myBooleanData,
                _myObjectData = _myObjectData,
                _myPriority = _myPriority,
                Unknown = Unknown,
                _myNumberOfFunctionParameters = _myNumberOfFunctionParameters,
                VariableNumberOfFunctionParameters = VariableNumberOfFunctionParameters,
                IsErrorHandlingFunction = IsErrorHandlingFunction,
                ExceptionType = ExceptionType,
                ExceptionMessage = ExceptionMessage
            };
            return newToken;
        }

        /// <summary>
        /// sets the token type to the given type, and re-initializes the token data
        /// </summary>
        /// <param name="type">The type for the token</param>
        /// <param name="data">The old string data for the token</param>
        public void SetTokenType(TokenTypes type, string data)
        {
            _myTokenType = type;
            DataType = TokenDataTypes.None;
            _myData = data;
            _myPriority = -1;
            // DataType is reset to None, so an operand set this way counts as #NA (IsNA, IsError)
            // until a SetValue call gives it data.
            Unknown = false;
        }

        /// <summary>
        /// sets the token type to the given type, and re-initializes the token data
        /// </summary>
        /// <param name="type">The token type to set</param>
        /// <param name="data">The data we wish to set the token's data to</param>
        public void SetTokenType(TokenTypes type, char data)
        {
            SetTokenType(type, data.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Used to signify that we have operand data (as a string) represented by this token.
        /// </summary>
        public void SetValue(string value)
        {
            _myData = value;
            DataType = TokenDataTypes.StringData;
            _myTokenType = TokenTypes.Operand;
            Unknown = false;
        }

        /// <summary>
        /// Used to signify that we have operand data (as a double) represented by this token.
        /// </summary>
        public void SetValue(double value)
        {
            _myNumericData = value;
            DataType = TokenDataTypes.NumericData;
            _myTokenType = TokenTypes.Operand;
            Unknown = false;

            // Infinity or NaN is recorded with MarkError only: DataType stays NumericData and
            // ExceptionType is set, so HasMarkedError turns true while the value is still stored.
            CheckAndMarkNumericData(false);
        }

        /// <summary>
        /// Used to signify that we have operand data (as a boolean) represented by this token.
        /// </summary>
        public void SetValue(bool value)
        {
            _myBooleanData = value;
            DataType = TokenDataTypes.BooleanData;
            _myTokenType = TokenTypes.Operand;
            Unknown = false;
        }



        /// <summary>
        /// Used to signify that we have operand data (as an object) represented by this token.
        /// </summary>
        public void SetValue(object value)
        {
            _myObjectData = value;
            DataType = TokenDataTypes.ObjectData;
            _myTokenType = TokenTypes.Operand;
            Unknown = false;
        }

        /// <summary>
        /// Used to signify that we have exception data (as an Exception) represented by this token.
        /// </summary>
        public void SetValue(Exception value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            _myObjectData = value;
            DataType = TokenDataTypes.ErrorData;
            // An Exception value is always recorded as EvaluationException, whatever the
            // exception's own type.
            ExceptionType = ExpressionEvaluatorExceptionType.EvaluationException;
            ExceptionMessage = value.Message;
            _myTokenType = TokenTypes.Operand;
            // _myData keeps the full exception text, so GetString and TryGetString return it
            // through their default branch.
            _myData = value.ToString();
            Unknown = false;
        }

        /// <summary>
        /// Marks the token signifying that an exception was encountered
        /// and the expression must be re-evaluated.
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        public void SetError(ExpressionEvaluatorExceptionType type, string message)
        {
            _myTokenType = TokenTypes.Operand;
            DataType = TokenDataTypes.ErrorData;
            ExceptionMessage = message;
            // The data text is always "#NA", whatever the message, so callers that compare data
            // text cannot tell error kinds apart; use ExceptionType.
            _myData = "#NA";  // Must not localize "#NA"
            ExceptionType = type;
            // Unknown is set to true here, unlike every SetValue overload, which clears it.
            Unknown = true;
        }

        /// <summary>
        /// Marks the token signifying that an exception was encountered
        /// and the expression must be re-evaluated.
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        public void MarkError(ExpressionEvaluatorExceptionType type, string message)
        {
            // Unlike SetError this keeps DataType and data, so the value can still be read while
            // HasMarkedError reports the error. GetErrorToken turns it into a real error token.
            _myTokenType = TokenTypes.Operand;
            ExceptionMessage = message;
            ExceptionType = type;
        }

        /// <summary>
        /// Marks the token signifying that an exception was encountered
        /// and the expression must be re-evaluated.
        /// </summary>
        public void MarkError(ExpressionEvaluatorExceptionType type)
        {
            MarkError(type, type.ToString());
        }

        ///<summary>
        /// Sets the value type of the token to None.
        /// Also Marks the token with a LookupUnknownVariable exception and message.
        ///</summary>
        /// <param name="variableName">The value that the body of the value is set to. By default it is "#NA".</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public void SetNA(string variableName = "#NA")
        {
            _myTokenType = TokenTypes.Operand;
            DataType = TokenDataTypes.None;
            ExceptionType = ExpressionEvaluatorExceptionType.UnknownVariable;
            // For example, SetNA("Rate") gives the message "Unknown variable: Rate" and data
            // "Rate". The default gives "Unknown variable: #NA".
            ExceptionMessage = "Unknown variable: " + variableName;
            _myData = variableName;
            Unknown = true;
        }

        /// <summary>
        /// Determines if the token represents the specified operator. Only
        /// tokens that are operators should return true. A token that is an
        /// Operand should return false. Check the token's return value from 
        /// TokenType to determine if it is an operator. For example, the easiest
        /// check to see if the token is the '=' operator is to do the following:
        /// <code>
        /// if ( ( token.TokenType == TokenTypes.BinaryOperator ) && ( token.IsOperator( '=' ) ) )
        /// {
        ///     return true;
        /// }
        /// </code>
        /// <b># NOTE ON PERFORMANCE #</b>
        /// <br/>
        /// The IsOperator function looks to be a performance drain since it does
        /// a string compare. However, even with this implementation, evaluation
        /// of a postfix expression is faster than infix. You can test this by
        /// running the performance unit tests and comparing the output.
        /// <br/>
        /// You may test for yourself whether a char check or a string check is
        /// faster. Further, if you are going to do optimizations, you can use an enum instead
        /// of a string to get faster compares in this function, or you could precompile
        /// the evaluation and store funtion pointers in the token itself for faster evaluation
        /// of postfix expressions.
        /// <br/>
        /// The prospect of precompiling an expression looks promising. Your gains may not be
        /// enormous, but anything that you do to optimize this will be a bonus because you are
        /// going to be doing many many evaluations.
        /// </summary>
        /// <param name="Operator">The operator character</param>
        /// <returns>True if the token represents the character operator</returns>
        public bool IsOperator(char @operator)
        {
            // Only single-character operators can match; a multi-character operator string never
            // equals a char.
            if (_myData.Length == 1 && @operator == _myData.ToCharArray()[0])
            {
                if (_myTokenType == TokenTypes.UnaryOperator ||
                    _myTokenType == TokenTypes.BinaryOperator ||
                    _myTokenType == TokenTypes.DualOperator ||
                    _myTokenType == TokenTypes.FunctionOperator)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Indicates whether this token has string data. Return type is false
        /// if the token has other data, or it does not represent operand data.
        /// </summary>
        /// <returns></returns>
        public bool IsString()
        {
            if (_myTokenType == TokenTypes.Operand &&
                DataType == TokenDataTypes.StringData)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Indicates whether this token has numeric (double) data. Return type is
        /// false if the token has other data, or it does not represent operand data.
        /// </summary>
        /// <returns></returns>
        public bool IsNumber()
        {
            if (_myTokenType == TokenTypes.Operand &&
                DataType == TokenDataTypes.NumericData)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Indicates whether this token has numeric (double) data or string data which can be successfully parsed
        /// into a numeric double. Return type is
        /// false if the token has other data, or it does not represent operand data.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public bool IsNumberOrCanBeConvertedToNumber(NumberFormatInfo numberFormat)
        {
            // Check if operand
            if (_myTokenType != TokenTypes.Operand)
            {
                return false;
            }

            // Check if numeric double
            if (DataType == TokenDataTypes.NumericData)
            {
                return true;
            }

            // Check if it is a string which successfully converts to a double
            if (DataType == TokenDataTypes.StringData)
            {
                double d;
                // The string is parsed with the caller's number format, so "1,5" is a number under
                // a format whose decimal separator is a comma, but not under the invariant format.
                if (double.TryParse(_myData, NumberStyles.Float, numberFormat, out d))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Indicates whether this token has boolean data. Return type is false
        /// if the token has other data, or it does not represent operand data.
        /// </summary>
        /// <returns></returns>
        public bool IsBoolean()
        {
            if (_myTokenType == TokenTypes.Operand &&
                DataType == TokenDataTypes.BooleanData)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Indicates whether this token has object data. Return type is false
        /// if the token has other data, or it does not represent operand data.
        /// </summary>
        /// <returns></returns>
        public bool IsObject()
        {
            if (_myTokenType == TokenTypes.Operand &&
                DataType == TokenDataTypes.ObjectData)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Indicates whether this token has error data. This can happen if calling
        /// a lookup function failed because of a logical  programming error. The
        /// token may also have a numeric data type with NaN or -infinity or infinity
        /// value. A token which does not represent operand data is also treated as an error.
        /// </summary>
        /// <returns></returns>
        public bool IsError()
        {
            // Non-operands and #NA tokens are errors too, so IsError is true for operators and for
            // None data.
            if (_myTokenType != TokenTypes.Operand ||
                DataType == TokenDataTypes.ErrorData || DataType == TokenDataTypes.None)
            {
                return true;
            }

            if (DataType == TokenDataTypes.NumericData)
            {
                // With setError true, an Infinity or NaN value converts the token into an
                // ErrorData token with "#NA" data, so this query can change the token.
                return CheckAndMarkNumericData(true);
            }

            return false;
        }

        /// <summary>
        /// Indicates whether this token has an error recorded by a previous call to
        /// TryGet* or SetError. Does not set the error.
        /// </summary>
        /// <returns></returns>
        public bool HasMarkedError()
        {
            // ExceptionType is checked first, so a token marked by a failed TryGet* reports an
            // error while its data type is unchanged.
            return ExceptionType != ExpressionEvaluatorExceptionType.None || IsError();
        }

        /// <summary>
        /// Indicates whether this token has data which represents missing data
        /// in the function tables. Return type is false if the token has other
        /// data, or it does not represent operand data. This typically represents
        /// an #NA value.
        /// </summary>
        /// <returns></returns>
        public bool IsNA()
        {
            return _myTokenType == TokenTypes.Operand && DataType == TokenDataTypes.None;
        }



        /// <summary>
        /// Indicates whether this token has data which is a right-associated
        /// operator. If the token has other data, then it returns false.
        /// </summary>
        /// <returns></returns>
        public bool IsRightAssociatedOperator()
        {
            return OperatorTable.IsOperatorRightAssociative(_myData);
        }

        /// <summary>
        /// Indicates whether this token has a valid number of function parameters
        /// or not. This is not defined for a token that does not have TokenType =
        /// FunctionOperator.
        /// </summary>
        /// <returns></returns>
        public bool AreFunctionParametersValid()
        {
            // -1 is both the unset default and the value returned for non-function tokens.
            if (NumberOfFunctionParameters < 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns a string representing data stored in the token.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InExpression")]
        public string MarkPositionInExpression(string expression)
        {
            if (expression == null)
            {
                throw new ArgumentNullException(nameof(expression));
            }

            // An empty expression returns an empty string rather than "{}", even when the index is
            // negative.
            if (expression.Length == 0)
            {
                return "";
            }

            string lhs;
            string middle;
            string rhs;
            // A negative index, for example the -1 default of TokenArray.FunctionAtInfixCharIndex,
            // puts empty braces in front of the whole expression: "a+b" becomes "{}a+b".
            if (TokenStartCharIndex < 0)
            {
                lhs = "";
                middle = "";
                rhs = expression;
            }
            else
            {
                // Only the character at the index is enclosed: index 2 in "a+b*c" gives "a+{b}*c".
                // An index at or past Length throws from Substring.
                lhs = TokenStartCharIndex == 0 ? "" : expression.Substring(0, TokenStartCharIndex);
                middle = expression.Substring(TokenStartCharIndex, 1);
                rhs = TokenStartCharIndex >= expression.Length - 1 ? "" : expression.Substring(TokenStartCharIndex + 1);
            }
            // The capacity is the expression length plus the two braces, with one character to
            // spare.
            StringBuilder builder = new StringBuilder(lhs, expression.Length + 3);
            builder.Append('{');
            builder.Append(middle);
            builder.Append('}');
            builder.Append(rhs);
            return builder.ToString();
        }

        /// <summary>
        /// Returns a string representing data stored in the token.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public string GetString(NumberFormatInfo numberFormat = null)
        {
            if (_myTokenType == TokenTypes.Operand)
            {
                switch (DataType)
                {
                    case TokenDataTypes.NumericData:
                        if (numberFormat == null) { numberFormat = NumberFormatInfo.InvariantInfo; }
                        // Numbers default to invariant formatting when no format is given, so 1.5
                        // is written as "1.5" whatever the current culture.
                        return _myNumericData.ToString(numberFormat);

                    case TokenDataTypes.BooleanData:
                        if (_myBooleanData)
                        {
                            return bool.TrueString; // Must not localize, TrueString is singleton, no translation necessary.
                        }
                        else
                        {
                            return bool.FalseString; // Must not localize, FalseString is singleton, no translation necessary.
                        }

                    case TokenDataTypes.StringData:
                        return _myData;

                    case TokenDataTypes.ObjectData:
                        // Object data has no string form, so this throws instead of returning;
                        // SafeGetString avoids the throw for that case.
                        throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.TypeMismatch, "", this);

                    default:
                        // ErrorData and None end up here, returning the "#NA", variable name or
                        // exception text held in _myData.
                        if (_myData.Length > 0)
                        {
                            return _myData;
                        }
                        else
                        {
                            return DataType.ToString();
                        }
                }
            }
            else
            {
                // Operator tokens return their operator text; only None-type tokens, or tokens with
                // empty data, get the placeholder.
                if (_myTokenType == TokenTypes.None || _myData.Length == 0)
                {
                    return "#UnknownVariable";  // Must not localize
                }

                return _myData;
            }
        }

        /// <summary>
        /// Returns a string representing the token data. If the token contains
        /// the wrong type, it returns false, if the token is a variable and
        /// does not represent an operand, or has an error associated it with.
        /// </summary>
        /// <param name="numberFormat"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "0#")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public bool TryGetString(out string result, NumberFormatInfo numberFormat = null)
        {
            if (_myTokenType == TokenTypes.Operand)
            {
                switch (DataType)
                {
                    case TokenDataTypes.NumericData:
                        if (numberFormat == null) { numberFormat = NumberFormatInfo.InvariantInfo; }
                        result = _myNumericData.ToString(numberFormat);
                        return true;

                    case TokenDataTypes.BooleanData:
                        if (_myBooleanData)
                        {
                            result = bool.TrueString; // Must not localize, these are singleton which can be translated in the operator.
                        }
                        else
                        {
                            result = bool.FalseString; // Must not localize, these are singleton which can be translated in the operator.
                        }
                        return true;

                    case TokenDataTypes.StringData:
                        result = _myData;
                        return true;

                    case TokenDataTypes.ObjectData:
                        result = null;
                        MarkError(ExpressionEvaluatorExceptionType.TypeMismatch);
                        return false;

                    // For #NA the text is still returned for display, but the call fails and
                    // records an UnknownVariable error through MarkTypeError.
                    case TokenDataTypes.None:
                        result = _myData.Length > 0 ? _myData : DataType.ToString();
                        MarkTypeError(TokenDataTypes.StringData.ToString());
                        return false;

                    // ErrorData reaches this branch and succeeds, returning "#NA" or the exception
                    // text as the string.
                    default:
                        result = _myData.Length > 0 ? _myData : DataType.ToString();
                        return true;
                }
            }
            else
            {
                // Operator tokens convert to their operator text successfully; only None-type or
                // empty tokens fail, and no error is marked for them.
                if (_myTokenType == TokenTypes.None || _myData.Length == 0)
                {
                    result = "#UnknownVariable"; // Must not localize
                    return false;
                }

                result = _myData;
                return true;
            }
        }

        internal string SafeGetString()
        {
            if (DataType != TokenDataTypes.ObjectData)
            {
                return GetString();
            }

            // Object data is replaced by a fixed marker so that GetString never throws for it.
            return "#Object"; // Must not localize
        }

        /// <summary>
        /// Does a lookup of the operand's double value. Throws an exception
        /// if the token does not refer to a valid operand, or the operand
        /// type is not double.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public double GetNumber(NumberFormatInfo numberFormat = null)
        {
            if (_myTokenType == TokenTypes.Operand)
            {
                if (DataType == TokenDataTypes.NumericData)
                {
                    if (double.IsInfinity(_myNumericData)) { throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.Infinity, "", this); }
                    if (double.IsNaN(_myNumericData)) { throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.NaN, "", this); }
                    return _myNumericData;
                }
                else if (DataType == TokenDataTypes.StringData && numberFormat != null)
                {
                    double result;
                    if (double.TryParse(_myData, NumberStyles.Float, numberFormat, out result))
                    {
                        return result;
                    }
                }
            }
            ThrowInvalidGetException();
            // ThrowInvalidGetException always throws.
            return 0; // This is never hit, but this line is needed for the code to compile.
        }

        /// <summary>
        /// Returns a double representing the token data. If the token contains
        /// the wrong type, it returns false, if the token is a variable and
        /// does not represent an operand, or contains Outside the range of a double.
        /// </summary>
        /// <param name="numberFormat"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "0#")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public bool TryGetNumber(out double result, NumberFormatInfo numberFormat = null)
        {
            if (_myTokenType == TokenTypes.Operand)
            {
                // result is cleared before any branch so that it is 0 on every failure path.
                result = 0; // Don't leave garbage even if there is an error
                double number;
                if (DataType == TokenDataTypes.NumericData)
                {
                    number = _myNumericData;
                }
                else if (DataType == TokenDataTypes.StringData && numberFormat != null)
                {
                    if (!double.TryParse(_myData, NumberStyles.Float, numberFormat, out number))
                    {
                        MarkTypeError(TokenDataTypes.NumericData.ToString());
                        return false;
                    }
                }
                else
                {
                    MarkTypeError(TokenDataTypes.NumericData.ToString());
                    return false;
                }
                // The invariant format is only used to write the Infinity or NaN text into _myData
                // below.
                if (numberFormat == null) { numberFormat = NumberFormatInfo.InvariantInfo; }
                if (double.IsInfinity(number))
                {
                    MarkError(ExpressionEvaluatorExceptionType.Infinity);
                    // _myData is overwritten with the failing value's text so that the message
                    // shows it. For a StringData token this replaces the original string.
                    _myData = number.ToString(numberFormat);
                    return false;
                }
                if (double.IsNaN(number))
                {
                    MarkError(ExpressionEvaluatorExceptionType.NaN);
                    _myData = number.ToString(numberFormat);
                    return false;
                }

                result = number;
                return true;
            }
            else
            {
                result = 0;
                MarkTypeError(TokenDataTypes.NumericData.ToString());
                return false;
            }
        }

        /// <summary>
        /// Returns a int representing the token data. If the token contains
        /// the wrong type, it returns false, if the token is a variable and
        /// does not represent an operand, or contains Outside the range of an int.
        /// </summary>
        /// <param name="numberFormat"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "0#")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public bool TryGetInteger(out int result, NumberFormatInfo numberFormat = null)
        {
            if (_myTokenType == TokenTypes.Operand)
            {
                double number;
                if (DataType == TokenDataTypes.NumericData)
                {
                    number = _myNumericData;
                }
                else if (DataType == TokenDataTypes.StringData && numberFormat != null)
                {
                    if (!double.TryParse(_myData, NumberStyles.Float, numberFormat, out number))
                    {
                        result = 0;
                        MarkTypeError(TokenDataTypes.NumericData.ToString());
                        return false;
                    }
                }
                else
                {
                    result = 0;
                    MarkTypeError(TokenDataTypes.NumericData.ToString());
                    return false;
                }
                if (numberFormat == null) { numberFormat = NumberFormatInfo.InvariantInfo; }
                // result is cleared here because the parse above may have left the parsed value in
                // it.
                result = 0; // Don't leave garbage even if there is an error
                if (double.IsInfinity(number))
                {
                    MarkError(ExpressionEvaluatorExceptionType.Infinity);
                    _myData = number.ToString(numberFormat);
                    return false;
                }
                if (double.IsNaN(number))
                {
                    MarkError(ExpressionEvaluatorExceptionType.NaN);
                    _myData = number.ToString(numberFormat);
                    return false;
                }
                // Range is checked on the double before converting, so 3e9 is marked as
                // IntegerConversionOverflow rather than throwing from Convert.ToInt32.
                if (number < int.MinValue || int.MaxValue < number)
                {
                    MarkError(ExpressionEvaluatorExceptionType.IntegerConversionOverflow);
                    _myData = number.ToString(numberFormat);
                    return false;
                }

                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                // one: 2.5 gives 2, 3.5 gives 4 and 2.7 gives 3.
                result = Convert.ToInt32(number);
                return true;
            }
            else
            {
                result = 0;
                MarkTypeError(TokenDataTypes.NumericData.ToString());
                return false;
            }
        }

        /// <summary>
        /// Does a lookup of the operand's boolean. Throws an exception
        /// if the token does not refer to a valid operand, or the operand
        /// type is not boolean.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public bool GetBoolean()
        {
            // Expect boolean
            if (_myTokenType == TokenTypes.Operand && DataType == TokenDataTypes.BooleanData)
            {
                return _myBooleanData;
            }

            ThrowInvalidGetException();
            return false;
        }

        /// <summary>
        /// Returns a boolean representing the token data. If the token contains the wrong
        /// type, it returns false, if the token is a variable and does not represent an operand,
        /// or has an error associated with it.
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool TryGetBoolean(out bool result)
        {
            if (_myTokenType == TokenTypes.Operand && DataType == TokenDataTypes.BooleanData)
            {
                result = _myBooleanData;
                return true;
            }
            else
            {
                result = false;
                MarkTypeError(TokenDataTypes.BooleanData.ToString());
                return false;
            }
        }

        /// <summary>
        /// Does a lookup of the operand's object. Throws an exception
        /// if the token does not refer to a valid operand, or the operand
        /// type is not object.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public object GetObject()
        {
            // Expect object
            if (_myTokenType == TokenTypes.Operand && DataType == TokenDataTypes.ObjectData)
            {
                return _myObjectData;
            }

            ThrowInvalidGetException();
            return null;
        }

        /// <summary>
        /// Returns an object representing the token data. If the token contains the wrong
        /// type, it returns false, if the token is a variable and does not represent an operand,
        /// or has an error associated with it.
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate")]
        public bool TryGetObject(out object result)
        {
            if (_myTokenType == TokenTypes.Operand && DataType == TokenDataTypes.ObjectData)
            {
                result = _myObjectData;
                return true;
            }
            else
            {
                result = null;
                MarkTypeError(TokenDataTypes.ObjectData.ToString());
                return false;
            }
        }

        /// <summary>
        /// Does a lookup of the operand's exception. Throws an exception if the token
        /// does not refer to a valid operand, or the operand type is not exception. Other exceptions,
        /// such as UnknownVariable exceptions are just passed along.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public Exception GetExceptionData()
        {

            // Expect exception
            if (_myTokenType == TokenTypes.Operand && DataType == TokenDataTypes.ErrorData)
            {
                // ErrorData set by SetError or CheckAndMarkNumericData has no Exception in
                // _myObjectData, so this returns null or fails the cast.
                return ((Exception)_myObjectData);
            }
            else if (IsNA())
            {
                throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.UnknownVariable, _myData, this);
            }
            else
            {
                throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.TypeMismatch, "", this);
            }
        }

        /// <summary>
        /// Advanced method used to return object data from the expression stack. If a variable look up
        /// function stored an object (such as a token object) during evaluation, then the expression
        /// evaluation stack returns this object. Use this method to retrieve this token. This function
        /// is useful for recursively evaluating IIf* type functions.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public Token GetAssociatedToken()
        {
            if (_myObjectData == null)
            {
                return null;
            }
            else
            {
                // The cast throws if the object slot holds anything other than a Token, such as a
                // value from SetValue(object) or an exception.
                return (Token)_myObjectData;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public Token GetErrorToken()
        {
            // A token that is already an error is returned as is, not copied, so callers share it.
            if (IsError())
            {
                // The current token contains the error
                return this;
            }
            else if (HasMarkedError())
            {
                // Clone this token but make it contain the error
                Token clonedToken = Clone();
                clonedToken.SetError(ExceptionType, ExceptionMessage);
                return clonedToken;
            }
            else
            {
                // Null means there was no error; the MarkAndGetErrorToken callers depend on
                // MarkError always setting one.
                return null;
            }
        }

        public Token MarkAndGetErrorToken(ExpressionEvaluatorExceptionType type, string message)
        {
            // This changes this token's exception fields as well as returning the error token.
            MarkError(type, message);
            return GetErrorToken();
        }

        public Token MarkAndGetErrorToken(ExpressionEvaluatorExceptionType type)
        {
            return MarkAndGetErrorToken(type, type.ToString());
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(256);
            string s = _myTokenType.ToString();
            // Enum names contain no '.', so IndexOf returns -1 and Substring(0) keeps the whole
            // name.
            int i = s.IndexOf('.');
            s = s.Substring(i + 1);
            sb.Append(s);
            sb.Append(' ');
            if (_myTokenType == TokenTypes.Operand)
            {
                s = DataType.ToString();
                i = s.IndexOf('.');
                s = s.Substring(i + 1);
                sb.Append(s);
                sb.Append(' ');
                switch (DataType)
                {
                    case TokenDataTypes.BooleanData:
                        sb.Append(_myBooleanData.ToString());
                        break;
                    case TokenDataTypes.ErrorData:
                        sb.Append("#Error="); // Must not localize
                        Exception ex;
                        ex = _myObjectData as Exception;
                        sb.Append(ex == null ? ExceptionMessage : ex.ToString()); // Must not localize
                        break;
                    case TokenDataTypes.None:
                        sb.Append("#NA"); // Must not localize
                        break;
                    case TokenDataTypes.NumericData:
                        sb.Append(_myNumericData.ToString(CultureInfo.InvariantCulture));
                        break;
                    case TokenDataTypes.StringData:
                        sb.Append(_myData);
                        break;
                    case TokenDataTypes.ObjectData:
                        sb.Append(_myObjectData);
                        break;
                    default:
                        sb.Append("Unknown data"); // Must not localize
                        break;
                }
            }
            else
            {
                sb.Append(_myData);
                sb.Append(' ');
                sb.Append("Priority="); // Must not localize
                sb.Append(Priority.ToString(CultureInfo.InvariantCulture));
                if (AreFunctionParametersValid())
                {
                    sb.Append(" ParameterCount="); // Must not localize
                    sb.Append(_myNumberOfFunctionParameters.ToString(CultureInfo.InvariantCulture));
                    sb.Append(" VariableNumberOfParameters="); // Must not localize
                    sb.Append(VariableNumberOfFunctionParameters.ToString());
                }
                if (IsErrorHandlingFunction)
                {
                    sb.Append(" IsErrorHandlingFunction=True"); // Must not localize
                }
            }
            if (Unknown)
            {
                sb.Append(" Unknown"); // Must not localize
            }
            return sb.ToString();
        }

        private object ObjectClone()
        {
            return Clone();
        }

        object ICloneable.Clone()
        {
            return ObjectClone();
        }

        private void ThrowInvalidGetException()
        {
            // Expect string
            if (IsError())
            {
                // For a token that is only marked, not an error, IsError is false, so its recorded
                // ExceptionType is not used here and TypeMismatch is raised instead.
                throw new ExpressionEvaluatorException(ExceptionType, ParentExpression, this);
            }
            else if (IsNA())
            {
                throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.UnknownVariable, ParentExpression, this);
            }
            else
            {
                throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.TypeMismatch, ParentExpression, this);
            }
        }

        /// <summary>
        /// setError true converts the token to ErrorData (used by IsError). False only marks it,
        /// keeping the numeric value (used by SetValue).
        /// </summary>
        private bool CheckAndMarkNumericData(bool setError)
        {
            if (double.IsInfinity(_myNumericData))
            {
                if (setError)
                {
                    SetError(ExpressionEvaluatorExceptionType.Infinity, ExpressionEvaluatorExceptionType.Infinity.ToString());
                }
                else
                {
                    MarkError(ExpressionEvaluatorExceptionType.Infinity);
                }
                return true;
            }

            if (double.IsNaN(_myNumericData))
            {
                if (setError)
                {
                    SetError(ExpressionEvaluatorExceptionType.NaN, ExpressionEvaluatorExceptionType.NaN.ToString());
                }
                else
                {
                    MarkError(ExpressionEvaluatorExceptionType.NaN);
                }
                return true;
            }

            return false;
        }

        private void MarkTypeError(string expectedType)
        {
            // Don't up-level error conditions, or mask the '#NA' type error with a lesser type error.
            if (!IsError())
            {
                // Unreachable, because IsNA implies IsError; #NA tokens are left unmarked by the
                // check above.
                if (IsNA())
                {
                    MarkError(ExpressionEvaluatorExceptionType.UnknownVariable, "#NA encountered where " + expectedType + " was expected.");
                }
                else
                {
                    // For example, with BooleanData where a number is expected, the message is
                    // "BooleanData encountered where NumericData was expected."
                    MarkError(ExpressionEvaluatorExceptionType.TypeMismatch, DataType.ToString() + " encountered where " + expectedType + " was expected.");
                }
            }
        }
    }
}
