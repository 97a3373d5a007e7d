namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning
{
  /// <summary>
  /// Enumerates the possible metadata categories of an EpitopeBinningHeatMap dashboard element
  /// </summary>
  public enum EpitopeBinningHeatMapMetadataTypeDal
  {
    /// <summary>
    /// Metadata information should not be included in the heat map cells
    /// </summary>
    None
  }
}
