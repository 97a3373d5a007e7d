/*
 * What counts as a blank, coded 0 to 2; NegativeControl is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public enum BlankDefinitionTypeDal
    {
        NegativeControl = 0,
        BlankControl = 1,
        SampleWithZeroConcentration = 2
    }
}
