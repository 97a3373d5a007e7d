using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Text;
using Solrato.Platform20.Common.Logging;
using Microsoft.VisualBasic;

namespace Solrato.Platform20.Common.Expressions
{
    /// <summary>
    ///     The Expression Evaluator class can: - Evaluate an infix mathematical expression -
    ///     Find unknown variables and functions in an expression - Add user declared variables
    ///     to the variable list - Evaluate an numerical expression
    /// </summary>
    public class ExpressionEvaluator : ICloneable
    {
        private static readonly ILogger Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private CultureInfo _cultureInfo;

        /// <summary>
        /// Characters allowed in variable names after the first one. By default the dot is allowed,
        /// so "a.b" is a single name.
        /// </summary>
        private string _additionalValidVariableCharacters = ".";
        private char _listSeparatorChar;

        /// <summary>
        ///     The variables
        /// </summary>
        private TokenMap _variables;

        /// <summary>
        ///     The functions
        /// </summary>
        private FunctionTable _functionTable;

        private readonly List<string> _unknownVariables = new List<string>();
        private readonly List<string> _unknownFunctions = new List<string>();

        /// <summary>
        /// The number of significant digits used when comparing doubles.
        /// </summary>
        private const int SignificantDigitsInDoubleCompares = 10;

        /// <summary>
        /// Parser state after the last token. It decides whether '+' or '-' is unary or binary and
        /// which tokens may come next.
        /// </summary>
        private enum ExpressionStates
        {
            None,
            Operand,
            Operator,
            UnaryOperator
        }

        /// <summary>
        ///     Gets the unknown variables.
        /// </summary>
        /// <value>The unknown variables.</value>
        public IReadOnlyList<string> UnknownVariables => _unknownVariables;

        /// <summary>
        ///     Gets the unknown functions.
        /// </summary>
        /// <value>The unknown functions.</value>
        public IReadOnlyList<string> UnknownFunctions => _unknownFunctions;

        /// <summary>
        /// Occurs when a unknown variable is encountered while evaluating an expression.
        /// This event is not fired if the variable was encoutered in a call to FindUnknownFunctionsAndVariables().
        /// </summary>
        public event EventHandler<UnknownVariableEventArgs> UnknownVariable;

        /// <summary>
        /// Occurs when a unknown function is encountered while evaluating an expression.
        /// </summary>
        public event EventHandler<UnknownFunctionEventArgs> UnknownFunction;

        /// <summary>
        ///     Sets the culture info for the calculations to use (=> list separator, and decimal separator).
        /// </summary>
        /// <value>The culture info.</value>
        /// <exception cref="ArgumentNullException">
        ///     Thrown if the specified value is <c>null</c>.
        /// </exception>
        public CultureInfo CultureInfo
        {
            get { return _cultureInfo; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                _cultureInfo = value;

                // Only the first character of the culture's list separator is used to split
                // function parameters. A multi-character separator is cut to its first character.
                _listSeparatorChar = _cultureInfo.TextInfo.ListSeparator.ToCharArray()[0];
            }
        }

        /// <summary>
        ///     Gets the used number format.
        /// </summary>
        /// <value>The number format.</value>
        public NumberFormatInfo NumberFormat => _cultureInfo.NumberFormat;

        /// <summary>
        ///     Gets or sets include extra characters that are valid in variable names, excluding the first character.
        /// </summary>
        public string AdditionalValidVariableCharacters
        {
            get { return _additionalValidVariableCharacters; }
            set { _additionalValidVariableCharacters = value; }
        }

        /// <summary>
        ///     Gets or sets the variables.
        /// </summary>
        /// <value>The variables.</value>
        public TokenMap Variables
        {
            get { return _variables; }
            set { _variables = value; }
        }

        /// <summary>
        ///     Gets or sets the functions.
        /// </summary>
        /// <value>The functions.</value>
        public FunctionTable Functions
        {
            get { return _functionTable; }
            set { _functionTable = value; }
        }

