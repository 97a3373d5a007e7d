/*
 * Sensorgram curve grouping: Channel, Cycle, None or Custom. None has value 2, so the default is
 * Channel.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Sensorgram
{
    public enum SensorgramCurveGroupingModeDal
    {
        Channel,
        Cycle,
        None,
        Custom,
    }
}
