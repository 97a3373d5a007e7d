/*
 * Heat map filtering setting: None (0, the default) or removing empty rows and columns (1).
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning
{
    public enum EpitopeBinningHeatMapFilteringSetting
    {
        None,
        RemoveEmptyRowsAndColumns
    }
}
