namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums
{
  /// <summary>
  /// Defines the name of a subinjection inside of an Aba injection.
  /// </summary>
  public enum NamedSubInjectionTypeDal
  {
    /// <summary>
    /// The SubInjectionType is none. IE it is unknown.
    /// </summary>
    None,

    /// <summary>
    /// The SubInjectionType is A.
    /// </summary>
    A,

    /// <summary>
    /// The SubInjectionType is B.
    /// </summary>
    B
  }
}
