namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels
{
  /// <summary>
  /// Specifies the possible types of ParameterInjection.
  /// </summary>
  public enum ParameterInjection
  {
    /// <summary>
    /// Injection is used always.
    /// </summary>
    Always,

    /// <summary>
    /// Injection is used only during Association.
    /// </summary>
    OnlyAssociation,

    /// <summary>
    /// Injection is used only during Dissociation.
    /// </summary>
    OnlyDissociation
  }
}
