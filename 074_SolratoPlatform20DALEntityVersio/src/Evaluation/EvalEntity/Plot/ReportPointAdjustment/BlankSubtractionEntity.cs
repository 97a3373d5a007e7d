/*
 * Blank subtraction settings: its table, the selected blank sample name stored as an int, the
 * report point used for calculation, and the inherited flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment
{
    public class BlankSubtractionEntity : AdjustedModelBaseEntity
    {
        public BlankSubtractionTableEntity BlankSubtractionTableEntity { get; set; }

        public int SelectedBlankSampleName { get; set; }

        public string ReportPointForCalculation { get; set; }
    }
}
