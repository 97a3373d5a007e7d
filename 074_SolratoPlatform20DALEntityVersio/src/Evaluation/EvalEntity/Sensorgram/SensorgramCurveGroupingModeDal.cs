/*
 * Lists sensorgram curve grouping modes, numbered Channel 0 through FlowCell 4.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram
{
    public enum SensorgramCurveGroupingModeDal
    {
        Channel, Cycle, None, Custom, FlowCell
    }
}
