/*
 * Role of a flow cell in a run: not used, active or reference.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvalProperties
{
    public enum FlowCellSensorgramType
    {
        NotUsedInRun,
        Active,
        Reference
    }
}
