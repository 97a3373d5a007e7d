/*
 * Grouping modes for sensorgram curves. None is value 2, so the default 0 is Channel.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Sensorgram
{
    public enum SensorgramCurveGroupingModeDal
    {
        Channel,
        Cycle,
        None,
        Custom
    }
}
