namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot
{
  /// <summary>
  /// Specifies the boundaries modes of a plot
  /// </summary>
  public enum BoundariesModeDal
  {
    /// <summary>
    /// No boundaries are applied. Stored by position.
    /// </summary>
    None,
    CutOffControlBased,
    CutOffBindingLevelScreen,
    CutOffManual,
    /// <summary>
    /// Points are ranked instead of being cut off.
    /// </summary>
    Ranking
  }
}
