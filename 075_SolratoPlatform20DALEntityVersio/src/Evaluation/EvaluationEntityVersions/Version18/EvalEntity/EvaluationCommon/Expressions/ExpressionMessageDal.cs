/*
 * Fit outcomes numbered from 0, so NoFitPerformed is the default; three members name a required
 * count of unique values.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Expressions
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
