namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels
{
  /// <summary>
  /// Different possible statuses for determining if u-value shall be calculated
  /// </summary>
  public enum UValueStatusDal
  {
    /// <summary>
    /// U-value is not calculated for kinetics and rmax results
    /// </summary>
    NotCalculated,

    /// <summary>
    /// U-value could not be calculated
    /// </summary>
    CalculationFailed,

    /// <summary>
    /// U-value was calculated successfully
    /// </summary>
    CalculationSuccessful
  }
}
