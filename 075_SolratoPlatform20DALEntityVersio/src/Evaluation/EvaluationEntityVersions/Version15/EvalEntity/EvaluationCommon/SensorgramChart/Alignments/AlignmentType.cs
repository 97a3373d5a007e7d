namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
  /// <summary>
  /// The type of alignment
  /// </summary>
  public enum AlignmentType
  {
    /// <summary>
    /// No alignment
    /// </summary>
    NoAlignment,

    /// <summary>
    /// Align on injection
    /// </summary>
    InjectionAlignment,

    /// <summary>
    /// Align on report point
    /// </summary>
    ReportPointAlignment
  }
}
