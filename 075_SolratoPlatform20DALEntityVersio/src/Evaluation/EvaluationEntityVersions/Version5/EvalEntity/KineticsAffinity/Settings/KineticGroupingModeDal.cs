/*
 * Kinetic grouping mode, Serial or Parallel; Serial is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.KineticsAffinity.Settings
{
    public enum KineticGroupingModeDal
    {
        Serial,
        Parallel,
    }
}
