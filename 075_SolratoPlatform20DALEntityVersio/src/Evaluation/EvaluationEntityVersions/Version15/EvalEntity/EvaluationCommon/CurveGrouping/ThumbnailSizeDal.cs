namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping
{
  /// <summary>
  /// Indicates whether the thumbnail size is to be standard/small/detailed
  /// </summary>
  public enum ThumbnailSizeDal
  {
    /// <summary>
    /// The thumbnail size is to be standard
    /// </summary>
    Standard,

    /// <summary>
    /// The thumbnail size is to be small
    /// </summary>
    Small,

    /// <summary>
    /// The thumbnail size is to be detailed
    /// </summary>
    Detailed
  }
}
