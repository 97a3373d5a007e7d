/*
 * Base type carrying the UseAdjustments switch that all adjustment kinds share.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustedModelBaseEntity
    {
        public bool UseAdjustments { get; set; }
    }
}
