namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis
{
  /// <summary>
  /// Column types of the PLA settings table
  /// </summary>
  public enum PlaSettingsColumnTypeDal
  {
    /// <summary>
    /// PLA settings columns, stored by position.
    /// </summary>
    GroupName,
    Low,
    High,
    /// <summary>
    /// Low and high limits given as percentages.
    /// </summary>
    LowPercent,
    HighPercent,
    FitMessage
  }
}
