/*
 * Heat map selection mirroring switch; NoMirroring is 0 and so the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning
{
    public enum EpitopeBinningHeatMapSelectionMirroringSetting
    {
        NoMirroring,
        Mirrored
    }
}
