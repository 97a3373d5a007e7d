/*
 * Report point display levels, from none (0) to markers (1) to markers with labels (2).
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    public enum ShowReportPointChoiceType
    {
        ShowNoReportPoints,

        ShowReportPointMarkers,

        ShowReportPointMarkersAndLabels
    }
}
