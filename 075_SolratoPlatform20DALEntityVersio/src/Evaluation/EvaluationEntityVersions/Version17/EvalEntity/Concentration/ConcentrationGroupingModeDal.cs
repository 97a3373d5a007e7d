/*
 * Concentration grouping modes: Serial is 0 and the default, Parallel is 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration
{
    public enum ConcentrationGroupingModeDal
    {
        Serial,
        Parallel
    }
}
