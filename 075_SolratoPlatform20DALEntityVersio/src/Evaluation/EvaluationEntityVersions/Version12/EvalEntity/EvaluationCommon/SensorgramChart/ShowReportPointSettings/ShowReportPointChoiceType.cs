/*
 * Chooses to show no report points, only their markers, or markers with labels.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    public enum ShowReportPointChoiceType
    {
        ShowNoReportPoints = 0,
        ShowReportPointMarkers = 1,
        ShowReportPointMarkersAndLabels = 2
    }
}
