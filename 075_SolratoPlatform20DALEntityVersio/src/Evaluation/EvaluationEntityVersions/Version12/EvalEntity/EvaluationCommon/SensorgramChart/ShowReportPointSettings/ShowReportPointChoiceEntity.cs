/*
 * One selectable kind of report point display and whether it is currently selected.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    public class ShowReportPointChoiceEntity
    {

        public ShowReportPointChoiceType ShowReportPointChoiceType { get; set; }
        public bool IsSelected { get; set; }
    }
}
