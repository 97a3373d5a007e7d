/*
 * Wraps the list of report point choices; the list is not created here, so it is null until
 * assigned.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    public class ShowReportPointChoicesEntity
    {
            public List<ShowReportPointChoiceEntity> ReportPointChoiceEntities { get; set; }
    }
}
