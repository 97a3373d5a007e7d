/*
 * Evaluation purposes; KineticsAffinity is zero and so the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings
{
    public enum KineticsAffinityPurposeDal
    {
        KineticsAffinity,
        Kinetics,
        Affinity,
    }
}
