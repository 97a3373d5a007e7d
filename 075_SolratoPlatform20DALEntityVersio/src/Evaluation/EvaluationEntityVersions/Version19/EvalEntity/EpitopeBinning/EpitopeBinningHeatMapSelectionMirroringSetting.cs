/*
 * Heat map selection mirroring: NoMirroring (0, the default) or Mirrored (1).
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning
{
    public enum EpitopeBinningHeatMapSelectionMirroringSetting
    {
        NoMirroring,
        Mirrored
    }
}
