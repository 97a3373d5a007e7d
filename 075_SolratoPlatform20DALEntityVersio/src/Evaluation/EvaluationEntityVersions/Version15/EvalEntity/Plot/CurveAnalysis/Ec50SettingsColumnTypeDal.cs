namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis
{
  /// <summary>
  /// Column types of the EC50 settings table
  /// </summary>
  public enum Ec50SettingsColumnTypeDal
  {
    /// <summary>
    /// EC50 settings columns, stored by position, so new columns go at the end.
    /// </summary>
    GroupName,
    SeriesName,
    RelativePotency,
    /// <summary>
    /// Low and high response settings of the fit.
    /// </summary>
    Rlo,
    Rhi,
    A2,
    Chi2,
    Function,
    FitMessage
  }
}
