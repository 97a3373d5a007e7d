/*
 * Sensorgram grouping modes; None is 2, so zero defaults to Channel.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Sensorgram
{
    public enum SensorgramCurveGroupingModeDal
    {
        Channel,

        Cycle,

        None,

        Custom
    }
}
