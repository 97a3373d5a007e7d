/*
 * Declares the enums used for concentration work: calibration curve, expression and trend result
 * kinds, table columns, grouping, how a value compares, and which quantity was measured.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration
{
  public enum CalibrationCurveTypeDal
  {
    Preceding,
    Average,
    Trends
  }

  public enum CalibrationExpressionTypeDal
  {
    FourParameter, LinearRegression
  }

  public enum CalibrationTrendTypeDal
  {
    NoFitPerformed, SecondDegreePolynomialFitSuccessful, LinearRegressionFitSuccessful, CalculationError
  }

  /// <summary>
  /// Eleven columns, numbered from CalibrationCurve 0 to AverageComparedToExpected 10.
  /// </summary>
  public enum ConcentrationColumnTypeDal
  {
    CalibrationCurve,
    CalculatedConcentration,
    MeasuredConcentration,
    MeasuredResponse,
    AverageCalculatedConcentration,
    CV,
    ComparedToExpected,
    NormalizationFactor,
    NormalizationRun, 
    NormalizationCycle,
    AverageComparedToExpected    
  }

  public enum ConcentrationGroupingModeDal
  {
    Serial, Parallel
  }

  /// <summary>
  /// NotAvailable is 0, so a default value carries no comparison.
  /// </summary>
  public enum ConcentrationValueTypeDal
  {
    NotAvailable, EqualTo, GreaterThan, LessThan
  }

  public enum MeasuredValueTypeDal
  {
    RelativeResponse, Slope
  }
}
