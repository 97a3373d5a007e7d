/*
 * Blank subtraction settings: a table of rows, a selected blank sample kept as an int, and the
 * report point used for the calculation.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot.ReportPointAdjustment
{
    public class BlankSubtractionEntity : AdjustedModelBaseEntity
    {
        public BlankSubtractionTableEntity BlankSubtractionTableEntity { get; set; }

        public int SelectedBlankSampleName { get; set; }

        public string ReportPointForCalculation { get; set; }
    }
}
