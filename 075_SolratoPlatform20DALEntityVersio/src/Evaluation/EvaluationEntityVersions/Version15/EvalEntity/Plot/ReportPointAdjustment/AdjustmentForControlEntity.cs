/*
 * Adjustment-for-control settings. It inherits the UseAdjustments flag and adds a row table, the
 * report point shown and a group-by-concentration flag.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment
{
 public class AdjustmentForControlEntity : AdjustedModelBaseEntity
 {
  public AdjustmentForControlTableEntity AdjustmentForControlTableEntity { get; set; }
  public string ReportPointForView { get; set; }
  public bool GroupByConcentration { get; set; }
 }
}
