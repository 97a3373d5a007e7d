namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels
{
  /// <summary>
  /// Specifies the directions for which u-value can be calculated
  /// </summary>
  public enum UValueDirectionDal
  {
    /// <summary>
    /// U-value shall be calculated in direction Ka
    /// </summary>
    ka,

    /// <summary>
    /// U-value shall be calculated in direction Kd
    /// </summary>
    kd,

    /// <summary>
    /// U-value shall be calculated in direction Rmax
    /// </summary>
    Rmax,

    /// <summary>
    /// U-value shall be calculated in direction Ka/Kd
    /// </summary>
    kakd,

    /// <summary>
    /// U-value shall be calculated in direction Ka/Rmax
    /// </summary>
    kaRmax,

    /// <summary>
    /// U-value shall be calculated in direction Kd/Rmax
    /// </summary>
    kdRmax
  }
}
