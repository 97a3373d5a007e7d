/*
 * Lists sensorgram curve grouping modes; Channel is 0 and the default, not None.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Sensorgram
{
    public enum SensorgramCurveGroupingModeDal
    {
        Channel, Cycle, None, Custom, FlowCell
    }
}
