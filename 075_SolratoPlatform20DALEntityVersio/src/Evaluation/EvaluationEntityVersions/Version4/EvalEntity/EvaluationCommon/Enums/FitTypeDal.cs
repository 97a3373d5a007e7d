/*
 * Chooses linear, polynomial or no fit. None is 2, so an unset value means Linear.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums
{
    public enum FitTypeDal
    {
        Linear = 0,
        Polynomial = 1,
        None = 2,
    }
}
