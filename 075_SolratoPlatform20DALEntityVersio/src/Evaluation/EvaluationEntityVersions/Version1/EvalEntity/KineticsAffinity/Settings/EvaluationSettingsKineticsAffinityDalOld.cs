/*
 * Four small enums for kinetics and affinity settings: acceptance state, serial or parallel
 * grouping, evaluation purpose and thumbnail kind. Their values count up from 0 in declaration
 * order.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Settings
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
