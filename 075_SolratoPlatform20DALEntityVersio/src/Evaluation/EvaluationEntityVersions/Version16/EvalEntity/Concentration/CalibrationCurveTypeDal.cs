namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration
{
  /// <summary>
  /// Specifies the calibration curve types
  /// </summary>
  public enum CalibrationCurveTypeDal
  {
    /// <summary>
    /// Calibration uses the preceding curve.
    /// </summary>
    Preceding,
    Average,
    /// <summary>
    /// Calibration follows trends across curves.
    /// </summary>
    Trends
  }
}
