/*
 * Three fit types; Linear is the default and None is last at 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Enums
{
    public enum FitTypeDal
    {
        Linear,
        Polynomial,
        None
    }
}
