namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration
{
  /// <summary>
  /// Specifies the calibration expression types
  /// </summary>
  public enum CalibrationExpressionTypeDal
  {
    /// <summary>
    /// Four-parameter fit is value zero, the default.
    /// </summary>
    FourParameter,
    LinearRegression
  }
}
