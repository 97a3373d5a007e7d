/*
 * Holds the list of report point choice entries for a chart; the list starts null until assigned.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    public class ShowReportPointChoicesEntity
    {
        public List<ShowReportPointChoiceEntity> ReportPointChoiceEntities { get; set; }
    }
}
