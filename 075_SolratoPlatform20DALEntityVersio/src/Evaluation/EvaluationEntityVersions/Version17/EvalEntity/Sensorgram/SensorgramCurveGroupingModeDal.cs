/*
 * Sensorgram curve grouping modes; the zero default is Channel, while None is 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Sensorgram
{
    public enum SensorgramCurveGroupingModeDal
    {
        Channel,
        Cycle,
        None,
        Custom
    }
}
