/*
 * Fit modes FitLocal 0, FitGlobal 1 and Constant 2; ParameterFitDal numbers its modes differently.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions
{
    public enum ParameterFitTypeDal
    {
        FitLocal,
        FitGlobal,
        Constant
    }
}
