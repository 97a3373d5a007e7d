/*
 * Dimension to search blank definitions in: WithinChannel 0 (the default), WithinCycle 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public enum BlankDefinitionSearchDimensionDal
    {
        WithinChannel,
        WithinCycle
    }
}
