/*
 * Blank search dimension: within a channel (0) or within a cycle (1).
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public enum BlankDefinitionSearchDimensionDal
    {
        WithinChannel,
        WithinCycle
    }
}
