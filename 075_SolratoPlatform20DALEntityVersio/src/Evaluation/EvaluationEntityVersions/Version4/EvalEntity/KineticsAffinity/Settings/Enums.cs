/*
 * Plain enumerations for kinetics and affinity settings: acceptance state, serial or parallel
 * grouping, evaluation purpose and thumbnail kind. Each defaults to its 0 member, for example
 * Undecided and Serial.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings
{
    public enum AcceptanceStateDal
    {
        Undecided = 0,
        Accepted = 1,
        Rejected = 2,
    }

    public enum KineticGroupingModeDal
    {
        Serial = 0,
        Parallel = 1,
    }

    public enum KineticsAffinityPurposeDal
    {
        KineticsAffinity = 0,
        Kinetics = 1,
        Affinity = 2,
    }

    public enum ThumbnailTypeDal
    {
        Kinetics = 0,
        Affinity = 1,
    }
}
