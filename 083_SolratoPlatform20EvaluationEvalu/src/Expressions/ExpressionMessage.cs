/*
 * Outcome of an expression fit: not yet fitted, success, calculation error, or too few unique
 * values for the model.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions
{
    /// <summary>
    /// ExpressionMessage enum
    /// </summary>
    public enum ExpressionMessage
    {
        NoFitPerformed,
        FitSuccessful,
        CalculationError,
        TwoUniqueValuesRequired,
        ThreeUniqueValuesRequired,
        FourUniqueValuesRequired,
        TooFewUniqueValues
    }
}
