namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters
{
  /// <summary>
  /// Types of fitted parameter values. May be either value, t-value, or standard error available.
  /// </summary>
  public enum FittedParameterTypeDal
  {
    /// <summary>
    /// Value of model parameter
    /// </summary>
    Value,

    /// <summary>
    /// T-Value of model parameter
    /// </summary>
    Tvalue,

    /// <summary>
    /// Standard error of model parameter
    /// </summary>
    StandardError
  }
}
