/*
 * Two search dimensions for blanks: WithinChannel 0 and WithinCycle 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public enum BlankDefinitionSearchDimensionDal
    {
        WithinChannel = 0,
        WithinCycle = 1
    }
}
