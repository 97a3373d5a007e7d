/*
 * One set of result values for a point. Every member can be null, so a missing result stays null
 * rather than becoming zero.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration
{
  public class PointResultsEntity
  {
    public double? MeasuredValue { get; set; }
    public float? ExpectedConcentration { get; set; }
    /// <summary>
    /// Each ConcentrationValueEntity records, through its ValueType, why its Value is or is not
    /// null.
    /// </summary>
    public ConcentrationValueEntity MeasuredConcentration { get; set; }
    public ConcentrationValueEntity CalculatedConcentration { get; set; }
    public double? ComparedToExpectedPercent { get; set; }
    public int? CalibrationCurveNumber { get; set; }
    public float? AverageCalculatedConcentration { get; set; }
    public double? AverageComparedToExpectedPercent { get; set; }
    public double? CoefficientOfVariationPercent { get; set; }
  }
}
