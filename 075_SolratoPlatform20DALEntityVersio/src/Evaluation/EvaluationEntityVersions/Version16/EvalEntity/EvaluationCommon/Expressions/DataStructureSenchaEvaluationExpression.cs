/*
 * Holds expression fit outcomes and per-parameter fit choices; ParameterFitTypeDal puts FitLocal
 * at 0 while ParameterFitDal puts it at 1, so the two convert only by name.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions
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

    public enum ParameterFitTypeDal
    {
        FitLocal,
        FitGlobal,
        Constant
    }
}
