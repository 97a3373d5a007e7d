/*
 * Kinetics and affinity setting enums for acceptance state, thumbnail kind, purpose and serial or
 * parallel grouping.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Undecided is 0, so an unset state reads as Undecided.
    /// </summary>
    public enum AcceptanceStateDal
    {
        Undecided,

        Accepted,

        Rejected
    }

    public enum ThumbnailTypeDal
    {
        Kinetics,

        Affinity
    }

    public enum KineticsAffinityPurposeDal
    {
        KineticsAffinity,

        Kinetics,

        Affinity
    }

    public enum KineticGroupingModeDal
    {
        Serial,

        Parallel
    }
}
