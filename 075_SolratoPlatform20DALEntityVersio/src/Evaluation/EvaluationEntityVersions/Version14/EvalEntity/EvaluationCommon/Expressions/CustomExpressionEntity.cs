/*
 * Wraps one ExpressionEntity, which holds the expression data together with its Chi2 value and
 * iteration count.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions
{
    public class CustomExpressionEntity
    {
        public ExpressionEntity Expression { get; set; }
    }
}
