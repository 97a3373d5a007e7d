/*
 * Thumbnail kind, kinetics or affinity; Kinetics is zero and the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.KineticsAffinity.Settings
{
    public enum ThumbnailTypeDal
    {
        Kinetics,
        Affinity,
    }
}
