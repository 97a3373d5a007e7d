/*
 * Heat map filtering: None at 0, or removing empty rows and columns.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning
{
    public enum EpitopeBinningHeatMapFilteringSetting
    {
        None,
        RemoveEmptyRowsAndColumns
    }
}
