namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot
{
  /// <summary>
  /// Specifies the possible curve grouping modes for Plot source objects
  /// </summary>
  public enum PlotCurveGroupingModeDal
  {
    /// <summary>
    /// Groups by channel. Stored by position.
    /// </summary>
    Channel,
    AllCurves,
    ChannelByChannel,
    /// <summary>
    /// Grouping is defined by the user.
    /// </summary>
    Custom
  }
}
