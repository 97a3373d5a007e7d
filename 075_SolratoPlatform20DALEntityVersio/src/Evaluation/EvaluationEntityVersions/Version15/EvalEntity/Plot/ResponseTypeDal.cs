namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot
{
  /// <summary>
  /// Specifies the response types available in plots
  /// </summary>
  public enum ResponseTypeDal
  {
    /// <summary>
    /// Response values for plots, stored by position.
    /// </summary>
    RelativeResponse,
    AbsoluteResponse,
    AdjustedResponse,
    /// <summary>
    /// Rate of change of the response, not a response level.
    /// </summary>
    Slope
  }
}
