namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis
{
  /// <summary>
  /// Specifies the normalization types
  /// </summary>
  public enum NormalizationTypeDal
  {
    /// <summary>
    /// Normalization types, stored by position.
    /// </summary>
    None,
    Normalized,
    Restricted
  }
}
