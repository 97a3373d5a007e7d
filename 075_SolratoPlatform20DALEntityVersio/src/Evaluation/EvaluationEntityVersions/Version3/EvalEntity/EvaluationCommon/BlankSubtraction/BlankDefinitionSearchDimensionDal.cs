/*
 * Two blank search dimensions; WithinChannel is 0 and the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public enum BlankDefinitionSearchDimensionDal
    {
        WithinChannel,
        WithinCycle
    }
}
