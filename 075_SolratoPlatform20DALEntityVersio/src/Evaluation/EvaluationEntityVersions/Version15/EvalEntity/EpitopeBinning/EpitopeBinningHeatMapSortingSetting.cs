namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning
{
  /// <summary>
  /// Specifies the available sorting settings for epitope binning heat maps
  /// </summary>
  public enum EpitopeBinningHeatMapSortingSetting
  {
    /// <summary>
    /// No sorting is performed
    /// </summary>
    None,

    /// <summary>
    /// Rows and columns are grouped by the assigned bin
    /// </summary>
    GroupByBin
  }
}
