/*
 * Wraps one ExpressionEntity and serves as the base for the custom expression kinds.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions
{
    public class CustomExpressionEntity
    {
        public ExpressionEntity Expression { get; set; }
    }
}
