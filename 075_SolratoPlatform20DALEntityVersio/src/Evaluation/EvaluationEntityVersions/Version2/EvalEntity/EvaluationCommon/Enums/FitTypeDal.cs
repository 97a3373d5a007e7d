/*
 * Three fit types; None is last at 2, and Linear is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Enums
{
    public enum FitTypeDal
    {
        Linear,
        Polynomial,
        None
    }
}
