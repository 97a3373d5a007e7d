/*
 * Chooses which blank to use: preceding, following, nearest, or the average of the nearest ones.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public enum BlankDefinitionSearchScopeDal
    {
        Preceding = 0,
        Following = 1,
        Nearest = 2,
        AverageOfNearest = 3
    }
}
