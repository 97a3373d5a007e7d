/*
 * Report point display levels: none 0, markers 1, markers and labels 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    public enum ShowReportPointChoiceType
    {
        ShowNoReportPoints,
        ShowReportPointMarkers,
        ShowReportPointMarkersAndLabels
    }
}
