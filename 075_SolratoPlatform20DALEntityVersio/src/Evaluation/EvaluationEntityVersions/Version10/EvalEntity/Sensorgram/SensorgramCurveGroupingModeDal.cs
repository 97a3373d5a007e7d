/*
 * Sensorgram curve grouping modes. Channel is 0 and the default, and None is 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Sensorgram
{
    public enum SensorgramCurveGroupingModeDal
    {
        Channel,
        Cycle,
        None,
        Custom
    }
}