        /// <summary>
        ///     Gets or sets a caller-defined object that custom functions can read through the
        ///     evaluator passed to them; null when not set.
        /// </summary>
        public object Context { get; set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ExpressionEvaluator" /> class.
        ///     Culture-info is InvariantCulture.
        /// </summary>
        public ExpressionEvaluator()
            : this(CultureInfo.InvariantCulture)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ExpressionEvaluator" /> class.
        /// </summary>
        /// <param name="cultureInfo">The culture info.</param>
        public ExpressionEvaluator(CultureInfo cultureInfo)
        {
            // A null culture falls back to invariant here, while the CultureInfo setter throws on
            // null.
            _cultureInfo = cultureInfo ?? CultureInfo.InvariantCulture;

            _listSeparatorChar = _cultureInfo.TextInfo.ListSeparator.ToCharArray()[0];

            // The name checker is given the default extra characters at construction. Later
            // changes to AdditionalValidVariableCharacters do not update it here, although
            // ConvertInfix2Postfix applies the current value to each expression parser.
            _variables = new TokenMap(new StringParser(_cultureInfo.NumberFormat))
            {
                VariableNameCheckStringParser = {AdditionalValidCharsInNames = _additionalValidVariableCharacters}
            };
            // pi, e, true and false are ordinary variables, so SetVariableValue can override them.
            AddBasicMathVariables();

            _functionTable = new FunctionTable();
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ExpressionEvaluator" /> class.
        /// </summary>
        /// <param name="cultureInfo">The culture info.</param>
        /// <param name="variables">The token map.</param>
        /// <param name="functions">The function table.</param>
        /// <param name="unknownVariables">The unknown variables.</param>
        /// <param name="unknownFunctions">The unknown functions.</param>
        internal ExpressionEvaluator(CultureInfo cultureInfo, TokenMap variables, FunctionTable functions,
            IEnumerable<string> unknownVariables, IEnumerable<string> unknownFunctions)
        {
            // No null check or default here. Callers must pass a non-null culture.
            _cultureInfo = cultureInfo;

            _listSeparatorChar = _cultureInfo.TextInfo.ListSeparator.ToCharArray()[0];

            _variables = variables;
            _functionTable = functions;
            // The lists are copied, so the clone's unknown-name lists are independent of the
            // source's.
            _unknownVariables.AddRange(unknownVariables);
            _unknownFunctions.AddRange(unknownFunctions);
        }

        /// <summary>
        ///     Makes an deep copy of an ExpressionEvaluator instance.
        /// </summary>
        /// <returns>A reference to the copy</returns>
        public ExpressionEvaluator Clone()
        {
            // The culture, variables and functions are cloned so the copy's settings can change
            // without affecting this instance. How deep TokenMap and FunctionTable copy is up to
            // their own Clone methods.
            ExpressionEvaluator evaluator = new ExpressionEvaluator((CultureInfo) _cultureInfo.Clone(), _variables.Clone(),
                _functionTable.Clone(), _unknownVariables, _unknownFunctions)
            {
                AdditionalValidVariableCharacters = AdditionalValidVariableCharacters
            };

            return evaluator;
        }

        /// <summary>
        ///     Find unknown variables and function names in an expression.
        /// </summary>
        /// <returns>
        ///     An Unknowns object that contains the unknown functions and variables.
        /// </returns>
        /// <param name="expression">The expression to be checked.</param>
        public Unknowns FindUnknownFunctionsAndVariables(string expression)
        {
            // The postfix result is discarded. The call runs only to fill the unknown lists, and
            // syntax errors still throw.
            ConvertInfix2Postfix(expression, false);

            return new Unknowns(_unknownFunctions, _unknownVariables);
        }

        /// <summary>
        ///     Evaluates the specified expression. The expression is evaluated
        ///     from left to right, with priority for multiplication and division before adition and
        ///     substraction. The returned value is a Token.
        /// </summary>
        public Token Evaluate(string expression)
        {
            TokenStack postfixExpression = ConvertInfix2Postfix(expression, true);
            Token result = EvaluatePostfixExpression(expression, postfixExpression);

            return result;
        }

        /// <summary>
        ///     Evaluates the specified expression, tries to return a number. If the expression returns
        ///     a non numeric token type, an exception is thrown.
        /// </summary>
        public double EvaluateNumber(string expression)
        {
            Token token = Evaluate(expression);

            // Non-numeric results, including error tokens, are handled by GetNumber, so this
            // method does not check for errors itself.
            return token.GetNumber(_cultureInfo.NumberFormat);
        }

        /// <summary>
        ///     Evaluates the specified expression, tries to return a boolean. If the expression returns
        ///     a non boolean token type, an exception is thrown.
        /// </summary>
        public bool EvaluateBoolean(string expression)
        {
            Token token = Evaluate(expression);

            return token.GetBoolean();
        }

        /// <summary>
        ///     Evaluates the specified expression, tries to return a string. If the expression evaluates
        ///     to an error token, an exception is thrown.
        /// </summary>
        public string EvaluateString(string expression)
        {
            Token token = Evaluate(expression);
            // Error tokens are turned into exceptions here because GetString could otherwise
            // return text for them.
            if (token.IsError())
            {
                throw new ExpressionEvaluatorException(token.ExceptionType, token.ParentExpression, token);
            }

            return token.GetString();
        }

        /// <summary>
        ///     Evaluates the specified expression, wrapped in a TryCatch.  Returns true if the expression can be evaluate to a number.  Will NOT throw an error.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public bool TryEvaluateNumber(string expression, out double result)
        {
            try
            {
                Token token = Evaluate(expression);
                return token.TryGetNumber(out result, NumberFormat);
            }
            catch
            {
                result = 0;
                return false;
            }
        }

        /// <summary>
        ///     Overload. Sets or modifies a variable/value to the variable list.
        /// </summary>
        /// <param name="name">The variable name.</param>
        /// <param name="value">The value.</param>
        public void SetVariableValue(string name, double value)
        {
            _variables.SetVariableValue(name, new Token(value));
        }

        /// <summary>
        ///     Overload. Sets or modifies a variable/value to the variable list.
        /// </summary>
        /// <param name="name">The variable name.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public void SetVariableValue(string name, bool value)
        {
            _variables.SetVariableValue(name, new Token(value));
        }

        /// <summary>
        ///     Overload. Sets or modifies a variable/value to the variable list.
        /// </summary>
        /// <param name="name">The variable name.</param>
        /// <param name="value">The string value.</param>
        public void SetVariableValue(string name, string value)
        {
            _variables.SetVariableValue(name, new Token(value));
        }

        /// <summary>
        ///     Overload. Sets or modifies a variable/value to the variable list.
        /// </summary>
        /// <param name="name">The variable name.</param>
        /// <param name="value">The token value.</param>
        public void SetVariableValue(string name, Token value)
        {
            _variables.SetVariableValue(name, value);
        }

        /// <summary>
        ///     Gets the next token.
        /// </summary>
        /// <param name="expressionParser">The expression parser.</param>
        /// <returns>The new Token.</returns>
        private Token GetToken(StringParser expressionParser)
        {
            Token token = new Token();

            expressionParser.WindToNonWhiteSpaceChar();
            token.TokenStartCharIndex = expressionParser.CurrentCharIndex;

            // The list separator is checked before the switch because it depends on the culture.
            // With a culture whose separator is ';', a ',' is instead handed to the number or name
            // parser.
            if (expressionParser.CurrentChar == _listSeparatorChar)
            {
                token.SetTokenType(TokenTypes.ParameterSeparator, _listSeparatorChar);

                expressionParser.NextChar();
                return token;
            }

            string quotedString;

            switch (expressionParser.CurrentChar)
            {
                // The parser reports '\0' at end of input, so a literal NUL inside the text also
                // ends the expression.
                case '\0':
                    token.SetTokenType(TokenTypes.EndOfExpression, "");
                    return token;
                case '(':
                    token.SetTokenType(TokenTypes.LeftParenthesis, "(");
                    expressionParser.NextChar();
                    return token;
                case ')':
                    token.SetTokenType(TokenTypes.RightParenthesis, ")");
                    expressionParser.NextChar();
                    return token;
                case '+':
                case '-':
                    token.SetTokenType(TokenTypes.DualOperator, expressionParser.CurrentChar);
                    expressionParser.NextChar();
                    return token;
                case '*':
                case '/':
                case '=':
                case '^':
                    token.SetTokenType(TokenTypes.BinaryOperator, expressionParser.CurrentChar);
                    expressionParser.NextChar();
                    return token;
                case '<':
                    // Two-character operators are recognised by peeking. The extra NextChar inside
                    // each case together with the shared one after the switch consumes both
                    // characters.
                    switch (expressionParser.PeekChar(1))
                    {
                        case '=':
                            token.SetTokenType(TokenTypes.BinaryOperator, "<=");
                            expressionParser.NextChar();
                            break;
                        case '>':
                            token.SetTokenType(TokenTypes.BinaryOperator, "<>");
                            expressionParser.NextChar();
                            break;
                        default:
                            token.SetTokenType(TokenTypes.BinaryOperator, "<");
                            break;
                    }

                    expressionParser.NextChar();
                    return token;
                case '>':
                    if (expressionParser.PeekChar(1) == '=')
                    {
                        token.SetTokenType(TokenTypes.BinaryOperator, ">=");
                        expressionParser.NextChar();
                    }
                    else
                    {
                        token.SetTokenType(TokenTypes.BinaryOperator, ">");
                    }

                    expressionParser.NextChar();
                    return token;
                case '"':
                    if (!expressionParser.TryGetQuotedString(out quotedString))
                    {
                        throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.MissingEndOfQuote,
                            expressionParser);
                    }

                    token.SetValue(quotedString);
                    return token;
                default:
                    return HandleMultiCharacterToken(expressionParser, token);
            }
        }

        /// <summary>
        ///     Handles the token when it's multi-character or it's unknown without preceding quotes.
        /// </summary>
        /// <param name="expressionParser">The expression parser.</param>
        /// <param name="token">The token.</param>
        /// <returns>
        ///     The new Token.
        /// </returns>
        /// <exception cref="ExpressionEvaluatorException">
        ///     Invalid character encountered: '{0}'.
        /// </exception>
        private Token HandleMultiCharacterToken(StringParser expressionParser, Token token)
        {
            double number;
            string name;
            int startPos = expressionParser.CurrentCharIndex;

            // Numbers are tried before names, so text starting with a digit is read as a number
            // first. The parse uses the culture's decimal separator.
            if (expressionParser.TryGetDouble(out number))
            {
                token.SetValue(number);
                return token;
            }

            if (!expressionParser.TryGetName(out name))
            {
                throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.InvalidCharacter,
                    expressionParser);
            }

            string upperName = name.ToUpperInvariant();

