namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart
{
  /// <summary>
  /// Defines Variable Chart value types
  /// </summary>
  public enum VariableChartValueTypeDal
  {
    /// <summary>
    /// The variable chart value is a string
    /// </summary>
    String,

    /// <summary>
    /// The variable chart value is a double
    /// </summary>
    Double
  }
}
