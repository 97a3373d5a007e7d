/*
 * Which blanks a search picks: preceding, following, nearest, or the average of the nearest.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public enum BlankDefinitionSearchScopeDal
    {
        Preceding,
        Following,
        Nearest,
        AverageOfNearest,
    }
}
