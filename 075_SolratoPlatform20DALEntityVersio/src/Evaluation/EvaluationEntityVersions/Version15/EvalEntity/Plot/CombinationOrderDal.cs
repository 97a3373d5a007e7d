namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot
{
  /// <summary>
  /// Specifies the order in which plot points are combined
  /// </summary>
  public enum CombinationOrderDal
  {
    /// <summary>
    /// Points are ordered by run, then cycle, then channel, then curve.
    /// </summary>
    RunCycleChannelCurve,
    RunChannelCycleCurve,
    /// <summary>
    /// Flow cell replaces channel in the two orders that follow.
    /// </summary>
    RunFlowcellCycleCurve,
    RunCycleFlowcellCurve
  }
}
