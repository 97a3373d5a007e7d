namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning
{
  /// <summary>
  /// Specifies the available filtering settings for epitope binning heat maps
  /// </summary>
  public enum EpitopeBinningHeatMapFilteringSetting
  {
    /// <summary>
    /// No filtering is applied to the heat map
    /// </summary>
    None,

    /// <summary>
    /// Empty rows and columns are removed from the heat map
    /// </summary>
    RemoveEmptyRowsAndColumns
  }
}
