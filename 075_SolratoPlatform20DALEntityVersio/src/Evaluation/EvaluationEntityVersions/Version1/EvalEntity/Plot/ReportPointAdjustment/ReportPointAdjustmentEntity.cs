/*
 * Root of the report point adjustments. It holds its own UseAdjustments flag plus blank
 * subtraction, molecular weight, capture and control adjustments.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot.ReportPointAdjustment
{
    public class ReportPointAdjustmentEntity : AdjustedModelBaseEntity
    {
        public BlankSubtractionEntity BlankSubtractionEntity { get; set; }

        /// <summary>
        /// Molecular weight and capture adjustments use the base type, so they carry only an on/off
        /// flag.
        /// </summary>
        public AdjustedModelBaseEntity MolecularWeightAdjustment { get; set; }

        public AdjustedModelBaseEntity CaptureAdjustment { get; set; }

        public AdjustmentForControlEntity AdjustmentForControlEntity { get; set; }
    }
}
