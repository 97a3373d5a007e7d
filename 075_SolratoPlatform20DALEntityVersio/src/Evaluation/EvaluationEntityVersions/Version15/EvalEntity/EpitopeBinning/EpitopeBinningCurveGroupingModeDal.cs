namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning
{
  /// <summary>
  /// Specifies the possible curve grouping modes for Epitope Binning source objects
  /// </summary>
  public enum EpitopeBinningCurveGroupingModeDal
  {
    /// <summary>
    /// Only the individual sensorgram objects are included in the item,
    /// its column and row groups remain unset and will be defined by the containing heat map dashboard element
    /// </summary>
    Default,

    /// <summary>
    /// A single sensorgram object containing all curves is included in the item,
    /// its column and row groups are set to the channel group by default although they can be modified if needed
    /// </summary>
    AllCurves
  }
}
