namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport
{
  /// <summary>
  /// Defines thumbnails image size
  /// </summary>
  public enum ExportImageSizeDal
  {
    /// <summary>
    /// Small image size
    /// </summary>
    Small,

    /// <summary>
    /// Medium image size
    /// </summary>
    Medium,

    /// <summary>
    /// Large image size
    /// </summary>
    Large
  }
}
