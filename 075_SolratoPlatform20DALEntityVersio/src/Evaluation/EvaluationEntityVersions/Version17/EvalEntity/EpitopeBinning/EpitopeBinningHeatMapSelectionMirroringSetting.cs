/*
 * Whether heat map selection is mirrored; NoMirroring is 0, the default value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning
{
    public enum EpitopeBinningHeatMapSelectionMirroringSetting
    {
        NoMirroring,
        Mirrored
    }
}
