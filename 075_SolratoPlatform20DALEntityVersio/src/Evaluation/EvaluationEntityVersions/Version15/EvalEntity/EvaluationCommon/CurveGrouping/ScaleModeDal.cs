namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping
{
  /// <summary>
  /// Indicates how groups should be scaled.
  /// </summary>
  public enum ScaleModeDal
  {
    /// <summary>
    /// Scaling is done for each group separately.
    /// </summary>
    Individual,

    /// <summary>
    /// Scaling is done once for all groups
    /// </summary>
    Same,

    /// <summary>
    /// Scaling is done by the user specifying an x and y range.
    /// </summary>
    Manual
  }
}
