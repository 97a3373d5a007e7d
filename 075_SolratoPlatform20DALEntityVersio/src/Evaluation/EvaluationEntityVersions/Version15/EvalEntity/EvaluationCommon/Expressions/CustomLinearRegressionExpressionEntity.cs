/*
 * Custom linear regression expression kind with no members beyond the wrapped expression.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions
{
    public class CustomLinearRegressionExpressionEntity : CustomExpressionEntity
    {
    }
}
