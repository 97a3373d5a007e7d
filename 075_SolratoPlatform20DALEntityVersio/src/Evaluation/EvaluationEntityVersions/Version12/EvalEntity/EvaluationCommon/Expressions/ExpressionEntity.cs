/*
 * Adds iterative-fit results to an expression: the chi-squared value and the number of iterations.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions
{
    public class ExpressionEntity : ExpressionBaseEntity
    {
        public double Chi2 { get; set; }
        public int NoIterations { get; set; }
    }
}
