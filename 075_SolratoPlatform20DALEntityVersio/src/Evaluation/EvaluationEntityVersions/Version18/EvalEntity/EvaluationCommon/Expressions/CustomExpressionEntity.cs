/*
 * Wraps a single ExpressionEntity; its three subclasses in this namespace add no members.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Expressions
{
    public class CustomExpressionEntity
    {
        public ExpressionEntity Expression { get; set; }
    }
}
