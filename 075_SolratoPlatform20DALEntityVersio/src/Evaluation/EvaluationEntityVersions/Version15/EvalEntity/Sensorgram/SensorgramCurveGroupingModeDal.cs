namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram
{
  /// <summary>
  /// Specifies the possible curve grouping modes for Sensorgram source objects
  /// </summary>
  public enum SensorgramCurveGroupingModeDal
  {
    /// <summary>
    /// Channel is value zero, the default. None is not first.
    /// </summary>
    Channel,
    Cycle,
    None,
    Custom
  }
}
