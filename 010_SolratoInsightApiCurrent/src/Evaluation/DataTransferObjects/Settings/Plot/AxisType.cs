/*
 * Plot axis source: report point, variable, or distributed.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot
{
    public enum AxisType
    {
        ReportPoint,
        Variable,
        Distributed
    }
}
