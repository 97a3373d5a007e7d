/*
 * Lists the boundary column types of a plot curve point source.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource
{
  /// <summary>
  /// Specifies the boundary column types
  /// </summary>
  public enum BoundaryColumnTypeDal
  {
    CutOff,
    Ranking,
    RankingValue,
    Slope,
    SlowDissociation,
    RLargerThanRmax,
    BindingBehaviorMarker,
    Multiple,
    /// <summary>
    /// None is the last member, value 8, so a default-initialized field holds CutOff (0), not None.
    /// </summary>
    None
  }
}
