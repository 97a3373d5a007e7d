/*
 * Picks a kinetics thumbnail or an affinity thumbnail.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings
{
    public enum ThumbnailTypeDal
    {
        Kinetics = 0,
        Affinity = 1
    }
}
