namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis
{
  /// <summary>
  /// Column types of the PLA results table
  /// </summary>
  public enum PlaResultsColumnTypeDal
  {
    /// <summary>
    /// PLA results columns, stored by position, so new columns go at the end.
    /// </summary>
    GroupName,
    Control,
    Sample,
    RelativePotency,
    /// <summary>
    /// Slope and R2 values from the common fit, followed by the per-curve values.
    /// </summary>
    CommonSlope,
    CommonR2,
    ControlSlope,
    SampleSlope,
    ControlR2,
    SampleR2,
    /// <summary>
    /// Ratio of the sample slope to the control slope.
    /// </summary>
    SlopeRatio,
    FitMessage,
    ConfidenceIntervalLow,
    ConfidenceIntervalHigh
  }
}
