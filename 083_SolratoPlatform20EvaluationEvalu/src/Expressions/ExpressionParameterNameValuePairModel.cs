/*
 * Immutable name and value pair, set once in the constructor and read-only afterwards.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions
{
    public class ExpressionParameterNameValuePairModel
    {
        public string Name { get; }

        public double Value { get; }

        public ExpressionParameterNameValuePairModel(string name, double value)
        {
            Name = name;
            Value = value;
        }
    }
}
