/*
 * Wraps the list of report point display choices; the list is not created here and is null until
 * it is assigned.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    public class ShowReportPointChoicesEntity
    {
        public List<ShowReportPointChoiceEntity> ReportPointChoiceEntities { get; set; }
    }
}
