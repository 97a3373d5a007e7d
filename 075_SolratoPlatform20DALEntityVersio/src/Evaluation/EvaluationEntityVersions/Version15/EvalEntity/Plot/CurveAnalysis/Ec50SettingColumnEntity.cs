/*
 * A curve source entry tagged with an EC50 settings column type enum, shaped like the result
 * column.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis
{ 
 public class Ec50SettingColumnEntity : CurveSourceEntity
 {
  public Ec50SettingsColumnTypeDal Type { get; set; }
 }
}
