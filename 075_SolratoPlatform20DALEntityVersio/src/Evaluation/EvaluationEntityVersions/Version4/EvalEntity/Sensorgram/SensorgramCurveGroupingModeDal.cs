/*
 * Grouping mode for sensorgram curves. None is 2, so an unset value groups by Channel.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Sensorgram
{
    public enum SensorgramCurveGroupingModeDal
    {
        Channel = 0,
        Cycle = 1,
        None = 2,
        Custom = 3,
    }
}
