/*
 * Base of the adjustment settings, with a single UseAdjustments switch. KnownType admits its three
 * derived adjustment types when serialized.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment
{
    [KnownType(typeof(ReportPointAdjustmentEntity))]
    [KnownType(typeof(AdjustmentForControlEntity))]
    [KnownType(typeof(BlankSubtractionEntity))]
    public class AdjustedModelBaseEntity
    {
        public bool UseAdjustments { get; set; }
    }
}
