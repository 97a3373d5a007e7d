/*
 * Grouping mode: Serial (0, the default) or Parallel (1).
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Settings
{
    public enum KineticGroupingModeDal
    {
        Serial,
        Parallel
    }
}
