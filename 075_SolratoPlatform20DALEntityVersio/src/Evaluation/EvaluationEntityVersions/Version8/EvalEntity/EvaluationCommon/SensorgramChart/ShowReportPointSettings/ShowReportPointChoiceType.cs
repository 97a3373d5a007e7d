/*
 * Three levels of report point display on a sensorgram chart: none, markers only, or markers with
 * labels.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    public enum ShowReportPointChoiceType
    {
        ShowNoReportPoints,
        ShowReportPointMarkers,
        ShowReportPointMarkersAndLabels
    }
}
