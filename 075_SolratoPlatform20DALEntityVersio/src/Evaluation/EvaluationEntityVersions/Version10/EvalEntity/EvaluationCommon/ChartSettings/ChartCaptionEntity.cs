using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.ChartSettings
{
  /// <summary>
  /// The system caption and the custom caption are switched independently, so both, either or
  /// neither can be shown.
  /// </summary>
  public class ChartCaptionEntity
  {
    /// <summary>
    /// Is the system caption shown in the chart
    /// </summary>
    public bool IsSystemCaptionShown { get; set; }

    /// <summary>
    /// Is the custom caption shown in the chart
    /// </summary>
    public bool IsCustomCaptionShown { get; set; }

    /// <summary>
    /// Custom caption
    /// </summary>
    public string CustomCaption { get; set; }
  }
}
