/*
 * Two thumbnail types; Kinetics is 0 and Affinity is 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings
{
    public enum ThumbnailTypeDal
    {
        Kinetics,
        Affinity
    }
}
