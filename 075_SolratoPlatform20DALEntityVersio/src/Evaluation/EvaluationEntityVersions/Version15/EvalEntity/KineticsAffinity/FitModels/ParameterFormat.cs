namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels
{
  /// <summary>
  /// Defines the ParameterFormat.
  /// </summary>
  public enum ParameterFormat
  {
    /// <summary>
    /// unknown format
    /// </summary>
    Unknown,

    /// <summary>
    /// Is a fitted number
    /// </summary>
    Fitted,

    /// <summary>
    /// Is a time 
    /// </summary>
    Time,

    /// <summary>
    /// Is a response 
    /// </summary>
    Response,

    /// <summary>
    /// Is a user specified number
    /// </summary>
    User,

    /// <summary>
    /// Is a Standard error number
    /// </summary>
    StdErr
  }
}
