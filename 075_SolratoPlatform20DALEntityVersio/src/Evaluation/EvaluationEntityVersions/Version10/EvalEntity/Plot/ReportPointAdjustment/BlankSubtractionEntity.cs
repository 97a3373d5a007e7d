/*
 * Blank subtraction settings: a table of rows, an integer chosen blank sample and the report point
 * used for calculation, plus the inherited flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.ReportPointAdjustment
{
    public class BlankSubtractionEntity : AdjustedModelBaseEntity
    {
        public BlankSubtractionTableEntity BlankSubtractionTableEntity { get; set; }
        public int SelectedBlankSampleName { get; set; }
        public string ReportPointForCalculation { get; set; }
    }
}
