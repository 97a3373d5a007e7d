namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport
{
  /// <summary>
  /// Specifies if the exported thumbnail table should be sorted by channel or cycle
  /// </summary>
  public enum ExportSortByChannelCycleDal
  {
    /// <summary>
    /// The thumbnail table should be sorted by channel
    /// </summary>
    SortByChannel,

    /// <summary>
    /// The thumbnail table should be sorted by cycle
    /// </summary>
    SortByCycle
  }
}
