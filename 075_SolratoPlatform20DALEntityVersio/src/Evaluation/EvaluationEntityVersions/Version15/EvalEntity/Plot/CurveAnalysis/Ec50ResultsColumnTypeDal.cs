namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis
{
  /// <summary>
  /// Column types of the EC50 results table
  /// </summary>
  public enum Ec50ResultsColumnTypeDal
  {
    /// <summary>
    /// EC50 results columns, stored by position, so new columns go at the end.
    /// </summary>
    GroupName,
    ControlName,
    NonControlName,
    RelativePotency,
    FitMessage,
    /// <summary>
    /// Bounds of the confidence interval for relative potency.
    /// </summary>
    ConfidenceIntervalLow,
    ConfidenceIntervalHigh
  }
}
