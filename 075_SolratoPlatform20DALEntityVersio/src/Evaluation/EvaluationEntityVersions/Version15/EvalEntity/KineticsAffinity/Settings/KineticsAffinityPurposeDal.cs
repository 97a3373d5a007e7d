namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings
{
  /// <summary>
  /// Specifies the possible values for Purpose
  /// </summary>
  public enum KineticsAffinityPurposeDal
  {
    /// <summary>
    /// The kinetics fit and affinity fit shall be performed on curves
    /// </summary>
    KineticsAffinity,

    /// <summary>
    /// The kinetics fit only shall be performed on curves
    /// </summary>
    Kinetics,

    /// <summary>
    /// The affinity fit only shall be performed on curves
    /// </summary>
    Affinity
  }
}
