/*
 * Chooses kinetics and affinity together, or kinetics or affinity alone.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings
{
    public enum KineticsAffinityPurposeDal
    {
        KineticsAffinity = 0,
        Kinetics = 1,
        Affinity = 2
    }
}
