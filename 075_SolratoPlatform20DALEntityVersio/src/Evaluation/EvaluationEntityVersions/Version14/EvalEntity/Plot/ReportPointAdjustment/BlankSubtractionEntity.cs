
/*
 * Blank subtraction adjustment: a table of rows, an integer SelectedBlankSampleName and the report
 * point used for calculation, on top of the inherited UseAdjustments.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.ReportPointAdjustment
{
    public class BlankSubtractionEntity : AdjustedModelBaseEntity
    {
        public BlankSubtractionTableEntity BlankSubtractionTableEntity { get; set; }

        public int SelectedBlankSampleName { get; set; }
        public string ReportPointForCalculation { get; set; }
    }
}
