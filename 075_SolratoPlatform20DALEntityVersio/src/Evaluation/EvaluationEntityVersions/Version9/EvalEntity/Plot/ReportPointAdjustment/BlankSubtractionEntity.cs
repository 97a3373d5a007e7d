// ReSharper disable once CheckNamespace

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Plot.ReportPointAdjustment
{
    /// <summary>
    /// Blank subtraction settings on top of the inherited enable flag: a table of rows, an int
    /// named SelectedBlankSampleName and a report point name used for the calculation.
    /// </summary>
    public class BlankSubtractionEntity : AdjustedModelBaseEntity
    {
        public BlankSubtractionTableEntity BlankSubtractionTableEntity { get; set; }
        public int SelectedBlankSampleName { get; set; }
        public string ReportPointForCalculation { get; set; }
    }
}
