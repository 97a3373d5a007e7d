/*
 * Expression that adds two fit results: a Chi2 value and an iteration count.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Expressions
{
    public class ExpressionEntity : ExpressionBaseEntity
    {
        public double Chi2 { get; set; }
        public int NoIterations { get; set; }
    }
}
