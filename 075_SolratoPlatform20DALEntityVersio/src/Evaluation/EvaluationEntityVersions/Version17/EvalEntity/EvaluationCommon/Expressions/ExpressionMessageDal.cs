/*
 * Expression fit outcomes numbered 0 to 6; NoFitPerformed is 0, and the unique-value messages run
 * from two (3) to four (5).
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions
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
