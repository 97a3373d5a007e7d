/*
 * Base for adjustment settings, holding only UseAdjustments, which starts false.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment
{
    public class AdjustedModelBaseEntity
    {
        public bool UseAdjustments { get; set; }
    }
}
