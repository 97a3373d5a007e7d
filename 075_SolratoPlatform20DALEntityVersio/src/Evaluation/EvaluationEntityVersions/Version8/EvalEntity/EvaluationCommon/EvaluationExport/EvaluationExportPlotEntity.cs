/*
 * Plot export item; adds one flag for including adjustments.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportPlotEntity : EvaluationExportEvaluationItemBaseEntity
    {
        public bool IncludeAdjustments { get; set; }
    }
}
