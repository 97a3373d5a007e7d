/*
 * Expression fit outcomes; NoFitPerformed is 0, followed by success, error and unique-value
 * requirements up to 6.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions
{
    public enum ExpressionMessageDal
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
