/*
 * How report points are shown on a sensorgram chart: not at all, as markers, or as markers with
 * labels.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    public enum ShowReportPointChoiceType
    {
        ShowNoReportPoints,
        ShowReportPointMarkers,
        ShowReportPointMarkersAndLabels
    }
}
