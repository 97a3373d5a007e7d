/*
 * Report point display levels 0 to 2, each adding to the last: none, then markers, then markers
 * and labels.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    public enum ShowReportPointChoiceType
    {
        ShowNoReportPoints = 0,
        ShowReportPointMarkers = 1,
        ShowReportPointMarkersAndLabels = 2
    }
}
