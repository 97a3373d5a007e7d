/*
 * Expression that adds a Chi2 value and a NoIterations count to the base.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions
{
    public class ExpressionEntity : ExpressionBaseEntity
    {
        public double Chi2 { get; set; }
        public int NoIterations { get; set; }
    }
}
