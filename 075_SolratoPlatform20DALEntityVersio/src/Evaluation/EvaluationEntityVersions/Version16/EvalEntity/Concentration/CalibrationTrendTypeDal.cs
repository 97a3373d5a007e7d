namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration
{
  /// <summary>
  /// Specifies the calibration trend fit results
  /// </summary>
  public enum CalibrationTrendTypeDal
  {
    /// <summary>
    /// Result of the calibration trend fit, stored by position.
    /// </summary>
    NoFitPerformed,
    /// <summary>
    /// Second degree polynomial fit succeeded.
    /// </summary>
    SecondDegreePolynomialFitSuccessful,
    LinearRegressionFitSuccessful,
    CalculationError
  }
}
