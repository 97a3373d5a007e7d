namespace Solrato.Platform20.Common.Expressions
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Describes the types of exceptions that the <see cref="ExpressionEvaluator"/> can throw.
    /// </summary>
    public enum ExpressionEvaluatorExceptionType
    {
        /// <summary> End of quoted string reached without finding closing quote  </summary>
        MissingEndOfQuote,

        /// <summary> The expression scanner found an unrecognized char in the expression </summary>
        InvalidCharacter,

        /// <summary> a ')' was found out of sequence </summary>
        UnmatchedRightParentesis,

        /// <summary> a ',' was found out of sequence </summary>
        ListSeparatorOutsideFunction,

        /// <summary>
        /// Reached the end of an expression, but there were partial terms found (i.e. two binary operators in a row)
        /// </summary>
        ExpectedExpressionEnd,
        
        /// <summary> Two unary operators can not occur together in an expression </summary>
        DoubleUnaryOperatorsNotAllowed,

        /// <summary>
        /// An operator or end of expression was found when an operand was expected
        /// </summary>
        OperandExpected,

        /// <summary>
        /// The expecter found something invalid where an operand is expected
        /// </summary>
        OperandError,

        /// <summary>
        /// The expecter found an operand where an operator was expected
        /// </summary>
        OperatorExpected,

        /// <summary>
        /// An operand was found in an unexpected position, leftover input data after expression
        /// </summary>
        OperandNotExpected,

        /// <summary> an unmatched '(' operand was found </summary>
        ExpectedRightParentesis,

        /// <summary> An internal error occured (this is a bug) </summary>
        InternalErrorInvalidFunctionParameterDefinition,

        /// <summary> An internal error occured (this is a bug) </summary>
        InternalErrorUnrecognizedTokenType,

        /// <summary> An internal error occured (this is a bug) </summary>
        InternalErrorMissingFunctionOnPostfixStack,

        /// <summary> An internal error occured (this is a bug) </summary>
        InternalErrorInvalidOperator,

        /// <summary> An internal error occured (this is a bug) </summary>
        PostfixEvaluationStackIsNotEmpty,

        /// <summary> A function was called with extra parameters </summary>
        TooManyFunctionParameters,

        /// <summary> A function call was found with missing parathentis or operands </summary>
        MissingFunctionParameter,

        /// <summary> A divide by zero was evaluated </summary>
        DivideByZero,

        /// <summary> An integer value conversion was out of range </summary>
        IntegerConversionOverflow,

        /// <summary> A general evaluation error occured (used when the C# method doesn't fit well with the other exception names) </summary>
        EvaluationException,

        /// <summary> A variable was found that was not defined in the defined variable list </summary>
        UnknownVariable,

        /// <summary> An infinity was detected in the expression </summary>
        Infinity,

        /// <summary> A NaN undefined number was detected in the expression </summary>
        NaN,

        /// <summary> Data of two types were found to be mixed in an operation </summary>
        TypeMismatch,

        /// <summary> The digits following a decimal point were the wrong size </summary>
        InvalidNumberOfDigits,

        /// <summary> A string could not be converted to a valid variable name </summary>
        InvalidVariableName,

        /// <summary> A value read from a variable was not valid for the token type </summary>
        InvalidVariableValueReturned,

        /// <summary> A registered function returned a value type different than what was expected </summary>
        InvalidUnknownFunctionReturnValue,

        /// <summary> A function was call that wasn't correctly registered or recognized </summary>
        UnknownFunction,

        /// <summary> The final operand of a fully evaluated expression was not on the bottom of the evaluation stack </summary>
        [SuppressMessage(
            "Microsoft.Naming", 
            "CA1702:CompoundWordsShouldBeCasedCorrectly", 
            MessageId = "SubExpression")]
        UnexpectedEndOfSubExpression,

        /// <summary> The postfix stack was empty where it should have had tokens </summary>
        UnexpectedEndOfPostfixStack,

        /// <summary> An evaluation Token stack was popped when it was empty (this is a bug) </summary>
        PopEmptyStack,

        /// <summary> An evaluation Token stack was peeked when it was empty (this is a bug) </summary>
        PeekAtEmptyStack,

        /// <summary> A variable name was not found in the variable map </summary>
        VariableNotFound,

        /// <summary> There is no exception </summary>
        None,

        /// <summary> A function was called with an invalid parameter indexed address </summary>
        InvalidParameterIndexAddressed, 

        /// <summary> A function was called with an odd number of parameters, an even number is required </summary>
        OddNumberOfParametersNotAllowed,

        /// <summary> A function was called with an invalid parameter value </summary>
        InvalidParameterValue,

        /// <summary> A function was called with an invalid hexidecimal number, 0x should start a valid 8 digit hexidecimal number </summary>
        InvalidHexadecimalValue,

        /// <summary> A function was called, and was expecting a valid table and column name, but the column name was invalid or unspecified </summary>
        InvalidColumnName,

        /// <summary> A function was called, and Char value was outside the valid range </summary>
        CharacterCodeOutOfRange,

        /// <summary> A function was called, and expecting a single character letter, but got a multi character string  </summary>
        ExpectedASingleLetter,

        /// <summary> An internal error occurred due to an invalid function definition (this is a bug) </summary>
        InternalErrorInvalidFunctionType,

        /// <summary> A function generated a general exception, function normally throws FunctionException, which then generates this exception type </summary>
        FunctionException
    }

    /// <summary>
    /// These exceptions indicate the type of function error condition that was encountered.  
    /// </summary>
    public enum FunctionExceptionType
    {
        /// <summary> Invalid parameter indexed address </summary>
        InvalidParameterIndexAddressed,

        /// <summary> odd number of parameters, when an even number of parameters was expected </summary>
        OddNumberOfParametersNotAllowed,

        /// <summary> Invalid parameter value </summary>
        InvalidParameterValue,

        /// <summary> Invalid hex value </summary>
        InvalidHexadecimalValue,

        /// <summary> Invalid column name </summary>
        InvalidColumnName,
    }
    
    /// <summary>
    /// Describes the type of data that is stored in the <see cref="Token"/>.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames")]
    public enum TokenDataTypes
    {
        /// <summary> The token does not contain usable data </summary>
        None,

        /// <summary> The contained data is numeric </summary>
        NumericData,

        /// <summary> The contained data is boolean </summary>
        BooleanData,

        /// <summary> The contained data is a string </summary>
        StringData,

        /// <summary> The contained data is an object </summary>
        ObjectData,

        /// <summary>
        /// The contained data is an error message describing an error that occurred during evaluation.
        /// </summary>
        ErrorData
    }

    /// <summary>
    /// This is the type of token contained in the <see cref="Token"/> class.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames")]
    public enum TokenTypes
    {
        /// <summary> No token type exists for this token </summary>
        None,

        /// <summary> This token indicates the end of the expression being parsed </summary>
        EndOfExpression,

        /// <summary> This token contains a left parenthesis </summary>
        LeftParenthesis,

        /// <summary> This token contains a right parenthesis </summary>
        RightParenthesis,

        /// <summary> This token contains a unary operator </summary>
        UnaryOperator,

        /// <summary> This token contains a binary operator </summary>
        BinaryOperator,

        /// <summary> This token contains a dual operator </summary>
        DualOperator,

        /// <summary> This token contains a function operator </summary>
        FunctionOperator,

        /// <summary> This token contains a function operand </summary>
        Operand,

        /// <summary> This token contains a parameter list </summary>
        ParameterList,

        /// <summary> This token contains a parameter separator </summary>
        ParameterSeparator
    }
}
