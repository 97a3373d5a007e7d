/*
 * One report point display option: its choice type and whether it is selected.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    public class ShowReportPointChoiceEntity
    {
        public ShowReportPointChoiceType ShowReportPointChoiceType { get; set; }

        public bool IsSelected { get; set; }
    }
}
