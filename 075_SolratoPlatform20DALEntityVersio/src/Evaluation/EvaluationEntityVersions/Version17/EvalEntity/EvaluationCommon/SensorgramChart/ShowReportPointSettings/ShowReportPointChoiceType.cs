/*
 * Report point display levels, 0 to 2; ShowNoReportPoints is 0, the default, and the only label
 * option also shows markers.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    public enum ShowReportPointChoiceType
    {
        ShowNoReportPoints,
        ShowReportPointMarkers,
        ShowReportPointMarkersAndLabels
    }
}
