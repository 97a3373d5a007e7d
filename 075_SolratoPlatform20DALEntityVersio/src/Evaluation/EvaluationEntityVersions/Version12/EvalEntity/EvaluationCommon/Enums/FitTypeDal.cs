/*
 * Chooses a linear or a polynomial fit, or None, which is 2 rather than 0.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums
{
    public enum FitTypeDal
    {
        Linear = 0,
        Polynomial = 1,
        None = 2
    }
}
