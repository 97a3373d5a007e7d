/*
 * Heat map sorting: None at 0, or grouping by bin.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning
{
    public enum EpitopeBinningHeatMapSortingSetting
    {
        None,
        GroupByBin
    }
}
