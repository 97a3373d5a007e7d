/*
 * Base for adjustment settings, carrying only the UseAdjustments switch.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustedModelBaseEntity
    {
        public bool UseAdjustments { get; set; }
    }
}
