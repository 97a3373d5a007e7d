/*
 * Groups four report-point adjustments; the inherited flag and each part's own UseAdjustments are
 * stored independently.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Plot.ReportPointAdjustment
{
    public class ReportPointAdjustmentEntity : AdjustedModelBaseEntity
    {
        public BlankSubtractionEntity BlankSubtractionEntity { get; set; }
        public AdjustedModelBaseEntity MolecularWeightAdjustment { get; set; }
        public AdjustedModelBaseEntity CaptureAdjustment { get; set; }
        public AdjustmentForControlEntity AdjustmentForControlEntity { get; set; }
    }
}
