/*
 * One entry in a list of report point display choices: a choice type paired with whether it is
 * selected.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    public class ShowReportPointChoiceEntity
    {
        public ShowReportPointChoiceType ShowReportPointChoiceType { get; set; }
        public bool IsSelected { get; set; }
    }
}
