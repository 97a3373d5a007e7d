/*
 * Fit kinds numbered implicitly from 0; None is last, so the default is Linear.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Enums
{
    public enum FitTypeDal
    {
        Linear,
        Polynomial,
        None
    }
}
