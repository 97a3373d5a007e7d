/*
 * Blank subtraction adjustment: the inherited switch plus its table, an integer selected blank
 * sample and a report point name used for calculation.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.ReportPointAdjustment
{
    public class BlankSubtractionEntity : AdjustedModelBaseEntity
    {
        public BlankSubtractionTableEntity BlankSubtractionTableEntity { get; set; }
        public int SelectedBlankSampleName { get; set; }
        public string ReportPointForCalculation { get; set; }
    }

}
