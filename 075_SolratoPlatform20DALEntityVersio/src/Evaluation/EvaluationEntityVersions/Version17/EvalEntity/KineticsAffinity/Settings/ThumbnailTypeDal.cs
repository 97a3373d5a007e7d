/*
 * Thumbnail kinds: Kinetics 0 (the default) and Affinity 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings
{
    public enum ThumbnailTypeDal
    {
        Kinetics,
        Affinity
    }
}
