/*
 * Four blank search scopes numbered 0 to 3; Preceding is 0 and so the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.BlankSubtraction
{
    public enum BlankDefinitionSearchScopeDal
    {
        Preceding,
        Following,
        Nearest,
        AverageOfNearest
    }
}
