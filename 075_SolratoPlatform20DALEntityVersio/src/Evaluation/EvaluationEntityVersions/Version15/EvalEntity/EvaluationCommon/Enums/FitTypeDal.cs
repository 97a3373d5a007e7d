namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums
{
  /// <summary>
  /// Specifies the types of concentration fitting algorithms available
  /// </summary>
  public enum FitTypeDal
  {
    /// <summary>
    /// Linear fitting (y = mx + n) shall be performed
    /// </summary>
    Linear,

    /// <summary>
    /// Polynomial fitting (y = ax² + bx + c) shall be performed
    /// </summary>
    Polynomial,

    /// <summary>
    /// No fitting shall be performed
    /// </summary>
    None
  }
}
