/*
 * Heat map selection toggle switch; NoToggle is 0 and so the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning
{
    public enum EpitopeBinningHeatMapSelectionToggleSetting
    {
        NoToggle,
        Toggle
    }
}
