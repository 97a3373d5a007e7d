/*
 * Checks the expression evaluator end to end. Each test builds an evaluator, sometimes with a
 * culture, a variable, a context object or an extra function. It then evaluates text as a number,
 * string or boolean and compares the result. Two tests instead call the number formatter and the
 * token type directly.
 */
using System.Globalization;
using Solrato.Platform20.Common.Expressions;
using Xunit;

namespace Solrato.Tests.Expressions
{
    /// <summary>
    /// Parsing and evaluation of formula text with variables, built-in and caller functions.
    /// </summary>
    public class ExpressionEvaluatorTests
    {
        /// <summary>
        /// With x set to 4, the last two rows fix the operator rules. -x^2 gives 16, so unary minus
        /// binds before the power. 2^3^2 gives 2^9 = 512 rather than 8^2 = 64, so powers group from
        /// the right.
        /// </summary>
        [Theory]
        [InlineData("2+3*x", 14)]
        [InlineData("(2+3)*x", 20)]
        [InlineData("sqrt(16)+abs(-2)", 6)]
        [InlineData("-x^2", 16)]
        [InlineData("2^3^2", 512)]
        public void EvaluateNumber_AppliesPrecedenceVariablesAndFunctions(string expression, double expected)
        {
            var evaluator = new ExpressionEvaluator();
            evaluator.SetVariableValue("x", 4.0);

            Assert.Equal(expected, evaluator.EvaluateNumber(expression), 10);
        }

        [Fact]
        public void Evaluate_CallerFunctionReadsTheEvaluatorContext()
        {
            var evaluator = new ExpressionEvaluator { Context = 2.5 };
            // The delegate takes one parameter and multiplies it by the evaluator's Context, so
            // Scale(4) yields 4 * 2.5 = 10.
            evaluator.Functions.AddOrOverrideFunction(new FunctionDelegate("Scale",
                (caller, parameters) => new Token(parameters[0].GetNumber() * (double)caller.Context), 1));

            Assert.Equal(10.0, evaluator.EvaluateNumber("Scale(4)"));
        }

        [Fact]
        public void EvaluateString_ErrorResult_Throws()
        {
            var evaluator = new ExpressionEvaluator(CultureInfo.InvariantCulture);

            Assert.Throws<ExpressionEvaluatorException>(() => evaluator.EvaluateString("1/0"));
        }

        /// <summary>
        /// In binary doubles 3*0.3-0.8 lands just under 0.1, yet = reports the two as equal and
        /// &lt;&gt; reports them as not different.
        /// </summary>
        [Theory]
        [InlineData("3*0.3-0.8=0.1", true)]
        [InlineData("3*0.3-0.8<>0.1", false)]
        public void Compare_RoundedValueJustBelowAPowerOfTenMatchesTheExactValue(string expression, bool expected)
        {
            Assert.Equal(expected, new ExpressionEvaluator(CultureInfo.InvariantCulture).EvaluateBoolean(expression));
        }

        /// <summary>
        /// Both results are 16-bit two's complement: 65536 - 3856 = 61680 = F0F0, and 65536 - 241 =
        /// 65295 = FF0F.
        /// </summary>
        [Theory]
        [InlineData("DecToHex(-3856, 4)", "F0F0")]
        [InlineData("DecToHex(-241, 4)", "FF0F")]
        public void DecToHex_NegativeValueKeepsItsInnerAndLastFDigits(string expression, string expected)
        {
            Assert.Equal(expected, new ExpressionEvaluator(CultureInfo.InvariantCulture).EvaluateString(expression));
        }

        [Fact]
        public void SignificantDigits_MantissaRoundedUpToTenRaisesTheExponent()
        {
            // 9999999 is 9.999999 x 10^6; rounding the mantissa to three digits gives 10.0, so the
            // output becomes 1.00 with exponent 7.
            Assert.Equal("1.00E+7", NumberFormatter.FormatToSignificantDigits(9999999, 3, NumberFormatInfo.InvariantInfo));
        }

        [Fact]
        public void TypographicQuotes_EncloseAString()
        {
            Assert.Equal("abc", new ExpressionEvaluator(CultureInfo.InvariantCulture).EvaluateString("\u201Cabc\u201D"));
        }

        [Fact]
        public void TokenWithoutType_HasNoString()
        {
            var token = new Token(TokenTypes.None, "");

            Assert.Equal("#UnknownVariable", token.GetString());
            Assert.False(token.TryGetString(out _));
        }
    }
}
