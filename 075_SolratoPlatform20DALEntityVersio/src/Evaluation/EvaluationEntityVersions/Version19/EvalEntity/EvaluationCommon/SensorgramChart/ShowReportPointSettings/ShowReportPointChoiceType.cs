/*
 * Three report point display levels: none at 0, markers at 1, and markers with labels at 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    public enum ShowReportPointChoiceType
    {
        ShowNoReportPoints,

        ShowReportPointMarkers,

        ShowReportPointMarkersAndLabels
    }
}
