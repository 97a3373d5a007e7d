/*
 * Holds the adjustment against controls: a table of control rows and the report point to show. The
 * UseAdjustments flag comes from the base class.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.ReportPointAdjustment
{
    using System.Diagnostics.CodeAnalysis;

    [SuppressMessage("ReSharper", "CanBeReplacedWithTryCastAndCheckForNull")]
    public class AdjustmentForControlEntity : AdjustedModelBaseEntity
    {
        public AdjustmentForControlTableEntity AdjustmentForControlTableEntity { get; set; }

        public string ReportPointForView { get; set; }
    }
}
