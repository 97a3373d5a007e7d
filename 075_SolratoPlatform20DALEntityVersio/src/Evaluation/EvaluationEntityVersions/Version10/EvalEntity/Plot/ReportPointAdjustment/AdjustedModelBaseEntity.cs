/*
 * Base for the report point adjustment models; its only member is the flag that says whether
 * adjustments are used.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustedModelBaseEntity
    {
        public bool UseAdjustments { get; set; }
    }
}
