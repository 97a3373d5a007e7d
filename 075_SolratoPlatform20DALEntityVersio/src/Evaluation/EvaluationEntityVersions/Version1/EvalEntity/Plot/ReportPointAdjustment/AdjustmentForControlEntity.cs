/*
 * Control adjustment settings: a table of control rows, the report point shown in the view, and
 * report points left out of the adjustment.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustmentForControlEntity : AdjustedModelBaseEntity
    {
        public AdjustmentForControlTableEntity AdjustmentForControlTableEntity { get; set; }

        public string ReportPointForView { get; set; }

        public List<ReportPointEntity> ExcludedReportPoints { get; set; }
    }
}
