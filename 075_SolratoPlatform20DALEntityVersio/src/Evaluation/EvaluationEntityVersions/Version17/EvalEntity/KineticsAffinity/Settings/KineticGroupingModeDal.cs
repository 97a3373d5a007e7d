/*
 * Same member names and values as ConcentrationGroupingModeDal: Serial 0, Parallel 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings
{
    public enum KineticGroupingModeDal
    {
        Serial,
        Parallel
    }
}
