/*
 * General settings for kinetics and affinity: the evaluation purpose, serial or parallel grouping,
 * the thumbnail kind, and the acceptance state of a result. Undecided is value 0 and is the
 * default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Settings
{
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

    public enum ThumbnailTypeDal
    {
        Kinetics,
        Affinity
    }

    public enum AcceptanceStateDal
    {
        Undecided,
        Accepted,
        Rejected
    }
}
