/*
 * A curve source entry tagged with an EC50 results column type enum.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis
{ 
 public class Ec50ResultColumnEntity : CurveSourceEntity
 {
  public Ec50ResultsColumnTypeDal Type { get; set; }
 }
}
