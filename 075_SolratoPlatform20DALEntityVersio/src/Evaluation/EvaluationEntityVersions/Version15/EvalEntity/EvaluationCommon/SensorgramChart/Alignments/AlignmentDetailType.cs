namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
  /// <summary>
  /// The detail type on which the alignment shall be performed
  /// </summary>
  public enum AlignmentDetailType
  {
    /// <summary>
    /// Alignment is done on the final response report point value
    /// </summary>
    ReportPointDetail,

    /// <summary>
    /// Alignment is done on injection response
    /// </summary>
    InjectionDetail
  }
}
