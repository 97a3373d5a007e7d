/*
 * Heat map sorting: None (0, the default) or grouping by bin (1).
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning
{
    public enum EpitopeBinningHeatMapSortingSetting
    {
        None,
        GroupByBin
    }
}
