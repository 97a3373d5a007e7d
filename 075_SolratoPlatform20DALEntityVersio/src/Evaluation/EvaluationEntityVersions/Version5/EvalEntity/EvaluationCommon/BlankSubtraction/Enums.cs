/*
 * Settings for finding blank definitions: the search scope around a curve, the search dimension,
 * and the curve kind taken as blank. Each defaults to its 0 member: Preceding, WithinChannel and
 * NegativeControl.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.BlankSubtraction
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
