/*
 * Expression kind that adds nothing to ExpressionEntity beyond its type.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions
{
    public class FourParameterExpressionEntity : ExpressionEntity
    {
    }
}
