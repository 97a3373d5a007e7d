/*
 * Report point display: hidden, points only, or points with labels.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts
{
    public enum ReportPointsVisibility
    {
        Hidden,
        ReportPoints,
        ReportPointsWithLabels
    }
}
