/*
 * Describes blank-definition lookup: where to search relative to a curve, along which dimension,
 * and which kind of curve counts as a blank.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public enum BlankDefinitionSearchScopeDal
    {
        Preceding = 0,
        Following = 1,
        Nearest = 2,
        AverageOfNearest = 3,
    }

    public enum BlankDefinitionSearchDimensionDal
    {
        WithinChannel = 0,
        WithinCycle = 1,
    }

    public enum BlankDefinitionTypeDal
    {
        NegativeControl = 0,
        BlankControl = 1,
        SampleWithZeroConcentration = 2,
    }
}
