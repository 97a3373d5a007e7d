using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
  /// <summary>
  /// ReportPointDetail = 0 and InjectionDetail = 1.
  /// </summary>
  public enum AlignmentDetailType
  {
    ReportPointDetail, InjectionDetail
  }

  /// <summary>
  /// NoAlignment = 0 is the default.
  /// </summary>
  public enum AlignmentType
  {
    NoAlignment, InjectionAlignment, ReportPointAlignment
  }

  public enum InjectionEvent
  {
    // This order must be maintained for cached templates (mixed report point baselines) to still work
    Start, End, DissociationEnd
  }
}
