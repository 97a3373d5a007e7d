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

        [Fact]
        public void TokenWithoutType_HasNoString()
        {
            var token = new Token(TokenTypes.None, "");

            Assert.Equal("#UnknownVariable", token.GetString());
            Assert.False(token.TryGetString(out _));
        }
    }
}