            // A name is a function call only if '(' follows it immediately, with no space between.
            if (expressionParser.CurrentChar == '(')
            {
                int numberOfParameters;
                bool variableNumberOfFunctionParameters;
                bool isErrorHandlingFunction;

                if (_functionTable.ContainsFunction(upperName, out numberOfParameters,
                    out variableNumberOfFunctionParameters, out isErrorHandlingFunction))
                {
                    token.SetTokenType(TokenTypes.FunctionOperator, name);
                    token.NumberOfFunctionParameters = numberOfParameters;
                    token.VariableNumberOfFunctionParameters = variableNumberOfFunctionParameters;
                    token.IsErrorHandlingFunction = isErrorHandlingFunction;
                }
                else
                {
                    // An unknown function accepts any number of parameters here. Whether it exists
                    // is decided at evaluation time by the UnknownFunction event.
                    token.SetTokenType(TokenTypes.FunctionOperator, name);
                    token.NumberOfFunctionParameters = 0;
                    token.VariableNumberOfFunctionParameters = true;
                    token.Unknown = true;
                }

                expressionParser.NextChar();
                return token;
            }
            
            // Word operators are matched case-insensitively, so "and", "And" and "AND" are the
            // same. A variable named AND, OR, XOR or MOD cannot be referenced.
            switch (upperName)
            {
                case "AND":
                case "OR":
                case "XOR":
                    token.SetTokenType(TokenTypes.BinaryOperator, upperName);
                    return token;
                case "MOD":
                    token.SetTokenType(TokenTypes.BinaryOperator, upperName);
                    return token;
            }

            // GetVariableValue replaces the token, so the start index is restored below on both
            // paths.
            if (!_variables.GetVariableValue(name, out token))
            {
                //Set token to unknown.
                token = Token.CreateNA(name);
                token.Unknown = true;
            }

            token.TokenStartCharIndex = startPos;
            return token;
        }

        /// <summary>
        ///     Compares the doubles to the specified precision.
        /// </summary>
        /// <param name="value1">The value one.</param>
        /// <param name="value2">The value two.</param>
        /// <param name="precision">The precision.</param>
        /// <returns>
        /// -1 if value1 is smaller, 0 if they can be considered equal, or 1 if value1 is larger.
        /// </returns>
        internal static int CompareDoubles(double value1, double value2, int precision)
        {
            // Conversion.Int floors toward negative infinity, so 0.05 gets order -2 and 500 gets
            // order 2. Zero is special-cased because Log10(0) is negative infinity.
            double largest = Math.Max(Math.Abs(value1), Math.Abs(value2));
            double order = largest == 0 ? 0 : Conversion.Int(Math.Log10(largest));

            // Values count as equal when they differ by less than one unit in the last compared
            // digit of the larger magnitude. With precision 10, 123.456 has order 2, so the
            // tolerance is 10^(2-10+1) = 1e-7. Values that straddle a power of ten, such as
            // 9.99999999999 and 10, can therefore still be treated as equal.
            if (Math.Abs(value1 - value2) < Math.Pow(10, order - precision + 1))
            {
                return 0;
            }

            // Equality was ruled out above, so any remaining difference is resolved by an exact
            // comparison. NaN operands fall through to 1.
            return value1 < value2 ? -1 : 1;
        }

        /// <summary>
        ///     Adds the basic math variables (pi and e) and the boolean constants.
        /// </summary>
        private void AddBasicMathVariables()
        {
            _variables.SetVariableValue("pi", new Token(Math.PI));
            _variables.SetVariableValue("e", new Token(Math.E));

            _variables.SetVariableValue("true", new Token(true));
            _variables.SetVariableValue("false", new Token(false));
        }

        /// <summary>
        ///     Converts an infix expression's parameters to a post-fix expression.
        /// </summary>
        /// <param name="expressionParser">The expression parser.</param>
        /// <param name="functionToken">The function token.</param>
        /// <param name="postfixStack">The postfix stack.</param>
        /// <param name="fireEvents">if set to <c>true</c> [fire events].</param>
        /// <param name="missingItemsDictionary">The missing items dictionary.</param>
        private void ConvertInfixFunctionParameters2Postfix(StringParser expressionParser, Token functionToken,
            TokenStack postfixStack, bool fireEvents, StringDictionary missingItemsDictionary)
        {
            int numberOfParametersFoundSoFar = 0;

            bool stillMoreParametersToFind;

            // The ParameterList marker is emitted before the arguments. It shares functionToken as
            // its associated token, which lets the evaluator find the call's boundaries, including
            // during error recovery.
            Token parameterListToken =
                new Token(TokenTypes.ParameterList, "|", functionToken)
                {
                    IsErrorHandlingFunction = functionToken.IsErrorHandlingFunction
                };

            postfixStack.Put(parameterListToken);

            expressionParser.WindToNonWhiteSpaceChar();

            // An immediate ')' means a call with no arguments. The loop below is skipped, and the
            // count stays 0, which fails below if the function needs parameters.
            if (expressionParser.PeekChar(0) == ')')
            {
                //empty function parameters.
                Token token = GetToken(expressionParser);
                if (token.TokenType != TokenTypes.RightParenthesis)
                {
                    throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType
                        .InternalErrorInvalidFunctionParameterDefinition,
                        expressionParser.StringToBeParsed, token);
                }

                stillMoreParametersToFind = false;
            }
            else
            {
                stillMoreParametersToFind = true;
            }

