/*
 * Stores one report-point display choice type together with its selected flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    public class ShowReportPointChoiceEntity
    {
        public ShowReportPointChoiceType ShowReportPointChoiceType { get; set; }
        public bool IsSelected { get; set; }
    }
}
