/*
 * Three enums choosing thumbnail kind, kinetics or affinity purpose, and serial or parallel
 * grouping; each member's value is its zero-based declaration position.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.Settings
{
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
