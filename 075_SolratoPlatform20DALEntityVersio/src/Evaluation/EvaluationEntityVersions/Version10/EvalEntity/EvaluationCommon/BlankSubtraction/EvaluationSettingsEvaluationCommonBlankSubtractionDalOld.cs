/*
 * Enums that say how a blank is found for subtraction: the dimension searched, which neighbouring
 * blanks are taken, and which kind of curve counts as a blank. Each enum defaults to its first
 * member.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.BlankSubtraction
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
