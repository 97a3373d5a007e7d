/*
 * One report point display choice: a choice type with its selected flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    public class ShowReportPointChoiceEntity
    {
        public ShowReportPointChoiceType ShowReportPointChoiceType { get; set; }
        public bool IsSelected { get; set; }
    }
}
