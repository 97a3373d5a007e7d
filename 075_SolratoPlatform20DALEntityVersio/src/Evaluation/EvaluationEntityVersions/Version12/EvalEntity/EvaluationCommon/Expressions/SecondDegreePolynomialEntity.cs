/*
 * An iterative-fit expression with no fields beyond ExpressionEntity; only its type sets it apart.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions
{
    public class SecondDegreePolynomialEntity : ExpressionEntity
    {
    }
}
