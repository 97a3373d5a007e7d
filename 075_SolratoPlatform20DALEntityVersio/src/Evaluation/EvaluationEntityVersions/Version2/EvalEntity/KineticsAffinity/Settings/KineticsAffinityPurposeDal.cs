/*
 * Three purposes; the combined KineticsAffinity is 0 and thus the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings
{
    public enum KineticsAffinityPurposeDal
    {
        KineticsAffinity,
        Kinetics,
        Affinity
    }
}
