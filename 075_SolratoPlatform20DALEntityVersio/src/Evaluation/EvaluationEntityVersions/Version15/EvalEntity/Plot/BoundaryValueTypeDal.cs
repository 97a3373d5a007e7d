namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot
{
  /// <summary>
  /// Specifies the value types of a plot boundary
  /// </summary>
  public enum BoundaryValueTypeDal
  {
    /// <summary>
    /// No boundary value type is set. Stored by position.
    /// </summary>
    Undefined,
    Response,
    StandardDeviation,
    BindingLevel,
    /// <summary>
    /// Percentage of points without a binding behavior marker that lie above the cut-off.
    /// </summary>
    PercentWithoutBindingBehaviorMarkerAboveCutOff
  }
}
