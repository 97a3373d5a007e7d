/*
 * Chooses an individual, same or manual scale.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping
{
    public enum ScaleModeDal
    {
        Individual = 0,
        Same = 1,
        Manual = 2
    }
}
