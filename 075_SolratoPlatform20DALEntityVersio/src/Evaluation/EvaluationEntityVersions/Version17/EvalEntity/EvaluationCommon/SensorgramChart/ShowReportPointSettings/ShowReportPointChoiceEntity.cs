/*
 * One report point choice type, together with whether the user has selected it for display on the
 * chart.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    public class ShowReportPointChoiceEntity
    {
        public ShowReportPointChoiceType ShowReportPointChoiceType { get; set; }

        public bool IsSelected { get; set; }
    }
}
