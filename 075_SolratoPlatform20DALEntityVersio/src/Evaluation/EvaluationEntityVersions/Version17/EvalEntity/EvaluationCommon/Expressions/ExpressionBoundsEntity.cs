/*
 * Holds x bounds as a minimum and a maximum double.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions {
    public class ExpressionBoundsEntity {
        public double XMin { get; set; }
        public double XMax { get; set; }
    }
}
