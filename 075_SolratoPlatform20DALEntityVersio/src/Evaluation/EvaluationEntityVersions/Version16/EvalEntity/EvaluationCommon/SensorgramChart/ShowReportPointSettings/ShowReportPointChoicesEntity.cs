/*
 * List of report point display choices; the list is not created here and starts null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    using System.Collections.Generic;

    public class ShowReportPointChoicesEntity
    {
        public List<ShowReportPointChoiceEntity> ReportPointChoiceEntities { get; set; }
    }
}
