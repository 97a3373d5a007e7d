namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels
{
  /// <summary>
  /// Specifies the possible values fo FitPurpose
  /// </summary>
  public enum FitPurposeDal
  {
    /// <summary>
    /// This model is not intended to be used for fits.
    /// </summary>
    None,

    /// <summary>
    /// This model is intended to be used for affinity fit.
    /// </summary>
    Affinity,

    /// <summary>
    /// This model is intended to be used for kinetics fit.
    /// </summary>
    Kinetics
  }
}
