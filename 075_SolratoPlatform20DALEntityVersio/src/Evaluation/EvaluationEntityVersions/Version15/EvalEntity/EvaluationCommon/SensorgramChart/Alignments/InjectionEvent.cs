namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
  /// <summary>
  /// Defines the different injection events that may happen on an injection.
  /// </summary>
  public enum InjectionEvent
  {
    /// <summary>
    /// The start point of the injection
    /// </summary>
    Start,

    /// <summary>
    /// The end point of the injection
    /// </summary>
    End,

    /// <summary>
    /// The end of disassociation point of the injection
    /// </summary>
    DissociationEnd
  }
}
