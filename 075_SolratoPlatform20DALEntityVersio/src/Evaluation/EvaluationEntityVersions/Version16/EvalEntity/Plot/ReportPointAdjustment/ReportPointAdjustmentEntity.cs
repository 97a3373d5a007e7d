/*
 * Groups a plot's report point adjustments: blank subtraction, molecular weight, capture and
 * control adjustments, plus an adjustment response type. It derives from AdjustedModelBaseEntity
 * itself, so it has its own UseAdjustments alongside each part's switch.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.ReportPointAdjustment
{
    /// <summary>
    ///  Class that is storing data for plot entity
    /// </summary>
    public class ReportPointAdjustmentEntity : AdjustedModelBaseEntity
    {
        public BlankSubtractionEntity BlankSubtractionEntity { get; set; }
        public AdjustedModelBaseEntity MolecularWeightAdjustment { get; set; }
        public AdjustedModelBaseEntity CaptureAdjustment { get; set; }
        public AdjustmentForControlEntity AdjustmentForControlEntity { get; set; }
        public AdjustmentResponseTypeDal AdjustmentResponseType { get; set; }
    }
}