            while (stillMoreParametersToFind)
            {
                numberOfParametersFoundSoFar++;

                TokenTypes tokenType;

                tokenType = ConvertInfixSubExpression2Postfix(expressionParser, postfixStack, fireEvents,
                    missingItemsDictionary);

                switch (tokenType)
                {
                    case TokenTypes.RightParenthesis:
                        stillMoreParametersToFind = false;
                        break;
                    case TokenTypes.ParameterSeparator:
                        // The count is checked on each separator, so surplus arguments are
                        // rejected as soon as one too many is seen.
                        if (!functionToken.VariableNumberOfFunctionParameters &&
                            numberOfParametersFoundSoFar > functionToken.NumberOfFunctionParameters)
                        {
                            throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.TooManyFunctionParameters,
                                expressionParser);
                        }

                        postfixStack.Put(new Token(TokenTypes.ParameterSeparator,
                            _listSeparatorChar.ToString(CultureInfo.InvariantCulture), functionToken));
                        break;
                    // Any other ending, such as end of input inside the call, is an error. It is
                    // reported as a missing parameter when too few were read, otherwise as a
                    // missing ')'.
                    default:
                    {
                        if (numberOfParametersFoundSoFar < functionToken.NumberOfFunctionParameters)
                        {
                            throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType
                                .MissingFunctionParameter, expressionParser);
                        }

                        throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.ExpectedRightParentesis,
                            expressionParser);
                    }
                }
            }

            if (numberOfParametersFoundSoFar < functionToken.NumberOfFunctionParameters)
            {
                throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.MissingFunctionParameter,
                    expressionParser);
            }

            if (!functionToken.VariableNumberOfFunctionParameters &&
                numberOfParametersFoundSoFar > functionToken.NumberOfFunctionParameters)
            {
                throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.TooManyFunctionParameters,
                    expressionParser);
            }

            // The actual argument count replaces the declared one. For variable-count and unknown
            // functions, the declared count only served as a minimum.
            functionToken.NumberOfFunctionParameters = numberOfParametersFoundSoFar;
        }

        /// <summary>
        ///     Converts an infix sub expression into a postfix expression.
        /// </summary>
        /// <param name="expressionParser">The expression parser.</param>
        /// <param name="postfixStack">The postfix stack.</param>
        /// <param name="fireEvents">if set to <c>true</c> [fire events].</param>
        /// <param name="missingItemsDictionary">The missing items dictionary.</param>
        /// <returns>
        ///     The type of the sub expression.
        /// </returns>
        private TokenTypes ConvertInfixSubExpression2Postfix(StringParser expressionParser, TokenStack postfixStack,
            bool fireEvents, StringDictionary missingItemsDictionary)
        {
            TokenStack operatorStack = new TokenStack();
            ExpressionStates state = ExpressionStates.None;
            int numberOfParenteses = 0;

            for (;;)
            {
                Token token = GetToken(expressionParser);

                bool tokenAlreadyHandled = false;

                if (token.TokenType == TokenTypes.DualOperator)
                {
                    state = FindTokenTypeForDualOperator(expressionParser, state, token, operatorStack, ref tokenAlreadyHandled);

                    if (tokenAlreadyHandled)
                    {
                        continue;
                    }
                }

                switch (token.TokenType)
                {
                    // A separator ends a sub-expression just like end of input. Each function
                    // parameter is converted as its own sub-expression and returns this token type
                    // to the parameter loop.
                    case TokenTypes.EndOfExpression:
                    case TokenTypes.ParameterSeparator:
                        if (state != ExpressionStates.Operand)
                        {
                            throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.OperandExpected,
                                expressionParser);
                        }

                        // Returning from inside an open '(' would leave it on the operator stack,
                        // so it is reported as a missing ')'.
                        if (numberOfParenteses > 0)
                        {
                            throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType
                                .ExpectedRightParentesis, expressionParser);
                        }

                        while (!operatorStack.IsEmpty())
                        {
                            postfixStack.Put(operatorStack.Pop());
                        }

                        return token.TokenType;
                    case TokenTypes.LeftParenthesis:
                        if (state == ExpressionStates.Operand)
                        {
                            throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.OperatorExpected,
                                expressionParser);
                        }

                        // After a unary sign, a parenthesis starts its operand. The state switches
                        // to Operator so the sign stays on the stack until the group is closed.
                        if (state == ExpressionStates.UnaryOperator)
                        {
                            state = ExpressionStates.Operator;
                        }

                        operatorStack.Push(token);
                        numberOfParenteses++;
                        break;
                    case TokenTypes.RightParenthesis:
                        if (state != ExpressionStates.Operand)
                        {
                            throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.OperandExpected,
                                expressionParser);
                        }

                        if (HandleRightParenthesisInSubexpression(postfixStack, numberOfParenteses, operatorStack))
                        {
                            return TokenTypes.RightParenthesis;
                        }

                        numberOfParenteses--;
                        state = ExpressionStates.Operand;
                        break;
                    case TokenTypes.UnaryOperator:
                        if (state == ExpressionStates.Operand)
                        {
                            throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.OperandNotExpected,
                                expressionParser);
                        }

                        PopOperators(postfixStack, operatorStack, token);
                        operatorStack.Push(token);
                        state = ExpressionStates.Operator;
                        break;
                    case TokenTypes.BinaryOperator:
                        if (state != ExpressionStates.Operand)
                        {
                            throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.OperandExpected,
                                expressionParser);
                        }

                        PopOperators(postfixStack, operatorStack, token);
                        operatorStack.Push(token);
                        state = ExpressionStates.Operator;
                        break;
                    case TokenTypes.FunctionOperator:
                        if (state == ExpressionStates.Operand)
                        {
                            throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.OperandNotExpected,
                                expressionParser);
                        }

                        if (!token.AreFunctionParametersValid())
                        {
                            throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType
                                .InternalErrorInvalidFunctionParameterDefinition, expressionParser);
                        }

                        // Pending operators are flushed before the call, so in "2*f(x)" the call
                        // is emitted as a whole operand and the '*' stays stacked until after it.
                        PopOperators(postfixStack, operatorStack, token);
                        ConvertInfixFunctionParameters2Postfix(expressionParser, token, postfixStack, fireEvents,
                            missingItemsDictionary);

                        if (token.Unknown)
                        {
                            //This function appeared in this expression, but there is
                            //no record of it in the function list. Report it. 
                            string s = token.GetString() + "()";
                            // Unknown functions are stored with a "()" suffix so
                            // ConvertInfix2Postfix can tell them apart from variables. Keys are
                            // lower-cased, so names differing only by case are reported once,
                            // under the first spelling seen.
                            if (!missingItemsDictionary.ContainsKey(s.ToLower(_cultureInfo)))
                            {
                                missingItemsDictionary.Add(s.ToLower(_cultureInfo), s);
                            }
                        }

                        postfixStack.Put(token);
                        state = ExpressionStates.Operand;
                        break;
                    case TokenTypes.Operand:
                        if (token.Unknown)
                        {
                            token = ResolveUnknownVariable(expressionParser, fireEvents, missingItemsDictionary, token);
                        }

                        postfixStack.Put(token);
                        state = ExpressionStates.Operand;
                        break;
                    default:
                        throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType
                            .InternalErrorUnrecognizedTokenType, expressionParser);
                }
            }
        }

        private Token ResolveUnknownVariable(StringParser expressionParser, bool fireEvents,
            StringDictionary missingItemsDictionary, Token token)
        {
            string varName = token.GetString();

            //This variable appeared in this expression, but there is
            //no record of it in the variable list.
            if (fireEvents)
            {
                //Try to get it by firing an event.
                //Note: The event is ONLY fired while evaluating expressions, 
                //      NOT when finding unknown variables.
                UnknownVariableEventArgs args = new UnknownVariableEventArgs(varName);
                Logger.Info($"RaiseEvent UnknownVariable name={varName}");
                UnknownVariable?.Invoke(this, args);

                if (args.IsDefined())
                {
                    // The event callback knows the variable
                    if (Logger.IsInfoEnabled)
                    {
                        Logger.Info($" UnknownVariable returned {args.ReturnValue}");
                    }

                    // Check for valid return value
                    if (args.ReturnValue.IsNumber() || args.ReturnValue.IsString() || args.ReturnValue.IsBoolean())
                    {
                        //valid return
                        token = args.ReturnValue;
                    }
                    else
                    {
                        throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.InvalidVariableValueReturned,
                            expressionParser.StringToBeParsed, token);
                    }
                }
                else
                {
                    // The event callback does not know the variable (default value was returned)
                    if (!missingItemsDictionary.ContainsKey(varName.ToLower(_cultureInfo)))
                    {
                        //Add to the list of unknown variables.
                        missingItemsDictionary.Add(varName.ToLower(_cultureInfo), varName);
                    }
                }
            }
            else
            {
                //Only add it to the list of unknown variables.
                if (!missingItemsDictionary.ContainsKey(varName.ToLower(_cultureInfo)))
                {
                    missingItemsDictionary.Add(varName.ToLower(_cultureInfo), varName);
                }
            }

            return token;
        }

        /// <summary>
        ///     Pops precedent operators off the evaluation stack.
        /// </summary>
        /// <param name="postfixStack">The postfix stack.</param>
        /// <param name="operatorStack">The operator stack.</param>
        /// <param name="token">The token.</param>
        private static void PopOperators(TokenStack postfixStack, TokenStack operatorStack, Token token)
        {
            while (!operatorStack.IsEmpty())
            {
                Token operatorToken = operatorStack.Peek();

                // Standard shunting-yard: stacked operators of higher priority, or equal priority
                // when the incoming operator is left-associative, are emitted first. An open
                // parenthesis acts as a barrier. For "2-3-4" this yields "2 3 - 4 -", giving -5.
                if (operatorToken.Priority < token.Priority ||
                    (operatorToken.Priority == token.Priority &&
                     token.IsRightAssociatedOperator()) ||
                    operatorToken.TokenType == TokenTypes.LeftParenthesis)
                {
                    break;
                }

                postfixStack.Put(operatorStack.Pop());
            }
        }

        /// <summary>
        ///     Handles the right parenthesis in subexpression.
        ///     Moves all tokens into the postfix stack until finding a left parenthesis.
        /// </summary>
        /// <returns>
        ///     True if the number of left parenthesis is zero.
        /// </returns>
        private static bool HandleRightParenthesisInSubexpression(TokenStack postfixStack, int numberOfParenteses,
            TokenStack operatorStack)
        {
            // Running out of matched '(' means this ')' closes an enclosing function call. The
            // sub-expression is flushed and the caller is told the parameter list has ended.
            if (numberOfParenteses <= 0)
            {
                //We've found one ")" too many.  This is most likely not an error, perhaps we are processing a function parameter list,
                //and couldn't know in advance when we were going to find the closing ")".

                while (!operatorStack.IsEmpty())
                {
                    //Put the rest of the tokens in the operator stack to the postfix stack.
                    postfixStack.Put(operatorStack.Pop());
                }

                return true;
            }

            while (!operatorStack.IsEmpty())
            {
                Token operatorToken = operatorStack.Pop();

                // The matching '(' is discarded and never reaches the postfix stack.
                if (operatorToken.TokenType == TokenTypes.LeftParenthesis)
                {
                    break;
                }

                postfixStack.Put(operatorToken);
            }

            return false;
        }

        /// <summary>
        ///     Finds the type of the token for a DualOperator token.
        /// </summary>
        /// <param name="expressionParser">The expression parser.</param>
        /// <param name="state">State.</param>
        /// <param name="token">The token.</param>
        /// <param name="operatorStack">The operator stack.</param>
        /// <param name="tokenAlreadyHandled">
        ///     Set to <c>true</c> if the token has already been handled.
        /// </param>
        private static ExpressionStates FindTokenTypeForDualOperator(StringParser expressionParser, ExpressionStates state,
            Token token, TokenStack operatorStack, ref bool tokenAlreadyHandled)
        {
            switch (state)
            {
                case ExpressionStates.Operand:
                    // After an operand, '+' or '-' is binary subtraction or addition.
                    token.TokenType = TokenTypes.BinaryOperator;
                    break;
                case ExpressionStates.UnaryOperator:
                    throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.DoubleUnaryOperatorsNotAllowed,
                        expressionParser);
                default:
                    {
                        if (token.IsOperator('-'))
                        {
                            // A leading '-' becomes the unary negation '±' and goes straight onto
                            // the operator stack. A leading '+' is simply dropped. Both move the
                            // state to UnaryOperator, so a second sign such as "--3" is rejected.
                            token.SetTokenType(TokenTypes.UnaryOperator, '±');
                            operatorStack.Push(token);
                            state = ExpressionStates.UnaryOperator;
                            tokenAlreadyHandled = true;
                        }
                        else if (token.IsOperator('+'))
                        {
                            state = ExpressionStates.UnaryOperator;
                            tokenAlreadyHandled = true;
                        }
                        else
                        {
                            throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.OperandExpected,
                                expressionParser);
                        }

                        break;
                    }
            }

            return state;
        }

        /// <summary>
        ///     Converts an infix expression to a postfix expression.
        /// </summary>
        /// <param name="infixExpression">The infix expression.</param>
        /// <param name="fireEvents">if set to <c>true</c> [fire events].</param>
        /// <returns>The postfix expression.</returns>
        private TokenStack ConvertInfix2Postfix(string infixExpression, bool fireEvents)
        {
            TokenStack postfixStack = new TokenStack();

            StringDictionary missingItemsDictionary = new StringDictionary();
            StringParser expressionParser = new StringParser(infixExpression, _cultureInfo.NumberFormat);

            // Both lists are rebuilt on every conversion, so they describe only the most recent
            // expression passed to Evaluate or FindUnknownFunctionsAndVariables.
            _unknownVariables.Clear();
            _unknownFunctions.Clear();

            expressionParser.AdditionalValidCharsInNames = _additionalValidVariableCharacters;

            TokenTypes tokenType = ConvertInfixSubExpression2Postfix(expressionParser, postfixStack, fireEvents,
                missingItemsDictionary);

            switch (tokenType)
            {
                case TokenTypes.EndOfExpression:
                    foreach (string s in missingItemsDictionary.Values)
                    {
                        // Entries ending in "()" were recorded as unknown functions, and the
                        // suffix is removed for reporting. Each name is inserted at the front, so
                        // the lists come out in reverse of the dictionary's enumeration order.
                        if (s.EndsWith("()", true, _cultureInfo))
                        {
                            string unknownFunction = s.Substring(0, s.Length - 2);
                            _unknownFunctions.Insert(0, unknownFunction);
                        }
                        else
                        {
                            _unknownVariables.Insert(0, s);
                        }
                    }

                    return postfixStack;
                case TokenTypes.RightParenthesis:
                    // The top-level sub-expression ended on a ')' with no open '('. That only
                    // happens for an unmatched closing parenthesis.
                    throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.UnmatchedRightParentesis,
                        expressionParser);
                case TokenTypes.ParameterSeparator:
                    throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.ListSeparatorOutsideFunction,
                        expressionParser);
                default:
                    throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.ExpectedExpressionEnd,
                        expressionParser);
            }
        }

        /// <summary>
        ///     Evaluates the postfix sub-expression.
        /// </summary>
        /// <param name="returnToken">The return token.</param>
        /// <param name="infixExpression">The infix expression.</param>
        /// <param name="postfixStack">The postfix stack.</param>
        /// <returns>
        ///     The type of the sub-expression.
        /// </returns>
        private TokenTypes EvaluatePostfixSubExpression(ref Token returnToken, string infixExpression, TokenStack postfixStack)
        {
            TokenTypes tokenType = TokenTypes.EndOfExpression;
            // Initialised so the catch blocks below can read TokenStartCharIndex even if the
            // failure happens before the first pop.
            Token token = new Token();
            TokenStack evaluationStack = new TokenStack();
            bool stop = false;

            try
            {
                while (!postfixStack.IsEmpty() && stop == false)
                {
                    token = postfixStack.Pop();

                    switch (token.TokenType)
                    {
                        case TokenTypes.Operand:
                            evaluationStack.Push(token);
                            break;
                        case TokenTypes.ParameterList:
                            EvaluatePostfixFunction(infixExpression, postfixStack, ref token, evaluationStack);
                            break;
                        // A separator ends one function parameter. The caller loops once more for
                        // the next parameter.
                        case TokenTypes.ParameterSeparator:
                            tokenType = TokenTypes.ParameterSeparator;
                            stop = true;
                            break;
                        case TokenTypes.FunctionOperator:
                            // The function token is pushed back so that EvaluatePostfixFunction
                            // can pop it after all its parameters are evaluated. Stopping here
                            // lets the caller see the end of the parameter list.
                            postfixStack.Push(token);
                            tokenType = TokenTypes.FunctionOperator;
                            stop = true;
                            break;
                        default:
                            EvaluatePostfixBinaryOperator(infixExpression, token, evaluationStack);
                            break;
                    }
                }
            }
            catch (ExpressionEvaluatorException e)
            {
                ExpressionEvaluatorException exc = new ExpressionEvaluatorException(e.Type, e)
                {
                    ExpressionText = infixExpression
                };

                throw exc;
            }
            catch (DivideByZeroException e)
            {
                ExpressionEvaluatorException exc = new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.DivideByZero, e)
                {
                    ExpressionText = infixExpression,
                    OffendingExpressionCharIndex = token.TokenStartCharIndex
                };

                throw exc;
            }
            catch (Exception e)
            {
                ExpressionEvaluatorException exc = new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.EvaluationException, e)
                {
                    ExpressionText = infixExpression,
                    OffendingExpressionCharIndex = token.TokenStartCharIndex
                };

                throw exc;
            }

            // A well-formed sub-expression leaves exactly one value. Anything left over means the
            // postfix stream did not match the operator arity.
            returnToken = evaluationStack.Pop();

            if (returnToken.IsError())
            {
                returnToken.ParentExpression = infixExpression;
            }

            if (!evaluationStack.IsEmpty())
            {
                throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.PostfixEvaluationStackIsNotEmpty, infixExpression, returnToken);
            }

            return tokenType;
        }

        /// <summary>
        ///     Evaluates the postfix function.
        /// </summary>
        /// <param name="infixExpression">The infix expression.</param>
        /// <param name="postfixStack">The postfix stack.</param>
        /// <param name="token">The token.</param>
        /// <param name="evaluationStack">The evaluation stack.</param>
        /// <exception cref="ExpressionEvaluatorException">
        ///     Specified function not found in postfix stack.
        /// </exception>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void EvaluatePostfixFunction(string infixExpression, TokenStack postfixStack, ref Token token, TokenStack evaluationStack)
        {
            TokenArray parameterTokens = new TokenArray();

            TokenTypes postFixTokenType;
            Token parameterToken = null;

            // The function token directly follows its ParameterList marker only when the call had
            // no parameters, as in f(). In that case no sub-expression is evaluated and the
            // function is called with an empty parameter array.
            Token peekToken = postfixStack.Peek();

            if (peekToken.TokenType == TokenTypes.FunctionOperator)
            {
                postFixTokenType = TokenTypes.FunctionOperator;
            }
            else
            {
                if (token.IsErrorHandlingFunction)
                {
                    do
                    {
                        try
                        {
                            postFixTokenType = EvaluatePostfixSubExpression(ref parameterToken, infixExpression, postfixStack);
                        }
                        catch (Exception e)
                        {
                            // The error-handling function's parameter failed. Discard postfix
                            // tokens until the next separator or the closing function token that
                            // belongs to this call, so evaluation can resume at the next
                            // parameter. The failure then becomes an error-valued parameter
                            // instead of aborting the whole expression.
                            Token errorHandlingToken = token.GetAssociatedToken();
                            Token token1;

                            do
                            {
                                token1 = postfixStack.Pop();
                                postFixTokenType = token1.TokenType;

                                // The function operator itself is reached when the failing
                                // parameter was the last one. Push it back so the code below can
                                // still pop and call the function.
                                if (ReferenceEquals(token1, errorHandlingToken))
                                {
                                    postfixStack.Push(token1);
                                    break;
                                }

                            } while (!ReferenceEquals(token1.GetAssociatedToken(), errorHandlingToken));

                            parameterToken = new Token(e);
                        }

                        // Parameters are collected in postfix order, left to right, one per
                        // separator, plus the last one.
                        parameterTokens.Add(parameterToken);
                    } while (postFixTokenType == TokenTypes.ParameterSeparator);
                }
                else
                {
                    do
                    {
                        postFixTokenType = EvaluatePostfixSubExpression(ref parameterToken, infixExpression, postfixStack);
                        parameterTokens.Add(parameterToken);
                    } while (postFixTokenType == TokenTypes.ParameterSeparator);
                }
            }

            if (postFixTokenType == TokenTypes.FunctionOperator)
            {
                Token retVal;
                Token functionToken = postfixStack.Pop();

                token = functionToken;

                // Registered functions take precedence. Only a name missing from the table is
                // offered to the UnknownFunction event.
                if (_functionTable.ContainsFunction(functionToken.GetString()))
                {
                    retVal = _functionTable.Evaluate(functionToken.GetString(), this, parameterTokens);
                }
                else
                {
                    //The function wasn't found, is there an event handler that whats to own it?
                    string funcName = functionToken.GetString();

                    UnknownFunctionEventArgs args = new UnknownFunctionEventArgs(funcName, parameterTokens);
                    Logger.Info($"RaiseEvent UnknownFunction name={funcName}");
                    UnknownFunction?.Invoke(this, args);

                    if (args.IsDefined())
                    {
                        //The event responded
                        if (Logger.IsInfoEnabled)
                        {
                            Logger.Info($" UnknownFunction returned {args.ReturnValue}");
                        }

                        //Check for valid return value
                        if (args.ReturnValue.IsNumber() || args.ReturnValue.IsString() || args.ReturnValue.IsBoolean())
                        {
                            //valid return
                            retVal = args.ReturnValue;
                        }
                        else
                        {
                            //invalid return
                            functionToken.MarkError(ExpressionEvaluatorExceptionType
                                .InvalidUnknownFunctionReturnValue);
                            evaluationStack.Push(functionToken.GetErrorToken());

                            return;
                        }
                    }
                    else
                    {
                        //no event response
                        functionToken.MarkError(ExpressionEvaluatorExceptionType.UnknownFunction, $"Unknown function: {funcName}()");
                        evaluationStack.Push(functionToken.GetErrorToken());

                        return;
                    }
                }

                evaluationStack.Push(retVal);
            }
            else
            {
                throw new ExpressionEvaluatorException(
                    ExpressionEvaluatorExceptionType.InternalErrorMissingFunctionOnPostfixStack);
            }
        }

        /// <summary>
        ///     Tries to get binary operator operands. Returns false if either of them can't be converted
        ///     to a number.
        /// </summary>
        /// <param name="value1">The value1.</param>
        /// <param name="value2">The value2.</param>
        /// <param name="t1">The t1.</param>
        /// <param name="t2">The t2.</param>
        /// <returns>
        ///     False if either of them can't be converted to a number.
        /// </returns>
        private bool TryGetBinaryOperatorOperands(out double value1, ref double value2, Token t1, Token t2)
        {
            return t1.TryGetNumber(out value1, _cultureInfo.NumberFormat) &&
                   t2.TryGetNumber(out value2, _cultureInfo.NumberFormat);
        }

        /// <summary>
        ///     Tries to get binary operator operands. Returns false if either of them can't be converted
        ///     to a string.
        /// </summary>
        /// <param name="value1">The value1.</param>
        /// <param name="value2">The value2.</param>
        /// <param name="t1">The t1.</param>
        /// <param name="t2">The t2.</param>
        /// <returns>
        ///     False if either of them can't be converted to a string.
        /// </returns>
        private bool TryGetBinaryOperatorOperands(out string value1, ref string value2, Token t1, Token t2)
        {
            return t1.TryGetString(out value1, _cultureInfo.NumberFormat) &&
                   t2.TryGetString(out value2, _cultureInfo.NumberFormat);
        }

        /// <summary>
        ///     Function doing the calculation if both operators are convertible to numbers, otherwise
        ///     it returns the first error token.
        /// </summary>
        /// <param name="func">The function.</param>
        /// <param name="destinationToken">
        ///     The destination token which value will be changed.
        /// </param>
        /// <param name="t2">Token 2.</param>
        /// <param name="t1">Token 1.</param>
        /// <returns>
        ///     Returns the push token for numeric binary operator (destination token is a cloned instance).
        /// </returns>
        private Token GetPushTokenForNumericBinaryOperator(Func<double, double, double> func, Token destinationToken,
            Token t2, Token t1)
        {
            double value1;
            double value2 = default(double);

            if (TryGetBinaryOperatorOperands(out value1, ref value2, t1, t2))
            {
                destinationToken.SetValue(func(value1, value2));
                return destinationToken;
            }

            //One value or both were invalid, return the first error token
            return Token.GetFirstErrorToken(t1, t2);
        }

        /// <summary>
        ///     Gets the push token for numeric compare.
        /// </summary>
        /// <param name="func">The function.</param>
        /// <param name="destinationToken">The destination token which value will be changed.</param>
        /// <param name="t1">The t1.</param>
        /// <param name="t2">The t2.</param>
        /// <returns>
        ///     Returns the push token for numeric binary compare operator (destination token is a cloned instance).
        /// </returns>
        private Token GetPushTokenForNumericCompare(Func<double, double, bool> func, Token destinationToken,
            Token t1, Token t2)
        {
            double value1;
            double value2 = default(double);

            if (TryGetBinaryOperatorOperands(out value1, ref value2, t1, t2))
            {
                destinationToken.SetValue(func(value1, value2));
                return destinationToken;
            }

            //One value or both were invalid, return the first error token
            return Token.GetFirstErrorToken(t1, t2);
        }

        /// <summary>
        ///     Gets the push token for string compare.
        /// </summary>
        /// <param name="func">The function.</param>
        /// <param name="destinationToken">The destination token which value will be changed.</param>
        /// <param name="t1">The t1.</param>
        /// <param name="t2">The t2.</param>
        /// <returns>
        ///     Returns the push token for binary string compare operator (destination token is a cloned instance).
        /// </returns>
        private Token GetPushTokenForStringCompare(Func<string, string, bool> func, Token destinationToken,
            Token t1, Token t2)
        {
            string value1;
            string value2 = null;

            if (TryGetBinaryOperatorOperands(out value1, ref value2, t1, t2))
            {
                destinationToken.SetValue(func(value1, value2));
                return destinationToken;
            }

            //One value or both were invalid, return the first error token
            return Token.GetFirstErrorToken(t1, t2);
        }

        /// <summary>
        ///     Gets the result token for boolean function.
        /// </summary>
        /// <param name="func">The function.</param>
        /// <param name="destinationToken">
        ///     The destination token which value will be changed.
        /// </param>
        /// <param name="t1">Token 1.</param>
        /// <param name="t2">The t2.</param>
        /// <returns>Destination token with changed boolean value.</returns>
        private static Token GetResultTokenForBooleanFunction(Func<bool, bool, bool> func, Token destinationToken,
            Token t1, Token t2)
        {
            bool b1;
            bool b2;

            if (t1.TryGetBoolean(out b1) && t2.TryGetBoolean(out b2))
            {
                destinationToken.SetValue(func(b1, b2));
                return destinationToken;
            }

            //One value or both were invalid, return the first error token
            return Token.GetFirstErrorToken(t1, t2);
        }

        /// <summary>
        ///     Gets the push token for binary boolean operator.
        /// </summary>
        /// <param name="operands">The operands.</param>
        /// <param name="func">The function.</param>
        /// <param name="destinationToken">
        ///     The destination token which value will be changed.
        /// </param>
        /// <returns>
        ///     Returns the push token for binary boolean operator (destination token is a cloned instance).
        /// </returns>
        private static Token GetPushTokenForBinaryBooleanOperator(TokenStack operands,
            Func<bool, bool, bool> func,
            Token destinationToken)
        {
            Token t2 = operands.Pop();
            Token t1 = operands.Pop();

            return GetResultTokenForBooleanFunction(func, destinationToken, t1, t2);
        }

        /// <summary>
        ///     Performs the division.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="token1">The token1.</param>
        /// <param name="token2">The token2.</param>
        /// <returns>Division result token.</returns>
        private Token PerformDivision(Token token, Token token1, Token token2)
        {
            double divisor = default(double);
            double divident;

            if (TryGetBinaryOperatorOperands(out divident, ref divisor, token1, token2))
            {
                // Division by exactly zero produces an error token instead of infinity. Only this
                // operator checks for it.
                if (divisor == 0)
                {
                    // Divide by zero error encountered, return an error token
                    token2.MarkError(ExpressionEvaluatorExceptionType.DivideByZero);
                    token = token2.GetErrorToken();
                }
                else
                {
                    token.SetValue(divident / divisor);
                }
            }
            else
            {
                token = Token.GetFirstErrorToken(token1, token2);
            }

            return token;
        }

        /// <summary>
        ///     Gets the push token for binary compare operator.
        /// </summary>
        /// <param name="stringCompare">The string compare.</param>
        /// <param name="numberCompare">The number compare.</param>
        /// <param name="operands">The operands.</param>
        /// <param name="destinationToken">
        ///     The destination token which value will be changed.
        /// </param>
        /// <returns>
        ///     Returns push token for binary operator (destination token is a cloned instance).
        /// </returns>
        private Token GetPushTokenForBinaryCompare(Func<string, string, bool> stringCompare,
            Func<double, double, bool> numberCompare, TokenStack operands, Token destinationToken)
        {
            Token t2 = operands.Pop();
            Token t1 = operands.Pop();

            // Error operands are propagated unchanged, left side first, before any comparison is
            // attempted.
            if (t1.IsError())
            {
                return t1;
            }

            if (t2.IsError())
            {
                return t2;
            }

            // Numeric comparison is used only when both sides convert to numbers. Otherwise both
            // sides are compared as text, so "10" < "9" as strings happens only if one side is
            // non-numeric.
            if (t1.IsNumberOrCanBeConvertedToNumber(_cultureInfo.NumberFormat) &&
                t2.IsNumberOrCanBeConvertedToNumber(_cultureInfo.NumberFormat))
            {
                return GetPushTokenForNumericCompare(numberCompare, destinationToken, t1, t2);
            }

            return GetPushTokenForStringCompare(stringCompare, destinationToken, t1, t2);
        }

        /// <summary>
        ///     Evaluates the postfix operator.
        /// </summary>
        /// <param name="infixExpression">The infix expression.</param>
        /// <param name="token">The token.</param>
        /// <param name="evaluationStack">The evaluation stack.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void EvaluatePostfixBinaryOperator(string infixExpression, Token token, TokenStack evaluationStack)
        {
            Token value1;

            switch (token.GetString())
            {
                case "-":
                    // The pops are evaluated left to right: the first pop is the right operand and
                    // is passed as t2, and the second pop is passed as t1. This is why
                    // GetPushTokenForNumericBinaryOperator takes (t2, t1). For "5-3" it computes
                    // 5-3, not 3-5.
                    Func<double, double, double> subFunc = (v1, v2) => { return v1 - v2; };
                    token = GetPushTokenForNumericBinaryOperator(subFunc, token, evaluationStack.Pop(), evaluationStack.Pop());
                    evaluationStack.Push(token);
                    break;
                case "+":
                    Func<double, double, double> addFunc = (v1, v2) => { return v1 + v2; };
                    token = GetPushTokenForNumericBinaryOperator(addFunc, token, evaluationStack.Pop(), evaluationStack.Pop());
                    evaluationStack.Push(token);
                    break;
                case "*":
                    Func<double, double, double> mulFunc = (v1, v2) => { return v1 * v2; };
                    token = GetPushTokenForNumericBinaryOperator(mulFunc, token, evaluationStack.Pop(), evaluationStack.Pop());
                    evaluationStack.Push(token);
                    break;
                case "/":
                    {
                        // The right operand is popped first because it was pushed last. The
                        // divisor must be taken before the dividend.
                        Token t2 = evaluationStack.Pop();
                        value1 = evaluationStack.Pop();

                        token = PerformDivision(token, value1, t2);
                        evaluationStack.Push(token);
                        break;
                    }
                    
                case "^":
                    // Math.Pow returns NaN or infinity rather than throwing, for example for
                    // (-8)^(1/3) or 0^-1. Those values are pushed as ordinary numbers.
                    Func<double, double, double> powerFunc = Math.Pow;
                    token = GetPushTokenForNumericBinaryOperator(powerFunc, token, evaluationStack.Pop(), evaluationStack.Pop());
                    evaluationStack.Push(token);
                    break;
                // '±' is the internal name for unary minus, chosen by FindTokenTypeForDualOperator
                // so it cannot clash with binary '-'. It consumes a single operand.
                case "±":
                    double d;
                    value1 = evaluationStack.Pop();
                    if (value1.TryGetNumber(out d, _cultureInfo.NumberFormat))
                    {
                        // Get the negative value of the operand
                        token.SetValue(-d);
                    }
                    else
                    {
                        // A non-numeric operand yields its error token in place of the negation.
                        token = value1.GetErrorToken();
                    }

                    evaluationStack.Push(token);
                    break;
                case "=":
                    {
                        Func<double, double, bool> func0 = (n1, n2) => { return CompareDoubles(n1, n2, SignificantDigitsInDoubleCompares) == 0; };
                        // String comparison ignores case and uses the evaluator's culture, so
                        // "abc" = "ABC" is true.
                        Func<string, string, bool> func1 = (s1, s2) => { return String.Compare(s1, s2, true, _cultureInfo) == 0; };
                        evaluationStack.Push(GetPushTokenForBinaryCompare(func1, func0, evaluationStack, token));
                        break;
                    }
                    
                case "<":
                    {
                        Func<double, double, bool> func0 =
                            (n1, n2) => { return CompareDoubles(n1, n2, SignificantDigitsInDoubleCompares) < 0; };
                        Func<string, string, bool> func1 = (s1, s2) => { return String.Compare(s1, s2, true, _cultureInfo) < 0; };
                        evaluationStack.Push(GetPushTokenForBinaryCompare(func1, func0, evaluationStack, token));
                        break;
                    }

                case ">":
                    {
                        Func<string, string, bool> func1 = (s1, s2) => { return String.Compare(s1, s2, true, _cultureInfo) > 0; };
                        Func<double, double, bool> func0 =
                            (n1, n2) => { return CompareDoubles(n1, n2, SignificantDigitsInDoubleCompares) > 0; };
                        evaluationStack.Push(GetPushTokenForBinaryCompare(func1, func0, evaluationStack, token));
                        break;
                    }
                    
                case "<>":
                    {
                        Func<string, string, bool> func1 = (s1, s2) => { return String.Compare(s1, s2, true, _cultureInfo) != 0; };
                        Func<double, double, bool> func0 =
                            (n1, n2) => { return CompareDoubles(n1, n2, SignificantDigitsInDoubleCompares) != 0; };
                        evaluationStack.Push(GetPushTokenForBinaryCompare(func1, func0, evaluationStack, token));
                        break;
                    }
                    
                case "<=":
                    {
                        Func<string, string, bool> func1 = (s1, s2) => { return String.Compare(s1, s2, true, _cultureInfo) <= 0; };
                        Func<double, double, bool> func0 =
                            (n1, n2) => { return CompareDoubles(n1, n2, SignificantDigitsInDoubleCompares) <= 0; };
                        evaluationStack.Push(GetPushTokenForBinaryCompare(func1, func0, evaluationStack, token));
                        break;
                    }
                    
                case ">=":
                    {
                        Func<string, string, bool> func1 = (s1, s2) => { return String.Compare(s1, s2, true, _cultureInfo) >= 0; };
                        Func<double, double, bool> func0 =
                            (n1, n2) => { return CompareDoubles(n1, n2, SignificantDigitsInDoubleCompares) >= 0; };
                        evaluationStack.Push(GetPushTokenForBinaryCompare(func1, func0, evaluationStack, token));
                        break;
                    }
                case "AND":
                    {
                        // Non-short-circuit operators are used because both operands are already
                        // evaluated on the stack.
                        Func<bool, bool, bool> and = (b1, b2) => { return b1 & b2; };
                        evaluationStack.Push(GetPushTokenForBinaryBooleanOperator(evaluationStack, and, token));
                        break;
                    }
                case "OR":
                    {
                        Func<bool, bool, bool> or = (b1, b2) => { return b1 | b2; };
                        evaluationStack.Push(GetPushTokenForBinaryBooleanOperator(evaluationStack, or, token));
                        break;
                    }
                case "XOR":
                    {
                        Func<bool, bool, bool> xor = (b1, b2) => { return b1 ^ b2; };
                        evaluationStack.Push(GetPushTokenForBinaryBooleanOperator(evaluationStack, xor, token));
                        break;
                    }
                case "MOD":
                    Func<double, double, double> modulus = (n1, n2) =>
                    {
                        // The .NET remainder keeps the dividend's sign, so -7 MOD 3 gives -1. A
                        // zero divisor gives NaN instead of an error token, unlike "/".
                        return n1 % n2;
                    };
                    token = GetPushTokenForNumericBinaryOperator(modulus, token, evaluationStack.Pop(), evaluationStack.Pop());
                    evaluationStack.Push(token);
                    break;
                default:
                    throw new ExpressionEvaluatorException(ExpressionEvaluatorExceptionType.InternalErrorInvalidOperator,
                        infixExpression, token);
            }
        }

        /// <summary>
        ///     Performs the evaluation of a post-fix expression.
        /// </summary>
        /// <param name="infixExpression">The infix expression.</param>
        /// <param name="postfixStack">The postfix expression's stack.</param>
        /// <returns>Returns the evaluated post-fix expression as a token.</returns>
        private Token EvaluatePostfixExpression(string infixExpression, TokenStack postfixStack)
        {
            Token returnToken = null;
            TokenTypes tokenType = EvaluatePostfixSubExpression(ref returnToken, infixExpression, postfixStack);

            // A separator or function token reaching the top level means the postfix stream was
            // cut short. This becomes an error result unless the value is already an error, which
            // is returned unchanged.
            if (tokenType != TokenTypes.EndOfExpression && !returnToken.IsError())
            {
                returnToken.MarkError(ExpressionEvaluatorExceptionType.UnexpectedEndOfSubExpression);
                returnToken.ParentExpression = infixExpression;
                return returnToken.GetErrorToken();
            }

            if (!postfixStack.IsEmpty() && !returnToken.IsError())
            {
                returnToken.MarkError(ExpressionEvaluatorExceptionType.UnexpectedEndOfPostfixStack);
                returnToken.ParentExpression = infixExpression;
                return returnToken.GetErrorToken();
            }

            return returnToken;
        }

        /// <summary>
        ///     Clone method.
        /// </summary>
        /// <returns>A new ExpressionEvaluator instance.</returns>
        private object CloneObject()
        {
            return Clone();
        }

        #region ICloneable Members

        /// <summary>
        /// Explicit interface implementation so callers holding an ICloneable get the same copy as
        /// the strongly typed Clone(), which remains the public entry point.
        /// </summary>
        object ICloneable.Clone()
        {
            return CloneObject();
        }

        #endregion ICloneable Members
    }
}
