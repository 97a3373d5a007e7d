/*
 * Wraps the list of report point display choices; the list is null until assigned.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    public class ShowReportPointChoicesEntity
    {
        public List<ShowReportPointChoiceEntity> ReportPointChoiceEntities { get; set; }
    }
}
