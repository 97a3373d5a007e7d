/*
 * Lists the choices for finding blank curves: search within a channel or within a cycle, which
 * neighbours to take, and what kind of sample counts as a blank.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public enum BlankDefinitionSearchDimensionDal
    {
        WithinChannel,
        WithinCycle
    }

    public enum BlankDefinitionSearchScopeDal
    {
        Preceding,
        Following,
        Nearest,
        AverageOfNearest
    }

    public enum BlankDefinitionTypeDal
    {
        NegativeControl,
        BlankControl,
        SampleWithZeroConcentration
    }
}
