/*
 * Another ExpressionEntity subtype that adds no members of its own.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Expressions
{
    public class SecondDegreePolynomialEntity : ExpressionEntity
    {
    }
}
