/*
 * Blank search scopes with explicit codes, from Preceding at 0 to AverageOfNearest at 3.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public enum BlankDefinitionSearchScopeDal
    {
        Preceding = 0,
        Following = 1,
        Nearest = 2,
        AverageOfNearest = 3
    }
}
