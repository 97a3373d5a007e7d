// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Plot.ReportPointAdjustment
{
    /// <summary>
    /// Base for adjustment settings that carries one on/off flag. BlankSubtractionEntity and
    /// AdjustmentForControlEntity add their own data on top.
    /// </summary>
    public class AdjustedModelBaseEntity
    {
        public bool UseAdjustments { get; set; }
    }
}
