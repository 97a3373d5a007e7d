/*
 * Two grouping modes; Serial is 0 and Parallel is 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings
{
    public enum KineticGroupingModeDal
    {
        Serial,
        Parallel
    }
}
