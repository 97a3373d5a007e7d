/*
 * Lists the concentration table column types, numbered implicitly from 0 in declaration order.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration
{
  /// <summary>
  /// Column types of the concentration table
  /// </summary>
  public enum ConcentrationColumnTypeDal
  {
    /// <summary>
    /// Value 0, so an unset column field reads as CalibrationCurve.
    /// </summary>
    CalibrationCurve,
    CalculatedConcentration,
    MeasuredConcentration,
    MeasuredResponse,
    /// <summary>
    /// Value 4, apart from CalculatedConcentration (1).
    /// </summary>
    AverageCalculatedConcentration,
    CV,
    ComparedToExpected,
    NormalizationFactor,
    NormalizationRun,
    NormalizationCycle,
    AverageComparedToExpected,
    Formula
  }
}
