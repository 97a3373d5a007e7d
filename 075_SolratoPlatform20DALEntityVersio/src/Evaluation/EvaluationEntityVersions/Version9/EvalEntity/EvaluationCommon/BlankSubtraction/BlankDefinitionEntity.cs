/*
 * Settings for blank definitions: whether the blank search stays within a channel or within a
 * cycle, where to look (preceding, following, nearest or average of nearest), and which kind of
 * curve counts as a blank.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.BlankSubtraction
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
