/*
 * Right-axis scale: logarithmic and autoscale flags with float minimum and maximum.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot
{ 
 public class RightAxisSettingsEntity
 {
  public bool IsLogarithmic { get; set; }
  public bool IsAutoscale { get; set; }
  public float MinScale { get; set; }
  public float MaxScale { get; set; }
 }
}
