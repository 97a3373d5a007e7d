/*
 * Blank subtraction settings: the UseAdjustments flag, a row table, an int named
 * SelectedBlankSampleName and the report point used for calculation.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment
{
 public class BlankSubtractionEntity : AdjustedModelBaseEntity
 {
  public BlankSubtractionTableEntity BlankSubtractionTableEntity { get; set; }
  public int SelectedBlankSampleName { get; set; }
  public string ReportPointForCalculation { get; set; }
 }
}
