/*
 * What counts as a blank: a negative control, a blank control, or a zero-concentration sample.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public enum BlankDefinitionTypeDal
    {
        NegativeControl,
        BlankControl,
        SampleWithZeroConcentration,
    }
}
