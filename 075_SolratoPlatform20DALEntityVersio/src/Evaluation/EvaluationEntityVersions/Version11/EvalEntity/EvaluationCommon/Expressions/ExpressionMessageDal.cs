/*
 * Codes the outcome of an expression fit: none performed, success, calculation error, or too few
 * unique values, with two, three or four required.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Expressions
{
    public enum ExpressionMessageDal
    {
        NoFitPerformed = 0,
        FitSuccessful = 1,
        CalculationError = 2,
        TwoUniqueValuesRequired = 3,
        ThreeUniqueValuesRequired = 4,
        FourUniqueValuesRequired = 5
    }
}
