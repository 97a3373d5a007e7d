/*
 * Chooses serial or parallel kinetic grouping.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings
{
    public enum KineticGroupingModeDal
    {
        Serial = 0,
        Parallel = 1
    }
}
