/*
 * One ranking entry: integer id, integer value and display name.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.RankingCutOff
{
 public class RankingEntity
 {
  public int Id { get; set; }
  public int Value { get; set; }
  public string Name { get; set; }
 }
}
