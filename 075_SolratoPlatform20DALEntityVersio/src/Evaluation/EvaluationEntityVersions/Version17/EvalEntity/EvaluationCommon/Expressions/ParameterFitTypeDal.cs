/*
 * Parameter fit kinds; FitLocal is 0 here, unlike ParameterFitDal, where Fixed is 0.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions
{
    public enum ParameterFitTypeDal
    {
        FitLocal,
        FitGlobal,
        Constant
    }
}
