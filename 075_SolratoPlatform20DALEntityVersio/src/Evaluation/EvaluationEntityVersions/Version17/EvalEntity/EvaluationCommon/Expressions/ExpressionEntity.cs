/*
 * Adds a Chi2 value and an iteration count to the base expression members.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions {
    public class ExpressionEntity : ExpressionBaseEntity {

        public double Chi2 { get; set; }
        public int NoIterations { get; set; }
    }
}
