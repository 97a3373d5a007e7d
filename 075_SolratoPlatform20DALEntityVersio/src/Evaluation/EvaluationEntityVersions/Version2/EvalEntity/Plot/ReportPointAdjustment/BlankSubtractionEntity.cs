/*
 * Blank subtraction settings: a table, the selected blank sample as an int, and the report point
 * used for the calculation.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.ReportPointAdjustment
{
    public class BlankSubtractionEntity : AdjustedModelBaseEntity
    {
        public BlankSubtractionTableEntity BlankSubtractionTableEntity { get; set; }
        public int SelectedBlankSampleName { get; set; }
        public string ReportPointForCalculation { get; set; }
    }
}
