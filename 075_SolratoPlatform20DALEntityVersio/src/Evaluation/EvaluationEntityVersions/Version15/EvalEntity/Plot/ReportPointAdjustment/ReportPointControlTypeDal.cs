namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment
{
  /// <summary>
  /// Specifies the control types used for report point adjustment
  /// </summary>
  public enum ReportPointControlTypeDal
  {
    /// <summary>
    /// Sample is value zero, the default. None comes last.
    /// </summary>
    Sample,
    PositiveControl,
    NegativeControl,
    Blank,
    /// <summary>
    /// Sample with zero concentration.
    /// </summary>
    Conc0,
    None
  }
}
