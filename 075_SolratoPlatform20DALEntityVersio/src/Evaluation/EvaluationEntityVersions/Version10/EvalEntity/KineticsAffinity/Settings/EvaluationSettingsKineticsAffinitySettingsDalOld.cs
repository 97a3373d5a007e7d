/*
 * Kinetics and affinity setting enums for acceptance state, serial or parallel grouping,
 * evaluation purpose and thumbnail kind. Each starts at 0 with its first member, so Undecided is
 * the default acceptance state.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.Settings
{
    public enum AcceptanceStateDal
    {
        Undecided,
        Accepted,
        Rejected
    }

    public enum KineticGroupingModeDal
    {
        Serial,
        Parallel
    }

    public enum KineticsAffinityPurposeDal
    {
        KineticsAffinity,
        Kinetics,
        Affinity
    }

    public enum ThumbnailTypeDal
    {
        Kinetics,
        Affinity
    }
}
