using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.ChartSettings
{
  /// <summary>
  /// One colour-by option and whether it is the one currently chosen.
  /// </summary>
  public class ColorByChoiceEntity
  {
    /// <summary>
    /// Whether the by choice is currently selected
    /// </summary>
    public bool IsSelected { get; set; }

    /// <summary>
    /// The color by choice type
    /// </summary>
    public ColorByChoiceType ColorByChoiceType { get; set; }
  }
}
