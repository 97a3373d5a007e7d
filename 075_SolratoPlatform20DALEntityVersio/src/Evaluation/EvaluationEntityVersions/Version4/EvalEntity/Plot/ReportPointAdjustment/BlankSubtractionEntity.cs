/*
 * Holds blank subtraction settings: the table of rows, an integer SelectedBlankSampleName, and the
 * report point used for the calculation.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.ReportPointAdjustment
{
    public class BlankSubtractionEntity : AdjustedModelBaseEntity
    {
        public BlankSubtractionTableEntity BlankSubtractionTableEntity { get; set; }

        public int SelectedBlankSampleName { get; set; }

        public string ReportPointForCalculation { get; set; }
    }
}
