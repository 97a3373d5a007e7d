namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings
{
  /// <summary>
  /// Specifies the types of kinetics/affinity thumbnails
  /// </summary>
  public enum ThumbnailTypeDal
  {
    /// <summary>
    /// Kinetics thumbnail
    /// </summary>
    Kinetics,

    /// <summary>
    /// Affinity thumbnail
    /// </summary>
    Affinity
  }
}
