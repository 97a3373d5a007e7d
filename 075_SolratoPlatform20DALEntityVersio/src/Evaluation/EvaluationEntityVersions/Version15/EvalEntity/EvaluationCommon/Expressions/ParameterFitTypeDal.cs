namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions
{
  /// <summary>
  /// Defines the parameter fit types
  /// </summary>
  public enum ParameterFitTypeDal
  {
    /// <summary>
    /// Local fitting
    /// </summary>
    FitLocal,

    /// <summary>
    /// Global fitting
    /// </summary>
    FitGlobal,

    /// <summary>
    /// Fit type constant
    /// </summary>
    Constant
  }
}
