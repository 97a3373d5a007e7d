/*
 * Sets how report points show on a sensorgram chart, from none at 0 to markers with labels at 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    public enum ShowReportPointChoiceType
    {
        ShowNoReportPoints = 0,
        ShowReportPointMarkers = 1,
        ShowReportPointMarkersAndLabels = 2,
    }
}
