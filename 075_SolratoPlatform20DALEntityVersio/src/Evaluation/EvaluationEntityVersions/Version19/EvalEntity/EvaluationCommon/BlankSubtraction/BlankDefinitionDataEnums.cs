/*
 * Declares three enums for choosing a blank: the axis searched, the search direction and the kind
 * of source, with each member backed by its declaration-order integer.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.BlankSubtraction
{
     public enum BlankDefinitionSearchDimensionDal
    {
        WithinChannel,
        WithinCycle,
    }

    /// <summary>
    /// Values run from Preceding at 0 to AverageOfNearest at 3, and inserting a member would
    /// renumber everything after it.
    /// </summary>
    public enum BlankDefinitionSearchScopeDal
    {
        Preceding,
        Following,
        Nearest,
        AverageOfNearest,
    }


    /// <summary>
    /// BlankDefinitionType
    /// </summary>
    public enum BlankDefinitionTypeDal
    {
        NegativeControl,
        
        BlankControl,
        
        SampleWithZeroConcentration,
    }
}
