/*
 * Fit types in which None is 2, so the default value 0 is Linear.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums
{
    public enum FitTypeDal
    {
        Linear = 0,
        Polynomial = 1,
        None = 2
    }
}
