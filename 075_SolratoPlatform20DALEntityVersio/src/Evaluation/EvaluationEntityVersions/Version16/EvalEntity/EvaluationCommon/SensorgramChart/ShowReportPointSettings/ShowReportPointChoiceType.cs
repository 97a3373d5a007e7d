/*
 * Lists how report points show on a sensorgram chart: none, markers, or markers with labels;
 * ShowNoReportPoints, as 0, is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    public enum ShowReportPointChoiceType
    {
        ShowNoReportPoints,
        ShowReportPointMarkers,
        ShowReportPointMarkersAndLabels
    }
}
