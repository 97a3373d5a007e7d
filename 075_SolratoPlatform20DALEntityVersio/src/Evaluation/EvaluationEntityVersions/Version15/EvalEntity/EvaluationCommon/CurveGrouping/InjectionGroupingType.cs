namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping
{
  /// <summary>
  /// Specifies the types of injections that curves can be grouped by
  /// </summary>
  public enum InjectionGroupingType
  {
    /// <summary>
    /// Curves are grouped by variable injections.
    /// </summary>
    VariableInjection,

    /// <summary>
    /// Curves are grouped by response injections.
    /// </summary>
    ResponseInjection,

    /// <summary>
    /// Curves are grouped by primary antibody injections.
    /// </summary>
    PrimaryAntibodyInjection,

    /// <summary>
    /// Curves are grouped by secondary antibody injections.
    /// </summary>
    SecondaryAntibodyInjection,

    /// <summary>
    /// Curves are grouped by antigen injections.
    /// </summary>
    AntigenInjection
  }
}
