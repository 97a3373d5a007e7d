/*
 * Scale mode: individual for each, the same for all, or set manually; Individual is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveGrouping
{
    public enum ScaleModeDal
    {
        Individual,
        Same,
        Manual,
    }
}
